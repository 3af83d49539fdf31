/*
 * Six selection values; Undefined, being first, is the enum's default value.
 */
namespace Sellaza.Epayment.Common.UI.PresentationModels
{
    public enum ExceptionModelSelection
    {
        Undefined,
        Continue,
        End,
        ApplicationContinue,
        ApplicationShutdown,
        OnlyDetails
    }
}
