using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using Adapter;
using Adapter.TransaqConnector;
using Adapter.TransaqConnector.Model;
using Adapter.TransaqConnector.Model.BaseTransaqCalss;
using BelbeNor;
using CyleVia.Coding;
using CyleVia.Model;
using CyleVia.Model.Builders;
using Xunit;

namespace Tests.AdapterTests
{
    public class FastPartTests
    {
        private const string Template = "<template name=\"X-OLR\" id=\"5\">" +
                                        "<copy name=\"Symbol\" id=\"55\" type=\"string\"/>" +
                                        "<delta name=\"Price\" id=\"270\" type=\"int64\"/>" +
                                        "<default name=\"Action\" id=\"279\" type=\"uint32\" value=\"0\"/>" +
                                        "<const name=\"Market\" id=\"207\" type=\"string\" value=\"MOEX\"/>" +
                                        "</template>";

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
            var decoder = new Fast();
            decoder.LoadFromXml(Template);

            var first = decoder.Decode(encoder.Encode("X-OLR", Message(55, "SBER", 270, "250", 279, "2")));
            // без действия поле default берет значение шаблона
            var second = decoder.Decode(encoder.Encode("X-OLR", Message(55, "GAZP", 270, "255")));

            Assert.Equal(new[] { "SBER", "250", "2", "MOEX" }, new[] { 55, 270, 279, 207 }.Select(first.GetValue));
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
            var count = tags.IndexOf(FixTags.NUMBER_OF_PARTY_IDS);
            Assert.Equal("2", msg.GetValue(FixTags.NUMBER_OF_PARTY_IDS));
            Assert.Equal(new[] { FixTags.PARTY_ID, FixTags.PARTY_ID_SOURCE, FixTags.PARTY_ROLE, FixTags.PARTY_ID, FixTags.PARTY_ID_SOURCE, FixTags.PARTY_ROLE },
                tags.Skip(count + 1).Take(6));
        }

        [Fact]
        public void MassCancelRequestCarriesItsMessageType()
        {
            Assert.Equal("q", new OrderMassCancelRequestBuilder { MassCancelRequestType = OrderMassCancelRequestBuilder.MCRT_ALL }
                .Build().GetValue(FixTags.MSG_TYPE));
        }

        [Fact]
        public void TransaqFuturesInstrumentIsAddedWithItsOwnBoardParameters()
        {
            TxmlConnectorStandIn.Build();
            var item = new TrConItem { Name = "tr1", Login = "user", Password = "pass", IP = "127.0.0.1", Port = 3900 };
            var trCon = (TransaqConnectorClass)new AllTerminals(null).AddTerminal(item);
            Assert.True(trCon.Connect());
            trCon.OConn.RaiseNewDataEvent("<securities><security secid=\"7\" active=\"true\"><seccode>SiM4</seccode><board>FUT</board>" +
                "<market>4</market><shortname>Si-6.24</shortname><decimals>2</decimals><minstep>1</minstep><lotsize>1</lotsize>" +
                "<point_cost>1</point_cost><sectype>FUT</sectype></security></securities>");

            var handler = typeof(TrConItem).GetProperty("Handler", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(item);
            var list = new List<AllInstrForTrwModel>();
            handler.GetType().GetMethod("AddInstrToAll", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(handler,
                new object[] { new CurrentParamModelTrCon { Seccode = "SiM4", ClassCode = "FUT" }, list, new ObservableCollection<AvalibleInstrumentsModel>() });

            var added = Assert.Single(list);
            Assert.Equal("FUT", added.ClassCode);
            Assert.Equal(2, added.Decimals);
        }
    }
}
