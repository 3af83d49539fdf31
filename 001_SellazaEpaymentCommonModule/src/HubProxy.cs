/*
 * Holds the functions through which modules call the Hub, each one a public field that the Hub
 * fills in. The delegate types fix the signatures: many return a Task the caller can await, while
 * the rights and feature checks return a bool at once. A field the Hub never assigned is null, so
 * calling it throws NullReferenceException. ModuleBase keeps one HubProxy, and its Waiter calls
 * WaitOn and WaitOff in pairs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows;
using Sellaza.Epayment.Common.Constants;

namespace Sellaza.Epayment.Common.Module
{
    /// <summary>
    /// Use this proxy to communicate with the Hub from the admin modules. Functions are assigned at the start of the Hub. 
    /// </summary>
    public class HubProxy
    {
        /// <summary>
        /// SetActiveModel holds a Task rather than a function, so reading it gives a task, not a
        /// call.
        /// </summary>
        public Task<ModuleBase> SetActiveModel;
        public Action<Guid, bool> RefreshModules;
        public Action<String> SetBreadcrumbDetail;
        public Action<String, String> SetTitleAndBreadcrumbDetail;
        public Action<String, String, Style> SetTitleBreadcrumbAndStyleDetail;
        public Action<Boolean> SetIsInfoPartVisible;
        public Action RefreshMandators;
        public delegate Task SetActiveModuleDelegate(Type module);
        public delegate Task SetActiveModuleAndNavigateDelegate(Type module, string moduleFunctionKey);
        /// <summary>
        /// Optional parameters on these delegate types let callers omit them when invoking the
        /// field. For example, ShowDialog("Saved") passes a null title, DialogButton.Ok and a
        /// timeout of -1.
        /// </summary>
        public delegate Task<DialogButton> ShowDialogDelegate(string message, string title = null, DialogButton dialogButtons = DialogButton.Ok, int timeout = -1);
        public delegate void ShowToastDelegate(string message, string title = null, Style icon = null, ObservableCollection<ModuleFunctionItem> commands = null);
        public delegate void HideToastDelegate();
        public delegate Task ShowMessageDelegate(string message, ModuleFunctionCollection functions = null);
        public delegate Task ShowExceptionDelegate(Exception exception, ModuleFunctionCollection functions = null);
        public delegate void LookupDelegate(LookupContext lookupContext);
        public delegate Task PopupDelegate(string viewName, NavigationData navigationData = null, int timeout = -1);
        public delegate void PopupEndDelegate();
        public delegate void WaitOnDelegate();
        public delegate void WaitOffDelegate();
        public delegate Task LogoutDelegate();
        public delegate bool HasRightDelegate(string securityRight, bool informUserIfNot = false);
        public delegate bool HasDefinedRightDelegate(DefinedSecurityRight definedSecurityRight, bool informUserIfNot = false);
        public delegate bool HasFeatureDelegate(string name, bool informUserIfNot = false);
        public delegate bool HasDefinedFeatureDelegate(DefinedFeature definedFeature, bool informUserIfNot = false);
        public delegate bool CanExecuteMethodDelegate(DefinedService service, string method, bool informUserIfNot = false);
        public delegate List<String> GetPreferredCurrenciesDelegate();
        public delegate Task RefreshUserRightsDelegate();
        public delegate object GetLocalUserSettingDelegate(string settingName);
        public delegate void SetLocalUserSettingDelegate(string settingName, Object value);

        /// <summary>
        /// The fields are public and writable, so any code holding the proxy can replace a
        /// function, and every module sharing that proxy sees the change.
        /// </summary>
        public SetActiveModuleDelegate SetActiveModule;
        public SetActiveModuleAndNavigateDelegate SetActiveModuleAndNavigate;
        public ShowDialogDelegate ShowDialog;
        public ShowToastDelegate ShowToast;
        public HideToastDelegate HideToast;
        public ShowMessageDelegate ShowMessage;
        public Action NavigateBack;
        public ShowExceptionDelegate ShowException;
        public LookupDelegate Lookup;
        public PopupDelegate Popup;
        public PopupEndDelegate PopupEnd;
        public WaitOnDelegate WaitOn;
        public WaitOffDelegate WaitOff;
        public LogoutDelegate Logout;
        public HasRightDelegate HasRight;
        public HasDefinedRightDelegate HasDefinedRight;
        public HasFeatureDelegate HasFeature;
        public HasDefinedFeatureDelegate HasDefinedFeature;
        public CanExecuteMethodDelegate CanExecuteMethod;
        public GetPreferredCurrenciesDelegate GetPreferredCurrencies;
        public RefreshUserRightsDelegate RefreshUserRights;
        public GetLocalUserSettingDelegate GetLocalUserSetting;
        public SetLocalUserSettingDelegate SetLocalUserSetting;
    }
}
