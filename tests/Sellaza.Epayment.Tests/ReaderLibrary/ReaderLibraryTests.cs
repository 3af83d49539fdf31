/*
 * Runs the reader library end to end through its settings. Each test gets a fresh temp folder, and
 * the constructor points the configuration directory, slip feeder, reader-present flag and key log
 * there through process environment variables. A test loads ReaderApplicationSettings, calls
 * LoadBasicData to create the active reader, subscribes to CodeLineRead or PenConnectDelegate, and
 * waits on a BlockingCollection for each report, with every wait bounded by Timeout. Dispose shuts
 * down the reader held in the settings field before clearing the variables and deleting the
 * folder.
 */
namespace Sellaza.Epayment.Tests
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.ObjectModel;
    using System.Configuration;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Threading;
    using Sellaza.Epayment.Portable.FormatHandler;
    using Sellaza.Epayment.Reader.Library;
    using Sellaza.Epayment.Reader.Library.Readers.Helper;
    using Xunit;

    /// <summary>
    /// Runs these tests apart from every other collection, since they change process environment
    /// variables, ConfigurationManager.AppSettings and the static settings instance.
    /// </summary>
    [CollectionDefinition("ReaderLibrary", DisableParallelization = true)]
    public class ReaderLibraryCollection
    {
    }

    /// <summary>
    /// The reader library as the program joins it, with the G400 driver and the keyboard input
    /// served by the native stand-ins in stubs/ (feeder folder LSAPI_FEEDER, key log
    /// USER32_KEYLOG). The data directory lies in a temp folder (XDG_CONFIG_HOME).
    /// </summary>
    [Collection("ReaderLibrary")]
    public class ReaderLibraryTests : IDisposable
    {
        /// <summary>
        /// A valid line. WrongCheckDigitLine differs from it only in the reference's last digit, so
        /// it is still read but fails its check.
        /// </summary>
        private const string ValidLine = "0100000039494>210000000003139471430009017+ 010001628>";
        private const string WrongCheckDigitLine = "0100000039494>210000000003139471430009018+ 010001628>";
        /// <summary>
        /// Bounds every wait, so a missing report fails the test instead of hanging it.
        /// </summary>
        private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);

        /// <summary>
        /// xUnit builds a new instance per test, so each test gets its own empty folder for
        /// configuration, feeder, key log and saved images.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "rdr-" + Guid.NewGuid().ToString("N"));
        private readonly string feeder;
        private readonly string keyLog;
        /// <summary>
        /// Kept so that Dispose can shut down the reader this test started.
        /// </summary>
        private ReaderApplicationSettings settings;

        public ReaderLibraryTests()
        {
            this.feeder = Path.Combine(this.folder, "feeder");
            this.keyLog = Path.Combine(this.folder, "keys.txt");
            Directory.CreateDirectory(this.folder);
            // Settings are looked for and saved under this folder, so Load starts without any
            // earlier file.
            SetEnvironment("XDG_CONFIG_HOME", Path.Combine(this.folder, "config"));
            SetEnvironment("LSAPI_FEEDER", this.feeder);

            // Set, not removed, while a reader runs: only the value changes under its thread.
            SetEnvironment("LSAPI_NO_READER", "0");
            // Typed keys are recorded in this file, which the tests compare with what they sent.
            SetEnvironment("USER32_KEYLOG", this.keyLog);
        }

        public void Dispose()
        {
            // The reader is stopped before its environment values are removed below.
            if (this.settings != null && this.settings.ActiveReader != null)
            {
                this.settings.ActiveReader.Shutdown();
            }

            SetEnvironment("XDG_CONFIG_HOME", null);
            SetEnvironment("LSAPI_FEEDER", null);
            SetEnvironment("LSAPI_NO_READER", null);
            SetEnvironment("USER32_KEYLOG", null);
            // The recursive delete removes the feeder, settings and images together.
            Directory.Delete(this.folder, true);
        }

        [Fact]
        public void G400ScanHandsOnEachSlipWithItsImageAndTypesTheValidOne()
        {
            // The slips are in the feeder before Load, so the reader finds them as soon as
            // LoadBasicData starts it.
            this.AddSlips(ValidLine, WrongCheckDigitLine);
            this.settings = ReaderApplicationSettings.Load();
            this.settings.LoadBasicData();
            // Picks the kreditor that the output step below works for.
            this.settings.PayablesSoftwareKey = "Abacus";
            var read = new BlockingCollection<Tuple<string, FileInfos>>();
            // The image is fetched inside the handler, pairing each line with its own slip; a
            // later GetImage call returns the last slip, as the half-size check shows.
            this.settings.ActiveReader.CodeLineRead += line => read.Add(Tuple.Create(line, this.settings.ActiveReader.GetImage(false)));

            var first = this.Take(read);
            var second = this.Take(read);

            Assert.True(this.settings.ActiveReader.IsReaderConnected());
            Assert.False(string.IsNullOrEmpty(ReaderApplicationSettings.SerialNumber));
            // Each slip file is taken out of the feeder once it has been read.
            Assert.Empty(Directory.GetFiles(this.feeder));
            // The G400 reports lines without their spaces, and in the order AddSlips gave them.
            Assert.Equal(ValidLine.Replace(" ", string.Empty), first.Item1);
            Assert.Equal(WrongCheckDigitLine.Replace(" ", string.Empty), second.Item1);
            // BM is the bitmap file signature.
            Assert.Equal("BM", System.Text.Encoding.ASCII.GetString(first.Item2.Bytes, 0, 2));
            Assert.True(first.Item2.Width > 0 && first.Item2.Height > 0);
            Assert.NotEqual(first.Item2.Bytes, second.Item2.Bytes);
            FileInfos small = this.settings.ActiveReader.GetImage(true);
            // Called after both reads, GetImage(true) returns the last slip at half its width.
            Assert.Equal(second.Item2.Width / 2, small.Width);

            // As the program decides: a valid line is sent, the other goes to FaultyCodeLineView.
            Assert.False(CodeLine.IsValid(second.Item1));
            Assert.True(CodeLine.IsValid(first.Item1));
            // LoadEsr splits the valid line, and OutputManager then types it for the chosen
            // kreditor.
            var esrBeleg = new EsrBeleg();
            esrBeleg.LoadEsr(first.Item1);
            var output = new OutputManager { ESRBeleg = esrBeleg, Kreditor = this.settings.PayablesSoftwareSelectedKreditor };
            output.SendStrToWindow();

            Assert.Equal("210000000003139471430009017", esrBeleg.Data.ESR);
            // The key log holds the typed line followed by one newline.
            Assert.Equal(first.Item1 + "\n", File.ReadAllText(this.keyLog));
        }

        [Fact]
        public void MissingReaderIsReportedNotConnectedUntilItIsPluggedIn()
        {
            // Set before Load, so the reader starts with no device present.
            SetEnvironment("LSAPI_NO_READER", "1");
            this.settings = ReaderApplicationSettings.Load();
            this.settings.LoadBasicData();
            var states = new BlockingCollection<bool>();
            // The handler's second argument is the mode; only the connected flag is kept.
            this.settings.ActiveReader.PenConnectDelegate += (connected, mode) => states.Add(connected);

            Assert.False(this.settings.ActiveReader.IsReaderConnected());

            // Switching the value back makes the device present, and the running reader then
            // reports true without being asked.
            SetEnvironment("LSAPI_NO_READER", "0");
            Assert.True(this.Take(states));
            Assert.True(this.settings.ActiveReader.IsReaderConnected());
        }

        [Fact]
        public void EmptyFeederReadsNothingAndALostReaderIsReportedNotConnected()
        {
            this.settings = ReaderApplicationSettings.Load();
            this.settings.LoadBasicData();
            var read = new BlockingCollection<string>();
            var states = new BlockingCollection<bool>();
            this.settings.ActiveReader.CodeLineRead += read.Add;
            this.settings.ActiveReader.PenConnectDelegate += (connected, mode) => states.Add(connected);

            Assert.True(this.settings.ActiveReader.IsReaderConnected());
            // One second is enough here because no line is expected; any line within it would mean
            // the empty feeder yielded a read.
            Assert.False(read.TryTake(out string line, TimeSpan.FromSeconds(1)));

            // The device goes away while the reader runs, so it reports false and has no image to
            // give.
            SetEnvironment("LSAPI_NO_READER", "1");
            Assert.False(this.Take(states));
            Assert.False(this.settings.ActiveReader.IsReaderConnected());
            Assert.Null(this.settings.ActiveReader.GetImage(false));
        }

        [Fact]
        public void PenPluggedInHandsOnItsCodeLinesAndIsReportedNotConnectedOnceEnded()
        {
            string deviceNameFile = Path.Combine(this.folder, "pen-device");
            string penPort = Path.Combine(this.folder, "pen-port");
            // python3 runs paypen.py, which writes a device path into deviceNameFile, since the
            // symlink below uses that text as its target. PAYPEN_FEEDER is set only in the child
            // process's environment.
            var start = new ProcessStartInfo("python3") { ArgumentList = { Path.Combine(AppContext.BaseDirectory, "paypen.py"), deviceNameFile } };
            start.Environment["PAYPEN_FEEDER"] = this.feeder;
            // The reader opens the pen under the path PenPort gives. No file is there yet, so the
            // reader starts not connected.
            ConfigurationManager.AppSettings.Set("PenPort", penPort);
            using (Process pen = Process.Start(start))
            {
                try
                {
                    this.settings = ReaderApplicationSettings.Load();
                    // The key is set before LoadBasicData, so a PayPen reader is created instead
                    // of the default one.
                    this.settings.ActiveReaderKey = ActiveReaderTypes.PayPen.ToString();
                    this.settings.LoadBasicData();
                    var read = new BlockingCollection<string>();
                    var states = new BlockingCollection<Tuple<bool, PayPenOperationMode?>>();
                    this.settings.ActiveReader.CodeLineRead += read.Add;
                    this.settings.ActiveReader.PenConnectDelegate += (connected, mode) => states.Add(Tuple.Create(connected, mode));
                    Assert.False(this.settings.ActiveReader.IsReaderConnected());

                    // The pen is plugged in: its device appears under the name PenPort gives.
                    SpinWait.SpinUntil(() => File.Exists(deviceNameFile), Timeout);
                    // The symlink at PenPort makes the device appear, and the reader reports
                    // connected in BANK mode.
                    File.CreateSymbolicLink(penPort, File.ReadAllText(deviceNameFile));
                    Assert.Equal(Tuple.Create(true, (PayPenOperationMode?)PayPenOperationMode.BANK), this.Take(states));
                    // The slips go into the same feeder folder the script was given.
                    this.AddSlips(ValidLine, WrongCheckDigitLine);

                    // Pen lines keep their spaces, unlike the G400 ones.
                    Assert.Equal(ValidLine, this.Take(read));
                    Assert.Equal(WrongCheckDigitLine, this.Take(read));

                    // Ending the process takes the device away, so the reader reports false.
                    pen.Kill();
                    Assert.False(this.Take(states).Item1);
                    Assert.False(this.settings.ActiveReader.IsReaderConnected());
                }
                finally
                {
                    // Clears PenPort for later tests, and ends the script if an assertion failed
                    // before the kill above.
                    ConfigurationManager.AppSettings.Set("PenPort", null);
                    if (!pen.HasExited)
                    {
                        pen.Kill();
                    }
                }
            }
        }

        [Fact]
        public void SettingsComeBackAfterLoadWithTheActiveReadersOwn()
        {
            this.settings = ReaderApplicationSettings.Load();
            // PayPen is chosen before LoadBasicData, so the reader-specific keys below apply to a
            // PayPen.
            this.settings.ActiveReaderKey = ActiveReaderTypes.PayPen.ToString();
            this.settings.LoadBasicData();
            this.settings.ProgramLanguageKey = ProgramLanguage.Français.ToString();
            this.settings.PayablesSoftwareKey = "bexio";
            // The chosen kreditor is also the preferred one, and after loading it heads
            // PayablesSoftwareList.
            this.settings.PreferredPaymentSoftwareSelectedList = new ObservableCollection<Kreditor> { this.settings.PayablesSoftwareSelectedKreditor };
            this.settings.IsSavingPicture = true;
            this.settings.MessageNotConnected = false;
            this.settings.RegistrationStateKey = RegistrationState.UNLIKE;
            this.settings.LastShowUpdateMessage = new DateTime(2026, 12, 10, 8, 30, 0);
            ((PayPen)this.settings.ActiveReader).TextSeparatorKey = TextSeparator.TAB.ToString();
            this.settings.ActiveReader.OperationModeKey = PayPenOperationMode.PAYING.ToString();
            // Save writes to the settings file under the temp folder.
            this.settings.Save();

            var loaded = ReaderApplicationSettings.Load();
            loaded.LoadBasicData();
            // The old reader is shut down here by hand, since Dispose only shuts down the reader
            // of this.settings.
            this.settings.ActiveReader.Shutdown();
            this.settings = loaded;

            // Load also replaces the static Instance.
            Assert.Same(loaded, ReaderApplicationSettings.Instance);
            Assert.Equal(ActiveReaderTypes.PayPen.ToString(), loaded.ActiveReaderKey);
            Assert.Equal(ProgramLanguage.Français.ToString(), loaded.ProgramLanguageKey);
            Assert.Equal("bexio", loaded.PayablesSoftwareSelectedKreditor.Name);
            Assert.StartsWith("http://localhost/", loaded.PayablesSoftwareSelectedKreditor.HelpPDFname);
            Assert.Equal("bexio", loaded.PayablesSoftwareList.First().Name);
            Assert.True(loaded.IsSavingPicture);
            Assert.False(loaded.MessageNotConnected);
            Assert.Equal(RegistrationState.UNLIKE, loaded.RegistrationStateKey);
            Assert.Equal(new DateTime(2026, 12, 10, 8, 30, 0), loaded.LastShowUpdateMessage);
            // The reader-specific keys come back through the loaded reader.
            Assert.Equal(TextSeparator.TAB.ToString(), ((PayPen)loaded.ActiveReader).TextSeparatorKey);
            Assert.Equal(PayPenOperationMode.PAYING.ToString(), loaded.ActiveReader.OperationModeKey);
        }

        [Fact]
        public void NoSettingsFileGivesTheDefaults()
        {
            this.settings = ReaderApplicationSettings.Load();

            // Load alone writes no file.
            Assert.False(File.Exists(ReaderApplicationSettings.FilePath));
            Assert.StartsWith(this.folder, ReaderApplicationSettings.FilePath);
            Assert.Equal(ActiveReaderTypes.Giromat.ToString(), this.settings.ActiveReaderKey);
            Assert.Equal(ProgramLanguage.Deutsch.ToString(), this.settings.ProgramLanguageKey);
            Assert.Equal(RegistrationState.NO_DECISION, this.settings.RegistrationStateKey);
            Assert.True(this.settings.ShowSplashScreen);
            Assert.True(this.settings.MessageNotConnected);
            Assert.False(this.settings.DoneFirstSteps);
            Assert.Null(this.settings.PayablesSoftwareKey);
        }

        [Fact]
        public void ChangingTheReaderKeyReplacesTheActiveReader()
        {
            this.settings = ReaderApplicationSettings.Load();
            this.settings.LoadBasicData();
            Reader changed = null;
            // ActiveReaderChanged hands over the new reader.
            this.settings.ActiveReaderChanged += reader => changed = reader;

            // Setting the key after LoadBasicData replaces the reader at once. InpayPenManual is
            // served by the PayPen class under its own display name.
            this.settings.ActiveReaderKey = ActiveReaderTypes.InpayPenManual.ToString();

            Assert.IsType<PayPen>(this.settings.ActiveReader);
            Assert.Same(this.settings.ActiveReader, changed);
            Assert.Equal("InpayPen manual", this.settings.ActiveReaderSelectedValue);
        }

        /// <summary>
        /// Each magic sequence is the file signature of its format: BMP, JPEG, and little-endian
        /// TIFF.
        /// </summary>
        [Theory]
        [InlineData("slip.bmp", new byte[] { 0x42, 0x4D })]
        [InlineData("slip.jpg", new byte[] { 0xFF, 0xD8, 0xFF })]
        [InlineData("slip.tif", new byte[] { 0x49, 0x49, 0x2A, 0x00 })]
        public void ImageIsSavedInTheFormatOfItsFileName(string fileName, byte[] magic)
        {
            this.AddSlips(ValidLine);
            this.settings = ReaderApplicationSettings.Load();
            // Saving is set up before LoadBasicData starts the reader.
            this.settings.IsSavingPicture = true;
            this.settings.SavePicturePathFilename = Path.Combine(this.folder, fileName);
            this.settings.LoadBasicData();
            var read = new BlockingCollection<string>();
            this.settings.ActiveReader.CodeLineRead += read.Add;

            // The file is read straight after the line arrives, so saving must already be done
            // when CodeLineRead is raised.
            this.Take(read);

            // The format follows the extension of the file name.
            Assert.Equal(magic, File.ReadAllBytes(this.settings.SavePicturePathFilename).Take(magic.Length).ToArray());
        }

        [Fact]
        public void RawTextAndSeparatorAreTypedAsChangeToBankingModeNoSendsThem()
        {
            // The typed text keeps its non-ASCII letter, and the Tab and Return keys are logged as
            // \t and \n.
            new OutputManager().SendTextToWindow("Zahlung Zürich 4711");
            OutputToCursor.SendKey(OutputToCursor.VK.VK_TAB);
            OutputToCursor.SendKey(OutputToCursor.VK.VK_RETURN);

            Assert.Equal("Zahlung Zürich 4711\t\n", File.ReadAllText(this.keyLog));
        }

        [Fact]
        public void LogWritesAnEntry()
        {
            // Flush writes the entry out before the file is read.
            Log.Error("reader test entry");
            Log.Flush();

            Assert.Contains("LogEntry", File.ReadAllText(Log.PathName));
        }

        /// <summary>
        /// The native stand-ins read the process environment, which Environment.SetEnvironmentVariable
        /// leaves unchanged off Windows.
        /// </summary>
        private static void SetEnvironment(string name, string value)
        {
            // A null value removes the variable; off Windows the same change is also made through
            // libc.
            Environment.SetEnvironmentVariable(name, value);
            if (!OperatingSystem.IsWindows())
            {
                if (value == null)
                {
                    unsetenv(name);
                }
                else
                {
                    // The overwrite flag 1 replaces any existing value.
                    setenv(name, value, 1);
                }
            }
        }

        /// <summary>
        /// libc entry points, called only off Windows.
        /// </summary>
        [DllImport("libc")]
        private static extern int setenv(string name, string value, int overwrite);

        [DllImport("libc")]
        private static extern int unsetenv(string name);

        private void AddSlips(params string[] codeLines)
        {
            // This does nothing when the folder already exists, so slips can also be added after
            // the reader has started.
            Directory.CreateDirectory(this.feeder);
            for (int i = 0; i < codeLines.Length; i++)
            {
                string file = Path.Combine(this.feeder, "slip" + i + ".txt");
                File.WriteAllText(file, codeLines[i] + Environment.NewLine);
                // Earlier entries get older write times: with two lines, slip0 is two minutes and
                // slip1 one minute in the past. The files thus carry the list order, which the
                // tests expect back.
                File.SetLastWriteTimeUtc(file, DateTime.UtcNow.AddMinutes(i - codeLines.Length));
            }
        }

        private T Take<T>(BlockingCollection<T> collection)
        {
            // Fails with a message when nothing arrives within Timeout; otherwise it returns the
            // item.
            Assert.True(collection.TryTake(out T item, Timeout), "nothing reported in time");
            return item;
        }
    }
}
