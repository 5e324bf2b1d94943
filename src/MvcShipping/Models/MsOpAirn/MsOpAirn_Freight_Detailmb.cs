/*
 * Models one detail row of a freight plan in the OpAirn_Freight_Detail table as a bill-body model
 * for Newtonsoft.Json. It holds a cargo reference, a minimum fee and minimum weight, a series of
 * weight fields, remarks, and loading and discharge port ids. All of these are strings that start
 * empty. Some properties have no ModelDBAttribute and only carry what code assigns to them, such
 * as the cargo code and name, the port display texts and D_INFO. PLAN_GID is returned as the
 * bill-number field, so the row's bill number is its plan's id rather than its own.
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
    /// MS DAL Class for 'OpAirn_Freight_Detail'
    /// 工单代码产生:98301
    /// </summary>
    [JsonObjectAttribute]
    public class MsOpAirn_Freight_Detailmb : ModelObjectBillBody
    {
        #region MsOpAirn_Freight_Detailmb | 属性
        
        /// <summary>
        /// The detail row's own primary key, separate from PLAN_GID. Two rows of one plan share a
        /// PLAN_GID but, as primary keys, need different GIDs.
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

        /// <summary>
        /// This row's bill number according to GetBillNoFieldName. The plan head returns GID from
        /// that method, so the two match only when this field holds the plan's GID.
        /// </summary>
        private string _PLAN_GID = string.Empty;
        /// <summary>
        /// 
        /// </summary> 
        [ModelDBAttribute]
        public string PLAN_GID
        {
            get { return this._PLAN_GID; }
            set { this._PLAN_GID = value; }
        }

        private string _CARGOGID = string.Empty;
        /// <summary>
        /// 
        /// </summary> 
        [ModelDBAttribute]
        public string CARGOGID
        {
            get { return this._CARGOGID; }
            set { this._CARGOGID = value; }
        }

        /// <summary>
        /// CARGO_CODE and CARGO_NAME lack the ModelDBAttribute that CARGOGID carries, and nothing
        /// here keeps them in step with that id. Changing CARGOGID leaves both texts as they were.
        /// </summary>
        private string _CARGO_CODE = string.Empty;
        /// <summary>
        /// 代码
        /// </summary>
        public string CARGO_CODE
        {
            get { return this._CARGO_CODE; }
            set { this._CARGO_CODE = value; }
        }

        private string _CARGO_NAME = string.Empty;
        /// <summary>
        /// 名称
        /// </summary>
        public string CARGO_NAME
        {
            get { return this._CARGO_NAME; }
            set { this._CARGO_NAME = value; }
        }

        /// <summary>
        /// MINFEE and MINWEIGHT are stored as text. Nothing in this class compares a weight against
        /// MINWEIGHT or applies MINFEE, so an empty string here is just an unset value, not zero.
        /// </summary>
        private string _MINFEE = string.Empty;
        /// <summary>
        /// 操作费
        /// </summary> 
        [ModelDBAttribute]
        public string MINFEE
        {
            get { return this._MINFEE; }
            set { this._MINFEE = value; }
        }

        private string _MINWEIGHT = string.Empty;
        /// <summary>
        /// 最低计重
        /// </summary> 
        [ModelDBAttribute]
        public string MINWEIGHT
        {
            get { return this._MINWEIGHT; }
            set { this._MINWEIGHT = value; }
        }

        /// <summary>
        /// W_5 through W_1000 are independent text fields, and nothing here checks any order or
        /// relation between them. W_N sits between W_10 and W_45 and has no number in its name, so
        /// code that walks these by name cannot sort them numerically.
        /// </summary>
        private string _W_5 = string.Empty;
        /// <summary>
        /// 
        /// </summary> 
        [ModelDBAttribute]
        public string W_5
        {
            get { return this._W_5; }
            set { this._W_5 = value; }
        }

        private string _W_10 = string.Empty;
        /// <summary>
        /// 
        /// </summary> 
        [ModelDBAttribute]
        public string W_10
        {
            get { return this._W_10; }
            set { this._W_10 = value; }
        }

        private string _W_N = string.Empty;
        /// <summary>
        /// 
        /// </summary> 
        [ModelDBAttribute]
        public string W_N
        {
            get { return this._W_N; }
            set { this._W_N = value; }
        }

        private string _W_45 = string.Empty;
        /// <summary>
        /// 
        /// </summary> 
        [ModelDBAttribute]
        public string W_45
        {
            get { return this._W_45; }
            set { this._W_45 = value; }
        }

        private string _W_100 = string.Empty;
        /// <summary>
        /// 
        /// </summary> 
        [ModelDBAttribute]
        public string W_100
        {
            get { return this._W_100; }
            set { this._W_100 = value; }
        }

        private string _W_300 = string.Empty;
        /// <summary>
        /// 
        /// </summary> 
        [ModelDBAttribute]
        public string W_300
        {
            get { return this._W_300; }
            set { this._W_300 = value; }
        }

        private string _W_500 = string.Empty;
        /// <summary>
        /// 
        /// </summary> 
        [ModelDBAttribute]
        public string W_500
        {
            get { return this._W_500; }
            set { this._W_500 = value; }
        }

        private string _W_1000 = string.Empty;
        /// <summary>
        /// 
        /// </summary> 
        [ModelDBAttribute]
        public string W_1000
        {
            get { return this._W_1000; }
            set { this._W_1000 = value; }
        }

        private string _REMARK = string.Empty;
        /// <summary>
        /// 备注
        /// </summary> 
        [ModelDBAttribute]
        public string REMARK
        {
            get { return this._REMARK; }
            set { this._REMARK = value; }
        }

        private string _REMARK_2 = string.Empty;
        /// <summary>
        /// 
        /// </summary> 
        [ModelDBAttribute]
        public string REMARK_2
        {
            get { return this._REMARK_2; }
            set { this._REMARK_2 = value; }
        }

        private string _REMARK_3 = string.Empty;
        /// <summary>
        /// 
        /// </summary> 
        [ModelDBAttribute]
        public string REMARK_3
        {
            get { return this._REMARK_3; }
            set { this._REMARK_3 = value; }
        }

        /// <summary>
        /// Only the port ids carry ModelDBAttribute. The readable names live in the _REF properties
        /// below, which lack it, and setting an id leaves its _REF text unchanged.
        /// </summary>
        private string _PORTLOADID = string.Empty;
        /// <summary>
        /// 
        /// </summary> 
        [ModelDBAttribute]
        public string PORTLOADID
        {
            get { return this._PORTLOADID; }
            set { this._PORTLOADID = value; }
        }

        private string _PORTDISCHARGEID = string.Empty;
        /// <summary>
        /// 
        /// </summary> 
        [ModelDBAttribute]
        public string PORTDISCHARGEID
        {
            get { return this._PORTDISCHARGEID; }
            set { this._PORTDISCHARGEID = value; }
        }

        private string _VESSEL = string.Empty;
        /// <summary>
        /// 船名航次
        /// </summary> 
        [ModelDBAttribute]
        public string VESSEL
        {
            get { return this._VESSEL; }
            set { this._VESSEL = value; }
        }

        private string _PORTLOADID_REF = string.Empty;
        /// <summary>
        /// 起运地
        /// </summary>
        public string PORTLOADID_REF
        {
            get { return this._PORTLOADID_REF; }
            set { this._PORTLOADID_REF = value; }
        }

        private string _PORTDISCHARGEID_REF = string.Empty;
        /// <summary>
        /// 目的地
        /// </summary>
        public string PORTDISCHARGEID_REF
        {
            get { return this._PORTDISCHARGEID_REF; }
            set { this._PORTDISCHARGEID_REF = value; }
        }

        /// <summary>
        /// Has no ModelDBAttribute and holds only what code assigns; an unset value reads as an
        /// empty string.
        /// </summary>
        private string _D_INFO = string.Empty;
        /// <summary>
        /// 状态
        /// </summary> 
        public string D_INFO
        {
            get { return this._D_INFO; }
            set { this._D_INFO = value; }
        }

        #endregion
        #region MsOpAirn_Freight_Detailmb | 函数
        
        /// <summary>
        /// 设置此Class对应的TableName
        /// 工单代码产生:98301
        /// </summary>
        public MsOpAirn_Freight_Detailmb()
        {
            // Sets the inherited TableName so each instance names OpAirn_Freight_Detail.
            TableName = "OpAirn_Freight_Detail";
        }

        /// <summary>
        /// 得到BillNoFieldName的值
        /// 工单代码产生:98301
        /// </summary>
        /// <returns></returns>
        public override string GetBillNoFieldName()
        {
            // Returns PLAN_GID rather than this row's GID, so the bill-number field points at the
            // plan, not at the row.
            return "PLAN_GID";
        }

        #endregion
    }
}
