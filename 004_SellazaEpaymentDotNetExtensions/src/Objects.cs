/*
 * Object extension helpers for null-safe strings, visibility tests and disposal, plus helpers that
 * copy data between types through DataContract serialization or by matching public property names.
 */
using System;
using System.Runtime.Serialization;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Reflection;
using System.Xml;


namespace Sellaza.Epayment.DotNetExtensions
{
    public static class Objects
    {
        /// <summary>
        /// The result is never null: a null converted string becomes "".
        /// </summary>
        public static string ToNonNullString(this object obj)
        {
            string s = Convert.ToString(obj);

            if (s == null)
                return "";

            return s;
        }
        
        /// <summary>
        /// Null and DBNull count as invisible. Strings are judged by Strings.IsInvisible, and every
        /// other object is visible.
        /// </summary>
        public static bool IsInvisible(this object obj)
        {
            if (obj == null || obj == DBNull.Value)
                return true;

            if (obj.GetType() == typeof(string))
                return Strings.IsInvisible((string)obj);

            return false;
        }

        public static bool IsVisible(this object obj)
        {
            return !obj.IsInvisible();
        }
        

        /// <summary>
        /// For objects statically typed as IDisposable, the instance Dispose is chosen over this
        /// extension.
        /// </summary>
        public static void Dispose(this object obj)
        {
            if (obj is IDisposable)
            {
                IDisposable disposableObj = (IDisposable)obj;
                disposableObj.Dispose();
                GC.SuppressFinalize(obj);
            }
        }


        /// <summary>
        /// The object is written as a TFrom and read back as a TTo. Passing false to ReadObject
        /// skips the root-name check, so XML whose root was written for the base type is still
        /// accepted.
        /// </summary>
        public static TTo ToDerived<TFrom, TTo>(TFrom baseObject) where TTo : TFrom
		{
            DataContractSerializer serializerFrom = new DataContractSerializer(typeof(TFrom));
            DataContractSerializer serializerTo = new DataContractSerializer(typeof(TTo));
            
            MemoryStream stream = new MemoryStream();
            
            serializerFrom.WriteObject(stream, baseObject);
            
            stream.Position = 0;
            
            TTo obj = (TTo)serializerTo.ReadObject(XmlReader.Create(stream), false);
			
            return obj;
		}

		/// <summary>
		/// Unlike ToDerived, ReadObject here checks the root element, so TFrom and TTo must share a
		/// data contract name and namespace.
		/// </summary>
		public static TTo Copy<TFrom, TTo>(TFrom sourceObject)
		{
			DataContractSerializer serializerFrom = new DataContractSerializer(typeof(TFrom));
            DataContractSerializer serializerTo = new DataContractSerializer(typeof(TTo));
            
            MemoryStream stream = new MemoryStream();
            
            serializerFrom.WriteObject(stream, sourceObject);
            
            stream.Position = 0;
            
            TTo obj = (TTo)serializerTo.ReadObject(stream);
			
            return obj;
		}


		/// <summary>
		/// toType needs a public parameterless constructor. Each public property of the source must
		/// exist with the same name and a settable, compatible type on toType, or GetProperty
		/// returns null and SetValue throws.
		/// </summary>
		public static object ToDerived(object baseObject, Type toType)
		{
			object obj = Activator.CreateInstance(toType);

			foreach(PropertyInfo pi in baseObject.GetType().GetProperties())
			{
				object value = Reflections.GetPropertyValue(baseObject, pi.Name);

				PropertyInfo toProperty = toType.GetProperty(pi.Name);
				toProperty.SetValue(obj, value, null);
			}

			return obj;
		}


		/// <summary>
		/// Only the properties declared on TBase are copied, so values held in derived-only
		/// properties are not copied.
		/// </summary>
		public static TBase ToBase<TObj, TBase>(TObj derivedObj) where TObj : TBase where TBase : new()
		{
			TBase obj = new TBase();

			foreach(PropertyInfo pi in typeof(TBase).GetProperties())
			{
				object value = Reflections.GetPropertyValue(derivedObj, pi.Name);

				PropertyInfo toProperty = typeof(TBase).GetProperty(pi.Name);
				toProperty.SetValue(obj, value, null);
			}

			return obj;
		}
	}
}
