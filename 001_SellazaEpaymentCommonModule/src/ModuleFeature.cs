/*
 * Describes a feature by title, description, icon and command, and places it in a menu. The
 * containing menu and menu group each have a sort number, and they default to "DefaultMenu" and
 * "DefaultMenuGroup". Key is derived from the menu title and the title unless it is set
 * explicitly. Messages collect in an observable list.
 */
using Microsoft.Practices.Prism.Commands;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;

namespace Sellaza.Epayment.Common.Module
{
    public class ModuleFeature
    {
        
        private string key;
        private string containingMenu = "DefaultMenu";
        private int containingMenuSort;
        private string containingMenuGroup = "DefaultMenuGroup";
        private int containingMenuGroupSort;

        public DelegateCommand<ModuleFeature> Command { get; set; }

        public string Key
        {
            // An explicit key wins. Otherwise the key is ContainingMenuTitle plus "!" followed by
            // Title, with each part dropped when empty. For example, "Orders" and "Export" give
            // "Orders!Export", Title "Export" alone gives "Export", and neither gives an empty
            // string.
            get { return string.IsNullOrEmpty(key) ? (string.IsNullOrEmpty(ContainingMenuTitle) ? string.Empty : ContainingMenuTitle + "!") + (string.IsNullOrEmpty(Title) ? string.Empty : this.Title) : key; }
            set { key = value; }
        }
        public string Title { get; set; }
        public string Description { get; set; }
        public string ContainingMenu
        {
            get { return containingMenu; }
            set { containingMenu = value; }
        }

        public int ContainingMenuSort
        {
            get { return containingMenuSort; }
            set { containingMenuSort = value; }
        }

        public string ContainingMenuTitle { get; set; }
      
        public string ContainingMenuGroup
        {
            get { return containingMenuGroup; }
            set { containingMenuGroup = value; }
        }

        public int ContainingMenuGroupSort
        {
            get { return containingMenuGroupSort; }
            set { containingMenuGroupSort = value; }
        }

        public Style Icon { get; set; }

        public ObservableCollection<ModuleMessage> ModuleMessages { get; set; }
        public bool IsRootNaviagtion { get; set; }

        public ModuleFeature()
        {
            // Starts as an empty collection, so callers can add messages without creating the list
            // first.
            ModuleMessages = new ObservableCollection<ModuleMessage>();
        }
    }
}
