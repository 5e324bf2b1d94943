/*
 * Three lightweight pages that answer client-side requests with a bare response body instead of a
 * rendered form. RangeAdapter reads the session user and the query values, picks a RangeDA lookup
 * by module name and scope code, and writes back the string it returns. CUSTOMERNAMEGIDAdapter
 * either resolves a client GID from its short name or checks whether a field value is already held
 * by another active client, writing an empty string when there is no clash. CNTRNOAdapter builds
 * an XML option list of container numbers for a bsno value, parses it in GetDoc and writes it as
 * text/xml. The pages share no state, and each request fills its own fields in Page_Load.
 */
using System;
using System.Data;
using System.Text;
using System.Xml;
using CalbeRo.EntityDA;
using CalbeRo.Models;
using System.Web.Configuration;

namespace CalbeRo.FeeCodes
{
    /// <summary>
    /// Each request runs Page_Load once. Session values identify the user, query values choose the
    /// lookup, and whatever string ends up in strPortName is written raw. The class derives from
    /// Page rather than PageBase, so no cookie-based session restore happens here, and a missing
    /// USERID goes straight to the error page.
    /// </summary>
    public class RangeAdapter : System.Web.UI.Page
    {
        /// <summary>
        /// Holds the trimmed session USERID. Nearly every RangeDA call below is keyed on it; only
        /// modWmsList uses other session values instead.
        /// </summary>
        public string strUserID;
        /// <summary>
        /// Defaults to an empty string, so the lookups still run with "" when the strGID query
        /// value is absent.
        /// </summary>
        private string strGID = "";
        /// <summary>
        /// Scope code from the query. It is compared after Trim against "1", "2" and "3", which
        /// pick the lookup methods whose names end in Company, DEPT and Person.
        /// </summary>
        private string RangeID = "";
        /// <summary>
        /// Module key that selects the branch. It is compared exactly, with no trimming or case
        /// folding, so a value with a trailing space matches no branch.
        /// </summary>
        private string RangeName = "";
        /// <summary>
        /// Response body; it stays empty when no module or scope branch matches.
        /// </summary>
        private string strPortName = "";
        /// <summary>
        /// A new RangeDA is created with each page instance, so every request uses its own.
        /// </summary>
        private RangeDA RangeDA = new RangeDA();
        /// <summary>
        /// These three session values stay null when their keys are missing, and only the
        /// modWmsList and modWmsOutList branches read them.
        /// </summary>
        private string strCompanyID;
        private string strShowName;
        private string strDeptName;
        protected void Page_Load(object sender, EventArgs e)
        {
            // USERID is required because every branch calls strUserID.Trim(); without it the
            // request is handed to the error page.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");

                // Keeps the rest of Page_Load from running without a user.
                return;
            }

            // Optional session values; they are consumed only by the Wms list branches, which pass
            // names and company ids instead of the user id.
            if (Session["SHOWNAME"] != null)
            {
                strShowName = Session["SHOWNAME"].ToString();
            }
            if (Session["COMPANYID"] != null)
            {
                strCompanyID = Session["COMPANYID"].ToString();
            }
            if (Session["DEPTNAME"] != null)
            {
                strDeptName = Session["DEPTNAME"].ToString();
            }

            // Query values are copied as given; strGID is never trimmed, while RangeID is trimmed
            // at each comparison.
            if (Request.QueryString["strGID"] != null)
            {
                strGID = Request.QueryString["strGID"].ToString();
            }
            if (Request.QueryString["RangeID"] != null)
            {
                RangeID = Request.QueryString["RangeID"].ToString();
            }
            if (Request.QueryString["RangeName"] != null)
            {
                // Encodes and decodes the value through UTF-16. The result is the query-string
                // text itself, except that any unpaired surrogate is replaced by a substitution
                // character.
                UnicodeEncoding CD = new UnicodeEncoding();

                RangeName = CD.GetString(CD.GetBytes(Request.QueryString["RangeName"].ToString()));
            }

            #region 交换单位控制
            // modExchangesUnit has only the company ("1") and person ("3") scopes; RangeID "2" or
            // any other value leaves the response empty.
            if (RangeName == "modExchangesUnit")
            {
                if (RangeID.Trim() == "1")
                {
                    // For scopes that do call a lookup, the lookup's return value becomes the
                    // whole response body.
                    strPortName = RangeDA.GetUnitCompany(strUserID.Trim(), strGID);
                }
                else if (RangeID.Trim() == "3")
                {
                    strPortName = RangeDA.GetUnitPerson(strUserID.Trim(), strGID);
                }

            }

