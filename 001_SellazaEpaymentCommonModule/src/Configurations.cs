using System;
using System.Configuration;
using System.IO;
using System.Web.Configuration;

namespace Sellaza.Epayment.Common.Module
{
    public static class Configurations
    {
        /// <summary>
        /// Opens the physical web config.
        /// </summary>
        /// <param name="configPathName">Name of the config path.</param>
        /// <returns>The config file</returns>
        public static System.Configuration.Configuration OpenPhysicalWebConfigFile(string configPathName)
        {
            var fi = new FileInfo(configPathName);
            if (!fi.Exists)
            {
                throw new FileNotFoundException(String.Format("Config file '{0}' not found", configPathName), configPathName);
            }

            // Maps the file's folder as the virtual root "/" under the file's own name. This lets
            // a config file of any name, outside a web site, be opened as web configuration. A
            // relative path resolves against the current directory.
            var vdm = new VirtualDirectoryMapping(fi.DirectoryName, true, fi.Name);
            var webConfigFileMap = new WebConfigurationFileMap();
            webConfigFileMap.VirtualDirectories.Add("/", vdm);
            System.Configuration.Configuration config = WebConfigurationManager.OpenMappedWebConfiguration(webConfigFileMap, "/");

            return config;
        }
    }
}
