/*
 * Contract for an input control that exposes its model and entered text, validates itself and
 * takes focus.
 */
namespace Sellaza.Epayment.Common.UI.Interfaces
{
	using Sellaza.Epayment.Common.PresentationModel;

	public interface IIOControl
	{
		StandardControlModel ControlModel { get; }

		string Input { get; }

		void Validate();

		bool IsValid { get; }

		object InvalidObject { get; }

		bool SetFocus();

		string ValidationGroupName { get; set; }
	}
}
