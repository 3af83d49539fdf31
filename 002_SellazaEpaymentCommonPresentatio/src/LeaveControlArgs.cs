namespace Sellaza.Epayment.Common.PresentationModel
{
    /// <summary>
    /// Arguments for leave bool switch for control.
    /// </summary>
    public class LeaveControlArgs
    {
        #region public fields
        /// <summary>
        /// Allows leave control.
        /// </summary>
        public bool CanContinue = true;
        #endregion
    }
}
