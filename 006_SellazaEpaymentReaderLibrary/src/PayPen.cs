namespace Sellaza.Epayment.Reader.Library
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Configuration;
    using System.IO.Ports;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Text;
    using System.Threading;
    using Sellaza.Epayment.Reader.Library.Readers.Helper;
    using Sellaza.Epayment.Reader.Library.Resources;

    /// <summary>
    /// The reading pens (PayPen, InpayPen, PAY SCAN): their settings lists and keys, and the pen's
    /// input on its serial port (AppSettings "PenPort"). A background loop opens the port, reports
    /// the connection and hands on each line the pen sends as a code line.
    /// </summary>
    [DataContract]
    public class PayPen : Reader
    {
        /// <summary>
        /// Milliseconds between two tries to open the port, and the longest wait for a character.
        /// </summary>
        private const int PollInterval = 200;

        /// <summary>
        /// The pen's serial port while it is open.
        /// </summary>
        private SerialPort serialPort;

        /// <summary>
        /// The loop that reads the pen.
        /// </summary>
        private Thread readThread;

        /// <summary>
        /// Keeps the loop running until Shutdown.
        /// </summary>
        private volatile bool reading;

        /// <summary>
        /// Initializes a new instance of the <see cref="PayPen" /> class.
        /// </summary>
        /// <param name="theReaderApplicationSettings">The reader application settings.</param>
        public PayPen(ReaderApplicationSettings theReaderApplicationSettings)
            : base(theReaderApplicationSettings)
        {
            this.SetDefaults(default(StreamingContext));
        }

        /// <summary>
        /// Gets the name of the pen.
        /// </summary>
        public override string Name => StringResources.ReaderPayPen;

        /// <summary>
        /// Gets or sets the language of the pen (a ProgramLanguage member name).
        /// </summary>
        [DataMember]
        public string ReaderLanguageKey { get; set; }

        /// <summary>
        /// Gets or sets the separator after a code line (a TextSeparator member name).
        /// </summary>
        [DataMember]
        public string TextSeparatorKey { get; set; }

        /// <summary>
        /// Gets or sets what the pen's function button does (a FunctionButton member name).
        /// </summary>
        [DataMember]
        public string FunctionButtonKey { get; set; }

        /// <summary>
        /// Gets or sets the separator after a barcode (a TextSeparator member name).
        /// </summary>
        [DataMember]
        public string BarcodeSeparatorKey { get; set; }

        /// <summary>
        /// Gets or sets the text the function button inserts.
        /// </summary>
        [DataMember]
        public string FunctionButtonOutputText { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the output text is separated.
        /// </summary>
        [DataMember]
        public bool IsOutputTextSeperated { get; set; }

        /// <summary>
        /// Gets or sets the operation modes the pen offers.
        /// </summary>
        [DataMember]
        public ObservableCollection<PayPenOperationMode> ModeSelectedList { get; set; }

        /// <summary>
        /// Gets the languages offered.
        /// </summary>
        public IEnumerable<PicklistItem> ReaderLanguageList { get; private set; }

        /// <summary>
        /// Gets the text separators offered.
        /// </summary>
        public IEnumerable<PicklistItem> TextSeparatorList { get; private set; }

        /// <summary>
        /// Gets the function button uses offered.
        /// </summary>
        public IEnumerable<PicklistItem> FunctionButtonList { get; private set; }

        /// <summary>
        /// Gets the barcode separators offered.
        /// </summary>
        public IEnumerable<PicklistItem> BarcodeSeparatorList { get; private set; }

        /// <summary>
        /// Gets the pen kind chosen in the settings.
        /// </summary>
        protected override ActiveReaderTypes ActiveReaderType =>
            (ActiveReaderTypes)Enum.Parse(typeof(ActiveReaderTypes), this.settings.ActiveReaderKey);

        /// <summary>
        /// Loads the pick lists of the pen.
        /// </summary>
        public override void LoadBasicData()
        {
            this.OperationModeList = new ObservableCollection<PicklistItem>
            {
                new PicklistItem(PayPenOperationMode.BANK.ToString(), StringResources.OperationModeBanking),
                new PicklistItem(PayPenOperationMode.PAYING.ToString(), StringResources.OperationModePaying)
            };
            this.ReaderLanguageList = Enum.GetNames(typeof(ProgramLanguage)).Select(l => new PicklistItem(l, l)).ToList();
            this.TextSeparatorList = new List<PicklistItem>
            {
                new PicklistItem(TextSeparator.RETURN.ToString(), StringResources.TextSeparatorReturn),
                new PicklistItem(TextSeparator.SPACE.ToString(), StringResources.TextSeparatorSpace),
                new PicklistItem(TextSeparator.TAB.ToString(), StringResources.TextSeparatorTab)
            };
            this.BarcodeSeparatorList = this.TextSeparatorList;
            this.FunctionButtonList = new List<PicklistItem>
            {
                new PicklistItem(FunctionButton.OutputFromPayPen.ToString(), StringResources.FunctionButtonOutputFromPayPen),
                new PicklistItem(FunctionButton.InsertText.ToString(), StringResources.FunctionButtonInsertText)
            };
        }

        /// <summary>
        /// Starts reading the pen.
        /// </summary>
        public override void InitializeSpecificReader()
        {
            this.reading = true;
            this.readThread = new Thread(this.ReadLines) { IsBackground = true, Name = this.Name };
            this.readThread.Start();
        }

        /// <summary>
        /// Determines whether the pen's port is open.
        /// </summary>
        /// <returns><c>true</c> if connected.</returns>
        public override bool IsReaderConnected()
        {
            return this.serialPort != null;
        }

        /// <summary>
        /// Stops reading the pen and closes its port.
        /// </summary>
        public override void Shutdown()
        {
            this.reading = false;
            if (this.readThread != null && this.readThread != Thread.CurrentThread)
            {
                this.readThread.Join();
            }

            this.readThread = null;
            this.ClosePort();
        }

        /// <summary>
        /// The background loop: opens the port while it is closed, then hands on each line the pen
        /// sends; a lost port is closed and reported.
        /// </summary>
        private void ReadLines()
        {
            StringBuilder line = new StringBuilder();
            while (this.reading)
            {
                if (this.serialPort == null)
                {
                    if (!this.OpenPort())
                    {
                        Thread.Sleep(PollInterval);
                    }

                    continue;
                }

                try
                {
                    char character = (char)this.serialPort.ReadChar();
                    if (character != '\r' && character != '\n')
                    {
                        line.Append(character);
                        continue;
                    }

                    string codeLine = line.ToString().Trim();
                    line.Clear();
                    if (codeLine.Length > 0)
                    {
                        this.OnCodeLineRead(codeLine);
                    }
                }
                catch (TimeoutException)
                {
                }
                catch (Exception ex)
                {
                    Log.Warn("PayPen: port lost, " + ex.Message);
                    line.Clear();
                    this.ClosePort();
                    this.OnPenConnect(false, null);
                }
            }
        }

        /// <summary>
        /// Opens the port named by AppSettings "PenPort" and reports the pen with its operation mode.
        /// </summary>
        /// <returns><c>true</c> if the port is open.</returns>
        private bool OpenPort()
        {
            SerialPort port = null;
            try
            {
                port = new SerialPort(ConfigurationManager.AppSettings.Get("PenPort")) { ReadTimeout = PollInterval };
                port.Open();
            }
            catch (Exception)
            {
                port?.Dispose();
                return false;
            }

            this.serialPort = port;
            this.OnPenConnect(true, (PayPenOperationMode)Enum.Parse(typeof(PayPenOperationMode), this.OperationModeKey));
            return true;
        }

        /// <summary>
        /// Closes the port, if open.
        /// </summary>
        private void ClosePort()
        {
            if (this.serialPort != null)
            {
                this.serialPort.Dispose();
                this.serialPort = null;
                this.IsConnected = false;
            }
        }

        /// <summary>
        /// The defaults of a new pen, and of the keys an older settings file lacks.
        /// </summary>
        [OnDeserializing]
        private void SetDefaults(StreamingContext context)
        {
            this.OperationModeKey = PayPenOperationMode.BANK.ToString();
            this.ReaderLanguageKey = ProgramLanguage.Deutsch.ToString();
            this.TextSeparatorKey = TextSeparator.RETURN.ToString();
            this.FunctionButtonKey = FunctionButton.OutputFromPayPen.ToString();
            this.BarcodeSeparatorKey = TextSeparator.RETURN.ToString();
            this.FunctionButtonOutputText = string.Empty;
            this.ModeSelectedList = new ObservableCollection<PayPenOperationMode> { PayPenOperationMode.BANK, PayPenOperationMode.PAYING };
        }
    }
}
