// Stand-in for Xamarin.Essentials SecureStorage, Preferences and VersionTracking: values are kept as small JSON
// files in a folder of this machine, named by the environment variable GALSAVO_STORAGE_DIR
// (default: <LocalApplicationData>/GalsaVo).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    /// <summary>One JSON file of string keys and values in the storage folder; read and written synchronously.</summary>
    internal sealed class FileStore
    {
        public const string FolderVariable = "GALSAVO_STORAGE_DIR";

        static readonly object Gate = new object();

        readonly string fileName;

        public FileStore(string fileName)
        {
            this.fileName = fileName;
        }

        /// <summary>The storage folder, read from the setting on every call so a test can point it elsewhere.</summary>
        public static string Folder
        {
            get
            {
                var folder = Environment.GetEnvironmentVariable(FolderVariable);
                if (!string.IsNullOrEmpty(folder))
                    return folder;
                var baseFolder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                if (string.IsNullOrEmpty(baseFolder))
                    baseFolder = Path.GetTempPath();
                return Path.Combine(baseFolder, "GalsaVo");
            }
        }

        string FilePath => Path.Combine(Folder, fileName);

        public bool Exists
        {
            get
            {
                lock (Gate)
                    return File.Exists(FilePath);
            }
        }

        public string Get(string key)
        {
            lock (Gate)
            {
                return Read().TryGetValue(key, out var value) ? value : null;
            }
        }

        public void Set(string key, string value)
        {
            lock (Gate)
            {
                var values = Read();
                values[key] = value;
                Write(values);
            }
        }

        public bool Remove(string key)
        {
            lock (Gate)
            {
                var values = Read();
                if (!values.Remove(key))
                    return false;
                Write(values);
                return true;
            }
        }

        public void Clear()
        {
            lock (Gate)
            {
                Write(new Dictionary<string, string>());
            }
        }

        Dictionary<string, string> Read()
        {
            var path = FilePath;
            if (!File.Exists(path))
                return new Dictionary<string, string>();
            var text = File.ReadAllText(path);
            if (string.IsNullOrWhiteSpace(text))
                return new Dictionary<string, string>();
            return JsonSerializer.Deserialize<Dictionary<string, string>>(text) ?? new Dictionary<string, string>();
        }

        void Write(Dictionary<string, string> values)
        {
            var path = FilePath;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            var temp = path + ".tmp";
            File.WriteAllText(temp, JsonSerializer.Serialize(values, new JsonSerializerOptions { WriteIndented = true }));
            File.Move(temp, path, true);
        }
    }

    /// <summary>Key/value store kept in securestorage.json. Missing key gives null. Tasks are already completed.</summary>
    public static class SecureStorage
    {
        static readonly FileStore Store = new FileStore("securestorage.json");

        public static Task<string> GetAsync(string key) => Task.FromResult(Store.Get(key));

        public static Task SetAsync(string key, string value)
        {
            Store.Set(key, value);
            return Task.CompletedTask;
        }

        public static bool Remove(string key) => Store.Remove(key);

        public static void RemoveAll() => Store.Clear();
    }

    /// <summary>String preferences kept in preferences.json.</summary>
    public static class Preferences
    {
        static readonly FileStore Store = new FileStore("preferences.json");

        public static string Get(string key, string defaultValue) => Store.Get(key) ?? defaultValue;

        public static void Set(string key, string value) => Store.Set(key, value);
    }

    /// <summary>
    /// Version 1.0, build 1. The first time a storage folder is used, versiontracking.json is written there;
    /// IsFirstLaunchEver is true for the process that wrote it (the answer is kept per folder for the process).
    /// </summary>
    public static class VersionTracking
    {
        static readonly FileStore Store = new FileStore("versiontracking.json");
        static readonly Dictionary<string, bool> FirstLaunchByFolder = new Dictionary<string, bool>();

        public static string CurrentVersion => "1.0";

        public static string CurrentBuild => "1";

        public static bool IsFirstLaunchEver
        {
            get
            {
                lock (FirstLaunchByFolder)
                {
                    var folder = FileStore.Folder;
                    if (FirstLaunchByFolder.TryGetValue(folder, out var first))
                        return first;
                    first = !Store.Exists;
                    if (first)
                    {
                        Store.Set("FirstInstalledVersion", CurrentVersion);
                        Store.Set("FirstInstalledBuild", CurrentBuild);
                    }
                    FirstLaunchByFolder[folder] = first;
                    return first;
                }
            }
        }
    }
}
