/*
 * Writes application log entries through NLog, adding call-site, assembly, OS, network and user
 * details to the mapped diagnostics context before each write. The static constructor runs first:
 * it reads limits from app settings, picks a writable log directory, builds the file path and the
 * OS and assembly descriptions, and then logs any problems it met on the way. Every public logging
 * method ends in LogMessage. LogMessage checks suspension, loads an embedded NLog configuration if
 * none is set, and applies the per-minute throttle. It then masks and optionally encrypts the text
 * and hands it to an optional tracker callback. The filters, console echo and suspension counters
 * are static and shared by all threads.
 */
using Sellaza.Epayment.DotNetExtensions.Exceptions;
using NLog;
using NLog.Common;
using NLog.Config;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Management;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Text;
using System.Threading;
using System.Xml;

namespace Sellaza.Epayment.DotNetExtensions {
	/// <summary>
	/// All members are static; state lives in static fields that the static constructor sets once
	/// or that the properties below change.
	/// </summary>
	public static class Log {

		/// <summary>
		/// Log file names are this prefix, a timestamp in FileNameDateFormat, then '_' and the
		/// process id. ExtractDateFromFileName depends on that layout, so changing either constant
		/// changes which names it can parse.
		/// </summary>
		public const string FileNamePrefix = "NovaLog_";
		public const string FileNameDateFormat = "yyyyMMdd_HHmmss_fff";


		/// <summary>
		/// Signature of SendTrackerMessage. LogMessage passes the final, possibly encrypted
		/// message, the exception text, the level name, 'file:line' as source and the member name.
		/// </summary>
		public delegate void TrackerMessageHandlerDelegate(string message, string detail, string type, 
			string source, string method);
		private static volatile bool showOnConsole;
		/// <summary>
		/// Applied only by the Info overloads that take a Type, and to the unformatted message;
		/// returning false drops the entry.
		/// </summary>
		private static volatile Predicate<string> messageFilter;
		/// <summary>
		/// Applied only by Info(string, string); null lets every description through.
		/// </summary>
		private static volatile Predicate<string> objectDescriptionFilter;

		/// <summary>
		/// Counters rather than flags: any value above zero suppresses, zero enables.
		/// </summary>
		private static volatile int suspendLogging = 0;
		private static volatile int suspendEventLogging = 0;
		/// <summary>
		/// Optional callback run for each entry that passes the throttle. An exception it throws is
		/// caught in LogMessage and turns that entry into a Fatal one.
		/// </summary>
		public static TrackerMessageHandlerDelegate SendTrackerMessage;

		/// <summary>
		/// Set once in the static constructor with a default of 5000; ThrottleLogging compares
		/// logCounter against it.
		/// </summary>
		public static readonly int MaxLogEntriesPerMinute;
		public static readonly bool RequireLogEncryption;

		private static readonly string logPathName;
		private static readonly string osInfo;
		private static readonly string topAssemblyVersion;
		private static readonly string topAssemblyName;
		/// <summary>
		/// Rebuilt on every assembly load, so it is volatile to let other threads see the newest
		/// text.
		/// </summary>
		private static volatile string loadedAssemblies;
		private static readonly object throttleLock = new object();
		/// <summary>
		/// logCounter and lastTimeStamp form the one-minute window; both are read and written only
		/// under throttleLock.
		/// </summary>
		private static long logCounter = 0;
		private static DateTime lastTimeStamp = DateTime.Now;
		/// <summary>
		/// One Cryptographer per thread, created on that thread's first Value access, so no
		/// instance is shared between threads.
		/// </summary>
		private static readonly ThreadLocal<Cryptographer> localCryptographer =
			new ThreadLocal<Cryptographer>(() => new Cryptographer(
				"PASSPHRASE_PLACEHOLDER", "SALT_PLACEHOLDER", 1000
				));
		/// <summary>
		/// Caches one NLog logger per caller type; a null caller type maps to the Log type.
		/// </summary>
		private static readonly ConcurrentDictionary<Type, Logger> loggers =
			new ConcurrentDictionary<Type, Logger>();

