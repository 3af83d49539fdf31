namespace Sellaza.Epayment.DotNetExtensions
{
    using System;
    using System.IO;
    using System.Security.Cryptography;
    using System.Text;
    using Sellaza.Epayment.DotNetExtensions.Interfaces;

    /// <summary>
    /// AES-256 encryption routine
    /// </summary>
    public class Cryptographer : ICryptographer
    {
        /// <summary>
        /// The default pass phrase
        /// </summary>
        private const string PassPhrase = "PASSPHRASE_PLACEHOLDER";

        /// <summary>
        /// The default salt value
        /// </summary>
        private const string SaltValue = "SALT_PLACEHOLDER";

        /// <summary>
        /// The default iteration count
        /// </summary>
        private const int IterationCountValue = 1000;

        /// <summary>
        /// The initial key generator
        /// </summary>
        private readonly Rfc2898DeriveBytes rfc2898;

        /// <summary>
        /// The AES manager used for the actual encryption
        /// </summary>
        private readonly AesManaged aes;

        /// <summary>
        /// Initializes a new instance of the <see cref="Cryptographer"/> class.
        /// The default values are sufficient for our purposes
        /// </summary>
        /// <param name="password">The passphrase</param>
        /// <param name="salt">The salt</param>
        /// <param name="iterationCount">The iteration count</param>
        public Cryptographer(string password = PassPhrase, string salt = SaltValue, int iterationCount = IterationCountValue)
        {
            this.rfc2898 = new Rfc2898DeriveBytes(password, Encoding.UTF8.GetBytes(salt), iterationCount);
            this.aes = new AesManaged();
            this.aes.Key = this.rfc2898.GetBytes(this.aes.KeySize / 8);
            this.aes.IV = this.rfc2898.GetBytes(this.aes.BlockSize / 8);
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="Cryptographer"/> class.
        /// </summary>
        ~Cryptographer()
        {
            if (this.aes != null)
            {
                this.aes.Clear();
            }
        }

        /// <summary>
        /// Encrypts the given data, returning encrypted data
        /// </summary>
        /// <param name="dataToEncrypt">The data that should be encrypted</param>
        /// <returns>The encrypted data, or null if the input data was empty or null, 
        /// or if the cryptographer's key wasn't initialized</returns>
        public byte[] Encrypt(byte[] dataToEncrypt)
        {
            if (dataToEncrypt == null)
            {
                return null;
            }

            if (dataToEncrypt.Length == 0)
            {
                return null;
            }

            ICryptoTransform enc = this.aes.CreateEncryptor();

            using (MemoryStream stream = new MemoryStream())
            {
                using (CryptoStream cs = new CryptoStream(stream, enc, CryptoStreamMode.Write))
                {
                    cs.Write(dataToEncrypt, 0, dataToEncrypt.Length);
                    cs.FlushFinalBlock();
                    return stream.ToArray();
                }
            }
        }

        /// <summary>
        /// Encrypts the given data, returning encrypted data as Base64-encoded string
        /// </summary>
        /// <param name="dataToEncrypt">The data that should be encrypted</param>
        /// <returns>The encrypted data, or null if the input data was empty or null, 
        /// or if the cryptographer's key wasn't initialized</returns>
        public string Encrypt(string dataToEncrypt)
        {
            if (string.IsNullOrEmpty(dataToEncrypt))
            {
                return null;
            }

            return Convert.ToBase64String(this.Encrypt(Encoding.UTF8.GetBytes(dataToEncrypt)));
        }

        /// <summary>
        /// Decrypts the given data, returning original data
        /// </summary>
        /// <param name="dataToDecrypt">The data that should be decrypteded</param>
        /// <returns>The decrypteded data, or null if the input data was empty or null,
        /// or if the cryptographer's key wasn't initialized</returns>
        public byte[] Decrypt(byte[] dataToDecrypt)
        {
            if (dataToDecrypt == null)
            {
                return null;
            }

            if (dataToDecrypt.Length == 0)
            {
                return null;
            }

            ICryptoTransform dec = this.aes.CreateDecryptor();

            using (MemoryStream stream = new MemoryStream())
            {
                using (CryptoStream cs = new CryptoStream(stream, dec, CryptoStreamMode.Write))
                {
                    cs.Write(dataToDecrypt, 0, dataToDecrypt.Length);
                    cs.FlushFinalBlock();
                    return stream.ToArray();
                }
            }
        }

        /// <summary>
        /// Decrypts the given data, returning original data
        /// </summary>
        /// <param name="dataToDecrypt">The data that should be decrypteded
        /// It must be a Base-64 encoded string representation of the encrypted data</param>
        /// <returns>The decrypteded data, or null if the input data was empty or null,
        /// or if the cryptographer's key wasn't initialized</returns>
        public string Decrypt(string dataToDecrypt)
        {
            if (string.IsNullOrEmpty(dataToDecrypt))
            {
                return null;
            }

            byte[] bytes = this.Decrypt(Convert.FromBase64String(dataToDecrypt));
            return Encoding.UTF8.GetString(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// Decrypts the given data if it is encrypted
        /// </summary>
        /// <param name="dataToDecrypt">The data that may be encrypted</param>
        /// <returns>The decrypted data, or the given data unchanged if it isn't encrypted</returns>
        public string TryDecrypt(string dataToDecrypt)
        {
            return this.IsDataEncrypted(dataToDecrypt) ? this.Decrypt(dataToDecrypt) : dataToDecrypt;
        }

        /// <summary>
        /// Checks whether the given data can be decrypted with this cryptographer's key
        /// </summary>
        /// <param name="dataToDecrypt">The data to check</param>
        /// <returns>True if the data decrypts</returns>
        public bool IsDataEncrypted(byte[] dataToDecrypt)
        {
            try
            {
                return this.Decrypt(dataToDecrypt) != null;
            }
            catch (CryptographicException)
            {
                return false;
            }
        }

        /// <summary>
        /// Checks whether the given Base64-encoded string can be decrypted with this cryptographer's key
        /// </summary>
        /// <param name="dataToDecrypt">The data to check</param>
        /// <returns>True if the data is Base64 and decrypts</returns>
        public bool IsDataEncrypted(string dataToDecrypt)
        {
            try
            {
                return !string.IsNullOrEmpty(dataToDecrypt) && this.IsDataEncrypted(Convert.FromBase64String(dataToDecrypt));
            }
            catch (FormatException)
            {
                return false;
            }
        }

        /// <summary>
        /// Encrypts the given data, returning encrypted data in binary format
        /// </summary>
        /// <param name="dataToEncrypt">The data that should be decrypteded</param>
        /// <param name="password">The password used for encryption</param>
        /// <param name="salt">The salt used for encryption</param>
        /// <param name="iterationCount">The iteration count used for encryption</param>
        /// <returns>The encrypteded data, or null if the input data was empty or null</returns>
        [Obsolete("Use non-static methods for faster repeated encryption calls")]
        public static byte[] EncryptData(byte[] dataToEncrypt, string password = PassPhrase, string salt = SaltValue, int iterationCount = IterationCountValue)
        {
            if (dataToEncrypt == null)
            {
                return null;
            }

            if (dataToEncrypt.Length == 0)
            {
                return null;
            }

            AesManaged aesManaged = null;
            MemoryStream memoryStream = null;
            CryptoStream cryptoStream = null;

            try
            {
                Rfc2898DeriveBytes key = new Rfc2898DeriveBytes(password, Encoding.UTF8.GetBytes(salt), iterationCount);

                aesManaged = new AesManaged();
                aesManaged.Key = key.GetBytes(aesManaged.KeySize / 8);
                aesManaged.IV = key.GetBytes(aesManaged.BlockSize / 8);

                memoryStream = new MemoryStream();
                cryptoStream = new CryptoStream(memoryStream, aesManaged.CreateEncryptor(), CryptoStreamMode.Write);
                cryptoStream.Write(dataToEncrypt, 0, dataToEncrypt.Length);
                cryptoStream.FlushFinalBlock();

                return memoryStream.ToArray();
            }
            finally
            {
                if (cryptoStream != null)
                {
                    cryptoStream.Close();
                }

                if (memoryStream != null)
                {
                    memoryStream.Close();
                }

                if (aesManaged != null)
                {
                    aesManaged.Clear();
                }
            }
        }

        /// <summary>
        /// Encrypts the given data, returning encrypted data as Base64-encoded string
        /// </summary>
        /// <param name="dataToEncrypt">The data that should be decrypteded</param>
        /// <param name="password">The password used for encryption</param>
        /// <param name="salt">The salt used for encryption</param>
        /// <param name="iterationCount">The iteration count used for encryption</param>
        /// <returns>The encrypteded data as Base64-encoded string, or null if the input data was empty or null</returns>
        [Obsolete("Use non-static methods for faster repeated encryption calls")]
        public static string EncryptData(string dataToEncrypt, string password = PassPhrase, string salt = SaltValue, int iterationCount = IterationCountValue)
        {
            if (string.IsNullOrEmpty(dataToEncrypt))
            {
                return null;
            }

            return Convert.ToBase64String(EncryptData(Encoding.UTF8.GetBytes(dataToEncrypt), password, salt, iterationCount));
        }

        /// <summary>
        /// Decrypts the given data, returning original data
        /// </summary>
        /// <param name="dataToDecrypt">The data that should be decrypteded</param>
        /// <param name="password">The password used for encryption</param>
        /// <param name="salt">The salt used for encryption</param>
        /// <param name="iterationCount">The iteration count used for encryption</param>
        /// <returns>The encrypteded data, or null if the input data was empty or null,
        /// or if the cryptographer's key wasn't initialized</returns>
        [Obsolete("Use non-static methods for faster repeated decryption calls")]
        public static byte[] DecryptData(byte[] dataToDecrypt, string password = PassPhrase, string salt = SaltValue, int iterationCount = IterationCountValue)
        {
            if (dataToDecrypt == null)
            {
                return null;
            }

            if (dataToDecrypt.Length == 0)
            {
                return null;
            }

            AesManaged aesManaged = null;
            MemoryStream memoryStream = null;

            try
            {
                Rfc2898DeriveBytes key = new Rfc2898DeriveBytes(password, Encoding.UTF8.GetBytes(salt), iterationCount);

                aesManaged = new AesManaged();
                aesManaged.Key = key.GetBytes(aesManaged.KeySize / 8);
                aesManaged.IV = key.GetBytes(aesManaged.BlockSize / 8);

                memoryStream = new MemoryStream();
                CryptoStream cryptoStream = new CryptoStream(memoryStream, aesManaged.CreateDecryptor(), CryptoStreamMode.Write);
                cryptoStream.Write(dataToDecrypt, 0, dataToDecrypt.Length);
                cryptoStream.FlushFinalBlock();
                byte[] decryptedData = memoryStream.ToArray();
                if (cryptoStream != null)
                {
                    cryptoStream.Dispose();
                }

                return decryptedData;
            }
            finally
            {
                if (memoryStream != null)
                {
                    memoryStream.Dispose();
                }

                if (aesManaged != null)
                {
                    aesManaged.Clear();
                }
            }
        }

        /// <summary>
        /// Decrypts the given data, returning original data
        /// </summary>
        /// <param name="dataToDecrypt">The data that should be decrypteded
        /// It must be a Base-64 encoded string representation of the encrypted data</param>
        /// <param name="password">The password used for encryption</param>
        /// <param name="salt">The salt used for encryption</param>
        /// <param name="iterationCount">The iteration count used for encryption</param>
        /// <returns>The decrypteded data, or null if the input data was empty or null</returns>
        [Obsolete("Use non-static methods for faster repeated decryption calls")]
        public static string DecryptData(string dataToDecrypt, string password = PassPhrase, string salt = SaltValue, int iterationCount = IterationCountValue)
        {
            if (string.IsNullOrEmpty(dataToDecrypt))
            {
                return null;
            }

            byte[] bytes = DecryptData(Convert.FromBase64String(dataToDecrypt), password, salt, iterationCount);
            return Encoding.UTF8.GetString(bytes, 0, bytes.Length);
        }
    }
}
