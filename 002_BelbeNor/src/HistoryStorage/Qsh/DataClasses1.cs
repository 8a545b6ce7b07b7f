using System.Data.Linq;
using ModulSolution.Model.Qsh.Internals;

namespace HistoryStorage.Qsh
{
    /// <summary>
    /// LINQ to SQL context of the history database, the LocalDB file that LogicDataBaseHistory
    /// also opens.
    /// </summary>
    public class DataClasses1 : DataContext
    {
        public DataClasses1()
            : base("Data Source=(LocalDB)\\v11.0;Integrated Security=True;AttachDbFileName=\"|DataDirectory|\\DataBaseRobot.mdf\"")
        {
        }

        public Table<AllSecurity> _AllSecurity
        {
            get { return GetTable<AllSecurity>(); }
        }
    }
}
