// Stand-in for the Xamarin.Essentials package: SecureStorage, kept as a JSON file in the app's data folder.
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Xamarin.Essentials
{
    public static class SecureStorage
    {
        static readonly object Gate = new object();

        /// <summary>
        /// Values are stored as plain, unencrypted JSON, not in the platform keychain or keystore
        /// that Xamarin.Essentials uses.
        /// </summary>
        static string FilePath => Path.Combine(FileSystem.AppDataDirectory, "securestorage.json");

        public static Task<string> GetAsync(string key)
        {
            lock (Gate)
                return Task.FromResult(Load().TryGetValue(key, out var value) ? value : null);
        }

        /// <summary>
        /// Xamarin.Essentials throws ArgumentNullException for a null value; this stub stores the
        /// null.
        /// </summary>
        public static Task SetAsync(string key, string value)
        {
            lock (Gate)
            {
                var values = Load();
                values[key] = value;
                Save(values);
            }
            return Task.CompletedTask;
        }

        public static bool Remove(string key)
        {
            lock (Gate)
            {
                var values = Load();
                if (!values.Remove(key))
                    return false;
                Save(values);
                return true;
            }
        }

        static Dictionary<string, string> Load() =>
            File.Exists(FilePath)
                ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(FilePath)) ?? new Dictionary<string, string>()
                : new Dictionary<string, string>();

        static void Save(Dictionary<string, string> values)
        {
            var temp = FilePath + ".tmp";
            File.WriteAllText(temp, JsonConvert.SerializeObject(values, Formatting.Indented));
            if (File.Exists(FilePath))
                File.Replace(temp, FilePath, null);
            else
                File.Move(temp, FilePath);
        }
    }
}
