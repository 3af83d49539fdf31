namespace Sellaza.Epayment.Common.PresentationModel.Resources
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class StringResources
    {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal StringResources()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((resourceMan == null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("Sellaza.Epayment.Common.PresentationModel.Resources.StringResources", typeof(StringResources).Assembly);
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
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

        internal static string Add
        {
            get
            {
                return ResourceManager.GetString("Add", resourceCulture);
            }
        }

        internal static string Amount
        {
            get
            {
                return ResourceManager.GetString("Amount", resourceCulture);
            }
        }

        internal static string Cancel
        {
            get
            {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }

        internal static string Delete
        {
            get
            {
                return ResourceManager.GetString("Delete", resourceCulture);
            }
        }

        internal static string Edit
        {
            get
            {
                return ResourceManager.GetString("Edit", resourceCulture);
            }
        }

        internal static string FieldMustBeFilled
        {
            get
            {
                return ResourceManager.GetString("FieldMustBeFilled", resourceCulture);
            }
        }

        internal static string FieldMustBeFilledHeader
        {
            get
            {
                return ResourceManager.GetString("FieldMustBeFilledHeader", resourceCulture);
            }
        }

        internal static string FileCantBeCreated
        {
            get
            {
                return ResourceManager.GetString("FileCantBeCreated", resourceCulture);
            }
        }

        internal static string FileExistsAlready
        {
            get
            {
                return ResourceManager.GetString("FileExistsAlready", resourceCulture);
            }
        }

        internal static string FileNotFound
        {
            get
            {
                return ResourceManager.GetString("FileNotFound", resourceCulture);
            }
        }

        internal static string FileTooLong
        {
            get
            {
                return ResourceManager.GetString("FileTooLong", resourceCulture);
            }
        }

        internal static string InputError
        {
            get
            {
                return ResourceManager.GetString("InputError", resourceCulture);
            }
        }

        internal static string InvalidDecimal
        {
            get
            {
                return ResourceManager.GetString("InvalidDecimal", resourceCulture);
            }
        }

        internal static string InvalidEmailAddress
        {
            get
            {
                return ResourceManager.GetString("InvalidEmailAddress", resourceCulture);
            }
        }

        internal static string Reset
        {
            get
            {
                return ResourceManager.GetString("Reset", resourceCulture);
            }
        }

        internal static string Save
        {
            get
            {
                return ResourceManager.GetString("Save", resourceCulture);
            }
        }

        internal static string Search
        {
            get
            {
                return ResourceManager.GetString("Search", resourceCulture);
            }
        }
    }
}
