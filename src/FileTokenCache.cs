using System.IO;
using Microsoft.IdentityModel.Clients.ActiveDirectory;

namespace ZALBEFEN.Addins.WindowsWordAddin
{
    /// <summary>
    /// Token cache kept in TokenCache.dat in the add-in's application data folder. It is read
    /// before every access and written after every change, so all instances and later runs share
    /// one sign-in.
    /// </summary>
    public class FileTokenCache : TokenCache
    {
        private static readonly object fileLock = new object();

        public FileTokenCache()
        {
            BeforeAccess = BeforeAccessNotification;
            AfterAccess = AfterAccessNotification;
            ReadFromFile();
        }

        public static string CacheFilePath => Path.Combine(GlobalFunctions.ApplicationDataFolder, "TokenCache.dat");

        public override void Clear()
        {
            base.Clear();

            lock (fileLock)
            {
                File.Delete(CacheFilePath);
            }
        }

        private void BeforeAccessNotification(TokenCacheNotificationArgs args)
        {
            ReadFromFile();
        }

        private void AfterAccessNotification(TokenCacheNotificationArgs args)
        {
            if (HasStateChanged)
            {
                lock (fileLock)
                {
                    File.WriteAllBytes(CacheFilePath, Serialize());
                }

                HasStateChanged = false;
            }
        }

        private void ReadFromFile()
        {
            lock (fileLock)
            {
                Deserialize(File.Exists(CacheFilePath) ? File.ReadAllBytes(CacheFilePath) : null);
            }
        }
    }
}