            #endregion
            #region 商务中心询价
            else if (RangeName == "modSeaeOrderList")
            {
                // The order list and the order audit branch that follows resolve through the same
                // three GetCrmSeaeOrder lookups. Both module keys therefore return identical
                // results for the same user, strGID and scope.
                if (RangeID.Trim() == "1")
                {
                    strPortName = RangeDA.GetCrmSeaeOrderCompany(strUserID.Trim(), strGID);
                }
                else if (RangeID.Trim() == "2")
                {
                    strPortName = RangeDA.GetCrmSeaeOrderDEPT(strUserID.Trim(), strGID);
                }
                else if (RangeID.Trim() == "3")
                {
                    strPortName = RangeDA.GetCrmSeaeOrderPerson(strUserID.Trim(), strGID);
                }
            }
            else if (RangeName == "modSeaeOrderAudit")
            {
                if (RangeID.Trim() == "1")
                {
                    strPortName = RangeDA.GetCrmSeaeOrderCompany(strUserID.Trim(), strGID);
                }
                else if (RangeID.Trim() == "2")
                {
                    strPortName = RangeDA.GetCrmSeaeOrderDEPT(strUserID.Trim(), strGID);
                }
                else if (RangeID.Trim() == "3")
                {
                    strPortName = RangeDA.GetCrmSeaeOrderPerson(strUserID.Trim(), strGID);
                }
            }
            else if (RangeName == "modOrderManagement")
            {
                if (RangeID.Trim() == "1")
                {
                    strPortName = RangeDA.GetOrderManagementCompany(strUserID.Trim(), strGID);
                }
                else if (RangeID.Trim() == "2")
                {
                    strPortName = RangeDA.GetOrderManagementDEPT(strUserID.Trim(), strGID);
                }
                else if (RangeID.Trim() == "3")
                {
                    strPortName = RangeDA.GetOrderManagementPerson(strUserID.Trim(), strGID);
                }
            }
            #endregion
            #region 打开集拼货物
            else if (RangeName == "openSeaeInfoLock")
            {
                // This branch and the two OpenZenmerioInfo branches after it follow the same
                // pattern, each with its own lookup per scope. An unmatched scope code falls
                // through to an empty body.
                if (RangeID.Trim() == "1")
                {
                    strPortName = RangeDA.OpenSeaeInfoLockPartCompany(strUserID.Trim(), strGID);
                }
                else if (RangeID.Trim() == "2")
                {
                    strPortName = RangeDA.OpenSeaeInfoLockDepartment(strUserID.Trim(), strGID);
                }
                else if (RangeID.Trim() == "3")
                {
                    strPortName = RangeDA.OpenSeaeInfoLockPerson(strUserID.Trim(), strGID);
                }
            }
            #endregion
            #region 打开整柜货物
            else if (RangeName == "openZenmerioInfoLock")
            {
                if (RangeID.Trim() == "1")
                {
                    strPortName = RangeDA.OpenZenmerioInfoLockPartCompany(strUserID.Trim(), strGID);
                }
                else if (RangeID.Trim() == "2")
                {
                    strPortName = RangeDA.OpenZenmerioInfoLockDepartment(strUserID.Trim(), strGID);
                }
                else if (RangeID.Trim() == "3")
                {
                    strPortName = RangeDA.OpenZenmerioInfoLockPerson(strUserID.Trim(), strGID);
                }
            }
            else if (RangeName == "openZenmerioInfoUnLock")
            {
                // Unlock has its own three lookups, separate from the lock branch above, even
                // though it uses the same scope codes.
                if (RangeID.Trim() == "1")
                {
                    strPortName = RangeDA.OpenZenmerioInfoUnLockPartCompany(strUserID.Trim(), strGID);
                }
                else if (RangeID.Trim() == "2")
                {
                    strPortName = RangeDA.OpenZenmerioInfoUnLockDepartment(strUserID.Trim(), strGID);
                }
                else if (RangeID.Trim() == "3")
                {
                    strPortName = RangeDA.OpenZenmerioInfoUnLockPerson(strUserID.Trim(), strGID);
                }
            }
            #endregion

