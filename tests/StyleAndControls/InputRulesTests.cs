using StyleAndControls.Controls;
using Xunit;

public class InputRulesTests
{
    [Fact]
    public void NumericBoxTakesDigitsAndOneSeparatorOnlyWhenDouble()
    {
        // A comma counts as a decimal separator only when the second argument allows fractions. A
        // second separator, a minus sign or a letter is always refused.
        Assert.True(InputRules.IsDigitText("12,5", true));
        Assert.False(InputRules.IsDigitText("12,5", false));
        Assert.False(InputRules.IsDigitText("1.2.3", true));
        Assert.False(InputRules.IsDigitText("-1", true));
        Assert.False(InputRules.IsDigitText("1a", true));
    }

    [Fact]
    public void TimeMaskFillsSlotsAndRejectsWrongHoursAndMinutes()
    {
        int caret = 0;
        // The caret skips the colon slot. After the digits 0, 9 and 3 the text is "09:3" and the
        // caret is at 4.
        var text = InputRules.PutTimeDigit(InputRules.EmptyTime, ref caret, '0');
        text = InputRules.PutTimeDigit(text, ref caret, '9');
        text = InputRules.PutTimeDigit(text, ref caret, '3');
        Assert.Equal("09:3", text);
        Assert.Equal(4, caret);
        int hour = 0, minute = 3;
        // Null means the digit is refused: 3 cannot open an hour, and 7 cannot open the minutes at
        // caret 3.
        Assert.Null(InputRules.PutTimeDigit(InputRules.EmptyTime, ref hour, '3'));
        Assert.Null(InputRules.PutTimeDigit("09:", ref minute, '7'));
        // Clearing the last minute digit leaves the colon in place. Clearing index 0 and then
        // index 1 of "09:" gives the empty mask back.
        Assert.Equal("09:", InputRules.ClearTimeDigit("09:3", 3));
        Assert.Equal(InputRules.EmptyTime, InputRules.ClearTimeDigit(InputRules.ClearTimeDigit("09:", 0), 1));
    }

    [Fact]
    public void NameBoxAndPositiveIntegerRejectWhatCannotStand()
    {
        Assert.True(InputRules.IsName("Робот 1"));
        Assert.False(InputRules.IsName("a/b"));
        Assert.True(InputRules.IsInt32Greater0("15"));
        Assert.False(InputRules.IsInt32Greater0("0"));
        Assert.False(InputRules.IsInt32Greater0("99999999999"));
    }
}
