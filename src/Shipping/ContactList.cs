namespace CalbeRo.Shipping
{
    /// <summary>
    /// Columns of the contact list grid, by their field names.
    /// </summary>
    public enum ContactList
    {
        SHOWNAME,
        TEL,
        EMAIL,
        ISFINANCIALSTAFF,
        ISOPERATOR,
        ISSALEMAN,
        ISOTHER,
        ISSTOP,
        MODIFIEDUSER,
        MODIFIEDTIME
    }
}
