/*
 * Names the control kinds, from plain text blocks and boxes through date and time pickers to
 * custom and composite controls.
 */
namespace Sellaza.Epayment.Common.PresentationModel
{
    public enum ControlType
    {
        TextBlock,
        TextBox,
        CheckBox,
        ComboBox,
        RadioButton,
        DatePicker,
        TimePicker,
        DateTimePicker,
        Separator,
        ButtonBar,
        PasswordBox,
        NumericUpDown,
        CustomCtrl,
        AutocompleteBox,
        Expander,
        Composite,
    }
}
