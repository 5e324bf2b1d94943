/*
 * Handles the login form. Page_Load only sets the title, and lnkTo_Click sets a flag in vote.xml
 * and sends the browser to Login_old.aspx. btnLogin_Click does the sign-in: it trims the inputs
 * and rejects empty ones, then checks in turn that the lookup returned a user with a Gid, that the
 * user is not deleted, and that its isUseSystem attribute reads true. On success it fills Session,
 * refreshes or creates the user's login-status row, writes cookies and moves to Default.aspx by
 * script. Each rejected check instead registers an alert that sends the browser back one page.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Xml;
using CalbeRo.EntityDA;
using CalbeRo.Models;

namespace CalbeRo
{
    public class Login_new1 : System.Web.UI.Page
	{
		public string  sSQL			= string.Empty;
        
		private DB pDB				= new DB();
		/// <summary>
		/// Helper that writes the DSUSERID, DSLOGINID and other cookies once sign-in has succeeded.
		/// </summary>
		private Cookies cookies		= new Cookies();

        /// <summary>
        /// Used only for the department lookups after sign-in; btnLogin_Click creates its own
        /// separate UserDA for the credential check.
        /// </summary>
        UserDA UserDA = new UserDA();
        /// <summary>
        /// Copy of the page title, set in Page_Load and public so it can be read from outside the
        /// class.
        /// </summary>
        public String PageMeta = "";

        protected void Page_Load(object sender, System.EventArgs e)
        {
            this.Page.Title = "用户登录";
            PageMeta = this.Page.Title;
        }

        /// <summary>
        /// Sets the text of the first /vote/item node in vote.xml to "1" and saves the file, then
        /// redirects. The file is resolved relative to the current request's path. If no such node
        /// exists, SelectSingleNode returns null and the assignment throws before anything is
        /// saved.
        /// </summary>
        protected void lnkTo_Click(object sender, EventArgs e)
        {
            XmlDocument doc = new XmlDocument();//新 建一个新的Xml文件
            doc.Load(Server.MapPath("vote.xml"));// 从文件装载模板
            doc.SelectSingleNode("/vote/item").InnerText = "1";
            doc.Save(Server.MapPath("vote.xml"));//将全部xml文件存盘
            // Response.Redirect ends the request here, so the rest of the page lifecycle does not
            // run.
            Response.Redirect("Login_old.aspx");
        }
        /// <summary>
        /// The checks are nested and each must pass in order: required fields, user found with a
        /// Gid, not deleted, isUseSystem attribute found with a Gid, attribute value true. Only
        /// then are Session, the login-status row and the cookies written.
        /// </summary>
        protected void btnLogin_Click(object sender, EventArgs e)
        {

            string tempCompany = "";
            string tempCompanyName = "";
            string tempUserName = "";
            string tempPassWord = "";

            tempCompany = this.list_subcompany_new.Value.Trim();
            // The company display name comes from a hidden field. It is not part of the empty
            // check and only ends up in the COMPANYNAME cookie.
            tempCompanyName = this.lb_subcompany2.Value.Trim();
            tempUserName = this.list_CODENAME_new.Value.Trim();
            tempPassWord = this.tbpassword_new.Value.Trim();

            // Only the company code, user name and password are required. The alert is registered
            // to run when the page renders, and history.back() returns the user to the form.
            if (tempCompany.Equals("") || tempUserName.Equals("") || tempPassWord.Equals(""))
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key0", "<script>alert('公司名称、用户名、密码不能为空，请重新登陆！');history.back();</script>");
                return;
            }
            else
            {
                // Any single quote in the three values is turned into a space before the lookup,
                // so an input of ab'c is sent as ab c.
                if (tempCompany.IndexOf("'") >= 0) 
                {
                    tempCompany = tempCompany.Replace("'", " ");
                }
                if (tempUserName.IndexOf("'") >= 0)
                {
                    tempUserName = tempUserName.Replace("'", " ");
                }
                if (tempPassWord.IndexOf("'") >= 0)
                {
                    tempPassWord = tempPassWord.Replace("'", " ");
                }
                UserEntity userEntity = new UserEntity();
                UserDA userDA = new UserDA();
                // All three trimmed values go into one lookup. A null result, a result with a null
                // Gid, a deleted user and a missing attribute all end in the same generic
                // not-found alert further down.
                userEntity = userDA.GetSigleUserInfoBySignIn(tempUserName, tempPassWord, tempCompany);

                CompanyEntity companyEntity = new CompanyEntity();
                CompanyDA companyDA = new CompanyDA();
                if (userEntity != null)
                {
                    if (userEntity.Gid != null)
                    {
                        if (userEntity.IsDeleted == false)
                        {
                            UserAttributeDA userAttributeDA = new UserAttributeDA();
                            UserAttributeEntity userAttributeEntity = new UserAttributeEntity();
                            // Access also needs a per-user attribute named isUseSystem; the user
                            // record alone is not enough.
                            userAttributeEntity = userAttributeDA.GetUserAttributeByIdAndAttrName(userEntity.Gid, "isUseSystem");

                            if (userAttributeEntity != null)
                            {
                                if (userAttributeEntity.Gid != null)
                                {
                                    // The value is compared trimmed and lower-cased, so True, TRUE
                                    // and " true " all pass. Any other value gives the
                                    // account-disabled alert.
                                    if (userAttributeEntity.RefEntity.AttributeValue.ToString().Trim().ToLower().Equals("true"))
                                    {
                                        // Session is filled only after every check has passed. The
                                        // company and department values below are added to the
                                        // same session.
                                        Session["USERID"] = userEntity.Gid;
                                        Session["CODENAME"] = userEntity.CodeName;
                                        Session["SHOWNAME"] = userEntity.ShowName;
                                        Session["PASSWORD"] = userEntity.PassWord;

                                        if (!tempCompany.Trim().Equals(""))
                                        {
                                            // The company is looked up by its upper-cased code. If
                                            // it is not found, COMPANYID and COMPANYNAME are not
                                            // set by this request, yet sign-in continues.
                                            companyEntity = companyDA.GetCompanyByCodeNameNoLogoImg(tempCompany.ToUpper());
                                            if (companyEntity != null)
                                            {
                                                if (companyEntity.GID != null)
                                                {
                                                    Session["COMPANYID"] = companyEntity.GID;                                                    
                                                    Session["COMPANYNAME"] = companyEntity.NAME;
                                                }
                                            }
                                        }

                                        Session["DEPTNAME"] = UserDA.GetUserDepartmentName(userEntity.Gid);
                                        Session["DEPTGID"] = UserDA.GetDEPTGID(userEntity.Gid);

                                        UserLoginStatusDA userLoginStatusDA = new UserLoginStatusDA();
                                        UserLoginStatusEntity userLoginStatusEntity = new UserLoginStatusEntity();

                                        // Reads the user's existing login-status row. A null GID
                                        // on the returned entity marks that none was found and
                                        // leads to the insert branch.
                                        userLoginStatusEntity = userLoginStatusDA.GetLoginStatusByUserID(Session["USERID"].ToString());

                                        if (userLoginStatusEntity.GID != null)
                                        {
                                            DateTime startTime = userLoginStatusEntity.SignInTime;
                                            DateTime nowTime = userLoginStatusEntity.ServerDateTime;
                                            Double durTime = Double.Parse(userLoginStatusEntity.ExpiresMinutes.ToString());

                                            // The window is SignInTime plus ExpiresMinutes,
                                            // compared with the server time carried on the row.
                                            // Example: SignInTime 10:00 with 200 minutes gives
                                            // 13:20. At a server time of 12:00 the window is still
                                            // open, so the row is deleted and reinserted under a
                                            // new GID. At 14:00 it has lapsed, so
                                            // UpdateLoginStatusForReSign is called instead.
                                            if (startTime.AddMinutes(durTime).CompareTo(nowTime) >= 0)
                                            {
                                                userLoginStatusDA.DeleteUserLoginStatus(userLoginStatusEntity.GID);

                                                // The reinserted row keeps the UserID and other
                                                // fields read from the old row; only GID, SessionID
                                                // and ExpiresMinutes are replaced. SessionID takes
                                                // the literal text USERID here, while the new-row
                                                // branch below uses a fresh Guid.
                                                userLoginStatusEntity.GID = Guid.NewGuid().ToString();
                                                userLoginStatusEntity.SessionID = "USERID";
                                                userLoginStatusEntity.ExpiresMinutes = 200;
                                                userLoginStatusDA.InsertLoginStatus(userLoginStatusEntity);
                                            }
                                            else
                                            {
                                                userLoginStatusDA.UpdateLoginStatusForReSign(userLoginStatusEntity);
                                            }
                                        }
                                        else
                                        {
                                            // No earlier row exists, so a new one is built with
                                            // fresh GID and SessionID Guids, the session's user id
                                            // and a 200-minute window.
                                            userLoginStatusEntity.GID = Guid.NewGuid().ToString();
                                            userLoginStatusEntity.SessionID = Guid.NewGuid().ToString();
                                            userLoginStatusEntity.UserID = Session["USERID"].ToString();
                                            userLoginStatusEntity.ExpiresMinutes = 200;
                                            userLoginStatusDA.InsertLoginStatus(userLoginStatusEntity);
                                        }

                                        // Cookies are written after the login-status row is
                                        // settled because DSLOGINID carries that row's GID. Every
                                        // value except DSLOGINID passes through Server.UrlEncode.
                                        bool is_ok = cookies.setCookie("DSUSERID", Server.UrlEncode(userEntity.Gid));
                                        is_ok = cookies.setCookie("DSLOGINID", userLoginStatusEntity.GID);
                                        is_ok = cookies.setCookie("COMPANYCODENAME", Server.UrlEncode(tempCompany));
                                        is_ok = cookies.setCookie("COMPANYNAME", Server.UrlEncode(tempCompanyName));
                                        is_ok = cookies.setCookie("CODENAME", Server.UrlEncode(userEntity.CodeName));
                                        is_ok = cookies.setCookie("SHOWNAME", Server.UrlEncode(userEntity.ShowName));
                                        // The PASSWORD cookie is written only when the remember
                                        // box is ticked; the other six cookies are written on
                                        // every successful sign-in.
                                        if (chkRemember.Checked)
                                        {
                                            is_ok = cookies.setCookie("PASSWORD", Server.UrlEncode(userEntity.PassWord));
                                        }

                                        // Navigation is done by a script written into the response
                                        // rather than by Response.Redirect, so the page still
                                        // finishes its lifecycle before the browser moves on.
                                        Response.Write("<script>window.location='Default.aspx'</script>");
                                    }
                                    else 
                                    {
                                        // All failure alerts share the key key4. Only one of these
                                        // branches runs per request, so the key never clashes.
                                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key4", "<script>alert('账户已禁用,请联系管理员');history.back();</script>");
                                        return;
                                    }
                                }
                                else 
                                {
                                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key4", "<script>alert('用户名不存在，或用户名、密码错误，请重新登陆！');history.back();</script>");
                                    return;
                                }

                            }
                            else 
                            {
                                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key4", "<script>alert('用户名不存在，或用户名、密码错误，请重新登陆！');history.back();</script>");
                                return;
                            }

                        }
                        else
                        {
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key4", "<script>alert('用户名不存在，或用户名、密码错误，请重新登陆！');history.back();</script>");
                            return;
                        }
                    }
                    else
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key4", "<script>alert('用户名不存在，或用户名、密码错误，请重新登陆！');history.back();</script>");
                        return;
                    }

                }
                else
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key4", "<script>alert('用户名不存在，或用户名、密码错误，请重新登陆！');history.back();</script>");
                    return;
                }
            }
        }

        #region Web 窗体设计器生成的代码

        protected System.Web.UI.HtmlControls.HtmlHead Head1;

        protected System.Web.UI.HtmlControls.HtmlForm Form1;

        /// <summary>
        /// Server-side handles to the form inputs: company code text box, hidden company name, user
        /// name, password, remember box, and the link buttons lnkTo and btnLogin.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputText list_subcompany_new;
        protected System.Web.UI.HtmlControls.HtmlInputHidden lb_subcompany2;
        protected System.Web.UI.HtmlControls.HtmlInputText list_CODENAME_new;
        protected System.Web.UI.HtmlControls.HtmlInputPassword tbpassword_new;
        protected System.Web.UI.HtmlControls.HtmlInputCheckBox chkRemember;
        protected System.Web.UI.WebControls.LinkButton lnkTo;
        protected System.Web.UI.WebControls.LinkButton btnLogin;
        #endregion
    }
}
