/*
 * Models one editable-list entry: content of any type plus editable and deletable flags, both true
 * by default. Each setter stores and notifies only when the new value differs.
 */
using Sellaza.Epayment.DotNetExtensions;
using Sellaza.Epayment.Common.Constants;

namespace Sellaza.Epayment.Common.PresentationModel.ControlModels
{
	public class EditableListItem : Notifier
	{
		public EditableListItem ()
		{
		}

		public EditableListItem(string content)
		{
			this.content = content;
		}

		bool isEditable = true;
		public bool IsEditable
		{
		  get { return isEditable; }
		  set
		  {
				if (value != isEditable)
				{
				  isEditable = value;
				  NotifyPropertyChanged("IsEditable");
				}
		  }
		}

		bool isDeletable = true;
		public bool IsDeletable
		{
			get { return isDeletable; }
			set
			{
				if (value != isDeletable)
				{
					isDeletable = value;
					NotifyPropertyChanged("IsDeletable");
				}
			}
		}

		private object content;
		public object Content {
			get { return content; }
			set
			{
				// Content is typed object, so this compares references: assigning an equal but
				// separately boxed number or distinct string instance still counts as a change and
				// notifies.
				if (value != content)
				{
					content = value;
					NotifyPropertyChanged("Content");
				}
			}
		}

		public override string ToString()
		{
			return "Item " + Content.ToSymbolString();
		}
	}
}
