namespace CalbeRo.Attributes
{
    /// <summary>
    /// Level an attribute is looked up at by AttributeManage.
    /// </summary>
    public enum AttributeType
    {
        COMPANYATTRIBUTE,
        DEPARTMENT,
        PERSONAL
    }
}
