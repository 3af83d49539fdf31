/*
 * Drives the first-run configuration dialog, where the user picks payment software as a Kreditor
 * and then runs a trial scan, goes on, or quits. The selection is written straight into
 * ReaderApplicationSettings.PayablesSoftwareKey. The help command's IsEnabled follows whether the
 * selected Kreditor has a HelpPDFname, kept current through the PayablesSoftwareChanged event
 * subscribed in InitModel. TrialScan and Next both mark the first steps as done, store the
 * selection as the only preferred software, re-sort the list and save. TrialScan then opens a
 * TestCenterView, while Next may show registration. Quit calls CloseWindow(true) and the other two
 * call CloseWindow(false).
 */
using System.Collections.ObjectModel;
using System.Drawing.Imaging;
using System.Threading.Tasks;
using Sellaza.Epayment.Common.Constants;

using Sellaza.Epayment.Reader.UI.Events;
using Sellaza.Epayment.Reader.UI.Properties;
using Sellaza.Epayment.Reader.UI.Utils;
using Sellaza.Epayment.Reader.UI.Views;
using Sellaza.Epayment.Reader.Library;
using Sellaza.Epayment.Common.Module;
using System.Windows;
using Sellaza.Epayment.Reader.UI.Resources;
using System.Windows.Forms;

namespace Sellaza.Epayment.Reader.UI.PresentationModels
{
    public class FirstStepSoftwareModel : PresentationModelReaderBase
    {
        /// <summary>
        /// The flag is true only from Quit; TrialScan and Next pass false.
        /// </summary>
        public delegate void CloseWindowDelegate(bool closeApplication);
        public CloseWindowDelegate CloseWindow;

        #region P
        public string Title
        {
            get { return string.Format(Resources.StringResources.ConfigurationTitle, ReaderApplicationSettings.Instance.ActiveReaderSelectedValue); }
        }

        #region ModuleFunctionPaymentSoftwareHelp
        /// <summary>
        /// Null until InitModel runs, so the view should call InitModel before binding the help
        /// button.
        /// </summary>
        public ModuleFunctionItem ModuleFunctionPaymentSoftwareHelp { get; set; }

        #endregion

        /// <summary>
        /// Exposes the settings singleton itself so the view can bind directly to its members.
        /// </summary>
        public ReaderApplicationSettings Settings
        {
            get { return ReaderApplicationSettings.Instance; }
        }
        public string SoftwareIntroductionText
        {
            get { return string.Format(Resources.StringResources.SoftwareIntroductionText, ReaderApplicationSettings.Instance.ActiveReaderSelectedValue); }
        }
        public string SoftwareImportantText
        {
            // The resource takes two placeholders, and both receive the same active reader value.
            get { return string.Format(Resources.StringResources.SoftwareImportantText, ReaderApplicationSettings.Instance.ActiveReaderSelectedValue, ReaderApplicationSettings.Instance.ActiveReaderSelectedValue); }
        }
        public string SoftwareExampleText
        {
            get { return Resources.StringResources.SoftwareExampleText; }
        }

        public byte[] IconBspDemoBank
        {
            // Converts the bitmap resource to BMP bytes anew on every read.
            get { return Helper.ImageToByteArray(Resources.IconResources.BspDemoBank, ImageFormat.Bmp); }
        }

        #region Commands
        private ObservableCollection<ModuleFunctionItem> commands;
        public ObservableCollection<ModuleFunctionItem> Commands
        {
            get { return commands; }
            set
            {
                if (value != commands)
                {
                    commands = value;
                    NotifyPropertyChanged("Commands");
                }
            }
        }
        #endregion
        #endregion

        public FirstStepSoftwareModel()
        {
            commands = new ObservableCollection<ModuleFunctionItem>();
            commands.Add(new ModuleFunctionItem { Task = TrialScan, Title = Resources.StringResources.TrialScan, Visibility = Visibility.Visible });
            commands.Add(new ModuleFunctionItem { Task = Next, Title = Common.UI.Resources.StringResources.Next, Visibility = Visibility.Visible });
            commands.Add(new ModuleFunctionItem { Task = Quit, Title = Common.UI.Resources.StringResources.Cancel, Visibility = Visibility.Visible });
            IsReadOnly = true;
        }

        public void InitModel()
        {
            // A new help item is created on each InitModel call, enabled according to the
            // selection at that moment.
            ModuleFunctionPaymentSoftwareHelp = new ModuleFunctionItem
            {
                Title = Common.UI.Resources.StringResources.Help,
                Task = PaymentSoftwareHelp,
                IsEnabled = HasPayablesSoftwareSelectedItemHelp()
            };

            // Subscribed after the help item is assigned, so the handler never meets a null item;
            // each further InitModel call adds another subscription.
            ReaderApplicationSettings.Instance.PayablesSoftwareChanged += PayablesSoftwareChanged;

            // The help item is set through an auto-property that raises nothing, so this
            // notification is what lets the binding see it.
            NotifyPropertyChanged("ModuleFunctionPaymentSoftwareHelp");
            NotifyPropertyChanged("Title");
        }

        private void PayablesSoftwareChanged()
        {
            // Updates the existing item in place instead of replacing it, so no
            // ModuleFunctionPaymentSoftwareHelp notification is raised.
            ModuleFunctionPaymentSoftwareHelp.IsEnabled = HasPayablesSoftwareSelectedItemHelp();
        }

