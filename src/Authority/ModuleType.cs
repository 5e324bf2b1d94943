namespace CalbeRo.Authority
{
    /// <summary>
    /// Screen whose records UserAuthorityManage.GetVisibleRangeSql limits to the user's range.
    /// </summary>
    public enum ModuleType
    {
        OPSEAEFEE,
        FEEAUDIT,
        INVOICEAPPSEARCH,
        INVOICEIMPORT,
        INVOICEMAKEOUT,
        INVOICEAPPLIST,
        PAYSETTLELIST,
        PAYSETTLESEARCH,
        PAYSETTLEAPPSEARCH,
        RECVSETTLESEARCH,
        RECVSETTLEAPPSEARCH,
        PAYSETTLEAPPLIST,
        RECVSETTLELIST,
        SEAEORDERLIST,
        OPSEAELIST,
        OPSEAILIST,
        OPSEANLIST,
        RECVFEE,
        PAYFEE,
        SEAIRECVFEE,
        SEAIPAYFEE,
        SEANRECVFEE,
        SEANPAYFEE,
        WMSOUTLIST,
        WMSOUTRECVFEE,
        WMSOUTPAYFEE
    }
}
