/*
 * Holds one accounting voucher as plain properties. These cover its numbers, date, accounting year
 * and month, attachment count, debit and credit totals, foreign-currency and quantity views,
 * voucher property, and the people who prepared, checked and posted it. They also hold an error
 * message, delete details, a general-ledger number and a carry-over type. Every property simply
 * reads and writes its private field, so values are stored exactly as callers give them and
 * nothing is derived or checked here.
 */
using System;
using System.Web;

namespace CalbeRo.Models
{
	/// <summary>
	/// 财务凭证表
	/// </summary>
    public class CwVouchersEntity
	{
        /// <summary>
        /// ORDNO is described as an auto-increment number but is held as a string, and this class
        /// never generates it.
        /// </summary>
        private string _ordno;
        /// <summary>
        /// 凭证自增号
        /// </summary>
        public string ORDNO
        {
            get { return _ordno; }
            set { _ordno = value; }
        }
        private string _vouno;
        /// <summary>
        /// 记帐凭证号
        /// </summary>
        public string VOUNO
        {
            get { return _vouno; }
            set { _vouno = value; }
        }
        private string _vkno;
        /// <summary>
        /// 发票编号(单证号)
        /// </summary>
        public string VKNO
        {
            get { return _vkno; }
            set { _vkno = value; }
        }
        /// <summary>
        /// VOUDATE defaults to DateTime.MinValue until set. ACCYEAR and ACCMONTH are separate
        /// strings not derived from it, so the caller must keep the three consistent.
        /// </summary>
        private DateTime _voudate;
        /// <summary>
        /// 凭证日期(单证发生日期期)
        /// </summary>
        public DateTime VOUDATE
        {
            get { return _voudate; }
            set { _voudate = value; }
        }
        private string _accyear;
        /// <summary>
        /// 帐务年
        /// </summary>
        public string ACCYEAR
        {
            get { return _accyear; }
            set { _accyear = value; }
        }
        private string _accmonth;
        /// <summary>
        /// 帐务月(会计期间见财务月份表)
        /// </summary>
        public string ACCMONTH
        {
            get { return _accmonth; }
            set { _accmonth = value; }
        }
        private int _attachs;
        /// <summary>
        /// 附单据(附件数目)
        /// </summary>
        public int ATTACHS
        {
            get { return _attachs; }
            set { _attachs = value; }
        }
        /// <summary>
        /// AMTDR and AMTCR are independent decimals starting at zero; nothing here checks that
        /// debit and credit balance.
        /// </summary>
        private decimal _amtdr;
        /// <summary>
        /// 借方数额
        /// </summary>
        public decimal AMTDR
        {
            get { return _amtdr; }
            set { _amtdr = value; }
        }
        private decimal _amtcr;
        /// <summary>
        /// 贷方数额
        /// </summary>
        public decimal AMTCR
        {
            get { return _amtcr; }
            set { _amtcr = value; }
        }
        /// <summary>
        /// FCY and QTY are stored as strings, so whoever reads them must parse any numeric content.
        /// </summary>
        private string _fcy;
        /// <summary>
        /// 外币视图
        /// </summary>
        public string FCY
        {
            get { return _fcy; }
            set { _fcy = value; }
        }
        private string _qty;
        /// <summary>
        /// 数量视图
        /// </summary>
        public string QTY
        {
            get { return _qty; }
            set { _qty = value; }
        }
        private string _vouprop;
        /// <summary>
        /// 凭证性质
        /// </summary>
        public string VOUPROP
        {
            get { return _vouprop; }
            set { _vouprop = value; }
        }
        private string _prepared;
        /// <summary>
        /// 制单人
        /// </summary>
        public string PREPARED
        {
            get { return _prepared; }
            set { _prepared = value; }
        }
        private string _checked;
        /// <summary>
        /// 审核人
        /// </summary>
        public string CHECKED
        {
            get { return _checked; }
            set { _checked = value; }
        }
        private string _entered;
        /// <summary>
        /// 过账人
        /// </summary>
        public string ENTERED
        {
            get { return _entered; }
            set { _entered = value; }
        }
        /// <summary>
        /// ERRMSG only carries message text; no member of this class writes to it.
        /// </summary>
        private string _errmsg;
        /// <summary>
        /// 错误提示信息
        /// </summary>
        public string ERRMSG
        {
            get { return _errmsg; }
            set { _errmsg = value; }
        }
        /// <summary>
        /// ISDELETE starts false; DELETEUSER and DELETETIME are separate fields and are not filled
        /// when it changes.
        /// </summary>
        private bool _isdelete;
        /// <summary>
        /// 删除
        /// </summary>
        public bool ISDELETE
        {
            get { return _isdelete; }
            set { _isdelete = value; }
        }
        private string _deleteuser;
        /// <summary>
        /// 凭证删除人
        /// </summary>
        public string DELETEUSER
        {
            get { return _deleteuser; }
            set { _deleteuser = value; }
        }
        private DateTime _deletetime;
        /// <summary>
        /// 凭证删除时间
        /// </summary>
        public DateTime DELETETIME
        {
            get { return _deletetime; }
            set { _deletetime = value; }
        }
        /// <summary>
        /// VOUALLNO is independent of VOUNO; the class does not tie the two numbers together.
        /// </summary>
        private string _vouallno;
        /// <summary>
        /// 总帐凭证号（不同步到其它系统，只做凭证内部管理用的单证号）
        /// </summary>
        public string VOUALLNO
        {
            get { return _vouallno; }
            set { _vouallno = value; }
        }

        /// <summary>
        /// CarryOverType is a free-form string; no fixed set of values is enforced here.
        /// </summary>
        private string _CarryOverType;
        public string CarryOverType
        {
            get { return _CarryOverType; }
            set { _CarryOverType = value; }
        }
    }
}
