/*
 * Holds the values of one tValreRel_IxridexMain row as a JSON-serializable bill-head model built
 * on ModelObjectBillHead. The constructor picks the table, and GetBillNoFieldName points the base
 * class at GID. GID is also the only property whose ModelDBAttribute sets MDBType Where and
 * IsPrimary true, so one name serves as both bill-number field and key. Every other column is a
 * plain string field behind a pass-through property with a default ModelDBAttribute. Nothing is
 * validated or converted here.
 */
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using HcUtility.Core;

namespace CalbeRo.Areas.TruckMng.Models.ValreRelBs
{
    /// <summary>
    /// 报表调整-上传
    /// </summary>
    [Newtonsoft.Json.JsonObject]
    public class ValreRelIxridex : ModelObjectBillHead
    {
        #region relations
        /// <summary>
        /// The constructor sets only the table name and generates no identifier, unlike the
        /// tValreRelPcHead models, so GID stays empty until a caller assigns it.
        /// </summary>
        public ValreRelIxridex()
        {
            // This model maps to tValreRel_IxridexMain, not to the dispatch header table.
            this.TableName = "tValreRel_IxridexMain";
        }
        /// <summary>
        /// 单据编号字段名
        /// </summary>
        /// <returns></returns>
        public override string GetBillNoFieldName()
        {
            // The returned text is the same as the GID property name, including case, so renaming
            // one without the other breaks that match.
            return "GID";
        }

