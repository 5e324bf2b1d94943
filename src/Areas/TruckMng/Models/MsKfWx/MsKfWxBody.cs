/*
 * Holds one repair item line of a repair bill for table tMsKfWxBody, derived from
 * ModelObjectBillBody and serializable to JSON. BillNo plus SerialNo form the key, both marked
 * Primary with IsPrimary. Each code field that names a repair type or a worker has a matching _Ref
 * property for display text. Those _Ref properties carry no ModelDB attribute, and this class
 * never fills them from the code.
 */
using System;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.Areas.TruckMng.Models.MsKfWx
{
    /// <summary>
    /// 车辆维修明细（维修项目）
    /// </summary>
    [JsonObject]
    public class MsKfWxBody : ModelObjectBillBody
    {
        private string _billNo = string.Empty;
        private decimal _serialNo = 0;
        private string _wxLxCode = string.Empty;
        private string _wxLxCode_Ref = string.Empty;
        private string _wxItem = string.Empty;
        private decimal _quotaHours = 0;
        private decimal _realHours = 0;
        private string _skillUser = string.Empty;
        private string _skillUser_Ref = string.Empty;
        private string _kfWxUser = string.Empty;
        private string _kfWxUser_Ref = string.Empty;
        private string _remark = string.Empty;
        /// <summary>
        /// The three fee fields are text, not decimal. A value such as 12.50 is kept as the string
        /// "12.50", so any arithmetic needs a parse first, and an unset fee is empty, not 0.
        /// </summary>
        private string _WORKAMOUNT = string.Empty;
        private string _MATERIALAMOUNT = string.Empty;
        private string _TYREAMOUNT = string.Empty;

        public MsKfWxBody()
        {
            // Set once in the constructor so every line maps to tMsKfWxBody.
            this.TableName = "tMsKfWxBody";
        }

        /// <summary>
        /// 单据编号
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.Primary, IsPrimary = true)]
        public string BillNo
        {
            get { return _billNo; }
            set { _billNo = value; }
        }

        /// <summary>
        /// 序号
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.Primary, IsPrimary = true)]
        public decimal SerialNo
        {
            // If two new lines of the same bill are both left at the default 0, they share the
            // same key pair.
            get { return _serialNo; }
            set { _serialNo = value; }
        }

        /// <summary>
        /// 维修类型编码
        /// </summary>
        [ModelDB]
        public string WxLxCode
        {
            get { return _wxLxCode; }
            set { _wxLxCode = value; }
        }

        public string WxLxCode_Ref
        {
            // Display text for WxLxCode; setting WxLxCode leaves it unchanged.
            get { return _wxLxCode_Ref; }
            set { _wxLxCode_Ref = value; }
        }

        /// <summary>
        /// 维修项目
        /// </summary>
        [ModelDB]
        public string WxItem
        {
            get { return _wxItem; }
            set { _wxItem = value; }
        }

        /// <summary>
        /// 定额工时
        /// </summary>
        [ModelDB]
        public decimal QuotaHours
        {
            // QuotaHours and RealHours are separate decimals that are stored as given: a quota of
            // 2 and an actual of 3.5 stay 2 and 3.5. Nothing here compares them or derives one
            // from the other.
            get { return _quotaHours; }
            set { _quotaHours = value; }
        }

        /// <summary>
        /// 实际工时
        /// </summary>
        [ModelDB]
        public decimal RealHours
        {
            get { return _realHours; }
            set { _realHours = value; }
        }

        /// <summary>
        /// 技术员
        /// </summary>
        [ModelDB]
        public string SkillUser
        {
            get { return _skillUser; }
            set { _skillUser = value; }
        }

        public string SkillUser_Ref
        {
            // SkillUser and KfWxUser each pair with a display field in the same way.
            get { return _skillUser_Ref; }
            set { _skillUser_Ref = value; }
        }

        /// <summary>
        /// 维修工
        /// </summary>
        [ModelDB]
        public string KfWxUser
        {
            get { return _kfWxUser; }
            set { _kfWxUser = value; }
        }

        public string KfWxUser_Ref
        {
            get { return _kfWxUser_Ref; }
            set { _kfWxUser_Ref = value; }
        }

        /// <summary>
        /// 备注
        /// </summary>
        [ModelDB]
        public string Remark
        {
            get { return _remark; }
            set { _remark = value; }
        }

        /// <summary>
        /// 工时费
        /// </summary>
        [ModelDB]
        public string WORKAMOUNT
        {
            get { return _WORKAMOUNT; }
            set { _WORKAMOUNT = value; }
        }

        /// <summary>
        /// 材料费
        /// </summary>
        [ModelDB]
        public string MATERIALAMOUNT
        {
            get { return _MATERIALAMOUNT; }
            set { _MATERIALAMOUNT = value; }
        }

        /// <summary>
        /// 轮胎费
        /// </summary>
        [ModelDB]
        public string TYREAMOUNT
        {
            get { return _TYREAMOUNT; }
            set { _TYREAMOUNT = value; }
        }
    }
}
