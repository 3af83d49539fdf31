/*
 * Serves as the base model for an advanced-search view that shows in a Prism region, exposing a
 * filter object, a title and a set of buttons to data binding. The constructor builds the cancel,
 * reset, save and search items and points each at a virtual handler, so subclasses supply the
 * behaviour. Setting ViewState first adjusts button visibility and IsReadOnly, then runs
 * StateChangeAction, and only then raises its own change notification. Prism navigation callbacks
 * are passed on to the NavigatedFrom and NavigatedTo delegates when they are set.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;
using Sellaza.Epayment.Common.DataContracts;
using Sellaza.Epayment.Common.Module;
using Sellaza.Epayment.Common.PresentationModel.Resources;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.ServiceLocation;

namespace Sellaza.Epayment.Common.PresentationModel
{
    public class PresentationModelAdvancedSearch : INotifyPropertyChanged, INavigationAware
    {
        public delegate void NavigatedFromDelegate(NavigationContext navigationContext);

        public delegate void NavigatedToDelegate(NavigationContext navigationContext);

        private string quickSearchName;

        // Filter fiels
        private FilterBaseDTO lookupFields;

        private ViewState viewState;

        public string Title { get; set; }

        public bool AdvancedFilterActive { get; set; }

        public string QuickSearchName
        {
            get { return quickSearchName; }
            set
            {
                // The setter raises PropertyChanged on every assignment, even when the value is
                // unchanged; the same holds for the other hand-written setters in this class.
                quickSearchName = value;
                NotifyPropertyChanged();
            }
        }

        public FilterBaseDTO LookupFields
        {
            get { return lookupFields; }
            set
            {
                lookupFields = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// This is a public field rather than a property, so replacing it raises no change
        /// notification.
        /// </summary>
        public NavigationData ModelNavigationData = new NavigationData();
        
        public NavigatedFromDelegate NavigatedFrom;
        public NavigatedToDelegate NavigatedTo;

        //Functions
        private ObservableCollection<ModuleFunctionItem> buttonCommands = new ObservableCollection<ModuleFunctionItem>();
        
        /// <summary>
        /// Starts as true, so controls stay read-only until ViewState is set to Initial or Search.
        /// </summary>
        bool isReadOnly = true;

        public ObservableCollection<ModuleFunctionItem> ButtonCommands
        {
            get { return buttonCommands; }
            set
            {
                buttonCommands = value;
                NotifyPropertyChanged();
            }
        }

        public PresentationModelAdvancedSearch()
        {
            // Each Action refers to an overridable handler, and the Add order fixes the collection
            // order as Cancel, Reset, Save, Search. These items must exist before ViewState is
            // set, because its setter dereferences all four.
            ModuleFunctionCancel = new ModuleFunctionItem { Title = StringResources.Cancel, Action = Cancel, Placement = ModuleFunctionItemPlacementEnum.ModuleDependent };
            buttonCommands.Add(ModuleFunctionCancel);

            ModuleFunctionReset = new ModuleFunctionItem { Title = StringResources.Reset, Action = Reset, Placement = ModuleFunctionItemPlacementEnum.ModuleDependent };
            buttonCommands.Add(ModuleFunctionReset);

            ModuleFunctionSave = new ModuleFunctionItem { Title = StringResources.Save, Action = Save, Placement = ModuleFunctionItemPlacementEnum.ModuleDependent };
            buttonCommands.Add(ModuleFunctionSave);

            ModuleFunctionSearch = new ModuleFunctionItem { Title = StringResources.Search, Action = Search, Placement = ModuleFunctionItemPlacementEnum.ModuleDependent };
            buttonCommands.Add(ModuleFunctionSearch);
        }

        public ModuleFunctionItem ModuleFunctionCancel { get; set; }
        public ModuleFunctionItem ModuleFunctionReset { get; set; }
        public ModuleFunctionItem ModuleFunctionSave { get; set; }
        public ModuleFunctionItem ModuleFunctionSearch { get; set; }

        /// <summary>
        /// This method can be implemented i order to switch between view states. 
        /// </summary>
        public Action<ViewState> StateChangeAction { get; set; }

        /// <summary>
        /// Used for setting all controls in GUI to ReadOnly mode.
        /// </summary>
        public bool IsReadOnly
        {
            get { return isReadOnly; }
            set
            {
                isReadOnly = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Defines what functions are allowed in the current view state.
        /// </summary>
        public ViewState ViewState
        {
            get { return viewState; }
            set
            {
                viewState = value;
                // Initial and Search apply identical settings. Any other state leaves visibility
                // and IsReadOnly as they were, but still runs the callback and the notification.
                switch (viewState)
                {
                    case ViewState.Initial:
                        //Show buttons
                        ModuleFunctionCancel.Visibility = Visibility.Visible;
                        ModuleFunctionReset.Visibility = Visibility.Visible;
                        ModuleFunctionSave.Visibility = Visibility.Visible;
                        ModuleFunctionSearch.Visibility = Visibility.Visible;

                        // The IsReadOnly setter raises its own PropertyChanged here, before the
                        // one for ViewState.
                        IsReadOnly = false;
                        break;

                    case ViewState.Search:
                        //Show buttons
                        ModuleFunctionCancel.Visibility = Visibility.Visible;
                        ModuleFunctionReset.Visibility = Visibility.Visible;
                        ModuleFunctionSave.Visibility = Visibility.Visible;
                        ModuleFunctionSearch.Visibility = Visibility.Visible;

                        IsReadOnly = false;
                        break;

                    default:
                        break;
                }
                // The callback sees the updated buttons and read-only flag, but bindings have not
                // yet been told that ViewState changed.
                if (StateChangeAction != null)
                {
                    StateChangeAction(viewState);
                }

                NotifyPropertyChanged();
            }
        }

        public virtual void Cancel(ModuleFunctionItem moduleFunction)
        {
        }

        public virtual void Reset(ModuleFunctionItem moduleFunction)
        {
        }

        public virtual void Save(ModuleFunctionItem moduleFunction)
        {
        }

        public virtual void Search(ModuleFunctionItem moduleFunction)
        {
            // With no filter assigned, searching does nothing.
            if (lookupFields != null)
            {
                lookupFields.AdvancedSearchActive = true;
                // Reassigning the same reference raises PropertyChanged for LookupFields, so
                // bindings re-read the object after the flag was changed in place.
                LookupFields = lookupFields;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Assigns and notifies only when the default equality comparer sees a difference. For
        /// example, if the field holds 5 and the value is 5, nothing is raised.
        /// </summary>
        public void NotifyPropertyChanged<T>(ref T field, T value, [CallerMemberName] string propertyName = "")
        {
            if (!EqualityComparer<T>.Default.Equals(field, value))
            {
                field = value;
                NotifyPropertyChanged(propertyName);
            }
        }

        public void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Returns the current value of a field of this instance, creating and storing a new one
        /// with the parameterless constructor when the field is null. Later calls then return that
        /// same object.
        /// </summary>
        public T GetNonNull<T>(Expression<Func<T>> expression) where T : new()
        {
            LambdaExpression lambda = expression;
            // A null expression stays null after the conversion and is rejected here.
            if (lambda == null)
            {
                throw new ArgumentException("Lamba expression with property expected", "expression");
            }

            MemberExpression memberExpression = lambda.Body as MemberExpression;
            if (memberExpression == null)
            {
                throw new ArgumentException("Lamba expression with property expected", "expression");
            }

            // The cast requires the expression to name a field. A property access gives a
            // PropertyInfo and fails at this cast.
            FieldInfo fieldInfo = (FieldInfo)memberExpression.Member;
            // The field is read from this instance, not from whatever object the expression was
            // captured on.
            T value = (T)fieldInfo.GetValue(this);
            if (value == null)
            {
                value = Activator.CreateInstance<T>();
                fieldInfo.SetValue(this, value);
            }
            return value;
        }

        protected static void Navigate(string regionName, Type toViewType, object context = null)
        {
            // The region manager is resolved through the global service locator, so one must be
            // configured before navigation.
            IRegionManager regionManager = ServiceLocator.Current.GetInstance<IRegionManager>();
            // The context is set before the request so that the target view can read it during
            // navigation.
            regionManager.Regions[regionName].Context = context;
            // The view type's full name serves as the navigation target, so the view must be
            // registered under that name.
            regionManager.Regions[regionName].RequestNavigate(toViewType.FullName);
        }

        public virtual bool IsNavigationTarget(NavigationContext navigationContext)
        {
            // Returning true makes Prism reuse the existing instance for navigation requests to
            // this view.
            return true;
        }

        public virtual void OnNavigatedFrom(NavigationContext navigationContext)
        {
            // Nothing happens when no delegate is assigned.
            if (NavigatedFrom != null) NavigatedFrom(navigationContext);
        }

        public virtual void OnNavigatedTo(NavigationContext navigationContext)
        {
            if (NavigatedTo != null) NavigatedTo(navigationContext);
        }
    }
}
