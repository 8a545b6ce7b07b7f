/*
 * Loads one recorded data file for a symbol. It first looks the symbol up among the stored
 * securities. If the symbol is missing, it either returns null or updates bookmarks before
 * reading, depending on isSetSymbol.
 */
using DevExpress.XtraSplashScreen;
using HistoryStorage.Qsh.Reader;
using System;
using System.IO;
using System.Linq;

namespace HistoryStorage.Qsh
{
    public static partial class QSHFile
    {
        public static DataFile GetData(string fileName, HistoryStorage.Model.SymbolDetailModel symbol, bool isSetSymbol)
        {
            DataFile data = null;
            DataFile result;
            try
            {
                DataClasses1 dataClasses = new DataClasses1();
                // Matches on the symbol's short name; any match lets the file be read without a
                // bookmark update.
                var securities = dataClasses._AllSecurity.Where((ModulSolution.Model.Qsh.Internals.AllSecurity a) => a.CodeNeeded == symbol.ShortName);
                if (securities.Count() > 0)
                {
                    SplashScreenManager.Default.SetWaitFormDescription("Peremennie obnovleny ...");
                }
                else
                {
                    // An unknown symbol with isSetSymbol false returns null before the file is
                    // ever opened.
                    if (!isSetSymbol)
                    {
                        result = null;
                        return result;
                    }
                    SplashScreenManager.Default.SetWaitFormDescription("Goto update bookmarks ...");
                    UpdateBookmarkSymbol(symbol);
                }
                isSetSymbol = false;
                using (var stream = new FileStreamSecurity(File.OpenRead(fileName)))
                {
                    data = stream.ReadToEnd();
                }
                result = data;
            }
            catch (FileNotFoundException)
            {
                // A missing file yields null instead of an exception; other exceptions still
                // propagate.
                result = null;
            }
            return result;
        }
    }
}
