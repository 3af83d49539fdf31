/*
 * A message text paired with its time stamp.
 */
using System;

namespace Sellaza.Epayment.Common.Module
{
    public class ModuleMessage
    {
        public string Message { get; set; }
        public DateTime TimeStamp { get; set; }
    }
}
