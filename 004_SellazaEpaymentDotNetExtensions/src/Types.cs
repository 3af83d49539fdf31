using System;

namespace Sellaza.Epayment.DotNetExtensions
{
	/// <summary>
	/// Type extensions
	/// </summary>
	public static class Types
	{
		/// <summary>
		/// Advanced version of IsSubclassOf, comparies as well
		/// the passed types and returns true.
		/// </summary>
		static public bool Is(this Type type, Type baseType)
		{
			// A type counts as itself; IsSubclassOf alone would return false for identical types.
			// Interfaces are not matched.
			return (type == baseType || type.IsSubclassOf(baseType));
		}

		/// <summary>
		/// Return the name of a type such as used in the source code.
		/// </summary>
		static public string SourceCodeName(this Type type)
		{
			// check primitive types
			switch (type.Name)
			{
				// Matching uses the short name only, so any type named like a primitive in another
				// namespace is mapped too.
				case "Int32": return "int";
				case "UInt32": return "uint";
				case "Boolean": return "bool";
				case "String": return "string";
				case "Char": return "char";
				case "Byte": return "byte";
				case "Decimal": return "decimal";
			}
			// Generic types keep their arity suffix, for example "List`1".
			return type.Name;
		}

		/// <summary>
		/// Indicates all types that are cloned by assign, if instances of these
		/// types are assigned.
		/// </summary>
		static public bool IsValue(string typeName)
		{
			// The match is case sensitive and mixes C# keywords and framework names; "Int64"
			// matches but "long" does not.
			switch (typeName)
			{
				// C# basic types
				case "int":
				case "uint":
				case "Boolean":
				case "bool":
				case "Char":
				case "char":
				case "Byte":
				case "byte":
				case "DateTime":
				case "Decimal":
				case "decimal":
				case "Enum":
				case "enum":
				case "Int32":
				case "UInt32":
				case "Int64":
				case "UInt64":
					return true;
				default:
					return false;
			}
		}
	}
}
