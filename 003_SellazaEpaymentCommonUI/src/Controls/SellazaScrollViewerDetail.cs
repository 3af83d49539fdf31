/*
 * Defines a ScrollViewer whose look comes from a XAML control template held in a string and parsed
 * for each new instance. The constructor swaps in that template, turns off horizontal scrolling
 * and lets the vertical bar appear only when content overflows. It also clears the border, padding
 * and foreground. In the template the vertical bar shares the content's grid row and is
 * right-aligned, so it floats over the content's right edge instead of taking width from it.
 */
using System.Windows;
using System.Windows.Controls;

namespace Sellaza.Epayment.Common.UI.Controls
{
	public class SellazaScrollViewerDetail : ScrollViewer
	{
		public SellazaScrollViewerDetail()
		{
			// The string is parsed again for every instance; the explicit cast throws if the
			// parsed root is not a ControlTemplate.
			Template = (ControlTemplate)Methods.ReadXaml(ScrollViewerControlTemplate);

			// With horizontal scrolling disabled, content is measured to the viewer's width and
			// must wrap or clip rather than scroll sideways.
			HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
			VerticalScrollBarVisibility = ScrollBarVisibility.Auto;

			BorderThickness = new Thickness(0);
			BorderBrush = null;
			Foreground = null;
			Padding = new Thickness(0);
		}

		private static object converter = new Sellaza.Epayment.Common.UI.Converters.InfoPartVisibleRightThicknessConverter();

		/// <summary>
		/// Both bars mirror the viewer's offsets one way and take their range from
		/// ScrollableHeight/ScrollableWidth and the viewport size. The vertical bar's margin binds
		/// IsInfoTextVisible on the inherited DataContext, not on the ScrollViewer, through the
		/// converter declared in the template resources.
		/// </summary>
		private static string ScrollViewerControlTemplate =
		 @"
<ControlTemplate
	xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation'
	xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml'
	xmlns:converter='clr-namespace:Sellaza.Epayment.Common.UI.Converters;assembly=Sellaza.Epayment.Common.UI'
	TargetType='ScrollViewer'>
	
	<ControlTemplate.Resources>
		<converter:InfoPartVisibleRightThicknessConverter x:Key='InfoPartVisibleRightThicknessConverter' />
	</ControlTemplate.Resources>

	<Grid x:Name='Grid' Background='{TemplateBinding Background}'>	
		<Grid.RowDefinitions>
			<RowDefinition Height='*'/>
			<RowDefinition Height='Auto'/>
		</Grid.RowDefinitions>

		<ScrollContentPresenter x:Name='PART_ScrollContentPresenter' CanHorizontallyScroll='False' CanVerticallyScroll='False' ContentTemplate='{TemplateBinding ContentTemplate}' Content='{TemplateBinding Content}' Margin='{TemplateBinding Padding}'/>
		<ScrollBar x:Name='PART_VerticalScrollBar'
					AutomationProperties.AutomationId='VerticalScrollBar' 
					Cursor='Arrow' 
					Maximum='{TemplateBinding ScrollableHeight}'
					Minimum='0' 
					Grid.Row='0' 
					Visibility='{TemplateBinding ComputedVerticalScrollBarVisibility}' 
					Value='{Binding VerticalOffset, Mode=OneWay, RelativeSource={RelativeSource TemplatedParent}}'
					ViewportSize='{TemplateBinding ViewportHeight}'
					HorizontalAlignment='Right'
					Margin='{Binding IsInfoTextVisible, Converter={StaticResource InfoPartVisibleRightThicknessConverter}, Mode=OneWay}'
					Width='8'
					MinWidth='8'
					Background='#FF424242'
					Opacity='0.40'/>
		<ScrollBar x:Name='PART_HorizontalScrollBar'
					AutomationProperties.AutomationId='HorizontalScrollBar'
					Cursor='Arrow'
					Maximum='{TemplateBinding ScrollableWidth}'
					Minimum='0'
					Orientation='Horizontal'
					Grid.Row='1'
					Visibility='{TemplateBinding ComputedHorizontalScrollBarVisibility}'
					Value='{Binding HorizontalOffset, Mode=OneWay, RelativeSource={RelativeSource TemplatedParent}}'
					ViewportSize='{TemplateBinding ViewportWidth}'
					Height='8'
					MinHeight='8'
					Background='#FF424242'
					Opacity='0.40'/>
	</Grid>
</ControlTemplate>
";

		private void SellazaScrollViewerDetail_LayoutUpdated(object sender, System.EventArgs e)
		{
		}
	}
}
