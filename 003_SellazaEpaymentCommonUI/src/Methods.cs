/*
 * Static helpers for WPF views: walking the visual and logical trees to find ancestors, children
 * and positions; creating data bindings and dependency properties in code; and opening, placing
 * and closing popups beside a target element. The tree-walk helpers recurse one parent or child at
 * a time, and the position helpers combine GetRoot or GetParentUserControl with TransformToVisual.
 * The SetBinding overloads all funnel into two full versions that build the Binding object. Popups
 * need PopupInit once to install a custom placement callback, then PopupOpen and PopupClose in
 * pairs. Those two share the popup's Tag and the popupHandlerRemovers map as state between calls.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using Microsoft.Practices.Prism.Events;
using System.ComponentModel;
using System.Windows.Data;
using System.Linq;
using System.Windows.Controls.Primitives;
using Sellaza.Epayment.Common.UI.Controls;
using Sellaza.Epayment.Common.PresentationModel;
using Sellaza.Epayment.DotNetExtensions;
using System.Windows.Markup;
using Sellaza.Epayment.Common.Module;

namespace Sellaza.Epayment.Common.UI
{
    public static class Methods
    {
        /// <summary>
        /// Caches the design-mode lookup so the metadata is read only on the first call to
        /// IsInDesignModeStatic.
        /// </summary>
        private static bool? isInDesignMode;
        /// <summary>
        /// Maps each open popup to a closure that unsubscribes the exact delegate instances
        /// PopupOpen attached to the window; PopupClose removes and runs the entry.
        /// </summary>
        private static readonly Dictionary<Popup, Action<Window>> popupHandlerRemovers = new Dictionary<Popup, Action<Window>>();

        public static object ReadXaml(string xamlText)
        {
            return XamlReader.Parse(xamlText);
        }

        /// <summary>
        /// Returns the offset of the element's top-left corner relative to its nearest UserControl
        /// ancestor, found by GetParentUserControl.
        /// </summary>
        public static Point GetPosition(UIElement element)
        {
            UIElement root = GetParentUserControl(element);
            GeneralTransform relativePosition = element.TransformToVisual(root);
            return relativePosition.Transform(new Point(0, 0));
        }

        /// <summary>
        /// Climbs the visual tree one parent at a time and stops at the first UserControl above the
        /// element; the element itself is never tested.
        /// </summary>
        public static UIElement GetParentUserControl(UIElement element)
        {
            UIElement parent;
            parent = VisualTreeHelper.GetParent(element) as UIElement;

            if (parent is System.Windows.Controls.UserControl)
                return parent;
            else
                return GetParentUserControl(parent);
        }

        /// <summary>
        /// Tests ancestors from the direct parent upward and returns the first one for which
        /// compare is true, or null once the top of the visual tree is passed.
        /// </summary>
        public static UIElement UpwardSearchInXAML(UIElement element, Func<UIElement, bool> compare)
        {
            var parent = VisualTreeHelper.GetParent(element) as UIElement;
            if (parent == null)
                return null;
            else if (compare(parent))
                return parent;
            return UpwardSearchInXAML(parent, compare);
        }

        /// <summary>
        /// Returns the topmost UIElement ancestor; an element with no UIElement parent is its own
        /// root.
        /// </summary>
        public static UIElement GetRoot(UIElement element)
        {
            UIElement parent;
            parent = VisualTreeHelper.GetParent(element) as UIElement;

            if (parent == null)
                return element;
            else
                return GetRoot(parent);
        }

        /// <summary>
        /// Matches ancestors by their Name dependency property, read through GetValue so any
        /// UIElement can be tested; returns null if the top is reached without a match.
        /// </summary>
        public static UIElement FindParentByName(UIElement element, string name)
        {
            UIElement parent;
            parent = VisualTreeHelper.GetParent(element) as UIElement;

            if (parent == null)
            {
                return null;
            }
            else
            {
                string currentName = parent.GetValue(FrameworkElement.NameProperty) as string;
                if (currentName == name)
                    return parent;
                else
                    return FindParentByName(parent, name);
            }
        }

        /// <summary>
        /// Depth-first, pre-order search: each child is tested before its own descendants, and
        /// those descendants before the next sibling, so the first match in that order wins.
        /// </summary>
        public static ChildType FindVisualChild<ChildType>(DependencyObject obj, Predicate<ChildType> filter = null)
            where ChildType : DependencyObject
        {
            for (int counter = 0; counter < VisualTreeHelper.GetChildrenCount(obj); counter++)
            {
                var child = VisualTreeHelper.GetChild(obj, counter);

                // A child of the right type that the filter rejects is not returned, but its
                // subtree is still searched below.
                if (child != null && child is ChildType && (filter == null || filter((ChildType)child)))
                    return (ChildType)child;
                else
                {
                    var childOfChild = FindVisualChild<ChildType>(child, filter);
                    if (childOfChild != null)
                        return childOfChild;
                }
            }

            return null;
        }

        public static DependencyObject GetVisualChildWithTag(DependencyObject root, string tag)
        {
            // object.Equals compares by value, so a Tag holding the same characters matches; a Tag
            // of another type never equals the string.
            return FindVisualChild<StandardControlContent>(root, c => object.Equals(c.Tag, tag));
        }

        /// <summary>
        /// Logical-tree counterpart of FindVisualChild, with the same depth-first, first-match
        /// order.
        /// </summary>
        public static ChildType FindLogicalChild<ChildType>(FrameworkContentElement obj, Predicate<ChildType> filter = null)
            where ChildType : FrameworkContentElement
        {
            foreach (FrameworkContentElement child in LogicalTreeHelper.GetChildren(obj))
            {
                if (child != null && child is ChildType && (filter == null || filter((ChildType)child)))
                    return (ChildType)child;
                var childOfChild = FindLogicalChild(child, filter);
                if (childOfChild != null)
                    return childOfChild;
            }

            return null;
        }

        /// <summary>
        /// Follows FrameworkElement.Parent, the logical parent, not the visual one, and returns the
        /// nearest ancestor of ParentType that passes the filter.
        /// </summary>
        public static ParentType FindParent<ParentType>(FrameworkElement obj, Predicate<ParentType> filter = null)
            where ParentType : FrameworkElement
        {
            if (obj == null)
                return null;
            var parent = obj.Parent;
            if (parent == null)
                return null;
            else if (parent != null && parent is ParentType && (filter == null || filter((ParentType)parent)))
                return (ParentType)parent;
            else
                return FindParent((FrameworkElement)parent, filter);
        }

        /// <summary>
        /// Distance from the element's top edge to the bottom of the root, minus a fixed 100; for
        /// example, a root 600 high and an element at Y = 250 give 600 - 250 - 100 = 250.
        /// </summary>
        public static double GetDistanceToBottom(UIElement uiElement)
        {
            UIElement root = Methods.GetRoot(uiElement);

            GeneralTransform relativePosition = uiElement.TransformToVisual(root);
            Point point = relativePosition.Transform(new Point(0, 0));

            return root.RenderSize.Height - point.Y - 100;
        }

        /// <summary>
        /// Position of the element's origin in the root's coordinate space, using the same
        /// transform as GetDistanceToBottom.
        /// </summary>
        public static Point GetAbsoluteCoordinates(UIElement uiElement)
        {
            UIElement root = GetRoot(uiElement);

            GeneralTransform relativePosition = uiElement.TransformToVisual(root);
            Point point = relativePosition.Transform(new Point(0, 0));

            return point;
        }

        /// <summary>
        /// Uses ActualWidth and ActualHeight, so the size is the rendered layout size and not any
        /// requested Width or Height.
        /// </summary>
        public static Size GetRootSize(UIElement uiElement)
        {
            UIElement rootElement = GetRoot(uiElement);

            double height = (double)rootElement.GetValue(FrameworkElement.ActualHeightProperty);
            double width = (double)rootElement.GetValue(FrameworkElement.ActualWidthProperty);

            return new Size(width, height);
        }

        public static bool IsInDesignModeStatic
        {
            get
            {
                // The value comes from the default metadata of
                // DesignerProperties.IsInDesignModeProperty for FrameworkElement and is fixed
                // after this first read.
                if (!isInDesignMode.HasValue)
                {
                    DependencyProperty prop = DesignerProperties.IsInDesignModeProperty;
                    isInDesignMode = (bool)DependencyPropertyDescriptor.FromProperty(prop, typeof(FrameworkElement)).Metadata.DefaultValue;
                }

                return isInDesignMode.Value;
            }
        }

        /// <summary>
        /// Extension form with the element itself as binding source; with T = FrameworkElement it
        /// binds only FrameworkElement controls, with the PropertyChanged trigger and no fallback
        /// value.
        /// </summary>
        public static void SetBinding(this FrameworkElement source, UIElement control, DependencyProperty dependencyProperty, string propertyPath, BindingMode bindingMode = BindingMode.Default)
        {
            SetBinding<FrameworkElement>(source, control, dependencyProperty, propertyPath, bindingMode);
        }

        /// <summary>
        /// Convenience overloads: each fills the missing arguments and forwards to the full
        /// overload below. The defaults are trigger PropertyChanged and no fallback value, and mode
        /// OneWay for the converter form.
        /// </summary>
        public static void SetBinding<T>(object source, UIElement control, DependencyProperty dependencyProperty, string propertyPath, BindingMode bindingMode, object fallbackSource = null)
            where T : class
        {
            SetBinding<T>(source, control, dependencyProperty, propertyPath, bindingMode, UpdateSourceTrigger.PropertyChanged, null, fallbackSource);
        }

        public static void SetBinding<T>(object source, UIElement control, DependencyProperty dependencyProperty, string propertyPath, BindingMode bindingMode, UpdateSourceTrigger trigger, object fallbackSource = null)
            where T : class
        {
            SetBinding<T>(source, control, dependencyProperty, propertyPath, bindingMode, trigger, null, fallbackSource);
        }

        public static void SetBinding<T>(object source, UIElement control, DependencyProperty dependencyProperty, string propertyPath, BindingMode bindingMode, object fallbackValue, object fallbackSource = null)
            where T : class
        {
            SetBinding<T>(source, control, dependencyProperty, propertyPath, bindingMode, UpdateSourceTrigger.PropertyChanged, fallbackValue, fallbackSource);
        }

        public static void SetBinding<T>(object source, UIElement control, DependencyProperty dependencyProperty, string propertyPath, IValueConverter converter, object converterParameter)
            where T : class
        {
            SetBinding<T>(source, control, dependencyProperty, propertyPath, BindingMode.OneWay, UpdateSourceTrigger.PropertyChanged, null, null, converter, converterParameter);
        }

        /// <summary>
        /// Binds only when control is a T; any other control is left untouched without error.
        /// </summary>
        public static void SetBinding<T>(object source, UIElement control, DependencyProperty dependencyProperty, string propertyPath, BindingMode bindingMode, UpdateSourceTrigger trigger, object fallbackValue, object fallbackSource = null, IValueConverter converter = null, object converterParameter = null)
            where T : class
        {
            if (control is T)
            {
                // For a StandardControlModel source, only the first segment of the path is
                // checked: for "Address.Street" that is "Address". No binding is created when that
                // value is invisible or when the model reports the property as not assigned.
                if (source is StandardControlModel)
                {
                    string firstElement = propertyPath.Split('.')[0];
                    object valueObj = source.GetPropertyValueByPath(firstElement);
                    if(valueObj.IsInvisible())
                        return;
                    StandardControlModel scSource = source as StandardControlModel;
                    bool assigned = scSource.IsPropertyAssigned(firstElement);
                    if (!assigned)
                        return;
                }

                Binding binding = new Binding()
                {
                    Source = source,
                    Path = new PropertyPath(propertyPath),
                    Mode = bindingMode,
                    UpdateSourceTrigger = trigger,
                    Converter = converter,
                    ConverterParameter = converterParameter
                };

                // FallbackValue is set only for a non-null argument, so passing null keeps the
                // Binding's own default fallback.
                if (fallbackValue != null)
                {
                    binding.FallbackValue = fallbackValue;
                }

                (control as FrameworkElement).SetBinding(dependencyProperty, binding);
            }
        }

        /// <summary>
        /// Variant for StandardControlContent targets; it skips the StandardControlModel checks and
        /// takes no converter.
        /// </summary>
        public static void SetBinding<T>(object source, StandardControlContent control, DependencyProperty dependencyProperty, string propertyPath, BindingMode bindingMode, UpdateSourceTrigger trigger, object fallbackValue, object fallbackSource = null)
            where T : class
        {
            if ((control as T) != null)
            {
                Binding binding = new Binding()
                {
                    Source = source,
                    Path = new PropertyPath(propertyPath),
                    Mode = bindingMode,
                    UpdateSourceTrigger = trigger,
                };

                if (fallbackValue != null)
                {
                    binding.FallbackValue = fallbackValue;
                }

                control.SetBinding(dependencyProperty, binding);
            }
        }

        /// <summary>
        /// Creates a TwoWay binding from a UI dependency property to a property of vmObject that
        /// updates on every change. If no name is given, the property's own name is used:
        /// TextProperty binds to "Text".
        /// </summary>
        public static Binding MakeClrBinding(DependencyObject uiObject, DependencyProperty uiDependencyProperty, INotifyPropertyChanged vmObject, string propertyName = null, bool persistUIValue = false)
        {
            if (propertyName == null) propertyName = uiDependencyProperty.Name;

            object uiValue = null;
            // With persistUIValue the current UI value is captured before binding and written back
            // afterwards, so the control keeps the value it had before the binding was set.
            if (persistUIValue)
            {
                uiValue = uiObject.GetValue(uiDependencyProperty);
            }

            Binding binding = new Binding(propertyName)
            {
                Source = vmObject,
                Path = new PropertyPath(propertyName),
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };

            BindingOperations.SetBinding(uiObject, uiDependencyProperty, binding);

            if (persistUIValue)
            {
                uiObject.SetValue(uiDependencyProperty, uiValue);
            }

            return binding;
        }

        /// <summary>
        /// Registers a dependency property whose change callback is the given delegate. Without a
        /// callback, the metadata is null and defaultValue is ignored. With a callback and a null
        /// defaultValue, the property keeps the type's default.
        /// </summary>
        public static DependencyProperty MakeProperty<PropertyType, OwnerType>(string name, CallbackDelegate method, object defaultValue = null)
        {
            PropertyMetadata meta = null;

            if (method != null)
            {
                if (defaultValue == null)
                {
                    meta = new PropertyMetadata(method.Invoke);
                }
                else
                    meta = new PropertyMetadata(defaultValue, method.Invoke);
            }

            return DependencyProperty.Register(name, typeof(PropertyType), typeof(OwnerType), meta);
        }

        /// <summary>
        /// Sets a property value without discarding an existing binding. When the application is
        /// not running, SetCurrentValue is used, which leaves bindings in place.
        /// </summary>
        public static void SetValueOrBinding(this FrameworkElement obj, DependencyProperty prop, object value)
        {
            if (!ApplicationHelper.IsRunning)
            {
                obj.SetCurrentValue(prop, value);
            }
            else
            {
                // While running, an unbound property is set directly. A bound one has the value
                // written by reflection into the binding's source object at the binding's path,
                // and the binding then carries it back to the UI. If the expression has no
                // DataItem, nothing is set.
                var bindingExpression = obj.GetBindingExpression(prop);
                if (bindingExpression == null)
                {
                    obj.SetValue(prop, value);
                }
                else
                {
                    var dataItem = bindingExpression.DataItem;
                    if (dataItem != null)
                    {
                        Reflections.SetPropertyByPath(dataItem, bindingExpression.ParentBinding.Path.Path, value);
                    }
                }
            }
        }

        /// <summary>
        /// Shared style dictionary, loaded from the component resource on the first access to
        /// Styles and reused afterwards.
        /// </summary>
        private static ResourceDictionary styles;
        public static ResourceDictionary Styles
        {
            get
            {
                if (styles == null)
                {
                    styles = new ResourceDictionary();
                    styles.Source = new Uri("/Sellaza.Epayment.Styles.Melbetra;component/Styles.xaml", UriKind.Relative);
                }

                return styles;
            }
        }

        /// <summary>
        /// Configures a popup for custom placement next to target. The callback chooses above or
        /// below and left or right aligned, shows the matching pointer element, and asks
        /// placementAction for the final point.
        /// </summary>
        public static void PopupInit(Popup popup,
            FrameworkElement target,
            FrameworkElement pointerUp,
            FrameworkElement pointerDown,
            Func<Size, Size, AlignmentX, AlignmentY, Point> placementAction,
            AlignmentX horizontalPlacementPreference = AlignmentX.Left,
            AlignmentY verticalPlacementPreference = AlignmentY.Top)
        {
            popup.SetValue(Popup.AllowsTransparencyProperty, true);
            popup.Placement = PlacementMode.Custom;
            popup.PlacementTarget = target;
            popup.CustomPopupPlacementCallback =
                (popupSize, targetSize, offset) =>
                {
                    // The device transform converts the target's layout size into device pixels
                    // via its M11 scale factor before it is handed to placementAction.
                    var matrix = PresentationSource.FromVisual(target).CompositionTarget.TransformToDevice;

                    AlignmentX horizontalPlacement;
                    AlignmentY verticalPlacement = AlignmentY.Top;

                    FrameworkElement visiblePointer;
                    Point targetPoint = target.PointToScreen(new Point());
                    Size scaledTargetSize = new Size() { Height = target.ActualHeight * matrix.M11, Width = target.ActualWidth * matrix.M11 };
                    var screen = System.Windows.Forms.Screen.FromPoint(new System.Drawing.Point(System.Convert.ToInt32(targetPoint.X), System.Convert.ToInt32(targetPoint.Y)));

                    // Space checks in screen coordinates. For example, a target at Y = 500 and 30
                    // high with a popup 200 high gives 470 > 200 above. A working area 1040 high
                    // gives 1040 - 500 + 30 = 570 > 200 below, so both fit and the caller's
                    // preference decides.
                    bool spaceAbove = targetPoint.Y - targetSize.Height > popupSize.Height;
                    bool spaceBelow = screen.WorkingArea.Height - targetPoint.Y + targetSize.Height > popupSize.Height;

                    // If neither side has room, verticalPlacement stays at its initial Top.
                    if (spaceAbove && spaceBelow)
                        verticalPlacement = verticalPlacementPreference;
                    else if (spaceAbove)
                        verticalPlacement = AlignmentY.Top;
                    else if (spaceBelow)
                        verticalPlacement = AlignmentY.Bottom;


                    // A popup above the target shows pointerDown and hides pointerUp; a popup
                    // below does the reverse. The chosen pointer is made visible further down.
                    if (verticalPlacement == AlignmentY.Top)
                    {
                        visiblePointer = pointerDown;
                        pointerUp.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        visiblePointer = pointerUp;
                        pointerDown.Visibility = Visibility.Hidden;
                    }

                    // Right alignment is chosen when the room from the target's left edge to the
                    // screen edge, plus the target width, is less than the popup width. For
                    // example, a width of 1920, X = 1800 and a target 40 wide give 160; a popup
                    // 300 wide then aligns right.
                    if (screen.WorkingArea.Width - targetPoint.X + targetSize.Width < popupSize.Width)
                    {
                        horizontalPlacement = AlignmentX.Right;
                        visiblePointer.HorizontalAlignment = HorizontalAlignment.Right;
                    }
                    else
                    {
                        horizontalPlacement = AlignmentX.Left;
                        visiblePointer.HorizontalAlignment = HorizontalAlignment.Left;
                    }
                    visiblePointer.Visibility = Visibility.Visible;

                    Point computedPoint = placementAction(scaledTargetSize, popupSize, horizontalPlacement, verticalPlacement);

                    // Only one placement is returned, so WPF has no alternative position to fall
                    // back on.
                    return new[] { new CustomPopupPlacement(computedPoint, PopupPrimaryAxis.Horizontal) };

                };
        }

        /// <summary>
        /// Opens the popup, runs openAction, and wires the active window's events so the popup
        /// closes or moves with it. It returns that window, which the caller passes to PopupClose.
        /// </summary>
        public static Window PopupOpen(Popup popup, Action openAction /* e. g. selection of item in list for automatic positioning */)
        {
            // The Tag holds the time PopupClose last ran. An open request within 200 ms of a close
            // is ignored and returns null: a popup closed at 10.000 s and reopened at 10.150 s
            // stays closed.
            if (popup.GetValue(FrameworkElement.TagProperty) != null)
            {
                if (((DateTime)popup.GetValue(FrameworkElement.TagProperty)).AddMilliseconds(200) > DateTime.Now)
                {
                    return null;
                }
            }

            // find currently active window
            Window window = (from x in Application.Current.Windows.OfType<Window>()
                             where x.IsActive == true
                             select x).SingleOrDefault();

            // position of popup
            popup.IsOpen = true;

            if (openAction != null) openAction();

            // eventhandler, needed for windows resizing
            if (window != null)
            {
                // Each handler is kept in a local so the removal closure can unsubscribe the same
                // delegate instance; a new lambda would not match.
                Point windowLocation = window.PointToScreen(new Point());
                EventHandler closeWhenLeft = (sender, e) => ClosePopupWhenLeft(sender, popup);
                System.Windows.Input.MouseWheelEventHandler wheelCloseWhenLeft = (sender, e) => ClosePopupWhenLeft(sender, popup);
                RoutedEventHandler focusCloseWhenLeft = (sender, e) => ClosePopupWhenLeft(sender, popup);
                System.Windows.Input.MouseButtonEventHandler mouseDownCloseWhenLeft = (sender, e) => ClosePopupWhenLeft(sender, popup);
                EventHandler updatePosition = (sender, e) => UpdatePopupPosition(sender, popup);
                SizeChangedEventHandler sizeUpdatePosition = (sender, e) => UpdatePopupPosition(sender, popup);
                // Moving, scrolling, focus changes, deactivation and mouse presses on the window
                // close the popup unless the mouse is over it. Moves and resizes also refresh its
                // position.
                window.LocationChanged += closeWhenLeft;
                window.PreviewMouseWheel += wheelCloseWhenLeft;
                window.GotFocus += focusCloseWhenLeft;
                window.Deactivated += closeWhenLeft;
                window.PreviewMouseDown += mouseDownCloseWhenLeft;
                window.LocationChanged += updatePosition;
                window.SizeChanged += sizeUpdatePosition;
                // PopupClose detaches exactly these handlers again.
                popupHandlerRemovers[popup] = w =>
                {
                    w.LocationChanged -= closeWhenLeft;
                    w.PreviewMouseWheel -= wheelCloseWhenLeft;
                    w.GotFocus -= focusCloseWhenLeft;
                    w.Deactivated -= closeWhenLeft;
                    w.PreviewMouseDown -= mouseDownCloseWhenLeft;
                    w.LocationChanged -= updatePosition;
                    w.SizeChanged -= sizeUpdatePosition;
                };
            }

            return window;
        }

        /// <summary>
        /// Handlers are removed only when a window is supplied and an entry exists. The popup is
        /// closed and stamped with the current time in either case, which arms the 200 ms guard in
        /// PopupOpen.
        /// </summary>
        public static void PopupClose(Popup popup, Window handledWindow)
        {
            // close popup
            Action<Window> removeHandlers;
            if (handledWindow != null && popupHandlerRemovers.TryGetValue(popup, out removeHandlers))
            {
                popupHandlerRemovers.Remove(popup);
                removeHandlers(handledWindow);
            }

            popup.IsOpen = false;

            popup.SetValue(FrameworkElement.TagProperty, DateTime.Now);
        }

        /// <summary>
        /// Changing HorizontalOffset makes the popup recompute its position, which re-runs the
        /// custom placement callback. Setting it back restores the original offset, so only the
        /// recalculation remains.
        /// </summary>
        internal static void UpdatePopupPosition(object sender, Popup popup)
        {
            if (popup.IsOpen)
            {
                double offset = popup.HorizontalOffset;
                popup.HorizontalOffset = offset + 1;
                popup.HorizontalOffset = offset;
            }
        }

        /// <summary>
        /// The sender of the window events is the window itself, so PopupClose receives it and can
        /// detach the handlers stored for this popup.
        /// </summary>
        internal static void ClosePopupWhenLeft(object sender, Popup popup)
        {
            // close popup, if mouse pointer is not above popup
            if (popup.IsOpen)
            {
                if (!popup.IsMouseOver)
                    Methods.PopupClose(popup, sender as Window);
            }
        }
    }

    /// <summary>
    /// Prism composite event with an object payload, published and subscribed through the event
    /// aggregator; ModuleFunctionEvent below is the same for a DialogButton payload.
    /// </summary>
    public class GlobalEvent : CompositePresentationEvent<object>
    {
    }

    public class ModuleFunctionEvent : CompositePresentationEvent<DialogButton>
    {
    }
}
