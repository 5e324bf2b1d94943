using System;
using System.Text.RegularExpressions;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Text;
using System.Web.SessionState;
using CalbeRo.Models;
namespace CalbeRo.UserSettings
{
    public partial class GridEdit : System.Web.UI.Page
    {
        /// <summary>
        /// Per-request state: ASP.NET creates a new page object for each request, so Page_Load
        /// fills these again before any click handler of the same postback reads them.
        /// </summary>
        private string strUserID;
        private string strHandle;
        private string strTemplateName;

        /// <summary>
        /// Runs before btn_save_Click on a postback, so the save handler depends on the values set
        /// here; a save only proceeds while the request URL still carries handle and templatename.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Without USERID in the session, strUserID stays null and the saved file gets no user
            // prefix.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString();
                h_userid.Value = strUserID;
            }

            // Both query values are trimmed and lower-cased, so ?handle=UserGrid matches the
            // comparisons below.
            if (Request.QueryString["handle"] != null)
            {
                strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();
            }
            if (Request.QueryString["templatename"] != null)
            {
                strTemplateName = Request.QueryString["templatename"].ToString().Trim().ToLower();
                h_templatename.Value = strTemplateName;
            }

            // usergrid hides the new-column button and locks the grid type; template enables both;
            // any other handle leaves the controls as the markup sets them.
            if (strHandle == "usergrid")
            {
                btn_new.Visible = false;
                sel_gtype.Disabled = true;
            }

            if (strHandle == "template")
            {
                btn_new.Visible = true;
                sel_gtype.Disabled = false;
            }
 

