// Stand-in for PCLStorage: only FileSystem.Current.LocalStorage.Path, the app's local data folder.
// It is OBNERIA_DATA_DIR when set, else an "ObneRia" folder under the user's local application data
// (or the temp folder when there is none); the folder is created if missing.
using System;
using System.IO;

namespace PCLStorage
{
    public interface IFolder
    {
        string Path { get; }
    }

    public interface IFileSystem
    {
        IFolder LocalStorage { get; }
    }

    public static class FileSystem
    {
        public static IFileSystem Current { get; } = new LocalFileSystem();

        class LocalFileSystem : IFileSystem
        {
            public IFolder LocalStorage { get; } = new LocalFolder();
        }

        class LocalFolder : IFolder
        {
            public string Path
            {
                get
                {
                    var path = Environment.GetEnvironmentVariable("OBNERIA_DATA_DIR");
                    if (string.IsNullOrEmpty(path))
                    {
                        var appData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                        path = System.IO.Path.Combine(string.IsNullOrEmpty(appData) ? System.IO.Path.GetTempPath() : appData, "ObneRia");
                    }
                    Directory.CreateDirectory(path);
                    return path;
                }
            }
        }
    }
}
