/*
 * Provides a button that presents a ModuleFunctionItem: its content is bound to the item's Title,
 * its button bar lists the item's DialogFunctionItems, and its visual state follows the item's
 * IsActive through ActiveChanged. A click first validates the controls named by
 * ValidationGroupName and goes no further if one is invalid. If the item has no Dialog, the click
 * executes the item directly; otherwise it toggles a popup. Opening the popup shows either the
 * dialog's Text or a private Prism region navigated to the dialog's view. The window returned by
 * PopupOpen is kept in HandledWindow and handed back to PopupClose.
 */
using System;
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using Sellaza.Epayment.Common.DataContracts;
using Sellaza.Epayment.Common.Module;
using Sellaza.Epayment.Common.PresentationModel;
using Sellaza.Epayment.DotNetExtensions;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.ServiceLocation;
#pragma warning disable 1591

namespace Sellaza.Epayment.Common.UI.Controls
{
	public partial class SellazaFunctionItemButton : SellazaFunctionItemButtonBase, IComponentConnector
	{
		public static void mfi_ActiveChanged (bool active, SellazaFunctionItemButton functionItemButton)
		{
			// Static so the property-changed callback, which only has the target object, can apply
			// the same mapping: active gives Pressed, inactive gives Normal.
			if (active) { VisualStateManager.GoToState (functionItemButton, "Pressed", true); }
			else { VisualStateManager.GoToState (functionItemButton, "Normal", true); }
		}

		private void ModuleFunctionItem_ActiveChanged (object sender, bool active)
		{
			mfi_ActiveChanged (active, this);
		}

		public ModuleFunctionItem ModuleFunctionItem
		{
			get { return (ModuleFunctionItem)GetValue (ModuleFunctionItemProperty); }
			set { Methods.SetValueOrBinding(this, ModuleFunctionItemProperty, value); }
		}
		public static readonly System.Windows.DependencyProperty ModuleFunctionItemProperty = Methods.MakeProperty<ModuleFunctionItem, SellazaFunctionItemButton> ("ModuleFunctionItem", delegate(System.Windows.DependencyObject target, System.Windows.DependencyPropertyChangedEventArgs e)
		{
			ModuleFunctionItem moduleFunctionItem = e.NewValue as ModuleFunctionItem; var functionItemButton = (SellazaFunctionItemButton) target;
			var oldFunctionItem = e.OldValue as ModuleFunctionItem;
			if (oldFunctionItem != null) { oldFunctionItem.ActiveChanged -= functionItemButton.ModuleFunctionItem_ActiveChanged; }
			// Clearing the property to null leaves nothing further to wire up.
			if (moduleFunctionItem == null) { return; }
			functionItemButton.PART_ButtonBar.ItemsSource = moduleFunctionItem.DialogFunctionItems;
			Methods.MakeClrBinding(functionItemButton, ContentProperty, moduleFunctionItem, "Title", false);
				// The handler is added on every change of item and removed from the earlier item,
				// so only the current item drives this button's visual state.
				moduleFunctionItem.ActiveChanged += functionItemButton.ModuleFunctionItem_ActiveChanged;
			// Applies the item's current state right away instead of waiting for the next
			// ActiveChanged event.
			mfi_ActiveChanged(moduleFunctionItem.IsActive, functionItemButton);
		}, null);

		public string RegionName { get { return regionName; } }
		/// <summary>
		/// A GUID string fixed when the instance is created, so each button has a distinct name.
		/// </summary>
		private string regionName = Guid.NewGuid ().ToString ();
		/// <summary>
		/// Created on the first popup open that needs a region, then reused by later opens.
		/// </summary>
		internal IRegion DialogRegion;
		internal Window HandledWindow;
		
		public SellazaFunctionItemButton()
		{
			InitializeComponent ();
			Click += SellazaFunctionItemButton_Click;
			// Placement callback: with the top alignment and a popup 200 high, y = -200 + 15 =
			// -185. With right alignment, a 300-wide popup and a 100-wide target, x = -300 + 140 =
			// -160. Left alignment always gives x = -30.
			Methods.PopupInit (PART_Popup, this, PART_PointUpPath, PART_PointDownPath, (targetSize, popupSize, alignmentX, alignmentY) =>
			{
				double x = 0, y = 0;
				if (alignmentY == AlignmentY.Top) { y = -popupSize.Height + 15; }
				else { y = targetSize.Height - 12; }
				if (alignmentX == AlignmentX.Right) { x = -popupSize.Width + (targetSize.Width + 40) ; }
				else { x = -30; }
				return new Point (x, y);
			}, AlignmentX.Left, AlignmentY.Top);
			// Lets bindings inside the popup reach this button's properties.
			PART_Popup.DataContext = this;
		}

		public object ValidateGroup ()
		{
			//Check if the ValidationGroupName property has been set, if so validate all controls in the group.
			if (ValidationGroupName.IsVisible())
			{
				// OnClick treats any non-null result as a control to report to the user.
				return ValidationHelper.ValidateGroup (this, ValidationGroupName);
			}
			// With no visible group name, nothing is validated and the click goes ahead.
			return null;
		}

		public string ValidationGroupName
		{
			get { return (string) GetValue (ValidationGroupNameProperty); }
			// A null assignment is stored as a non-null string, matching the empty-string default.
			set { Methods.SetValueOrBinding(this, ValidationGroupNameProperty, value.ToNonNullString()); }
		}

