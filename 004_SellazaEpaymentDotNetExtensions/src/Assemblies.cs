using System.Reflection;

namespace Sellaza.Epayment.DotNetExtensions
{
    public static class Assemblies
    {
        /// <summary>
        /// A null assembly means this library's own assembly. Returns the text before the first
        /// comma, so "Foo, Culture=neutral" gives "Foo".
        /// </summary>
        public static string GetNameUnrestricted(this Assembly assembly)
        {
            var fullAssemblyName = (assembly ?? Assembly.GetExecutingAssembly()).FullName;
            return fullAssemblyName.Substring(0, fullAssemblyName.IndexOf(','));
        }
    }
}
