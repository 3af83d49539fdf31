/*
 * Adapts Prism's generic DelegateCommand so callers can pass plain delegates, fixed to
 * ModuleFunctionItem or any T; each constructor wraps the given delegates in forwarding lambdas,
 * so nothing here runs asynchronously by itself.
 */
using System;
using Microsoft.Practices.Prism.Commands;
using Sellaza.Epayment.Common.Module;

namespace Sellaza.Epayment.Common.PresentationModel
{
    public class AsyncDelegateCommand : DelegateCommand<ModuleFunctionItem>
    {
        /// <summary>
        /// A null action or canExecute is not rejected here; it fails only when the command is
        /// executed or queried.
        /// </summary>
        public AsyncDelegateCommand(Action<ModuleFunctionItem> action, Func<ModuleFunctionItem, Boolean> canExecute)
            : base(m => action(m), m => canExecute(m))
        { }

        public AsyncDelegateCommand(Action<ModuleFunctionItem> action)
            : base(m => action(m))
        { }
    }

    public class AsyncDelegateCommand<T> : DelegateCommand<T>
    {
        public AsyncDelegateCommand(Action<T> action, Func<T, Boolean> canExecute)
            : base(m => action(m), m => canExecute(m))
        { }

        public AsyncDelegateCommand(Action<T> action)
            : base(m => action(m))
        { }
    }
}
