/*
 * Writes, reads and expires browser cookies for the current ASP.NET request through
 * HttpContext.Current, so every method needs an active HTTP request. The setters and the delete
 * method add cookies to the response and turn any exception into a false result instead of
 * throwing. The reader looks only at cookies the browser sent with the request, so a value set
 * during the same request is not visible to getCookie until a later request.
 */
using System;
using System.Web;

namespace CalbeRo.EntityDA
{
    /// <summary>
    /// Cookies类
    /// </summary>
    public class Cookies
    {
        #region Cookies

        /// <summary>
        /// 无参数构造函数
        /// </summary>
        public Cookies()
        {
        }

        #region 方法

        /// <summary>
        /// 设置Cookie值
        /// </summary>
        /// <param name="strName">Cookie名称</param>
        /// <param name="strValue">Cookie值</param>
        /// <param name="strDay">Cookie期限(单位:天)</param>
        /// <returns>返回成功或失败</returns>
        public bool setCookie(string strName, string strValue, int strDay)
        {
            try
            {
                HttpCookie myCookie = new HttpCookie(strName);
                // The expiry is relative to the server's local clock: strDay 7 keeps the cookie
                // for a week, while zero or a negative count gives an expiry at or before now, so
                // the browser drops it at once.
                myCookie.Expires = DateTime.Now.AddDays((double)(strDay));
                myCookie.Value = strValue;

                HttpContext.Current.Response.Cookies.Add(myCookie);
                return true;
            }
            catch
            {
                return false;
            }

        }

        /// <summary>
        /// 重载设置Cookie值（期限为永久）
        /// </summary>
        /// <param name="strName">Cookie名称</param>
        /// <param name="strContent">Cookie值</param>
        /// <returns>返回成功(true)或失败(false)</returns>
        public bool setCookie(string strName, string strContent)
        {
            try
            {
                // Indexing Response.Cookies by name creates the cookie when it is absent, and the
                // value is trimmed; a null strContent throws here, so the method returns false.
                HttpContext.Current.Response.Cookies[strName].Value = strContent.Trim();
                // An expiry of DateTime.MaxValue keeps the cookie for as long as the browser
                // allows.
                HttpContext.Current.Response.Cookies[strName].Expires = DateTime.MaxValue;
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 获取Cookie值
        /// </summary>
        /// <param name="strName">Cookie名称</param>
        /// <returns>返回为取得的值</returns>
        public string getCookie(string strName)
        {
            HttpCookie myCookie = HttpContext.Current.Request.Cookies[strName];
            if (myCookie != null)
            {
                return myCookie.Value;
            }
            else
            {
                // Null, not an empty string, tells the caller that the browser sent no cookie with
                // this name.
                return null;
            }
        }

        /// <summary>
        /// 删除Cookie
        /// </summary>
        /// <param name="strName">Cookie名称</param>
        /// <param name="strValue">Cookie值</param>
        /// <param name="strDay">Cookie期限(单位:天)</param>
        /// <returns>返回成功或失败</returns>
        public bool delCookie(string strName, string strValue, int strDay)
        {
            try
            {
                HttpCookie myCookie = new HttpCookie(strName);
                // Sending a cookie with the same name dated one day in the past makes the browser
                // discard its stored copy.
                myCookie.Expires = DateTime.Now.AddDays(-1);

                HttpContext.Current.Response.Cookies.Add(myCookie);
                return true;
            }
            catch
            {
                return false;
            }
        }

        #endregion
        #endregion
    }
}
