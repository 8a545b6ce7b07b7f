namespace cynolor.Controls.Enums
{
    public enum LicenseType
    {
        /// <summary>
        /// Undefined is the only value. It is 0, so it is also the default of any unset field.
        /// </summary>
        Undefined
    }
}
