/*
 * Public-field holder for one stack frame; IExceptionFormatter.BuildStackTrace returns an array of
 * these.
 */
namespace Sellaza.Epayment.DotNetExtensions.Exceptions
{
    public class StackData
    {
        public string StackLine;
        public string FileName;
        public int LineNumber;
        public int ColumnNumber;
        public int Offset;
    }
}
