using System;
using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;
using System.Text;
using Sellaza.Epayment.DotNetExtensions;
using Sellaza.Epayment.DotNetExtensions.Exceptions;

namespace Sellaza.Epayment.Common.Module
{
	public static class Reflections
	{
		/// <summary>
		/// Splitting on both brackets turns "Items[3]" into "Items", "3" and an empty tail, which
		/// RemoveAll then drops.
		/// </summary>
		private static readonly char[] splitters = new char[] { '[', ']' };
		/// <summary>
		/// Indicates whether an object contains a non-indexed public property
		/// </summary>
		/// <param name="obj"></param>
		/// <param name="property"></param>
		/// <returns></returns>
		public static bool HasProperty(this object obj, string property)
		{
			Type objType = obj.GetType();

			// Handle expressions that also might have indexers or arrays
			StringList fragments = new StringList(property.Trim().Split(splitters));
			// Blank fragments are removed so that a trailing "]" or surrounding spaces do not
			// count as an extra fragment.
			fragments.RemoveAll(str => str.IsInvisible());

			// Valid property expression must have one fragment for the property; 
			// the second one contains the index or index range:
			if (fragments.Count > 2)
			{
				// Three or more fragments, such as "A[1][2]", cannot be handled by a single
				// indexer step and are rejected.
				throw new InvalidArgumentException("property", property, new Argument("obj", obj));
			}

			// Only the name before any bracket is looked up, so "Items[3]" reports whether "Items"
			// exists and never checks the index.
			return objType.GetProperty(fragments[0]) != null;
		}

		/// <summary>
		/// Indicates whether an object contains a particular static field
		/// </summary>
		/// <param name="obj"></param>
		/// <param name="property"></param>
		/// <returns></returns>
		public static bool HasStaticField(this object obj, string property)
		{
			Type objType = obj.GetType();

			// Handle expressions that also might have indexers or arrays
			StringList fragments = new StringList(property.Trim().Split(splitters));
			fragments.RemoveAll(str => str.IsInvisible());

			// Valid property expression must have one fragment for the property; 
			// the second one contains the index or index range:
			if (fragments.Count > 2)
			{
				throw new InvalidArgumentException("property", property, new Argument("obj", obj));
			}

			// FlattenHierarchy lets public static fields declared on base classes count as
			// present.
			return objType.GetField(fragments[0], BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy) != null;
		}

		/// <summary>
		/// Returns the value of a public instance property or field on the object instance
		/// </summary>
		/// <param name="obj">The object instance on which to get the property or field</param>
		/// <param name="propertyName">The way how a property would be accessed in code</param>
		/// <returns>An object that represents the value by the property</returns>
		public static object GetNonIndexedPropertyValue(object obj, string propertyName)
		{
			Assertions.CheckObject("obj", obj);
			Type objType = obj.GetType();
			// Properties are tried before fields, so a property wins over a field of the same
			// name.
			PropertyInfo propertyInfo = objType.GetProperty(propertyName, BindingFlags.Public | BindingFlags.FlattenHierarchy | BindingFlags.Instance);
			if (propertyInfo != null)
			{
				return propertyInfo.GetValue(obj, null);
			}

			FieldInfo fieldInfo = objType.GetField(propertyName, BindingFlags.Public | BindingFlags.FlattenHierarchy | BindingFlags.Instance);
			if (fieldInfo != null)
			{
				return fieldInfo.GetValue(obj);
			}

			// The message names the runtime type, which may be a subclass of the declared type.
			throw new InvalidArgumentException("property", propertyName, "Not found on object of type " + objType.Name.Apostrophize(), new Argument("obj", obj));
		}

        /// <summary>
        /// Returns the value of a public instance property or field on the object instance
        /// </summary>
        /// <param name="obj">The object instance on which to get the property or field</param>
        /// <param name="propertyName">The way how a property would be accessed in code, possibly including an array or list index between [ ]</param>
        /// <returns>An object that represents the value by the property</returns>
        public static object GetPropertyValue(this object obj, string propertyName)
		{
			Assertions.CheckObject("obj", obj);
			Type objType = obj.GetType();

