/*
 * Serves one HTTP request whose "read" query value picks the job: delete or recover a voucher
 * item, build vouchers from fee settlement records, or return grid XML for the items of one
 * voucher. Page_Load copies the session user and the query values into fields first, and every
 * other method reads those fields, so it must run before them. GetCells builds the grid XML and
 * calls GetITEMNO, GetACCID, GetCRMClientCells and GetSALE for the numbering and the drop-down
 * cells. setVouchers calls getSC once for all selected fee records or once per record. getSC
 * writes a voucher header and its items with help from getgid, getVOUNO and SqlQuote.
 */
using System;
using System.Data;
using System.Collections;
using System.Web;
using System.Web.UI;
using CalbeRo;
using System.Text;
using System.Collections.Generic;
using System.Web.SessionState;

namespace CalbeRo.CW
{
    /// <summary>
    /// CW_VouchersGridSource 的摘要说明
    /// </summary>
    public class CwVouchersAddDoGridSource : System.Web.UI.Page
    {
        /// <summary>
        /// Set from the "read" query value and used to choose the job. When the request has no
        /// "read" value it stays empty and the response is "-2".
        /// </summary>
        private string strReadXmlType = "";  //add or edit
        /// <summary>
        /// Written back when a delete or recover request lacks the item gid, the read value or the
        /// session user. The database is not touched in that case.
        /// </summary>
        private const int iResult = -99;
        /// <summary>
        /// Parsed with int.Parse from "showcount". A value that is not an integer throws
        /// FormatException before any job runs.
        /// </summary>
        private int iShowCount;
        private string strCwVouchersAddDoGid;
        /// <summary>
        /// A second copy of the "read" value, handed to DoExcute as the delete or recover choice.
        /// </summary>
        private string strHandle;
        /// <summary>
        /// Null when the session has no USERID. getSC stores it as MODIFIEDUSER and looks up the
        /// preparer name with it. GetSALE passes it to GetOP.
        /// </summary>
        public string strUserID;
        /// <summary>
        /// The voucher number whose items GetCells lists and GetITEMNO numbers. It is null when the
        /// query has no "ordno".
        /// </summary>
        public string strORDNO;
        /// <summary>
        /// Comma-separated settlement gids that setVouchers turns into a quoted SQL list.
        /// </summary>
        public string strGIDS;
        /// <summary>
        /// Shared data-access object for the raw SQL in setVouchers, getSC and getVOUNO.
        /// </summary>
        CalbeRo.EntityDA.T_ALL_DA T_ALL_DA = new CalbeRo.EntityDA.T_ALL_DA();
        string strRange = string.Empty;
        CalbeRo.EntityDA.RangeDA RangeDA = new CalbeRo.EntityDA.RangeDA();

        /// <summary>
        /// Fills the fields from the session and the query string, then dispatches on the "read"
        /// value. "delete" and "recover" go to DoExcute, "isvouchers" goes to setVouchers, and any
        /// other non-empty value goes to GetCells as XML.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            if (Request.QueryString["read"] != null)
            {
                this.strReadXmlType = Request.QueryString["read"].ToString().Trim();
            }
            if (Request.QueryString["showcount"] != null)
            {
                // No range check: zero or a negative count is accepted as is.
                this.iShowCount = int.Parse(Request.QueryString["showcount"].ToString());
            }
            if (Request.QueryString["ordno"] != null)
            {
                this.strORDNO = Request.QueryString["ordno"].ToString();
            }
            if (Request.QueryString["gids"] != null)
            {
                this.strGIDS = Request.QueryString["gids"].ToString();
            }
            // Each branch writes exactly one response body. The caller tells outcomes apart by
            // this text: -99, -2, -3, a number, an id list or XML.
            if (!this.strReadXmlType.Equals(""))
            {
                if (this.strReadXmlType.Equals("delete") || this.strReadXmlType.Equals("recover"))
                {
                    // The item gid comes from "gid". "gids" is separate and only used for voucher
                    // building.
                    this.strCwVouchersAddDoGid = Request.QueryString["gid"];
                    this.strHandle = Request.QueryString["read"];
                    // All three values must be present. A missing session user blocks delete and
                    // recover even when the gid is given.
                    if (this.strCwVouchersAddDoGid == null || this.strHandle == null || this.strUserID == null)
                        Response.Write(iResult);
                    else
                    {
                        string strMessage = DoExcute(this.strCwVouchersAddDoGid, this.strHandle);
                        Response.Write(strMessage);
                    }
                }
                else if (strReadXmlType.Equals("isvouchers"))
                {
                    // Written without an XML content type. The body is a comma list of new voucher
                    // ids, an empty string, or a settings message.
                    string strXml = setVouchers();
                    Response.Write(strXml);
                }
                else
                {
                    string strXml = "";
                    strXml = GetCells(this.iShowCount, this.strReadXmlType);
                    // Cell values are joined without escaping, so ampersands are escaped
                    // afterwards over the whole text. For example, a customer "A&B" reaches the
                    // client as "A&amp;B".
                    Response.ContentType = "text/xml";
                    strXml = strXml.Replace("&", "&amp;");
                    Response.Write(strXml);
                }
            }
            else
            {
                // No "read" value: the reply is the marker -2, sent with the XML content type.
                Response.ContentType = "text/xml";
                Response.Write("-2");
            }
        }
        /// <summary>
        /// 执行删除或者恢复
        /// </summary>
        /// <param name="tempGid"></param>
        /// <param name="tempHandle">执行的类型，delete or recover</param>
        /// <returns>执行结果</returns>
        /// 
        private string DoExcute(string tempGid, string tempHandle)
        {
            // Returns a status string. For delete it is Delete's numeric result, "0" for a blank
            // gid, or "-3" when GetModel finds no GID. For recover it is the item's fields joined
            // by commas, in the same order as the columns GetCells selects, or "-3".
            string strMessage = "";
            CalbeRo.EntityDA.CwVouitemsDA bll = new CalbeRo.EntityDA.CwVouitemsDA();
            if (tempHandle == "delete")//删除数据，将IsDeleted置为1
            {
                // This local hides the -99 constant field. Inside this block it starts at 0, and 0
                // is returned for a blank gid.
                int iResult;
                iResult = 0;
                if (!tempGid.Trim().Equals(""))
                {
                    CalbeRo.Models.CwVouitemsEntity model = new CalbeRo.Models.CwVouitemsEntity();
                    model = bll.GetModel(tempGid);
                    // The item is looked up before deleting, so an unknown gid gives -3 instead of
                    // calling Delete.
                    if (model.GID != null)
                    {
                        iResult = bll.Delete(model.GID);
                    }
                    else
                    {
                        iResult = -3;
                    }
                }
                strMessage = iResult.ToString();
            }
            // A separate if rather than else-if. tempHandle cannot equal both words, so at most
            // one block runs; any other value returns "".
            if (tempHandle == "recover")
            {
                if (!tempGid.Trim().Equals(""))
                {
                    CalbeRo.Models.CwVouitemsEntity model = new CalbeRo.Models.CwVouitemsEntity();
                    model = bll.GetModel(tempGid);
                    if (model != null)
                    {
                        System.Text.StringBuilder strReturnValue = new System.Text.StringBuilder();
                        // Fourteen fields from GID to BLNO, without a trailing comma, so the
                        // client can split them by position.
                        strReturnValue.Append(model.GID + ",");
                        strReturnValue.Append(model.ITEMNO + ",");
                        strReturnValue.Append(model.EXPLAN + ",");
                        strReturnValue.Append(model.ACCID + ",");
                        strReturnValue.Append(model.ACCNAME + ",");
                        strReturnValue.Append(model.AMTDR + ",");
                        strReturnValue.Append(model.AMTCR + ",");
                        strReturnValue.Append(model.FCYDR + ",");
                        strReturnValue.Append(model.FCYCR + ",");
                        strReturnValue.Append(model.FCYEXRATE + ",");
                        strReturnValue.Append(model.CUSTOMERNAME + ",");
                        strReturnValue.Append(model.CORPID + ",");
                        strReturnValue.Append(model.SALE + ",");
                        strReturnValue.Append(model.BLNO);

                        strMessage = strReturnValue.ToString();
                    }
                    else
                    {
                        strMessage = "-3";
                    }
                }
                else
                {
                    // A blank gid gives "-3" here, while the delete path gives "0" for the same
                    // input.
                    strMessage = "-3";
                }
            }
            return strMessage;
        }