		[DebuggerStepThrough]
		public static void Info(string message, string objectDescription) {
			// A null filter lets everything through; the filter receives the raw description, even
			// when it is null.
			if (objectDescriptionFilter == null || objectDescriptionFilter(objectDescription)) {
				string sourceFilePath;
				int sourceLineNumber;
				string memberName;
				GetCallsiteData(out sourceFilePath, out sourceLineNumber, out memberName);

				// Visible descriptions are prefixed in angle brackets; description 'Order 7' with
				// message 'saved' logs as '<Order 7> saved'.
				if (Strings.IsVisible(objectDescription)) {
					LogMessage(MessageType.Info, "<" + objectDescription + "> " + message, null, null, memberName, sourceFilePath, sourceLineNumber);
				} else {
					LogMessage(MessageType.Info, message, null, null, memberName, sourceFilePath, sourceLineNumber);
				}
			}
		}

		[DebuggerStepThrough]
		public static void Info(string message, object obj) {
			string sourceFilePath;
			int sourceLineNumber;
			string methodName;
			GetCallsiteData(out sourceFilePath, out sourceLineNumber, out methodName);

			// A null object is written as '<null>' rather than skipped, and unlike the string
			// overload no filter applies.
			if (obj != null) {
				LogMessage(MessageType.Info, "<" + obj.ToString() + "> " + message, null, null, methodName, sourceFilePath, sourceLineNumber);
			} else {
				LogMessage(MessageType.Info, "<null> " + message, null, null, methodName, sourceFilePath, sourceLineNumber);
			}
		}


		[DebuggerStepThrough]
		public static void Event(string message) {
			// A nonzero SuspendEventLogging drops only these entries; other calls are still
			// written.
			if (suspendEventLogging == 0) {
				string sourceFilePath;
				int sourceLineNumber;
				string memberName;
				GetCallsiteData(out sourceFilePath, out sourceLineNumber, out memberName);

				// Event entries are Info level and differ only by the 'Event:' prefix.
				LogMessage(MessageType.Info, "Event:" + message, null, null, memberName, sourceFilePath, sourceLineNumber, null);
			}
		}


		[DebuggerStepThrough]
		public static void Exception(string message, Exception ex) {
			string sourceFilePath;
			int sourceLineNumber;
			string memberName;
			GetCallsiteData(out sourceFilePath, out sourceLineNumber, out memberName);

			// Without a caller type these entries go to the logger for the Log type itself.
			LogMessage(MessageType.Error, message, ex, null, memberName, sourceFilePath, sourceLineNumber);
		}


		[DebuggerStepThrough]
		public static void Exception(Exception ex) {
			string sourceFilePath;
			int sourceLineNumber;
			string memberName;
			GetCallsiteData(out sourceFilePath, out sourceLineNumber, out memberName);

			LogMessage(MessageType.Error, "Exception", ex, null, memberName, sourceFilePath, sourceLineNumber);
		}

		public static int SuspendLogging {
			[DebuggerStepThrough]
			get { return suspendLogging; }
			[DebuggerStepThrough]
			set {
				// Negative values fail the assertion; any positive value makes LogMessage return
				// without writing.
				Assertions.Assert(value >= 0, "'SuspendLogging' calls are in sync");
				suspendLogging = value;
			}
		}

		public static int SuspendEventLogging {
			[DebuggerStepThrough]
			get { return suspendEventLogging; }
			[DebuggerStepThrough]
			set {
				Assertions.Assert(value >= 0, "'SuspendLogging' calls are in sync");
				suspendEventLogging = value;
			}
		}

		public static bool ShowOnConsole {
			[DebuggerStepThrough]
			get { return showOnConsole; }
			[DebuggerStepThrough]
			set { showOnConsole = value; }
		}

		public static Predicate<string> MessageFilter {
			[DebuggerStepThrough]
			get { return messageFilter; }
			[DebuggerStepThrough]
			set { messageFilter = value; }
		}

		public static Predicate<string> ObjectDescriptionFilter {
			[DebuggerStepThrough]
			get { return objectDescriptionFilter; }
			[DebuggerStepThrough]
			set { objectDescriptionFilter = value; }
		}

		[DebuggerStepThrough]
		public static void Clear() {
		}

		/// <summary>
		/// Registered in the static constructor; each newly loaded assembly rebuilds the whole
		/// list.
		/// </summary>
		static void OnAssemblyLoad(object sender, AssemblyLoadEventArgs args) {
			AssignAssemblies();
		}

