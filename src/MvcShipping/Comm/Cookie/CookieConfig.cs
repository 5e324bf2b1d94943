/*
 * Reads, writes and expires per-user cookies on an ASP.NET request and response pair, URL-encoding
 * values on write and decoding them on read so both sides agree. SetCookie and RemoveCookie both
 * put cookies on the forms-authentication cookie path, and the browser matches cookies by name and
 * path, so the expiry only replaces a cookie that SetCookie wrote. The typed getters all go
 * through GetCookie with a name from CookieConstant. RemoveAllPosCookies expires a fixed set of
 * those names in one response.
 */
using System;
using System.Web;
using System.Web.Security;

namespace CalbeRo.MvcShipping.Comm.Cookie
{
public class CookieConfig
{

    #region 设置Cookie

    /// <summary>
    /// 设置Cookie
    /// </summary>
    /// <param name="cookiename">cookiename</param>
    /// <param name="value">value</param>
    public static void SetCookie(System.Web.HttpRequestBase request, System.Web.HttpResponseBase response, string cookiename, string value)
    {
        // When the browser capabilities report no cookie support, nothing is written and the
        // method returns silently, so callers cannot tell the value was dropped.
        if (request.Browser.Cookies)
        {
            HttpCookie cookie;
            // The branch only decides whether a cookie of this name already queued on the response
            // is removed first; both branches build the same cookie. The test reads the incoming
            // request, while the removal acts on the outgoing response.
            if (request.Cookies[cookiename] == null)
            {
                // The value is URL-encoded so separators such as ';' and non-ASCII text survive
                // the header; GetCookie reverses this with UrlDecode.
                cookie = new HttpCookie(cookiename, HttpUtility.UrlEncode(value));
                // Makes the cookie persistent for one year from the server's local time rather
                // than lasting only for the browser session.
                cookie.Expires = DateTime.Now.AddYears(1);
                // The path must equal the one RemoveCookie uses, or its expired cookie will not
                // overwrite this one in the browser.
                cookie.Path = FormsAuthentication.FormsCookiePath;
                response.Cookies.Add(cookie);
            }
            else
            {
                // Clears any entry of this name already on the response, so the Add below leaves a
                // single cookie with the new value.
                response.Cookies.Remove(cookiename);
                cookie = new HttpCookie(cookiename, HttpUtility.UrlEncode(value));
                cookie.Expires = DateTime.Now.AddYears(1);
                cookie.Path = FormsAuthentication.FormsCookiePath;
                response.Cookies.Add(cookie);
            }
        }
    }

    #endregion
    #region 清除Cookie
    /// <summary>
    /// 清除Cookie
    /// </summary>
    /// <param name="cookiename"></param>
    public static void RemoveCookie(System.Web.HttpResponseBase response, string cookiename)
    {
        // Removing first keeps the response from carrying both a live and an expired cookie of the
        // same name.
        response.Cookies.Remove(cookiename);
        HttpCookie cookie = new HttpCookie(cookiename);
        cookie.Path = FormsAuthentication.FormsCookiePath;
        cookie.Value = null;
        // An expiry one day in the past makes the browser delete its stored copy. This only works
        // because the path set above matches SetCookie's path.
        cookie.Expires = DateTime.Now.AddDays(-1);
        response.Cookies.Add(cookie);
    }
    #endregion

    /// <summary>
    /// 清除所有的 Cookies
    /// </summary>
    /// <param name="response"></param>
    public static void RemoveAllPosCookies(System.Web.HttpResponseBase response)
    {
        // Each call appends an expired cookie, so all eleven names are cleared in one response
        // whether or not the browser held them.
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
        RemoveCookie(response, CookieConstant.RunDate);
    }

    #region 获取指定Cookie值
    /// <summary>
    /// 获取指定Cookie值
    /// </summary>
    /// <param name="cookiename"></param>
    /// <returns></returns>
    public static string GetCookie(System.Web.HttpRequestBase request,string cookiename)
    {
        // A missing cookie yields string.Empty, never null. A present value is URL-decoded, so a
        // stored "a%20b" comes back as "a b".
        HttpCookie cookie = request.Cookies[cookiename];
        if (cookie == null)
            return string.Empty;
        else
            return HttpUtility.UrlDecode(cookie.Value);
    }
    #endregion

    /// <summary> 
    /// 获取 Cookie 值 UserId 
    /// </summary> 
    /// <returns></returns> 
    public static string GetCookie_UserId(System.Web.HttpRequestBase request)
    {
        return GetCookie(request, CookieConstant.UserId);
    }
    /// <summary> 
    /// 获取 Cookie 值 UserCode 
    /// </summary> 
    /// <returns></returns> 
    public static string GetCookie_UserCode(System.Web.HttpRequestBase request)
    {
        return GetCookie(request, CookieConstant.UserCode);
    }

    /// <summary> 
    /// 获取 Cookie 值 UserName 
    /// </summary> 
    /// <returns></returns> 
    public static string GetCookie_UserName(System.Web.HttpRequestBase request)
    {
        return GetCookie(request, CookieConstant.UserName);
    }

    /// <summary> 
    /// 获取 Cookie 值 OrgCode 
    /// </summary> 
    /// <returns></returns> 
    public static string GetCookie_OrgCode(System.Web.HttpRequestBase request)
    {
        // CookieConstant.OrgCode is not among the names RemoveAllPosCookies expires, so this value
        // survives that call.
        return GetCookie(request, CookieConstant.OrgCode);
    }

    /// <summary> 
    /// 获取 Cookie 值 OrgName 
    /// </summary> 
    /// <returns></returns> 
    public static string GetCookie_OrgName(System.Web.HttpRequestBase request)
    {
        return GetCookie(request, CookieConstant.OrgName);
    }

    /// <summary> 
    /// 获取 Cookie 值 InOrgCode 
    /// </summary> 
    /// <returns></returns> 
    public static string GetCookie_InOrgCode(System.Web.HttpRequestBase request)
    {
        return GetCookie(request, CookieConstant.InOrgCode);
    }

    /// <summary>  
    /// 获取 Cookie 值 ZbOrgCode 
    /// </summary> 
    /// <returns></returns> 
    public static string GetCookie_ZbOrgCode(System.Web.HttpRequestBase request)
    {
        return GetCookie(request, CookieConstant.ZbOrgCode);
    }
    /// <summary> 
    /// 获取 Cookie 值 OrgYwStatus 
    /// </summary> 
    /// <returns></returns> 
    public static string GetCookie_OrgStatus(System.Web.HttpRequestBase request)
    {
        // Despite the method name, this reads the cookie named by CookieConstant.OrgYwStatus.
        return GetCookie(request, CookieConstant.OrgYwStatus);
    }
    /// <summary> 
    /// 获取 Cookie 值 PosNo 
    /// </summary> 
    /// <returns></returns> 
    public static string GetCookie_PosNo(System.Web.HttpRequestBase request)
    {
        return GetCookie(request, CookieConstant.PosNo);
    }

    /// <summary> 
    /// 获取 Cookie 值 OrgType
    /// </summary> 
    /// <returns></returns> 
    public static string GetCookie_OrgType(System.Web.HttpRequestBase request)
    {
        return GetCookie(request, CookieConstant.OrgType);
    }
}
}
