namespace Sellaza.Epayment.Reader.Library.LsAPIWrapper
{
    using System;
    using System.Text;

    /// <summary>
    /// This Class is an implementation of the great LsAPI class.
    /// The description of the methods can be seen in the Client API Manual.
    /// </summary>
    internal class LsAPIWrapper
    {
        /// <summary>
        /// The Read Option struct
        /// </summary>
        public struct ReadOption
        {
            /// <summary>
            /// Gets or sets a value indicating whether the read information should put Blanks.
            /// </summary>
            /// <value>
            ///   <c>0</c> if read information should not put blanks; otherwise, <c>true</c>.
            /// </value>
            public int PutBlanks;

            /// <summary>
            /// Gets or sets a value indicating the type of the read.
            /// </summary>
            /// <value>
            /// The type of the read.
            /// </value>
            public byte TypeRead;
        }

        /// <summary>
        /// DLL Name
        /// </summary>
        private const string dllNameLsApi = "LsApi.dll";

        /// <summary>
        /// Flag, if Wrapper is initialized.
        /// </summary>
        private static bool initialized = false;

        /// <summary>
        /// The Connection handle.
        /// </summary>
        private short hConnect;

        /// <summary>
        /// Will return a pointer to an image in windows format of the front image of scanned document.
        /// Note.Use function LSFreeImage to free memory. The pointer will be freed at the next function call LSReadImage or LSSaveDocument
        /// </summary>
        private IntPtr frontImage;

        /// <summary>
        /// Will return a pointer to an image in windows format of the back image of scanned document.
        /// Note.Use function LSFreeImage to free memory. The pointer will be freed at the next function call LSReadImage or LSSaveDocument
        /// </summary>
        private IntPtr backImage;

        /// <summary>
        /// The window handle to indicate which window/thread has to be called back; normally this is the application's main window.
        /// </summary>
        private IntPtr handle;

        /// <summary>
        /// Initializes static members of the <see cref="LsAPIWrapper"/> class.
        /// </summary>
        static LsAPIWrapper()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LsAPIWrapper"/> class.
        /// </summary>
        public LsAPIWrapper()
        {
            this.frontImage = new IntPtr();
            this.backImage = new IntPtr();
            this.handle = new IntPtr(-1000);
        }

        /// <summary>
        /// Gets a value indicating whether the LSApi is initialized.
        /// </summary>
        public static bool IsInitialized
        {
            // ReSharper disable once ConvertPropertyToExpressionBody
            get { return initialized; }
        }

        /// <summary>
        /// Initializes the reader.
        /// </summary>
        public void Initialize()
        {
            this.ConnectToReader(Peripheral.LS_40_USB);
            initialized = true;
        }

