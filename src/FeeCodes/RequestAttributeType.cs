namespace CalbeRo.FeeCodes
{
    /// <summary>
    /// Attribute that AttributeService returns to the page.
    /// </summary>
    public enum RequestAttributeType
    {
        INVOICEAPPRENAME
    }
}
