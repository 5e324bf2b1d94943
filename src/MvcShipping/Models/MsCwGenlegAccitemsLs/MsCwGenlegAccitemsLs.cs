/*
 * Represents one row of cw_genleg_accitems: YEAR, MONTH, LINKGID, four account strings, a currency
 * and amounts, each held as a field-backed property. Unlike the account, statement and start
 * models, GID starts as a fresh random GUID string, so a new object already has a key. DR, CR and
 * ISENABLE carry no ModelDBAttribute, while the decimals PFADR and PFACR do. IsInitialEntry is the
 * only property marked Condition.
 */
using System;
using System.Web;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.MvcShipping.Models.MsCwGenlegAccitemsLs
{
    [JsonObjectAttribute]
    public class MsCwGenlegAccitemsLs : ModelObjectBillHead
    {
        /// <summary>
        /// Guid.NewGuid runs per instance, so each object gets a distinct 36-character hyphenated
        /// hex key. To address an existing row, a caller must overwrite it through the GID setter.
        /// </summary>
        private string _gid = Guid.NewGuid().ToString();
        /// <summary>
        /// YEAR and MONTH are plain strings with no range or format check, so any text is accepted.
        /// </summary>
        private string _year = "";
        private string _month = "";
        private string _linkgid = "";
        private string _deptacc = "";
        private string _emplacc = "";
        private string _corpacc = "";
        private string _itemacc = "";
        private string _currency = "";
        /// <summary>
        /// DR and CR hold amounts as strings starting at "0", not as decimals like PFADR and PFACR.
        /// Arithmetic on them needs a parse, and decimal.Parse throws on an empty or non-numeric
        /// value.
        /// </summary>
        private string _DR = "0";
        private string _CR = "0";
        private Boolean _ISENABLE = false;
        private decimal _PFADR = 0;
        private decimal _PFACR = 0;
        private string _ACCDATE = "";
        private Boolean _IsInitialEntry = false;
        public MsCwGenlegAccitemsLs()
        {
            this.TableName = "cw_genleg_accitems";
        }

        #region 数据库操作属性

        /// <summary>
        /// GID
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.PKey, IsPrimary = true)]     //Type:nvarchar
        public String GID
        {
            get { return this._gid; }
            set { this._gid = value; }
        }

        [ModelDBAttribute]
        public String YEAR
        {
            get { return this._year; }
            set { this._year = value; }
        }
        [ModelDBAttribute]
        public String MONTH
        {
            get { return this._month; }
            set { this._month = value; }
        }
        [ModelDBAttribute]
        public String LINKGID
        {
            get { return this._linkgid; }
            set { this._linkgid = value; }
        }
        [ModelDBAttribute]
        public String DEPTACC
        {
            get { return this._deptacc; }
            set { this._deptacc = value; }
        }
        [ModelDBAttribute]
        public String EMPLACC
        {
            get { return this._emplacc; }
            set { this._emplacc = value; }
        }
        [ModelDBAttribute]
        public String CORPACC
        {
            get { return this._corpacc; }
            set { this._corpacc = value; }
        }
        [ModelDBAttribute]
        public String ITEMACC
        {
            get { return this._itemacc; }
            set { this._itemacc = value; }
        }
        [ModelDBAttribute]
        public String CURRENCY
        {
            get { return this._currency; }
            set { this._currency = value; }
        }
        /// <summary>
        /// DR, CR and ISENABLE lack ModelDBAttribute but are still serialized to JSON, since the
        /// class uses Newtonsoft's opt-out default.
        /// </summary>
        public String DR
        {
            get { return this._DR; }
            set { this._DR = value; }
        }
        public String CR
        {
            get { return this._CR; }
            set { this._CR = value; }
        }
        public Boolean ISENABLE
        {
            get { return this._ISENABLE; }
            set { this._ISENABLE = value; }
        }
        [ModelDBAttribute]
        public decimal PFADR
        {
            get { return this._PFADR; }
            set { this._PFADR = value; }
        }
        [ModelDBAttribute]
        public decimal PFACR
        {
            get { return this._PFACR; }
            set { this._PFACR = value; }
        }
        [ModelDBAttribute]
        public String ACCDATE
        {
            get { return this._ACCDATE; }
            set { this._ACCDATE = value; }
        }
        /// <summary>
        /// IsInitialEntry is the only Condition-marked property and starts false.
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.Condition)]
        public Boolean IsInitialEntry
        {
            get { return this._IsInitialEntry; }
            set { this._IsInitialEntry = value; }
        }
        #endregion
        /// <summary>
        /// Reports GID, the primary key, as the bill-number field.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "GID";
        }
    }
}
