/*
 * Gives Prism's ObservableObject a concrete ICommand type; adds no members.
 */
using System.Windows.Input;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism;

namespace Sellaza.Epayment.Common.UI.Commands
{
    public class ObservableCommand : ObservableObject<ICommand>
    {  
    }
}
