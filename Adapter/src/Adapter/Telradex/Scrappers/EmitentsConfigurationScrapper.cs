/*
 * Loads the export page in a ScrapingWindow, takes the rendered HTML and parses it into an
 * EmitentsWarehouse. Scrap opens the window and starts navigation. The load handler then reads the
 * page markup through script, stores the parsed result, closes the window and calls the callback,
 * so the warehouse is set only after the callback fires.
 */
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Windows;
using System.Runtime.CompilerServices;
using Adapter.Telradex.Model.Stock;

namespace Adapter.Telradex.Scrappers
{
    public partial class EmitentsConfigurationScrapper
    {
        /// <summary>
        /// Default page; the two-argument constructor replaces it.
        /// </summary>
        private string _telradexUrl = "http://www.telradex.ru/analysis/export/default.asp";
        private ScrapingWindow _wnd;
        private EmitentsWarehouse _warehouse;
        /// <summary>
        /// May be null; the load handler then only parses and closes.
        /// </summary>
        private OnScrappingComplete _callback;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public EmitentsConfigurationScrapper(OnScrappingComplete callback)
        {
            this._callback = callback;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public EmitentsConfigurationScrapper(string telradexUrl, OnScrappingComplete callback)
        {
            this._telradexUrl = telradexUrl;
            this._callback = callback;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Scrap()
        {
            this._wnd = new ScrapingWindow();

            // navigate to Telradex downloader URL
            this._wnd.HtmlZone.Navigate(_telradexUrl);
            // subscribe on page load event
            this._wnd.HtmlZone.LoadCompleted += OnPageLoadCompleted;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void OnPageLoadCompleted(object sender, NavigationEventArgs args)
        {
            // Evaluating outerHTML in the page yields the markup after scripts have run, not the
            // raw response, and the cast assumes the script returns a string.
            _warehouse = EmitentsWarehouse.Parse((string)_wnd.HtmlZone.InvokeScript("eval", "document.documentElement.outerHTML"));
            // close window
            _wnd.Close();
            // raise callback
            _callback?.Invoke();
        }
    }
}
