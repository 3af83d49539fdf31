using System;

namespace Sellaza.Epayment.DotNetExtensions.Interfaces
{
    /// <summary>
    /// Logger context.<br/>
    ///  interface implemented by datastore infos to provide logging context.<br/>
    /// </summary>
    public interface ILoggerContext
    {
        /// <summary>
        /// Gets the token string.<br/>
        /// </summary>
        /// <value>The token.</value>
        string Token
        {
            // Token is a string, while the identifiers below are nullable Guids.
            get;
        }

        /// <summary>
        /// Gets the user identifier.<br/>
        /// </summary>
        /// <value>The user identifier.</value>
        Guid? UserId
        {
            // Null means no user is known for this context.
            get;
        }

        /// <summary>
        /// Gets the mandator id.<br/>
        /// </summary>
        /// <value>The mandator id.</value>
        Guid? MandatorId
        {
            // Null means no mandator is set.
            get;
        }

        /// <summary>
        /// Gets the login domain id.<br/>
        /// </summary>
        /// <value>The login domain id.</value>
        Guid? LoginDomainId
        {
            // Null means no login domain is set.
            get;
        }

        /// <summary>
        /// Gets the culture.
        /// </summary>
        string Culture
        {
            // The culture is a plain string; nothing here parses or checks it.
            get;
        }
    }

}