        /// <summary>
        /// 获得XMLHTTP请起时数据
        /// </summary>
        /// <param name="iShowCount">每页要显示的记录数量</param>
        /// <param name="readXmlType">xmlHTTP向服务器传回来的参数，如：add or update</param>
        /// <returns>需要返回到页面上的XML格式字符串</returns>
        /// 
        private string GetCells(int iShowCount, string readXmlType)
        {
            // List mode selects the items of strORDNO, copies them with getStatusNameTable and
            // writes one row element per item. "exist" returns "1" without a query. "add" returns
            // one blank row with a fresh id and the next item number.
            CalbeRo.EntityDA.CwVouitemsDA CwVouitemsDA = new CalbeRo.EntityDA.CwVouitemsDA();
            CalbeRo.EntityDA.CwVouitemsDA CwVouitemsDA1 = new CalbeRo.EntityDA.CwVouitemsDA();
            if (!this.strReadXmlType.Equals("exist") && !this.strReadXmlType.Equals("add"))
            {
                DataTable modelDataTable = new DataTable();
                string strSQL = "";
                // The column order of this SELECT is what the switch below relies on. Index 0
                // (GID) becomes the row id, and indexes 1 to 13 run from ITEMNO to BLNO. Inserting
                // or reordering a column shifts every cell after it.
                strSQL = " SELECT GID,ITEMNO,EXPLAN,ACCID,ACCNAME,AMTDR,AMTCR,FCYDR,FCYCR,FCYEXRATE,CUSTOMERNAME,CORPID,SALE,BLNO FROM cw_vouitems WHERE 1=1 "
                    + "and ORDNO='" + this.strORDNO.ToString().Trim().Replace("'", "''") + "'"
                    + strRange
                    + " ORDER BY ITEMNO";
                // Only the first result table is used.
                modelDataTable = getStatusNameTable(CwVouitemsDA1.GetExcuteSql(strSQL).Tables[0]);
                StringBuilder xmlCells = new StringBuilder();
                xmlCells.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
                //取得表格有多少行数据
                int iRowCount = modelDataTable.Rows.Count;
                xmlCells.Append("<rows>");
                for (int i = 0; i < iRowCount; i++)
                {
                    int iColumnCount = modelDataTable.Columns.Count;
                    // The row id is the item GID, so later delete or recover requests can send it
                    // back as "gid".
                    xmlCells.Append("<row id=\"" + modelDataTable.Rows[i]["GID"].ToString() + "\">");

                    // The first cell is always the literal 0 instead of a column value, so the
                    // loop starts at index 1.
                    xmlCells.Append("<cell>0</cell>");
                    for (int j = 1; j < iColumnCount; j++)
                    {
                        switch (j)
                        {
                            case 1:
                                xmlCells.Append("<cell>" + modelDataTable.Rows[i][j].ToString() + "</cell>");
                                break;
                            case 2:
                                xmlCells.Append("<cell>" + modelDataTable.Rows[i][j].ToString() + "</cell>");
                                break;
                            case 3:
                                // The ACCID column becomes a drop-down cell with the current
                                // account first and the account list after it. The plain value is
                                // used only when GetACCID returns "". The account table is read
                                // again for every row.
                                string GetACCIDstr = GetACCID(modelDataTable.Rows[i][j].ToString().Trim());
                                if (GetACCIDstr != "")
                                {
                                    xmlCells.Append(GetACCIDstr);
                                }
                                else
                                {
                                    xmlCells.Append("<cell>" + modelDataTable.Rows[i][j].ToString() + "</cell>");
                                }
                                break;
                            case 4:
                                xmlCells.Append("<cell>" + modelDataTable.Rows[i][j].ToString() + "</cell>");
                                break;
                            case 5:
                                xmlCells.Append("<cell>" + modelDataTable.Rows[i][j].ToString() + "</cell>");
                                break;
                            case 6:
                                xmlCells.Append("<cell>" + modelDataTable.Rows[i][j].ToString() + "</cell>");
                                break;
                            case 7:
                                xmlCells.Append("<cell>" + modelDataTable.Rows[i][j].ToString() + "</cell>");
                                break;
                            case 8:
                                xmlCells.Append("<cell>" + modelDataTable.Rows[i][j].ToString() + "</cell>");
                                break;
                            case 9:
                                xmlCells.Append("<cell>" + modelDataTable.Rows[i][j].ToString() + "</cell>");
                                break;
                            case 10:
                                // The CUSTOMERNAME column gets the client drop-down in the same
                                // way. The client list is fetched once per row.
                                string GetCRMClientCellsstr = GetCRMClientCells(modelDataTable.Rows[i][j].ToString().Trim());
                                if (GetCRMClientCellsstr != "")
                                {
                                    xmlCells.Append(GetCRMClientCellsstr);
                                }
                                else
                                {
                                    xmlCells.Append("<cell>" + modelDataTable.Rows[i][j].ToString() + "</cell>");
                                }
                                break;
                            case 11:
                                xmlCells.Append("<cell>" + modelDataTable.Rows[i][j].ToString() + "</cell>");
                                break;
                            case 12:
                                // The SALE column gets the salesman drop-down, built from the list
                                // GetOP returns for the current user.
                                string GetSALEstr = GetSALE(modelDataTable.Rows[i][j].ToString().Trim());
                                if (GetSALEstr != "")
                                {
                                    xmlCells.Append(GetSALEstr);
                                }
                                else
                                {
                                    xmlCells.Append("<cell>" + modelDataTable.Rows[i][j].ToString() + "</cell>");
                                }
                                break;
                            case 13:
                                xmlCells.Append("<cell>" + modelDataTable.Rows[i][j].ToString() + "</cell>");
                                break;
                        }
                    }
                    xmlCells.Append("</row>");
                }
                xmlCells.Append("</rows>");
                return xmlCells.ToString();
            }
            else if (this.strReadXmlType.Equals("exist"))
            {
                // "exist" is answered with "1" without any database check.
                return "1";
            }
            else if (this.strReadXmlType.Equals("add"))
            {
                // The blank row uses the same cell order as list mode: fixed 0, item number,
                // explanation, account, account name, five amounts, customer, CORPID, salesman and
                // BLNO.
                StringBuilder xmlCells = new StringBuilder();
                xmlCells.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");

                xmlCells.Append("<rows>");
                
                // A new Guid is used only as the client row id. Nothing is stored here.
                xmlCells.Append("<row id=\"" + Guid.NewGuid().ToString() + "\">");
                xmlCells.Append("<cell>0</cell>");
                // The item number is max+1 for the current voucher, read from the database when
                // the row is built.
                xmlCells.Append("<cell>" + GetITEMNO() + "</cell>");
                xmlCells.Append("<cell></cell>");  //摘要

                // An empty current value gives a drop-down with no preset account. If GetACCID
                // returns "", an empty plain cell is used.
                string GetACCIDstr = GetACCID("");  //科目      
                if (GetACCIDstr.Trim() == "")
                {
                    xmlCells.Append("<cell></cell>");
                }
                else
                {
                    xmlCells.Append(GetACCIDstr);
                }

                xmlCells.Append("<cell></cell>");  //科目名称
                // The five amount cells start at 0, not empty, so the grid shows numbers.
                xmlCells.Append("<cell>0</cell>");  //借方
                xmlCells.Append("<cell>0</cell>");  //贷方
                xmlCells.Append("<cell>0</cell>");  //借方本位币
                xmlCells.Append("<cell>0</cell>");  //贷方本位币
                xmlCells.Append("<cell>0</cell>");  //汇率

                // The client drop-down for the new row also has no preset value.
                string GetCRMClientCellsstr = GetCRMClientCells("");  //往来单位 
                if (GetCRMClientCellsstr.Trim() == "")
                {
                    xmlCells.Append("<cell></cell>");
                }
                else
                {
                    xmlCells.Append(GetCRMClientCellsstr);
                }

                xmlCells.Append("<cell></cell>");  //MBL

                // The salesman drop-down uses the session user's list, like list mode.
                string GetSALEstr = GetSALE("");  //业务员
                if (GetSALEstr.Trim() == "")
                {
                    xmlCells.Append("<cell></cell>");
                }
                else
                {
                    xmlCells.Append(GetSALEstr);
                }
                xmlCells.Append("<cell></cell>");  //业务视图编号
                xmlCells.Append("</row>");
                xmlCells.Append("</rows>");

                return xmlCells.ToString();
            }
            else
            {
                return "-3";
            }
        }