        /// <summary>
        /// Determines whether the reader is connected this instance.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if the reader is connected, <c>false</c> otherwise.
        /// </returns>
        public bool IsReaderConnected()
        {
            if (this.hConnect == 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The function loads the DLL of the Scanner API. Its represents the inierface LSConnect.
        /// </summary>
        /// <param name="peripheral">The peripheral for the LSApi.</param>
        /// <param name="ip">The IP for the LSApi.</param>
        /// <returns>The reply code (ReplyCode).</returns>
        /// <remarks>hwnd ... “Window” to receive Callbacks; normally the Main Window-application</remarks>
        /// <exception cref="System.Exception">no IP set!</exception>
        public ReplyCode ConnectToReader(Peripheral peripheral, string ip)
        {
            var replyCode = ReplyCode.LS_PERIPHERAL_NOT_FOUND;

            if (ip.Length > 0)
            {
                var ipAddress = new char[15];
                ipAddress = (ip + "\0").ToCharArray();

                replyCode = (ReplyCode)LSConnectWithIPAddress(this.handle, 0, (short)peripheral, ipAddress, 4000, ref this.hConnect);
            }
            else
            {
                throw new Exception("no IP set!");
            }

            return replyCode;
        }

        /// <summary>
        /// Connects to reader.
        /// For USB form.
        /// </summary>
        /// <param name="peripheral">The peripheral.</param>
        /// <returns>success</returns>
        // ReSharper disable once UnusedMethodReturnValue.Global
        // ReSharper disable once MemberCanBePrivate.Global
        public ReplyCode ConnectToReader(Peripheral peripheral)
        {
            return (ReplyCode)LSConnect(this.handle, 0, (short)peripheral, ref this.hConnect);
        }

        /// <summary>
        /// This api disconnects the LSApi from the connected Giromat.
        /// </summary>
        /// <returns>The ReplyCode.</returns>
        public ReplyCode DisconnectFromReader()
        {
            var replyCode = (ReplyCode)LSDisconnect(this.hConnect, this.handle);
            this.hConnect = 0;

            if (this.frontImage != (IntPtr)0)
            {
                this.FreeFrontImage();
            }

            if (this.backImage != (IntPtr)0)
            {
                this.FreeBackImage();
            }

            return replyCode;
        }

        /// <summary>
        /// Function call to get information of the peripheral.
        /// During a document Handling operation the status of the peripheral is read and a callback message LS_PERIPHERAL_STATUS is sent.
        /// </summary>
        /// <param name="sensorStatus">Peripheral sensors status.</param>
        /// <returns>The Reply code.</returns>
        public ReplyCode GetPeripheralStatus(ref byte sensorStatus)
        {
            byte senseKey = 0;
            sensorStatus = 0;
            return (ReplyCode)LSPeripheralStatus(this.hConnect, this.handle, ref senseKey, ref sensorStatus);
        }

        /// <summary>
        /// Function call to start a Document Handling. The number of captured documents is returned.
        /// </summary>
        /// <param name="numberOfDoc">Number of doc.</param>
        /// <param name="scanMode">The scan mode.</param>
        /// <param name="sorter">Set to 1 if use the second sorter bin.</param>
        /// <returns>The ReplyCode.</returns>
        public ReplyCode DocHandle(
            ref int numberOfDoc,
            ScanMode scanMode,
            short sorter)
        {
            numberOfDoc = 0;

            var replyCode = (ReplyCode)LSDocHandle(
                this.hConnect,
                this.handle,
                0,     // Stamp 0/1, not used
                0,     // Validate 0/1, not used
                0,     // Read CodeLines 0/1, not used
                'X',  // 'X' value will be ignored
                (short)scanMode, // Scan mode 0,1,2
                0,     // Feeder, not used
                sorter, // Sorter 0/1
                71,     // Wait timeout 1..255 sec.
                0,     // Beep 0/1
                ref numberOfDoc, // NrDoc (Output)
                0,     // Reserved will be ignored
                0);  // Reserved will be ignored

            return replyCode;
        }

        /// <summary>
        /// Function call to start a Document Handling. The number of captured documents is returned.
        /// </summary>
        /// <param name="numberOfDoc">Number of doc.</param>
        /// <param name="scanMode">The scan mode.</param>
        /// <param name="sorter">Set to 1 if use the second sorter bin.</param>
        /// <returns>The ReplyCode.</returns>
        public ReplyCode DocHandleSort(
           ref int numberOfDoc,
           ScanMode scanMode,
           short sorter)
        {
            const short feedDocFromFront = 1;
            numberOfDoc = 0;
            var replyCode = (ReplyCode)LSDocHandle(
                this.hConnect,
                this.handle,
                0,     // Stamp 0/1, not used
                0,     // Validate 0/1, not used
                0,     // Read CodeLines 0/1, not used
                'X',  // 'X' value will be ignored
                (short)scanMode, // Scan mode 0,1,2
                feedDocFromFront,     // Feeder 0/1
                sorter, // Sorter 0/1
                71,     // Wait timeout 1..255 sec.
                0,     // Beep 0/1
                ref numberOfDoc, // NrDoc (Output)
                0,     // Reserved will be ignored
                0);  // Reserved will be ignored

            return replyCode;
        }

        /// <summary>
        /// Function call to get the image information of all documents directly from Giromat without save it in a file.
        /// Image is read from top to bottom if Giromat LS60 is connected,
        /// from top (long size of document) to bottom (short size) if Giromat LS40/LS/20 is connected.
        /// Giromat LS20/LS40 supports Document size up to Format A4 (210 x 297 mm) / Giromat LS60  up to 25 cm.
        /// GET STATUS from Giromat LS20/LS40 will return an error for document to large for Giromat.
        /// Giromat LS60 will split larger documents automatically in more images on backside of bitmap.
        /// </summary>
        /// <param name="numberOfDoc">The number of doc.</param>
        /// <returns>The Reply code.</returns>
        public ReplyCode ReadImage(int numberOfDoc)
        {
            var hDocument = new IntPtr();
            if (numberOfDoc < 1)
            {
                numberOfDoc = 1;
            }

            var replyCode = (ReplyCode)LSReadImage(
                this.hConnect,      // Connection handle
                this.handle,        // Handle for callbacks
                Constants.CLEAR_ALL_BLACK, // Clear Black 0/1
                'X',          // Side X/F/B
                0,                 // Read mode 0 = image in window format
                (uint)numberOfDoc,  // Number of documents to read and save in one file.
                ref this.frontImage, // Pointer to Front Image in memory.
                ref this.backImage, // Pointer to Back Image in memory.
                ref hDocument,      // Pointer to Document
                ref hDocument);    // Reserved; must be NULL

            return replyCode;
        }

        /// <summary>
        /// Api available for reading a codeline from an imported (LSReadImage) bitmap.
        /// No Giromat is needed for this call. It can be called only after LSReadImage
        /// </summary>
        /// <param name="readFrontCodeLine">The read front code line.</param>
        /// <param name="readBackCodeLine">The read back code line.</param>
        /// <param name="useCheckGeometry">Indicates if the read is optimized for checks.</param>
        /// <param name="useCityCouponGeometry">Indicates if the read is optimized for city coupon geometry.</param>
        /// <param name="startY">The start Y.</param>
        /// <returns>The Reply code.</returns>
        public ReplyCode CodelineReadFromBitmap(ref string readFrontCodeLine, ref string readBackCodeLine, bool useCheckGeometry, bool useCityCouponGeometry, float startY)
        {
            char[] codelineType = new[] { 'B', '\0' };    // DIN-Giro
            var readOption = new ReadOption();
            readOption.PutBlanks = 0;          // Do not include blanks
            readOption.TypeRead = (byte)'N';   // Type read is NO error correction

            var readFront = new StringBuilder(256);
            var readBack = new StringBuilder(256);
            var length = 0;
            ReplyCode replyCode;

            readFrontCodeLine = string.Empty;        // First make sure that codeline is empty
            readBackCodeLine = string.Empty;         // First make sure that codeline is empty

            if (useCheckGeometry)
            {
                replyCode = (ReplyCode)LSCodelineReadFromBitmap(
                   this.handle,        // Handle for callbacks
                   this.frontImage,    // Pointer to front Image
                   codelineType,       // Codeline type DIN-Giro
                   0,                 // Measure system 0 = MM, 1 = Inch
                   Constants.OCR_START_X_Check, // Position of codeline on document x / we can try proper values
                   Constants.OCR_START_Y_Check, // Position of codeline on document y / we can try proper values
                   Constants.OCR_SIZE_WIDTH_Check, // Width of codeline area
                   Constants.OCR_VALUE_IN_MM, // Height of codeline area
                   ref readOption,     // Read option (see ReadOption description)
                   readFront,           // Codeline return buffer
                   ref length);       // Length return buffer.
                if (replyCode == ReplyCode.LS_OKAY && readFront.Length > 1)
                {
                    readFrontCodeLine = readFront.ToString(1, readFront.Length - 1);
                }
            }
            else if (useCityCouponGeometry)
            {
                replyCode = (ReplyCode)LSCodelineReadFromBitmap(
                   this.handle,        // Handle for callbacks
                   this.frontImage,    // Pointer to front Image
                   codelineType,       // Codeline type DIN-Giro
                   0,                 // Measure system 0 = MM, 1 = Inch
                   Constants.OCR_START_X_CityCoupon, // Position of codeline on document x / we can try proper values
                   Constants.OCR_START_Y_CityCoupon, // Position of codeline on document y / we can try proper values
                   Constants.OCR_SIZE_WIDTH_CityCoupon, // Width of codeline area
                   Constants.OCR_VALUE_IN_MM, // Height of codeline area
                   ref readOption,     // Read option (see ReadOption description)
                   readFront,           // Codeline return buffer
                   ref length);       // Length return buffer.
                if (replyCode == ReplyCode.LS_OKAY && readFront.Length > 1)
                {
                    readFrontCodeLine = readFront.ToString(1, readFront.Length - 1);
                }
            }
            else
            {
                replyCode = (ReplyCode)LSCodelineReadFromBitmap(
                   this.handle,        // Handle for callbacks
                   this.frontImage,    // Pointer to front Image
                   codelineType,       // Codeline type DIN-Giro
                   0,                 // Measure system 0 = MM, 1 = Inch
                   Constants.OCR_START_X, // Position of codeline on document x
                   startY,                 // Position of codeline on document y / we can try proper values
                   Constants.OCR_SIZE_WIDTH, // Width of codeline area
                   Constants.OCR_VALUE_IN_MM, // Height of codeline area
                   ref readOption,     // Read option (see ReadOption description)
                   readFront,           // Codeline return buffer
                   ref length);       // Length return buffer.
                if (replyCode == ReplyCode.LS_OKAY && readFront.Length > 1)
                {
                    readFront = readFront.Remove(0, 1);
                    readFrontCodeLine = readFront.ToString();
                }

                replyCode = (ReplyCode)LSCodelineReadFromBitmap(
                 this.handle,        // Handle for callbacks
                 this.backImage,     // Pointer to back Image
                 codelineType,       // Codeline type DIN-Giro
                 0,                  // Measure system 0 = MM, 1 = Inch
                 Constants.OCR_START_X, // Position of codeline on document x
                 startY,                  // Position of codeline on document y / we can try proper values
                 Constants.OCR_SIZE_WIDTH, // Width of codeline area
                 Constants.OCR_VALUE_IN_MM, // Height of codeline area
                 ref readOption,      // Read option (see ReadOption description)
                 readBack,            // Codeline return buffer
                 ref length);        // Length return buffer.
            }

            if (replyCode == ReplyCode.LS_OKAY && readBack.Length > 1)
            {
                readBack = readBack.Remove(0, 1);
                readBackCodeLine = readBack.ToString();
            }

            return replyCode;
        }

        /// <summary>
        /// The import of the LSFreeImage method
        /// </summary>
        /// <returns> The Reply code.</returns>
        public ReplyCode FreeFrontImage()
        {
            return (ReplyCode)LSFreeImage(this.handle, ref this.frontImage);
        }

        /// <summary>
        /// The import of the LSFreeImage method
        /// </summary>
        /// <returns> The Reply code.</returns>
        public ReplyCode FreeBackImage()
        {
            return (ReplyCode)LSFreeImage(this.handle, ref this.backImage);
        }

        /// <summary>
        /// Function call to save a image in jpeg format.
        /// </summary>
        /// <param name="imagePath">The file path of the image.</param>
        /// <param name="front">if set to <c>true</c> [front].</param>
        /// <returns>The ReplyCode.</returns>
        public ReplyCode SaveImageAsJPEG(
            string imagePath,
            bool front = true)
        {
            const int quality = 127;    // Quality of the image: from 128 (max quality) to 1 (min quality)
            if (front)
            {
                return (ReplyCode)LSSaveJPEG(this.handle, this.frontImage, quality, imagePath);
            }

            return (ReplyCode)LSSaveJPEG(this.handle, this.backImage, quality, imagePath);
        }

        /// <summary>
        /// Function call to save a image in bitmap format.
        /// </summary>
        /// <param name="imagePath">The file path.</param>
        /// <param name="front">if set to <c>true</c> [front].</param>
        /// <returns>The ReplyCode.</returns>
        public ReplyCode SaveImageAsBMP(
            string imagePath,
            bool front = true)
        {
            if (front)
            {
                return (ReplyCode)LSSaveDIB(this.handle, this.frontImage, imagePath);
            }

            return (ReplyCode)LSSaveDIB(this.handle, this.backImage, imagePath);
        }

        /// <summary>
        /// Function call to save a image in Tif format.
        /// </summary>
        /// <param name="imagePath">The file path.</param>
        /// <param name="front">if set to <c>true</c> [front].</param>
        /// <returns>The ReplyCode.</returns>
        public ReplyCode SaveImageAsTIF(
            string imagePath,
            bool front = true)
        {
            if (front)
            {
                return (ReplyCode)LSSaveTIFF(this.handle, this.frontImage, imagePath, Constants.FILE_TIF, Constants.SAVE_OVERWRITE, Constants.TIFF_PAGE_NUMBER);
            }

            return (ReplyCode)LSSaveTIFF(this.handle, this.backImage, imagePath, Constants.FILE_TIF, Constants.SAVE_OVERWRITE, Constants.TIFF_PAGE_NUMBER);
        }

        /// <summary>
        /// Returns all useful information of the device.
        /// </summary>
        /// <param name="firmwareVersion">As output the firmware version of the reader.</param>
        /// <param name="serialNumber">As output the serial number of the reader.</param>
        /// <returns>The ReplyCode</returns>
        public ReplyCode IdentifyReader(ref string firmwareVersion, ref string serialNumber)
        {
            const int bufferLength = 5;

            var pLsCfg = new byte[bufferLength];

            var lsModel = new StringBuilder(20);
            var fwVersion = new StringBuilder();
            var fwDate = new StringBuilder();
            var peripheralId = new StringBuilder();
            var boardVersion = new StringBuilder();
            var decoderExpVersion = new StringBuilder();
            var inkjetVersion = new StringBuilder();
            var feederVersion = new StringBuilder();
            var sorterVersion = new StringBuilder();
            var motorVersion = new StringBuilder();
            var reserved1 = new StringBuilder(0);
            var reserved2 = new StringBuilder(0);

            var replyCode = (ReplyCode)LSUnitIdentify(
                this.hConnect,          // Connection handle
                this.handle,            // Handle for callbacks
                pLsCfg,      // Buffer of at least 5 bytes long
                lsModel,       // Buffer with at least 20 chars
                fwVersion,   // Buffer with at least 5 chars
                fwDate,      // Buffer with at least 12 chars
                peripheralId, // Buffer with at least 11 chars
                boardVersion, // Buffer with at least 14 chars
                decoderExpVersion, // Buffer with at least 5 chars
                inkjetVersion, // Buffer with at least 5 chars
                feederVersion, // Buffer with at least 5 chars
                sorterVersion, // Buffer with at least 5 chars
                motorVersion, // Buffer with at least 5 chars
                reserved1, // Buffer with at least 1 char
                reserved2);  // Buffer with at least 1 char

            firmwareVersion = fwVersion.ToString() + fwDate.ToString();
            serialNumber = peripheralId.ToString();
            return replyCode;
        }

        /// <summary>
        /// Switches the LED off.
        /// </summary>
        /// <param name="off">if set to <c>true</c> [off].</param>
        /// <returns>The reply code.</returns>
        public ReplyCode LEDOff(bool off)
        {
            if (off)
            {
                return (ReplyCode)LSLED(this.hConnect, this.handle, 0, 0, 255);
            }
            else
            {
                return (ReplyCode)LSLED(this.hConnect, this.handle, 0, 255, 255);
            }
        }

        /// <summary>
        /// Sets the LED intensity.
        /// </summary>
        /// <param name="intensity">The intensity.</param>
        /// <returns>The ReplyCode.</returns>
        public ReplyCode SetLEDIntensity(short intensity)
        {
            return (ReplyCode)LSSetLightIntensity(this.hConnect, this.handle, intensity);
        }

        /// <summary>
        /// Starts the beep.
        /// </summary>
        /// <param name="nrBeep">The nr beep.</param>
        /// <returns>The ReplyCode.</returns>
        public ReplyCode StartBeep(short nrBeep)
        {
            return (ReplyCode)LSBeep(this.hConnect, this.handle, nrBeep, 255, 255);
        }

        /// <summary>
        /// Uninitialize the Reader
        /// </summary>
        public void UnInitialize()
        {
            if (this.frontImage != (IntPtr)0)
            {
                this.FreeFrontImage();
            }

            if (this.backImage != (IntPtr)0)
            {
                this.FreeBackImage();
            }
            
            this.DisconnectFromReader();
            initialized = false;
        }

        #region import functions
        // ReSharper disable InconsistentNaming

        #region importConnection to Reader
        /// <summary>
        /// The import of the LSConnectWithIpAddress API method.
        /// </summary>
        /// <param name="hWnd">Window to receive Callbacks; normally the Main Window-application.</param>
        /// <param name="hInst">Application's HINSTANCE; use NULL to retrieve automatically the current HINSTANCE.</param>
        /// <param name="Peripheral">Peripheral type, see Peripheral enum.</param>
        /// <param name="IpAddress">IP address peripheral.</param>
        /// <param name="NetPort">Network port peripheral.</param>
        /// <param name="hConnect">Handle for connection.</param>
        /// <returns> The Reply code.</returns>
        [System.Runtime.InteropServices.DllImport(dllNameLsApi)]
        private static extern int LSConnectWithIPAddress(
            IntPtr hWnd,
            int hInst,
            short Peripheral,
            char[] IpAddress,
            short NetPort,
            ref short hConnect);

        /// <summary>
        /// The import of the LSConnect API method.
        /// </summary>
        /// <param name="hwnd">Window to receive Callbacks; normally the Main Window-application.</param>
        /// <param name="Hinst">Application's HINSTANCE; use NULL to retrieve automatically the current HINSTANCE.</param>
        /// <param name="Peripheral">Peripheral type, see Peripheral enum.</param>
        /// <param name="hConnect">Handle for connection.</param>
        /// <returns> The Reply code.</returns>
        [System.Runtime.InteropServices.DllImport(dllNameLsApi)]
        private static extern int LSConnect(
            IntPtr hwnd,
            int Hinst,
            short Peripheral,
            ref short hConnect);

        /// <summary>
        /// The import of the LSDisconnect API method.
        /// </summary>
        /// <param name="hConnect">Connect handle.</param>
        /// <param name="hwnd">Window handler of the calling application.</param>
        /// <returns> The Reply code.</returns>
        [System.Runtime.InteropServices.DllImport(dllNameLsApi)]
        private static extern int LSDisconnect(
            short hConnect,
            IntPtr hwnd);
        #endregion

        #region PeripheralStatus
        /// <summary>
        /// The import of the LSPeripheralStatus API method.
        /// </summary>
        /// <param name="hConnect">Connection handle.</param>
        /// <param name="hWnd">Handle for callbacks.</param>
        /// <param name="SenseKey">Checking error Sense Key.</param>
        /// <param name="SensorStatus">Checking for error SensorStatus.</param>
        /// <returns> The Reply code.</returns>
        [System.Runtime.InteropServices.DllImport(dllNameLsApi)]
        private static extern int LSPeripheralStatus(
            short hConnect,
            IntPtr hWnd,
            ref byte SenseKey,
            ref byte SensorStatus);
        #endregion

        #region Document Handling
        /// <summary>
        /// The import of the LSDocHandle API method.
        /// </summary>
        /// <param name="hConnect">Connection handle.</param>
        /// <param name="hWnd">Handle for callbacks.</param>
        /// <param name="Stamp">0/1, document will be stamped.</param>
        /// <param name="Validate">0/1, document will be validated with a script.</param>
        /// <param name="CodeLine">0/1, codeline will be read (document must be validated also).</param>
        /// <param name="Side">X=both sides, F=front side, B=back side.</param>
        /// <param name="ScanMode">0=scan only, stop document in feeder; 1=scan and sort output, 2=scan and keep output in feeder.</param>
        /// <param name="Feeder">1=feed the document from the rear position (it will be possible to feed off some different documents); 0 otherwise.</param>
        /// <param name="Sorter">0=sort doc. in top pocket, 1= sort doc. in bottom pocket.</param>
        /// <param name="WaitTimeout">Sec. to await the end of document handling.</param>
        /// <param name="Beep">0/1 ,beep at end of document handling.</param>
        /// <param name="NrDoc">Number of properly handled documents.</param>
        /// <param name="Reserved1">Reserved; must be NULL.</param>
        /// <param name="Reserved2">Reserved; must be NULL.</param>
        /// <returns> The Reply code.</returns>
        [System.Runtime.InteropServices.DllImport(dllNameLsApi)]
        private static extern int LSDocHandle(
            short hConnect,
            IntPtr hWnd,
            short Stamp,
            short Validate,
            short CodeLine,
            char Side,
            short ScanMode,
            short Feeder,
            short Sorter,
            short WaitTimeout,
            short Beep,
            ref int NrDoc,
            short Reserved1,
            int Reserved2);

        /// <summary>
        /// The import of the LSDocHandleAndGetData API method.
        /// </summary>
        /// <param name="hConnect">Connection handle.</param>
        /// <param name="hWnd">Handle for callbacks.</param>
        /// <param name="Stamp">0/1, doc will be stamped.</param>
        /// <param name="Validate">0/1, doc will be validated with a script.</param>
        /// <param name="CodeLine">0/1, codeline will be read (doc must be validated also).</param>
        /// <param name="Feeder">1=feed the doc from the rear position (it will be possible to feed off some different documents); 0 otherwise.</param>
        /// <param name="Sorter">0=sort doc. in top pocket, 1= sort doc. in bottom pocket.</param>
        /// <param name="ScanMode">0=scan only, stop doc in feeder; 1=scan and sort output, 2=scan and keep output in feeder.</param>
        /// <param name="ClearBlack">0=original image is provided for document; 1=black has been cleared.</param>
        /// <param name="Side">X=both sides, F=front side, B=back side.</param>
        /// <param name="ReadMode">0=image in windows format; 1=file in TIFF or TIFF-F format; 2=Internal Format reserved, use always 0.</param>
        /// <param name="SaveImage">0=no save front and back images of the documents/ 1=save the image of the front side/ 2=save the image of the back side/ 3=save the images of front and back both docs.</param>
        /// <param name="DirectoryFile">File directory. If it does not end with a backslash it is interpreted as a file name.</param>
        /// <param name="BaseFilename">Base filename and ending wildcard.</param>
        /// <param name="pos_x">Document origin measurement (Default analyses all the document).</param>
        /// <param name="pos_y">Document origin measurement.</param>
        /// <param name="sizeW">Document origin measurement.</param>
        /// <param name="sizeH">Document origin measurement.</param>
        /// <param name="OcrImageSide">Document handling OCRb &amp; OCRa image side.</param>
        /// <param name="Quality">JPEG Exchange image size optimization (128..1)  the higher the better, suggested 25.</param>
        /// <param name="FileFormat">Format required to save the image such as JPEG.</param>
        /// <param name="Waittimeout">Document handling wait timeout.</param>
        /// <param name="Beep">0/1 Document handling beep.</param>
        /// <param name="SaveMode">Save image in Append/overwrite mode.</param>
        /// <param name="PageNumber">Number of documents saved per file.</param>
        /// <param name="Reserved1">Reserved; must be NULL.</param>
        /// <param name="Reserved2">Reserved; must be NULL.</param>
        /// <param name="NrDoc">Number of properly handled documents.</param>
        /// <param name="FilenameFront">Returned file name of the front image.</param>
        /// <param name="FilenameBack">Returned file name of the back image.</param>
        /// <param name="Reserved3">Reserved; must be NULL.</param>
        /// <param name="Reserved4">Reserved.</param>
        /// <param name="FrontImage">Front image.</param>
        /// <param name="BackImage">Back image.</param>
        /// <param name="Reserved5">Reserved; must be NULL.</param>
        /// <param name="Reserved6">Reserved; must be NULL.</param>
        /// <param name="CodelineSW">Codeline read by software.</param>
        /// <param name="CodelineHW">Codeline read by hardware.</param>
        /// <param name="BarCode">BARCODE 1D via Software recognition.</param>
        /// <param name="CodelinesOptical">Optical codeline readings.</param>
        /// <param name="Reserved7">Reserved; must be NULL.</param>
        /// <param name="Reserved8">Reserved; must be NULL.</param>
        /// <returns>The Reply code.</returns>
        [System.Runtime.InteropServices.DllImport(dllNameLsApi)]
        private static extern int LSDocHandleAndGetData(
            short hConnect,
            IntPtr hWnd,
            short Stamp,
            short Validate,
            short CodeLine,
            short Feeder,
            short Sorter,
            short ScanMode,
            short ClearBlack,
            char Side,
            short ReadMode,
            short SaveImage,
            string DirectoryFile,
            string BaseFilename,
            int pos_x,
            int pos_y,
            int sizeW,
            int sizeH,
            short OcrImageSide,
            int Quality,
            short FileFormat,
            short Waittimeout,
            short Beep,
            int SaveMode,
            int PageNumber,
            short Reserved1,
            short Reserved2,
            ref int NrDoc,
            string FilenameFront,
            string FilenameBack,
            string Reserved3,
            string Reserved4,
            string FrontImage,
            string BackImage,
            IntPtr Reserved5,
            IntPtr Reserved6,
            string CodelineSW,
            string CodelineHW,
            string BarCode,
            string CodelinesOptical,
            string Reserved7,
            string Reserved8);

        /// <summary>
        /// The import of the LSAutoDocHandle API method.
        /// </summary>
        /// <param name="hConnect">Connection handle.</param>
        /// <param name="hWnd">Handle for callbacks.</param>
        /// <param name="Stamp">0/1 document will be stamped (stamper must be available).</param>
        /// <param name="Validate">0/1, document will be validate with a script (validator must be available).</param>
        /// <param name="CodeLine">0/1, codeline will be read (document must be validated also; validator must be available).</param>
        /// <param name="ScanMode">Scan only (document will be stopped in front or rear pocket.</param>
        /// <param name="Feeder">Feeder position of the documents.</param>
        /// <param name="Sorter">Sorter bin for the documents.</param>
        /// <param name="NumDocument">If NumDocument>0 the device will stop after this number of documents.</param>
        /// <param name="ClearBlack">0=original image is provided for document; 1=black has been cleared.Black line removal.</param>
        /// <param name="Side">X=both sides, F=front side, B=back side.</param>
        /// <param name="ReadMode">0=image in windows format; 1=file in TIFF or TIFF-F format; 2=Internal Format reserved.</param>
        /// <param name="SaveImage">0=no save front and back images of the documents; 1=save the image of the front side of the document; 2= save the image of the back side; 3= save the images of front and back both docs.</param>
        /// <param name="DirectoryFile">File directory. If it does not end with a backslash it is interpreted as a file name.</param>
        /// <param name="BaseFilename">Basefilename and ending wildcard.</param>
        /// <param name="pos_x">Document origin measurement. Not supported.</param>
        /// <param name="pos_y">Document origin measurement. Not supported.</param>
        /// <param name="sizeW">Document origin measurement. Not supported.</param>
        /// <param name="sizeH">Document origin measurement. Not supported.</param>
        /// <param name="OriginMeasureDoc">Coordinate measurement. Not supported.</param>
        /// <param name="OcrImageSide">Document handling OCRb &amp; OCRa image side.</param>
        /// <param name="FileFormat">Format required to save the image such as JPEG.</param>
        /// <param name="Quality">JPEG Exchange image size optimization (128..1)  the higher the better, suggested 25.</param>
        /// <param name="SaveMode">Save image in Append/overwrite mode.</param>
        /// <param name="PageNumber">Number of documents saved per file.</param>
        /// <param name="WaitTimout">Document handling wait timeout.</param>
        /// <param name="Beep">0/1 Document handling beep, end of operation.</param>
        /// <param name="userFunct">Asyncronous callback function. Not supported.</param>
        /// <param name="Reserved1">Reserved; must be NULL.</param>
        /// <param name="Reserved2">Reserved; must be NULL.</param>
        /// <returns>The Reply code.</returns>
        [System.Runtime.InteropServices.DllImport(dllNameLsApi)]
        private static extern int LSAutoDocHandle(
            short hConnect,
            IntPtr hWnd,
            short Stamp,
            short Validate,
            short CodeLine,
            short ScanMode,
            short Feeder,
            short Sorter,
            short NumDocument,
            short ClearBlack,
            char Side,
            short ReadMode,
            short SaveImage,
            string DirectoryFile,
            string BaseFilename,
            float pos_x,
            float pos_y,
            float sizeW,
            float sizeH,
            short OriginMeasureDoc,
            short OcrImageSide,
            short FileFormat,
            int Quality,
            int SaveMode,
            int PageNumber,
            short WaitTimout,
            short Beep,
            ref IntPtr userFunct,
            short Reserved1,
            short Reserved2);

        /// <summary>
        /// The import of the LSReadImage API method.
        /// </summary>
        /// <param name="hConnect">Connection handle.</param>
        /// <param name="hWnd">Handle for callbacks.</param>
        /// <param name="ClearBlack">0=original image is provided for document; 1=black has been cleared.</param>
        /// <param name="Side">X=both sides, F=front side, B=back side.</param>
        /// <param name="ReadMode">0=image in windows format.</param>
        /// <param name="NrDoc">Number of documents to read and save in one file.</param>
        /// <param name="FrontImage">Pointer to Front Image in memory.</param>
        /// <param name="BackImage">Pointer to Back Image in memory.</param>
        /// <param name="Reserved1">Pointer.</param>
        /// <param name="Reserved2">Pointer.</param>
        /// <returns> The Reply code.</returns>
        [System.Runtime.InteropServices.DllImport(dllNameLsApi)]
        private static extern int LSReadImage(
            short hConnect,
            IntPtr hWnd,
            short ClearBlack,
            char Side,
            short ReadMode,
            uint NrDoc,
            ref IntPtr FrontImage,
            ref IntPtr BackImage,
            ref IntPtr Reserved1,
            ref IntPtr Reserved2);
        #endregion

        #region AppliFormat
        /// <summary>
        /// The import of the LSSaveDIB API method.
        /// </summary>
        /// <param name="hWnd">Handle for calbacks.</param>
        /// <param name="hImage">Pointer to image in memory.</param>
        /// <param name="filename">Complete filename to save.</param>
        /// <returns>The Reply code.</returns>
        [System.Runtime.InteropServices.DllImport(dllNameLsApi)]
        private static extern int LSSaveDIB(
            IntPtr hWnd,
            IntPtr hImage,
            string filename);

        /// <summary>
        /// The import of the LSSaveTIFF API method.
        /// </summary>
        /// <param name="hWnd">Handle for calbacks.</param>
        /// <param name="hImage">Pointer to image in memory.</param>
        /// <param name="filename">Complete filename to save.</param>
        /// <param name="Type">Type of TIFF to save: 0=TIFF_CCITT_RAW, 1=TIFF_LZW, 2=TIFF_CCITT_MMR, 3= TIFF_CCITT_MMR with Raw inside.</param>
        /// <param name="SaveMode">0/1, append, but NOT now as we save 2 images, not more than one TIFF.</param>
        /// <param name="PageNumber">Page number.</param>
        /// <returns>The Reply code.</returns>
        [System.Runtime.InteropServices.DllImport(dllNameLsApi)]
        private static extern int LSSaveTIFF(
            IntPtr hWnd,
            IntPtr hImage,
            string filename,
            int Type,
            int SaveMode,
            int PageNumber);

        /// <summary>
        /// The import of the LSSaveJPEG API method.
        /// </summary>
        /// <param name="hWnd">Handle for calbacks.</param>
        /// <param name="hImage">Pointer to image in memory.</param>
        /// <param name="quality">From 128 (max quality) to 1 (min quality).</param>
        /// <param name="filename">Complete filename to save.</param>
        /// <returns>The Reply code.</returns>
        [System.Runtime.InteropServices.DllImport(dllNameLsApi)]
        private static extern int LSSaveJPEG(
            IntPtr hWnd,
            IntPtr hImage,
            int quality,
            string filename);
        #endregion

        #region AppliCode
        /// <summary>
        /// The import of the LSCodelineReadFromBitmap API method.
        /// </summary>
        /// <param name="hWnd">Handle for calbacks.</param>
        /// <param name="hImage">Pointer to image in memory.</param>
        /// <param name="CodelineType">Type of codeline/optical line to interpret.</param>
        /// <param name="UnitMeasure">0=MM, 1=Inch.</param>
        /// <param name="x">Position of codeline/optical line on document.</param>
        /// <param name="y">Position of codeline/optical line on document.</param>
        /// <param name="sizeW">Width of codeline/optical line area in windows.</param>
        /// <param name="sizeH">Height of codeline/optical line area in windows.</param>
        /// <param name="Option">Optional parameters.</param>
        /// <param name="Codeline">MICR Codeline Buffer for reading.</param>
        /// <param name="Length">Actual length of codeline buffer read.</param>
        /// <returns> The Reply code.</returns>
        [System.Runtime.InteropServices.DllImport(dllNameLsApi)]
        private static extern int LSCodelineReadFromBitmap(
            IntPtr hWnd,
            IntPtr hImage,
            char[] CodelineType,
            short UnitMeasure,
            float x,
            float y,
            float sizeW,
            float sizeH,
            ref ReadOption Option,
            StringBuilder Codeline,
            ref int Length);

        /// <summary>
        /// The import of the LSReadBarcodeFromBitmap API method.
        /// </summary>
        /// <param name="hWnd">Handle for calbacks.</param>
        /// <param name="hImage">Pointer to image in memory.</param>
        /// <param name="BarcodeType">Type of barcode/optical line to interpret.</param>
        /// <param name="x">Position of barcode/optical line on document.</param>
        /// <param name="y">Position of barcode/optical line on document.</param>
        /// <param name="sizeW">Width of barcode/optical line area in windows.</param>
        /// <param name="sizeH">Height of barcode/optical line area in windows.</param>
        /// <param name="Codeline">Barcode Buffer for the result.</param>
        /// <param name="Length">Actual length of barcode buffer read.</param>
        /// <returns>The Reply code.</returns>
        [System.Runtime.InteropServices.DllImport(dllNameLsApi)]
        private static extern int LSReadBarcodeFromBitmap(
            IntPtr hWnd,
            IntPtr hImage,
            char BarcodeType,
            int x,
            int y,
            int sizeW,
            int sizeH,
            StringBuilder Codeline,
            ref int Length);
        #endregion

        #region AppliMemIMGoper
        /// <summary>
        /// The import of the LSFreeImage API method.
        /// </summary>
        /// <param name="hWnd">Handle for callbacks.</param>
        /// <param name="hImage">Pointer to image in memory.</param>
        /// <returns>The Reply code.</returns>
        [System.Runtime.InteropServices.DllImport(dllNameLsApi)]
        private static extern int LSFreeImage(IntPtr hWnd, ref IntPtr hImage);
        #endregion

        #region Peripheral identification
        /// <summary>
        /// The import of the LSIdentifyEx API method.
        /// </summary>
        /// <param name="hConnect">Connection handle.</param>
        /// <param name="hWnd">Handle for callbacks.</param>
        /// <param name="pLsCfg">Buffer of at least 5 bytes long, filled with peripheral configuration.</param>
        /// <param name="VendorModel">Vendor Model.</param>
        /// <param name="ProductVersion">Product Version.</param>
        /// <param name="DecoderExpVersion">Decoder expansion version.</param>
        /// <param name="InkJetVersion">Inkjet expansion version.</param>
        /// <param name="SorterVersion">Sorter version.</param>
        /// <param name="MotorVersion">Motor version.</param>
        /// <param name="Reserved1">For future use.</param>
        /// <param name="PeripheralID">The Peripheral ID (26 bytes).</param>
        /// <param name="Reserved2">For future use.</param>
        /// <returns>The Reply code.</returns>
        [System.Runtime.InteropServices.DllImport(dllNameLsApi)]
        internal static extern int LSIdentifyEx(
            short hConnect,
            int hWnd,
            byte[] pLsCfg,
            IntPtr VendorModel,
            IntPtr ProductVersion,
            IntPtr DecoderExpVersion,
            IntPtr InkJetVersion,
            IntPtr SorterVersion,
            IntPtr MotorVersion,
            IntPtr Reserved1,
            IntPtr PeripheralID,
            IntPtr Reserved2);

        /// <summary>
        /// The import of the LSUnitIdentify API method.
        /// </summary>
        /// <param name="hConnect">Connection handle.</param>
        /// <param name="hWnd">Handle for callbacks.</param>
        /// <param name="pLsCfg">Buffer of at least 5 bytes long, filled with peripheral configuration.</param>
        /// <param name="LsModel">Buffer with at least 20 chars, for LsModel.</param>
        /// <param name="Fw_Version">Buffer with at least 5 chars, for LsFwVer.</param>
        /// <param name="Fw_Date">Buffer with at least 12 chars, for LsFwDate.</param>
        /// <param name="PeripheralID">Buffer with at least 11 chars, for LsPeripheralID.</param>
        /// <param name="BoardVersion">Buffer with at least 14 chars, for LsBoardVer.</param>
        /// <param name="DecoderExpVersion">Buffer with at least 5 chars, for LsDecoderExpVer.</param>
        /// <param name="InkJetVersion">Buffer with at least 5 chars, for LsInkJetVer.</param>
        /// <param name="FeederVersion">Buffer with at least 5 chars, for LsFeederVer.</param>
        /// <param name="SorterVersion">Buffer with at least 5 chars, for LsSorterVer.</param>
        /// <param name="MotorVersion">Buffer with at least 5 chars, for LsMotorVer.</param>
        /// <param name="Reserved1">Buffer with at least 1 char, for future use.</param>
        /// <param name="Reserved2">Buffer with at least 1 char, for future use.</param>
        /// <returns>The Reply code.</returns>
        [System.Runtime.InteropServices.DllImport(dllNameLsApi)]
        private static extern int LSUnitIdentify(
            short hConnect,
            IntPtr hWnd,
            byte[] pLsCfg,
            StringBuilder LsModel,
            StringBuilder Fw_Version,
            StringBuilder Fw_Date,
            StringBuilder PeripheralID,
            StringBuilder BoardVersion,
            StringBuilder DecoderExpVersion,
            StringBuilder InkJetVersion,
            StringBuilder FeederVersion,
            StringBuilder SorterVersion,
            StringBuilder MotorVersion,
            StringBuilder Reserved1,
            StringBuilder Reserved2);
        #endregion

        /// <summary>
        /// The import of the LSLED API method.
        /// </summary>
        /// <param name="hConnect">Connection handle.</param>
        /// <param name="Handle">Handle for callbacks.</param>
        /// <param name="LEDColor">The LED color (0=blue).</param>
        /// <param name="TimeOn">100 * TimeOn in milliseconds.</param>
        /// <param name="TimeOff">100 * TimeOff in milliseconds.</param>
        /// <returns>The Reply code.</returns>
        [System.Runtime.InteropServices.DllImport(dllNameLsApi)]
        private static extern int LSLED(
            short hConnect,
            IntPtr Handle,
            short LEDColor,
            ushort TimeOn,
            ushort TimeOff);

        /// <summary>
        /// The import of the LSSetLightIntensity API method.
        /// </summary>
        /// <param name="hConnect">Connection handle.</param>
        /// <param name="Handle">Handle for callbacks.</param>
        /// <param name="Intensity">Light intensity.</param>
        /// <returns>The Reply code.</returns>
        [System.Runtime.InteropServices.DllImport(dllNameLsApi)]
        private static extern int LSSetLightIntensity(
            short hConnect,
            IntPtr Handle,
            short Intensity);

        /// <summary>
        /// The import of the LSBeep API method.
        /// </summary>
        /// <param name="hConnect">Connection handle.</param>
        /// <param name="Handle">Handle for callbacks.</param>
        /// <param name="NrBeep">Number of beep.</param>
        /// <param name="TimeOn">On (255) time.</param>
        /// <param name="TimeOff">Off (255) time.</param>
        /// <returns>The Reply code.</returns>
        [System.Runtime.InteropServices.DllImport(dllNameLsApi)]
        private static extern int LSBeep(
            short hConnect,
            IntPtr Handle,
            short NrBeep,
            ushort TimeOn,
            ushort TimeOff);
        #endregion
        // ReSharper restore InconsistentNaming
    }
}
