using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Mail;
using Adapter.Config;
using BelbeNor.CommonSettings;
using BelbeNor.CommonSettings.Notice;
using BelbeNor.CommonSettings.TimeLimit;
using Ets.Model.DataModel.NoticeSettingsModel.MusicSignalModels;
using Ets.Service.Provider;
using NLog;

namespace TerminalZenravo.Logik
{
    /// <summary>
    /// Рассылка уведомлений терминала (AllTerminals.OnAlertSignals) по настройкам уведомлений:
    /// почта, SMS, Telegram, звук, сообщение и файл сигналов
    /// </summary>
    public class NoticeSender
    {
        private static readonly Logger LogError = LogManager.GetLogger("LogError");

        private readonly NoticeSetting _setting;

        public NoticeSender(NoticeSetting setting)
        {
            _setting = setting;
        }

        /// <summary>
        /// Звук уведомления (путь к файлу) и сообщение уведомления (заголовок, текст) выводит главное окно
        /// </summary>
        public event Action<string> OnSound;
        public event Action<string, string> OnMessage;

        /// <summary>
        /// Уведомление типа typeNotice уходит по каждому каналу, включенному для этого типа, даже если
        /// другой канал не сработал (его ошибка пишется в журнал ошибок); файл сигналов пишется для всех типов
        /// </summary>
        public void Send(string typeNotice, NoticeModel notice)
        {
            string text = $"{typeNotice}: {notice.Time} {notice.NameRobot} {notice.Symbol} {notice.Operation} {notice.Price} {notice.Comment}";
            var channels = _setting.SettingNoticesModels?.FirstOrDefault(s => s.Name == typeNotice);
            if (channels != null)
            {
                if (channels.IsByMail)
                    Try("почта", () => SendMail(_setting.EmailNoticeSet, typeNotice, text));
                if (channels.IsBySms)
                    Try("SMS", () => WebRequestEts.SendRequest(Properties.Settings.Default.SmsGatewayUrl, _setting.SmsNoticeSet.Login,
                        _setting.SmsNoticeSet.Password, _setting.SmsNoticeSet.NumberPhone, text, response =>
                        {
                            if (!response.StartsWith("OK"))
                                LogError.Error("Уведомление " + typeNotice + ", SMS: " + response);
                        }));
                var bot = _setting.TelegramNoticeSet;
                if (channels.IsByTelegram)
                    Try("Telegram", () => BelbeNor.CommonSettings.TelegramBot.SendingMessage.SendMessageTelegrammBot(false, bot.Token, bot.ChatId, text, typeNotice,
                        bot.UseProxy, bot.Ip, bot.Port, bot.Login, bot.Password));
                string sound = GetSoundPath(typeNotice);
                if (channels.IsBySound && sound != "")
                    Try("звук", () => OnSound?.Invoke(sound));
                if (channels.IsByMessage)
                    Try("сообщение", () => OnMessage?.Invoke(typeNotice, text));
            }

            var txt = _setting.TxtNoticeSet;
            if (txt != null && txt.IsWriteSignalToFile)
                Try("файл сигналов", () => File.AppendAllText(Path.Combine(txt.PathToSave, "Signals.txt"), FormatSignal(txt, notice) + Environment.NewLine));

            void Try(string channel, Action send)
            {
                try
                {
                    send();
                }
                catch (Exception ex)
                {
                    LogError.Error(ex, "Уведомление " + typeNotice + ", " + channel);
                }
            }
        }

        /// <summary>
        /// Файл звука, выбранный на странице звуков для этого типа уведомлений ("" - звук не выбран)
        /// </summary>
        private static string GetSoundPath(string typeNotice)
        {
            PathSetting signal = null;
            if (typeNotice == ConfigTermins.NoticeConnect) signal = ConnectionSignal.Default;
            else if (typeNotice == ConfigTermins.NoticeDisconnect) signal = DisconnectionSignal.Default;
            else if (typeNotice == ConfigTermins.NoticeOpenPoz) signal = OpenPosTransactionSignal.Default;
            else if (typeNotice == ConfigTermins.NoticeClosePoz) signal = ClosePosTransactionSignal.Default;
            else if (typeNotice == ConfigTermins.NoticeChangeOrder) signal = ChangeOrderSignal.Default;
            else if (typeNotice == ConfigTermins.NoticeSignalFromScript) signal = ScriptSignalSignal.Default;
            else if (typeNotice == ConfigTermins.NoticeTransaction) signal = TransactionEndSignal.Default;
            return signal != null && signal.Path == FolderType.PathToFile ? signal.PathFile : "";
        }

        private static void SendMail(EmailNotice mail, string subject, string text)
        {
            using (var smtp = new SmtpClient(mail.MailServer, mail.MailPort)
            {
                Credentials = new NetworkCredential(mail.MailFrom, mail.MailPassword),
                EnableSsl = mail.UseSsl
            })
            using (var message = new MailMessage(mail.MailFrom, mail.MailTo, subject, text))
            {
                smtp.Send(message);
            }
        }

        /// <summary>
        /// Формат сигнала, в котором теги заменены значениями уведомления
        /// </summary>
        public static string FormatSignal(TxtxNoticeModel txt, NoticeModel notice)
        {
            return (txt.Tag ?? Enumerable.Empty<string>()).Aggregate(txt.FormatSignal ?? "", (current, tag) => current.Replace(tag, GetValue(tag, notice)));
        }

        private static string GetValue(string tag, NoticeModel notice)
        {
            if (tag == Tag.R_ACTION.GetEnumDescription()) return notice.Operation;
            if (tag == Tag.R_DIR.GetEnumDescription()) return notice.Direction;
            if (tag == Tag.R_STRATEGY.GetEnumDescription()) return notice.NameStrategy;
            if (tag == Tag.R_PRICE.GetEnumDescription()) return notice.Price;
            if (tag == Tag.R_SYMBOL.GetEnumDescription()) return notice.Symbol;
            if (tag == Tag.R_DATE.GetEnumDescription()) return notice.Time.ToShortDateString();
            if (tag == Tag.R_TIME.GetEnumDescription()) return notice.Time.ToLongTimeString();
            return "";
        }
    }
}
