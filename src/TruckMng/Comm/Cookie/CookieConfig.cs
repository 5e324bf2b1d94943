/*
 * Reads and writes plain-string cookies, URL-encoding values on write and decoding them on read,
 * with every cookie scoped to the forms-authentication cookie path. SetCookie and RemoveCookie
 * replace any cookie of the same name already queued in the response, and RemoveAllPosCookies
 * expires a fixed set of user and organisation cookies. The GetCookie_ helpers each read one name
 * from CookieConstant.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;

namespace CalbeRo.TruckMng.Comm.Cookie
{
    public class CookieConfig
    {
        /// <summary>
        /// Does nothing when the browser reports no cookie support. Both branches write the same
        /// cookie, which expires one year from now; the second branch first removes any cookie of
        /// that name from the response collection.
        /// </summary>
        public static void SetCookie(HttpRequestBase request, HttpResponseBase response, string cookiename, string value)
        {
            if (request.Browser.Cookies)
            {
                if (request.Cookies[cookiename] == null)
                {
                    HttpCookie cookie = new HttpCookie(cookiename, HttpUtility.UrlEncode(value));
                    cookie.Expires = DateTime.Now.AddYears(1);
                    cookie.Path = FormsAuthentication.FormsCookiePath;
                    response.Cookies.Add(cookie);
                }
                else
                {
                    response.Cookies.Remove(cookiename);
                    HttpCookie cookie = new HttpCookie(cookiename, HttpUtility.UrlEncode(value));
                    cookie.Expires = DateTime.Now.AddYears(1);
                    cookie.Path = FormsAuthentication.FormsCookiePath;
                    response.Cookies.Add(cookie);
                }
            }
        }

        /// <summary>
        /// Expires a cookie by sending an empty one dated a day in the past. Its path must match
        /// the path SetCookie uses, or the browser keeps the original cookie.
        /// </summary>
        public static void RemoveCookie(HttpResponseBase response, string cookiename)
        {
            response.Cookies.Remove(cookiename);
            HttpCookie cookie = new HttpCookie(cookiename);
            cookie.Path = FormsAuthentication.FormsCookiePath;
            cookie.Value = null;
            cookie.Expires = DateTime.Now.AddDays(-1);
            response.Cookies.Add(cookie);
        }

        /// <summary>
        /// Expires each listed cookie in turn; a cookie not named here survives the call.
        /// </summary>
        public static void RemoveAllPosCookies(HttpResponseBase response)
        {
            RemoveCookie(response, CookieConstant.Roles);
            RemoveCookie(response, CookieConstant.UserId);
            RemoveCookie(response, CookieConstant.UserCode);
            RemoveCookie(response, CookieConstant.UserName);
            RemoveCookie(response, CookieConstant.OrgName);
            RemoveCookie(response, CookieConstant.OrgYwStatus);
            RemoveCookie(response, CookieConstant.OrgType);
            RemoveCookie(response, CookieConstant.ZbOrgCode);
            RemoveCookie(response, CookieConstant.InOrgCode);
            RemoveCookie(response, CookieConstant.PosNo);
            RemoveCookie(response, CookieConstant.RunDate);//运行日期
        }

        /// <summary>
        /// A missing cookie yields an empty string rather than null, so callers cannot tell an
        /// absent cookie from an empty value.
        /// </summary>
        public static string GetCookie(HttpRequestBase request, string cookiename)
        {
            HttpCookie cookie = request.Cookies[cookiename];
            if (cookie == null)
                return string.Empty;
            else
                return HttpUtility.UrlDecode(cookie.Value);
        }

        /// <summary>
        /// This helper and the ones below are shorthand for GetCookie with a fixed name, and share
        /// its empty-string result for missing cookies.
        /// </summary>
        public static string GetCookie_UserId(HttpRequestBase request)
        {
            return GetCookie(request, CookieConstant.UserId);
        }
        public static string GetCookie_UserCode(HttpRequestBase request)
        {
            return GetCookie(request, CookieConstant.UserCode);
        }
        public static string GetCookie_UserName(HttpRequestBase request)
        {
            return GetCookie(request, CookieConstant.UserName);
        }
        public static string GetCookie_OrgCode(HttpRequestBase request)
        {
            return GetCookie(request, CookieConstant.OrgCode);
        }
        public static string GetCookie_OrgName(HttpRequestBase request)
        {
            return GetCookie(request, CookieConstant.OrgName);
        }
        public static string GetCookie_InOrgCode(HttpRequestBase request)
        {
            return GetCookie(request, CookieConstant.InOrgCode);
        }
        public static string GetCookie_ZbOrgCode(HttpRequestBase request)
        {
            return GetCookie(request, CookieConstant.ZbOrgCode);
        }
        /// <summary>
        /// Reads the OrgYwStatus cookie.
        /// </summary>
        public static string GetCookie_OrgStatus(HttpRequestBase request)
        {
            return GetCookie(request, CookieConstant.OrgYwStatus);
        }
        public static string GetCookie_PosNo(HttpRequestBase request)
        {
            return GetCookie(request, CookieConstant.PosNo);
        }
        public static string GetCookie_OrgType(HttpRequestBase request)
        {
            return GetCookie(request, CookieConstant.OrgType);
        }
    }
}
