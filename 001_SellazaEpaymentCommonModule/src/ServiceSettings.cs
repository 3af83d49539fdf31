namespace Sellaza.Epayment.Common.Module
{
    /// <summary>
    /// The standard values a User Interface needs to get from a webservice.endpoints.config entry
    /// </summary>
    public class ServiceSettings
    {
        /// <summary>
        /// Both values come from an endpoint configuration entry; ClientFactory uses only
        /// EndpointAddress.
        /// </summary>
        public string EndpointConfigurationName, EndpointAddress;
        
        public ServiceSettings()
        {
        }

        public ServiceSettings(string endpointConfigurationName, string endpointAddress)
        {
            EndpointConfigurationName = endpointConfigurationName;
            EndpointAddress = endpointAddress;
        }
    }
}
