/*
 * Holds one invoice write-off record as a bill head whose constructor points TableName at
 * ch_fee_invoicehexiao. Here the primary key is BILLNO, which starts as "*", not a separate id.
 * The status is text, starting as "新建". The invoice date and operation date are filled at
 * construction with the local date as yyyy-MM-dd text. Invoice amount, tax rate and tax are stored
 * independently, and no setter computes one from another. ISAPP, BALBILLNO and PAYBILLNO carry no
 * ModelDB attribute.
 */
using System;
using HcUtility.Core;
using Newtonsoft.Json;
namespace CalbeRo.Areas.Account.Models.Chfee_Invoicehexiao
{
    /// <summary>
    /// 发票核销实体
    /// </summary>
    [JsonObject]
    [Serializable]
    public class ChInvoicehexiao : ModelObjectBillHead
    {
        /// <summary>
        /// The bill number doubles as the primary key, so every record keeps the placeholder "*"
        /// until a real number is assigned.
        /// </summary>
        private string _billno = "*";
        /// <summary>
        /// Status is text here, starting as "新建", unlike the numeric status of the application
        /// record.
        /// </summary>
        private string _billstatus = "新建";
        private string _curr = "";
        private string _customername;
        private string _invoicecustname;
        private string _invno;
        private decimal _amount = 0M;
        /// <summary>
        /// Evaluated once per new object from DateTime.Now. An object built on a given day carries
        /// that day as a ten-character yyyy-MM-dd string until INVDATE is overwritten.
        /// </summary>
        private string _invdate = DateTime.Now.ToString("yyyy-MM-dd");
        private string _taxcode;
        private string _addrtel;
        private string _bank;
        /// <summary>
        /// Amount, invoice amount, tax rate and tax all start at zero and are never derived from
        /// one another here.
        /// </summary>
        private decimal _invamount = 0M;
        private decimal _taxrate = 0M;
        private decimal _tax = 0M;
        private string _op;
        /// <summary>
        /// The operation date gets the same yyyy-MM-dd default from the local clock as the invoice
        /// date.
        /// </summary>
        private string _opdate = DateTime.Now.ToString("yyyy-MM-dd");
        private string _remark;
        /// <summary>
        /// A plain bool, so it defaults to false.
        /// </summary>
        private bool _isapp;
        /// <summary>
        /// The two linked bill numbers start as empty strings rather than null.
        /// </summary>
        private string _balbillno = "";
        private string _paybillno = "";
      
        /// <summary>
        /// The constructor only sets TableName. Both dates come from the field initializers.
        /// </summary>
        public ChInvoicehexiao()
        {
            TableName = "ch_fee_invoicehexiao";
        }
        /// <summary>
        /// BILLNO carries the primary-key marking with IsPrimary set.
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.PrimaryKey, IsPrimary = true)]
        public string BILLNO
        {
            get
            {
                return _billno;
            }
            set
            {
                _billno = value;
            }
        }
        [ModelDB]
        public string BILLSTATUS
        {
            get
            {
                return _billstatus;
            }
            set
            {
                _billstatus = value;
            }
        }
        [ModelDB]
        public string CURR
        {
            get
            {
                return _curr;
            }
            set
            {
                _curr = value;
            }
        }
        [ModelDB]
        public string CUSTOMERNAME
        {
            get
            {
                return _customername;
            }
            set
            {
                _customername = value;
            }
        }
        [ModelDB]
        public string INVOICECUSTNAME
        {
            get
            {
                return _invoicecustname;
            }
            set
            {
                _invoicecustname = value;
            }
        }
        [ModelDB]
        public string INVNO
        {
            get
            {
                return _invno;
            }
            set
            {
                _invno = value;
            }
        }
        [ModelDB]
        public decimal AMOUNT
        {
            get
            {
                return _amount;
            }
            set
            {
                _amount = value;
            }
        }
        [ModelDB]
        public decimal INVAMOUNT
        {
            get
            {
                return _invamount;
            }
            set
            {
                _invamount = value;
            }
        }
        [ModelDB]
        public decimal TAXRATE
        {
            get
            {
                return _taxrate;
            }
            set
            {
                _taxrate = value;
            }
        }
        [ModelDB]
        public decimal TAX
        {
            get
            {
                return _tax;
            }
            set
            {
                _tax = value;
            }
        }
        [ModelDB]
        public string INVDATE
        {
            get
            {
                return _invdate;
            }
            set
            {
                _invdate = value;
            }
        }
        /// <summary>
        /// 对应的系统表字段
        /// </summary>
        [ModelDB]
        public string TAXCODE
        {
            get
            {
                return _taxcode;
            }
            set
            {
                _taxcode = value;
            }
        }
        /// <summary>
        /// 对应的系统表字段
        /// </summary>
        [ModelDB]
        public string ADDRTEL
        {
            get
            {
                return _addrtel;
            }
            set
            {
                _addrtel = value;
            }
        }
        /// <summary>
        /// 对应的系统表字段
        /// </summary>
        [ModelDB]
        public string BANK
        {
            get
            {
                return _bank;
            }
            set
            {
                _bank = value;
            }
        }
        /// <summary>
        /// Exposes the field _remark under the plural name REMARKS.
        /// </summary>
        [ModelDB]
        public string REMARKS
        {
            get
            {
                return _remark;
            }
            set
            {
                _remark = value;
            }
        }
        /// <summary>
        /// Carries no ModelDB attribute and is kept only on the object.
        /// </summary>
        public bool ISAPP
        {
            get
            {
                return _isapp;
            }
            set
            {
                _isapp = value;
            }
        }
        [ModelDB]
        public string OP
        {
            get
            {
                return _op;
            }
            set
            {
                _op = value;
            }
        }
        [ModelDB]
        public string OPDATE
        {
            get
            {
                return _opdate;
            }
            set
            {
                _opdate = value;
            }
        }
        /// <summary>
        /// 报关单号
        /// </summary>
        public string BALBILLNO
        {
            get
            {
                return _balbillno;
            }
            set
            {
                _balbillno = value;
            }
        }
        /// <summary>
        /// 付汇核销单号
        /// </summary>
        public string PAYBILLNO
        {
            get
            {
                return _paybillno;
            }
            set
            {
                _paybillno = value;
            }
        }
    }
}
