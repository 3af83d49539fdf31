/*
 * A markup extension that turns a ResX key into a binding whose source is a TranslationData
 * object. That object looks up the key in the ResourceManager registered under ResxSet and can
 * apply a case transform. Resource managers live in a static registry keyed by set name, and the
 * Common.UI set registers itself only while the application is running. To switch language,
 * TranslateUiElements walks a visual tree and calls LanguageChanged on each TranslationData source
 * it finds, which makes the bindings read Value again. Failures fall back to showing the key:
 * ProvideValue returns the raw key, and Value returns the key followed by "??".
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Resources;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media;
using Sellaza.Epayment.Common.Module;
using Sellaza.Epayment.Common.PresentationModel;
using Sellaza.Epayment.Common.UI.Controls;
using Sellaza.Epayment.DotNetExtensions;
using Sellaza.Epayment.DotNetExtensions.Exceptions;

namespace Sellaza.Epayment.Common.UI.Extensions
{
    public class ResxExtension : MarkupExtension
    {
        /// <summary>
        /// The registry is shared by all instances and keyed by the ResxSet names used in XAML.
        /// ProvideValue reads it when it creates each binding, so a set must be registered before
        /// the markup that uses it is parsed.
        /// </summary>
        public static readonly Dictionary<string,ResourceManager> resourceManagers = new Dictionary<string, ResourceManager>();

        private string resxKey;
        private string resxSet;
        private string transform;

        static ResxExtension()
        {
            // Outside a running application, such as in the designer, "Common.UI" is not
            // registered. Its lookups then throw in ProvideValue and end in the catch, which
            // returns the bare key without logging it.
            if (ApplicationHelper.IsRunning)
            {
                SetResourceManager("Common.UI", UI.Resources.StringResources.ResourceManager);
            }
        }

        public static void SetResourceManager(string key, ResourceManager resourceManager)
        {
            // The indexer assignment replaces any manager already stored under the same key
            // instead of throwing.
            resourceManagers[key] = resourceManager;
        }

        /// <summary>Translates the ResX keys used in WPF controls in the UIElement</summary>
        public static void TranslateUiElements(UIElement uiElement)
        {
            // The visibility is saved so it can be restored at the end of the method.
            var originalVisibility = uiElement.Visibility;

            // make sure the element is visible (=alive) as otherwise the element and its children cannot be enumerated
            uiElement.Visibility = Visibility.Visible;

            // Recursion goes into each child before that child's own bindings are refreshed, so
            // deeper elements update first. The child count is read again on each pass of the
            // loop.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(uiElement); i++)
            {
                var uiChild = VisualTreeHelper.GetChild(uiElement, i);
                if (uiChild is UIElement)
                {
                    TranslateUiElements((UIElement)uiChild);

                    // These are separate if-statements, not else-ifs, so an element that matches
                    // several of the types gets each matching refresh. Properties not named here
                    // are never refreshed.
                    if (uiChild is StandardControl)
                    {
                        UpdateBindingExpression(((StandardControl)uiChild).GetBindingExpression(StandardControl.LabelProperty));
                        UpdateBindingExpression(((StandardControl)uiChild).GetBindingExpression(StandardControl.InfoTextProperty));
                        UpdateBindingExpression(((StandardControl)uiChild).GetBindingExpression(StandardControl.HeaderTextProperty));
                    }

                    if (uiChild is System.Windows.Controls.TextBlock)
                    {
                        UpdateBindingExpression(((System.Windows.Controls.TextBlock)uiChild).GetBindingExpression(System.Windows.Controls.TextBlock.TextProperty));
                    }

                    if (uiChild is System.Windows.Controls.Button)
                    {
                        UpdateBindingExpression(((System.Windows.Controls.Button)uiChild).GetBindingExpression(System.Windows.Controls.Button.ContentProperty));
                    }

                    if (uiChild is SellazaHeaderPanel)
                    {
                        UpdateBindingExpression(((SellazaHeaderPanel)uiChild).GetBindingExpression(SellazaHeaderPanel.TitleProperty));
                    }
                }
            }

            uiElement.Visibility = originalVisibility;
        }

        private static void UpdateBindingExpression(BindingExpression bindingExpression)
        {
            // Only bindings whose resolved source is a TranslationData, which ProvideValue
            // creates, are refreshed. All other binding expressions are ignored.
            if (bindingExpression != null && bindingExpression.ResolvedSource is TranslationData)
            {
                ((TranslationData)bindingExpression.ResolvedSource).LanguageChanged();
            }
        }

        public string ResxKey
        {
            get { return resxKey; }
            set { resxKey = value; }
        }
        
        public string ResxSet
        {
            get { return resxSet; }
            set { resxSet = value; }
        }

        public string Transform
        {
            get { return transform; }
            set { transform = value; }
        }

        public ResxExtension()
        {
        }

        /// <summary>
        /// Returns the key, so the extension shows up as its key text wherever it is turned into a
        /// string.
        /// </summary>
        public override string ToString()
        {
            return ResxKey;
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // Keys that fail IsVisible skip the lookup entirely, and the key itself is returned
            // below.
            if (ResxKey.IsVisible())
            {
                try
                {
                    // The binding targets TranslationData.Value. Because TranslationData is a
                    // Notifier, raising a change for "Value" later makes the target re-read the
                    // text.
                    var binding = new Binding("Value");
                    // If ResxSet was never registered, the dictionary indexer throws
                    // KeyNotFoundException. A null ResxSet makes it throw ArgumentNullException.
                    // Both are handled by the catch below.
                    binding.Source = new TranslationData(ResxKey, resourceManagers[ResxSet], Transform);

                    return binding.ProvideValue(serviceProvider);
                }
                catch (Exception e)
                {
                    // Attaches the set and key to the exception's data so the logged entry shows
                    // which lookup failed.
                    e.AddData("ResxSet", ResxSet);
                    e.AddData("ResxKey", ResxKey);

                    if (Debugger.IsAttached)
                    {
                        // if the debugger is attached, we need a breakpoint here for investigation
                        var breakpoint = e.ToText(true, true);
                    }

                    // Logging happens only while the application is running. Otherwise the
                    // exception is dropped after the data is added.
                    if (ApplicationHelper.IsRunning)
                    {
						Logger.Instance.Exception(e);
                    }
                    else
                    {
                        // we have no logger: this is the case when designer is used and the appcontext is disabled which means no logging
                        // this class may be used at two locations (duplicated code with DotNetExtension.Log): be carefull about changes
                    }
                }
            }

            // This is the fallback: the target property receives the raw key string itself, not a
            // binding.
            return ResxKey;
        }

        public class TranslationData : Notifier
        {
            private readonly string key;
            private readonly ResourceManager resourceManager;
            private readonly string transform;

            public TranslationData(string key, ResourceManager resourceManager, string transform)
            {
                this.key = key;
                this.resourceManager = resourceManager;
                this.transform = transform;
            }

            /// <summary>
            /// Builds the text on each read. When translation keys are shown, the text is a
            /// bracketed short name instead of the translation. For example, a base name of
            /// "Sellaza.Epayment.Hub.UI.Resources.StringResources" with key "Save" gives
            /// "[Hub.Save]".
            /// </summary>
            public object Value
            {
                get
                {
                    try
                    {
                        string value;
                        if (Translation.ShowTranslationKeys)
                        {
                            string shortBaseName = resourceManager.BaseName.Replace("Sellaza.Epayment.", "").Replace(".UI.Resources.StringResources", "");
                            value = string.Format("[{0}.{1}]", shortBaseName, key);
                        }
                        else
                        {
                            // ResourceManager.GetString returns the text for the current UI
                            // culture, or null for a missing key. A null value passes through
                            // every transform unchanged and is returned as null.
                            value = resourceManager.GetString(key);
                        }

                        // A null transform leaves the text as it is. Any name not listed throws
                        // InvalidArgumentException, which the catch below turns into the fallback:
                        // Transform "Upper" with key "Save" yields "Save??".
                        switch (transform)
                        {
                            case null:
                                break;
                            case "ToUpper":
                                if (value != null)
                                {
                                    value = value.ToUpper();
                                }
                                break;
                            case "ToLower":
                                if (value != null)
                                {
                                    value = value.ToLower();
                                }
                                break;
                            case "FirstCharToUpper":
                                if (value != null)
                                {
                                    value = value.FirstCharToUpper();
                                }
                                break;
                            case "FirstCharToLower":
                                if (value != null)
                                {
                                    value = value.FirstCharToLower();
                                }
                                break;
                            default:
                                throw new InvalidArgumentException("transform", transform);
                        }

                        return value;
                    }
                    catch (Exception)
                    {
                        // Any failure, including a null resource manager or an unknown transform,
                        // shows as the key followed by "??" instead of reaching the binding.
                        return key + "??";
                    }
                }
            }

            public void LanguageChanged()
            {
                // The notification makes every binding on this object run the Value getter again,
                // picking up the current culture and the ShowTranslationKeys setting.
                NotifyPropertyChanged("Value");
            }

        }

    }
}
