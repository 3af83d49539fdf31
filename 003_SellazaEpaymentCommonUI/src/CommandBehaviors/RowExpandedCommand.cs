/*
 * Routes a Telerik grid's RowIsExpandedChanged event to a bound ICommand. Setting the attached
 * Command or CommandParameter on a GridViewDataControl goes through GetOrCreateBehavior, which
 * builds one RowExpandedCommandBehavior per grid on first use and keeps it in a private attached
 * property. The behavior's constructor subscribes to the event. After each expand or collapse, the
 * RowEventArgs become the command parameter and Prism's CommandBehaviorBase runs the command.
 */
using System.Windows;
using System.Windows.Input;
using Telerik.Windows.Controls.GridView;
using Microsoft.Practices.Prism.Commands;
using Telerik.Windows.Controls;
using Telerik.Windows.Data;

namespace Sellaza.Epayment.Common.UI.CommandBehaviors
{
  public static class RowExpandedCommand
  {
    /// <summary>
    /// Stores the behavior on the grid itself, so a second set finds the existing instance instead
    /// of subscribing again.
    /// </summary>
    private static readonly DependencyProperty commandBehaviorProperty =
      DependencyProperty.RegisterAttached(
        "CommandBehavior",
        typeof(RowExpandedCommandBehavior),
        typeof(RowExpandedCommand), null);

    public static readonly DependencyProperty CommandProperty =
      DependencyProperty.RegisterAttached(
        "Command",
        typeof(ICommand),
        typeof(RowExpandedCommand),
        new PropertyMetadata(OnSetCommandCallback));

    public static readonly DependencyProperty CommandParameterProperty =
      DependencyProperty.RegisterAttached(
        "CommandParameter",
        typeof(object),
        typeof(RowExpandedCommand), new PropertyMetadata(OnSetCommandParameterCallback));

    public static void SetCommand(DependencyObject obj, ICommand cmd)
    {
      obj.SetValue(CommandProperty, cmd);
    }

    public static ICommand GetCommand(DependencyObject obj)
    {
      return obj.GetValue(CommandProperty) as ICommand;
    }

    public static void SetCommandParameter(DependencyObject obj, object parameter)
    {
      obj.SetValue(CommandParameterProperty, parameter);
    }

    public static object GetCommandParameter(DependencyObject obj)
    {
      return obj.GetValue(CommandParameterProperty);
    }

    private static void OnSetCommandCallback(DependencyObject dependencyObject,
      DependencyPropertyChangedEventArgs e)
    {
      // The is check keeps other element types out; on them the attached value is simply stored.
      if (dependencyObject is GridViewDataControl)
      {
        RowExpandedCommandBehavior behavior = GetOrCreateBehavior(dependencyObject as GridViewDataControl);
        behavior.Command = e.NewValue as ICommand;
      }
    }

    private static void OnSetCommandParameterCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
    {
      if (dependencyObject is GridViewDataControl)
      {
        RowExpandedCommandBehavior behavior = GetOrCreateBehavior(dependencyObject as GridViewDataControl);
        behavior.CommandParameter = e.NewValue;
      }
    }

    private static RowExpandedCommandBehavior GetOrCreateBehavior(GridViewDataControl ctrl)
    {
      RowExpandedCommandBehavior behavior =
        ctrl.GetValue(commandBehaviorProperty) as RowExpandedCommandBehavior;
      // Created only once. For example, setting Command and then CommandParameter creates the
      // behavior on the first call and reuses it on the second.
      if (behavior == null)
      {
        behavior = new RowExpandedCommandBehavior(ctrl);
        ctrl.SetValue(commandBehaviorProperty, behavior);
      }

      return behavior;
    }

    public class RowExpandedCommandBehavior : CommandBehaviorBase<GridViewDataControl>
    {
      public RowExpandedCommandBehavior(GridViewDataControl gridView)
        : base(gridView)
      {
        gridView.RowIsExpandedChanged += HandleRowExpanded;
      }

 

      void HandleRowExpanded(object sender, RowEventArgs e)
      {
        // Overwrites whatever CommandParameter was bound, so once a row has changed state the view
        // model receives RowEventArgs.
        this.CommandParameter = e; //we pass this event args to vm!
        ExecuteCommand();
      }    
    }

  }
}
