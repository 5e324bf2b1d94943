/*
 * Codes are fixed at 1 to 5, so stored values depend on these numbers and not on member order.
 */
namespace CalbeRo.Settlements
{
    /// <summary>
    /// 结算方式(ch_fee_settlement.SETTLETYPE)
    /// </summary>
    public enum EFeeSettleType
    {
        CASH = 1,
        INVOICE = 2,
        WIRE = 3,
        TRANSFER = 4,
        ACCEPTANCE = 5
    }
}
