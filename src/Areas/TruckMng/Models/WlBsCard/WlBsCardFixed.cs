/*
 * Maps one fixed-fee line of table tWlBsCardFixed, keyed by BillNo, SerialNo and CreditDebit
 * together. Amounts are decimals starting at zero, and the class computes none of them, so
 * DistCount, Price, FsTotal and JsTotal each hold only what a caller assigns.
 */
using System;
using HcUtility.Core;

namespace CalbeRo.Areas.TruckMng.Models.WlBsCard
{
    /// <summary>
    /// 固定费用信息
    /// </summary>
    public class WlBsCardFixed : ModelObjectBillBody
    {
        public WlBsCardFixed()
        {
            // Sets TableName per instance, so each new line names tWlBsCardFixed before any field
            // is set.
            base.TableName = "tWlBsCardFixed";
        }

        /// <summary>
        /// 单据编码
        /// </summary>
        private string _billNo = string.Empty;
        [ModelDBAttribute(IsPrimary = true, MDBType = ModelDBOprationType.CSR)]
        public string BillNo
        {
            get { return _billNo; }
            set { _billNo = value; }
        }

        /// <summary>
        /// 标识
        /// </summary>
        private decimal _serialNo = Decimal.Zero;
        /// <summary>
        /// SerialNo is one part of a three-field key, so it need not be unique on its own: (B1, 1,
        /// "0") and (B1, 1, "1") are two distinct keys.
        /// </summary>
        [ModelDBAttribute(IsPrimary = true, MDBType = ModelDBOprationType.CSR)]
        public decimal SerialNo
        {
            get { return _serialNo; }
            set { _serialNo = value; }
        }

        /// <summary>
        /// 借贷标识
        /// </summary>
        private string _creditDebit = "0";
        /// <summary>
        /// Defaults to "0", so a line whose side is never set still has a non-empty value in this
        /// key part.
        /// </summary>
        [ModelDBAttribute(IsPrimary = true, MDBType = ModelDBOprationType.CSR)]
        public string CreditDebit
        {
            get { return _creditDebit; }
            set { _creditDebit = value; }
        }

        /// <summary>
        /// 费用类型编码
        /// </summary>
        private string _feeTypeCode = string.Empty;
        [ModelDBAttribute]
        public string FeeTypeCode
        {
            get { return _feeTypeCode; }
            set { _feeTypeCode = value; }
        }

        /// <summary>
        /// 数量
        /// </summary>
        private Decimal _distCount = new Decimal(0);
        [ModelDBAttribute]
        public Decimal DistCount
        {
            get { return _distCount; }
            set { _distCount = value; }
        }

        /// <summary>
        /// 单价
        /// </summary>
        private Decimal _price = new Decimal(0);
        [ModelDBAttribute]
        public Decimal Price
        {
            get { return _price; }
            set { _price = value; }
        }

        /// <summary>
        /// 金额
        /// </summary>
        private Decimal _fsTotal = new Decimal(0);
        /// <summary>
        /// Set independently of DistCount and Price: a count of 3 at price 5 leaves FsTotal at 15
        /// only if a caller writes 15. JsTotal is likewise separate from FsTotal.
        /// </summary>
        [ModelDBAttribute]
        public Decimal FsTotal
        {
            get { return _fsTotal; }
            set { _fsTotal = value; }
        }

        /// <summary>
        /// 结算金额
        /// </summary>
        private Decimal _jsTotal = new Decimal(0);
        [ModelDBAttribute]
        public Decimal JsTotal
        {
            get { return _jsTotal; }
            set { _jsTotal = value; }
        }

        /// <summary>
        /// 备注
        /// </summary>
        private string _remark = string.Empty;
        [ModelDBAttribute]
        public string Remark
        {
            get { return _remark; }
            set { _remark = value; }
        }
    }
}
