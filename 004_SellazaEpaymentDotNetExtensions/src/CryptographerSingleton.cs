/*
 * Lazily builds one shared Cryptographer on first read of Instance and returns that same object
 * afterwards; a lock keeps concurrent first reads from building two.
 */
namespace Sellaza.Epayment.DotNetExtensions
{
	/// <summary>
    /// A static class used to get a Cryptographer Instance
	/// </summary>
    public sealed class CryptographerSingleton
    {
        private CryptographerSingleton()
        {
        }

        public static Cryptographer Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (syncRoot)
                    {
                        // Rechecked under the lock, since another thread may have built it while
                        // this one waited.
                        if (instance == null)
                        {
                            instance = new Cryptographer("<passphrase>", "<salt>", 1000);
                        }
                    }
                }
                return instance;
            }
        }

        private static volatile Cryptographer instance;
        private static object syncRoot = new object();
    }
}
