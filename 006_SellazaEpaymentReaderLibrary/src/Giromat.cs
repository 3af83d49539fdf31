namespace Sellaza.Epayment.Reader.Library
{
    using System;
    using System.IO;
    using System.Runtime.Serialization;
    using System.Threading;
    using Sellaza.Epayment.Reader.Library.LsAPIWrapper;
    using Sellaza.Epayment.Reader.Library.Readers.Helper;

    /// <summary>
    /// A Giromat slip scanner driven through the LsAPI. After the connect a background loop waits
    /// for slips: status, document handling, image, code line; the image is kept for GetImage
    /// (and saved where the settings say), then the code line is handed on through CodeLineRead.
    /// </summary>
    [DataContract]
    public abstract class Giromat : Reader
    {
        /// <summary>
        /// Milliseconds between two looks at the device.
        /// </summary>
        private const int PollInterval = 200;

        /// <summary>
        /// Top of the code line window on the slip, in mm.
        /// </summary>
        private const float CodeLineStartY = 90F;

        /// <summary>
        /// Sensor status bit of a slip lying in the feeder.
        /// </summary>
        private const byte FeederSensor = 0x01;

        /// <summary>
        /// The device API.
        /// </summary>
        private protected LsAPIWrapper.LsAPIWrapper lsApiWrapper;

        /// <summary>
        /// The loop that waits for slips.
        /// </summary>
        private Thread pollThread;

        /// <summary>
        /// Keeps the loop running until Shutdown.
        /// </summary>
        private volatile bool polling;

        /// <summary>
        /// Initializes a new instance of the <see cref="Giromat" /> class.
        /// </summary>
        /// <param name="theReaderApplicationSettings">The reader application settings.</param>
        protected Giromat(ReaderApplicationSettings theReaderApplicationSettings)
            : base(theReaderApplicationSettings)
        {
            this.OperationModeKey = PayPenOperationMode.BANK.ToString();
        }

        /// <summary>
        /// Connects the device, reports the connection and starts waiting for slips.
        /// </summary>
        public override void InitializeSpecificReader()
        {
            this.lsApiWrapper.Initialize();
            this.Connected(this.lsApiWrapper.IsReaderConnected());

            this.polling = true;
            this.pollThread = new Thread(this.WaitForSlips) { IsBackground = true, Name = this.Name };
            this.pollThread.Start();
        }

        /// <summary>
        /// Determines whether the device is connected.
        /// </summary>
        /// <returns><c>true</c> if connected.</returns>
        public override bool IsReaderConnected()
        {
            return this.lsApiWrapper != null && this.lsApiWrapper.IsReaderConnected();
        }

        /// <summary>
        /// Stops waiting for slips and disconnects the device.
        /// </summary>
        public override void Shutdown()
        {
            this.polling = false;
            if (this.pollThread != null && this.pollThread != Thread.CurrentThread)
            {
                this.pollThread.Join();
            }

            this.pollThread = null;
            if (this.lsApiWrapper != null)
            {
                this.lsApiWrapper.UnInitialize();
                this.IsConnected = false;
            }
        }

        /// <summary>
        /// Identifies a newly connected device and sets its LED, then reports the state.
        /// </summary>
        /// <param name="connected">if set to <c>true</c> the device is connected.</param>
        private void Connected(bool connected)
        {
            if (connected)
            {
                string firmwareVersion = string.Empty;
                string serialNumber = string.Empty;
                if (this.lsApiWrapper.IdentifyReader(ref firmwareVersion, ref serialNumber) == ReplyCode.LS_OKAY)
                {
                    this.Firmware = firmwareVersion;
                    ReaderApplicationSettings.SerialNumber = serialNumber;
                }

                this.lsApiWrapper.LEDOff(this.settings.IsLEDTurnOff);
            }

            this.OnPenConnect(connected, null);
        }

        /// <summary>
        /// The background loop: one slip after the other, each code line handed on in order.
        /// </summary>
        private void WaitForSlips()
        {
            while (this.polling)
            {
                try
                {
                    string codeLine = this.Poll();
                    if (codeLine != null)
                    {
                        this.OnCodeLineRead(codeLine);
                        continue;
                    }
                }
                catch (Exception ex)
                {
                    Log.Exception(ex);
                }

                Thread.Sleep(PollInterval);
            }
        }

        /// <summary>
        /// Looks at the device once: reconnects a missing device, notices a lost one and reads a
        /// slip lying in the feeder.
        /// </summary>
        /// <returns>The code line of the slip read, or null.</returns>
        private string Poll()
        {
            if (!this.IsReaderConnected())
            {
                if (this.lsApiWrapper.ConnectToReader(Peripheral.LS_40_USB) == ReplyCode.LS_OKAY)
                {
                    this.Connected(true);
                }

                return null;
            }

            byte sensorStatus = 0;
            ReplyCode replyCode = this.lsApiWrapper.GetPeripheralStatus(ref sensorStatus);
            if (replyCode == ReplyCode.LS_PERIPHERAL_NOT_FOUND || replyCode == ReplyCode.LS_USB_ERROR)
            {
                this.lsApiWrapper.DisconnectFromReader();
                this.Connected(false);
                return null;
            }

            if (replyCode != ReplyCode.LS_OKAY || (sensorStatus & FeederSensor) == 0 || !this.IsCodeLineReadHandled)
            {
                return null;
            }

            return this.ReadSlip();
        }

        /// <summary>
        /// Handles the slip in the feeder: image, code line, kept and saved image.
        /// </summary>
        /// <returns>The code line read (empty when none was found), or null when no slip was read.</returns>
        private string ReadSlip()
        {
            int numberOfDoc = 0;
            ReplyCode replyCode = this.lsApiWrapper.DocHandle(ref numberOfDoc, ScanMode.GR256DPI200, 0);
            if (replyCode == ReplyCode.LS_OKAY)
            {
                replyCode = this.lsApiWrapper.ReadImage(numberOfDoc);
            }

            if (replyCode != ReplyCode.LS_OKAY)
            {
                Log.Warn("Giromat: slip not read, " + replyCode);
                return null;
            }

            string frontCodeLine = string.Empty;
            string backCodeLine = string.Empty;
            this.lsApiWrapper.CodelineReadFromBitmap(ref frontCodeLine, ref backCodeLine, false, false, CodeLineStartY);

            // A slip fed upside down carries its code line on the back image.
            bool front = frontCodeLine.Length > 0 || backCodeLine.Length == 0;
            Directory.CreateDirectory(Path.GetDirectoryName(Files.GiromatImageFile));
            this.lsApiWrapper.SaveImageAsBMP(Files.GiromatImageFile, front);
            if (this.settings.IsSavingPicture && !string.IsNullOrEmpty(this.settings.SavePicturePathFilename))
            {
                this.SavePicture(this.settings.SavePicturePathFilename, front);
            }

            this.lsApiWrapper.FreeFrontImage();
            this.lsApiWrapper.FreeBackImage();
            return front ? frontCodeLine : backCodeLine;
        }

        /// <summary>
        /// Saves the image in the format of the file's extension (bmp when none is known).
        /// </summary>
        /// <param name="pathFilename">The file.</param>
        /// <param name="front">if set to <c>true</c> the front image is saved.</param>
        private void SavePicture(string pathFilename, bool front)
        {
            ReplyCode replyCode;
            switch (Path.GetExtension(pathFilename).ToLowerInvariant())
            {
                case ".jpg":
                case ".jpeg":
                    replyCode = this.lsApiWrapper.SaveImageAsJPEG(pathFilename, front);
                    break;
                case ".tif":
                case ".tiff":
                    replyCode = this.lsApiWrapper.SaveImageAsTIF(pathFilename, front);
                    break;
                default:
                    replyCode = this.lsApiWrapper.SaveImageAsBMP(pathFilename, front);
                    break;
            }

            if (replyCode != ReplyCode.LS_OKAY)
            {
                Log.Warn("Giromat: picture not saved to " + pathFilename + ", " + replyCode);
            }
        }
    }
}
