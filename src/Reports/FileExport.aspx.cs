/*
 * Sends a server file named in the query string to the browser as a download. Page_Load reads the
 * session values and answers 403 when there is no session user or when the file's full path lies
 * outside the application root. On first load it passes the name to FileExporthtml, which reads
 * the file into memory and hands it to RenderToBrowser to write as an attachment.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;

namespace CalbeRo.Reports
{
    public partial class FileExport : System.Web.UI.Page
    {
        public string filename = "";
        public string strUserID;
        public string strCompanyID;
        public string strShowName;
        public string strDeptName;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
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
            if (Request.QueryString["filename"] != null)
            {
                filename = Request.QueryString["filename"].ToString();
                string appRoot = Path.GetFullPath(HttpRuntime.AppDomainAppPath);
                // GetFullPath resolves relative segments before the prefix comparison, so a name
                // containing .. is judged by where it finally points; the comparison ignores case.
                if (string.IsNullOrEmpty(strUserID) || !Path.GetFullPath(filename).StartsWith(appRoot, StringComparison.OrdinalIgnoreCase))
                {
                    Response.StatusCode = 403;
                    Response.End();
                    return;
                }
            }
            if (!IsPostBack)
            {

                FileExporthtml(filename);
                //关闭页面//
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>window.close();</script>");
            }
        }

        protected void FileExporthtml(string filename)
        {
            // The buffer is sized from the file length and filled by one read; only the bare file
            // name, without directories, is sent to the client.
            FileStream fileStream = new FileStream(filename, FileMode.Open);
            byte[] fileByte = new byte[fileStream.Length];
            fileStream.Read(fileByte, 0, fileByte.Length);
            fileStream.Close();

            MemoryStream stream = new MemoryStream(fileByte);
            filename = System.IO.Path.GetFileName(filename);
            RenderToBrowser(stream, this.Context, filename);
        }

        public static void RenderToBrowser(MemoryStream ms, HttpContext context, string fileName)
        {
            // The name is URL-encoded in the header only for IE; other browsers get it unchanged.
            // Response.End stops the page once the bytes are written.
            if (context.Request.Browser.Browser == "IE")
                fileName = HttpUtility.UrlEncode(fileName);
            context.Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
            context.Response.AddHeader("Content-Disposition", "attachment;fileName=" + fileName);
            context.Response.ContentType = "application/txt";
            context.Response.BinaryWrite(ms.ToArray());
            context.Response.End();
        }

    }
}