			// Handle expressions that also might have indexers or arrays
			StringList fragments = new StringList(propertyName.Trim().Split(splitters));
			fragments.RemoveAll(str => str.IsInvisible());

			// Valid property expression may have one fragment for the property, or one for the property and the next for 
			// the index; the _latter_ is an object indexer that will be handled below:
			if (fragments.Count == 1)
			{
				// The trimmed fragment is passed on, so surrounding whitespace does not reach the
				// lookup.
				return GetNonIndexedPropertyValue(obj, fragments[0]);
			}
			else if (fragments.Count == 2)
			{
				// The index must be an integer literal, for example "Rows[2]"; a text key such as
				// "Map[key]" falls through to the invalid-index error.
				if (int.TryParse(fragments[1], out int index))
				{
					// Get the array or List itself:
					object list = GetNonIndexedPropertyValue(obj, fragments[0]);
					// Arrays and List<T> both implement IList, so a negative or too-large index
					// throws from the indexer itself.
					if (list is IList)
					{
						IList ilist = (IList) list;
						return ilist[index];
					}
					else if (list != null && list.GetType().GetProperty("Item") != null)
					{
						return list.GetType().GetProperty("Item").GetValue(list, new object[] { index });
					}

                    throw new InvalidArgumentException("property", propertyName, "Indexer applied the non-list type " + objType.Name.Apostrophize(),
						new Argument("obj", obj), new Argument("type", objType));
				}

				throw new InvalidArgumentException("propertyName", propertyName, "Invalid index term " + fragments[1].Quote(),
					new Argument("obj", obj), new Argument("index", fragments[1]));
			}

			throw new InvalidArgumentException("propertyName", propertyName, "Not a valid property expression", new Argument("obj", obj));
		}

        /// <summary>
		/// Gets the value of a dotted property path. If the propertyPath contains brackets, the type name of the current
		/// object will be inspected, and indicates what kind of property path expression will be evaluated and what
		/// will be given back as property value.
		/// For example, ".TableInfo.((DbXtendedTableInfo:KeyProperties|this)|else:_Keys).((_Key:Properties|null)|else:this).Count"
		/// </summary>
		/// <param name="obj">The object from whose property to get</param>
		/// <param name="propertyPath">The property path, e.g. ".Id.Identifier"</param>
		/// <returns>The value at the end of the property path</returns>
		public static object GetPropertyValueByPath(this object obj, string propertyPath)
		{
			Assertions.CheckObject("obj", obj);
            // The parser is consumed step by step; each loop pass reads one member or one
            // type-switch group and then expects a "." unless the input is exhausted.
            TextParser propertyParser = new TextParser(propertyPath);
			object currentObject = obj;
            // The propertyPath has the form "A.B.C.D.E" (there may be indexes or kvps, and might include an instance type expression)
            // We break it up by its members and walk the path:
            while (currentObject != null)
			{
                if (propertyParser.CheckSymbol("("))
				{
					// In this state, we expect a "|"-delimited series of expressions of the form "instanceType:propertyPath",
					// where propertyPath is "this", "null" or a property path evaluated on the current object;
					// the instanceType "else" matches any type not listed.
					StringList variants = new StringList();
					StringList expressions = new StringList();
					do
					{
						variants.Add(propertyParser.Identifier());
						propertyParser.Symbol(":");
						expressions.Add(propertyParser.ReadPassage("|", ")").Trim());
					} 
					while (propertyParser.CheckSymbol("|"));
					propertyParser.Symbol(")");

					// Only the short type name is compared, so base classes and namespaces are not
					// considered.
					int index = variants.IndexOf(currentObject.GetType().Name);
					if (index == -1) index = variants.IndexOf("else");
					// This line is reached only when neither the exact type nor "else" is listed.
					if (index == -1) propertyParser.Exception(string.Format("Type '{0}' of currentObject doesn't exist in type dependent binding expression", currentObject.GetType().Name), new Argument("currentObject", currentObject), new Argument("obj", obj), new Argument("propertyPath", propertyPath));
					string variant = expressions[index];
					switch (variant)
					{
						case "this":
							break;
						case "null":
							currentObject = null;
							break;
						default:
							// The chosen branch is evaluated recursively as its own path on the
							// current object.
							currentObject = currentObject.GetPropertyValueByPath(variant);
							break;
					}
				}
				else
				{
					string name = propertyParser.Identifier();
					currentObject = currentObject.GetPropertyValue(name);
				}

				// Trailing whitespace after the last member is allowed; anything else must be a
				// "." separator.
				if (propertyParser.IsAtEndIgnoringWhitespace)
				{
					break;
				}

				propertyParser.Symbol(".");
			}