		public static readonly System.Windows.DependencyProperty ValidationGroupNameProperty = Methods.MakeProperty<string, SellazaFunctionItemButton> ("ValidationGroupName", delegate(System.Windows.DependencyObject target, System.Windows.DependencyPropertyChangedEventArgs e)
		{ }, "");
		
		protected override void OnClick ()
		{
			//When a SellazaFunctionItemButton is pressed, the controls of its validation group are validated first, see ValidateGroup
			var invalidChildControl = ValidateGroup ();
			if (invalidChildControl != null)
			{
				ValidationHelper.ReportInvalidControlToUser (invalidChildControl);
			}
			else
			{
				// ButtonBase.OnClick raises Click, so a failed validation also suppresses
				// SellazaFunctionItemButton_Click.
				base.OnClick ();
			}
		}
		
		private void SellazaFunctionItemButton_Click (object sender, RoutedEventArgs e)
		{
			// Assumes ModuleFunctionItem is set; a click on a button with no item would fail here.
			if (ModuleFunctionItem.Dialog == null)
			{
				ModuleFunctionItem.Execute (ModuleFunctionItem);
				return;
			}
			else
			{
				// A second click on the same button closes the popup it opened.
				if (PART_Popup.IsOpen) { ClosePopup (); }
				else
				{
					// Rebound on each open, so the dialog's Close callback always closes this
					// button's popup.
					ModuleFunctionItem.Dialog.Close = delegate { ClosePopup (); };
					OpenPopup (sender as UIElement);
				}
			}
		}

		protected override void OnMouseEnter (MouseEventArgs e)
		{
			base.OnMouseEnter (e);
			// After the base handler runs, Pressed is re-applied so an active item keeps looking
			// pressed while the pointer enters or leaves.
			if (ModuleFunctionItem != null && ModuleFunctionItem.IsActive)
			{
				VisualStateManager.GoToState (this, "Pressed", true);
			}
		}
		protected override void OnMouseLeave (MouseEventArgs e)
		{
			base.OnMouseLeave (e);
			if (ModuleFunctionItem != null && ModuleFunctionItem.IsActive)
			{
				VisualStateManager.GoToState (this, "Pressed", true);
			}
		}
		protected override void OnRender (DrawingContext drawingContext)
		{
			// The Pressed state is also re-applied on each render, before the base drawing, for an
			// active item.
			if (ModuleFunctionItem != null && ModuleFunctionItem.IsActive)
			{
				VisualStateManager.GoToState (this, "Pressed", true);
			}
			base.OnRender (drawingContext);
		}

		private void MainWindow_LocationOrSizeChanged (object sender, EventArgs e)
		{
			//Force a change in the HorizontalOffset, so the Popup will update it's position
			if (PART_Popup.IsOpen)
			{
				var oldOffset = PART_Popup.HorizontalOffset;
				PART_Popup.HorizontalOffset = oldOffset + 1;
				PART_Popup.HorizontalOffset = oldOffset;
			}
		}
		private void MainWindow_PreviewMouseDown (object sender, MouseButtonEventArgs e)
		{
			// A mouse press closes an open popup; nothing happens when it is already closed.
			if (PART_Popup.IsOpen) ClosePopup ();
		}
		private void MainWindow_Deactivated (object sender, EventArgs e)
		{
			if (PART_Popup.IsOpen) ClosePopup ();
		}
		
		internal void OpenPopup (UIElement sender)
		{
			// PopupOpen takes a callback that fills the popup content; the window it returns is
			// needed later by ClosePopup.
			HandledWindow = Methods.PopupOpen (PART_Popup, () =>
			{
				// A visible Text shows a plain message and hides the region; otherwise the dialog
				// view is navigated into the region.
				if (ModuleFunctionItem.Dialog.Text.IsVisible ())
				{
					PART_DialogRegion.Visibility = Visibility.Collapsed;
					PART_DialogText.Text = ModuleFunctionItem.Dialog.Text;
					PART_DialogText.Visibility = Visibility.Visible;
				}
				else
				{
					//Get a new dialog region.
					PART_DialogText.Visibility = Visibility.Collapsed;
					// On first use, the region is registered under a fresh GUID with the shared
					// manager and captured. It is then removed from the manager's Regions
					// collection, so other code cannot find it by name, while this button keeps it
					// through DialogRegion.
					if (DialogRegion == null)
					{
						var regionManager = ServiceLocator.Current.GetInstance<IRegionManager> ();
						RegionManager.SetRegionManager (PART_DialogRegion, regionManager);
						var dialogRegionName = Guid.NewGuid ().ToString ();
						RegionManager.SetRegionName (PART_DialogRegion, dialogRegionName);
						DialogRegion = regionManager.Regions [dialogRegionName];
						regionManager.Regions.Remove (dialogRegionName);
					}
					PART_DialogRegion.Visibility = Visibility.Visible;
					// The context is set before navigating so the target view can read it.
					DialogRegion.NavigationService.Region.Context = ModuleFunctionItem.Dialog.Context;
					DialogRegion.RequestNavigate (ModuleFunctionItem.Dialog.ViewName);
				}
			});
		}
		/// <summary>
		/// Uses the window recorded by the most recent OpenPopup.
		/// </summary>
		internal void ClosePopup () { Methods.PopupClose (PART_Popup, HandledWindow); }
	}
}
#pragma warning restore 1591
