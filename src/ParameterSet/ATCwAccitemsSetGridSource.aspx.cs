/*
 * Answers the account-item grid's client calls from the cw_accitems table, with the "read" query
 * value choosing the action. Page_Load first requires a session user. It then sends "delete" and
 * "recover" for one gid to DoExcute, and every other non-empty value to GetCells. GetCells copies
 * the query result through getStatusNameTable and renders each row as grid XML, with GetACCID
 * supplying the drop-down cell for the DC column. Every outcome is written straight to the
 * response, either as a bare status code (-99, -3, -2, a count) or as an XML document.
 */
using System;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using CalbeRo.Models;
using CalbeRo.EntityDA;
using System.Data;

namespace CalbeRo.ParameterSet
{
    public class ATCwAccitemsSetGridSource : System.Web.UI.Page
    {
        #region global vars
        /// <summary>
        /// Written back when a delete or recover request lacks its gid.
        /// </summary>
        private const int iResult = -99;//接收错误参数

        /// <summary>
        /// Holds the trimmed "read" value. Empty gives "-2", "delete" and "recover" go to DoExcute,
        /// "exist" gives "1", "add" gives one blank row, and any other value gives the full list.
        /// </summary>
        private string strReadXmlType = "";                     // 读取类型 【在情况】

        /// <summary>
        /// Filled by int.Parse, so a non-numeric "showcount" throws a FormatException before any
        /// response is written.
        /// </summary>
        private int iShowCount = 0;                             //待写入列表的Xml个数

        private T_ALL_DA T_ALL_DA = new T_ALL_DA();
        /// <summary>
        /// Appended verbatim after "WHERE 1=1" in the list query; it starts empty, which leaves
        /// that query unfiltered.
        /// </summary>
        string strRange = string.Empty;
        private RangeDA RangeDA = new RangeDA();

        private string strATCwAccitemsSetGid;                   // gid
        private string strHandle;                               // handle 

        public string strUserID;	// 用户ID

        #endregion
        /// <summary>
        /// 初试换数据
        /// </summary>
        protected void Page_Load(object sender, System.EventArgs e)
        {
            // Without a logged-in user the request is handed to the error page, and the return
            // keeps the rest of Page_Load from running.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }

            if (Request.QueryString["read"] != null)// 取表类型
            {
                strReadXmlType = Request.QueryString["read"].ToString().Trim();
            }

            if (Request.QueryString["showcount"] != null)//待考察列表的的Xml个数
            {
                iShowCount = int.Parse(Request.QueryString["showcount"].ToString());
            }
            if (!strReadXmlType.Equals(""))
            {
                // strHandle is read from the same "read" key, so it always equals strReadXmlType
                // here and DoExcute sees "delete" or "recover".
                if (strReadXmlType.Equals("delete") || strReadXmlType.Equals("recover"))
                {
                    strATCwAccitemsSetGid = Request.QueryString["gid"];
                    strHandle = Request.QueryString["read"];
                    if (strATCwAccitemsSetGid == null || strHandle == null)
                    {
                        Response.Write(iResult);
                    }
                    else
                    {
                        // 返回操作结果
                        string result = DoExcute(strATCwAccitemsSetGid, strHandle);
                        Response.Write(result);
                    }
                }
                else
                {

                    string finalResult = "";
                    finalResult = GetCells(iShowCount, strReadXmlType);//取表数据,填容器
                    Response.ContentType = "text/xml";

                    // The escape runs over the finished document, but the fixed markup built by
                    // GetCells and GetACCID contains no ampersand, so only data values are
                    // affected; for example "R&D" becomes "R&amp;D".
                    finalResult = finalResult.Replace("&", "&amp;");

                    Response.Write(finalResult);

                }
            }
            else
            {
                Response.ContentType = "text/xml";
                // Reaching here means "read" was absent or blank.
                Response.Write("-2");
            }

        }

