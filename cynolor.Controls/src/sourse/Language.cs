namespace cynolor.Controls.sourse
{
    /// <summary>
    /// This class has no members, so an instance carries no data.
    /// </summary>
    public class Language
    {
    }
}
