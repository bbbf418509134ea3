// Stand-in for XNA's Microsoft.Xna.Framework.Storage, which MonoGame lacks and no package serves:
// a container is a folder under the user's data folder, and every call completes at once.
using System;
using System.IO;
using System.Threading;

namespace Microsoft.Xna.Framework.Storage
{
    public sealed class StorageDevice
    {
        public bool IsConnected
        {
            get { return true; }
        }

        public static IAsyncResult BeginShowSelector(PlayerIndex player, AsyncCallback callback, object state)
        {
            // Unlike XNA's selector, which runs asynchronously and may show a device picker, this
            // finishes at once and invokes the callback on the calling thread before returning.
            return Completed.Finish(new StorageDevice(), callback, state);
        }

        public static StorageDevice EndShowSelector(IAsyncResult result)
        {
            return (StorageDevice)((Completed)result).value;
        }

        public IAsyncResult BeginOpenContainer(string displayName, AsyncCallback callback, object state)
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "PhoenixForce", displayName);
            Directory.CreateDirectory(folder);
            return Completed.Finish(new StorageContainer(folder), callback, state);
        }

        public StorageContainer EndOpenContainer(IAsyncResult result)
        {
            return (StorageContainer)((Completed)result).value;
        }

        private sealed class Completed : IAsyncResult
        {
            public object value;
            private object state;
            private ManualResetEvent done = new ManualResetEvent(true);

            public static Completed Finish(object value, AsyncCallback callback, object state)
            {
                Completed result = new Completed { value = value, state = state };
                if (callback != null)
                    callback(result);
                return result;
            }

            public object AsyncState { get { return state; } }
            public WaitHandle AsyncWaitHandle { get { return done; } }
            public bool CompletedSynchronously { get { return true; } }
            public bool IsCompleted { get { return true; } }
        }
    }

    public sealed class StorageContainer : IDisposable
    {
        private string folder;

        public StorageContainer(string folder)
        {
            this.folder = folder;
        }

        public bool FileExists(string file)
        {
            return File.Exists(Path.Combine(folder, file));
        }

        public void DeleteFile(string file)
        {
            File.Delete(Path.Combine(folder, file));
        }

        public Stream CreateFile(string file)
        {
            return File.Create(Path.Combine(folder, file));
        }

        public Stream OpenFile(string file, FileMode mode)
        {
            return File.Open(Path.Combine(folder, file), mode);
        }

        /// <summary>
        /// Does nothing here; in XNA, disposing the container is what commits its changes to the
        /// device.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
