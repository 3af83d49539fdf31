/*
 * Backs a WPF settings window for the reader application. InitModel copies values from the
 * ReaderApplicationSettings singleton into bindable properties, builds the Quit, Save and Help
 * commands, and subscribes to two settings events that Closing later removes. The view edits the
 * properties, and each setter raises change notifications when the value really changes. Save
 * checks the mode rule, writes the values back into the singleton, sorts the payables software
 * list, persists the settings and closes the window through CloseWindow. Reader-specific values
 * are loaded and saved only when ActiveReaderKey names one of the three pen types or the Giromat.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Sellaza.Epayment.Common.Module;
using Sellaza.Epayment.Common.PresentationModel;
using Sellaza.Epayment.Common.PresentationModel.Base;
using Sellaza.Epayment.Common.PresentationModel.ControlModels;
using Sellaza.Epayment.Common.UI.Resources;
using Sellaza.Epayment.DotNetExtensions;
using Sellaza.Epayment.Reader.Library;
using Sellaza.Epayment.Reader.UI.Resources;
using Application = System.Windows.Application;

namespace Sellaza.Epayment.Reader.UI.PresentationModels
{
    /// <summary>
    /// Model for the reader's ConfigurationView
    /// </summary>
    public class ConfigurationModel : PresentationModelBase
    {
        /// <summary>
        /// Delegate to set caller's User Control to hide if not in focus.
        /// </summary>
        public event IsShowingErrorTextHandler IsShowingErrorTextFocus;
        /// <summary>
        /// Delegate to set function to close the away environment.
        /// </summary>
        public CloseWindowDelegate CloseWindow;
        /// <summary>
        /// Delegate to close the window.
        /// </summary>
        public delegate void CloseWindowDelegate();
        /// <summary>
        /// Delegate to set caller's User Control to hide if not in focus.
        /// </summary>
        public delegate void IsShowingErrorTextHandler();

        /// <summary>
        /// Link to open the browser with the selected payment software help.
        /// </summary>
        public ModuleFunctionItem ModuleFunctionPaymentSoftwareHelp { get; set; }

        /// <summary>
        /// QUIT function for the content's function buttons
        /// </summary>
        private ModuleFunctionItem _moduleFunctionQuit = new ModuleFunctionItem();

        /// <summary>
        /// Gets the title
        /// </summary>
        public string Title { get { return Sellaza.Epayment.Common.UI.Resources.StringResources.Settings; } }

        /// <summary>
        /// Gets the Settings instance
        /// </summary>
        public ReaderApplicationSettings Settings { get { return ReaderApplicationSettings.Instance; } }


        /// <summary>
        /// Gets the is settings paypen control visible
        /// </summary>
        public bool IsSettingsPayPenControlVisible { get { return Settings.ActiveReaderKey == ActiveReaderTypes.PayPen.ToString() || Settings.ActiveReaderKey == ActiveReaderTypes.InpayPenAutomatic.ToString() || Settings.ActiveReaderKey == ActiveReaderTypes.InpayPenManual.ToString(); }}

        /// <summary>
        /// Gets the is settings giromat control visible.
        /// </summary>
        public bool IsSettingsGiromatControlVisible { get { return Settings.ActiveReaderKey == ActiveReaderTypes.Giromat.ToString(); }}

        #region paypenprops

        /// <summary>
        /// Visible only when a function button is selected and its Key equals the OutputFromPayPen
        /// name. A null selection gives Collapsed. The view learns of changes because the
        /// FunctionButtonSelectedItem setter raises this property's notification.
        /// </summary>
        public Visibility IsModiMultiSelectionControlVisible
        {
            get
            {
                if (FunctionButtonSelectedItem != null && FunctionButtonSelectedItem.Key == FunctionButton.OutputFromPayPen.ToString())
                    return Visibility.Visible;
                return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Same rule as IsModiMultiSelectionControlVisible, but it matches the InsertText key. For
        /// example, a selected key of InsertText makes this Visible and the multi-selection control
        /// Collapsed.
        /// </summary>
        public Visibility IsInsertTextControlVisible
        {
            get 
            {
                if (FunctionButtonSelectedItem != null && FunctionButtonSelectedItem.Key == FunctionButton.InsertText.ToString())
                    return Visibility.Visible; 
                return Visibility.Collapsed; 
            }
        }

        /// <summary>
        /// Holds the window's function buttons. PrepareFunctions appends Quit and then Save, so
        /// each InitModel call adds one more pair to the same collection.
        /// </summary>
        public ObservableCollection<ModuleFunctionItem> Commands
        {
            get { return commands; }
            set
            {
                if (value != commands)
                {
                    commands = value; NotifyPropertyChanged("Commands");
                }
            }
        }

        /// <summary>
        /// Carries the error header and text that ValidOnSave sets when OutputFromPayPen is chosen
        /// with fewer than two modes. ValidOnSave clears only ErrorText when the rule passes.
        /// </summary>
        public StandardControlModel FunctionButtonSelectModeControlModel
        {
            get { return functionButtonSelectModeControlModel; }
            set { functionButtonSelectModeControlModel = value; NotifyPropertyChanged("FunctionButtonSelectModeControlModel"); }
        }

        /// <summary>
        /// Only stored here. Save writes its Key to ActiveReaderKey, and a null selection leaves
        /// the stored key unchanged. Changing it does not refresh the PayPen or Giromat visibility;
        /// that happens when the settings raise ActiveReaderChanged.
        /// </summary>
        public PicklistItem ActiveReaderSelectedItem
        {
            get
            {
                return activeReaderSelectedItem;
            } set
            {
                if (value != activeReaderSelectedItem)
                {
                    activeReaderSelectedItem = value;
                    NotifyPropertyChanged("ActiveReaderSelectedItem");
                }
            }
        }

        /// <summary>
        /// Save writes the Key of this selection to ProgramLanguageKey, and only when the selection
        /// is not null.
        /// </summary>
        public PicklistItem ProgramLanguageSelectedItem
        {
            get
            {
                return programLanguageSelectedItem;
            }
            set
            {
                if (programLanguageSelectedItem != value)
                {
                    programLanguageSelectedItem = value;
                    NotifyPropertyChanged("ProgramLanguageSelectedItem");
                }
            }
        }
        /// <summary>
        /// This flag and the other plain flags below have no rule of their own. Save copies each
        /// one back into the settings as it is, including false.
        /// </summary>
        public bool IsStartedAutomatically
        {
            get { return isStartedAutomatically; }
            set
            {
                if (value != isStartedAutomatically)
                {
                    isStartedAutomatically = value;
                    NotifyPropertyChanged("IsStartedAutomatically"); 
                }
            }
        }

        public bool ShowSplashScreen
        {
            get { return showSplashScreen; }
            set { if (showSplashScreen != value) { showSplashScreen = value; NotifyPropertyChanged("ShowSplashScreen"); } }
        }

        public bool MessageNotConnected
        {
            get { return messageNotConnected; }
            set { if (messageNotConnected != value) { messageNotConnected = value; NotifyPropertyChanged("MessageNotConnected"); } }
        }

        /// <summary>
        /// The setter calls PayablesSoftwareChanged before it notifies, so the Help command's
        /// IsEnabled is updated first. That call needs ModuleFunctionPaymentSoftwareHelp to exist
        /// already, which PrepareFunctions arranges inside InitModel.
        /// </summary>
        public Kreditor PayablesSoftwareSelectedItem
        {
            get
            {
                return payablesSoftwareSelectedItem;
            }
            set
            {
                if (payablesSoftwareSelectedItem != value)
                {
                    payablesSoftwareSelectedItem = value;
                    PayablesSoftwareChanged();
                    NotifyPropertyChanged("PayablesSoftwareSelectedItem");
                }
            }
        }


        public bool IsShowingPicture
        {
            get { return isShowingPicture; }
            set { if (isShowingPicture != value) { isShowingPicture = value; NotifyPropertyChanged("IsShowingPicture"); } }
        }

        /// <summary>
        /// Gets or sets a value indicating whether is saving picture.
        /// </summary>
        public bool IsSavingPicture
        {
            get { return isSavingPicture; }
            set { if (isSavingPicture != value) { isSavingPicture = value; NotifyPropertyChanged("IsSavingPicture"); } }
        }

        /// <summary>
        /// Gets or sets the save picture path filename, the text of FileBoxControlModel.
        /// </summary>
        public string SavePicturePathFilename
        {
            // There is no backing field: the value is read from and written to
            // fileBoxControlModel.Text. The file box therefore edits the same string that Save
            // stores as SavePicturePathFilename.
            get { return fileBoxControlModel.Text; }
            set { if (fileBoxControlModel.Text != value) { fileBoxControlModel.Text = value; NotifyPropertyChanged("SavePicturePathFilename"); } }
        }

        /// <summary>
        /// Gets or sets a value indicating whether is LED turn off.
        /// </summary>
        public bool IsLEDTurnOff
        {
            get { return isLEDTurnOff; }
            set { if (isLEDTurnOff != value) { isLEDTurnOff = value; NotifyPropertyChanged("IsLEDTurnOff"); } }
        }

        public bool IsPlayingSound
        {
            get { return isPlayingSound; }
            set { if (isPlayingSound != value) { isPlayingSound = value; NotifyPropertyChanged("IsPlayingSound"); } }
        }

        public bool IsShowingCorrectPicture
        {
            get { return isShowingCorrectPicture; }
            set { if (isShowingCorrectPicture != value) { isShowingCorrectPicture = value; NotifyPropertyChanged("IsShowingCorrectPicture"); } }
        }

        public bool IsPlayingCorrectSound
        {
            get { return isPlayingCorrectSound; }
            set { if (isPlayingCorrectSound != value) { isPlayingCorrectSound = value; NotifyPropertyChanged("IsPlayingCorrectSound"); } }
        }

        /// <summary>
        /// Besides its own notification, the setter raises ErrorTextVisible so that bindings
        /// depending on this flag are re-read.
        /// </summary>
        public bool IsShowingErrorText
        {
            get { return isShowingErrorText; }
            set
            {
                if (isShowingErrorText != value)
                {
                    isShowingErrorText = value;
                    NotifyPropertyChanged("IsShowingErrorText");
                    NotifyPropertyChanged("ErrorTextVisible");

                    // The focus event fires only when the flag turns on and someone has
                    // subscribed. Turning it off never raises the event. Assigning true in
                    // InitModel can therefore invoke the subscribers while the values are being
                    // loaded.
                    if(IsShowingErrorTextFocus!=null)
                    {
                        if(value) IsShowingErrorTextFocus();
                    }

                }
            }
        }

        /// <summary>
        /// Save copies this text into the settings' DisplayedErrorText without checking it, so a
        /// null or empty value is stored as it is.
        /// </summary>
        public string DisplayedErrorText
        {
            get { return displayedErrorText; }
            set { if (displayedErrorText != value) { displayedErrorText = value; NotifyPropertyChanged("DisplayedErrorText"); } }
        }

        /// <summary>
        /// Gets or sets the operation mode selected item.
        /// value set to operation mode selected item.
        /// </summary>
        public PicklistItem OperationModeSelectedItem
        {
            // For pen readers Save writes this Key to PayPen.OperationModeKey, and for the Giromat
            // to Giromat.OperationModeKey. A null selection is written as a null key.
            get
            {
                return operationModeSelectedItem;
            }
            set
            {
                if (operationModeSelectedItem != value)
                {
                    operationModeSelectedItem = value;
                    NotifyPropertyChanged("OperationModeSelectedItem");
                }
            }
        }

        /// <summary>
        /// Gets or sets the reader language selected item.
        /// value set to reader language selected item.
        /// </summary>
        public PicklistItem ReaderLanguageSelectedItem
        {
            // Written to PayPen.ReaderLanguageKey on Save, and only when a pen type is the active
            // reader.
            get
            {
                return readerLanguageSelectedItem;
            }
            set
            {
                if (readerLanguageSelectedItem != value)
                {
                    readerLanguageSelectedItem = value;
                    NotifyPropertyChanged("ReaderLanguageSelectedItem");
                }
            }
        }

        /// <summary>
        /// Gets or sets the text separator selected item.
        /// value set to text separator selcted item.
        /// </summary>
        public PicklistItem TextSeparatorSelectedItem
        {
            // Written to PayPen.TextSeparatorKey on Save, with null when nothing is selected.
            get
            {
                return textSeparatorSelectedItem;
            }
            set
            {
                if (textSeparatorSelectedItem != value)
                {
                    textSeparatorSelectedItem = value;
                    NotifyPropertyChanged("TextSeparatorSelectedItem");
                }
            }
        }

        /// <summary>
        /// Gets or sets the function button selected item.
        /// value.
        /// </summary>
        public PicklistItem FunctionButtonSelectedItem
        {
            get
            {
                return functionButtonSelectedItem;
            }
            set
            {
                // Both visibility properties derive from this selection, so their notifications
                // are raised together with this one.
                if (functionButtonSelectedItem != value)
                {
                    functionButtonSelectedItem = value;
                    NotifyPropertyChanged("FunctionButtonSelectedItem");
                    NotifyPropertyChanged("IsModiMultiSelectionControlVisible");
                    NotifyPropertyChanged("IsInsertTextControlVisible");
                }
            }
        }

        /// <summary>
        /// Gets or sets the barcode separator selected item.
        /// </summary>
        public PicklistItem BarcodeSeparatorSelectedItem
        {
            get
            {
                return barcodeSeparatorSelectedItem;
            }
            set
            {
                if (barcodeSeparatorSelectedItem != value)
                {
                    barcodeSeparatorSelectedItem = value;
                    NotifyPropertyChanged("BarcodeSeparatorSelectedItem");
                }
            }
        }

        /// <summary>
        /// Gets or sets the value for the mode selected items.
        /// </summary>
        public ObservableCollection<object> ModeSelectedItems
        {
            get
            {
                return modeSelectedItems;
            }
            set
            {
                // ValidOnSave runs only when the whole collection is replaced. Adding or removing
                // items inside the current collection does not reach this setter. Those edits are
                // checked again when the popup's Ok command or Save runs.
                if (modeSelectedItems != value)
                {
                    modeSelectedItems = value;
                    NotifyPropertyChanged("ModeSelectedItems");
                    ValidOnSave();
                }
            }
        }

        /// <summary>
        /// Gets or sets the commands for modi selection popup
        /// </summary>
        public ObservableCollection<ModuleFunctionItem> ModiComboCommands
        {
            // Holds the Ok item that the constructor adds. The setter has no equality check and
            // notifies on every assignment.
            get { return modiComboCommands; }
            set
            {
                modiComboCommands = value;
                NotifyPropertyChanged("ModiComboCommands");
            }
        }

        /// <summary>
        /// Gets or sets the mode combo control model.
        /// </summary>
        public StandardControlModel ModeComboControlModel
        {
            get { return modeComboControlModel; }
            set { if (value != modeComboControlModel) { modeComboControlModel = value; NotifyPropertyChanged("ModeComboControlModel"); } }
        }

        /// <summary>
        /// Gets or sets the file box control model.
        /// </summary>
        public PathNameControlModel FileBoxControlModel
        {
            // The instance built in the field initializer also carries the Validate delegate that
            // the constructor attaches. A model assigned here later would not have that delegate.
            get { return fileBoxControlModel; }
            set { if (value != fileBoxControlModel) { fileBoxControlModel = value; NotifyPropertyChanged("FileBoxControlModel"); } }
        }

        /// <summary>
        /// Gets or sets the function button output text.
        /// </summary>
        public string FunctionButtonOutputText
        {
            // Copied to PayPen.FunctionButtonOutputText on Save, and only for pen readers.
            get { return functionButtonOutputText; }
            set 
            {
                if (value != functionButtonOutputText) 
                {
                    functionButtonOutputText = value;
                    NotifyPropertyChanged("FunctionButtonOutputText"); 
                }
            }
        }

        /// <summary>
        /// Gets or sets is output text seperated.
        /// </summary>
        public bool IsOutputTextSeperated
        {
            // Copied to PayPen.IsOutputTextSeperated on Save, and only for pen readers.
            get { return isOutputTextSeperated; }
            set 
            {
                if (value != isOutputTextSeperated)
                {
                    isOutputTextSeperated = value;
                    NotifyPropertyChanged("IsOutputTextSeperated"); 
                }
            }
        }

        /// <summary>
        /// Gets or sets the preferred payment software selected items.
        /// </summary>
        public ObservableCollection<object> PreferredPaymentSoftwareSelectedItems
        {
            get
            {
                return preferredPaymentSoftwareSelectedItems;
            }
            set
            {
                // Its elements are Kreditor objects taken from PreferredPaymentSoftwareList. Save
                // casts each element to Kreditor, so only such objects may be placed here.
                if (preferredPaymentSoftwareSelectedItems != value)
                {
                    preferredPaymentSoftwareSelectedItems = value;
                    NotifyPropertyChanged("PreferredPaymentSoftwareSelectedItems");
                }
            }
        }

        /// <summary>
        /// Gets or sets the commands for modi selection popup
        /// </summary>
        public ObservableCollection<ModuleFunctionItem> PreferredPaymentSoftwareComboCommands
        {
            // Holds the Ok item whose task sorts the payables software list in the settings. Like
            // ModiComboCommands, the setter notifies on every assignment.
            get { return preferredPaymentSoftwareComboCommands; }
            set
            {
                preferredPaymentSoftwareComboCommands = value;
                NotifyPropertyChanged("PreferredPaymentSoftwareComboCommands");
            }
        }

        /// <summary>
        /// Gets or sets the preferred payment software combo control model.
        /// </summary>
        public StandardControlModel PreferredPaymentSoftwareComboControlModel
        {
            // Bound to the preferred payment software popup. It has no Validate delegate attached
            // here.
            get { return preferredPaymentSoftwareComboControlModel; }
            set { if (value != preferredPaymentSoftwareComboControlModel) { preferredPaymentSoftwareComboControlModel = value; NotifyPropertyChanged("PreferredPaymentSoftwareComboControlModel"); } }
        }
        #endregion

        private PicklistItem activeReaderSelectedItem;
        private PicklistItem programLanguageSelectedItem;
        private bool isStartedAutomatically;
        private bool showSplashScreen;
        private bool messageNotConnected;
        private Kreditor payablesSoftwareSelectedItem;
        private bool isShowingPicture;
        private bool isSavingPicture;
        private bool isLEDTurnOff;
        private bool isPlayingSound;
        private bool isShowingCorrectPicture;
        private bool isPlayingCorrectSound;
        private bool isShowingErrorText;
        private string displayedErrorText;
        private PicklistItem operationModeSelectedItem;
        private PicklistItem readerLanguageSelectedItem;
        private PicklistItem textSeparatorSelectedItem;
		/// <summary>
		/// Unlike the other backing fields, this one is protected, so derived classes can read or
		/// set the selection without raising notifications.
		/// </summary>
		protected PicklistItem functionButtonSelectedItem;
        private PicklistItem barcodeSeparatorSelectedItem;
        /// <summary>
        /// Starts empty. PrepareFunctions fills it during InitModel.
        /// </summary>
        private ObservableCollection<ModuleFunctionItem> commands = new ObservableCollection<ModuleFunctionItem>();
        private StandardControlModel functionButtonSelectModeControlModel = new StandardControlModel();
        private string functionButtonOutputText;
        private bool isOutputTextSeperated;
        /// <summary>
        /// Starts as an empty collection, so Count is 0. With OutputFromPayPen selected, the mode
        /// rule fails until two modes are chosen.
        /// </summary>
        private ObservableCollection<object> modeSelectedItems = new ObservableCollection<object>();
        private ObservableCollection<ModuleFunctionItem> modiComboCommands = new ObservableCollection<ModuleFunctionItem>();
        private StandardControlModel modeComboControlModel = new StandardControlModel();
        /// <summary>
        /// Configured as a text box with bitmap, JPEG, TIFF and all-files filters and .bmp as the
        /// default extension. Maximum and Minimum are passed as given.
        /// </summary>
        private PathNameControlModel fileBoxControlModel = new PathNameControlModel { ControlType = ControlType.TextBox, FilterExpression = "Bitmap Image|*.bmp|JPEG Image|*.jpg|Tiff Image|*.tif|All files|*.*", DefaultExtension = ".bmp", Maximum = 25, Minimum = 20 };
        private ObservableCollection<Object> preferredPaymentSoftwareSelectedItems = new ObservableCollection<object>();
        private ObservableCollection<ModuleFunctionItem> preferredPaymentSoftwareComboCommands = new ObservableCollection<ModuleFunctionItem>();
        private StandardControlModel preferredPaymentSoftwareComboControlModel = new StandardControlModel();

        /// <summary>
        /// Constructor
        /// </summary>
        public ConfigurationModel()
        {
            // On each state change that does not leave the view Busy, Save and Quit are made
            // visible. A Busy state returns early and leaves their visibility as it is.
            StateChanged += ConfigurationModel_StateChanged;

            // Set to false so the settings controls can be edited.
            IsReadOnly = false;

            // The Ok button of the modes popup only runs ValidOnSave again, so the error shows or
            // clears after the user picks modes.
            ModiComboCommands.Add(new ModuleFunctionItem { Title = "Ok", Task = ModiOkAction });

            // This check applies only while the multi-selection control is visible. Visibility
            // already requires a non-null selection with the OutputFromPayPen key, so the Key read
            // inside cannot meet a null selection. For example, one selected mode sets both error
            // texts, and two or more clear ErrorText only.
            modeComboControlModel.Validate = model =>
                {
                    if (IsModiMultiSelectionControlVisible == Visibility.Visible)
                    {
                        if (modeSelectedItems.Count < 2 && FunctionButtonSelectedItem.Key == FunctionButton.OutputFromPayPen.ToString())
                        {
                            model.ErrorHeaderText = Resources.StringResources.ErrorModeMissing;
                            model.ErrorText = Resources.StringResources.ErrorSelectMode;
                        }
                        else
                        {
                            model.ErrorText = "";
                        }
                    }
                };

			// A null path skips the check entirely, so an existing error is neither set nor
			// cleared. When the DotNetExtensions IsVisible test returns false for the text, the
			// empty-file-name error is set. Otherwise ErrorText is cleared.
			fileBoxControlModel.Validate = model =>
			{
				if (SavePicturePathFilename != null)
				{
					if (!SavePicturePathFilename.IsVisible())
					{
						model.ErrorHeaderText = Resources.StringResources.ErrorFileName;
						model.ErrorText = Resources.StringResources.ErrorFileNameEmpty;
					}
					else
					{
						model.ErrorText = "";
					}
				}
			};

            // The Ok button of the preferred software popup sorts the payables list in the
            // settings right away. That change to the settings stays in memory even if the window
            // is later quit without saving.
            PreferredPaymentSoftwareComboCommands.Add(new ModuleFunctionItem { Title = "Ok", Task = PreferredPaymentSoftwareOkAction });
        }

        /// <summary>
        /// Initializes the model.
        /// </summary>
        public void InitModel()
        {
            // These handlers are added on every InitModel call and removed in Closing; calling
            // InitModel twice registers them twice.
            ReaderApplicationSettings.Instance.PayablesSoftwareChanged += PayablesSoftwareChanged;
            // ActiveReaderChanged keeps the PayPen and Giromat visibility in step with the
            // settings for as long as the window is open.
            ReaderApplicationSettings.Instance.ActiveReaderChanged += ActiveReaderChanged;

            // This must run before PayablesSoftwareSelectedItem is assigned below, because that
            // setter updates the Help command that PrepareFunctions creates.
            PrepareFunctions();

            ViewState = ViewState.Soft;

            // Each stored key is matched against its picklist; if no entry has that key,
            // FirstOrDefault leaves the selection null, and Save then keeps the stored key.
            ActiveReaderSelectedItem = ReaderApplicationSettings.Instance.ActiveReaderList.Where(l => l.Key == ReaderApplicationSettings.Instance.ActiveReaderKey).FirstOrDefault();
            ProgramLanguageSelectedItem = ReaderApplicationSettings.Instance.ProgramLanguageList.Where(l => l.Key == ReaderApplicationSettings.Instance.ProgramLanguageKey).FirstOrDefault();
            IsStartedAutomatically = ReaderApplicationSettings.Instance.IsStartedAutomatically;
            ShowSplashScreen = ReaderApplicationSettings.Instance.ShowSplashScreen;
            MessageNotConnected = ReaderApplicationSettings.Instance.MessageNotConnected;
            // Unlike the other picklists, this list is matched by Name, and Save writes Name back
            // to PayablesSoftwareKey.
            PayablesSoftwareSelectedItem = ReaderApplicationSettings.Instance.PayablesSoftwareList.Where(l => l.Name == ReaderApplicationSettings.Instance.PayablesSoftwareKey).FirstOrDefault();

            IsShowingPicture = ReaderApplicationSettings.Instance.IsShowingPicture;
            IsShowingCorrectPicture = ReaderApplicationSettings.Instance.IsShowingCorrectPicture;
            IsSavingPicture = ReaderApplicationSettings.Instance.IsSavingPicture;
            SavePicturePathFilename = ReaderApplicationSettings.Instance.SavePicturePathFilename;
            IsLEDTurnOff = ReaderApplicationSettings.Instance.IsLEDTurnOff;
            IsPlayingSound = ReaderApplicationSettings.Instance.IsPlayingSound;
            IsPlayingCorrectSound = ReaderApplicationSettings.Instance.IsPlayingCorrectSound;
            // When the stored flag is true, this assignment can raise IsShowingErrorTextFocus
            // during loading.
            IsShowingErrorText = ReaderApplicationSettings.Instance.IsShowingErrorText;
            DisplayedErrorText = ReaderApplicationSettings.Instance.DisplayedErrorText;
            // The pen values load only when the key equals one of three enum names. The casts rely
            // on ActiveReader being a PayPen in that case. Any other key loads neither branch.
            if (ReaderApplicationSettings.Instance.ActiveReaderKey == ActiveReaderTypes.PayPen.ToString() || ReaderApplicationSettings.Instance.ActiveReaderKey == ActiveReaderTypes.InpayPenAutomatic.ToString() || ReaderApplicationSettings.Instance.ActiveReaderKey == ActiveReaderTypes.InpayPenManual.ToString())
            {
                OperationModeSelectedItem = (ReaderApplicationSettings.Instance.ActiveReader as Reader.Library.PayPen).OperationModeList.Where(l => l.Key == (ReaderApplicationSettings.Instance.ActiveReader as Reader.Library.PayPen).OperationModeKey).FirstOrDefault();
                ReaderLanguageSelectedItem = (ReaderApplicationSettings.Instance.ActiveReader as PayPen).ReaderLanguageList.Where(l => l.Key == (ReaderApplicationSettings.Instance.ActiveReader as PayPen).ReaderLanguageKey).FirstOrDefault();
                TextSeparatorSelectedItem = (ReaderApplicationSettings.Instance.ActiveReader as PayPen).TextSeparatorList.Where(l => l.Key == (ReaderApplicationSettings.Instance.ActiveReader as PayPen).TextSeparatorKey).FirstOrDefault();
                // The function button is set before ModeSelectedItems, so the validation that the
                // ModeSelectedItems setter starts already sees the loaded button.
                FunctionButtonSelectedItem = (ReaderApplicationSettings.Instance.ActiveReader as PayPen).FunctionButtonList.Where(l => l.Key == (ReaderApplicationSettings.Instance.ActiveReader as PayPen).FunctionButtonKey).FirstOrDefault();
                BarcodeSeparatorSelectedItem = (ReaderApplicationSettings.Instance.ActiveReader as PayPen).BarcodeSeparatorList.Where(l => l.Key == (ReaderApplicationSettings.Instance.ActiveReader as PayPen).BarcodeSeparatorKey).FirstOrDefault();
                // When the reader has no stored mode list, ModeSelectedItems keeps its current
                // collection, which is empty on first load.
                if ((ReaderApplicationSettings.Instance.ActiveReader as PayPen).ModeSelectedList != null)
                {
                    // Each OperationModeList key is parsed as a PayPenOperationMode and kept if
                    // the stored list contains it. The selection follows picklist order, not
                    // stored order. For example, stored modes in order B, A select the picklist
                    // items in the order A, B. Enum.Parse throws if a picklist key is not an enum
                    // name.
                    ModeSelectedItems = new ObservableCollection<object>((ReaderApplicationSettings.Instance.ActiveReader as PayPen).OperationModeList.Where(l1 => (ReaderApplicationSettings.Instance.ActiveReader as PayPen).ModeSelectedList.Contains((PayPenOperationMode)Enum.Parse(typeof(PayPenOperationMode), l1.Key))).ToList());
                }
                FunctionButtonOutputText = (ReaderApplicationSettings.Instance.ActiveReader as PayPen).FunctionButtonOutputText;
                IsOutputTextSeperated = (ReaderApplicationSettings.Instance.ActiveReader as PayPen).IsOutputTextSeperated;
            }
            else if (ReaderApplicationSettings.Instance.ActiveReaderKey == ActiveReaderTypes.Giromat.ToString())
            {
                // For the Giromat only the operation mode is loaded. The pen-only fields keep
                // their current values.
                OperationModeSelectedItem = (ReaderApplicationSettings.Instance.ActiveReader as Giromat).OperationModeList.Where(l => l.Key == (ReaderApplicationSettings.Instance.ActiveReader as Giromat).OperationModeKey).FirstOrDefault();
            }

            // Entries are matched by Name, and null entries in the stored list are skipped. The
            // result holds the instances from PreferredPaymentSoftwareList in that list's order,
            // and these are the objects Save stores.
            if (ReaderApplicationSettings.Instance.PreferredPaymentSoftwareSelectedList != null)
            {
                PreferredPaymentSoftwareSelectedItems = new ObservableCollection<object>(ReaderApplicationSettings.Instance.PreferredPaymentSoftwareList.Where(l1 => ReaderApplicationSettings.Instance.PreferredPaymentSoftwareSelectedList.Any(l2 => l2 != null && l1.Name == l2.Name)).ToList());
            }
        }

        /// <summary>
        /// Release the resources in case windws was closed in normal way (with X)
        /// </summary>
        public void Closing()
        {
            // Removes the two handlers that InitModel added. Each InitModel call should be matched
            // by one Closing call.
            ReaderApplicationSettings.Instance.PayablesSoftwareChanged -= PayablesSoftwareChanged;
            ReaderApplicationSettings.Instance.ActiveReaderChanged -= ActiveReaderChanged;
        }

        #region Private methods

        /// <summary>
        /// Runs from the PayablesSoftwareSelectedItem setter and from the settings'
        /// PayablesSoftwareChanged event. Either way it enables Help only if the current selection
        /// has a help file name.
        /// </summary>
        private void PayablesSoftwareChanged()
        {
            ModuleFunctionPaymentSoftwareHelp.IsEnabled = HasPayablesSoftwareSelectedItemHelp();
        }

        /// <summary>
        /// Refreshes the reader specific control visibility
        /// </summary>
        private void ActiveReaderChanged(Library.Reader reader)
        {
            NotifyPropertyChanged("IsSettingsPayPenControlVisible");
            NotifyPropertyChanged("IsSettingsGiromatControlVisible");
        }

        /// <summary>
        /// Returns true only when an item is selected and its HelpPDFname is neither null nor
        /// empty.
        /// </summary>
        private bool HasPayablesSoftwareSelectedItemHelp()
        {
            if (PayablesSoftwareSelectedItem == null) return false;
            if (string.IsNullOrEmpty(PayablesSoftwareSelectedItem.HelpPDFname)) return false;
            return true;
        }

        /// <summary>
        /// Prepares the functions.
        /// </summary>
        private void PrepareFunctions()
        {
            // A new Quit item replaces the field each time, so ConfigurationModel_StateChanged
            // affects only the most recently created Quit.
            _moduleFunctionQuit = new ModuleFunctionItem
            {
				Title = Sellaza.Epayment.Common.UI.Resources.StringResources.Exit,
                Task = Quit
            };
            Commands.Add(_moduleFunctionQuit);

            // ModuleFunctionSave is configured in place rather than created, and then added to
            // Commands after Quit.
            ModuleFunctionSave.Task = Save;
            ModuleFunctionSave.Title = Sellaza.Epayment.Common.UI.Resources.StringResources.Save;

            Commands.Add(ModuleFunctionSave);

            // Help is kept out of Commands and exposed through its own property. That property's
            // setter does not notify, so the notification is raised by hand.
            ModuleFunctionPaymentSoftwareHelp = new ModuleFunctionItem
            {
				Title = Sellaza.Epayment.Common.UI.Resources.StringResources.Help,
                Task = PaymentSoftwareHelp,
                IsEnabled = HasPayablesSoftwareSelectedItemHelp()
            };
            NotifyPropertyChanged("ModuleFunctionPaymentSoftwareHelp");
        }

        private void ConfigurationModel_StateChanged(object sender, PropertyChangedEventArgs e)
        {
            // A Busy state leaves the buttons unchanged.
            if (ViewState == ViewState.Busy) return;

            ModuleFunctionSave.Visibility = Visibility.Visible;
            _moduleFunctionQuit.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Changing modi selection
        /// </summary>
        /// <param name="moduleFunctionItem"></param>
        private async Task ModiOkAction(ModuleFunctionItem moduleFunctionItem)
        {
            // An async method without await runs synchronously and returns a completed task. This
            // one only shows or clears the mode error.
            ValidOnSave();
        }

        private async Task PreferredPaymentSoftwareOkAction(ModuleFunctionItem moduleFunctionItem)
        {
            // Sorts the settings' payables software list and leaves the current selection and
            // selected items untouched.
            ReaderApplicationSettings.Instance.SortPayablesSoftwareList();
        }


        private async Task Save(ModuleFunctionItem moduleFunctionItem)
        {
            // Only the mode rule in ValidOnSave blocks saving. If it fails, nothing is written and
            // the window stays open with the error shown. The Validate delegates of the control
            // models are not called here.
            if (!ValidOnSave()) return;


            // A null selection keeps the stored key for the reader, the language and the payables
            // software. The flags and texts that follow are written without any null check.
            if (activeReaderSelectedItem != null) ReaderApplicationSettings.Instance.ActiveReaderKey = activeReaderSelectedItem.Key;
            if (programLanguageSelectedItem != null) ReaderApplicationSettings.Instance.ProgramLanguageKey = programLanguageSelectedItem.Key;
            ReaderApplicationSettings.Instance.IsStartedAutomatically = isStartedAutomatically;
            ReaderApplicationSettings.Instance.ShowSplashScreen = showSplashScreen;
            ReaderApplicationSettings.Instance.MessageNotConnected = messageNotConnected;
            if (payablesSoftwareSelectedItem != null) ReaderApplicationSettings.Instance.PayablesSoftwareKey = payablesSoftwareSelectedItem.Name;
            ReaderApplicationSettings.Instance.IsShowingPicture = isShowingPicture;
            ReaderApplicationSettings.Instance.IsSavingPicture = isSavingPicture;
            ReaderApplicationSettings.Instance.SavePicturePathFilename = SavePicturePathFilename;
            ReaderApplicationSettings.Instance.IsLEDTurnOff = IsLEDTurnOff;
            ReaderApplicationSettings.Instance.IsPlayingSound = isPlayingSound;
            ReaderApplicationSettings.Instance.IsShowingCorrectPicture = isShowingCorrectPicture;
            ReaderApplicationSettings.Instance.IsPlayingCorrectSound = isPlayingCorrectSound;
            ReaderApplicationSettings.Instance.IsShowingErrorText = isShowingErrorText;
            ReaderApplicationSettings.Instance.DisplayedErrorText = displayedErrorText;
            // This test reads ActiveReaderKey after the new selection was written above, so it
            // follows the newly chosen reader. The casts rely on ActiveReader then being an object
            // of the matching type.
            if (ReaderApplicationSettings.Instance.ActiveReaderKey == ActiveReaderTypes.PayPen.ToString() || ReaderApplicationSettings.Instance.ActiveReaderKey == ActiveReaderTypes.InpayPenAutomatic.ToString() || ReaderApplicationSettings.Instance.ActiveReaderKey == ActiveReaderTypes.InpayPenManual.ToString())
            {
                (ReaderApplicationSettings.Instance.ActiveReader as PayPen).ReaderLanguageKey = readerLanguageSelectedItem != null ? readerLanguageSelectedItem.Key : null;
                (ReaderApplicationSettings.Instance.ActiveReader as Reader.Library.PayPen).OperationModeKey = operationModeSelectedItem != null ? operationModeSelectedItem.Key : null;
                (ReaderApplicationSettings.Instance.ActiveReader as PayPen).TextSeparatorKey = textSeparatorSelectedItem != null ? textSeparatorSelectedItem.Key : null;
                (ReaderApplicationSettings.Instance.ActiveReader as PayPen).FunctionButtonKey = functionButtonSelectedItem != null ? functionButtonSelectedItem.Key : null;
                (ReaderApplicationSettings.Instance.ActiveReader as PayPen).BarcodeSeparatorKey = barcodeSeparatorSelectedItem != null ? barcodeSeparatorSelectedItem.Key : null;
                (ReaderApplicationSettings.Instance.ActiveReader as PayPen).FunctionButtonOutputText = functionButtonOutputText != null ? functionButtonOutputText : null;
                (ReaderApplicationSettings.Instance.ActiveReader as PayPen).IsOutputTextSeperated = isOutputTextSeperated;
                // The stored mode list is rebuilt from scratch. Each item must be a PicklistItem
                // whose Key parses as a PayPenOperationMode. A parse failure throws before the
                // settings are persisted, which leaves the values assigned earlier changed only in
                // memory.
                if (modeSelectedItems != null)
                {
                    (ReaderApplicationSettings.Instance.ActiveReader as PayPen).ModeSelectedList = new ObservableCollection<Reader.Library.PayPenOperationMode>();
                    modeSelectedItems.ForEach(i => (ReaderApplicationSettings.Instance.ActiveReader as PayPen).ModeSelectedList.Add((PayPenOperationMode)Enum.Parse(typeof(PayPenOperationMode), ((PicklistItem)i).Key)));
                }
                // A new collection replaces the stored preferred list, and each element is cast to
                // Kreditor. With an empty selection an empty list is stored.
                if (preferredPaymentSoftwareSelectedItems != null)
                {
                    ReaderApplicationSettings.Instance.PreferredPaymentSoftwareSelectedList = new ObservableCollection<Reader.Library.Kreditor>();
                    preferredPaymentSoftwareSelectedItems.ForEach(i => ReaderApplicationSettings.Instance.PreferredPaymentSoftwareSelectedList.Add((Reader.Library.Kreditor)i));
                }
            }
            else if (ReaderApplicationSettings.Instance.ActiveReaderKey == ActiveReaderTypes.Giromat.ToString())
            {
                (ReaderApplicationSettings.Instance.ActiveReader as Giromat).OperationModeKey = operationModeSelectedItem != null ? operationModeSelectedItem.Key : null;
                // The same replacement is done for the Giromat. When the reader key is neither a
                // pen type nor the Giromat, the preferred list is not written.
                if (preferredPaymentSoftwareSelectedItems != null)
                {
                    ReaderApplicationSettings.Instance.PreferredPaymentSoftwareSelectedList = new ObservableCollection<Reader.Library.Kreditor>();
                    preferredPaymentSoftwareSelectedItems.ForEach(i => ReaderApplicationSettings.Instance.PreferredPaymentSoftwareSelectedList.Add((Reader.Library.Kreditor)i));
                }
            }
            // The list is sorted before persisting, so the saved order already reflects any
            // changed preferences.
            ReaderApplicationSettings.Instance.SortPayablesSoftwareList();
            ReaderApplicationSettings.Instance.Save();

            // Closes only after persisting, and only when a close delegate has been assigned.
            if (CloseWindow != null) CloseWindow();
        }

        /// <summary>
        /// If close window was done
        /// </summary>
        /// <param name="moduleFunctionItem"></param>
        /// <returns></returns>
        private async Task Quit(ModuleFunctionItem moduleFunctionItem)
        {
            // Closes without writing anything back, so edits held in this model are discarded. A
            // sort already done by the preferred software Ok button remains in the settings.
            if (CloseWindow != null) CloseWindow();
        }

        private async Task PaymentSoftwareHelp(ModuleFunctionItem moduleFunctionItem)
        {
            // The same conditions as HasPayablesSoftwareSelectedItemHelp guard the call, so a
            // disabled Help does nothing even if it is invoked.
            if (PayablesSoftwareSelectedItem != null)
            {
                if (!string.IsNullOrEmpty(PayablesSoftwareSelectedItem.HelpPDFname))
                {
                    Helper.ShowInBrowser(PayablesSoftwareSelectedItem.HelpPDFname);
                }
            }

        }

        /// <summary>
        /// Check valid controls on save process
        /// </summary>
        private bool ValidOnSave()
        {
            // With no function button selected the result is true and no error text is touched.
            // For OutputFromPayPen with one mode, both errors are set and false is returned. With
            // two modes, or with any other key, ErrorText is cleared and true is returned.
            bool isValid = true;

            if (FunctionButtonSelectedItem != null)
            {
                if (ModeSelectedItems.Count < 2 && FunctionButtonSelectedItem.Key == FunctionButton.OutputFromPayPen.ToString())
                {
                    FunctionButtonSelectModeControlModel.ErrorHeaderText = Resources.StringResources.ErrorModeMissing;
                    FunctionButtonSelectModeControlModel.ErrorText = Resources.StringResources.ErrorSelectMode;
                    isValid = false;
                }
                else
                {
                    FunctionButtonSelectModeControlModel.ErrorText = "";
                }
            }
            return isValid;
        }
        #endregion
    }
}
