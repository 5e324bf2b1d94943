namespace CalbeRo.UserSettings
{
    /// <summary>
    /// Kind of grid template read from the user's folder.
    /// </summary>
    public enum GridType
    {
    }
}
