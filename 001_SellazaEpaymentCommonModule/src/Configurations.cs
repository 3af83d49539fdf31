/*
 * Opens any config file through the web configuration system. It maps the file's folder as the
 * virtual root "/" and uses the file's own name as the config file name.
 */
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
            var fileInfo = new FileInfo(configPathName);
            // A missing file throws FileNotFoundException carrying the path, before any mapping is
            // built.
            if (!fileInfo.Exists)
            {
                throw new FileNotFoundException(String.Format("Config file '{0}' not found", configPathName), configPathName);
            }

            var virtualDirectoryMapping = new VirtualDirectoryMapping(fileInfo.DirectoryName, true, fileInfo.Name);
            var webConfigFileMap = new WebConfigurationFileMap();
            webConfigFileMap.VirtualDirectories.Add("/", virtualDirectoryMapping);
            return WebConfigurationManager.OpenMappedWebConfiguration(webConfigFileMap, "/");
        }
    }
}
