/*
 * Defines MsTruckPlu, a ModelObjectBase row for tMsTruckPlu keyed by the string PluCode, plus a
 * lookup type holding an enum value code, name and combined text. LrDate, UserCode and UserName
 * are marked with the UPDATE_ONLY operation type, while the other stored properties use a plain
 * ModelDB mark and PluType_Ref has none. LrDate is a nullable DateTime that starts as null. The
 * other strings start empty and the decimals start at 0.
 */
using System;
using HcUtility.Core;
using Newtonsoft.Json;
using System.Data.SqlClient;
using WebSqlHelper;

namespace CalbeRo.Areas.TruckMng.Models.MsTruckPlu
{
    /// <summary>
    /// Newtonsoft serializes all public properties under this attribute, PluType_Ref included, even
    /// though it has no ModelDB mark.
    /// </summary>
    [JsonObject]
    public class MsTruckPlu : ModelObjectBase
    {
       

        private string _pluCode = string.Empty;
        private string _pluName = string.Empty;
        private string _unit = string.Empty;
        private string _spec = string.Empty;
        private decimal _weight = 0;
        private string _volume = string.Empty;
        private string _produce = string.Empty;
        private string _grade = string.Empty;
        private string _scEtpName = string.Empty;
        private string _cargoNo = string.Empty;
        /// <summary>
        /// The field stays null until assigned, so a fresh instance reports no date rather than
        /// DateTime.MinValue.
        /// </summary>
        private DateTime? _lrDate = null;
        private string _userCode = string.Empty;
        private string _userName = string.Empty;
        private decimal _price = 0;
        private string _pluCcYq = string.Empty;
        private string _pluType = string.Empty;
        private string _pluType_Ref = string.Empty;

        public MsTruckPlu()
        {
            // Only the table name is set here; PluCode, the key, is left empty for the caller to
            // fill.
            this.TableName = "tMsTruckPlu";
        }

        /// <summary>
        /// PluCode is the string primary key and defaults to an empty string, so an instance built
        /// without assigning it carries an empty key.
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.PRIMARY_KEY, IsPrimary = true)]
        public string PluCode
        {
            get { return this._pluCode; }
            set
            {
                this._pluCode = value;
            }
        }

        [ModelDB()]
        public string PluName
        {
            get { return this._pluName; }
            set
            {
                this._pluName = value;
            }
        }

        [ModelDB()]
        public string Unit
        {
            get { return this._unit; }
            set
            {
                this._unit = value;
            }
        }

        [ModelDB()]
        public string Spec
        {
            get { return this._spec; }
            set
            {
                this._spec = value;
            }
        }

        /// <summary>
        /// Weight is a decimal while Volume is a string, so volume text is kept exactly as entered
        /// with no numeric check here.
        /// </summary>
        [ModelDB()]
        public decimal Weight
        {
            get { return this._weight; }
            set
            {
                this._weight = value;
            }
        }

        [ModelDB()]
        public string Volume
        {
            get { return this._volume; }
            set
            {
                this._volume = value;
            }
        }

        [ModelDB()]
        public string Produce
        {
            get { return this._produce; }
            set
            {
                this._produce = value;
            }
        }

        [ModelDB()]
        public string Grade
        {
            get { return this._grade; }
            set
            {
                this._grade = value;
            }
        }

        [ModelDB()]
        public string ScEtpName
        {
            get { return this._scEtpName; }
            set
            {
                this._scEtpName = value;
            }
        }

        [ModelDB()]
        public string CargoNo
        {
            get { return this._cargoNo; }
            set
            {
                this._cargoNo = value;
            }
        }

        /// <summary>
        /// LrDate, UserCode and UserName share the UPDATE_ONLY operation type, which sets them
        /// apart from the plain ModelDB columns in this class.
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.UPDATE_ONLY)]
        public DateTime? LrDate
        {
            get { return this._lrDate; }
            set
            {
                this._lrDate = value;
            }
        }

        [ModelDB(MDBType = ModelDBOprationType.UPDATE_ONLY)]
        public string UserCode
        {
            get { return this._userCode; }
            set
            {
                this._userCode = value;
            }
        }

        [ModelDB(MDBType = ModelDBOprationType.UPDATE_ONLY)]
        public string UserName
        {
            get { return this._userName; }
            set
            {
                this._userName = value;
            }
        }

        /// <summary>
        /// 默认价格
        /// </summary>
        [ModelDB()]
        public decimal Price
        {
            get { return this._price; }
            set
            {
                this._price = value;
            }
        }

        /// <summary>
        /// 运输车型要求
        /// </summary>
        [ModelDB()]
        public string PluCcYq
        {
            get { return this._pluCcYq; }
            set
            {
                this._pluCcYq = value;
            }
        }

        /// <summary>
        /// 货物类型
        /// </summary>
        [ModelDB()]
        public string PluType
        {
            get { return this._pluType; }
            set
            {
                this._pluType = value;
            }
        }

        /// <summary>
        /// Has no ModelDB mark and is never derived from PluType here, so the two can disagree
        /// unless a caller sets both.
        /// </summary>
        public string PluType_Ref
        {
            get { return this._pluType_Ref; }
            set
            {
                this._pluType_Ref = value;
            }
        }
    }
     
    /// <summary>
    /// 公路货物-服务-货物类别漏斗查询
    /// </summary> 
    public class MsTruckPluRefSysEnumValue
    {
        /// <summary>
        /// Auto-properties default to null; CodeAndName is kept as given rather than built from
        /// EnumValueID and EnumValueName.
        /// </summary>
        public string EnumValueName { get; set; }//系统字典值名
        public string EnumValueID { get; set; }//系统字典值代码
        public string CodeAndName { get; set; }//代码名称
    }
}