			return currentObject;
		}

		/// <summary>
		/// Returns the System.Type of a property arrayProperty[index], where both arrayProperty and Index can 
		/// have dynmic values given by their respective property string
		/// </summary>
		/// <param name="type">The type object containing the indexed property</param>
		/// <param name="property">The way how a property would be accessed in code, possibly including an array or list index between [ ]</param>
		/// <returns>An object that represents the value by the property</returns>
		public static Type GetPropertyType(Type type, string property)
		{
			// Handle expressions that also might have indexers or arrays
			StringList fragments = new StringList(property.Trim().Split(splitters));
			fragments.RemoveAll(str => str.IsInvisible());

			// Valid property expression may have one fragment for the property, or one for the property and the next for 
			// the index; the _latter_ is an object indexer that will be handled below:
			if (fragments.Count == 1)
			{
				// The trimmed fragment is used here, so whitespace around a single name is ignored.
				PropertyInfo propertyInfo = GetProperty(type, fragments[0]);
				return propertyInfo.PropertyType;
			}
			else if (fragments.Count == 2)
			{
				PropertyInfo propertyInfo = GetProperty(type, fragments[0]);
				// Only arrays, IList<T>, StringList and StringCollection yield an item type; the
				// index value itself is never validated.
				Type itemType = GetArrayItemType(propertyInfo.PropertyType);
				if (itemType != null)
				{
					return itemType;
				}

                throw new InvalidArgumentException("property", property, "Indexer applied the non-array type " + type.Name.Apostrophize(),
                    new Argument("type", type), new Argument("type", type));
			}

			throw new InvalidArgumentException("property", property, "Invalid property expression", new Argument("type", type));
		}

		/// <summary>
		/// Returns a PropertyInfo for the supplied type, and throws if non exists with that name
		/// </summary>
		/// <param name="type"></param>
		/// <param name="Name"></param>
		/// <returns></returns>
		public static PropertyInfo GetProperty(Type type, string name)
		{
			Assertions.CheckObject("type", type);
			PropertyInfo propertyInfo = type.GetProperty(name);
			if (propertyInfo == null)
			{
				throw new InvalidArgumentException("name", name, "Property " + name.Apostrophize() + " not found on type " + type.Name.Apostrophize(),
					new Argument("type", type));
			}

			return propertyInfo;
		}


        /// <summary>
        /// Returns a PropertyInfo for the supplied type, or null if none exists with that name
        /// </summary>
        /// <param name="type"></param>
        /// <param name="Name"></param>
        /// <returns></returns>
        public static PropertyInfo FindProperty(Type type, string name)
        {
            Assertions.CheckObject("type", type);
            return type.GetProperty(name);
		}

        /// <summary>
        /// Returns the value of a statically declared field or property on the given object
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="Name"></param>
        /// <returns></returns>
        public static object GetStaticProperty(Type classType, string fieldName)
        {
            // GetField and GetProperty are both set, so the member may be either a static field or
            // a static property.
            return classType.InvokeMember(fieldName, BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy | BindingFlags.GetField | BindingFlags.GetProperty, null, null, null);
        }

        /// <summary>
        /// Sets the value of a public field or property on the given object instance
        /// </summary>
        /// <param name="instance"></param>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        public static void SetProperty(object instance, string fieldName, object value)
        {
            // The first attempt targets public instance members; a missing member falls back to a
            // lookup without the Instance flag.
            try
            {
                instance.GetType().InvokeMember(fieldName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.SetField | BindingFlags.SetProperty, null, instance, new object[] { value });
            }
            catch (MissingMemberException)
            {
                instance.GetType().InvokeMember(fieldName, BindingFlags.Public | BindingFlags.SetField | BindingFlags.SetProperty, null, instance, new object[] { value });
            }
        }

