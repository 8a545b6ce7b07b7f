// Stand-in for the Telegram Bot API (/bot<token>/getMe, /bot<token>/sendMessage): keeps the
// messages sent to each chat and answers as the Bot API does.
using System.Collections.Generic;
using System.Collections.Specialized;
using Newtonsoft.Json;

namespace LocalServers
{
    public class TelegramApi : HttpStandIn
    {
        /// <summary>Messages sent: (token, chat id, text).</summary>
        public List<(string Token, string ChatId, string Text)> Sent { get; } = new List<(string, string, string)>();

        protected override string Answer(string path, NameValueCollection query)
        {
            string[] parts = path.Trim('/').Split('/');
            if (parts.Length != 2 || !parts[0].StartsWith("bot"))
                return null;
            string token = parts[0].Substring(3);
            switch (parts[1])
            {
                case "getMe":
                    return JsonConvert.SerializeObject(new { ok = true, result = new { id = token.GetHashCode(), is_bot = true, username = "bot" } });
                case "sendMessage":
                    Sent.Add((token, query["chat_id"], query["text"]));
                    return JsonConvert.SerializeObject(new { ok = true, result = new { message_id = Sent.Count, chat = new { id = query["chat_id"] }, text = query["text"] } });
            }
            return null;
        }
    }
}
