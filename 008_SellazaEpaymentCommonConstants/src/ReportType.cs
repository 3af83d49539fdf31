namespace Sellaza.Epayment.Common.Constants
{
    /// <summary>
    /// Where each kind lives decides how it loads. Predefined reports are read from the executable
    /// folder on demand. Programmatic reports are compiled in and cannot be changed by users.
    /// UserDefined reports live in the database of the running application. The numbers are
    /// explicit, so they stay stable as stored values.
    /// </summary>
    public enum ReportType
    {
        /// <summary>
        /// Predefined reports get introduced by the KontoConnect system. They are located
        /// in the application's executable folder. Predefined reports are read from disk
        /// and stored in memory on demand. If the users does not use predefined reports, they
        /// are never read from disk nor stored in memory. So predefined reports placed on disk
        /// folder reduce the application's memory footprint if not used.
        /// </summary>
        Predefined = 0,

        /// <summary>
        /// Programmatic reports are coded in *.cs source code files and compiled into the
        /// executing Sellaza.Epayment.* Assemblies. Programmatic reports are introduced by
        /// the KontoConnect system and can not be changed or added by users.
        /// </summary>
        Programmatic = 1,

        /// <summary>
        /// User defined reports are entirely handled within the application: you can edit them using
        /// the embedded ReportEditor and its dialogs. They are stored in the database of the
        /// application executing the Report. User defined Reports can be individually configured to
        /// give access to all users of a login domain, of a mandant in a login domain or
        /// every user in a login domain given that he has the same name in the same login
        /// domain that the Report got introduced with. User defined reports allow to make
        /// mandator specific enhancements to the KontoConnect system.
        /// </summary>
        UserDefined = 2
    }
}
