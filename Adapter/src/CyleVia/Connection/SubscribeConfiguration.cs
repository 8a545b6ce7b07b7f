/*
 * Exposes six boolean subscription flags whose getters all return true and whose setters ignore
 * the value, so every instance reports all six enabled whatever is assigned.
 */
namespace CyleVia.Connection
{
    public class SubscribeConfiguration
    {
        private bool _orderBook;
        public bool OrderBook { get { return true; } set { } }


        private bool _statistics;
        public bool Statistics { get { return true; } set { } }


        private bool _orders;
        public bool Orders { get { return true; } set { } }


        private bool _trades;
        public bool Trades { get { return true; } set { } }


        private bool _definitions;
        public bool Definitions { get { return true; } set { } }


        private bool _statuses;
        public bool Statuses { get { return true; } set { } }


        public SubscribeConfiguration()
        {
        }
    }
}
