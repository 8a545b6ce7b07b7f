namespace cynolor.Controls.Adapters.Enums
{
    /// <summary>
    /// GET is 0, so an unset RequestMethod field means GET.
    /// </summary>
    public enum RequestMethod
    {
        GET,
        PUT
    }
}
