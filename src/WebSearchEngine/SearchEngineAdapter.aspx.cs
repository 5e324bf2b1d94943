using System;
using System.Data;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using CalbeRo.Models;//加载实体类
using System.Net;//加载远程文件操作类
using System.Text;
using System.Text.RegularExpressions;//加载正则表达式类

namespace CalbeRo.WebSearchEngine
{
    public class SearchEngineAdapter : System.Web.UI.Page
    {
        protected HtmlForm form1;
        protected HtmlInputButton btn_request;
        protected HtmlTextArea txt_val;

        /// <summary>
        /// 页面加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // DownloadData throws a WebException on network or HTTP failure, and nothing here
            // catches it, so the page load fails.
            WebClient web = new WebClient();
            byte[] sourceTxt;
            string strURL = "http://www.qingdaoport.net/ywzx/qqct/dpcx/hgfx.jsp?val=COSU6066673580";
            sourceTxt = web.DownloadData(strURL);
            System.Text.Encoding enc = System.Text.Encoding.GetEncoding("gb2312");
            // The raw text is shown first and is replaced by the extracted cells at the end.
            txt_val.Value = enc.GetString(sourceTxt);
            ArrayList arrStack = new ArrayList();
            string[] a = enc.GetString(sourceTxt).Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            string row = "";
            for (int i = 0; i < a.Length; i++)
            {
                row = a[i].ToString().Trim().Replace("\t", "");
                // sl is the length of the line's first tag, up to and including its first >; a
                // line with no > gives 0 and is skipped.
                int sl = row.IndexOf(">") + 1;
                int sl2 = 0;
                if (sl > 0)
                {
                    // A cell counts only when the line starts with one of four exact opening tags,
                    // and all four branches do the same extraction. For <td
                    // align="center">ABC</td> the tag is 19 characters, the rest is ABC</td>, and
                    // the text before the next < gives ABC; if < comes first or is absent, the
                    // entry is an empty string.
                    if (row.Substring(0, sl).Equals("<td height=\"24\" align=\"center\">"))
                    {
                        row = row.Substring(sl);
                        sl2 = row.IndexOf("<");
                        if (sl2 > 0)
                        {
                            row = row.Substring(0, sl2);
                        }
                        else
                        {
                            row = "";
                        }
                        arrStack.Add(row);
                    }
                    else if (row.Substring(0, sl).Equals("<td align=\"center\" bgcolor=\"#EFF2FF\">"))
                    {
                        row = row.Substring(sl);
                        sl2 = row.IndexOf("<");
                        if (sl2 > 0)
                        {
                            row = row.Substring(0, sl2);
                        }
                        else
                        {
                            row = "";
                        }
                        arrStack.Add(row);
                    }
                    else if (row.Substring(0, sl).Equals("<td height=\"20\" align=\"center\">"))
                    {
                        row = row.Substring(sl);
                        sl2 = row.IndexOf("<");
                        if (sl2 > 0)
                        {
                            row = row.Substring(0, sl2);
                        }
                        else
                        {
                            row = "";
                        }
                        arrStack.Add(row);
                    }
                    else if (row.Substring(0, sl).Equals("<td align=\"center\">"))
                    {
                        row = row.Substring(sl);
                        sl2 = row.IndexOf("<");
                        if (sl2 > 0)
                        {
                            row = row.Substring(0, sl2);
                        }
                        else
                        {
                            row = "";
                        }
                        arrStack.Add(row);
                    }
                }
            }

            txt_val.Value = "";
            for (int j = 0; j < arrStack.Count; j++)
            {
                // Each value is trimmed and followed by CRLF, including the last.
                txt_val.Value += arrStack[j].ToString().Trim() + "\r\n";
            }
        }

        /// <summary>
        /// Unicode转GB2312
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public string UnicodeToGB(string text)
        {
            UnicodeEncoding unicode = new UnicodeEncoding();
            text = unicode.GetString(unicode.GetBytes(Regex.Unescape(text.Trim())));
            return text;
        }

        /// <summary>
        /// Unicode 转 Gb2312
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public string UnicodeToGB_Old(string text)
        {
            //匹配汉字Unicode编码
            MatchCollection mc = Regex.Matches(text, @"([\w]+)|(\\u([\w]{4}))");
            if (mc != null && mc.Count > 0)
            {
                StringBuilder sbWord = new StringBuilder();
                string word = "";
                byte[] bts;
                int iCode;
                int iLow;
                foreach (Match ma in mc)
                {
                    word = ma.Value;
                    if (word.IndexOf(@"\") >= 0)
                    {
                        string s = word.Substring(2);
                        bts = new byte[2];

                        iCode = Convert.ToInt32(s.Substring(0, 2), 16);
                        iLow = Convert.ToInt32(s.Substring(2), 16);

                        bts[0] = (byte)iLow;
                        bts[1] = (byte)iCode;
                        sbWord.Append(Encoding.Unicode.GetString(bts));
                    }
                    else
                    {
                        sbWord.Append(word);
                    }

                }
                return sbWord.ToString();
            }
            return text;
        }
    }
}
