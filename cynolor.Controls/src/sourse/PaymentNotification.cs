/*
 * Plain data for one payment notice: two message texts and two day counts, unchecked.
 */
namespace cynolor.Controls.sourse
{
    public class PaymentNotification
    {
        public string Message { get; set; }

        public string SecureMessage { get; set; }

        public int Days { get; set; }

        public int DaysAfter { get; set; }

    }
}