            // Adds a script element to the page head that loads the template's column definitions,
            // declared as GB2312-encoded.
            HtmlGenericControl gridstyle = new HtmlGenericControl("script");
            gridstyle.Attributes.Add("id", strTemplateName);
            gridstyle.Attributes.Add("type", "text/javascript");
            gridstyle.Attributes.Add("charset", "gb2312");
            // Loads Template{name}Grid.js, not the per-user file btn_save_Click writes; with
            // templatename absent the null name gives UserGridSource/TemplateGrid.js.
            gridstyle.Attributes.Add("src", "UserGridSource/Template" + strTemplateName + "Grid.js");
            this.Page.Header.Controls.Add(gridstyle);

        }
        //保存当前网格自定义设计
        protected void btn_save_Click(object sender, EventArgs e)
        {
            // Only the usergrid handle with a template name saves; the template handle never
            // writes a file here, and an empty hidden field also ends the click without output.
            if (strHandle == "usergrid" && strTemplateName != null)
            {
                if (h_gridcache.Value.Trim() != "")
                {
                    StringBuilder sbheader = new StringBuilder();
                    StringBuilder sbwidth = new StringBuilder();
                    StringBuilder sbcolalign = new StringBuilder();
                    StringBuilder sbcolsort = new StringBuilder();
                    StringBuilder sbcoltype = new StringBuilder();

                    //取json数组各数据对象
                    string tempjsoncache = "";
                    string gridjsoncache = h_gridcache.Value.Trim();
                    // Keeps the text between the first '[' and the first ']', e.g.
                    // [{"title":"A","width":"80"},{"title":"B"}] becomes the two objects without
                    // brackets. A ']' inside a value ends the list there, and a missing ']' makes
                    // the length negative so Substring throws.
                    tempjsoncache = gridjsoncache.Substring(gridjsoncache.IndexOf("[") + 1, gridjsoncache.IndexOf("]") - gridjsoncache.IndexOf("[") - 1);

                    IList<TemplateGridEntity> jsoncacheentity = new List<TemplateGridEntity>();
                    // Objects are split on the exact sequence '},{', so no whitespace may stand
                    // between them; the leftover outer braces of the first and last pieces are
                    // removed next.
                    string[] tempjsoncacheArray = tempjsoncache.Split(new string[] { "},{" }, StringSplitOptions.RemoveEmptyEntries);
                    //构造json字符串数组
                    if (tempjsoncacheArray.Length > 0)
                    {
                        for (int i = 0; i < tempjsoncacheArray.Length; i++)
                        {
                            // After the braces go, each piece is a flat list such as
                            // "title":"A","width":"80"; values must not contain commas, colons or
                            // braces, since these are split on without regard to quotes.
                            tempjsoncacheArray[i] = tempjsoncacheArray[i].ToString().Replace("{", "");
                            tempjsoncacheArray[i] = tempjsoncacheArray[i].ToString().Replace("}", "");
                            var tempjsonelementArray = tempjsoncacheArray[i].Split(new char[] { ',' });
                            if (tempjsonelementArray.Length > 0)
                            {
                                var templateElement = new TemplateGridEntity();
                                for (int j = 0; j < tempjsonelementArray.Length; j++)
                                {
                                    var tempjsonnode = tempjsonelementArray[j];
                                    var templatejsonnodeArray = tempjsonnode.Split(new char[] { ':' });
                                    // The key is the text before the first colon with quotes
                                    // removed; unknown keys are ignored, and a known key with no
                                    // colon throws when index 1 is read.
                                    switch (templatejsonnodeArray[0].Replace("\"", ""))
                                    {
                                        case "title":
                                            templateElement.Title = UnicodeToGB(templatejsonnodeArray[1].ToString().Replace("\"", "").Trim());
                                            break;
                                        case "name":
                                            templateElement.Name = templatejsonnodeArray[1].ToString().Replace("\"", "").Trim();
                                            break;
                                        case "index":
                                            // int.Parse throws FormatException on a non-numeric
                                            // index, width, pk or close value, which aborts the
                                            // whole save.
                                            templateElement.Index = int.Parse(templatejsonnodeArray[1].ToString().Replace("\"", "").Trim());
                                            break;
                                        case "type":
                                            templateElement.Type = templatejsonnodeArray[1].ToString().Replace("\"", "").Trim();
                                            break;
                                        case "width":
                                            templateElement.Width = int.Parse(templatejsonnodeArray[1].ToString().Replace("\"", "").Trim());
                                            break;
                                        case "sort":
                                            templateElement.Sort = templatejsonnodeArray[1].ToString().Replace("\"", "").Trim();
                                            break;
                                        case "remark":
                                            templateElement.Remark = templatejsonnodeArray[1].ToString().Replace("\"", "").Trim();
                                            break;
                                        case "gtype":
                                            templateElement.GType = templatejsonnodeArray[1].ToString().Replace("\"", "").Trim();
                                            break;
                                        case "align":
                                            templateElement.Align = templatejsonnodeArray[1].ToString().Replace("\"", "").Trim();
                                            break;
                                        case "pk":
                                            templateElement.PK = int.Parse(templatejsonnodeArray[1].ToString().Replace("\"", "").Trim());
                                            break;
                                        case "close":
                                            templateElement.Closed = int.Parse(templatejsonnodeArray[1].ToString().Replace("\"", "").Trim());
                                            break;
                                    }
                                }

                                // Every object becomes an entity in input order, even when none of
                                // its keys matched.
                                jsoncacheentity.Add(templateElement);
                            }
                        }

                        // Five parallel arrays are built with one entry per kept column, so
                        // position n in each describes the same column.
                        sbheader.Append("var newHeaderArgs = new Array(");
                        sbwidth.Append("var newWidthArgs = new Array(");
                        sbcolalign.Append("var newColAlignArgs = new Array(");
                        sbcolsort.Append("var newColSortArgs = new Array(");
                        sbcoltype.Append("var newColTypeArgs = new Array(");

                        int recordcount = 0;
                        //拼装数组字符串
                        for (int i = 0; i < jsoncacheentity.Count; i++)
                        {
                            // Only columns with PK 0 and Closed 0 are written; filtered columns
                            // drop out of all five arrays together, keeping them aligned.
                            if (jsoncacheentity[i].PK == 0 && jsoncacheentity[i].Closed == 0)
                            {
                                // The last entity gets no trailing comma; when it is filtered out,
                                // the previous entry's comma remains and is stripped after the
                                // loop. Example: A and B kept, C with pk 1 gives new
                                // Array("A","B", which later becomes new Array("A","B");.
                                if (i == jsoncacheentity.Count - 1)
                                {
                                    sbheader.Append("\"" + jsoncacheentity[i].Title + "\"");
                                    sbwidth.Append("\"" + jsoncacheentity[i].Width + "\"");
                                    sbcolalign.Append("\"" + jsoncacheentity[i].Align + "\"");
                                    // Name goes into the sort array and GType into the type array;
                                    // the entity's Sort and Type values are not written.
                                    sbcolsort.Append("\"" + jsoncacheentity[i].Name + "\"");
                                    sbcoltype.Append("\"" + jsoncacheentity[i].GType + "\"");
                                    recordcount++;
                                }
                                else
                                {
                                    sbheader.Append("\"" + jsoncacheentity[i].Title + "\",");
                                    sbwidth.Append("\"" + jsoncacheentity[i].Width + "\",");
                                    sbcolalign.Append("\"" + jsoncacheentity[i].Align + "\",");
                                    sbcolsort.Append("\"" + jsoncacheentity[i].Name + "\",");
                                    sbcoltype.Append("\"" + jsoncacheentity[i].GType + "\",");
                                    recordcount++;
                                }
                            }
                        }

                        string strheader = sbheader.ToString().Trim();

                        string strwidth = sbwidth.ToString().Trim();

                        string strcolalign = sbcolalign.ToString().Trim();

                        string strcolsort = sbcolsort.ToString().Trim();
                        string strcoltype = sbcoltype.ToString().Trim();

                        // Removes one trailing comma and closes each declaration, so every string
                        // ends in ');' and the five can be joined directly.
                        strheader = (strheader.EndsWith(",") ? (strheader.Substring(0, strheader.Length - 1)) : strheader) + ");";
                        strwidth = (strwidth.EndsWith(",") ? (strwidth.Substring(0, sbwidth.Length - 1)) : strwidth) + ");";
                        strcolalign = (strcolalign.EndsWith(",") ? (strcolalign.Substring(0, strcolalign.Length - 1)) : strcolalign) + ");";
                        strcolsort = (strcolsort.EndsWith(",") ? (strcolsort.Substring(0, strcolsort.Length - 1)) : strcolsort) + ");";
                        strcoltype = (strcoltype.EndsWith(",") ? (strcoltype.Substring(0, strcoltype.Length - 1)) : strcoltype) + ");";

                        // When no column passes the filter nothing is written and any earlier file
                        // stays as it was.
                        if (recordcount > 0)
                        {
                            string tempWriteContent = strheader + strwidth + strcolalign + strcolsort + strcoltype;
                            // The file becomes {userid}grid{templatename}.js in the UserGridSource
                            // folder; the returned code is ignored.
                            WriteUserGridSource(strUserID, "UserGridSource", "grid" + strTemplateName + ".js", tempWriteContent);
                        }
                    }
                }
            }

        }
        //从用户目录读取自定义设计
        private int ReadUserGridSource(string tempUserID, string tempUrl, GridType tempGridType)
        {
            int returncode = 0;
            return returncode;
        }
        /// <summary>
        /// Creates the folder if needed and replaces the whole file with tempWriteContent. The file
        /// name is strUserID plus tempFileName; tempUserID is not read. Every path returns 0 and
        /// any exception is caught, so the result does not show whether the write happened.
        /// </summary>
        private int WriteUserGridSource(string tempUserID, string tempUrl, string tempFileName, string tempWriteContent)
        {
            int returncode = 0;
            try
            {
                // MapPath resolves the relative tempUrl against this page's folder, e.g.
                // UserGridSource beside GridEdit.aspx.
                string UrlPath = Server.MapPath(tempUrl);
                if (!Directory.Exists(UrlPath))
                {
                    Directory.CreateDirectory(UrlPath);
                }
                string fileName = Path.Combine(UrlPath, strUserID + tempFileName);
                string basePath = Path.GetFullPath(UrlPath).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
                // Returns 0 without writing when the combined name resolves outside the folder,
                // such as a name containing ..\; the separator appended to basePath stops a
                // sibling folder like UserGridSourceX from passing the prefix test.
                if (!Path.GetFullPath(fileName).StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
                {
                    return returncode;
                }
                FileInfo finfo = new FileInfo(fileName);
                // FileInfo.Create truncates an existing file, so both branches leave exactly
                // tempWriteContent in the file.
                if (finfo.Exists)
                {
                    FileStream f = finfo.Create();
                    StreamWriter m_streamWriter = new StreamWriter(f);
                    m_streamWriter.Write(tempWriteContent);
                    m_streamWriter.Flush();
                    // Closing the writer also closes the underlying stream; the later f.Close has
                    // no further effect.
                    m_streamWriter.Close();
                    f.Close();
                }
                else
                {
                    FileStream f = finfo.Create();
                    StreamWriter m_streamWriter = new StreamWriter(f);
                    m_streamWriter.Write(tempWriteContent);
                    m_streamWriter.Flush();
                    m_streamWriter.Close();
                    f.Close();
                }
            }
            catch (Exception)
            {
            }
            return returncode;
        }

        private string CreateGridItemConfig()
        {
            string retstr = "";

            return retstr;
        }

        //取网格模板类型
        private void initGridType()
        {

        }

        //Unicode转义中文
        public string UnicodeToGB(string text)
        {
            MatchCollection mc = Regex.Matches(text, @"([\w]+)|(\\u([\w]{4}))");
            if (mc != null && mc.Count > 0)
            {
                StringBuilder sb = new StringBuilder();
                foreach (Match m in mc)
                {
                    string sm = m.Value;
                    // A backslash marks an escape; plain word runs, which include letters of any
                    // script, are copied as they are.
                    if (sm.IndexOf(@"\") >= 0)
                    {
                        string v = sm.Substring(2);
                        byte[] code = new byte[2];
                        int code0 = Convert.ToInt32(v.Substring(0, 2), 16);
                        int code1 = Convert.ToInt32(v.Substring(2), 16);
                        code[0] = (byte)code1;
                        code[1] = (byte)code0;
                        sb.Append(System.Text.Encoding.Unicode.GetString(code));
                    }
                    else
                    {
                        sb.Append(sm);
                    }
                }
                return sb.ToString(); ;
            }
            // With no matches at all, such as an empty or all-punctuation title, the text comes
            // back unchanged.
            return text;
        }

        //加载网格数据缓存历史记录
        private string GetOrigGridInfo()
        {
            // Returns an empty string when the hidden field is empty or no column survives the
            // filter.
            string strReturn = "";
            if (h_origcache.Value.Trim() != "")
            {
                StringBuilder sbheader = new StringBuilder();
                StringBuilder sbwidth = new StringBuilder();
                StringBuilder sbcolalign = new StringBuilder();
                StringBuilder sbcolsort = new StringBuilder();
                StringBuilder sbcoltype = new StringBuilder();

                //取json数组各数据对象
                string tempjsoncache = "";
                string gridjsoncache = h_origcache.Value.Trim();
                // Parses h_origcache with the same bracket, brace, comma and colon splitting as
                // btn_save_Click, so the same separator rules and exceptions apply.
                tempjsoncache = gridjsoncache.Substring(gridjsoncache.IndexOf("[") + 1, gridjsoncache.IndexOf("]") - gridjsoncache.IndexOf("[") - 1);

                IList<TemplateGridEntity> jsoncacheentity = new List<TemplateGridEntity>();
                string[] tempjsoncacheArray = tempjsoncache.Split(new string[] { "},{" }, StringSplitOptions.RemoveEmptyEntries);
                //构造json字符串数组
                if (tempjsoncacheArray.Length > 0)
                {
                    for (int i = 0; i < tempjsoncacheArray.Length; i++)
                    {
                        tempjsoncacheArray[i] = tempjsoncacheArray[i].ToString().Replace("{", "");
                        tempjsoncacheArray[i] = tempjsoncacheArray[i].ToString().Replace("}", "");
                        var tempjsonelementArray = tempjsoncacheArray[i].Split(new char[] { ',' });
                        if (tempjsonelementArray.Length > 0)
                        {
                            var templateElement = new TemplateGridEntity();
                            for (int j = 0; j < tempjsonelementArray.Length; j++)
                            {
                                var tempjsonnode = tempjsonelementArray[j];
                                var templatejsonnodeArray = tempjsonnode.Split(new char[] { ':' });
                                switch (templatejsonnodeArray[0].Replace("\"", ""))
                                {
                                    case "title":
                                        templateElement.Title = UnicodeToGB(templatejsonnodeArray[1].ToString().Replace("\"", "").Trim());
                                        break;
                                    case "name":
                                        templateElement.Name = templatejsonnodeArray[1].ToString().Replace("\"", "").Trim();
                                        break;
                                    case "index":
                                        templateElement.Index = int.Parse(templatejsonnodeArray[1].ToString().Replace("\"", "").Trim());
                                        break;
                                    case "type":
                                        templateElement.Type = templatejsonnodeArray[1].ToString().Replace("\"", "").Trim();
                                        break;
                                    case "width":
                                        templateElement.Width = int.Parse(templatejsonnodeArray[1].ToString().Replace("\"", "").Trim());
                                        break;
                                    case "sort":
                                        templateElement.Sort = templatejsonnodeArray[1].ToString().Replace("\"", "").Trim();
                                        break;
                                    case "remark":
                                        templateElement.Remark = templatejsonnodeArray[1].ToString().Replace("\"", "").Trim();
                                        break;
                                    case "gtype":
                                        templateElement.GType = templatejsonnodeArray[1].ToString().Replace("\"", "").Trim();
                                        break;
                                    case "align":
                                        templateElement.Align = templatejsonnodeArray[1].ToString().Replace("\"", "").Trim();
                                        break;
                                    case "pk":
                                        templateElement.PK = int.Parse(templatejsonnodeArray[1].ToString().Replace("\"", "").Trim());
                                        break;
                                    case "close":
                                        templateElement.Closed = int.Parse(templatejsonnodeArray[1].ToString().Replace("\"", "").Trim());
                                        break;
                                }
                            }

                            jsoncacheentity.Add(templateElement);
                        }
                    }

                    // These names end in _orderlist instead of starting with new, which keeps them
                    // distinct from the arrays the save path writes.
                    sbheader.Append("var headerArgs_orderlist = new Array(");
                    sbwidth.Append("var widthArgs_orderlist = new Array(");
                    sbcolalign.Append("var colAlignArgs_orderlist = new Array(");
                    sbcolsort.Append("var colSortArgs_orderlist = new Array(");
                    sbcoltype.Append("var colTypeArgs_orderlist = new Array(");

                    int recordcount = 0;
                    //拼装数组字符串
                    for (int i = 0; i < jsoncacheentity.Count; i++)
                    {
                        // Same filter as the save path: only columns with PK 0 and Closed 0
                        // appear, in input order.
                        if (jsoncacheentity[i].PK == 0 && jsoncacheentity[i].Closed == 0)
                        {
                            if (i == jsoncacheentity.Count - 1)
                            {
                                sbheader.Append("\"" + jsoncacheentity[i].Title + "\"");
                                sbwidth.Append("\"" + jsoncacheentity[i].Width + "\"");
                                sbcolalign.Append("\"" + jsoncacheentity[i].Align + "\"");
                                sbcolsort.Append("\"" + jsoncacheentity[i].Name + "\"");
                                sbcoltype.Append("\"" + jsoncacheentity[i].GType + "\"");
                                recordcount++;
                            }
                            else
                            {
                                sbheader.Append("\"" + jsoncacheentity[i].Title + "\",");
                                sbwidth.Append("\"" + jsoncacheentity[i].Width + "\",");
                                sbcolalign.Append("\"" + jsoncacheentity[i].Align + "\",");
                                sbcolsort.Append("\"" + jsoncacheentity[i].Name + "\",");
                                sbcoltype.Append("\"" + jsoncacheentity[i].GType + "\",");
                                recordcount++;
                            }
                        }
                    }

                    string strheader = sbheader.ToString().Trim();

                    string strwidth = sbwidth.ToString().Trim();

                    string strcolalign = sbcolalign.ToString().Trim();

                    string strcolsort = sbcolsort.ToString().Trim();
                    string strcoltype = sbcoltype.ToString().Trim();

                    strheader = (strheader.EndsWith(",") ? (strheader.Substring(0, strheader.Length - 1)) : strheader) + ");";
                    strwidth = (strwidth.EndsWith(",") ? (strwidth.Substring(0, sbwidth.Length - 1)) : strwidth) + ");";
                    strcolalign = (strcolalign.EndsWith(",") ? (strcolalign.Substring(0, strcolalign.Length - 1)) : strcolalign) + ");";
                    strcolsort = (strcolsort.EndsWith(",") ? (strcolsort.Substring(0, strcolsort.Length - 1)) : strcolsort) + ");";
                    strcoltype = (strcoltype.EndsWith(",") ? (strcoltype.Substring(0, strcoltype.Length - 1)) : strcoltype) + ");";

                    if (recordcount > 0)
                    {
                        strReturn = strheader + strwidth + strcolalign + strcolsort + strcoltype;

                    }
                }
            }
            // The text is returned, not written: five declarations joined with no separator
            // between them.
            return strReturn;
        }
    }
}
