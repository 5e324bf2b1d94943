/*
 * Runs the sign-in page. On the first load it restores the remembered company, user and password
 * fields from cookies, and on every load it reads vote.xml to decide whether the remember-password
 * box is shown. On login it checks the input and looks up the user by code, password and company.
 * It then requires an account that is not deleted and whose isUseSystem attribute reads "true". A
 * successful login fills the session, creates or refreshes the user's login-status record, writes
 * cookies that the next Page_Load reads back, and redirects to Default.aspx. Any failure registers
 * a startup alert script that sends the browser back one page.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Xml;
using CalbeRo.Models;

namespace CalbeRo {
    public partial class Login : System.Web.UI.Page {

        public string sSQL = string.Empty;
        private CalbeRo.EntityDA.DB pDB = new EntityDA.DB();
        /// <summary>
        /// Cookie helper shared by Page_Load, btLogin_Click and CheckBox2_CheckedChanged; values
        /// written through it on one request are read back on later ones.
        /// </summary>
        private CalbeRo.EntityDA.Cookies cookie = new CalbeRo.EntityDA.Cookies();
        /// <summary>
        /// Used for the two department lookups after a successful login; the user lookup itself
        /// goes through a separate local UserDA instance.
        /// </summary>
        private CalbeRo.EntityDA.UserDA UserDA = new EntityDA.UserDA();
        /// <summary>
        /// Set to the page title on each load.
        /// </summary>
        public string PageMeta = "";

        #region 页面加载
        protected void Page_Load(object sender, EventArgs e) {
            this.Page.Title = "用户登录";
            PageMeta = this.Page.Title;

            // Set on every request, postbacks included; a missing isabout key makes ToString throw
            // a NullReferenceException.
            hdISAbout.Value = ConfigurationSettings.AppSettings["isabout"].ToString(); //是否显示版权声明(1:是 0:否)

            #region 可选择登录地区
            // The lbLoginEB visibility and the cookie restore happen only on the first request; on
            // postbacks the controls keep their posted state, which the handlers below read.
            if (!this.Page.IsPostBack) {
                int b = 0;
                // isannounce must parse as an integer or int.Parse throws; only 1 shows the
                // lbLoginEB link, and any other number hides it.
                b = int.Parse(ConfigurationSettings.AppSettings["isannounce"].ToString());
                if (b == 1) {
                    lbLoginEB.Visible = true;
                }
                else {
                    lbLoginEB.Visible = false;
                }
                // btLogin_Click writes isCheckBox as "1" or "0"; the fields are restored only when
                // that cookie exists and is not "0", so a first-time visitor sees empty fields.
                if (Request.Cookies["isCheckBox"] != null) {
                    if (Server.UrlDecode(cookie.getCookie("isCheckBox").ToString().Trim()) == "0") {
                        CheckBox1.Checked = false;
                    }
                    else {
                        CheckBox1.Checked = true;
                        if (Request.Cookies["COMPANYCODENAME"] != null) {
                            // Each value is URL-decoded because btLogin_Click URL-encodes it
                            // before storing it, and each is restored only if its own cookie is
                            // present.
                            list_subcompany.Text = Server.UrlDecode(cookie.getCookie("COMPANYCODENAME").ToString().Trim());
                        }
                        if (Request.Cookies["COMPANYNAME"] != null) {
                            lb_subcompany.Value = Server.UrlDecode(cookie.getCookie("COMPANYNAME").ToString().Trim());
                        }
                        if (Request.Cookies["CODENAME"] != null) {
                            list_CODENAME.Text = Server.UrlDecode(cookie.getCookie("CODENAME").ToString().Trim());
                        }
                        if (Request.Cookies["SHOWNAME"] != null) {
                            lb_CODENAME.Value = Server.UrlDecode(cookie.getCookie("SHOWNAME").ToString().Trim());
                        }
                        // The password goes into the rendered value attribute rather than Text,
                        // and CheckBox2 is ticked to match. An empty PASSWORD cookie, as written
                        // when remembering is off, removes the attribute and unticks the box.
                        if (Server.UrlDecode(cookie.getCookie("PASSWORD").ToString().Trim()) != "") {
                            tbpassword.Attributes.Add("value", Server.UrlDecode(cookie.getCookie("PASSWORD").ToString().Trim()));
                            CheckBox2.Checked = true;
                        }
                        else {
                            tbpassword.Attributes.Remove("value");
                            CheckBox2.Checked = false;
                        }
                    }
                }
            }
            #endregion

            #region 检查登录的密码是否有线路保存
            // Runs on every request, after the cookie restore. When vote.xml disables remembering,
            // this step overrides a password restored above by hiding CheckBox2 and removing the
            // value attribute.
            XmlDocument xd = new XmlDocument();
            xd.Load(Server.MapPath("vote.xml"));
            XmlNodeList list = xd.SelectNodes("/vote/password");
            // Needs at least one /vote/password node with a child node, or the indexers fail; only
            // the exact text "1" counts as enabled.
            string i = list[0].ChildNodes[0].InnerText;//记住密码为1是存储为0是不存储
            if (i == "1") {
                CheckBox2.Visible = true;
            }
            else {
                CheckBox2.Visible = false;
                tbpassword.Attributes.Remove("value");
            }
            #endregion
        }
        #endregion

        #region 登录处理
        /// <summary>
        /// Signs the user in through nested checks. Each failing level registers an alert and the
        /// method ends without redirecting, while success ends with Response.Redirect.
        /// </summary>
        protected void btLogin_Click(object sender, EventArgs e) {
            string company = "";
            string name = "";
            string code = "";
            string pwd = "";

            // name comes from the hidden lb_subcompany field and is not required. It is only
            // written to the COMPANYNAME cookie.
            company = list_subcompany.Text.Trim();
            name = lb_subcompany.Value.Trim();
            code = list_CODENAME.Text.Trim();
            pwd = tbpassword.Text.Trim();
            // Checked after trimming, so input made only of spaces counts as empty; the alert
            // sends the browser back one page.
            if (company.Equals("") || code.Equals("") || pwd.Equals("")) {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key0", "<script>alert('公司名称、用户名、密码不能为空，请重新登陆！');history.back();</script>");
                return;
            }

            // Single quotes become spaces before the lookup, so the lookup and the cookies use
            // altered values; for example O'Brien is looked up as O Brien.
            if (company.IndexOf("'") >= 0)
                company = company.Replace("'", " ");
            if (code.IndexOf("'") >= 0)
                code = code.Replace("'", " ");
            if (pwd.IndexOf("'") >= 0)
                pwd = pwd.Replace("'", " ");


            EntityDA.UserDA userDA = new EntityDA.UserDA();
            UserEntity user = new UserEntity();
            // The user is matched on code, password and company together. A null result, a null
            // Gid or IsDeleted true all end in the same generic error below.
            user = userDA.GetSigleUserInfoBySignIn(code, pwd, company);

            EntityDA.CompanyDA com = new EntityDA.CompanyDA();
            CompanyEntity comE = new CompanyEntity();

            if (user != null) {
                if (user.Gid != null) {
                    if (user.IsDeleted != true) {
                        EntityDA.UserAttributeDA dataDA = new EntityDA.UserAttributeDA();
                        UserAttributeEntity useAtt = new UserAttributeEntity();
                        useAtt = dataDA.GetUserAttributeByIdAndAttrName(user.Gid, "isUseSystem");
                        if (useAtt != null) {
                            if (useAtt.Gid != null) {
                                // The isUseSystem attribute must exist and read "true", ignoring
                                // case and surrounding spaces. Any other value, such as "false" or
                                // "1", gives the disabled-account alert, while a missing attribute
                                // gives the generic error.
                                if (useAtt.RefEntity.AttributeValue.ToString().Trim().ToLower().Equals("true")) {
                                    // USERID must be in Session before the login-status lookup
                                    // below, which reads it back from there.
                                    Session["USERID"] = user.Gid;
                                    Session["CODENAME"] = user.CodeName;
                                    Session["SHOWNAME"] = user.ShowName;
                                    if (CheckBox2.Checked == true) {
                                        // The session holds the password stored on the user
                                        // record, not the typed text, and only when remembering is
                                        // ticked.
                                        Session["PASSWORD"] = user.PassWord;
                                    }
                                    else {
                                        Session["PASSWORD"] = "";
                                    }
                                    if (!company.Trim().Equals("")) {
                                        // The company code is upper-cased for the lookup;
                                        // COMPANYID and COMPANYNAME are set only when a company
                                        // with a GID is found.
                                        comE = com.GetCompanyByCodeNameNoLogoImg(company.ToUpper());
                                        if (comE != null) {
                                            if (comE.GID != null) {
                                                Session["COMPANYID"] = comE.GID;
                                                Session["COMPANYNAME"] = comE.NAME;
                                            }
                                        }
                                    }
                                    Session["DEPTNAME"] = UserDA.GetUserDepartmentName(user.Gid);
                                    Session["DEPTGID"] = UserDA.GetDEPTGID(user.Gid);

                                    //添加（登录状态）
                                    EntityDA.UserLoginStatusDA uls = new EntityDA.UserLoginStatusDA();
                                    UserLoginStatusEntity ule = new UserLoginStatusEntity();
                                    // The returned record is used either way: a GID means an
                                    // existing status row, and no GID means a fresh one is filled
                                    // in and inserted.
                                    ule = uls.GetLoginStatusByUserID(Session["USERID"].ToString());

                                    if (ule.GID != null) {
                                        System.DateTime dt, dt2;
                                        double d;
                                        dt = ule.SignInTime;
                                        dt2 = ule.ServerDateTime;
                                        d = double.Parse(ule.ExpiresMinutes.ToString());
                                        // Expired when SignInTime plus ExpiresMinutes is earlier
                                        // than ServerDateTime. For example, a sign-in at 08:00
                                        // with 200 minutes gives 11:20. At a server time of 12:00
                                        // the old row is deleted and a new one is inserted with a
                                        // new GID and 900 minutes. At 10:00 only
                                        // UpdateLoginStatusForReSign runs.
                                        if (dt.AddMinutes(d).CompareTo(dt2) < 0) {
                                            uls.DeleteUserLoginStatus(ule.GID);
                                            ule.GID = Guid.NewGuid().ToString();
                                            ule.SessionID = "USERID";
                                            ule.ExpiresMinutes = 900; //超时时间为15小时，设置900分钟
                                            
                                            uls.InsertLoginStatus(ule);
                                        }
                                        else {
                                            uls.UpdateLoginStatusForReSign(ule);
                                        }
                                    }
                                    else {
                                        // A first login gets a new GID, a random SessionID, the
                                        // session's USERID and a 200-minute expiry.
                                        ule.GID = Guid.NewGuid().ToString();
                                        ule.SessionID = Guid.NewGuid().ToString();
                                        ule.UserID = Session["USERID"].ToString();
                                        ule.ExpiresMinutes = 200;
                                        uls.InsertLoginStatus(ule);
                                    }

                                    // DSLOGINID carries whichever status-row GID was settled
                                    // above, whether existing or newly made, and is stored without
                                    // URL encoding, unlike the other cookies.
                                    bool isOk = cookie.setCookie("DSUSERID", Server.UrlEncode(user.Gid));
                                    isOk = cookie.setCookie("DSLOGINID", ule.GID);
                                    // Page_Load decodes these cookies on the next visit;
                                    // COMPANYNAME stores the hidden-field name, not the company
                                    // record's NAME.
                                    isOk = cookie.setCookie("COMPANYCODENAME", Server.UrlEncode(company));
                                    isOk = cookie.setCookie("COMPANYNAME", Server.UrlEncode(name));
                                    isOk = cookie.setCookie("CODENAME", Server.UrlEncode(user.CodeName));
                                    isOk = cookie.setCookie("SHOWNAME", Server.UrlEncode(user.ShowName));
                                    if (CheckBox2.Checked == true) {
                                        isOk = cookie.setCookie("PASSWORD", Server.UrlEncode(user.PassWord));
                                    }
                                    else {
                                        isOk = cookie.setCookie("PASSWORD", "");
                                    }
                                    // isCheckBox decides whether the next Page_Load restores any
                                    // of the remembered fields.
                                    if (CheckBox1.Checked == true) {
                                        isOk = cookie.setCookie("isCheckBox", Server.UrlEncode("1"));
                                    }
                                    else {
                                        isOk = cookie.setCookie("isCheckBox", Server.UrlEncode("0"));
                                    }

                                    // Response.Redirect ends the response here, so the cookies and
                                    // session values set above go out with the redirect.
                                    Response.Redirect("~/Default.aspx");

                                }
                                else {
                                    // The failure branches are exclusive, so only one script is
                                    // registered under key4 per click.
                                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key4", "<script>alert('账户已禁用,请联系管理员');history.back();</script>");
                                }
                            }
                            else {
                                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key4", "<script>alert('用户名不存在，或用户名、密码错误，请重新登陆！');history.back();</script>");
                            }
                        }
                        else {
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key4", "<script>alert('用户名不存在，或用户名、密码错误，请重新登陆！');history.back();</script>");
                        }
                    }
                    else {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key4", "<script>alert('用户名不存在，或用户名、密码错误，请重新登陆！');history.back();</script>");
                    }
                }
                else {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key4", "<script>alert('用户名不存在，或用户名、密码错误，请重新登陆！');history.back();</script>");
                }
            }
            else {
                // Every failure except a disabled account shows this same message, so an unknown
                // user, a wrong password and a deleted account look alike to the user.
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key4", "<script>alert('用户名不存在，或用户名、密码错误，请重新登陆！');history.back();</script>");
            }
        }
        #endregion

        /// <summary>
        /// Reached through lbLoginEB, which Page_Load shows only when isannounce is 1.
        /// </summary>
        protected void lbLoginEB_Click(object sender, EventArgs e) {
            Response.Redirect("~/LoginEB.aspx");
        }

        //切换旧版本
        protected void lnkTo_Click(object sender, EventArgs e) {
            // Writes "2" into /vote/item and saves vote.xml on the server, so the change applies
            // to every later request that reads the file, not just this user. It then reloads
            // Login.aspx.
            XmlDocument xd = new XmlDocument();
            xd.Load(Server.MapPath("vote.xml"));
            xd.SelectSingleNode("/vote/item").InnerText = "2";
            xd.Save(Server.MapPath("vote.xml"));
            Response.Redirect("Login.aspx");
        }

        /// <summary>
        /// Keeps Session and the PASSWORD cookie in step with the box: unticking clears both, and
        /// ticking stores the currently typed password, trimmed.
        /// </summary>
        protected void CheckBox2_CheckedChanged(object sender, EventArgs e) {
            bool isOk;
            if (CheckBox2.Checked == false) {
                Session["PASSWORD"] = "";
                isOk = cookie.setCookie("PASSWORD", "");
            }
            else {
                Session["PASSWORD"] = tbpassword.Text.Trim();
                isOk = cookie.setCookie("PASSWORD", Server.UrlEncode(tbpassword.Text.Trim()));
            }
        }
    }
}
