/*
 * Recurrence intervals run from Hourly at 0 to Yearly at 8; Once is set apart at 100, so the
 * default value 0 means Hourly, not Once.
 */
using System;

namespace Sellaza.Epayment.Common.Constants
{
    [Serializable]
    public enum RecurrenceType
    {
        Once = 100,
        Hourly = 0,
        Daily = 1,
        OnWorkDays = 2,
        Weekly = 3,
        Biweekly = 4,
        Monthly = 5,
        Quarterly = 6,
        SemiYearly = 7,
        Yearly = 8
    }
}
