using System;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Sellaza.Epayment.Common.Communication
{
    /// <summary>
    /// Bindings a ServiceClient can use.
    /// </summary>
    public enum BindingType { BasicHttp }

    /// <summary>
    /// WCF client for the service contract T at url. A token, when given, travels as the header
    /// "Token" in every message; Methods is the channel whose calls reach the service.
    /// </summary>
    public class ServiceClient<T>
    {
        private readonly ChannelFactory<T> factory;

        public ServiceClient(string url, string token, BindingType bindingType)
        {
            EndpointAddress address = token == null
                ? new EndpointAddress(url)
                : new EndpointAddress(new Uri(url), AddressHeader.CreateAddressHeader("Token", string.Empty, token));
            factory = new ChannelFactory<T>(new BasicHttpBinding(), address);
            Methods = factory.CreateChannel();
        }

        public T Methods { get; private set; }

        public CommunicationState State
        {
            get { return ((ICommunicationObject)Methods).State; }
        }

        public void Close()
        {
            ((ICommunicationObject)Methods).Close();
            factory.Close();
        }

        public void Abort()
        {
            ((ICommunicationObject)Methods).Abort();
            factory.Abort();
        }
    }
}
