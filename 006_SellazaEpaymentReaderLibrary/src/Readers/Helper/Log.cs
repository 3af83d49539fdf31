/*
 * Provides a static, NLog-based logging facade for the reader library. Every level method funnels
 * into LogMessage. LogMessage honours a suspend counter, loads the NLog configuration from an
 * embedded resource when first needed, picks a cached per-type logger and throttles output to
 * MaxLogEntriesPerMinute. It then fills MappedDiagnosticsContext with callsite, assembly, user and
 * exception data, encrypts the text when required, forwards it to SendTrackerMessage and writes
 * it. The static constructor runs before any use: it chooses the log directory and file name,
 * records OS and assembly details, and re-records the assembly list on each later assembly load.
 * Filters, suspend counters and the throttle window are process-wide static state.
 */
namespace Sellaza.Epayment.Reader.Library.Readers.Helper
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Concurrent;
    using System.Text;

    using Sellaza.Epayment.Common.Module;
    using Sellaza.Epayment.DotNetExtensions;
    using Sellaza.Epayment.DotNetExtensions.Exceptions;
    using Sellaza.Epayment.DotNetExtensions.Interfaces;

    using System.Reflection;
    using System.Diagnostics;
    using System.IO;

    using System.Configuration;

    using System.Runtime.CompilerServices;

    using NLog;
    using NLog.Common;
    using NLog.Config;
    using Logger = NLog.Logger;

    using System.Xml;
    using System.Security.Principal;
    using System.Threading;
    using System.Globalization;

    /// <summary>
    /// All members are static, and the static constructor runs before any member is used, so the
    /// log path and startup context values exist before the first write.
    /// </summary>
    public static class Log
    {
        /// <summary>
        /// Shared by BuildFileName and ExtractDateFromFileName. The parser reads
        /// FileNameDateFormat.Length (19) characters after FileNamePrefix.Length (8), so changing
        /// either constant changes both the names written and the names that can be parsed back.
        /// </summary>
        public const string FileNamePrefix = "NovaLog_";
        public const string FileNameDateFormat = "yyyyMMdd_HHmmss_fff";

        /// <summary>
        /// Volatile, so a change made on one thread is seen by logging calls on other threads
        /// without a lock; a null filter means no filtering.
        /// </summary>
        private static volatile bool showOnConsole = false;
        private static volatile Predicate<string> messageFilter = null;
        private static volatile Predicate<string> objectDescriptionFilter = null;

        /// <summary>
        /// These are counters rather than flags, so nested suspend sections can each add one and
        /// later subtract one; LogMessage drops every message while suspendLogging is above zero.
        /// </summary>
        private static volatile int suspendLogging = 0;
        private static volatile int suspendEventLogging = 0;

        /// <summary>
        /// Matches the NLog logger methods that take a format string and one argument, which lets
        /// LogMessage choose the level once and then call that method uniformly.
        /// </summary>
        private delegate void MessageMethod(string format, string arg1);
        /// <summary>
        /// DebugInfo is written at NLog's Debug level, but its public methods lack the Conditional
        /// attribute, so calls to them stay in builds compiled without DEBUG.
        /// </summary>
        private enum MessageType { Trace, Debug, DebugInfo, Info, Warn, Error, Fatal };

        /// <summary>
        /// When set, LogMessage passes each entry to this handler with five values: the message
        /// text (already encrypted when RequireLogEncryption is true), the exception XML, the level
        /// name, 'file:line' and the member name. An exception thrown by the handler does not stop
        /// the local write.
        /// </summary>
        public delegate void TrackerMessageHandlerDelegate(string message, string detail, string type, string source, string method);
        public static TrackerMessageHandlerDelegate SendTrackerMessage;

        /// <summary>
        /// Both are assigned once in the static constructor (5000 and true) and, being readonly,
        /// keep those values for the life of the process.
        /// </summary>
        public static readonly int MaxLogEntriesPerMinute;
        public static readonly bool RequireLogEncryption;

        /// <summary>
        /// Full path of this process's log file, built once at type initialization from the chosen
        /// directory and a name made of a timestamp and the process id.
        /// </summary>
        private static readonly string logPathName;

        /// <summary>
        /// Throttle window state. It is reset by ThrottleLogging under throttleLock.
        /// </summary>
        private static long logCounter;
        private static DateTime lastTimeStamp;
        /// <summary>
        /// Guards logCounter and lastTimeStamp together, so the window reset and the increment
        /// happen as one step even when several threads log at once.
        /// </summary>
        private static readonly object throttleLock = new object();

        /// <summary>
        /// Gives each thread its own Cryptographer, so concurrent LogMessage calls can encrypt
        /// without sharing an instance or taking a lock.
        /// </summary>
        private static readonly ThreadLocal<Cryptographer> localCryptographer = new ThreadLocal<Cryptographer>(
            () => new Cryptographer("<PASSPHRASE>", "<SALT>", 1000));

        /// <summary>
        /// Caches one NLog logger per caller type; a null caller type maps to the Log type itself.
        /// </summary>
        private static readonly ConcurrentDictionary<Type, Logger> loggers = new ConcurrentDictionary<Type, Logger>();

        #region Explicit Logger

        /// <summary>
        /// Filters on objectDescription rather than on the message text, and is chosen over the
        /// Type-taking overloads whenever the second argument is a string. GetCallsiteData supplies
        /// only the member name here, so the Source and Line context entries come out empty and
        /// zero.
        /// </summary>
        [DebuggerStepThrough]
        public static void Info(string message, string objectDescription)
        {
            if (Log.objectDescriptionFilter == null || Log.objectDescriptionFilter(objectDescription))
            {
                string sourceFilePath;
                int sourceLineNumber;
                string memberName;

                Log.GetCallsiteData(out sourceFilePath, out sourceLineNumber, out memberName);

                // A description that passes IsVisible is put in front in angle brackets:
                // description 'Reader1' with message 'opened' gives '<Reader1> opened'. Otherwise
                // the message is written unchanged.
                if (objectDescription.IsVisible())
                {
                    Log.LogMessage(MessageType.Info, "<" + objectDescription + "> " + message, null, /*typeOfCaller*/ null, memberName, sourceFilePath, sourceLineNumber);
                }
                else
                {
                    Log.LogMessage(MessageType.Info, message, null, /*typeOfCaller*/ null, memberName, sourceFilePath, sourceLineNumber);
                }
            }
        }

        /// <summary>
        /// Applies neither MessageFilter nor ObjectDescriptionFilter, and puts obj.ToString() in
        /// angle brackets in front of the message, or '&lt;null&gt;' when obj is null. A second
        /// argument of type Exception binds instead to Info(string, Exception, ...), because that
        /// parameter is the better conversion.
        /// </summary>
        [DebuggerStepThrough]
        public static void Info(string message, object obj)
        {
            string sourceFilePath;
            int sourceLineNumber;
            string memberName;

            Log.GetCallsiteData(out sourceFilePath, out sourceLineNumber, out memberName);

            if (obj != null)
            {
                Log.LogMessage(MessageType.Info, "<" + obj.ToString() + "> " + message, null, /*typeOfCaller*/ null, memberName, sourceFilePath, sourceLineNumber);
            }
            else
            {
                Log.LogMessage(MessageType.Info, "<null> " + message, null, /*typeOfCaller*/ null, memberName, sourceFilePath, sourceLineNumber);
            }
        }

        /// <summary>
        /// Writes at Error level under the Log type's own logger, since no caller type is passed;
        /// LogMessage tags the exception with a correlation Guid.
        /// </summary>
        [DebuggerStepThrough]
        public static void Exception(string message, Exception ex)
        {
            string sourceFilePath;
            int sourceLineNumber;
            string memberName;

            Log.GetCallsiteData(out sourceFilePath, out sourceLineNumber, out memberName);

            Log.LogMessage(MessageType.Error, message, ex, /*typeOfCaller*/ null, memberName, sourceFilePath, sourceLineNumber);
        }

        /// <summary>
        /// Same as the two-argument form with the fixed message 'Exception'; the static constructor
        /// uses it to report problems found while choosing the log directory.
        /// </summary>
        [DebuggerStepThrough]
        public static void Exception(Exception ex)
        {
            string sourceFilePath;
            int sourceLineNumber;
            string memberName;

            Log.GetCallsiteData(out sourceFilePath, out sourceLineNumber, out memberName);

            Log.LogMessage(MessageType.Error, "Exception", ex, /*typeOfCaller*/ null, memberName, sourceFilePath, sourceLineNumber);
        }

        /// <summary>
        /// Callers are expected to increment this before a section and decrement it afterwards; the
        /// assertion flags a value below zero, which means more decrements than increments.
        /// </summary>
        public static int SuspendLogging
        {
            [DebuggerStepThrough]
            get
            {
                return Log.suspendLogging;
            }
            [DebuggerStepThrough]
            set
            {
                Assertions.Assert(value >= 0, $"'{nameof(SuspendLogging)}' calls are in sync");
                Log.suspendLogging = value;
            }
        }

        /// <summary>
        /// Kept to the same non-negative rule as SuspendLogging.
        /// </summary>
        public static int SuspendEventLogging
        {
            [DebuggerStepThrough]
            get
            {
                return Log.suspendEventLogging;
            }
            [DebuggerStepThrough]
            set
            {
                Assertions.Assert(value >= 0, $"'{nameof(SuspendLogging)}' calls are in sync");
                Log.suspendEventLogging = value;
            }
        }

        public static bool ShowOnConsole
        {
            [DebuggerStepThrough]
            get
            {
                return Log.showOnConsole;
            }
            [DebuggerStepThrough]
            set
            {
                Log.showOnConsole = value;
            }
        }

        /// <summary>
        /// Applied only by the Info overloads that take caller-info parameters. It sees the raw
        /// message before any args are formatted into it, and returning false drops the message.
        /// </summary>
        public static Predicate<string> MessageFilter
        {
            [DebuggerStepThrough]
            get
            {
                return Log.messageFilter;
            }
            [DebuggerStepThrough]
            set
            {
                Log.messageFilter = value;
            }
        }

        /// <summary>
        /// Used only by Info(string, string); it receives the object description exactly as passed,
        /// which may be null or empty.
        /// </summary>
        public static Predicate<string> ObjectDescriptionFilter
        {
            [DebuggerStepThrough]
            get
            {
                return Log.objectDescriptionFilter;
            }
            [DebuggerStepThrough]
            set
            {
                Log.objectDescriptionFilter = value;
            }
        }

        [DebuggerStepThrough]
        public static void Clear()
        {
        }

        #endregion

        #region Event handler for Assembly Load

        /// <summary>
        /// Runs on every assembly load in the current AppDomain, so the LoadedAssemblies context
        /// value also includes assemblies loaded after startup.
        /// </summary>
        static void OnAssemblyLoad(object sender, AssemblyLoadEventArgs args)
        {
            Log.AssignAssemblies();
        }

        /// <summary>
        /// Rebuilds the whole list on each call: one XML-style Assembly line per loaded assembly,
        /// holding its full name and file write time, stored in the LoadedAssemblies context entry.
        /// </summary>
        private static void AssignAssemblies()
        {
            Assembly[] Assemblies = AppDomain.CurrentDomain.GetAssemblies();
            StringBuilder sb = new StringBuilder();

            foreach (Assembly assembly in Assemblies)
            {
                DateTime modifiedDate = DateTime.MinValue;

                // Dynamic assemblies, and those whose Location fails IsVisible, have no file to
                // read, so their ModifyDate stays DateTime.MinValue.
                if (assembly.IsDynamic == false && assembly.Location.IsVisible())
                {
                    modifiedDate = File.GetLastWriteTime(assembly.Location);
                }

                string entry = $"    <Assembly Name=\"{assembly.FullName}\" ModifyDate=\"{modifiedDate}\" />";

                sb.AppendLine(entry);
            }

            MappedDiagnosticsContext.Set("LoadedAssemblies", sb.ToString());
        }

        #endregion

        /// <summary>
        /// The order of steps matters here. The AssemblyLoad handler is attached first, so
        /// assemblies loaded during this initialization are captured too. logPathName is set before
        /// the collected directory exceptions are logged at the end, because that logging reads it.
        /// </summary>
        static Log()
        {
            Log.logCounter = 0;
            Log.lastTimeStamp = DateTime.Now;

            AppDomain.CurrentDomain.AssemblyLoad += new AssemblyLoadEventHandler(Log.OnAssemblyLoad);

            Log.MaxLogEntriesPerMinute = 5000;
            Log.RequireLogEncryption = true;

            List<Exception> exceptions;

            // Failures are returned in the list rather than logged here, since no log path exists
            // until this call returns.
            string logDirectory = Log.GetLogDirectory(out exceptions);
            Log.logPathName = Path.Combine(logDirectory, Log.BuildFileName());

            MappedDiagnosticsContext.Set("LogPathName", Log.logPathName);

            // Collects OS details as Name="value" pairs in one string for the OS context entry;
            // concatenating with an empty string turns a null ServicePack or VersionString into an
            // empty value.
            StringBuilder sbOs = new StringBuilder();
            {
                OperatingSystem os = Environment.OSVersion;
                string platform = os.Platform.ToString();
                string version = os.Version.ToString();
                string servicePack = "" + os.ServicePack;
                string versionString = "" + os.VersionString;

                sbOs.Append("Version=\"" + version + "\" ");
                sbOs.Append("Platform=\"" + platform + "\" ");
                sbOs.Append("ServicePack=\"" + servicePack + "\" ");
                sbOs.Append("VersionString=\"" + versionString + "\" ");

                Version osVersion = os.Version;
                sbOs.Append("MajorVersion=\"" + osVersion.Major + "\" ");
                sbOs.Append("MajorRevision=\"" + osVersion.MajorRevision + "\" ");
                sbOs.Append("MinorVersion=\"" + osVersion.Minor + "\" ");
                sbOs.Append("MinorRevision=\"" + osVersion.MinorRevision + "\" ");
                sbOs.Append("Build=\"" + osVersion.Build + "\" ");

                sbOs.Append("LogPath=\"" + Log.logPathName + "\" ");
            }

            MappedDiagnosticsContext.Set("OS", sbOs.ToString());

            #region App Info

            Log.AssignAssemblies();

            // An assembly FullName has the form 'Name, Version=..., Culture=...,
            // PublicKeyToken=...'. Element 0 is the name, and Substring(9) on element 1 drops the
            // leading ' Version=' (nine characters), leaving only the version number.
            Assembly topAssembly = ApplicationHelper.TopMostSellazaAssembly;
            string[] assemblyNameParts = topAssembly.FullName.Split(',');

            MappedDiagnosticsContext.Set("TopAssemblyVersion", assemblyNameParts[1].Substring(9));
            MappedDiagnosticsContext.Set("TopAssemblyName", assemblyNameParts[0]);

            #endregion

            // These are reported through the normal pipeline now that the file path and the
            // context values exist.
            foreach (Exception ex in exceptions)
            {
                Log.Exception(ex);
            }
        }

        public static string PathName
        {
            get { return Log.logPathName; }
        }

        /// <summary>
        /// The search order is: the LogDirectory from PaymentSuite.config, or
        /// AppData\Melbetra\app[\model]; then Temp\app; then the current directory. Failures go to
        /// the list and to a temp file, never to the log.
        /// </summary>
        public static string GetLogDirectory(out List<Exception> exceptions)
        {
            string resultLogFolder = null;
            string appData = null;
            string appName = ApplicationHelper.Name;

            exceptions = new List<Exception>();

            try
            {
                // A failure here leaves appData null, which skips the whole AppData branch and
                // falls through to the temp folder.
                appData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            }
            catch (Exception ex)
            {
                exceptions.Add(new Exception("GetLogDirectory: Getting ApplicationData folder failed", ex));
            }

            // If this doesn't work exclude appData
            if (appData.IsVisible() && !Log.ProbeDirectory(appData))
            {
                exceptions.Add(new Exception("GetLogDirectory: AppData not writeable"));
                appData = null;
            }

            if (appData.IsVisible())
            {
                try
                {
                    string folderMelbetra = Path.Combine(appData, "Melbetra");

                    // When the ReaderModel app setting equals the single value tested here, the
                    // folder has no model subfolder; any other value is appended as a subfolder. A
                    // missing setting makes Path.Combine throw on null, and the catch below turns
                    // that into the temp-folder fallback.
                    if (ConfigurationManager.AppSettings.Get("ReaderModel") == "SELLAZA.PayPen II")
                    {
                        resultLogFolder = Path.Combine(folderMelbetra, appName);
                    }
                    else
                    {
                        resultLogFolder = Path.Combine(folderMelbetra, appName, ConfigurationManager.AppSettings.Get("ReaderModel"));
                    }

                    // A LogDirectory element in PaymentSuite.config overrides the folder chosen
                    // above, with the application name appended. A missing file, node or text
                    // child leaves the earlier choice in place.
                    string configFile = Path.Combine(folderMelbetra, "PaymentSuite.config");

                    XmlDocument xmlDocument = new XmlDocument();
                    // With no resolver set, loading the file does not fetch any external DTDs or
                    // entities it references.
                    xmlDocument.XmlResolver = null;

                    if (File.Exists(configFile))
                    {
                        xmlDocument.Load(configFile);

                        XmlNode xmlNode = xmlDocument.SelectSingleNode("//Logging/LogDirectory");

                        if (xmlNode != null)
                        {
                            XmlNode xmlNodeChild = xmlNode.FirstChild;

                            if (xmlNodeChild != null)
                            {
                                string folder = xmlNodeChild.Value;
                                resultLogFolder = Path.Combine(folder, appName);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any error in this block, including a malformed config file, discards the
                    // partial result so that the temp folder is used instead.
                    exceptions.Add(new Exception("GetLogDirectory: Directory AppData failed. Trying Temp.", ex));
                    resultLogFolder = null;
                }
            }

            // Reached when AppData was unusable or the block above failed; the temp folder is
            // taken without probing AppData again.
            if (resultLogFolder.IsInvisible())
            {
                resultLogFolder = Path.Combine(Path.GetTempPath(), appName);
            }

            // Only the final candidate is probed. If it is not writable, the relative '.' is used,
            // which leaves the log path relative to the process's current directory.
            if (Log.ProbeDirectory(resultLogFolder) == false)
            {
                exceptions.Add(new Exception($"GetLogDirectory: Writing to '{resultLogFolder}' failed. Fallback to current directory."));
                resultLogFolder = ".";
            }

            try
            {
                // Needed because ProbeDirectory removes any directory it created itself;
                // CreateDirectory does nothing if the directory already exists.
                Directory.CreateDirectory(resultLogFolder);
            }
            catch (Exception ex)
            {
                exceptions.Add(new Exception($"GetLogDirectory: Creating '{resultLogFolder}' failed", ex));
            }

            // If we have exceptions from determining the log directory write them to a temp file
            if (exceptions.Count > 0)
            {
                // GetTempFileName creates a new, uniquely named empty file, and each collected
                // exception is appended to it as text, so these problems are kept even if the log
                // itself cannot be written.
                string filePath = Path.GetTempFileName();
                foreach (Exception ex in exceptions)
                {
                    File.AppendAllText(filePath, Exceptions.ToText(ex, null, true, true));
                }
            }

            return resultLogFolder;
        }

        /// <summary>
        /// Tests writability in four steps: create the directory if it is missing, write a file
        /// named from the current ticks, delete that file, then remove the directory again if this
        /// call created it. A probe therefore leaves the disk as it found it. Any failure returns
        /// false, including a failure to delete the test file after a successful write.
        /// </summary>
        private static bool ProbeDirectory(string path)
        {
            bool createdDirectory = false;
            bool functioning;

            try
            {
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                    createdDirectory = true;
                }

                string tempFileName = Path.Combine(path, "CheckDirectory_" + DateTime.Now.Ticks);

                try
                {
                    File.WriteAllText(tempFileName, "TestLogOutput");
                    functioning = true;
                }
                catch
                {
                    functioning = false;
                }
                finally
                {
                    File.Delete(tempFileName);
                }
            }
            catch
            {
                functioning = false;
            }
            finally
            {
                if (createdDirectory)
                {
                    try
                    {
                        Directory.Delete(path);
                    }
                    catch
                    { }
                }
            }

            return functioning;
        }

        /// <summary>
        /// Each read counts as one log attempt. The window restarts once more than a minute has
        /// passed since it began. Within a window, the first 5000 reads (MaxLogEntriesPerMinute)
        /// return false, and the 5001st and later reads return true until the next restart.
        /// Throttled reads still increment the counter.
        /// </summary>
        public static bool ThrottleLogging
        {
            get
            {
                DateTime now = DateTime.Now;

                lock (Log.throttleLock)
                {
                    if (now > Log.lastTimeStamp + new TimeSpan(0, 1, 0))
                    {
                        Log.logCounter = 0;
                        Log.lastTimeStamp = now;
                    }

                    Log.logCounter++;

                    return Log.logCounter > Log.MaxLogEntriesPerMinute;
                }
            }
        }

        /// <summary>
        /// Finds the member name from the stack trace text. Frame 0 is this method, frame 1 is the
        /// public Log method that called it, and frame 2 is that method's caller. Substring(6)
        /// removes the six-character '   at ' prefix that .NET puts on each frame line. File path
        /// and line are left empty and zero.
        /// </summary>
        private static void GetCallsiteData(out string sourceFilePath, out int sourceLineNumber, out string memberName)
        {
            StackTrace st = new StackTrace();
            string[] stackParts = st.ToString().Split(new string[] { Environment.NewLine }, StringSplitOptions.None);

            sourceFilePath = "";
            sourceLineNumber = 0;
            memberName = stackParts[2].Substring(6);
        }

        #region All replacements for log functions 

        /// <summary>
        /// Writes logging message at level Trace.
        /// </summary>
        /// <param name="messageToLog">The message to log.</param>
        /// <param name="typeOfCaller">The type of class which is writing to log.</param>
        [Conditional("TRACE")]
        public static void Trace(string messageToLog,
                                        Type typeOfCaller = null,
                                        [CallerMemberName] string memberName = "",
                                        [CallerFilePath] string sourceFilePath = "",
                                        [CallerLineNumber] int sourceLineNumber = 0,
                                        params object[] args)
        {
            // Because the method is marked Conditional("TRACE"), the compiler removes calls to it,
            // including evaluation of their arguments, from any caller compiled without the TRACE
            // symbol.
            LogMessage(MessageType.Trace, messageToLog, null, typeOfCaller, memberName, sourceFilePath, sourceLineNumber, args);
        }

        /// <summary>
        /// Writes logging exception message at level Trace.
        /// </summary>
        /// <param name="messageToLog">The message to log.</param>
        /// <param name="exception">destined exception log - can be null</param>
        /// <param name="typeOfCaller">The type of class which is writing to log.</param>
        [Conditional("TRACE")]
        public static void Trace(string messageToLog,
                                        Exception exception,
                                        Type typeOfCaller = null,
                                        [CallerMemberName] string memberName = "",
                                        [CallerFilePath] string sourceFilePath = "",
                                        [CallerLineNumber] int sourceLineNumber = 0,
                                        params object[] args)
        {
            LogMessage(MessageType.Trace, messageToLog, exception, typeOfCaller, memberName, sourceFilePath, sourceLineNumber, args);
        }

        /// <summary>
        /// Writes logging message at level Debug which appears only in debug versions of application.
        /// </summary>
        /// <param name="messageToLog">The message to log.</param>
        /// <param name="typeOfCaller">The type of class which is writing to log.</param>
        [Conditional("DEBUG")]
        public static void Debug(string messageToLog,
                                        Type typeOfCaller = null,
                                        [CallerMemberName] string memberName = "",
                                        [CallerFilePath] string sourceFilePath = "",
                                        [CallerLineNumber] int sourceLineNumber = 0,
                                        params object[] args)
        {
            // Marked Conditional("DEBUG"), so calls and their arguments vanish from callers
            // compiled without DEBUG, even when NLog has Debug enabled.
            LogMessage(MessageType.Debug, messageToLog, null, typeOfCaller, memberName, sourceFilePath, sourceLineNumber, args);
        }

        /// <summary>
        /// Writes logging exception message at level Debug which appears only in debug versions of application.
        /// </summary>
        /// <param name="messageToLog">The message to log.</param>
        /// <param name="exception">destined exception log - can be null</param>
        /// <param name="typeOfCaller">The type of class which is writing to log.</param>
        [Conditional("DEBUG")]
        public static void Debug(string messageToLog,
                                        Exception exception,
                                        Type typeOfCaller = null,
                                        [CallerMemberName] string memberName = "",
                                        [CallerFilePath] string sourceFilePath = "",
                                        [CallerLineNumber] int sourceLineNumber = 0,
                                        params object[] args)
        {
            LogMessage(MessageType.Debug, messageToLog, exception, typeOfCaller, memberName, sourceFilePath, sourceLineNumber, args);
        }

        public static void DebugInfo(string messageToLog,
                                        Type typeOfCaller = null,
                                        [CallerMemberName] string memberName = "",
                                        [CallerFilePath] string sourceFilePath = "",
                                        [CallerLineNumber] int sourceLineNumber = 0,
                                        params object[] args)
        {
            // Unlike Debug, this method is compiled into every build, yet its output still needs
            // the Debug level enabled in the NLog configuration.
            LogMessage(MessageType.DebugInfo, messageToLog, null, typeOfCaller, memberName, sourceFilePath, sourceLineNumber, args);
        }

        public static void DebugInfo(string messageToLog,
                                        Exception exception,
                                        Type typeOfCaller = null,
                                        [CallerMemberName] string memberName = "",
                                        [CallerFilePath] string sourceFilePath = "",
                                        [CallerLineNumber] int sourceLineNumber = 0,
                                        params object[] args)
        {
            LogMessage(MessageType.DebugInfo, messageToLog, exception, typeOfCaller, memberName, sourceFilePath, sourceLineNumber, args);
        }




        /// <summary>
        /// Writes logging message at level Info which appears both in debug and release versions of application.
        /// </summary>
        /// <param name="messageToLog">The message to log.</param>
        /// <param name="typeOfCaller">The type of class which is writing to log.</param>
        public static void Info(string messageToLog,
                                    Type typeOfCaller = null,
                                    [CallerMemberName] string memberName = "",
                                    [CallerFilePath] string sourceFilePath = "",
                                    [CallerLineNumber] int sourceLineNumber = 0,
                                    params object[] args)
        {
            // The filter sees messageToLog before any args are formatted into it; the exception
            // overload below applies the same check.
            if (messageFilter == null || messageFilter(messageToLog))
            {
                LogMessage(MessageType.Info, messageToLog, null, typeOfCaller, memberName, sourceFilePath, sourceLineNumber, args);
            }
        }

        /// <summary>
        /// Writes logging exception message at level Info which appears both in debug and release versions of application.
        /// </summary>
        /// <param name="messageToLog">The message to log.</param>
        /// <param name="exception">destined exception log - can be null</param>
        /// <param name="typeOfCaller">The type of class which is writing to log.</param>
        public static void Info(string messageToLog,
                                    Exception exception,
                                    Type typeOfCaller = null,
                                    [CallerMemberName] string memberName = "",
                                    [CallerFilePath] string sourceFilePath = "",
                                    [CallerLineNumber] int sourceLineNumber = 0,
                                    params object[] args)
        {
            if (messageFilter == null || messageFilter(messageToLog))
            {
                LogMessage(MessageType.Info, messageToLog, exception, typeOfCaller, memberName, sourceFilePath, sourceLineNumber, args);
            }
        }

        /// <summary>
        /// Writes logging message at level Warn which appears both in debug and release versions of application.
        /// </summary>
        /// <param name="messageToLog">The message to log.</param>
        /// <param name="typeOfCaller">The type of class which is writing to log.</param>
        public static void Warn(string messageToLog,
                                    Type typeOfCaller = null,
                                    [CallerMemberName] string memberName = "",
                                    [CallerFilePath] string sourceFilePath = "",
                                    [CallerLineNumber] int sourceLineNumber = 0,
                                    params object[] args)
        {
            // Warn, Error and Fatal apply no message filter and go straight to LogMessage with
            // their matching level.
            LogMessage(MessageType.Warn, messageToLog, null, typeOfCaller, memberName, sourceFilePath, sourceLineNumber, args);
        }

        /// <summary>
        /// Writes logging exception message at level Warn which appears both in debug and release versions of application.
        /// </summary>
        /// <param name="messageToLog">The message to log.</param>
        /// <param name="exception">destined exception log - can be null</param>
        /// <param name="typeOfCaller">The type of class which is writing to log.</param>
        public static void Warn(string messageToLog,
                                    Exception exception,
                                    Type typeOfCaller = null,
                                    [CallerMemberName] string memberName = "",
                                    [CallerFilePath] string sourceFilePath = "",
                                    [CallerLineNumber] int sourceLineNumber = 0,
                                    params object[] args)
        {
            LogMessage(MessageType.Warn, messageToLog, exception, typeOfCaller, memberName, sourceFilePath, sourceLineNumber, args);
        }

        /// <summary>
        /// Writes logging message at level Error which appears both in debug and release versions of application.
        /// </summary>
        /// <param name="messageToLog">The message to log.</param>
        /// <param name="typeOfCaller">The type of class which is writing to log.</param>
        public static void Error(string messageToLog,
                                    Type typeOfCaller = null,
                                    [CallerMemberName] string memberName = "",
                                    [CallerFilePath] string sourceFilePath = "",
                                    [CallerLineNumber] int sourceLineNumber = 0,
                                    params object[] args)
        {
            LogMessage(MessageType.Error, messageToLog, null, typeOfCaller, memberName, sourceFilePath, sourceLineNumber, args);
        }

        /// <summary>
        /// Writes logging exception message at level Error which appears both in debug and release versions of application.
        /// </summary>
        /// <param name="messageToLog">The message to log.</param>
        /// <param name="exception">destined exception log - can be null</param>
        /// <param name="typeOfCaller">The type of class which is writing to log.</param>
        public static void Error(string messageToLog,
                                    Exception exception,
                                    Type typeOfCaller = null,
                                    [CallerMemberName] string memberName = "",
                                    [CallerFilePath] string sourceFilePath = "",
                                    [CallerLineNumber] int sourceLineNumber = 0,
                                    params object[] args)
        {
            LogMessage(MessageType.Error, messageToLog, exception, typeOfCaller, memberName, sourceFilePath, sourceLineNumber, args);
        }

        /// <summary>
        /// Writes logging message at level Fatal which appears both in debug and release versions of application.
        /// </summary>
        /// <param name="messageToLog">The message to log.</param>
        /// <param name="typeOfCaller">The type of class which is writing to log.</param>
        public static void Fatal(string messageToLog,
                                    Type typeOfCaller = null,
                                    [CallerMemberName] string memberName = "",
                                    [CallerFilePath] string sourceFilePath = "",
                                    [CallerLineNumber] int sourceLineNumber = 0,
                                    params object[] args)
        {
            LogMessage(MessageType.Fatal, messageToLog, null, typeOfCaller, memberName, sourceFilePath, sourceLineNumber, args);
        }

        /// <summary>
        /// Writes logging exception message at level Fatal which appears both in debug and release versions of application.
        /// </summary>
        /// <param name="messageToLog">The message to log.</param>
        /// <param name="exception">destined exception log - can be null</param>
        /// <param name="typeOfCaller">The type of class which is writing to log.</param>
        public static void Fatal(string messageToLog,
                                    Exception exception,
                                    Type typeOfCaller = null,
                                    [CallerMemberName] string memberName = "",
                                    [CallerFilePath] string sourceFilePath = "",
                                    [CallerLineNumber] int sourceLineNumber = 0,
                                    params object[] args)
        {
            LogMessage(MessageType.Fatal, messageToLog, exception, typeOfCaller, memberName, sourceFilePath, sourceLineNumber, args);
        }

        /// <summary>
        /// Flushes the configured log targets, waiting at most 10 seconds.
        /// </summary>
        public static void Flush()
        {
            // The continuation ignores any error reported by the flush; the timeout is given in
            // milliseconds.
            LogManager.Flush(ex => { }, 10000);
        }

        /// <summary>
        /// Extracts the DateTime from the filename of a log file.
        /// </summary>
        /// <param name="fileName">Log file name following the default naming-scheme.</param>
        /// <returns>DateTime of the creationTime of the log file or DateTime.MinValue for invalid names.</returns>
        public static DateTime ExtractDateFromFileName(string fileName)
        {
            // Takes FileNameDateFormat.Length (19) characters starting at FileNamePrefix.Length
            // (8), the span BuildFileName fills with the timestamp. Parsing uses that exact format
            // with the current culture, and anything that does not fit returns DateTime.MinValue.
            var dateString = fileName.Mid(FileNamePrefix.Length, FileNameDateFormat.Length);

            DateTime resultDate;
            bool valid = DateTime.TryParseExact(dateString, FileNameDateFormat, null, DateTimeStyles.None, out resultDate);

            if (valid)
            {
                return resultDate;
            }
            else
            {
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// Builds the base-Part of the Log-Filename.
        /// </summary>
        /// <returns>Log-File-Name base-part of form FileNamePrefix + Date + "_" + ProcessId</returns>
        internal static string BuildFileName()
        {
            // Combines the prefix, the local time to the millisecond and the process id, so two
            // processes started in the same millisecond still get distinct names; no extension is
            // added here.
            return FileNamePrefix + DateTime.Now.ToString(FileNameDateFormat) + "_" + Process.GetCurrentProcess().Id;
        }

        /// <summary>
        /// Assures that the NLOG LogManager config property is not null.
        /// Have to manually parse and load xml, because using SELLAZA libs, no config files are being evaluated automatically.
        /// </summary>
        private static void EnsureConfig()
        {
            // Locking and then re-checking Configuration makes concurrent first calls load the
            // configuration only once. Only the first embedded resource whose name ends in
            // 'NLog.config' is used. If none exists, the configuration stays null and the search
            // repeats on the next message.
            lock (typeof(LogManager))
                if (LogManager.Configuration == null)
                {
                    string[] resourceNames = Assembly.GetExecutingAssembly().GetManifestResourceNames();

                    foreach (string resourceName in resourceNames)
                    {
                        if (resourceName.EndsWith("NLog.config"))
                        {
                            using (Stream configStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName))
                            using (XmlReader reader = XmlReader.Create(configStream))
                            {
                                LogManager.Configuration = new XmlLoggingConfiguration(reader, null);
                            }

                            break;
                        }
                    }
                }
        }

        /// <summary>
        /// Maps each level to the matching NLog method and its enabled flag; DebugInfo shares
        /// Debug, and the default branch treats any unknown value as Error.
        /// </summary>
        private static MessageMethod GetMessageMethodByMessageType(MessageType messageType, Logger logger, out bool isLoggingEnabled)
        {
            MessageMethod messageMethod;

            switch (messageType)
            {
                case MessageType.Debug:
                    isLoggingEnabled = logger.IsDebugEnabled;
                    messageMethod = logger.Debug;
                    break;
                case MessageType.Info:
                    isLoggingEnabled = logger.IsInfoEnabled;
                    messageMethod = logger.Info;
                    break;
                case MessageType.Warn:
                    isLoggingEnabled = logger.IsWarnEnabled;
                    messageMethod = logger.Warn;
                    break;
                case MessageType.Error:
                    isLoggingEnabled = logger.IsErrorEnabled;
                    messageMethod = logger.Error;
                    break;
                case MessageType.Fatal:
                    isLoggingEnabled = logger.IsFatalEnabled;
                    messageMethod = logger.Fatal;
                    break;
                case MessageType.Trace:
                    isLoggingEnabled = logger.IsTraceEnabled;
                    messageMethod = logger.Trace;
                    break;
                case MessageType.DebugInfo:
                    isLoggingEnabled = logger.IsDebugEnabled;
                    messageMethod = logger.Debug;
                    break;
                default:
                    isLoggingEnabled = logger.IsErrorEnabled;
                    messageMethod = logger.Error;
                    break;
            }
            return messageMethod;
        }

        /// <summary>
        /// Calling TryGetValue first avoids LogManager.GetLogger on the common cached path.
        /// GetOrAdd with a ready-made value keeps the first logger stored for a type, even if two
        /// threads race to add one.
        /// </summary>
        private static Logger GetLoggerByType(Type typeOfCaller)
        {
            Type logType = typeOfCaller ?? typeof(Log);
            Logger loggerByType = null;

            if (loggers.TryGetValue(logType, out loggerByType) == false)
            {
                loggerByType = loggers.GetOrAdd(logType, LogManager.GetLogger(logType.FullName));
            }

            return loggerByType;
        }

        private static void LogMessage(MessageType messageType,
                                                       string messageToLog,
                                                       Exception exception,
                                                       Type typeOfCaller = null,
                                                       string memberName = "",
                                                       string sourceFilePath = "",
                                                       int sourceLineNumber = 0,
                                                       params object[] args)
        {
            // Everything runs inside a catch-all, so a logging failure never reaches the caller;
            // such failures are dropped without a trace.
            try
            {
                // Suspend logging?
                if (Log.suspendLogging > 0)
                {
                    return;
                }

                // The NLog configuration is loaded lazily on the first message, not in the static
                // constructor.
                if (LogManager.Configuration == null)
                {
                    EnsureConfig();
                }

                Logger loggerByType = GetLoggerByType(typeOfCaller);

                bool isLoggingEnabled;
                // ThrottleLogging is evaluated before the enabled check below, so messages at
                // disabled levels still use up the per-minute budget.
                MessageMethod messageMethod = GetMessageMethodByMessageType(messageType, loggerByType, out isLoggingEnabled);

                // Check: throttle individual log messages per minute or return if logging is not enabled for this message
                if (Log.ThrottleLogging || !isLoggingEnabled)
                {
                    return;
                }

                // A fresh Guid is stored in exception.Data and in the Guid context entry, so the
                // log entry can be matched to the exception object elsewhere; a Guid is generated
                // even when no exception is passed.
                Guid exceptionGuid = Guid.NewGuid();

                if (exception != null)
                {
                    exception.Data["Guid"] = exceptionGuid;
                }

                // Walks the stack from the innermost frame to the first method outside this
                // assembly, so AssemblyName and AssemblyVersion describe the code that called Log.
                // If every frame is inside this assembly, the last frame's assembly is used.
                Assembly loggingAssembly = Assembly.GetExecutingAssembly();
                Assembly callingAssembly = null;

                {
                    StackTrace st = new StackTrace();

                    for (int frame = 0; frame < st.FrameCount; frame++)
                    {
                        callingAssembly = st.GetFrame(frame).GetMethod().Module.Assembly;

                        if (callingAssembly != loggingAssembly)
                        {
                            break;
                        }
                    }
                }

                // Uses the same FullName split as the static constructor: element 0 is the name,
                // and element 1 without ' Version=' is the version.
                string[] assemblyNameParts = callingAssembly.FullName.Split(',');

                MappedDiagnosticsContext.Set("AssemblyVersion", assemblyNameParts[1].Substring(9));
                MappedDiagnosticsContext.Set("AssemblyName", assemblyNameParts[0]);
                // Keeps only the file name after the last backslash, so 'src\Reader.cs' becomes
                // 'Reader.cs'; a null path becomes '\', which gives an empty Source.
                string source = sourceFilePath ?? "\\";
                MappedDiagnosticsContext.Set("Source", source.Substring(source.LastIndexOf('\\') + 1));
                MappedDiagnosticsContext.Set("Line", sourceLineNumber.ToString());
                // Member and type names go through ConvertForBody before entering the context. The
                // user is the Windows identity on Windows and the environment user name elsewhere.
                MappedDiagnosticsContext.Set("MemberName", Sellaza.Epayment.DotNetExtensions.XmlSerializers.ConvertForBody(memberName.ToNonNullString()));
                MappedDiagnosticsContext.Set("Guid", exceptionGuid.ToString());
                MappedDiagnosticsContext.Set("Type", typeOfCaller != null ? Sellaza.Epayment.DotNetExtensions.XmlSerializers.ConvertForBody(typeOfCaller.Name.ToNonNullString()) : "");
                MappedDiagnosticsContext.Set("IPAddress", "");
                MappedDiagnosticsContext.Set("User", OperatingSystem.IsWindows() ? WindowsIdentity.GetCurrent().Name : Environment.UserName);

                // The exception is rendered as XML on a new, indented line. Without an exception,
                // the Exception entry is set to empty, so a value from an earlier call on this
                // thread does not carry over.
                string exceptionString = exception == null ? "" : Environment.NewLine + "\t\t" + Exceptions.ToXml(exception, null, null);

                MappedDiagnosticsContext.Set("Exception", exceptionString);

                // String.Format runs only when args were supplied, so a message with braces but no
                // args is written verbatim. With args, a malformed format throws, and the
                // catch-all drops the message.
                string logMsg = (args == null || args.Length == 0) ? messageToLog : String.Format(messageToLog, args);

                // Encryption happens before the tracker call, so SendTrackerMessage also receives
                // the encrypted text when RequireLogEncryption is true.
                if (Log.RequireLogEncryption)
                {
                    logMsg = Log.localCryptographer.Value.Encrypt(logMsg);
                }

                // Set on every call so the entry is present on whichever thread writes, since NLog
                // keeps MappedDiagnosticsContext values per thread.
                MappedDiagnosticsContext.Set("LogPathName", Log.logPathName);
                MappedDiagnosticsContext.Set("Encrypt", Log.RequireLogEncryption.ToString());

                // Send log message via TRACKER;
                if (Log.SendTrackerMessage != null)
                {
                    try
                    {
                        // Source, line and member are read back from the context entries just set,
                        // so the tracker gets the same 'file:line' and member name as the local
                        // entry.
                        string sourceAndLine = MappedDiagnosticsContext.Get("Source") + ":" + MappedDiagnosticsContext.Get("Line");
                        string method = MappedDiagnosticsContext.Get("MemberName");

                        Log.SendTrackerMessage(logMsg, exceptionString, messageType.ToString(), sourceAndLine, method);
                    }
                    catch (Exception ex)
                    {
                        // The entry is written at the Fatal level with the error in its text.
                        logMsg = "*** MSMQ Error: " + ex.Message + " *** " + logMsg;

                        // Switching to Fatal re-selects the logger method, so the entry carrying
                        // the tracker error is written at the highest level.
                        messageType = MessageType.Fatal;
                        messageMethod = GetMessageMethodByMessageType(messageType, loggerByType, out isLoggingEnabled);
                    }
                }

                // Text containing '<', '>' or '&' is wrapped in a CDATA section so these
                // characters are not read as XML markup. In both branches the message is passed as
                // the argument of a fixed format, so braces inside it are never treated as
                // placeholders.
                if (logMsg.IndexOfAny(new char[] { '<', '>', '&' }) >= 0)
                {
                    messageMethod("<![CDATA[{0}]]>", logMsg);
                }
                else
                {
                    messageMethod("{0}", logMsg);
                }
            }
            catch
            {
                // don't crash the application as a result of logging!
            }
        }

        #endregion
    }
}
