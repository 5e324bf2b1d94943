/*
 * Models a template header and its detail lines. RptCwPLEntity maps cw_PL_template rows with a
 * template name, ACCDATE, line number, account type, two balance values, a start GID and a
 * company. RptCwPLDetailEntity maps cw_PL_template_detail rows with a LINKGID, an ACCGID,
 * operators and balances. Both constructors name their tables, and both report GID as the
 * bill-number field. The header stores QTYLASTBLC and QTYBLC as strings while the detail stores
 * them as decimals, so values moved between the two need conversion.
 */
using System;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.MvcShipping.Models.RptCwPLEntity
{
    /// <summary>
    /// 往来单位对账
    /// </summary>
    [JsonObject]
    public class RptCwPLEntity : ModelObjectBillHead
    {
        public RptCwPLEntity()
        {
            TableName = "cw_PL_template";
        }
        #region＝
        /// <summary>
        /// GID starts empty and carries the bare attribute without IsPrimary, and nothing here
        /// generates a value for it.
        /// </summary>
        private string _gid = "";
        [ModelDBAttribute()]
        public string GID
        {
            get { return _gid; }
            set { this._gid = value; }
        }
        private string _TEMPLATE = "";
        [ModelDBAttribute]
        public string TEMPLATE
        {
            get { return _TEMPLATE; }
            set { this._TEMPLATE = value; }
        }
        private string _ACCDATE = "";
        [ModelDBAttribute]
        public string ACCDATE
        {
            get { return _ACCDATE; }
            set { this._ACCDATE = value; }
        }
        /// <summary>
        /// LINENUM is an int that defaults to 0, so lines that were never numbered all read 0 and
        /// tie when sorted.
        /// </summary>
        private int _linenum = 0;
        [ModelDBAttribute]
        public int LINENUM
        {
            get { return _linenum; }
            set { this._linenum = value; }
        }
        private string _acctype = "";
        [ModelDBAttribute]
        public string ACCTYPE
        {
            get { return _acctype; }
            set { this._acctype = value; }
        }
        /// <summary>
        /// QTYLASTBLC and QTYBLC are text here, not amounts, whereas the detail class holds the
        /// same-named values as decimals.
        /// </summary>
        private string _qtylastblc = "";
        [ModelDBAttribute]
        public string QTYLASTBLC
        {
            get { return _qtylastblc; }
            set { this._qtylastblc = value; }
        }
        private string _QTYBLC = "";
        [ModelDBAttribute()]
        public string QTYBLC
        {
            get { return _QTYBLC; }
            set { this._QTYBLC = value; }
        }
        /// <summary>
        /// STARTGID and CORPID start empty.
        /// </summary>
        private string _startgid = "";
        [ModelDBAttribute()]
        public string STARTGID
        {
            get { return _startgid; }
            set { this._startgid = value; }
        }
        private string _corpid = "";
        [ModelDBAttribute()]
        public string CORPID
        {
            get { return _corpid; }
            set { this._corpid = value; }
        }
        /// <summary>
        /// 修改人
        /// </summary>
        private string _modifieduser = "";
        [ModelDBAttribute()]
        public string MODIFIEDUSER
        {
            get { return _modifieduser; }
            set { this._modifieduser = value; }
        }
        /// <summary>
        /// 修改时间
        /// </summary>
        private DateTime _modifiedtime = DateTime.Now;
        [ModelDBAttribute()]
        public DateTime MODIFIEDTIME
        {
            get { return _modifiedtime; }
            set { this._modifiedtime = value; }
        }

        /// <summary>
        /// GID is named as the bill-number field even though it is not marked IsPrimary.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "GID";
        }
        #endregion
    }


    [JsonObject]
    /// <summary>
    /// 往来单位对账明细
    /// </summary>
    public class RptCwPLDetailEntity : ModelObjectBillHead
    {
        /// <summary>
        /// The field initializers run first, and then TableName is set to the detail table.
        /// </summary>
        public RptCwPLDetailEntity()
        {
            TableName = "cw_PL_template_detail";
        }
        #region＝
        private string _gid = "";
        [ModelDBAttribute]
        public string GID
        {
            get { return _gid; }
            set { this._gid = value; }
        }
        /// <summary>
        /// LINKGID and ACCGID start empty and carry the bare attribute.
        /// </summary>
        private string _linkgid = "";
        [ModelDBAttribute]
        public string LINKGID
        {
            get { return _linkgid; }
            set { this._linkgid = value; }
        }
        private string _accgid = "";
        [ModelDBAttribute]
        public string ACCGID
        {
            get { return _accgid; }
            set { this._accgid = value; }
        }
        /// <summary>
        /// _linenum has no initializer, but as an int it still starts at 0. Unlike the header's
        /// LINENUM, this property has no ModelDBAttribute.
        /// </summary>
        private int _linenum;
        public int LINENUM { get { return _linenum; } set { this._linenum = value; } }
        private string _operators = "";
        [ModelDBAttribute]
        public string OPERATORS
        {
            get { return _operators; }
            set { this._operators = value; }
        }
        /// <summary>
        /// Decimal amounts default to 0. For example, a line with only QTYLASTBLC set to 150 keeps
        /// QTYBLC at 0.
        /// </summary>
        private decimal _qtylastblc = 0;
        [ModelDBAttribute]
        public decimal QTYLASTBLC
        {
            get { return _qtylastblc; }
            set { this._qtylastblc = value; }
        }
        private decimal _QTYBLC = 0;
        [ModelDBAttribute()]
        public decimal QTYBLC
        {
            get { return _QTYBLC; }
            set { this._QTYBLC = value; }
        }
        /// <summary>
        /// 修改人
        /// </summary>
        private string _modifieduser = "";
        [ModelDBAttribute()]
        public string MODIFIEDUSER
        {
            get { return _modifieduser; }
            set { this._modifieduser = value; }
        }
        /// <summary>
        /// 修改时间
        /// </summary>
        private DateTime _modifiedtime = DateTime.Now;
        [ModelDBAttribute()]
        public DateTime MODIFIEDTIME
        {
            get { return _modifiedtime; }
            set { this._modifiedtime = value; }
        }
        #endregion

        /// <summary>
        /// ACCNAME, ACCDATE and ACCIDNAME sit outside the attributed region and carry no
        /// ModelDBAttribute.
        /// </summary>
        private string _ACCNAME = "";
        public string ACCNAME { get { return _ACCNAME; } set { _ACCNAME = value; } }
        private string _ACCDATE = "";
        public string ACCDATE { get { return _ACCDATE; } set { _ACCDATE = value; } }
        private string _ACCIDNAME = "";
        public string ACCIDNAME { get { return _ACCIDNAME; } set { _ACCIDNAME = value; } }


        /// <summary>
        /// Reports the same bill-number field as the header class.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "GID";
        }
    }
}
