/*
 * Hooks a TextBox's TextChanged event to a bound ICommand. Setting the attached Command or
 * CommandParameter on a TextBox creates one TextChangedCommandBehavior, cached in a private
 * attached property, whose constructor subscribes to TextChanged. Each change then passes the
 * TextChangedEventArgs as the parameter to Prism's CommandBehaviorBase, which runs the command.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Practices.Prism.Commands;

namespace Sellaza.Epayment.Common.UI.CommandBehaviors
{
  public static class TextChangedCommand
  {
    /// <summary>
    /// Keeps one behavior per TextBox, so TextChanged gets a single handler even when both attached
    /// properties are set.
    /// </summary>
    private static readonly DependencyProperty commandBehaviorProperty =
      DependencyProperty.RegisterAttached(
        "CommandBehavior",
        typeof(TextChangedCommandBehavior),
        typeof(TextChangedCommand), null);

    public static readonly DependencyProperty CommandProperty =
      DependencyProperty.RegisterAttached(
        "Command",
        typeof(ICommand),
        typeof(TextChangedCommand),
        new PropertyMetadata(OnSetCommandCallback));

    public static readonly DependencyProperty CommandParameterProperty =
      DependencyProperty.RegisterAttached(
        "CommandParameter",
        typeof(object),
        typeof(TextChangedCommand), new PropertyMetadata(OnSetCommandParameterCallback));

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
      // Only TextBox targets are handled; on other controls the attached property has no effect.
      if (dependencyObject is TextBox)
      {
        TextChangedCommandBehavior behavior = GetOrCreateBehavior(dependencyObject as TextBox);
        // Clearing the binding sets Command to null, but the TextChanged subscription remains.
        behavior.Command = e.NewValue as ICommand;
      }
    }

    private static void OnSetCommandParameterCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
    {
      if (dependencyObject is TextBox)
      {
        TextChangedCommandBehavior behavior = GetOrCreateBehavior(dependencyObject as TextBox);
        behavior.CommandParameter = e.NewValue;
      }
    }

    /// <summary>
    /// Returns the cached behavior or creates and caches it, so the order in which Command and
    /// CommandParameter are set does not matter.
    /// </summary>
    private static TextChangedCommandBehavior GetOrCreateBehavior(TextBox tb)
    {
      TextChangedCommandBehavior behavior =
        tb.GetValue(commandBehaviorProperty) as TextChangedCommandBehavior;
      if (behavior == null)
      {
        behavior = new TextChangedCommandBehavior(tb);
        tb.SetValue(commandBehaviorProperty, behavior);
      }

      return behavior;
    }

    public class TextChangedCommandBehavior : CommandBehaviorBase<TextBox>
    {
      public TextChangedCommandBehavior(TextBox tb)
        : base(tb)
      {
        tb.TextChanged += TextBoxTextChanged;
      }

      private void TextBoxTextChanged(object sender, TextChangedEventArgs e)
      {
        // Runs on every text change: typing three characters runs the command three times, and the
        // bound parameter is replaced by the args.
        this.CommandParameter = e; //we pass this event args to vm!
        ExecuteCommand();
      }    
    }

  }


}
