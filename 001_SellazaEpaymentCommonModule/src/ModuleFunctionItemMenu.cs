/*
 * Extends a function item with menu data: a containing menu and group, each with a sort number, a
 * root-navigation flag and a message counter. The menu and group default to "DefaultMenu" and
 * "DefaultMenuGroup". Only MessageCount raises a property change among these members. The menu
 * fields are plain values without notification.
 */
using System.Windows;

namespace Sellaza.Epayment.Common.Module
{
    /// <summary>
    /// Aktion oder Funktion, die vom Anwender ausgeführt werden kann.
    /// Zu sehen im Hub auf der Select-Page als Menu-Item rechts neben dem Texteingabefeld bzw. im Hauptmenu click of der Form ausgewählht wird
    /// </summary>
    public class ModuleFunctionItemMenu : ModuleFunctionItem
    {
        private string key;
        private int messageCount = 0;
        private string containingMenu = "DefaultMenu";
        private int containingMenuSort;
        private string containingMenuGroup = "DefaultMenuGroup";
        private int containingMenuGroupSort;
        private bool isRootNavigation;


        public string Key
        {
            // An explicit key wins. Otherwise ContainingMenuTitle, "!" and Title are joined with
            // empty parts dropped, so "Orders" and "Export" give "Orders!Export" and an empty menu
            // title gives just "Export".
            get { return string.IsNullOrEmpty(key) ? (string.IsNullOrEmpty(ContainingMenuTitle) ? string.Empty : ContainingMenuTitle + "!") + (string.IsNullOrEmpty(Title) ? string.Empty : this.Title) : key; }
            set { key = value; }
        }

        public int MessageCount
        {
            get { return messageCount; }
            set 
            { 
                messageCount = value;
                // Notifies on every assignment, even when the count is unchanged.
                this.NotifyPropertyChanged("MessageCount");
            }
        }

        public bool IsNullValueVisible { get; set; }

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

        public bool IsRootNavigation
        {
            get { return isRootNavigation; }
            set { isRootNavigation = value; }
        }
    }
}
