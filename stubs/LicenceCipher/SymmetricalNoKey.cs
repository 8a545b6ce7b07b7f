// Stand-in for the outside cipher of the terminal's licence file: it decrypts nothing, so a
// licence file never opens and the program stays on its free version.
namespace TerminalZENRAVO.Controller.Csv
{
    public static class SymmetricalNoKey
    {
        public static string DecryptString(string text)
        {
            throw new System.Security.Cryptography.CryptographicException("Шифр файла лицензии недоступен");
        }
    }
}
