/*
 * Starts the reader UI and applies a per-reader-model single-instance check. OnStartup registers
 * string resources, attaches the exception handler, and only if ReadyForTheStart passes loads
 * settings (which set the thread culture) before building and showing the main window. The
 * "ReaderModel" app setting selects which named mutex ReadyForTheStart creates and which one
 * OnExit releases. Startup faults are thrown as ArgumentedException with an
 * ExceptionModelSelection argument. The dispatcher handler reads that selection to decide between
 * continuing and shutting down.
 */
namespace Sellaza.Epayment.Reader.UI
{
    using System;
    using System.Configuration;
    using System.Globalization;
    using System.Threading;
    using System.Windows;
    using System.Windows.Threading;


    using Sellaza.Epayment.Common.Module;
    using Sellaza.Epayment.Common.UI.Extensions;
    using Sellaza.Epayment.Common.UI.PresentationModels;
    using Sellaza.Epayment.DotNetExtensions.Exceptions;
    using Sellaza.Epayment.Reader.Library;
    using Sellaza.Epayment.Reader.UI.PresentationModels;
    using Sellaza.Epayment.Reader.UI.Resources;
    using Sellaza.Epayment.Reader.UI.Views;


    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App
    {
        public static System.Threading.Mutex Mutex;


        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            // Set the resources to use
            ResxExtension.SetResourceManager("Reader", StringResources.ResourceManager);
            ResxExtension.SetResourceManager("Common.UI", Common.UI.Resources.StringResources.ResourceManager);

            // Set Value that the application is running
            ApplicationHelper.IsRunning = true;

            // Attached before ReadyForTheStart so its ArgumentedException, which carries
            // ApplicationShutdown, is shown and ends the application through this handler.
            this.DispatcherUnhandledException += this.App_DispatcherUnhandledException;

            if (this.ReadyForTheStart())
            {
                // Settings load first so the culture is set before any view is constructed.
                this.LoadSettingsFile();
                
                // Show main window
                Current.MainWindow = new MainWindowView();
                // The splash screen comes after MainWindow is assigned but before its model is
                // created and the window is shown.
                ShowSplashScreen();
                Current.MainWindow.DataContext = new MainWindowModel();
                Current.MainWindow.Show();
            }
        }


        private static void ShowSplashScreen()
        {
            // With the setting off, no splash view is created.
            if (ReaderApplicationSettings.Instance.ShowSplashScreen)
            {
                SplashScreenView splashScreenView = new SplashScreenView();
                splashScreenView.ShowFor(SplashScreenModel.GetSplashScreenTime());
            }
        }


        /// <summary>
        /// Releases the mutex created at startup for the configured reader model; for any other
        /// model nothing is released.
        /// </summary>
        protected override void OnExit(ExitEventArgs e)
        {
            base.OnExit(e);

            if (ConfigurationManager.AppSettings.Get("ReaderModel") == "SELLAZA.PayPen II")
            {
                PresentationModels.Helper.DeleteSellazaPayPenIIMutex();
            }

            if (ConfigurationManager.AppSettings.Get("ReaderModel") == "SELLAZA.G400")
            {
                PresentationModels.Helper.DeleteSellazaG400Mutex();
            }
        }


        /// <summary>
        /// Returns false only after requesting shutdown when the model's mutex cannot be created;
        /// throws when an old PayPen is running or the settings folder is missing; otherwise true.
        /// Models other than the two named ones skip the mutex checks but still need the settings
        /// folder.
        /// </summary>
        private bool ReadyForTheStart()
        {
            if (ConfigurationManager.AppSettings.Get("ReaderModel") == "SELLAZA.PayPen II")
            {
                if(!PresentationModels.Helper.CreateSellazaPayPenIIMutex())
                {
                    Current.Shutdown();
                    return false;
                }

                if (PresentationModels.Helper.IsSellazaPayPenOpen())
                {
                    throw new ArgumentedException(
                        "An old version of SELLAZA.PayPen is already running on your computer",
                        new[] { new Sellaza.Epayment.DotNetExtensions.Argument("ExceptionModelSelection", ExceptionModelSelection.ApplicationShutdown) });
                }
            }
            else if (ConfigurationManager.AppSettings.Get("ReaderModel") == "SELLAZA.G400")
            {
                if(!PresentationModels.Helper.CreateSellazaG400Mutex())
                {
                    Current.Shutdown();
                    return false;
                }
            }

            if (!PresentationModels.Helper.SettingsFolderExists())
            {
                throw new ArgumentedException(
                   string.Format("The data directory could not be created: {0}", Constants.DataDirectory),
                   new[] { new Sellaza.Epayment.DotNetExtensions.Argument("ExceptionModelSelection", ExceptionModelSelection.ApplicationShutdown) });
            }

            return true;
        }


        private void LoadSettingsFile()
        {
            // Settings laden (early)
            var settings = ReaderApplicationSettings.Load();
            // Subscribed so later language changes re-apply the culture through the same method.
            settings.ProgramLanguageChanged += SetLanguageToCurrentThread;
            // Enum.Parse throws if the stored key names no ProgramLanguage member.
            SetLanguageToCurrentThread((ProgramLanguage)Enum.Parse(typeof(ProgramLanguage), settings.ProgramLanguageKey));
            // Runs after the culture is set, so the basic data loads under the chosen language.
            settings.LoadBasicData();
        }


        private static void SetLanguageToCurrentThread(ProgramLanguage programLanguage)
        {
            // Fallback for any language not matched below; for example Deutsch gives "de", while
            // an unlisted value keeps "de-CH".
            string culture = "de-CH";
            switch (programLanguage)
            {
                case ProgramLanguage.Deutsch:
                    culture = "de";
                    break;
                case ProgramLanguage.Français:
                    culture = "fr";
                    break;
                case ProgramLanguage.Italiano:
                    culture = "it";
                    break;
                case ProgramLanguage.English:
                    culture = "en";
                    break;
            }

            var ci = new CultureInfo(culture);
            // The defaults cover threads created later, and the two lines below change the already
            // running UI thread.
            CultureInfo.DefaultThreadCurrentCulture = ci;
            CultureInfo.DefaultThreadCurrentUICulture = ci;
            Thread.CurrentThread.CurrentCulture = ci;
            Thread.CurrentThread.CurrentUICulture = ci;
        }


        /// <summary>
        /// Default exception handler when nothing else is installed
        /// </summary>
        private void App_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            // Log in any case
            Library.Readers.Helper.Log.Exception(e.Exception);

            // Continue is the default; only an ArgumentedException whose Data holds an
            // ExceptionModelSelection under this key overrides it.
            ExceptionModelSelection exceptionModelSelection = ExceptionModelSelection.ApplicationContinue;
            if (e.Exception is ArgumentedException && ((ArgumentedException)e.Exception).Data.Contains("ExceptionModelSelection") && ((ArgumentedException)e.Exception).Data["ExceptionModelSelection"] is ExceptionModelSelection)
            {
                exceptionModelSelection = (ExceptionModelSelection)((ArgumentedException)e.Exception).Data["ExceptionModelSelection"];
            }

            PresentationModels.Helper.ShowExceptionLowLevel(e.Exception, exceptionModelSelection);

            // Continue marks the exception handled so the dispatcher keeps running; Shutdown
            // leaves Handled unset and ends the application.
            switch (exceptionModelSelection)
            {
                case ExceptionModelSelection.ApplicationContinue:
                    e.Handled = true;
                    break;

                case ExceptionModelSelection.ApplicationShutdown:
                    Current.Shutdown();
                    break;
            }
        }
    }
}
