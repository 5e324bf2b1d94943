/*
 * Maps one row of tMsLsKc onto an object through ModelObjectBase. The constructor sets the table
 * name, and each ModelDB attribute picks the properties that are tied to columns. OrgCode, CkCode
 * and PluCode are mapped codes. Each has a _Ref partner with no attribute, which travels with the
 * object outside the mapping, for example in Newtonsoft JSON. Strings start empty and decimals
 * start at zero, so a new instance holds no nulls until a caller assigns one.
 */
namespace CalbeRo.Areas.TruckMng.Models.MsLsKc
{
    using HcUtility.Core;
    using Newtonsoft.Json;
    using System.Data.SqlClient;
    using System.Web;

    [JsonObject]
    public class MsLsKc : ModelObjectBase
    {
        /// <summary>
        /// Backs SerialNo, the only key. Its attribute pairs operation type Not with IsPrimary,
        /// unlike the plain [ModelDB] on the other mapped properties, and the value is 0 until set.
        /// </summary>
        private decimal _serialNo = 0M;
        private string _orgCode = string.Empty;
        private string _orgCode_Ref = string.Empty;
        private string _ckCode = string.Empty;
        private string _ckCode_Ref = string.Empty;
        private string _pluCode = string.Empty;
        private string _pluCode_Ref = string.Empty;
        /// <summary>
        /// JxCount and JxTotal are independent decimals starting at 0. No accessor derives one from
        /// the other, so each holds only what a caller stores.
        /// </summary>
        private decimal _jxCount = 0M;
        private decimal _jxTotal = 0M;

        public MsLsKc()
        {
            base.TableName = "tMsLsKc";
        }

        [ModelDB(MDBType=ModelDBOprationType.Not, IsPrimary=true)]
        public decimal SerialNo
        {
            get
            {
                return this._serialNo;
            }
            set
            {
                this._serialNo = value;
            }
        }

        [ModelDB]
        public string OrgCode
        {
            get
            {
                return this._orgCode;
            }
            set
            {
                this._orgCode = value;
            }
        }

        /// <summary>
        /// Has no ModelDB attribute, so it is not one of the mapped columns even though it sits
        /// beside OrgCode. Nothing here keeps the two in step.
        /// </summary>
        public string OrgCode_Ref
        {
            get
            {
                return this._orgCode_Ref;
            }
            set
            {
                this._orgCode_Ref = value;
            }
        }

        [ModelDB]
        public string CkCode
        {
            get
            {
                return this._ckCode;
            }
            set
            {
                this._ckCode = value;
            }
        }

        public string CkCode_Ref
        {
            get
            {
                return this._ckCode_Ref;
            }
            set
            {
                this._ckCode_Ref = value;
            }
        }

        [ModelDB]
        public string PluCode
        {
            get
            {
                return this._pluCode;
            }
            set
            {
                this._pluCode = value;
            }
        }

        public string PluCode_Ref
        {
            get
            {
                return this._pluCode_Ref;
            }
            set
            {
                this._pluCode_Ref = value;
            }
        }

        [ModelDB]
        public decimal JxCount
        {
            get
            {
                return this._jxCount;
            }
            set
            {
                this._jxCount = value;
            }
        }

        [ModelDB]
        public decimal JxTotal
        {
            get
            {
                return this._jxTotal;
            }
            set
            {
                this._jxTotal = value;
            }
        }
    }
}
