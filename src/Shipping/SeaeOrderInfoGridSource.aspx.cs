/*
 * Serves a grid's data and row actions through one query string. The read value picks the action,
 * ORDNO selects an order's container rows and CTN_ID names a single row. Page_Load sends delete
 * and recover to DoExcute and every other non-empty read value to GetCells. GetCells builds the
 * grid XML from a SQL query, copies the result through getStatusNameTable, and builds each
 * drop-down cell with GetCodeCtn. Replies go back as the raw response body, either XML or a short
 * numeric status.
 */
using System;
using System.Text;
using System.Data;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using CalbeRo.EntityDA;
using CalbeRo.Models;
using System.Data.OleDb ;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace CalbeRo.Shipping
{
        public partial class SeaeOrderInfoGridSource : System.Web.UI.Page
        {
            private string strReadXmlType = "";
            /// <summary>
            /// Written as -99 for a delete or recover request that has no CTN_ID; DoExcute uses its
            /// own local of the same name instead of this field.
            /// </summary>
            private int iResult = -99;
            private int iShowCount = 0;
            private string strORDNO;
            private string strCTN_ID;
            private string strCrmSeaeorderctnGid;
            private string strHandle;

        
            protected void Page_Load(object sender, EventArgs e)
            {
                if (Request.QueryString["read"] != null)
                {
                    strReadXmlType = Request.QueryString["read"].ToString().Trim();
                }
                // When present, showcount must be an integer, since int.Parse throws on anything
                // else; the parsed value is passed on to GetCells.
                if (Request.QueryString["showcount"] != null)
                    iShowCount = int.Parse ( Request.QueryString["showcount"].ToString() );

                if (Request.QueryString["ORDNO"] != null)
                {
                    strORDNO = Request.QueryString["ORDNO"].ToString();
                }
                if (Request.QueryString["CTN_ID"] != null)
                {
                    strCTN_ID = Request.QueryString["CTN_ID"].ToString();
                }

                if (!strReadXmlType.Equals(""))
                {
                    if(strReadXmlType.Equals("delete") || strReadXmlType.Equals("recover") )
                    {   
                        strCrmSeaeorderctnGid=Request.QueryString["CTN_ID"];                            
                        strHandle=Request.QueryString["read"];
                        if(strCrmSeaeorderctnGid==null || strHandle==null)
                        {
                            Response.Write(iResult);                        
                        }
                        else
                        {   
                            string strResult=DoExcute(strCrmSeaeorderctnGid,strHandle);
                            Response.Write(strResult);                                  
                        }
                    }
                    else
                    {
                        string rc = "";
                        rc = GetCells(iShowCount, strReadXmlType);
                        Response.ContentType = "text/xml";
                        // Cell values are concatenated into the XML as they are, so ampersands are
                        // escaped once over the whole string to stop an & in the data from
                        // breaking the document.
                        rc = rc.Replace("&", "&amp;");
                        Response.Write(rc);
                    }
                }
                else
                {
                    Response.ContentType = "text/xml";
                    Response.Write("-2");                    
                }
            }
            /// <summary>
            /// For delete, returns the data layer's delete result, -3 when the looked-up row has no
            /// CTN_ID, or 0 for a blank id. For recover, returns the row's fields joined by commas,
            /// or -3 when the id is blank or no row is found.
            /// </summary>
            private string DoExcute(string tempGid,string tempHandle)
            {
                string tempResult="";
                CrmSeaeorderctnDA oCrmSeaeorderctnDA = new CrmSeaeorderctnDA();
                if (tempHandle == "delete")
                {
                    // A local that hides the field of the same name, so the -99 default never
                    // applies here; it stays 0 when the id is blank.
                    int  iResult=0; 
                   
                    if (!tempGid.Trim().Equals(""))
                    {
                       CrmSeaeorderctnEntity oCrmSeaeorderctn = new CrmSeaeorderctnEntity();
                       oCrmSeaeorderctn = oCrmSeaeorderctnDA.GetCrmSeaeorderctnByID(tempGid);
                       if (oCrmSeaeorderctn.CTN_ID != null )
                       {
                           iResult = oCrmSeaeorderctnDA.DeleteCrmSeaeorderctnByGid(oCrmSeaeorderctn.CTN_ID);
                       }
                       else
                       {
                           iResult = -3;  
                       }
                    }
                    tempResult = iResult.ToString();
                }
                if (tempHandle == "recover")
                {
                    if (!tempGid.Trim().Equals(""))
                    {
                        CrmSeaeorderctnEntity oCrmSeaeorderctn = new CrmSeaeorderctnEntity();
                        oCrmSeaeorderctn = oCrmSeaeorderctnDA.GetCrmSeaeorderctnByID(tempGid);
                        if (oCrmSeaeorderctn != null)
                        {
                            StringBuilder  strCrmSeaeorderctn = new StringBuilder();
                            // Fields are joined in a fixed order. For example, CTN_ID x1, CTNALL
                            // A, CTNNUM 2 and REMARK r give "x1,A,2,r".
                            strCrmSeaeorderctn.Append(oCrmSeaeorderctn.CTN_ID + ",");
                            strCrmSeaeorderctn.Append(oCrmSeaeorderctn.CTNALL + ",");
                            strCrmSeaeorderctn.Append(oCrmSeaeorderctn .CTNNUM+ ",");
                            strCrmSeaeorderctn .Append(oCrmSeaeorderctn .REMARK);
                            tempResult = strCrmSeaeorderctn.ToString();
                        }
                        else
                        {
                            tempResult = "-3";  
                        }
                    }
                    else
                    {
                        tempResult = "-3";  
                    }
                }
                return tempResult;
            }
            /// <summary>
            /// Picks its reply from two facts: whether a record exists for ORDNO, and the read
            /// type, taken from the field that Page_Load set to the same value as the argument. An
            /// existing record with any type other than exist gives the full grid, an existing
            /// record with exist gives 1, no record with add gives one blank row, and any other
            /// case gives -3.
            /// </summary>
            private string GetCells(int iShowCount, string readXmlType)
            {
                CrmSeaeorderctnEntity oCrmSeaeorderctn = new CrmSeaeorderctnEntity();
                CrmSeaeorderctnDA oCrmSeaeorderctnDA = new CrmSeaeorderctnDA();
                CrmSeaeorderctnEntity oNewCrmSeaeorderctn = new CrmSeaeorderctnEntity();
                oNewCrmSeaeorderctn = oCrmSeaeorderctnDA.GetCrmSeaeorderctnByLINKIDAndType(strORDNO);

                if (oNewCrmSeaeorderctn != null && !strReadXmlType.Equals("exist"))
                {

                    DataTable oTable = new DataTable();
                    // The order number is embedded with its single quotes doubled, so A'B becomes
                    // A''B inside the literal, and a null order number becomes an empty string.
                    string sql = "" +
                    " SELECT CTN_ID,CTNALL,CTNNUM,REMARK "+
                    "  FROM crm_seaeorderctn "+
                    " WHERE ORDNO = '" + (strORDNO ?? "").Replace("'", "''") + "' ORDER BY ORDNO";

                    oTable = getStatusNameTable(oCrmSeaeorderctnDA.GetExcuteSql(sql).Tables[0]);

                    StringBuilder strResult = new StringBuilder();
                    strResult.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
                    strResult.Append("<rows>");


                    int iRows = oTable.Rows.Count;
                    for (int i = 0; i < iRows; i++)
                    {
                        int iColumns = oTable.Columns.Count;

                        // Each row's id is its CTN_ID, which is why the column loop starts at 1
                        // and skips column 0.
                        strResult.Append("<row id=\"" + oTable.Rows[i]["CTN_ID"].ToString() + "\">");   //循环添加个行标识

                        for (int j = 1; j < iColumns; j++)
                        {
                            // Column 1 (CTNALL) becomes a drop-down cell and columns 2 and 3
                            // (CTNNUM, REMARK) become plain cells; any further column falls
                            // through the switch and is dropped.
                            switch (j)
                            {
                                case 1:
                                    strResult.Append(GetCodeCtn(oTable.Rows[i][j].ToString()));
                                    break;
                                case 2:
                                    strResult.Append("<cell>" + oTable.Rows[i][j].ToString() + "</cell>"); //现在有4个列
                                    break;
                                case 3:
                                    strResult.Append("<cell>" + oTable.Rows[i][j].ToString() + "</cell>"); //现在有4个列
                                    break;

                            }
                        }
                        strResult.Append("</row>");
                    }
                    strResult.Append("</rows>");
                    return strResult.ToString();
                }
                else if (oNewCrmSeaeorderctn != null && strReadXmlType.Equals("exist"))
                {
                    return "1";
                }
                else if (oNewCrmSeaeorderctn == null && strReadXmlType.Equals("add"))
                {
                    // A new GUID gives the blank row a unique id. Its three cells follow the
                    // grid's column layout, with an empty drop-down first.
                    StringBuilder strResult = new StringBuilder();
                    strResult.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
                    strResult.Append("<rows>");
                    strResult.Append("<row id=\"" + System.Guid.NewGuid().ToString() + "\">");
                    strResult.Append(GetCodeCtn(""));
                    strResult.Append("<cell></cell>");
                    strResult.Append("<cell></cell>");
                    strResult.Append("</row>");
                    strResult.Append("</rows>");
                    return strResult.ToString();
                }
                else
                {
                    return "-3";
                }

            }
            /// <summary>
            /// Rebuilds the table column by column and row by row, copying only each column's name
            /// and data type; keys, constraints and expressions are not carried over. The columns
            /// are created when the first row is met, so an empty input yields a table with no
            /// columns, which GetCells renders as an empty rows element.
            /// </summary>
            private DataTable getStatusNameTable(DataTable tempTable)
            {
                DataTable oTable = tempTable;
                DataTable newTable = new DataTable();

                int iFlag = 0;
                for (int i = 0; i < oTable.Rows.Count; i++)
                {
                    if (iFlag == 0)
                    {
                        for (int j = 0; j < oTable.Columns.Count; j++)
                        {
                            DataColumn oDataColumn = new DataColumn();
                            oDataColumn.ColumnName = oTable.Columns[j].ColumnName;
                            oDataColumn.DataType = oTable.Columns[j].DataType;
                            newTable.Columns.Add(oDataColumn);
                        }
                        iFlag = 1;
                    }
                    DataRow newRow = newTable.NewRow();
                    for (int j = 0; j < oTable.Columns.Count; j++)
                    {
                        newRow[oTable.Columns[j].ColumnName] = oTable.Rows[i][j];
                    }
                    newTable.Rows.Add(newRow);
                }
                return newTable;
            }
            /// <summary>
            /// Returns one cell marked xmlcontent="1" that holds the current value followed by one
            /// option per code with a non-blank CTNID, using CTN as both value and label. For
            /// current A and codes A and B the result is &lt;cell xmlcontent="1"&gt;A&lt;option
            /// value="A"&gt;A&lt;/option&gt;&lt;option value="B"&gt;B&lt;/option&gt;&lt;/cell&gt;.
            /// The code list is fetched on every call, which means once per grid row.
            /// </summary>
            public string GetCodeCtn(string strCodeCtn)
            {
                StringBuilder strResult = new StringBuilder();

                T_ALL_DA oCode_DA = new T_ALL_DA();

                DataSet oDataSet = oCode_DA.GetTCodeCtn();

                strResult.Append("<cell xmlcontent=\"1\">" + strCodeCtn);

                for (int i = 0; i < oDataSet.Tables[0].Rows.Count; i++)
                {
                    if (!oDataSet.Tables[0].Rows[i]["CTNID"].ToString().Trim().Equals(""))
                    {
                        strResult.Append("<option value=\"" + oDataSet.Tables[0].Rows[i]["CTN"].ToString() + "\">" + oDataSet.Tables[0].Rows[i]["CTN"].ToString() + "</option>");
                    }
                }
                strResult.Append("</cell>");
                return strResult.ToString();
            }
        }
}
