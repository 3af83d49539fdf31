/*
 * Reads, writes and inspects members of objects and types by name, and finds and creates types at
 * run time. Name lookups accept a plain name or one index term such as "Lines[2]", split on the
 * brackets held in splitters. GetPropertyValueByPath walks dotted paths segment by segment through
 * GetPropertyValue and GetNonIndexedPropertyValue. SetPropertyByPath resolves every segment but
 * the last with it before writing. CheckBindingExpression applies the same index form to types
 * through GetPropertyType, GetProperty and GetArrayItemType. Lookup failures are raised as
 * InvalidArgumentException with the offending arguments attached.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text;

using Sellaza.Epayment.DotNetExtensions;
using Sellaza.Epayment.DotNetExtensions.Exceptions;

namespace Sellaza.Epayment.DotNetExtensions
{
    public static class Reflections
    {
        /// <summary>
        /// Splitting "Lines[2]" on these gives "Lines", "2" and an empty trailing piece, which
        /// callers drop as invisible, leaving the name and the index text.
        /// </summary>
        readonly static char[] splitters = { '[', ']' };

        /// <summary>
        /// Only the name before any index is checked, so "Items[5]" is true whenever a public Items
        /// property exists, whatever its type or length. More than one index term, as in "a[1][2]",
        /// throws.
        /// </summary>
        public static bool HasProperty( this object obj, string property )
        {
            Type type = obj.GetType();
            var items = new StringList( property.Trim().Split( splitters ) );
            items.RemoveAll( str => str.IsInvisible());
            if ( items.Count > 2 ) {
                throw new InvalidArgumentException( "property", property, new Argument( "obj", obj ) );
            }

            bool hasProperty = type.GetProperty( items[0] ) != null;
            return hasProperty;
        }

        /// <summary>
        /// Looks for a public static field, inherited ones included through FlattenHierarchy; an
        /// index term is allowed but ignored, and properties are not matched.
        /// </summary>
        public static bool HasStaticField( this object obj, string property )
        {
            var type = obj.GetType();
            var items = new StringList( property.Trim().Split( splitters ) );
            items.RemoveAll( str => str.IsInvisible());
            if ( items.Count > 2 ) {
                throw new InvalidArgumentException( "property", property, new Argument( "obj", obj ) );
            }

            bool hasStaticField = type.GetField( items[0], BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy ) !=
                null;
            return hasStaticField;
        }

        /// <summary>
        /// Get the value of a (public) non-indexed property or a public field.
        /// </summary>
        public static object GetNonIndexedPropertyValue( object obj, string propertyName )
        {
            Assertions.CheckObject( "obj", obj );
            var type = obj.GetType();
            // A public instance property is tried before a public instance field, so a property
            // wins if both share the name. Inherited members count, static members are not read.
            PropertyInfo property = type.GetProperty( propertyName,
                BindingFlags.Public | BindingFlags.Instance | BindingFlags.FlattenHierarchy );
            if ( property != null ) {
                return property.GetValue( obj, null );
            }

            FieldInfo field = type.GetField( propertyName,
                BindingFlags.Public | BindingFlags.Instance | BindingFlags.FlattenHierarchy );
            if ( field != null ) {
                return field.GetValue( obj );
            }

            // Reached only when neither a property nor a field of that name exists.
            throw new InvalidArgumentException( "property", propertyName, "Not found on object of type " + type.Name.Apostrophize(),
                new Argument( "obj", obj ) );
        }

        public static object GetPropertyValue( this object obj, string propertyName )
        {
            Assertions.CheckObject( "obj", obj );

            var type = obj.GetType();
            StringList items = new StringList( propertyName.Trim().Split( splitters ) );
            items.RemoveAll( str => str.IsInvisible() );
            // A plain name is passed on in its trimmed form.
            if ( items.Count == 1 ) {
                return GetNonIndexedPropertyValue( obj, items[0] );
            }

            // For "Lines[2]", Lines is read first, then element 2 is taken through IList when the
            // value is a list, or else through a public property named Item invoked with the
            // index, which is how C# indexers appear to reflection.
            if ( items.Count == 2 ) {
                int index;
                // The index must parse as an int; text such as "Lines[first]" falls through to the
                // invalid-index error below.
                if ( int.TryParse( items[1], out index ) ) {
                    object indexedValue = GetNonIndexedPropertyValue( obj, items[0] );

                    if ( indexedValue is IList ) {
                        return ((IList)indexedValue)[index];
                    }

                    if ( indexedValue != null && indexedValue.GetType().GetProperty( "Item" ) != null ) {
                        return indexedValue.GetType().GetProperty( "Item" ).GetValue( indexedValue, new object[]{ index } );
                    }

                    throw new InvalidArgumentException( "property", propertyName, "Indexer applied the non-list type " + type.Name.Apostrophize(), new Argument( "obj", obj ), new Argument( "type", type ) );
                }

                throw new InvalidArgumentException( "propertyName", propertyName, "Invalid index term " + Strings.Quote( items[1] ),
                    new Argument( "obj", obj ), new Argument( "index", items[1] ) );
            }

            // Reached for an empty expression or one with two or more index terms.
            throw new InvalidArgumentException( "propertyName", propertyName, "Not a valid property expression", new Argument( "obj", obj ) );
        }


        /// <summary>
        /// Walks a path such as "Order.Customer.Name", feeding each result into the next segment;
        /// once a step yields null the loop ends and null is returned without reading the rest. A
        /// segment may also be a type-dependent group such as "(Person: Address | Company: Office |
        /// else: null)", which picks the alternative named after the current object's runtime type.
        /// </summary>
        public static object GetPropertyValueByPath( this object obj, string propertyPath )
        {
            Assertions.CheckObject( "obj", obj );
            var parser = new TextParser( propertyPath, null );
            object currentObject = obj;
            while ( currentObject != null ) {
                // The group is read as an identifier, a ':' and a sub-expression, repeated while a
                // '|' follows, and then a closing ')'.
                if ( parser.CheckSymbol( "(" ) ) // Type dependent expression
                {
                    var types = new StringList();
                    var subExpressions = new StringList();
                    do {
                        types.Add( parser.Identifier() );
                        parser.Symbol( ":" );
                        subExpressions.Add( parser.ReadPassage( "|", ")" ).Trim() );
                    } while ( parser.CheckSymbol( "|" ) );
                    parser.Symbol( ")" );

                    // Matching uses the simple type name only, without namespace or base types;
                    // "else" serves as the fallback alternative when no name matches.
                    int found = types.IndexOf( currentObject.GetType().Name );
                    if ( found == -1 )
                        found = types.IndexOf( "else" );

                    if ( found == -1 ) {
                        parser.Exception(
                            string.Format( "Type '{0}' of currentObject doesn't exist in type dependent binding expression",
                                currentObject.GetType().Name ),
                            new Argument( "currentObject", currentObject ), new Argument( "obj", obj ),
                            new Argument( "propertyPath", propertyPath ) );
                    }

                    string expression = subExpressions[found];

                    // "null" ends the walk with a null result, "this" keeps the current object,
                    // and any other text is evaluated as a nested path from the current object by
                    // a recursive call.
                    switch (expression) {
                        case "null":
                            currentObject = null;
                            break;
                        case "this":
                            break;
                        default:
                            currentObject = GetPropertyValueByPath( currentObject, expression );
                            break;
                    }
                }
                else {
                    // If child textObject is not type dependent expression;
                    // then it must be a property name
                    var property = parser.Identifier();
                    // Missing members make GetPropertyValue throw rather than yield null, so only
                    // a member whose value is null ends the walk early.
                    currentObject = GetPropertyValue( currentObject, property );
                }

                // Trailing whitespace counts as the end; otherwise a '.' is expected before the
                // next segment.
                if ( parser.IsAtEndIgnoringWhitespace ) {
                    break;
                }

                // Processed textObject of subject; not at End.
                parser.Symbol( "." );
            }

            return currentObject;
        }

        public static Type GetPropertyType( Type type, string property )
        {
            var items = new StringList( property.Trim().Split( splitters ) );
            items.RemoveAll( str => str.IsInvisible());

            // A single name uses the trimmed property text. GetProperty throws if it is missing.
            if ( items.Count == 1 ) {
                PropertyInfo info = GetProperty( type, items[0] );
                return info.PropertyType;
            }

            // For "Items[0]" the type of Items is looked up and its element type returned, e.g.
            // int for int[] or List<int>; the index value itself is never checked.
            if ( items.Count == 2 ) {
                PropertyInfo info = GetProperty( type, items[0] );
                Type itemType = GetArrayItemType( info.PropertyType );
                if ( itemType != null )
                    return itemType;
                throw new InvalidArgumentException( "property", property,
                    "Indexer applied the non-array type " + type.Name.Apostrophize(), new Argument( "type", type ),
                    new Argument( "type", type ) );
            }

            throw new InvalidArgumentException( "property", property, "Invalid property expression", new Argument( "type", type ) );
        }

        /// <summary>
        /// Throws when the public property is missing, whereas FindProperty below returns null in
        /// the same case; both use Type.GetProperty's default public instance and static lookup.
        /// </summary>
        public static PropertyInfo GetProperty( Type type, string name )
        {
            Assertions.CheckObject( "type", type );

            var info = type.GetProperty( name);
            if ( info == null ) {
                throw new InvalidArgumentException( "name", name,
                    "Property " + name.Apostrophize() + " not found on type " + type.Name.Apostrophize(),
                    new Argument( "type", type ) );
            }

            return info;
        }

        public static PropertyInfo FindProperty( Type type, string name )
        {
            Assertions.CheckObject( "type", type );
            var info = type.GetProperty( name );
            return info;
        }

        public static object GetStaticProperty( Type classType, string fieldName )
        {
            // Reads a public static field or property, inherited ones included; the target is null
            // because no instance is involved.
            object value = classType.InvokeMember( fieldName,
                BindingFlags.GetField | BindingFlags.GetProperty | BindingFlags.Static | BindingFlags.Public |
                BindingFlags.FlattenHierarchy,
                null, null, null );
            return value;
        }

        public static void SetProperty( object instance, string fieldName, object value )
        {
            // The first attempt targets a public instance member. On any failure it retries
            // as a public static member; if none exists, the first exception propagates.
            try {
                instance.GetType().InvokeMember( fieldName,
                    BindingFlags.SetProperty | BindingFlags.SetField | BindingFlags.Instance | BindingFlags.Public, null,
                    instance,
                    new object[] { value } );
            }
            catch ( Exception firstError ) {
                // Failures in this static attempt other than a missing member propagate as they
                // are, replacing the first error.
                try {
                    instance.GetType().InvokeMember( fieldName, BindingFlags.SetProperty | BindingFlags.SetField | BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy, null,
                        instance,
                        new[] { value } );
                }
                catch ( MissingMemberException ) {
                    // Rethrowing through ExceptionDispatchInfo keeps the first error's original
                    // stack trace.
                    ExceptionDispatchInfo.Capture( firstError ).Throw();
                }
            }
        }

        public static void SetPropertyByPath( object instance, string propertyPath, object value )
        {
            if ( propertyPath == null )
                return;

            // For "Order.Customer.Name" the last dot splits the path: "Order.Customer" is resolved
            // by GetPropertyValueByPath and Name is set on the result.
            int index = propertyPath.LastIndexOf( '.' );
            if ( index == -1 ) {
                // With no dot the index is -1, so Substring(0) is the whole path and the property
                // is set on instance itself.
                PropertyInfo info = FindProperty( instance.GetType(), propertyPath.Substring( index + 1 ) );
                // A missing or read-only property is skipped without an error.
                if ( info != null && info.CanWrite )
                    info.SetValue( instance, value );
                return;
            }

            object target = GetPropertyValueByPath( instance, propertyPath.Substring( 0, index ) );
            // A null intermediate object also makes the call do nothing.
            if ( target != null ) {
                PropertyInfo info = FindProperty( target.GetType(), propertyPath.Substring( index + 1 ) );
                if ( info != null && info.CanWrite )
                    info.SetValue( target, value );
            }
        }

        public static Type GetPropertyType( object obj, string name )
        {
            Assertions.CheckObject( "obj", obj );
            Type type = null;
            // Unlike the Type overload, this takes a plain name only and also accepts public
            // fields; a property is preferred over a field of the same name.
            PropertyInfo property = obj.GetType().GetProperty( name );
            if ( property != null ) {
                type = property.PropertyType;
            }
            else {
                FieldInfo field = obj.GetType().GetField( name );
                if ( field != null ) {
                    type = field.FieldType;
                }
                else {
                    throw new InvalidArgumentException( "name", name,
                        string.Format( "Property '{0}' not found on object of type '{1}'", name, obj.GetType().Name ), new Argument( "obj", obj ) );
                }
            }

            return type;
        }

        public static Type GetArrayItemType( Type arrayType )
        {
            // Stays null for any type not handled below. Arrays give their element type, and
            // otherwise an implemented IList<T>, found by interface name with case ignored, gives
            // T, e.g. List<int> gives int.
            Type itemType = null;

            if ( arrayType.IsArray ) {
                itemType = arrayType.GetElementType();
            }
            else if ( arrayType.GetInterface( "IList`1", true ) != null ) {
                itemType = arrayType.GetInterface( "IList`1", true ).GetGenericArguments()[0];
            }
            else if ( arrayType == typeof( StringList ) ) {
                itemType = typeof (string);
            }
            else if ( arrayType == typeof( System.Collections.Specialized.StringCollection ) ) {
                itemType = typeof (string);
            }

            return itemType;
        }

        /// <summary>
        /// Throws an exception of the binding expression is not valid, e.g. if some property doesn't exist
        /// </summary>
        public static void CheckBindingExpression( this Type type, string expression )
        {
            Assertions.CheckObject( "type", type );
            // Each dot-separated segment moves contextType to that property's type, or to the
            // element type when the segment has an index, e.g. "Orders[0].Total" checks Orders on
            // type, then Total on the element type of Orders. Nothing is returned; a missing
            // property surfaces as the exception from GetProperty.
            string[] items = expression.Split( new[] {'.'} );
            Type contextType = type;
            foreach ( string item in items ) {
                contextType = GetPropertyType( contextType, item );
            }
        }

        /// <summary>
        /// Check if the object has a the type itself, or any ancestor type, with the specified type name.
        /// </summary>
        public static bool IsType( object obj, string ofTypeName )
        {
            if ( obj == null )
                return false;

            // Only the class chain is walked, comparing simple names without namespace, so
            // interfaces never match and same-named types in different namespaces are not told
            // apart.
            for ( Type type = obj.GetType();
                type != null;
                type = type.BaseType ) {
                if ( type.Name == ofTypeName ) {
                    return true;
                }
            }

            return false;
        }

        public static Type FindType( string typeName, bool mustExist = false )
        {
            // Only loaded assemblies whose name starts with "Sellaza.Epayment." are searched.
            // Assemblies that fail to load or list their types are skipped silently.
            var loadedAssemblies = AppDomain.CurrentDomain.GetAssemblies();
            Type found = null;
            foreach ( var assembly in loadedAssemblies ) {
                try {
                    string name = assembly.GetNameUnrestricted();
                    if ( name.StartsWith( "Sellaza.Epayment." ) ) {
                        // The assembly is loaded again from its name string and its types are
                        // scanned; the first type with the given simple name wins and ends the
                        // search.
                        var loadedassembly = Assembly.Load( name );
                        var types = loadedassembly.GetTypes();
                        found = types.FirstOrDefault( searchType => searchType.Name == typeName );
                        if ( found != null )
                            break;
                    }
                }
                catch ( Exception ) {
                }
            }

            // With mustExist false, an unknown type yields null instead of an exception.
            if ( found == null && mustExist ) {
                throw new InvalidArgumentException( "typeName", typeName, "Type could not be found in any of the referenced assemblies",
                    new Argument( "typeName", typeName ) );
            }

            return found;
        }

        public static Type FindType( string unqualifiedTypeName, StringList assemblyNames, bool mustExist = false )
        {
            Type found = null;
            Assembly assembly = null;
            // Each named assembly is loaded in turn and failing ones are skipped. The inner break
            // ends only the current assembly's scan, so a match in a later assembly replaces an
            // earlier one.
            foreach ( string assemblyName in assemblyNames ) {
                if ( assembly != null )
                    Objects.Dispose( assembly );
                try {
                    assembly = Assembly.Load( assemblyName );
                    var types = assembly.GetTypes();
                    foreach ( var type in types ) {
                        if ( type.Name == unqualifiedTypeName ) {
                            found = type;
                            break;
                        }
                    }
                }
                catch ( Exception ) {
                }
            }

            if ( assembly != null )
                Objects.Dispose( assembly );

            if ( found == null && mustExist ) {
                throw new InvalidArgumentException( "typeName", unqualifiedTypeName,
                    string.Format( "Type could not be found in the assemblies {0}", string.Join( ", ", (string[])assemblyNames ) ),
                    new Argument( "typeName", unqualifiedTypeName ), new Argument( "assemblyNames", assemblyNames ) );
            }

            return found;
        }



        /// <summary>
        /// Get all the names of fields and properties from a type.
        /// </summary>
        public static StringList GetFieldsAndProperties( Type type )
        {
            // Public field names come first, then public property names, instance and static
            // alike, as returned by the parameterless GetFields and GetProperties.
            var list = new StringList();
            foreach ( FieldInfo fieldInfo in type.GetFields() ) {
                list.Add( fieldInfo.Name );
            }

            foreach ( PropertyInfo propertyInfo in type.GetProperties() ) {
                list.Add( propertyInfo.Name );
            }

            return list;
        }

        public static object CreateObjectInstance(string assemblyName, string typeFullName)
        {
            // The parameterless route is tried first. It yields null when Type.GetType cannot
            // resolve the name and throws MissingMethodException when the type has no
            // parameterless constructor, and both cases fall through to the constructor-filling
            // route below.
            try
            {
                var result = CreateInstanceParameterlessConstructorRequired( assemblyName, typeFullName);
                if ( result != null )
                    return result;
            }
            catch ( MissingMethodException ) // Default constructor not found
            {
            }

            // For non-remoting objects with non-default constructors:
            Assembly assem = Assembly.Load( assemblyName );
            if (assem != null)
            {
                Type type = assem.GetType( typeFullName );
                if (type != null)
                {
                    // The first public constructor is used and every parameter is filled without
                    // caller input: its declared default if it has one, default(T) for value
                    // types, null otherwise. For a constructor (int count, string name = "x") the
                    // arguments are 0 and "x".
                    ConstructorInfo constructor = type.GetConstructors().First();
                    var args = new object[constructor.GetParameters().Length];
                    int i = 0;
                    foreach (ParameterInfo parameter in constructor.GetParameters())
                    {
                        if (parameter.HasDefaultValue)
                        {
                            args[i] = parameter.DefaultValue;
                        }
                        else
                        {
                            if (parameter.ParameterType.IsValueType)
                            {
                                args[i] = Activator.CreateInstance(parameter.ParameterType);
                            }
                            else
                            {
                                args[i] = null;
                            }
                        }
                        i++;
                    }

                    return constructor.Invoke(args);
                }
            }

            // Reached when the assembly loads but holds no type with this full name.
            throw new InvalidDataTypeException(string.Format("The type '{0}' in the assembly '{1}' was not recognized", typeFullName, assemblyName));            
        }

        private static object CreateInstanceParameterlessConstructorRequired( string assemblyName, string typeFullName )
        {
            // Type.GetType returns null for an unknown name; null is then returned so the
            // caller's fallback is tried.
            Type type = Type.GetType( typeFullName + ", " + assemblyName );
            return type == null ? null : Activator.CreateInstance( type );
        }

        public static string DumpObject( object obj, StringList excludedProperties = null )
        {
            if ( obj == null )
                return "null";

            StringBuilder builder = new StringBuilder();
            // Each public property not in excludedProperties becomes a line "Name: value" built
            // with ToSymbolString, and null values are left out. A getter that throws, including
            // an indexer read without index arguments, is written as an exception line instead of
            // stopping the dump.
            foreach ( PropertyInfo info in obj.GetType().GetProperties() ) {
                if ( excludedProperties == null || !excludedProperties.Contains(info.Name)) 
                {
                    string value = null;

                    try
                    {
                        var propValue = info.GetValue(obj, null);
                        if (propValue != null)
                        {
                            value = propValue.ToSymbolString();
                        }
                    }
                    catch (Exception ex)
                    {
                        value = string.Format("*** Exception getting the value: \"{0}\" ***", ex.Message);
                    }

                    if ( value != null )
                        builder.AppendLine(info.Name + ": " + value);
                }
            }

            return builder.ToString();
        }
    }
}