        /// <summary>
        /// isnull(max,0)+1 yields the next free number. For example, items 1, 2 and 5 give 6, and a
        /// voucher with no items gives 1. A null strORDNO is treated as the empty number.
        /// </summary>
        private string GetITEMNO()
        {
            CalbeRo.EntityDA.CwVouitemsDA CwVouitemsDA = new CalbeRo.EntityDA.CwVouitemsDA();
            string value = CwVouitemsDA.GetStrSQL("hh", "select isnull(max(ITEMNO),0)+1 as hh from Cw_Vouitems where ORDNO='" + (this.strORDNO ?? "").Replace("'", "''") + "'");
            return value;
        }
        /// <summary>
        /// Returns one cell element marked editable with XML content. Its text is the current
        /// account, followed by an option for each account in ACCID order. The method returns ""
        /// only when the query returns null.
        /// </summary>
        public string GetACCID(string strACCID)
        {
            CalbeRo.EntityDA.T_ALL_DA T_ALL_DA = new CalbeRo.EntityDA.T_ALL_DA();
            DataSet modelDataTable = T_ALL_DA.GetAllSQL("select * from cw_accitems order by ACCID");
            if (modelDataTable != null)
            {
                System.Text.StringBuilder xmlCells = new StringBuilder();
                xmlCells.Append("<cell xmlcontent=\"1\" editable=\"1\">" + strACCID);
                for (int i = 0; i < modelDataTable.Tables[0].Rows.Count; i++)
                {
                    // Accounts with a blank ACCID get no option. The others appear as "ACCID |
                    // ACCNAME"; for example ACCID A01 named Cash shows as "A01 | Cash".
                    if (!modelDataTable.Tables[0].Rows[i]["ACCID"].ToString().Trim().Equals(""))
                    {
                        xmlCells.Append("<option value=\"" + modelDataTable.Tables[0].Rows[i]["ACCID"].ToString() + "\">" + modelDataTable.Tables[0].Rows[i]["ACCID"].ToString() + " | " + modelDataTable.Tables[0].Rows[i]["ACCNAME"].ToString() + "</option>");
                    }
                }
                xmlCells.Append("</cell>");
                return xmlCells.ToString();
            }
            return "";
        }
        /// <summary>
        /// Builds the same kind of editable cell from the client list. The cell text is the current
        /// customer value, followed by one option per client.
        /// </summary>
        public string GetCRMClientCells(string strClientValue)
        {
            CalbeRo.EntityDA.CRMClientDA CRMClientDA = new CalbeRo.EntityDA.CRMClientDA();
            DataTable modelDataTable = new DataTable();
            modelDataTable = CRMClientDA.GetCRMClientList().Tables[0];
            if (modelDataTable != null)
            {
                System.Text.StringBuilder xmlCells = new StringBuilder();
                xmlCells.Append("<cell xmlcontent=\"1\" editable=\"1\">" + strClientValue);
                for (int i = 0; i < modelDataTable.Rows.Count; i++)
                {
                    // Clients with a blank short name are left out. Option value and label are the
                    // same text, so choosing one stores the whole label.
                    if (!modelDataTable.Rows[i]["SHORTNAME"].ToString().Trim().Equals(""))
                    {
                        // The code is upper-cased before joining. For example, code "abc" with
                        // short name "Foo" gives "ABC | Foo".
                        string value = modelDataTable.Rows[i]["CODENAME"].ToString().ToUpper() + " | " + modelDataTable.Rows[i]["SHORTNAME"].ToString();
                        xmlCells.Append("<option value=\"" + value + "\">" + value + "</option>");
                    }
                }
                xmlCells.Append("</cell>");

                return xmlCells.ToString();
            }
            return "";
        }
        /// <summary>
        /// 获取业务员
        /// </summary>
        /// <returns></returns>
        public string GetSALE(string strClientValue)
        {
            // Builds the salesman cell from the GetOP result for the session user with the
            // "isSaleMan" argument. strClientValue is the current salesman text shown before the
            // options.
            CalbeRo.EntityDA.T_ALL_DA t_all_DA = new CalbeRo.EntityDA.T_ALL_DA(); //可获取所有的责任人
            DataSet ds = t_all_DA.GetOP(this.strUserID, "isSaleMan");
            if (ds != null)
            {
                System.Text.StringBuilder xmlCells = new StringBuilder();
                xmlCells.Append("<cell xmlcontent=\"1\" editable=\"1\">" + strClientValue);
                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    // Rows with a blank CODENAME are skipped. The others become "CODENAME |
                    // SHOWNAME", with the code upper-cased, used as both value and label.
                    if (!ds.Tables[0].Rows[i]["CODENAME"].ToString().Trim().Equals(""))
                    {
                        string value = ds.Tables[0].Rows[i]["CODENAME"].ToString().ToUpper() + " | " + ds.Tables[0].Rows[i]["SHOWNAME"].ToString();
                        xmlCells.Append("<option value=\"" + value + "\">" + value + "</option>");
                    }
                }
                xmlCells.Append("</cell>");
                return xmlCells.ToString();
            }
            return "";
        }
        /// <summary>
        /// 重建DataTable
        /// </summary>
        /// <param name="tempTable"></param>
        /// <returns></returns>
        private DataTable getStatusNameTable(DataTable tempTable)
        {
            // Copies the table into a new DataTable, keeping column names and types only.
            // Constraints and keys are not carried over.
            DataTable dt = tempTable;
            //获取加载后的DataTable
            DataTable returnTempTable = new DataTable();

            // Flag that makes the columns get copied once, when the first row is met. An input
            // with no rows therefore returns a table with no columns.
            int i = 0;
            for (int j = 0; j < dt.Rows.Count; j++)
            {
                if (i == 0)
                {
                    //添加与模版一致的列            
                    for (int m = 0; m < dt.Columns.Count; m++)
                    {
                        DataColumn coll = new DataColumn();
                        coll.ColumnName = dt.Columns[m].ColumnName;
                        coll.DataType = dt.Columns[m].DataType;
                        returnTempTable.Columns.Add(coll);
                    }
                    i = 1; //只执行这一次               
                }
                DataRow dr = returnTempTable.NewRow();
                for (int k = 0; k < dt.Columns.Count; k++)
                {
                    // Values are assigned by column name, matching the columns just copied.
                    dr[dt.Columns[k].ColumnName] = dt.Rows[j][k];
                }
                returnTempTable.Rows.Add(dr);
            }
            return returnTempTable;
        }
        /// <summary>
        /// Builds the voucher id: "VOU" plus a Guid with its hyphens removed, 35 characters in all.
        /// Because it has no hyphen, setVouchers can treat a "-" in a result as failure.
        /// </summary>
        protected string getgid()
        {
            string strGuid = System.Guid.NewGuid().ToString();
            strGuid = strGuid.Replace("-", "");
            strGuid = "VOU" + strGuid;
            return strGuid;
        }
        /// <summary>
        /// Doubles every single quote, as SQL string literals need; for example O'Neil becomes
        /// O''Neil. A null argument throws.
        /// </summary>
        private static string SqlQuote(string value)
        {
            return value.Replace("'", "''");
        }
        /// <summary>
        /// Returns the new voucher ids joined by commas. It returns "" when the gid list is blank
        /// or any voucher failed, and a settings message when no voucher settings row can be read.
        /// </summary>
        protected string setVouchers()
        {
            string strSQL = "";
            string returnGid = "";
            string valueGid = "";
            // A blank list skips all work and the empty valueGid is returned.
            if (strGIDS.Trim() != "")
            {
                strSQL = "SELECT top 1 * from cw_design";
                DataSet dt = T_ALL_DA.GetAllSQL(strSQL);
                // A null dataset means the settings could not be read. Otherwise the first row is
                // taken as the settings for everything below.
                if (dt == null)
                {
                    return "请先设置帐套信息！";
                }

                // Quotes each gid for an SQL IN list. For example, "g1,g2" becomes "'g1','g2'",
                // and any quote inside a gid is doubled first.
                string strGid = strGIDS.Trim().Replace("'", "''").Replace(",", "','");
                strGid = "'" + strGid.Trim() + "'";
                // When ISMGSC is True, all selected records are merged into one voucher. Otherwise
                // one voucher is made per gid.
                if (dt.Tables[0].Rows[0]["ISMGSC"].ToString().Trim() == "True")
                {
                    returnGid = getSC(dt, strGid.Trim(), "");
                    valueGid = valueGid + returnGid;
                }
                else
                {
                    // Each piece is a single quoted gid such as "'g1'", which getSC puts into its
                    // IN list on its own.
                    string[] str = strGid.Trim().Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                    if (str.Length > 0)
                    {
                        for (int n = 0; n < str.Length; n++)
                        {
                            returnGid = getSC(dt, str[n].ToString().Trim(), "");
                            valueGid = valueGid + "," + returnGid;
                        }
                        if (valueGid.Trim().Length > 0)
                        {
                            // Removes the leading comma added before the first id. For example,
                            // ",VOUa,VOUb" becomes "VOUa,VOUb".
                            valueGid = valueGid.Trim().Substring(1);
                        }
                    }
                }
                // getSC returns "-1" on failure. In a list such as "VOUa,-1" the hyphen is after
                // the start, so "" is returned. A lone "-1" has its hyphen at index 0 and is
                // returned as is.
                if (valueGid.IndexOf("-") > 0)
                {
                    return "";
                }
            }
            return valueGid;
        }

        protected string getSC(DataSet ds, string sGids, string strVESSEL)
        {
            // Builds and saves one voucher for the fee records whose gid_s is in sGids. First come
            // party items grouped by fee type, customer, currency and rate, then bank items
            // grouped by bill number. Finally a header with date, number and totals is passed with
            // the items to setInsertAll. It returns the new voucher id, or "-1" when the first fee
            // query returns null.
            string strSQL = "";
            string strexplan = "";
            decimal tamtdr = 0;  //应收合计（本位币）
            decimal tamtcr = 0;  //应付合计（本位币）
            int n = 0;
            decimal amtcr = 0;  //应收人民币贷方合计
            decimal amtdr = 0;  //应付人民币借方合计
            decimal arfcamtcr = 0;  //应收外币贷方合计（本位币）
            decimal apfcamtdr = 0;  //应付外币借方合计（本位币）
            int index = 0;
            decimal cl = 0; //汇率

            // Loads the account records named in the settings. AR and AP cover RMB receivables and
            // payables, ARFC and APFC cover foreign ones, and APMBSPENDING and APTMSFC are the
            // alternative payable accounts. A null result makes the items below use blank names
            // and default flags.
            strSQL = "SELECT top 1 * from cw_accitems where ACCID='" + SqlQuote(ds.Tables[0].Rows[0]["AR"].ToString().Trim()) + "'";
            DataSet dsar = T_ALL_DA.GetAllSQL(strSQL);

            strSQL = "SELECT top 1 * from cw_accitems where ACCID='" + SqlQuote(ds.Tables[0].Rows[0]["AP"].ToString().Trim()) + "'";
            DataSet dsap = T_ALL_DA.GetAllSQL(strSQL);

            strSQL = "SELECT top 1 * from cw_accitems where ACCID='" + SqlQuote(ds.Tables[0].Rows[0]["ARFC"].ToString().Trim()) + "'";
            DataSet dsarfc = T_ALL_DA.GetAllSQL(strSQL);

            strSQL = "SELECT top 1 * from cw_accitems where ACCID='" + SqlQuote(ds.Tables[0].Rows[0]["APFC"].ToString().Trim()) + "'";
            DataSet dsapfc = T_ALL_DA.GetAllSQL(strSQL);

            strSQL = "SELECT top 1 * from cw_accitems where ACCID='" + SqlQuote(ds.Tables[0].Rows[0]["APMBSPENDING"].ToString().Trim()) + "'";
            DataSet dsapmbs = T_ALL_DA.GetAllSQL(strSQL);


            strSQL = "SELECT top 1 * from cw_accitems where ACCID='" + SqlQuote(ds.Tables[0].Rows[0]["APTMSFC"].ToString().Trim()) + "'";
            DataSet dsaptmsc = T_ALL_DA.GetAllSQL(strSQL);

            string strWhere = "";
            // Lists the optional columns switched on in the settings. They are added to the
            // SELECT, GROUP BY and ORDER BY, so each distinct value gets its own item. For
            // example, CUSTNO and VESSEL on gives ",CUSTNO,VESSEL".
            if (ds.Tables[0].Rows[0]["ISRPCUSTNO"].ToString().Trim() == "True"){ strWhere += ",CUSTNO"; }
            if (ds.Tables[0].Rows[0]["ISRPMBLNO"].ToString().Trim() == "True") { strWhere += ",MBLNO"; }
            if (ds.Tables[0].Rows[0]["ISRPVESSEL"].ToString().Trim() == "True") { strWhere += ",VESSEL"; }
            if (ds.Tables[0].Rows[0]["ISRPVOYNO"].ToString().Trim() == "True") { strWhere += ",VOYNO"; }

            // One id is made per call and used as ORDNO for the header and every item.
            string strGid = getgid();
            CalbeRo.EntityDA.CwVouchersDA CwVouchersDA = new CalbeRo.EntityDA.CwVouchersDA();
            IList<CalbeRo.Models.CwVouitemsEntity> lstCwVouitemsEntity = new List<CalbeRo.Models.CwVouitemsEntity>();

            // Fee type 1 becomes 应收账款 and 2 becomes 应付账款. The branches below compare against these
            // texts.
            strSQL = "SELECT (CASE WHEN FEETYPE = 1 THEN '应收账款' WHEN FEETYPE=2 THEN '应付账款' ELSE '' END) as FEETYPE";
            // The customer's FAPCODE and FARCODE are taken from the first info_client row whose
            // SHORTNAME equals the fee's CUSTOMERNAME.
            strSQL += ",FAPCODE=(select top 1 FAPCODE from info_client where SHORTNAME=VW_ch_fee_settlement_do.CUSTOMERNAME)";
            strSQL += ",FARCODE=(select top 1 FARCODE from info_client where SHORTNAME=VW_ch_fee_settlement_do.CUSTOMERNAME)";
            // je is the sum in the fee's own currency and hj is the sum converted at its rate,
            // with a missing rate taken as 1. For example, USD fees of 100 and 50 at rate 7 give
            // je 150 and hj 1050.
            strSQL += ",SETTLETYPE,CUSTOMERNAME,EXCHANGERATE=isnull(EXCHANGERATE,1),CURRENCY,SUM(AMOUNT) AS je,SUM(AMOUNT*isnull(EXCHANGERATE,1)) AS hj";
            strSQL += ",ACCOUNTRMB,ACCOUNTUSD" + strWhere;
            strSQL += " From VW_ch_fee_settlement_do WHERE 1=1 ";

            // strVESSEL is appended as is; setVouchers always passes "".
            strSQL += " and gid_s in (" + sGids.Trim() + ") " + strVESSEL+ "";
            strSQL += " GROUP BY FEETYPE,CUSTOMERNAME,EXCHANGERATE,CURRENCY,SETTLETYPE,ACCOUNTRMB,ACCOUNTUSD" + strWhere;
            strSQL += " ORDER BY FEETYPE desc,CURRENCY,CUSTOMERNAME" + strWhere + "";
            DataSet qzds = T_ALL_DA.GetAllSQL(strSQL);
            if (qzds != null)
            {
                string strID = "";
                string strID1 = "";
                for (int i = 0; i < qzds.Tables[0].Rows.Count; i++)
                {
                    // Item numbers follow the row position, starting at 0. The bank items continue
                    // from the last value: three grouped rows give items 0 to 2, then 3, 4 and so
                    // on.
                    index = i;
                    CalbeRo.Models.CwVouitemsEntity model = new CalbeRo.Models.CwVouitemsEntity();
                    model.ORDNO = strGid.Trim();
                    model.ITEMNO = index;
                    model.PACCID = "";
                    model.PROPERTY = 0;
                    model.GRADE = 0;
                    if (qzds.Tables[0].Rows[i]["FEETYPE"].ToString().Trim() == "应收账款")
                    {
                        tamtdr += decimal.Parse(qzds.Tables[0].Rows[i]["hj"].ToString().Trim());

                        // An RMB receivable credits the AR account with je, since no conversion is
                        // needed. amtcr collects these amounts for the header total.
                        if (qzds.Tables[0].Rows[i]["CURRENCY"].ToString().Trim() == "RMB")
                        {
                            model.ACCID = ds.Tables[0].Rows[0]["AR"].ToString().Trim().Trim();
                                model.AMTDR = 0;
                                model.AMTCR = decimal.Parse(qzds.Tables[0].Rows[i]["je"].ToString().Trim());

                                model.ISFCY = false;
                                model.FCYNO = "RMB";
                                model.FCYDR = 0;
                                model.FCYCR = 0;

                                amtcr = amtcr + decimal.Parse(qzds.Tables[0].Rows[i]["je"].ToString().Trim());
                                // With no AR record the item gets a blank name, all flags false
                                // and side D. Otherwise the side is D when the record's DC is 借,
                                // else C.
                                if (dsar == null)
                                {
                                    model.ACCNAME = "";
                                    model.ISDEPTACC = false;
                                    model.ISEMPLACC = false;
                                    model.ISCORPACC = false;
                                    model.ISITEMACC = false;
                                    model.DC = "D";
                                }
                                else
                                {
                                    model.ACCNAME = dsar.Tables[0].Rows[0]["ACCNAME"].ToString().Trim();
                                    model.ISDEPTACC = bool.Parse(dsar.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim());
                                    model.ISEMPLACC = bool.Parse(dsar.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim());
                                    model.ISCORPACC = bool.Parse(dsar.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim());
                                    model.ISITEMACC = bool.Parse(dsar.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim());
                                    if (dsar.Tables[0].Rows[0]["DC"].ToString().Trim() == "借")
                                    {
                                        model.DC = "D";
                                    }
                                    else
                                    {
                                        model.DC = "C";
                                    }
                                }
                        }
                        else if (qzds.Tables[0].Rows[i]["CURRENCY"].ToString().Trim() != "RMB")
                        {
                            // A foreign receivable credits ARFC with the converted hj and keeps
                            // the foreign je in FCYCR. For example, USD 150 at 7 gives AMTCR 1050
                            // and FCYCR 150. FCYNO is set to "USD" for every non-RMB currency.
                            model.ACCID = ds.Tables[0].Rows[0]["ARFC"].ToString().Trim();
                            model.AMTDR = 0;
                            model.AMTCR = decimal.Parse(qzds.Tables[0].Rows[i]["hj"].ToString().Trim());

                            model.ISFCY = true;
                            model.FCYNO = "USD";
                            model.FCYDR = 0;
                            model.FCYCR = decimal.Parse(qzds.Tables[0].Rows[i]["je"].ToString().Trim());

                            arfcamtcr += decimal.Parse(qzds.Tables[0].Rows[i]["hj"].ToString().Trim());

                            if (dsarfc == null)
                            {
                                model.ACCNAME = "";
                                model.ISDEPTACC = false;
                                model.ISEMPLACC = false;
                                model.ISCORPACC = false;
                                model.ISITEMACC = false;
                                model.DC = "C";
                            }
                            else
                            {
                                model.ACCNAME = dsarfc.Tables[0].Rows[0]["ACCNAME"].ToString().Trim();
                                model.ISDEPTACC = bool.Parse(dsarfc.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim());
                                model.ISEMPLACC = bool.Parse(dsarfc.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim());
                                model.ISCORPACC = bool.Parse(dsarfc.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim());
                                model.ISITEMACC = bool.Parse(dsarfc.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim());
                                if (dsarfc.Tables[0].Rows[0]["DC"].ToString().Trim() == "借")
                                {
                                    model.DC = "D";
                                }
                                else
                                {
                                    model.DC = "C";
                                }
                            }
                        }
                        // Receivable items always carry the customer and its FARCODE as CORPID.
                        model.CORPID = qzds.Tables[0].Rows[i]["FARCODE"].ToString().Trim();
                        model.CUSTOMERNAME = qzds.Tables[0].Rows[i]["CUSTOMERNAME"].ToString().Trim();
                        
                    }
                    else if (qzds.Tables[0].Rows[i]["FEETYPE"].ToString().Trim() == "应付账款")
                    {
                        tamtcr += decimal.Parse(qzds.Tables[0].Rows[i]["hj"].ToString().Trim());

                        if (qzds.Tables[0].Rows[i]["CURRENCY"].ToString().Trim() == "RMB")
                        {
                            // When ISAPMBSPENDING is True the payable goes to the APMBSPENDING
                            // account instead of AP.
                            if (ds.Tables[0].Rows[0]["ISAPMBSPENDING"].ToString().Trim() == "True")
                            {
                                model.ACCID = ds.Tables[0].Rows[0]["APMBSPENDING"].ToString().Trim();
                            }
                            else
                            {
                                model.ACCID = ds.Tables[0].Rows[0]["AP"].ToString().Trim();
                            }
                                // An RMB payable debits the account with je. amtdr collects these
                                // amounts.
                                model.AMTDR = decimal.Parse(qzds.Tables[0].Rows[i]["je"].ToString().Trim());
                                model.AMTCR = 0;

                                model.ISFCY = false;
                                model.FCYNO = "RMB";
                                model.FCYDR = 0;
                                model.FCYCR = 0;

                                amtdr = amtdr + decimal.Parse(qzds.Tables[0].Rows[i]["je"].ToString().Trim());
                                // Whether the AP record exists decides this block even when
                                // APMBSPENDING was chosen. With the pending account the name comes
                                // from its own record, but the department, employee and item flags
                                // and the side still come from AP.
                                if (dsap == null)
                                {
                                    model.ACCNAME = "";
                                    model.ISDEPTACC = false;
                                    model.ISEMPLACC = false;
                                    model.ISCORPACC = false;
                                    model.ISITEMACC = false;
                                    model.DC = "C";
                                    model.CORPID = "";
                                    model.CUSTOMERNAME = "";
                                }
                                else
                                {
                                    // Items on the pending account drop the customer and CORPID
                                    // and are not marked as company accounts.
                                    if (ds.Tables[0].Rows[0]["ISAPMBSPENDING"].ToString().Trim() == "True")
                                    {
                                        if (dsapmbs == null)
                                        {
                                            model.ACCNAME = "";
                                        }
                                        else
                                        {
                                            model.ACCNAME = dsapmbs.Tables[0].Rows[0]["ACCNAME"].ToString().Trim();
                                        }
                                        model.CORPID = "";
                                        model.CUSTOMERNAME = "";
                                        model.ISCORPACC = false;
                                    }
                                    else
                                    {
                                        model.ACCNAME = dsap.Tables[0].Rows[0]["ACCNAME"].ToString().Trim();
                                        model.CORPID = qzds.Tables[0].Rows[i]["FAPCODE"].ToString().Trim();
                                        model.CUSTOMERNAME = qzds.Tables[0].Rows[i]["CUSTOMERNAME"].ToString().Trim();
                                        model.ISCORPACC = bool.Parse(dsap.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim());
                                    }
                                    model.ISDEPTACC = bool.Parse(dsap.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim());
                                    model.ISEMPLACC = bool.Parse(dsap.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim());
                                    model.ISITEMACC = bool.Parse(dsap.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim());
                                    if (dsap.Tables[0].Rows[0]["DC"].ToString().Trim() == "借")
                                    {
                                        model.DC = "D";
                                    }
                                    else
                                    {
                                        model.DC = "C";
                                    }
                                }
                        }
                        else if (qzds.Tables[0].Rows[i]["CURRENCY"].ToString().Trim() != "RMB")
                        {
                            // When ISAPTMSFC is True a foreign payable goes to APTMSFC instead of
                            // APFC. The name and flags follow the same split as the RMB case.
                            if (ds.Tables[0].Rows[0]["ISAPTMSFC"].ToString().Trim() == "True")
                            {
                                model.ACCID = ds.Tables[0].Rows[0]["APTMSFC"].ToString().Trim();
                            }
                            else
                            {
                                model.ACCID = ds.Tables[0].Rows[0]["APFC"].ToString().Trim();
                            }
                            // Debits the converted hj and keeps the foreign je in FCYDR. apfcamtdr
                            // collects the converted amount.
                            model.AMTDR = decimal.Parse(qzds.Tables[0].Rows[i]["hj"].ToString().Trim());
                            model.AMTCR = 0;

                            model.ISFCY = true;
                            model.FCYNO = "USD";
                            model.FCYDR = decimal.Parse(qzds.Tables[0].Rows[i]["je"].ToString().Trim());
                            model.FCYCR = 0;

                            apfcamtdr += decimal.Parse(qzds.Tables[0].Rows[i]["hj"].ToString().Trim());

                            if (dsapfc == null)
                            {
                                model.ACCNAME = "";
                                model.ISDEPTACC = false;
                                model.ISEMPLACC = false;
                                model.ISCORPACC = false;
                                model.ISITEMACC = false;
                                model.DC = "C";
                                model.CORPID = "";
                                model.CUSTOMERNAME = "";
                            }
                            else
                            {
                                if (ds.Tables[0].Rows[0]["ISAPTMSFC"].ToString().Trim() == "True")
                                {
                                    if (dsaptmsc == null)
                                    {
                                        model.ACCNAME = "";
                                    }
                                    else
                                    {
                                        model.ACCNAME = dsaptmsc.Tables[0].Rows[0]["ACCNAME"].ToString().Trim();
                                    }
                                    model.CORPID = "";
                                    model.CUSTOMERNAME = "";
                                    model.ISCORPACC = false;
                                }
                                else
                                {
                                    model.ACCNAME = dsapfc.Tables[0].Rows[0]["ACCNAME"].ToString().Trim();
                                    model.CORPID = qzds.Tables[0].Rows[i]["FAPCODE"].ToString().Trim();
                                    model.CUSTOMERNAME = qzds.Tables[0].Rows[i]["CUSTOMERNAME"].ToString().Trim();
                                    model.ISCORPACC = bool.Parse(dsapfc.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim());
                                }
                                model.ISDEPTACC = bool.Parse(dsapfc.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim());
                                model.ISEMPLACC = bool.Parse(dsapfc.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim());
                                model.ISITEMACC = bool.Parse(dsapfc.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim());
                                if (dsapfc.Tables[0].Rows[0]["DC"].ToString().Trim() == "借")
                                {
                                    model.DC = "D";
                                }
                                else
                                {
                                    model.DC = "C";
                                }
                            }
                        }
                    }

                    // The group's rate, already defaulted to 1 by the query, is stored on every
                    // party item.
                    model.FCYEXRATE =decimal.Parse(qzds.Tables[0].Rows[i]["EXCHANGERATE"].ToString().Trim());
                    cl = decimal.Parse(qzds.Tables[0].Rows[i]["EXCHANGERATE"].ToString().Trim());
                    model.QTYUNIT = "";
                    model.QTYDR = 0;
                    model.QTYCR = 0;
                    // Adds the same optional values as the grouping, so the lookup below finds a
                    // fee record from this exact group.
                    string strWhere1 = "";
                    if (ds.Tables[0].Rows[0]["ISRPCUSTNO"].ToString().Trim() == "True")
                    {
                        strWhere1 += " and CUSTNO = '" + SqlQuote(qzds.Tables[0].Rows[i]["CUSTNO"].ToString().Trim()) + "'";
                    }
                    if (ds.Tables[0].Rows[0]["ISRPMBLNO"].ToString().Trim() == "True")
                    {
                        strWhere1 += " and MBLNO = '" + SqlQuote(qzds.Tables[0].Rows[i]["MBLNO"].ToString().Trim()) + "'";
                    }
                    if (ds.Tables[0].Rows[0]["ISRPVESSEL"].ToString().Trim() == "True")
                    {
                        strWhere1 += " and VESSEL = '" + SqlQuote(qzds.Tables[0].Rows[i]["VESSEL"].ToString().Trim()) + "'";
                    }
                    if (ds.Tables[0].Rows[0]["ISRPVOYNO"].ToString().Trim() == "True")
                    {
                        strWhere1 += " and VOYNO = '" + SqlQuote(qzds.Tables[0].Rows[i]["VOYNO"].ToString().Trim()) + "'";
                    }

                    // Reads one sample fee record of this group to build the explanation text.
                    strSQL = "select top 1 * from VW_ch_fee_settlement_do where gid_s in(" + sGids.Trim() + ") and CUSTOMERNAME='" + SqlQuote(qzds.Tables[0].Rows[i]["CUSTOMERNAME"].ToString().Trim()) + "'" + strWhere1;
                    DataSet clientds = T_ALL_DA.GetAllSQL(strSQL);
                    // strID is reset only when the lookup returns data. On a null result the item
                    // reuses the previous item's text, which is empty for the first item.
                    if (clientds != null)
                    {
                        strID = "";
                        // Parts are added in a fixed order, each with a leading space: customer,
                        // CUSTNO, MBLNO, VESSEL, VOYNO. For example, a customer and MBL number
                        // gives " ACME M1".
                        if (ds.Tables[0].Rows[0]["ISRPCLIENTNAME"].ToString().Trim() == "True"){strID = strID + " " + clientds.Tables[0].Rows[0]["CUSTOMERNAME"].ToString().Trim();}
                        if (ds.Tables[0].Rows[0]["ISRPCUSTNO"].ToString().Trim() == "True") { strID = strID + " " + clientds.Tables[0].Rows[0]["CUSTNO"].ToString().Trim(); }
                        if (ds.Tables[0].Rows[0]["ISRPMBLNO"].ToString().Trim() == "True") { strID = strID + " " + clientds.Tables[0].Rows[0]["MBLNO"].ToString().Trim(); }
                        if (ds.Tables[0].Rows[0]["ISRPVESSEL"].ToString().Trim() == "True") { strID = strID + " " + clientds.Tables[0].Rows[0]["VESSEL"].ToString().Trim(); }
                        if (ds.Tables[0].Rows[0]["ISRPVOYNO"].ToString().Trim() == "True") { strID = strID + " " + clientds.Tables[0].Rows[0]["VOYNO"].ToString().Trim(); }
                    }
                    model.EXPLAN = strID;
                    // The last party item's explanation is kept and reused for every bank item.
                    strexplan = strID;

                    model.DEPTID = "";
                    model.EMPLID = "";
                    model.SALE = "";
                    model.PITEMID = 0;
                    model.ITEMID = "0";
                    model.FIELD1 = "";
                    model.FIELD2 = "";
                    model.FIELD3 = "";
                    model.FIELD4 = "";
                    model.FIELD5 = "";
                    model.FIELD6 = "";
                    model.FIELD7 = "";
                    model.FIELD8 = "";
                    model.FIELD9 = "";
                    model.FIELD10 = "";
                    // ISSYS is false only when the settings' ISVBM is True. Bank items are always
                    // marked true.
                    if (ds.Tables[0].Rows[0]["ISVBM"].ToString().Trim() == "True")
                    {
                        model.ISSYS = false;
                    }
                    else
                    {
                        model.ISSYS = true;
                    }
                    model.FSETTLCODE =qzds.Tables[0].Rows[i]["SETTLETYPE"].ToString().Trim();
                    model.FSETTLENO = "";
                    model.MODIFIEDUSER = strUserID;
                    model.BLNO = "";
                    // BLNO is filled only when MBLNO reporting is on. The last value is kept in
                    // strID1 for the bank items.
                    if (ds.Tables[0].Rows[0]["ISRPMBLNO"].ToString().Trim() == "True") { model.BLNO = qzds.Tables[0].Rows[i]["mblno"].ToString().Trim(); }
                    strID1 = model.BLNO.ToString().Trim();
                    lstCwVouitemsEntity.Add(model);
                }

                // sumdr starts with all party credits and sumcr with all party debits; the bank
                // items below add their debits to sumcr and credits to sumdr. For example, one RMB
                // receivable of 100 gives an item credit of 100 and a bank debit of 100, so both
                // totals are 100.
                decimal sumdr = amtcr + arfcamtcr;
                decimal sumcr = amtdr + apfcamtdr;
                string strVKNO = "";

                // The second grouping, by bill number, makes the bank items that balance the party
                // items. Its rows are independent of the first query's rows.
                strSQL = "SELECT BILLNO,(CASE WHEN FEETYPE = 1 THEN '应收账款' WHEN FEETYPE=2 THEN '应付账款' ELSE '' END) as FEETYPE";
                strSQL += ",SETTLETYPE,EXCHANGERATE=isnull(EXCHANGERATE,1),CURRENCY,SUM(AMOUNT) AS je,SUM(AMOUNT*isnull(EXCHANGERATE,1)) AS hj";
                strSQL += ",ACCOUNTRMB,ACCOUNTUSD";
                strSQL += " From VW_ch_fee_settlement_do WHERE 1=1 ";
                strSQL += " and gid_s in (" + sGids.Trim() + ") ";
                strSQL += " GROUP BY BILLNO,FEETYPE,EXCHANGERATE,CURRENCY,SETTLETYPE,ACCOUNTRMB,ACCOUNTUSD";
                strSQL += " ORDER BY BILLNO,FEETYPE desc,CURRENCY";
                DataSet feeds = T_ALL_DA.GetAllSQL(strSQL);
                if (feeds != null)
                {
                    for (int ii = 0; ii < feeds.Tables[0].Rows.Count; ii++)
                    {
                        // Incremented before use, so bank numbers continue right after the last
                        // party item.
                        index++;
                        CalbeRo.Models.CwVouitemsEntity model = new CalbeRo.Models.CwVouitemsEntity();
                        model.ORDNO = strGid.Trim();
                        model.ITEMNO = index;
                        model.PACCID = "";
                        model.PROPERTY = 0;
                        model.GRADE = 0;
                        if (feeds.Tables[0].Rows[ii]["FEETYPE"].ToString().Trim() == "应收账款")
                        {
                            if (feeds.Tables[0].Rows[ii]["CURRENCY"].ToString().Trim() == "RMB")
                            {
                                // The bank account's FINANCESOFTCODE becomes the item account and
                                // its BANKNAME the name. When either is empty, the fixed code 1001
                                // and the name 现金 are used.
                                strSQL = "select FINANCESOFTCODE from sys_bank where gid='" + SqlQuote(feeds.Tables[0].Rows[ii]["ACCOUNTRMB"].ToString().Trim()) + "'";
                                string str = T_ALL_DA.GetStrSQL("FINANCESOFTCODE", strSQL);
                                if (str.Trim() == "")
                                {
                                    str = "1001";
                                }
                                model.ACCID = str.Trim();
                                strSQL = "select BANKNAME from sys_bank where gid='" + SqlQuote(feeds.Tables[0].Rows[ii]["ACCOUNTRMB"].ToString().Trim()) + "'";
                                string bankName = T_ALL_DA.GetStrSQL("BANKNAME", strSQL);
                                if (bankName.Trim() == "")
                                {
                                    bankName = "现金";
                                }
                                model.ACCNAME = bankName.Trim();

                                // Receipts debit the bank with je in RMB, on the side opposite the
                                // receivable credit.
                                model.AMTDR = decimal.Parse(feeds.Tables[0].Rows[ii]["je"].ToString().Trim());
                                model.AMTCR =0;

                                sumcr = sumcr + decimal.Parse(feeds.Tables[0].Rows[ii]["je"].ToString().Trim());

                                model.ISFCY = false;
                                model.FCYNO = "RMB";
                                model.FCYDR =0;
                                model.FCYCR = 0;

                                model.ISDEPTACC = false;
                                model.ISEMPLACC = false;
                                model.ISCORPACC = false;
                                model.ISITEMACC = false;
                                model.DC = "D";
                            }
                            else if (feeds.Tables[0].Rows[ii]["CURRENCY"].ToString().Trim() != "RMB")
                            {
                                strSQL = "select FINANCESOFTCODE from sys_bank where gid='" + SqlQuote(feeds.Tables[0].Rows[ii]["ACCOUNTUSD"].ToString().Trim()) + "'";
                                string str = T_ALL_DA.GetStrSQL("FINANCESOFTCODE", strSQL);
                                if (str.Trim() == "")
                                {
                                    str = "1001";
                                }
                                model.ACCID = str.Trim();
                                strSQL = "select BANKNAME from sys_bank where gid='" + SqlQuote(feeds.Tables[0].Rows[ii]["ACCOUNTUSD"].ToString().Trim()) + "'";
                                string bankName = T_ALL_DA.GetStrSQL("BANKNAME", strSQL);
                                if (bankName.Trim() == "")
                                {
                                    bankName = "现金";
                                }
                                model.ACCNAME = bankName.Trim();
                                // A foreign receipt debits the converted hj and keeps the foreign
                                // je in FCYDR. It is added to sumcr like the RMB case.
                                model.AMTDR =decimal.Parse(feeds.Tables[0].Rows[ii]["hj"].ToString().Trim());
                                model.AMTCR =0;
                                sumcr = sumcr + decimal.Parse(feeds.Tables[0].Rows[ii]["hj"].ToString().Trim());

                                model.ISFCY = true;
                                model.FCYNO = "USD";
                                model.FCYDR = decimal.Parse(feeds.Tables[0].Rows[ii]["je"].ToString().Trim());
                                model.FCYCR = 0;

                                model.ISDEPTACC = false;
                                model.ISEMPLACC = false;
                                model.ISCORPACC = false;
                                model.ISITEMACC = false;
                                model.DC = "D";
                            }
                            model.CORPID = "";
                            model.CUSTOMERNAME = "";
                            // The voucher type is BRTW for receipts and BPVW for payments. Since
                            // it is overwritten per row, the last bank row decides the header's
                            // VKNO.
                            strVKNO = ds.Tables[0].Rows[0]["BRTW"].ToString().Trim();
                        }
                        else if (feeds.Tables[0].Rows[ii]["FEETYPE"].ToString().Trim() == "应付账款")
                        {
                            if (feeds.Tables[0].Rows[ii]["CURRENCY"].ToString().Trim() == "RMB")
                            {
                                strSQL = "select FINANCESOFTCODE from sys_bank where gid='" + SqlQuote(feeds.Tables[0].Rows[ii]["ACCOUNTRMB"].ToString().Trim()) + "'";
                                string str = T_ALL_DA.GetStrSQL("FINANCESOFTCODE", strSQL);
                                if (str.Trim() == "")
                                {
                                    str = "1001";
                                }
                                model.ACCID = str.Trim();
                                strSQL = "select BANKNAME from sys_bank where gid='" + SqlQuote(feeds.Tables[0].Rows[ii]["ACCOUNTRMB"].ToString().Trim()) + "'";
                                string bankName = T_ALL_DA.GetStrSQL("BANKNAME", strSQL);
                                if (bankName.Trim() == "")
                                {
                                    bankName = "现金";
                                }
                                model.ACCNAME = bankName.Trim();
                                model.AMTDR = 0;
                                model.AMTCR = decimal.Parse(feeds.Tables[0].Rows[ii]["je"].ToString().Trim());

                                // Payments credit the bank with je and add it to sumdr.
                                sumdr = sumdr + decimal.Parse(feeds.Tables[0].Rows[ii]["je"].ToString().Trim());

                                model.ISFCY = false;
                                model.FCYNO = "RMB";
                                model.FCYDR = 0;
                                model.FCYCR = 0;

                                model.ISDEPTACC = false;
                                model.ISEMPLACC = false;
                                model.ISCORPACC = false;
                                model.ISITEMACC = false;
                                model.DC = "C";
                            }
                            else if (feeds.Tables[0].Rows[ii]["CURRENCY"].ToString().Trim() != "RMB")
                            {
                                strSQL = "select FINANCESOFTCODE from sys_bank where gid='" + SqlQuote(feeds.Tables[0].Rows[ii]["ACCOUNTUSD"].ToString().Trim()) + "'";
                                string str = T_ALL_DA.GetStrSQL("FINANCESOFTCODE", strSQL);
                                if (str.Trim() == "")
                                {
                                    str = "1001";
                                }
                                model.ACCID = str.Trim();
                                strSQL = "select BANKNAME from sys_bank where gid='" + SqlQuote(feeds.Tables[0].Rows[ii]["ACCOUNTUSD"].ToString().Trim()) + "'";
                                string bankName = T_ALL_DA.GetStrSQL("BANKNAME", strSQL);
                                if (bankName.Trim() == "")
                                {
                                    bankName = "现金";
                                }
                                model.ACCNAME = bankName.Trim();
                                model.AMTDR = 0;
                                // A foreign payment credits the converted hj and keeps the foreign
                                // je in FCYCR.
                                model.AMTCR = decimal.Parse(feeds.Tables[0].Rows[ii]["hj"].ToString().Trim());
                                sumdr = sumdr + decimal.Parse(feeds.Tables[0].Rows[ii]["hj"].ToString().Trim());

                                model.ISFCY = true;
                                model.FCYNO = "USD";
                                model.FCYDR = 0;
                                model.FCYCR = decimal.Parse(feeds.Tables[0].Rows[ii]["je"].ToString().Trim());

                                model.ISDEPTACC = false;
                                model.ISEMPLACC = false;
                                model.ISCORPACC = false;
                                model.ISITEMACC = false;
                                model.DC = "C";
                            }
                            model.CORPID = "";
                            model.CUSTOMERNAME = "";
                            strVKNO = ds.Tables[0].Rows[0]["BPVW"].ToString().Trim();
                        }

                        model.FCYEXRATE = decimal.Parse(feeds.Tables[0].Rows[ii]["EXCHANGERATE"].ToString().Trim());
                        cl = decimal.Parse(feeds.Tables[0].Rows[ii]["EXCHANGERATE"].ToString().Trim());

                        model.QTYUNIT = "";
                        model.QTYDR = 0;
                        model.QTYCR = 0;
                        // Bank items reuse the last party explanation and, below, the last party
                        // BLNO.
                        model.EXPLAN = strexplan;

                        model.DEPTID = "";
                        model.EMPLID = "";
                        model.SALE = "";
                        model.PITEMID = 0;
                        model.ITEMID = "0";
                        model.FIELD1 = "";
                        model.FIELD2 = "";
                        model.FIELD3 = "";
                        model.FIELD4 = "";
                        model.FIELD5 = "";
                        model.FIELD6 = "";
                        model.FIELD7 = "";
                        model.FIELD8 = "";
                        model.FIELD9 = "";
                        model.FIELD10 = "";
                        model.ISSYS = true;
                        model.FSETTLCODE = "";
                        model.FSETTLENO = "";
                        model.MODIFIEDUSER = strUserID;
                        model.BLNO = strID1;
                        lstCwVouitemsEntity.Add(model);
                    }
                }
                // The voucher date is the database server's current time, read as text. The year,
                // month and number below are cut from that text.
                string strtime = T_ALL_DA.GetStrSQL("rq", "select rq=getdate()");
                CalbeRo.Models.CwVouchersEntity modelx = new CalbeRo.Models.CwVouchersEntity();
                modelx.ORDNO = strGid.Trim();
                modelx.VOUDATE = DateTime.Parse(strtime.Trim());
                // Assumes the text starts with a four-digit year and has the month between the
                // first and last "-".
                modelx.ACCYEAR = strtime.Trim().Substring(0, 4);
                int n1 = strtime.Trim().IndexOf("-") + 1;
                int n2 = strtime.Trim().LastIndexOf("-");
                string strM = "";
                // A one-character month gets a leading zero, so 3 becomes 03 while 11 stays 11.
                if ((n2 - n1) == 1)
                {
                    strM = "0" + strtime.Trim().Substring(n1, n2 - n1);
                }
                else
                {
                    strM = strtime.Trim().Substring(n1, n2 - n1);
                }
                string strN = "";
                strN = getVOUNO(strtime.Trim().Substring(0, 4), strM);
                modelx.VOUNO = strN;
                modelx.ACCMONTH = strM;
                // The full number is year, month and sequence joined; for example a year followed
                // by 03 and 0007.
                string strGID1 = strtime.Trim().Substring(0, 4) + strM + strN;
                modelx.VOUALLNO = strGID1;
                modelx.VKNO = strVKNO.Trim();
                // The attachment count comes from the settings' AFFIXNO. int.Parse throws if it is
                // blank or not a number.
                modelx.ATTACHS =int.Parse(ds.Tables[0].Rows[0]["AFFIXNO"].ToString().Trim());
                // The header totals are the two accumulated sums as described at their start: the
                // total of item credits is stored in AMTDR and the total of item debits in AMTCR.
                modelx.AMTDR = sumdr;
                modelx.AMTCR = sumcr;
                modelx.FCY = "";
                modelx.QTY = "";
                modelx.VOUPROP = "";
                // PREPARED is the display name of the session user, matched by gid among users
                // that are not deleted.
                modelx.PREPARED = T_ALL_DA.GetStrSQL("SHOWNAME", "select SHOWNAME from [user] where gid='" + SqlQuote(strUserID.Trim()) +"' and ISDELETED=0");
                modelx.CHECKED = "";
                modelx.ENTERED = "";
                modelx.ERRMSG = "";
                modelx.ISDELETE = false;
                modelx.DELETEUSER = "";

                // Passes the same gid filter used to read the fees to setInsertAll, together with
                // the view name, the full voucher number, the user and the argument 2.
                string strWhere2 = " and gid_s in(" + sGids + ") " + strVESSEL;
                n = CwVouchersDA.setInsertAll(modelx, lstCwVouitemsEntity, "VW_ch_fee_settlement_do", strGID1, strWhere2, strUserID, 2);
            }
            else
            {
                // When the grouped fee query returns null nothing is saved and "-1" is returned,
                // which setVouchers detects by its hyphen.
                return "-1";
            }
            return strGid.Trim();
        }

        protected string getVOUNO(string strY, string strM)
        {
            // Returns the next voucher number for the year and month: the highest existing VOUNO
            // plus one, padded with zeros to four digits. It returns "0001" when the month has
            // none.
            string strN = "";
            // Sorting on the decimal value keeps a number like 10 above 9 even when stored numbers
            // are not padded.
            string strSQL = "select top 1 VOUNO from cw_vouchers where ACCYEAR='" + strY + "' and ACCMONTH='" + strM + "' order by convert(decimal(10),VOUNO) desc";
            strSQL = T_ALL_DA.GetStrSQL("VOUNO",strSQL);
            if (strSQL.Trim() == "")
            {
                strSQL = "0001";
            }
            else
            {
                // For example, a highest VOUNO of "0012" becomes 13 and is padded to "0013". A
                // result of five or more digits is not padded.
                strN = (int.Parse(strSQL) + 1).ToString().Trim();
                strSQL = strN;
                for (int i = 0; i < (4 - strN.Length); i++)
                {
                    strSQL = "0" + strSQL;
                }
            }
            return strSQL;
        }
    }
}
