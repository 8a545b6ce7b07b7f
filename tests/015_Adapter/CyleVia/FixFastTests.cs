using System;
using System.Collections.Generic;
using System.Linq;
using CyleVia.Coding;
using CyleVia.Model;
using CyleVia.Model.Builders;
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
            var bytes = builder.Build().FixEncode();

            var msg = FixMessage.Parse(bytes);
            Assert.Equal(new[] { "D", "MFIX", "7", "20240305-10:00:00.000", "42", "SBER", "1", "10", "TQBR" },
                new[] { 35, 56, 34, 52, 11, 55, 54, 38, 336 }.Select(msg.GetValue));
            var parties = msg.Fields.Where(f => f.Tag == FixTags.PARTY_ID).Select(f => f.Value).ToList();
            Assert.Equal(new object[] { "A1", "B2" }, parties);
            var body = bytes.Take(bytes.Length - "10=xxx\u0001".Length).Sum(b => b);
            Assert.Equal((body % 256).ToString("000"), msg.GetValue(FixTags.CHECKSUM));
        }

        [Fact]
        public void FastTemplateDecodesDatagramOfTwoMessages()
        {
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
            while (fast.MarkOfMessages(out var msgId))
            {
                Assert.Equal((ulong)messages.Count + 1, msgId);
                messages.Add(fast.Next());
            }

            Assert.Equal(2, messages.Count);
            Assert.Equal(new[] { "SBER", "250", "0", "MOEX" }, new[] { 55, 270, 279, 207 }.Select(messages[0].GetValue));
            // copy повторяет прежний код, delta прибавляет 5, default приходит значением
            Assert.Equal(new[] { "SBER", "255", "2", "MOEX" }, new[] { 55, 270, 279, 207 }.Select(messages[1].GetValue));
            Assert.Equal(5, messages[1].MsgType);
        }
    }
}
