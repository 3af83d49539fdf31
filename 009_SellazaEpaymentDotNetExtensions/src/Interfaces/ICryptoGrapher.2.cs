/*
 * Declares a contract for encrypting and decrypting data, with overloads for raw bytes and
 * strings.
 */
namespace Sellaza.Epayment.DotNetExtensions.Interfaces
{
    public interface ICryptoGrapher
    {
        byte[] Encrypt(byte[] dataToEncrypt);
        string Encrypt(string dataToEncrypt);

        byte[] Decrypt(byte[] dataToDecrypt);
        string Decrypt(string dataToDecrypt);
    }
}
