/*
 * Answers small requests from a receipt grid for one import record and writes a bare text or XML
 * reply. Page_Load reads the session user and the query string, then turns the user's visibility
 * code into the SQL fragment strRange. It then dispatches on the "read" value: "delete" and
 * "recover" go to DoExcute, "addrq" and "addname" return plain text, and every other value goes to
 * GetCells. GetCells builds a rows/row/cell XML document, using GetRECEIPTTYPE and GetRECEIPTSTATE
 * for the drop-down cells. strRange is shared state appended to the SQL in both DoExcute and
 * GetCells, so Page_Load must set it before either runs.
 */
using System;
using System.Data;

using System.Data.SqlClient;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using CalbeRo.EntityDA;
using CalbeRo.Models;
using System.Text;
using System.Text.RegularExpressions;
using WebSqlHelper;
namespace CalbeRo.ZenmerioInfo
{
	public class ImportReceiptListGridSource : System.Web.UI.Page
    {
        /// <summary>
        /// Value of the "read" query parameter, which selects the action; left empty, Page_Load
        /// replies "-2".
        /// </summary>
        private string strReadXmlType = "";
        /// <summary>
        /// Written as the reply when a delete or recover request lacks a gid. DoExcute declares a
        /// local of the same name, which hides this constant inside that method.
        /// </summary>
        private const int iResult = -99;
        /// <summary>
        /// Parsed with int.Parse, so a non-numeric "showcount" value throws before any action runs.
        /// </summary>
        private int iShowCount;
        private string strBSNO;
        //提单编号
        private string strGID;
        private string strHandle;
        T_ALL_DA T_ALL_DA = new T_ALL_DA();           
        public string strUserID;
        public string strCompanyID;
        public string strShowName;
        public string strDeptName;
        /// <summary>
        /// SQL fragment that starts with " and" and is appended after a WHERE condition; empty
        /// means no restriction.
        /// </summary>
        string strRange = string.Empty;
        RangeDA RangeDA = new RangeDA();
        protected void Page_Load(object sender, System.EventArgs e)
        {
            // Without a session user, control moves to the error page, and the return stops the
            // rest of the method from running.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }

            // These session values stay null when absent; strShowName is echoed by "addname" and
            // fills the modifier cell of a new-row template.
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

            if (Request.QueryString["read"] != null)
            {
                strReadXmlType = Request.QueryString["read"].ToString().Trim();
            }
            if (Request.QueryString["showcount"] != null)
            {
                iShowCount = int.Parse(Request.QueryString["showcount"].ToString());
            }
            if (Request.QueryString["BSNO"] != null)
            {
                strBSNO = Request.QueryString["BSNO"].ToString();
            }
            if (Request.QueryString["gid"] != null)
            {
                strGID = Request.QueryString["gid"].ToString();
            }
            // The visibility code for module "modSeaImportList" picks the filter. "0" gives no
            // filter. "1", "2" and "3" limit BSNO to the lists RangeDA returns for the user's
            // company, department or person. "4" and any other value give " and 1<0", which is
            // always false, so every query that uses it matches no rows. For example, code "2"
            // becomes " and BSNO in(<department list>)".
            strRange = RangeDA.GetVISIBLERANGE(strUserID.Trim(), "modSeaImportList");
            if (strRange.Trim().Equals("0"))
            {
                strRange = "";
            }
            else if (strRange.Trim().Equals("1"))
            {
                strRange = " and BSNO in(" + RangeDA.GetSeaImportListCompany(strUserID.Trim()) + ")";
            }
            else if (strRange.Trim().Equals("2"))
            {
                strRange = " and BSNO in(" + RangeDA.GetSeaImportListDEPT(strUserID.Trim()) + ")";
            }
            else if (strRange.Trim().Equals("3"))
            {
                strRange = " and BSNO in(" + RangeDA.GetSeaImportListPerson(strUserID.Trim()) + ")";
            }
            else if (strRange.Trim().Equals("4"))
            {
                strRange = " and 1<0";
            }
            else
            {
                strRange = " and 1<0";
            }
            if (!strReadXmlType.Equals(""))
            {
                if (strReadXmlType.Equals("delete") || strReadXmlType.Equals("recover"))
                {
                    // strHandle equals strReadXmlType here, so it is always "delete" or "recover"
                    // when DoExcute receives it.
                    strHandle = Request.QueryString["read"];

                    if (strGID == null || strHandle == null)
                    {
                        Response.Write(iResult);
                    }
                    else
                    {
                        string strXml = DoExcute(strGID, strHandle);
                        Response.Write(strXml);
                    }
                }
                else if (strReadXmlType.Equals("addrq"))
                {
                    // Reads the database server's current date and keeps only the text before the
                    // first space, with '-' turned into '/'. For example, "2-3-4 10:00:00" becomes
                    // "2/3/4". An empty result is written as it is.
                    string rq = T_ALL_DA.GetStrSQL("rq", "select rq=getdate()");
                    if (rq.Trim() != "")
                    {
                        int iend = rq.IndexOf(" ");
                        rq = rq.Substring(0, iend);
                        rq = rq.Replace("-", "/");
                    }
                    Response.Write(rq);
                }
                else if (strReadXmlType.Equals("addname"))
                {
                    Response.Write(strShowName);
                }
                else
                {
                    // Covers "exist", "add" and any other value; GetCells chooses its reply from
                    // the record lookup and the read type.
                    string strXml = GetCells(iShowCount, strReadXmlType);
                    Response.ContentType = "text/xml";
                    // Escapes every ampersand that does not already start one of the five
                    // predefined XML entities, so "A&B" becomes "A&amp;B" while "&lt;" stays as it
                    // is. It runs over the whole built document, which includes the cells GetCells
                    // writes without escaping.
                    strXml = Regex.Replace(strXml, "&(?!(amp|lt|gt|quot|apos);)", "&amp;");
                    Response.Write(strXml);
                }
            }
            else
            {
                Response.ContentType = "text/xml";
                // "-2" tells the caller that no "read" value was given.
                Response.Write("-2");
            }
        }