        private bool HasPayablesSoftwareSelectedItemHelp()
        {
            // False when no Kreditor is selected or its HelpPDFname is null or empty; for example,
            // a selected Kreditor with an empty name gives a disabled button.
            return ReaderApplicationSettings.Instance.PayablesSoftwareSelectedKreditor != null && !string.IsNullOrEmpty(ReaderApplicationSettings.Instance.PayablesSoftwareSelectedKreditor.HelpPDFname);
        }

        private async Task PaymentSoftwareHelp(ModuleFunctionItem moduleFunctionItem)
        {
            // Repeats the enable check so an invocation while the selection has no help does
            // nothing.
            if (ReaderApplicationSettings.Instance.PayablesSoftwareSelectedKreditor != null && !string.IsNullOrEmpty(ReaderApplicationSettings.Instance.PayablesSoftwareSelectedKreditor.HelpPDFname))
            {
                Helper.ShowInBrowser(ReaderApplicationSettings.Instance.PayablesSoftwareSelectedKreditor.HelpPDFname);
            }
        }

        #region PayablesSoftwareSelectedItem
        /// <summary>
        /// The getter reads PayablesSoftwareSelectedKreditor from the settings, while the setter
        /// writes only PayablesSoftwareKey from value.Name. What the getter returns therefore
        /// depends on how the settings map that key.
        /// </summary>
        public Kreditor PayablesSoftwareSelectedItem
        {
            get
            {
                return ReaderApplicationSettings.Instance.PayablesSoftwareSelectedKreditor;
            }
            set
            {
                // Null and an unchanged name are ignored. The change is not saved here; TrialScan
                // and Next save it, Quit does not.
                if (value != null && ReaderApplicationSettings.Instance.PayablesSoftwareKey != value.Name)
                {
                    ReaderApplicationSettings.Instance.PayablesSoftwareKey = value.Name;
                    NotifyPropertyChanged("PayablesSoftwareSelectedItem");
                }
            }
        }
        #endregion

        #region Commands

        /// <summary>
        /// Only closes, asking the view to end the application; no settings are saved here.
        /// </summary>
        private async Task Quit(ModuleFunctionItem moduleFunctionItem)
        {
            if (CloseWindow != null)
            {
                CloseWindow(true);
            }
        }

        private async Task TrialScan(ModuleFunctionItem moduleFunctionItem)
        {
            // Both flags are set before Save so they are persisted. ShowMainWindowAfterFirstSteps
            // is what RegistrationModel.ShowMainWindowAfterFirstSteps checks before showing the
            // main window again.
            ReaderApplicationSettings.Instance.DoneFirstSteps = true;
            ReaderApplicationSettings.Instance.ShowMainWindowAfterFirstSteps = true;

            // remember the selected software as preferred item
            ObservableCollection<Kreditor> softwareList = new ObservableCollection<Kreditor>();
            softwareList.Add(PayablesSoftwareSelectedItem);
            // Replaces the preferred list with a single entry holding the current selection.
            ReaderApplicationSettings.Instance.PreferredPaymentSoftwareSelectedList = softwareList;
            // reorder the software list by the preferred selection
            ReaderApplicationSettings.Instance.SortPayablesSoftwareList();
            // Saved after sorting, so the flags, the preferred list and the new order reach Save
            // together.
            ReaderApplicationSettings.Instance.Save();

            // Opens the test centre in its "TestScan" mode before this dialog is closed.
            TestCenterView view = new TestCenterView("TestScan");
            view.Show();

            if (CloseWindow != null)
            {
                CloseWindow(false);
            }
        }


        /// <summary>
        /// Persists exactly as TrialScan does, then decides on registration instead of opening the
        /// test centre.
        /// </summary>
        private async Task Next(ModuleFunctionItem moduleFunctionItem)
        {
            ReaderApplicationSettings.Instance.DoneFirstSteps = true;
            ReaderApplicationSettings.Instance.ShowMainWindowAfterFirstSteps = true;

            // remember the selected software as preferred item
            ObservableCollection<Kreditor> softwareList = new ObservableCollection<Kreditor>();
            softwareList.Add(PayablesSoftwareSelectedItem);
            ReaderApplicationSettings.Instance.PreferredPaymentSoftwareSelectedList = softwareList;
            // reorder the software list by the preferred selection
            ReaderApplicationSettings.Instance.SortPayablesSoftwareList();
            ReaderApplicationSettings.Instance.Save();

            // Registration is offered only while no decision is recorded: LIKE or UNLIKE skips
            // this block. PAY_SCAN readers get LIKE stored and saved with a message instead of the
            // RegistrationView.
            if (ReaderApplicationSettings.Instance.RegistrationStateKey == RegistrationState.NO_DECISION)
            {
                if (ReaderApplicationSettings.Instance.ActiveReaderKey != ActiveReaderTypes.PAY_SCAN.ToString())
                {
                    RegistrationView view = new RegistrationView();
                    view.Show();
                }
                else
                {
                    ReaderApplicationSettings.Instance.RegistrationStateKey = RegistrationState.LIKE;
                    ReaderApplicationSettings.Instance.Save();
                    // A Windows Forms message box blocks until dismissed, so CloseWindow below
                    // runs only after the user confirms.
                    System.Windows.Forms.MessageBox.Show(Resources.StringResources.RegistrationFinish);
                }
            }


            // The dialog closes whether or not a registration window was opened.
            if (CloseWindow != null)
            {
                CloseWindow(false);
            }
        }

        #endregion
    }
}
