/*
 * Turns a Telerik grid's RowLoaded event into calls of a bound ICommand. Setting the attached
 * Command or CommandParameter on a GridViewDataControl reaches a single RowLoadedCommandBehavior.
 * That behavior is created on first use, cached in a private attached property and subscribed to
 * RowLoaded in its constructor. Every loaded row triggers one command run, with its
 * RowLoadedEventArgs as the parameter.
 */
using System.Windows;
using System.Windows.Input;
using Telerik.Windows.Controls.GridView;
using Microsoft.Practices.Prism.Commands;
using Telerik.Windows.Controls;
using Telerik.Windows.Data;

namespace Sellaza.Epayment.Common.UI.CommandBehaviors
{
  public static class RowLoadedCommand
  {
    /// <summary>
    /// Without this per-grid cache, each property change would add another RowLoaded handler, and
    /// every row load would run the command once per handler.
    /// </summary>
    private static readonly DependencyProperty commandBehaviorProperty =
      DependencyProperty.RegisterAttached(
        "CommandBehavior",
        typeof(RowLoadedCommandBehavior),
        typeof(RowLoadedCommand), null);

    public static readonly DependencyProperty CommandProperty =
      DependencyProperty.RegisterAttached(
        "Command",
        typeof(ICommand),
        typeof(RowLoadedCommand),
        new PropertyMetadata(OnSetCommandCallback));

    public static readonly DependencyProperty CommandParameterProperty =
      DependencyProperty.RegisterAttached(
        "CommandParameter",
        typeof(object),
        typeof(RowLoadedCommand), new PropertyMetadata(OnSetCommandParameterCallback));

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
      // Elements that are not a GridViewDataControl get the attached value but no behavior.
      if (dependencyObject is GridViewDataControl)
      {
        RowLoadedCommandBehavior behavior = GetOrCreateBehavior(dependencyObject as GridViewDataControl);
        behavior.Command = e.NewValue as ICommand;
      }
    }

    private static void OnSetCommandParameterCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
    {
      if (dependencyObject is GridViewDataControl)
      {
        RowLoadedCommandBehavior behavior = GetOrCreateBehavior(dependencyObject as GridViewDataControl);
        behavior.CommandParameter = e.NewValue;
      }
    }

    private static RowLoadedCommandBehavior GetOrCreateBehavior(GridViewDataControl ctrl)
    {
      RowLoadedCommandBehavior behavior =
        ctrl.GetValue(commandBehaviorProperty) as RowLoadedCommandBehavior;
      // The behavior is built the first time either attached property changes on this grid.
      if (behavior == null)
      {
        behavior = new RowLoadedCommandBehavior(ctrl);
        ctrl.SetValue(commandBehaviorProperty, behavior);
      }

      return behavior;
    }

    public class RowLoadedCommandBehavior : CommandBehaviorBase<GridViewDataControl>
    {
      public RowLoadedCommandBehavior(GridViewDataControl gridView)
        : base(gridView)
      {
        gridView.RowLoaded += HandleRowLoaded;
      }

      void HandleRowLoaded(object sender, RowLoadedEventArgs e)
      {
        // This fires per row, so a grid loading 20 rows runs the command 20 times, each with that
        // row's args; a bound parameter is lost after the first row.
        this.CommandParameter = e; //we pass this event args to vm!
        ExecuteCommand();
      }    
    }

  }
}
