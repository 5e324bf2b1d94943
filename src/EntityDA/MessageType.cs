namespace CalbeRo.EntityDA
{
    /// <summary>
    /// Kind of a user message; the number is what the message table's TYPE column holds.
    /// </summary>
    public enum MessageType
    {
        NULL = 0,
        FEEAUDIT = 1,
        FEEPAY = 2,
        FEEPAYAPP = 3,
        INVOICE = 4,
        INVOICEAPP = 5,
        BLISSUESUR = 6,
        FEEAUDITPASS = 7,
        FEEAUDITREJECT = 8,
        FEEMODIFY = 9,
        SEAORDERAUDIT = 10,
        BLISSUEPUT = 11,
        CRMInfoFaqInfo = 12
    }
}
