/*
 * Builds a device identifier from hardware and installation ids supplied by a concrete subclass.
 * Current lazily creates one WindowsPC instance and reuses it. UniqueDeviceId joins labelled CPU,
 * motherboard, disk, video controller and local install ids into one text. It hashes the text's
 * ASCII bytes with MD5, formats the 16-byte digest as uppercase hex in groups of four characters,
 * and caches the result per instance. UniqueDeviceIdOld does the same with the older video and
 * network card ids.
 */
using System;
using System.Text;
using System.Management;
using System.Security.Cryptography;

namespace Sellaza.Epayment.Common.Module
{
    public abstract class ComputerSystem
    {
        static ComputerSystem current;

        public abstract string Title { get; }
        public abstract string CPUId { get; }
        public abstract string BiosId { get; }
        public abstract string DiskId { get; }
        public abstract string MotherboardId { get; }
        public abstract string VideoControllerId { get; }
        [Obsolete("Not used for new device id")]
        public abstract string VideoControllerIdOld { get; }
        [Obsolete("Not used for new device id")]
        public abstract string NetworkCardId { get; }
        public abstract string LocalInstallId { get; }

        public static ComputerSystem Current
        {
            get
            {
                // Created on first access and shared afterward, so its id properties are computed
                // only once.
                if (current == null)
                {
                    current = new WindowsPC();
                }
                return current;
            }
        }

        #region unique Device Id

        private static string GetHexString(byte[] bt)
        {
            string s = "";

            // Each byte becomes two uppercase hex digits, high nibble first. For example, {0xAB,
            // 0x01, 0x2F} gives "AB01-2F".
            for (int i = 0; i < bt.Length; i++)
            {
                byte b = bt[i];
                int n = (int)b;
                int n1 = n & 15;
                int n2 = (n >> 4) & 15;
                if (n2 > 9)
                    s += ((char)(n2 - 10 + (int)'A')).ToString();
                else
                    s += n2.ToString();

                if (n1 > 9)
                    s += ((char)(n1 - 10 + (int)'A')).ToString();
                else
                    s += n1.ToString();

                // A dash follows every second byte except the last. A 16-byte MD5 digest therefore
                // becomes 32 digits in eight groups of four, joined by seven dashes.
                if ((i + 1) != bt.Length && (i + 1) % 2 == 0) s += "-";
            }
            return s;
        }


        private string uniqueDeviceId;
        public string UniqueDeviceId
        {
            get
            {
                if (uniqueDeviceId == null)
                {
                    // Labels, order and separators are all part of the hashed text, so changing
                    // any of them changes the id of every device.
                    string identifier =
                    "CPU >> " + CPUId + "\n" +
                    "BIOS >> " + MotherboardId + "\n" +
                    "DISK >> " + DiskId + "\n" +
                    "VIDEO >> " + VideoControllerId + "\n" +
                    "LOCAL >> " + LocalInstallId;

                    var uddi = GetHash(identifier);
                    uniqueDeviceId = uddi;
                }
                return uniqueDeviceId;
            }
            private set
            {
                uniqueDeviceId = value;
        }
        }

        private string uniqueDeviceIdOld;
        [Obsolete("Use UniqueDeviceId instead of this one")]
        public string UniqueDeviceIdOld
        {
            get
            {
                if (uniqueDeviceIdOld == null)
                {
                    string identifier =
                    "CPU >> " + CPUId + "\n" +
                    "BIOS >> " + MotherboardId + "\n" +
                    "DISK >> " + DiskId + "\n" +
                    "VIDEO >> " + VideoControllerIdOld + "\n" +
                    "MAC >> " + NetworkCardId;

                    var uddi = GetHash(identifier);
                    uniqueDeviceIdOld = uddi;
                }
                return uniqueDeviceIdOld;
            }
            private set {
                uniqueDeviceIdOld = value;
            }
        }

        /// <summary>
        /// ASCIIEncoding turns any non-ASCII character of the ids into '?', so ids that differ only
        /// in such characters hash alike.
        /// </summary>
        private static string GetHash(string s)
        {
            MD5 sec = new MD5CryptoServiceProvider();
            ASCIIEncoding enc = new ASCIIEncoding();
            byte[] bt = enc.GetBytes(s);
            return GetHexString(sec.ComputeHash(bt));
        }

        #endregion
    }
}
