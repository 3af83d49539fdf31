/*
 * Draws a single line of text as a WPF shape at the offset given by X and Y, in a fixed Arial
 * face, the color from TextColor and a size from TextHeight. The shape defines no geometry of its
 * own and paints only the text.
 */
using System.Threading;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Sellaza.Epayment.Common.UI.Shapes
{
    public class TextShape : Shape
    {
        public string Text { get; set; }
        public float X { get; set; }
        public float Y { get; set; }
        public Color TextColor { set; get; }
        public float TextHeight { set; get; }

        /// <summary>
        /// An empty geometry means the base Shape contributes no outline or fill, so everything
        /// visible comes from OnRender.
        /// </summary>
        protected override Geometry DefiningGeometry
        {
            get { return Geometry.Empty; }
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            // A null Text draws nothing.
            if (Text == null) return;
            // TextHeight is used as the font's em size, and the current UI thread's culture drives
            // text formatting.
            var formattedText = new FormattedText(Text, Thread.CurrentThread.CurrentUICulture, FlowDirection.LeftToRight,
                                                  new Typeface(new FontFamily("Arial"), FontStyles.Normal, FontWeights.Normal,
                                                               new FontStretch()), TextHeight, new SolidColorBrush(TextColor));
            // X and Y place the top-left of the text in the shape's own coordinates.
            drawingContext.DrawText(formattedText, new Point(X, Y));
        }
    }
}
