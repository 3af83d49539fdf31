namespace Sellaza.Epayment.Common.Constants
{
    /// <summary>
    /// KontoConnect Class: PasswordStrength provides an enum Type
    /// to represent degrees of password strength.
    /// </summary>
    public enum PasswordStrength
    {
        /// <summary>
        /// No password.
        /// </summary>
        Blank,

        /// <summary>
        /// A very weak password. E.g. all characters are the same.
        /// </summary>
        VeryWeak,

        /// <summary>
        /// A weak password. E.g. all characters are alpha or numeric
        /// but not both, or the password is three characters or less.
        /// </summary>
        Weak,

        /// <summary>
        /// A medium strength password. E.g. it has both alpha and
        /// numeric characters, but is shorted than most passwords.
        /// </summary>
        Medium,

        /// <summary>
        /// An impressive password.
        /// </summary>
        QuiteStrong,

        /// <summary>
        /// A strong password.
        /// </summary>
        Strong,

        /// <summary>
        /// A very strong password.
        /// </summary>
        VeryStrong
    }
}
