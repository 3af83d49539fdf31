/*
 * Helpers that write objects to XML strings with XmlSerializer and read them back, singly or in
 * lists. Serializers for a root type plus a list of extra types are cached in a process-wide
 * concurrent dictionary shared by the generic methods. The non-generic writer and the known-type
 * fallbacks in the readers build fresh serializers on each call. All writers offer the same two
 * options: omitting the XML declaration and suppressing namespace declarations.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace Sellaza.Epayment.DotNetExtensions {
    public static class XmlSerializers {
        /// <summary>
        /// Keyed by text rather than by Type so that the extra-type list is part of the key.
        /// </summary>
        private static readonly ConcurrentDictionary<string, XmlSerializer> serializerCache = new ConcurrentDictionary<string, XmlSerializer>();

        private static XmlSerializer GetSerializer(Type type, Type[] knownTypes) {
            // The key is the assembly-qualified root name followed by each extra type's name after
            // a '|'. A null entry adds an empty segment, and order matters, so [A, B] and [B, A]
            // get separate serializers.
            var key = new StringBuilder(type.AssemblyQualifiedName);
            if (knownTypes != null)
                foreach (var knownType in knownTypes)
                    key.Append('|').Append(knownType == null ? string.Empty : knownType.AssemblyQualifiedName);
            // Under contention GetOrAdd may run the factory more than once, but only one
            // serializer is kept. The lambda uses the captured arguments, not the key.
            return serializerCache.GetOrAdd(key.ToString(), k => new XmlSerializer(type, knownTypes));
        }
        public static string SerializeObject<T>(T toSerialize, bool omitXmlDeclaration, bool omitXmlNamespaces, Type[] knownTypes) {
            if (toSerialize == null)
                return null;

            // Uses the static type T, not the runtime type, so a derived instance needs its type
            // listed in knownTypes.
            var serializer = GetSerializer(typeof(T), knownTypes);
            var sb = new StringBuilder();

            // When kept, the declaration names utf-16, since the target is a string.
            var xmlWriterSettings = new XmlWriterSettings() { OmitXmlDeclaration = omitXmlDeclaration };

            var xmlSerializerNamespaces = new XmlSerializerNamespaces();
            // Mapping the empty prefix to the empty namespace stops the serializer from adding its
            // default xsi and xsd declarations.
            if (omitXmlNamespaces)
                xmlSerializerNamespaces.Add(string.Empty, string.Empty);

            using (XmlWriter xmlWriter = XmlWriter.Create(sb, xmlWriterSettings)) {
                serializer.Serialize(xmlWriter, toSerialize, xmlSerializerNamespaces);
                return sb.ToString();
            }
        }

        public static List<string> SerializeObjects<T>(IEnumerable<T> toSerialize, bool omitXmlDeclaration, bool omitXmlNamespaces, Type[] knownTypes) {
            var serializer = GetSerializer(typeof(T), knownTypes);
            var sb = new StringBuilder();

            var xmlWriterSettings = new XmlWriterSettings() { OmitXmlDeclaration = omitXmlDeclaration };

            var xmlSerializerNamespaces = new XmlSerializerNamespaces();
            if (omitXmlNamespaces)
                xmlSerializerNamespaces.Add(string.Empty, string.Empty);

            var results = new List<string>();
            // Each item gets its own writer and a cleared builder, so every string is a complete
            // document. A null sequence throws.
            foreach (var item in toSerialize)
                using (XmlWriter xmlWriter = XmlWriter.Create(sb, xmlWriterSettings)) {
                    serializer.Serialize(xmlWriter, item, xmlSerializerNamespaces);
                    results.Add(sb.ToString());
                    sb.Length = 0;
                }
            return results;
        }

        public static string SerializeObject(object toSerialize, bool omitXmlDeclaration, bool omitXmlNamespaces) {
            if (toSerialize == null)
                return null;

            // Serializes by runtime type without the cache, so members of derived types are
            // included.
            var serializer = new XmlSerializer(toSerialize.GetType());
            var sb = new StringBuilder();

            var xmlWriterSettings = new XmlWriterSettings() { OmitXmlDeclaration = omitXmlDeclaration };

            var xmlSerializerNamespaces = new XmlSerializerNamespaces();
            if (omitXmlNamespaces)
                xmlSerializerNamespaces.Add(string.Empty, string.Empty);

            using (XmlWriter xmlWriter = XmlWriter.Create(sb, xmlWriterSettings)) {
                serializer.Serialize(xmlWriter, toSerialize, xmlSerializerNamespaces);
                return sb.ToString();
            }
        }

        public static T DeSerializeObject<T>(string text, Type[] knownTypes = null) {
            if (text == null)
                return default(T);
            var serializer = GetSerializer(typeof(T), knownTypes);
            using (StringReader sr = new StringReader(text))
            using (XmlReader xmlReader = XmlReader.Create(sr)) {

                // With known types, the cached root serializer is tried first if it accepts the
                // root element, then a fresh serializer for each known type. Any match must still
                // cast to T.
                if (knownTypes != null) {
                    if (serializer.CanDeserialize(xmlReader))
                        return (T)serializer.Deserialize(xmlReader);

                    foreach (Type knownType in knownTypes) {
                        var knownTypeSerializer = new XmlSerializer(knownType);
                        if (knownTypeSerializer.CanDeserialize(xmlReader))
                            return (T)knownTypeSerializer.Deserialize(xmlReader);
                    }
                }

                // Reached without known types or when none matched; Deserialize then throws if the
                // root element is not the one expected for T.
                return (T)serializer.Deserialize(xmlReader);
            }
        }

        public static List<T> DeSerializeObjects<T>(IEnumerable<string> textList, Type[] knownTypes = null) {
            var serializer = GetSerializer(typeof(T), knownTypes);
            var results = new List<T>();
            foreach (var xml in textList)
                using (var sr = new StringReader(xml))
                using (var xmlReader = XmlReader.Create(sr)) {
                    var returnObject = default(T);
                    if (knownTypes != null) {
                        if (serializer.CanDeserialize(xmlReader))
                            returnObject = (T)serializer.Deserialize(xmlReader);
                        // The known types are tried only when the root serializer gave no object,
                        // stopping at the first whose root element matches.
                        if (returnObject == null) {
                            foreach (Type knownType in knownTypes) {
                                var knownTypeSerializer = new XmlSerializer(knownType);
                                if (knownTypeSerializer.CanDeserialize(xmlReader)) {
                                    returnObject = (T)knownTypeSerializer.Deserialize(xmlReader);
                                    break;
                                }
                            }
                        }
                    }

                    if (returnObject == null)
                        returnObject = (T)serializer.Deserialize(xmlReader);
                    // Null results are dropped, so the output list can be shorter than the input.
                    if (returnObject != null)
                        results.Add(returnObject);
                }
            return results;
        }

        public static string ConvertForBody(string str) {
            // & is replaced first so that the entities added after it are not escaped again:
            // "a<b&c" becomes "a&lt;b&amp;c". Quotes are left as they are.
            return str.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;");
        }
    }
}
