using ModulSolution.Model.Qsh.Internals;

namespace HistoryStorage.Qsh
{
    public static partial class QSHFile
    {
        /// <summary>
        /// Registers the symbol among the loaded instruments, so GetData finds it the next time.
        /// </summary>
        private static void UpdateBookmarkSymbol(HistoryStorage.Model.SymbolDetailModel symbol)
        {
            using (var dataClasses = new DataClasses1())
            {
                dataClasses._AllSecurity.InsertOnSubmit(new AllSecurity { CodeNeeded = symbol.ShortName });
                dataClasses.SubmitChanges();
            }
        }
    }
}
