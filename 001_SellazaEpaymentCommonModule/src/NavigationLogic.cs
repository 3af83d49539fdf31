using Microsoft.Practices.Prism.Events;

namespace Sellaza.Epayment.Common.Module
{
	/// <summary>
	/// For the mediator: fires to indicate that a view has been displayed in the shell and that an stage is _really_ done,
	/// i.e. the view becomes active again
	/// </summary>
	public delegate void CallingActionDelegate(NavigationData navigationData);

	/// <summary>
	/// For the mediator: fires to indicate that a view is about to be hidden behind another view, only used for selection
	/// </summary>
	public delegate void ReturningActionDelegate(NavigationData navigationData);
}
