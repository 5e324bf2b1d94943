/*
 * Defines a row model for the tMsLsPluAcc table and a small lookup type holding an organisation
 * code, name and combined text. MsLsPluAcc extends ModelObjectBase and sets the inherited
 * TableName in its constructor. Its column properties carry ModelDB marks, with SerialNo as the
 * primary key, while the four _Ref properties carry none. Every string field starts as an empty
 * string and every decimal as 0, so a fresh instance returns no nulls until a caller assigns one.
 * The two classes share no state.
 */
using HcUtility.Core;
using Newtonsoft.Json;
using System.Data.SqlClient;
using WebSqlHelper;

namespace CalbeRo.Areas.TruckMng.Models.MsLsPluAcc
{
    /// <summary>
    /// Newtonsoft's JsonObject with default member serialization writes every public property, so
    /// the _Ref values appear in JSON alongside the ModelDB columns.
    /// </summary>
    [JsonObject]
    public class MsLsPluAcc : ModelObjectBase
    {
        

       
        private decimal _serialNo = 0;
        /// <summary>
        /// The bookkeeping date is text here, while ValreRelBulkHead keeps JzDate as DateTime?.
        /// </summary>
        private string _jzDate = string.Empty;
        private string _userCode = string.Empty;
        private string _userName = string.Empty;
        private string _tzType = string.Empty;
        private string _tzType_Ref = string.Empty;
        private string _billNo = string.Empty;
        private string _orgCode = string.Empty;
        private string _orgCode_Ref = string.Empty;
        private string _pluCode = string.Empty;
        private string _pluCode_Ref = string.Empty;
        private string _ckCode = string.Empty;
        private string _ckCode_Ref = string.Empty;
        private decimal _jxFsCount = 0;
        private decimal _jxJcCount = 0;
        private string _remark = string.Empty;

        public MsLsPluAcc()
        {
            // Nothing else in this class changes the table name, so every instance carries the
            // same value.
            this.TableName = "tMsLsPluAcc";
        }

        /// <summary>
        /// SerialNo is the only property marked as primary key; a new instance holds 0 here until a
        /// caller assigns it.
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.PRIMARY_KEY, IsPrimary = true)]
        public decimal SerialNo
        {
            get { return this._serialNo; }
            set
            {
                this._serialNo = value;
            }
        }

        [ModelDB()]
        public string JzDate
        {
            get { return this._jzDate; }
            set
            {
                this._jzDate = value;
            }
        }

        [ModelDB()]
        public string UserCode
        {
            get { return this._userCode; }
            set
            {
                this._userCode = value;
            }
        }

        [ModelDB()]
        public string UserName
        {
            get { return this._userName; }
            set
            {
                this._userName = value;
            }
        }

        [ModelDB()]
        public string TzType
        {
            get { return this._tzType; }
            set
            {
                this._tzType = value;
            }
        }

        /// <summary>
        /// Has no ModelDB mark, unlike TzType, and nothing here fills it from TzType, so it stays
        /// empty unless set separately.
        /// </summary>
        public string TzType_Ref
        {
            get { return this._tzType_Ref; }
            set
            {
                this._tzType_Ref = value;
            }
        }

        [ModelDB()]
        public string BillNo
        {
            get { return this._billNo; }
            set
            {
                this._billNo = value;
            }
        }

        [ModelDB()]
        public string OrgCode
        {
            get { return this._orgCode; }
            set
            {
                this._orgCode = value;
            }
        }

        /// <summary>
        /// Same unattributed companion pattern as TzType_Ref, held apart from OrgCode with no
        /// syncing between them.
        /// </summary>
        public string OrgCode_Ref
        {
            get { return this._orgCode_Ref; }
            set
            {
                this._orgCode_Ref = value;
            }
        }

        [ModelDB()]
        public string PluCode
        {
            get { return this._pluCode; }
            set
            {
                this._pluCode = value;
            }
        }

        public string PluCode_Ref
        {
            get { return this._pluCode_Ref; }
            set
            {
                this._pluCode_Ref = value;
            }
        }

        [ModelDB()]
        public string CkCode
        {
            get { return this._ckCode; }
            set
            {
                this._ckCode = value;
            }
        }

        public string CkCode_Ref
        {
            get { return this._ckCode_Ref; }
            set
            {
                this._ckCode_Ref = value;
            }
        }

        /// <summary>
        /// JxFsCount and JxJcCount are independent decimals; no relation between them is kept or
        /// checked here, and both start at 0.
        /// </summary>
        [ModelDB()]
        public decimal JxFsCount
        {
            get { return this._jxFsCount; }
            set
            {
                this._jxFsCount = value;
            }
        }

        [ModelDB()]
        public decimal JxJcCount
        {
            get { return this._jxJcCount; }
            set
            {
                this._jxJcCount = value;
            }
        }

        [ModelDB()]
        public string Remark
        {
            get { return this._remark; }
            set
            {
                this._remark = value;
            }
        }
    }
/// <summary>
    /// 收货方漏斗查询
    /// </summary> 
    public class MsLsPluAccRefMsTruckOrg
    {
        /// <summary>
        /// These auto-properties default to null, unlike the empty-string fields of MsLsPluAcc;
        /// CodeAndName is stored as given and is not composed from OrgCode and OrgName here.
        /// </summary>
        public string OrgCode { get; set; }//堆场代码
        public string OrgName { get; set; }//堆场名称
        public string CodeAndName { get; set; }//代码名称
    }
}
