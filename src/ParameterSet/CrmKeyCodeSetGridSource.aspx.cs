/*
 * Serves grid data for the key-code rows of one key type. Page_Load reads session values and query
 * parameters into fields, then dispatches on the handle value. A "delete" handle writes 1 or 0
 * from Getdelete. Every other non-empty handle goes through GetCells: "exist" answers "1", "add"
 * gives a blank XML row, and anything else gives the XML list of crm_key_code rows for strkeytype.
 * Page_Load fills strgids and strkeytype before either method runs, and both methods read those
 * fields.
 */
using CalbeRo.EntityDA;
using CalbeRo.Models;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Security;
using System.Text.RegularExpressions;

namespace CalbeRo.ParameterSet
{
    public partial class CrmKeyCodeSetGridSource : System.Web.UI.Page
    {
        /// <summary>
        /// Starts empty and stays empty when the handle parameter is absent; in that case neither
        /// branch in Page_Load writes a response body.
        /// </summary>
        private string strHandle = "";
        private string strUserID;
        private string strCompanyID;
        private string strShowName;
        private string strDeptName;
        /// <summary>
        /// Comma-separated ids from the gids parameter; Getdelete rewrites this field in place into
        /// a quoted SQL list.
        /// </summary>
        public string strgids = "";
        /// <summary>
        /// Key type whose rows GetCells lists; while it is empty the list query matches nothing.
        /// </summary>
        public string strkeytype = "";
        private int iCurrentPage = 0;
        private int iShowPage = 0;//显示行数
        protected void Page_Load(object sender, EventArgs e)
        {
            //取得用户编号
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString();
            }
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
            if (Request.QueryString["handle"] != null)
            {
                strHandle = Request.QueryString["handle"].ToString().Trim();
            }
            if (Request.QueryString["cur_page"] != null)
            {
                // int.Parse throws on a non-numeric cur_page or show_page, so such a request fails
                // before any handle is processed.
                iCurrentPage = int.Parse(Request.QueryString["cur_page"].ToString().Trim());
            }
            if (Request.QueryString["show_page"] != null)
            {
                iShowPage = int.Parse(Request.QueryString["show_page"].ToString().Trim());
            };
            if (Request.QueryString["gids"] != null && Request.QueryString["gids"].ToString().Trim() != "")
            {
                strgids = Request.QueryString["gids"].ToString().Trim();
            }
            if (Request.QueryString["keytype"] != null && Request.QueryString["keytype"].ToString().Trim() != "")
            {
                    UnicodeEncoding code = new UnicodeEncoding();
                    strkeytype = code.GetString(code.GetBytes(Regex.Unescape(Request.QueryString["keytype"].ToString().Trim())));
            }
            string strReg = "";
            if (strHandle != null)
            {
                //获取SQL条件值
                if (strHandle.Equals("delete"))
                {

                    // Writes the integer result as text, "1" or "0".
                    Response.Write(this.Getdelete());

                }
                else
                {

                    if (!strHandle.Equals(""))
                    {
                        string strExecuteResult = "";
                        // Any handle other than "exist" and "add", including "list" or an unknown
                        // value, reaches the list query in GetCells.
                        strExecuteResult = GetCells(strHandle);
                        Response.ContentType = "text/xml";
                        // The replacement runs over the finished document, and the fixed markup
                        // contains no ampersand, so only ampersands from KEYVALUE data change,
                        // e.g. "A&B" becomes "A&amp;B".
                        strExecuteResult = strExecuteResult.Replace("&", "&amp;");
                        Response.Write(strExecuteResult);
                    }
                    if (strHandle.Equals("list"))
                    {
                        if (iCurrentPage <= 0 && iShowPage < 0)
                        {
                            strReg = "-2";
                        }

                    }
                }


            }
            else
            {
                strReg = "-1";
                Response.ContentType = "text/xml";
                Response.Write("-2");
            }




        }

        private int Getdelete()
        {
            int r = 0;  //0 失败 1成功
            // Single quotes are doubled first, then each comma becomes a quote boundary: "a,b"
            // becomes "'a','b'" and "o'k" becomes "'o''k'".
            strgids = "'" + strgids.Trim().Replace("'", "''").Replace(",", "','") + "'";
            CrmKeyCodeSetDA mDA = new CrmKeyCodeSetDA();
            bool result = mDA.DeleteList(strgids);
            if (result)
            {
                r = 1;
            }
            return r;
        }


        private string GetCells(string strHandle)
        {
            if (!strHandle.Equals("exist") && !strHandle.Equals("add"))
            {
                CrmKeyCodeSetDA mCrmKeyCodeSetDA = new CrmKeyCodeSetDA();
                DataTable mDataTable = new DataTable();
                string strSQL = "";
                if (!strkeytype.Equals(""))
                {
                    // Quotes in the key type are doubled so it stays one literal; rows with an
                    // empty or null KEYVALUE are left out.
                    strSQL = "SELECT ID,KEYVALUE FROM crm_key_code WHERE KEYTYPE='" + strkeytype.Replace("'", "''") + "' and KEYVALUE<>'' and KEYVALUE is not null";
                }
                else
                {
                    // The condition is never true, so the table has the ID and KEYVALUE columns
                    // but no rows, and the output is an empty rows element.
                    strSQL = "SELECT ID,KEYVALUE FROM crm_key_code WHERE 1< 0";
                }
                mDataTable = mCrmKeyCodeSetDA.GetExcuteSql(strSQL).Tables[0];
                StringBuilder strXml = new StringBuilder();
                strXml.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
                strXml.Append("<rows>");

                int rowCount = mDataTable.Rows.Count;
                for (int i = 0; i < rowCount; i++)
                {
                    int columnCount = mDataTable.Columns.Count;
                    // Each row id is the record ID, followed by a fixed first cell of 0.
                    strXml.Append("<row id=\"" + mDataTable.Rows[i]["ID"].ToString() + "\">");
                    strXml.Append("<cell>0</cell>");
                    // Starts at column 1 and the switch emits only that column, so every row has
                    // exactly two cells: "0" and KEYVALUE.
                    for (int j = 1; j < columnCount; j++)
                    {
                        switch (j)
                        {

                            case 1: strXml.Append("<cell>" + mDataTable.Rows[i][j].ToString() + "</cell>"); break;
                        }

                    }
                    strXml.Append("</row>");
                }
                strXml.Append("</rows>");

                return strXml.ToString();
            }
            else if(strHandle.Equals("exist"))
            {
                return "1";
            }
            else if(strHandle.Equals("add"))
            {
                StringBuilder strXml=new StringBuilder();
                strXml.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
                strXml.Append("<rows>");
              
                // A new GUID gives the unsaved row an id that is not tied to any record; its
                // single cell is empty.
                strXml.Append("<row id=\"" + System.Guid.NewGuid().ToString() + "\">");

               
                strXml.Append("<cell></cell>");
               
                strXml.Append("</row>");
                strXml.Append("</rows>");

                return strXml.ToString();
            }
            else
            {
                return "-3";
            }
        }
    }
}
