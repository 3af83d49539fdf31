/*
 * A toast control that plays one of two storyboards when its model's IsOpen flag changes. Setting
 * ControlModel moves the PropertyChanged subscription from the old model to the new one, and each
 * change is routed through SellazaToast_PropertyChanged. A model with at least one command uses
 * the show-and-stay storyboard; otherwise the plain show storyboard runs. That storyboard's
 * Completed callback sets IsOpen back to false, which sends Stop to it once the model reports the
 * change.
 */
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows.Media.Animation;

using Sellaza.Epayment.Common.PresentationModel;

namespace Sellaza.Epayment.Common.UI.Controls
{
	public partial class SellazaToast : UserControl, INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		public void NotifyPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		/// <summary>
		/// Only IsOpen changes act; other property names are ignored. A null command list counts
		/// the same as an empty one and selects the plain show storyboard.
		/// </summary>
		public void SellazaToast_PropertyChanged(SellazaToast target, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "IsOpen")
			{
				if(target.ControlModel.Commands != null && target.ControlModel.Commands.Count > 0)
				{
					if(target.ControlModel.IsOpen)
						target.ShowToastAndStayStoryboardManager.Execute(StoryboardAction.Begin);
					else
						target.ShowToastAndStayStoryboardManager.Execute(StoryboardAction.Stop);
				}
				else
				{
					if(target.ControlModel.IsOpen)
						target.ShowToastStoryboardManager.Execute(StoryboardAction.Begin);
					else
						target.ShowToastStoryboardManager.Execute(StoryboardAction.Stop);
				}
			}
		}

		/// <summary>
		/// Subscribes to each new model's changes and removes the handler from a replaced model.
		/// </summary>
		public static readonly DependencyProperty ControlModelProperty = Methods.MakeProperty<SellazaToastControlModel, SellazaToast>(
																							"ControlModel",
																							(target, e) =>
																							{
																								// The old model is unhooked first, so a replaced
																								// model can no longer start or stop this toast's
																								// storyboards.
																								SellazaToast toast = target as SellazaToast;
																								SellazaToastControlModel oldModel = e.OldValue as SellazaToastControlModel;
																								if (oldModel != null)
																									oldModel.PropertyChanged -= toast.ControlModel_PropertyChanged;
																								SellazaToastControlModel newModel = e.NewValue as SellazaToastControlModel;
																								if (newModel != null)
																									newModel.PropertyChanged += toast.ControlModel_PropertyChanged;
																							},
																							null);
		public SellazaToastControlModel ControlModel
		{
			get
			{
				return (SellazaToastControlModel)GetValue(ControlModelProperty);
			}
			set
			{
				Methods.SetValueOrBinding(this, ControlModelProperty, value);
			}
		}

		/// <summary>
		/// Model events arrive with the model as sender; this passes the toast itself as the target
		/// instead.
		/// </summary>
		private void ControlModel_PropertyChanged(object sender, PropertyChangedEventArgs args)
		{
			SellazaToast_PropertyChanged(this, args);
		}

		/// <summary>
		/// Replacing either manager through its setter raises PropertyChanged for that property
		/// name, so bindings to it pick up the new instance.
		/// </summary>
		private StoryboardManager showToastAndStayStoryboardManager = new StoryboardManager();

		public StoryboardManager ShowToastAndStayStoryboardManager
		{
			get
			{
				return showToastAndStayStoryboardManager;
			}
			set
			{
				showToastAndStayStoryboardManager = value;
				NotifyPropertyChanged("ShowToastAndStayStoryboardManager");
			}
		}

		private StoryboardManager showToastStoryboardManager = new StoryboardManager();

		public StoryboardManager ShowToastStoryboardManager
		{
			get
			{
				return showToastStoryboardManager;
			}
			set
			{
				showToastStoryboardManager = value;
				NotifyPropertyChanged("ShowToastStoryboardManager");
			}
		}

		public SellazaToast()
		{
			InitializeComponent();
			// The callback is attached to the manager present at construction, so a later assigned
			// ShowToastStoryboardManager does not carry it. ControlModel must be set by the time
			// the storyboard completes.
			ShowToastStoryboardManager.Completed = () => ControlModel.IsOpen = false;
		}
	}
}
