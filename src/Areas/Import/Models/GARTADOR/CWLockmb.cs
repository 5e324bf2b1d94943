/*
 * Adds settlement and payment-timing fields to the XXHmb base as plain string properties. The
 * JsonObject attribute makes Newtonsoft serialize every public property. ACCDATE and
 * ContractStatus carry ModelDBAttribute, while Paydate and Prepaydate do not.
 */
using HcUtility.Core;

namespace CalbeRo.Areas.Import.Models.GARTADOR
{
    /// <summary>
    /// 财务结算模块
    /// </summary>
    [Newtonsoft.Json.JsonObject]
    public class CWLockmb : XXHmb
    {

        private string _ACCDATE = string.Empty;
        /// <summary>
        /// 结算时间
        /// </summary>
        [ModelDBAttribute()]
        public string ACCDATE
        {
            get { return _ACCDATE; }
            set { _ACCDATE = value; }
        }

        private string _ContractStatus = string.Empty;
        /// <summary>
        /// 截关状态
        /// </summary>
        [ModelDBAttribute()]
        public string ContractStatus
        {
            get { return _ContractStatus; }
            set { _ContractStatus = value; }
        }

        /// <summary>
        /// 标记为后付时间，注意：不管是后付还是后付+前付的申请，只要勾选后付，就把那个时间传给wms。
        /// </summary>
        public string Paydate
        {
            // Paydate and Prepaydate are independent. Setting one never fills or clears the other,
            // so a request marked both ways holds two separate values.
            get { return _Paydate; }
            set { _Paydate = value; }
        }
        private string _Paydate = string.Empty;

        /// <summary>
        /// 标记为前付时间
        /// </summary>
        public string Prepaydate
        {
            get { return _Prepaydate; }
            set { _Prepaydate = value; }
        }
        private string _Prepaydate = string.Empty;
    }
}
