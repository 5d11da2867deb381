// Stand-in for Westwind.Utilities.Configuration (the package is not served here): AppConfiguration,
// IConfigurationProvider and JsonFileConfigurationProvider<T>. The configuration object is kept in
// a JSON file (Newtonsoft.Json); the properties named in PropertiesToEncrypt are stored there
// AES-encrypted (base64) with a key derived from EncryptionKey. Only the members that src/ uses.

using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Westwind.Utilities.Configuration
{
    /// <summary>Reads and writes a configuration object somewhere.</summary>
    public interface IConfigurationProvider
    {
        bool Read(AppConfiguration config);

        bool Write(AppConfiguration config);
    }

    /// <summary>
    /// Base of a configuration class: its public properties are the settings, read and written
    /// through the provider that OnCreateDefaultProvider makes.
    /// </summary>
    public abstract class AppConfiguration
    {
        [JsonIgnore]
        public IConfigurationProvider Provider { get; set; }

        /// <summary>Creates the provider and reads the settings (the store is created when missing).</summary>
        public void Initialize()
        {
            Provider = OnCreateDefaultProvider(GetType().Name, null);
            Read();
        }

        public bool Read()
        {
            return Provider.Read(this);
        }

        public bool Write()
        {
            return Provider.Write(this);
        }

        /// <summary>By default a JSON file named after the section in the program's folder.</summary>
        protected virtual IConfigurationProvider OnCreateDefaultProvider(string sectionName, object configData)
        {
            return new JsonFileConfigurationProvider<AppConfiguration>
            {
                ConfigurationSection = sectionName,
                JsonConfigurationFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, sectionName + ".json")
            };
        }
    }

    /// <summary>Keeps the configuration in a JSON file.</summary>
    public class JsonFileConfigurationProvider<T> : IConfigurationProvider where T : AppConfiguration
    {
        private static readonly byte[] Salt = Encoding.UTF8.GetBytes("Westwind.Utilities.Configuration");

        public string ConfigurationSection { get; set; }

        public string JsonConfigurationFile { get; set; }

        public string EncryptionKey { get; set; }

        /// <summary>Comma-separated names of the properties stored encrypted.</summary>
        public string PropertiesToEncrypt { get; set; }

        /// <summary>
        /// Fills the object from the file, or writes the file from the object when it is missing.
        /// Throws when the file is not a JSON object.
        /// </summary>
        public bool Read(AppConfiguration config)
        {
            if (!File.Exists(JsonConfigurationFile))
                return Write(config);

            JObject json = JObject.Parse(File.ReadAllText(JsonConfigurationFile));
            foreach (string name in EncryptedNames())
            {
                if (json[name] != null && json[name].Type == JTokenType.String)
                    json[name] = Decrypt((string)json[name]);
            }
            using (JsonReader reader = json.CreateReader())
                CreateSerializer().Populate(reader, config);
            return true;
        }

        /// <summary>Writes the object to the file, indented.</summary>
        public bool Write(AppConfiguration config)
        {
            JObject json = JObject.FromObject(config, CreateSerializer());
            foreach (string name in EncryptedNames())
            {
                if (json[name] != null && json[name].Type == JTokenType.String)
                    json[name] = Encrypt((string)json[name]);
            }
            File.WriteAllText(JsonConfigurationFile, json.ToString(Formatting.Indented));
            return true;
        }

        private static JsonSerializer CreateSerializer()
        {
            return JsonSerializer.Create(new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Replace });
        }

        private string[] EncryptedNames()
        {
            return (PropertiesToEncrypt ?? "").Split(',').Select(n => n.Trim()).Where(n => n.Length > 0).ToArray();
        }

        private Aes CreateAes()
        {
            Aes aes = Aes.Create();
            using (var derive = new Rfc2898DeriveBytes(EncryptionKey ?? "", Salt, 10000))
                aes.Key = derive.GetBytes(32);
            return aes;
        }

        /// <summary>Base64 of the random IV followed by the AES-CBC cipher text of the UTF-8 text.</summary>
        private string Encrypt(string text)
        {
            using (Aes aes = CreateAes())
            {
                aes.GenerateIV();
                byte[] plain = Encoding.UTF8.GetBytes(text);
                using (ICryptoTransform encryptor = aes.CreateEncryptor())
                {
                    byte[] cipher = encryptor.TransformFinalBlock(plain, 0, plain.Length);
                    return Convert.ToBase64String(aes.IV.Concat(cipher).ToArray());
                }
            }
        }

        private string Decrypt(string base64)
        {
            byte[] data = Convert.FromBase64String(base64);
            using (Aes aes = CreateAes())
            {
                aes.IV = data.Take(16).ToArray();
                using (ICryptoTransform decryptor = aes.CreateDecryptor())
                    return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(data, 16, data.Length - 16));
            }
        }
    }
}
