/*
 * A slim bill-head model for the edit page of a payment application, pointed at
 * ch_fee_payapplication and exposing only BILLNO and REMARK. Unlike the full model on the same
 * table, it uses BILLNO as its IsPrimary IDENTITY key, names BILLNO as its bill-number field, and
 * gives an empty time-mark field name.
 */
namespace CalbeRo.Areas.Account.Models.Chfee_Payapplication
{
    using Newtonsoft.Json;

    /// <summary>
    /// 修改页面需要的字段
    /// </summary>
    [JsonObject]
    public class ChPayApp_Edit : HcUtility.Core.ModelObjectBillHead
    {
        public ChPayApp_Edit()
            : base()
        {
            this.TableName = "ch_fee_payapplication";
        }
        public override string GetTimeMarkFieldName()
        {
            return "";
        }

        public override string GetBillNoFieldName()
        {
            return "BILLNO";
        }
        /// <summary>
        /// Reads "*" until a real bill number is set.
        /// </summary>
        private string _billno = "*";
        [HcUtility.Core.ModelDB(IsPrimary = true, MDBType = HcUtility.Core.ModelDBOprationType.IDENTITY)]
        public string BILLNO { get { return _billno; } set { _billno = value; } }


        private string _remark;
        [HcUtility.Core.ModelDB()]
        public string REMARK { get { return _remark; } set { _remark = value; } }

    }
}
