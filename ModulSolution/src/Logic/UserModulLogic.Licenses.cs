using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using ModulSolution.Model;

namespace ModulSolution.View.AllWindow
{
    /// <summary>
    /// Хост: открыто ли окно с этим именем
    /// </summary>
    public delegate bool CheckOpenWindow(string name);

    /// <summary>
    /// Хост: добавить окно модуля
    /// </summary>
    public delegate void AddWindow(DevExpress.Xpf.Docking.DocumentPanel panel);
}

namespace ModulSolution.Logic
{
    /// <summary>
    /// Лицензия, роботы и инструменты пользовательских модулей
    /// </summary>
    public partial class UserModulLogic
    {
        private DataRobots _dataRobots;
        private ScanItemDimensionalType sceanItem;
        private Dictionary<string, string> _dictPositionCellValue;
        private readonly List<string> _queueStrategySaveStart = new List<string>();

        /// <summary>
        /// Списки роботов и инструментов программы
        /// </summary>
        public DataRobots DataRobots
        {
            get { return _dataRobots; }
            set { _dataRobots = value; }
        }

        /// <summary>
        /// Лицензия: [описание, номер, действует до, действует с, число пользователей]. Модуль открыт
        /// (IsLogin) только в сроке лицензии.
        /// </summary>
        private void CheckLicense(string[] license, bool isActivation = true)
        {
            var activTo = Convert.ToDateTime(license[2]);
            var activFrom = Convert.ToDateTime(license[3]);
            DateEndLicense = activTo;
            IsLogin = activFrom <= DateTime.Now && DateTime.Now <= activTo;
            AddInfoLicese = (isActivation ? "Активация " : "Проверка ") + license[1] + ": " +
                            (IsLogin ? "лицензия до " + activTo.ToShortDateString() : "лицензия не действует");
        }

        /// <summary>
        /// Ключ шифрования файлов роботов: пользователь, а для ключа компьютера - еще и код компьютера
        /// </summary>
        private static string KeyGenerator(bool isComputer, string userName)
        {
            return isComputer ? DataRobots.GetId() + userName : userName;
        }
    }

    /// <summary>
    /// Шифрование файлов роботов: AES, ключ - SHA-256 от CipherKey, вектор в начале зашифрованного потока
    /// </summary>
    public class Cipher
    {
        public string CipherKey { get; set; }

        private Aes Create()
        {
            var aes = Aes.Create();
            using (var sha = SHA256.Create())
                aes.Key = sha.ComputeHash(Encoding.UTF8.GetBytes(CipherKey));
            return aes;
        }

        public void Encrypt(Stream input, Stream output)
        {
            using (var aes = Create())
            {
                output.Write(aes.IV, 0, aes.IV.Length);
                var crypto = new CryptoStream(output, aes.CreateEncryptor(), CryptoStreamMode.Write);
                input.CopyTo(crypto);
                crypto.FlushFinalBlock();
            }
        }

        public void Decrypt(Stream input, Stream output)
        {
            using (var aes = Create())
            {
                var iv = new byte[aes.IV.Length];
                input.Read(iv, 0, iv.Length);
                aes.IV = iv;
                var crypto = new CryptoStream(input, aes.CreateDecryptor(), CryptoStreamMode.Read);
                crypto.CopyTo(output);
            }
        }
    }
}
