/*
 * Holds the label shown for one group in an editable list and notifies listeners when it changes.
 */
using Sellaza.Epayment.DotNetExtensions;

namespace Sellaza.Epayment.Common.PresentationModel.ControlModels
{
	public class EditableListGroupHeader : Notifier
	{
		public EditableListGroupHeader ()
		{
		}

		public EditableListGroupHeader(string label)
		{
			this.label = label;
		}

		private string label;
		public string Label
		{
			get { return label; }
			set
			{
				// Strings compare by value here, so assigning identical text raises no
				// notification.
				if (value != label)
				{
					label = value;
					NotifyPropertyChanged("Label");
				}
			}
		}

		public override string ToString()
		{
			return "Header " + Label.Quote();
		}
	}
}
