/*
 * Declares attached properties that XAML can set on any element: a header and title text, an icon
 * style, a text alignment, an initial width and a visibility flag, each stored in the element's
 * own dependency property store. Each property has a static Get/Set pair that reads or writes the
 * value on the given element. Nothing here interprets the values. Any behaviour comes from the
 * code that reads them back.
 */
using System.Windows;

namespace Sellaza.Epayment.Common.UI.Controls
{
    public class Extensions
    {
        /// <summary>
        /// Header is the only property registered with metadata that names a change callback, so
        /// every change to an element's Header value invokes Callback. The other properties pass
        /// null metadata and so have no callback.
        /// </summary>
        public static readonly DependencyProperty HeaderProperty = DependencyProperty.RegisterAttached("Header", typeof(string), typeof(Extensions), new PropertyMetadata(Callback));

        public static readonly DependencyProperty IconProperty = DependencyProperty.RegisterAttached("Icon", typeof(Style), typeof(Extensions), null);

        public static readonly DependencyProperty TitleProperty = DependencyProperty.RegisterAttached("Title", typeof(string), typeof(Extensions), null);

        public static readonly DependencyProperty TextAlignmentProperty = DependencyProperty.RegisterAttached("TextAlignment", typeof(string), typeof(Extensions), null);

        /// <summary>
        /// The width is stored as a string, not a number, so any code that reads it back must do
        /// its own parsing.
        /// </summary>
        public static readonly DependencyProperty InitialWidthProperty = DependencyProperty.RegisterAttached("InitialWidth", typeof(string), typeof(Extensions), null);

        /// <summary>
        /// With null metadata the default is the default of bool, so GetVisible returns false for
        /// any element that never had Visible set.
        /// </summary>
        public static readonly DependencyProperty VisibleProperty = DependencyProperty.RegisterAttached("Visible", typeof(bool), typeof(Extensions), null);

        public Extensions()
        {

        }


        /// <summary>
        /// The static SetX and GetX methods taking a UIElement are what let the XAML parser treat
        /// "Extensions.Header" and its siblings as attached properties. Renaming them breaks that
        /// lookup.
        /// </summary>
        public static void SetHeader(UIElement element, string value)
        {
            element.SetValue(HeaderProperty, value);
        }

        public static string GetHeader(UIElement element)
        {
            return (string)element.GetValue(HeaderProperty);
        }

        /// <summary>
        /// Runs for every Header change because it is registered as the change callback. Its body
        /// is empty, so a change only stores the value.
        /// </summary>
        static void Callback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

        }


        public static void SetIcon(UIElement element, Style value)
        {
            element.SetValue(IconProperty, value);
        }

        /// <summary>
        /// Icon is a reference type with null metadata, so the result is null when no style was set
        /// on the element.
        /// </summary>
        public static Style GetIcon(UIElement element)
        {
            return (Style)element.GetValue(IconProperty);
        }

        public static void SetTitle(UIElement element, string value)
        {
            element.SetValue(TitleProperty, value);
        }

        public static string GetTitle(UIElement element)
        {
            return (string)element.GetValue(TitleProperty);
        }

        public static void SetTextAlignment(UIElement element, string value)
        {
            element.SetValue(TextAlignmentProperty, value);
        }

        public static string GetTextAlignment(UIElement element)
        {
            return (string)element.GetValue(TextAlignmentProperty);
        }

        public static void SetInitialWidth(UIElement element, string value)
        {
            element.SetValue(InitialWidthProperty, value);
        }

        public static string GetInitialWidth(UIElement element)
        {
            return (string)element.GetValue(InitialWidthProperty);
        }

        public static void SetVisible(UIElement element, bool value)
        {
            element.SetValue(VisibleProperty, value);
        }

        public static bool GetVisible(UIElement element)
        {
            return (bool)element.GetValue(VisibleProperty);
        }

    }
}
