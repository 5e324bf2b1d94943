/*
 * Runs before every derived page's Load handlers: if Session has no USERID, the DSUSERID cookie is
 * used to rebuild the session from the stored login record. With no cookie, or a record whose GID
 * differs from the DSLOGINID cookie, the user is sent to login.aspx; an expired record is deleted,
 * otherwise it is refreshed and the user fields are copied into Session.
 */
using CalbeRo.EntityDA;
using CalbeRo.Models;
using System;
using System.Web;
using System.Web.UI;

namespace CalbeRo
{
    /// <summary>
    /// 判断是否从登录页面进入
    /// </summary>
    public class OpenPageBase : Page
    {
        protected override void OnLoad(EventArgs e)
        {
            if (HttpContext.Current.Session["USERID"] == null)
            {
                if (Request.Cookies["DSUSERID"] != null)
                {
                    string strUserId = Request.Cookies["DSUSERID"].Value;
                    UserLoginStatusDA da = new UserLoginStatusDA();
                    UserLoginStatusEntity en = new UserLoginStatusEntity();
                    en = da.GetLoginStatusByUserID(strUserId);
                    // the login record is this browser's own only when the login wrote its GID into DSLOGINID
                    if (en.GID != null && en.GID == new Cookies().getCookie("DSLOGINID"))
                    {
                        DateTime dtSignBefore = en.SignInTime;
                        DateTime dtSignBeforeAdd = en.ServerDateTime;
                        double doMinutes = Double.Parse(en.ExpiresMinutes.ToString());
                        // Expired when SignInTime plus ExpiresMinutes is earlier than
                        // ServerDateTime, e.g. 10:00 plus 30 is 10:30, before 10:31. An expired
                        // record does not redirect; the page loads with an empty session.
                        if (dtSignBefore.AddMinutes(doMinutes).CompareTo(dtSignBeforeAdd) < 0)
                        {
                            //过期删除记录
                            da.DeleteUserLoginStatus(en.GID);

                        }
                        else
                        {
                            //更新时间
                            da.UpdateLoginStatusForReSign(en);
                            UserEntity user = new UserDA().GetUserSignByID(strUserId);
                            Session["USERID"] = user.Gid;
                            Session["CODENAME"] = user.CodeName;
                            Session["SHOWNAME"] = user.ShowName;
                            Session["PASSWORD"] = user.PassWord;
                        }
                    }
                    else
                    {
                        // Response.End stops the request so base.OnLoad never runs for it.
                        Response.Redirect("login.aspx");
                        Response.End();
                    }
                }
                else
                {
                    Response.Redirect("login.aspx");
                    Response.End();
                }
            }

            // Called last so derived Load handlers see the restored Session values.
            base.OnLoad(e);

        }
    }
}