		/// <summary>
		/// Each assembly becomes one '&lt;Assembly Name=... ModifyDate=... /&gt;' line with its
		/// full name and file write time. Dynamic assemblies and those without a visible location
		/// keep DateTime.MinValue.
		/// </summary>
		private static void AssignAssemblies() {
			var assemblies = AppDomain.CurrentDomain.GetAssemblies();
			var sb = new StringBuilder();

			foreach (var assembly in assemblies) {
				DateTime modified = DateTime.MinValue;
				if (!assembly.IsDynamic && assembly.Location.IsVisible()) {
					modified = File.GetLastWriteTime(assembly.Location);
				}

				var line = $"    <Assembly Name=\"{assembly.FullName}\" ModifyDate=\"{modified}\" />";
				sb.AppendLine(line);
			}

			loadedAssemblies = sb.ToString();
			// This reaches only the current thread's context; LogMessage sets the value again
			// before each write.
			MappedDiagnosticsContext.Set("LoadedAssemblies", loadedAssemblies);
		}

		/// <summary>
		/// Subscribing before AssignAssemblies keeps the list current for later loads. All fields
		/// must be set before the final loop, because logging the collected exceptions runs
		/// LogMessage, which reads them.
		/// </summary>
		static Log() {
			AppDomain currentDomain = AppDomain.CurrentDomain;
			currentDomain.AssemblyLoad += new AssemblyLoadEventHandler(OnAssemblyLoad);

			// 5000 is the default; TryGetValue can overwrite it through the ref argument when the
			// setting is present.
			MaxLogEntriesPerMinute = 5000;
			ConfigurationManager.AppSettings.TryGetValue("MaxLogEntriesPerMinute", ref MaxLogEntriesPerMinute);

			// Encryption is on unless the LogIsEncrypted setting supplies false.
			RequireLogEncryption = true;
			ConfigurationManager.AppSettings.TryGetValue("LogIsEncrypted", ref RequireLogEncryption);

			List<Exception> exceptions;
			string logDirectory = GetLogDirectory(out exceptions);
			// The timestamp in the name is taken once here, so the process keeps one path for its
			// lifetime.
			logPathName = Path.Combine(logDirectory, BuildFileName());
			MappedDiagnosticsContext.Set("LogPathName", logPathName);

			// Builds name="value" attribute pairs, each followed by a space, ending with the log
			// path.
			var sb = new StringBuilder();
			OperatingSystem os = Environment.OSVersion;
			sb.Append(@"Version=""" + os.Version + @""" ");
			sb.Append(@"Platform=""" + os.Platform + @""" ");
			sb.Append(@"ServicePack=""" + os.ServicePack + @""" ");
			sb.Append(@"VersionString=""" + os.VersionString + @""" ");

			var ver = os.Version;
			sb.Append(@"MajorVersion=""" + ver.Major + @""" ");
			sb.Append(@"MajorRevision=""" + ver.MajorRevision + @""" ");
			sb.Append(@"MinorVersion=""" + ver.Minor + @""" ");
			sb.Append(@"MinorRevision=""" + ver.MinorRevision + @""" ");
			sb.Append(@"Build=""" + ver.Build + @""" ");
			sb.Append(@"LogPath=""" + logPathName + @""" ");
			osInfo = sb.ToString();
			MappedDiagnosticsContext.Set("OS", osInfo);

			AssignAssemblies();

			var asm = ApplicationHelper.GetTopMostSellazaAssembly();
			// FullName reads 'Name, Version=..., Culture=..., PublicKeyToken=...'. Part 1 starts
			// with ' Version=', nine characters, which Substring(9) drops to leave the version
			// number.
			var assemblyNameParts = asm.FullName.Split(',');
			topAssemblyVersion = assemblyNameParts[1].Substring(9);
			topAssemblyName = assemblyNameParts[0];
			MappedDiagnosticsContext.Set("TopAssemblyVersion", topAssemblyVersion);
			MappedDiagnosticsContext.Set("TopAssemblyName", topAssemblyName);

			// Problems from choosing the directory are logged only now, once the log path and
			// context values exist.
			foreach (var exception in exceptions) {
				Exception(exception);
			}
		}

		public static string PathName { get { return logPathName; } }

		/// <summary>
		/// Returns the directory for log files and fills exceptions with each problem met. An
		/// unusable candidate does not stop it; it falls back, ending at '.'.
		/// </summary>
		public static string GetLogDirectory(out List<Exception> exceptions) {
			string logDirectory = null;
			string baseDirectory = null;

			string appName = ApplicationHelper.Name;

			exceptions = new List<Exception>();
			// A configured LogDirectory is used as is, without probing. An exception from
			// CreateDirectory in this branch is collected in exceptions.
			if (ConfigurationManager.AppSettings.TryGetValue("LogDirectory", ref logDirectory)) {
				// The application name is appended, so each application gets its own subfolder
				// under the configured root.
				logDirectory = Path.Combine(logDirectory, appName);
				try {
					if (!Directory.Exists(logDirectory)) {
						Directory.CreateDirectory(logDirectory);
					}
				} catch (Exception ex) {
					exceptions.Add(new Exception(string.Format("GetLogDirectory: Creating '{0}' failed", logDirectory), ex));
				}
				return logDirectory;
			} else { // no "LogDirectory" specified in app config
				// The fallback order is the AppData folder, then PaymentSuite.config under
				// AppData's Melbetra folder, then the temp folder, then the current directory.
				try {
					baseDirectory = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
				} catch (Exception ex) {
					exceptions.Add(new Exception("GetLogDirectory: Getting ApplicationData folder failed", ex));
				}
				// ProbeDirectory tests writability by writing a file. A failing AppData clears
				// baseDirectory, so the next block is skipped.
				if (baseDirectory.IsVisible()) {
					if (!ProbeDirectory(baseDirectory)) {
						exceptions.Add(new Exception("GetLogDirectory: AppData not writeable"));
						baseDirectory = null;
					}
				}

				if (baseDirectory.IsVisible()) {
					try {
						// The default is the AppData subfolder plus the application name. A
						// LogDirectory element in the config file there replaces the root: its
						// first child's text is joined with the application name.
						string specialDirectory = Path.Combine(baseDirectory, "Melbetra");
						logDirectory = Path.Combine(specialDirectory, appName);
						string configName = Path.Combine(specialDirectory, "PaymentSuite.config");
						XmlDocument doc = new XmlDocument();
						if (File.Exists(configName)) {
							doc.Load(configName);
							XmlNode node = doc.SelectSingleNode("//Logging/LogDirectory");
							if (node != null) {
								XmlNode n = node.FirstChild;
								if (n != null) {
									logDirectory = Path.Combine(n.Value, appName);
								}
							}
						}
					} catch (Exception ex) {
						// Any failure reading that file discards the candidate, so the temp folder
						// is used.
						exceptions.Add(new Exception("GetLogDirectory: Directory AppData failed. Trying Temp.", ex));
						logDirectory = null;
					}
				}
				if (logDirectory.IsInvisible()) {
					logDirectory = Path.Combine(Path.GetTempPath(), appName);

				}
				
				// Whatever its source, the chosen candidate is probed once more before use.
				if (!ProbeDirectory(logDirectory)) {
					exceptions.Add(new Exception(string.Format("GetLogDirectory: Writing to '{0}' failed. Fallback to current directory.", logDirectory)));
					logDirectory = ".";
				}

				// The directory is created again even after a successful probe, because
				// ProbeDirectory deletes any directory it created itself.
				try {
					Directory.CreateDirectory(logDirectory);
					Directories.SetFullAccessForEverybody(logDirectory);
				}
				catch (Exception ex) {
					exceptions.Add(new Exception(string.Format("GetLogDirectory: Creating '{0}' failed", logDirectory), ex));
				}
				// Problems are also written to a new file from Path.GetTempFileName, since the log
				// is not ready yet. The configured-directory branch does not do this.
				if (exceptions.Count > 0) {
					var fileName = Path.GetTempFileName();
					foreach (var e in exceptions) {
						File.AppendAllText(fileName, e.ToText(true, true));
					}
				}

				return logDirectory;
			} // else: no "LogDirectory" specified in app config
		}

		/// <summary>
		/// Returns true only when a test file can be written in path. It then deletes the test file
		/// and, if it created path, tries to delete the directory too.
		/// </summary>
		private static bool ProbeDirectory(string path) {
			bool createdDirectory = false;
			try {
				if (!Directory.Exists(path)) {
					Directory.CreateDirectory(path);
					createdDirectory = true;
				}
				// Ticks in the name keep repeated probes from reusing a file name.
				var fileName = Path.Combine(path, "CheckDirectory_" + DateTime.Now.Ticks);
				try {
					File.WriteAllText(fileName, "TestLogOutput");
					return true;
				} catch {
					return false;
				} finally {
					// If this delete throws after a successful write, the exception reaches the
					// outer catch and the result becomes false.
					File.Delete(fileName);
				}
			} catch {
				return false;
			} finally {
				if (createdDirectory) {
					try {
						Directory.Delete(path);
					} catch { } // may still contain files. who cares?!
				}
			}
		}

		/// <summary>
		/// Every read counts one entry, so read it once per message. With the default 5000, the
		/// 5000th read within a minute of lastTimeStamp returns false and the 5001st returns true.
		/// The first read more than a minute later resets the counter to 1 and starts a new window.
		/// </summary>
		public static bool ThrottleLogging {
			get {
				DateTime now = DateTime.Now;
				lock (throttleLock) {
					if (now > lastTimeStamp + new TimeSpan(0, 1, 0)) {
						logCounter = 0;
						lastTimeStamp = now;
					}
					logCounter++;
					return logCounter > MaxLogEntriesPerMinute;
				}
			}
		}

		private static void GetCallsiteData(out string sourceFilePath,out int sourceLineNumber, out string memberName) {
			var st = new StackTrace();

			var lines = st.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.None);

			sourceFilePath = "";
			sourceLineNumber = 0;
			memberName = lines[2].Substring(6);
		}

		/// <summary>
		/// Calls compile away, argument evaluation included, in callers built without the TRACE
		/// symbol; the Caller attributes fill in the member, file and line at the call site.
		/// </summary>
		[Conditional("TRACE")]
		public static void Trace(string messageToLog,
			Type typeOfCaller = null,
			[CallerMemberName] string memberName = "",
			[CallerFilePath] string sourceFilePath = "",
			[CallerLineNumber] int sourceLineNumber = 0,
			params object[] args) {
			LogMessage(MessageType.Trace, messageToLog, null, typeOfCaller, memberName, sourceFilePath, sourceLineNumber, args);
		}

		[Conditional("TRACE")]
		public static void Trace(string messageToLog,
			Exception exception,
			Type typeOfCaller = null,
			[CallerMemberName] string memberName = "",
			[CallerFilePath] string sourceFilePath = "",
			[CallerLineNumber] int sourceLineNumber = 0,
			params object[] args) {
			LogMessage(MessageType.Trace, messageToLog, exception, typeOfCaller, memberName, sourceFilePath, sourceLineNumber, args);
		}

		/// <summary>
		/// Same as Trace, but removed when DEBUG is not defined.
		/// </summary>
		[Conditional("DEBUG")]
		public static void Debug(string messageToLog,
			Type typeOfCaller = null,
			[CallerMemberName] string memberName = "",
			[CallerFilePath] string sourceFilePath = "",
			[CallerLineNumber] int sourceLineNumber = 0,
			params object[] args) {
			LogMessage(MessageType.Debug, messageToLog, null, typeOfCaller, memberName, sourceFilePath, sourceLineNumber, args);
		}

		[Conditional("DEBUG")]
		public static void Debug(string messageToLog,
			Exception exception,
			Type typeOfCaller = null,
			[CallerMemberName] string memberName = "",
			[CallerFilePath] string sourceFilePath = "",
			[CallerLineNumber] int sourceLineNumber = 0,
			params object[] args) {
			LogMessage(MessageType.Debug, messageToLog, exception, typeOfCaller, memberName, sourceFilePath, sourceLineNumber, args);
		}

		/// <summary>
		/// Not conditional, so it stays in release builds; it is written at NLog's Debug level.
		/// </summary>
		public static void DebugInfo(string messageToLog,
			Type typeOfCaller = null,
			[CallerMemberName] string memberName = "",
			[CallerFilePath] string sourceFilePath = "",
			[CallerLineNumber] int sourceLineNumber = 0,
			params object[] args) {
			LogMessage(MessageType.DebugInfo, messageToLog, null, typeOfCaller, memberName, sourceFilePath, sourceLineNumber, args);
		}

		public static void DebugInfo(string messageToLog,
			Exception exception,
			Type typeOfCaller = null,
			[CallerMemberName] string memberName = "",
			[CallerFilePath] string sourceFilePath = "",
			[CallerLineNumber] int sourceLineNumber = 0,
			params object[] args) {
			LogMessage(MessageType.DebugInfo, messageToLog, exception, typeOfCaller, memberName, sourceFilePath, sourceLineNumber, args);
		}

		public static void Info(string messageToLog, Type typeOfCaller = null,
			[CallerMemberName] string memberName = "",
			[CallerFilePath] string sourceFilePath = "",
			[CallerLineNumber] int sourceLineNumber = 0,
			params object[] args) {
			// The filter sees the format string before args are applied.
			if (messageFilter != null && !messageFilter(messageToLog)) {
				return;
			}

			LogMessage(MessageType.Info, messageToLog, null, typeOfCaller, memberName, sourceFilePath, sourceLineNumber, args);
		}

		public static void Info(string messageToLog,
			Exception exception,
			Type typeOfCaller = null,
			[CallerMemberName] string memberName = "",
			[CallerFilePath] string sourceFilePath = "",
			[CallerLineNumber] int sourceLineNumber = 0,
			params object[] args) {
			if (messageFilter != null && !messageFilter(messageToLog)) {
				return;
			}
			LogMessage(MessageType.Info, messageToLog, exception, typeOfCaller, memberName, sourceFilePath, sourceLineNumber, args);
		}

		/// <summary>
		/// Warn, Error and Fatal do not consult messageFilter.
		/// </summary>
		public static void Warn(string messageToLog, Type typeOfCaller = null,
			[CallerMemberName] string memberName = "",
			[CallerFilePath] string sourceFilePath = "",
			[CallerLineNumber] int sourceLineNumber = 0,
			params object[] args) {
			LogMessage(MessageType.Warn, messageToLog, null, typeOfCaller, memberName, sourceFilePath, sourceLineNumber, args);
		}

		public static void Warn(string messageToLog,
			Exception exception,
			Type typeOfCaller = null,
			[CallerMemberName] string memberName = "",
			[CallerFilePath] string sourceFilePath = "",
			[CallerLineNumber] int sourceLineNumber = 0,
			params object[] args) {
			LogMessage(MessageType.Warn, messageToLog, exception, typeOfCaller, memberName, sourceFilePath, sourceLineNumber, args);
		}

		public static void Error(string messageToLog, Type typeOfCaller = null,
			[CallerMemberName] string memberName = "",
			[CallerFilePath] string sourceFilePath = "",
			[CallerLineNumber] int sourceLineNumber = 0,
			params object[] args) {
			LogMessage(MessageType.Error, messageToLog, null, typeOfCaller, memberName, sourceFilePath, sourceLineNumber, args);
		}

		public static void Error(string messageToLog,
			Exception exception,
			Type typeOfCaller = null,
			[CallerMemberName] string memberName = "",
			[CallerFilePath] string sourceFilePath = "",
			[CallerLineNumber] int sourceLineNumber = 0,
			params object[] args) {
			LogMessage(MessageType.Error, messageToLog, exception, typeOfCaller, memberName, sourceFilePath, sourceLineNumber, args);
		}

		public static void Fatal(string messageToLog, Type typeOfCaller = null,
			[CallerMemberName] string memberName = "",
			[CallerFilePath] string sourceFilePath = "",
			[CallerLineNumber] int sourceLineNumber = 0,
			params object[] args) {
			LogMessage(MessageType.Fatal, messageToLog, null, typeOfCaller, memberName, sourceFilePath, sourceLineNumber, args);
		}

		public static void Fatal(string messageToLog,
			Exception exception,
			Type typeOfCaller = null,
			[CallerMemberName] string memberName = "",
			[CallerFilePath] string sourceFilePath = "",
			[CallerLineNumber] int sourceLineNumber = 0,
			params object[] args) {
			LogMessage(MessageType.Fatal, messageToLog, exception, typeOfCaller, memberName, sourceFilePath, sourceLineNumber, args);
		}

		/// <summary>
		/// Waits up to 10000 ms for pending writes; errors passed to the continuation are ignored.
		/// </summary>
		public static void Flush() {
			LogManager.Flush((ex) => { }, 10000);
		}

		/// <summary>
		/// Expects the BuildFileName layout: Mid receives the prefix length 8 and the format length
		/// 19. A segment that does not parse exactly yields DateTime.MinValue.
		/// </summary>
		public static DateTime ExtractDateFromFileName(String fileName) {
			string timestamp = fileName.Mid(FileNamePrefix.Length, FileNameDateFormat.Length);
			DateTime testDate;
			if (DateTime.TryParseExact(timestamp, FileNameDateFormat, null, DateTimeStyles.None, out testDate)) {
				return testDate;
			}
			return DateTime.MinValue;
		}

		internal static string BuildFileName() {
			// The process id suffix keeps two processes started in the same millisecond from
			// sharing a file.
			return FileNamePrefix + DateTime.Now.ToString(FileNameDateFormat) + "_" + Process.GetCurrentProcess().Id;
		}

		/// <summary>
		/// Locks on typeof(LogManager) and rechecks Configuration, so only one thread installs a
		/// configuration. It loads the first embedded resource ending in 'NLog.config'. If there is
		/// none, Configuration stays null and the next LogMessage tries again.
		/// </summary>
		private static void EnsureConfig() {
			lock (typeof(LogManager)) {
				if (LogManager.Configuration == null) {
					var resourceNames = Assembly.GetExecutingAssembly().GetManifestResourceNames();
					foreach (var resourceName in resourceNames) {
						if (resourceName.EndsWith("NLog.config")) {
							using (var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName))
							using (var reader = XmlReader.Create(stream)) {
								var config = new XmlLoggingConfiguration(reader, null);
								LogManager.Configuration = config;
							}
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Matches the Logger methods that take a format string and one string argument, so one
		/// call site serves every level.
		/// </summary>
		private delegate void MessageMethod(string format, string arg1);

		/// <summary>
		/// Returns the logger method for the level and reports whether that level is enabled.
		/// DebugInfo shares the Debug level, and an unknown value falls back to Error.
		/// </summary>
		private static MessageMethod GetMessageMethodByMessageType(MessageType messageType, Logger logger, out bool isLoggingEnabled) {
			switch (messageType) {
				case MessageType.Debug:
					isLoggingEnabled = logger.IsDebugEnabled;
					return new MessageMethod(logger.Debug);
				case MessageType.Info:
					isLoggingEnabled = logger.IsInfoEnabled;
					return new MessageMethod(logger.Info);
				case MessageType.Warn:
					isLoggingEnabled = logger.IsWarnEnabled;
					return new MessageMethod(logger.Warn);
				case MessageType.Error:
					isLoggingEnabled = logger.IsErrorEnabled;
					return new MessageMethod(logger.Error);
				case MessageType.Fatal:
					isLoggingEnabled = logger.IsFatalEnabled;
					return new MessageMethod(logger.Fatal);
				case MessageType.Trace:
					isLoggingEnabled = logger.IsTraceEnabled;
					return new MessageMethod(logger.Trace);
				case MessageType.DebugInfo:
					isLoggingEnabled = logger.IsDebugEnabled;
					return new MessageMethod(logger.Debug);
				default:
					isLoggingEnabled = logger.IsErrorEnabled;
					return new MessageMethod(logger.Error);
			}
		}

		/// <summary>
		/// On a hit, TryGetValue avoids creating a logger. On a miss, LogManager.GetLogger runs
		/// before GetOrAdd, and GetOrAdd keeps whichever instance was stored first.
		/// </summary>
		private static Logger GetLoggerByType(Type typeOfCaller) {
			var loggerType = typeOfCaller ?? typeof(Log);
			Logger logger = null;
			if (!loggers.TryGetValue(loggerType, out logger)) {
				logger = loggers.GetOrAdd(loggerType, LogManager.GetLogger(loggerType.FullName));
			}
			return logger;
		}
		/// <summary>
		/// All public logging methods end here. The empty catch swallows any exception inside, so a
		/// logging failure does not reach the caller.
		/// </summary>
		private static void LogMessage(MessageType messageType,
			string messageToLog,
			Exception exception,
			Type typeOfCaller = null,
			string memberName = "",
			string sourceFilePath = "",
			int sourceLineNumber = 0,
			params object[] args) {

			try {
				if (suspendLogging > 0) {
					return;
				}

				// Checked without a lock first, so the common case skips EnsureConfig's lock.
				if (LogManager.Configuration == null) {
					EnsureConfig();
				}

				var logger = GetLoggerByType(typeOfCaller);

				bool isLoggingEnabled;
				MessageMethod messageMethod = GetMessageMethodByMessageType(messageType, logger, out isLoggingEnabled);

				// ThrottleLogging is read before the enabled check, so every call reaching here
				// counts toward the per-minute limit, disabled levels included.
				if (ThrottleLogging || !isLoggingEnabled) {
					return;
				}

				// The same id goes into exception.Data and the Guid context value, linking a
				// caught exception to its log entry.
				var callId = Guid.NewGuid();
				if (exception != null)
					exception.Data["Guid"] = callId;

				var assembly = Assembly.GetExecutingAssembly();
				Assembly topMostAssembly = null;

				// Walks frames from the innermost outward and stops at the first method outside
				// this assembly. If every frame is inside it, the outermost frame's assembly is
				// used.
				var stackTrace = new StackTrace();
				for (int i = 0; i < stackTrace.FrameCount; i++) {
					topMostAssembly = stackTrace.GetFrame(i).GetMethod().Module.Assembly;

					if (topMostAssembly != assembly)
						break;
				}
				var assemblyNameParts = topMostAssembly.FullName.Split(',');
				MappedDiagnosticsContext.Set("AssemblyVersion", assemblyNameParts[1].Substring(9));
				MappedDiagnosticsContext.Set("AssemblyName", assemblyNameParts[0]);

				// Keeps the part after the last backslash, so a path ending in '\Orders\Pay.cs'
				// gives 'Pay.cs'. Null becomes '\', which gives an empty name.
				var path = sourceFilePath ?? @"\";
				MappedDiagnosticsContext.Set("Source", path.Substring(path.LastIndexOf('\\') + 1));

				MappedDiagnosticsContext.Set("Line", sourceLineNumber.ToString());
				MappedDiagnosticsContext.Set("MemberName", XmlSerializers.ConvertForBody(memberName.ToNonNullString()));

				MappedDiagnosticsContext.Set("Guid", callId.ToString());
				MappedDiagnosticsContext.Set("Type", typeOfCaller != null ? XmlSerializers.ConvertForBody(typeOfCaller.Name.ToNonNullString()) : "");

				// Inside a WCF operation the client's 'address:port' is recorded and User is left
				// empty. Outside one, IPAddress is empty and User is the current Windows identity.
				OperationContext oc = OperationContext.Current;
				if (oc != null) {
					MessageProperties properties = oc.IncomingMessageProperties;
					var endpointProperty = properties[RemoteEndpointMessageProperty.Name] as RemoteEndpointMessageProperty;
					MappedDiagnosticsContext.Set("IPAddress", endpointProperty != null ? endpointProperty.Address + ":" + endpointProperty.Port : "");
					MappedDiagnosticsContext.Set("User", "");
				} else {
					MappedDiagnosticsContext.Set("IPAddress", "");
					MappedDiagnosticsContext.Set("User", System.Security.Principal.WindowsIdentity.GetCurrent().Name);
				}

				string exceptionString = exception == null ? "" : Environment.NewLine + "\t\t" +
							exception.ToXml(false);

				MappedDiagnosticsContext.Set("Exception", exceptionString);

				// Format runs only when args are given, so braces in a plain message are kept as
				// they are; 'Paid {0}' with args {5} gives 'Paid 5'.
				var message = args == null || args.Length == 0 ? messageToLog : string.Format(messageToLog, args);
				// Masking must come before encryption, because the encrypted text can no longer be
				// searched.
				message = message.MaskPassword();
				if (RequireLogEncryption)
					message = localCryptographer.Value.Encrypt(message);

				// NLog's mapped diagnostics context is per thread, so values set once in the
				// static constructor are set again here for the writing thread.
				MappedDiagnosticsContext.Set("LogPathName", logPathName);
				MappedDiagnosticsContext.Set("OS", osInfo);
				MappedDiagnosticsContext.Set("LoadedAssemblies", loadedAssemblies);
				MappedDiagnosticsContext.Set("TopAssemblyVersion", topAssemblyVersion);
				MappedDiagnosticsContext.Set("TopAssemblyName", topAssemblyName);

				MappedDiagnosticsContext.Set("Encrypt", RequireLogEncryption.ToString());

				// The tracker receives the same masked and possibly encrypted message that the log
				// gets.
				if (SendTrackerMessage != null) {
					try {
						var source = MappedDiagnosticsContext.Get("Source") + ":" + MappedDiagnosticsContext.Get("Line");
						var method = MappedDiagnosticsContext.Get("MemberName");
						SendTrackerMessage(message, exceptionString, messageType.ToString(), source, method);
					} catch (Exception ex) {
						// A tracker failure is recorded in the entry itself: the text gets an
						// error prefix and the entry is written at Fatal.
						message = "*** MSMQ Error: " + ex.Message + " *** " + message;
						messageType = MessageType.Fatal;
						messageMethod = GetMessageMethodByMessageType(messageType, logger, out isLoggingEnabled);
					}
				}

				// Text containing '<', '>' or '&' is wrapped in a CDATA section so it is not read
				// as markup.
				if (message.IndexOfAny(new char[] { '<', '>', '&' }) >= 0) {
					messageMethod("<![CDATA[{0}]]>", message);
					
				} else {
					messageMethod("{0}", message);
				}

				// The console gets the final text, which is encrypted when RequireLogEncryption is
				// set.
				if (showOnConsole)
					Console.WriteLine(message);
			}
			catch {
			}
		}

		private enum MessageType {Trace, Debug, DebugInfo, Info, Warn, Error, Fatal}
	}
}
