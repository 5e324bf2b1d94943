/*
 * Answers requests about inbound warehouse goods, but only on the first, non-postback request. It
 * reads the user ID from session and several query values, passes them to one of three WmsInDA
 * methods chosen by the handle value, and writes the returned text, trimmed, as the response. The
 * WmsInDA instance and the UnicodeEncoding used for decoding are field initialisers, so both exist
 * before Page_Load runs.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using CalbeRo.EntityDA;
using System.Text;
using System.Security.Cryptography;
using WebSqlHelper;


namespace CalbeRo.FeeCodes
{
    public partial class WmsInAdapter : System.Web.UI.Page
    {
        /// <summary>
        /// All values default to empty strings, so a query value that is absent reaches WmsInDA as
        /// "" rather than null.
        /// </summary>
        public string strUserID = "";
        public string hd_comboCLIENTNAME = "";
        public string hd_comboGOODSNAME = "";
        public string strGid = "";
        public string strGOODSRKSL = "";
        public string strGOODSPACK = "";
        public string tbDODATE = "";
        public string strBlno = "";
        public string strAssociatedno = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                string urlRaq = Request.Url.ToString();

                if (Session["USERID"] != null)
                {
                    strUserID = Session["USERID"].ToString().Trim();
                }

                if (Request.QueryString["clientname"] != null)
                {
                    // Regex.Unescape turns backslash escapes into the characters they denote, and
                    // the UnicodeEncoding round trip returns that text unchanged for well-formed
                    // strings. gid, blno and associatedno are only trimmed.
                    hd_comboCLIENTNAME = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["clientname"].ToString().Trim())));
                }

                if (Request.QueryString["goodsname"] != null)
                {
                    hd_comboGOODSNAME = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["goodsname"].ToString().Trim())));
                }

                if (Request.QueryString["dodate"] != null)
                {
                    tbDODATE = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["dodate"].ToString().Trim())));
                }

                if (Request.QueryString["gid"] != null)
                {
                    strGid = Request.QueryString["gid"].ToString().Trim();
                }

                if (Request.QueryString["goodsrksl"] != null)
                {
                    strGOODSRKSL = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["goodsrksl"].ToString().Trim())));
                }
                if (Request.QueryString["goodspack"] != null)
                {
                    strGOODSPACK = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["goodspack"].ToString().Trim())));
                }

                if (Request.QueryString["blno"] != null)
                {
                    strBlno = Request.QueryString["blno"].ToString().Trim();
                }

                if (Request.QueryString["associatedno"] != null)
                {
                    strAssociatedno = Request.QueryString["associatedno"].ToString().Trim();
                }

                if (Request.QueryString["handle"] != null)
                {
                    // strBeing is reset here so a handle that matches no branch writes an empty
                    // response.
                    strBeing = "";

                    string handle = Request.QueryString["handle"].ToString().Trim();
                    if (handle == "freestorageperiod")
                    {

                        // freestorageperiod uses the client name, goods name, date and user ID.
                        // goodsrksl and goodspack use the associated number, bill number, gid,
                        // their own value and the client name.
                        strBeing = WmsInDA.GetStrSQL(hd_comboCLIENTNAME.Trim(), hd_comboGOODSNAME.Trim(), tbDODATE.Trim(), strUserID.Trim());

                    }
                    else if (handle == "goodsrksl")
                    {
                        strBeing = WmsInDA.GetGOODSRKSL(strAssociatedno, strBlno, strGid, strGOODSRKSL, hd_comboCLIENTNAME);

                    }else if (handle == "goodspack"){ 
                
                        strBeing=WmsInDA.GetGOODSPACK(strAssociatedno, strBlno, strGid, strGOODSPACK, hd_comboCLIENTNAME);

                    }                  

                    Response.Write(strBeing.Trim());
                }
                else
                { 
                 
                }
            }
        }

        /// <summary>
        /// strBeing carries the chosen method's result to the final Response.Write.
        /// </summary>
        public string strBeing = ""; // 定义全局变量strBeing     
        private UnicodeEncoding unicode = new UnicodeEncoding();

        private WmsInDA WmsInDA = new WmsInDA();

    }


 
}
