/*
 * ASP.NET page code-behind that requires a USERID in session, copying it into the hidden field
 * hdUserID and otherwise transferring to an error page. When present, it also reads the display
 * name, company id and department name from session. getdl runs only on the first request, and the
 * GetTitle helpers shorten text for display.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace CalbeRo.CRM
{
    public class CRMClientSaleIndex : System.Web.UI.Page
    {
        #region 获取 session
        /// <summary>
        /// strUserID holds the trimmed session USERID once Page_Load succeeds.
        /// </summary>
        public string strHandleType = string.Empty, sSQL = string.Empty, gvid = string.Empty, strUserID = string.Empty;
        #endregion

        #region 声明
        CalbeRo.EntityDA.MoneyConvert MoneyConvert = new CalbeRo.EntityDA.MoneyConvert();
        CalbeRo.Models.TopSeaeEntity TopSeaeEntity = new CalbeRo.Models.TopSeaeEntity();
        CalbeRo.EntityDA.SeaExportInfoDA SeaExportInfoDA = new CalbeRo.EntityDA.SeaExportInfoDA();
        CalbeRo.EntityDA.RangeDA RangeDA = new CalbeRo.EntityDA.RangeDA();
        CalbeRo.EntityDA.T_ALL_DA T_ALL_DA = new CalbeRo.EntityDA.T_ALL_DA();
        public string strCompanyID;
        public string strShowName;
        public string strDeptName;
        public int isOpenAnnounce;
        #endregion

        protected HtmlForm form1;
        protected HtmlInputHidden hdUserID;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
                hdUserID.Value = strUserID.Trim();
            }
            else
            {
                // Without a USERID the request is handed to the error page before any other
                // session value is read.
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }
            if (Session["SHOWNAME"] != null)
            {
                strShowName = Session["SHOWNAME"].ToString();
            }
            if (Session["COMPANYID"] != null)
            {
                strCompanyID = Session["COMPANYID"].ToString();
            }
            if (Session["DEPTNAME"] != null)//获取部门名称
            {
                strDeptName = Session["DEPTNAME"].ToString();
            }
            // Postbacks skip getdl, so it runs once per first visit.
            if (!IsPostBack)
            {
                getdl();
            }
        }

        protected void getdl()
        {
        }
        /// <summary>
        /// 截取标题
        /// </summary>
        /// <param name="o">标题</param>
        /// <param name="num">截取截取的长度</param>
        /// <returns>返回所截取值</returns>
        public string GetTitle(string o, int num)
        {
            // Text longer than num keeps its first num characters plus "...", so "abcdef" with num
            // 4 gives "abcd...". o must not be null, and a negative num makes Substring throw.
            if (o.Length > num)
                o = o.Substring(0, num) + "...";
            return o;
        }
        /// <summary>
        /// Works like the string overload on o.ToString(), so a null o throws.
        /// </summary>
        public string GetTitle(object o, int num)
        {
            string str;
            str = o.ToString();
            if (str.Length > num)
                str = str.Substring(0, num) + "...";
            return str;
        }
    }
}