        /// <summary>
        /// Given the propertyPath, such as "A.B.C.D.E", the last part is grabbed and its value inside the object A.B.C.D set.
		/// If there is no propertyInfo for this part, or the property is not writable, nothing is done.
        /// </summary>
        /// <param name="instance"></param>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        public static void SetPropertyByPath(object instance, string propertyPath, object value)
        {
			// A null path does nothing; an empty path looks up a property with an empty name,
			// finds none and does nothing.
			if (propertyPath == null) return;
			int pos = propertyPath.LastIndexOf('.');
			// Without a dot the whole path is the property name on the instance itself.
			if (pos == -1)
			{
				PropertyInfo propertyInfo = FindProperty(instance.GetType(), propertyPath.Substring(pos + 1));
				if (propertyInfo != null && propertyInfo.CanWrite) propertyInfo.SetValue(instance, value);
			}
			else
			{
				// Everything before the last dot is resolved with the full path syntax, including
				// type-switch groups and indexers.
				object parent = instance.GetPropertyValueByPath(propertyPath.Substring(0, pos));

				// A null parent means the path could not be followed, and the value is silently
				// not set.
				if (parent != null)
				{
					PropertyInfo propertyInfo = FindProperty(parent.GetType(), propertyPath.Substring(pos + 1));
					if (propertyInfo != null && propertyInfo.CanWrite) propertyInfo.SetValue(parent, value);
				}
			}
        }

        public static Type GetPropertyType(object obj, string name)
		{
			Assertions.CheckObject("obj", obj);
			// Properties take precedence over fields of the same name, matching
			// GetNonIndexedPropertyValue.
			PropertyInfo propertyInfo = obj.GetType().GetProperty(name);
			Type type;
			if (propertyInfo != null)
			{
				type = propertyInfo.PropertyType;
			}
			else
			{
				FieldInfo fieldInfo = obj.GetType().GetField(name);
				if (fieldInfo != null)
				{
					type = fieldInfo.FieldType;
				}
				else
				{
					throw new InvalidArgumentException("name", name, String.Format("Property '{0}' not found on object of type '{1}'", name, obj.GetType().Name), new Argument("obj", obj));
				}
			}
			return type;
		}

        /// <summary>
        /// If the given type is an array or has IList implemented by any of its interfaces, the array item type will be determined and returned;
		/// otherwise null will be returned
        /// </summary>
        /// <param name="arrayType"></param>
        /// <returns></returns>
        public static Type GetArrayItemType(Type arrayType)
		{
			Type itemType = null;
			if (arrayType.IsArray)
			{
				itemType = arrayType.GetElementType();
			}
			else if (arrayType.GetInterface("IList`1", true) != null)
			{
				itemType = arrayType.GetInterface("IList`1", true).GetGenericArguments()[0];
			}
			else if (arrayType == typeof(StringList))
			{
				itemType = typeof(String);
			}
			else if (arrayType == typeof(StringCollection))
			{
				itemType = typeof(String);
			}

			return itemType;
		}
        
		public static void CheckBindingExpression(Type type, string expression)
		{
			Assertions.CheckObject("type", type);

			// Handle expressions that also might have indexers or arrays
			string[] fragments = expression.Split('.');

			Type currentType = type;
			// Nothing is returned; the method only throws when the expression cannot be bound on
			// the type.
			foreach (string fragment in fragments)
			{
				currentType = Reflections.GetPropertyType(currentType, fragment);
			}
		}

		public static bool IsType(object obj, string ofTypeName)
		{
			if (obj == null)
			{
				return false;
			}

			Type type = obj.GetType();

			// Walks the base class chain by short name; implemented interfaces are not considered.
			while (type != null)
			{
				if (type.Name == ofTypeName)
				{
					return true;
				}

				type = type.BaseType;
			}

			return false;
		}

