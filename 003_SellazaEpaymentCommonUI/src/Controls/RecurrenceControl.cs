using System.Windows.Controls;

namespace Sellaza.Epayment.Common.UI.Controls
{
    /// <summary>
    /// Recurrence input; holds the kinds that RecurrenceDayTemplateSelector and
    /// RecurrenceEndTemplateSelector choose their templates by.
    /// </summary>
    public class RecurrenceControl : Control
    {
        public enum DayKind
        {
            Other
        }

        public enum EndKind
        {
            ByDate,
            ByMaxCount
        }
    }
}
