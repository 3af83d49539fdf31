using Sellaza.Epayment.DotNetExtensions;
using Sellaza.Epayment.DotNetExtensions.Exceptions;
using Sellaza.Epayment.DotNetExtensions.Interfaces;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;
using System.Xml;
using System.Diagnostics;

namespace Sellaza.Epayment.Common.Module
{
    /// <summary>
    /// Logger that can be used from any module. The logging methods do not write anything.
    /// </summary>
    public class Logger : ILogger
    {
        /// <summary>
        /// One Logger per thread, so Instance returns a different object on each thread.
        /// </summary>
        private static readonly ThreadLocal<Logger> instance = new ThreadLocal<Logger>();
        public static Logger Instance
        {
            get
            {
                if (!instance.IsValueCreated)
                    instance.Value = new Logger();
                return instance.Value;
            }
        }

        public void Debug(string messageToLog, Exception exception, Type typeOfCaller = null, string memberName = "", string sourceFilePath = "", int sourceLineNumber = 0, params object[] args)
        { }

        public void Debug(string messageToLog, Type typeOfCaller = null, string memberName = "", string sourceFilePath = "", int sourceLineNumber = 0, params object[] args)
        { }

        public void DebugInfo(string messageToLog, Exception exception, Type typeOfCaller = null, string memberName = "", string sourceFilePath = "", int sourceLineNumber = 0, params object[] args)
        { }

        public void DebugInfo(string messageToLog, Type typeOfCaller = null, string memberName = "", string sourceFilePath = "", int sourceLineNumber = 0, params object[] args)
        { }

        public void Error(string messageToLog, Exception exception, Type typeOfCaller = null, string memberName = "", string sourceFilePath = "", int sourceLineNumber = 0, params object[] args)
        { }

        public void Error(string messageToLog, Type typeOfCaller = null, string memberName = "", string sourceFilePath = "", int sourceLineNumber = 0, params object[] args)
        { }

        public void Event(string message)
        { }

        public void Exception(string message, Exception ex, string memberName = "", string sourceFilePath = "", int sourceLineNumber = 0)
        { }

        public void Exception(Exception ex, string memberName = "", string sourceFilePath = "", int sourceLineNumber = 0)
        { }

        public void Fatal(string messageToLog, Exception exception, Type typeOfCaller = null, string memberName = "", string sourceFilePath = "", int sourceLineNumber = 0, params object[] args)
        { }

        public void Fatal(string messageToLog, Type typeOfCaller = null, string memberName = "", string sourceFilePath = "", int sourceLineNumber = 0, params object[] args)
        { }

        public void Flush()
        { }

        public void Info(string messageToLog, Exception exception, Type typeOfCaller = null, string memberName = "", string sourceFilePath = "", int sourceLineNumber = 0, params object[] args)
        { }

        public void Info(string messageToLog, Type typeOfCaller = null, string memberName = "", string sourceFilePath = "", int sourceLineNumber = 0, params object[] args)
        { }

        public void Info(string message, string objectDescription, string memberName = "", string sourceFilePath = "", int sourceLineNumber = 0)
        { }

        public void Info(string message, object obj, string memberName = "", string sourceFilePath = "", int sourceLineNumber = 0)
        { }

        public void Trace(string messageToLog, Exception exception, Type typeOfCaller = null, string memberName = "", string sourceFilePath = "", int sourceLineNumber = 0, params object[] args)
        { }

        public void Trace(string messageToLog, Type typeOfCaller = null, string memberName = "", string sourceFilePath = "", int sourceLineNumber = 0, params object[] args)
        { }

        public void Warn(string messageToLog, Exception exception, Type typeOfCaller = null, string memberName = "", string sourceFilePath = "", int sourceLineNumber = 0, params object[] args)
        { }

        public void Warn(string messageToLog, Type typeOfCaller = null, string memberName = "", string sourceFilePath = "", int sourceLineNumber = 0, params object[] args)
        { }

        public void WcfTrace(string message, string operationName, object[] inputs, object[] outputs, object returnVale, double duration, Guid correlationId = new Guid(), string moduleName = null)
        { }

