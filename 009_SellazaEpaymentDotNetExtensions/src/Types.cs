/*
 * Reflection helpers: a type test that counts the type itself and its base classes, keyword
 * spellings for some CLR type names, and a name-based check for value-like types.
 */
using System;
using System.Reflection;

namespace Sellaza.Epayment.DotNetExtensions
{
    public static class Types {
        public static bool Is(this Type type, Type baseType) {
            // IsSubclassOf does not look at interfaces, so a class never Is an interface it
            // implements.
            return type == baseType || type.GetTypeInfo().IsSubclassOf(baseType);
        }

        public static string SourceCodeName(this Type type) {
            // Only seven names are mapped; others, such as Int64, keep their CLR name.
            switch (type.Name) {
                case "Int32":
                    return "int";
                case "UInt32":
                    return "uint";
                case "Boolean":
                    return "bool";
                case "String":
                    return "string";
                case "Char":
                    return "char";
                case "Byte":
                    return "byte";
                case "Decimal":
                    return "decimal";
                default:
                    return type.Name;
            }
        }

        public static bool IsValue(string typeName) {
            // Matching is exact and case-sensitive on the name text alone, so "int" and "Int32"
            // match but "INT" does not.
            switch (typeName) {
                case "int":
                case "Int32":
                case "uint":
                case "UInt32":
                case "Int64":
                case "UInt64":
                case "bool":
                case "Boolean":
                case "char":
                case "Char":
                case "byte":
                case "Byte":
                case "decimal":
                case "Decimal":
                case "DateTime":
                case "enum":
                case "Enum":
                    return true;
                default:
                    return false;
            }
        }

        public static Assembly GetAssembly(this Type t) {
            return t.GetTypeInfo().Assembly;
        }
    }
}
