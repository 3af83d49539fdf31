namespace Sellaza.Epayment.Reader.UI.PresentationModels
{
    using Sellaza.Epayment.Common.PresentationModel.Base;

    /// <summary>
    /// Basis der Presentation Models des Readers; NotifyPropertyChanged und IsReadOnly kommen aus PresentationModelBase.
    /// </summary>
    public abstract class PresentationModelReaderBase : PresentationModelBase
    {
    }
}
