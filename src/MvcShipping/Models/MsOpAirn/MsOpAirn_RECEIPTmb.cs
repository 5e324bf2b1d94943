/*
 * Holds one receipt row of the op_airn_RECEIPT table as a bill-body model for Newtonsoft.Json.
 * Every value is a string that starts empty. Rows are tied to their bill through BSNO, which
 * GetBillNoFieldName returns. MsOpAirn_RECEIPTDOmb derives from this class, so changes to its
 * fields, constructor or bill-number field also reach that model. The derived constructor then
 * replaces the table name with its own.
 */
using System.Web;
using Newtonsoft.Json;
using HcUtility.Core;

namespace CalbeRo.MvcShipping.Models.MsOpAirn
{
    /// <summary>
    /// 用于MVC的mb类。用于View的Model的一部分展示主表详细资料内容.mb为Model_data_part的缩写。
    /// </summary>

    /// <summary>
    /// MS DAL Class for 'OP_AIRN_RECEIPT'
    /// 工单代码产生:89308
    /// </summary>
    [JsonObjectAttribute]
    public class MsOpAirn_RECEIPTmb : ModelObjectBillBody
    {
        #region MsOpAirn_RECEIPTmb | 属性
        
        /// <summary>
        /// Primary key, inherited by MsOpAirn_RECEIPTDOmb, so both models share this key field.
        /// </summary>
        private string _GID = string.Empty;
        /// <summary>
        /// 
        /// </summary> 
        [ModelDBAttribute(MDBType = ModelDBOprationType.IsPrimaryKey, IsPrimary = true)]
        public string GID
        {
            get { return this._GID; }
            set { this._GID = value; }
        }

        /// <summary>
        /// The bill-number field named by GetBillNoFieldName, both here and in the derived receipt
        /// model.
        /// </summary>
        private string _BSNO = string.Empty;
        /// <summary>
        /// 
        /// </summary> 
        [ModelDBAttribute]
        public string BSNO
        {
            get { return this._BSNO; }
            set { this._BSNO = value; }
        }

        /// <summary>
        /// CUSTOMERNAME and TOTALNO have no ModelDBAttribute, unlike the other fields here, so they
        /// hold only what code assigns.
        /// </summary>
        private string _CUSTOMERNAME = string.Empty;
        /// <summary>
        /// 
        /// </summary>
        public string CUSTOMERNAME
        {
            get { return this._CUSTOMERNAME; }
            set { this._CUSTOMERNAME = value; }
        }

        private string _FIRSTCODE = string.Empty;
        /// <summary>
        /// 
        /// </summary> 
        [ModelDBAttribute]
        public string FIRSTCODE
        {
            get { return this._FIRSTCODE; }
            set { this._FIRSTCODE = value; }
        }

        /// <summary>
        /// RECEIPTNO and FIRSTCODE are separate strings; this class never joins or splits them.
        /// </summary>
        private string _RECEIPTNO = string.Empty;
        /// <summary>
        /// 
        /// </summary> 
        [ModelDBAttribute]
        public string RECEIPTNO
        {
            get { return this._RECEIPTNO; }
            set { this._RECEIPTNO = value; }
        }

        private string _RTYPE = string.Empty;
        /// <summary>
        /// 
        /// </summary> 
        [ModelDBAttribute]
        public string RTYPE
        {
            get { return this._RTYPE; }
            set { this._RTYPE = value; }
        }

        private string _ISBAOCANG = string.Empty;
        /// <summary>
        /// 
        /// </summary> 
        [ModelDBAttribute]
        public string ISBAOCANG
        {
            get { return this._ISBAOCANG; }
            set { this._ISBAOCANG = value; }
        }

        private string _RSTATUS = string.Empty;
        /// <summary>
        /// 
        /// </summary> 
        [ModelDBAttribute]
        public string RSTATUS
        {
            get { return this._RSTATUS; }
            set { this._RSTATUS = value; }
        }

        private string _OP = string.Empty;
        /// <summary>
        /// 
        /// </summary> 
        [ModelDBAttribute]
        public string OP
        {
            get { return this._OP; }
            set { this._OP = value; }
        }

        private string _OPDATE = string.Empty;
        /// <summary>
        /// 
        /// </summary> 
        [ModelDBAttribute]
        public string OPDATE
        {
            get { return this._OPDATE; }
            set { this._OPDATE = value; }
        }

        private string _REMARK = string.Empty;
        /// <summary>
        /// 
        /// </summary> 
        [ModelDBAttribute]
        public string REMARK
        {
            get { return this._REMARK; }
            set { this._REMARK = value; }
        }

        /// <summary>
        /// ISWMS is text, not a bool; a new instance holds an empty string.
        /// </summary>
        private string _ISWMS = string.Empty;
        /// <summary>
        /// 
        /// </summary> 
        [ModelDBAttribute]
        public string ISWMS
        {
            get { return this._ISWMS; }
            set { this._ISWMS = value; }
        }

        private string _TOTALNO = string.Empty;
        /// <summary>
        /// 
        /// </summary>
        public string TOTALNO
        {
            get { return this._TOTALNO; }
            set { this._TOTALNO = value; }
        }

        #endregion
        #region MsOpAirn_RECEIPTmb | 函数
        
        /// <summary>
        /// 设置此Class对应的TableName
        /// 工单代码产生:89308
        /// </summary>
        public MsOpAirn_RECEIPTmb()
        {
            // Runs before the constructor of MsOpAirn_RECEIPTDOmb, which then replaces this table
            // name with its own.
            TableName = "op_airn_RECEIPT";
        }

        /// <summary>
        /// 得到BillNoFieldName的值
        /// 工单代码产生:89308
        /// </summary>
        /// <returns></returns>
        public override string GetBillNoFieldName()
        {
            // MsOpAirn_RECEIPTDOmb overrides this method and returns the same BSNO value.
            return "BSNO";
        }

        #endregion
    }
}
