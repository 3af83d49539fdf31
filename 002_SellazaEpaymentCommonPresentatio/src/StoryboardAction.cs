/*
 * Lists four control actions for a storyboard: begin, pause, resume and stop.
 */
namespace Sellaza.Epayment.Common.PresentationModel {
  public enum StoryboardAction {
    Begin,
    Pause,
    Resume,
    Stop
  }
}
