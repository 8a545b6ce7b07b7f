using System.Linq;
using CyleVia.Coding;
using CyleVia.Model;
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
    }
}
