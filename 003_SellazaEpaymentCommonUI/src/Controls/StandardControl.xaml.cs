/*
 * A labelled input control that builds its input element from its StandardControlModel. Assigning
 * ControlModel calls ConnectModel, which drops the old input, picks an element by the model's
 * ControlType, binds it to the model and puts it into PART_Content. ValidationHelper drives
 * validation through IsValid, Validate and SetFocus, and ValidationGroupName selects which
 * controls it checks. When keyboard focus leaves the control, the model's ControlLeaving handler
 * can refuse the leave, and ControlLeft follows when the leave is allowed.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Sellaza.Epayment.Common.PresentationModel;
using Sellaza.Epayment.Common.UI.Interfaces;

namespace Sellaza.Epayment.Common.UI.Controls
{
    /// <summary>
    /// Labelled input control: header, label, the input that the ControlModel's ControlType asks
    /// for, info text and the model's error text. Label, InfoText and HeaderText follow the model
    /// where it assigns them, else whatever the view sets (e.g. a Resx binding).
    /// </summary>
    public partial class StandardControl : UserControl, IIOControl
    {
        /// <summary>
        /// Each new value, including null, rebuilds the whole input. Replacing the model therefore
        /// discards the previous input element.
        /// </summary>
        public static readonly DependencyProperty ControlModelProperty = Methods.MakeProperty<StandardControlModel, StandardControl>(
            "ControlModel",
            (target, e) => ((StandardControl)target).ConnectModel(e.NewValue as StandardControlModel));

        public static readonly DependencyProperty LabelProperty = Methods.MakeProperty<string, StandardControl>("Label", null);

        public static readonly DependencyProperty InfoTextProperty = Methods.MakeProperty<string, StandardControl>("InfoText", null);

        public static readonly DependencyProperty HeaderTextProperty = Methods.MakeProperty<string, StandardControl>("HeaderText", null);

        private FrameworkElement input;
        private string validationGroupName;

        public StandardControl()
        {
            InitializeComponent();
        }

        public StandardControlModel ControlModel
        {
            get { return (StandardControlModel)GetValue(ControlModelProperty); }
            set { Methods.SetValueOrBinding(this, ControlModelProperty, value); }
        }

        public string Label
        {
            get { return (string)GetValue(LabelProperty); }
            set { Methods.SetValueOrBinding(this, LabelProperty, value); }
        }

        public string InfoText
        {
            get { return (string)GetValue(InfoTextProperty); }
            set { Methods.SetValueOrBinding(this, InfoTextProperty, value); }
        }

        public string HeaderText
        {
            get { return (string)GetValue(HeaderTextProperty); }
            set { Methods.SetValueOrBinding(this, HeaderTextProperty, value); }
        }

        public string Input
        {
            get { return ControlModel != null ? ControlModel.Input : null; }
        }

        /// <summary>
        /// A control without a model counts as valid, so it never stops a group from passing
        /// ValidationHelper.
        /// </summary>
        public bool IsValid
        {
            get { return ControlModel == null || ControlModel.IsValid; }
        }

        public object InvalidObject
        {
            get { return IsValid ? null : ControlModel; }
        }

        public string ValidationGroupName
        {
            // A group name set on the control wins over the model's name. If neither is set, the
            // control only matches a group whose name is null.
            get { return validationGroupName ?? (ControlModel != null ? ControlModel.ValidationGroupName : null); }
            set { validationGroupName = value; }
        }

        public void Validate()
        {
            if (ControlModel != null && ControlModel.Validate != null)
            {
                ControlModel.Validate(ControlModel);
            }
        }

        public bool SetFocus()
        {
            // Returns false when there is no input element yet or when WPF refuses the focus.
            return input != null && input.Focus();
        }

        /// <summary>The model validates when the focus leaves the control; a refused leave takes the focus back.</summary>
        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnLostKeyboardFocus(e);
            var model = ControlModel;
            // Focus that only moves between elements inside this control is not a leave, so
            // nothing is raised.
            if (model == null || IsKeyboardFocusWithin)
            {
                return;
            }

            var args = new LeaveControlArgs();
            if (model.ControlLeaving != null) model.ControlLeaving(model, args);
            // A handler that sets CanContinue to false keeps the user in the control. The focus
            // goes back to the input and ControlLeft is not raised.
            if (!args.CanContinue)
            {
                SetFocus();
                return;
            }
            if (model.ControlLeft != null) model.ControlLeft(model);
        }

        private void ConnectModel(StandardControlModel model)
        {
            // Clearing first means a null model, or a type with no element, leaves the control
            // empty rather than showing the old input.
            input = null;
            PART_Content.Content = null;
            if (model == null)
            {
                return;
            }

            Methods.SetBinding<StandardControl>(model, this, LabelProperty, "Label", BindingMode.OneWay);
            Methods.SetBinding<StandardControl>(model, this, InfoTextProperty, "InfoText", BindingMode.OneWay);
            Methods.SetBinding<StandardControl>(model, this, HeaderTextProperty, "HeaderText", BindingMode.OneWay);

            // Bind returns the element it bound, so each case can bind and assign input in one
            // step.
            switch (model.ControlType)
            {
                case ControlType.TextBlock:
                    input = Bind(new TextBlock(), TextBlock.TextProperty, model, "Text", BindingMode.OneWay);
                    break;
                case ControlType.PasswordBox:
                    var passwordBox = new PasswordBox();
                    // PasswordBox.Password is not a dependency property and cannot be bound. Each
                    // change is copied into model.Text, but changes to model.Text never reach the
                    // box.
                    passwordBox.PasswordChanged += (sender, e) => model.Text = passwordBox.Password;
                    input = passwordBox;
                    break;
                case ControlType.CheckBox:
                    input = Bind(new CheckBox(), ToggleButtonIsChecked, model, "IsChecked", BindingMode.TwoWay);
                    break;
                case ControlType.RadioButton:
                    input = Bind(new RadioButton { GroupName = model.GroupName }, ToggleButtonIsChecked, model, "IsChecked", BindingMode.TwoWay);
                    break;
                case ControlType.ComboBox:
                    var comboBox = new SellazaComboBox { DisplayMemberPath = model.DisplayMemberPath };
                    // The items are bound before the selection because a Selector can only select
                    // an item that is among its items.
                    Bind(comboBox, ItemsControl.ItemsSourceProperty, model, "ItemsSource", BindingMode.OneWay);
                    input = Bind(comboBox, System.Windows.Controls.Primitives.Selector.SelectedItemProperty, model, "SelectedItem", BindingMode.TwoWay);
                    break;
                case ControlType.DatePicker:
                case ControlType.TimePicker:
                case ControlType.DateTimePicker:
                    // All three kinds share a plain DatePicker bound to SelectedDate, so no
                    // separate time input exists.
                    input = Bind(new DatePicker(), DatePicker.SelectedDateProperty, model, "SelectedDate", BindingMode.TwoWay);
                    break;
                case ControlType.NumericUpDown:
                    // A NumericUpDown is a TextBox. Text that the binding cannot convert to the
                    // type of Value is not written to the model.
                    input = Bind(new TextBox(), TextBox.TextProperty, model, "Value", BindingMode.TwoWay);
                    break;
                case ControlType.AutocompleteBox:
                    input = Bind(new TextBox(), TextBox.TextProperty, model, "AutocompleteText", BindingMode.TwoWay);
                    break;
                case ControlType.ButtonBar:
                    input = Bind(new SellazaButtonBar(), ItemsControl.ItemsSourceProperty, model, "ActionCommands", BindingMode.OneWay);
                    break;
                case ControlType.Separator:
                    input = new Separator();
                    break;
                case ControlType.CustomCtrl:
                case ControlType.Expander:
                case ControlType.Composite:
                    // The model supplies the element itself. Content that is not a
                    // FrameworkElement leaves input null, and nothing is shown.
                    input = model.ControlContent as FrameworkElement;
                    break;
                default:
                    // IsReadOnly and TextWrapping are copied once here and not bound, so later
                    // changes on the model are not reflected until ConnectModel runs again.
                    var textBox = new TextBox { IsReadOnly = model.IsReadOnly, TextWrapping = model.TextWrapping };
                    input = Bind(textBox, TextBox.TextProperty, model, "Text", BindingMode.TwoWay);
                    break;
            }

            if (input != null)
            {
                // Enabling follows the model for every element that exists, including custom
                // content.
                Bind(input, IsEnabledProperty, model, "IsEnabled", BindingMode.OneWay);
                PART_Content.Content = input;
            }
        }

        private static readonly DependencyProperty ToggleButtonIsChecked = System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty;

        private static FrameworkElement Bind(FrameworkElement element, DependencyProperty property, StandardControlModel model, string path, BindingMode mode)
        {
            // With PropertyChanged as the trigger, two-way bindings write every keystroke to the
            // model. The model therefore already holds the latest input when ControlLeaving runs
            // on focus loss.
            element.SetBinding(property, new Binding(path) { Source = model, Mode = mode, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            return element;
        }
    }
}
