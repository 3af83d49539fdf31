/*
 * Provides localized strings and two sound-like byte streams to the reader UI, and pairs several
 * dialog windows and setting panels with their presentation models. Every resource property goes
 * through one shared, lazily built ResourceManager and the optional culture held in
 * resourceCulture, so setting Culture once changes every later lookup. Each window builds its
 * markup, creates its own model as DataContext, subscribes to the model's CloseWindow event, and
 * calls InitModel only once Loaded fires. Control thus runs from the model back to the view: the
 * model asks for closing or focus through events, and the view acts on the WPF window.
 * FirstStepSoftwareView also decides, through a flag set before Close, whether closing it ends the
 * whole application.
 */
namespace Sellaza.Epayment.Reader.UI.Resources {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class StringResources {
        
        /// <summary>
        /// Cached manager shared by every property below. It stays null until the first access to
        /// ResourceManager, and from then on it is reused for the life of the process.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Culture passed to every GetString and GetStream call. While it is null, ResourceManager
        /// falls back to the current thread's CurrentUICulture, so lookups follow the UI thread's
        /// language unless Culture is set explicitly.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        /// <summary>
        /// The constructor is internal and never needed by callers, because every member is static.
        /// Instances carry no state of their own.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal StringResources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                // ReferenceEquals checks for null without going through any operator overload.
                // Only the first call reaches the body; later calls return the cached manager
                // directly.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name must equal the root namespace plus the resource file name
                    // embedded in this assembly. If it does not match, construction still
                    // succeeds, but the first GetString throws MissingManifestResourceException.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Sellaza.Epayment.Reader.UI.Resources.StringResources", typeof(StringResources).Assembly);
                    // The manager is fully constructed in a local before it is published to the
                    // shared field, so a reader never sees a half-built reference.
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Überschreibt die CurrentUICulture-Eigenschaft des aktuellen Threads für alle
        ///   Ressourcenlookups, die diese stark typisierte Ressourcenklasse verwenden.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            // Setting this changes the culture for every later property read in this class, but it
            // does not touch the thread's own UI culture. Assigning null restores the
            // thread-culture behaviour.
            set {
                resourceCulture = value;
            }
        }
        
        public static string AccountNumber {
            get {
                // Every string property follows this pattern: it looks up its literal key with
                // resourceCulture and returns the text. If Culture is fr-CH, the manager tries
                // fr-CH, then fr, then the neutral resources. If none of them holds the key, the
                // property returns null, so callers binding the result should tolerate null.
                return ResourceManager.GetString("AccountNumber", resourceCulture);
            }
        }
        
        public static string Address {
            get {
                return ResourceManager.GetString("Address", resourceCulture);
            }
        }
        
        public static string AutoStart {
            get {
                return ResourceManager.GetString("AutoStart", resourceCulture);
            }
        }
        
        public static string AutoStartInfoText {
            get {
                return ResourceManager.GetString("AutoStartInfoText", resourceCulture);
            }
        }
        
        public static string Barcode {
            get {
                return ResourceManager.GetString("Barcode", resourceCulture);
            }
        }
        
        public static string BarcodeSeparator {
            get {
                // The separator is read as text, so a different language file can supply a
                // different separator string for this same property.
                return ResourceManager.GetString("BarcodeSeparator", resourceCulture);
            }
        }
        
