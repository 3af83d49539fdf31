namespace Sellaza.Epayment.Common.Constants
{
    /// <summary>
    /// The number rises as scope narrows from Anyone to User, but UserInMandator (4) comes after
    /// User (3) even though it covers more users. Do not compare scopes by number.
    /// </summary>
    public enum ReportScope
    {
        /// <summary>
        /// Everyone can use a Report with this scope.
        /// </summary>
        Anyone = 0,

        /// <summary>
        /// All users of a login domain can use a Report with this scope.
        /// </summary>
        LoginDomain = 1,

        /// <summary>
        /// All users of a certain mandator can use a Report with this scope.
        /// </summary>
        Mandator = 2,

        /// <summary>
        /// Only one user can use a Report with this scope.
        /// </summary>
        User = 3,

        /// <summary>
        /// All users of a certain mandator with same login name can use a Report with this scope.
        /// </summary>
        UserInMandator = 4
    }
}
