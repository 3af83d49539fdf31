/*
 * Wraps the control's declared child elements in a scroll viewer that has a custom template and
 * adds a header panel laid over the top of it. OnApplyTemplate builds this tree once by moving the
 * original Items into a StackPanel inside the ScrollViewer and then appending the header.
 * ArrangeOverride then uses the sv and hp fields filled there to size the scroll viewer and pull
 * the header up over it on every layout pass. In design mode the scroll viewer is skipped, and
 * only the header is added, at the top.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls ;
using System.Windows ;
using System.Windows.Media ;
namespace Sellaza.Epayment.Common.UI.Controls
{
	public class StandardDetailControl : ItemsControl
	{
		#region temporary items during tree construction
		/// <summary>
		/// Snapshot of Items taken before they are moved; only non-null while OnApplyTemplate runs.
		/// </summary>
		FrameworkElement[] tempItems ;
		#endregion
		#region variables
		/// <summary>
		/// Built in OnApplyTemplate and read back through sv, sp and hp in ArrangeOverride.
		/// </summary>
		ScrollViewer scrollViewer ;
		StackPanel stackPanel ;
		SellazaHeaderPanel headerPanel ;
		#endregion
		#region properties
		public ScrollViewer sv
		{
			get
			{
				return scrollViewer ;
			}
			set
			{
				scrollViewer = value ;
			}
		}
		public StackPanel sp
		{
			get
			{
				return stackPanel ;
			}
			set
			{
				stackPanel = value ;
			}
		}
		public SellazaHeaderPanel hp
		{
			get
			{
				return headerPanel ;
			}
			set
			{
				headerPanel = value ;
			}
		}
		#endregion
		/// <summary>
		/// Needs OnApplyTemplate to have created sv and hp first. Only the header's top margin is
		/// replaced, so the left and right insets set earlier are kept.
		/// </summary>
		protected override Size ArrangeOverride(Size finalSize)
		{
			if ( ! System.ComponentModel.DesignerProperties.GetIsInDesignMode ( this ) )
			{
				// Margin des Headers merken
				Thickness headerMargin = hp.Margin ;
				// Scrollpanel in Height anpassen
				sv.Height = finalSize.Height ;
				// The header sits after the scroll viewer in Items, so a top margin of minus the
				// full height moves it back up onto the scroll viewer. Example: finalSize.Height
				// 600 gives sv.Height 600 and a header top margin of -600.
				hp.Margin = new Thickness ( headerMargin.Left , - finalSize.Height , headerMargin.Right , headerMargin.Bottom ) ;
			}
			return base.ArrangeOverride(finalSize);
		}
		public override void OnApplyTemplate ( )
		{
			if ( ! System.ComponentModel.DesignerProperties.GetIsInDesignMode ( this ) )
			{
				#region tree construct
				// Items is copied into an array because the loop below removes from Items, and
				// iterating it directly would change it mid-loop. CopyTo into FrameworkElement[]
				// requires every item to be a FrameworkElement.
				tempItems = new FrameworkElement[Items.Count] ;
				Items.CopyTo ( tempItems , 0 ) ;
				sv = new ScrollViewer ( ) ;
				sv.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch ;
				sv.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Stretch ;
				sv.VerticalAlignment = System.Windows.VerticalAlignment.Stretch ;
				sv.VerticalContentAlignment = System.Windows.VerticalAlignment.Stretch ;
				sv.BorderThickness = new Thickness ( ) ;
				// The -40 top margin shifts the scroll viewer up 40 units. The 40-high spacer Grid
				// added first to the StackPanel pushes the first real item back down by the same
				// amount.
				sv.Margin = new Thickness ( 0 , -40 , 0 , 0 ) ;
				sv.Template = (ControlTemplate) Methods.ReadXaml ( ScrollViewerControlTemplate ) ;
				sp = new StackPanel ( ) ;
				sp.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch ;
				sp.Orientation = Orientation.Vertical ;
				sp.VerticalAlignment = System.Windows.VerticalAlignment.Stretch ;
				sp.Children.Add ( new Grid { Height = 40 } ) ;
				foreach ( UIElement e in tempItems )
				{
					// An element can have only one parent, so it is removed from Items before it
					// is added to the StackPanel.
					Items.Remove ( e ) ;
					sp.Children.Add ( e ) ;
				}
				tempItems = null ;
				sv.Content = sp ;
				// Inserted at index 0 so the scroll viewer comes before the header that is
				// appended below.
				Items.Insert ( 0 , sv ) ;
				#endregion
			}

			// The header is created in both modes, so it exists for ArrangeOverride.
			hp = new SellazaHeaderPanel ( ) ;
			hp.Title = "Erstes..." ;
			hp.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch ;
			hp.VerticalAlignment = System.Windows.VerticalAlignment.Top ;
			hp.Margin = new Thickness ( 0 , 0 , 315 , 0 ) ;

			if ( ! System.ComponentModel.DesignerProperties.GetIsInDesignMode ( this ) )
			{
				Items.Add ( hp ) ;
			}
			else
			{
				// With no scroll viewer in design mode, the header goes first instead of being
				// pulled up by a margin.
				Items.Insert ( 0 , hp ) ;
			}

			base.OnApplyTemplate ( ) ;
		}
		/// <summary>
		/// Parsed into the scroll viewer's template. The vertical bar sits in the content column,
		/// aligned right, with a 300-unit right margin, and is 8 wide at 40% opacity.
		/// </summary>
		static string ScrollViewerControlTemplate = @"
			<ControlTemplate 
				xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation'
				xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml'
				TargetType='ScrollViewer'>

				<Grid x:Name='Grid' Background='{TemplateBinding Background}'>
					<Grid.ColumnDefinitions>
						<ColumnDefinition Width='*'/>
						<ColumnDefinition Width='Auto'/>
					</Grid.ColumnDefinitions>
					<Grid.RowDefinitions>
						<RowDefinition Height='*'/>
						<RowDefinition Height='Auto'/>
					</Grid.RowDefinitions>

					<Rectangle x:Name='Corner' Grid.Column='1' Fill='Aqua' Grid.Row='1'/>
					<ScrollContentPresenter 
						x:Name='PART_ScrollContentPresenter' 
						CanHorizontallyScroll='False' 
						CanVerticallyScroll='False' 
						ContentTemplate='{TemplateBinding ContentTemplate}' 
						Content='{TemplateBinding Content}' 
						Grid.Column='0' 
						Margin='{TemplateBinding Padding}' 
						Grid.Row='0'/>
					<ScrollBar x:Name='PART_VerticalScrollBar'
						AutomationProperties.AutomationId='VerticalScrollBar' 
						Cursor='Arrow' Grid.Column='0' 
						Maximum='{TemplateBinding ScrollableHeight}'
						Minimum='0' 
						Grid.Row='0' 
						Visibility='{TemplateBinding ComputedVerticalScrollBarVisibility}' 
						Value='{Binding VerticalOffset, Mode=OneWay, RelativeSource={RelativeSource TemplatedParent}}'
						ViewportSize='{TemplateBinding ViewportHeight}'
						HorizontalAlignment='Right'
						Margin='0,0,300,0' Width='8' MinWidth='8' Background='#FF424242' Opacity='0.40'/>
					<ScrollBar 
						x:Name='PART_HorizontalScrollBar' 
						AutomationProperties.AutomationId='HorizontalScrollBar' 
						Cursor='Arrow' 
						Grid.Column='0' 
						Maximum='{TemplateBinding ScrollableWidth}' 
						Minimum='0' 
						Orientation='Horizontal' 
						Grid.Row='1' 
						Visibility='{TemplateBinding ComputedHorizontalScrollBarVisibility}' 
						Value='{Binding HorizontalOffset, Mode=OneWay, RelativeSource={RelativeSource TemplatedParent}}' 
						ViewportSize='{TemplateBinding ViewportWidth}'/>
				</Grid>
			</ControlTemplate>" ;
	}
}
