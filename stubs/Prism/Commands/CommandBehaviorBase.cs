// Stand-in for Prism 4 (Microsoft.Practices.Prism, not served by any registry): only the
// members this project calls, written from its callers.
using System.Windows.Input;

namespace Microsoft.Practices.Prism.Commands
{
    /// <summary>
    /// Base of an attached behaviour that runs Command with CommandParameter when a subclass sees
    /// its element's event.
    /// </summary>
    public class CommandBehaviorBase<T>
    {
        public CommandBehaviorBase(T targetObject)
        {
        }

        public ICommand Command { get; set; }

        public object CommandParameter { get; set; }

        /// <summary>
        /// Runs Command when it is set and its CanExecute agrees.
        /// </summary>
        protected virtual void ExecuteCommand()
        {
            if (Command != null && Command.CanExecute(CommandParameter))
            {
                Command.Execute(CommandParameter);
            }
        }
    }
}