        /// <summary>
        /// 删除或启动进口标记
        /// </summary>
        /// <param name="tempGid"></param>
        /// <param name="tempHandle"></param>
        /// <returns></returns>
        private string DoExcute(string tempGid, string tempHandle)
        {
            // Stays empty and is returned as "" when tempHandle is neither "delete" nor "recover".
            string strResult = "";
            ImportReceiptListDA impmodel = new ImportReceiptListDA();
            int iResult;
            if (tempHandle == "delete")
            {
                // The delete reply is the result of impmodel.Delete, or "0" when the gid is blank
                // or the row falls outside the user's range.
                iResult = 0;
                if (!tempGid.Trim().Equals(""))
                {
                    ImportReceiptListEntity Model = new ImportReceiptListEntity();
                    // The row is loaded from the strGID field, which carries the same value
                    // Page_Load passed in as tempGid.
                    Model = impmodel.GetModel(int.Parse(strGID));
                    
                    // Counts the row with strRange appended, so the delete runs only for a row the
                    // user's visibility range allows. Under the " and 1<0" range the count is
                    // always 0 and the reply is "0".
                    if (Convert.ToInt32(SqlHelper.ExecuteScalar(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, "SELECT COUNT(*) FROM Import_receipt WHERE [Id] = @Id" + strRange, new SqlParameter("@Id", int.Parse(strGID)))) > 0)
                    {
                        iResult = impmodel.Delete(Model.id);
                    }

                }
                strResult = iResult.ToString();

            }
            // Recover replies with the row's fields joined by commas in a fixed order: id, type,
            // number, state, send date, receive date, trancer, trancNo, remark, modifier and
            // modified time.
            if (tempHandle == "recover")
            {
                if (!tempGid.Trim().Equals(""))
                {
                    ImportReceiptListEntity Model = new ImportReceiptListEntity();

                     Model = impmodel.GetModel(int.Parse(strGID));
                    if (Model != null)
                    {
                        StringBuilder strResultCell = new StringBuilder();
                        strResultCell.Append(Model.id + ",");
                        strResultCell.Append(Model.RECEIPTTYPE + ",");
                        strResultCell.Append(Model.ReceiptNo + ",");
                        strResultCell.Append(Model.RECEIPTSTATE + ",");
                        strResultCell.Append(Model.Send_date + ",");
                        strResultCell.Append(Model.receive_date + ",");
                        strResultCell.Append(Model.trancer + ",");
                        strResultCell.Append(Model.trancNo + ",");
                        strResultCell.Append(Model.remark + ",");
                        strResultCell.Append(Model.MODIFIEDUSER + ",");
                        strResultCell.Append(Model.MODIFIEDTIME);
                        strResult = strResultCell.ToString();

                    }
                    else
                    {
                        // "-3" means no row exists for that Id; a blank gid gives the same reply
                        // below.
                        strResult = "-3";

                    }
                }
                else
                {
                    strResult = "-3";

                }
            }
            return strResult;
        }
        /// <summary>
        /// 获取XML
        /// </summary>
		/// <param name="iShowCount"></param>
		/// <returns></returns>
        private string GetCells(int iShowCount, string readXmlType)
        {
            ImportReceiptListEntity Model = new ImportReceiptListEntity();
            ImportReceiptListDA Model_DA = new ImportReceiptListDA();
            ImportReceiptListEntity getIBModel = new ImportReceiptListEntity();
            // Whether a record exists for strBSNO picks the reply. An existing record gives the
            // XML grid, or "1" for "exist". A missing record with "add" gives a one-row blank
            // template, and any other case gives "-3". The branches test the field strReadXmlType,
            // which holds the same value as readXmlType.
            getIBModel = Model_DA.GetModel(strBSNO);

            if (getIBModel != null && !strReadXmlType.Equals("exist"))
            {
                DataTable dt = new DataTable();
                // The column order fixes the switch indexes below: 0 Id, 1 type, 2 number, 3
                // state, 4 send date, 5 receive date, 6 Trancer, 7 TrancNo, 8 remark, 9 modifier
                // display name from the user table, 10 modified time. Reordering the SELECT shifts
                // every cell. Apostrophes in strBSNO are doubled before it is placed in the
                // literal.
                string strSql = " SELECT [Id],RECEIPTTYPE,Receiptno,RECEIPTSTATE,Send_date,Receive_date,Trancer,TrancNo,remark,MODIFIEDUSER=(SELECT top 1 SHOWNAME from [user] where GID=Import_receipt.MODIFIEDUSER),MODIFIEDTIME" +
                   " FROM Import_receipt WHERE BSNO = '" + (strBSNO ?? "").Replace("'", "''") + "' "+strRange+" ORDER BY [Id] ASC";
                // getStatusNameTable copies the result into a new table with the same column
                // names, types and values before the rows are walked.
                dt = getStatusNameTable(Model_DA.GetExcuteSql(strSql).Tables[0]);
                StringBuilder strResult = new StringBuilder();
                strResult.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
                strResult.Append("<rows>");

              
                int drcount = dt.Rows.Count;
                for (int i = 0; i < drcount; i++)
                {
                    int colaccount = dt.Columns.Count;
                    strResult.Append("<row id=\"" + dt.Rows[i]["Id"].ToString() + "\">");
                    //从1开始是为了不显示主键

                    for (int j = 1; j < colaccount; j++)
                    {
                        switch (j)
                        {

                            case 1:
                                // GetRECEIPTTYPE returns an editable cell that holds the stored
                                // value followed by the option list; it returns "" only when the
                                // lookup gives no DataSet, and then a plain cell is written
                                // instead.
                                string RECEIPTTYPE = GetRECEIPTTYPE(dt.Rows[i][j].ToString().Trim());
                                if (RECEIPTTYPE != "")
                                {
                                    strResult.Append(RECEIPTTYPE);
                                }
                                else
                                {
                                    strResult.Append("<cell>" + dt.Rows[i][j].ToString() + "</cell>");
                                }
                                break;
                            case 2:
                                // SecurityElement.Escape replaces <, >, &, " and ' with entities
                                // so that free text cannot break the XML.
                                strResult.Append("<cell>" + System.Security.SecurityElement.Escape(dt.Rows[i][j].ToString()) + "</cell>");
                                break;
                            case 3:
                                // The state column uses the same drop-down scheme as the type
                                // column, with the state option list.
                                string RECEIPTSTATE=GetRECEIPTSTATE(dt.Rows[i][j].ToString().Trim());
                                if (RECEIPTSTATE != "")
                                {
                                    strResult.Append(RECEIPTSTATE);
                                }
                                else
                                {
                                    strResult.Append("<cell>" + dt.Rows[i][j].ToString() + "</cell>");
                                }
                                break;
                            case 4:
                                // Keeps only the date part before the first space and turns '-'
                                // into '/'; an empty date gives an empty cell.
                                string Send_date = dt.Rows[i][j].ToString();
                                if (Send_date.Trim() != "")
                                {
                                    int iend1 = Send_date.IndexOf(" ");
                                    Send_date = Send_date.Substring(0, iend1);
                                    Send_date = Send_date.Replace("-", "/");
                                }
                                strResult.Append("<cell>" + Send_date + "</cell>");
                                break;
                            case 5:
                                string Receive_date = dt.Rows[i][j].ToString();
                                if (Receive_date.Trim() != "")
                                {
                                    int iend1 = Receive_date.IndexOf(" ");
                                    Receive_date = Receive_date.Substring(0, iend1);
                                    Receive_date = Receive_date.Replace("-", "/");
                                }
                                strResult.Append("<cell>" + Receive_date + "</cell>");
                                break;
                            case 6:
                                strResult.Append("<cell>" + System.Security.SecurityElement.Escape(dt.Rows[i][j].ToString()) + "</cell>");
                                break;
                            case 7:
                                strResult.Append("<cell>" + System.Security.SecurityElement.Escape(dt.Rows[i][j].ToString()) + "</cell>");
                                break;
                            case 8:
                                strResult.Append("<cell>" + System.Security.SecurityElement.Escape(dt.Rows[i][j].ToString()) + "</cell>");
                                break;
                            case 9:
                                // Columns 9 and 10 are written without SecurityElement.Escape;
                                // only the ampersand pass in Page_Load touches them.
                                strResult.Append("<cell>" + dt.Rows[i][j].ToString() + "</cell>");
                                break;
                            case 10:
                                strResult.Append("<cell>" + dt.Rows[i][j].ToString() + "</cell>");
                                break;
                        }

                    }
                    strResult.Append("</row>");
                }
                strResult.Append("</rows>");
                return strResult.ToString();
            }
            else if (getIBModel != null && strReadXmlType.Equals("exist"))
            {
                return "1";
            }
            else if (getIBModel == null && strReadXmlType.Equals("add"))
            {

                // The blank template has ten cells to match the grid: type drop-down, blank
                // number, state drop-down, five blanks (send date, receive date, Trancer, TrancNo,
                // remark), the current user's display name, and the server time. A new GUID
                // becomes the row id because the row has no database Id yet.
                StringBuilder strResultCell = new StringBuilder();
                strResultCell.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
                strResultCell.Append("<rows>");
                {
                    strResultCell.Append("<row id=\"" + System.Guid.NewGuid().ToString() + "\">");
                    string condition = GetRECEIPTTYPE("");
                    if (condition.Trim() == "")
                    { 
                        strResultCell.Append("<cell></cell>");
                    }
                    else
                    {
                        strResultCell.Append(condition);
                    }
                    strResultCell.Append("<cell></cell>");

                    condition = GetRECEIPTSTATE("");
                    if (condition.Trim() == "")
                    {
                        strResultCell.Append("<cell></cell>");
                    }
                    else
                    {
                        strResultCell.Append(condition);
                    }
           
                    strResultCell.Append("<cell></cell>");
                    strResultCell.Append("<cell></cell>");
                    strResultCell.Append("<cell></cell>");
                    strResultCell.Append("<cell></cell>");
                    strResultCell.Append("<cell></cell>");
                    strResultCell.Append("<cell>" + strShowName + "</cell>");

                    // Unlike the "addrq" reply, the server time is written in full here, including
                    // the time part.
                    string rq = T_ALL_DA.GetStrSQL("rq", "select rq=getdate()");
                    strResultCell.Append("<cell>" + rq + "</cell>");
                    strResultCell.Append("</row>");
                }
                strResultCell.Append("</rows>");
                return strResultCell.ToString();
            }
            else
            {
                return "-3";
            }
        }
        /// <summary>
        /// 获取单据类型列表
        /// </summary>
        /// <param name="strValue">初始选择项</param>
        public string GetRECEIPTTYPE(string strValue)
        {
            // Builds one editable cell: strValue as its text, then one option per non-blank
            // KEYVALUE, with the same string used as value and label. An empty key table still
            // yields a cell, just one with no options.
            DataSet ds = T_ALL_DA.GetAllSQL("select * from crm_key_code where [KEYTYPE]='单据类型'");
            if (ds != null)
            {
                StringBuilder newCell = new StringBuilder();
                newCell.Append("<cell xmlcontent=\"1\" editable=\"1\">" + strValue);
                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    if (!ds.Tables[0].Rows[i]["KEYVALUE"].ToString().Trim().Equals(""))
                    {
                        newCell.Append("<option value=\"" + ds.Tables[0].Rows[i]["KEYVALUE"].ToString() + "\">" + ds.Tables[0].Rows[i]["KEYVALUE"].ToString() + "</option>");
                    }
                }
                newCell.Append("</cell>");
                return newCell.ToString();
            }
            else
            {
                return "";
            }

        }
        /// <summary>
        /// 获取单据状态列表
        /// </summary>
        /// <param name="strValue">初始选择项</param>
        public string GetRECEIPTSTATE(string strValue)
        {
            // Works the same way as GetRECEIPTTYPE, but reads the crm_key_code rows of the state
            // key type.
            DataSet ds = T_ALL_DA.GetAllSQL("select * from crm_key_code where [KEYTYPE]='单据状态'");
            if (ds != null)
            {
                StringBuilder newCell = new StringBuilder();
                newCell.Append("<cell xmlcontent=\"1\" editable=\"1\">" + strValue);
                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    if (!ds.Tables[0].Rows[i]["KEYVALUE"].ToString().Trim().Equals(""))
                    {
                        newCell.Append("<option value=\"" + ds.Tables[0].Rows[i]["KEYVALUE"].ToString() + "\">" + ds.Tables[0].Rows[i]["KEYVALUE"].ToString() + "</option>");
                    }
                }
                newCell.Append("</cell>");
                return newCell.ToString();
            }
            else
            {
                return "";
            }

        }

        /// <summary>
        /// Columns are created only when the first row is copied, so an empty source gives a table
        /// with neither columns nor rows, and GetCells then writes an empty &lt;rows&gt; element.
        /// Values are copied by column name, one row at a time and in the same order.
        /// </summary>
        private DataTable getStatusNameTable(DataTable tempTable)
        {
            DataTable oldTable = tempTable;
            DataTable newTable = new DataTable();
            int addNum = 0;
            for (int i = 0; i < oldTable.Rows.Count; i++)
            {
                if (addNum == 0)
                {
                    for (int j = 0; j < oldTable.Columns.Count; j++)
                    {
                        DataColumn dc = new DataColumn();
                        dc.ColumnName = oldTable.Columns[j].ColumnName;
                        dc.DataType = oldTable.Columns[j].DataType;
                        newTable.Columns.Add(dc);
                    }
                    addNum = 1;
                }

                DataRow ndr = newTable.NewRow();

                for (int a = 0; a < oldTable.Columns.Count; a++)
                {
                    ndr[oldTable.Columns[a].ColumnName] = oldTable.Rows[i][a];
                }
                newTable.Rows.Add(ndr);

            }
            return newTable;
        }

        
    }
}
