/*
 * Forwards a Telerik grid's Filtering event to a bound ICommand. The first Command or
 * CommandParameter set on a GridViewDataControl creates a GridViewFilteringCommandBehavior, caches
 * it in a private attached property and subscribes it to Filtering. Every later set reuses that
 * instance. Each event hands its GridViewFilteringEventArgs to the command as the parameter.
 */
using System.Windows;
using System.Windows.Input;
using Telerik.Windows.Controls.GridView;
using Microsoft.Practices.Prism.Commands;
using Telerik.Windows.Controls;

namespace Sellaza.Epayment.Common.UI.CommandBehaviors
{
  public static class GridViewFilteringCommand
  {
    /// <summary>
    /// Per-grid cache for the behavior. Without it, each set would add another Filtering handler
    /// and the command would run several times per event.
    /// </summary>
    private static readonly DependencyProperty commandBehaviorProperty =
      DependencyProperty.RegisterAttached(
        "CommandBehavior",
        typeof(GridViewFilteringCommandBehavior),
        typeof(GridViewFilteringCommand), null);

    public static readonly DependencyProperty CommandProperty =
      DependencyProperty.RegisterAttached(
        "Command",
        typeof(ICommand),
        typeof(GridViewFilteringCommand),
        new PropertyMetadata(OnSetCommandCallback));

    public static readonly DependencyProperty CommandParameterProperty =
      DependencyProperty.RegisterAttached(
        "CommandParameter",
        typeof(object),
        typeof(GridViewFilteringCommand), new PropertyMetadata(OnSetCommandParameterCallback));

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
      // Targets that are not a grid are ignored.
      if (dependencyObject is GridViewDataControl)
      {
        GridViewFilteringCommandBehavior behavior = GetOrCreateBehavior(dependencyObject as GridViewDataControl);
        // Clearing the binding leaves a null command, but the grid stays subscribed because the
        // cached behavior is never removed.
        behavior.Command = e.NewValue as ICommand;
      }
    }

    private static void OnSetCommandParameterCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
    {
      if (dependencyObject is GridViewDataControl)
      {
        GridViewFilteringCommandBehavior behavior = GetOrCreateBehavior(dependencyObject as GridViewDataControl);
        // Replaced by the event args on the next Filtering event.
        behavior.CommandParameter = e.NewValue;
      }
    }

    private static GridViewFilteringCommandBehavior GetOrCreateBehavior(GridViewDataControl ctrl)
    {
      GridViewFilteringCommandBehavior behavior =
        ctrl.GetValue(commandBehaviorProperty) as GridViewFilteringCommandBehavior;
      if (behavior == null)
      {
        behavior = new GridViewFilteringCommandBehavior(ctrl);
        ctrl.SetValue(commandBehaviorProperty, behavior);
      }

      return behavior;
    }

    public class GridViewFilteringCommandBehavior : CommandBehaviorBase<GridViewDataControl>
    {
      public GridViewFilteringCommandBehavior(GridViewDataControl gridView) : base(gridView)
      {
        gridView.Filtering += HandleFiltering;
      }

      void HandleFiltering(object sender, GridViewFilteringEventArgs e)
      {

          // The command runs inside the event handler, so the view model works on the same args
          // object the grid raised while the event is still in progress.
          CommandParameter = e;
          ExecuteCommand();
      }    
    }

  }


}