        /// <summary>
        /// 执行操作
        /// </summary>
        /// <param name="tempGid"></param>
        private string DoExcute(string tempGid, string tempHandle)
        {
            // For "delete" the result is the value Delete returns, "0" for a blank gid, or "-3"
            // when the record is not found. For "recover" the result is one comma-joined line of
            // the record's fields, or "-3".
            string result = "";
            CwAccitemsSetDA CwAccitemsSetDA = new CwAccitemsSetDA();
            if (tempHandle == "delete")
            {
                int i = 0;
                if (!tempGid.Trim().Equals(""))
                {
                    ATCwAccitemsSetEntity atcwAccitemsSetEntity = new ATCwAccitemsSetEntity();
                    atcwAccitemsSetEntity = CwAccitemsSetDA.GetModel(tempGid);
                    // Delete decides "not found" by a null GID on the returned entity, while the
                    // recover branch below tests the entity itself for null.
                    if (atcwAccitemsSetEntity.GID != null)
                    {
                        i = CwAccitemsSetDA.Delete(atcwAccitemsSetEntity.GID);
                    }
                    else
                    {
                        i = -3;// 没找到删除对象
                    }
                }
                // A blank gid skips the lookup and leaves i at 0, so the client receives "0".
                result = i.ToString();
            }
            if (tempHandle == "recover")
            {
                if (!tempGid.Trim().Equals(""))
                {
                    ATCwAccitemsSetEntity atcwAccitemsSetEntity = new ATCwAccitemsSetEntity();
                    atcwAccitemsSetEntity = CwAccitemsSetDA.GetModel(tempGid);
                    if (atcwAccitemsSetEntity != null)
                    {
                        
                        StringBuilder strResult = new StringBuilder();
                        // 放回数据
                        strResult.Append(atcwAccitemsSetEntity.GID + ",");
                        strResult.Append(atcwAccitemsSetEntity.ACCID  + ",");
                        strResult.Append(atcwAccitemsSetEntity.ACCNAME + ",");
                        strResult.Append(atcwAccitemsSetEntity.DC + ",");
                        // Each flag is sent as 0 or 1: only a value whose text is "False" maps to
                        // 0, so True gives 1. The line holds ten values in this order: GID, ACCID,
                        // ACCNAME, DC, five flags, REMARKS.
                        strResult.Append((atcwAccitemsSetEntity.ISFCY.ToString().Trim().Equals("False") ? "0" : "1") + ",");
                        strResult.Append((atcwAccitemsSetEntity.ISDEPTACC.ToString().Trim().Equals("False") ? "0" : "1") + ",");
                        strResult.Append((atcwAccitemsSetEntity.ISEMPLACC.ToString().Trim().Equals("False") ? "0" : "1") + ",");
                        strResult.Append((atcwAccitemsSetEntity.ISCORPACC.ToString().Trim().Equals("False") ? "0" : "1") + ",");
                        strResult.Append((atcwAccitemsSetEntity.ISITEMACC.ToString().Trim().Equals("False") ? "0" : "1") + ",");

                        // Appending "" makes a null REMARKS come out as an empty string rather
                        // than failing.
                        strResult.Append(atcwAccitemsSetEntity.REMARKS + "");
                        result = strResult.ToString();
                    }
                    else
                    {
                        result = "-3";// 没找到对象
                    }
                }
                else
                {
                    result = "-3";// 没找到对象
                }
            }
            return result;
        }