            #region 海运出口订舱单
            else if (RangeName == "modSeaExportInfoBlissuelist")
            {
                // The list branch here and the select branch below each map the three scopes to
                // their own Blissue lookups.
                if (RangeID.Trim() == "1")
                {
                    strPortName = RangeDA.GetBlissueListCompany(strUserID.Trim(), strGID);
                }
                else if (RangeID.Trim() == "2")
                {
                    strPortName = RangeDA.GetBlissueListDEPT(strUserID.Trim(), strGID);
                }
                else if (RangeID.Trim() == "3")
                {
                    strPortName = RangeDA.GetBlissueListPerson(strUserID.Trim(), strGID);
                }
            }
            else if (RangeName == "modSeaExportInfoBlissueSelect")
            {
                if (RangeID.Trim() == "1")
                {
                    strPortName = RangeDA.GetBlissueSelectCompany(strUserID.Trim(), strGID);
                }
                else if (RangeID.Trim() == "2")
                {
                    strPortName = RangeDA.GetBlissueSelectDEPT(strUserID.Trim(), strGID);
                }
                else if (RangeID.Trim() == "3")
                {
                    strPortName = RangeDA.GetBlissueSelectPerson(strUserID.Trim(), strGID);
                }
            }

            #endregion

            #region 进口委托
            else if (RangeName == "modSeaImportList")
            {
                // Import list follows the same scheme: scope codes 1 to 3 each map to a
                // GetSeaImportList lookup.
                if (RangeID.Trim() == "1")
                {
                    strPortName = RangeDA.GetSeaImportListCompany(strUserID.Trim(), strGID);
                }
                else if (RangeID.Trim() == "2")
                {
                    strPortName = RangeDA.GetSeaImportListDEPT(strUserID.Trim(), strGID);
                }
                else if (RangeID.Trim() == "3")
                {
                    strPortName = RangeDA.GetSeaImportListPerson(strUserID.Trim(), strGID);
                }
            }

            #endregion
            else if (RangeName == "modEBPricequeryLogList")
            {
                if (RangeID.Trim() == "1")
                {
                    strPortName = RangeDA.GetEBPricequeryLogListCompany(strUserID.Trim(), strGID);
                }
                else if (RangeID.Trim() == "2")
                {
                    strPortName = RangeDA.GetEBPricequeryLogListDEPT(strUserID.Trim(), strGID);
                }
                else if (RangeID.Trim() == "3")
                {
                    strPortName = RangeDA.GetEBPricequeryLogListPerson(strUserID.Trim(), strGID);
                }
            }
            else if (RangeName == "modCrmPriceCarrierList")
            {
                // modCrmPriceCarrierList and modCrmPriceCarrierSellList below call the same
                // GetCrmPriceCarrierList methods, so the two module keys give identical output.
                if (RangeID.Trim() == "1")
                {
                    strPortName = RangeDA.GetCrmPriceCarrierListCompany(strUserID.Trim(), strGID);
                }
                else if (RangeID.Trim() == "2")
                {
                    strPortName = RangeDA.GetCrmPriceCarrierListDEPT(strUserID.Trim(), strGID);
                }
                else if (RangeID.Trim() == "3")
                {
                    strPortName = RangeDA.GetCrmPriceCarrierListPerson(strUserID.Trim(), strGID);
                }
            }

