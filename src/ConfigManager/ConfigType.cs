namespace CalbeRo.ConfigManager
{
    /// <summary>
    /// Configuration that ConfigManager.GetConfigInfo reads.
    /// </summary>
    public enum ConfigType
    {
        INVOICECONFIG,
        USERSETTING
    }
}
