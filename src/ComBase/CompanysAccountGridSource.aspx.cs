/*
 * Serves a company's bank account grid. It writes plain strings to the response instead of
 * rendering markup, and the read query value chooses the action. For delete and recover, DoExcute
 * acts on one account by gid and answers with a status code or a comma-joined record. Any other
 * read value goes to GetCells, which looks up the account for LINKID and answers with grid XML, a
 * flag, a blank row or an error code. The query values are first copied into fields because
 * GetCells reads strLINKID and strReadXmlType from those fields rather than from its parameters.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data;
using CalbeRo.EntityDA;
using CalbeRo.Models;
using System.Text;
using System.Security;


namespace CalbeRo.ComBase
{
    public class CompanysAccountGridSource : System.Web.UI.Page
    {
        //错误码
        private const int iResult = -99;
        /// <summary>
        /// Stays empty when the read query value is absent, and an empty value makes Page_Load
        /// answer "-2" as text/xml.
        /// </summary>
        private string strReadXmlType = "";
        private int iShowCount;
        private string strLINKID;
        private string strAccountGid;
        private string strHandle;
        protected void Page_Load(object sender, EventArgs e)
        {

            #region 页面传值

            if (Request.QueryString["read"] != null)
            {
                strReadXmlType = Request.QueryString["read"].ToString().Trim();
            }
            if (Request.QueryString["showcount"] != null)
            {
                // Int32.Parse throws on a non-numeric showcount before anything is written; when
                // absent the field stays 0.
                iShowCount = Int32.Parse(Request.QueryString["showcount"].ToString());
            }
            if (Request.QueryString["LINKID"] != null)
            {
                strLINKID = Request.QueryString["LINKID"].ToString();
            }

            #endregion
            // For example, no read value writes "-2", and read=exist for a LINKID that has an
            // account writes "1".
            if (!strReadXmlType.Equals(""))
            {
                if (strReadXmlType.Equals("delete") || strReadXmlType.Equals("recover"))
                {
                    // The gid is required for both handles; a missing gid writes the -99 error
                    // code and DoExcute is not called.
                    strAccountGid = Request.QueryString["gid"];
                    strHandle = Request.QueryString["read"];
                    if (strAccountGid == null || strHandle == null)
                    {
                        Response.Write(iResult);
                    }
                    else
                    {
                        // DoExcute's string is written without setting a content type, unlike the
                        // two XML branches.
                        string strResult = DoExcute(strAccountGid, strHandle);
                        Response.Write(strResult);
                    }
                }
                else
                {
                    string strResult = "";
                    strResult = GetCells(iShowCount, strReadXmlType);
                    Response.ContentType = "text/xml";

                    Response.Write(strResult);
                }
            }
            else
            {
                Response.ContentType = "text/xml";
                Response.Write("-2");
            }
        }

        /// <summary>
        /// For delete it returns "0" when gid is blank, the DeleteAccountByGid result when the
        /// account is found, or "-3" when the looked-up GID is null. For recover it returns the
        /// account's fields joined by commas, or "-3". Any other handle returns an empty string.
        /// </summary>
        private string DoExcute(string tempGid, string tempHandle)
        {
            string strResult = "";
            AccountDA accountDA = new AccountDA();
            //删除
            if (tempHandle == "delete")
            {
                // Stays 0 when gid is only whitespace, so the caller then receives "0" and no
                // lookup is made.
                int Result = 0;
                if (!tempGid.Trim().Equals(""))
                {
                    AccountEntity accountEntity = new AccountEntity();
                    accountEntity = accountDA.GetAccountByID(tempGid);
                    // A lookup that finds no account shows up here as a null GID, and the delete
                    // is skipped with -3.
                    if (accountEntity.GID != null)
                    {
                        Result = accountDA.DeleteAccountByGid(accountEntity.GID);
                    }
                    else
                    {
                        Result = -3;
                    }
                }
                strResult = Result.ToString();
            }
            //恢复
            if (tempHandle == "recover")
            {
                if (!tempGid.Trim().Equals(""))
                {
                    AccountEntity accountEntity = new AccountEntity();
                    accountEntity = accountDA.GetAccountByID(tempGid);
                    if (accountEntity != null)
                    {
                        // Fields go out as GID, CODENAME, CURRENCY, BANKNAME, ACCOUNT,
                        // SubjectCode, FINANCESOFTCODE, REMARK, with a comma between each and none
                        // at the end, so the result has eight positions.
                        StringBuilder sbResult = new StringBuilder();
                        sbResult.Append(accountEntity.GID + ",");
                        sbResult.Append(accountEntity.CODENAME + ",");
                        sbResult.Append(accountEntity.CURRENCY + ",");
                        sbResult.Append(accountEntity.BANKNAME + ",");
                        sbResult.Append(accountEntity.ACCOUNT + ",");
                        sbResult.Append(accountEntity.SubjectCode + ",");
                        sbResult.Append(accountEntity.FINANCESOFTCODE + ",");
                        sbResult.Append(accountEntity.REMARK);
                        strResult = sbResult.ToString();
                    }
                    else
                    {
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
        /// 直接结果字符串
        /// </summary>
        /// <param name="iShowCount"></param>
        /// <param name="readXmlType"></param>
        /// <returns></returns>
        private string GetCells(int iShowCount, string readXmlType)
        {
            // The outcome depends on whether an account exists for strLINKID and on the read
            // value: found and not exist gives grid XML, found and exist gives "1", not found and
            // add gives one blank row, and anything else gives "-3". For example, read=exist with
            // no account returns "-3".
            AccountEntity accountEntity = new AccountEntity();
            AccountDA accountDA = new AccountDA();
            AccountEntity entity = new AccountEntity();
            entity = accountDA.GetAccountByLINKIDAndType(strLINKID);
            if (entity != null && !strReadXmlType.Equals("exist"))
            {
                DataTable dtResult = new DataTable();
                // Selects every sys_bank row with this LINKID, ordered by CODENAME. Single quotes
                // are doubled so the value stays inside the SQL string literal, and a null LINKID
                // becomes an empty string.
                string strSql = " SELECT GID,LINKID,CODENAME,CURRENCY,BANKNAME,ACCOUNT,SubjectCode,FINANCESOFTCODE,REMARK,CREATEUSER,CREATETIME,MODIFIEDUSER,MODIFIEDTIME  FROM sys_bank WHERE LINKID = '" + (strLINKID ?? "").Replace("'", "''") + "' ORDER BY CODENAME ASC";
                // The first result table is copied through getStatusNameTable before rendering.
                // With zero rows the copy has no columns, and the loop below emits just an empty
                // rows element.
                dtResult = getStatusNameTable(accountDA.GetExcuteSql(strSql).Tables[0]);
                StringBuilder sbResult = new StringBuilder();
                sbResult.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
                sbResult.Append("<rows>");
                int iRefDataCount = dtResult.Rows.Count;
                for (int iDataNum = 0; iDataNum < iRefDataCount; iDataNum++)
                {
                    int iRefColumnCount = dtResult.Columns.Count;
                    // Each row's id is its GID, and SecurityElement.Escape turns ampersands, angle
                    // brackets and quotes into entities so that values keep the XML well formed.
                    sbResult.Append("<row id=\"" + SecurityElement.Escape(dtResult.Rows[iDataNum]["GID"].ToString()) + "\">");
                    // Column positions follow the SELECT: 0 is GID, 1 is LINKID, 2 to 8 run from
                    // CODENAME to REMARK, and 9 to 12 are the create and modify columns. The
                    // switch emits cells only for 2 to 8, so each row carries seven cells, and
                    // LINKID and the audit columns are left out.
                    for (int iColumnNum = 1; iColumnNum < iRefColumnCount; iColumnNum++)
                    {
                        switch (iColumnNum)
                        {
                            case 2:
                                sbResult.Append("<cell>" + SecurityElement.Escape(dtResult.Rows[iDataNum][iColumnNum].ToString()) + "</cell>");
                                break;
                            case 3:
                                sbResult.Append("<cell>" + SecurityElement.Escape(dtResult.Rows[iDataNum][iColumnNum].ToString()) + "</cell>");
                                break;
                            case 4:
                                sbResult.Append("<cell>" + SecurityElement.Escape(dtResult.Rows[iDataNum][iColumnNum].ToString()) + "</cell>");
                                break;
                            case 5:
                                sbResult.Append("<cell>" + SecurityElement.Escape(dtResult.Rows[iDataNum][iColumnNum].ToString()) + "</cell>");
                                break;
                            case 6:
                                sbResult.Append("<cell>" + SecurityElement.Escape(dtResult.Rows[iDataNum][iColumnNum].ToString()) + "</cell>");
                                break;
                            case 7:
                                sbResult.Append("<cell>" + SecurityElement.Escape(dtResult.Rows[iDataNum][iColumnNum].ToString()) + "</cell>");
                                break;
                            case 8:
                                sbResult.Append("<cell>" + SecurityElement.Escape(dtResult.Rows[iDataNum][iColumnNum].ToString()) + "</cell>");
                                break;
                        }
                    }
                    sbResult.Append("</row>");
                }
                sbResult.Append("</rows>");
                return sbResult.ToString();
            }
            else if (entity != null && strReadXmlType.Equals("exist"))
            {
                return "1";
            }
            else if (entity == null && strReadXmlType.Equals("add"))
            {
                StringBuilder sbResult = new StringBuilder();
                sbResult.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
                sbResult.Append("<rows>");
                //临时
                sbResult.Append("<row id=\"" + Guid.NewGuid().ToString() + "\">");
                sbResult.Append("<cell></cell>");
                sbResult.Append("<cell></cell>");
                sbResult.Append("<cell></cell>");
                sbResult.Append("<cell></cell>");
                sbResult.Append("<cell></cell>");
                sbResult.Append("<cell></cell>");
                sbResult.Append("</row>");
                sbResult.Append("</rows>");

                return sbResult.ToString();
            }
            else
            {
                return "-3";
            }
        }

        #region 获取数据内容

        /// <summary>
        /// 复制数据表的列和行
        /// </summary>
        /// <param name="tempTable"></param>
        /// <returns></returns>
        private DataTable getStatusNameTable(DataTable tempTable)
        {
            // Copies schema and values into a new DataTable. The columns are created once, while
            // handling the first row, with the same names and types, and then each row is copied
            // value by value by column name. Because the schema is built inside the row loop, an
            // input with no rows yields a table with no columns.
            DataTable tempDataTable = tempTable;
            DataTable dtReturn = new DataTable();

            int iOrder = 0;
            for (int i = 0; i < tempDataTable.Rows.Count; i++)
            {
                if (iOrder == 0)
                {
                    for (int j = 0; j < tempDataTable.Columns.Count; j++)
                    {
                        DataColumn dc = new DataColumn();
                        dc.ColumnName = tempDataTable.Columns[j].ColumnName;
                        dc.DataType = tempDataTable.Columns[j].DataType;
                        dtReturn.Columns.Add(dc);
                    }
                    iOrder = 1;
                }
                DataRow dr = dtReturn.NewRow();
                for (int k = 0; k < tempDataTable.Columns.Count; k++)
                {
                    dr[tempDataTable.Columns[k].ColumnName] = tempDataTable.Rows[i][k];

                }
                dtReturn.Rows.Add(dr);

            }
            return dtReturn;
        }
        #endregion
    }
}
