/*
 * Attached properties that keep check boxes in a SellazaComboBox item template in step with that
 * combo box's SelectedItems collection. Assigning ControlModel to a CheckBox checks it when its
 * parent Grid's DataContext is already selected. It also hooks Checked and Unchecked handlers.
 * These handlers add or remove that item and then recompute the combo box's SelectedItem through
 * SellazaComboBox.GetAllValues.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Sellaza.Epayment.Common.UI.Controls
{
    public class IsCheckedBehavior
    {
        #region ControlModel附加属性
        public static SellazaComboBox GetControlModel(DependencyObject obj)
        {
            return (SellazaComboBox)obj.GetValue(ControlModelProperty);
        }

        public static void SetControlModel(DependencyObject obj, SellazaComboBox value)
        {
            obj.SetValue(ControlModelProperty, value);
        }

        public static readonly DependencyProperty ControlModelProperty =
            DependencyProperty.RegisterAttached("ControlModel", typeof(SellazaComboBox), typeof(IsCheckedBehavior), new PropertyMetadata(OnControlModelChanged));
        #endregion
     
        #region CurrentItem附加属性
        public static object GetCurrentItem(DependencyObject obj)
        {
            return  obj.GetValue(CurrentItemProperty);
        }

        public static void SetCurrentItem(DependencyObject obj, object value)
        {
             obj.SetValue(CurrentItemProperty, value);
        }

        public static readonly DependencyProperty CurrentItemProperty =
            DependencyProperty.RegisterAttached("CurrentItem", typeof(object), typeof(IsCheckedBehavior));
        #endregion

            /// <summary>
            /// Does nothing unless the target is a CheckBox and the new value is a SellazaComboBox
            /// with a non-null SelectedItems. The check box's Parent must be a Grid whose
            /// DataContext is the item, or the cast throws. Each qualifying assignment adds another
            /// pair of handlers.
            /// </summary>
            private static void OnControlModelChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            var checkBox = obj as CheckBox;
            if (checkBox == null) return;

            var cbControl = e.NewValue as SellazaComboBox;

            if (cbControl == null) return;
            if (cbControl.SelectedItems == null) return;

            var currentItem = ((Grid)checkBox.Parent).DataContext;

            // Only ever sets true, so an item that is not selected leaves IsChecked unchanged.
            if (cbControl.SelectedItems.Contains(currentItem))
                checkBox.IsChecked = true;

            //注册两个事件
            checkBox.Unchecked += (sender, args) => checkBox_Unchecked(sender, args, obj);
            checkBox.Checked += (sender, args) => checkBox_Checked(sender, args, obj);
        }

        //复选框选中事件
        private static void checkBox_Checked(object sender, RoutedEventArgs e, DependencyObject obj)
        {
            var item = ((Grid)((CheckBox) obj).Parent).DataContext;
            // The combo box is read from the attached property when the event fires, not captured
            // at hookup, so the current ControlModel value is used.
            var control = (SellazaComboBox)obj.GetValue(ControlModelProperty);
         
            if (!control.SelectedItems.Contains(item))
            {
                control.SelectedItems.Add(item);
            }

            // After the collection changes, SelectedItem is recomputed from the whole control via
            // GetAllValues.
            control.SelectedItem = SellazaComboBox.GetAllValues(control);
        }

        //复选框失去选中事件
        private static void checkBox_Unchecked(object sender, RoutedEventArgs e, DependencyObject obj)
        {

            var item = ((Grid)((CheckBox) obj).Parent).DataContext;
            var control = (SellazaComboBox)obj.GetValue(ControlModelProperty);
          
            // The Contains guard makes unchecking an unselected item leave the collection alone,
            // but SelectedItem is still recomputed below.
            if (control.SelectedItems.Contains(item))
            {
                control.SelectedItems.Remove(item);
            }

            control.SelectedItem = SellazaComboBox.GetAllValues(control);
        }
    }
}
