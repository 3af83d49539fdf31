using System.Windows;
using System.Windows.Media;
using Sellaza.Epayment.Common.UI.Interfaces;

namespace Sellaza.Epayment.Common.UI.Controls
{
    /// <summary>
    /// Validates the input controls (IIOControl) of one validation group in the window of an element.
    /// </summary>
    public static class ValidationHelper
    {
        /// <summary>
        /// Validates every control of the group below the element's root and returns the first
        /// invalid one, or null when all are valid.
        /// </summary>
        public static object ValidateGroup(UIElement element, string validationGroupName)
        {
            object firstInvalid = null;
            Validate(Methods.GetRoot(element), validationGroupName, ref firstInvalid);
            return firstInvalid;
        }

        /// <summary>
        /// Moves the focus to the invalid control, which shows its model's error text.
        /// </summary>
        public static void ReportInvalidControlToUser(object invalidControl)
        {
            var control = invalidControl as IIOControl;
            if (control != null)
            {
                control.SetFocus();
            }
        }

        private static void Validate(DependencyObject parent, string validationGroupName, ref object firstInvalid)
        {
            var control = parent as IIOControl;
            if (control != null && control.ValidationGroupName == validationGroupName)
            {
                control.Validate();
                if (!control.IsValid && firstInvalid == null)
                {
                    firstInvalid = control;
                }
            }

            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                Validate(VisualTreeHelper.GetChild(parent, i), validationGroupName, ref firstInvalid);
            }
        }
    }
}