        #endregion relations
        #region Fields
        /// <summary>
        /// Every backing field starts as string.Empty, so a new instance reads back empty strings
        /// rather than null for every column until it is set.
        /// </summary>
        private string _GID = string.Empty;
        private string _ACCDATE = string.Empty;
        private string _TruckNo = string.Empty;
        private string _DrvCode = string.Empty;
        /// <summary>
        /// TotalMil, FuelAmount and the later FuelPrice are held as text like every other field;
        /// nothing here parses or range-checks them, so "12.5" and "" both pass through unchanged.
        /// </summary>
        private string _TotalMil = string.Empty;
        private string _FuelAmount = string.Empty;
        private string _XXF = string.Empty;
        private string _EBF = string.Empty;
        private string _DZXF = string.Empty;
        private string _LTSH = string.Empty;
        private string _LQF = string.Empty;
        private string _RGF = string.Empty;
        private string _YLS = string.Empty;
        private string _LCJL = string.Empty;
        /// <summary>
        /// Amount_1, Amount_2 and Amount_3 are separate stored strings; the class computes no total
        /// from the fields around them, so any sum must come from the caller.
        /// </summary>
        private string _Amount_1 = string.Empty;
        private string _Tax = string.Empty;  //运营
        private string _ZFJL = string.Empty;
        private string _ZCGL = string.Empty;
        private string _YXCB = string.Empty;
        private string _YSSR = string.Empty;
        private string _CLBX = string.Empty;
        private string _CLZJ = string.Empty;
        private string _Amount_2 = string.Empty;
        private string _CLJL = string.Empty;
        private string _CLSJ = string.Empty;
        private string _AQKH = string.Empty;
        private string _Amount_3 = string.Empty;//运营
        private string _LTKF = string.Empty;
        private string _FuelPrice = string.Empty;
        #endregion Fields
        #region Attributes
        /// <summary>
        /// This is the only attribute in the class with MDBType Where and IsPrimary true; every
        /// other property uses the parameterless ModelDBAttribute.
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.Where, IsPrimary = true)]
        public string GID
        {
            get { return this._GID; }
            set { this._GID = value; }
        }
        /// <summary>
        /// ACCDATE is a string, not a DateTime, so its format is whatever the caller supplies.
        /// </summary>
        [ModelDBAttribute()]
        public string ACCDATE
        {
            get { return this._ACCDATE; }
            set { this._ACCDATE = value; }
        }
        [ModelDBAttribute()]
        public string TruckNo
        {
            get { return this._TruckNo; }
            set { this._TruckNo = value; }
        }
        [ModelDBAttribute()]
        public string DrvCode
        {
            get { return this._DrvCode; }
            set { this._DrvCode = value; }
        }
        [ModelDBAttribute()]
        public string TotalMil
        {
            get { return this._TotalMil; }
            set { this._TotalMil = value; }
        }
        [ModelDBAttribute()]
        public string FuelAmount
        {
            get { return this._FuelAmount; }
            set { this._FuelAmount = value; }
        }
        [ModelDBAttribute()]
        public string XXF
        {
            get { return this._XXF; }
            set { this._XXF = value; }
        }
        [ModelDBAttribute()]
        public string EBF
        {
            get { return this._EBF; }
            set { this._EBF = value; }
        }
        [ModelDBAttribute()]
        public string DZXF
        {
            get { return this._DZXF; }
            set { this._DZXF = value; }
        }
        [ModelDBAttribute()]
        public string LTSH
        {
            get { return this._LTSH; }
            set { this._LTSH = value; }
        }
        [ModelDBAttribute()]
        public string LQF
        {
            get { return this._LQF; }
            set { this._LQF = value; }
        }
        [ModelDBAttribute()]
        public string RGF
        {
            get { return this._RGF; }
            set { this._RGF = value; }
        }
        [ModelDBAttribute()]
        public string YLS
        {
            get { return this._YLS; }
            set { this._YLS = value; }
        }
        [ModelDBAttribute()]
        public string LCJL
        {
            get { return this._LCJL; }
            set { this._LCJL = value; }
        }
        [ModelDBAttribute()]
        public string Amount_1
        {
            get { return this._Amount_1; }
            set { this._Amount_1 = value; }
        }
        [ModelDBAttribute()]
        public string Tax
        {
            get { return this._Tax; }
            set { this._Tax = value; }
        }
        [ModelDBAttribute()]
        public string ZFJL
        {
            get { return this._ZFJL; }
            set { this._ZFJL = value; }
        }
        [ModelDBAttribute()]
        public string ZCGL
        {
            get { return this._ZCGL; }
            set { this._ZCGL = value; }
        }
        [ModelDBAttribute()]
        public string YXCB
        {
            get { return this._YXCB; }
            set { this._YXCB = value; }
        }
        [ModelDBAttribute()]
        public string YSSR
        {
            get { return this._YSSR; }
            set { this._YSSR = value; }
        }
        [ModelDBAttribute()]
        public string CLBX
        {
            get { return this._CLBX; }
            set { this._CLBX = value; }
        }
        [ModelDBAttribute()]
        public string CLZJ
        {
            get { return this._CLZJ; }
            set { this._CLZJ = value; }
        }
        [ModelDBAttribute()]
        public string Amount_2
        {
            get { return this._Amount_2; }
            set { this._Amount_2 = value; }
        }
        [ModelDBAttribute()]
        public string CLJL
        {
            get { return this._CLJL; }
            set { this._CLJL = value; }
        }
        [ModelDBAttribute()]
        public string CLSJ
        {
            get { return this._CLSJ; }
            set { this._CLSJ = value; }
        }
        [ModelDBAttribute()]
        public string AQKH
        {
            get { return this._AQKH; }
            set { this._AQKH = value; }
        }
        [ModelDBAttribute()]
        public string Amount_3
        {
            get { return this._Amount_3; }
            set { this._Amount_3 = value; }
        }
        [ModelDBAttribute()]
        public string LTKF
        {
            get { return this._LTKF; }
            set { this._LTKF = value; }
        }
        /// <summary>
        /// FuelPrice is kept as a string like FuelAmount, and neither property derives its value
        /// from the other.
        /// </summary>
        [ModelDBAttribute()]
        public string FuelPrice
        {
            get { return this._FuelPrice; }
            set { this._FuelPrice = value; }
        }
        #endregion Attributes
    }
}
