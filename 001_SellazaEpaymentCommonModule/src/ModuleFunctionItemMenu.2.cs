using System.Threading.Tasks;

namespace Sellaza.Epayment.Common.Module
{
	/// <summary>
	/// For the RegionBottomBar, wraps a ModuleFunctionItem so that we can have one set of menu items, 
	/// which the work flow can manage, but each region is supplied with a different instance of it that shares
	/// only the values that are specified before they are placed in the region.
	/// </summary>
	public class ModuleFunctionItemMenu
	{
		private readonly ModuleFunctionItem _ModuleFunctionItem;
		public ModuleFunctionItemMenu(ModuleFunctionItem moduleFunctionItem)
		{
			_ModuleFunctionItem = moduleFunctionItem;
		}

		public async Task Execute()
		{
			await _ModuleFunctionItem.Execute();
		}

        /// <summary>
        /// The copy shares the action, the command and the same Placements list instance with the
        /// original.
        /// </summary>
        public ModuleFunctionItem GetModuleFunctionItemCopy()
        {
            ModuleFunctionItem result = new ModuleFunctionItem() 
            { 
                DeviceType = _ModuleFunctionItem.DeviceType,
                Gesture = _ModuleFunctionItem.Gesture,
                ImageSource = _ModuleFunctionItem.ImageSource, 
                IsEnabled = _ModuleFunctionItem.IsEnabled, 
                Order = _ModuleFunctionItem.Order,
                OnExecuteAction = _ModuleFunctionItem.OnExecuteAction, 
                OnExecuteCommand = _ModuleFunctionItem.OnExecuteCommand, 
                Placements = _ModuleFunctionItem.Placements, 
                RegionName = _ModuleFunctionItem.RegionName, 
                Text = _ModuleFunctionItem.Text, 
                ToolTip = _ModuleFunctionItem.ToolTip
            };
            // The command created here is replaced on the next line, so the copy ends up with the
            // original's command.
            result.CreateCommand();
            result.OnExecuteCommand = _ModuleFunctionItem.OnExecuteCommand;
            return result;
        }
    }
}
