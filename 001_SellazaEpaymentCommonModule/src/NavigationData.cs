using System;
using System.Threading.Tasks;
using System.Windows;

namespace Sellaza.Epayment.Common.Module
{
    /// <summary>
    /// Object für die Navigation bzw. für das Bottom-Bar
    /// </summary>
    public class NavigationData
    {
        /// <summary>
        /// Module and view are plain names, so a mistyped name is not caught here.
        /// </summary>
        public string TargetModuleName { get; set; }
        public string TargetViewName { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Nur notwendig für das Bottom-Bar-Hub, ansonsten die jeweiligen *ViewService-Interfaces des Moduls benutzen
        /// </summary>
        public string Action { get; set; }
        /// <summary>
        /// Nur für teile des Hubs für das Bottom-Bar
        /// </summary>
        public string ViewToReplace { get; set; }
        /// <summary>
        /// Navigation oder ein dialog
        /// </summary>
        public Direction NavigationDirection { get; set; }
        /// <summary>
        /// Zur Verwendung innerhalb des Bottom-Bar-Hubs
        /// </summary>
        public NavigationState NavigationState { get; set; }

        /// <summary>
        /// Hub/Bottom-Bar(HUB)
        /// </summary>
        public ViewState NavigationViewState { get; set; }
        /// <summary>
        /// Zur Verwendung am Bottom-Bar-Hub
        /// </summary>
        public object CallingContext { get; set; }
        /// <summary>
        /// Zur Verwendung am Bottom-Bar-Hub
        /// </summary>
        public object ReturningContext { get; set; }
        /// <summary>
        /// Entweder benutzen CallingAction oder CallingActionAsync.
        /// </summary>
        public CallingActionDelegate CallingAction { get; set; }
        /// <summary>
        /// Entweder benutzen CallingAction oder CallingActionAsync.
        /// </summary>
        public Func<NavigationData, Task<object>> CallingActionAsync { get; set; }
        /// <summary>
        /// Wird zurzeit nur im Bottom-Bar > SelectController verwendet
        /// </summary>
        public ReturningActionDelegate ReturningAction { get; set; }
        /// <summary>
        /// Wird ZURZIET NICHT verwendet
        /// </summary>
        public Func<NavigationData, Task<object>> ReturningActionAsync { get; set; }


        /// <summary>
        /// Parameterless for object initialisers. The other constructors only prefill calling
        /// context and view state.
        /// </summary>
        public NavigationData() { }

        public NavigationData(object callingContext)
        {
            this.CallingContext = callingContext;
        }

        /// <summary>
        /// Sets view state and calling context together. All other members stay null or default.
        /// </summary>
        public NavigationData(ViewState viewState, object callingContext)
        {
            this.NavigationViewState = viewState;
            this.CallingContext = callingContext;
        }
    }
}
