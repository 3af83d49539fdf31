namespace Sellaza.Epayment.Reader.Library
{
    using System.Collections.ObjectModel;
    using System.Runtime.Serialization;

    /// <summary>
    /// Base of the readers. The reader-specific settings are data members, saved with the
    /// application settings. Device events reach the program through PenConnectDelegate (connection
    /// state) and CodeLineRead (each code line read).
    /// </summary>
    [DataContract]
    [KnownType(typeof(GiromatG400))]
    [KnownType(typeof(PayPen))]
    public abstract class Reader
    {
        /// <summary>
        /// Plays the sound of a correct read; set by the program.
        /// </summary>
        public delegate void SoundDelegate();

        /// <summary>
        /// Reports the connection state of the device and, for a pen, its operation mode.
        /// </summary>
        public delegate void PenConnectHandler(bool isConnected, PayPenOperationMode? operationMode);

        /// <summary>
        /// Hands a code line read from a slip on to the program.
        /// </summary>
        public delegate void CodeLineReadHandler(string codeLine);

        /// <summary>
        /// The sound of a correct read (may be null).
        /// </summary>
        public SoundDelegate SoundOK;

        /// <summary>
        /// Called whenever the device connects or disconnects.
        /// </summary>
        public PenConnectHandler PenConnectDelegate;

        /// <summary>
        /// The settings this reader works with.
        /// </summary>
        protected ReaderApplicationSettings settings;

        /// <summary>
        /// Initializes a new instance of the <see cref="Reader" /> class.
        /// </summary>
        /// <param name="theReaderApplicationSettings">The reader application settings.</param>
        protected Reader(ReaderApplicationSettings theReaderApplicationSettings)
        {
            this.settings = theReaderApplicationSettings;
        }

        /// <summary>
        /// Raised for each code line read, on the reader's background thread.
        /// </summary>
        public event CodeLineReadHandler CodeLineRead;

        /// <summary>
        /// Gets the name of the reader.
        /// </summary>
        public abstract string Name { get; }

        /// <summary>
        /// Gets the firmware of the connected device, once identified.
        /// </summary>
        public string Firmware { get; protected set; }

        /// <summary>
        /// Gets or sets a value indicating whether the device is connected.
        /// </summary>
        public bool IsConnected { get; set; }

        /// <summary>
        /// Gets or sets the operation mode (a PayPenOperationMode member name).
        /// </summary>
        [DataMember]
        public string OperationModeKey { get; set; }

        /// <summary>
        /// Gets or sets the operation modes offered.
        /// </summary>
        public ObservableCollection<PicklistItem> OperationModeList { get; set; }

        /// <summary>
        /// Gets the type of the reader.
        /// </summary>
        protected abstract ActiveReaderTypes ActiveReaderType { get; }

        /// <summary>
        /// Gets a value indicating whether the program listens for code lines; until it does, a
        /// reader leaves the slips in the feeder.
        /// </summary>
        protected bool IsCodeLineReadHandled
        {
            get { return this.CodeLineRead != null; }
        }

        /// <summary>
        /// The settings a deserialized reader works with.
        /// </summary>
        internal ReaderApplicationSettings Settings
        {
            set { this.settings = value; }
        }

        /// <summary>
        /// Connects the device and starts waiting for its input.
        /// </summary>
        public virtual void InitializeSpecificReader()
        {
        }

        /// <summary>
        /// Loads the pick lists of the reader.
        /// </summary>
        public virtual void LoadBasicData()
        {
        }

        /// <summary>
        /// Determines whether the device is connected.
        /// </summary>
        /// <returns><c>true</c> if connected.</returns>
        public virtual bool IsReaderConnected()
        {
            return this.IsConnected;
        }

        /// <summary>
        /// Gets the image of the last slip read.
        /// </summary>
        /// <param name="convertToSmall">if set to <c>true</c> the image is halved.</param>
        /// <returns>The image, or null when the reader has none.</returns>
        public virtual FileInfos GetImage(bool convertToSmall)
        {
            return null;
        }

        /// <summary>
        /// Stops waiting for input and disconnects the device.
        /// </summary>
        public virtual void Shutdown()
        {
        }

        /// <summary>
        /// Hands a code line on to the program.
        /// </summary>
        /// <param name="codeLine">The code line read.</param>
        protected void OnCodeLineRead(string codeLine)
        {
            CodeLineReadHandler handler = this.CodeLineRead;
            if (handler != null)
            {
                handler(codeLine);
            }
        }

        /// <summary>
        /// Records and reports the connection state.
        /// </summary>
        /// <param name="isConnected">if set to <c>true</c> the device is connected.</param>
        /// <param name="operationMode">The operation mode of a pen, else null.</param>
        protected void OnPenConnect(bool isConnected, PayPenOperationMode? operationMode)
        {
            this.IsConnected = isConnected;
            PenConnectHandler handler = this.PenConnectDelegate;
            if (handler != null)
            {
                handler(isConnected, operationMode);
            }
        }
    }
}
