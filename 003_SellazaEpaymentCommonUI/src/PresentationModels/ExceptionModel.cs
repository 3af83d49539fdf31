/*
 * Backs an exception dialog. An ExceptionModelContext wrapping the caught exception arrives
 * through region navigation, and assigning it fills in the type name, user text and technical text
 * for display. The constructor builds the function items whose tasks the dialog buttons run.
 * Continue and End either publish a dialog-button event on the shared static EventAggregator or,
 * when none is set, record the choice in the context and mark the shared NavigationData as a
 * backward, terminating navigation carrying that context.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows;

using Sellaza.Epayment.Common.Module;
using Sellaza.Epayment.Common.UI.Resources;
using Sellaza.Epayment.DotNetExtensions;
using Sellaza.Epayment.DotNetExtensions.Exceptions;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Regions;

namespace Sellaza.Epayment.Common.UI.PresentationModels
{
    public class ExceptionModel : Common.PresentationModel.Base.PresentationModelBase, INavigationAware
    {
        #region Properties

        /// <summary>
        /// Static, so one aggregator serves every instance; while it is non-null, Continue and
        /// EndProgram publish an event instead of touching navigation data.
        /// </summary>
        public static EventAggregator EventAggregator;

        /// <summary>
        /// Taken from the region context in OnNavigatedTo and null until then; while it is null,
        /// NavigateBack only sets the selection.
        /// </summary>
        private NavigationData navigationData;

        private ExceptionModelContext context;
        private string type;
        private string userText;
        private string technicalText;
        private ObservableCollection<ModuleFunctionItem> functions;

        private ModuleFunctionItem debuggerBreakItem;
        private ModuleFunctionItem continueItem;
        private ModuleFunctionItem endProgramItem;
        private ModuleFunctionItem copyToClipboardItem;
        private ModuleFunctionItem mailToSupportItem;

        /// <summary>
        /// Read once, when PrepareFunctions copies them into each item's IsEnabled; a bool is
        /// copied by value, so setting a Can* property later leaves the items unchanged.
        /// </summary>
        private bool canDebuggerBreak;
        private bool canContinue;
        private bool canEndProgram;
        private bool canCopyToClipboard;
        private bool canMailToSupport;

        public ModuleFunctionItem DebuggerBreakItem { get { return this.debuggerBreakItem; } set { this.debuggerBreakItem = value; } }
        public ModuleFunctionItem ContinueItem { get { return this.continueItem; } set { this.continueItem = value; } }
        public ModuleFunctionItem EndProgramItem { get { return this.endProgramItem; } set { this.endProgramItem = value; } }
        public ModuleFunctionItem CopyToClipboardItem { get { return this.copyToClipboardItem; } set { this.copyToClipboardItem = value; } }
        public ModuleFunctionItem MailToSupportItem { get { return this.mailToSupportItem; } set { this.mailToSupportItem = value; } }

        public bool CanDebuggerBreak { get { return this.canDebuggerBreak; } set { this.canDebuggerBreak = value; } }
        public bool CanContinue { get { return this.canContinue; } set { this.canContinue = value; } }
        public bool CanEndProgram { get { return this.canEndProgram; } set { this.canEndProgram = value; } }
        public bool CanCopyToClipboard { get { return this.canCopyToClipboard; } set { this.canCopyToClipboard = value; } }
        public bool CanMailToSupport { get { return this.canMailToSupport; } set { this.canMailToSupport = value; } }

        public ExceptionModelContext Context
        {
            get { return this.context; }
            // Compares by reference, so reassigning the same context does not refresh; a new
            // context must be non-null and hold a non-null Exception, because Refresh dereferences
            // both.
            set { if (value != this.context) { this.context = value; this.NotifyPropertyChanged("Context"); Refresh(); } }
        }

        public string Type
        {
            get { return this.type; }
            // String != compares contents, so assigning an equal string raises no notification.
            set { if (value != this.type) { this.type = value; this.NotifyPropertyChanged("Type"); } }
        }

        public string UserText
        {
            get { return this.userText; }
            set { if (value != this.userText) { this.userText = value; this.NotifyPropertyChanged("UserText"); } }
        }

        public string TechnicalText
        {
            get { return this.technicalText; }
            set { if (value != this.technicalText) { this.technicalText = value; this.NotifyPropertyChanged("TechnicalText"); } }
        }

        public ObservableCollection<ModuleFunctionItem> Functions
        {
            get { return this.functions; }
            set { if (value != this.functions) { this.functions = value; this.NotifyPropertyChanged("Functions"); } }
        }

        #endregion

        #region Constructors

        public ExceptionModel()
        {
            // The debugger-break flag follows whether a debugger is attached when the model is
            // created; the other four start enabled.
            this.CanDebuggerBreak = Debugger.IsAttached;
            this.CanContinue = true;
            this.CanEndProgram = true;
            this.CanCopyToClipboard = true;
            this.CanMailToSupport = true;

            // Must follow the flag assignments above, since PrepareFunctions copies their current
            // values.
            PrepareFunctions();
        }

        #endregion

        #region Private Methods

        private void PrepareFunctions()
        {
            var functions = new ObservableCollection<ModuleFunctionItem>();

            // Without an attached debugger no break item is made and DebuggerBreakItem stays null,
            // so the list holds four items instead of five, in the order break, continue, end,
            // copy, mail.
            if (Debugger.IsAttached)
            {
                this.DebuggerBreakItem = new ModuleFunctionItem { Task = DebuggerBreak, Title = StringResources.DebuggerBreak, IsEnabled = this.CanDebuggerBreak, Visibility = Visibility.Visible, Placement = ModuleFunctionItemPlacementEnum.RightDown };
                functions.Add(this.DebuggerBreakItem);
            }

            this.ContinueItem = new ModuleFunctionItem { Task = Continue, Title = StringResources.Continue, IsEnabled = this.CanContinue, Visibility = Visibility.Visible, Placement = ModuleFunctionItemPlacementEnum.RightDown };
            functions.Add(this.ContinueItem);

            this.EndProgramItem = new ModuleFunctionItem { Task = EndProgram, Title = StringResources.EndProgram, IsEnabled = this.CanEndProgram, Visibility = Visibility.Visible, Placement = ModuleFunctionItemPlacementEnum.RightDown };
            functions.Add(this.EndProgramItem);

            this.CopyToClipboardItem = new ModuleFunctionItem { Task = CopyToClipboard, Title = StringResources.CopyToClipboard, IsEnabled = this.CanCopyToClipboard, Visibility = Visibility.Visible, Placement = ModuleFunctionItemPlacementEnum.RightDown };
            functions.Add(this.CopyToClipboardItem);

            this.MailToSupportItem = new ModuleFunctionItem { Task = MailToSupport, Title = StringResources.MailToSupport, IsEnabled = this.CanMailToSupport, Visibility = Visibility.Visible, Placement = ModuleFunctionItemPlacementEnum.RightDown };
            functions.Add(this.MailToSupportItem);

            // Assigned once through the property so a bound view receives a single change
            // notification for the complete list.
            Functions = functions;
        }

        #endregion

        #region Function Public Methods

        public async Task DebuggerBreak(ModuleFunctionItem moduleFunctionItem)
        {
            Debugger.Break();
        }

        public async Task Continue(ModuleFunctionItem moduleFunctionItem)
        {
            // With an aggregator the answer goes out as a dialog button, No meaning continue;
            // without one it is recorded through NavigateBack with a terminating state.
            if (EventAggregator != null)
                EventAggregator.GetEvent<ModuleFunctionEvent>().Publish(Module.DialogButton.No);
            else
                NavigateBack(Module.NavigationState.Terminating, ExceptionModelSelection.Continue);
        }

        public async Task EndProgram(ModuleFunctionItem moduleFunctionItem)
        {
            // Mirrors Continue, with Yes meaning end and the End selection recorded otherwise.
            if (EventAggregator != null)
                EventAggregator.GetEvent<ModuleFunctionEvent>().Publish(Module.DialogButton.Yes);
            else
                NavigateBack(Module.NavigationState.Terminating, ExceptionModelSelection.End);
        }

        private async Task MailToSupport(ModuleFunctionItem moduleFunctionItem)
        {
            String uri = "http://www.vendor.example/kundendienst/kontakt/supportformular/";

            // UseShellExecute lets the shell open the address with its default handler instead of
            // trying to run it as an executable.
            Process.Start(new ProcessStartInfo(uri) { UseShellExecute = true });
        }

        private async Task CopyToClipboard(ModuleFunctionItem moduleFunctionItem)
        {
            // Clipboard.SetText throws for a null string, and TechnicalText is still null if
            // Refresh has not run.
            Clipboard.SetText(TechnicalText.ToNonNullString());
        }

        #endregion

        #region Main Public Methods

        public void Refresh()
        {
            // Uses the runtime type, so an InvalidOperationException yields
            // System.InvalidOperationException rather than System.Exception.
            this.Type = this.context.Exception.GetType().FullName;
            this.UserText = this.context.Exception.ToUserText();
            this.TechnicalText = this.context.Exception.ToText(true, true);
        }

        /// <summary>
        /// Returning true lets the region reuse this instance for each navigation request to the
        /// view instead of creating a new one.
        /// </summary>
        public override bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return true;
        }

        public override void OnNavigatedTo(NavigationContext navigationContext)
        {
            // The as cast yields null for any other region context type, which is why the object
            // is checked before the switch reads it.
            this.navigationData = navigationContext.NavigationService.Region.Context as NavigationData;
            Assertions.CheckObject("navigationData", this.navigationData);

            // Forward navigation accepts only a new view state; backward navigation acts only in
            // the terminating state and ignores other states; any other direction throws.
            switch (this.navigationData.NavigationDirection)
            {
                case Direction.Forward:
                {
                    switch (this.navigationData.NavigationViewState)
                    {
                        case ViewState.New:
                        {
                            // A direct cast, so a calling context of another type throws
                            // InvalidCastException here; the Context setter then runs Refresh.
                            this.Context = (ExceptionModelContext)this.navigationData.CallingContext;

                            break;
                        }

                        default: throw new InvalidEnumValueException("navigationData.NavigationViewState", this.navigationData.NavigationViewState);
                    }

                    break;
                }

                case Direction.Backward:
                {
                    switch (this.navigationData.NavigationState)
                    {
                        case NavigationState.Terminating:
                        {
                            // The returning action is read from ModelNavigationData, not from this
                            // instance, and is skipped when unset.
                            if (ModelNavigationData.ReturningAction != null)
                                ModelNavigationData.ReturningAction(this.navigationData);

                            break;
                        }
                    }

                    break;
                }

                default: throw new InvalidEnumValueException("navigationData.NavigationDirection", this.navigationData.NavigationDirection);
            }
        }

        /// <summary>
        /// Leaving the view keeps navigationData and Context, so a later NavigateBack still writes
        /// to the same objects.
        /// </summary>
        public override void OnNavigatedFrom(NavigationContext navigationContext)
        {
        }

        /// <summary>
        /// Updates the shared NavigationData in place, switching it to backward and attaching the
        /// context as the returning context; it does not request a navigation itself, and because
        /// the selection is written first it throws if no context has been assigned.
        /// </summary>
        public void NavigateBack(NavigationState state, ExceptionModelSelection selection)
        {
            this.context.Selection = selection;

            if (this.navigationData != null)
            {
                this.navigationData.NavigationDirection = Direction.Backward;
                this.navigationData.NavigationState = state;
                this.navigationData.ReturningContext = this.context;
            }
        }

        #endregion
    }

    /// <summary>
    /// Carries the exception into the dialog and the user's choice back out; Selection notifies
    /// only when it changes, while Exception never notifies, so swapping the exception does not
    /// refresh a model already holding this context.
    /// </summary>
    public class ExceptionModelContext : DotNetExtensions.Notifier
    {
        /// <summary>
        /// Holds default(ExceptionModelSelection) until NavigateBack assigns a choice.
        /// </summary>
        private ExceptionModelSelection selection;
        private Exception exception;

        public Exception Exception
        {
            get { return this.exception; }
            set { this.exception = value; }
        }

        public ExceptionModelSelection Selection
        {
            get { return this.selection; }
            set { if (value != this.selection) { this.selection = value; this.NotifyPropertyChanged("Selection"); } }
        }

        public ExceptionModelContext(Exception ex)
        {
            Exception = ex;
        }
    }
}
