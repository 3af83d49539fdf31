/*
 * Gathers identity details about the running application once, in the static constructor, and
 * offers a few process-wide WPF helpers. The constructor picks an assembly (the entry assembly, or
 * one found on the call stack) and stores it as TopMostSellazaAssembly. It then derives Name,
 * Title, Product and Version from that assembly's name and attributes, while ProjectDirectory
 * comes from the assembly that holds this class. IsBusy shows the wait cursor and clears itself
 * once the dispatcher goes idle. IsBusy and Shutdown use Application.Current, so they need a
 * running WPF application.
 */
using System.Collections.Specialized;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using System.Diagnostics;
using System.Collections.Generic;
using System;

namespace Sellaza.Epayment.Common.Module
{
    public static class ApplicationHelper
    {
        public static volatile bool IsRunning;

        static ApplicationHelper()
        {
            // GetEntryAssembly returns null when the process was not started from a managed
            // executable. The loop then walks outward from this constructor. It keeps the last
            // assembly of an unbroken run of "Sellaza." modules and stops at the first other
            // frame.
            Assembly entryAssembly = Assembly.GetEntryAssembly();
            if (entryAssembly == null)
            {
                StackTrace stackTrace = new StackTrace();
                for (int index = 0; index < stackTrace.FrameCount; index++)
                {
                    MethodBase method = stackTrace.GetFrame(index).GetMethod();
                    if (!method.Module.Name.StartsWith("Sellaza."))
                    {
                        break;
                    }
                    entryAssembly = method.Module.Assembly;
                }
            }
            TopMostSellazaAssembly = entryAssembly;

            object[] titleAttributes = entryAssembly.GetCustomAttributes(typeof(AssemblyTitleAttribute), true);
            object[] productAttributes = entryAssembly.GetCustomAttributes(typeof(AssemblyProductAttribute), true);
            object[] fileVersionAttributes = entryAssembly.GetCustomAttributes(typeof(AssemblyFileVersionAttribute), true);
            Name = entryAssembly.GetName().Name;
            // Unlike the other values, this uses the assembly containing ApplicationHelper, not
            // the entry assembly. CodeBase is a file URI, and LocalPath turns it into a plain path
            // before the file name is cut off.
            ProjectDirectory = Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath);

            // Title comes from the attribute only when exactly one is found. Zero or several fall
            // back to the assembly's simple name, the same value as Name.
            if (titleAttributes.Length == 1)
            {
                Title = ((AssemblyTitleAttribute)titleAttributes[0]).Title;
            }
            else
            {
                Title = entryAssembly.GetName().Name;
            }

            if (productAttributes.Length >= 1)
            {
                Product = ((AssemblyProductAttribute)productAttributes[0]).Product;
            }
            else
            {
                Product = "";
            }

            global::System.Version assemblyVersion = entryAssembly.GetName().Version;
            if (assemblyVersion != null && assemblyVersion != new global::System.Version(0, 0, 0, 0))
            {
                Version = assemblyVersion.ToString();
            }
            else if (fileVersionAttributes.Length >= 1)
            {
                Version = ((AssemblyFileVersionAttribute)fileVersionAttributes[0]).Version;
            }
            else
            {
                Version = "";
            }
        }

        public static string Name { get; private set; }

        public static string ProjectDirectory { get; private set; }

        public static string Title { get; private set; }

        public static string Product { get; private set; }

        public static string Version { get; private set; }

        public static NameValueCollection ConfigParams { get; set; }

        /// <summary>
        /// Replaces ConfigParams with a new collection sized to the dictionary and copies every
        /// pair. A null argument throws on Count before ConfigParams changes.
        /// </summary>
        public static void SetConfigParams(IDictionary<string, string> initParams)
        {
            ConfigParams = new NameValueCollection(initParams.Count);
            foreach (var initParam in initParams)
            {
                ConfigParams.Add(initParam.Key, initParam.Value);
            }
        }

        static bool isBusy;
        static DispatcherTimer busyTimer;
        public static bool IsBusy
        {
            get { return isBusy; }
            set
            {
                // Assigning the current value does nothing, so one timer exists per busy period,
                // and it is stopped only when one is running.
                if (value != isBusy)
                {
                    if (value)
                    {
                        Mouse.OverrideCursor = Cursors.Wait;
                        // This constructor starts the timer at once. With a zero interval and
                        // ApplicationIdle priority, its tick runs as soon as the dispatcher has no
                        // higher-priority work, so the wait cursor lasts until pending UI work is
                        // done.
                        busyTimer = new DispatcherTimer(TimeSpan.FromSeconds(0), DispatcherPriority.ApplicationIdle, busyTimer_Tick, Application.Current.Dispatcher);
                    }
                    else
                    {
                        busyTimer.Stop();
                        busyTimer = null;
                        Mouse.OverrideCursor = null;
                    }
                    isBusy = value;
                }
            }
        }

        /// <summary>
        /// The first tick ends the busy state, and the IsBusy setter then stops and discards the
        /// timer.
        /// </summary>
        static void busyTimer_Tick(object sender, EventArgs e)
        {
            IsBusy = false;
        }

        /// <summary>
        /// Top most assembly of the Sellaza namespace on the call stack, or the entry assembly if there is one.
        /// </summary>
        public static Assembly TopMostSellazaAssembly { get; private set; }

        public static void Shutdown(int exitCode = 0)
        {
            Application.Current.Shutdown(exitCode);
        }
    }
}
