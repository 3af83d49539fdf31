/*
 * Lets XAML bind an ICommand to changes in a Telerik grid's column collection. Setting the
 * attached Command or CommandParameter on a GridViewDataControl goes through GetOrCreateBehavior,
 * which creates one behavior per grid on first use and keeps it in a private attached property.
 * That behavior subscribes to Columns.CollectionChanged. On each change it packs the sender and
 * event args into a CommandParam, makes that its parameter and runs the command through Prism's
 * CommandBehaviorBase.
 */
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Input;
using Telerik.Windows.Controls.GridView;
using Microsoft.Practices.Prism.Commands;
using Telerik.Windows.Controls;

namespace Sellaza.Epayment.Common.UI.CommandBehaviors
{
  public static class ColumnsChangedCommand
  {
    /// <summary>
    /// Holds the single behavior per grid. Without it, each property change would build a new
    /// behavior and add another CollectionChanged handler, so the command would run once per
    /// handler.
    /// </summary>
    private static readonly DependencyProperty commandBehaviorProperty =
      DependencyProperty.RegisterAttached(
        "CommandBehavior",
        typeof(ColumnsChangedCommandBehavior),
        typeof(ColumnsChangedCommand), null);

    public static readonly DependencyProperty CommandProperty =
      DependencyProperty.RegisterAttached(
        "Command",
        typeof(ICommand),
        typeof(ColumnsChangedCommand),
        new PropertyMetadata(OnSetCommandCallback));

    public static readonly DependencyProperty CommandParameterProperty =
      DependencyProperty.RegisterAttached(
        "CommandParameter",
        typeof(object),
        typeof(ColumnsChangedCommand), new PropertyMetadata(OnSetCommandParameterCallback));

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

    /// <summary>
    /// Runs only when the attached value actually changes. Targets that are not a
    /// GridViewDataControl are ignored, so the property does nothing on them.
    /// </summary>
    private static void OnSetCommandCallback(DependencyObject dependencyObject,
      DependencyPropertyChangedEventArgs e)
    {
      if (dependencyObject is GridViewDataControl)
      {
        ColumnsChangedCommandBehavior behavior = GetOrCreateBehavior(dependencyObject as GridViewDataControl);
        // A cleared binding or a non-ICommand value gives null here, but the behavior and its
        // event subscription stay in place.
        behavior.Command = e.NewValue as ICommand;
      }
    }

    private static void OnSetCommandParameterCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
    {
      if (dependencyObject is GridViewDataControl)
      {
        ColumnsChangedCommandBehavior behavior = GetOrCreateBehavior(dependencyObject as GridViewDataControl);
        // This value lasts only until the next column change, when the handler replaces it with a
        // CommandParam.
        behavior.CommandParameter = e.NewValue;
      }
    }

    private static ColumnsChangedCommandBehavior GetOrCreateBehavior(GridViewDataControl ctrl)
    {
      ColumnsChangedCommandBehavior behavior =
        ctrl.GetValue(commandBehaviorProperty) as ColumnsChangedCommandBehavior;
      if (behavior == null)
      {
        behavior = new ColumnsChangedCommandBehavior(ctrl);
        ctrl.SetValue(commandBehaviorProperty, behavior);
      }

      return behavior;
    }

    public class CommandParam
    {
      public GridViewColumnCollection Sender { get; set; }

      public NotifyCollectionChangedEventArgs Args { get; set; }
    }

    public class ColumnsChangedCommandBehavior : CommandBehaviorBase<GridViewDataControl>
    {
      public ColumnsChangedCommandBehavior(GridViewDataControl gridView) : base(gridView)
      {
        gridView.Columns.CollectionChanged += HandleColumnsChanged;
      }

      private void HandleColumnsChanged(object sender, NotifyCollectionChangedEventArgs e)
      {
        // Sender is null if the event comes from something other than a GridViewColumnCollection.
        var param = new CommandParam()
        {
          Sender = sender as GridViewColumnCollection,
          Args = e
        };
        
        CommandParameter = param;
        ExecuteCommand();
      }    
    }

  }
}
