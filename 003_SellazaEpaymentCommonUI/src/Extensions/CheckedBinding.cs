/*
 * A markup extension that wraps a WPF Binding and checks the binding path against a context type
 * while the XAML is being parsed. Each setter for the path or the context runs Check again. Check
 * resolves a type from ContextInstance first, or else looks up the ContextType name in a fixed
 * list of assemblies, and then validates the path against that type. Because the checks run at
 * assignment time, a path is validated once both it and a context are known, in whichever order
 * XAML sets them. ProvideValue hands everything else to the wrapped Binding unchanged.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using Sellaza.Epayment.Common.Module;
using Sellaza.Epayment.DotNetExtensions;

namespace Sellaza.Epayment.Common.UI.Extensions
{
    public class CheckedBinding : MarkupExtension
    {
        /// <summary>
        /// These are the assemblies that Reflections.FindType searches when ContextType gives a
        /// type by name. The list starts with the running application's own name.
        /// </summary>
        private static readonly StringList projectAssemblies = new StringList(ApplicationHelper.Name, "DotNetExtensions.Silverlight", "DotNetExtensions.WPF", "DotNetExtensions.NoUI", "Sellaza.Epayment.Hub.UI.PresentationModels");

        private object contextInstance;

        private string contextType;
        /// <summary>
        /// Holds every forwarded binding setting. Every constructor assigns it, so it is fixed for
        /// the extension's lifetime.
        /// </summary>
        private readonly Binding binding;

        private void Check()
        {
            // With no path, or with a path that is literally "Dummy", nothing is checked, so a
            // placeholder path never triggers validation.
            if (binding.Path == null || binding.Path.Path == "Dummy")
            {
                return;
            }

            Type resolvedType = null;
            // A context instance takes precedence: when both are set, its runtime type is used and
            // the ContextType name is ignored.
            if (contextInstance != null)
            {
                resolvedType = contextInstance.GetType();
            }
            else if (this.contextType.IsVisible())
            {
                resolvedType = Reflections.FindType(this.contextType, projectAssemblies, true);
            }

            // If no type could be resolved, the path is left unchecked without any error.
            if (resolvedType != null)
            {
                resolvedType.CheckBindingExpression(binding.Path.Path);
            }
        }

        #region factories

        public CheckedBinding()
        {
            binding = new Binding();
        }

        /// <summary>
        /// Stores the given Binding by reference and runs no check. Later property assignments on
        /// this extension change that same Binding object.
        /// </summary>
        public CheckedBinding(Binding original)
        {
            binding = original;
        }

        public CheckedBinding(string path)
        {
            binding = new Binding(path);
            // Check runs here before any context property has been assigned. The ContextType and
            // ContextInstance setters run it again once a context is known.
            Check();
        }

        #endregion

        #region Binding properties

        /// <summary>
        /// This and the following properties forward straight to the wrapped Binding. Only Path and
        /// the two context properties trigger a check.
        /// </summary>
        public bool BindsDirectlyToSource
        {
            get { return binding.BindsDirectlyToSource; }
            set { binding.BindsDirectlyToSource = value; }
        }

        public IValueConverter Converter
        {
            get { return binding.Converter; }
            set { binding.Converter = value; }
        }

        public System.Globalization.CultureInfo ConverterCulture
        {
            get { return binding.ConverterCulture; }
            set { binding.ConverterCulture = value; }
        }

        public object ConverterParameter
        {
            get { return binding.ConverterParameter; }
            set { binding.ConverterParameter = value; }
        }

        public string ElementName
        {
            get { return binding.ElementName; }
            set { binding.ElementName = value; }
        }

        public BindingMode Mode
        {
            get { return binding.Mode; }
            set { binding.Mode = value; }
        }

        public bool NotifyOnValidationError
        {
            get { return binding.NotifyOnValidationError; }
            set { binding.NotifyOnValidationError = value; }
        }

        [System.ComponentModel.TypeConverter(typeof(PropertyPathConverter))]
        public PropertyPath Path
        {
            get { return binding.Path; }
            set
            {
                // The guard covers a null Binding passed to the Binding-taking constructor. In
                // that case the path is neither stored nor checked.
                if (binding != null)
                {
                    binding.Path = value;
                    Check();
                }
            }
        }

        public RelativeSource RelativeSource
        {
            get { return binding.RelativeSource; }
            set { binding.RelativeSource = value; }
        }

        public object Source
        {
            get { return binding.Source; }
            set { binding.Source = value; }
        }

        public UpdateSourceTrigger UpdateSourceTrigger
        {
            get { return binding.UpdateSourceTrigger; }
            set { binding.UpdateSourceTrigger = value; }
        }

        public bool ValidatesOnDataErrors
        {
            get { return binding.ValidatesOnDataErrors; }
            set { binding.ValidatesOnDataErrors = value; }
        }

        public bool ValidatesOnExceptions
        {
            get { return binding.ValidatesOnExceptions; }
            set { binding.ValidatesOnExceptions = value; }
        } 

        public bool ValidatesOnNotifyDataErrors
        {
            get { return binding.ValidatesOnNotifyDataErrors; }
            set { binding.ValidatesOnNotifyDataErrors = value; }
        }
        #endregion

        /// <summary>
        /// The result is exactly what the wrapped Binding produces. CheckedBinding adds only the
        /// checks made during parsing.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return binding.ProvideValue(serviceProvider);
        }

        #region CheckedBinding properties

        /// <summary>
        ///  Needed for checking the binding path in the Binding() constructor.
        /// Defines the the binding context (e.g. the type/DataContext of the UIElement, to which the binding refers). 
        /// Sample: <TextBlock x:Name="checkBindingSample" Text="{extensions:CheckedBinding Path=Foo, ContextType=data:SampleData}"/>
        /// </summary>
        public string ContextType
        {
            get { return contextType; }
            // Re-checking here covers XAML that sets Path first: the earlier check found no
            // context, and this one validates the path against the newly named type.
            set
            {
                contextType = value;
                Check();
            }
        }


        /// <summary>
        ///  Needed for checking the binding path in the Binding() constructor.
        /// Defines the the binding context (e.g. an instance of the DataContext). 
        /// <para>Sample: <![CDATA[ResourceKey="Widgets.UserControlDialog" Data="{extensions:CheckedBinding Path=DataForUserControlType1therapy"]]>/> </para>
        /// </summary>
        public object ContextInstance
        {
            get { return contextInstance; }
            // Same as ContextType. Once set, the instance's runtime type replaces any name given
            // in ContextType for all later checks.
            set
            {
                contextInstance = value;
                Check();
            }
        }
        #endregion

    }
}
