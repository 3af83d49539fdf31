namespace Sellaza.Epayment.Reader.Library
{
    using System.Collections.Generic;
    using System.IO;
    using System.Reflection;
    using System.Runtime.Serialization;

    /// <summary>
    /// A payment software (payables software) that receives the slips typed at the cursor.
    /// The choices ship in the embedded file Resources/PayablesSoftware.txt, one software a line:
    /// name;help file (the help file may be empty).
    /// </summary>
    [DataContract]
    public class Kreditor
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string HelpPDFname { get; set; }

        public override string ToString()
        {
            return this.Name;
        }

        /// <summary>
        /// Reads the payment software choices shipped with the library.
        /// </summary>
        /// <returns>The choices in the order of the file.</returns>
        public static List<Kreditor> LoadList()
        {
            var list = new List<Kreditor>();
            Assembly assembly = typeof(Kreditor).Assembly;
            using (var reader = new StreamReader(assembly.GetManifestResourceStream("Sellaza.Epayment.Reader.Library.Resources.PayablesSoftware.txt")))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    string[] parts = line.Split(';');
                    if (parts[0].Trim().Length > 0)
                    {
                        list.Add(new Kreditor { Name = parts[0].Trim(), HelpPDFname = parts.Length > 1 ? parts[1].Trim() : string.Empty });
                    }
                }
            }

            return list;
        }
    }
}
