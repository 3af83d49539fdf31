/*
 * Enumerations for navigation direction, the outcome of a navigation step, and the button sets a
 * dialog offers.
 */
using Sellaza.Epayment.DotNetExtensions;

namespace Sellaza.Epayment.Common.Module
{
    public enum Direction { Forward, Backward };

    public enum NavigationState { Success, Cancel, Fail, Terminating }

    public enum DialogButton { None, Ok, Cancel, Continue, OkCancel, OkCancelContinue, ContinueCancel, Yes, No, YesNo, YesNoCancel }
}
