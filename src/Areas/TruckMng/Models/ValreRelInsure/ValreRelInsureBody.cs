/*
 * Holds one line of a vehicle insurance bill, tied to table tValreRelInsureBody through its
 * constructor. BillNo and SerialNo are both marked Primary and IsPrimary, so a line is identified
 * by the pair. The insurance type, insured total and premium are plain mapped columns.
 * InsureType_Ref has no ModelDB attribute and reaches only JSON.
 */
using System;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.Areas.TruckMng.Models.ValreRelInsure
{
    /// <summary>
    /// 车辆保险明细
    /// </summary>
    [JsonObject]
    public class ValreRelInsureBody : ModelObjectBillBody
    {
        /// <summary>
        /// Several lines share one _billNo and are told apart by _serialNo. Two lines with the same
        /// pair would collide on the key.
        /// </summary>
        private string _billNo = string.Empty;
        private decimal _serialNo = 0;
        private string _insureType = string.Empty;
        private string _insureType_Ref = string.Empty;
        /// <summary>
        /// The insured total and the premium are stored on their own; nothing here derives one from
        /// the other.
        /// </summary>
        private decimal _insureTotal = 0;
        private decimal _insureAmount = 0;

        public ValreRelInsureBody()
        {
            // Set on every construction, so each line names its table before use.
            this.TableName = "tValreRelInsureBody";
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
            get { return _serialNo; }
            set { _serialNo = value; }
        }

        /// <summary>
        /// 险种
        /// </summary>
        [ModelDB]
        public string InsureType
        {
            get { return _insureType; }
            set { _insureType = value; }
        }

        public string InsureType_Ref
        {
            get { return _insureType_Ref; }
            set { _insureType_Ref = value; }
        }

        /// <summary>
        /// 保险金额
        /// </summary>
        [ModelDB]
        public decimal InsureTotal
        {
            get { return _insureTotal; }
            set { _insureTotal = value; }
        }

        /// <summary>
        /// 保费
        /// </summary>
        [ModelDB]
        public decimal InsureAmount
        {
            get { return _insureAmount; }
            set { _insureAmount = value; }
        }
    }
}
