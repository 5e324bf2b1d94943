/*
 * Holds one cost line for the table op_ctnapplycostitems, deriving from ModelObjectBillBody: fee
 * name, unit, unit price, quantity, amount, currency and exchange rate, plus input and audit
 * fields and a customer name. Like the other two item classes it has a GID, a LINKGID and an
 * ITEMSNO, and every value is stored as set with no calculation between them.
 */
using System;
using System.Linq;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.MvcContainer.Models.MsOpCtnApply
{
    [JsonObject]
    public class OpCtnApplyCostitems : ModelObjectBillBody
    {
        #region 字段定义：
        /// <summary>
        /// Same GID scheme as the head class: a fresh GUID string per new instance, replaced when
        /// deserialized or set.
        /// </summary>
        private string _GID = Guid.NewGuid().ToString();
        /// <summary>
        /// LINKGID starts as "*" rather than null or empty, so a line that is never assigned one
        /// still holds that literal; it carries the ForInput flag.
        /// </summary>
        private string _LINKGID = "*";
        private int _ITEMSNO = 0;
        private string _PRICETYPE = "";
        private string _FEENAME = "";
        private string _UNIT = "";
        /// <summary>
        /// Numeric defaults use 0.00m, which keeps a scale of two, while ITEMSNO starts at int 0.
        /// </summary>
        private decimal _UNITPRICE = 0.00m;
        private string _CURRENCY = "";
        private decimal _QUANTITY = 0.00m;
        /// <summary>
        /// AMOUNT is not computed from UNITPRICE, QUANTITY or EXCHANGERATE: setting UNITPRICE to 50
        /// and QUANTITY to 3 leaves AMOUNT at 0.00 until a caller assigns 150 or another value
        /// itself.
        /// </summary>
        private decimal _AMOUNT = 0.00m;
        /// <summary>
        /// EXCHANGERATE defaults to 0.00, and decimal division by that value throws
        /// DivideByZeroException, so a line whose rate was never set cannot serve as a divisor.
        /// </summary>
        private decimal _EXCHANGERATE = 0.00m;
        private string _INPUTBY;
        private string _INPUTBYREF;
        private string _INPUTTIME;
        /// <summary>
        /// Unlike the container items, AUDITSTATUS here starts null, there is no AUDITBYREF, and
        /// none of the audit properties carry ModelDB.
        /// </summary>
        private string _AUDITSTATUS;
        private string _AUDITBY;
        private string _AUDITTIME;
        private string _AUDITRESULT;
        private string _REMARKS;
        /// <summary>
        /// Backs CUSTOMERNAME and starts as string.Empty, so a fresh line reports an empty customer
        /// name rather than null.
        /// </summary>
        private string _customerName = string.Empty;
        #endregion

        #region 属性定义：

        [ModelDB(MDBType = ModelDBOprationType.All, IsPrimary = true)]
        public string GID
        {
            get { return _GID; }
            set { _GID = value; }
        }

        [ModelDB(MDBType = ModelDBOprationType.ForInput)]
        public string LINKGID
        {
            get { return _LINKGID; }
            set { _LINKGID = value; }
        }
        [ModelDB]
        public int ITEMSNO
        {
            get { return _ITEMSNO; }
            set { _ITEMSNO = value; }
        }
        [ModelDB]
        public string PRICETYPE
        {
            get { return _PRICETYPE; }
            set { _PRICETYPE = value; }
        }
        [ModelDB]
        public string FEENAME
        {
            get { return _FEENAME; }
            set { _FEENAME = value; }
        }
        [ModelDB]
        public string UNIT
        {
            get { return _UNIT; }
            set { _UNIT = value; }
        }
        [ModelDB]
        public decimal UNITPRICE
        {
            get { return _UNITPRICE; }
            set { _UNITPRICE = value; }
        }
        [ModelDB]
        public decimal QUANTITY
        {
            get { return _QUANTITY; }
            set { _QUANTITY = value; }
        }

        [ModelDB]
        public decimal AMOUNT
        {
            get { return _AMOUNT; }
            set { _AMOUNT = value; }
        }

        [ModelDB]
        public decimal EXCHANGERATE
        {
            get { return _EXCHANGERATE; }
            set { _EXCHANGERATE = value; }
        }

        [ModelDB]
        public string CURRENCY
        {
            get { return _CURRENCY; }
            set { _CURRENCY = value; }
        }
        [ModelDB]
        public string REMARKS
        {
            get { return _REMARKS; }
            set { _REMARKS = value; }
        }
        [ModelDB(MDBType = ModelDBOprationType.ForInput)]
        public string INPUTBY
        {
            get { return _INPUTBY; }
            set { _INPUTBY = value; }
        }
        public string INPUTBYREF
        {
            get { return _INPUTBYREF; }
            set { _INPUTBYREF = value; }
        }

        [ModelDB(MDBType = ModelDBOprationType.ForInput)]
        public string INPUTTIME
        {
            get { return _INPUTTIME; }
            set { _INPUTTIME = value; }
        }
        public string AUDITSTATUS
        {
            get { return _AUDITSTATUS; }
            set { _AUDITSTATUS = value; }
        }
        public string AUDITBY
        {
            get { return _AUDITBY; }
            set { _AUDITBY = value; }
        }
        public string AUDITTIME
        {
            get { return _AUDITTIME; }
            set { _AUDITTIME = value; }
        }

        public string AUDITRESULT
        {
            get { return _AUDITRESULT; }
            set { _AUDITRESULT = value; }
        }

        [ModelDB]
        public string CUSTOMERNAME
        {
            get { return _customerName; }
            set { _customerName = value; }
        }
        #endregion

        /// <summary>
        /// 指定该类的数据库表名
        /// </summary>
        public OpCtnApplyCostitems()
        {
            this.TableName = "op_ctnapplycostitems";
        }
    }
}
