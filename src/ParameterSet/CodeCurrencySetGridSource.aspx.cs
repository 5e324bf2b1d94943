/*
 * Answers currency-grid requests through query strings after a session check. read=delete and
 * read=recover act on one code_currency row chosen by gid and write a plain text result from
 * DoExcute. Any other read value goes to GetCells. GetCells returns XML rows for the whole table,
 * a literal "1" for exist, or one blank row for add. Listed rows come from a SELECT copied through
 * getStatusNameTable, and each row emits its GID as the row id followed by five escaped cells.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data;
using System.Text;
using CalbeRo.EntityDA;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CalbeRo.ParameterSet
{
    public partial class CodeCurrencySetGridSource : System.Web.UI.Page
    {
        T_ALL_DA T_ALL_DA = new T_ALL_DA();//返回执行SQL结果
        string strReadXmlType = "";//处理类型
        public string strUserID;
        private int iShowCount;
        RangeDA RangeDA = new RangeDA();
        /// <summary>
        /// Appended verbatim after WHERE 1=1 in the GetCells query. It is never assigned here, so
        /// no extra condition is added and every currency is listed.
        /// </summary>
        private string strRange = string.Empty;
        protected void Page_Load(object sender, EventArgs e)
        {
            //SessionExpire
            if (Session["USERID"] != null)
            {
                // All later work assumes a signed-in user taken from Session["USERID"].
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                // With no session user the request is handed to the error page and none of the
                // handling below runs.
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }
            if (Request.QueryString["read"] != null)
            {
                // read selects the action. When it is absent, strReadXmlType stays empty and the
                // request is answered with -2 as text/xml.
                strReadXmlType = Request.QueryString["read"].ToString().Trim();
            }
            if (Request.QueryString["showcount"] != null)
            {
                // int.Parse throws on a non-numeric showcount, so such a request fails before
                // anything is written.
                iShowCount = int.Parse(Request.QueryString["showcount"].ToString());
            }
            if (!strReadXmlType.Equals(""))
            {
                if (strReadXmlType.Equals("delete") || strReadXmlType.Equals("recover"))
                {
                    //删除，恢复
                    strCodeCurrencySetGid = Request.QueryString["gid"];
                    strHandle = Request.QueryString["read"];
                    // strHandle comes from the same read value that was already found non-empty,
                    // so only a missing gid leads to writing the iResult constant (-99) instead of
                    // calling DoExcute.
                    if (strCodeCurrencySetGid == null || strHandle == null)
                    {
                        Response.Write(iResult);
                    }
                    else
                    {
                        string strResult = DoExcute(strCodeCurrencySetGid, strHandle);
                        Response.Write(strResult);
                    }
                }
                else
                {
                    string strHTML = "";
                    // Every read value other than delete and recover ends here, including unknown
                    // ones, which get the full list.
                    strHTML = GetCells(iShowCount, strReadXmlType);
                    Response.ContentType = "text/xml";
                    strHTML.Replace("&", "&amp;");
                    Response.Write(strHTML);
                }
            }
            else
            {
                Response.ContentType = "text/xml";
                Response.Write(-2);
            }
        }
        //固定变量
        private const int iResult = -99;
        /// <summary>
        /// Filled only for delete and recover requests; both are later passed to DoExcute as
        /// arguments.
        /// </summary>
        private string strCodeCurrencySetGid;
        private string strHandle;

        /// <summary>
        /// 删除或恢复
        /// </summary>
        /// <param name="tempGid"></param>
        /// <param name="tempHandle"></param>
        /// <returns></returns>
        private string DoExcute(string tempGid, string tempHandle)
        {
            // Starts empty, so a handle that is neither delete nor recover returns an empty
            // string.
            string strBack = "";
            CalbeRo.EntityDA.CurrencyDA tempCurrencyDA = new CalbeRo.EntityDA.CurrencyDA();
            #region 删除
            // Delete looks the row up by gid and deletes it using the GID the lookup returned. A
            // lookup whose GID is null gives -3, and a blank gid skips both calls and leaves
            // iValue at 0.
            if (tempHandle == "delete")
            {
                int iValue = 0;
                if (!tempGid.Trim().Equals(""))
                {
                    CalbeRo.Models.CurrencyEntity tempObject = new CalbeRo.Models.CurrencyEntity();
                    tempObject = tempCurrencyDA.GetCurrencyByID(tempGid);
                    if (tempObject.GID != null)
                    {
                        iValue = tempCurrencyDA.DeleteCodeCtnSetByGid(tempObject.GID);
                    }
                    else
                    {
                        iValue = -3;
                    }
                }
              
                // Whatever integer DeleteCodeCtnSetByGid returned is written back as text.
                strBack = iValue.ToString();
            }
            #endregion
            // Recover returns the stored row as one comma-joined line in the order GID, CodeName,
            // Name, Description, DefaultRate, FINANCESOFTCODE. For example, a row with an empty
            // Description gives two commas side by side at the fourth position.
            if (tempHandle == "recover")
            {
                //获取币别信息
                if (!tempGid.Trim().Equals(""))
                {
                    CalbeRo.Models.CurrencyEntity tempObject = new CalbeRo.Models.CurrencyEntity();
                    tempObject = tempCurrencyDA.GetCurrencyByID(tempGid);
                    if (tempObject != null)
                    {
                        StringBuilder tempSB = new StringBuilder();
                        tempSB.Append(tempObject.GID + ",");
                        tempSB.Append(tempObject.CodeName + ",");
                        tempSB.Append(tempObject.Name + ",");
                        tempSB.Append(tempObject.Description + ",");
                        tempSB.Append(tempObject.DefaultRate + ",");
                        tempSB.Append(tempObject.FINANCESOFTCODE);
                       
                        strBack = tempSB.ToString();
                    }
                    else
                    {
                        strBack = "-3";
                    }
                }
                else
                {
                    // A blank gid gives -3 for recover, while the same input gives 0 for delete.
                    strBack = "-3";
                }
            }

            return strBack;
        }

        /// <summary>
        /// 取数
        /// </summary>
        /// <param name="iShowCount"></param>
        /// <param name="readXmlType"></param>
        /// <returns></returns>
        private string GetCells(int iShowCount, string readXmlType)
        {
            CalbeRo.EntityDA.CurrencyDA CurrencyDA = new CalbeRo.EntityDA.CurrencyDA();
            CalbeRo.EntityDA.CurrencyDA CurrencyCodeDA = new CalbeRo.EntityDA.CurrencyDA();
            // The branch is chosen on the strReadXmlType field, which Page_Load set from the same
            // read value that arrives as readXmlType. Anything except exist and add builds the
            // full grid.
            if (!strReadXmlType.Equals("exist") && !strReadXmlType.Equals("add"))
            {
                DataTable dt = new DataTable();
                // Column order matters. Index 0 must be GID for the row id, and indexes 1 to 5
                // (CODENAME, NAME, DESCRIPTION, DEFAULTRATE, FINANCESOFTCODE) become the five
                // cells. The audit columns at 6 to 9 are fetched but fall through the switch and
                // are never emitted.
                string strSql = " SELECT GID,CODENAME,NAME,DESCRIPTION,DEFAULTRATE,FINANCESOFTCODE,CREATEUSER,CREATETIME,MODIFIEDUSER,MODIFIEDTIME FROM code_currency WHERE 1=1 " + strRange + " ORDER BY CODENAME";
                dt = getStatusNameTable(CurrencyCodeDA.GetExcuteSql(strSql).Tables[0]);
                StringBuilder sb = new StringBuilder();
                sb.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
                sb.Append("<rows>");
                for (int i = 0, j = dt.Rows.Count; i < j; i++)
                {
                    int z = dt.Columns.Count;
                    // SecurityElement.Escape turns <, >, &, quotes and apostrophes into XML
                    // entities, so the value is valid inside the id attribute. DBNull values
                    // become empty strings through ToString.
                    sb.Append("<row id=\"" + System.Security.SecurityElement.Escape(dt.Rows[i]["GID"].ToString()) + "\">");
                    // k starts at 1 because column 0 has already gone into the row id.
                    for (int k = 1; k < z; k++)
                    {
                        switch (k)
                        {
                            case 1:
                                sb.Append("<cell>"+System.Security.SecurityElement.Escape(dt.Rows[i][k].ToString())+"</cell>");
                                break; //表格
                            case 2:
                                sb.Append("<cell>" + System.Security.SecurityElement.Escape(dt.Rows[i][k].ToString()) + "</cell>");
                                break;//表格
                            case 3:
                                sb.Append("<cell>" + System.Security.SecurityElement.Escape(dt.Rows[i][k].ToString()) + "</cell>");
                                break;//表格
                            case 4:
                                sb.Append("<cell>" + System.Security.SecurityElement.Escape(dt.Rows[i][k].ToString()) + "</cell>");
                                break; //表格
                            case 5:
                                sb.Append("<cell>" + System.Security.SecurityElement.Escape(dt.Rows[i][k].ToString()) + "</cell>");
                                break;//表格
                           
                        }
                    }

                    sb.Append("</row>");

                }
                sb.Append("</rows>");
                return sb.ToString();
            }
            else if (strReadXmlType.Equals("exist"))
            {
                // exist always answers with the literal 1 and does not query the database.
                return "1";
            }
            else if (strReadXmlType.Equals("add"))
            {
                //准备新增数据
                StringBuilder sb = new StringBuilder();
                sb.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
                sb.Append("<rows>");
                // add returns a single row with a new GUID as its id and five empty cells, the
                // same cell count as a listed row.
                sb.Append("<row id=\"" + System.Guid.NewGuid().ToString() + "\">");
                sb.Append("<cell></cell>");
                sb.Append("<cell></cell>");
                sb.Append("<cell></cell>");
                sb.Append("<cell></cell>");
                sb.Append("<cell></cell>");
                sb.Append("</row>");
                sb.Append("</rows>");
                return sb.ToString();
            }
            else
            {
                return "-3";
            }
        }
     
        /// <summary>
        /// 复制数据表
        /// </summary>
        /// <returns></returns>
        private DataTable getStatusNameTable(DataTable tempTable)
        {
            // Copies tempTable into a new table, keeping column names and types and copying values
            // by column name. The columns are created while the first row is handled, so an empty
            // source gives a table with no columns and no rows; the caller's row loop then simply
            // runs zero times.
            DataTable sourceTable = tempTable;
            DataTable resultTable = new DataTable();
            int iResult = 0;
            for (int i = 0; i < sourceTable.Rows.Count; i++)
            {
                if (iResult == 0)
                {
                    for (int j = 0; j < sourceTable.Columns.Count; j++)
                    {
                        DataColumn tempDC = new System.Data.DataColumn();
                        tempDC.ColumnName = sourceTable.Columns[j].ColumnName;
                        tempDC.DataType = sourceTable.Columns[j].DataType;
                        resultTable.Columns.Add(tempDC);
                    }
                    iResult = 1;
                }
                DataRow tempRow = resultTable.NewRow();
                for (int j = 0; j < sourceTable.Columns.Count; j++)
                {
                    tempRow[sourceTable.Columns[j].ColumnName] = sourceTable.Rows[i][j];
                }
                resultTable.Rows.Add(tempRow);
            }

            return resultTable;
        }
    }
}
