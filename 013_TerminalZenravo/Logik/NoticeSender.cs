using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Mail;
using BelbeNor.CommonSettings;
using BelbeNor.CommonSettings.Notice;
using BelbeNor.CommonSettings.TimeLimit;

namespace TerminalZenravo.Logik
{
    /// <summary>
    /// Рассылка уведомлений терминала (AllTerminals.OnAlertSignals) по настройкам уведомлений:
    /// почта, SMS, Telegram и файл сигналов
    /// </summary>
    public class NoticeSender
    {
        private readonly NoticeSetting _setting;

        public NoticeSender(NoticeSetting setting)
        {
            _setting = setting;
        }

        /// <summary>
        /// Уведомление типа typeNotice уходит по каналам, включенным для этого типа; файл сигналов
        /// пишется для всех типов
        /// </summary>
        public void Send(string typeNotice, NoticeModel notice)
        {
            string text = $"{typeNotice}: {notice.Time} {notice.NameRobot} {notice.Symbol} {notice.Operation} {notice.Price} {notice.Comment}";
            var channels = _setting.SettingNoticesModels?.FirstOrDefault(s => s.Name == typeNotice);
            if (channels != null)
            {
                if (channels.IsByMail)
                    SendMail(_setting.EmailNoticeSet, typeNotice, text);
                if (channels.IsBySms)
                    WebRequestEts.SendRequest(Properties.Settings.Default.SmsGatewayUrl, _setting.SmsNoticeSet.Login,
                        _setting.SmsNoticeSet.Password, _setting.SmsNoticeSet.NumberPhone, text, response => { });
                if (channels.IsByTelegram)
                    new TelegramMethod(_setting.TelegramNoticeSet.Token).SendMessage(text, _setting.TelegramNoticeSet);
            }

            var txt = _setting.TxtNoticeSet;
            if (txt != null && txt.IsWriteSignalToFile)
                File.AppendAllText(Path.Combine(txt.PathToSave, "Signals.txt"), FormatSignal(txt, notice) + Environment.NewLine);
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
