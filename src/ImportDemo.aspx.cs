/*
 * Saves each uploaded .xls file under the site's TempFiles folder with a timestamp prefix, reads
 * its Sheet1 through the Jet OLE DB Excel provider, and binds the rows to GridView1, writing the
 * saved path and connection string into dvResult as it goes. Files are handled in upload order,
 * and GridView1 is rebound for each one, so it ends up showing only the last file processed. The
 * second button only checks a path and alerts when it is missing.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;
using System.Data.OleDb;


namespace CalbeRo
{
    public partial class ImportDemo : System.Web.UI.Page
    {
        /// <summary>
        /// Both are fields that btn_import_Click sets, and fileCount is also that method's loop
        /// counter.
        /// </summary>
        private System.Web.HttpFileCollection files;
        private int fileCount;

        protected void Page_Load(object sender, EventArgs e)
        {

        }

        protected void btn_import_Click(object sender, EventArgs e)
        {
            string StrFileType = "";
            string strfileRealSaveTime = "";
            string strAttachMentName = "";

            string strPostSession = "";
            string strPostCheckValue = "";
            
            string P_FILEURL = "TempFiles";
            P_FILEURL = P_FILEURL + "/";

            string P_FILEURLSERVER = Server.MapPath(P_FILEURL);

            files = System.Web.HttpContext.Current.Request.Files;
            // Creates the folder on first use; SaveAs would fail if it were missing.
            if (!Directory.Exists(Server.MapPath(P_FILEURL)))
            {
                Directory.CreateDirectory(Server.MapPath(P_FILEURL));
            }

            for (fileCount = 0; fileCount < files.Count; fileCount++)
            {
                System.Web.HttpPostedFile file = files[fileCount];

                string extendedFileName = System.IO.Path.GetFileName(file.FileName);
                if (extendedFileName != string.Empty)
                {
                    //原始交单文件类型
                    StrFileType = System.IO.Path.GetExtension(extendedFileName); //文件扩展名
                    // Only .xls in any letter case goes on; other files, including .xlsx, are
                    // skipped without a message.
                    if (!string.Equals(StrFileType, ".xls", StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }
                    strAttachMentName = System.IO.Path.GetFileName(extendedFileName); //文件原始名

                    // The 14-digit yyyyMMddHHmmss stamp is joined to the original name with no
                    // separator, so the saved file is TempFiles/ followed by those digits and then
                    // the name.
                    strfileRealSaveTime = String.Format("{0:yyyyMMddHHmmss}", DateTime.Now);

                    dvResult.InnerHtml += P_FILEURLSERVER + strfileRealSaveTime + strAttachMentName;
                    file.SaveAs(P_FILEURLSERVER + strfileRealSaveTime + strAttachMentName);
                    dvResult.InnerHtml += "&nbsp;true";
                    strPostSession = strPostSession + P_FILEURL + strfileRealSaveTime + strAttachMentName + ",";
                    strPostCheckValue = strPostCheckValue + strAttachMentName + ",";

                    //Excel的连接
                    String excelConnectionStr = "Provider=Microsoft.Jet.OLEDB.4.0;Extended Properties=Excel 8.0;Data Source=";
                    dvResult.InnerHtml += excelConnectionStr + P_FILEURLSERVER + strfileRealSaveTime + strAttachMentName;
                    OleDbConnection excelOleDbCon = new OleDbConnection(excelConnectionStr + P_FILEURLSERVER + strfileRealSaveTime + strAttachMentName); //建立连接
                    // Reads only the sheet named Sheet1; a workbook without that sheet makes Fill
                    // throw.
                    OleDbDataAdapter da = new OleDbDataAdapter("SELECT  * FROM  [Sheet1$] ", excelOleDbCon);
                    DataSet ExcelDs = new DataSet();
                    da.Fill(ExcelDs);
                    dvResult.InnerHtml += "&nbsp;true";

                    GridView1.DataSource = ExcelDs;
                    GridView1.DataBind();
                }
            }
        }

        protected void btn_in_Click(object sender, EventArgs e)
        {
            // Shows the alert when the mapped TempFile path does not exist and otherwise does
            // nothing.
            if (System.IO.File.Exists(MapPath("TempFile")))
            {

            }
            else
            {
                Response.Write("<script language='javascript'>window.alert('Excel文件不存在!')</script>;");
            }
        }
    }
}
