/*
 * Serves a customer login form that checks a name and password against info_client rows, and
 * accepts only accounts whose ISSTOP is 0. On success it fills the session keys that other pages
 * require, such as USERID. It then creates or refreshes a login-status record and writes
 * remember-me cookies. Finally it redirects to a configured URL with the user's GID substituted.
 * Page_Load refills the form from those cookies on a first visit. lbYouke_Click skips login and
 * redirects with the user slot left empty.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using CalbeRo.EntityDA;
using CalbeRo.Models;

namespace CalbeRo
{
    public class LoginEB : System.Web.UI.Page
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected HtmlGenericControl divqyjj;
        protected TextBox tbLOGINNAME;
        protected TextBox tbLOGINPASSWORD;
        protected CheckBox CheckBox1;
        protected HtmlInputHidden hdISAbout;

        public string sSQL = string.Empty;
        DB pDB = new DB();
        /// <summary>
        /// Shared helper used both to read the remembered values in Page_Load and to write them
        /// after a successful login.
        /// </summary>
        Cookies cookie = new Cookies();
        UserDA UserDA = new UserDA();
        public string PageMeta = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            this.Page.Title = "用户登录";
            PageMeta = this.Page.Title;
            // ToString on a missing isabout key throws NullReferenceException, so the setting must
            // exist for the page to load at all.
            this.hdISAbout.Value = System.Configuration.ConfigurationSettings.AppSettings["isabout"].ToString();
            if (!this.Page.IsPostBack)
            {
                if (Request.Cookies["isCheckBoxEB"] != null)
                {
                    // A stored "0" means the box was left unchecked. Any other value checks the
                    // box and restores the saved name and password.
                    if (Server.UrlDecode(cookie.getCookie("isCheckBoxEB").ToString().Trim())=="0")
                    {
                        CheckBox1.Checked = false;
                    }
                    else
                    {
                        CheckBox1.Checked = true;
                        if (Request.Cookies["CODENAME_EB"] != null)
                        {
                            // Writing the value attribute puts the decoded cookie text into the
                            // rendered input without going through the Text property.
                            tbLOGINNAME.Attributes.Add("value",Server.UrlDecode(cookie.getCookie("CODENAME_EB").ToString().Trim()));
                        }
                        if (Request.Cookies["PASSWORD_EB"] != null)
                        {
                            tbLOGINPASSWORD.Attributes.Add("value", Server.UrlDecode(cookie.getCookie("PASSWORD_EB").ToString().Trim()));
                        }
                    }
                }
            }
        }
        protected void btLogin_Click(object sender, EventArgs e)
        {
            // Whitespace-only input counts as empty. The script shows an alert and sends the
            // browser back one page.
            if (tbLOGINNAME.Text.Trim().Equals("") || tbLOGINPASSWORD.Text.Trim().Equals(""))
            {
                Response.Write("<script>alert('用户名、密码不能为空，请重新登陆！');history.back();</script>");
            }
            else
            {
                T_ALL_DA bll = new T_ALL_DA();
                // Name and password must both match the same row; each is trimmed, and its single
                // quotes are doubled, before it goes into the SQL literal.
                DataSet pDS = bll.GetAllSQL("select * from [info_client] where 1=1 and LOGINNAME='" + tbLOGINNAME.Text.Trim().Replace("'", "''") + "' and LOGINPASSWORD='" + tbLOGINPASSWORD.Text.Trim().Replace("'", "''") + "'");
                if (pDS != null)
                {
                    // A non-null DataSet is taken to have a first row; an empty LOGINNAME in that
                    // row is treated as no match.
                    if (pDS.Tables[0].Rows[0]["LOGINNAME"].ToString().Trim().Equals(""))
                    {
                        Response.Write("<script>alert('用户名不存在，或用户名、密码错误，请重新登陆！');history.back();</script>");
                    }
                    else
                    {
                        // The second query, on the same GID, succeeds only when ISSTOP is 0, so a
                        // stopped account gets a null result or zero rows and is refused below.
                        DataSet dsUser = UserDA.GetExcuteSql("select * from info_client where GID='" + pDS.Tables[0].Rows[0]["GID"].ToString().Trim() + "' and ISSTOP=0");
                        if (dsUser == null)
                        {
                            Response.Write("<script>alert('此用户无登陆系统的权限，请重新登陆！');history.back();</script>");
                        }
                        else
                        {
                            if (dsUser.Tables[0].Rows.Count > 0)
                            {
                                // These session keys are what other pages read. For example,
                                // OpBlissueAdapter sends any request without USERID to the error
                                // page.
                                Session["USERID"] = pDS.Tables[0].Rows[0]["GID"].ToString().Trim();
                                Session["CODENAME"] = pDS.Tables[0].Rows[0]["LOGINNAME"].ToString().Trim();
                                Session["SHOWNAME"] = pDS.Tables[0].Rows[0]["SHORTNAME"].ToString().Trim();
                                Session["PASSWORD"] = pDS.Tables[0].Rows[0]["LOGINPASSWORD"].ToString().Trim();
                                Session["COMPANYID"] = pDS.Tables[0].Rows[0]["CODENAME"].ToString().Trim();
                                Session["COMPANYNAME"] = pDS.Tables[0].Rows[0]["DESCRIPTION"].ToString().Trim();

                                UserLoginStatusDA utilsDA = new UserLoginStatusDA();
                                UserLoginStatusEntity utilsEntity = new UserLoginStatusEntity();

                                utilsEntity = utilsDA.GetLoginStatusByUserID(Session["USERID"].ToString());

                                // A non-null GID means a status record already exists for this
                                // user.
                                if (utilsEntity.GID != null)
                                {
                                    DateTime loginTime = utilsEntity.SignInTime;
                                    DateTime curTime = utilsEntity.ServerDateTime;
                                    double ExpiresMinutes = double.Parse(utilsEntity.ExpiresMinutes.ToString());

                                    // The check is true while SignInTime plus ExpiresMinutes has
                                    // not passed the server time. For example, a sign-in at 10:00
                                    // with 200 minutes lasts until 13:20. At 12:00 the old record
                                    // is deleted and replaced; at 14:00 it is updated for a new
                                    // sign-in.
                                    if (loginTime.AddMinutes(ExpiresMinutes).CompareTo(curTime) >= 0)
                                    {
                                        utilsDA.DeleteUserLoginStatus(utilsEntity.GID);
                                        // The replacement record keeps the UserID read from the
                                        // old one; it gets a new GID, the fixed SessionID "USERID"
                                        // and 200 minutes.
                                        utilsEntity.GID = System.Guid.NewGuid().ToString();
                                        utilsEntity.SessionID = "USERID";
                                        utilsEntity.ExpiresMinutes = 200;
                                        utilsDA.InsertLoginStatus(utilsEntity);
                                    }
                                    else
                                    {
                                        utilsDA.UpdateLoginStatusForReSign(utilsEntity);
                                    }
                                }
                                else
                                {
                                    // With no earlier record, a fresh row is built, with new GUIDs
                                    // for both GID and SessionID and the same 200-minute span.
                                    utilsEntity.GID = System.Guid.NewGuid().ToString();
                                    utilsEntity.SessionID = System.Guid.NewGuid().ToString();
                                    utilsEntity.UserID = Session["USERID"].ToString();
                                    utilsEntity.ExpiresMinutes = 200;

                                    utilsDA.InsertLoginStatus(utilsEntity);
                                }

                                // The user ID and login name are saved every time; only the
                                // password and the flag depend on the checkbox.
                                bool pFlag = cookie.setCookie("DSUSERID_EB",Server.UrlEncode(Session["USERID"].ToString().Trim()));
                                pFlag = cookie.setCookie("CODENAME_EB", Server.UrlEncode(tbLOGINNAME.Text.Trim()));
                                if (CheckBox1.Checked)
                                {
                                    pFlag = cookie.setCookie("PASSWORD_EB", Server.UrlEncode(tbLOGINPASSWORD.Text.Trim()));
                                    pFlag = cookie.setCookie("isCheckBoxEB",Server.UrlEncode("1"));
                                }
                                else
                                {
                                    // A past expiry date tells the browser to delete any saved
                                    // password cookie when the box is unchecked.
                                    Response.Cookies["PASSWORD_EB"].Expires = DateTime.Now.AddDays(-1);
                                    pFlag = cookie.setCookie("isCheckBoxEB",Server.UrlEncode("0"));
                                }
                                string webaddress = System.Configuration.ConfigurationSettings.AppSettings["searchpriceurl"].ToString();
                                string rurl = "";
                                if (webaddress != null)
                                {
                                    // The [checkid] placeholder in the configured URL is replaced
                                    // by the user's GID.
                                    rurl = webaddress.Replace("[checkid]", Session["USERID"].ToString());
                                }
                                // Response.Redirect(string) ends the response, so no further page
                                // output follows a successful login.
                                Response.Redirect(rurl);
                            }
                            else
                            {
                                Response.Write("<script>alert('此用户无登陆系统的权限，请重新登陆！');history.back();</script>");
                            }
                        }
                    }
                }
                else
                {
                    Response.Write("<script>alert('用户名不存在，或用户名、密码错误，请重新登陆！');history.back();</script>");
                }
            }
        }
        /// <summary>
        /// Guest entry: it touches neither the session nor the cookies, and it removes the
        /// [checkid] placeholder instead of filling it.
        /// </summary>
        protected void lbYouke_Click(object sender, EventArgs e)
        {

            string webaddress = System.Configuration.ConfigurationSettings.AppSettings["searchpriceurl"].ToString();
            string rurl = "";
            if (webaddress != null)
            {
                rurl = webaddress.Replace("[checkid]", "");
            }
            Response.Redirect(rurl);

        }
    }
}
