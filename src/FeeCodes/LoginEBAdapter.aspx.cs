/*
 * Handles a login request carried entirely in the query string and writes one plain string back: a
 * page path on success, or a message text on failure. The handle value picks the branch. For
 * logineb, the code looks the client up in info_client by name, password and ISSTOP=0, then reads
 * the same client again by GID. On success it fills the session, records a login-status row and
 * sets the _EB cookies. The fields hold the request values so both branches share them, and alt
 * collects the failure text that finally replaces the path.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Text;
using System.Data.SqlClient;
using CalbeRo.EntityDA;
using Microsoft.Practices.EnterpriseLibrary.Data;
using JsonHelper;
using CalbeRo.Models;

namespace CalbeRo.FeeCodes
{
    public partial class LoginEBAdapter : System.Web.UI.Page
    {
        /// <summary>
        /// Query values default to empty strings, so a missing parameter is trimmed and compared as
        /// empty rather than null.
        /// </summary>
        private string tbLOGINNAME = "";      
        private string tbLOGINPASSWORD = "";
        private string strPortName = "";
        private string CheckBox1 = "";
        private string alt = "";
        /// <summary>
        /// Cookies wrapper used for the four _EB cookies written after a successful login.
        /// </summary>
        Cookies cookie = new Cookies();
        protected void Page_Load(object sender, EventArgs e)
        {               
            // Without a handle parameter nothing is processed and an empty string is written.
            if (Request.QueryString["handle"] != null)//action
            {

                if (Request.QueryString["tbLOGINNAME"] != null)
                {
                    UnicodeEncoding encoding = new UnicodeEncoding();
                    tbLOGINNAME = Request.QueryString["tbLOGINNAME"].ToString();
                }
                if (Request.QueryString["tbLOGINPASSWORD"] != null)
                {
                    UnicodeEncoding encoding = new UnicodeEncoding();
                    tbLOGINPASSWORD = Request.QueryString["tbLOGINPASSWORD"].ToString();
                }
                if (Request.QueryString["CheckBox1"] != null)
                {
                    UnicodeEncoding encoding = new UnicodeEncoding();
                    CheckBox1 = Request.QueryString["CheckBox1"].ToString();
                }
                string strhandle = Request.QueryString["handle"].ToString().Trim();
                // youke returns the price-search path with no uid appended, without checking any
                // credentials.
                if (strhandle.Trim() == "youke")
                {
                    strPortName = "/PriceSearch/default.html?uid=";
                }
                else if (strhandle.Trim() == "logineb")
                {                   
                    strPortName = "";
                    alt = "";
                    T_ALL_DA clientTypeDa = new T_ALL_DA();
                    DataSet ds = new DataSet();
                    // Single quotes are doubled so a quote inside the name or password stays part
                    // of the SQL string literal; only clients with ISSTOP=0 match.
                    ds = clientTypeDa.GetAllSQL("select * from [info_client] where 1=1 and LOGINNAME='" + tbLOGINNAME.Trim().Replace("'", "''") + "' and LOGINPASSWORD='" + tbLOGINPASSWORD.Trim().Replace("'", "''") + "' and ISSTOP=0");
                    if (ds != null)
                    {
                        // A blank LOGINNAME in the first row is treated as no match and sets the
                        // failure message.
                        if (ds.Tables[0].Rows[0]["LOGINNAME"].ToString().Trim().Equals(""))
                        {
                            alt = "用户名不存在，或用户名、密码错误，请重新登陆！";
                        }
                        else
                        {                                                             
                            UserDA contactDa = new UserDA();
                            // Reads the client again by the GID just found, still requiring
                            // ISSTOP=0; a null result or zero rows sets the no-permission message.
                            DataSet ds1 = contactDa.GetExcuteSql("select * from info_client where GID='" + ds.Tables[0].Rows[0]["GID"].ToString().Trim().Replace("'", "''") + "' and ISSTOP=0");
                            if (ds1 == null)
                            {
                                alt = "此用户无登陆系统的权限，请重新登陆！";
                            }
                            else
                            {
                                if (ds1.Tables[0].Rows.Count <= 0) { alt = "此用户无登陆系统的权限，请重新登陆！"; }
                            }
                            // Session, login status and cookies are written only when neither
                            // lookup left a message in alt.
                            if (alt.Trim() == "")
                            {
                                Session["USERID"] = ds.Tables[0].Rows[0]["GID"].ToString().Trim();
                                Session["CODENAME"] = ds.Tables[0].Rows[0]["LOGINNAME"].ToString().Trim();
                                Session["SHOWNAME"] = ds.Tables[0].Rows[0]["SHORTNAME"].ToString().Trim();
                                Session["PASSWORD"] = ds.Tables[0].Rows[0]["LOGINPASSWORD"].ToString().Trim();
                                // COMPANYID and COMPANYNAME come from the client's CODENAME and
                                // DESCRIPTION columns, while the session CODENAME holds LOGINNAME.
                                Session["COMPANYID"] = ds.Tables[0].Rows[0]["CODENAME"].ToString().Trim();
                                Session["COMPANYNAME"] = ds.Tables[0].Rows[0]["DESCRIPTION"].ToString().Trim();
                                //把用户的状态信息保存在日志表  之前必须按条件，条件是当前时间+有效分钟数>最后登陆时间时，删除掉此条，再写入一条
                                UserLoginStatusDA userLogin = new UserLoginStatusDA();
                                UserLoginStatusEntity userInfo = new UserLoginStatusEntity();
                                userInfo = userLogin.GetLoginStatusByUserID(Session["USERID"].ToString());
                                // A non-null GID means a login-status row already exists for this
                                // user.
                                if (userInfo.GID != null)
                                {
                                    DateTime signInTime = userInfo.SignInTime;
                                    DateTime serverDateTime = userInfo.ServerDateTime;
                                    double ExpiresMinutes = double.Parse(userInfo.ExpiresMinutes.ToString());
                                    // Example: signed in at 10:00 with 200 minutes gives 13:20.
                                    // With the server at 12:00 the comparison is at least 0, so
                                    // the old row is deleted and a new one is inserted with a
                                    // fresh GID. Once server time passes 13:20, the existing row
                                    // is updated instead.
                                    if (signInTime.AddMinutes(ExpiresMinutes).CompareTo(serverDateTime) >= 0)
                                    {
                                        userLogin.DeleteUserLoginStatus(userInfo.GID);
                                        userInfo.GID = System.Guid.NewGuid().ToString();
                                        userInfo.SessionID = "USERID";
                                        userInfo.ExpiresMinutes = 200;
                                        userLogin.InsertLoginStatus(userInfo);
                                    }
                                    else
                                    {
                                        userLogin.UpdateLoginStatusForReSign(userInfo);
                                    }
                                }
                                else
                                {
                                    // No earlier row: a new one is inserted with a fresh GID and
                                    // SessionID, this user's ID and 200 minutes.
                                    userInfo.GID = System.Guid.NewGuid().ToString();
                                    userInfo.SessionID = System.Guid.NewGuid().ToString();
                                    userInfo.UserID = Session["USERID"].ToString();
                                    userInfo.ExpiresMinutes = 200;
                                    userLogin.InsertLoginStatus(userInfo);
                                }
                                // Cookie values are URL-encoded; the password cookie holds the
                                // password only when CheckBox1 is "1" and is set to an empty value
                                // otherwise.
                                bool result = cookie.setCookie("DSUSERID_EB", Server.UrlEncode(Session["USERID"].ToString().Trim()));
                                result = cookie.setCookie("CODENAME_EB", Server.UrlEncode(tbLOGINNAME.Trim()));
                                result = cookie.setCookie("PASSWORD_EB", CheckBox1 == "1" ? Server.UrlEncode(tbLOGINPASSWORD.Trim()) : "");
                                // isCheckBoxEB records the checkbox state; any CheckBox1 value
                                // other than "1", including a missing one, gives 0.
                                if (CheckBox1 == "1")
                                {
                                    result = cookie.setCookie("isCheckBoxEB", Server.UrlEncode("1"));
                                }
                                else
                                {
                                    result = cookie.setCookie("isCheckBoxEB", Server.UrlEncode("0"));
                                }
                                // Success result: the price-search path with the user's GID as
                                // uid.
                                strPortName = "/PriceSearch/default.html?uid=" + Session["USERID"].ToString();
                            }
                        }
                    }
                    else
                    {
                        alt = "用户名不存在，或用户名、密码错误，请重新登陆！";
                    }
                    // A non-empty message replaces the path, so the response is either the path or
                    // the message text, never both.
                    if (alt.Trim() != "") { strPortName = alt.Trim(); }
                }              

            }
            // Handle values other than youke and logineb leave strPortName empty.
            Response.Write(strPortName);
        }
    }
}