		/// <summary>
		/// Finds a type by name in any of the loaded assemblies
		/// </summary>
		/// <param name="typeName">Short name of type eventually with its containing types, e.g. 'User', 'User.UserLastName'</param>
		/// <param name="mustExist"></param>
		/// <returns></returns>
		public static Type FindType(string typeName, bool mustExist = false)
		{
            Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
            Type result = null;
			foreach (Assembly loadedAssembly in assemblies)
			{
				try
				{
					string loadedAssemblyName = Assemblies.GetNameUnrestricted(loadedAssembly);
					// Only assemblies whose names carry this prefix are searched.
					if (loadedAssemblyName.StartsWith("Sellaza.Epayment."))
					{
						Assembly assembly = Assembly.Load(loadedAssemblyName);
						Type[] allTypes = assembly.GetTypes();
						Type found = allTypes.FirstOrDefault(searchType => searchType.Name == typeName);
						// The loop does not stop at a match, so when several assemblies define the
						// name, the last one loaded wins.
						if (found != null) result = found;
					}
				}
				catch (Exception)
				{
				}
			}

			if (result == null && mustExist)
			{
				throw new InvalidArgumentException("typeName", typeName, "Type could not be found in any of the referenced assemblies", new Argument("typeName", typeName));
			}

			return result;
		}

		/// <summary>
		/// Finds a type by name in any of the given assemblies
		/// </summary>
		/// <param name="typeName"></param>
		/// <param name="assemblyNames"></param>
		/// <param name="mustExist"></param>
		/// <returns></returns>
		public static Type FindType(string unqualifiedTypeName, StringList assemblyNames, bool mustExist = false)
		{
			Type result = null;
			Assembly assembly = null;
			foreach (string assemblyName in assemblyNames)
			{
				try
				{
					assembly = Assembly.Load(assemblyName);
                    Type[] types = assembly.GetTypes();
                    foreach (Type type in types)
					{
						if (type.Name == unqualifiedTypeName)
						{
							result = type;
							// This break only leaves the type loop; a later assembly containing
							// the same name replaces the result.
							break;
						}
					}
				}
				catch (Exception)
				{
				}
			}

			if (result == null && mustExist)
			{
				throw new InvalidArgumentException("typeName", unqualifiedTypeName, String.Format("Type could not be found in the assemblies {0}", assemblyNames), new Argument("typeName", unqualifiedTypeName), new Argument("assemblyNames", assemblyNames));
			}

			return result;
		}


        /// <summary>
		/// Returns the names of all fields and properties of a type
		/// </summary>
		/// <param name="type"></param>
		/// <returns></returns>
        public static StringList GetFieldsAndProperties(Type type)
        {
            StringList result = new StringList();
            foreach (FieldInfo field in type.GetFields())
            {
                result.Add(field.Name);
            }
            foreach (PropertyInfo property in type.GetProperties())
            {
                result.Add(property.Name);
            }

            return result;
        }

        /// <summary>
        /// Walks the properties of the given object and dumps all non-null values as String.
        /// Don't use this if the object references itself recursively; it will stackoverflow!
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static string DumpObject(object obj, StringList excludedProperties = null)
        {
            if (obj == null)
            {
                return "null";
            }

			StringBuilder result = new StringBuilder();
            // Only public instance properties are dumped; fields are not included.
            foreach (PropertyInfo property in obj.GetType().GetProperties())
            {
                if (excludedProperties == null || !excludedProperties.Contains(property.Name))
                {
                    object value;
                    string symbolString = null;
                    try
                    {
                        value = property.GetValue(obj, null);
                        if (value != null)
                        {
                            symbolString = value.ToSymbolString();
                        }
                    }
                    catch (Exception exc)
                    {
                        // A getter that throws is reported inline so that one failing property
                        // does not stop the dump.
                        symbolString = String.Format("*** Exception getting the value: \"{0}\" ***", exc.Message);
                    }
                    // Properties whose value is null are left out of the output.
                    if (symbolString != null)
                    {
                        result.AppendLine(property.Name + ": " + symbolString);
                    }
                }
            }

            return result.ToString();
        }
    }

}
