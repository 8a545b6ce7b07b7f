using System.Collections.Generic;

namespace CyleVia.Coding
{
    /// <summary>
    /// Шаблоны FAST каналов рыночных данных, общие для всех сообщений
    /// </summary>
    public class ChannelManager
    {
        /// <summary>
        /// One shared instance; every caller of Instance() sees the same template list.
        /// </summary>
        private static readonly ChannelManager _instance = new ChannelManager();

        private readonly List<FastTemplate> _templates = new List<FastTemplate>();

        public static ChannelManager Instance()
        {
            return _instance;
        }

        /// <summary>
        /// Returns the live list itself, so templates added through it are what GetTemplate
        /// searches.
        /// </summary>
        public List<FastTemplate> Templates
        {
            get { return _templates; }
        }

        public FastTemplate GetTemplate(int id)
        {
            return _templates.GetTemplate(id);
        }
    }
}
