/*
 * Forwards a Telerik grid's Filtered event to a bound ICommand. Setting the attached Command or
 * CommandParameter on a GridViewDataControl creates, on first use, one
 * GridViewFilteredCommandBehavior, which is kept in a private attached property. Its constructor
 * subscribes to Filtered. Each event stores the GridViewFilteredEventArgs as the parameter and
 * runs the command through Prism's CommandBehaviorBase.
 */
using System.Windows;
using System.Windows.Input;
using Telerik.Windows.Controls.GridView;
using Microsoft.Practices.Prism.Commands;
using Telerik.Windows.Controls;

namespace Sellaza.Epayment.Common.UI.CommandBehaviors
{
  public static class GridViewFilteredCommand
  {
    /// <summary>
    /// Private slot that caches the behavior, so repeated property changes reuse one instance and
    /// Filtered gets only one handler per grid.
    /// </summary>
    private static readonly DependencyProperty commandBehaviorProperty =
      DependencyProperty.RegisterAttached(
        "CommandBehavior",
        typeof(GridViewFilteredCommandBehavior),
        typeof(GridViewFilteredCommand), null);

    public static readonly DependencyProperty CommandProperty =
      DependencyProperty.RegisterAttached(
        "Command",
        typeof(ICommand),
        typeof(GridViewFilteredCommand),
        new PropertyMetadata(OnSetCommandCallback));

    public static readonly DependencyProperty CommandParameterProperty =
      DependencyProperty.RegisterAttached(
        "CommandParameter",
        typeof(object),
        typeof(GridViewFilteredCommand), new PropertyMetadata(OnSetCommandParameterCallback));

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
      // Only grids are handled; on any other element the attached value is stored but does
      // nothing.
      if (dependencyObject is GridViewDataControl)
      {
        GridViewFilteredCommandBehavior behavior = GetOrCreateBehavior(dependencyObject as GridViewDataControl);
        behavior.Command = e.NewValue as ICommand;
      }
    }

    private static void OnSetCommandParameterCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
    {
      if (dependencyObject is GridViewDataControl)
      {
        GridViewFilteredCommandBehavior behavior = GetOrCreateBehavior(dependencyObject as GridViewDataControl);
        behavior.CommandParameter = e.NewValue;
      }
    }

    /// <summary>
    /// Looks up the cached behavior and builds it only when the slot is empty, so Command and
    /// CommandParameter may be set in either order.
    /// </summary>
    private static GridViewFilteredCommandBehavior GetOrCreateBehavior(GridViewDataControl ctrl)
    {
      GridViewFilteredCommandBehavior behavior =
        ctrl.GetValue(commandBehaviorProperty) as GridViewFilteredCommandBehavior;
      if (behavior == null)
      {
        behavior = new GridViewFilteredCommandBehavior(ctrl);
        ctrl.SetValue(commandBehaviorProperty, behavior);
      }

      return behavior;
    }

    public class GridViewFilteredCommandBehavior : CommandBehaviorBase<GridViewDataControl>
    {
      public GridViewFilteredCommandBehavior(GridViewDataControl gridView) : base(gridView)
      {
        gridView.Filtered += HandleFiltered;
      }

      void HandleFiltered(object sender, GridViewFilteredEventArgs e)
      {

          // The event args overwrite any parameter set through the attached property, so after the
          // first filter the view model receives the args, not the bound value.
          CommandParameter = e;
          ExecuteCommand();
      }    
    }

  }


}
