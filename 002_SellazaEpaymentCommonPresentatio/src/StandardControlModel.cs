/*
 * Holds the bindable state of one input control: text, labels, info and error texts, selection,
 * dates, numeric limits and command hooks, all exposed through one identical property pattern.
 * Every setter records the property name as assigned, and only on a real change stores the value,
 * calls the ControlChanged delegate and then raises the base Notifier's property notification.
 * Behaviour is plugged in through public delegate fields, which the constructor wires to defaults
 * via LoadContext. Leaving a control runs Validate, which by default calls the overridable
 * ValidateControlModel and so DefaultValidation, which reads the input through GetInput.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Sellaza.Epayment.Common.Module;
using Sellaza.Epayment.Common.PresentationModel.Resources;
using Sellaza.Epayment.DotNetExtensions;

namespace Sellaza.Epayment.Common.PresentationModel
{
	/// <summary>
	/// One model type serves every control kind; ControlType decides which properties
	/// DefaultGetInput reads, and subclasses can override Input and ValidateControlModel.
	/// </summary>
	public class StandardControlModel:Notifier
	{
		/// <summary>
		/// Field initializers run against a static counter that starts at 0, so the first instance
		/// gets 0, the next 1, and so on; the number only appears in ToString to tell instances
		/// apart.
		/// </summary>
		protected int instanceNumber = instanceCount++;
		protected static int instanceCount = 0;
		/// <summary>
		/// Names of properties whose setters have run at least once, filled by SetPropertyAssigned.
		/// A set ignores repeats, so assigning Text ten times stores "Text" once. Field
		/// initializers such as labelWidth = 200 do not go through setters and are not recorded.
		/// </summary>
		SortedSet<string> assignedProperties = new SortedSet<string>();

		private string text;
		public string Text
		{
			get { return text; }
			// Same pattern in every property below: the assignment is recorded before the
			// comparison, so setting an unchanged value still counts for IsPropertyAssigned but
			// raises no notification. For string, != compares contents, so setting "abc" over an
			// equal "abc" does nothing further.
			set { SetPropertyAssigned(); if (value != text) { text = value; HandleNotifications(value); } }
		}

		private TextWrapping textWrapping = TextWrapping.NoWrap;
		public TextWrapping TextWrapping
		{
			get { return textWrapping; }
			set { SetPropertyAssigned(); if (value != textWrapping) { textWrapping = value; HandleNotifications(value); } }
		}

		private ControlType controlType;
		public ControlType ControlType
		{
			get { return controlType; }
			set { SetPropertyAssigned(); if (value != controlType) { controlType = value; HandleNotifications(value); } }
		}

		private string infoHeaderText;
		public string InfoHeaderText
		{
			get { return infoHeaderText; }
			set { SetPropertyAssigned(); if (value != infoHeaderText) { infoHeaderText = value; HandleNotifications(value); } }
		}

		private string infoText;
		public string InfoText
		{
			get { return infoText; }
			set { SetPropertyAssigned(); if (value != infoText) { infoText = value; HandleNotifications(value); } }
		}

		private ObservableCollection<ModuleFunctionItem> infoCommands;
		public ObservableCollection<ModuleFunctionItem> InfoCommands
		{
			get { return infoCommands; }
			set { SetPropertyAssigned(); if (value != infoCommands) { infoCommands = value; HandleNotifications(value); } }
		}

		private PresentationSetting infoContent;
		public PresentationSetting InfoContent
		{
			get { return infoContent; }
			set { SetPropertyAssigned(); if (value != infoContent) { infoContent = value; HandleNotifications(value); } }
		}

		private string errorHeaderText;
		public string ErrorHeaderText
		{
			get { return errorHeaderText; }
			set { SetPropertyAssigned(); if (value != errorHeaderText) { errorHeaderText = value; HandleNotifications(value); } }
		}

		private string errorText;
		public string ErrorText
		{
			get { return errorText; }
			set { SetPropertyAssigned(); if (value != errorText) { errorText = value; HandleNotifications(value); } }
		}

		private string label;
		public string Label
		{
			get { return label; }
			set { SetPropertyAssigned(); if (value != label) { label = value; HandleNotifications(value); } }
		}

		private Visibility labelVisibility = Visibility.Visible;
		public Visibility LabelVisibility
		{
			get { return labelVisibility; }
			set { SetPropertyAssigned(); if (value != labelVisibility) { labelVisibility = value; HandleNotifications(value); } }
		}

		/// <summary>
		/// The default width of 200 stays until a caller sets LabelWidth;
		/// IsPropertyAssigned(nameof(LabelWidth)) tells an explicit 200 from the default.
		/// </summary>
		private double labelWidth = 200;
		public double LabelWidth
		{
			get { return labelWidth; }
			set { SetPropertyAssigned(); if (value != labelWidth) { labelWidth = value; HandleNotifications(value); } }
		}

		private bool isChecked;
		public bool IsChecked
		{
			get { return isChecked; }
			set { SetPropertyAssigned(); if (value != isChecked) { isChecked = value; HandleNotifications(value); } }
		}

		private bool allowMultiSelection;
		public bool AllowMultiSelection
		{
			get { return allowMultiSelection; }
			set { SetPropertyAssigned(); if (value != allowMultiSelection) { allowMultiSelection = value; HandleNotifications(value); } }
		}

		private ObservableCollection<object> selectedItems;
		public ObservableCollection<object> SelectedItems
		{
			get { return selectedItems; }
			set { SetPropertyAssigned(); if (value != selectedItems) { selectedItems = value; HandleNotifications(value); } }
		}

		private string trueText;
		public string TrueText
		{
			get { return trueText; }
			set { SetPropertyAssigned(); if (value != trueText) { trueText = value; HandleNotifications(value); } }
		}

		private string falseText;
		public string FalseText
		{
			get { return falseText; }
			set { SetPropertyAssigned(); if (value != falseText) { falseText = value; HandleNotifications(value); } }
		}

		private string groupName;
		public string GroupName
		{
			get { return groupName; }
			set { SetPropertyAssigned(); if (value != groupName) { groupName = value; HandleNotifications(value); } }
		}

		private bool isEnabled = true;
		public bool IsEnabled
		{
			get { return isEnabled; }
			set { SetPropertyAssigned(); if (value != isEnabled) { isEnabled = value; HandleNotifications(value); } }
		}

		private object itemsSource;
		public object ItemsSource
		{
			get { return itemsSource; }
			// With object-typed properties != compares references, so a new but equal object still
			// replaces the old one and notifies; the same holds for the collections, delegates and
			// commands.
			set { SetPropertyAssigned(); if (value != itemsSource) { itemsSource = value; HandleNotifications(value); } }
		}

		private object editableItemsSource;
		public object EditableItemsSource
		{
			get { return editableItemsSource; }
			set { SetPropertyAssigned(); if (value != editableItemsSource) { editableItemsSource = value; HandleNotifications(value); } }
		}

		private object selectedItem;
		public object SelectedItem
		{
			get { return selectedItem; }
			set { SetPropertyAssigned(); if (value != selectedItem) { selectedItem = value; HandleNotifications(value); } }
		}

		private string selectedItemText;
		public string SelectedItemText
		{
			get { return selectedItemText; }
			set { SetPropertyAssigned(); if (value != selectedItemText) { selectedItemText = value; HandleNotifications(value); } }
		}

		bool isReadOnly = false;
		public bool IsReadOnly
		{
			get { return isReadOnly; }
			set { SetPropertyAssigned(); if (value != isReadOnly) { isReadOnly = value; HandleNotifications(value); } }
		}

		bool isTabStop;
		public bool IsTabStop
		{
			get { return isTabStop; }
			set { SetPropertyAssigned(); if (value != isTabStop) { isTabStop = value; HandleNotifications(value); } }
		}

		private string displayMemberPath;
		public string DisplayMemberPath
		{
			get { return displayMemberPath; }
			set { SetPropertyAssigned(); if (value != displayMemberPath) { displayMemberPath = value; HandleNotifications(value); } }
		}

		private AutoCompleteFilterPredicate<object> itemFilter;
		public AutoCompleteFilterPredicate<object> ItemFilter
		{
			get { return itemFilter; }
			set { SetPropertyAssigned(); if (value != itemFilter) { itemFilter = value; HandleNotifications(value); } }
		}

		private string selectedValuePath;
		public string SelectedValuePath
		{
			get { return selectedValuePath; }
			set { SetPropertyAssigned(); if (value != selectedValuePath) { selectedValuePath = value; HandleNotifications(value); } }
		}

		private object selectedValue;
		public object SelectedValue
		{
			get { return selectedValue; }
			set { SetPropertyAssigned(); if (value != selectedValue) { selectedValue = value; HandleNotifications(value); } }
		}

		private DateTime? selectedDate;
		public DateTime? SelectedDate
		{
			get { return selectedDate; }
			// DateTime? uses lifted comparison: null to null counts as unchanged, while null to a
			// date or a date to null counts as a change.
			set { SetPropertyAssigned(); if (value != selectedDate) { selectedDate = value; HandleNotifications(value); } }
		}

		private ModuleFunctionItem actionCommand;
		public ModuleFunctionItem ActionCommand
		{
			get { return actionCommand; }
			set { SetPropertyAssigned(); if (value != actionCommand) { actionCommand = value; HandleNotifications(value); } }
		}

		private IEnumerable actionCommands;
		public IEnumerable ActionCommands
		{
			get { return actionCommands; }
			set { SetPropertyAssigned(); if (value != actionCommands) { actionCommands = value; HandleNotifications(value); } }
		}

		private bool markSelectedItems;
		public bool MarkSelectedItems
		{
			get { return markSelectedItems; }
			set { SetPropertyAssigned(); if (value != markSelectedItems) { markSelectedItems = value; HandleNotifications(value); } }
		}

		private string actionCommandTitle;
		public string ActionCommandTitle
		{
			get { return actionCommandTitle; }
			set { SetPropertyAssigned(); if (value != actionCommandTitle) { actionCommandTitle = value; HandleNotifications(value); } }
		}

		private bool comboBoxKeepSelectedItem = true;
		public bool ComboBoxKeepSelectedItem
		{
			get { return comboBoxKeepSelectedItem; }
			set { SetPropertyAssigned(); if (value != comboBoxKeepSelectedItem) { comboBoxKeepSelectedItem = value; HandleNotifications(value); } }
		}

		private bool comboBoxCanAddNewItem = false;
		public bool ComboBoxCanAddNewItem
		{
			get { return comboBoxCanAddNewItem; }
			set { SetPropertyAssigned(); if (value != comboBoxCanAddNewItem) { comboBoxCanAddNewItem = value; HandleNotifications(value); } }
		}

		private string comboBoxActionCommandTitle;
		public string ComboBoxActionCommandTitle
		{
			get { return comboBoxActionCommandTitle; }
			set { SetPropertyAssigned(); if (value != comboBoxActionCommandTitle) { comboBoxActionCommandTitle = value; HandleNotifications(value); } }
		}

		private ModuleFunctionItem comboBoxActionCommand;
		public ModuleFunctionItem ComboBoxActionCommand
		{
			get { return comboBoxActionCommand; }
			set { SetPropertyAssigned(); if (value != comboBoxActionCommand) { comboBoxActionCommand = value; HandleNotifications(value); } }
		}

		private IEnumerable comboBoxActionCommands;
		public IEnumerable ComboBoxActionCommands
		{
			get { return comboBoxActionCommands; }
			set { SetPropertyAssigned(); if (value != comboBoxActionCommands) { comboBoxActionCommands = value; HandleNotifications(value); } }
		}

		private ICommand comboBoxDeleteItemCommand;
		public ICommand ComboBoxDeleteItemCommand
		{
			get { return comboBoxDeleteItemCommand; }
			set { SetPropertyAssigned(); if (value != comboBoxDeleteItemCommand) { comboBoxDeleteItemCommand = value; HandleNotifications(value); } }
		}

		private ICommand comboBoxNewItemCommand;
		public ICommand ComboBoxNewItemCommand
		{
			get { return comboBoxNewItemCommand; }
			set { SetPropertyAssigned(); if (value != comboBoxNewItemCommand) { comboBoxNewItemCommand = value; HandleNotifications(value); } }
		}

		private ICommand comboBoxUpdateItemCommand;
		public ICommand ComboBoxUpdateItemCommand
		{
			get { return comboBoxUpdateItemCommand; }
			set { SetPropertyAssigned(); if (value != comboBoxUpdateItemCommand) { comboBoxUpdateItemCommand = value; HandleNotifications(value); } }
		}

		private string headerText;
		public string HeaderText
		{
			get { return headerText; }
			set { SetPropertyAssigned(); if (value != headerText) { headerText = value; HandleNotifications(value); } }
		}

		private DataTemplate itemTemplate;
		public DataTemplate ItemTemplate
		{
			get { return itemTemplate; }
			set { SetPropertyAssigned(); if (value != itemTemplate) { itemTemplate = value; HandleNotifications(value); } }
		}

		private DataTemplate contentTemplate;
		public DataTemplate ContentTemplate
		{
			get { return contentTemplate; }
			set { SetPropertyAssigned(); if (value != contentTemplate) { contentTemplate = value; HandleNotifications(value); } }
		}

		/// <summary>
		/// Value is a decimal kept apart from Text; DefaultAmountValidation is what brings the two
		/// in step.
		/// </summary>
		private decimal val;
		public decimal Value
		{
			get { return val; }
			set { SetPropertyAssigned(); if (value != val) { val = value; HandleNotifications(value); } }
		}

		private Func<string, Task<object>> autocompleteFilter;
		public Func<string, Task<object>> AutocompleteFilter
		{
			get { return autocompleteFilter; }
			set { SetPropertyAssigned(); if (value != autocompleteFilter) { autocompleteFilter = value; HandleNotifications(value); } }
		}

		private bool isAutocomplete;
		public bool IsAutocomplete
		{
			get { return isAutocomplete; }
			set { SetPropertyAssigned(); if (value != isAutocomplete) { isAutocomplete = value; HandleNotifications(value); } }
		}

		private string autocompleteText;
		public string AutocompleteText
		{
			get { return autocompleteText; }
			set { SetPropertyAssigned(); if (value != autocompleteText) { autocompleteText = value; HandleNotifications(value); } }
		}

		/// <summary>
		/// Minimum and Maximum start at the full double range, so no limit applies until they are
		/// set.
		/// </summary>
		private double minimum = double.MinValue;
		public double Minimum
		{
			get { return minimum; }
			set { SetPropertyAssigned(); if (value != minimum) { minimum = value; HandleNotifications(value); } }
		}

		private double maximum = double.MaxValue;
		public double Maximum
		{
			get { return maximum; }
			set { SetPropertyAssigned(); if (value != maximum) { maximum = value; HandleNotifications(value); } }
		}

		private int tabIndex;
		public int TabIndex
		{
			get { return tabIndex; }
			set { SetPropertyAssigned(); if (value != tabIndex) { tabIndex = value; HandleNotifications(value); } }
		}

		private bool isInteger;
		public bool IsInteger
		{
			get { return isInteger; }
			set { SetPropertyAssigned(); if (value != isInteger) { isInteger = value; HandleNotifications(value); } }
		}

		private int numberDecimalDigits;
		public int NumberDecimalDigits
		{
			get { return numberDecimalDigits; }
			set { SetPropertyAssigned(); if (value != numberDecimalDigits) { numberDecimalDigits = value; HandleNotifications(value); } }
		}

		private UIElement controlContent;
		public UIElement ControlContent
		{
			get { return controlContent; }
			set { SetPropertyAssigned(); if (value != controlContent) { controlContent = value; HandleNotifications(value); } }
		}

		private string validationGroupName;
		public string ValidationGroupName
		{
			get { return validationGroupName; }
			set { SetPropertyAssigned(); if (value != validationGroupName) { validationGroupName = value; HandleNotifications(value); } }
		}

		private bool mustBeFilled;
		public bool MustBeFilled
		{
			get { return mustBeFilled; }
			set { SetPropertyAssigned(); if (value != mustBeFilled) { mustBeFilled = value; HandleNotifications(value); } }
		}

		private object owner;
		public object Owner
		{
			get { return owner; }
			set { SetPropertyAssigned(); if (value != owner) { owner = value; HandleNotifications(value); } }
		}

		/// <summary>
		/// The compiler fills caller with the calling property's name, e.g. "Text" from the Text
		/// setter, so both the delegate and the notification get the property name without it being
		/// written out.
		/// </summary>
		protected void HandleNotifications(object value, [CallerMemberName] string caller = null)
		{
			// ControlChanged runs first, with the new value, before bindings are notified; it is a
			// single delegate field, so only the last assigned handler is called.
			if (ControlChanged != null) { ControlChanged(this, caller, value); }
			base.NotifyPropertyChanged(caller);
		}

		public virtual string Input // Most basic method for getting control value as a string.
		{
			// Falls back to "" only when GetInput has been cleared; after LoadContext it holds
			// DefaultGetInput, whose result can be null for unhandled control types or empty
			// selections.
			get { return GetInput != null ? GetInput(this) : ""; }
		}

		public bool IsValid
		{
			// Reflects whatever ErrorText the last validation left: DefaultValidation resets it
			// before checking, and DefaultAmountValidation sets it on a parse failure.
			get { return ErrorText.IsInvisible(); }
		}

		public Action<object> ContextLoaded; // object arg is null for ControlModel, but objects type must be known in ViewModel constructors
		/// <summary>
		/// These hooks are plain delegate fields rather than events, so assigning one replaces any
		/// earlier handler, and callers test them for null before invoking.
		/// </summary>
		public Action<StandardControlModel, LeaveControlArgs> ControlLeaving;
		public Action<StandardControlModel, KeyEventArgs> KeyDown;
		public Action<StandardControlModel, KeyEventArgs> KeyUp;
		public Action<StandardControlModel> ControlLeft;
		public BeforePropertyChangeDelegate OnBeforePropertyChange;
		public Action<StandardControlModel> Validate;
		public Func<StandardControlModel, string> GetInput;
		public Action<StandardControlModel, string, object> ControlChanged;

		public StandardControlModel()
		{
			LoadContext(); // LoadContext() is done in default constructor so it need not be called manually in each Control view model.
		}

		public StandardControlModel(object owner)
			: this()
		{
			// Writes the field directly, so an owner given here is neither recorded as assigned
			// nor notified; only the Owner setter does both.
			this.owner = owner;
		}

		public void LoadContext() // this is called in ViewModel constructor; override ValidateControlModel or add ControlLeaving delegate for user defined validation
		{
			// ControlLeaving and GetInput are overwritten on every call, so handlers set before a
			// later LoadContext call are lost; Validate is only filled when null, so a custom
			// Validate survives.
			ControlLeaving = DefaultControlLeaving; // default behaviour when leaving control
			if (Validate == null)
			{
				Validate = (controlModel) => { controlModel.ValidateControlModel(); }; // default behaviour if not set in specific view model constructor, ControlLeaving set this as well
			}
			GetInput = DefaultGetInput; // default behaviour
			// During construction ContextLoaded is still null, so this fires only when LoadContext
			// is called again after a handler has been assigned.
			if (ContextLoaded != null) ContextLoaded(null); // To be used when loading context is delayed
		}

		public virtual void ValidateControlModel() // called by default Action<object> for Validate when surrounding View receives LostFocus. Override this for user defined validation.
		{
			DefaultValidation(this);
		}

		/// <summary>
		/// Static so it can be stored in ControlLeaving without capturing an instance; it falls
		/// back to DefaultValidation when Validate has been set to null.
		/// </summary>
		static void DefaultControlLeaving(StandardControlModel standardControlModel, LeaveControlArgs leaveControlArgs) // Validating control when leaving control
		{
			if (standardControlModel.Validate != null)
			{
				standardControlModel.Validate(standardControlModel);
			}
			else
			{
				DefaultValidation(standardControlModel);
			}
		}

		public static void DefaultValidation(StandardControlModel standardControlModel)
		{
			// Clearing ErrorText first lets a field that failed earlier pass once it has input;
			// ErrorHeaderText keeps its last value.
			standardControlModel.ErrorText = "";
			// Only required fields are checked, and only when an input reader exists; with
			// MustBeFilled false every input passes.
			if (standardControlModel.GetInput != null && standardControlModel.MustBeFilled)
			{
				string input = standardControlModel.GetInput(standardControlModel);
				// When IsInvisible holds for the input, the field-must-be-filled resource strings
				// become the error header and message.
				if (input.IsInvisible())
				{
					standardControlModel.ErrorHeaderText = StringResources.FieldMustBeFilledHeader;
					standardControlModel.ErrorText = StringResources.FieldMustBeFilled;
				}
			}
		}

		/// <summary>
		/// Parses Text as a decimal through the TryParse extension; on failure Value and Text are
		/// left as they were and only the error texts change.
		/// </summary>
		public static void DefaultAmountValidation(StandardControlModel controlModel)
		{
			decimal amount = new decimal();
			if (!controlModel.Text.TryParse(ref amount))
			{
				controlModel.ErrorHeaderText = StringResources.Amount;
				controlModel.ErrorText = StringResources.InvalidDecimal;
			}
			else
			{
				// On success the error clears, Value takes the parsed number and Text is rewritten
				// by FormatAsNumber with 2 digits. That Text assignment goes through the setter,
				// so it raises ControlChanged and a notification itself when the formatted text
				// differs.
				controlModel.ErrorText = "";
				controlModel.Value = amount;
				controlModel.Text = amount.FormatAsNumber(2);
			}
		}

		/// <summary>
		/// Reads this instance's properties except in the ComboBox branch, which reads
		/// controlModel. LoadContext binds it as GetInput of the same instance that is later passed
		/// in, so both refer to one model.
		/// </summary>
		public string DefaultGetInput(StandardControlModel controlModel) // Generic mapping from ControlType to user input as string mainly for validation
		{
			switch (ControlType)
			{
				case ControlType.TextBlock:
				case ControlType.TextBox:
				case ControlType.PasswordBox:
					return Text;
				case ControlType.CheckBox:
				case ControlType.RadioButton:
					// Example: IsChecked true with TrueText "Yes" returns "Yes"; unchecked with
					// FalseText never set returns null.
					return IsChecked ? TrueText : FalseText;
				case ControlType.ComboBox:
					// An autocomplete combo box reports its typed text; otherwise the selected
					// item's ToString, or null with nothing selected.
					if (controlModel.IsAutocomplete) return controlModel.AutocompleteText;
					return SelectedItem != null ? SelectedItem.ToString() : null;
				case ControlType.DatePicker:
				case ControlType.TimePicker:
				case ControlType.DateTimePicker:
					// Nullable ToString formats the date with the current culture's settings.
					return SelectedDate.HasValue ? SelectedDate.ToString() : null;
				case ControlType.AutocompleteBox:
					return AutocompleteText;
				case ControlType.NumericUpDown:
					// Value is a decimal that starts at 0, so this branch never returns null; an
					// untouched control yields "0".
					return Value.ToString();
				default:
					return null;
			}
		}

		protected void SetPropertyAssigned([CallerMemberName] string caller = null) // Method to check if certain properties of the model were assigned earlier
		{
			// caller comes from CallerMemberName, so from a property setter it is the property
			// name; adding a name already present leaves the set unchanged.
			assignedProperties.Add(caller);
		}

		public bool IsPropertyAssigned(string propName)
		{
			// Expects the property name as the setter records it, e.g. nameof(Label); true only
			// once that setter has run, even if the value it set equals the default.
			return assignedProperties.Contains(propName);
		}

		public override string ToString()
		{
			// Builds a debug description from the runtime type name, the instance number, the
			// quoted label when IsVisible holds for it, the ControlType and the Input as rendered
			// by ToSymbolString.
			string s = GetType().Name;
			s += " " + instanceNumber;
			if (Label.IsVisible())
			{
				s += " with label " + Label.Quote();
			}
			// Input is virtual and runs GetInput, so a subclass override or a custom GetInput
			// changes this text too.
			s += " " + ControlType + ": " + Input.ToSymbolString();
			return s;
		}
	}
}
