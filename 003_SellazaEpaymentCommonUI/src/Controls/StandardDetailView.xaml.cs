/*
 * Code-behind for a XAML view that carries a header text, arbitrary content and the ScrollViewer
 * named SDScrollViewer as dependency properties. The constructor loads the XAML and then publishes
 * that ScrollViewer through MyScollViewer.
 */
namespace Sellaza.Epayment.Common.UI.Controls
{
	using System;
	using System.Windows;
	using System.Windows.Controls;

	/// <summary>
	/// This is the StandardDetailView class.
	/// </summary>
	public partial class StandardDetailView
	{
		#region public methods
		/// <summary>
		/// Constructor
		/// </summary>
		public StandardDetailView ( )
		{
			// Must run first, because SDScrollViewer is only assigned while the XAML loads.
			InitializeComponent ( ) ;
			// Exposes the ScrollViewer created from XAML in LayoutRoot through MyScollViewer.
			MyScollViewer = SDScrollViewer ;
		}
		#endregion
		#region dependency properties
		/// <summary>
		/// Registered with null metadata, so there is no default value and no change callback.
		/// </summary>
		public static readonly System.Windows.DependencyProperty HeaderTextProperty = System.Windows.DependencyProperty.Register("HeaderText", typeof (System.String) , typeof (StandardDetailView), null ) ;
		public static readonly System.Windows.DependencyProperty ContentAreaProperty = System.Windows.DependencyProperty.Register("ContentArea", typeof (System.Object) , typeof (StandardDetailView), null ) ;
		/// <summary>
		/// Holding the ScrollViewer in a dependency property lets other elements bind to it.
		/// </summary>
		public static readonly System.Windows.DependencyProperty MyScollViewerProperty = System.Windows.DependencyProperty.Register("MyScollViewer", typeof (System.Windows.Controls.ScrollViewer ) , typeof (StandardDetailView), null ) ;
		#endregion
		#region agregierte attribute
		public string HeaderText
		{
			get
			{
				return (string) GetValue ( HeaderTextProperty ) ;
			}
			set
			{
				// Every setter goes through Methods.SetValueOrBinding rather than calling SetValue
				// directly.
				Methods.SetValueOrBinding ( this , HeaderTextProperty , value ) ;
			}
		}
		public object ContentArea
		{
			get
			{
				return GetValue ( ContentAreaProperty ) ;
			}
			set
			{
				Methods.SetValueOrBinding ( this , ContentAreaProperty , value ) ;
			}
		}
		public System.Windows.Controls.ScrollViewer MyScollViewer
		{
			get
			{
				return (System.Windows.Controls.ScrollViewer) GetValue ( MyScollViewerProperty ) ;
			}
			set
			{
				Methods.SetValueOrBinding ( this , MyScollViewerProperty , value ) ;
			}
		}
		#endregion
	}
}
