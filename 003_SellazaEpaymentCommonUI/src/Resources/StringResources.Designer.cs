namespace Sellaza.Epayment.Common.UI.Resources
{
    using System.Reflection;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class StringResources
    {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal StringResources()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((resourceMan == null))
                {
                    var resourceManagerAssembly = System.Reflection.IntrospectionExtensions.GetTypeInfo(typeof(StringResources)).Assembly;

                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Sellaza.Epayment.Common.UI.Resources.StringResources", resourceManagerAssembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        public static string AdvancedSearch
        {
            get
            {
                return ResourceManager.GetString("AdvancedSearch", resourceCulture);
            }
        }

        public static string AdvancedSearchDesc
        {
            get
            {
                return ResourceManager.GetString("AdvancedSearchDesc", resourceCulture);
            }
        }

        public static string Cancel
        {
            get
            {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }

        public static string Continue
        {
            get
            {
                return ResourceManager.GetString("Continue", resourceCulture);
            }
        }

        public static string CopyToClipboard
        {
            get
            {
                return ResourceManager.GetString("CopyToClipboard", resourceCulture);
            }
        }

        public static string DebuggerBreak
        {
            get
            {
                return ResourceManager.GetString("DebuggerBreak", resourceCulture);
            }
        }

        public static string EndProgram
        {
            get
            {
                return ResourceManager.GetString("EndProgram", resourceCulture);
            }
        }

        public static string ExceptionOccurred
        {
            get
            {
                return ResourceManager.GetString("ExceptionOccurred", resourceCulture);
            }
        }

        public static string Exit
        {
            get
            {
                return ResourceManager.GetString("Exit", resourceCulture);
            }
        }

        public static string Help
        {
            get
            {
                return ResourceManager.GetString("Help", resourceCulture);
            }
        }

        public static string Later
        {
            get
            {
                return ResourceManager.GetString("Later", resourceCulture);
            }
        }

        public static string MailToSupport
        {
            get
            {
                return ResourceManager.GetString("MailToSupport", resourceCulture);
            }
        }

        public static string Never
        {
            get
            {
                return ResourceManager.GetString("Never", resourceCulture);
            }
        }

        public static string Next
        {
            get
            {
                return ResourceManager.GetString("Next", resourceCulture);
            }
        }

        public static string No
        {
            get
            {
                return ResourceManager.GetString("No", resourceCulture);
            }
        }

        public static string Ok
        {
            get
            {
                return ResourceManager.GetString("Ok", resourceCulture);
            }
        }

        public static string Save
        {
            get
            {
                return ResourceManager.GetString("Save", resourceCulture);
            }
        }

        public static string Settings
        {
            get
            {
                return ResourceManager.GetString("Settings", resourceCulture);
            }
        }

        public static string Yes
        {
            get
            {
                return ResourceManager.GetString("Yes", resourceCulture);
            }
        }
    }
}
