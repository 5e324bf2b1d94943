/*
 * Fetches a container-tracking web page for the master bill of lading of one booking, scrapes its
 * HTML tables into DataTables, condenses them into one row per container, and hands that summary
 * to the data-access layer. Page_Load resolves the bill number from the booking, then must call
 * getInfo before setInfo, because setInfo reads the tables getInfo fills and both add columns to
 * shared, page-level tables. getInfo scans the downloaded lines several times, once per table
 * heading, using a flag to mark being inside a section and a cell counter to know when a row is
 * complete. The only output to the browser is a status text: empty on success, otherwise a
 * message.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using CalbeRo.EntityDA;
using System.Net;

namespace CalbeRo.FeeCodes
{
    public partial class QQCTAdapter : System.Web.UI.Page
    {
        /// <summary>
        /// Text written as the whole response at the end of Page_Load; it stays empty when the save
        /// returns no message, and is set to a fixed message when no bill number or no container
        /// data is found.
        /// </summary>
        private string strqqct = "";
        /// <summary>
        /// Set from the session in Page_Load and passed on, trimmed, together with the container
        /// summary.
        /// </summary>
        public string strUserID;

        /// <summary>
        /// Booking key taken from the query string; an empty value makes Page_Load skip all work
        /// and write an empty response.
        /// </summary>
        private string strBSNO = "";
        /// <summary>
        /// Field named the same as its type; both the bill number lookup and the save of dtINFO go
        /// through this one instance.
        /// </summary>
        private T_ALL_DA T_ALL_DA = new T_ALL_DA();

        /// <summary>
        /// The scraped tables start with no columns; getInfo adds the columns only when it meets
        /// the matching heading on the page, so a table whose heading is absent stays without
        /// columns and rows. Every column holds raw cell text as strings.
        /// </summary>
        public DataTable dtMTXX = new DataTable();//码头信息
        public DataTable dtHGYDBGXX = new DataTable();//海关运抵报告信息表
        public DataTable dtHGFXXX = new DataTable();//海关放行信息
        public DataTable dtWLFXSHXX = new DataTable();//外理放行审核信息
        public DataTable dtCKCD = new DataTable();//出口舱单
        /// <summary>
        /// Container summary built by setInfo, one row per row of dtMTXX; Page_Load treats it being
        /// empty as no data.
        /// </summary>
        public DataTable dtINFO = new DataTable();

        #region 抓取页面内容
        /// <summary>
        /// Runs on every request: checks the session, maps BSNO to a master bill number, scrapes
        /// and summarises, saves, then writes strqqct as the response body.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {

            // Without a logged-in user the request is handed to the error page and nothing else
            // runs; the return stops the rest of the method if control comes back.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString();
            }
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }

            // A missing BSNO leaves strBSNO as "", which skips the lookup below.
            if (Request.QueryString["BSNO"] != null)
            {
               strBSNO= Request.QueryString["BSNO"].ToString();
            }            

            
            if (strBSNO != "")
            {
                // Single quotes are doubled before the value is placed inside the quoted SQL
                // literal, so a quote in BSNO stays part of the string; top 1 takes just the first
                // matching booking row.
                string strMBLNO = T_ALL_DA.GetStrSQL("MBLNO", "select top 1 MBLNO from op_seae where BSNO='" + strBSNO.Replace("'", "''") + "'");
                
                // An all-blank bill number is reported with the fixed message instead of
                // requesting the remote page.
                if (strMBLNO.Trim() != "")
                {
                    // The bill number is appended to the query string as is; getInfo fills the
                    // scraped tables and setInfo must follow it, since it reads them and also
                    // builds dtINFO's columns.
                    getInfo("http://www.qingdaoport.net/ywzx/qqct/dpcx/cargoDya.jsp?tdh=" + strMBLNO);
                    setInfo();
                    
                    // setInfo may already have put the same message in strqqct when dtMTXX was
                    // empty; this check covers every case where dtINFO ended with no rows.
                    if (dtINFO == null || dtINFO.Rows.Count < 1)
                    {
                        strqqct = "此单暂无数据！";
                    }
                    else
                    {
                        // The summary is passed with trimmed keys; any non-empty text the call
                        // returns replaces strqqct and becomes the response, while an empty return
                        // leaves the response empty.
                        string outMessage = T_ALL_DA.setQQCTCTN(strBSNO.Trim(), strUserID.Trim(), dtINFO);
                        if (outMessage != "")
                        {
                            strqqct = outMessage;//异常
                        }
                    }
                }
                else
                {
                    strqqct = "主提单号为空！";
                }
            }
                        
            // Writes only this text; with an empty BSNO it writes an empty string.
            Response.Write(strqqct);
        }

        /// <summary>
        /// 抓取网页信息，取得有用数据
        /// </summary>
        /// <param name="strUrl"></param>
        /// <returns></returns>
        private ArrayList getUrl(string strUrl)
        {
            // Returns the text of every centred table cell on the page, in page order, as one flat
            // list; it stops at the first line in which 合计 appears after the first character, and
            // returns an empty list when 暂无 appears first or anything fails.
            WebClient wc = new WebClient();
            ArrayList array = new ArrayList();

            try
            {

                // The download blocks until the whole page arrives; the bytes are decoded as
                // GB2312 and cut into lines at CRLF with empty lines dropped, so the parser relies
                // on one HTML element per line.
                byte[] arrByte = wc.DownloadData(strUrl);

                Encoding en = Encoding.GetEncoding("gb2312");
                string[] strShow = en.GetString(arrByte).Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);

                string temp = "";
                for (int i = 0; i < strShow.Length; i++)
                {
                    temp = strShow[i].ToString().Trim().Replace("\t", "");

                    // j is the position just past the first '>', so a line without any '>' gives j
                    // = 0 and is ignored; for "<td align=\"center\">12</td>" j is 19.
                    int j = temp.IndexOf(">") + 1;
                    int k = 0;
                    if (j > 0)
                    {
                        // IndexOf greater than 0 means the word occurs after the first character,
                        // which holds for any line that starts with a tag; the first such line
                        // ends the scan and keeps what was collected.
                        if (temp.IndexOf("合计") > 0)
                        {
                            break;
                        }
                        // A 暂无 line discards everything gathered so far, so a page whose 暂无 line
                        // comes before any 合计 line returns an empty list.
                        if (temp.IndexOf("暂无") > 0)
                        {
                            array.Clear();
                            break;
                        }

                        // Only lines whose opening tag is exactly this text count as cells; other
                        // tags, attributes in another order or extra spaces are skipped.
                        if (temp.Substring(0, j).Equals("<td align=\"center\">"))
                        {
                            temp = temp.Substring(j);
                            // k is the position of the closing tag; k = 0 means an empty cell and
                            // k = -1 (no '<' left) also yields "", so "<td
                            // align=\"center\">12</td>" gives "12".
                            k = temp.IndexOf("<");
                            if (k > 0)
                            {
                                temp = temp.Substring(0, k);
                            }
                            else
                            {
                                temp = "";
                            }
                            array.Add(temp);
                        }
                    }
                }

                
            }
            catch (Exception)
            {
                // Any failure, such as a network error, yields an empty list rather than an
                // exception.
                array.Clear();
            }

           
            return array;
        }
        #endregion

        #region 保存在DataTable中
        /// <summary>
        /// Scrapes up to five tables from the page into dtMTXX, dtCKCD, dtHGFXXX, dtWLFXSHXX and
        /// dtHGYDBGXX, each by its own full pass over the same lines. Every pass follows one
        /// pattern: a heading line opens the section and adds the columns, each centred cell fills
        /// the next column of the current row, the line after the last column closes the row, the
        /// first closed row is dropped, and a stop word or another heading ends the pass. Later
        /// passes run only when earlier tables are empty, and the last step copies container
        /// numbers into the customs release rows.
        /// </summary>
        private void getInfo(string strUrl)
        {
            WebClient wc = new WebClient();
            ArrayList array = new ArrayList();

            try
            {

                // Any exception from here to the end of the try, from the download or from filling
                // a row, is caught and ignored at the bottom, leaving the tables with whatever
                // columns and rows were added before it; setInfo then works from that state.
                byte[] arrByte = wc.DownloadData(strUrl);

                Encoding en = Encoding.GetEncoding("gb2312");
                string[] strShow = en.GetString(arrByte).Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);

                string temp = "";
                
                DataColumn dc = null;
                DataRow dr = null;

                // flag is 1 while inside the wanted section; ith is the column the next cell goes
                // to; drFlag counts closed rows so that the first one, taken as the header row of
                // cells, is skipped. All three are reset before each later pass.
                int flag = 0;
                int drFlag = 0;
                int ith = 0;

                for (int i = 0; i < strShow.Length; i++)
                {
                    temp = strShow[i].ToString().Trim().Replace("\t", "");

                    // Same cell extraction as in getUrl: j is just past the first '>', and lines
                    // without '>' are skipped.
                    int j = temp.IndexOf(">") + 1;
                    int k = 0;

                    if (j > 0)
                    {
                        // 合计 and 暂无 end the pass only once the section has started; occurrences
                        // earlier on the page are ignored because flag is still 0.
                        if (temp.IndexOf("合计") > 0)  //合计
                        {
                            if (flag == 1)
                            {
                                flag = 0;
                                break;
                            }
                        }
                        else if (temp.IndexOf("暂无") > 0)
                        {
                            if (flag == 1)
                            {
                                flag = 0;
                                break;
                            }
                        }//暂无/船名
                        else if (temp.IndexOf("码头信息") > 0)
                        {
                            // The heading line both opens the section and defines 20 string
                            // columns, indexes 0 to 19, whose order must match the cell order on
                            // the page because cells are stored by index. A second occurrence of
                            // the heading would add the same column names again, which throws and
                            // ends the whole scrape through the outer catch.
                            flag = 1;
                            //建立结构
                            dc = dtMTXX.Columns.Add("序号", System.Type.GetType("System.String"));
                            dc = dtMTXX.Columns.Add("船名", System.Type.GetType("System.String"));
                            dc = dtMTXX.Columns.Add("航次", System.Type.GetType("System.String"));
                            dc = dtMTXX.Columns.Add("提单号", System.Type.GetType("System.String"));
                            dc = dtMTXX.Columns.Add("箱号", System.Type.GetType("System.String"));
                            dc = dtMTXX.Columns.Add("尺寸", System.Type.GetType("System.String"));
                            dc = dtMTXX.Columns.Add("箱型", System.Type.GetType("System.String"));
                            dc = dtMTXX.Columns.Add("箱主", System.Type.GetType("System.String"));
                            dc = dtMTXX.Columns.Add("铅封号", System.Type.GetType("System.String"));
                            dc = dtMTXX.Columns.Add("箱皮重", System.Type.GetType("System.String"));
                            dc = dtMTXX.Columns.Add("整箱重", System.Type.GetType("System.String"));
                            dc = dtMTXX.Columns.Add("码头放行", System.Type.GetType("System.String"));
                            dc = dtMTXX.Columns.Add("类别", System.Type.GetType("System.String"));
                            dc = dtMTXX.Columns.Add("卸货港", System.Type.GetType("System.String"));
                            dc = dtMTXX.Columns.Add("当前位置", System.Type.GetType("System.String"));
                            dc = dtMTXX.Columns.Add("入港类别", System.Type.GetType("System.String"));
                            dc = dtMTXX.Columns.Add("入港时间", System.Type.GetType("System.String"));
                            dc = dtMTXX.Columns.Add("出港类别", System.Type.GetType("System.String"));
                            dc = dtMTXX.Columns.Add("装船时间", System.Type.GetType("System.String"));
                            dc = dtMTXX.Columns.Add("堆存天", System.Type.GetType("System.String"));
                            
                        }
                        else
                        {
                            // Cells before the heading are never stored; inside the section, ith
                            // selects between starting a row, filling a middle column and filling
                            // the last column.
                            if (flag == 1)
                            {
                                //循环
                                if (ith == 0)
                                {
                                    dr = dtMTXX.NewRow();
                                    // At ith 0 a new detached row is created on every tag line,
                                    // including ones such as <tr>; only a centred cell fills
                                    // column 0 and moves ith on, so other lines just try again on
                                    // the next line.
                                    if (temp.Substring(0, j).Equals("<td align=\"center\">"))
                                    {
                                        temp = temp.Substring(j);
                                        k = temp.IndexOf("<");
                                        if (k > 0)
                                        {
                                            temp = temp.Substring(0, k);
                                        }
                                        else
                                        {
                                            temp = "";
                                        }
                                        dr[ith] = temp;
                                        ith++;
                                    }
                                }
                               
                                else if (ith == 19)
                                {
                                    // At column 19 the row is closed by whatever tag line comes
                                    // next: a centred cell supplies 堆存天, while any other tag line,
                                    // such as </tr>, closes the row with that column left unset.
                                    // Either way ith returns to 0.
                                    if (temp.Substring(0, j).Equals("<td align=\"center\">"))
                                    {
                                        temp = temp.Substring(j);
                                        k = temp.IndexOf("<");
                                        if (k > 0)
                                        {
                                            temp = temp.Substring(0, k);
                                        }
                                        else
                                        {
                                            temp = "";
                                        }
                                        dr[ith] = temp;
                                        
                                    }
                                    ith = 0;
                                    
                                    // The first closed row in each pass is counted but never
                                    // added.
                                    if (drFlag > 0)
                                    {
                                        // Rows are kept only when 船名 (column 1) and 航次 (column 2)
                                        // are non-blank, so a row with an empty vessel cell is
                                        // dropped, which also decides how many containers setInfo
                                        // produces.
                                        if (dr[1].ToString().Trim() != "" && dr[2].ToString().Trim() != "")
                                        {
                                            dtMTXX.Rows.Add(dr);
                                        }
                                        
                                    }
                                    // drFlag grows on every closed row, added or not, so only the
                                    // very first one is skipped.
                                    drFlag++;
                                }
                                else
                                {
                                    // For middle columns 1 to 18, non-cell lines are skipped
                                    // without moving ith, so stray tags between cells do not shift
                                    // the column order.
                                    if (temp.Substring(0, j).Equals("<td align=\"center\">"))
                                    {
                                        temp = temp.Substring(j);
                                        k = temp.IndexOf("<");
                                        if (k > 0)
                                        {
                                            temp = temp.Substring(0, k);
                                        }
                                        else
                                        {
                                            temp = "";
                                        }
                                        dr[ith] = temp;
                                        ith++;
                                    }
                                }
                            }
                        }

                    }
                }

                // Second pass over the same lines, for the export manifest; dc and dr are cleared
                // and the counters reset so nothing carries over from the first table.
                temp = "";
                dc = null;
                dr = null;

                flag = 0;
                drFlag = 0;
                ith = 0;

                for (int i = 0; i < strShow.Length; i++)
                {
                    temp = strShow[i].ToString().Trim().Replace("\t", "");

                    int j = temp.IndexOf(">") + 1;
                    int k = 0;

                    if (j > 0)
                    {
                        // This section ends only at 暂无; 合计 is not a stop word here, so the pass
                        // runs until 暂无 or the end of the page.
                        if (temp.IndexOf("暂无") > 0)
                        {
                            if (flag == 1)
                            {
                                flag = 0;
                                break;
                            }
                        }
                        else if (temp.IndexOf("出口舱单") > 0)
                        {
                            // 15 columns, indexes 0 to 14, stored by cell position.
                            flag = 1;
                            //建立结构
                            dc = dtCKCD.Columns.Add("序号", System.Type.GetType("System.String"));
                            dc = dtCKCD.Columns.Add("接收时间", System.Type.GetType("System.String"));
                            dc = dtCKCD.Columns.Add("船名", System.Type.GetType("System.String"));
                            dc = dtCKCD.Columns.Add("航次", System.Type.GetType("System.String"));
                            dc = dtCKCD.Columns.Add("提单号", System.Type.GetType("System.String"));
                            dc = dtCKCD.Columns.Add("件数", System.Type.GetType("System.String"));
                            dc = dtCKCD.Columns.Add("货重", System.Type.GetType("System.String"));
                            dc = dtCKCD.Columns.Add("体积", System.Type.GetType("System.String"));
                            dc = dtCKCD.Columns.Add("箱号", System.Type.GetType("System.String"));
                            dc = dtCKCD.Columns.Add("尺寸", System.Type.GetType("System.String"));
                            dc = dtCKCD.Columns.Add("箱型", System.Type.GetType("System.String"));
                            dc = dtCKCD.Columns.Add("箱主", System.Type.GetType("System.String"));
                            dc = dtCKCD.Columns.Add("铅封号", System.Type.GetType("System.String"));
                            dc = dtCKCD.Columns.Add("整箱重", System.Type.GetType("System.String"));
                            dc = dtCKCD.Columns.Add("离港时间", System.Type.GetType("System.String"));

                        }
                        else
                        {
                            if (flag == 1)
                            {
                                //循环
                                if (ith == 0)
                                {
                                    dr = dtCKCD.NewRow();
                                    if (temp.Substring(0, j).Equals("<td align=\"center\">"))
                                    {
                                        temp = temp.Substring(j);
                                        k = temp.IndexOf("<");
                                        if (k > 0)
                                        {
                                            temp = temp.Substring(0, k);
                                        }
                                        else
                                        {
                                            temp = "";
                                        }
                                        dr[ith] = temp;
                                        ith++;
                                    }
                                }
                                else if (ith == 14)
                                {
                                    // Column 14 (离港时间) is the last; the next tag line closes the
                                    // row as in the first table.
                                    if (temp.Substring(0, j).Equals("<td align=\"center\">"))
                                    {
                                        temp = temp.Substring(j);
                                        k = temp.IndexOf("<");
                                        if (k > 0)
                                        {
                                            temp = temp.Substring(0, k);
                                        }
                                        else
                                        {
                                            temp = "";
                                        }
                                        dr[ith] = temp;
                                    }
                                    ith = 0;
                                    if (drFlag > 0)
                                    {
                                        // Unlike the first table, every row after the first is
                                        // added, with no check on empty cells.
                                        dtCKCD.Rows.Add(dr);
                                    }
                                    drFlag++;
                                }
                                else
                                {
                                    if (temp.Substring(0, j).Equals("<td align=\"center\">"))
                                    {
                                        temp = temp.Substring(j);
                                        k = temp.IndexOf("<");
                                        if (k > 0)
                                        {
                                            temp = temp.Substring(0, k);
                                        }
                                        else
                                        {
                                            temp = "";
                                        }
                                        dr[ith] = temp;
                                        ith++;
                                    }
                                }
                            }
                        }
                    }
                }

                // The customs release, tally release and arrival report tables are scraped only
                // when the export manifest gave no rows, since setInfo uses the manifest whenever
                // it has any.
                if (dtCKCD == null || dtCKCD.Rows.Count < 1)
                {//如果出口舱单为空，从备选信息中取
                    temp = "";
                    dc = null;
                    dr = null;

                    flag = 0;
                    drFlag = 0;
                    ith = 0;

                    for (int i = 0; i < strShow.Length; i++)
                    {
                        temp = strShow[i].ToString().Trim().Replace("\t", "");

                        int j = temp.IndexOf(">") + 1;
                        int k = 0;

                        if (j > 0)
                        {
                            if (temp.IndexOf("暂无") > 0)
                            {
                                if (flag == 1)
                                {
                                    flag = 0;
                                    break;
                                }
                            }
                            else if (temp.IndexOf("外理放行审核信息") > 0)
                            {
                                // Once inside, either 暂无 or the 外理放行审核信息 heading ends this
                                // section.
                                if (flag == 1)
                                {
                                    flag = 0;
                                    break;
                                }
                            }
                            else if (temp.IndexOf("海关放行信息") > 0)
                            {
                                // 11 columns are defined, but cells fill only indexes 0 to 9; 箱号
                                // at index 10 has no cell on the page and is filled later by
                                // matching bill numbers.
                                flag = 1;
                                //建立结构
                                dc = dtHGFXXX.Columns.Add("报关单号", System.Type.GetType("System.String"));
                                dc = dtHGFXXX.Columns.Add("放行时间", System.Type.GetType("System.String"));
                                dc = dtHGFXXX.Columns.Add("放行件数", System.Type.GetType("System.String"));
                                dc = dtHGFXXX.Columns.Add("船名", System.Type.GetType("System.String"));
                                dc = dtHGFXXX.Columns.Add("航次", System.Type.GetType("System.String"));
                                dc = dtHGFXXX.Columns.Add("提单号", System.Type.GetType("System.String"));
                                dc = dtHGFXXX.Columns.Add("净重", System.Type.GetType("System.String"));
                                dc = dtHGFXXX.Columns.Add("毛重", System.Type.GetType("System.String"));
                                dc = dtHGFXXX.Columns.Add("海关状态", System.Type.GetType("System.String"));
                                dc = dtHGFXXX.Columns.Add("导入时间", System.Type.GetType("System.String"));
                                dc = dtHGFXXX.Columns.Add("箱号", System.Type.GetType("System.String"));

                            }
                            else
                            {
                                if (flag == 1)
                                {
                                    //循环
                                    if (ith == 0)
                                    {
                                        dr = dtHGFXXX.NewRow();
                                        if (temp.Substring(0, j).Equals("<td align=\"center\">"))
                                        {
                                            temp = temp.Substring(j);
                                            k = temp.IndexOf("<");
                                            if (k > 0)
                                            {
                                                temp = temp.Substring(0, k);
                                            }
                                            else
                                            {
                                                temp = "";
                                            }
                                            dr[ith] = temp;
                                            ith++;
                                        }
                                    }
                                    else if (ith == 9)
                                    {
                                        // Column 9 (导入时间) is the last one read from the page; the
                                        // next tag line closes the row.
                                        if (temp.Substring(0, j).Equals("<td align=\"center\">"))
                                        {
                                            temp = temp.Substring(j);
                                            k = temp.IndexOf("<");
                                            if (k > 0)
                                            {
                                                temp = temp.Substring(0, k);
                                            }
                                            else
                                            {
                                                temp = "";
                                            }
                                            dr[ith] = temp;
                                        }
                                        // 箱号 starts as "" so that rows without a later match hold
                                        // an empty string rather than an unset value.
                                        dr[ith + 1] = "";
                                        ith = 0;
                                        if (drFlag > 0)
                                        {
                                            dtHGFXXX.Rows.Add(dr);
                                        }
                                        drFlag++;
                                    }
                                    else
                                    {
                                        if (temp.Substring(0, j).Equals("<td align=\"center\">"))
                                        {
                                            temp = temp.Substring(j);
                                            k = temp.IndexOf("<");
                                            if (k > 0)
                                            {
                                                temp = temp.Substring(0, k);
                                            }
                                            else
                                            {
                                                temp = "";
                                            }
                                            dr[ith] = temp;
                                            ith++;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Entered with the customs release rows just scraped; the passes inside look
                    // for a table that links their bill numbers to container numbers.
                    if (dtHGFXXX != null || dtCKCD.Rows.Count < 1)
                    {

                        temp = "";
                        dc = null;
                        dr = null;

                        flag = 0;
                        drFlag = 0;
                        ith = 0;

                        // Fourth pass over the whole page, for the tally release table.
                        for (int i = 0; i < strShow.Length; i++)
                        {
                            temp = strShow[i].ToString().Trim().Replace("\t", "");

                            int j = temp.IndexOf(">") + 1;
                            int k = 0;

                            if (j > 0)
                            {
                                if (temp.IndexOf("暂无") > 0)
                                {
                                    if (flag == 1)
                                    {
                                        flag = 0;
                                        break;
                                    }
                                }
                                else if (temp.IndexOf("出口舱单") > 0)
                                {
                                    // Here the 出口舱单 heading marks the end of the section.
                                    if (flag == 1)
                                    {
                                        flag = 0;
                                        break;
                                    }

                                }
                                else if (temp.IndexOf("外理放行审核信息") > 0)
                                {
                                    // Six columns, indexes 0 to 5; 分单号 and 箱号 are the two used
                                    // later for matching.
                                    flag = 1;
                                    //建立结构
                                    dc = dtWLFXSHXX.Columns.Add("序号", System.Type.GetType("System.String"));
                                    dc = dtWLFXSHXX.Columns.Add("英文船名", System.Type.GetType("System.String"));
                                    dc = dtWLFXSHXX.Columns.Add("航次", System.Type.GetType("System.String"));
                                    dc = dtWLFXSHXX.Columns.Add("主单号", System.Type.GetType("System.String"));
                                    dc = dtWLFXSHXX.Columns.Add("分单号", System.Type.GetType("System.String"));
                                    dc = dtWLFXSHXX.Columns.Add("箱号", System.Type.GetType("System.String"));

                                }
                                else
                                {
                                    if (flag == 1)
                                    {
                                        //循环
                                        if (ith == 0)
                                        {
                                            dr = dtWLFXSHXX.NewRow();
                                            if (temp.Substring(0, j).Equals("<td align=\"center\">"))
                                            {
                                                temp = temp.Substring(j);
                                                k = temp.IndexOf("<");
                                                if (k > 0)
                                                {
                                                    temp = temp.Substring(0, k);
                                                }
                                                else
                                                {
                                                    temp = "";
                                                }
                                                dr[ith] = temp;
                                                ith++;
                                            }
                                        }
                                        else if (ith == 5)
                                        {
                                            if (temp.Substring(0, j).Equals("<td align=\"center\">"))
                                            {
                                                temp = temp.Substring(j);
                                                k = temp.IndexOf("<");
                                                if (k > 0)
                                                {
                                                    temp = temp.Substring(0, k);
                                                }
                                                else
                                                {
                                                    temp = "";
                                                }
                                                dr[ith] = temp;
                                            }
                                            // Column 5 (箱号) is the last; the next tag line closes
                                            // the row.
                                            ith = 0;
                                            if (drFlag > 0)
                                            {
                                                dtWLFXSHXX.Rows.Add(dr);
                                            }
                                            drFlag++;
                                        }
                                        else
                                        {
                                            if (temp.Substring(0, j).Equals("<td align=\"center\">"))
                                            {
                                                temp = temp.Substring(j);
                                                k = temp.IndexOf("<");
                                                if (k > 0)
                                                {
                                                    temp = temp.Substring(0, k);
                                                }
                                                else
                                                {
                                                    temp = "";
                                                }
                                                dr[ith] = temp;
                                                ith++;
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // The arrival report is read only when the tally release table produced no
                        // rows.
                        if (dtWLFXSHXX == null || dtWLFXSHXX.Rows.Count < 1)
                        {

                            temp = "";
                            dc = null;
                            dr = null;

                            flag = 0;
                            drFlag = 0;
                            ith = 0;

                            for (int i = 0; i < strShow.Length; i++)
                            {
                                temp = strShow[i].ToString().Trim().Replace("\t", "");

                                int j = temp.IndexOf(">") + 1;
                                int k = 0;

                                if (j > 0)
                                {
                                    if (temp.IndexOf("暂无") > 0)
                                    {
                                        if (flag == 1)
                                        {
                                            flag = 0;
                                            break;
                                        }
                                    }
                                    else if (temp.IndexOf("海关放行信息") > 0)
                                    {
                                        // The 海关放行信息 heading ends this section.
                                        if (flag == 1)
                                        {
                                            flag = 0;
                                            break;
                                        }

                                    }
                                    else if (temp.IndexOf("海关运抵报告信息表") > 0)
                                    {
                                        // Ten columns, indexes 0 to 9.
                                        flag = 1;
                                        //建立结构
                                        dc = dtHGYDBGXX.Columns.Add("序号", System.Type.GetType("System.String"));
                                        dc = dtHGYDBGXX.Columns.Add("船名", System.Type.GetType("System.String"));
                                        dc = dtHGYDBGXX.Columns.Add("航次", System.Type.GetType("System.String"));
                                        dc = dtHGYDBGXX.Columns.Add("主单号", System.Type.GetType("System.String"));
                                        dc = dtHGYDBGXX.Columns.Add("分单号", System.Type.GetType("System.String"));
                                        dc = dtHGYDBGXX.Columns.Add("进港时间", System.Type.GetType("System.String"));
                                        dc = dtHGYDBGXX.Columns.Add("发送时间", System.Type.GetType("System.String"));
                                        dc = dtHGYDBGXX.Columns.Add("回执时间", System.Type.GetType("System.String"));
                                        dc = dtHGYDBGXX.Columns.Add("回执状态", System.Type.GetType("System.String"));
                                        dc = dtHGYDBGXX.Columns.Add("回执信息", System.Type.GetType("System.String"));

                                    }
                                    else
                                    {
                                        if (flag == 1)
                                        {
                                            //循环
                                            if (ith == 0)
                                            {
                                                dr = dtHGYDBGXX.NewRow();
                                                if (temp.Substring(0, j).Equals("<td align=\"center\">"))
                                                {
                                                    temp = temp.Substring(j);
                                                    k = temp.IndexOf("<");
                                                    if (k > 0)
                                                    {
                                                        temp = temp.Substring(0, k);
                                                    }
                                                    else
                                                    {
                                                        temp = "";
                                                    }
                                                    dr[ith] = temp;
                                                    ith++;
                                                }
                                            }
                                            else if (ith == 9)
                                            {
                                                if (temp.Substring(0, j).Equals("<td align=\"center\">"))
                                                {
                                                    temp = temp.Substring(j);
                                                    k = temp.IndexOf("<");
                                                    if (k > 0)
                                                    {
                                                        temp = temp.Substring(0, k);
                                                    }
                                                    else
                                                    {
                                                        temp = "";
                                                    }
                                                    dr[ith] = temp;
                                                }
                                                ith = 0;
                                                if (drFlag > 0)
                                                {
                                                    dtHGYDBGXX.Rows.Add(dr);
                                                }
                                                drFlag++;
                                            }
                                            else
                                            {
                                                if (temp.Substring(0, j).Equals("<td align=\"center\">"))
                                                {
                                                    temp = temp.Substring(j);
                                                    k = temp.IndexOf("<");
                                                    if (k > 0)
                                                    {
                                                        temp = temp.Substring(0, k);
                                                    }
                                                    else
                                                    {
                                                        temp = "";
                                                    }
                                                    dr[ith] = temp;
                                                    ith++;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // Container numbers are copied into customs release rows from the first
                        // non-empty source: the tally release table, then the arrival report, then
                        // the terminal table. A release row takes the 箱号 of every source row whose
                        // key equals its 提单号, so with several matches the last one wins.
                        if (dtWLFXSHXX != null && dtWLFXSHXX.Rows.Count > 0)
                        {
                            for (int i = 0; i < dtWLFXSHXX.Rows.Count; i++)
                            {
                                // Matching is by exact, trimmed, case-sensitive text; e.g. a tally
                                // row with 分单号 "AB123" and 箱号 "CONT001" sets 箱号 "CONT001" on every
                                // release row whose 提单号 is "AB123".
                                string temps = dtWLFXSHXX.Rows[i]["分单号"].ToString().Trim();
                                for (int dm = 0; dm < dtHGFXXX.Rows.Count; dm++)
                                {
                                    if (dtHGFXXX.Rows[dm]["提单号"].ToString().Trim().Equals(temps))
                                    {
                                        dtHGFXXX.Rows[dm]["箱号"] = dtWLFXSHXX.Rows[i]["箱号"].ToString().Trim();
                                    }
                                }
                            }
                        }
                        else if (dtHGYDBGXX != null && dtHGYDBGXX.Rows.Count > 0)
                        {
                            for (int i = 0; i < dtHGYDBGXX.Rows.Count; i++)
                            {
                                string temps = dtHGYDBGXX.Rows[i]["分单号"].ToString().Trim();
                                for (int dm = 0; dm < dtHGFXXX.Rows.Count; dm++)
                                {
                                    if (dtHGFXXX.Rows[dm]["提单号"].ToString().Trim().Equals(temps))
                                    {
                                        dtHGFXXX.Rows[dm]["箱号"] = dtHGYDBGXX.Rows[i]["箱号"].ToString().Trim();
                                    }
                                }
                            }

                        }
                        else
                        {
                            // With neither tally nor arrival rows, the terminal table's own 提单号 is
                            // matched, so release rows under the same bill as a container get that
                            // container's number; with several containers under one bill, the last
                            // one wins.
                            for (int i = 0; i < dtMTXX.Rows.Count; i++)
                            {
                                string temps = dtMTXX.Rows[i]["提单号"].ToString().Trim();
                                for (int dm = 0; dm < dtHGFXXX.Rows.Count; dm++)
                                {
                                    if (dtHGFXXX.Rows[dm]["提单号"].ToString().Trim().Equals(temps))
                                    {
                                        dtHGFXXX.Rows[dm]["箱号"] = dtMTXX.Rows[i]["箱号"].ToString().Trim();
                                    }
                                }
                            }
                        }
                    }
                }

                

                
            }
            catch (Exception)
            {
            }

        }
        #endregion


        /// <summary>
        /// Returns 0 for null, empty or non-numeric text instead of throwing, e.g. "20" gives 20
        /// and "" gives 0.
        /// </summary>
        private static int ToInt(string s)
        {
            int v;
            int.TryParse(s, out v);
            return v;
        }

        /// <summary>
        /// Same as ToInt for decimals: "12.5" gives 12.5, while text that does not parse gives 0,
        /// so missing weights add nothing to sums.
        /// </summary>
        private static decimal ToDecimal(string s)
        {
            decimal v;
            decimal.TryParse(s, out v);
            return v;
        }

        /// <summary>
        /// Builds one summary row in dtINFO per row of dtMTXX, taking size, type, seal and tare
        /// from the terminal table and choosing the source of piece count, weight and volume by
        /// what getInfo found: the export manifest first, then the customs release records, else
        /// weights from the terminal table alone. It must run once per request after getInfo,
        /// because it adds dtINFO's columns and a second call would add them again.
        /// </summary>
        private void setInfo()
        {
            DataColumn dc = null;
            DataRow dr = null;
            
            // 序号 numbers rows itself, 1, 2, 3 in insertion order, so rows added below never set
            // it; all other columns hold text.
            dc = dtINFO.Columns.Add("序号", System.Type.GetType("System.Int32"));
            dc.AutoIncrement = true;
            dc.AutoIncrementSeed = 1;
            dc.AutoIncrementStep = 1;
            dc.AllowDBNull = false;
            dc = dtINFO.Columns.Add("尺寸", System.Type.GetType("System.String"));
            dc = dtINFO.Columns.Add("箱型", System.Type.GetType("System.String"));
            dc = dtINFO.Columns.Add("箱量", System.Type.GetType("System.String"));
            dc = dtINFO.Columns.Add("TEU", System.Type.GetType("System.String"));
            dc = dtINFO.Columns.Add("表现形式", System.Type.GetType("System.String"));
            dc = dtINFO.Columns.Add("箱号", System.Type.GetType("System.String"));
            dc = dtINFO.Columns.Add("封号", System.Type.GetType("System.String"));
            dc = dtINFO.Columns.Add("件数", System.Type.GetType("System.String"));
            dc = dtINFO.Columns.Add("货重", System.Type.GetType("System.String"));
            dc = dtINFO.Columns.Add("尺码", System.Type.GetType("System.String"));
            dc = dtINFO.Columns.Add("备注", System.Type.GetType("System.String"));
            dc = dtINFO.Columns.Add("包装类型", System.Type.GetType("System.String"));
            dc = dtINFO.Columns.Add("箱皮重", System.Type.GetType("System.String"));
            
            
            

            // With no terminal rows there is nothing to summarise; the fixed message is set and
            // dtINFO stays empty.
            if (dtMTXX == null || dtMTXX.Rows.Count < 1)
            {
                strqqct="此单暂无数据！";
            }
            else
            {
                if (dtCKCD == null || dtCKCD.Rows.Count < 1)
                {
                    if (dtHGFXXX == null || dtHGFXXX.Rows.Count < 1)
                    {
                        #region
                        // With neither manifest nor release data, every container gets 0 pieces, 0
                        // volume and a cargo weight derived from its own weights.
                        for (int i = 0; i < dtMTXX.Rows.Count; i++)
                            {
                                // Clears any earlier message once a container row is produced.
                                strqqct = "";
                                dr = dtINFO.NewRow();
                                dr["尺寸"] = dtMTXX.Rows[i]["尺寸"].ToString().Trim();
                                dr["箱型"] = dtMTXX.Rows[i]["箱型"].ToString().Trim();
                                dr["箱量"] = "1";
                                // ToInt makes a non-numeric size count as 0 and so as one TEU;
                                // sizes under 40, e.g. "20", give TEU "1", while "40" or "45" give
                                // 1 × 2 = "2".
                                if (ToInt(dr["尺寸"].ToString().Trim()) < 40)
                                {
                                    dr["TEU"] = dr["箱量"].ToString().Trim();
                                }
                                else
                                {
                                    dr["TEU"] = (int.Parse(dr["箱量"].ToString().Trim()) * 2).ToString();
                                }
                                // Concatenates size and type, e.g. "40" and "GP" give "40GP".
                                dr["表现形式"] = dtMTXX.Rows[i]["尺寸"].ToString().Trim() + dtMTXX.Rows[i]["箱型"].ToString().Trim();
                                dr["箱号"] = dtMTXX.Rows[i]["箱号"].ToString().Trim();
                                dr["封号"] = dtMTXX.Rows[i]["铅封号"].ToString().Trim();
                                dr["件数"] = "0";
                                // Cargo weight is gross minus tare, e.g. 整箱重 "24500" and 箱皮重
                                // "2300" give "22200"; an unparseable value counts as 0, so a
                                // missing tare leaves the gross weight.
                                dr["货重"] = (ToDecimal(dtMTXX.Rows[i]["整箱重"].ToString().Trim()) - ToDecimal(dtMTXX.Rows[i]["箱皮重"].ToString().Trim())).ToString();
                                dr["尺码"] = "0";
                                dr["备注"] = "";
                                // Package type is the fixed text PACKAGES in every branch.
                                dr["包装类型"] = "PACKAGES";
                                dr["箱皮重"] = dtMTXX.Rows[i]["箱皮重"].ToString().Trim();
                                dtINFO.Rows.Add(dr);
                            }
                        #endregion
                    }
                    else
                    {
                        #region
                        // Customs release branch: pieces and weight are summed over release rows
                        // whose 箱号, filled in by getInfo, equals this container's number.
                        for (int i = 0; i < dtMTXX.Rows.Count; i++)
                        {
                            strqqct = "";
                            dr = dtINFO.NewRow();

                            int jianshu = 0;
                            decimal zhongliang = 0;
                            string mtxxxh = dtMTXX.Rows[i]["箱号"].ToString().Trim();

                            // Every matching release row adds to the totals; e.g. two rows with
                            // 放行件数 10 and 5 and 毛重 1000 and 500 give 15 pieces and 1500. Release
                            // rows with no matching container add nothing.
                            for (int j = 0; j < dtHGFXXX.Rows.Count; j++)
                            {
                                if (mtxxxh.Equals(dtHGFXXX.Rows[j]["箱号"].ToString().Trim()))
                                {
                                    jianshu = jianshu + ToInt(dtHGFXXX.Rows[j]["放行件数"].ToString().Trim());
                                    zhongliang = zhongliang + ToDecimal(dtHGFXXX.Rows[j]["毛重"].ToString().Trim());
                                }
                            }

                                dr["尺寸"] = dtMTXX.Rows[i]["尺寸"].ToString().Trim();
                                dr["箱型"] = dtMTXX.Rows[i]["箱型"].ToString().Trim();
                                dr["箱量"] = "1";
                                // Here the size goes through int.Parse, unlike the branch above,
                                // so the size text must be a whole number; the TEU rule is the
                                // same.
                                if (int.Parse(dr["尺寸"].ToString().Trim()) < 40)
                                {
                                    dr["TEU"] = dr["箱量"].ToString().Trim();
                                }
                                else
                                {
                                    dr["TEU"] = (int.Parse(dr["箱量"].ToString().Trim()) * 2).ToString();
                                }
                                dr["表现形式"] = dtMTXX.Rows[i]["尺寸"].ToString().Trim() + dtMTXX.Rows[i]["箱型"].ToString().Trim();
                                dr["箱号"] = dtMTXX.Rows[i]["箱号"].ToString().Trim();
                                dr["封号"] = dtMTXX.Rows[i]["铅封号"].ToString().Trim();
                                dr["件数"] = jianshu.ToString().Trim();
                                dr["货重"] = zhongliang.ToString().Trim();
                                // Release records carry no volume, so 尺码 is "0".
                                dr["尺码"] = "0";
                                dr["备注"] = "";
                                dr["包装类型"] = "PACKAGES";
                                dr["箱皮重"] = dtMTXX.Rows[i]["箱皮重"].ToString().Trim();
                                dtINFO.Rows.Add(dr);
                            
                        }
                        #endregion
                    }
                }
                else
                {
                    #region
                    // Export manifest branch: pieces, cargo weight and volume are summed over
                    // manifest rows whose 箱号 equals this container's number.
                    for (int i = 0; i < dtMTXX.Rows.Count; i++)
                    {
                        strqqct = "";
                        dr = dtINFO.NewRow();
                        int jianshu = 0;
                        decimal zhongliang = 0;
                        decimal tiji = 0;
                        string mtxxxh = dtMTXX.Rows[i]["箱号"].ToString().Trim();

                        // A container absent from the manifest gets 0 for all three; e.g. rows
                        // with 件数 100 and 50 and 体积 12.5 and 7.5 give 150 pieces and a volume of
                        // 20.0.
                        for (int j = 0; j < dtCKCD.Rows.Count; j++)
                        {
                            if (mtxxxh.Equals(dtCKCD.Rows[j]["箱号"].ToString().Trim()))
                            {
                                jianshu = jianshu + ToInt(dtCKCD.Rows[j]["件数"].ToString().Trim());
                                zhongliang = zhongliang + ToDecimal(dtCKCD.Rows[j]["货重"].ToString().Trim());
                                tiji = tiji + ToDecimal(dtCKCD.Rows[j]["体积"].ToString().Trim());
                            }
                        }

                        dr["尺寸"] = dtMTXX.Rows[i]["尺寸"].ToString().Trim();
                        dr["箱型"] = dtMTXX.Rows[i]["箱型"].ToString().Trim();
                        dr["箱量"] = "1";
                        // Same TEU rule and whole-number size requirement as the release branch.
                        if (int.Parse(dr["尺寸"].ToString().Trim()) < 40)
                        {
                            dr["TEU"] = dr["箱量"].ToString().Trim();
                        }
                        else
                        {
                            dr["TEU"] = (int.Parse(dr["箱量"].ToString().Trim()) * 2).ToString();
                        }
                        dr["表现形式"] = dtMTXX.Rows[i]["尺寸"].ToString().Trim() + dtMTXX.Rows[i]["箱型"].ToString().Trim();
                        dr["箱号"] = dtMTXX.Rows[i]["箱号"].ToString().Trim();
                        dr["封号"] = dtMTXX.Rows[i]["铅封号"].ToString().Trim();
                        dr["件数"] = jianshu.ToString().Trim();
                        dr["货重"] = zhongliang.ToString().Trim();
                        dr["尺码"] = tiji.ToString().Trim();
                        dr["备注"] = "";
                        dr["包装类型"] = "PACKAGES";
                        dr["箱皮重"] = dtMTXX.Rows[i]["箱皮重"].ToString().Trim();
                        dtINFO.Rows.Add(dr);

                    }
                    #endregion
                }
            }

            // Results are left in dtINFO and, when there were no terminal rows, in strqqct;
            // nothing is returned.
            return;
            
        }

    }
}
