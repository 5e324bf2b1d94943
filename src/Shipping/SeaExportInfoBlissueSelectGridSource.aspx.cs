/*
 * Serves a grid of records from the VW_OP_BLISSUE view as plain-text answers to query-string
 * requests, with the handle parameter choosing the action. Page_Load requires a session user and
 * turns that user's visible range into an SQL fragment kept in strRange. It also gathers the
 * search fields into the hidsel fragment, and every query the page builds appends both fragments.
 * The handle then picks one action: return the user's saved grid layout as JSON, count the
 * records, return one page of rows reordered to that layout, rename a column header in the layout,
 * or set DElFLAG on chosen records. Layouts are stored as XML; GetSettingXml reads them and
 * GetUserSettingXml writes them, both in the same positional order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml;
using CalbeRo.EntityDA;
using CalbeRo.Models;
namespace CalbeRo.Shipping
{
    public class SeaExportInfoBlissueSelectGridSource : System.Web.UI.Page
    {
        /// <summary>
        /// Trimmed session user ID, set at the start of Page_Load. Every RangeDA and UserSettingDA
        /// lookup in the page keys on it.
        /// </summary>
        public string strUserID = "";
        /// <summary>
        /// Setting type passed with strUserID whenever the user's grid layout is loaded, so every
        /// layout read and write on this page targets the same stored setting.
        /// </summary>
        private string strType = "19";
        private UnicodeEncoding unicode = new UnicodeEncoding();
        /// <summary>
        /// Paging inputs from cur_page and show_page. They stay 0 when the parameter is absent, and
        /// GetLogContent then returns no rows.
        /// </summary>
        private int iCurrentPage;

        private int iShowPage;

        private string strHandle = null;

        private string strOldHeader = null;
        private string strNewHeader = null;
        /// <summary>
        /// SQL condition fragment built from the search fields. Each part begins with " and ", so
        /// it can follow "where 1=1" directly; it is empty when no field was given.
        /// </summary>
        public string hidsel;
        /// <summary>
        /// Search switch taken from the query string, defaulting to "0". Only the value "1" lets
        /// the count and list queries run against real rows.
        /// </summary>
        public string hdsel;

        protected void Page_Load(object sender, EventArgs e)
        {

            // Without a session user the request goes to the error page, and the return keeps the
            // rest of the handler from running with an empty user ID.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }

            // The range code returned for this user decides strRange. "0" adds no filter; "1", "2"
            // and "3" limit BSNO to the company, department or person list from RangeDA; "4" and
            // any other value add "1<0", so every query matches nothing.
            strRange = RangeDA.GetVISIBLERANGE(strUserID.Trim(), "modSeaExportInfoBlissueSelect");
            if (strRange.Trim().Equals("0"))
            {
                strRange = "";
            }
            else if (strRange.Trim().Equals("1"))
            {
                strRange = " and BSNO in(" + RangeDA.GetBlissueSelectCompany(strUserID.Trim()) + ")";
            }
            else if (strRange.Trim().Equals("2"))
            {
                strRange = " and BSNO in(" + RangeDA.GetBlissueSelectDEPT(strUserID.Trim()) + ")";
            }
            else if (strRange.Trim().Equals("3"))
            {
                strRange = " and BSNO in(" + RangeDA.GetBlissueSelectPerson(strUserID.Trim()) + ")";
            }
            else if (strRange.Trim().Equals("4"))
            {
                strRange = " and 1<0";
            }
            else
            {
                strRange = " and 1<0";
            }
            


            if (Request.QueryString["handle"] != null)
            {
                strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();
            }

            if (Request.QueryString["cur_page"] != null)
            {
                // int.Parse throws FormatException when cur_page or show_page is not a whole
                // number, so the client must send digits only.
                iCurrentPage = int.Parse(Request.QueryString["cur_page"].ToString().Trim());
            }

            if (Request.QueryString["show_page"] != null)
            {
                iShowPage = int.Parse(Request.QueryString["show_page"].ToString().Trim());
            }

            hidsel = "";

            string tbNO;
            if (Request.QueryString["tbNO"] != null && Request.QueryString["tbNO"].ToString().Trim() != "")
            {
                tbNO = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["tbNO"].ToString().Trim()))).Replace("'", "''");

                hidsel = hidsel + " and (CUSTNO like '%" + tbNO + "%' or MBLNO like '%" + tbNO + "%' or HBLNO like '%" + tbNO + "%' or ORDERNO like '%" + tbNO + "%')";
            }

            string tbVESSEL;
            if (Request.QueryString["VESSEL"] != null && Request.QueryString["VESSEL"].ToString().Trim() != "")
            {
                tbVESSEL = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["VESSEL"].ToString().Trim()))).Replace("'", "''");

                hidsel = hidsel + " and VESSEL like '%" + tbVESSEL + "%'";
            }

            string tbVOYNO;
            if (Request.QueryString["VOYNO"] != null && Request.QueryString["VOYNO"].ToString().Trim() != "")
            {
                tbVOYNO = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["VOYNO"].ToString().Trim()))).Replace("'", "''");

                hidsel = hidsel + " and VOYNO like '%" + tbVOYNO + "%'";
            }

            string deliveryDate;
            if (Request.QueryString["tbETD"] != null && Request.QueryString["tbETD"].ToString().Trim() != "")
            {
                deliveryDate = Request.QueryString["tbETD"].ToString().Trim();

                // ETD is converted to a yyyy-mm-dd string with style 20 and compared as text. The
                // date fields must therefore use the same format for the >= and <= bounds to order
                // correctly; for example, "2-1" would sort after "10-01".
                hidsel = hidsel + " and convert(char(10),ETD,20)>='" + deliveryDate.Replace("'", "''") + "'";
            }

            string deliveryDate2;

            if (Request.QueryString["tbETD2"] != null && Request.QueryString["tbETD2"].ToString().Trim() != "")
            {
                deliveryDate2 = Request.QueryString["tbETD2"].ToString().Trim();

                hidsel = hidsel + " and convert(char(10),ETD,20)<='" + deliveryDate2.Replace("'", "''") + "'";
            }

            string ddlISSUETYPE;
            if (Request.QueryString["ddlISSUETYPE"] != null && Request.QueryString["ddlISSUETYPE"].ToString().Trim() != "")
            {
                ddlISSUETYPE = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["ddlISSUETYPE"].ToString().Trim())));

                // The value "ALL" from the drop-down means no filter on that column, so no
                // condition is added.
                if (ddlISSUETYPE != "" && ddlISSUETYPE != "ALL")
                {
                    hidsel = hidsel + " and ISSUETYPE='" + ddlISSUETYPE.Replace("'", "''") + "'";
                }
            }

            string ddlBLSTATUS;
            if (Request.QueryString["ddlBLSTATUS"] != null && Request.QueryString["ddlBLSTATUS"].ToString().Trim() != "")
            {
                ddlBLSTATUS = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["ddlBLSTATUS"].ToString().Trim())));

                if (ddlBLSTATUS != "" && ddlBLSTATUS != "ALL")
                {
                    hidsel = hidsel + " and BLSTATUS='" + ddlBLSTATUS.Replace("'", "''") + "'";
                }
            }

            hdsel = "0";
            if (Request.QueryString["hdsel"] != null && Request.QueryString["hdsel"].ToString().Trim() != "")
            {
                hdsel = Request.QueryString["hdsel"].ToString().Trim();
            }

            string strErrCode = "";
            // The handle checks below are separate ifs on the lowercased value. Exactly one branch
            // writes to the response, and an unknown handle writes nothing.
            if (strHandle != null)
            {
                if (strHandle.Equals("list"))
                {
                    if (iCurrentPage <= 0 && iShowPage < 0)
                    {
                        strErrCode = "-2";
                    }
                }

                if (strHandle.Trim().ToLower().Equals("setting"))
                {
                    Response.Write(GetUserSettingJson());
                }

                if (strHandle.Trim().ToLower().Equals("page"))
                {
                    Response.Write(GetPageInfo().ToString());
                }

                if (strHandle.Trim().ToLower().Equals("list"))
                {
                    Response.Write(GetLogContent(iShowPage, iCurrentPage));
                }

                if (strHandle.Trim().ToLower().Equals("rename"))
                {
                    // Both header names must be present; otherwise "-1" is written and the layout
                    // is left untouched.
                    if (Request.QueryString["old_header"] != null && Request.QueryString["new_header"] != null)
                    {
                        UnicodeEncoding unicode = new UnicodeEncoding();
                        strOldHeader = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["old_header"].ToString())));
                        strNewHeader = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["new_header"].ToString())));

                        Response.Write(UpdateColumnHeader(strOldHeader, strNewHeader));
                    }
                    else
                    {
                        Response.Write("-1");
                    }
                }

                String sRecover = "";
                String sRecover2 = "";
                // recover carries a raw condition fragment, and recover2 a comma-separated ID
                // list. Both are processed; then the first result is joined in front of the second
                // only when the first is non-empty and the second holds no error marker. If the
                // second already reports an error, only the second result is written.
                if (strHandle.Trim().ToLower().Equals("recover"))
                {
                    if (Request.QueryString["recover"] != null && Request.QueryString["recover"] != "")
                    {
                        String sstrRecover = Request.QueryString["recover"].ToString();
                        sRecover = getRecover(sstrRecover);
                    }

                    if (Request.QueryString["recover2"] != null && Request.QueryString["recover2"] != "")
                    {
                        String sstrRecover2 = Request.QueryString["recover2"].ToString();
                        sRecover2 = getRecover2(sstrRecover2);
                    }

                    if (sRecover != "" && sRecover2.IndexOf("操作出错") < 0)
                    {
                        sRecover2 = sRecover + sRecover2;
                    }

                    Response.Write(sRecover2);
                }
            }
            else
            {
                strErrCode = "-1";
            }
        }

        /// <summary>
        /// Handles a comma list of record IDs. An ID whose BSNO has a related record found by
        /// GetOpBlissueBSNOFA is not changed, and that record's BLNO is listed in the returned
        /// message. Every other found ID gets DElFLAG set to 1 in one update. For example, with
        /// "5,7", where only 5 has a related record, the message names that BLNO and the update
        /// runs "where (1=0  or ID='7')" plus strRange.
        /// </summary>
        private string getRecover2(String strRecover2)
        {
            String sReturn = "";

            String strID2 = "";
            String strBSNO2 = "";
            String strDisSQL = "";

            T_ALL_DA objBaseDA = new T_ALL_DA();

            OpBlissueDA objOpBlissueDA = new OpBlissueDA();
            Models.OpBlissueEntity objOpBlissueEntity = new Models.OpBlissueEntity();
            Models.OpBlissueEntity objOpBlissueEntity2 = new Models.OpBlissueEntity();

            string[] unCodes = strRecover2.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < unCodes.Length; i++)
            {
                strID2 = unCodes[i].ToString().Trim();
                objOpBlissueEntity = objOpBlissueDA.GetOpBlissueID(strID2);
                // IDs with no matching record are skipped silently.
                if (objOpBlissueEntity != null)
                {
                    strBSNO2 = objOpBlissueEntity.BSNO.ToString().Trim();

                    objOpBlissueEntity2 = objOpBlissueDA.GetOpBlissueBSNOFA(strBSNO2);
                    if (objOpBlissueEntity2 != null)
                    {
                        sReturn = sReturn + "'" + objOpBlissueEntity2.BLNO.ToString().Trim() + "'、";

                    }
                    else
                    {
                        strDisSQL = strDisSQL + " or ID='" + objOpBlissueEntity.ID + "'";
                    }
                }
            }

            if (sReturn != "")
            {
                // Drops the trailing list separator left by the loop, then appends the fixed
                // instruction text to the quoted BLNO list.
                sReturn = sReturn.Substring(0, sReturn.Length - 1) + "请先撤销“提单签出”，再撤销“提单签收”！";
            }
            

            if (strDisSQL.Trim() != "")
            {
                // The leading "1=0" lets every collected clause start with " or ". strRange limits
                // the update to rows the user may see, and fewer than one affected row puts the
                // error marker in front of the message.
                int i2 = objOpBlissueDA.UpdateDElFLAG("update op_blissue set DElFLAG=1 where (1=0 " + strDisSQL + ")" + strRange);
                if (i2 < 1)
                {

                    sReturn = "操作出错！" + sReturn;

                }
            }

            return sReturn;
          
        }

        /// <summary>
        /// The caller's fragment is placed after "1=0" inside parentheses, so it must begin with "
        /// or ..."; an empty fragment updates nothing. It returns the error marker only when the
        /// command reports failure, and an empty string otherwise.
        /// </summary>
        private string getRecover(String strRecover)
        {
            String sReturn = "";
            T_ALL_DA objBaseDA = new T_ALL_DA();

            bool a = objBaseDA.GetExecuteSqlCommand("update op_blissue set DElFLAG=1 where (1=0 " + strRecover + ")" + strRange);
            if (!a)
            {

                sReturn = "操作出错！";

            }

            return sReturn;
        }
        /// <summary>
        /// Renames the first layout column whose Description equals the old header, then saves the
        /// whole layout back as XML. It returns the result of UpdateUserSetting, or -3 when the
        /// user has no layout. If no column matches, the layout is saved unchanged.
        /// </summary>
        private int UpdateColumnHeader(string tempOldHeader, string tempNewHeader)
        {
            int iRes = 0;

            UserSettingDA objUserSettingDA = new UserSettingDA();
            UserSettingEntity objUserSettingEntity = objUserSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridEntity = null;

            if (objUserSettingEntity != null)
            {
                if (objUserSettingEntity.GID != null)
                {
                    gridEntity = GetSettingXml(objUserSettingEntity.Xml);

                    // The break stops at the first match, so only one of two columns sharing a
                    // description is renamed.
                    foreach (GridColumnEntity gridColumnEntity in gridEntity.Columns)
                    {
                        if (gridColumnEntity.Description.Equals(tempOldHeader))
                        {
                            gridColumnEntity.Description = tempNewHeader;
                            break;
                        }
                    }

                    objUserSettingEntity.Xml = GetUserSettingXml(gridEntity).OuterXml;

                    iRes = objUserSettingDA.UpdateUserSetting(objUserSettingEntity);
                }
                else
                {
                    iRes = -3;
                }
            }
            else
            {
                iRes = -3;
            }

            return iRes;
        }

        /// <summary>
        /// Builds {"show":PagePreCount,"columns":[...]} from the user's layout, or returns "-3"
        /// when there is none. Columns are emitted in Index order by testing each position from 0
        /// to Count-1 against all columns.
        /// </summary>
        private string GetUserSettingJson()
        {
            UserSettingDA objUserSettingDA = new UserSettingDA();
            UserSettingEntity objUserSettingEntity = objUserSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridEntity = null;
            StringBuilder sb = new StringBuilder();

            if (objUserSettingEntity != null)
            {
                if (objUserSettingEntity.GID != null)
                {
                    gridEntity = GetSettingXml(objUserSettingEntity.Xml);

                    sb.Append("{");
                    sb.Append("\"show\":" + gridEntity.PagePreCount + ",");

                    sb.Append("\"columns\":");
                    int i = 0;
                    StringBuilder sb1 = new StringBuilder();
                    // For each position i, the first column with Index i is used. A position no
                    // column claims is skipped, and a column whose Index is outside 0..Count-1 is
                    // never emitted; for example, indexes 0, 2 and 5 over three columns emit only
                    // the first two.
                    while (gridEntity.Columns.Count > i)
                    {
                        foreach (GridColumnEntity gridColumnEntity in gridEntity.Columns)
                        {
                            if (gridColumnEntity.Index == i)
                            {
                                StringBuilder sb2 = new StringBuilder();
                                sb2.Append("{\"name\":\"" + gridColumnEntity.Name + "\",");
                                sb2.Append("\"description\":\"" + gridColumnEntity.Description + "\",");
                                sb2.Append("\"index\":" + gridColumnEntity.Index.ToString() + ",");
                                sb2.Append("\"width\":" + gridColumnEntity.Width.ToString() + ",");
                                sb2.Append("\"visible\":" + gridColumnEntity.VisibleState.ToString());

                                sb1.Append(sb2.ToString() + "},");

                                break;
                            }
                        }

                        i++;
                    }

                    string strSetting = sb1.ToString().Trim();
                    // Removes the comma after the last column object. An empty column list yields
                    // "[]".
                    if (strSetting.EndsWith(","))
                    {
                        strSetting = strSetting.Substring(0, strSetting.Length - 1);
                    }

                    strSetting = "[" + strSetting + "]";
                    sb.Append(strSetting);
                    sb.Append("}");
                }
                else
                {
                    sb.Append("-3");
                }
            }
            else
            {
                sb.Append("-3");
            }

            return sb.ToString();
        }

        /// <summary>
        /// Parses the layout XML by position, not by element name. The root's children are read as
        /// gid, userid, create-time, columns, group-by and page, in that order, and each column's
        /// children as name, description, index, width and visible. This is the layout
        /// GetUserSettingXml writes. A missing node or a non-numeric index, width, visible or page
        /// value throws, and the exception is passed on to the caller.
        /// </summary>
        private GridEntity GetSettingXml(string strXml)
        {
            XmlDocument xml = new XmlDocument();
            GridEntity gridEntity = new GridEntity();

            try
            {
                xml.LoadXml(strXml);

                gridEntity.GID = xml.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = xml.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                gridEntity.CreateTime = DateTime.Parse(xml.ChildNodes[0].ChildNodes[2].InnerText.Trim());

                IList<GridColumnEntity> columns = new List<GridColumnEntity>();

                int iCount = xml.ChildNodes[0].ChildNodes[3].ChildNodes.Count;

                for (int i = 0; i < iCount; i++)
                {
                    GridColumnEntity gridColumn = new GridColumnEntity();

                    gridColumn.Name = xml.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    gridColumn.Description = xml.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    gridColumn.Index = int.Parse(xml.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    gridColumn.Width = int.Parse(xml.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    gridColumn.VisibleState = int.Parse(xml.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    columns.Add(gridColumn);
                }

                gridEntity.Columns = columns;

                gridEntity.GroupBy = xml.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                gridEntity.DefaultPrePageCount = int.Parse(xml.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridEntity.PagePreCount = int.Parse(xml.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return gridEntity;
        }

        /// <summary>
        /// Returns the number of matching rows within the user's range when hdsel is "1", and 0
        /// otherwise, so the grid shows no pages until a search is requested.
        /// </summary>
        private int GetPageInfo()
        {
            LogDA objLogDA = new LogDA();
            StringBuilder sb = new StringBuilder();

            string cmdText = string.Format("SELECT COUNT(*) FROM VW_OP_BLISSUE where 1=1 " + hidsel.ToString().Trim() + strRange);

            if (hdsel.ToString().Trim().Equals("1"))
            {
                int PageTotal = objLogDA.GetPageTotal(cmdText);
                return PageTotal;

            }
            else
            {
                return 0;

            }
        }

        /// <summary>
        /// Returns one page of rows as a JSON-like object {rows:[{id:..,data:[..]}]}. Both page
        /// values must be positive and hdsel must be "1"; otherwise a query with the always-false
        /// condition "1&gt;2" keeps the same columns but returns no rows.
        /// </summary>
        private string GetLogContent(int tempShowPage, int tempCurPage)
        {
            LogDA objLogDA = new LogDA();
            StringBuilder sb = new StringBuilder();

            string cmdText = "";
            string topStr = "";
            string notInTopStr = "";

            if (tempShowPage > 0 && tempCurPage > 0)
            {
                if (hdsel.ToString().Trim().Equals("1"))
                {


                    // The first page is simply the top tempShowPage rows ordered by BLSTATUS
                    // descending.
                    if (tempCurPage == 1)
                    {
                        cmdText = string.Format("SELECT {0} BLISSUEID,BLSTATUS,MBLNO,VESSEL,VOYNO,ETD,OPNAME,OPTIME,ISSUETYPE,DElFLAG=(case DElFLAG when 'False' then '否' when 'True' then '是' end),EXPRESSCORP,EXPRESSNO FROM VW_OP_BLISSUE where 1=1 " + hidsel.ToString().Trim() + strRange + " ORDER BY [BLSTATUS] desc", "top " + tempShowPage);
                    }
                    else
                    {
                        // Later pages skip the IDs of all earlier rows. For example, with
                        // tempShowPage 20 and tempCurPage 3, the inner query takes "top 40" IDs to
                        // exclude, and the outer query takes "top 20" of the rest in the same
                        // order.
                        notInTopStr = "top " + (tempShowPage * (tempCurPage - 1));
                        topStr = "top " + tempShowPage;

                        // hidsel and strRange are repeated at each level, so the excluded IDs and
                        // the returned page both come from the same filtered set.
                        cmdText = string.Format("SELECT BLISSUEID,BLSTATUS,MBLNO,VESSEL,VOYNO,ETD,OPNAME,OPTIME,ISSUETYPE,DElFLAG=(case DElFLAG when 'False' then '否' when 'True' then '是' end),EXPRESSCORP,EXPRESSNO FROM (SELECT {1} * FROM VW_OP_BLISSUE WHERE BLISSUEID NOT IN (SELECT {0} BLISSUEID FROM VW_OP_BLISSUE where 1=1 " + hidsel.ToString().Trim() + strRange + " ORDER BY [BLSTATUS] desc) " + hidsel.ToString().Trim() + strRange + " ORDER BY [BLSTATUS] desc) AS A where 1=1 " + hidsel.ToString().Trim() + strRange, notInTopStr, topStr);
                    }
                }
                else
                {
                    cmdText = "SELECT BLISSUEID,BLSTATUS,MBLNO,VESSEL,VOYNO,ETD,OPNAME,OPTIME,ISSUETYPE,DElFLAG=(case DElFLAG when 'False' then '否' when 'True' then '是' end),EXPRESSCORP,EXPRESSNO FROM VW_OP_BLISSUE where 1>2";

                }

            }
            else
            {
                cmdText = "SELECT BLISSUEID,BLSTATUS,MBLNO,VESSEL,VOYNO,ETD,OPNAME,OPTIME,ISSUETYPE,DElFLAG=(case DElFLAG when 'False' then '否' when 'True' then '是' end),EXPRESSCORP,EXPRESSNO FROM VW_OP_BLISSUE where 1>2";
            }


            DataTable dt = objLogDA.GetExcuteSql(cmdText).Tables[0];
            // Reorders and trims the columns to the user's layout before serialising. The first
            // column, BLISSUEID, stays first and becomes the row id.
            DataTable newDT = GetSqlDataIndex(dt);

            sb.Append("{");
            sb.Append("rows:[");
            for (int i = 0; i < newDT.Rows.Count; i++)
            {
                sb.Append("{id:\"" + newDT.Rows[i][0].ToString() + "\",");

                sb.Append("data:[");
                // Each data array starts with a literal "0", followed by every column after the
                // id, with each value encoded for a JavaScript string.
                sb.Append("\"0\",");
                for (int j = 1; j < newDT.Columns.Count; j++)
                {
                    if (j == newDT.Columns.Count - 1)
                    {
                        sb.Append("\"" + HttpUtility.JavaScriptStringEncode(newDT.Rows[i][j].ToString()) + "\"");
                    }
                    else
                    {
                        sb.Append("\"" + HttpUtility.JavaScriptStringEncode(newDT.Rows[i][j].ToString()) + "\",");
                    }

                }

                // A comma is written between row objects but not after the last one, so zero rows
                // give {rows:[]}.
                if (i == newDT.Rows.Count - 1)
                {
                    sb.Append("]}");
                }
                else
                {
                    sb.Append("]},");
                }
            }

            sb.Append("]");
            sb.Append("}");

            return sb.ToString();
        }



        /// <summary>
        /// Returns an empty string when hdsel is "0". Otherwise it writes each result row as an id
        /// from the first column, a userdata object mapping column names to values, and a data
        /// array of the same values.
        /// </summary>
        private string GetSeaExportInfoBusinessListGridSource()
        {
            LogDA objLogDA = new LogDA();
            StringBuilder sb = new StringBuilder();
            StringBuilder sb1 = new StringBuilder();
            StringBuilder sb2 = new StringBuilder();


            if (hdsel.ToString().Trim().Equals("0"))
            {
                return "";
            }
           
                string cmdText = string.Format("SELECT COUNT(*) FROM VW_OP_BLISSUE where 1=1 " + hidsel.ToString().Trim() + strRange);
                DataTable dt = objLogDA.GetExcuteSql(cmdText).Tables[0];
                sb.Append("{");
                sb.Append("rows:[");
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    sb.Append("{id:\"" + dt.Rows[i][0].ToString() + "\",");

                    sb1.Append("userdata:{");
                    sb2.Append("data:[");

                    // Both builders receive one entry per column after the first, and the comma is
                    // left off the final entry of each.
                    for (int j = 1; j < dt.Columns.Count; j++)
                    {
                        if (j == dt.Columns.Count - 1)
                        {
                            sb1.Append("\"" + dt.Columns[j].ColumnName + "\"" + ":" + "\"" + dt.Rows[i][j].ToString() + "\"");
                            sb2.Append("\"" + dt.Rows[i][j].ToString() + "\"");
                        }
                        else
                        {
                            sb1.Append("\"" + dt.Columns[j].ColumnName + "\"" + ":" + "\"" + dt.Rows[i][j].ToString() + "\",");
                            sb2.Append("\"" + dt.Rows[i][j].ToString() + "\",");

                        }
                    }
                    sb1.Append("}");
                    sb2.Append("]");
                    sb.Append(sb1.ToString() + ",");
                    sb.Append(sb2);

                    if (i == dt.Rows.Count - 1)
                    {
                        sb.Append("}");
                    }
                    else
                    {
                        sb.Append("},");
                    }
                }

                sb.Append("]");
                sb.Append("}");

                return sb.ToString();
          

        }

       
        /// <summary>
        /// Builds a new table whose columns follow the user's layout order, with the first source
        /// column always kept in front. Layout columns whose Name is not in the source table are
        /// skipped, and source columns not in the layout are dropped. Without a layout, the source
        /// table is returned unchanged. For example, a source of BLISSUEID, MBLNO, VESSEL, ETD with
        /// a layout of VESSEL at 0 and MBLNO at 1 yields BLISSUEID, VESSEL, MBLNO.
        /// </summary>
        private DataTable GetSqlDataIndex(DataTable tempTable)
        {
            UserSettingDA objUserSettingDA = new UserSettingDA();
            UserSettingEntity objUserSettingEntity = objUserSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridEntity = null;

            StringBuilder sb = new StringBuilder();
            DataTable dt = new DataTable();

            if (objUserSettingEntity != null)
            {
                if (objUserSettingEntity.GID != null)
                {
                    gridEntity = GetSettingXml(objUserSettingEntity.Xml);
                    int i = 0;
                    StringBuilder sb1 = new StringBuilder();


                    dt.Columns.Add(tempTable.Columns[0].ColumnName, tempTable.Columns[0].DataType);
                    int x0 = 0;
                    // Creates every row first, holding only the first column's value, so the later
                    // column passes can fill cells by row position.
                    while (x0 < tempTable.Rows.Count)
                    {
                        DataRow drow = dt.NewRow();
                        drow[tempTable.Columns[0].ColumnName] = tempTable.Rows[x0][tempTable.Columns[0].ColumnName].ToString();
                        dt.Rows.Add(drow);

                        x0++;
                    }

                    while (gridEntity.Columns.Count > i)
                    {
                        foreach (GridColumnEntity gridColumnEntity in gridEntity.Columns)
                        {
                            if (gridColumnEntity.Index == i)
                            {
                                int j = 1;
                                // The search starts at 1 so the first source column is never added
                                // twice. Layout names must still be distinct, because DataTable
                                // rejects a second column with the same name.
                                while (j < tempTable.Columns.Count)
                                {
                                    if (tempTable.Columns[j].ColumnName.Equals(gridColumnEntity.Name))
                                    {
                                        dt.Columns.Add(tempTable.Columns[j].ColumnName, tempTable.Columns[j].DataType);
                                        int x = 0;
                                        while (x < tempTable.Rows.Count)
                                        {
                                            // Values are copied as strings, so a DBNull becomes an
                                            // empty string.
                                            dt.Rows[x][tempTable.Columns[j].ColumnName] = tempTable.Rows[x][tempTable.Columns[j].ColumnName].ToString();

                                            x++;
                                        }

                                        break;
                                    }

                                    j++;
                                }

                                break;
                            }
                        }

                        i++;
                    }
                }
                else
                {
                    return tempTable;
                }
            }
            else
            {
                return tempTable;
            }

            return dt;
        }

        /// <summary>
        /// Writes the layout in exactly the child order GetSettingXml reads by position. Adding,
        /// removing or reordering an element here would shift what that method reads.
        /// </summary>
        private XmlDocument GetUserSettingXml(GridEntity gridEntity)
        {
            XmlDocument xml = new XmlDocument();

            //创建节点
            XmlElement userSettings = xml.CreateElement("user-settings");//创建根节点

            XmlElement gid = xml.CreateElement("gid");
            gid.InnerText = gridEntity.GID;
            userSettings.AppendChild(gid);

            XmlElement userid = xml.CreateElement("userid");
            userid.InnerText = gridEntity.UserID;
            userSettings.AppendChild(userid);

            XmlElement createTime = xml.CreateElement("create-time");
            // CreateTime is written with the current culture's ToString, and GetSettingXml reads
            // it back with DateTime.Parse.
            createTime.InnerText = gridEntity.CreateTime.ToString();
            userSettings.AppendChild(createTime);

            XmlElement columns = xml.CreateElement("columns");

            foreach (GridColumnEntity gridColumnEntity in gridEntity.Columns)
            {
                XmlElement column = xml.CreateElement("column");

                XmlElement name = xml.CreateElement("name");
                name.InnerText = gridColumnEntity.Name;
                column.AppendChild(name);

                XmlElement description = xml.CreateElement("description");
                description.InnerText = gridColumnEntity.Description;
                column.AppendChild(description);

                XmlElement index = xml.CreateElement("index");
                index.InnerText = gridColumnEntity.Index.ToString();
                column.AppendChild(index);

                XmlElement width = xml.CreateElement("width");
                width.InnerText = gridColumnEntity.Width.ToString();
                column.AppendChild(width);

                XmlElement visible = xml.CreateElement("visible");
                visible.InnerText = gridColumnEntity.VisibleState.ToString();
                column.AppendChild(visible);

                columns.AppendChild(column);
            }

            userSettings.AppendChild(columns);

            XmlElement groupBy = xml.CreateElement("group-by");
            groupBy.InnerText = gridEntity.GroupBy;
            userSettings.AppendChild(groupBy);

            XmlElement page = xml.CreateElement("page");
            XmlElement pageDefault = xml.CreateElement("page-default");
            pageDefault.InnerText = gridEntity.DefaultPrePageCount.ToString();
            page.AppendChild(pageDefault);

            XmlElement pagePre = xml.CreateElement("page-pre");
            pagePre.InnerText = gridEntity.PagePreCount.ToString();
            page.AppendChild(pagePre);

            userSettings.AppendChild(page);
            xml.AppendChild(userSettings);

            return xml;
        }
        /// <summary>
        /// Empty until Page_Load sets it, and every query and update in the page appends it.
        /// </summary>
        private string strRange = string.Empty;
        RangeDA RangeDA = new RangeDA();
    }
}
