/*
 * A user control that shows a notification count and hides its LayoutRoot unless the count is
 * positive, or zero with IsNullValueVisible set. Both dependency properties run a change callback
 * applying that same rule, so changing either one updates the visibility. The constructor makes
 * the control its own DataContext and starts it collapsed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

using Sellaza.Epayment.Common.PresentationModel;
using Sellaza.Epayment.Common.DataContracts;


namespace Sellaza.Epayment.Common.UI.Controls {
  public partial class NotificationsMenuBrick : UserControl {

    #region Public readonly DependencyProperties

    /// <summary>
    /// Visibility rule: a count of 3 shows the control; 0 shows it only when IsNullValueVisible is
    /// true; a negative count always collapses it.
    /// </summary>
    public static readonly DependencyProperty NumberOfMessagesProperty =
        Methods.MakeProperty<Int32, NotificationsMenuBrick>("NumberOfMessages", delegate(DependencyObject target, DependencyPropertyChangedEventArgs e) {
          if ((Int32)e.NewValue > 0 || ((Int32)e.NewValue == 0 && (target as NotificationsMenuBrick).IsNullValueVisible))
            (target as NotificationsMenuBrick).LayoutRoot.Visibility = Visibility.Visible;
          else (target as NotificationsMenuBrick).LayoutRoot.Visibility = Visibility.Collapsed;
        },
            null
        );

    public static readonly DependencyProperty IsNullValueVisibleProperty =
      Methods.MakeProperty<Boolean, NotificationsMenuBrick>("IsNullValueVisible", delegate(DependencyObject target, DependencyPropertyChangedEventArgs e) {
        // Same rule, seen from the flag's side: the count is read from the control, and the flag
        // comes from the new value.
        if ((target as NotificationsMenuBrick).NumberOfMessages > 0 || ((Boolean)e.NewValue ==  true && (target as NotificationsMenuBrick).NumberOfMessages == 0 ))
            (target as NotificationsMenuBrick).LayoutRoot.Visibility = Visibility.Visible;
          else (target as NotificationsMenuBrick).LayoutRoot.Visibility = Visibility.Collapsed;
      },
          null
      );

    #endregion

    #region Getters and setters

    public Int32 NumberOfMessages {
      get {
        return (Int32)GetValue(NumberOfMessagesProperty);
      }
      set { 
        Methods.SetValueOrBinding(this, NumberOfMessagesProperty, value);
      }
    }

    public Boolean IsNullValueVisible {
      get {
        return (Boolean)GetValue(IsNullValueVisibleProperty);
      }
      set {
        Methods.SetValueOrBinding(this, IsNullValueVisibleProperty, value);
      }
    }

    #endregion

    public NotificationsMenuBrick()
    {
      InitializeComponent();
      // Bindings in the XAML that name no source resolve against this control's own properties;
      // any inherited DataContext is replaced.
      DataContext = this;
      // The callbacks run only when a value changes, so the starting state is set here.
      LayoutRoot.Visibility = Visibility.Collapsed;
    }
  }
}
