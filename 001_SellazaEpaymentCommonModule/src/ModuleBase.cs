/*
 * Base class for modules that exposes their display state, proxies and navigation helpers to WPF
 * bindings. Each property setter raises PropertyChanged through NotifyPropertyChanged when its
 * value changes. The main constructor stores the HubProxy and ServiceProxy, registers the module
 * in the Unity container reached through ServiceLocator, and creates empty collections. The
 * NavigateTo overloads register the view type in that container by its full name and ask the Prism
 * region named RegionName to navigate there. They put NavigationData into the region context,
 * which NavigateBack updates before going back in the region journal. Waiter brackets work between
 * HubProxy.WaitOn and WaitOff.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.ServiceLocation;
using Microsoft.Practices.Unity;
using Sellaza.Epayment.DotNetExtensions;
using Sellaza.Epayment.Common.Constants;
using System.Runtime.CompilerServices;
using System.Linq;

namespace Sellaza.Epayment.Common.Module
{
    public abstract class ModuleBase : INotifyPropertyChanged
    {
        #region attributes

        Style icon;
        public Style Icon
        {
            get
            {
                return icon;
            }
            set
            {
                // Every setter in this class follows one rule: store the value and raise
                // PropertyChanged only when it differs from the current one. Strings and Guids
                // compare by value, while collections, styles and proxies compare by reference.
                // Assigning a different collection instance therefore always notifies, but
                // changing a collection's contents raises nothing from here.
                if (value != icon)
                {
                    icon = value;
                    NotifyPropertyChanged("Icon");
                }
            }
        }

        string title;
        public String Title
        {
            get
            {
                return title;
            }
            set
            {
                if (value != title)
                {
                    title = value;
                    NotifyPropertyChanged("Title");
                }
            }
        }

        string description;
        public String Description
        {
            get
            {
                return description;
            }
            set
            {
                if (value != description)
                {
                    description = value;
                    NotifyPropertyChanged("Description");
                }
            }
        }

        /// <summary>
        /// Every navigation method indexes the region manager with this name, so it must name a
        /// registered region before any NavigateTo or NavigateBack call.
        /// </summary>
        String regionName;
        public String RegionName
        {
            get
            {
                return regionName;
            }
            set
            {
                if (value != regionName)
                {
                    regionName = value;
                    NotifyPropertyChanged("RegionName");
                }
            }
        }

        ObservableCollection<ModuleMessage> messages;
        public ObservableCollection<ModuleMessage> Messages
        {
            get
            {
                return messages;
            }
            set
            {
                if (value != messages)
                {
                    messages = value;
                    NotifyPropertyChanged("Messages");
                }
            }
        }

        ObservableCollection<ModuleFunctionItemMenu> functions;
        public ObservableCollection<ModuleFunctionItemMenu> Functions
        {
            get
            {
                return functions;
            }
            set
            {
                if (value != functions)
                {
                    functions = value;
                    NotifyPropertyChanged("Functions");
                }
            }
        }

        /// <summary>
        /// Field initializers give both function collections an instance even under the
        /// parameterless constructor. The main constructor then replaces each with a new empty one.
        /// </summary>
        ModuleFunctionCollection moduleFunctionCollection = new ModuleFunctionCollection();
        public ModuleFunctionCollection ModuleFunctionCollection
        {
            get
            {
                return moduleFunctionCollection;
            }
            set
            {
                if (value != moduleFunctionCollection)
                {
                    moduleFunctionCollection = value;
                    NotifyPropertyChanged("ModuleFunctionCollection");
                }
            }
        }

        ModuleFunctionCollection moduleViewCollection = new ModuleFunctionCollection();
        public ModuleFunctionCollection ModuleViewCollection
        {
            get
            {
                return moduleViewCollection;
            }
            set
            {
                if (value != moduleViewCollection)
                {
                    moduleViewCollection = value;
                    NotifyPropertyChanged("ModuleViewCollection");
                }
            }
        }

        /// <summary>
        /// ModulePanelCollection is created only here; no constructor replaces it.
        /// </summary>
        ModulePanelCollection modulePanelCollection = new ModulePanelCollection();
        public ModulePanelCollection ModulePanelCollection
        {
            get
            {
                return modulePanelCollection;
            }
            set
            {
                if (value != modulePanelCollection)
                {
                    modulePanelCollection = value;
                    NotifyPropertyChanged("ModulePanelCollection");
                }
            }
        }

        Boolean isInfoPartVisible = false;
        public Boolean IsInfoPartVisible
        {
            get
            {
                return isInfoPartVisible;
            }
            set
            {
                if (value != isInfoPartVisible)
                {
                    isInfoPartVisible = value;
                    NotifyPropertyChanged("IsInfoPartVisible");
                }
            }
        }

        /// <summary>
        /// Guid fields start as Guid.Empty, so assigning Guid.Empty to a new module raises no
        /// notification.
        /// </summary>
        private Guid loginDomainId;
        public Guid LoginDomainId
        {
            get { return loginDomainId; }
            set
            {
                if (value != loginDomainId)
                {
                    loginDomainId = value;
                    NotifyPropertyChanged("LoginDomainId");
                }
            }
        }

        private Guid mandatorId;
        public Guid MandatorId
        {
            get { return mandatorId; }
            set
            {
                if (value != mandatorId)
                {
                    mandatorId = value;
                    NotifyPropertyChanged("MandatorId");
                }
            }
        }

        Guid userId;
        public Guid UserId
        {
            get
            {
                return userId;
            }
            set
            {
                if (value != userId)
                {
                    userId = value;
                    NotifyPropertyChanged("UserId");
                }
            }
        }

        bool deviceIsTrusted;
        public bool DeviceIsTrusted
        {
            get
            {
                return deviceIsTrusted;
            }
            set
            {
                if (value != deviceIsTrusted)
                {
                    deviceIsTrusted = value;
                    NotifyPropertyChanged("DeviceIsTrusted");
                }
            }
        }

        bool isLoaded;
        public bool IsLoaded
        {
            get
            {
                return isLoaded;
            }
            set
            {
                if (value != isLoaded)
                {
                    isLoaded = value;
                    NotifyPropertyChanged("IsLoaded");
                }
            }
        }

        string referenceName;
        public string ReferenceName
        {
            get { return referenceName; }
            set
            {
                if (value != referenceName)
                {
                    referenceName = value;
                    NotifyPropertyChanged("ReferenceName");
                }
            }
        }

        ServiceProxy serviceProxy;

        /// <summary>
        /// The proxy used to reach the services.
        /// </summary>
        public ServiceProxy ServiceProxy
        {
            get { return serviceProxy; }
            set
            {
                if (value != serviceProxy)
                {
                    serviceProxy = value;
                    NotifyPropertyChanged("ServiceProxy");
                }
            }
        }

        HubProxy hubProxy;

        /// <summary>
        /// The proxy used to communicate with the Hub.
        /// </summary>
        public HubProxy HubProxy
        {
            get { return hubProxy; }
            set
            {
                if (value != hubProxy)
                {
                    hubProxy = value;
                    NotifyPropertyChanged("HubProxy");
                }
            }
        }
        #endregion

        #region lifecycle

        /// <summary>
        /// Leaves HubProxy, ServiceProxy, Functions and Messages null and registers nothing in the
        /// container, so code relying on them must set them first.
        /// </summary>
        public ModuleBase()
        { }

        /// <summary>
        /// Instantiates the ModuleBase and should be called by all derived modules unless they are constructed by xaml. Most modules are constructed by the Hub. 
        /// </summary>
        /// <param name="hubProxy">HubProxy</param>
        /// <param name="serviceProxy">ServiceProxy</param>
        public ModuleBase(HubProxy hubProxy, ServiceProxy serviceProxy)
        {
            HubProxy = hubProxy;
            ServiceProxy = serviceProxy;

            // ServiceLocator.Current must already resolve IUnityContainer and IRegionManager.
            // RegisterInstance below infers ModuleBase as the type, so each newly constructed
            // module replaces the previous one as the container's default ModuleBase.
            IUnityContainer container = ServiceLocator.Current.GetInstance<IUnityContainer>();
            IRegionManager regionManager = ServiceLocator.Current.GetInstance<IRegionManager>();

            // It is necessary to register this instance since some views need this module as DataContext
            container.RegisterInstance(this);

            // Functions and Messages get their only instances here.
            Functions = new ObservableCollection<ModuleFunctionItemMenu>();
            Messages = new ObservableCollection<ModuleMessage>();
            ModuleViewCollection = new ModuleFunctionCollection();
            ModuleFunctionCollection = new ModuleFunctionCollection();
        }

        /// <summary>
        /// Convenience method. Navigates back with the state Cancel. 
        /// </summary>
        public void NavigateBack()
        {
            NavigateBack(NavigationState.Cancel);
        }


        /// <summary>
        /// Convenience method. Pops a view from the stack back on the module that is on the whole active content region. 
        /// </summary>
        public void NavigateBack(NavigationState state, object returningContext = null)
        {
            IRegionManager regionManager = ServiceLocator.Current.GetInstance<IRegionManager>();
            // With no earlier journal entry the call does nothing: the region context is left
            // alone and no navigation happens.
            if (regionManager.Regions[RegionName].NavigationService.Journal.CanGoBack)
            {
                // The context is NavigationData only when the last NavigateTo passed or built one.
                // After NavigateTo(Type) it is null, and the journal goes back without direction,
                // state or returning context.
                NavigationData navigationData = regionManager.Regions[RegionName].NavigationService.Region.Context as NavigationData;
                if (navigationData != null)
                {
                    navigationData.NavigationDirection = Direction.Backward;
                    navigationData.NavigationState = state;
                    navigationData.ReturningContext = returningContext;
                }

                // The context is updated before GoBack, so the view being returned to can read the
                // backward direction, state and returning context during that navigation.
                regionManager.Regions[RegionName].NavigationService.Journal.GoBack();
            }
        }

        /// <summary>
        /// Convenience method. Shows the specifies view class in the regionName. With this method the optional NavigationData is cleared. We don't use the Unitys' typemapping feature, because the typemapping threw an exception when there were two simultaneous navigations.
        /// </summary>
        /// <param name="viewType">the type to open, i.e. typeof(View.ClientsList)</param>
        public void NavigateTo(Type viewType)
        {
            IRegionManager regionManager = ServiceLocator.Current.GetInstance<IRegionManager>();
            // The view type is then registered as a named mapping from object, keyed by its full
            // name, which is the name RequestNavigate resolves. For example,
            // typeof(View.ClientsList) is registered and requested under its namespace-qualified
            // name, and registering the same name again replaces the earlier mapping.
            IUnityContainer container = ServiceLocator.Current.GetInstance<IUnityContainer>();
            //We need to register the type here because of the difficulties and incompletness of mapping within unity configuration 
            container.RegisterType(typeof(object), viewType, viewType.FullName);

            // Clearing the context keeps the new view from seeing NavigationData left by an
            // earlier navigation. It also makes a later NavigateBack go back without setting any
            // state.
            regionManager.Regions[RegionName].Context = null;
            regionManager.Regions[RegionName].RequestNavigate(viewType.FullName);
        }

        /// <summary>
        /// Convenience method. Shows the specifies view class in the regionName. With this method the data is transferred with the view, for instance to do a backward navigation. We don't use the Unitys' typemapping feature, because the typemapping threw an exception when there were two simultaneous navigations.
        /// </summary>
        /// <param name="viewType">the type to open, i.e. typeof(View.ClientsList)</param>
        /// <param name="navData">the viewdata to transfer</param>
        public void NavigateTo(Type viewType, NavigationData navData)
        {
            IRegionManager regionManager = ServiceLocator.Current.GetInstance<IRegionManager>();
            IUnityContainer container = ServiceLocator.Current.GetInstance<IUnityContainer>();
            //We need to register the type here because of the difficulties and incompletness of mapping within unity configuration 
            container.RegisterType(typeof(object), viewType, viewType.FullName);

            // The given NavigationData becomes the region context; passing null has the same
            // effect as NavigateTo(Type).
            regionManager.Regions[RegionName].Context = navData;
            regionManager.Regions[RegionName].RequestNavigate(viewType.FullName);
        }

        public void NavigateTo(Type viewType, Direction direction, NavigationState state, object returningContext = null)
        {
            IRegionManager regionManager = ServiceLocator.Current.GetInstance<IRegionManager>();
            IUnityContainer container = ServiceLocator.Current.GetInstance<IUnityContainer>();
            //We need to register the type here because of the difficulties and incompletness of mapping within unity configuration 
            container.RegisterType(typeof(object), viewType, viewType.FullName);

            // A new NavigationData is built on every call, so the direction, state and returning
            // context of earlier navigations never carry over.
            NavigationData navigationData = new NavigationData();
            if (navigationData != null)
            {
                navigationData.NavigationDirection = direction;
                navigationData.NavigationState = state;
                navigationData.ReturningContext = returningContext;
            }

            regionManager.Regions[RegionName].Context = navigationData;
            regionManager.Regions[RegionName].RequestNavigate(viewType.FullName);
        }


        #endregion lifecycle

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Overrides see every notification the setters raise; an override that does not call this
        /// base method stops PropertyChanged from firing.
        /// </summary>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs args)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged.Invoke(this, args);
            }
        }

        /// <summary>
        /// CallerMemberName fills in the calling member's name when no argument is given; the
        /// setters in this class pass their names explicitly.
        /// </summary>
        protected void NotifyPropertyChanged([CallerMemberName]string propertyName = "")
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        #endregion INotifyPropertyChanged


        /// <summary>
        /// Meant for a using block: construction calls HubProxy.WaitOn and Dispose calls
        /// HubProxy.WaitOff, so the wait state ends even when the block throws.
        /// </summary>
        public class Waiter : IDisposable
        {
            private ModuleBase myModuleBase;

            public Waiter(ModuleBase moduleBase)
            {
                myModuleBase = moduleBase;
                // The module's HubProxy, with its WaitOn and WaitOff fields, must be assigned
                // before a Waiter is created.
                myModuleBase.HubProxy.WaitOn();
            }

            public void Dispose()
            {
                myModuleBase.HubProxy.WaitOff();
                // Dropping the module reference means Dispose is meant to run once per Waiter.
                myModuleBase = null;
            }
        }
    }
}
