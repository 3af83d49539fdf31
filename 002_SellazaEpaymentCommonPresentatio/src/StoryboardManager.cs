/*
 * Holds five callback slots that other code assigns and reads. The class never invokes any of them
 * itself. Each stays null until set, so code that invokes one must check for null first.
 */
using System;

namespace Sellaza.Epayment.Common.PresentationModel
{
    public class StoryboardManager
    {
        private Action onBound = null;
        private Action<StoryboardAction> execute = null;
        private Action starting = null;
        private Action started = null;
        private Action completed = null;

        public Action OnBound
        {
            get { return onBound; }
            set { onBound = value; }
        }

        /// <summary>
        /// Unlike the other four callbacks, this one takes a StoryboardAction argument.
        /// </summary>
        public Action<StoryboardAction> Execute
        {
            get { return execute; }
            set { execute = value; }
        }

        public Action Starting
        {
            get { return starting; }
            set { starting = value; }
        }

        public Action Started
        {
            get { return started; }
            set { started = value; }
        }

        public Action Completed
        {
            get { return completed; }
            set { completed = value; }
        }
    }
}
