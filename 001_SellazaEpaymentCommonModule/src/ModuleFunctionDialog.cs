/*
 * Carries the content of a dialog: header icon and text, body text, the view name with its context
 * object, a Close callback and a cancellation flag.
 */
using System;
using System.Windows;

namespace Sellaza.Epayment.Common.Module
{
    public class ModuleFunctionDialog
    {
        public Style HeaderIcon { get; set; }
        public string HeaderText { get; set; }
        public string Text { get; set; }
        public string ViewName { get; set; }
        public object Context { get; set; }
        public Action Close { get; set; }
        public bool WasCancelled { get; set; }
    }
}
