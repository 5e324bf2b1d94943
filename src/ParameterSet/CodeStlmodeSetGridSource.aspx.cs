/*
 * Serves grid requests for the code_stlmode table, and Page_Load picks the action from the "read"
 * query value. "delete" and "recover" go to DoExcute with a gid. Any other non-empty value goes to
 * GetCells, which returns every row as <rows><row id="GID"><cell>…</cell></row></rows>, "1" for
 * "exist", or a single blank row for "add". Page_Load escapes ampersands in the GetCells output
 * before writing it as text/xml. A request without "read" gets "-2".
 */
namespace CalbeRo.ParameterSet
{
    using CalbeRo.EntityDA;
    using CalbeRo.Models;
    using System;
    using System.Data;
    using System.Text;
    using System.Web;
    using System.Web.Services;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    public class CodeStlmodeSetGridSource : Page
    {
        private string strReadXmlType = "";
        private T_ALL_DA T_ALL_DA = new T_ALL_DA();
        public string strUserID;
        /// <summary>
        /// Written as the reply when a delete or recover request lacks the gid or read value.
        /// </summary>
        private const int iResult = -99;
        private int iShowCount;
        private string strCodeStlmodeSetGid;
        private string strHandle;
        /// <summary>
        /// Appended to the WHERE clause of the listing query, where an empty value adds no
        /// condition.
        /// </summary>
        private string strRange = string.Empty;
        private RangeDA RangeDA = new RangeDA();

        /// <summary>
        /// Copies a DataTable. The column names and types are copied while handling the first row,
        /// and then every row's values are copied by position. An empty input gives a table with no
        /// columns at all, not one with the input's schema.
        /// </summary>
        private DataTable getStatusNameTable(DataTable tempTable)
        {
            DataTable table = tempTable;
            DataTable newTable = new DataTable();
            int columnsCopied = 0;
            for (int i = 0; i < table.Rows.Count; i++)
            {
                if (columnsCopied == 0)
                {
                    for (int k = 0; k < table.Columns.Count; k++)
                    {
                        DataColumn column = new DataColumn
                        {
                            ColumnName = table.Columns[k].ColumnName,
                            DataType = table.Columns[k].DataType
                        };
                        newTable.Columns.Add(column);
                    }
                    columnsCopied = 1;
                }
                DataRow row = newTable.NewRow();
                for (int j = 0; j < table.Columns.Count; j++)
                {
                    row[table.Columns[j].ColumnName] = table.Rows[i][j];
                }
                newTable.Rows.Add(row);
            }
            return newTable;
        }

        /// <summary>
        /// For "delete", loads the record by gid and returns Delete's result. It returns -3 when no
        /// record with a GID is found, and 0 when the gid is blank. For "recover", returns GID,
        /// STLCODE, STLNAME and FINANCESOFTCODE joined by commas, or "-3" when not found or blank.
        /// Any other handle returns "".
        /// </summary>
        private string DoExcute(string tempGid, string tempHandle)
        {
            string str = "";
            CodeStlmodeSetDA cda = new CodeStlmodeSetDA();
            if (tempHandle == "delete")
            {
                int num = 0;
                if (!tempGid.Trim().Equals(""))
                {
                    CodeStlmodeSetEntity model = new CodeStlmodeSetEntity();
                    model = cda.GetModel(tempGid);
                    // A record without a GID is treated the same as a missing one.
                    if (model != null && model.GID != null)
                    {
                        num = cda.Delete(model.GID);
                    }
                    else
                    {
                        num = -3;
                    }
                }
                str = num.ToString();
            }
            if (tempHandle == "recover")
            {
                if (!tempGid.Trim().Equals(""))
                {
                    CodeStlmodeSetEntity entity2 = new CodeStlmodeSetEntity();
                    entity2 = cda.GetModel(tempGid);
                    if (entity2 != null)
                    {
                        StringBuilder builder = new StringBuilder();
                        // The fields are joined with plain commas, so a value that itself contains
                        // a comma shifts the fields for a client that splits on commas.
                        builder.Append(entity2.GID + ",");
                        builder.Append(entity2.STLCODE + ",");
                        builder.Append(entity2.STLNAME + ",");
                        builder.Append(entity2.FINANCESOFTCODE);
                        str = builder.ToString();
                    }
                    else
                    {
                        str = "-3";
                    }
                }
                else
                {
                    str = "-3";
                }
            }
            return str;
        }

        private string GetCells(int iShowCount, string readXmlType)
        {
            CodeStlmodeSetDA cda = new CodeStlmodeSetDA();
            CodeStlmodeSetDA cda2 = new CodeStlmodeSetDA();
            // Any read value other than "exist" or "add" lists every matching row, with no paging.
            if (!this.strReadXmlType.Equals("exist") && !this.strReadXmlType.Equals("add"))
            {
                DataTable table = new DataTable();
                string strSQL = " SELECT GID,STLCODE,STLNAME,FINANCESOFTCODE FROM code_stlmode WHERE 1=1 " + this.strRange + " ORDER BY STLCODE";
                table = this.getStatusNameTable(cda2.GetExcuteSql(strSQL).Tables[0]);
                StringBuilder builder = new StringBuilder();
                builder.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
                builder.Append("<rows>");
                int count = table.Rows.Count;
                for (int i = 0; i < count; i++)
                {
                    int columnCount = table.Columns.Count;
                    // GID becomes the row id, so the cells start at column 1. The switch writes
                    // only columns 1–3 (STLCODE, STLNAME, FINANCESOFTCODE), and any further column
                    // is ignored.
                    builder.Append("<row id=\"" + table.Rows[i]["GID"].ToString() + "\">");
                    for (int j = 1; j < columnCount; j++)
                    {
                        switch (j)
                        {
                            case 1:
                                // The value goes in as raw text. Only & is escaped, later, in
                                // Page_Load.
                                builder.Append("<cell>" + table.Rows[i][j].ToString() + "</cell>");
                                break;

                            case 2:
                                builder.Append("<cell>" + table.Rows[i][j].ToString() + "</cell>");
                                break;

                            case 3:
                                builder.Append("<cell>" + table.Rows[i][j].ToString() + "</cell>");
                                break;
                        }
                    }
                    builder.Append("</row>");
                }
                builder.Append("</rows>");
                return builder.ToString();
            }
            if (this.strReadXmlType.Equals("exist"))
            {
                return "1";
            }
            if (this.strReadXmlType.Equals("add"))
            {
                StringBuilder builder2 = new StringBuilder();
                builder2.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
                builder2.Append("<rows>");
                // The blank row gets a fresh GUID as its id and three empty cells, one for each
                // data column of the listing.
                builder2.Append("<row id=\"" + Guid.NewGuid().ToString() + "\">");
                builder2.Append("<cell></cell>");
                builder2.Append("<cell></cell>");
                builder2.Append("<cell></cell>");
                builder2.Append("</row>");
                builder2.Append("</rows>");
                return builder2.ToString();
            }
            return "-3";
        }

        /// <summary>
        /// Without a session user the request is transferred to the error page and stops there. A
        /// non-numeric showcount makes int.Parse throw.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["USERID"] != null)
            {
                this.strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                base.Server.Transfer("~/Error/FriendError.aspx");
                return;
            }
            if (base.Request.QueryString["read"] != null)
            {
                this.strReadXmlType = base.Request.QueryString["read"].ToString().Trim();
            }
            if (base.Request.QueryString["showcount"] != null)
            {
                this.iShowCount = int.Parse(base.Request.QueryString["showcount"].ToString());
            }
            if (!this.strReadXmlType.Equals(""))
            {
                // Both comparisons are case-sensitive, so only the exact lowercase "delete" and
                // "recover" reach DoExcute.
                if (!this.strReadXmlType.Equals("delete") && !this.strReadXmlType.Equals("recover"))
                {
                    string textToWrite = "";
                    textToWrite = this.GetCells(this.iShowCount, this.strReadXmlType);
                    base.Response.ContentType = "text/xml";
                    // Applied to the whole finished output, so an entity already present in the
                    // data is doubled. For example, "&amp;" becomes "&amp;amp;".
                    textToWrite = textToWrite.Replace("&", "&amp;");
                    base.Response.Write(textToWrite);
                }
                else
                {
                    this.strCodeStlmodeSetGid = base.Request.QueryString["gid"];
                    this.strHandle = base.Request.QueryString["read"];
                    if ((this.strCodeStlmodeSetGid == null) || (this.strHandle == null))
                    {
                        // Writes -99 when the gid query value is absent.
                        base.Response.Write(iResult);
                    }
                    else
                    {
                        base.Response.Write(this.DoExcute(this.strCodeStlmodeSetGid, this.strHandle));
                    }
                }
            }
            else
            {
                // A request with no "read" value gets "-2", still sent as text/xml.
                base.Response.ContentType = "text/xml";
                base.Response.Write("-2");
            }
        }
    }
}