        /// <summary>
        /// Returns the log directory, with a subdirectory named after the application underneath.
        /// The directory is looked up in this order:
        /// 
        /// 1. The "LogDirectory" application setting. This directory is created if needed and returned at once.
        /// 2. The LogDirectory entry of the PaymentSuite.config in the Melbetra folder of the roaming application data,
        ///    or that folder itself if there is no such entry.
        /// 3. The temp directory.
        /// 
        /// If the chosen directory is not writeable, the current directory is used instead.
        /// The directory is created and made writeable for everybody. Problems found on the way are
        /// returned in exceptions and written to a temp file.
        /// </summary>
        public static string GetLogDirectory(out List<Exception> exceptions)
        {
            string logDirectory = null;
            string appDataDir = null;
            // The application name, appended as a subfolder to whichever directory is chosen.
            string applicationName = ApplicationHelper.Name;
            exceptions = new List<Exception>();

            // 1. If the WPF client configruation has a path given. 
            object configuredLogDirectory = ConfigurationManager.AppSettings.Get("LogDirectory"); 
            // A configured directory is used without probing and without access changes. A failure
            // to create it throws to the caller instead of being collected. A relative value
            // resolves against the current directory.
            if (configuredLogDirectory != null)
            {
                logDirectory = Path.Combine(configuredLogDirectory.ToString(), applicationName);
                if (!Directory.Exists(logDirectory))
                {
                    Directory.CreateDirectory(logDirectory);
                }
                return logDirectory;
            }

            // 2. Get application data ...\Roaming
            try
            {
                appDataDir = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            }
            catch (Exception exc)
            {
                exceptions.Add(new Exception("GetLogDirectory: Getting ApplicationData folder failed", exc));
            }

            // .. and test the directory, as best we can
            if ((appDataDir.IsVisible()) && (ProbeDirectory(appDataDir) == false))
            {
                exceptions.Add(new Exception("GetLogDirectory: AppData not writeable"));
                appDataDir = null;
            }

            // Get Application Data data
            if (appDataDir.IsVisible())
            {
                try
                {
                    string sellaza = Path.Combine(appDataDir, "Melbetra");
                    // Default used when the config file or its LogDirectory entry is missing.
                    logDirectory = Path.Combine(sellaza, applicationName); // default
                    string configPath = Path.Combine(sellaza, "PaymentSuite.config");

                    XmlDocument xdoc = new XmlDocument();
                    // With no resolver, DTDs and external entities in the file are not fetched.
                    xdoc.XmlResolver = null;
                    if (File.Exists(configPath))
                    {
                        xdoc.Load(configPath);

                        // Matches the first Logging/LogDirectory element at any depth. FirstChild
                        // is expected to be the text node. If it is an element, its Value is null,
                        // Path.Combine throws, and the catch below falls back to Temp.
                        var node = xdoc.SelectSingleNode("//Logging/LogDirectory");
                        if (node != null)
                        {
                            var textNode = node.FirstChild;
                            if (textNode != null)
                            {
                                logDirectory = Path.Combine(textNode.Value, applicationName);
                            }
                        }
                    }
                }
                catch (Exception exc)
                {
                    exceptions.Add(new Exception("GetLogDirectory: Directory AppData failed. Trying Temp.", exc));
                    // Clearing logDirectory sends any failure in this block to the Temp directory.
                    logDirectory = null;
                }
            }

            // Use Temp Directory if nothing else is available
            if (logDirectory.IsInvisible()) { logDirectory = Path.Combine(Path.GetTempPath(), applicationName); }

            // Verify the path is writeable by probing it
            if (!ProbeDirectory(logDirectory))
            {
                exceptions.Add(new Exception(string.Format("GetLogDirectory: Writing to '{0}' failed. Fallback to current directory.", logDirectory)));
                logDirectory = ".";
            }

            // Needed because ProbeDirectory removes a folder it created. Failures here are
            // recorded, but logDirectory is still returned.
            try
            {
                Directory.CreateDirectory(logDirectory);
                SetFullAccessForEverybody(logDirectory);
            }
            catch (Exception exc)
            {
                exceptions.Add(new Exception(String.Format("GetLogDirectory: Creating '{0}' failed", logDirectory), exc));
            }

            if (exceptions.Count > 0)
            {
                // Each call with problems writes to a new temp file, and nothing here deletes it.
                string tempFile = Path.GetTempFileName();
                foreach (Exception exc in exceptions)
                {
                    File.AppendAllText(tempFile, exc.ToText(null, true, true));
                }
            }

            return logDirectory;
        }

        /// <summary>
        /// Returns true if a file can be written in the path. The probe file is deleted afterwards.
        /// A folder created only for the probe is removed again, unless it is not empty by then.
        /// </summary>
        static bool ProbeDirectory(string path)
        {
            bool createdDirectory = false;
            try
            {
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                    createdDirectory = true;
                }

                // The tick count keeps the name from colliding with an existing file.
                string probeFile = Path.Combine(path, "CheckDirectory_" + DateTime.Now.Ticks);
                try
                {
                    File.WriteAllText(probeFile, "TestLogOutput");
                    return true;
                }
                catch
                {
                    return false;
                }
                finally
                {
                    // If this delete throws after a successful write, the outer catch replaces the
                    // pending true with false. File.Delete does not throw for a missing file, so a
                    // failed write still returns false without another exception.
                    File.Delete (probeFile);
                }
            }
            catch
            {
                return false;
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
                    {
                        // ignore
                    }
                }
            }
        }

        /// <summary>
        /// Gives access to every user of our services to create log files even within the Program Files directory
        /// </summary>
        static void SetFullAccessForEverybody(string path)
        {
            // WorldSid is the Everyone group. Both inherit flags without propagation limits apply Modify
            // to the folder itself and to files and subfolders created inside. Changing the ACL
            // needs the right to do so and throws otherwise; GetLogDirectory catches that.
            IdentityReference identity = new SecurityIdentifier(WellKnownSidType.WorldSid, null);

            FileSystemAccessRule fileSystemAccessRule = new FileSystemAccessRule(identity, FileSystemRights.Modify,
                InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit, PropagationFlags.None,
                AccessControlType.Allow);

            DirectorySecurity directorySecurity = new DirectoryInfo(path).GetAccessControl();
            directorySecurity.AddAccessRule(fileSystemAccessRule);
            new DirectoryInfo(path).SetAccessControl(directorySecurity);
        }
    }
}
