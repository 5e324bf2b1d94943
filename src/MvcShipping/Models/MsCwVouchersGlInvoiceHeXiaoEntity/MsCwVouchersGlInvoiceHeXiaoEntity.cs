/*
 * Describes an invoice record bound to the ch_fee_invoicehexiao table through the inherited
 * TableName, which the constructor sets. BILLNO is the primary key with GETNEW and starts as "*".
 * A new object also starts with BILLSTATUS set to 新建 and with INVDATE and OPDATE set to the
 * current day as yyyy-MM-dd text. The money figures are decimals starting at 0, and none is
 * computed from another. ISAPP, BALBILLNO and VOUNO carry no ModelDB attribute.
 */
using System;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.MvcShipping.Models.MsCwVouchersGlInvoiceHeXiaoEntity
{
    [JsonObject]
    public class MsCwVouchersGlInvoiceHeXiaoEntity : HcUtility.Core.ModelObjectBillHead
    {
        public MsCwVouchersGlInvoiceHeXiaoEntity()
        {
            // Setting TableName in the constructor means a deserialized instance also targets
            // ch_fee_invoicehexiao before any property is applied.
            this.TableName = "ch_fee_invoicehexiao";
        }

        /// <summary>
        /// ID
        /// </summary>
        /// 
        [ModelDB(IsPrimary = true, MDBType = ModelDBOprationType.GETNEW)]
        public string BILLNO { get; set; } = "*";

        /// <summary>
        /// 票据状态
        /// </summary>
        /// 
        [ModelDB()]
        public string BILLSTATUS { get; set; } = "新建";

        /// <summary>
        /// 币种代码,关联币种表的 gid
        /// </summary>
        /// 
        [ModelDB()]
        public string CURR { get; set; } = "";

        /// <summary>
        /// These string fields have no initializer, so unlike BILLNO, BILLSTATUS and CURR they
        /// start as null rather than "".
        /// </summary>
        private string _customername;
        [ModelDB()]
        public string CUSTOMERNAME
        {
            get { return _customername; }
            set { _customername = value; }
        }

        private string _invoicecustname;
        [ModelDB()]
        public string INVOICECUSTNAME
        {
            get { return _invoicecustname; }
            set { _invoicecustname = value; }
        }

        private string _invno;
        [ModelDB()]
        public string INVNO
        {
            get { return _invno; }
            set { _invno = value; }
        }

        private Decimal _amount = 0;
        [ModelDB()]
        public Decimal AMOUNT
        {
            get { return _amount; }
            set { _amount = value; }
        }


        private Decimal _invamount = 0;
        [ModelDB()]
        public Decimal INVAMOUNT
        {
            get { return _invamount; }
            set { _invamount = value; }
        }


        /// <summary>
        /// Nothing here derives TAX from TAXRATE and AMOUNT. For example, with AMOUNT 100 and
        /// TAXRATE 0.06, TAX stays 0 until a caller sets it.
        /// </summary>
        private Decimal _taxrate = 0;
        [ModelDB()]
        public Decimal TAXRATE
        {
            get { return _taxrate; }
            set { _taxrate = value; }
        }

        private Decimal _tax = 0;
        [ModelDB()]
        public Decimal TAX
        {
            get { return _tax; }
            set { _tax = value; }
        }

        /// <summary>
        /// The date is text, not a DateTime, formatted once when the object is built as a
        /// ten-character year-month-day string. A later assignment replaces it with whatever text
        /// is given, unchecked.
        /// </summary>
        private string _invdate = DateTime.Now.ToString("yyyy-MM-dd");
        [ModelDB()]
        public string INVDATE
        {
            get { return _invdate; }
            set { _invdate = value; }
        }


        private string _taxcode;
        [ModelDB()]
        public string TAXCODE
        {
            get { return _taxcode; }
            set { _taxcode = value; }
        }


        private string _addrtel;
        [ModelDB()]
        public string ADDRTEL
        {
            get { return _addrtel; }
            set { _addrtel = value; }
        }


        private string _bank;
        [ModelDB()]
        public string BANK
        {
            get { return _bank; }
            set { _bank = value; }
        }
        private string _remark;
        [ModelDB()]
        public string REMARKS
        {
            get { return _remark; }
            set { _remark = value; }
        }

        /// <summary>
        /// Has no ModelDB attribute and defaults to false.
        /// </summary>
        private bool _isapp;
        public bool ISAPP
        {
            get { return _isapp; }
            set { _isapp = value; }
        }

        private string _op;
        [ModelDB()]
        public string OP
        {
            get { return _op; }
            set { _op = value; }
        }

        private string _opdate = DateTime.Now.ToString("yyyy-MM-dd");
        [ModelDB()]
        public string OPDATE
        {
            get { return _opdate; }
            set { _opdate = value; }
        }

        /// <summary>
        /// Starts as "" rather than null and, like ISAPP and VOUNO, carries no ModelDB attribute.
        /// </summary>
        private string _balbillno = "";
        public string BALBILLNO
        {
            get { return _balbillno; }
            set { _balbillno = value; }
        }

        public override string GetBillNoFieldName()
        {
            return "GID";
        }

        /// <summary>
        /// No initializer and no ModelDB attribute, so an unset voucher number is null.
        /// </summary>
        private string _VOUNO;
        public string VOUNO
        {
            get { return _VOUNO; }
            set { _VOUNO = value; }
        }
    }
}
