using System.ComponentModel;

namespace Sellaza.Epayment.Common.DataContracts
{
    /// <summary>
    /// Base of the filter criteria a list screen works with: the full-text search and whether the
    /// advanced search is in use. Each change is announced.
    /// </summary>
    public class FilterBaseDTO : INotifyPropertyChanged
    {
        private bool advancedSearchActive;
        private string fullTextSearch;

        public event PropertyChangedEventHandler PropertyChanged;

        public bool AdvancedSearchActive
        {
            get { return advancedSearchActive; }
            set
            {
                if (value != advancedSearchActive)
                {
                    advancedSearchActive = value;
                    NotifyPropertyChanged("AdvancedSearchActive");
                }
            }
        }

        public string FullTextSearch
        {
            get { return fullTextSearch; }
            set
            {
                if (value != fullTextSearch)
                {
                    fullTextSearch = value;
                    NotifyPropertyChanged("FullTextSearch");
                }
            }
        }

        /// <summary>
        /// A copy of the criteria (of the derived type too) without the listeners of this one.
        /// </summary>
        public FilterBaseDTO Copy()
        {
            FilterBaseDTO copy = (FilterBaseDTO)MemberwiseClone();
            copy.PropertyChanged = null;
            return copy;
        }

        protected void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