        /// <summary>
        /// 获取表格内容
        /// </summary>
        /// <param name="iShowCount"></param>
        /// <param name="readXmlType"></param>
        /// <returns></returns>
        private string GetCells(int iShowCount, string readXmlType)
        {
            ATCwAccitemsSetEntity atcwAccitemsSetEntity = new ATCwAccitemsSetEntity();
            CwAccitemsSetDA CwAccitemsSetDA = new CwAccitemsSetDA();
            // GetCells branches on the strReadXmlType field rather than its readXmlType parameter;
            // Page_Load passes that same field, so the two always agree.
            if (!strReadXmlType.Equals("exist") && !strReadXmlType.Equals("add"))
            {

                DataTable dtTemp = new DataTable();
                // The select list fixes the positions the switch below relies on: 0 GID (used as
                // the row id), 1 ACCID, 2 ACCNAME, 3 DC, 4–8 the flags, 9 REMARKS. DETAILED at
                // position 10 matches no case and is not emitted.
                string excutesql = @" SELECT GID,ACCID,ACCNAME,DC,ISFCY,ISDEPTACC,ISEMPLACC,ISCORPACC,ISITEMACC,REMARKS,DETAILED FROM cw_accitems WHERE 1=1 " + strRange + " ORDER BY ACCID";

                dtTemp = getStatusNameTable(CwAccitemsSetDA.GetExcuteSql(excutesql).Tables[0]);

                StringBuilder strXmlcell = new StringBuilder();
                strXmlcell.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
                strXmlcell.Append("<rows>");
                int iEnd = dtTemp.Rows.Count;

                for (int i = 0; i < iEnd; i++)
                {

                    int temp = dtTemp.Columns.Count;
                    strXmlcell.Append("<row id=\"" + dtTemp.Rows[i]["GID"].ToString() + "\">");
                    // j starts at 1 because column 0, the GID, already went into the row id
                    // attribute rather than a cell.
                    for (int j = 1; j < temp; j++)
                    {
                        switch (j)
                        {
                            case 1:
                                strXmlcell.Append("<cell>" + dtTemp.Rows[i][j].ToString() + "</cell>");
                                break;
                            case 2:
                                strXmlcell.Append("<cell>" + dtTemp.Rows[i][j].ToString() + "</cell>");
                                break;
                            case 3:
                                // The DC value becomes the text of an editable drop-down cell
                                // instead of a plain cell.
                                string acclistName = GetACCID(dtTemp.Rows[i][j].ToString().Trim());
                                if (acclistName != "")//下拉赋值
                                {
                                    strXmlcell.Append(acclistName);
                                }
                                else
                                {
                                    strXmlcell.Append("<cell>" + dtTemp.Rows[i][j].ToString() + "</cell>");
                                }
                                break;
                            case 4:
                                // A NULL flag prints as an empty string, which is not "False", so
                                // it renders as 1.
                                strXmlcell.Append("<cell>" + (dtTemp.Rows[i][j].ToString().Trim().Equals("False") ? "0" : "1") + "</cell>");
                                break;
                            case 5:
                                strXmlcell.Append("<cell>" + (dtTemp.Rows[i][j].ToString().Trim().Equals("False") ? "0" : "1") + "</cell>");
                                break;
                            case 6:
                                strXmlcell.Append("<cell>" + (dtTemp.Rows[i][j].ToString().Trim().Equals("False") ? "0" : "1") + "</cell>");
                                break;
                            case 7:
                                strXmlcell.Append("<cell>" + (dtTemp.Rows[i][j].ToString().Trim().Equals("False") ? "0" : "1") + "</cell>");
                                break;
                            case 8:
                                strXmlcell.Append("<cell>" + (dtTemp.Rows[i][j].ToString().Trim().Equals("False") ? "0" : "1") + "</cell>");
                                break;
                            case 9:
                                strXmlcell.Append("<cell>" + dtTemp.Rows[i][j].ToString() + "</cell>");
                                break;
                        }
                    }
                    strXmlcell.Append("</row>");
                }

                strXmlcell.Append("</rows>");
                return strXmlcell.ToString();
            }
            else if (strReadXmlType.Equals("exist"))
            {
                // "exist" always answers "1" without querying anything.
                return "1";
            }
            else if (strReadXmlType.Equals("add"))
            {
                StringBuilder strXmlcell = new StringBuilder();
                strXmlcell.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
                strXmlcell.Append("<rows>");   //GID,ACCID,ACCNAME,DC,ISFCY,ISDEPTACC,ISEMPLACC,ISCORPACC,ISITEMACC,REMARKS
                // A fresh GUID serves as the id of the new row. The ten cells match the list
                // layout, and the third cell is the DC drop-down with no current value.
                strXmlcell.Append("<row id=\"" + System.Guid.NewGuid().ToString() + "\">");
                strXmlcell.Append("<cell></cell>");
                strXmlcell.Append("<cell></cell>");
                string acclistName = GetACCID("");//下拉赋值
                if (acclistName.Trim() == "")
                {
                    strXmlcell.Append("<cell></cell>");
                }
                else
                {
                    strXmlcell.Append(acclistName);
                }
                strXmlcell.Append("<cell></cell>");
                strXmlcell.Append("<cell></cell>");
                strXmlcell.Append("<cell></cell>");
                strXmlcell.Append("<cell></cell>");
                strXmlcell.Append("<cell></cell>");
                strXmlcell.Append("<cell></cell>");
                strXmlcell.Append("</row>");
                strXmlcell.Append("</rows>");
                return strXmlcell.ToString();
            }
            else
            {
                return "-3";
            }

        }

        /// <summary>
        /// key下拉
        /// </summary>
        /// <param name="strACCID"></param>
        /// <returns></returns>
        public string GetACCID(string strACCID)
        {
            StringBuilder strCell = new StringBuilder();

            // The given value sits as text before the two fixed options, and the xmlcontent
            // attribute marks the cell as holding child markup.
            strCell.Append("<cell xmlcontent=\"1\" editable=\"1\">" + strACCID);
            strCell.Append("<option value=\"借\">借</option>");
            strCell.Append("<option value=\"贷\">贷</option>");
            strCell.Append("</cell>");

            return strCell.ToString();
        }




        /// <summary>
        /// 取DataTable1
        /// </summary>
        /// <param name="tempTable"></param>
        /// <returns></returns>
        private DataTable getStatusNameTable(DataTable tempTable)
        {
            //获取原始表
            DataTable dtTemp = tempTable;
            // The result is a row-by-row copy of the input with the same column names and types.
            // An input with no rows returns a table with no columns, which GetCells then renders
            // as an empty <rows/> list.
            DataTable dtByProject = new DataTable();
            int k = 0;
            for (int i = 0; i < dtTemp.Rows.Count; i++)
            {
                // The columns are created only once, while the first row is copied, with k
                // recording that they exist.
                if (k == 0)
                {
                    for (int n = 0; n < dtTemp.Columns.Count; n++)
                    {
                        DataColumn tempColumn = new DataColumn();
                        tempColumn.ColumnName = dtTemp.Columns[n].ColumnName;
                        tempColumn.DataType = dtTemp.Columns[n].DataType;
                        dtByProject.Columns.Add(tempColumn);
                    }
                    k = 1;
                }
                DataRow dr = dtByProject.NewRow();
                for (int p = 0; p < dtTemp.Columns.Count; p++)
                {
                    // Values are assigned by column name, which stays valid because both tables
                    // share the same column names.
                    dr[dtTemp.Columns[p].ColumnName] = dtTemp.Rows[i][p];
                }
                dtByProject.Rows.Add(dr);
            }
            return dtByProject;
        }
    }
}
