using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.Practices.Prism.Commands;
using Sellaza.Epayment.DotNetExtensions.Exceptions;

namespace Sellaza.Epayment.Common.Module
{
	/// <summary>
	/// Where a function item is shown: the hub drop-down or a region's bottom bar.
	/// </summary>
	public enum ModuleFunctionItemPlacementEnum { HubDropDown, RegionBottomBar }

	public class ModuleFunctionItem
	{
		public Func<Task> OnExecuteAction { get; set; }

		public string Text { get; set; }
		public string RegionName { get; set; }
		public string ImageSource { get; set; }
		public string ToolTip { get; set; }
		public string Gesture { get; set; }
		public bool IsEnabled { get; set; }
		/// <summary>
		/// Order is a double so that items can be placed between existing ones.
		/// </summary>
		public double Order { get; set; }
		public uint DeviceType { get; set; }
		public List<ModuleFunctionItemPlacementEnum> Placements { get; set; }

		public ICommand OnExecuteCommand { get; set; }

		public ModuleFunctionItem()
		{
			Placements = new List<ModuleFunctionItemPlacementEnum>();
		}

		/// <summary>
		/// Instantiate for a callback synchronously executed when the function item is selected
		/// </summary>
		/// <param name="onSelected"></param>
		public ModuleFunctionItem(Action<ModuleFunctionItemMenu> onSelected)
			: this()
		{
            // The synchronous callback runs inside an async lambda, so exceptions surface through
            // the returned task.
            this.OnExecuteAction = async () => { onSelected(new ModuleFunctionItemMenu(this)); };
		}

		/// <summary>
		/// Instantiate for a callback asynchronously executed when the function item is selected
		/// </summary>
		/// <param name="onSelected"></param>
		public ModuleFunctionItem(Func<ModuleFunctionItemMenu, Task> onSelected)
			: this()
		{
            // Each execution wraps the item in a new ModuleFunctionItemMenu.
            this.OnExecuteAction = async () => { await onSelected(new ModuleFunctionItemMenu(this)); };
		}

		/// <summary>
		/// Creates a command from a task that accepts a ModuleFunctionItemMenu and assigns it to OnExecuteCommand
		/// </summary>
		/// <param name="action"></param>
		public void CreateCommand(Func<ModuleFunctionItemMenu, Task> action)
		{
            // CanExecute reads IsEnabled at query time, but changes to it do not raise
            // CanExecuteChanged by themselves.
            OnExecuteCommand = new DelegateCommand(async () => { await action(new ModuleFunctionItemMenu(this)); }, () => IsEnabled);
		}

		/// <summary>
		/// Create a command from the OnExecute action and place it into the OnExecuteCommand property
		/// </summary>
		public void CreateCommand()
		{
            // OnExecuteAction is read when the command runs, so it may be assigned after
            // CreateCommand.
            OnExecuteCommand = new DelegateCommand(async () => await OnExecuteAction(), () => IsEnabled);
		}

		/// <summary>
		/// Manually executes the OnExecuteAction, ignoring an OnExecuteCommand
		/// </summary>
		public async Task Execute()
		{
			if (OnExecuteAction != null)
			{
				await OnExecuteAction();
			}
			else
			{
				// An item built with the parameterless constructor and no action throws when
				// executed.
				throw new Exception("No execute action specified");
			}
		}

		/// <summary>
		/// Manually executes the OnExecuteAction of the passed item, ignoring an OnExecuteCommand
		/// </summary>
		public async static Task Execute(ModuleFunctionItem item)
		{
			if (item.OnExecuteAction != null)
			{
				await item.OnExecuteAction();
			}
			else
			{
				throw new Exception("No execute action specified");
			}
		}

        // Helper method to build menu item collection
        public static List<ModuleFunctionItem> GetModuleFunctionItemCollection(ModuleFunctionItem firstModuleFunctionItem, params ModuleFunctionItem[] nextModuleFunctionItems)
        {
            List<ModuleFunctionItem> result = new List<ModuleFunctionItem>();
            result.Add(firstModuleFunctionItem);
            // A null params array, passed explicitly, yields a list holding only the first item.
            if (nextModuleFunctionItems != null)
            {
                result.AddRange(nextModuleFunctionItems);
            }

            return result;
        }
    }
}
