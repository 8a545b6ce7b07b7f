namespace HistoryStorage.Model
{
    /// <summary>
    /// A history file that a test or a conversion reads.
    /// </summary>
    public class ReadFromFiles
    {
        public string PathDir { get; set; }
    }
}
