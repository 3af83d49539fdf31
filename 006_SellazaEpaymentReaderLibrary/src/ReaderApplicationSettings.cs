namespace Sellaza.Epayment.Reader.Library
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Configuration;
    using System.IO;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Xml;
    using Sellaza.Epayment.Reader.Library.Resources;

    /// <summary>
    /// The settings of the reader program, one instance, kept in the file
    /// ReaderApplicationSettings.xml in the data directory together with the active reader's own
    /// settings. Without a file the defaults apply.
    /// </summary>
    [DataContract]
    public class ReaderApplicationSettings
    {
        public delegate void ProgramLanguageChangedHandler(ProgramLanguage programLanguage);

        public delegate void PayablesSoftwareChangedHandler();

        public delegate void ActiveReaderChangedHandler(Reader reader);

        private const string FileName = "ReaderApplicationSettings.xml";

        private static ReaderApplicationSettings instance;

        [DataMember] private string programLanguageKey;
        [DataMember] private string activeReaderKey;
        [DataMember] private string payablesSoftwareKey;
        [DataMember] private Reader activeReader;

        /// <summary>
        /// Initializes a new instance with the defaults.
        /// </summary>
        public ReaderApplicationSettings()
        {
            this.SetDefaults(default(StreamingContext));
        }

        public event ProgramLanguageChangedHandler ProgramLanguageChanged;

        public event PayablesSoftwareChangedHandler PayablesSoftwareChanged;

        public event ActiveReaderChangedHandler ActiveReaderChanged;

        /// <summary>
        /// Gets the settings, loaded on first use.
        /// </summary>
        public static ReaderApplicationSettings Instance
        {
            get { return instance ?? Load(); }
        }

        /// <summary>
        /// Gets or sets the serial number of the connected reader.
        /// </summary>
        public static string SerialNumber { get; set; }

        /// <summary>
        /// Gets the settings file.
        /// </summary>
        public static string FilePath
        {
            get { return Path.Combine(Constants.DataDirectory, FileName); }
        }

        public string ProgramLanguageKey
        {
            get { return this.programLanguageKey; }
            set
            {
                if (value != this.programLanguageKey)
                {
                    this.programLanguageKey = value;
                    ProgramLanguageChangedHandler handler = this.ProgramLanguageChanged;
                    if (handler != null)
                    {
                        handler((ProgramLanguage)Enum.Parse(typeof(ProgramLanguage), value));
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the active reader (an ActiveReaderTypes member name). Once the basic data
        /// is loaded, a new key replaces the active reader.
        /// </summary>
        public string ActiveReaderKey
        {
            get { return this.activeReaderKey; }
            set
            {
                if (value != this.activeReaderKey)
                {
                    this.activeReaderKey = value;
                    if (this.activeReader != null)
                    {
                        this.activeReader.Shutdown();
                        this.activeReader = null;
                        this.LoadActiveReader();
                    }
                }
            }
        }

        public string PayablesSoftwareKey
        {
            get { return this.payablesSoftwareKey; }
            set
            {
                if (value != this.payablesSoftwareKey)
                {
                    this.payablesSoftwareKey = value;
                    PayablesSoftwareChangedHandler handler = this.PayablesSoftwareChanged;
                    if (handler != null)
                    {
                        handler();
                    }
                }
            }
        }

        public Reader ActiveReader
        {
            get { return this.activeReader; }
        }

        /// <summary>
        /// Gets the display name of the active reader.
        /// </summary>
        public string ActiveReaderSelectedValue
        {
            get
            {
                PicklistItem item = this.ActiveReaderList?.FirstOrDefault(i => i.Key == this.activeReaderKey);
                return item != null ? item.Value : this.activeReaderKey;
            }
        }

        public Kreditor PayablesSoftwareSelectedKreditor
        {
            get { return this.PayablesSoftwareList?.FirstOrDefault(k => k.Name == this.payablesSoftwareKey); }
        }

        /// <summary>
        /// Gets or sets the user's answer to the registration prompt.
        /// </summary>
        [DataMember]
        public RegistrationState RegistrationStateKey { get; set; }

        /// <summary>
        /// Gets or sets when the update notice was last shown or answered.
        /// </summary>
        [DataMember]
        public DateTime LastShowUpdateMessage { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the splash screen shows at start.
        /// </summary>
        [DataMember]
        public bool ShowSplashScreen { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether a reader that is not connected is reported.
        /// </summary>
        [DataMember]
        public bool MessageNotConnected { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the first-run steps are done.
        /// </summary>
        [DataMember]
        public bool DoneFirstSteps { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the main window shows again after the first steps.
        /// </summary>
        [DataMember]
        public bool ShowMainWindowAfterFirstSteps { get; set; }

        /// <summary>
        /// Gets or sets the settings screen's autostart choice.
        /// </summary>
        [DataMember]
        public bool IsStartedAutomatically { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the faulty-slip screen shows the slip's image.
        /// </summary>
        [DataMember]
        public bool IsShowingPicture { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether a correct slip is confirmed on screen.
        /// </summary>
        [DataMember]
        public bool IsShowingCorrectPicture { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether each slip's image is saved to SavePicturePathFilename.
        /// </summary>
        [DataMember]
        public bool IsSavingPicture { get; set; }

        /// <summary>
        /// Gets or sets the file a slip's image is saved to, its extension naming the format.
        /// </summary>
        [DataMember]
        public string SavePicturePathFilename { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the reader's LED is off.
        /// </summary>
        [DataMember]
        public bool IsLEDTurnOff { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether a faulty code line plays the error sound.
        /// </summary>
        [DataMember]
        public bool IsPlayingSound { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether a correct code line plays the OK sound.
        /// </summary>
        [DataMember]
        public bool IsPlayingCorrectSound { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether a faulty code line types DisplayedErrorText at the cursor.
        /// </summary>
        [DataMember]
        public bool IsShowingErrorText { get; set; }

        /// <summary>
        /// Gets or sets the text typed for a faulty code line.
        /// </summary>
        [DataMember]
        public string DisplayedErrorText { get; set; }

        /// <summary>
        /// Gets or sets the payment software the user prefers, listed first.
        /// </summary>
        [DataMember]
        public ObservableCollection<Kreditor> PreferredPaymentSoftwareSelectedList { get; set; }

        /// <summary>
        /// Gets the payment software choices, the preferred ones first.
        /// </summary>
        public ObservableCollection<Kreditor> PayablesSoftwareList { get; private set; }

        /// <summary>
        /// Gets the payment software choices in alphabetical order.
        /// </summary>
        public IEnumerable<Kreditor> PreferredPaymentSoftwareList { get; private set; }

        public IEnumerable<PicklistItem> ActiveReaderList { get; private set; }

        public IEnumerable<PicklistItem> ProgramLanguageList { get; private set; }

        /// <summary>
        /// Loads the settings file, or takes the defaults when there is none.
        /// </summary>
        /// <returns>The settings, also kept as Instance.</returns>
        public static ReaderApplicationSettings Load()
        {
            ReaderApplicationSettings settings = new ReaderApplicationSettings();
            if (File.Exists(FilePath))
            {
                using (XmlReader reader = XmlReader.Create(FilePath))
                {
                    settings = (ReaderApplicationSettings)new DataContractSerializer(typeof(ReaderApplicationSettings)).ReadObject(reader);
                }
            }

            instance = settings;
            return settings;
        }

        /// <summary>
        /// Writes the settings, with those of the active reader, to the settings file.
        /// </summary>
        public void Save()
        {
            Directory.CreateDirectory(Constants.DataDirectory);
            using (XmlWriter writer = XmlWriter.Create(FilePath, new XmlWriterSettings { Indent = true }))
            {
                new DataContractSerializer(typeof(ReaderApplicationSettings)).WriteObject(writer, this);
            }
        }

        /// <summary>
        /// Fills the pick lists and creates and connects the active reader.
        /// </summary>
        public void LoadBasicData()
        {
            this.ActiveReaderList = new List<PicklistItem>
            {
                new PicklistItem(ActiveReaderTypes.Giromat.ToString(), StringResources.ReaderGiromat),
                new PicklistItem(ActiveReaderTypes.PAY_SCAN.ToString(), StringResources.ReaderPayScan),
                new PicklistItem(ActiveReaderTypes.PayPen.ToString(), StringResources.ReaderPayPen),
                new PicklistItem(ActiveReaderTypes.InpayPenAutomatic.ToString(), StringResources.ReaderInpayPenAutomatic),
                new PicklistItem(ActiveReaderTypes.InpayPenManual.ToString(), StringResources.ReaderInpayPenManual)
            };
            this.ProgramLanguageList = Enum.GetNames(typeof(ProgramLanguage)).Select(l => new PicklistItem(l, l)).ToList();

            List<Kreditor> kreditors = Kreditor.LoadList();
            this.PreferredPaymentSoftwareList = kreditors.OrderBy(k => k.Name, StringComparer.CurrentCultureIgnoreCase).ToList();
            this.PayablesSoftwareList = new ObservableCollection<Kreditor>(kreditors);
            this.SortPayablesSoftwareList();

            this.LoadActiveReader();
        }

        /// <summary>
        /// Orders the payment software choices: the preferred ones first, each part alphabetically.
        /// </summary>
        public void SortPayablesSoftwareList()
        {
            if (this.PayablesSoftwareList == null)
            {
                return;
            }

            List<Kreditor> sorted = this.PayablesSoftwareList
                .OrderBy(k => this.PreferredPaymentSoftwareSelectedList != null && this.PreferredPaymentSoftwareSelectedList.Any(p => p != null && p.Name == k.Name) ? 0 : 1)
                .ThenBy(k => k.Name, StringComparer.CurrentCultureIgnoreCase)
                .ToList();
            for (int index = 0; index < sorted.Count; index++)
            {
                this.PayablesSoftwareList.Move(this.PayablesSoftwareList.IndexOf(sorted[index]), index);
            }
        }

        /// <summary>
        /// Creates the reader for ActiveReaderKey (unless the loaded one is of that kind), loads
        /// its lists and connects it.
        /// </summary>
        private void LoadActiveReader()
        {
            bool giromat = this.activeReaderKey == ActiveReaderTypes.Giromat.ToString();
            if (this.activeReader == null || (this.activeReader is Giromat) != giromat)
            {
                this.activeReader = giromat ? (Reader)new GiromatG400(this) : new PayPen(this);
            }

            this.activeReader.Settings = this;
            this.activeReader.LoadBasicData();
            this.activeReader.InitializeSpecificReader();

            ActiveReaderChangedHandler handler = this.ActiveReaderChanged;
            if (handler != null)
            {
                handler(this.activeReader);
            }
        }

        /// <summary>
        /// The defaults of new settings, and of the values an older settings file lacks.
        /// </summary>
        [OnDeserializing]
        private void SetDefaults(StreamingContext context)
        {
            this.programLanguageKey = ProgramLanguage.Deutsch.ToString();
            this.activeReaderKey = ConfigurationManager.AppSettings.Get("ReaderModel") == "SELLAZA.PayPen II"
                ? ActiveReaderTypes.PayPen.ToString()
                : ActiveReaderTypes.Giromat.ToString();
            this.RegistrationStateKey = RegistrationState.NO_DECISION;
            this.ShowSplashScreen = true;
            this.MessageNotConnected = true;
            this.IsShowingPicture = true;
            this.IsPlayingSound = true;
            this.IsPlayingCorrectSound = true;
            this.DisplayedErrorText = string.Empty;
            this.PreferredPaymentSoftwareSelectedList = new ObservableCollection<Kreditor>();
        }
    }
}
