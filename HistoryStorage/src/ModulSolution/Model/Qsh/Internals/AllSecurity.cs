using System.Data.Linq.Mapping;

namespace ModulSolution.Model.Qsh.Internals
{
    /// <summary>
    /// An instrument whose QSH history was loaded (table _AllSecurity of the history database).
    /// </summary>
    [Table(Name = "_AllSecurity")]
    public class AllSecurity
    {
        [Column(IsPrimaryKey = true, IsDbGenerated = true)]
        public int Id { get; set; }

        [Column]
        public string CodeNeeded { get; set; }
    }
}
