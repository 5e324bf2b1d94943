/*
 * Models a report template as a header row bound to cw_sofp_template and detail rows bound to
 * cw_sofp_template_detail, both bill-head objects that name GID as their bill-number field. The
 * header lays out a first column set and a second set suffixed 2, each with a line number, account
 * type and two balance values held as text, whereas the detail keeps its balances as decimals.
 * Neither class tags any property as primary, and both stamp MODIFIEDTIME with the local time at
 * construction.
 */
using System;
using System.Web;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.MvcShipping.Models.RptCwSofpEntity
{
    [JsonObject]
    public class RptCwSofpEntity : ModelObjectBillHead
    {

        private string _gid = "";
        private string _TEMPLATE = "";
        private string _ACCDATE = "";

        
        /// <summary>
        /// LINENUM is an int defaulting to 0, while LINENUM1 and LINENUM2 are strings defaulting to
        /// empty, so a header with no line number set still reads 0 here.
        /// </summary>
        private int _linenum = 0;
        private string _linenum1 = "";
        private string _acctype = "";
        private string _qtylastblc = "";
        private string _qtyyearblc = "";

        private string _linenum2 = "";
        private string _acctype2 = "";
        private string _qtylastblc2 = "";
        private string _qtyyearblc2 = "";
        private string _startgid = "";
        private string _corpid = "";


        private string _modifieduser = "";
        private DateTime _modifiedtime = System.DateTime.Now;

        public RptCwSofpEntity() : base() { base.TableName = "cw_sofp_template"; }
        
        [ModelDB]
        public string GID { set { _gid = value; } get { return _gid; } }
        [ModelDB]
        public string TEMPLATE { set { _TEMPLATE = value; } get { return _TEMPLATE; } }
        [ModelDB]
        public string ACCDATE { set { _ACCDATE = value; } get { return _ACCDATE; } }
        [ModelDB]
        public int LINENUM { set { _linenum = value; } get { return _linenum; } }
        [ModelDB]
        public string LINENUM1 { set { _linenum1 = value; } get { return _linenum1; } }
        [ModelDB]
        public string ACCTYPE { set { _acctype = value; } get { return _acctype; } }
        [ModelDB]
        public string QTYLASTBLC { set { _qtylastblc = value; } get { return _qtylastblc; } }
        [ModelDB]
        public string QTYYEARBLC { set { _qtyyearblc = value; } get { return _qtyyearblc; } }
        [ModelDB]
        public string LINENUM2 { set { _linenum2 = value; } get { return _linenum2; } }
        [ModelDB]
        public string ACCTYPE2 { set { _acctype2 = value; } get { return _acctype2; } }
        [ModelDB]
        public string QTYLASTBLC2 { set { _qtylastblc2 = value; } get { return _qtylastblc2; } }
        [ModelDB]
        public string QTYYEARBLC2 { set { _qtyyearblc2 = value; } get { return _qtyyearblc2; } }
        [ModelDB]
        public string STARTGID { set { _startgid = value; } get { return _startgid; } }
        [ModelDB]
        public string CORPID { set { _corpid = value; } get { return _corpid; } }

        [ModelDB]
        public string MODIFIEDUSER { set { _modifieduser = value; } get { return _modifieduser; } }
        [ModelDB]
        public DateTime MODIFIEDTIME { set { _modifiedtime = value; } get { return _modifiedtime; } }

        public override string GetBillNoFieldName() { return "GID"; }
    }

    [JsonObject]
    public class RptCwSofpDetailEntity : ModelObjectBillHead
    {
        private string _gid = "";
        /// <summary>
        /// LINKGID and LINKNUM are plain strings; this class enforces no relation between them and
        /// any header row.
        /// </summary>
        private string _linkgid = "";
        private string _LINKNUM = "";
        private string _accgid = "";
        private int _linenum = 0;
        private string _operators = "";
        private string _access = "";
        /// <summary>
        /// Balances here are decimals defaulting to zero, so an untouched detail line reads 0
        /// rather than the header's empty string.
        /// </summary>
        private decimal _qtylastblc = 0;
        private decimal _qtyyearblc = 0;
        private string _modifieduser = "";
        private DateTime _modifiedtime = System.DateTime.Now;

        private string _ACCNAME = "";
        private string _ACCDATE = "";
        
        private string _ACCIDNAME = "";


        public RptCwSofpDetailEntity() : base() { base.TableName = "cw_sofp_template_detail"; }

        [ModelDB]
        public string GID { set { _gid = value; } get { return _gid; } }
        [ModelDB]
        public string LINKGID { set { _linkgid = value; } get { return _linkgid; } }
        [ModelDB]
        public string LINKNUM { set { _LINKNUM = value; } get { return _LINKNUM; } }
        [ModelDB]
        public string ACCGID { set { _accgid = value; } get { return _accgid; } }
        /// <summary>
        /// Unlike the header's LINENUM, this one has no ModelDB attribute.
        /// </summary>
        public int LINENUM { set { _linenum = value; } get { return _linenum; } }
        [ModelDB]
        public string OPERATORS { set { _operators = value; } get { return _operators; } }
        [ModelDB]
        public string ACCESS { set { _access = value; } get { return _access; } }
        [ModelDB]
        public decimal QTYLASTBLC { set { _qtylastblc = value; } get { return _qtylastblc; } }
        [ModelDB]
        public decimal QTYYEARBLC { set { _qtyyearblc = value; } get { return _qtyyearblc; } }

        [ModelDB]
        public string MODIFIEDUSER { set { _modifieduser = value; } get { return _modifieduser; } }
        [ModelDB]
        public DateTime MODIFIEDTIME { set { _modifiedtime = value; } get { return _modifiedtime; } }

        //显示属性
        public string ACCNAME { get { return _ACCNAME; } set { _ACCNAME = value; } }
        /// <summary>
        /// ACCDATE is tagged ModelDB in the header but not here, where it sits untagged alongside
        /// ACCNAME and ACCIDNAME.
        /// </summary>
        public string ACCDATE { get { return _ACCDATE; } set { _ACCDATE = value; } }
        public string ACCIDNAME { get { return _ACCIDNAME; } set { _ACCIDNAME = value; } }

        public override string GetBillNoFieldName() { return "GID"; }
    }
}
