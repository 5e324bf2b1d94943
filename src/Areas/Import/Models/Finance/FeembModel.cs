/*
 * Defines two bill-head models that inherit ModelObjectBillHead. Feemb describes a fee detail row:
 * its constructor sets the inherited TableName to "ch_fee". Its overrides name BSNO as the
 * bill-number field and return an empty string for the time-mark field. ModelDB attributes tag GID
 * as the auto-increment primary key and FEESTATUS, REMARK and F_NO with the plain attribute. Bjmb
 * describes a fee template with three string properties, and its constructor sets no table name.
 */
using Newtonsoft.Json;
using HcUtility.Core;

namespace CalbeRo.Areas.Import.Models.Finance
{
    /// <summary>
    ///  费用明细
    /// </summary>
    [JsonObject]
    public class Feemb : ModelObjectBillHead
    {
        public Feemb()
        {
            // The table name is assigned in the constructor, so every Feemb instance carries
            // "ch_fee" from the moment it is created.
            base.TableName = "ch_fee";
        }

        /// <summary>
        /// 返回单号字段名。
        /// </summary>
        public override string GetBillNoFieldName()
        {
            // The returned name matches the BSNO property declared below. Renaming that property
            // without changing this string would leave the two out of step.
            return "BSNO";
        }

        /// <summary>
        /// 返回时标字段名。
        /// </summary>
        public override string GetTimeMarkFieldName()
        {
            return "";
        }

        #region 属性

        private string _GID = string.Empty;
        /// <summary>
        /// GID is the only property flagged IsPrimary and IsAutoIncrement, even though it is typed
        /// as a string and starts empty.
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.IsAutoIncrement, IsPrimary = true)]
        public string GID
        {
            get { return _GID; }
            set { _GID = value; }
        }
        
        private string _BSNO = string.Empty;
        public string BSNO
        {
            get { return _BSNO; }
            set { _BSNO = value; }
        }

        private string _FEENAME = string.Empty;
        public string FEENAME
        {
            get { return _FEENAME; }
            set { _FEENAME = value; }
        }

        /// <summary>
        /// AMOUNT is stored as text, not as a number, and so is Bjmb.Amount.
        /// </summary>
        private string _AMOUNT = string.Empty;
        public string AMOUNT
        {
            get { return _AMOUNT; }
            set { _AMOUNT = value; }
        }

        private string _CURRENCY = string.Empty;
        public string CURRENCY
        {
            get { return _CURRENCY; }
            set { _CURRENCY = value; }
        }

        private string _FEETYPE_REF = string.Empty;
        public string FEETYPE_REF
        {
            get { return _FEETYPE_REF; }
            set { _FEETYPE_REF = value; }
        }

        private string _FEESTATUS = string.Empty;
        /// <summary>
        /// FEESTATUS, REMARK and F_NO carry a bare [ModelDB], while BSNO, FEENAME, AMOUNT, CURRENCY
        /// and the two _REF properties carry no ModelDB attribute.
        /// </summary>
        [ModelDB]
        public string FEESTATUS
        {
            get { return _FEESTATUS; }
            set { _FEESTATUS = value; }
        }

        private string _FEESTATUS_REF = string.Empty;
        public string FEESTATUS_REF
        {
            get { return _FEESTATUS_REF; }
            set { _FEESTATUS_REF = value; }
        }

        private string _REMARK = string.Empty;
        [ModelDB]
        public string REMARK
        {
            get { return _REMARK; }
            set { _REMARK = value; }
        }

        private string _F_NO = string.Empty;
        [ModelDB]
        public string F_NO
        {
            get { return _F_NO; }
            set { _F_NO = value; }
        }
        #endregion
    }
    #region 费用模板数据实体类。
    /// <summary>
    /// 费用模板数据实体类。
    /// </summary>
    [JsonObject]
    public class Bjmb : ModelObjectBillHead
    {
        /// <summary>
        /// Unlike Feemb, this constructor leaves TableName as whatever the base class provides.
        /// </summary>
        public Bjmb()
        {
        }

        private string _FeeType = string.Empty;
        public string FeeType
        {
            get { return _FeeType; }
            set { _FeeType = value; }
        }
        private string _Amount = string.Empty;
        public string Amount
        {
            get { return _Amount; }
            set { _Amount = value; }
        }
        private string _Currency = string.Empty;
        public string Currency
        {
            get { return _Currency; }
            set { _Currency = value; }
        }
    }
    #endregion
}
