/*
 * Contract for encrypting and decrypting both byte arrays and strings, plus checks for whether
 * given data is already encrypted.
 */
namespace Sellaza.Epayment.DotNetExtensions.Interfaces
{
    public interface ICryptographer
    {
        byte[] Encrypt(byte[] dataToEncrypt);
        string Encrypt(string dataToEncrypt);
        byte[] Decrypt(byte[] dataToDecrypt);
        string Decrypt(string dataToDecrypt);
        string TryDecrypt(string dataToDecrypt);
        /// <summary>
        /// The parameter is named for decryption, but the method only tests the data and returns a
        /// flag.
        /// </summary>
        bool IsDataEncrypted(byte[] dataToDecrypt);
        bool IsDataEncrypted(string dataToDecrypt);
    }
}
