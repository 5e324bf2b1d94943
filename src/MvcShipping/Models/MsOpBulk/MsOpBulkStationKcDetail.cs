/*
 * Holds one row of bulk stock detail: bill number, branch, customer, station, cutoff date, package
 * count and weight. The constructor sets TableName to V_OP_BULK_KC. No property carries
 * ModelDBAttribute, so unlike the service application models, nothing here is marked as a key or
 * selection column. Every property is a plain get/set over a field.
 */
using HcUtility.Core;

namespace CalbeRo.MvcShipping.Models.MsOpBulk
{
    /// <summary>
    ///库存明细表（批量处理）
    /// </summary>
    [Newtonsoft.Json.JsonObject]
    public class MsOpBulkStationKcDetail : ModelObjectBillBody
    {

        /// <summary>
        /// BSNO starts as the literal "*", while the other string fields start empty.
        /// </summary>
        private string _BsNo = "*";

        /// <summary>
        /// 单据编号
        /// </summary>
        public string BSNO
        {
            get
            {
                return _BsNo;
            }
            set
            {
                _BsNo = value;
            }
        }


        private string _bstype = string.Empty;

        /// <summary>
        /// 网点
        /// </summary>
        public string BSTYPE
        {
            get
            {
                return _bstype;
            }
            set
            {
                _bstype = value;
            }
        }

        private string _custno = string.Empty;
        /// <summary>
        /// 客户代码
        /// </summary>
        public string CUSTNO
        {
            get
            {
                return _custno;
            }
            set
            {
                _custno = value;
            }
        }

        private string _StationNo = string.Empty;
        /// <summary>
        /// 场站
        /// </summary>
        public string STATIONNO
        {
            get
            {
                return _StationNo;
            }
            set
            {
                _StationNo = value;
            }
        }

        /// <summary>
        /// EXPDATE is a string, so the cutoff date is stored as given, without parsing.
        /// </summary>
        private string _ExpDate = string.Empty;
        /// <summary>
        /// 截止日期
        /// </summary>
        public string EXPDATE
        {
            get
            {
                return _ExpDate;
            }
            set
            {
                _ExpDate = value;
            }
        }

        /// <summary>
        /// PKGS and KGS are decimals that start at 0, so a row built without values reports zero
        /// packages and zero weight rather than missing data.
        /// </summary>
        private decimal _pkgs = 0;

        /// <summary>
        /// 件数
        /// </summary>
        public decimal PKGS
        {
            get
            {
                return _pkgs;
            }
            set
            {
                _pkgs = value;
            }
        }

        private decimal _kgs = 0;
        /// <summary>
        /// 重量
        /// </summary>
        public decimal KGS
        {
            get
            {
                return _kgs;
            }
            set
            {
                _kgs = value;
            }
        }

        /// <summary>
        /// Although it is declared last, the constructor runs before any property is set and fixes
        /// TableName for every instance.
        /// </summary>
        public MsOpBulkStationKcDetail()
        {
            this.TableName = "V_OP_BULK_KC";

        }
    }
}
