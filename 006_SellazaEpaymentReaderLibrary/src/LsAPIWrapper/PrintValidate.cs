/*
 * Validation printing choice: none (0), print (1) or digital validation (2).
 */
namespace Sellaza.Epayment.Reader.Library.LsAPIWrapper
{
    public enum PrintValidate
    {
        NO_PRINT_VALIDATE = 0,
        PRINT_VALIDATE = 1,
        PRINT_DIGITAL_VALIDATE = 2
    }
}
