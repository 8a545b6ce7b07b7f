using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;

namespace TerminalZenravo.Model
{
    /// <summary>
    /// Ключи и контейнеры стратегий. Контейнер - скрипт с классом ConteinerToStratetgy, в котором
    /// лежат ключ и параметры контейнера, зашифрованные (AES) паролем контейнера.
    /// </summary>
    public static class Service
    {
        /// <summary>
        /// Папка ключей и контейнеров стратегий
        /// </summary>
        public static string PathContainer = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Container");

        /// <summary>
        /// Новый ключ контейнера (соль для ключа шифрования из пароля)
        /// </summary>
        public static void CreateKeyCon(string password, out string key)
        {
            // 16 random bytes. Their Base64 form, 24 characters, is the container key and the salt
            // for the password-derived AES key.
            var salt = new byte[16];
            using (var random = RandomNumberGenerator.Create())
                random.GetBytes(salt);
            key = Convert.ToBase64String(salt);
        }

        public static void WriteKey(Key key, GuidStrat guid)
        {
            Directory.CreateDirectory(PathContainer);
            // Overwrites any earlier key of this strategy.
            File.WriteAllText(Path.Combine(PathContainer, guid.Guid + ".key"), key.data);
        }

        /// <summary>
        /// Ключ стратегии, "" - у стратегии нет контейнера
        /// </summary>
        public static string ReadKey(GuidStrat guid)
        {
            var path = Path.Combine(PathContainer, guid.Guid + ".key");
            return File.Exists(path) ? File.ReadAllText(path) : "";
        }

        public static string WriteContainerParameters(ContainerTransKey parameters, GuidStrat guid)
        {
            return JsonConvert.SerializeObject(parameters);
        }

        /// <summary>
        /// Контейнер стратегии с ее ключом и параметрами: Container\guid.container
        /// </summary>
        public static bool CreteContainer(string parameters, GuidStrat guid)
        {
            var key = ReadKey(guid);
            // Without a key file no container is written and false is returned, so WriteKey must
            // run first.
            if (key == "")
                return false;
            // The password is taken from the same JSON that gets encrypted.
            var password = JsonConvert.DeserializeObject<ContainerTransKey>(parameters).Password;
            WriteContainer(Path.Combine(PathContainer, guid.Guid + ".container"), key, password, parameters);
            return true;
        }

        /// <summary>
        /// Контейнер с новым ключом и одним паролем в параметрах
        /// </summary>
        public static void CreateCon(string path, string password)
        {
            CreateKeyCon(password, out string key);
            WriteContainer(path, key, password, JsonConvert.SerializeObject(new ContainerTransKey { Password = password }));
        }

        private static void WriteContainer(string path, string key, string password, string parameters)
        {
            byte[] data;
            using (var aes = CreateAes(password, key))
            using (var encryptor = aes.CreateEncryptor())
            {
                var bytes = Encoding.UTF8.GetBytes(parameters);
                data = encryptor.TransformFinalBlock(bytes, 0, bytes.Length);
            }
            // Key and Data are placed in C# string literals, so the file can be compiled as a
            // class. Base64 has no quotes or backslashes to escape.
            File.WriteAllText(path, "public class ConteinerToStratetgy\n{\n" +
                                    $"    public const string Key = \"{key}\";\n" +
                                    $"    public const string Data = \"{Convert.ToBase64String(data)}\";\n}}\n");
        }

        /// <summary>
        /// Параметры контейнера, открытые паролем; null - пароль не подходит
        /// </summary>
        public static ContainerTransKey ReadContainerParameters(string key, string data, string password)
        {
            // Any failure, such as bad Base64, padding broken by a wrong password or bad JSON,
            // gives null instead of an exception.
            try
            {
                using (var aes = CreateAes(password, key))
                using (var decryptor = aes.CreateDecryptor())
                {
                    var bytes = Convert.FromBase64String(data);
                    var parameters = JsonConvert.DeserializeObject<ContainerTransKey>(Encoding.UTF8.GetString(decryptor.TransformFinalBlock(bytes, 0, bytes.Length)));
                    // A wrong password can still yield valid padding by chance, so the stored
                    // password must also match.
                    return parameters != null && parameters.Password == password ? parameters : null;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static Aes CreateAes(string password, string key)
        {
            var aes = Aes.Create();
            // PBKDF2 with 10000 iterations. A null password counts as empty. The same password and
            // key always give the same AES key and IV. Changing the count, sizes or order makes
            // existing containers unreadable.
            using (var derive = new Rfc2898DeriveBytes(password ?? "", Convert.FromBase64String(key), 10000))
            {
                // The first 32 bytes of the derived stream become the AES-256 key, and the next 16
                // become the IV.
                aes.Key = derive.GetBytes(32);
                aes.IV = derive.GetBytes(16);
            }
            return aes;
        }
    }
}
