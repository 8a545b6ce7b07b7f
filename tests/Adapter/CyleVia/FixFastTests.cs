/*
 * Checks FIX and FAST coding in the CyleVia adapter: FIX messages are built by builders, encoded
 * to bytes and parsed back, and FAST templates loaded from XML decode datagrams and encode
 * messages. The previous values that copy and delta fields depend on live inside a Fast instance,
 * so successive messages are decoded with one instance, and a separate encoder and decoder stay in
 * step by seeing the same sequence. Tests that depend on number formatting switch the thread to a
 * comma-decimal culture and restore it in finally. The last test uses reflection to reach
 * FixConnector's private members and feed it a socket that the far side has closed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using CyleVia.Coding;
using CyleVia.Connection;
using CyleVia.Model;
using CyleVia.Model.Builders;
using CyleVia.Model.Connectivity;
using CyleVia.Model.Stock;
using CyleVia.Model.Stock.Objectizers;
using Xunit;

namespace Tests.AdapterTests
{
    public class FixFastTests
    {
        [Fact]
        public void NewOrderEncodesAndParsesBack()
        {
            var time = new DateTime(2024, 3, 5, 10, 0, 0);
            var builder = new NewOrderBuilder
            {
                SenderComputerID = "TRADER", TargetComputerID = "MFIX", MessageSequenceNumber = 7, SendingTime = time,
                ClOrderID = "42", Symbol = "SBER", Side = NewOrderBuilder.SIDE_BUY, OrderType = NewOrderBuilder.OT_LIMIT,
                OrderQuantity = 10, TransactTime = time, TradingSessionIDs = new List<string> { "TQBR" },
                Parties = new List<NewOrderBuilder.Party>
                {
                    new NewOrderBuilder.Party { PartyID = "A1", PartyIDSource = "D", PartyRole = 3 },
                    new NewOrderBuilder.Party { PartyID = "B2", PartyIDSource = "D", PartyRole = 12 }
                }
            };
            // Build yields a message and FixEncode its wire bytes, so parsing those bytes back
            // checks both directions at once.
            var bytes = builder.Build().FixEncode();

            var msg = FixMessage.Parse(bytes);
            // FIX tags in order: message type (D, new order), target, sequence number, sending
            // time as yyyyMMdd-HH:mm:ss.fff, client order id, symbol, side (buy is "1"), quantity
            // and trading session.
            Assert.Equal(new[] { "D", "MFIX", "7", "20240305-10:00:00.000", "42", "SBER", "1", "10", "TQBR" },
                new[] { 35, 56, 34, 52, 11, 55, 54, 38, 336 }.Select(msg.GetValue));
            // Repeating party groups keep their order, so both party ids appear as given.
            var parties = msg.Fields.Where(f => f.Tag == FixTags.PARTY_ID).Select(f => f.Value).ToList();
            Assert.Equal(new object[] { "A1", "B2" }, parties);
            // The checksum is the byte sum of everything before the final "10=xxx<SOH>" field (7
            // bytes), modulo 256, in three digits: a sum of 1234 gives 1234 mod 256 = 210, "210",
            // and a sum of 5 gives "005".
            var body = bytes.Take(bytes.Length - "10=xxx\u0001".Length).Sum(b => b);
            Assert.Equal((body % 256).ToString("000"), msg.GetValue(FixTags.CHECKSUM));
        }

        [Fact]
        public void FastTemplateDecodesDatagramOfTwoMessages()
        {
            // Templates are loaded once; the instance then keeps the previous values that copy and
            // delta fields need.
            var fast = new Fast();
            fast.LoadFromXml("<template name=\"X-OLR\" id=\"5\">" +
                             "<copy name=\"Symbol\" id=\"55\" type=\"string\"/>" +
                             "<delta name=\"Price\" id=\"270\" type=\"int64\"/>" +
                             "<default name=\"Action\" id=\"279\" type=\"uint32\" value=\"0\"/>" +
                             "<const name=\"Market\" id=\"207\" type=\"string\" value=\"MOEX\"/>" +
                             "</template>");
            // номер сообщения, карта присутствия, номер шаблона, поля
            var datagram = new byte[]
            {
                1, 0, 0, 0, 0xC0, 0x85, 0x53, 0x42, 0x45, 0xD2, 0x7A, 0x81,
                2, 0, 0, 0, 0xA0, 0x85, 0x85, 0x82
            };

            fast.Decode(datagram, 0, datagram.Length);
            var messages = new List<FixMessage>();
            // MarkOfMessages returns true while a decoded message is waiting and gives its number,
            // and Next returns that message; the numbers must run 1, 2.
            while (fast.MarkOfMessages(out var msgId))
            {
                Assert.Equal((ulong)messages.Count + 1, msgId);
                messages.Add(fast.Next());
            }

            Assert.Equal(2, messages.Count);
            // The const field is not read from the bytes; its value comes from the template.
            Assert.Equal(new[] { "SBER", "250", "0", "MOEX" }, new[] { 55, 270, 279, 207 }.Select(messages[0].GetValue));
            // copy повторяет прежний код, delta прибавляет 5, default приходит значением
            Assert.Equal(new[] { "SBER", "255", "2", "MOEX" }, new[] { 55, 270, 279, 207 }.Select(messages[1].GetValue));
            // The message type is the template id, 5.
            Assert.Equal(5, messages[1].MsgType);
        }

        [Fact]
        public void FastTemplatesLoadFromFileWithDeclarationAndRoot()
        {
            var fast = new Fast();
            fast.LoadFromXml("<?xml version=\"1.0\"?><templates>" +
                             "<template name=\"A\" id=\"1\"/><template name=\"B\" id=\"2\"/></templates>");
            // The XML declaration and the templates root are accepted, and templates are kept in
            // file order.
            Assert.Equal(new[] { 1, 2 }, fast.Tpls.Select(t => t.Id));
        }

        [Fact]
        public void FastDecimalPriceUnderCommaCulture()
        {
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // ru-RU writes decimals with a comma, so a parse of the template's "1.5" that followed
            // the thread culture would not give 1.5.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("ru-RU");
            try
            {
                var fast = new Fast();
                fast.LoadFromXml("<template name=\"P\" id=\"5\"><default name=\"Action\" id=\"279\" type=\"uint32\" value=\"0\"/>" +
                                 "<delta name=\"Price\" id=\"270\" type=\"decimal\" value=\"1.5\"/></template>");
                // карта присутствия, номер шаблона, дельта +1
                var msg = fast.Decode(new byte[] { 0x80, 0x85, 0x81 });
                // The template value 1.5 plus the delta of 1 gives 2.5, which the objectizer reads
                // into MarketDataIncrement.Price.
                Assert.Equal(2.5m, ((MarketDataIncrement)new MarketDataIncrementOlrCurrObjectizer().ParseObject(msg)).Price);
            }
            finally
            {
                // Restores the culture so later tests on this thread are not affected.
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void CancelRequestCarriesOriginalOrderId()
        {
            // Tag 41 carries the client order id of the order to cancel.
            Assert.Equal("42", new OrderCancelRequestBuilder { OrigClOrderID = "42" }.Build().GetValue(41));
        }

        [Fact]
        public void OrderPricesUseDotUnderCommaCulture()
        {
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("ru-RU");
            try
            {
                // The decimal price and the double cash quantity must both be written with a dot
                // whatever the culture.
                var order = new NewOrderBuilder { Price = 1.5m, CashOrderQuantity = 2.5 }.Build();
                // Tags 44 and 152 carry the two values; tag 423 was not set and must be absent,
                // read as null.
                Assert.Equal(new[] { "1.5", "2.5", null }, new[] { 44, 152, 423 }.Select(order.GetValue));
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void NetworkConfigurationReadsReceiverAndFeeds()
        {
            // Channels are indexed by their id; each connection has a receiver type and feeds A
            // and B with their own address and port.
            var conf = Configuration.LoadFromXml("<configuration environment=\"test\" updated=\"1\"><channel id=\"OLR\">" +
                "<connection id=\"X\"><receiver><type>Incremental</type><typeName>T</typeName><protocol>UDP</protocol></receiver>" +
                "<feedA><feed><ip>ipA</ip><port>1</port></feed></feedA><feedB><feed><ip>ipB</ip><port>2</port></feed></feedB>" +
                "</connection></channel></configuration>");
            var cx = Assert.Single(conf["OLR"].Connections);
            Assert.Equal(new[] { "Incremental", "ipA", "ipB" }, new[] { cx.Type, cx.FeedA.Ip, cx.FeedB.Ip });
        }

        /// <summary>
        /// The same template as in the datagram test, used here by the encode/decode test.
        /// </summary>
        private const string Template = "<template name=\"X-OLR\" id=\"5\">" +
                                        "<copy name=\"Symbol\" id=\"55\" type=\"string\"/>" +
                                        "<delta name=\"Price\" id=\"270\" type=\"int64\"/>" +
                                        "<default name=\"Action\" id=\"279\" type=\"uint32\" value=\"0\"/>" +
                                        "<const name=\"Market\" id=\"207\" type=\"string\" value=\"MOEX\"/>" +
                                        "</template>";

        /// <summary>
        /// Builds a message from alternating tag and value arguments; each tag must be a boxed int,
        /// and an odd count throws on the missing last value.
        /// </summary>
        private static FixMessage Message(params object[] tagsAndValues)
        {
            var msg = new FixMessage();
            for (var i = 0; i < tagsAndValues.Length; i += 2)
                msg.AddTuple((int)tagsAndValues[i], tagsAndValues[i + 1]);
            return msg;
        }

        [Fact]
        public void FastEncodedMessagesDecodeBackWithTheSameFields()
        {
            var encoder = new Fast();
            encoder.LoadFromXml(Template);
            // A separate decoder with its own state; it stays in step with the encoder only
            // because both see the same messages in the same order.
            var decoder = new Fast();
            decoder.LoadFromXml(Template);

            // The price goes from 250 to 255, so the second message can carry it as a delta of 5
            // against the first.
            var first = decoder.Decode(encoder.Encode("X-OLR", Message(55, "SBER", 270, "250", 279, "2")));
            // без действия поле default берет значение шаблона
            var second = decoder.Decode(encoder.Encode("X-OLR", Message(55, "GAZP", 270, "255")));

            Assert.Equal(new[] { "SBER", "250", "2", "MOEX" }, new[] { 55, 270, 279, 207 }.Select(first.GetValue));
            // The default field left out of the second message decodes as the template's 0, and
            // the const field is filled in on decoding in both messages.
            Assert.Equal(new[] { "GAZP", "255", "0", "MOEX" }, new[] { 55, 270, 279, 207 }.Select(second.GetValue));
        }

        [Fact]
        public void MassCancelPartyCountComesBeforeItsParties()
        {
            var msg = new OrderMassCancelRequestBuilder
            {
                ClOrderID = "42",
                MassCancelRequestType = OrderMassCancelRequestBuilder.MCRT_ALL,
                Parties = new List<OrderMassCancelRequestBuilder.Party>
                {
                    new OrderMassCancelRequestBuilder.Party { PartyID = "A1", PartyIDSource = "D", PartyRole = 3 },
                    new OrderMassCancelRequestBuilder.Party { PartyID = "B2", PartyIDSource = "D", PartyRole = 12 }
                }
            }.Build();

            var tags = msg.Fields.Select(f => f.Tag).ToList();
            // The group count must come first, followed directly by the six party fields, each
            // party in ID, source, role order.
            var count = tags.IndexOf(FixTags.NUMBER_OF_PARTY_IDS);
            Assert.Equal("2", msg.GetValue(FixTags.NUMBER_OF_PARTY_IDS));
            Assert.Equal(new[] { FixTags.PARTY_ID, FixTags.PARTY_ID_SOURCE, FixTags.PARTY_ROLE, FixTags.PARTY_ID, FixTags.PARTY_ID_SOURCE, FixTags.PARTY_ROLE },
                tags.Skip(count + 1).Take(6));
        }

        [Fact]
        public void MassCancelRequestCarriesItsMessageType()
        {
            // "q" is the FIX message type of an order mass cancel request.
            Assert.Equal("q", new OrderMassCancelRequestBuilder { MassCancelRequestType = OrderMassCancelRequestBuilder.MCRT_ALL }
                .Build().GetValue(FixTags.MSG_TYPE));
        }

        [Fact]
        public void FixConnectionClosedByExchangeIsDestroyed()
        {
            // Port 0 lets the system pick a free port, which is read back from LocalEndpoint.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            try
            {
                var config = new FixConnectorConfig();
                var connector = new FixConnector(config);
                // FixConnection is not public, so it is created by reflection with stock type,
                // connection type and config, then added to the connector's private _conns list.
                var conn = Activator.CreateInstance(typeof(FixConnector).Assembly.GetType("CyleVia.Connection.FixConnection"),
                    FixConnector.StockTypes.CURR, FixConnector.ConnectionTypes.MFIX_TRADE, config);
                var tcp = (TcpClient)conn.GetType().GetProperty("TcpClient").GetValue(conn);
                tcp.Connect(IPAddress.Loopback, ((IPEndPoint)listener.LocalEndpoint).Port);
                ((System.Collections.IList)typeof(FixConnector).GetField("_conns", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(connector)).Add(conn);

                // биржа закрывает соединение: сокет читается, но данных нет
                listener.AcceptTcpClient().Close();
                // Poll waits up to 5,000,000 µs (5 s); a socket that is readable but has no data
                // means the peer closed it.
                Assert.True(tcp.Client.Poll(5000000, SelectMode.SelectRead));
                // The private input handler is called directly with that socket, and reading no
                // data must mark the connection destroyed.
                typeof(FixConnector).GetMethod("ProcessInput", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(connector, new object[] { tcp.Client });

                Assert.True((bool)conn.GetType().GetProperty("Destroyed").GetValue(conn));
            }
            finally
            {
                // Stopping the listener frees the port even when an assertion fails.
                listener.Stop();
            }
        }
    }
}
