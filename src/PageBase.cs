/*
 * Requires a logged-in session before any derived page's load logic runs. When the session has no
 * USERID, the DSUSERID cookie and the stored login-status record decide the outcome. The user is
 * either sent to login.aspx or the session keys are rebuilt from the user, company and department
 * data. base.OnLoad runs last, so Page_Load handlers in derived pages see the restored session.
 */
using System;
using System.Web.SessionState;
using CalbeRo.EntityDA;
using CalbeRo.Models;
using System.Web;

namespace CalbeRo
{
    public class PageBase : System.Web.UI.Page
    {
        public void VolidatePageBase()
        {
        }

        protected override void OnLoad(EventArgs e)
        {

            // The check runs only when the session lacks USERID. A session that already has it
            // skips every check.
            if (System.Web.HttpContext.Current.Session["USERID"] == null)
            {
                #region Cookie写入 读取
                if (Request.Cookies["DSUSERID"] != null)
                {
                    String userid = Request.Cookies["DSUSERID"].Value;

                    //读取用户登陆状态表中记录的登陆时间 和 有效期 
                    UserLoginStatusDA da = new UserLoginStatusDA();
                    UserLoginStatusEntity entityLogin = new UserLoginStatusEntity();

                    entityLogin = da.GetLoginStatusByUserID(userid);


                    // the login record is this browser's own only when the login wrote its GID into DSLOGINID
                    if (entityLogin.GID != null && entityLogin.GID == new Cookies().getCookie("DSLOGINID"))
                    {
                        // The record has expired when SignInTime plus ExpiresMinutes is earlier
                        // than the record's ServerDateTime. For example, a 09:00 sign-in with 30
                        // minutes against 09:45 gives 09:30, which is expired. The expired record
                        // is then deleted.
                        DateTime dtSignIn = entityLogin.SignInTime;
                        DateTime dtServer = entityLogin.ServerDateTime;
                        // Goes through a string and double.Parse, so a non-numeric value throws
                        // here.
                        double db_ExpiresMinutes = double.Parse(entityLogin.ExpiresMinutes.ToString());
                        if (dtSignIn.AddMinutes(db_ExpiresMinutes).CompareTo(dtServer) < 0)
                        {

                            da.DeleteUserLoginStatus(entityLogin.GID);


                            Response.Redirect("login.aspx");
                            Response.End();
                        }
                        else
                        {

                            // The status record is updated before the session is rebuilt.
                            da.UpdateLoginStatusForReSign(entityLogin);


                            // The session values are filled from the user record found by the
                            // cookie's user ID.
                            UserEntity userEntity = new UserDA().GetUserSignByID(userid);
                            Session["USERID"] = userEntity.Gid;
                            Session["CODENAME"] = userEntity.CodeName;
                            Session["SHOWNAME"] = userEntity.ShowName;
                            Session["PASSWORD"] = userEntity.PassWord;

                            CompanyEntity entityCompany = new CompanyEntity();
                            CompanyDA daCompany = new CompanyDA();

                            entityCompany = daCompany.GetCompanyByUserIDNoLogoImg(userEntity.Gid);

                            // COMPANYID and COMPANYNAME are set only when a company with a GID is
                            // found. Otherwise those keys stay unset.
                            if (entityCompany != null)
                            {
                                if (entityCompany.GID != null)
                                {
                                    Session["COMPANYID"] = entityCompany.GID;
                                    Session["COMPANYNAME"] = entityCompany.NAME;
                                }
                            }

                            UserDA daUser = new UserDA();
                            Session["DEPTNAME"] = daUser.GetUserDepartmentName(userEntity.Gid);

                        }
                    }
                    else
                    {
                        // A null or mismatched GID means the login record does not belong to this
                        // browser, so the user is sent to log in again.
                        Response.Redirect("login.aspx");
                        Response.End();
                    }
                }
                else
                {
                    // No session and no DSUSERID cookie means the user has to log in.
                    Response.Redirect("login.aspx");
                    Response.End();
                }
                #endregion
            }

            base.OnLoad(e);
        }


    }
}
