namespace Sellaza.Epayment.Portable.FormatHandler.Resources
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

                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Sellaza.Epayment.Portable.FormatHandler.Resources.StringResources", resourceManagerAssembly);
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

        public static string AmountNegative
        {
            get
            {
                return ResourceManager.GetString("AmountNegative", resourceCulture);
            }
        }

        public static string AmountToHigh
        {
            get
            {
                return ResourceManager.GetString("AmountToHigh", resourceCulture);
            }
        }

        public static string ChecksumAccount
        {
            get
            {
                return ResourceManager.GetString("ChecksumAccount", resourceCulture);
            }
        }

        public static string ChecksumAmount
        {
            get
            {
                return ResourceManager.GetString("ChecksumAmount", resourceCulture);
            }
        }

        public static string ChecksumCodeLine
        {
            get
            {
                return ResourceManager.GetString("ChecksumCodeLine", resourceCulture);
            }
        }

        public static string ChecksumRefNum
        {
            get
            {
                return ResourceManager.GetString("ChecksumRefNum", resourceCulture);
            }
        }

        public static string FaultyCodeLine
        {
            get
            {
                return ResourceManager.GetString("FaultyCodeLine", resourceCulture);
            }
        }

        public static string FaultyCurrency
        {
            get
            {
                return ResourceManager.GetString("FaultyCurrency", resourceCulture);
            }
        }

        public static string FaultyParameters
        {
            get
            {
                return ResourceManager.GetString("FaultyParameters", resourceCulture);
            }
        }

        public static string FaultyReferenceNum
        {
            get
            {
                return ResourceManager.GetString("FaultyReferenceNum", resourceCulture);
            }
        }

        public static string FormatAccount
        {
            get
            {
                return ResourceManager.GetString("FormatAccount", resourceCulture);
            }
        }

        public static string FormatAmount
        {
            get
            {
                return ResourceManager.GetString("FormatAmount", resourceCulture);
            }
        }

        public static string FormatRefNum
        {
            get
            {
                return ResourceManager.GetString("FormatRefNum", resourceCulture);
            }
        }

        public static string MemberInvoiceNumberToLong
        {
            get
            {
                return ResourceManager.GetString("MemberInvoiceNumberToLong", resourceCulture);
            }
        }

        public static string NotSupportedAccount
        {
            get
            {
                return ResourceManager.GetString("NotSupportedAccount", resourceCulture);
            }
        }
    }
}
