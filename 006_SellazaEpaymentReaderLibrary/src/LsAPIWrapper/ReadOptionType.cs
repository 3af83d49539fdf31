/*
 * Codeline read options; apart from NO_READ_CODELINE (0), each value is the character code of a
 * letter, for example 'A' is 65.
 */
namespace Sellaza.Epayment.Reader.Library.LsAPIWrapper
{
    public enum ReadOptionType
    {
        NO_READ_CODELINE = 0,
        READ_CODELINE_SW_OCRA = (int)'A',
        READ_CODELINE_SW_OCRB_NUM = (int)'B',
        READ_CODELINE_SW_OCRB_ALFANUM = (int)'C',
        READ_CODELINE_SW_MULTI_READ = (int)'M',
        READ_ONE_CODELINE_TYPE = (int)'N'
    }
}
