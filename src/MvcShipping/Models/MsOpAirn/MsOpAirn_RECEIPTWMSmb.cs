/*
 * Holds a head record of the op_airn_RECEIPTWMS table as a bill-head model for Newtonsoft.Json.
 * Among its fields are FIRSTCODE, STARTNO, ENDNO and RCOUNT. All fields except TimeMark are
 * strings that start empty, so those numbers are neither checked nor computed against each other
 * here. GID serves as both primary key and bill number. CUSTCODE is the one string property
 * without ModelDBAttribute.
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
    /// MS DAL Class for 'OP_AIRN_RECEIPTWMS'
    /// 工单代码产生:89312
    /// </summary>
    [JsonObjectAttribute]
    public class MsOpAirn_RECEIPTWMSmb : ModelObjectBillHead
    {
        #region MsOpAirn_RECEIPTWMSmb | 属性
        
        /// <summary>
        /// Primary key and, through GetBillNoFieldName, the bill number too. It stays empty until
        /// assigned.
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
        /// Has no ModelDBAttribute, unlike CUSTOMERNAME below. The two are not kept in step here,
        /// so setting one leaves the other as it was.
        /// </summary>
        private string _CUSTCODE = string.Empty;
        /// <summary>
        /// 
        /// </summary>
        public string CUSTCODE
        {
            get { return this._CUSTCODE; }
            set { this._CUSTCODE = value; }
        }

        private string _CUSTOMERNAME = string.Empty;
        /// <summary>
        /// 
        /// </summary> 
        [ModelDBAttribute]
        public string CUSTOMERNAME
        {
            get { return this._CUSTOMERNAME; }
            set { this._CUSTOMERNAME = value; }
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
        /// STARTNO, ENDNO and RCOUNT are independent strings, and the class does not derive RCOUNT
        /// from the range. With STARTNO "1" and ENDNO "10", RCOUNT stays whatever was assigned,
        /// which is empty by default.
        /// </summary>
        private string _STARTNO = string.Empty;
        /// <summary>
        /// 
        /// </summary> 
        [ModelDBAttribute]
        public string STARTNO
        {
            get { return this._STARTNO; }
            set { this._STARTNO = value; }
        }

        private string _ENDNO = string.Empty;
        /// <summary>
        /// 
        /// </summary> 
        [ModelDBAttribute]
        public string ENDNO
        {
            get { return this._ENDNO; }
            set { this._ENDNO = value; }
        }

        private string _RCOUNT = string.Empty;
        /// <summary>
        /// 
        /// </summary> 
        [ModelDBAttribute]
        public string RCOUNT
        {
            get { return this._RCOUNT; }
            set { this._RCOUNT = value; }
        }

        /// <summary>
        /// ISBAOCANG is text, not a bool, so its meaning rests on the values callers write. A new
        /// instance holds an empty string.
        /// </summary>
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

        private string _DEPTGID = string.Empty;
        /// <summary>
        /// 
        /// </summary> 
        [ModelDBAttribute]
        public string DEPTGID
        {
            get { return this._DEPTGID; }
            set { this._DEPTGID = value; }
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
        /// 制单日期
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
        /// STATUS is free text; this class enforces no set of allowed values.
        /// </summary>
        private string _STATUS = string.Empty;
        /// <summary>
        /// 
        /// </summary> 
        [ModelDBAttribute]
        public string STATUS
        {
            get { return this._STATUS; }
            set { this._STATUS = value; }
        }

        /// <summary>
        /// The only decimal field: it starts at 0 and has no ModelDBAttribute.
        /// </summary>
        private decimal _TimeMark = 0;
        /// <summary>
        /// 
        /// </summary>
        public decimal TimeMark
        {
            get { return this._TimeMark; }
            set { this._TimeMark = value; }
        }

        #endregion
        #region MsOpAirn_RECEIPTWMSmb | 函数
        
        /// <summary>
        /// 设置此Class对应的TableName
        /// 工单代码产生:89312
        /// </summary>
        public MsOpAirn_RECEIPTWMSmb()
        {
            // Sets the inherited TableName so each instance names op_airn_RECEIPTWMS.
            TableName = "op_airn_RECEIPTWMS";
        }

        /// <summary>
        /// 得到BillNoFieldName的值
        /// 工单代码产生:89312
        /// </summary>
        /// <returns></returns>
        public override string GetBillNoFieldName()
        {
            // Returns GID, so this head's bill number is its primary key.
            return "GID";
        }

        #endregion
    }
}
