using System;
using System.Security.Cryptography;
using System.Text;
using ModulSolution.Logic;
using Xunit;

namespace Tests.ModulSolutionTests
{
    [Collection("ModulSolution")]
    public class LicenseTests
    {
        [Fact]
        public void ModuleLicenseNotMadeWithTheProgramKey_LeavesTheModuleLocked()
        {
            // The license is encrypted with an MD5 key taken from a different phrase.
            byte[] text = Encoding.UTF8.GetBytes("Модуль#S-1#01.01.2090#01.01.2000#1");
            string licence;
            using (var md5 = new MD5CryptoServiceProvider())
            using (var tdes = new TripleDESCryptoServiceProvider { Key = md5.ComputeHash(Encoding.UTF8.GetBytes("not the program key")), Mode = CipherMode.ECB, Padding = PaddingMode.PKCS7 })
                licence = Convert.ToBase64String(tdes.CreateEncryptor().TransformFinalBlock(text, 0, text.Length));
            var logic = new UserModulLogic(null, new LogicModuls(), null, null);

            // Decrypting with the program key fails and the exception leaves GetLicense. Login and
            // the end date must stay unset.
            Assert.Throws<CryptographicException>(() => logic.GetLicense(licence, ""));
            Assert.False(logic.IsLogin);
            Assert.Equal(default(DateTime), logic.DateEndLicense);
        }
    }
}
