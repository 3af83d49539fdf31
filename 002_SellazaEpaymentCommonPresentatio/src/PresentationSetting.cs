/*
 * Pairs a view name with a model object and raises a property-change notification after each
 * assignment.
 */
using Sellaza.Epayment.DotNetExtensions;

namespace Sellaza.Epayment.Common.PresentationModel
{
    public class PresentationSetting : Notifier
    {
        #region Fields

        private string view;
        private object model;

        #endregion

        #region Properties

        public string View
        {
            get { return view; }
            set
            {
                // The value is stored before notifying, so handlers see it. There is no equality
                // check, so repeating a value still notifies.
                view = value;
                NotifyPropertyChanged("View");
            }
        }

        public object Model
        {
            get { return model; }
            set
            {
                model = value;
                NotifyPropertyChanged("Model");
            }
        }

        #endregion
    }
}
