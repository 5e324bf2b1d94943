/*
 * Checks whether a client code name, short name or description is already held by another
 * crm_info_client record. The handle value picks which field is looked up, and gid names the
 * record being edited so that its own match is not reported. The plain-text reply is empty when
 * there is no conflict, otherwise the OPNAME of the first matching row, or 系统管理员 when that OPNAME
 * is blank. A request without handle, or with an unrecognised handle, gets an empty reply.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using CalbeRo.EntityDA;
using System.Text;

namespace CalbeRo.FeeCodes
{
    public partial class CRMClientInfoAdapter : System.Web.UI.Page
    {
        /// <summary>
        /// Absent query values stay as empty strings, so the lookups and GID comparisons run
        /// against "" rather than null.
        /// </summary>
        string strCodename = "";
        string strShortname = "";
        string strGID = "";
        string strPortName = "";
        /// <summary>
        /// Becomes the whole response body; it stays empty unless a conflicting record is found.
        /// </summary>
        string strDESCRIPTION = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request.QueryString["handle"] != null)
            {
                
                System.Text.UnicodeEncoding unicode = new System.Text.UnicodeEncoding();

                if (Request.QueryString["gid"] != null)
                {
                    unicode = new System.Text.UnicodeEncoding();
                    // Kept untrimmed here; it is trimmed only when compared with the matched row's
                    // GID.
                    strGID = Request.QueryString["gid"].ToString();
                }
                if (Request.QueryString["codename"] != null)
                {
                    unicode = new System.Text.UnicodeEncoding();
                    strCodename = unicode.GetString(unicode.GetBytes(Request.QueryString["codename"].ToString()));
                }
                if (Request.QueryString["shortname"] != null)
                {                   
                    unicode = new System.Text.UnicodeEncoding();
                    strShortname = unicode.GetString(unicode.GetBytes(Request.QueryString["shortname"].ToString()));                   
                }
                if (Request.QueryString["description"] != null)
                {
                    unicode = new System.Text.UnicodeEncoding();
                    strDESCRIPTION = unicode.GetString(unicode.GetBytes(Request.QueryString["description"].ToString()));

                }
                // Compared case-sensitively, so only the exact values codename, shortname and
                // description run a lookup.
                string strName = Request.QueryString["handle"].ToString().Trim();
                if (strName.Trim() == "codename")
                {
                    T_ALL_DA oHelpDA = new T_ALL_DA();
                    // Quotes are doubled so the value stays inside the SQL literal, e.g. A'B
                    // becomes A''B; the match is exact equality.
                    DataSet ds = oHelpDA.GetAllSQL("select * from crm_info_client where codename='" + strCodename.Replace("'", "''") + "'");
                    if (ds != null)
                    {
                        if (ds.Tables[0].Rows.Count > 0)
                        {
                            // Only the first matching row is examined. Example: gid=abc and a row
                            // GID of "abc " compare equal after trimming, so the record matches
                            // itself and the reply stays empty.
                            string strGID1 = ds.Tables[0].Rows[0]["GID"].ToString();
                            if (strGID1.Trim() == strGID.Trim())
                            {
                                strPortName = "";
                            }
                            else
                            {
                                // A NULL OPNAME reads as "" through ToString, so it also falls
                                // back to 系统管理员.
                                strPortName = ds.Tables[0].Rows[0]["OPNAME"].ToString();
                                if (strPortName == "")
                                {
                                    strPortName = "系统管理员";
                                }
                               
                            }

                        }
                        else
                        {
                            strPortName = "";
                        }
                    }
                    else
                    {
                        strPortName = "";
                    }
                }

                else if (strName.Trim() == "shortname")
                {
                    T_ALL_DA oHelpDA = new T_ALL_DA();
                    // Same check as for codename, on the shortname column with the same quote
                    // doubling and first-row rule.
                    DataSet ds = oHelpDA.GetAllSQL("select * from crm_info_client where shortname='" + strShortname.Replace("'", "''") + "'");
                    if (ds != null)
                    {
                        if (ds.Tables[0].Rows.Count > 0)
                        {
                            string strGID1 = ds.Tables[0].Rows[0]["GID"].ToString();
                            // The record being edited may keep its own short name, so matching
                            // GIDs produce no conflict.
                            if (strGID1.Trim() == strGID.Trim())
                            {
                                strPortName = "";
                            }
                            else
                            {
                                strPortName = ds.Tables[0].Rows[0]["OPNAME"].ToString();
                                if (strPortName == "")
                                {
                                    strPortName = "系统管理员";
                                }
                            }

                        }
                        else
                        {
                            strPortName = "";
                        }
                    }
                    else
                    {
                        strPortName = "";
                    }
                }
                else if (strName.Trim() == "description")
                {
                    T_ALL_DA oHelpDA = new T_ALL_DA();
                    // Same check again, on the DESCRIPTION column.
                    DataSet ds = oHelpDA.GetAllSQL("select * from crm_info_client where DESCRIPTION='" + strDESCRIPTION.Replace("'", "''") + "'");
                    if (ds != null)
                    {
                        if (ds.Tables[0].Rows.Count > 0)
                        {
                            string strGID1 = ds.Tables[0].Rows[0]["GID"].ToString();
                            // A matching GID means the description belongs to the record itself,
                            // not a clash.
                            if (strGID1.Trim() == strGID.Trim())
                            {
                                strPortName = "";
                            }
                            else
                            {
                                strPortName = ds.Tables[0].Rows[0]["OPNAME"].ToString();
                                if (strPortName == "")
                                {
                                    strPortName = "系统管理员";
                                }
                            }

                        }
                        else
                        {
                            strPortName = "";
                        }
                    }
                    else
                    {
                        strPortName = "";
                    }
                }
            }
            // Always written, even without handle, so the caller always receives a plain-text
            // body, possibly empty.
            Response.ContentType = "text/plain";
            Response.Write(strPortName);          
        }
    }
}
