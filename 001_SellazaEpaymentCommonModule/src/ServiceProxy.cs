using System;
using System.Threading.Tasks;
using Sellaza.Epayment.Common.Communication;
using System.ServiceModel;

namespace Sellaza.Epayment.Common.Module
{
    public class ServiceProxy
    {

        /// <summary>
        /// All three handlers must be assigned before ClientFactory is called, or it throws.
        /// </summary>
        public LoginDelegate LoginHandler;
        public TokenDelegate TokenHandler;
        public ServiceDelegate ServiceHandler;

        /// <summary> 
        /// "Delegate for handling login delegate.  Returns UserToken"
        /// </summary>
        public delegate Task<UserToken> LoginDelegate();

        /// <summary> 
        /// "Delegate of handling user token delegate.  Returns UserToken"
        /// </summary>
        public delegate UserToken TokenDelegate();

        /// <summary> 
        /// "Delegate for handling service.  Returns ServiceSettings"
        /// </summary>
        public delegate ServiceSettings ServiceDelegate(string requestingModule);

        /// <summary> 
        /// Central entrance to get web service clients so that a login occurs if necessary 
        /// and that a valid user token is used
        /// </summary> 
        /// <returns></returns> 
        public async Task<ServiceClient<T>> ClientFactory<T>(string requestingModule)
        {
            if (LoginHandler == null) throw new Exception("No login handler specified");
            if (TokenHandler == null) throw new Exception("No token handler specified");
            if (ServiceHandler == null) throw new Exception("No service handler specified");

            // The settings are resolved per requesting module, so each service can have its own
            // endpoint.
            ServiceSettings myServiceSettings = ServiceHandler(requestingModule);

            // The login service itself is called without a token
            UserToken myToken = null;
            // The module string is compared exactly; any other spelling of the login service path
            // is treated as a normal service and needs a token.
            if (requestingModule != "SystemAccess/SystemLoginService.svc")
            {
                // If the current token has expired, log in again, otherwise renew its time stamp
                myToken = TokenHandler();
                // ExpirationWait is in minutes; for example, a token stamped 10:00 with a wait of
                // 20 is renewed until 10:20 and triggers a new login afterwards.
                if (myToken.TimeStamp.AddMinutes(myToken.ExpirationWait) < DateTime.Now)
                {
                    myToken = await LoginHandler();
                }
                else
                {
                    // Resetting the time stamp gives a sliding expiry, so each call extends the
                    // token's life by another ExpirationWait minutes.
                    myToken.TimeStamp = DateTime.Now;
                }

                // An empty token from the handler, including one returned by a fresh login, counts
                // as a failed login.
                if (myToken.Token == string.Empty) throw new Exception("Invalid login");
            }

            return new ServiceClient<T>(
                                    myServiceSettings.EndpointAddress,
                                    myToken == null ? null : myToken.Token,
                                    BindingType.BasicHttp);
        }

        /// <summary>
        /// Make sure to wrap close calls in this using constructor header to ensure the client is properly shut down.
        /// </summary>
        public class DisposableClient<T> : IDisposable
        {
            private ServiceClient<T> ClientInstance { get; set; }
            public T Methods { get { return ClientInstance.Methods; } }

            public DisposableClient(string url, string token)
                : base()
            {
                ClientInstance = new ServiceClient<T>(url, token, BindingType.BasicHttp);
            }

            /// <summary>
            /// Close is used only when the channel is not faulted; otherwise, or if Close throws,
            /// Abort tears it down without waiting.
            /// </summary>
            public void Dispose()
            {
                bool success = false;
                try
                {
                    if (ClientInstance.State != CommunicationState.Faulted)
                    {
                        ClientInstance.Close();
                        success = true;
                    }
                }
                finally
                {
                    if (!success)
                        ClientInstance.Abort();

                    // After Dispose, Methods can no longer be used because the client reference is
                    // cleared.
                    ClientInstance = null;
                }
            }
        }

    }
}
