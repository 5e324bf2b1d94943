/*
 * Describes one payment-request record stored in the ch_fee_do table as a set of plain string
 * properties that the model base class reads and writes. The constructor fixes the table name, Gid
 * is flagged as the primary key, and GetBillNoFieldName reports which field holds the bill number.
 */
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.MvcShipping.Models.MsChFee
{
    /// <summary>
    /// 请款单信息
    /// </summary>
    [JsonObject]
    public class MsChFeeDo : ModelObjectBillBody
    {
        /// <summary>
        /// Setting TableName here means every instance carries the table name before any property
        /// is assigned, including one that Newtonsoft creates during deserialization.
        /// </summary>
        public MsChFeeDo()
            : base()
        {
            base.TableName = "ch_fee_do";
        }

        /// <summary>
        /// These backing fields have no initializers, so every property reads null until it is set,
        /// unlike the sibling models that start at string.Empty.
        /// </summary>
        private string _Gid;
        [ModelDBAttribute(MDBType = ModelDBOprationType.Primary, IsPrimary = true)]
        public string Gid
        {
            get { return _Gid; }
            set { _Gid = value; }
        }

        private string _bsno;
        [ModelDBAttribute()]
        public string bsno
        {
            get { return _bsno; }
            set { _bsno = value; }
        }

        private string _customername;
        [ModelDBAttribute()]
        public string customername
        {
            get { return _customername; }
            set { _customername = value; }
        }

        /// <summary>
        /// 外费编号
        /// </summary>
        private string _feeid;
        [ModelDBAttribute()]
        public string feeid
        {
            get { return _feeid; }
            set { _feeid = value; }
        }

        /// <summary>
        /// 费用说明
        /// </summary>
        private string _feename;
        [ModelDBAttribute()]
        public string feename
        {
            get { return _feename; }
            set { _feename = value; }
        }

        /// <summary>
        /// 请款金额
        /// </summary>
        private string _Doamount;
        /// <summary>
        /// The amount is held as a string, so any sum or comparison must parse it first; the setter
        /// passes an empty or non-numeric value through unchanged.
        /// </summary>
        [ModelDBAttribute()]
        public string Doamount
        {
            get { return _Doamount; }
            set { _Doamount = value; }
        }

        /// <summary>
        /// 费用类型  0 代表代垫费用 1 代表垫付费用
        /// </summary>
        private string _feetype;
        [ModelDBAttribute()]
        public string feetype
        {
            get { return _feetype; }
            set { _feetype = value; }
        }

        /// <summary>
        /// 请款时间
        /// </summary>
        private string _createtime;
        [ModelDBAttribute()]
        public string createtime
        {
            get { return _createtime; }
            set { _createtime = value; }
        }

        /// <summary>
        /// The name is returned as a fixed string, so renaming a property does not change it.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "BsNo";
        }
    }
}
