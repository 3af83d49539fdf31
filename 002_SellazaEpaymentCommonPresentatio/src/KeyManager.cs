/*
 * Holds keyboard settings as plain mutable properties: three flags choosing which key groups
 * update a binding, and three asynchronous callbacks for Enter, any key and function keys. No key
 * handling happens here, so whatever reads these properties decides when each callback runs and
 * when each flag is honoured.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Sellaza.Epayment.Common.PresentationModel
{
    public class KeyManager
    {
        /// <summary>
        /// By default only Enter updates the binding; any key and function keys do not.
        /// </summary>
        private Boolean updateBindingOnEnter = true;
        private Boolean updateBindingOnAnykey = false;
        private Boolean updateBindingOnFunctionkey = false;

        /// <summary>
        /// Callbacks stay null until assigned, so callers must check them before invoking; Enter
        /// receives the full KeyEventArgs while the others get only the Key.
        /// </summary>
        private Func<KeyEventArgs, Task> enterAction;
        private Func<Key, Task> anykeyAction;
        private Func<Key, Task> functionkeyAction;

        public Func<KeyEventArgs, Task> EnterAction
        {
            get { return enterAction; }
            set { enterAction = value; }
        }

        public Func<Key, Task> AnykeyAction
        {
            get { return anykeyAction; }
            set { anykeyAction = value; }
        }

        public Func<Key, Task> FunctionkeyAction
        {
            get { return functionkeyAction; }
            set { functionkeyAction = value; }
        }

        public Boolean UpdateBindingOnEnter
        {
            get { return updateBindingOnEnter; }
            set { updateBindingOnEnter = value; }
        }

        public Boolean UpdateBindingOnAnykey
        {
            get { return updateBindingOnAnykey; }
            set { updateBindingOnAnykey = value; }
        }

        public Boolean UpdateBindingOnFunctionkey
        {
            get { return updateBindingOnFunctionkey;}
            set { updateBindingOnFunctionkey = value; }
        }
    }
}
