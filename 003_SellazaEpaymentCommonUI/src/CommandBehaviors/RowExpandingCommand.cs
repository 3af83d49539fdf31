/*
 * Routes a Telerik grid's RowIsExpandedChanging event to a bound ICommand while a row's expand or
 * collapse is in progress. GetOrCreateBehavior lazily creates one RowExpandingCommandBehavior per
 * GridViewDataControl, caches it in a private attached property, and the behavior subscribes in
 * its constructor. Each event puts the RowCancelEventArgs into CommandParameter and runs the
 * command via Prism's CommandBehaviorBase.
 */
using System.Windows;
using System.Windows.Input;
using Telerik.Windows.Controls.GridView;
using Microsoft.Practices.Prism.Commands;
using Telerik.Windows.Controls;

namespace Sellaza.Epayment.Common.UI.CommandBehaviors
{
  public static class RowExpandingCommand
  {
    /// <summary>
    /// Cache slot for the behavior. Reusing it keeps one RowIsExpandedChanging handler per grid,
    /// however often Command or CommandParameter change.
    /// </summary>
    private static readonly DependencyProperty commandBehaviorProperty =
      DependencyProperty.RegisterAttached(
        "CommandBehavior",
        typeof(RowExpandingCommandBehavior),
        typeof(RowExpandingCommand), null);

    public static readonly DependencyProperty CommandProperty =
      DependencyProperty.RegisterAttached(
        "Command",
        typeof(ICommand),
        typeof(RowExpandingCommand),
        new PropertyMetadata(OnSetCommandCallback));

    public static readonly DependencyProperty CommandParameterProperty =
      DependencyProperty.RegisterAttached(
        "CommandParameter",
        typeof(object),
        typeof(RowExpandingCommand), new PropertyMetadata(OnSetCommandParameterCallback));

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
      if (dependencyObject is GridViewDataControl)
      {
        RowExpandingCommandBehavior behavior = GetOrCreateBehavior(dependencyObject as GridViewDataControl);
        // A cleared or non-command value leaves Command null while the behavior stays subscribed.
        behavior.Command = e.NewValue as ICommand;
      }
    }

    private static void OnSetCommandParameterCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
    {
      if (dependencyObject is GridViewDataControl)
      {
        RowExpandingCommandBehavior behavior = GetOrCreateBehavior(dependencyObject as GridViewDataControl);
        // Holds only until the next expand or collapse, when the handler replaces it.
        behavior.CommandParameter = e.NewValue;
      }
    }

    private static RowExpandingCommandBehavior GetOrCreateBehavior(GridViewDataControl ctrl)
    {
      RowExpandingCommandBehavior behavior =
        ctrl.GetValue(commandBehaviorProperty) as RowExpandingCommandBehavior;
      if (behavior == null)
      {
        behavior = new RowExpandingCommandBehavior(ctrl);
        ctrl.SetValue(commandBehaviorProperty, behavior);
      }

      return behavior;
    }

    public class RowExpandingCommandBehavior : CommandBehaviorBase<GridViewDataControl>
    {
      public RowExpandingCommandBehavior(GridViewDataControl gridView)
        : base(gridView)
      {
        gridView.RowIsExpandedChanging += HandleRowExpanding;
      }

      void HandleRowExpanding(object sender, RowCancelEventArgs e)
      {
        // The command runs synchronously inside the handler, so the view model gets the same
        // RowCancelEventArgs instance the grid raised while the event is still being handled.
        this.CommandParameter = e; //we pass this event args to vm!
        ExecuteCommand();
      }    
    }

  }


}