        public static string BarcodeSeparatorInfoText {
            get {
                return ResourceManager.GetString("BarcodeSeparatorInfoText", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key is the literal string in the call, not the property name. Renaming the property
        /// leaves the lookup intact, but editing the quoted key means it must also be changed in
        /// the resource file.
        /// </summary>
        public static string Cfg_File_Version {
            get {
                return ResourceManager.GetString("Cfg_File_Version", resourceCulture);
            }
        }
        
        public static string ChangeToBankingMode {
            get {
                return ResourceManager.GetString("ChangeToBankingMode", resourceCulture);
            }
        }
        
        public static string ChangeToBankingModeMessage {
            get {
                return ResourceManager.GetString("ChangeToBankingModeMessage", resourceCulture);
            }
        }
        
        public static string ClearingNumber {
            get {
                return ResourceManager.GetString("ClearingNumber", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key keeps the exact casing and underscore of the resource entry. Key matching here
        /// uses the manager's default, which compares case-sensitively.
        /// </summary>
        public static string SELLAZA_PayPenII {
            get {
                return ResourceManager.GetString("SELLAZA_PayPenII", resourceCulture);
            }
        }
        
        public static string SELLAZA_Reader {
            get {
                return ResourceManager.GetString("SELLAZA_Reader", resourceCulture);
            }
        }
        
        public static string CodeLineIsWrong {
            get {
                return ResourceManager.GetString("CodeLineIsWrong", resourceCulture);
            }
        }
        
        public static string ConfigurationTitle {
            get {
                return ResourceManager.GetString("ConfigurationTitle", resourceCulture);
            }
        }
        
        public static string Contact {
            get {
                return ResourceManager.GetString("Contact", resourceCulture);
            }
        }
        
        public static string CorrectCodeline {
            get {
                return ResourceManager.GetString("CorrectCodeline", resourceCulture);
            }
        }
        
        public static string EmailSupport {
            get {
                return ResourceManager.GetString("EmailSupport", resourceCulture);
            }
        }
        
        public static string ErrorFileName {
            get {
                return ResourceManager.GetString("ErrorFileName", resourceCulture);
            }
        }
        
        /// <summary>
        /// This entry is kept separate from ErrorFileName so that an empty name and an invalid name
        /// can show different messages.
        /// </summary>
        public static string ErrorFileNameEmpty {
            get {
                return ResourceManager.GetString("ErrorFileNameEmpty", resourceCulture);
            }
        }
        
        public static string ErrorModeMissing {
            get {
                return ResourceManager.GetString("ErrorModeMissing", resourceCulture);
            }
        }
        
        public static string ErrorSelectMode {
            get {
                return ResourceManager.GetString("ErrorSelectMode", resourceCulture);
            }
        }
        
        public static string ErrorSound {
            get {
                return ResourceManager.GetString("ErrorSound", resourceCulture);
            }
        }
        
        public static string ErrorSoundInfoText {
            get {
                return ResourceManager.GetString("ErrorSoundInfoText", resourceCulture);
            }
        }
        
        /// <summary>
        /// Short keys such as this one still go through the same culture fallback. A language file
        /// may therefore override even an abbreviation.
        /// </summary>
        public static string ESR {
            get {
                return ResourceManager.GetString("ESR", resourceCulture);
            }
        }
        
        public static string FaultyCodeline {
            get {
                return ResourceManager.GetString("FaultyCodeline", resourceCulture);
            }
        }
        
        public static string Firmware {
            get {
                return ResourceManager.GetString("Firmware", resourceCulture);
            }
        }
        
        public static string FunctionButton {
            get {
                return ResourceManager.GetString("FunctionButton", resourceCulture);
            }
        }
        
        public static string FunctionButtonInfoText {
            get {
                return ResourceManager.GetString("FunctionButtonInfoText", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key text, spelling included, must stay identical to the resource entry. Changing the
        /// letters in only one of the two places makes the property return null.
        /// </summary>
        public static string FunctionButtonOutputTextSeperated {
            get {
                return ResourceManager.GetString("FunctionButtonOutputTextSeperated", resourceCulture);
            }
        }
        
        public static string FunctionButtonOutputTextSeperatedInfoText {
            get {
                return ResourceManager.GetString("FunctionButtonOutputTextSeperatedInfoText", resourceCulture);
            }
        }
        
        public static string FunctionButtonSelectMode {
            get {
                return ResourceManager.GetString("FunctionButtonSelectMode", resourceCulture);
            }
        }
        
        public static string FunctionButtonSelectModeInfoText {
            get {
                return ResourceManager.GetString("FunctionButtonSelectModeInfoText", resourceCulture);
            }
        }
        
        public static string FunctionButtonTextMode {
            get {
                return ResourceManager.GetString("FunctionButtonTextMode", resourceCulture);
            }
        }
        
        public static string FunctionButtonTextModeInfoText {
            get {
                return ResourceManager.GetString("FunctionButtonTextModeInfoText", resourceCulture);
            }
        }
        
        /// <summary>
        /// This returns a section heading like the other labels. Its text comes from whatever the
        /// culture-specific file holds for this key.
        /// </summary>
        public static string Generally {
            get {
                return ResourceManager.GetString("Generally", resourceCulture);
            }
        }
        
        public static string Hardware {
            get {
                return ResourceManager.GetString("Hardware", resourceCulture);
            }
        }
        
        public static string History {
            get {
                return ResourceManager.GetString("History", resourceCulture);
            }
        }
        
        public static string Hotline {
            get {
                return ResourceManager.GetString("Hotline", resourceCulture);
            }
        }
        
        public static string HotlineText {
            get {
                return ResourceManager.GetString("HotlineText", resourceCulture);
            }
        }
        
        /// <summary>
        /// Reading this property returns a label string only; the image itself is not loaded here.
        /// </summary>
        public static string Image {
            get {
                return ResourceManager.GetString("Image", resourceCulture);
            }
        }
        
        public static string IncorrectCodeline {
            get {
                return ResourceManager.GetString("IncorrectCodeline", resourceCulture);
            }
        }
        
        public static string InfoAbout {
            get {
                return ResourceManager.GetString("InfoAbout", resourceCulture);
            }
        }
        
        public static string MenuLanguage {
            get {
                return ResourceManager.GetString("MenuLanguage", resourceCulture);
            }
        }
        
        public static string MenuLanguageInfoText {
            get {
                return ResourceManager.GetString("MenuLanguageInfoText", resourceCulture);
            }
        }
        
        public static string MessageNotConnected {
            get {
                return ResourceManager.GetString("MessageNotConnected", resourceCulture);
            }
        }
        
        public static string MessageNotConnectedInfoText {
            get {
                return ResourceManager.GetString("MessageNotConnectedInfoText", resourceCulture);
            }
        }
        
        public static string Model {
            get {
                return ResourceManager.GetString("Model", resourceCulture);
            }
        }
        
        public static string ModelInfotext {
            get {
                return ResourceManager.GetString("ModelInfotext", resourceCulture);
            }
        }
        
        /// <summary>
        /// The lookup matches exactly what is quoted. Any spelling in the key must stay aligned
        /// with the resource file.
        /// </summary>
        public static string NoKreditorSelectedText {
            get {
                return ResourceManager.GetString("NoKreditorSelectedText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Byte-Matrix.
        /// </summary>
        public static System.IO.UnmanagedMemoryStream ocr_error {
            get {
                // Unlike the string properties, this uses GetStream, so the entry must be stored
                // as a stream resource. The returned UnmanagedMemoryStream is handed to the
                // caller, which owns it and should dispose it after use. The result is null when
                // no entry with this key exists.
                return ResourceManager.GetStream("ocr_error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Byte-Matrix.
        /// </summary>
        public static System.IO.UnmanagedMemoryStream ocr_read {
            get {
                // Like ocr_error, this uses the same culture fallback. A culture-specific file can
                // therefore supply its own stream under this key.
                return ResourceManager.GetStream("ocr_read", resourceCulture);
            }
        }
        
        public static string OperationMode {
            get {
                return ResourceManager.GetString("OperationMode", resourceCulture);
            }
        }
        
        public static string OperationModeInfoText {
            get {
                return ResourceManager.GetString("OperationModeInfoText", resourceCulture);
            }
        }
        
        public static string PaymentSlip {
            get {
                return ResourceManager.GetString("PaymentSlip", resourceCulture);
            }
        }
        
        public static string PaymentSoftware {
            get {
                return ResourceManager.GetString("PaymentSoftware", resourceCulture);
            }
        }
        
        public static string PaymentSoftwareInfoText {
            get {
                return ResourceManager.GetString("PaymentSoftwareInfoText", resourceCulture);
            }
        }
        
        public static string PenNotConnected {
            get {
                return ResourceManager.GetString("PenNotConnected", resourceCulture);
            }
        }
        
        public static string PenNotConnectedTitle {
            get {
                return ResourceManager.GetString("PenNotConnectedTitle", resourceCulture);
            }
        }
        
        public static string PreferredSoftware {
            get {
                return ResourceManager.GetString("PreferredSoftware", resourceCulture);
            }
        }
        
        public static string PreferredSoftwareInfoText {
            get {
                return ResourceManager.GetString("PreferredSoftwareInfoText", resourceCulture);
            }
        }
        
        public static string ReaderConnected {
            get {
                return ResourceManager.GetString("ReaderConnected", resourceCulture);
            }
        }
        
        public static string ReaderNotConnected {
            get {
                return ResourceManager.GetString("ReaderNotConnected", resourceCulture);
            }
        }
        
        public static string ReadingLanguage {
            get {
                return ResourceManager.GetString("ReadingLanguage", resourceCulture);
            }
        }
        
        public static string ReadingLanguageInfoText {
            get {
                return ResourceManager.GetString("ReadingLanguageInfoText", resourceCulture);
            }
        }
        
        public static string ReadLanguage {
            get {
                return ResourceManager.GetString("ReadLanguage", resourceCulture);
            }
        }
        
        public static string Registration {
            get {
                return ResourceManager.GetString("Registration", resourceCulture);
            }
        }
        
        public static string RegistrationFinish {
            get {
                return ResourceManager.GetString("RegistrationFinish", resourceCulture);
            }
        }
        
        public static string RegistrationLike {
            get {
                return ResourceManager.GetString("RegistrationLike", resourceCulture);
            }
        }
        
        public static string ReleaseNotes {
            get {
                return ResourceManager.GetString("ReleaseNotes", resourceCulture);
            }
        }
        
        /// <summary>
        /// The address is read from resources rather than from code, so each culture can point to
        /// its own page. A missing entry yields null, not an empty address.
        /// </summary>
        public static string ReleaseNotesUrl {
            get {
                return ResourceManager.GetString("ReleaseNotesUrl", resourceCulture);
            }
        }
        
        public static string RemoteMaintenance {
            get {
                return ResourceManager.GetString("RemoteMaintenance", resourceCulture);
            }
        }
        
        public static string Repeat {
            get {
                return ResourceManager.GetString("Repeat", resourceCulture);
            }
        }
        
        public static string SaveImageInfoText {
            get {
                return ResourceManager.GetString("SaveImageInfoText", resourceCulture);
            }
        }
        
        public static string SaveImageText {
            get {
                return ResourceManager.GetString("SaveImageText", resourceCulture);
            }
        }
        
        public static string SaveImageTitle {
            get {
                return ResourceManager.GetString("SaveImageTitle", resourceCulture);
            }
        }
        
        /// <summary>
        /// The value is plain text and is not checked here as a valid path or file name.
        /// </summary>
        public static string SavePicturePathFilename {
            get {
                return ResourceManager.GetString("SavePicturePathFilename", resourceCulture);
            }
        }
        
        public static string SavePicturePathFilenameInfoText {
            get {
                return ResourceManager.GetString("SavePicturePathFilenameInfoText", resourceCulture);
            }
        }
        
        public static string ScanningAndOCR {
            get {
                return ResourceManager.GetString("ScanningAndOCR", resourceCulture);
            }
        }
        
        public static string SerialNumber {
            get {
                return ResourceManager.GetString("SerialNumber", resourceCulture);
            }
        }
        
        public static string ShowErrorImage {
            get {
                return ResourceManager.GetString("ShowErrorImage", resourceCulture);
            }
        }
        
        public static string ShowErrorImageInfoText {
            get {
                return ResourceManager.GetString("ShowErrorImageInfoText", resourceCulture);
            }
        }
        
        public static string ShowErrorText {
            get {
                return ResourceManager.GetString("ShowErrorText", resourceCulture);
            }
        }
        
        public static string ShowErrorTextInfoText {
            get {
                return ResourceManager.GetString("ShowErrorTextInfoText", resourceCulture);
            }
        }
        
        public static string ShowImage {
            get {
                return ResourceManager.GetString("ShowImage", resourceCulture);
            }
        }
        
        public static string ShowImageInfoText {
            get {
                return ResourceManager.GetString("ShowImageInfoText", resourceCulture);
            }
        }
        
        /// <summary>
        /// This is a separate key from PenNotConnected and PenNotConnectedTitle. Each of the three
        /// can be translated on its own.
        /// </summary>
        public static string ShowPenNotConnected {
            get {
                return ResourceManager.GetString("ShowPenNotConnected", resourceCulture);
            }
        }
        
        public static string ShowSplashScreen {
            get {
                return ResourceManager.GetString("ShowSplashScreen", resourceCulture);
            }
        }
        
        public static string ShowSplashScreenInfoText {
            get {
                return ResourceManager.GetString("ShowSplashScreenInfoText", resourceCulture);
            }
        }
        
        public static string Software {
            get {
                return ResourceManager.GetString("Software", resourceCulture);
            }
        }
        
        public static string SoftwareExampleText {
            get {
                return ResourceManager.GetString("SoftwareExampleText", resourceCulture);
            }
        }
        
        public static string SoftwareExampleTitle {
            get {
                return ResourceManager.GetString("SoftwareExampleTitle", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Title and Text keys for each software step form pairs. A dialog that shows one
        /// normally reads both, so each needs an entry in every language file.
        /// </summary>
        public static string SoftwareImportantText {
            get {
                return ResourceManager.GetString("SoftwareImportantText", resourceCulture);
            }
        }
        
        public static string SoftwareImportantTitle {
            get {
                return ResourceManager.GetString("SoftwareImportantTitle", resourceCulture);
            }
        }
        
        public static string SoftwareIntroductionText {
            get {
                return ResourceManager.GetString("SoftwareIntroductionText", resourceCulture);
            }
        }
        
        public static string SoftwareIntroductionTitle {
            get {
                return ResourceManager.GetString("SoftwareIntroductionTitle", resourceCulture);
            }
        }
        
        public static string SoftwareSelection {
            get {
                return ResourceManager.GetString("SoftwareSelection", resourceCulture);
            }
        }

        public static string Sound {
            get {
                return ResourceManager.GetString("Sound", resourceCulture);
            }
        }
        
        public static string SoundInfoText {
            get {
                return ResourceManager.GetString("SoundInfoText", resourceCulture);
            }
        }

        public static string Support {
            get {
                return ResourceManager.GetString("Support", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key is used as written. Adding a letter here without also changing the resource
        /// entry would make the property return null.
        /// </summary>
        public static string TesCenterDescText {
            get {
                return ResourceManager.GetString("TesCenterDescText", resourceCulture);
            }
        }
        
        public static string TesCenterDescTitle {
            get {
                return ResourceManager.GetString("TesCenterDescTitle", resourceCulture);
            }
        }
        
        public static string TestCenter {
            get {
                return ResourceManager.GetString("TestCenter", resourceCulture);
            }
        }
        
        public static string TextSeparator {
            get {
                return ResourceManager.GetString("TextSeparator", resourceCulture);
            }
        }
        
        public static string TextSeparatorInfoText {
            get {
                return ResourceManager.GetString("TextSeparatorInfoText", resourceCulture);
            }
        }
        
        /// <summary>
        /// The extra space before the brace has no effect. The lookup key is the quoted TrialScan.
        /// </summary>
        public static string TrialScan  {
            get {
                return ResourceManager.GetString("TrialScan", resourceCulture);
            }
        }
        
        public static string TurnOffLEDInfoText {
            get {
                return ResourceManager.GetString("TurnOffLEDInfoText", resourceCulture);
            }
        }
        
        public static string TurnOffLEDText {
            get {
                return ResourceManager.GetString("TurnOffLEDText", resourceCulture);
            }
        }
        
        public static string TurnOffLEDTitle {
            get {
                return ResourceManager.GetString("TurnOffLEDTitle", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Update keys are looked up separately. Each one can fail independently to null if it
        /// is absent from a language file.
        /// </summary>
        public static string Update {
            get {
                return ResourceManager.GetString("Update", resourceCulture);
            }
        }
        
        public static string UpdateAvailable {
            get {
                return ResourceManager.GetString("UpdateAvailable", resourceCulture);
            }
        }
        
        public static string UpdateLike {
            get {
                return ResourceManager.GetString("UpdateLike", resourceCulture);
            }
        }
        
        public static string UpdateTitle {
            get {
                return ResourceManager.GetString("UpdateTitle", resourceCulture);
            }
        }
        
        /// <summary>
        /// Like ReleaseNotesUrl, this address is culture-dependent text and is returned as stored,
        /// without any validation.
        /// </summary>
        public static string Url {
            get {
                return ResourceManager.GetString("Url", resourceCulture);
            }
        }
        
        public static string UsbConnect {
            get {
                return ResourceManager.GetString("UsbConnect", resourceCulture);
            }
        }
        
        public static string UsbProgress {
            get {
                return ResourceManager.GetString("UsbProgress", resourceCulture);
            }
        }
        
        public static string UsbSuccess {
            get {
                return ResourceManager.GetString("UsbSuccess", resourceCulture);
            }
        }
        
        public static string UsbTitle {
            get {
                return ResourceManager.GetString("UsbTitle", resourceCulture);
            }
        }
        
        public static string UsbWaiting {
            get {
                return ResourceManager.GetString("UsbWaiting", resourceCulture);
            }
        }
        
        public static string UsbWrongPenDetected {
            get {
                return ResourceManager.GetString("UsbWrongPenDetected", resourceCulture);
            }
        }
        
        /// <summary>
        /// This is the last resource entry. New properties follow the same one-line pattern with
        /// their own literal key.
        /// </summary>
        public static string YourCodeLine {
            get {
                return ResourceManager.GetString("YourCodeLine", resourceCulture);
            }
        }
    }
}
namespace Sellaza.Epayment.Reader.UI.Views {
    
    
    /// <summary>
    /// AccuratelyCodeLineView
    /// </summary>
    public partial class AccuratelyCodeLineView : System.Windows.Window, System.Windows.Markup.IComponentConnector {
        
        /// <summary>
        /// AccuratelyCodeLineView Constructor
        /// </summary>
        public AccuratelyCodeLineView() {
            // The markup must be loaded first so that the element tree and its bindings exist
            // before the DataContext is set on the next line. Bindings then resolve against that
            // model.
            this.InitializeComponent();
            // Each window instance creates its own model, so two open dialogs never share state
            // through this property.
            this.DataContext = new Sellaza.Epayment.Reader.UI.PresentationModels.AccuratelyCodeLineModel();
            ((Sellaza.Epayment.Reader.UI.PresentationModels.AccuratelyCodeLineModel)(this.DataContext)).CloseWindow += new Sellaza.Epayment.Reader.UI.PresentationModels.AccuratelyCodeLineModel.CloseWindowDelegate(this.CloseWindow);
            // InitModel is deferred until Loaded, which fires after the window's elements are
            // built and laid out. Any work the model does that depends on the visible window
            // therefore runs at the right time.
            this.Loaded += new System.Windows.RoutedEventHandler(this.AccuratelyCodeLineView_Loaded);
        }
        
        /// <summary>
        /// The handler casts DataContext back to the model type. If the DataContext were replaced
        /// with another type before Loaded, this cast would throw InvalidCastException.
        /// </summary>
        private void AccuratelyCodeLineView_Loaded(object sender, System.Windows.RoutedEventArgs e) {
            ((Sellaza.Epayment.Reader.UI.PresentationModels.AccuratelyCodeLineModel)(this.DataContext)).InitModel();
        }
        
        /// <summary>
        /// This is the target of the model's CloseWindow event. Close raises the window's Closing
        /// and Closed events as usual.
        /// </summary>
        private void CloseWindow() {
            this.Close();
        }
    }
}
namespace Sellaza.Epayment.Reader.UI.Views.Controls {
    
    
    /// <summary>
    /// SettingsGiromat
    /// </summary>
    public partial class SettingsGiromat : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {
        
        /// <summary>
        /// SettingsGiromat Constructor
        /// </summary>
        public SettingsGiromat() {
            // No DataContext is set here, so under WPF's inheritance the panel binds against the
            // DataContext of the element that hosts it.
            this.InitializeComponent();
        }
    }
}
namespace Sellaza.Epayment.Reader.UI.Views {
    
    
    /// <summary>
    /// NoKreditorSelectedView
    /// </summary>
    public partial class NoKreditorSelectedView : System.Windows.Window, System.Windows.Markup.IComponentConnector {
        
        /// <summary>
        /// NoKreditorSelectedView Constructor
        /// </summary>
        public NoKreditorSelectedView() {
            // The wiring matches AccuratelyCodeLineView: markup first, then a fresh model, then
            // its close request, and finally deferred initialization.
            this.InitializeComponent();
            this.DataContext = new Sellaza.Epayment.Reader.UI.PresentationModels.NoKreditorSelectedModel();
            ((Sellaza.Epayment.Reader.UI.PresentationModels.NoKreditorSelectedModel)(this.DataContext)).CloseWindow += new Sellaza.Epayment.Reader.UI.PresentationModels.NoKreditorSelectedModel.CloseWindowDelegate(this.CloseWindow);
            // The handler keeps the name ReaderNotConnectedModel_Loaded, but it initializes a
            // NoKreditorSelectedModel.
            this.Loaded += new System.Windows.RoutedEventHandler(this.ReaderNotConnectedModel_Loaded);
        }
        
        private void ReaderNotConnectedModel_Loaded(object sender, System.Windows.RoutedEventArgs e) {
            ((Sellaza.Epayment.Reader.UI.PresentationModels.NoKreditorSelectedModel)(this.DataContext)).InitModel();
        }
        
        private void CloseWindow() {
            this.Close();
        }
    }
    
    /// <summary>
    /// ChangeToBankingModeView
    /// </summary>
    public partial class ChangeToBankingModeView : System.Windows.Window, System.Windows.Markup.IComponentConnector {
        
        /// <summary>
        /// ChangeToBankingModeView Constructor
        /// </summary>
        public ChangeToBankingModeView(string text) {
            this.InitializeComponent();
            // The caller's text goes straight into the model, which owns it from here on. The
            // window itself keeps no copy.
            this.DataContext = new Sellaza.Epayment.Reader.UI.PresentationModels.ChangeToBankingModeModel(text);
            ((Sellaza.Epayment.Reader.UI.PresentationModels.ChangeToBankingModeModel)(this.DataContext)).CloseWindow += new Sellaza.Epayment.Reader.UI.PresentationModels.ChangeToBankingModeModel.CloseWindowDelegate(this.CloseWindow);
            // The same handler name appears as in NoKreditorSelectedView. It is a private member
            // of this class and initializes a ChangeToBankingModeModel.
            this.Loaded += new System.Windows.RoutedEventHandler(this.ReaderNotConnectedModel_Loaded);
        }
        
        private void ReaderNotConnectedModel_Loaded(object sender, System.Windows.RoutedEventArgs e) {
            ((Sellaza.Epayment.Reader.UI.PresentationModels.ChangeToBankingModeModel)(this.DataContext)).InitModel();
        }
        
        private void CloseWindow() {
            this.Close();
        }
    }
    
    /// <summary>
    /// ConfigurationView
    /// </summary>
    public partial class ConfigurationView : System.Windows.Window, System.Windows.Markup.IComponentConnector {
        
        /// <summary>
        /// ConfigurationView Constructor
        /// </summary>
        public ConfigurationView() {
            this.InitializeComponent();
            this.DataContext = new Sellaza.Epayment.Reader.UI.PresentationModels.ConfigurationModel();
            ((Sellaza.Epayment.Reader.UI.PresentationModels.ConfigurationModel)(this.DataContext)).CloseWindow += new Sellaza.Epayment.Reader.UI.PresentationModels.ConfigurationModel.CloseWindowDelegate(this.CloseWindow);
            ((Sellaza.Epayment.Reader.UI.PresentationModels.ConfigurationModel)(this.DataContext)).IsShowingErrorTextFocus += new Sellaza.Epayment.Reader.UI.PresentationModels.ConfigurationModel.IsShowingErrorTextHandler(this.ConfigurationView_IsShowingErrorTextFocus);
            this.Loaded += new System.Windows.RoutedEventHandler(this.ConfigurationView_Loaded);
            // Closing is wired so that the model's Closing runs for every close, whether it starts
            // from CloseWindow or from the title bar. The CancelEventArgs is not passed on, so the
            // model cannot cancel the close.
            this.Closing += new System.ComponentModel.CancelEventHandler(this.ConfigurationView_Closing);
        }
        
        private void ConfigurationView_IsShowingErrorTextFocus() {
            // ShowingErrorTextControl exists only after InitializeComponent, which is why the
            // constructor loads the markup before it subscribes this handler.
            this.ShowingErrorTextControl.SetFocus();
        }
        
        /// <summary>
        /// The model is still the DataContext at this point, so its Closing can read whatever state
        /// it holds before the window goes away.
        /// </summary>
        private void ConfigurationView_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
            ((Sellaza.Epayment.Reader.UI.PresentationModels.ConfigurationModel)(this.DataContext)).Closing();
        }
        
        private void ConfigurationView_Loaded(object sender, System.Windows.RoutedEventArgs e) {
            ((Sellaza.Epayment.Reader.UI.PresentationModels.ConfigurationModel)(this.DataContext)).InitModel();
        }
        
        /// <summary>
        /// The order is: the model raises CloseWindow, Close runs, ConfigurationView_Closing fires,
        /// and model.Closing executes. The model's own close request therefore also passes through
        /// its Closing.
        /// </summary>
        private void CloseWindow() {
            this.Close();
        }
    }
}
namespace Sellaza.Epayment.Reader.UI.Views.Controls {
    
    
    /// <summary>
    /// SettingsPayPen
    /// </summary>
    public partial class SettingsPayPen : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {
        
        /// <summary>
        /// SettingsPayPen Constructor
        /// </summary>
        public SettingsPayPen() {
            // Like SettingsGiromat, this panel inherits its DataContext from its host, since the
            // constructor only builds the markup.
            this.InitializeComponent();
        }
    }
}
namespace Sellaza.Epayment.Reader.UI.Views {
    
    
    /// <summary>
    /// FirstStepSoftwareView
    /// </summary>
    public partial class FirstStepSoftwareView : System.Windows.Window, System.Windows.Markup.IComponentConnector {
        
        /// <summary>
        /// This defaults to true, so any close that does not go through CloseWindow, such as the
        /// title bar or Alt+F4, ends the whole application.
        /// </summary>
        private bool closeApplication = true;
        
        /// <summary>
        /// FirstStepSoftwareView Constructor
        /// </summary>
        public FirstStepSoftwareView() {
            this.InitializeComponent();
            this.DataContext = new Sellaza.Epayment.Reader.UI.PresentationModels.FirstStepSoftwareModel();
            ((Sellaza.Epayment.Reader.UI.PresentationModels.FirstStepSoftwareModel)(this.DataContext)).CloseWindow += new Sellaza.Epayment.Reader.UI.PresentationModels.FirstStepSoftwareModel.CloseWindowDelegate(this.CloseWindow);
            this.Loaded += new System.Windows.RoutedEventHandler(this.FirstStepSoftwareView_Loaded);
        }
        
        private void FirstStepSoftwareView_Loaded(object sender, System.Windows.RoutedEventArgs e) {
            ((Sellaza.Epayment.Reader.UI.PresentationModels.FirstStepSoftwareModel)(this.DataContext)).InitModel();
        }
        
        /// <summary>
        /// This reads the flag at the moment the window closes. Because CloseWindow sets it just
        /// before Close, the model's last choice decides the outcome.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e) {
            if (this.closeApplication == true) {
                // This helper runs inside the Closing phase, while the window is still open.
                Sellaza.Epayment.Reader.UI.PresentationModels.Helper.CloseApplikation();
            }
        }
        
        /// <summary>
        /// With CloseWindow(false), closeApplication becomes false, Close triggers OnClosing, the
        /// helper is skipped, and only this window closes. With CloseWindow(true), the application
        /// is closed as well.
        /// </summary>
        private void CloseWindow(bool application) {
            this.closeApplication = application;
            this.Close();
        }
    }
}
