// Stand-in for Telerik UI for WPF (not served): maps the Telerik XAML namespace onto the
// stand-in's CLR namespace that the project's XAML reaches.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.telerik.com/2008/xaml/presentation", "Telerik.Windows.Controls")]
