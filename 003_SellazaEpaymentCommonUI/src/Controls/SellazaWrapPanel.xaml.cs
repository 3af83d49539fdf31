/*
 * Lays out children in lines that wrap when the next child would overflow the available width, or
 * height when the panel is vertical. Each arranged line is stretched to fill the full extent, with
 * each child's share scaled from its desired size. During measure, every nested SellazaWrapPanel
 * child has its orientation flipped on trial, and the flip is kept only if it makes this panel
 * smaller. MeasureOverride and ArrangeOverride rely on the same overflow rule, so they split
 * children into the same lines when given the same size.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

using System;
using System.Collections.Generic;

namespace Sellaza.Epayment.Common.UI.Controls
{
    public class SellazaWrapPanel : Panel
    {
		public static readonly DependencyProperty OrientationProperty =
			DependencyProperty.Register("Orientation", typeof(Orientation), typeof(SellazaWrapPanel),
					new PropertyMetadata(Orientation.Horizontal));

		/// <summary>
		/// A parent SellazaWrapPanel may overwrite this value during its own measure pass, so a
		/// value set on a nested panel is only a starting point.
		/// </summary>
		public Orientation Orientation
		{
			get { return (Orientation)GetValue(OrientationProperty); }
			set { Methods.SetValueOrBinding(this, OrientationProperty, value); }
		}

		/// <summary>
		/// Measures once with the current orientations, then visits each nested wrap panel in
		/// order. A horizontal child is tried as vertical and kept if this panel gets narrower; a
		/// vertical child is tried as horizontal and kept if this panel gets shorter. Earlier
		/// choices stay in place while later children are tried.
		/// </summary>
		protected override Size MeasureOverride(Size availableSize)
		{
			Size currentDesiredSize = DoMeasureOverride(availableSize);

			foreach (var element in Children)
			{
				var wrappedPanel = element as SellazaWrapPanel;

				if (wrappedPanel == null) continue;
				else if (wrappedPanel.Orientation == Orientation.Horizontal)
				{
					wrappedPanel.Orientation = Orientation.Vertical;
					wrappedPanel.InvalidateMeasure();
					this.InvalidateMeasure();
					Size newDesiredSize = DoMeasureOverride(availableSize);

					// The flip is kept only if the result is strictly narrower. On a tie or a
					// wider result, the child is restored and this panel is measured again, so
					// currentDesiredSize and the children's DesiredSize match the restored
					// orientation.
					if (currentDesiredSize.Width > newDesiredSize.Width)
						currentDesiredSize = newDesiredSize;
					else
					{
						wrappedPanel.Orientation = Orientation.Horizontal;
						wrappedPanel.InvalidateMeasure();
						this.InvalidateMeasure();
						currentDesiredSize = DoMeasureOverride(availableSize);
					}
				}
				else
				{
					wrappedPanel.Orientation = Orientation.Horizontal;
					wrappedPanel.InvalidateMeasure();
					this.InvalidateMeasure();
					Size newDesiredSize = DoMeasureOverride(availableSize);

					if (currentDesiredSize.Height > newDesiredSize.Height)
						currentDesiredSize = newDesiredSize;
					else
					{
						wrappedPanel.Orientation = Orientation.Vertical;
						wrappedPanel.InvalidateMeasure();
						this.InvalidateMeasure();
						currentDesiredSize = DoMeasureOverride(availableSize);
					}
				}
			}

			return currentDesiredSize;
		}

		/// <summary>
		/// Computes the size of the wrapped lines for the current Orientation without changing any
		/// orientation. The result is never larger than availableSize in either dimension.
		/// </summary>
		private Size DoMeasureOverride(Size availableSize)
		{
			if (Orientation == Orientation.Horizontal)
			{
				double width = 0, height = 0, desiredWidth = 0, desiredHeight = 0;

				foreach (var childObject in Children)
				{
					var child = (UIElement)childObject;

					// Every child is measured against the full available size, not the space left
					// on its line.
					child.Measure(availableSize);
					width += child.DesiredSize.Width;

					if (width > availableSize.Width)
					{
						height += desiredHeight;
						desiredHeight = 0;
						desiredWidth = Math.Max(desiredWidth, width);
						width = child.DesiredSize.Width;
					}

					desiredHeight = Math.Max(desiredHeight, child.DesiredSize.Height);
				}

				height += desiredHeight;
				desiredWidth = Math.Max(desiredWidth, width);

				// With infinite width, no child overflows, so all children sit on one line of
				// summed width.
				if (availableSize.Width > desiredWidth) availableSize.Width = desiredWidth;
				if (availableSize.Height > height) availableSize.Height = height;
			}
			else
			{
				// Mirrors the horizontal branch with the axes swapped: columns break on height and
				// their widths add up.
				double width = 0, height = 0, desiredWidth = 0, desiredHeight = 0;

				foreach (var childObject in Children)
				{
					var child = (UIElement)childObject;

					child.Measure(availableSize);
					height += child.DesiredSize.Height;

					if (height > availableSize.Height)
					{
						width += desiredWidth; 
						desiredWidth = 0;
						desiredHeight = Math.Max(desiredHeight, height);
						height = child.DesiredSize.Height;
					}

					desiredWidth = Math.Max(desiredWidth, child.DesiredSize.Width);
				}

				width += desiredWidth;
				desiredHeight = Math.Max(desiredHeight, height);

				if (availableSize.Width > width) availableSize.Width = width;
				if (availableSize.Height > desiredHeight) availableSize.Height = desiredHeight;
			}

			return availableSize;
		}

		/// <summary>
		/// Splits children into lines with the same overflow test against finalSize and arranges
		/// each finished line when the next child overflows. The last line is arranged after the
		/// loop.
		/// </summary>
		protected override Size ArrangeOverride(Size finalSize)
		{
			double y = 0;
			double x = 0;

			if (Orientation == Orientation.Horizontal)
			{
				double currentWidth = 0, currentHeight = 0;
				var currentLine = new List<UIElement>();

				foreach (var childObject in Children)
				{
					var child = (UIElement)childObject;

					currentWidth += child.DesiredSize.Width;

					// The child that overflows is not part of the line arranged here; it starts
					// the next one.
					if (currentWidth > finalSize.Width)
					{
						currentWidth = 0;
						currentHeight = 0;

						foreach (UIElement element in currentLine)
						{
							currentWidth += element.DesiredSize.Width;
							currentHeight = Math.Max(currentHeight, element.DesiredSize.Height);
						}

						x = 0;
						// Scales line height by final over desired height, so lines stretch to
						// fill extra height; a zero desired height leaves the line unscaled.
						if (DesiredSize.Height > 0)
							currentHeight = currentHeight * finalSize.Height / DesiredSize.Height;

						foreach (UIElement element in currentLine)
						{
							// Widths are stretched so the line fills finalSize.Width: with width
							// 100 and a line of 60 and 30, the children get 66.7 and 33.3.
							var scaledWidth = element.DesiredSize.Width * finalSize.Width / currentWidth;
							element.Arrange(new Rect(x, y, scaledWidth, currentHeight));
							x += scaledWidth;
						}

						currentLine.Clear();

						y += currentHeight;
						currentHeight = 0;
						currentWidth = child.DesiredSize.Width;
					}

					currentLine.Add(child);
				}

				currentWidth = 0;
				currentHeight = 0;

				// With no children, the last line is empty, nothing is arranged and y stays 0.
				foreach (UIElement element in currentLine)
				{
					currentWidth += element.DesiredSize.Width;
					currentHeight = Math.Max(currentHeight, element.DesiredSize.Height);
				}

				x = 0;
				if (DesiredSize.Height > 0)
					currentHeight = currentHeight * finalSize.Height / DesiredSize.Height;

				foreach (UIElement element in currentLine)
				{
					var scaledWidth = element.DesiredSize.Width * finalSize.Width / currentWidth;
					element.Arrange(new Rect(x, y, scaledWidth, currentHeight));
					x += scaledWidth;
				}

				y += currentHeight;

				if (finalSize.Height < y) finalSize.Height = y;
			}
			else
			{
				// Mirrors the horizontal branch with the axes swapped: heights are stretched to
				// fill finalSize.Height, and column width is scaled by final over desired width.
				double currentHeight = 0, currentWidth = 0;
				var currentLine = new List<UIElement>();

				foreach (var childObject in Children)
				{
					var child = (UIElement)childObject;

					currentHeight += child.DesiredSize.Height;

					if (currentHeight > finalSize.Height)
					{
						currentHeight = 0;
						currentWidth = 0;

						foreach (UIElement element in currentLine)
						{
							currentHeight += element.DesiredSize.Height;
							currentWidth = Math.Max(currentWidth, element.DesiredSize.Width);
						}

						y = 0;
						if (DesiredSize.Width > 0)
							currentWidth = currentWidth * finalSize.Width / DesiredSize.Width;

						foreach (UIElement element in currentLine)
						{
							var scaledHeight = element.DesiredSize.Height * finalSize.Height / currentHeight;
							element.Arrange(new Rect(x, y, currentWidth, scaledHeight));
							y += scaledHeight;
						}

						currentLine.Clear();

						x += currentWidth;
						currentWidth = 0;
						currentHeight = child.DesiredSize.Height;
					}

					currentLine.Add(child);
				}

				currentHeight = 0;
				currentWidth = 0;

				foreach (UIElement element in currentLine)
				{
					currentHeight += element.DesiredSize.Height;
					currentWidth = Math.Max(currentWidth, element.DesiredSize.Width);
				}

				y = 0;
				if (DesiredSize.Width > 0)
					currentWidth = currentWidth * finalSize.Width / DesiredSize.Width;

				foreach (UIElement element in currentLine)
				{
					var scaledHeight = element.DesiredSize.Height * finalSize.Height / currentHeight;
					element.Arrange(new Rect(x, y, currentWidth, scaledHeight));
					y += scaledHeight;
				}

				x += currentWidth;

				if (finalSize.Width < x) finalSize.Width = x;
			}

			if (finalSize.Width < x) finalSize.Width = x;
			if (finalSize.Height < y) finalSize.Height = y;

			// The base FrameworkElement implementation returns the size it is given, so the panel
			// reports the last line's end offset and the total stacked extent.
			return base.ArrangeOverride(new Size(x, y));
		}
	}
}
