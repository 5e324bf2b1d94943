/*
 * Holds one line of the bill stored under the table name tKfCgBody. It is a property bag derived
 * from ModelObjectBillBody, and each property only reads or writes a private field whose starting
 * value is set in the Private Member region. ModelDBAttribute tags most properties: BillNo and
 * SerialNo are tagged IsPrimary, and PluCode_Ref is left untagged. No setter validates or derives
 * anything, so callers keep related values consistent themselves.
 */
using Newtonsoft.Json;
using System.Data.SqlClient;
using System.Data.Common;
using HcUtility.Core;

namespace CalbeRo.Areas.TruckMng.Models.KfCg
{
    #region 业务数据实体
    /// <summary>
    /// 业务数据实体 - 采购单表身 
    /// </summary>

    public class KfCgBody : ModelObjectBillBody
    {
        public KfCgBody()
        {
            // Assigned in the constructor, before any property is set, so every instance carries
            // this inherited TableName, whether it is new or being filled from data.
            this.TableName = "tKfCgBody";
        }
        #region Model
        /// <summary>
        /// 单据编号
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.QueryAndUpdate, IsPrimary = true)]
        public string BillNo
        {
            // Both BillNo and SerialNo carry IsPrimary, so a line is identified by the pair, and
            // two lines of one bill differ by SerialNo.
            get { return _billNo; }
            set { _billNo = value; }
        }
        /// <summary>
        /// 序号
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.QueryAndUpdate, IsPrimary = true)]
        public decimal SerialNo
        {
            get { return _serialNo; }
            set { _serialNo = value; }
        }
        /// <summary>
        /// 产品代码
        /// </summary>
        [ModelDBAttribute]
        public string PluCode
        {
            get { return _pluCode; }
            set
            {
                _pluCode = value;
            }
        }
        /// <summary>
        /// 产品代码
        /// </summary>
        public string PluCode_Ref
        {
            // Has no ModelDBAttribute, unlike PluCode above it. It is a separate field, so setting
            // PluCode leaves it unchanged.
            get { return _pluCode_Ref; }
            set { _pluCode_Ref = value; }
        }
        /// <summary>
        /// 产品名称
        /// </summary>
        [ModelDBAttribute]
        public string PluName
        {
            get { return _pluName; }
            set
            {
                _pluName = value;
            }
        }
        /// <summary>
        /// 规格
        /// </summary>
        [ModelDBAttribute]
        public string Spec
        {
            get { return _spec; }
            set
            {
                _spec = value;
            }
        }
        /// <summary>
        /// 单位
        /// </summary>
        [ModelDBAttribute]
        public string Unit
        {
            get { return _unit; }
            set
            {
                _unit = value;
            }
        }

        /// <summary>
        /// 单价
        /// </summary>
        [ModelDBAttribute]
        public decimal Price
        {
            get { return _price; }
            set { _price = value; }
        }
        /// <summary>
        /// 采购数
        /// </summary>
        [ModelDBAttribute]
        public decimal CgCount
        {
            get { return _cgCount; }
            set { _cgCount = value; }
        }

        /// <summary>
        /// 采购总额
        /// </summary>
        [ModelDBAttribute]
        public decimal CgTotal
        {
            // Stored as given, not computed: changing Price or CgCount does not touch it. If it
            // should equal Price times CgCount, for example 2.5 × 4 = 10, the caller has to assign
            // that.
            get { return _cgTotal; }
            set { _cgTotal = value; }
        }


        /// <summary>
        /// 实收数量
        /// </summary>
        [ModelDBAttribute]
        public decimal SdCount
        {
            get { return _sdCount; }
            set { _sdCount = value; }
        }


        /// <summary>
        /// 备注
        /// </summary>
        [ModelDBAttribute]
        public string Remark
        {
            get { return _remark; }
            set { _remark = value; }
        }

        #endregion

        #region Private Member
        /// <summary>
        /// Strings start empty and decimals start at 0, so a fresh line returns no null from its
        /// getters until a caller assigns one.
        /// </summary>
        private string _billNo = string.Empty;
        private decimal _serialNo = 0;
        private string _pluCode = string.Empty;
        private string _pluCode_Ref = string.Empty;
        private string _pluName = string.Empty;
        private string _spec = string.Empty;
        private string _unit = string.Empty;
        private decimal _price = 0;
        private decimal _cgCount = 0;
        private decimal _cgTotal = 0;
        private decimal _sdCount = 0;
        private string _remark = string.Empty;
        #endregion
    }
    #endregion
}
