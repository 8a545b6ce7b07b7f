// Stand-in for the SMS gateway (send.php with login, psw, phones, mes): keeps each message it is
// asked to send and answers with the number of messages and the message id.
using System.Collections.Generic;
using System.Collections.Specialized;

namespace LocalServers
{
    public class SmsGateway : HttpStandIn
    {
        /// <summary>Messages sent: "login phones mes".</summary>
        public List<string> Sent { get; } = new List<string>();

        protected override string Answer(string path, NameValueCollection query)
        {
            if (!path.EndsWith("/send.php"))
                return null;
            if (string.IsNullOrEmpty(query["login"]) || string.IsNullOrEmpty(query["phones"]))
                return "ERROR = 1 (parameters error)";
            Sent.Add(query["login"] + " " + query["phones"] + " " + query["mes"]);
            return "OK - 1 SMS, ID - " + Sent.Count;
        }
    }
}
