using System;
using System.Collections.Generic;

namespace Sellaza.Epayment.Common.Module
{
    /// <summary>
    /// Datacontract that holds values as returned by the Security Service for a logged on user.
    /// </summary>
	public class UserToken
	{
		public Guid UserId;
		public Guid LoginDomainId;
		public string Token;
        /// <summary>
        /// TimeStamp and ExpirationWait in minutes together decide when ServiceProxy forces a new
        /// login.
        /// </summary>
        public DateTime TimeStamp;
		public int ExpirationWait;
        public string Culture { get; set; }
        public Dictionary<string,string> ServiceUrls { get; set; }
        public List<string> Features { get; set; }
		public List<string> SecurityRights { get; set; }
		public string CommunityId { get; set; }
		public string UniqueDeviceId { get; set; }
		public bool DeviceIsTrusted { get; set; }
		public bool MustChangePasswordAtNextLogon { get; set; }

        /// <summary>
        /// The user id and the login domain id in the form "userId@loginDomainId"
        /// </summary>
        public string IdentityName
        {
			get 
			{ 
				// For example "3f2a...@9b1c..." using the default Guid format for both parts.
				return UserId + "@" + LoginDomainId; 
			}
		}

		public UserToken()
		{
		}
	}
}
