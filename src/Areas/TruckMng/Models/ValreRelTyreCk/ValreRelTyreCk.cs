/*
 * Properties tagged with ModelDB describe what maps to the table. The _Ref, UserName and OrgName
 * properties carry no tag and only travel in JSON, because [JsonObject] keeps Newtonsoft's default
 * of serializing every public property. LrDate, JzDate, UserCode and OrgCode use the Insert
 * operation type, the editable fields use a plain [ModelDB], and BillNo is the sole key. The class
 * only stores values: setters accept anything, including null, and nothing checks that a code
 * agrees with its _Ref text.
 */
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.Areas.TruckMng.Models.ValreRelTyreCk
{
    /// <summary>
    /// Header of a tyre inspection bill stored in table tValreRelTyreCk, keyed by the bill number
    /// alone.
    /// </summary>
    [JsonObject]
    public class ValreRelTyreCk : ModelObjectBase
    {
        public ValreRelTyreCk()
        {
            // The table name is set here so the base class saves and loads this object against
            // tValreRelTyreCk.
            base.TableName = "tValreRelTyreCk";
        }

        #region 属性

        /// <summary>
        /// A new header holds "*" instead of an empty string until a bill number is assigned; as
        /// the only primary key, BillNo alone identifies the row.
        /// </summary>
        private string _billNo = "*";

        /// <summary>
        /// 单据编号
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.Key, IsPrimary = true)]
        public string BillNo
        {
            get { return _billNo; }
            set { _billNo = value; }
        }
        /// <summary>
        /// LrDate and JzDate are nullable and start as null, so an unsaved header carries no dates.
        /// </summary>
        private System.DateTime? _lrDate = null;

        /// <summary>
        /// 录入日期
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.Insert)]
        public System.DateTime? LrDate
        {
            get { return _lrDate; }
            set { _lrDate = value; }
        }

        private System.DateTime? _jzDate = null;

        /// <summary>
        /// 记账日期
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.Insert)]
        public System.DateTime? JzDate
        {
            get { return _jzDate; }
            set { _jzDate = value; }
        }
        private string _userCode = string.Empty;

        /// <summary>
        /// 操作人
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.Insert)]
        public string UserCode
        {
            get { return _userCode; }
            set { _userCode = value; }
        }
        /// <summary>
        /// UserCode_Ref and UserName have no ModelDB attribute, so they are not tagged as columns;
        /// setting UserCode does not update either of them.
        /// </summary>
        private string _userCode_Ref = string.Empty;

        /// <summary>
        /// 操作人
        /// </summary>
        public string UserCode_Ref
        {
            get { return _userCode_Ref; }
            set { _userCode_Ref = value; }
        }
        private string _userName = string.Empty;

        /// <summary>
        /// 操作人（引用）
        /// </summary>
        public string UserName
        {
            get { return _userName; }
            set { _userName = value; }
        }

        private string _orgCode = string.Empty;

        /// <summary>
        /// 公司代码
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.Insert)]
        public string OrgCode
        {
            get { return _orgCode; }
            set { _orgCode = value; }
        }
        /// <summary>
        /// The org fields follow the same pattern: only OrgCode is tagged, while OrgCode_Ref and
        /// OrgName are plain properties that change only when set directly.
        /// </summary>
        private string _orgCode_Ref = string.Empty;

        /// <summary>
        /// 公司代码
        /// </summary>
        public string OrgCode_Ref
        {
            get { return _orgCode_Ref; }
            set { _orgCode_Ref = value; }
        }
        private string _orgName = string.Empty;

        /// <summary>
        /// 公司名称（引用）
        /// </summary>
        public string OrgName
        {
            get { return _orgName; }
            set { _orgName = value; }
        }

        private string _truckNo = string.Empty;

        /// <summary>
        /// 车牌号
        /// </summary>
        [ModelDB]
        public string TruckNo
        {
            get { return _truckNo; }
            set { _truckNo = value; }
        }

        /// <summary>
        /// TruckNo_Ref is independent of TruckNo; assigning one leaves the other as it was.
        /// </summary>
        private string _truckNo_Ref = string.Empty;

        /// <summary>
        /// 车牌号（引用）
        /// </summary>
        public string TruckNo_Ref
        {
            get { return _truckNo_Ref; }
            set { _truckNo_Ref = value; }
        }

        private string _cargoNo = string.Empty;

        /// <summary>
        /// 资产编号
        /// </summary>
        [ModelDB]
        public string CargoNo
        {
            get { return _cargoNo; }
            set { _cargoNo = value; }
        }
        private string _pluCode = string.Empty;

        /// <summary>
        /// 轮胎货物
        /// </summary>
        [ModelDB]
        public string PluCode
        {
            get { return _pluCode; }
            set { _pluCode = value; }
        }
        private string _pluCode_Ref = string.Empty;

        /// <summary>
        /// 轮胎名称
        /// </summary>
        public string PluCode_Ref
        {
            get { return _pluCode_Ref; }
            set { _pluCode_Ref = value; }
        }

        /// <summary>
        /// TyreType and TyreType_Ref both default to the string "0", not empty, so an untouched
        /// header carries "0" in both.
        /// </summary>
        private string _tyreType = "0";

        /// <summary>
        /// 轮胎型号
        /// </summary>
        [ModelDB]
        public string TyreType
        {
            get { return _tyreType; }
            set { _tyreType = value; }
        }

        private string _tyreType_Ref = "0";

        /// <summary>
        /// TyreType_Ref
        /// </summary>
        public string TyreType_Ref
        {
            get { return _tyreType_Ref; }
            set { _tyreType_Ref = value; }
        }

        /// <summary>
        /// Unlike TyreType, TyrePos and its _Ref partner default to an empty string.
        /// </summary>
        private string _tyrePos = string.Empty;

        /// <summary>
        /// 装机位置
        /// </summary>
        [ModelDB]
        public string TyrePos
        {
            get { return _tyrePos; }
            set { _tyrePos = value; }
        }

        private string _tyrePos_Ref = string.Empty;

        /// <summary>
        /// TyrePos_Ref
        /// </summary>
        public string TyrePos_Ref
        {
            get { return _tyrePos_Ref; }
            set { _tyrePos_Ref = value; }
        }

        /// <summary>
        /// CkDate is a string, unlike the DateTime? fields LrDate and JzDate, so this class
        /// enforces no date format or range on it.
        /// </summary>
        private string _ckDate = string.Empty;

        /// <summary>
        /// 检查时间
        /// </summary>
        [ModelDB]
        public string CkDate
        {
            get { return _ckDate; }
            set { _ckDate = value; }
        }

        private string _etpName = string.Empty;

        /// <summary>
        /// 检查员
        /// </summary>
        [ModelDB]
        public string EtpName
        {
            get { return _etpName; }
            set { _etpName = value; }
        }


        /// <summary>
        /// EtpName_Ref follows the same _Ref pattern: no ModelDB tag and empty by default.
        /// </summary>
        private string _etpName_Ref = string.Empty;

        /// <summary>
        /// EtpName_Ref
        /// </summary>
        public string EtpName_Ref
        {
            get { return _etpName_Ref; }
            set { _etpName_Ref = value; }
        }

        /// <summary>
        /// Remark is the last tagged column. Like the other strings, it defaults to empty but
        /// accepts null through its setter.
        /// </summary>
        private string _remark = string.Empty;

        /// <summary>
        /// 备注
        /// </summary>
        [ModelDB]
        public string Remark
        {
            get { return _remark; }
            set { _remark = value; }
        }
        #endregion
    }
}