            else if (RangeName == "modCrmPriceCarrierSellList")
            {
                if (RangeID.Trim() == "1")
                {
                    strPortName = RangeDA.GetCrmPriceCarrierListCompany(strUserID.Trim(), strGID);
                }
                else if (RangeID.Trim() == "2")
                {
                    strPortName = RangeDA.GetCrmPriceCarrierListDEPT(strUserID.Trim(), strGID);
                }
                else if (RangeID.Trim() == "3")
                {
                    strPortName = RangeDA.GetCrmPriceCarrierListPerson(strUserID.Trim(), strGID);
                }
            }
            else if (RangeName == "modWmsFeeLock")
            {
                // Unlike the branches above, the fee modules ignore the RangeID query value. They
                // read the user's stored range for this module key, so the scope comes from that
                // setting and not from the URL.
                string strOperaterange = RangeDA.GetOPERATERANGE(strUserID.Trim(), "modWmsFeeLock");
                // A range of "0" yields the literal text all instead of a lookup result; "4" and
                // any other unmatched range yield an empty body. For example, a stored range of "
                // 2 " trims to "2" and calls GetWmsFeeLockDEPT.
                if (strOperaterange.Trim().Equals("0"))
                {
                    strPortName = "all";
                }
                else if (strOperaterange.Trim() == "1")
                {
                    strPortName = RangeDA.GetWmsFeeLockCompany(strUserID.Trim(), strGID);
                }
                else if (strOperaterange.Trim() == "2")
                {
                    strPortName = RangeDA.GetWmsFeeLockDEPT(strUserID.Trim(), strGID);
                }
                else if (strOperaterange.Trim() == "3")
                {
                    strPortName = RangeDA.GetWmsFeeLockPerson(strUserID.Trim(), strGID);
                }
                else if (strOperaterange.Trim() == "4")
                {
                    strPortName = "";
                }
                else
                {
                    strPortName = "";
                }
            }
            else if (RangeName == "modWmsFeeRejected")
            {
                // Uses the same range handling as modWmsFeeLock, but the range is read under the
                // modWmsFeeRejected key and the FeeRejected lookups are called.
                string strOperaterange = RangeDA.GetOPERATERANGE(strUserID.Trim(), "modWmsFeeRejected");
                if (strOperaterange.Trim().Equals("0"))
                {
                    strPortName = "all";
                }
                else if (strOperaterange.Trim() == "1")
                {
                    strPortName = RangeDA.GetWmsFeeRejectedCompany(strUserID.Trim(), strGID);
                }
                else if (strOperaterange.Trim() == "2")
                {
                    strPortName = RangeDA.GetWmsFeeRejectedDEPT(strUserID.Trim(), strGID);
                }
                else if (strOperaterange.Trim() == "3")
                {
                    strPortName = RangeDA.GetWmsFeeRejectedPerson(strUserID.Trim(), strGID);
                }
                else if (strOperaterange.Trim() == "4")
                {
                    strPortName = "";
                }
                else
                {
                    strPortName = "";
                }
            }
            else if (RangeName == "modCRMClientList")
            {
                // The client list has no department scope, so RangeID "2" leaves the body empty.
                if (RangeID.Trim() == "1")
                {
                    strPortName = RangeDA.GetCRMClientListCompany(strUserID.Trim(), strGID);
                }
                else if (RangeID.Trim() == "3")
                {
                    strPortName = RangeDA.GetCRMClientListPerson(strUserID.Trim(), strGID);
                }
            }
            else if (RangeName == "modWmsList")
            {
                // The Wms list lookups are keyed on the session company id, department name and
                // show name rather than the user id. Any of these is null if its session key was
                // missing.
                if (RangeID.Trim() == "1")
                {
                    strPortName = RangeDA.GetWmsListCompany(strCompanyID, strGID);
                }
                else if (RangeID.Trim() == "2")
                {
                    // Department scope passes the show name as the last argument, whereas the
                    // out-list branch below passes the user id in that position.
                    strPortName = RangeDA.GetWmsListDEPT(strDeptName, strGID, strCompanyID, strShowName);
                }
                else if (RangeID.Trim() == "3")
                {
                    strPortName = RangeDA.GetWmsListPerson(strShowName, strGID, strCompanyID);
                }
            }
            else if (RangeName == "modWmsOutList")
            {
                if (RangeID.Trim() == "1")
                {
                    strPortName = RangeDA.GetWmsOutListCompany(strCompanyID, strGID);
                }
                else if (RangeID.Trim() == "2")
                {
                    // strUserID is passed here without the Trim call the other branches apply.
                    strPortName = RangeDA.GetWmsOutListDEPT(strDeptName, strGID, strCompanyID, strUserID);
                }
                else if (RangeID.Trim() == "3")
                {
                    strPortName = RangeDA.GetWmsOutListPerson(strUserID, strGID, strCompanyID);
                }
            }
            // Written as plain text with no encoding; an unmatched module or scope writes an empty
            // string.
            Response.Write(strPortName);
        }

    }

    /// <summary>
    /// Handles two kinds of request, chosen by the handle query value: resolving a GID from a short
    /// name, and duplicate checks on client fields. A request without handle gets an empty body.
    /// </summary>
    public class CUSTOMERNAMEGIDAdapter : System.Web.UI.Page
    {
        /// <summary>
        /// Filled from CUSTOMERNAME. The gid handle matches it against SHORTNAME, while the opname
        /// handle matches it against DESCRIPTION.
        /// </summary>
        private string strSHORTNAME = "";
        private string strCodename = "";
        private string strShortname = "";
        private string strLoginname = "";
        /// <summary>
        /// GID of the record being edited; a duplicate check ignores any match whose trimmed GID
        /// equals this value.
        /// </summary>
        private string strGID = "";
        private string strPortName = "";
        private string strLoginname2 = "";
        private string strEMAIL = "";
        private string strDESCRIPTION = "";

        /// <summary>
        /// Doubles single quotes so the value stays inside a quoted SQL literal, and maps null to
        /// an empty string. For example, a'b becomes a''b, giving SHORTNAME='a''b'.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Every parameter read and every lookup sits under this check, so without handle the
            // response is always empty.
            if (Request.QueryString["handle"] != null)
            {
                if (Request.QueryString["CUSTOMERNAME"] != null)
                {
                    UnicodeEncoding CD = new UnicodeEncoding();

                    // Uses the same UTF-16 encode and decode as the other text parameters; the
                    // text comes back unchanged apart from unpaired surrogates.
                    strSHORTNAME = CD.GetString(CD.GetBytes(Request.QueryString["CUSTOMERNAME"].ToString()));//客户简称
                }

                // gid is copied without that round trip and without trimming; the comparisons
                // below trim it.
                if (Request.QueryString["gid"] != null)
                {
                    UnicodeEncoding CD = new UnicodeEncoding();
                    strGID = Request.QueryString["gid"].ToString();
                } 
                if (Request.QueryString["codename"] != null)
                {
                    UnicodeEncoding CD = new UnicodeEncoding();
                    strCodename = CD.GetString(CD.GetBytes(Request.QueryString["codename"].ToString()));
                } 
                if (Request.QueryString["shortname"] != null)
                {
                    UnicodeEncoding CD = new UnicodeEncoding();
                    strShortname = CD.GetString(CD.GetBytes(Request.QueryString["shortname"].ToString()));
                }
                if (Request.QueryString["loginname"] != null)
                {
                    UnicodeEncoding CD = new UnicodeEncoding();
                    strLoginname = CD.GetString(CD.GetBytes(Request.QueryString["loginname"].ToString()));
                }
                if (Request.QueryString["loginname2"] != null)
                {
                    UnicodeEncoding CD = new UnicodeEncoding();
                    strLoginname2 = CD.GetString(CD.GetBytes(Request.QueryString["loginname2"].ToString()));
                }
                if (Request.QueryString["email"] != null)
                {
                    UnicodeEncoding CD = new UnicodeEncoding();
                    strEMAIL = CD.GetString(CD.GetBytes(Request.QueryString["email"].ToString()));
                }
                if (Request.QueryString["description"] != null)
                {
                    UnicodeEncoding CD = new UnicodeEncoding();
                    strDESCRIPTION = CD.GetString(CD.GetBytes(Request.QueryString["description"].ToString()));
                }

                string strHandle = Request.QueryString["handle"].ToString().Trim();
                // Each handle value is compared exactly after Trim, so case must match; an unknown
                // handle writes an empty body.
                if (strHandle.Trim() == "gid")
                {
                    // The literal text null is treated like a missing name: no lookup runs and the
                    // body stays empty.
                    if (strSHORTNAME != "" && strSHORTNAME != "null")
                    {
                        T_ALL_DA da = new T_ALL_DA();

                        // Returns the GID column of the active client (ISSTOP=0) with this short
                        // name, as produced by GetStrSQL.
                        strPortName = da.GetStrSQL("GID", "select GID from info_client where SHORTNAME='" + SqlText(strSHORTNAME) + "' and ISSTOP=0");
                    }
                }
                else if (strHandle.Trim() == "opname")
                {
                    T_ALL_DA da = new T_ALL_DA();
                    // opname checks CUSTOMERNAME's value against DESCRIPTION, the same column that
                    // the description handle checks with its own parameter.
                    DataSet ds = da.GetAllSQL("select * from info_client where DESCRIPTION='" + SqlText(strSHORTNAME) + "' and ISSTOP=0");
                    if (ds != null)
                    {
                        // Only the first returned row is examined. When several rows match, the
                        // row order from the query decides which GID is compared.
                        if (ds.Tables[0].Rows.Count > 0)
                        {
                            string strGidTemp = ds.Tables[0].Rows[0]["GID"].ToString();
                            // A match on the record's own GID is not a clash. For example, with
                            // gid=G1 and a first row whose GID is G1, the body is empty; if that
                            // row's GID is G2, the body is its OPNAME.
                            if (strGidTemp.Trim() == strGID.Trim())
                            {
                                strPortName = "";
                            }
                            else
                            {
                                strPortName = ds.Tables[0].Rows[0]["OPNAME"].ToString();
                                // An empty OPNAME is replaced by a fixed fallback name, so the
                                // client still receives non-empty text that signals a clash.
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
                else if (strHandle.Trim() == "codename")
                {
                    T_ALL_DA da = new T_ALL_DA();
                    // The remaining handles repeat the opname pattern on their own column. The
                    // body is empty when the value is free or held by this record; otherwise it is
                    // the first row's OPNAME, or the fallback name.
                    DataSet ds = da.GetAllSQL("select * from info_client where codename='" + SqlText(strCodename) + "' and ISSTOP=0");
                    if (ds != null)
                    {
                        if (ds.Tables[0].Rows.Count > 0)
                        {
                            string strGidTemp = ds.Tables[0].Rows[0]["GID"].ToString();
                            if (strGidTemp.Trim() == strGID.Trim())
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
                else if (strHandle.Trim() == "shortname")
                {
                    T_ALL_DA da = new T_ALL_DA();
                    DataSet ds = da.GetAllSQL("select * from info_client where shortname='" + SqlText(strShortname) + "' and ISSTOP=0");
                    if (ds != null)
                    {
                        if (ds.Tables[0].Rows.Count > 0)
                        {
                            string strGidTemp = ds.Tables[0].Rows[0]["GID"].ToString();
                            if (strGidTemp.Trim() == strGID.Trim())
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
                else if (strHandle.Trim() == "loginname")
                {
                    T_ALL_DA da = new T_ALL_DA();
                    DataSet ds = da.GetAllSQL("select * from info_client where loginname='" + SqlText(strLoginname) + "' and ISSTOP=0");
                    if (ds != null)
                    {
                        if (ds.Tables[0].Rows.Count > 0)
                        {
                            string strGidTemp = ds.Tables[0].Rows[0]["GID"].ToString();
                            if (strGidTemp.Trim() == strGID.Trim())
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
                else if (strHandle.Trim() == "loginname2")
                {
                    T_ALL_DA da = new T_ALL_DA();
                    // loginname2 checks the same loginname column as the loginname handle, but
                    // uses the value from the separate loginname2 parameter.
                    DataSet ds = da.GetAllSQL("select * from info_client where loginname='" + SqlText(strLoginname2) + "' and ISSTOP=0");
                    if (ds != null)
                    {
                        if (ds.Tables[0].Rows.Count > 0)
                        {
                            string strGidTemp = ds.Tables[0].Rows[0]["GID"].ToString();
                            if (strGidTemp.Trim() == strGID.Trim())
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
                else if (strHandle.Trim() == "email")
                {
                    T_ALL_DA da = new T_ALL_DA();
                    DataSet ds = da.GetAllSQL("select * from info_client where email='" + SqlText(strEMAIL) + "' and ISSTOP=0");
                    if (ds != null)
                    {
                        if (ds.Tables[0].Rows.Count > 0)
                        {
                            string strGidTemp = ds.Tables[0].Rows[0]["GID"].ToString();
                            if (strGidTemp.Trim() == strGID.Trim())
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
                else if (strHandle.Trim() == "description")
                {
                    T_ALL_DA da = new T_ALL_DA();
                    DataSet ds = da.GetAllSQL("select * from info_client where DESCRIPTION='" + SqlText(strDESCRIPTION) + "' and ISSTOP=0");
                    if (ds != null)
                    {
                        if (ds.Tables[0].Rows.Count > 0)
                        {
                            string strGidTemp = ds.Tables[0].Rows[0]["GID"].ToString();
                            if (strGidTemp.Trim() == strGID.Trim())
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
            // Written raw; the body stays empty when handle is missing or unknown, or when GID
            // resolution is skipped.
            Response.Write(strPortName);
        }
    }

    /// <summary>
    /// Builds an XML list of container numbers for one request and writes it as text/xml. All
    /// fields are filled from the query in Page_Load before GetDoc runs.
    /// </summary>
    public class CNTRNOAdapter : System.Web.UI.Page
    {
        /// <summary>
        /// Read from the mask query value. Only its presence matters: any non-empty value turns on
        /// the database lookup.
        /// </summary>
        private string strMark;
        private string strPos;
        /// <summary>
        /// Zero unless pos is given; any non-zero value adds add="true" to the root element.
        /// </summary>
        private int iPos = 0;
        private string strBsno;

        private static string SqlText(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Only the first GET builds the list; a postback writes nothing from this handler.
            if (!IsPostBack)
            {
                string s = Request.Url.ToString();

                if (Request.QueryString["mask"] != null)
                {
                    strMark = Request.QueryString["mask"].ToString();
                }
                if (Request.QueryString["pos"] != null)
                {
                    strPos = Request.QueryString["pos"].ToString();
                    // int.Parse throws FormatException for a non-numeric pos and OverflowException
                    // outside the Int32 range, so such a request fails before any XML is built.
                    iPos = int.Parse(strPos);
                }
                if (Request.QueryString["bsno"] != null)
                {
                    strBsno = Request.QueryString["bsno"].ToString();
                }
                // GetDoc must run after the fields above are set, because BuildXML reads them.
                XmlDocument doc = GetDoc();
                // The content type is set before the write, so the body is delivered as XML text.
                Response.ContentType = "text/xml";
                Response.Write(doc.OuterXml.ToString());
            }
        }

        /// <summary>
        /// Produces the raw XML text: the container options come first, and one empty option always
        /// closes the list.
        /// </summary>
        public string BuildXML()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("<?xml version=\"1.0\" ?>");
            // For example, pos=0 gives <complete>, while pos=3 gives <complete add="true">.
            sb.AppendFormat("<complete{0}>", (iPos == 0) ? string.Empty : " add=\"true\"");
            // Without mask, the list contains only the trailing empty option.
            if (!string.IsNullOrEmpty(strMark))
            {
                #region 出库提单
                string strSQL = "";

                //插入查询实重，实体积时用op_ctn查，客户下订单，集装箱实重槽纪录应该存在ctnno
                strSQL = "select * from op_ctn where bsno in ('" + SqlText(strBsno) + "') order by CNTRNO";
                T_ALL_DA da = new T_ALL_DA();
                // A null DataSet skips the loop, leaving only the closing empty option.
                DataSet ds = da.GetAllSQL(strSQL);
                if (ds != null)
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        // Blank or whitespace-only container numbers are skipped. Repeated numbers
                        // are written once per matching row, in CNTRNO order.
                        if (dr["CNTRNO"].ToString().Trim() != "")
                        {
                            // The option's value and its displayed text are both the trimmed
                            // container number.
                            sb.AppendFormat("<option value=\"{0}\">{1}</option>", dr["CNTRNO"].ToString().Trim(), dr["CNTRNO"].ToString().Trim());
                        }
                    }
                }
                #endregion
            }
            // Written even when the query returns no rows, so the root element always has at least
            // one option.
            sb.AppendFormat("<option value=\"{0}\">{1}</option>", "", ""); //最后一个空值
            sb.Append("</complete>");
            // Every ampersand in the finished text becomes &amp;, so container numbers containing
            // & still parse. For example, A&B is written as A&amp;B in both the value attribute
            // and the text.
            return sb.ToString().Replace("&", "&amp;");

        }
        /// <summary>
        /// Parses BuildXML's text. A parse failure is swallowed and an empty XmlDocument is
        /// returned; its OuterXml is an empty string, so the client receives an empty text/xml
        /// body.
        /// </summary>
        public XmlDocument GetDoc()
        {
            XmlDocument xDoc = new XmlDocument();
            string xml = BuildXML();

            try
            {
                xDoc.LoadXml(xml);
            }
            catch (Exception)
            {
            }

            return xDoc;
        }
    }
}
