/*
 * Provides a header user control with Title, Icon and CollapseIfTitleIsInvisible dependency
 * properties. A change to Title or CollapseIfTitleIsInvisible, and the constructor, call
 * UpdateVisibility. When collapsing is enabled, that method derives the panel's own Visibility
 * from whether Title is visible. The Icon style is stored with an empty change callback, so it
 * does not affect visibility.
 */
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using Sellaza.Epayment.Common.PresentationModel;
using Sellaza.Epayment.DotNetExtensions;
#pragma warning disable 1591 
namespace Sellaza.Epayment.Common.UI.Controls
{
	public partial class SellazaHeaderPanel : UserControl, IComponentConnector
	{
		public string Title
		{
			get { return (string) GetValue (TitleProperty); }
			set { Methods.SetValueOrBinding(this, TitleProperty, value); }
		}
		public static readonly System.Windows.DependencyProperty TitleProperty = Methods.MakeProperty<string, SellazaHeaderPanel> ("Title", delegate(System.Windows.DependencyObject target, System.Windows.DependencyPropertyChangedEventArgs e)
		{
			var userControl = (SellazaHeaderPanel) target; if (userControl != null) { userControl.UpdateVisibility (); }
		}, null);

		public Style Icon
		{
			get { return (Style) GetValue (IconProperty); }
			set { Methods.SetValueOrBinding(this, IconProperty, value); }
		}
		public static readonly System.Windows.DependencyProperty IconProperty = Methods.MakeProperty<Style, SellazaHeaderPanel> ("Icon", delegate(System.Windows.DependencyObject target, System.Windows.DependencyPropertyChangedEventArgs e)
		{
		}, null);

		public bool CollapseIfTitleIsInvisible
		{
			get { return (bool) GetValue (CollapseIfTitleIsInvisibleProperty); }
			set { Methods.SetValueOrBinding(this, CollapseIfTitleIsInvisibleProperty, value); }
		}
		public static readonly System.Windows.DependencyProperty CollapseIfTitleIsInvisibleProperty = Methods.MakeProperty<bool, SellazaHeaderPanel> ("CollapseIfTitleIsInvisible", delegate(System.Windows.DependencyObject target, System.Windows.DependencyPropertyChangedEventArgs e)
		{
			var userControl = (SellazaHeaderPanel) target; if (userControl != null) { userControl.UpdateVisibility (); }
		}, null);

		public SellazaHeaderPanel ()
		{
			InitializeComponent ();
			// Property callbacks run only on changes, so the rule is applied once here after the
			// template loads.
			UpdateVisibility ();
		}
		
		private void UpdateVisibility ()
		{
			// When the flag is false, Visibility is left as last set, so clearing the flag does
			// not re-show a panel that was hidden earlier.
			if (CollapseIfTitleIsInvisible) { Visibility = Visibilities.FromBool (Title.IsVisible ()); }
		}
	}
}
#pragma warning restore 1591
