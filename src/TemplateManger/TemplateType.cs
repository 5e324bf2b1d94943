namespace CalbeRo.TemplateManger
{
    /// <summary>
    /// Template that TemplateManager.GetConfigInfo reads.
    /// </summary>
    public enum TemplateType
    {
        INVOICECONFIG
    }
}
