using System.ComponentModel;
using System.Runtime.CompilerServices;
using Microsoft.Practices.Prism.Regions;
using Sellaza.Epayment.Common.Module;
using Sellaza.Epayment.Common.PresentationModel.Resources;

namespace Sellaza.Epayment.Common.PresentationModel.Base
{
    /// <summary>
    /// Base of the screen models: change notification, read-only switch, view state with its
    /// StateChanged event, a prepared Save function and the Prism navigation hooks.
    /// </summary>
    public abstract class PresentationModelBase : INotifyPropertyChanged, INavigationAware
    {
        private bool isReadOnly;
        private ViewState viewState;

        public NavigationData ModelNavigationData = new NavigationData();

        protected PresentationModelBase()
        {
            ModuleFunctionSave = new ModuleFunctionItem { Title = StringResources.Save };
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raised on every assignment of ViewState, before its PropertyChanged.
        /// </summary>
        public event PropertyChangedEventHandler StateChanged;

        public string Title { get; set; }

        /// <summary>
        /// The Save function of the screen; a subclass gives it its Task.
        /// </summary>
        public ModuleFunctionItem ModuleFunctionSave { get; set; }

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

        public ViewState ViewState
        {
            get { return viewState; }
            set
            {
                viewState = value;
                if (StateChanged != null)
                {
                    StateChanged(this, new PropertyChangedEventArgs("ViewState"));
                }
                NotifyPropertyChanged();
            }
        }

        public void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public virtual bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return true;
        }

        public virtual void OnNavigatedTo(NavigationContext navigationContext)
        {
        }

        public virtual void OnNavigatedFrom(NavigationContext navigationContext)
        {
        }
    }
}
