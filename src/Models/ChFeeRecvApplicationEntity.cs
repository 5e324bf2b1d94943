/*
 * Holds one receivable application as plain get/set properties over private fields, with no logic
 * beyond initial values. Strings start empty rather than null, and amounts and rates start at
 * zero. BILLSTATUS starts at 1 and ENTERTIME at the moment of construction, while every other
 * DateTime stays DateTime.MinValue until assigned. Nothing in the class computes or checks the
 * amounts, rates or times against one another.
 */
using System;

namespace CalbeRo.Models
{
    /// <summary>
    /// 财务应收申请单
    /// </summary>
    public class ChFeeRecvApplicationEntity
	{
        #region 属性
        /// <summary>
        /// The empty-string default means a new instance returns null for GID only if null is
        /// assigned; the same holds for every string property here.
        /// </summary>
        private string _gid = "";


        /// <summary>
        /// 编号
        /// </summary>
        public string GID
        {
            get { return _gid; }
            set { _gid = value; }
        }
        private string _billno = "";


        /// <summary>
        /// 票号
        /// </summary>
        public string BILLNO
        {
            get { return _billno; }
            set { _billno = value; }
        }
        /// <summary>
        /// A new application starts in status 1, not 0, so code that creates one without setting
        /// BILLSTATUS gets status 1.
        /// </summary>
        private Int32 _billstatus=1;


        /// <summary>
        /// 状态
        /// </summary>
        public Int32 BILLSTATUS
        {
            get { return _billstatus; }
            set { _billstatus = value; }
        }
        private string _customername = "";


        /// <summary>
        /// 客户简称
        /// </summary>
        public string CUSTOMERNAME
        {
            get { return _customername; }
            set { _customername = value; }
        }
        private string _invoicetitle = "";


        /// <summary>
        /// 发票抬头
        /// </summary>
        public string INVOICETITLE
        {
            get { return _invoicetitle; }
            set { _invoicetitle = value; }
        }
        private Int32 _settletype = 0;


        /// <summary>
        /// 结算类型
        /// </summary>
        public Int32 SETTLETYPE
        {
            get { return _settletype; }
            set { _settletype = value; }
        }
        /// <summary>
        /// Has no initializer, so it reads as DateTime.MinValue until set, and an unset receive
        /// time looks the same as an explicit MinValue.
        /// </summary>
        private DateTime _recvtime;


        /// <summary>
        /// 收款时间
        /// </summary>
        public DateTime RECVTIME
        {
            get { return _recvtime; }
            set { _recvtime = value; }
        }
        /// <summary>
        /// Both currency amounts start at 0, and the setters accept any value, including negatives,
        /// without rounding.
        /// </summary>
        private decimal _amountrmb=0;


        /// <summary>
        /// 收款金额RMB
        /// </summary>
        public decimal AMOUNTRMB
        {
            get { return _amountrmb; }
            set { _amountrmb = value; }
        }
        private decimal _amountusd=0;


        /// <summary>
        /// 收款金额USD
        /// </summary>
        public decimal AMOUNTUSD
        {
            get { return _amountusd; }
            set { _amountusd = value; }
        }
        /// <summary>
        /// RATE is stored on its own; setting it does not update AMOUNTRMB or AMOUNTUSD, and
        /// setting them does not change it.
        /// </summary>
        private decimal _rate=0;


        /// <summary>
        /// 汇率
        /// </summary>
        public decimal RATE
        {
            get { return _rate; }
            set { _rate = value; }
        }
        private decimal _settlermb=0;


        /// <summary>
        /// 结算金额RMB
        /// </summary>
        public decimal SETTLERMB
        {
            get { return _settlermb; }
            set { _settlermb = value; }
        }
        private decimal _settleusd=0;


        /// <summary>
        /// 结算金额USD
        /// </summary>
        public decimal SETTLEUSD
        {
            get { return _settleusd; }
            set { _settleusd = value; }
        }
        /// <summary>
        /// SETTLERATE is likewise independent of SETTLERMB and SETTLEUSD.
        /// </summary>
        private decimal _settlerate=0;


        /// <summary>
        /// 结算汇率
        /// </summary>
        public decimal SETTLERATE
        {
            get { return _settlerate; }
            set { _settlerate = value; }
        }
        private string _applicant = "";


        /// <summary>
        /// 申请人
        /// </summary>
        public string APPLICANT
        {
            get { return _applicant; }
            set { _applicant = value; }
        }
        private DateTime _applytime;


        /// <summary>
        /// 申请日期
        /// </summary>
        public DateTime APPLYTIME
        {
            get { return _applytime; }
            set { _applytime = value; }
        }
        /// <summary>
        /// Set from DateTime.Now in local time at construction. An instance later filled from
        /// stored data keeps its creation moment unless ENTERTIME is assigned.
        /// </summary>
        private DateTime _entertime=DateTime.Now;


        /// <summary>
        /// 录入时间
        /// </summary>
        public DateTime ENTERTIME
        {
            get { return _entertime; }
            set { _entertime = value; }
        }
        private string _settleuser="";


        /// <summary>
        /// 结算人
        /// </summary>
        public string SETTLEUSER
        {
            get { return _settleuser; }
            set { _settleuser = value; }
        }
        /// <summary>
        /// SETTLETIME, like APPLYTIME and AUDITTIME, has no initializer and stays DateTime.MinValue
        /// until set.
        /// </summary>
        private DateTime _settletime;


        /// <summary>
        /// 结算时间
        /// </summary>
        public DateTime SETTLETIME
        {
            get { return _settletime; }
            set { _settletime = value; }
        }
        private string _audituser = "";


        /// <summary>
        /// 审核人
        /// </summary>
        public string AUDITUSER
        {
            get { return _audituser; }
            set { _audituser = value; }
        }
        private DateTime _audittime;


        /// <summary>
        /// 审核时间
        /// </summary>
        public DateTime AUDITTIME
        {
            get { return _audittime; }
            set { _audittime = value; }
        }
        private string _remark = "";


        /// <summary>
        /// 备注
        /// </summary>
        public string REMARK
        {
            get { return _remark; }
            set { _remark = value; }
        }
        /// <summary>
        /// Deletion is only a flag; setting ISDELETE does not fill DELETEUSER or DELETETIME, which
        /// stay empty and DateTime.MinValue unless assigned.
        /// </summary>
        private bool _isdelete=false;


        /// <summary>
        /// 删除标志
        /// </summary>
        public bool ISDELETE
        {
            get { return _isdelete; }
            set { _isdelete = value; }
        }
        private string _deleteuser = "";


        /// <summary>
        /// 删除人
        /// </summary>
        public string DELETEUSER
        {
            get { return _deleteuser; }
            set { _deleteuser = value; }
        }
        private DateTime _deletetime;


        /// <summary>
        /// 删除时间
        /// </summary>
        public DateTime DELETETIME
        {
            get { return _deletetime; }
            set { _deletetime = value; }
        }
        private string _invoicenumremark = "";


        /// <summary>
        /// 发票编号备注
        /// </summary>
        public string INVOICENUMREMARK
        {
            get { return _invoicenumremark; }
            set { _invoicenumremark = value; }
        }
        private string _companyid = "";
        /// <summary>
        /// 公司ID
        /// </summary>
        public string COMPANYID
        {
            get { return _companyid; }
            set { _companyid = value; }
        }
        /// <summary>
        /// CURRENCY is a free string with no check against the amount fields.
        /// </summary>
        private string _currency = "";
        /// <summary>
        /// 币种
        /// </summary>
        public string CURRENCY
        {
            get { return _currency; }
            set { _currency = value; }
        }
        #endregion
    }
}
