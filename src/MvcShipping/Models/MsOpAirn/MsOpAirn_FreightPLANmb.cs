/*
 * Describes the head record of a freight plan in the OpAirn_FreightPLAN table as a bill-head model
 * that Newtonsoft.Json can serialise. Its string fields start empty, including the start, end and
 * entry dates, so date parsing is left to callers. GID is both the primary key and, through
 * GetBillNoFieldName, the bill number. The detail model returns PLAN_GID from that same method, so
 * a detail row lines up with a plan only when its PLAN_GID holds this GID.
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
    /// MS DAL Class for 'OpAirn_FreightPLAN'
    /// 工单代码产生:98302
    /// </summary>
    [JsonObjectAttribute]
    public class MsOpAirn_FreightPLANmb : ModelObjectBillHead
    {
        #region MsOpAirn_FreightPLANmb | 属性
        
        /// <summary>
        /// Primary key and bill number at once. Because it defaults to an empty string, a fresh
        /// plan has neither until a GID is set.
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

        private string _DESCRIPTION = string.Empty;
        /// <summary>
        /// 
        /// </summary> 
        [ModelDBAttribute]
        public string DESCRIPTION
        {
            get { return this._DESCRIPTION; }
            set { this._DESCRIPTION = value; }
        }

        private string _CUSTCODE = string.Empty;
        /// <summary>
        /// 客户
        /// </summary> 
        [ModelDBAttribute]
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

        private string _AREA = string.Empty;
        /// <summary>
        /// 区域
        /// </summary> 
        [ModelDBAttribute]
        public string AREA
        {
            get { return this._AREA; }
            set { this._AREA = value; }
        }

        private string _BLTYPE = string.Empty;
        /// <summary>
        /// 种类
        /// </summary> 
        [ModelDBAttribute]
        public string BLTYPE
        {
            get { return this._BLTYPE; }
            set { this._BLTYPE = value; }
        }

        /// <summary>
        /// STARTDATE and ENDDATE are plain strings. Nothing here checks that STARTDATE comes before
        /// ENDDATE, or that either one parses as a date.
        /// </summary>
        private string _STARTDATE = string.Empty;
        /// <summary>
        /// 
        /// </summary> 
        [ModelDBAttribute]
        public string STARTDATE
        {
            get { return this._STARTDATE; }
            set { this._STARTDATE = value; }
        }

        private string _ENDDATE = string.Empty;
        /// <summary>
        /// 
        /// </summary> 
        [ModelDBAttribute]
        public string ENDDATE
        {
            get { return this._ENDDATE; }
            set { this._ENDDATE = value; }
        }

        private string _ENTERDATE = string.Empty;
        /// <summary>
        /// 
        /// </summary> 
        [ModelDBAttribute]
        public string ENTERDATE
        {
            get { return this._ENTERDATE; }
            set { this._ENTERDATE = value; }
        }

        private string _ENTEROPERATOR = string.Empty;
        /// <summary>
        /// 
        /// </summary> 
        [ModelDBAttribute]
        public string ENTEROPERATOR
        {
            get { return this._ENTEROPERATOR; }
            set { this._ENTEROPERATOR = value; }
        }

        /// <summary>
        /// INUSE is text, not a bool, so its meaning rests on the values callers write. A new
        /// instance holds an empty string.
        /// </summary>
        private string _INUSE = string.Empty;
        /// <summary>
        /// 
        /// </summary> 
        [ModelDBAttribute]
        public string INUSE
        {
            get { return this._INUSE; }
            set { this._INUSE = value; }
        }

        /// <summary>
        /// A decimal starting at 0 and, unlike the fields above, carrying no ModelDBAttribute; it
        /// is the only non-string property in this class.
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
        #region MsOpAirn_FreightPLANmb | 函数
        
        /// <summary>
        /// 设置此Class对应的TableName
        /// 工单代码产生:98302
        /// </summary>
        public MsOpAirn_FreightPLANmb()
        {
            // Sets the inherited TableName so each instance names OpAirn_FreightPLAN.
            TableName = "OpAirn_FreightPLAN";
        }

        /// <summary>
        /// 得到BillNoFieldName的值
        /// 工单代码产生:98302
        /// </summary>
        /// <returns></returns>
        public override string GetBillNoFieldName()
        {
            // Returns GID, so the head's bill number is its primary key rather than a separate
            // number field.
            return "GID";
        }

        #endregion
    }
}
