/*
 * Holds a flat set of carry-over values: the three fields named as in MsCwCarryAccitems plus
 * UndistributedProfit, date, year and month strings, two parallel sets of voucher number, VKNO and
 * date fields, a title, option strings and two explanation texts. It extends ModelObjectBillHead
 * with the inherited TableName set to cw_vouchers_gl, but none of its properties carries a ModelDB
 * tag, unlike MsCwCarryAccitems and MsCwVouitemsGl2. GID, a fresh GUID per instance, is the
 * bill-number field. Flags are held as strings, and most fields default to empty strings.
 */
using System;
using System.Security.Cryptography;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.MvcShipping.Models.MsCwCarryOver
{
    [JsonObject]
    public class MsCwVouchersGl2 : ModelObjectBillHead
    {
        /// <summary>
        /// Each instance gets a new GUID string; unlike its sibling models this property has no
        /// ModelDB tag.
        /// </summary>
        private string _gid = Guid.NewGuid().ToString();
        public string GID
        {
            get { return this._gid; }
            set { this._gid = value; }
        }

        private string _exchangegains = "";
        public string ExchangeGains
        {
            get { return this._exchangegains; }
            set { this._exchangegains = value; }
        }

        private string _exchangeloss = "";
        public string ExchangeLoss
        {
            get { return this._exchangeloss; }
            set { this._exchangeloss = value; }
        }

        private string _currentyearprofits = "";
        public string CurrentYearProfits
        {
            get { return this._currentyearprofits; }
            set { this._currentyearprofits = value; }
        }

        /// <summary>
        /// UndistributedProfit has no counterpart in MsCwCarryAccitems, whose other three
        /// carry-over fields share their names with the ones above.
        /// </summary>
        private string _UndistributedProfit = "";
        public string UndistributedProfit
        {
            get { return this._UndistributedProfit; }
            set { this._UndistributedProfit = value; }
        }

        private string _cbJZFS = "";
        public string cbJZFS
        {
            get { return this._cbJZFS; }
            set { this._cbJZFS = value; }
        }

        private string _corpid = "";
        public string CORPID
        {
            get { return this._corpid; }
            set { this._corpid = value; }
        }

        private string _modifieduser = "";
        public string MODIFIEDUSER
        {
            get { return this._modifieduser; }
            set { this._modifieduser = value; }
        }

        private DateTime _modifiedtime = System.DateTime.Now;
        public DateTime MODIFIEDTIME
        {
            get { return this._modifiedtime; }
            set { this._modifiedtime = value; }
        }

        private string _MODIFIEDUSERNAME = "";
        public string MODIFIEDUSERNAME
        {
            get { return this._MODIFIEDUSERNAME; }
            set { this._MODIFIEDUSERNAME = value; }
        }

        /// <summary>
        /// ACCDATE, YEAR, MONTH and MONTH2 are independent strings starting empty; nothing in this
        /// class derives one from another.
        /// </summary>
        private string _ACCDATE = "";
        public string ACCDATE
        {
            get { return _ACCDATE; }
            set { _ACCDATE = value; }
        }

        private string _YEAR = "";
        public string YEAR
        {
            get { return _YEAR; }
            set { _YEAR = value; }
        }

        private string _MONTH = "";
        public string MONTH
        {
            get { return _MONTH; }
            set { _MONTH = value; }
        }

        private string _MONTH2 = "";
        public string MONTH2
        {
            get { return _MONTH2; }
            set { _MONTH2 = value; }
        }

        private string _VOUNUM = "";
        public string VOUNUM
        {
            get { return _VOUNUM; }
            set { _VOUNUM = value; }
        }

        /// <summary>
        /// Held as a string, not a bool, and defaults to empty, so an unset value matches neither a
        /// true nor a false text.
        /// </summary>
        private string _VOUNUM_ISCHECKED = "";
        public string VOUNUM_ISCHECKED
        {
            get { return _VOUNUM_ISCHECKED; }
            set { _VOUNUM_ISCHECKED = value; }
        }

        /// <summary>
        /// VOUNO, VKNO and VOUDATE form one set, and VOUNO2, VKNO2 and VOUDATE2 a second set of the
        /// same shape, matching the EXPLAN and EXPLAN2 pair below.
        /// </summary>
        private string _vouno = "";
        public string VOUNO
        {
            get { return _vouno; }
            set { _vouno = value; }
        }

        private string _vkno = "";
        public string VKNO
        {
            get { return _vkno; }
            set { _vkno = value; }
        }

        /// <summary>
        /// Has no initializer, so VOUDATE starts as null while the neighbouring strings start
        /// empty; the same holds for VOUDATE2, so check both for null before formatting or
        /// comparing them.
        /// </summary>
        private string _voudate;
        public string VOUDATE
        {
            get { return _voudate; }
            set { _voudate = value; }
        }

        private string _vouno2 = "";
        public string VOUNO2
        {
            get { return _vouno2; }
            set { _vouno2 = value; }
        }

        private string _vkno2 = "";
        public string VKNO2
        {
            get { return _vkno2; }
            set { _vkno2 = value; }
        }

        private string _voudate2;
        public string VOUDATE2
        {
            get { return _voudate2; }
            set { _voudate2 = value; }
        }

        private string _lbTitle = "";
        public string lbTitle
        {
            get { return _lbTitle; }
            set { _lbTitle = value; }
        }

        /// <summary>
        /// A flag kept as text with the default False; C# string equality is case-sensitive, so a
        /// comparison with True does not match true.
        /// </summary>
        private string _isCarryOverType = "False";
        public string isCarryOverType
        {
            get { return _isCarryOverType; }
            set { _isCarryOverType = value; }
        }

        /// <summary>
        /// Defaults to the string 2, not an int.
        /// </summary>
        private string _cType = "2";
        public string cType
        {
            get { return _cType; }
            set { _cType = value; }
        }


        /// <summary>
        /// EXPLAN and EXPLAN2 default to fixed Chinese texts, the first about carrying over
        /// exchange gains and the second about carrying over the period's profit and loss; any
        /// instance whose explanations are not set keeps these texts.
        /// </summary>
        private string _EXPLAN = "结转汇兑收益";
        public string EXPLAN
        {
            get { return _EXPLAN; }
            set { _EXPLAN = value; }
        }

        private string _EXPLAN2 = "结转本期损益";
        public string EXPLAN2
        {
            get { return _EXPLAN2; }
            set { _EXPLAN2 = value; }
        }

        private string _cbHLTZB = "";
        public string cbHLTZB
        {
            get { return _cbHLTZB; }
            set { _cbHLTZB = value; }
        }

        public MsCwVouchersGl2()
        {
            // Sets the inherited TableName to cw_vouchers_gl, although no property of this class
            // is ModelDB-tagged.
            this.TableName = "cw_vouchers_gl";
        }

        /// <summary> 
        /// 获取单据单号字段名称
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "GID";
        }
    }
}
