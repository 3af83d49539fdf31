/*
 * Describes one user-invokable function shown as a button or menu entry and runs it through a
 * Prism DelegateCommand. Assigning Action, Task or CanExecute rebuilds Command, which calls the
 * static Execute and this item's CheckCanExecute, with the item passed as the command parameter.
 * Execute prefers Task and uses IsRunning to refuse a second run while one is pending. IsEnabled,
 * Description and Visibility are computed on each read from the optional rights and visibility
 * delegates. Shortcuts are registered with ShortCutManager under the item's Id, and ShortCutText
 * reads them back.
 */
using Sellaza.Epayment.DotNetExtensions;
using Microsoft.Practices.Prism.Commands;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace Sellaza.Epayment.Common.Module
{
    /// <summary>
    /// Where a function item is shown: the hub drop-down, a region's bottom bar, a place the module chooses, or bottom right.
    /// </summary>
    public enum ModuleFunctionItemPlacementEnum { HubDropDown, RegionBottomBar, ModuleDependent, RightDown }

    /// <summary>
    /// Aktion oder Funktion, die vom Anwender ausgeführt werden kann. Zu sehen im Bottom-/HubDropDown-Bar.
    /// </summary>
    public class ModuleFunctionItem : Notifier
    {
        private ObservableCollection<ModuleFunctionItem> dialogFunctionItems;
        private ModuleFunctionDialog dialog;

        // Actions / Funktions
        private Action<ModuleFunctionItem> action;
        /// <summary>
        /// Preferred over action by Execute, which also serialises its runs through IsRunning.
        /// </summary>
        private Func<ModuleFunctionItem, Task> task;
        /// <summary>
        /// Consulted by CheckCanExecute on the item passed as the command parameter, after the
        /// rights check.
        /// </summary>
        private Func<bool> canExecute;

        private string title;
        private string description;
        private string group;
        private Style icon;
        private bool isActive;
        private bool isEnabled;
        private bool isRunning;
        private ModuleFunctionItemPlacementEnum placement;

        /// <summary>
        /// Visible by default. The getter ignores it whenever ShowVisibility is set.
        /// </summary>
        private Visibility visibility = System.Windows.Visibility.Visible;
        private string validationGroupName;
        private bool closesDialog = true;

        /// <summary>
        /// A fresh Guid per instance from either constructor. It keys shortcut registration and the
        /// lookup in MarkSelectedItem(Guid).
        /// </summary>
        public Guid Id {get; set;}

        /// <summary>
        /// Command wird automatisch aus Action/Funktion erzeugt, falls Action gesetzt wurde. Dieses Property wird 
        /// am genutzt, um Prism bzw. den Button-Click zu realisieren.
        /// </summary>
        public DelegateCommand<ModuleFunctionItem> Command { get; private set; }

        /// <summary>
        /// Compatible dialog-binding to the "OkCancelDialog.xaml" view. This dialog-view uses buttons named "Cancel" and "OK".
        /// </summary>
        public bool ClosesDialog
        {
            get { return closesDialog; }
            set
            {
                closesDialog = value;
                this.NotifyPropertyChanged("ClosesDialog");
            } 
        }

        public ObservableCollection<ModuleFunctionItem> DialogFunctionItems
        {
            get { return dialogFunctionItems; }
            set
            {
                // This setter and the Dialog setter notify on every assignment, even when the
                // value is unchanged.
                dialogFunctionItems = value;
                this.NotifyPropertyChanged("DialogFunctionItems");
            }
        }
        
        public ModuleFunctionDialog Dialog
        {
            get { return dialog; }
            set
            {
                dialog = value;
                this.NotifyPropertyChanged("Dialog");
            }
        }

        [Obsolete("Use Task proerty to avoid reentrant action calls")]
        public Action<ModuleFunctionItem> Action
        {
            get { return action; }
            set
            {
                action = value;
                // A new command instance is created and announced on every assignment, so bindings
                // must pick up Command again. Task and CanExecute do the same.
                Command = new DelegateCommand<ModuleFunctionItem>(Execute, CheckCanExecute);
                this.NotifyPropertyChanged("Command");
            }
        }

        public Func<ModuleFunctionItem, Task> Task
        {
            get { return task; }
            set
            {
                // Execute awaits this and uses it instead of Action when both are set.
                task = value;
                Command = new DelegateCommand<ModuleFunctionItem>(Execute, CheckCanExecute);
                this.NotifyPropertyChanged("Command");
            }
        }

        public Func<bool> CanExecute
        {
            get { return canExecute; }
            set
            {
                canExecute = value;
                Command = new DelegateCommand<ModuleFunctionItem>(Execute, CheckCanExecute);
                this.NotifyPropertyChanged("Command");
            }
        }

        /// <summary>
        /// Called on every read of Description and IsEnabled and in every CheckCanExecute, never
        /// cached.
        /// </summary>
        public HasRightEnabledDelegate HasRightEnabled { get; set; }
        
        /// <summary>
        /// When set, its result replaces the stored visibility in the Visibility getter.
        /// </summary>
        public ShowVisibilityDelegate ShowVisibility { get; set; }

        public string Title
        {
            get { return title; }
            set
            {
                if (title == value) return;

                title = value;
                this.NotifyPropertyChanged("Title");
            }
        }

        public string Description
        {
            get
            {
                // Example: with description "Export orders", the right denied and an empty
                // message, the result is "Export orders", a new line and "You do not have the
                // required rights". Without a description only the message is returned. When the
                // right is granted, the description alone is returned.
                if (HasRightEnabled != null)
                {
                    HasRightInfo hasRight = HasRightEnabled();
                    string message = hasRight.Message;

                    if (hasRight.HasRight) return description;
                    if (string.IsNullOrEmpty(message))
                        message = "You do not have the required rights";

                    return string.IsNullOrEmpty(description) ? message : description + System.Environment.NewLine + message;
                }
                else return description; 
            }
            set
            {
                if (description == value) return;

                description = value;
                this.NotifyPropertyChanged("Description");
            }

        }

        public string ShortCutText
        {
            // Joins every gesture registered for this Id with ", ". Each gesture joins its
            // modifiers and key with " + ", and the modifiers are passed as null when their text
            // is "None".
            get { return String.Join(", ", ShortCutManager.GetShortCuts(Id).Select(i => Strings.Join(" + ", i.Modifiers.ToString() != "None" ? i.Modifiers.ToString() : null, i.Key)).ToArray()
                ); }
        }

        /// <summary>
        /// Zur Verwendung anderweitig
        /// </summary>
        public string Group
        {
            get { return group; }
            set
            {
                if (group == value) return;

                group = value;
                this.NotifyPropertyChanged("Group");
            }
        }

        public Style Icon
        {
            get { return icon; }
            set
            {
                if (icon == value) return;

                icon = value;
                this.NotifyPropertyChanged("Icon");
            }
        }

        public bool IsActive
        {
            get { return isActive; }
            set
            {
                if (isActive != value)
                {
                    isActive = value;

                    // ActiveChanged fires before PropertyChanged, and it carries the new value.
                    if (this.ActiveChanged != null)
                    {
                        this.ActiveChanged(this, isActive);
                    }

                    this.NotifyPropertyChanged("IsActive");
                }
            }
        }

        public bool IsEnabled
        {
            get
            {
                // A running task disables the item regardless of the stored flag. Otherwise a
                // denied right disables it, and only when neither applies does isEnabled decide.
                if (IsRunning) return false;
                if (HasRightEnabled != null)
                {
                    HasRightInfo hasRight = HasRightEnabled();
                    if (!hasRight.HasRight)
                    {
                        return false;
                    }
                }
                return isEnabled;
            }
            set
            {
                if (isEnabled == value) return;

                isEnabled = value;
                this.NotifyPropertyChanged("IsEnabled");
            }
        }

        public bool IsRunning
        {
            get { return isRunning; }
            set
            {
                if (isRunning == value) return;

                isRunning = value;
                this.NotifyPropertyChanged("IsRunning");
                // IsEnabled depends on IsRunning, so it is raised too and bound controls refresh
                // while a task is pending.
                this.NotifyPropertyChanged("IsEnabled");
            }
        }

        /// <summary>
        /// Wird automatisch auf ModuleFunctionItemPlacement.RegionBottomBar gesetzt, falls nichts spezifiziert.
        /// </summary>
        public ModuleFunctionItemPlacementEnum Placement
        {
            get { return placement; }
            set
            {
                if (placement == value) return;

                placement = value;
                this.NotifyPropertyChanged("Placement");
            }
        }       

        public Visibility Visibility
        {
            get
            {
                if (ShowVisibility != null)
                {
                    return ShowVisibility(); 
                }
                else return visibility; 
            }
            set
            {
                if (visibility != value)
                {
                    visibility = value;
                    this.NotifyPropertyChanged("Visibility");
                }
                // Runs even when the value is unchanged. Showing an item that has a rights
                // delegate raises IsEnabled so bindings read the rights again.
                if (HasRightEnabled != null && visibility == System.Windows.Visibility.Visible)
                {
                    this.NotifyPropertyChanged("IsEnabled");
                }
            }
        }


        public string ValidationGroupName
        {
            get
            {
                return this.validationGroupName;
            }
            set
            {
                if (value != this.validationGroupName)
                {
                    this.validationGroupName = value;
                    this.NotifyPropertyChanged("ValidationGroupName");
                }
            }
        }

        /// <summary>
        /// Raised by the IsActive setter with the new state, and only on an actual change.
        /// </summary>
        public event CheckedChangedEventHandler ActiveChanged;

        public ModuleFunctionItem()
        {
            Id = Guid.NewGuid();
            // No delegate property is assigned here, so Command is built directly. isEnabled
            // starts true.
            Command = new DelegateCommand<ModuleFunctionItem>(Execute, CheckCanExecute);
            this.isEnabled = true;
            // The enum's default value is HubDropDown, so RegionBottomBar is set explicitly as the
            // initial placement.
            Placement = ModuleFunctionItemPlacementEnum.RegionBottomBar;
        }

        public ModuleFunctionItem(string title, Func<ModuleFunctionItem, Task> t, Style icon = null)
        {
            Id = Guid.NewGuid();
            // Title and icon go straight to their fields without notifications, while Task goes
            // through its property so that Command gets built.
            this.title = title;
            this.Task = t;
            this.icon = icon;
            this.isEnabled = true;
            Placement = ModuleFunctionItemPlacementEnum.RegionBottomBar;
        }

        public bool CheckCanExecute(ModuleFunctionItem m)
        {
            // Rights come from this item but CanExecute from the parameter. When called from
            // Execute, both are the same item. A null parameter passes whenever the rights allow
            // it.
            if (HasRightEnabled != null)
            {
                HasRightInfo hasRight = HasRightEnabled();
                if (!hasRight.HasRight)
                {
                    return false;
                }
            }

            if (m != null && m.CanExecute != null) return m.CanExecute();
            else return true;
        }

        /// <summary>
        /// Param is "useless"... but so it is how the delegate-runtime works...
        /// </summary>
        /// <param name="moduleFunctionItem"></param>
        static public async void Execute(ModuleFunctionItem moduleFunctionItem)
        {
            // A null parameter, a denied right or a false CanExecute ends the call here without
            // running anything.
            if (moduleFunctionItem == null || !moduleFunctionItem.CheckCanExecute(moduleFunctionItem)) return;

            if (moduleFunctionItem.Task != null)
            {
                // Check-and-set under the lock means a second invocation while the task is still
                // pending returns at once.
                lock (moduleFunctionItem)
                {
                    if (moduleFunctionItem.IsRunning) return;
                    else moduleFunctionItem.IsRunning = true;
                }
                try
                {
                    // IsRunning stays true across the await, which keeps IsEnabled false in the
                    // meantime.
                    await moduleFunctionItem.Task(moduleFunctionItem);
                }
                finally
                {
                    // The finally block clears IsRunning even when the task throws. The exception
                    // then leaves this async void method on the synchronization context it started
                    // on.
                    lock (moduleFunctionItem)
                    {
                        moduleFunctionItem.IsRunning = false;
                    }
                }
            }
            else if (moduleFunctionItem.Action != null)
            {
                // The Action path runs synchronously and has no IsRunning guard.
                moduleFunctionItem.Action(moduleFunctionItem);
            }
        }

        public void AddShortCut(KeyGesture key)
        {
            // Registered under this item's Id, the same key that ShortCutText queries.
            ShortCutManager.AddShortCut(Id, this, key);
        }

        public override string ToString()
        {
            return this.GetType().Name + " " + Title.Quote() + ", " + Visibility + ", " + Id.ToSymbolString();
        }

        /// <summary>
        /// Result of HasRightEnabled: whether the right is granted, plus an optional message that
        /// Description appends when it is not.
        /// </summary>
        public class HasRightInfo
        {
            public bool HasRight { get; set; }
            public string Message { get; set; }

            public HasRightInfo() { }

            public HasRightInfo(bool hasRight)
            {
                HasRight = hasRight;
            }

            public HasRightInfo(bool hasRight, string message)
            {
                HasRight = hasRight;
                Message = message;
            }
        }

        /// <summary>
        /// Signature of ActiveChanged. The active argument carries the new IsActive value.
        /// </summary>
        public delegate void CheckedChangedEventHandler(object sender, bool active);

        public delegate HasRightInfo HasRightEnabledDelegate();

        public delegate System.Windows.Visibility ShowVisibilityDelegate();
    }
}
