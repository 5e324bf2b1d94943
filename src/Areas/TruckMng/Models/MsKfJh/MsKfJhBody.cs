/*
 * Holds one line of a plan bill for table tMsKfJhBody, derived from ModelObjectBillBody and
 * serializable to JSON. BillNo and SerialNo together form the key, both marked Primary with
 * IsPrimary, so lines of one bill are told apart by SerialNo. All properties are plain get/set
 * pairs over fields preset to empty strings or zero. The _Ref properties have no ModelDB
 * attribute.
 */
using System;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.Areas.TruckMng.Models.MsKfJh
{
    /// <summary>
    /// 计划单明细
    /// </summary>
    [JsonObject]
    public class MsKfJhBody : ModelObjectBillBody
    {
        private string _billNo = string.Empty;
        private decimal _serialNo = 0;
        private string _pluCode = string.Empty;
        private string _pluCode_Ref = string.Empty;
        private string _pluName = string.Empty;
        private string _spec = string.Empty;
        private string _unit = string.Empty;
        private decimal _price = 0;
        private decimal _jhCount = 0;
        private decimal _jhTotal = 0;
        private string _remark = string.Empty;
        private string _pcNo = string.Empty;
        private string _tyreType = string.Empty;
        private string _tyreType_Ref = string.Empty;
        private decimal _realMil = 0;

        public MsKfJhBody()
        {
            // Set once in the constructor so every line maps to tMsKfJhBody.
            this.TableName = "tMsKfJhBody";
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
        /// 物资编码
        /// </summary>
        [ModelDB]
        public string PluCode
        {
            get { return _pluCode; }
            set { _pluCode = value; }
        }

        public string PluCode_Ref
        {
            // Display text for PluCode, not derived from it here. PluName and Spec are likewise
            // stored copies that callers set.
            get { return _pluCode_Ref; }
            set { _pluCode_Ref = value; }
        }

        /// <summary>
        /// 物资名称
        /// </summary>
        [ModelDB]
        public string PluName
        {
            get { return _pluName; }
            set { _pluName = value; }
        }

        /// <summary>
        /// 规格
        /// </summary>
        [ModelDB]
        public string Spec
        {
            get { return _spec; }
            set { _spec = value; }
        }

        /// <summary>
        /// 单位
        /// </summary>
        [ModelDB]
        public string Unit
        {
            get { return _unit; }
            set { _unit = value; }
        }

        /// <summary>
        /// 单价
        /// </summary>
        [ModelDB]
        public decimal Price
        {
            get { return _price; }
            set { _price = value; }
        }

        /// <summary>
        /// 计划数量
        /// </summary>
        [ModelDB]
        public decimal JhCount
        {
            // JhTotal is not computed from Price and JhCount. With Price 2.5 and JhCount 4, the
            // caller must set JhTotal to 10 itself, or it keeps its previous value.
            get { return _jhCount; }
            set { _jhCount = value; }
        }

        /// <summary>
        /// 计划金额
        /// </summary>
        [ModelDB]
        public decimal JhTotal
        {
            get { return _jhTotal; }
            set { _jhTotal = value; }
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
        /// 批次号
        /// </summary>
        [ModelDB]
        public string PcNo
        {
            get { return _pcNo; }
            set { _pcNo = value; }
        }

        /// <summary>
        /// 轮胎类型
        /// </summary>
        [ModelDB]
        public string TyreType
        {
            get { return _tyreType; }
            set { _tyreType = value; }
        }

        public string TyreType_Ref
        {
            // Display text for TyreType, set separately from the code.
            get { return _tyreType_Ref; }
            set { _tyreType_Ref = value; }
        }

        /// <summary>
        /// 实际里程
        /// </summary>
        [ModelDB]
        public decimal RealMil
        {
            // RealMil defaults to 0, which looks the same as an explicitly entered zero.
            get { return _realMil; }
            set { _realMil = value; }
        }
    }
}
