// Stand-in for the console's storage devices (XNA Storage): the one device is the PC's disk, never
// removed, and a container is the folder <LocalApplicationData>/SavedGames/<name>.
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Storage
{
    public class StorageDevice
    {
        public bool IsConnected
        {
            get { return true; }
        }

        public StorageContainer OpenContainer(string titleName)
        {
            return new StorageContainer(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "SavedGames", titleName));
        }
    }

    public class StorageContainer : IDisposable
    {
        public StorageContainer(string path)
        {
            Directory.CreateDirectory(path);
            this.Path = path;
        }

        public string Path { get; private set; }

        public void Dispose()
        {
        }
    }
}
