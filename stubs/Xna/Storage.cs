// Stand-in for XNA 3.1's Microsoft.Xna.Framework.Storage, see README.md. The one storage device
// keeps each container as a real folder under the folder the XNA_STORAGE_ROOT environment
// variable names, else under SavedGames in the user's local application data.
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Storage
{
    public class StorageDevice
    {
        internal static readonly StorageDevice TheDevice = new StorageDevice();

        StorageDevice() { }

        public bool IsConnected { get { return true; } }

        public StorageContainer OpenContainer(string titleName)
        {
            string root = Environment.GetEnvironmentVariable("XNA_STORAGE_ROOT");
            if (string.IsNullOrEmpty(root))
                root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SavedGames");
            string path = Path.Combine(root, titleName);
            Directory.CreateDirectory(path);
            return new StorageContainer(path);
        }
    }

    public class StorageContainer : IDisposable
    {
        readonly string path;

        internal StorageContainer(string path) { this.path = path; }

        public string Path { get { return path; } }

        public void Dispose()
        {
        }
    }
}
