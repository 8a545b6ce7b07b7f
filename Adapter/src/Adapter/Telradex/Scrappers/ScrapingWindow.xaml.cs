namespace Adapter.Telradex.Scrappers
{
    /// <summary>
    /// Окно, в котором загружается страница Telradex для разбора эмитентов
    /// </summary>
    public partial class ScrapingWindow
    {
        public ScrapingWindow()
        {
            InitializeComponent();
        }
    }
}
