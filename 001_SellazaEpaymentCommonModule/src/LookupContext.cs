using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace Sellaza.Epayment.Common.Module
{
    /// <summary>
    /// Filled by a module and handed to HubProxy.Lookup. Both collections start empty, so they are
    /// never null unless replaced.
    /// </summary>
    public class LookupContext
    {
        public string ListResourcePath;
        /// <summary>
        /// When an item is selected or returned this function is assigned to the ButtonSelect's Command
        /// </summary>

        public Func<ModuleFunctionItem, Task> Lookup;
        public Action<object> Return;
        public ObservableCollection<LookupField> LookupFields = new ObservableCollection<LookupField>();
        public ObservableCollection<object> ResultList = new ObservableCollection<object>();

        public LookupContext()
        {
            
        }
    }
}
