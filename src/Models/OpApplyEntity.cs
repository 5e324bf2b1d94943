/*
 * Holds one application record keyed by GID, with its BSNO, customer and storage owners,
 * quantities, value and audit fields. Every property is a plain pass-through over a private field,
 * so defaults come only from the field initialisers. Strings start empty rather than null and
 * numbers start at zero, so a freshly built instance can be read without null checks. Three of the
 * five DateTime fields are captured when the object is created.
 */
using System;
using System.Web;
using System.Data;                     //DataSet在此空间中
using System.ComponentModel;           //AddIndex 在此空间中
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;

namespace CalbeRo.Models
{
    public class OpApplyEntity 
    {
        #region Model
        private string _gid = "";
        private string _bsno = "";
        private string _custno = "";
        /// <summary>
        /// _bsdate takes DateTime.Now at construction, so an object built at 09:30 reports that
        /// time as BSDATE until it is overwritten. The value is not refreshed later.
        /// </summary>
        private DateTime _bsdate = DateTime.Now;
        private string _inspectionno = "";
        private string _customtype = "";
        private string _customername = "";
        /// <summary>
        /// CLIENTNAMEOLD is kept beside CUSTOMERNAME with nothing linking the two, so renaming a
        /// customer does not copy the earlier name across.
        /// </summary>
        private string _clientnameold = "";
        private string _storagename = "";
        /// <summary>
        /// STORAGENAME and STORAGENAMENEW are independent fields. Recording a change of owner means
        /// setting the new one, and the old value stays as it was.
        /// </summary>
        private string _storagenamenew = "";
        /// <summary>
        /// _pkgs is an int while the weight, volume and money fields are decimal. A piece count
        /// such as 3 stays whole, but KGS can hold 1250.75.
        /// </summary>
        private int _pkgs = 0;
        private decimal _kgs = 0;
        /// <summary>
        /// NETWEIGHT is held apart from KGS, with no check that it stays at or below the gross
        /// weight.
        /// </summary>
        private decimal _netweight = 0;
        private string _unitofweight = "";
        private decimal _cbm = 0;
        private decimal _importvalue = 0;
        /// <summary>
        /// UNITPRICE and IMPORTVALUE are stored separately and the class never multiplies price by
        /// quantity. For example, 100 pieces at 2.5 leaves IMPORTVALUE at 0 unless a caller sets it
        /// to 250.
        /// </summary>
        private decimal _unitprice = 0;
        /// <summary>
        /// CURRENCY is free text that starts empty. No conversion is applied to IMPORTVALUE or
        /// UNITPRICE based on it.
        /// </summary>
        private string _currency = "";
        private string _customser = "";
        private string _customno = "";
        /// <summary>
        /// _updatetime and _customdate have no initialiser, so unlike the other DateTime fields
        /// they read as DateTime.MinValue until assigned. Code checking for a real value must
        /// compare against that.
        /// </summary>
        private DateTime _updatetime; 
        private DateTime _customdate; 
		private string _remark="";
		private string _createuser="";
		/// <summary>
		/// _createtime and _modifiedtime each take DateTime.Now in a separate initialiser, so the
		/// two can differ slightly. Nothing updates MODIFIEDTIME when other properties change
		/// later.
		/// </summary>
		private DateTime _createtime=DateTime.Now;
		private string _modifieduser="";
		private DateTime _modifiedtime=DateTime.Now;
        /// <summary>
        /// _accdate is a string, not a DateTime, and starts empty. Whatever date text is assigned
        /// to ACCDATE is stored as given, without parsing.
        /// </summary>
        private string _accdate = "";
        /// <summary>
        /// GID
        /// </summary>
        public string GID
        {
            set { _gid = value; }
            get { return _gid; }
        }
        /// <summary>
        /// 报送单号
        /// </summary>                
        public string BSNO
        {
            set { _bsno = value; }
            get { return _bsno; }
        }
        /// <summary>
        /// 客户合同号
        /// </summary>                
        public string CUSTNO
        {
            set { _custno = value; }
            get { return _custno; }
        }
        /// <summary>
        /// 报送日期
        /// </summary>                
        public DateTime BSDATE
        {
            set { _bsdate = value; }
            get { return _bsdate; }
        }
        /// <summary>
        /// 入库通知单
        /// </summary>                
        public string INSPECTIONNO
        {
            set { _inspectionno = value; }
            get { return _inspectionno; }
        }
        /// <summary>
        /// 业务类型
        /// </summary>                
        public string CUSTOMTYPE
        {
            set { _customtype = value; }
            get { return _customtype; }
        }
        /// <summary>
        /// 客户名称
        /// </summary>                
        public string CUSTOMERNAME
        {
            set { _customername = value; }
            get { return _customername; }
        }
        /// <summary>
        /// 原客户名称
        /// </summary>                
        public string CLIENTNAMEOLD
        {
            set { _clientnameold = value; }
            get { return _clientnameold; }
        }
        /// <summary>
        /// 存储货主名称
        /// </summary>                
        public string STORAGENAME
        {
            set { _storagename = value; }
            get { return _storagename; }
        }
        /// <summary>
        /// 现存货货主
        /// </summary>                
        public string STORAGENAMENEW
        {
            set { _storagenamenew = value; }
            get { return _storagenamenew; }
        }
        /// <summary>
        /// 件数
        /// </summary>                
        public int PKGS
        {
            set { _pkgs = value; }
            get { return _pkgs; }
        }
        /// <summary>
        /// 毛重
        /// </summary>                
        public decimal KGS
        {
            set { _kgs = value; }
            get { return _kgs; }
        }
        /// <summary>
        /// 净重
        /// </summary>                
        public decimal NETWEIGHT
        {
            set { _netweight = value; }
            get { return _netweight; }
        }
        /// <summary>
        /// 计量单位
        /// </summary>                
        public string UNITOFWEIGHT
        {
            set { _unitofweight = value; }
            get { return _unitofweight; }
        }
        /// <summary>
        /// 体积
        /// </summary>                
        public decimal CBM
        {
            set { _cbm = value; }
            get { return _cbm; }
        }
        /// <summary>
        /// 总货值
        /// </summary>                
        public decimal IMPORTVALUE
        {
            set { _importvalue = value; }
            get { return _importvalue; }
        }
        /// <summary>
        /// 单价
        /// </summary>                
        public decimal UNITPRICE
        {
            set { _unitprice = value; }
            get { return _unitprice; }
        }
        /// <summary>
        /// 货值币种
        /// </summary>                
        public string CURRENCY
        {
            set { _currency = value; }
            get { return _currency; }
        }
        /// <summary>
        /// 材料编号
        /// </summary>                
        public string CUSTOMSER
        {
            set { _customser = value; }
            get { return _customser; }
        }
        /// <summary>
        /// 申报单号
        /// </summary>                
        public string CUSTOMNO
        {
            set { _customno = value; }
            get { return _customno; }
        }
        /// <summary>
        /// 更新时间
        /// </summary>                
        public DateTime UPDATETIME
        {
            set { _updatetime = value; }
            get { return _updatetime; }
        }
        /// <summary>
        /// 申报日期
        /// </summary>                
        public DateTime CUSTOMDATE
        {
            set { _customdate = value; }
            get { return _customdate; }
        }
        /// <summary>
		/// 备注
		/// </summary>
		public string REMARK
		{
			set{ _remark=value;}
			get{return _remark;}
		}
		/// <summary>
		/// 创建人
		/// </summary>
		public string CREATEUSER
		{
			set{ _createuser=value;}
			get{return _createuser;}
		}
		/// <summary>
		/// 创建时间
		/// </summary>
		public DateTime CREATETIME
		{
			set{ _createtime=value;}
			get{return _createtime;}
		}
		/// <summary>
		/// 修改人
		/// </summary>
		public string MODIFIEDUSER
		{
			set{ _modifieduser=value;}
			get{return _modifieduser;}
		}
		/// <summary>
		/// 修改时间
		/// </summary>
		public DateTime MODIFIEDTIME
		{
			set{ _modifiedtime=value;}
			get{return _modifiedtime;}
		}
        /// <summary>
        /// 记账日期
        /// </summary>
        public string ACCDATE
        {
            get { return _accdate; }
            set { _accdate = value ; }
        }
        #endregion Model

    }
}
