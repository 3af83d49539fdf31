using Sellaza.Epayment.Common.DataContracts;
using Sellaza.Epayment.DotNetExtensions;

namespace Sellaza.Epayment.Common.UI.Controls
{
    /// <summary>
    /// List filter entry
    /// </summary>
    public class ListFilterEntry : Notifier
    {
        private bool isActive;
        private bool isCustomSearch;
        private bool isAdvancedSearch;

        /// <summary>
        /// Gets or sets the filter key
        /// </summary>
        /// <value>The key.</value>
        public string Key { get; set; }

        /// <summary>
        /// Gets or sets the title
        /// </summary>
        /// <value>The title.</value>
        public string Title { get; set; }

        /// <summary>
        /// Gets or sets the description
        /// </summary>
        /// <value>The description.</value>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is active.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is active; otherwise, <c>false</c>.
        /// </value>
        public bool IsActive
        {
            get { return this.isActive; }
            set
            {
                if (this.isActive != value)
                {
                    this.isActive = value;
                    this.NotifyPropertyChanged("IsActive");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is custom filter.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is custom filter; otherwise, <c>false</c>.
        /// </value>
        public bool IsCustomSearch
        {
            get { return this.isCustomSearch; }
            set
            {
                if (this.isCustomSearch != value)
                {
                    this.isCustomSearch = value;
                    this.NotifyPropertyChanged("IsCustomSearch");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is advanced custom filter.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is advanced custom filter; otherwise, <c>false</c>.
        /// </value>
        public bool IsAdvancedSearch
        {
            get { return this.isAdvancedSearch; }
            set
            {
                if (this.isAdvancedSearch != value)
                {
                    this.isAdvancedSearch = value;
                    this.NotifyPropertyChanged("IsAdvancedSearch");
                }
            }
        }

        /// <summary>
        /// Gets or sets the filter base.
        /// </summary>
        /// <value>The filter base.</value>
        public FilterBaseDTO FilterBase { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ListFilterEntry"/> class.
        /// </summary>
        public ListFilterEntry()
        {

        }
        /// <summary>
        /// Initializes a new instance of the <see cref="ListFilterEntry"/> class.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="title">The title.</param>
        /// <param name="description">The description.</param>
        /// <param name="filterBase">The filter base.</param>
        public ListFilterEntry(string key, string title, string description, FilterBaseDTO filterBase)
        {
            Key = key;
            Title = title;
            Description = description;
            FilterBase = filterBase;
        }
    }
}
