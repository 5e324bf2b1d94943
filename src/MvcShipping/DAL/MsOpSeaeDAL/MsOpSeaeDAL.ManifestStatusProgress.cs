/*
 * Looks up a master bill number on a remote manifest-query web page, scrapes the returned HTML
 * status table, and turns the first matching row into a stage level from 1 to 5. The stage level
 * is saved on the business record and also drawn as a progress-bar HTML fragment. A login POST
 * yields a cookie, and a query POST sends that cookie back. The response is cut into rows and
 * cells by string searches, and cells at fixed column positions fill flags and texts on a
 * MsOpSeaeCustomStatus. The highest flag set on the first accepted row picks the level, which is
 * written to op_seae.MANIFESTSTATUS for the given bsno. The result carries the HTML in Data and
 * the stage label in Message, and any exception becomes a failed DBResult with a fixed message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.Common;
using DotNet4.Utilities;
using HcUtility.Comm;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CalbeRo.MvcShipping.Models.MsOpSeaeBill;
using System.Web.UI;

namespace CalbeRo.MvcShipping.DAL.MsOpSeaeDAL
{
    public partial class MsOpSeaeDAL
    {
        /// <summary>
        /// Success stays true when nothing usable is found. An empty scrape, or a first row whose
        /// 预配 flag is not set, leaves Data and Message unassigned and skips the database update.
        /// Only a thrown exception makes Success false.
        /// </summary>
        public static DBResult Get56CDCSTATUSListProcess(string mblno, string bsno)
        {
            DBResult result = new DBResult();
            // The result starts successful. Only the catch block at the end turns it into a
            // failure.
            result.Success = true;
            // Holds the rows accepted from the table, in table order. Only the first entry is used
            // once the scrape is done.
            List<MsOpSeaeCustomStatus> list = new List<MsOpSeaeCustomStatus>();
            // Starting markup: a style block for the shipmentContain classes. Its text spans are
            // absolutely positioned 34px down, so the labels built later are placed sideways only
            // by their padding-left values.
            string strResult = "<head> <style type=\"text/css\">  .shipmentContain{/**/left:160px;top:9px;width:825px;/*height:22px;*/position:absolute;z-index:1000;/*background-color:#CCC;*/} .shipmentContainIdentify{float:left;margin-top:0px;padding-top:8px;padding-left:3px;display:block;width:150px;height:22px;position:absolute;font-size:12px;color:#111;font-family:\"微软雅黑\";left: -3px;top: 9px;}.shipmentContain div{width:825px;min-width:815px;height:22px;line-height:22px;margin:0 auto;padding:0px;}.shipmentContainContain ul{width:815px;min-width:815px;height:22px;line-height:22px;margin:0 auto;padding:0px;float:left;list-style:none; /*display:block;*/}\t.shipmentContainContain li.frtNode{float:left;margin-top:0px;padding-top:0px;padding-left:0px;display:block;width:25px;height:22px;display:inline-block;}.shipmentContainContain li.nextNode{float:left;margin-top:0px;padding-top:0px;padding-left:0px;display:block;width:99px;height:22px;display:inline-block;}.shipmentContainContain li.lastNode{float:left;margin-top:0px;padding-top:0px;padding-left:0px;display:block;width:99px;height:22px;display:inline-block;}.shipmentContainTextContain span{display:inline-block;/*padding-top:25px;*/font-family:\"Agency FB\";color:#f39700;font-size:12px;position:absolute;top: 34px;}</style>  </head> ";
            // One try spans the network calls, the string parsing and the database update, so an
            // exception from any of them ends in the catch block.
            try
            {
                //登录
                HttpHelper http1 = new HttpHelper();
                // Login request. The form fields, including the hidden page-state fields, are
                // posted as fixed literal values, and the only thing kept from the reply is its
                // Cookie.
                HttpItem item1 = new HttpItem()
                {
                    URL = "http://56.qdcdc.com/cnm/Login.aspx",
                    Referer = "http://56.qdcdc.com/cnm/Login.aspx",
                    Encoding = null,
                    Host = "56.qdcdc.com",
                    UserAgent = "Mozilla/5.0 (compatible; MSIE 9.0; Windows NT 6.1; Trident/5.0)",//必须
                    Accept = "text/html, application/xhtml+xml, */*",
                    ContentType = "application/x-www-form-urlencoded",
                    Postdata = "__VIEWSTATE=%2FwEPDwULLTE2NDY3NDYxOTEPFgIeCWF1dGhMZXZlbAIBZGRaqF4SR76vRpKX1Ncvq5it959sl24P78o8lgFjhBEoow%3D%3D&__EVENTVALIDATION=%2FwEWAgKunaPBDQLLr40TAUOVolCpWuq5jMb12TE1wUQRzvpzmgO1bc1UtxtDpwk%3D&user_name=YOUR_USER_NAME&password=YOUR_PASSWORD&hdSuccess=true",
                    Method = "POST"
                };
                HttpResult result1 = http1.GetHtml(item1);
                // The session cookie has to be fetched before the query, because the query request
                // below sends it in its Cookie property.
                string strLoginCook = result1.Cookie;

                //查询
                http1 = new HttpHelper();
                // Query request with the same kind of fixed hidden fields. mblno is placed in the
                // txtBillNo field, and the other search fields are sent empty.
                item1 = new HttpItem()
                {
                    URL = "http://56.qdcdc.com/cnm/MftQuery/BillExportQuery.aspx",
                    Referer = "http://56.qdcdc.com/cnm/MftQuery/BillExportQuery.aspx",
                    Encoding = null,
                    Host = "56.qdcdc.com",
                    Cookie = strLoginCook,
                    UserAgent = "Mozilla/5.0 (compatible; MSIE 9.0; Windows NT 6.1; Trident/5.0)",//必须
                    Accept = "text/html, application/xhtml+xml, */*",
                    ContentType = "application/x-www-form-urlencoded",
                    Postdata = "__VIEWSTATE=%2FwEPDwUKLTExMzU1MTk4OGRkYAPyyS9HywlEejLmSF9LqKHC8bhlsXVaERiHd97bYiQ%3D&__EVENTVALIDATION=%2FwEWGAKAldnyBQKj%2B6LoDwLooeTACQLu%2F%2Fi7CwLa9PCNDgLp7r6qDgLblJqhCgLV3JGHCALkwOjWBQLD2Y%2F%2FAwKYnc6YDwLJ7LFVAuDmrTwCvf3v3AcCluH%2BPgKs37SpCwKqgp2pDQLZ1tnQDQLol%2BuuCQLT4ZKcAQKklPGiDwLB043aDwLAkeEVAoba9d8K1lBFpQ8mNZ5DlfijIZBQ1bS1RwCIiTyskE9Nc3kpr8k%3D&txtIMO=&txtTransportName=&txtVoyageNo=&txtBillNo=" + mblno + "&LinkButtonQuery=%E6%9F%A5%E8%AF%A2&hdSelectRow=&hdData=&hdCols=%E5%BA%8F%E5%8F%B7%2C%E5%87%BA%E5%8F%A3%E6%8F%90%E5%8D%95%E5%8F%B7%2C%E8%BF%90%E8%BE%93%E5%B7%A5%E5%85%B7%E4%BF%A1%E6%81%AF%2C%E6%80%BB%E5%8D%95%2F%E5%88%86%E5%8D%95%2C%E9%A2%84%E9%85%8D%E8%88%B1%E5%8D%95%2C%E5%87%BA%E5%8F%A3%E8%BF%90%E6%8A%B5%E6%8A%A5%E5%91%8A%2C%E8%90%BD%E8%B4%A7%E6%94%B9%E9%85%8D%E7%8A%B6%E6%80%81%2C%E5%87%BA%E5%8F%A3%E8%A3%85%E8%BD%BD%2C%E5%87%BA%E5%8F%A3%E7%90%86%E8%B4%A7%2C%E5%87%BA%E5%8F%A3%E6%8A%A5%E5%85%B3%E7%8A%B6%E6%80%81%2C%E6%8F%90%E5%8D%95%E6%94%BE%E8%A1%8C%2C%E8%BD%AC%E5%8F%91%E7%8A%B6%E6%80%81&hdChildHide=&hdColsHide=&hdColSpan=%E6%8F%90%E5%8D%95%E5%8F%B7&hdMutiQuery=&hdReturnResult=&hdLoadMarkText=&hdArrivalMarkText=&hdEmptyResult=&hdTalMarkText=&hdBillRelStatus=",
                    Method = "POST"
                };
                // result1 is reused, and from here on its Html is the text that gets parsed.
                result1 = http1.GetHtml(item1);
                // Rewrites the relative stylesheet path into an absolute one on the remote host.
                // This only changes a link in the page and has no effect on which table rows are
                // found.
                result1.Html = result1.Html.Replace("../Css/NewMftQueryStyle.css", "http://56.qdcdc.com/cnm/Css/NewMftQueryStyle.css");

                // GetDataHtmlList is given the tbData id marker and "</table>" as its bounds. All
                // the index arithmetic below works on the text it returns.
                string strData = GetDataHtmlList(result1.Html, "id=\"tbData\"", "</table>");
                //删掉表头
                strData = strData.Remove(strData.IndexOf("</tr>"), 5);
                // Drops everything up to and including the first '>', which is the rest of the
                // opening tag, so the text starts inside the table content.
                strData = strData.Remove(0, strData.IndexOf(">") + 1);

                if (strData != "")
                {
                    // j counts the row segments cut off, starting at 1, so the first two segments
                    // can be skipped below.
                    int j = 1;
                    // Each pass removes one segment ending in "</tr>". When none is left the loop
                    // ends, and any trailing text after the last "</tr>" is ignored.
                    while (strData.IndexOf("</tr>") >= 0)
                    {
                        // Example: with strData "<tr><td>A</td></tr>rest", k is 14. The row text
                        // becomes the first 19 characters, "<tr><td>A</td></tr>", and strData
                        // becomes "rest".
                        int k = strData.IndexOf("</tr>");
                        string strRowText = strData.Substring(0, k + 5);
                        strData = strData.Substring(k + 5, strData.Length - k - 5);
                        // Cuts through "<tr" and removes the closing tag, so the example becomes
                        // "><td>A</td>". The '>' left over from the row's opening tag is still at
                        // the front.
                        strRowText = strRowText.Remove(0, strRowText.IndexOf("<tr") + 3);
                        strRowText = strRowText.Remove(strRowText.IndexOf("</tr>"), 5);
                        // Removing every space also squeezes tag attributes, so "<b style="
                        // becomes "<bstyle=". This is why the marker compared in the first cell is
                        // written without a space. Cell values lose their inner spaces too.
                        strRowText = strRowText.Replace(" ", "");
                        strRowText = strRowText.Replace("/r/n ", "");

                        // i is the 1-based column index within the row. It advances once per td,
                        // including cells that are ignored.
                        int i = 1;
                        // isTrue is reset for each row and is decided only by the first cell.
                        bool isTrue = false;
                        // Skips the first two segments, which start with the merged header text,
                        // and any row of 40 characters or fewer after stripping.
                        if (j != 1 && j != 2 && strRowText.Length > 40)
                        {
                            // Each accepted row gets a new status object. Flags whose cells don't
                            // match stay at their default values.
                            MsOpSeaeCustomStatus status = new MsOpSeaeCustomStatus();
                            // Each pass cuts the text up to and including the next "</td>". The
                            // loop stops when no "<td" is left.
                            while (strRowText.IndexOf("<td") >= 0)
                            {
                                int l = strRowText.IndexOf("</td>");
                                string cellText = strRowText.Substring(0, l + 5);
                                strRowText = strRowText.Substring(l + 5, strRowText.Length - l - 5);
                                cellText = cellText.Remove(cellText.IndexOf("</td>"), 5);
                                // Removes through the first '>'. For cells after the first, that
                                // is the td opening tag, while inner markup such as a <b> element
                                // stays in the value.
                                cellText = cellText.Remove(0, cellText.IndexOf(">") + 1);
                                cellText = cellText.Replace("\r\n", "");
                                cellText = cellText.Replace(" ", "");

                                if (i == 1)//提单偏移到第二个单元格
                                {
                                    cellText = cellText.Remove(0, cellText.IndexOf(">") + 1);
                                    // A row whose first cell is the 合计： total line or the red
                                    // no-data marker is not added.
                                    if (cellText == "合计：" || cellText == "<bstyle=\"color:Red\">暂无相关数据</b>")
                                    {
                                        isTrue = false;
                                    }
                                    else
                                    {
                                        isTrue = true;
                                    }
                                }

                                // Columns are read by fixed position from 11 to 20. Columns 11,
                                // 13, 16 and 19 are stored as text, and columns 12, 14, 17 and 20
                                // set a flag when they contain a given literal. Column 18 and the
                                // columns before 11 are ignored.
                                if (i == 11)
                                {
                                    status.PREPAREDSTR = cellText;
                                }
                                if (i == 12)
                                {
                                    // A substring test, so extra text around 接受申报 in the cell
                                    // still sets ISPREPARED.
                                    if (cellText.IndexOf("接受申报") >= 0)
                                        status.ISPREPARED = true;
                                }
                                if (i == 13)
                                {
                                    status.ARRIVALSTR = cellText;
                                }
                                if (i == 14)
                                {
                                    if (cellText.IndexOf("运抵正常") >= 0)
                                        status.ISARRIVAL = true;
                                }
                                if (i == 15)
                                {
                                    // Column 15 sets both the flag and the text, with the literal
                                    // removed. Without 单证放行, CUSTOMCLEARSTR stays unset.
                                    if (cellText.IndexOf("单证放行") >= 0)
                                    {
                                        status.ISCUSTOMCLEAR = true;
                                        status.CUSTOMCLEARSTR = cellText.Replace("单证放行", "");
                                    }
                                }
                                if (i == 16)
                                {
                                    status.BILLCLEARSTR = cellText;
                                }
                                if (i == 17)
                                {
                                    if (cellText.IndexOf("已放行") >= 0)
                                        status.ISBILLCLEAR = true;
                                }
                                // Column 19 is stored as the load text, and column 20 decides
                                // ISLOADCLEAR.
                                if (i == 19)
                                {
                                    status.LOADCLEARSTR = cellText;
                                }
                                if (i == 20)
                                {
                                    if (cellText.IndexOf("同意装载") >= 0)
                                        status.ISLOADCLEAR = true;
                                }
                                i++;
                            }
                            // Non-qualifying rows are dropped here, after all their cells have
                            // been parsed.
                            if (isTrue)
                                list.Add(status);
                        }
                        // j advances for every segment, skipped or not, so only the first two
                        // segments are excluded.
                        j++;
                    }
                }


                Database db;
                DbConnection conn;
                // With no accepted rows no connection is opened, and the method returns a
                // successful result without Data.
                if (list.Count != 0)
                {
                    // Uses the default database from the Enterprise Library configuration.
                    db = DatabaseFactory.CreateDatabase();
                    conn = db.CreateConnection();
                    try
                    {
                        // The connection is opened inside the try, so the finally block disposes
                        // it on every exit path, including the early return.
                        conn.Open();
                        //更新业务表
                        StringBuilder sqlBuilder1 = new StringBuilder();
                        // Parameterised update of a single business record keyed by BSNO. Only
                        // MANIFESTSTATUS changes.
                        sqlBuilder1.Append(@"update op_seae set MANIFESTSTATUS=@MANIFESTSTATUS ");
                        sqlBuilder1.Append(" where BSNO=@BSNO ");
                        DbCommand cmd1 = db.GetSqlStringCommand(sqlBuilder1.ToString());
                        if (list != null)//计算当前状态返回Html
                        {
                            // Only the first accepted row, the topmost in the table, decides the
                            // level. Any later rows are ignored.
                            MsOpSeaeCustomStatus maxCustom = list[0];
                            // Returns before any markup is built or the update runs, leaving
                            // result successful but without Data or Message.
                            if (maxCustom.ISPREPARED == false)
                            {
                                return result;
                            }

                            string sText = "无状态";
                            string maxStatus = "0";
                            // The flags are tested from the highest stage down, so the highest
                            // flag set wins whatever the lower flags are. For example, ISBILLCLEAR
                            // true with ISLOADCLEAR false gives "4" and 提单放行, even if ISARRIVAL is
                            // false.
                            if (maxCustom.ISLOADCLEAR)
                            {
                                maxStatus = "5";
                                sText = "装载放行";
                                // Every branch builds the same frame: an identity div with an
                                // empty span, a bar of seven image segments (one 25px, then six
                                // 99px), and seven labels at fixed offsets. In this level-5 branch
                                // every segment uses a Blue image.
                                strResult = "<div class=\"shipmentContainIdentify\"><span style=\"padding-left:3px;width:127px;display:block;overflow: hidden;white-space: nowrap;text-overflow: ellipsis;\"></span></div>";
                                strResult += "<div class=\"shipmentContain\">";
                                strResult += "<div>";
                                strResult += "<span class=\"frtNode\"><img src=\"../../images/frtNodeBlue.jpg\" width=\"25\" height=\"22\" /></span>";
                                strResult += "<span style=\"display:inline-block;width:99px;height:22px;\"><img src=\"../../images/nextNodeBlue.jpg\" width=\"99\" height=\"22\" /></span>";
                                strResult += "<span style=\"display:inline-block;width:99px;height:22px;\"><img src=\"../../images/nextNodeBlue.jpg\" width=\"99\" height=\"22\" /></span>";
                                strResult += "<span style=\"display:inline-block;width:99px;height:22px;\"><img src=\"../../images/nextNodeBlue.jpg\" width=\"99\" height=\"22\" /></span>";
                                strResult += "<span style=\"display:inline-block;width:99px;height:22px;\"><img src=\"../../images/nextNodeBlue.jpg\" width=\"99\" height=\"22\" /></span>";
                                strResult += "<span style=\"display:inline-block;width:99px;height:22px;\"><img src=\"../../images/nextNodeBlue.jpg\" width=\"99\" height=\"22\" /></span>";
                                strResult += "<span style=\"display:inline-block;width:99px;height:22px;\"><img src=\"../../images/lastNodeBlue.jpg\" width=\"99\" height=\"22\" /></span>";
                                strResult += "</div>";
                                strResult += "</div>";
                                strResult += "<div class=\"shipmentContainTextContain\">";
                                // The labels are the same in every branch. Only the segment images
                                // change from level to level.
                                strResult += "<span style=\"padding-left:135px;\">预配舱单</span>";
                                strResult += "<span style=\"padding-left:235px;\">运抵正常</span>";
                                strResult += "<span style=\"padding-left:335px;\">报关放行</span>";
                                strResult += "<span style=\"padding-left:435px;\">提单放行</span>";
                                strResult += "<span style=\"padding-left:535px;\">装载放行</span>";
                                // The last two labels are non-breaking spaces, so the bar's final
                                // positions carry no text.
                                strResult += "<span style=\"padding-left:632px;\">&nbsp;</span>";
                                strResult += "<span style=\"padding-left:730px;\">&nbsp;</span>";
                                strResult += "</div>";
                            }
                            else if (maxCustom.ISBILLCLEAR)
                            {
                                // Level 4: the fifth 99px segment is the End image, and the final
                                // segment is gray.
                                maxStatus = "4";
                                sText = "提单放行";
                                strResult = "<div class=\"shipmentContainIdentify\"><span style=\"padding-left:3px;width:127px;display:block;overflow: hidden;white-space: nowrap;text-overflow: ellipsis;\"></span></div>";
                                strResult += "<div class=\"shipmentContain\">";
                                strResult += "<div>";
                                strResult += "<span class=\"frtNode\"><img src=\"../../images/frtNodeBlue.jpg\" width=\"25\" height=\"22\" /></span>";
                                strResult += "<span style=\"display:inline-block;width:99px;height:22px;\"><img src=\"../../images/nextNodeBlue.jpg\" width=\"99\" height=\"22\" /></span>";
                                strResult += "<span style=\"display:inline-block;width:99px;height:22px;\"><img src=\"../../images/nextNodeBlue.jpg\" width=\"99\" height=\"22\" /></span>";
                                strResult += "<span style=\"display:inline-block;width:99px;height:22px;\"><img src=\"../../images/nextNodeBlue.jpg\" width=\"99\" height=\"22\" /></span>";
                                strResult += "<span style=\"display:inline-block;width:99px;height:22px;\"><img src=\"../../images/nextNodeBlue.jpg\" width=\"99\" height=\"22\" /></span>";
                                strResult += "<span style=\"display:inline-block;width:99px;height:22px;\"><img src=\"../../images/nextNodeEnd.jpg\" width=\"99\" height=\"22\" /></span>";
                                strResult += "<span style=\"display:inline-block;width:99px;height:22px;\"><img src=\"../../images/lastNodeGray.jpg\" width=\"99\" height=\"22\" /></span>";
                                strResult += "</div>";
                                strResult += "</div>";
                                strResult += "<div class=\"shipmentContainTextContain\">";
                                strResult += "<span style=\"padding-left:135px;\">预配舱单</span>";
                                strResult += "<span style=\"padding-left:235px;\">运抵正常</span>";
                                strResult += "<span style=\"padding-left:335px;\">报关放行</span>";
                                strResult += "<span style=\"padding-left:435px;\">提单放行</span>";
                                strResult += "<span style=\"padding-left:535px;\">装载放行</span>";
                                strResult += "<span style=\"padding-left:632px;\">&nbsp;</span>";
                                strResult += "<span style=\"padding-left:730px;\">&nbsp;</span>";
                                strResult += "</div>";
                            }
                            else if (maxCustom.ISCUSTOMCLEAR)
                            {
                                // Level 3: the End image moves one segment earlier, followed by
                                // one gray middle segment and the gray final one.
                                maxStatus = "3";
                                sText = "报关放行";
                                strResult = "<div class=\"shipmentContainIdentify\"><span style=\"padding-left:3px;width:127px;display:block;overflow: hidden;white-space: nowrap;text-overflow: ellipsis;\"></span></div>";
                                strResult += "<div class=\"shipmentContain\">";
                                strResult += "<div>";
                                strResult += "<span class=\"frtNode\"><img src=\"../../images/frtNodeBlue.jpg\" width=\"25\" height=\"22\" /></span>";
                                strResult += "<span style=\"display:inline-block;width:99px;height:22px;\"><img src=\"../../images/nextNodeBlue.jpg\" width=\"99\" height=\"22\" /></span>";
                                strResult += "<span style=\"display:inline-block;width:99px;height:22px;\"><img src=\"../../images/nextNodeBlue.jpg\" width=\"99\" height=\"22\" /></span>";
                                strResult += "<span style=\"display:inline-block;width:99px;height:22px;\"><img src=\"../../images/nextNodeBlue.jpg\" width=\"99\" height=\"22\" /></span>";
                                strResult += "<span style=\"display:inline-block;width:99px;height:22px;\"><img src=\"../../images/nextNodeEnd.jpg\" width=\"99\" height=\"22\" /></span>";
                                strResult += "<span style=\"display:inline-block;width:99px;height:22px;\"><img src=\"../../images/nextNodeGray.jpg\" width=\"99\" height=\"22\" /></span>";
                                strResult += "<span style=\"display:inline-block;width:99px;height:22px;\"><img src=\"../../images/lastNodeGray.jpg\" width=\"99\" height=\"22\" /></span>";
                                strResult += "</div>";
                                strResult += "</div>";
                                strResult += "<div class=\"shipmentContainTextContain\">";
                                strResult += "<span style=\"padding-left:135px;\">预配舱单</span>";
                                strResult += "<span style=\"padding-left:235px;\">运抵正常</span>";
                                strResult += "<span style=\"padding-left:335px;\">报关放行</span>";
                                strResult += "<span style=\"padding-left:435px;\">提单放行</span>";
                                strResult += "<span style=\"padding-left:535px;\">装载放行</span>";
                                strResult += "<span style=\"padding-left:632px;\">&nbsp;</span>";
                                strResult += "<span style=\"padding-left:730px;\">&nbsp;</span>";
                                strResult += "</div>";
                            }
                            else if (maxCustom.ISARRIVAL)
                            {
                                // Level 2: one blue segment follows the first node, then the End
                                // image, then gray segments.
                                maxStatus = "2";
                                sText = "运抵正常";
                                strResult = "<div class=\"shipmentContainIdentify\"><span style=\"padding-left:3px;width:127px;display:block;overflow: hidden;white-space: nowrap;text-overflow: ellipsis;\"></span></div>";
                                strResult += "<div class=\"shipmentContain\">";
                                strResult += "<div>";
                                strResult += "<span class=\"frtNode\"><img src=\"../../images/frtNodeBlue.jpg\" width=\"25\" height=\"22\" /></span>";
                                strResult += "<span style=\"display:inline-block;width:99px;height:22px;\"><img src=\"../../images/nextNodeBlue.jpg\" width=\"99\" height=\"22\" /></span>";
                                strResult += "<span style=\"display:inline-block;width:99px;height:22px;\"><img src=\"../../images/nextNodeEnd.jpg\" width=\"99\" height=\"22\" /></span>";
                                strResult += "<span style=\"display:inline-block;width:99px;height:22px;\"><img src=\"../../images/nextNodeGray.jpg\" width=\"99\" height=\"22\" /></span>";
                                strResult += "<span style=\"display:inline-block;width:99px;height:22px;\"><img src=\"../../images/nextNodeGray.jpg\" width=\"99\" height=\"22\" /></span>";
                                strResult += "<span style=\"display:inline-block;width:99px;height:22px;\"><img src=\"../../images/nextNodeGray.jpg\" width=\"99\" height=\"22\" /></span>";
                                strResult += "<span style=\"display:inline-block;width:99px;height:22px;\"><img src=\"../../images/lastNodeGray.jpg\" width=\"99\" height=\"22\" /></span>";
                                strResult += "</div>";
                                strResult += "</div>";
                                strResult += "<div class=\"shipmentContainTextContain\">";
                                strResult += "<span style=\"padding-left:135px;\">预配舱单</span>";
                                strResult += "<span style=\"padding-left:235px;\">运抵正常</span>";
                                strResult += "<span style=\"padding-left:335px;\">报关放行</span>";
                                strResult += "<span style=\"padding-left:435px;\">提单放行</span>";
                                strResult += "<span style=\"padding-left:535px;\">装载放行</span>";
                                strResult += "<span style=\"padding-left:632px;\">&nbsp;</span>";
                                strResult += "<span style=\"padding-left:730px;\">&nbsp;</span>";
                                strResult += "</div>";
                            }
                            else if (maxCustom.ISPREPARED)
                            {
                                // Level 1: the End image comes right after the blue first node,
                                // and every later segment is gray.
                                maxStatus = "1";
                                sText = "预配舱单";
                                strResult = "<div class=\"shipmentContainIdentify\"><span style=\"padding-left:3px;width:127px;display:block;overflow: hidden;white-space: nowrap;text-overflow: ellipsis;\"></span></div>";
                                strResult += "<div class=\"shipmentContain\">";
                                strResult += "<div>";
                                strResult += "<span class=\"frtNode\"><img src=\"../../images/frtNodeBlue.jpg\" width=\"25\" height=\"22\" /></span>";
                                strResult += "<span style=\"display:inline-block;width:99px;height:22px;\"><img src=\"../../images/nextNodeEnd.jpg\" width=\"99\" height=\"22\" /></span>";
                                strResult += "<span style=\"display:inline-block;width:99px;height:22px;\"><img src=\"../../images/nextNodeGray.jpg\" width=\"99\" height=\"22\" /></span>";
                                strResult += "<span style=\"display:inline-block;width:99px;height:22px;\"><img src=\"../../images/nextNodeGray.jpg\" width=\"99\" height=\"22\" /></span>";
                                strResult += "<span style=\"display:inline-block;width:99px;height:22px;\"><img src=\"../../images/nextNodeGray.jpg\" width=\"99\" height=\"22\" /></span>";
                                strResult += "<span style=\"display:inline-block;width:99px;height:22px;\"><img src=\"../../images/nextNodeGray.jpg\" width=\"99\" height=\"22\" /></span>";
                                strResult += "<span style=\"display:inline-block;width:99px;height:22px;\"><img src=\"../../images/lastNodeGray.jpg\" width=\"99\" height=\"22\" /></span>";
                                strResult += "</div>";
                                strResult += "</div>";
                                strResult += "<div class=\"shipmentContainTextContain\">";
                                strResult += "<span style=\"padding-left:135px;\">预配舱单</span>";
                                strResult += "<span style=\"padding-left:235px;\">运抵正常</span>";
                                strResult += "<span style=\"padding-left:335px;\">报关放行</span>";
                                strResult += "<span style=\"padding-left:435px;\">提单放行</span>";
                                strResult += "<span style=\"padding-left:535px;\">装载放行</span>";
                                strResult += "<span style=\"padding-left:632px;\">&nbsp;</span>";
                                strResult += "<span style=\"padding-left:730px;\">&nbsp;</span>";
                                strResult += "</div>";
                            }
                            else
                            {
                                strResult = "<div class=\"shipmentContainIdentify\"><span style=\"padding-left:3px;width:127px;display:block;overflow: hidden;white-space: nowrap;text-overflow: ellipsis;\"></span></div>";
                                strResult += "<div class=\"shipmentContain\">";
                                strResult += "<div>";
                                strResult += "<span style=\"display:inline-block;width:25px;height:22px;\"><img src=\"../../images/frtNodeOnly.jpg\" width=\"25\" height=\"22\" /></span>";
                                strResult += "<span style=\"display:inline-block;width:99px;height:22px;\"><img src=\"../../images/nextNodeGray.jpg\" width=\"99\" height=\"22\" /></span>";
                                strResult += "<span style=\"display:inline-block;width:99px;height:22px;\"><img src=\"../../images/nextNodeGray.jpg\" width=\"99\" height=\"22\" /></span>";
                                strResult += "<span style=\"display:inline-block;width:99px;height:22px;\"><img src=\"../../images/nextNodeGray.jpg\" width=\"99\" height=\"22\" /></span>";
                                strResult += "<span style=\"display:inline-block;width:99px;height:22px;\"><img src=\"../../images/nextNodeGray.jpg\" width=\"99\" height=\"22\" /></span>";
                                strResult += "<span style=\"display:inline-block;width:99px;height:22px;\"><img src=\"../../images/nextNodeGray.jpg\" width=\"99\" height=\"22\" /></span>";
                                strResult += "<span style=\"display:inline-block;width:99px;height:22px;\"><img src=\"../../images/lastNodeGray.jpg\" width=\"99\" height=\"22\" /></span>";
                                strResult += "</div>";
                                strResult += "</div>";
                                strResult += "<div class=\"shipmentContainTextContain\">";
                                strResult += "<span style=\"padding-left:135px;\">预配舱单</span>";
                                strResult += "<span style=\"padding-left:235px;\">运抵正常</span>";
                                strResult += "<span style=\"padding-left:335px;\">报关放行</span>";
                                strResult += "<span style=\"padding-left:435px;\">提单放行</span>";
                                strResult += "<span style=\"padding-left:535px;\">装载放行</span>";
                                strResult += "<span style=\"padding-left:632px;\">&nbsp;</span>";
                                strResult += "<span style=\"padding-left:730px;\">&nbsp;</span>";
                                strResult += "</div>";
                            }
                            #region[更新数据]
                            cmd1.Parameters.Clear();
                            // The level is stored as a string from "1" to "5" in MANIFESTSTATUS.
                            db.AddInParameter(cmd1, "@MANIFESTSTATUS", DbType.String, maxStatus);
                            db.AddInParameter(cmd1, "@BSNO", DbType.String, bsno);

                            #endregion
                            // The update runs after the markup is built but before Data is
                            // assigned. If it throws, the catch block leaves a failed result with
                            // no Data.
                            db.ExecuteNonQuery(cmd1);
                            // Data gets the progress-bar fragment, and Message gets the Chinese
                            // label of the chosen stage.
                            result.Data = strResult;
                            result.Message = sText;
                        }
                    }
                    finally
                    {
                        // Runs on normal completion, on the early return and on exceptions, before
                        // control reaches the outer catch.
                        if (conn != null)
                            conn.Dispose();
                    }
                }
            }
            catch (Exception)
            {
                // Any exception (network, parsing or database) ends up here. Its details are
                // discarded, and the caller gets only the fixed message below.
                result.Success = false;
                result.Message = "提取数据过程中发生错误,请联系系统管理员！";
            }
            // The same result object is returned on every path. Data is set only when the update
            // has completed.
            return result;
        }
    }
}
