/*
 * Handles a posted login form by looking up the user from the user code, password and company
 * code, then checking that the account exists, is not deleted and has an "isUseSystem" attribute
 * equal to "true". On success it fills the session with user, company and department values,
 * creates or renews the user's row in the login-status table, writes cookies and answers "response
 * redirect". A false attribute answers "account forbidden", and each of the other failed checks
 * answers "no username". The reply is a one-element JSON array with a "message" field, sent as
 * text/plain.
 */
using System;
using System.Web;
using System.Web.SessionState;
using CalbeRo.EntityDA;
using CalbeRo.Models;

namespace CalbeRo.Handler
{
    /// <summary>
    /// Login 的摘要说明
    /// </summary>
    public class Login : IHttpHandler, IRequiresSessionState
    {
        public void ProcessRequest(HttpContext context)
        {
            string strResult = "";
            // Each form value is read with ToString on the indexer result, so a missing field
            // throws before any lookup is made.
            string strCompanyCodeName = context.Request.Form["Code"].ToString().Trim();
            string strCompanyName = context.Request.Form["Name"].ToString().Trim();
            string strUserCodeName = context.Request.Form["CodeName"].ToString().Trim();
            string strPassword = context.Request.Form["Password"].ToString().Trim();
            // bool.Parse ignores case and surrounding spaces, so "True" and "false" both work, but
            // any other text, including an empty value, throws.
            bool isChecked = bool.Parse(context.Request.Form["isChecked"].ToString().Trim());
            
            UserEntity userEntity = new UserEntity();
            UserDA userDA = new UserDA();
            // The lookup result replaces the entity built above. Both a null result and a null Gid
            // count as no match and lead to "no username".
            userEntity = userDA.GetSigleUserInfoBySignIn(strUserCodeName, strPassword, strCompanyCodeName);

            CompanyEntity companyEntity = new CompanyEntity();
            CompanyDA companyDA = new CompanyDA();

            if (userEntity != null)
            {
                if (userEntity.Gid != null)
                {
                    if (!userEntity.IsDeleted)
                    {
                        //查询单点登录用户属性表
                        UserAttributeDA UserAttributeDA = new UserAttributeDA();
                        UserAttributeEntity UserAttributeEntity = new UserAttributeEntity();
                        // The attribute value is trimmed and lowercased before it is compared, so
                        // "True" or " TRUE " also grant access and any other value gives "account
                        // forbidden".
                        UserAttributeEntity = UserAttributeDA.GetUserAttributeByIdAndAttrName(userEntity.Gid, "isUseSystem");
                        if (UserAttributeEntity != null)
                        {
                            if (UserAttributeEntity.Gid != null)
                            {
                                if (UserAttributeEntity.RefEntity.AttributeValue.ToString().Trim().ToLower().Equals("true"))
                                {
                                    // Other pages depend on these keys; SysAnnounceList, for
                                    // example, reads USERID and sends the user to an error page
                                    // when it is missing.
                                    context.Session["USERID"] = userEntity.Gid;//存储、获取用户Gid
                                    context.Session["CODENAME"] = userEntity.CodeName;//存储、获取用户代码
                                    context.Session["SHOWNAME"] = userEntity.ShowName;//存储、获取用户名
                                    context.Session["PASSWORD"] = userEntity.PassWord;//存储、获取用户密码

                                    // COMPANYID and COMPANYNAME are set only when a company code
                                    // was posted and a company is found under its upper-cased
                                    // form. Otherwise these keys keep whatever the session already
                                    // held.
                                    if (!strCompanyCodeName.Trim().Equals(""))
                                    {
                                        companyEntity = companyDA.GetCompanyByCodeNameNoLogoImg(strCompanyCodeName.ToUpper());
                                        if (companyEntity != null)
                                        {
                                            if (companyEntity.GID != null)
                                            {
                                                context.Session["COMPANYID"] = companyEntity.GID;//存储、获取公司ID
                                                context.Session["COMPANYNAME"] = companyEntity.NAME;//存储、获取公司名称
                                            }
                                        }
                                    }
                                    //部门GID获取
                                    UserDA UserDA = new UserDA();
                                    // Department values are stored whether or not a company was
                                    // found.
                                    context.Session["DEPTNAME"] = UserDA.GetUserDepartmentName(userEntity.Gid);
                                    context.Session["DEPTGID"] = UserDA.GetDEPTGID(userEntity.Gid);

                                    #region 在线人数
                                    UserLoginStatusDA UserLoginStatusDA = new UserLoginStatusDA();
                                    UserLoginStatusEntity UserLoginStatusEntity = new UserLoginStatusEntity();
                                    // The returned entity is used without a null check, so a null
                                    // GID, not a null object, marks that the user has no status
                                    // row yet.
                                    UserLoginStatusEntity = UserLoginStatusDA.GetLoginStatusByUserID(userEntity.Gid);
                                    if (UserLoginStatusEntity.GID != null)
                                    {
                                        DateTime SignInTime = UserLoginStatusEntity.SignInTime;
                                        DateTime ServerDateTime = UserLoginStatusEntity.ServerDateTime;
                                        double ExpiresMinutes = double.Parse(UserLoginStatusEntity.ExpiresMinutes.ToString());
                                        // Sign-in time plus ExpiresMinutes is compared with the
                                        // server time. For example, a sign-in at 10:00 with 200
                                        // minutes and a server time of 12:00 gives 13:20 >= 12:00,
                                        // so the row is deleted and re-inserted under a new GID. A
                                        // server time of 14:00 takes the else branch, which calls
                                        // UpdateLoginStatusForReSign on the same row.
                                        if ((SignInTime.AddMinutes(ExpiresMinutes)).CompareTo(ServerDateTime) >= 0)
                                        {
                                            UserLoginStatusDA.DeleteUserLoginStatus(UserLoginStatusEntity.GID);

                                            // The re-inserted entity keeps the other fields it was
                                            // loaded with, such as UserID and the times, and only
                                            // GID, SessionID and ExpiresMinutes change.
                                            UserLoginStatusEntity.GID = System.Guid.NewGuid().ToString();
                                            UserLoginStatusEntity.SessionID = "USERID";
                                            UserLoginStatusEntity.ExpiresMinutes = 200;
                                            UserLoginStatusDA.InsertLoginStatus(UserLoginStatusEntity);
                                        }
                                        else
                                        {
                                            UserLoginStatusDA.UpdateLoginStatusForReSign(UserLoginStatusEntity);
                                        }
                                    }
                                    else
                                    {
                                        // When no row exists, a new one is built with a fresh row
                                        // GID, a fresh session id, the user's Gid and 200 minutes.
                                        // Other fields keep the entity's defaults.
                                        UserLoginStatusEntity.GID = System.Guid.NewGuid().ToString();
                                        UserLoginStatusEntity.SessionID = System.Guid.NewGuid().ToString();
                                        UserLoginStatusEntity.UserID = userEntity.Gid;
                                        UserLoginStatusEntity.ExpiresMinutes = 200;
                                        UserLoginStatusDA.InsertLoginStatus(UserLoginStatusEntity);
                                    }
                                    #endregion

                                    #region 当isChecked为true
                                    //设置cookie
                                    Cookies cookie = new Cookies();
                                    // These cookies are written on every successful login.
                                    // DSLOGINID holds the status-row GID picked above: a new GID
                                    // after a delete and insert, otherwise the existing one.
                                    cookie.setCookie("DSUSERID", HttpUtility.UrlEncode(userEntity.Gid));
                                    cookie.setCookie("DSLOGINID", UserLoginStatusEntity.GID);
                                    cookie.setCookie("COMPANYCODENAME", HttpUtility.UrlEncode(strCompanyCodeName));
                                    cookie.setCookie("COMPANYNAME", HttpUtility.UrlEncode(strCompanyName));
                                    cookie.setCookie("CODENAME", HttpUtility.UrlEncode(userEntity.CodeName));
                                    cookie.setCookie("SHOWNAME", HttpUtility.UrlEncode(userEntity.ShowName));
                                    // The remember flag affects only the PASSWORD and isCheckBox
                                    // cookies. When it is unchecked they are written as an empty
                                    // string and "0".
                                    if (isChecked)
                                    {
                                        cookie.setCookie("PASSWORD", HttpUtility.UrlEncode(userEntity.PassWord));
                                        cookie.setCookie("isCheckBox", "1");
                                    }
                                    else
                                    {
                                        cookie.setCookie("PASSWORD", "");
                                        cookie.setCookie("isCheckBox", "0");
                                    }
                                    #endregion

                                    strResult = "response redirect";//跳转到上下午首页
                                }
                                else
                                {
                                    strResult = "account forbidden";
                                }
                            }
                            else
                            {
                                strResult = "no username";
                            }
                        }
                        else
                        {
                            strResult = "no username";
                        }
                    }
                    else
                    {
                        strResult = "no username";
                    }
                }
                else
                {
                    strResult = "no username";
                }
            }
            else
            {
                strResult = "no username";
            }

            System.Text.StringBuilder responseString = new System.Text.StringBuilder();
            // strResult is one of three fixed literals, so plain concatenation gives valid JSON,
            // for example [{"message":"no username"}], followed by the line break from AppendLine.
            responseString.AppendLine("[{\"message\":\"" + strResult + "\"}]");

            context.Response.ContentType = "text/plain";
            context.Response.Write(responseString.ToString());
            // Response.End stops the request here, so nothing else is added to the output.
            context.Response.End();
        }

        /// <summary>
        /// Returning false makes ASP.NET create a new handler instance for each request.
        /// </summary>
        public bool IsReusable
        {
            get
            {
                return false;
            }
        }
    }
}
