/*
 * Serves the invoice-book grid. Page_Load first copies the session user and every query-string
 * parameter into fields, then picks one operation by the handle value; each operation reads those
 * fields rather than taking arguments. booklist and itemlist return grid rows as JSON-like text,
 * and booklistpage and itemlistpage return a plain row count. validinvoice returns a numeric check
 * code, createinvoice builds a book with one item per invoice number and stores it, and deletebook
 * returns the delete result. The search and post values are flat key:value lists, parsed by
 * stripping brackets and braces and splitting on commas and colons.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using CalbeRo.Models;
using System.Text.RegularExpressions;
using System.Text;
using JsonHelper;
using System.Collections.Generic;
using CalbeRo.ConfigManager;

namespace CalbeRo.Invoice
{
    /// <summary>
    /// 发票添加和检索的表格数据内容
    /// </summary>
    public partial class InvoiceBookGridSource : System.Web.UI.Page
    {
        /// <summary>
        /// These fields live for one request only. Page_Load fills them before any operation runs,
        /// so operations see null or 0 for parameters that were not sent.
        /// </summary>
        private string strHandle;
        private string strUserID;
        private int iCurrentPage;//当前页
        private int iShowPage;//显示的行数
        private string strSearch;//查询的字符
        private string strInvoiceNumStart;
        private string strInvoiceNumEnd;
        /// <summary>
        /// Filled from totalnum and read only by ValidateInvoiceNum as the caller's cap; 0 means
        /// the configured booktotal cap applies instead.
        /// </summary>
        private int InvoiceTotal;
        private string strPostInfo;
        /// <summary>
        /// Null (no bookid parameter) behaves differently from empty: CreateInvoice inserts only
        /// when it is the empty string, while itemlist and deletebook need it non-null.
        /// </summary>
        private string strBookID;

        protected void Page_Load(object sender, EventArgs e)
        {
            //得到用户ID,根据登陆账号得到
            if (Session["USERID"] != null)
            {
                // strUserID stays null without a session user, and DeleteInvoiceBooks still passes
                // it on.
                strUserID = Session["USERID"].ToString();
            }

            //得到请求处理的类别
            if (Request.QueryString["handle"] != null)
            {
                strHandle = Request.QueryString["handle"].ToString();
            }
            //得到当前页数
            if (Request.QueryString["cur_page"] != null)
            {
                // int.Parse throws on non-numeric page values. An absent value leaves 0, which the
                // list methods treat as no paging, returning every matching row.
                iCurrentPage = int.Parse(Request.QueryString["cur_page"].ToString().Trim());

            }
            else
            {
                iCurrentPage = 0;
            }
            //得到每页显示的数据
            if (Request.QueryString["show_page"] != null)
            {
                iShowPage = int.Parse(Request.QueryString["show_page"].ToString().Trim());
            }
            else
            {
                iShowPage = 0;
            }
            //得到查询的内容【如果有】
            if (Request.QueryString["search"] != null)
            {
                UnicodeEncoding encoding1 = new UnicodeEncoding();
                strSearch = encoding1.GetString(encoding1.GetBytes(Regex.Unescape(Request.QueryString["search"].ToString())));
            }

            #region  【发票开单相关】
            if (Request.QueryString["startnum"] != null)
            {
                strInvoiceNumStart = Request.QueryString["startnum"].ToString();
            }
            if (Request.QueryString["endnum"] != null)
            {
                strInvoiceNumEnd = Request.QueryString["endnum"].ToString();
            }
            if (Request.QueryString["totalnum"] != null)
            {
                // int.Parse throws on a non-numeric totalnum; an absent one means 0, which
                // ValidateInvoiceNum reads as no caller cap.
                InvoiceTotal = int.Parse(Request.QueryString["totalnum"].ToString());
            }
            else
            {
                InvoiceTotal = 0;
            }
            if (Request.QueryString["post"] != null)
            {
                UnicodeEncoding encoding1 = new UnicodeEncoding();
                // post gets the same unescaping as search before CreateInvoice splits it into
                // pairs.
                strPostInfo = encoding1.GetString(encoding1.GetBytes(Regex.Unescape(Request.QueryString["post"].ToString())));
            }
            if (Request.QueryString["bookid"] != null)
            {
                strBookID = Request.QueryString["bookid"].ToString();
            }
            #endregion
            //根据请求处理的类别做对应的操作
            if (strHandle != null)
            {
                if (strHandle.Equals("booklist"))
                {
                    Response.Write(GetInvoiceBookList());
                }
                if (strHandle.Equals("booklistpage"))
                {
                    // Despite the handle name this writes the filtered row count, not a number of
                    // pages.
                    Response.Write(GetBookListPageCount().ToString());
                }

                //获取发票的列表
                if (strHandle.Equals("itemlist"))
                {
                    // itemlist and deletebook need bookid and createinvoice needs post; without
                    // them the request writes nothing.
                    if (strBookID != null)
                    {
                        Response.Write(GetInvoiceBookItemList());
                    }
                }
                if (strHandle.Equals("itemlistpage"))
                {
                    // Also a row count, here of the book's items.
                    Response.Write(GetBookItemListPageCount().ToString());
                }
                #region 发票开单
                if (strHandle.Equals("validinvoice"))
                {
                    if (strInvoiceNumStart != null && strInvoiceNumEnd != null)
                    {
                        Response.Write(ValidateInvoiceNum(strInvoiceNumStart, strInvoiceNumEnd).ToString());
                    }
                }
                if (strHandle.Equals("createinvoice"))
                {
                    if (strPostInfo != null)
                    {

                        // createinvoice does not call ValidateInvoiceNum; range checks happen only
                        // through a separate validinvoice request.
                        Response.Write(CreateInvoice());
                    }
                }
                if (strHandle.Equals("deletebook"))
                {
                    if (strBookID != null)
                    {
                        Response.Write(DeleteInvoiceBooks(strBookID));
                    }
                }
                #endregion
            }
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string SqlText(string value)
        {
            // Doubles single quotes so a value sits inside a quoted SQL literal: O'Neil becomes
            // O''Neil. Null stays null, and concatenating null yields an empty literal.
            return value == null ? null : value.Replace("'", "''");
        }

        /// 删除发票簿
        /// <summary>
        /// 删除发票簿
        /// </summary>
        /// <param name="tempInvoiceBookID"></param>
        /// <returns></returns>
        private int DeleteInvoiceBooks(string tempInvoiceBookID)
        {
            int iRet = 0;
            CalbeRo.EntityDA.InvoiceBookDA InvoiceBookDA = new CalbeRo.EntityDA.InvoiceBookDA();
            // Passes the session user id along with the book id and returns DeleteInvoiceBook's
            // result unchanged; Page_Load writes it as text.
            iRet = InvoiceBookDA.DeleteInvoiceBook(tempInvoiceBookID, strUserID);
            return iRet;
        }
        /// <summary>
        /// 创建发票簿
        /// </summary>
        /// <returns></returns>
        private string CreateInvoice()
        {
            // Works in four steps: builds the book entity from post, expands its number range into
            // item entities, checks the invoice code, then inserts and formats the reply.
            int iRet = 0;
            CalbeRo.EntityDA.InvoiceBookDA InvoiceBookDA = new CalbeRo.EntityDA.InvoiceBookDA();
            CalbeRo.Models.InvoiceBookEntity CurInvoiceBookEntity = new Models.InvoiceBookEntity();
            System.Text.StringBuilder strRet = new System.Text.StringBuilder();

            #region 解析来自客户端的参数，用户指定发票的相关内容--发票簿
            // A fresh GID is set first so the book has an id even when post carries no gid; a
            // non-blank gid entry replaces it.
            CurInvoiceBookEntity.GID = Guid.NewGuid().ToString();
            if (strPostInfo != null)
            {
                if (!strPostInfo.Trim().Equals(""))
                {
                    // For post [{"name":"A","start":"00100"}], removing brackets and braces leaves
                    // "name":"A","start":"00100", which splits on commas into two pieces and then
                    // on colons into key and value.
                    string newtotalstr = strPostInfo;
                    newtotalstr = newtotalstr.Replace("{", "");
                    newtotalstr = newtotalstr.Replace("}", "");
                    newtotalstr = newtotalstr.Replace("[", "");
                    newtotalstr = newtotalstr.Replace("]", "");

                    string[] arystrpostinfo = newtotalstr.Split(',');
                    for (int i = 0; i < arystrpostinfo.Length; i++)
                    {
                        // Each piece must contain a colon or arystritem[1] throws. A value
                        // containing a comma or colon is cut at that character, so such values
                        // cannot be posted intact.
                        string[] arystritem = arystrpostinfo[i].Split(':');
                        // Blank values are skipped, leaving the entity property at its default;
                        // keys not in the switch are ignored.
                        if (!arystritem[1].Replace("\"", "").Trim().Equals(""))
                        {
                            switch (arystritem[0].Replace("\"", ""))
                            {
                                case "gid":
                                    {
                                        if (!arystritem[1].Replace("\"", "").Trim().Equals(""))
                                        {
                                            // A posted gid becomes the book's GID and therefore
                                            // every item's BookID.
                                            CurInvoiceBookEntity.GID = arystritem[1].Replace("\"", "").Trim();
                                        }
                                        break;
                                    }
                                case "name":
                                    {
                                        if (!arystritem[1].Replace("\"", "").Trim().Equals(""))
                                        {
                                            CurInvoiceBookEntity.Name = arystritem[1].Replace("\"", "").Trim();

                                        }
                                        break;
                                    }
                                case "desp":
                                    {
                                        if (!arystritem[1].Replace("\"", "").Trim().Equals(""))
                                        {
                                            CurInvoiceBookEntity.Description = arystritem[1].Replace("\"", "").Trim();
                                        }
                                        break;
                                    }
                                case "creator":
                                    {
                                        if (!arystritem[1].Replace("\"", "").Trim().Equals(""))
                                        {
                                            // creator is later copied onto every generated item's
                                            // CreateUser.
                                            CurInvoiceBookEntity.CreateUser = arystritem[1].Replace("\"", "").Trim();
                                        }
                                        break;
                                    }
                                case "code":
                                    {
                                        if (!arystritem[1].Replace("\"", "").Trim().Equals(""))
                                        {
                                            CurInvoiceBookEntity.InvoiceCode = arystritem[1].Replace("\"", "").Trim();
                                        }
                                        break;
                                    }
                                case "start":
                                    {
                                        if (!arystritem[1].Replace("\"", "").Trim().Equals(""))
                                        {
                                            CurInvoiceBookEntity.InvoiceNumStart = arystritem[1].Replace("\"", "").Trim();
                                        }
                                        break;
                                    }
                                case "end":
                                    {
                                        if (!arystritem[1].Replace("\"", "").Trim().Equals(""))
                                        {
                                            CurInvoiceBookEntity.InvoiceNumEnd = arystritem[1].Replace("\"", "").Trim();
                                        }
                                        break;
                                    }
                                case "total":
                                    {
                                        if (!arystritem[1].Replace("\"", "").Trim().Equals(""))
                                        {
                                            // total and type go through int.Parse, and islock and
                                            // isdelete through bool.Parse, so non-numeric or
                                            // non-boolean text throws.
                                            CurInvoiceBookEntity.InvoiceTotal = int.Parse(arystritem[1].Replace("\"", "").Trim());
                                        }
                                        break;
                                    }
                                case "islock":
                                    {
                                        if (!arystritem[1].Replace("\"", "").Trim().Equals(""))
                                        {
                                            CurInvoiceBookEntity.IsLock = bool.Parse(arystritem[1].Replace("\"", ""));
                                        }
                                        break;
                                    }
                                case "isdelete":
                                    {
                                        if (!arystritem[1].Replace("\"", "").Trim().Equals(""))
                                        {
                                            CurInvoiceBookEntity.IsDelete = bool.Parse(arystritem[1].Replace("\"", ""));
                                        }
                                        break;
                                    }
                                case "comp":
                                    {
                                        if (!arystritem[1].Replace("\"", "").Trim().Equals(""))
                                        {
                                            CurInvoiceBookEntity.CompanyID = arystritem[1].Replace("\"", "").Trim();
                                        }
                                        break;
                                    }
                                case "type":
                                    {
                                        if (!arystritem[1].Replace("\"", "").Trim().Equals(""))
                                        {
                                            CurInvoiceBookEntity.Type = int.Parse(arystritem[1].Replace("\"", "").Trim());
                                        }
                                        break;
                                    }
                            }
                        }
                    }
                }
            }
            #endregion

            #region 解析发票号
            string strInvoiceCodePre = "";
            int iInvoiceNumZeroStart = 0;

            int iInvoiceNumZeroEnd = 0;

            int iInvoiceNumStart = 0;
            int iInvoiceNumEnd = 0;
            int iInvoiceTotal = 0;

            // Counts the leading zeros of the start number: for 00100 the count is 2 and the
            // remaining 100 is parsed.
            for (int i = 0; i < CurInvoiceBookEntity.InvoiceNumStart.Length; i++)
            {
                if (CurInvoiceBookEntity.InvoiceNumStart[i].ToString().Equals("0"))
                {
                    iInvoiceNumZeroStart++;
                }
                else
                {
                    break;
                }
            }

            // A start made only of zeros leaves an empty remainder, which int.Parse rejects.
            iInvoiceNumStart = int.Parse(CurInvoiceBookEntity.InvoiceNumStart.Substring(iInvoiceNumZeroStart, CurInvoiceBookEntity.InvoiceNumStart.Length - iInvoiceNumZeroStart));

            if (!CurInvoiceBookEntity.InvoiceNumEnd.Equals(""))
            {
                for (int i = 0; i < CurInvoiceBookEntity.InvoiceNumEnd.Length; i++)
                {
                    if (CurInvoiceBookEntity.InvoiceNumEnd[i].ToString().Equals("0"))
                    {
                        iInvoiceNumZeroEnd++;
                    }
                    else
                    {
                        break;
                    }
                }

                iInvoiceNumEnd = int.Parse(CurInvoiceBookEntity.InvoiceNumEnd.Substring(iInvoiceNumZeroEnd, CurInvoiceBookEntity.InvoiceNumEnd.Length - iInvoiceNumZeroEnd));
                // Inclusive count: 00100 to 00199 gives 199 - 100 + 1 = 100 invoices. With no end,
                // the posted total is used instead.
                iInvoiceTotal = iInvoiceNumEnd - iInvoiceNumStart + 1;
            }
            else
            {
                iInvoiceTotal = CurInvoiceBookEntity.InvoiceTotal;
            }
            #endregion

            #region 解析发票

            IList<InvoiceBookItemEntity> CurInvoiceItemList = new List<Models.InvoiceBookItemEntity>();
            if (iInvoiceNumZeroStart > 0)
            {
                // Only the start's zeros become the prefix, and the number after it is written
                // without padding. With start 0099 the prefix is 00, so the items run 0099, 00100
                // and so on, and the width grows once the value gains a digit.
                strInvoiceCodePre = CurInvoiceBookEntity.InvoiceNumStart.Substring(0, iInvoiceNumZeroStart);
            }

            #region 验证发票代码
            // Any result other than 0 stops creation: no items are built and the reply carries -3
            // with an empty bookid.
            int iVal = InvoiceBookDA.ValidateInvoiceCode(CurInvoiceBookEntity.InvoiceCode);
            #endregion

            if (iVal == 0)
            {
                #region 设置发票的列表信息
                // Builds one item per number, each linked to the book by BookID and starting
                // unlocked, undeleted and not made out. A total of 0 or less builds none, so
                // nothing is inserted and the reply reports result 0.
                for (int i = 0; i < iInvoiceTotal; i++)
                {
                    InvoiceBookItemEntity ItemEntity = new Models.InvoiceBookItemEntity();
                    ItemEntity.GID = Guid.NewGuid().ToString();
                    ItemEntity.BookID = CurInvoiceBookEntity.GID;
                    // For start 00100 and i = 5 this gives 00105.
                    ItemEntity.InvoiceNum = strInvoiceCodePre + (iInvoiceNumStart + i).ToString();
                    ItemEntity.IsLock = false;
                    ItemEntity.IsDelete = false;
                    ItemEntity.IsMakeOut = false;
                    ItemEntity.CreateUser = CurInvoiceBookEntity.CreateUser;
                    CurInvoiceItemList.Add(ItemEntity);
                }
                #endregion

                #region 生成发票的簿的相关信息
                //生成发票的簿的相关信息
                if (CurInvoiceItemList.Count > 0)
                {
                    // With no posted end, the end becomes the last generated number: start 00100
                    // and total 50 give 00149.
                    if (CurInvoiceBookEntity.InvoiceNumEnd == "")
                    {
                        CurInvoiceBookEntity.InvoiceNumEnd = CurInvoiceItemList[CurInvoiceItemList.Count - 1].InvoiceNum;
                    }
                    // The computed count overwrites any posted total, so total only matters when
                    // no end was given.
                    CurInvoiceBookEntity.InvoiceTotal = iInvoiceTotal;
                    CurInvoiceBookEntity.IsDelete = false;
                    CurInvoiceBookEntity.IsLock = false;
                    // Items travel on the book entity, so InsertInvoiceBook receives the book and
                    // its items in one call.
                    CurInvoiceBookEntity.InvoiceBookItemEntities = CurInvoiceItemList;
                    // Insertion runs only when bookid was sent as an empty value. With no bookid
                    // parameter strBookID is null, nothing is stored, and the reply still carries
                    // the new GID with result 0.
                    if (strBookID == "")
                    {
                        iRet = InvoiceBookDA.InsertInvoiceBook(CurInvoiceBookEntity);
                    }
                }
                #endregion
                // Reply shape is {result:[{result:N,bookid:"..."}]} with unquoted keys. N is
                // InsertInvoiceBook's return value, or 0 when no insert ran.
                strRet.Append("{");
                strRet.Append("result:[");
                strRet.Append("{result:" + iRet.ToString() + ",");
                strRet.Append("bookid:\"" + CurInvoiceBookEntity.GID + "\"}");
                strRet.Append("]");
                strRet.Append("}");
            }
            else
            {
                // Here -3 means ValidateInvoiceCode returned nonzero. This code comes back from
                // createinvoice; from validinvoice, -3 means a range over the caller's cap.
                strRet.Append("{");
                strRet.Append("result:[");
                strRet.Append("{result:-3,");
                strRet.Append("bookid:\"\"}");
                strRet.Append("]");
                strRet.Append("}");
            }
            #endregion
            return strRet.ToString();
        }

        /// <summary>
        /// 发票开单验证
        /// 1：表示通过
        /// -1：表示两个输入的格式不一致
        /// -2：表示开始发票不小于截至发票
        /// -3：表示发票超出最大上限[用户指定的]
        /// -4：发票超出最大上限[系统指定的]
        /// </summary>
        /// <param name="tempStartValue"></param>
        /// <param name="tempEndValue"></param>
        /// <returns></returns>
        private int ValidateInvoiceNum(string tempStartValue, string tempEndValue)
        {
            int iRet = 0;

            int iStartTemp = 0;
            int iEndTemp = 0;
            int iStartValueTemp = 0;
            int iEndValueTemp = 0;

            #region 1.获取数值 去掉0
            // Both numbers are split as in CreateInvoice, by counting leading zeros and parsing
            // the remainder. For 00100 and 00199 both counts are 2 and the values are 100 and 199.
            for (int i = 0; i < tempStartValue.Length; i++)
            {
                if (tempStartValue[i].ToString().Equals("0"))
                {
                    iStartTemp++;
                }
                else
                {
                    break;
                }
            }
            iStartValueTemp = int.Parse(tempStartValue.Substring(iStartTemp, tempStartValue.Length - iStartTemp));

            for (int i = 0; i < tempEndValue.Length; i++)
            {
                if (tempEndValue[i].ToString().Equals("0"))
                {
                    iEndTemp++;
                }
                else
                {
                    break;
                }
            }
            iEndValueTemp = int.Parse(tempEndValue.Substring(iEndTemp, tempEndValue.Length - iEndTemp));
            #endregion
            // Differing zero counts give -1 before any value comparison, e.g. 0100 (one zero)
            // against 00200 (two zeros).
            if (iStartTemp != iEndTemp)
            {
                iRet = -1;
            }
            else
            {
                // The end must be strictly greater, so a one-number range such as 00100 to 00100
                // gives -2.
                if (iStartValueTemp >= iEndValueTemp)
                {
                    iRet = -2;
                }
                else
                {
                    if (InvoiceTotal > 0)
                    {
                        // The span tested is end minus start, one less than the number of
                        // invoices: 00100 to 00199 has span 99 and passes a totalnum of 99 while
                        // holding 100 invoices.
                        if ((iEndValueTemp - iStartValueTemp) > InvoiceTotal)
                        {
                            iRet = -3;
                        }
                        else
                        {
                            iRet = 1;
                        }
                    }
                    else
                    {
                        #region 获取系统定义的发票簿中最大发票数量
                        int iBookTotal = 0;
                        // The config object is cast to a list of InvoiceConfigEntity. The first
                        // item named booktotal, in any letter case, sets the cap, and int.Parse
                        // throws if its value is not numeric.
                        Object objConfig = CalbeRo.ConfigManager.ConfigManager.Instance().GetConfigInfo(CalbeRo.ConfigManager.ConfigType.INVOICECONFIG);
                        IList<CalbeRo.Models.InvoiceConfigEntity> CurInvoiceConfigEntity = new List<CalbeRo.Models.InvoiceConfigEntity>();
                        CurInvoiceConfigEntity = (IList<CalbeRo.Models.InvoiceConfigEntity>)objConfig;
                        if (CurInvoiceConfigEntity.Count > 0)
                        {
                            foreach (CalbeRo.Models.InvoiceConfigEntity CurECErrItem in CurInvoiceConfigEntity)
                            {
                                if (CurECErrItem.ItemName.ToLower().Equals("booktotal"))
                                {
                                    iBookTotal = int.Parse(CurECErrItem.ItemValue);
                                    break;
                                }
                            }
                        }
                        #endregion
                        // Without a booktotal item the cap stays 0, so every range that passed the
                        // earlier checks gets -4.
                        if ((iEndValueTemp - iStartValueTemp) > iBookTotal)
                        {
                            iRet = -4;
                        }
                        else
                        {
                            iRet = 1;
                        }
                    }

                }
            }
            return iRet;
        }

        /// 获取发票簿列表的总数
        /// <summary>
        /// 获取发票簿列表的总数
        /// </summary>
        /// <returns></returns>
        private int GetBookListPageCount()
        {
            CalbeRo.EntityDA.InvoiceBookDA InvoiceBookDA = new CalbeRo.EntityDA.InvoiceBookDA();
            // WHERE 1 > 0 is always true, so every added filter can begin with AND. Deleted books
            // are excluded, and the result is a row count, not a page count.
            string sqlLoading = "SELECT COUNT(*) FROM ch_fee_invoicebooks WHERE 1 > 0 AND ISDELETE <> 1 ";
            string strSQLAdd = "";
            if (strSearch != null)
            {
                if (!strSearch.Trim().Equals(""))
                {
                    string newtotalstr = strSearch;
                    newtotalstr = newtotalstr.Replace("{", "");
                    newtotalstr = newtotalstr.Replace("}", "");
                    newtotalstr = newtotalstr.Replace("[", "");
                    newtotalstr = newtotalstr.Replace("]", "");

                    string[] arystrpostinfo = newtotalstr.Split(',');
                    for (int i = 0; i < arystrpostinfo.Length; i++)
                    {
                        string[] arystritem = arystrpostinfo[i].Split(':');
                        // Only the keys btime, etime, cus and no add filters. btime and etime
                        // compare APPLYTIME converted with style 120 and cut to 10 characters
                        // (yyyy-mm-dd) as text, so bounds must use that form and both are
                        // inclusive.
                        if (!arystritem[1].Replace("\"", "").Trim().Equals(""))
                        {
                            switch (arystritem[0].Replace("\"", ""))
                            {
                                case "btime":
                                    {
                                        strSQLAdd += " AND convert(char(10),APPLYTIME,120) >= '" + SqlText(arystritem[1].Replace("\"", "")) + "' ";
                                        break;
                                    }
                                case "etime":
                                    {
                                        strSQLAdd += " AND convert(char(10),APPLYTIME,120) <= '" + SqlText(arystritem[1].Replace("\"", "")) + "' ";
                                        break;
                                    }
                                // cus and no match anywhere in the column through LIKE with % on
                                // both sides, after quotes are doubled.
                                case "cus":
                                    {
                                        strSQLAdd += " AND CUSTOMERNAME LIKE  " + " '%" + SqlText(arystritem[1].Replace("\"", "")) + "%' ";
                                        break;
                                    }
                                case "no":
                                    {
                                        strSQLAdd += " AND BILLNO LIKE " + "'%" + SqlText(arystritem[1].Replace("\"", "")) + "%'";
                                        break;
                                    }
                            }
                        }
                    }
                    // Filters are appended only when search is non-blank; otherwise the count
                    // covers every non-deleted book.
                    sqlLoading += strSQLAdd;
                }

            }

            // The first cell of the first row holds COUNT(*), parsed back to an int for Page_Load
            // to write.
            int iTotal = int.Parse (InvoiceBookDA.GetExcuteSql(sqlLoading).Tables[0].Rows[0][0].ToString());
            return iTotal;
        }
        /// 获取发票簿详细列表的总数
        /// <summary>
        /// 获取发票簿详细列表的总数
        /// </summary>
        /// <returns></returns>
        private int GetBookItemListPageCount()
        {

            CalbeRo.EntityDA.InvoiceBookDA InvoiceBookDA = new CalbeRo.EntityDA.InvoiceBookDA();
            // Counts all items of one book; a null strBookID becomes BOOKID = '' through SqlText.
            string sqlLoading = "SELECT COUNT(*) FROM ch_fee_invoiceitems WHERE BOOKID = '" + SqlText(strBookID) + "'";
            string strSQLAdd = "";
            if (strSearch != null)
            {
                if (!strSearch.Trim().Equals(""))
                {
                    string newtotalstr = strSearch;
                    newtotalstr = newtotalstr.Replace("{", "");
                    newtotalstr = newtotalstr.Replace("}", "");
                    newtotalstr = newtotalstr.Replace("[", "");
                    newtotalstr = newtotalstr.Replace("]", "");

                    string[] arystrpostinfo = newtotalstr.Split(',');
                    for (int i = 0; i < arystrpostinfo.Length; i++)
                    {
                        string[] arystritem = arystrpostinfo[i].Split(':');
                        // Same key:value parsing and filters as GetBookListPageCount, but with no
                        // ISDELETE condition, so deleted items are counted too.
                        if (!arystritem[1].Replace("\"", "").Trim().Equals(""))
                        {
                            switch (arystritem[0].Replace("\"", ""))
                            {
                                case "btime":
                                    {
                                        strSQLAdd += " AND convert(char(10),APPLYTIME,120) >= '" + SqlText(arystritem[1].Replace("\"", "")) + "' ";
                                        break;
                                    }
                                case "etime":
                                    {
                                        strSQLAdd += " AND convert(char(10),APPLYTIME,120) <= '" + SqlText(arystritem[1].Replace("\"", "")) + "' ";
                                        break;
                                    }
                                case "cus":
                                    {
                                        strSQLAdd += " AND CUSTOMERNAME LIKE  " + " '%" + SqlText(arystritem[1].Replace("\"", "")) + "%' ";
                                        break;
                                    }
                                case "no":
                                    {
                                        strSQLAdd += " AND BILLNO LIKE " + "'%" + SqlText(arystritem[1].Replace("\"", "")) + "%'";
                                        break;
                                    }
                            }
                        }
                    }
                    sqlLoading += strSQLAdd;
                }

            }
            // COUNT(*) is again read from the first cell and returned for Page_Load to write as
            // text.
            int iTotal = int.Parse(InvoiceBookDA.GetExcuteSql(sqlLoading).Tables[0].Rows[0][0].ToString());
            return iTotal;

        }

        /// 输出发票簿列表
        /// <summary>
        /// 输出发票簿列表
        /// </summary>
        /// <returns></returns>
        private string GetInvoiceBookList()
        {
            // Builds the query from the search and paging fields, runs it, and formats the rows
            // for the grid.
            CalbeRo.EntityDA.InvoiceBookDA InvoiceBookDA = new CalbeRo.EntityDA.InvoiceBookDA();
            DataTable dt;

            string strSQLAdd = "";
            if (strSearch != null)
            {
                if (!strSearch.Trim().Equals(""))
                {
                    string newtotalstr = strSearch;
                    newtotalstr = newtotalstr.Replace("{", "");
                    newtotalstr = newtotalstr.Replace("}", "");
                    newtotalstr = newtotalstr.Replace("[", "");
                    newtotalstr = newtotalstr.Replace("]", "");

                    string[] arystrpostinfo = newtotalstr.Split(',');
                    for (int i = 0; i < arystrpostinfo.Length; i++)
                    {
                        string[] arystritem = arystrpostinfo[i].Split(':');
                        if (!arystritem[1].Replace("\"", "").Trim().Equals(""))
                        {
                            switch (arystritem[0].Replace("\"", ""))
                            {
                                case "btime":
                                    {
                                        // These filters are qualified with A. so they work both in
                                        // the outer query and in the paging subquery, which also
                                        // aliases ch_fee_invoicebooks as A.
                                        strSQLAdd += " AND convert(char(10),A.APPLYTIME,120) >= '" + SqlText(arystritem[1].Replace("\"", "")) + "' ";
                                        break;
                                    }
                                case "etime":
                                    {
                                        strSQLAdd += " AND convert(char(10),A.APPLYTIME,120) <= '" + SqlText(arystritem[1].Replace("\"", "")) + "' ";
                                        break;
                                    }
                                case "cus":
                                    {
                                        strSQLAdd += " AND A.CUSTOMERNAME LIKE  " + " '%" + SqlText(arystritem[1].Replace("\"", "")) + "%' ";
                                        break;
                                    }
                                case "no":
                                    {
                                        strSQLAdd += " AND A.BILLNO LIKE " + "'%" + SqlText(arystritem[1].Replace("\"", "")) + "%'";
                                        break;
                                    }
                            }
                        }
                    }
                }
            }
            string strQry = "";
            // Paging runs only when cur_page and show_page are both positive; otherwise every
            // non-deleted book is returned, newest first.
            if (iCurrentPage > 0 && iShowPage > 0)
            {
                if (iCurrentPage == 1)
                {
                    // Page 1 is simply the newest show_page books by CREATETIME.
                    strQry = string.Format(" SELECT {0} A.GID,A.NAME,A.DESCRIPTION,A.INVOICECODE,A.INVOICENUMSTART,A.INVOICENUMEND,A.INVOICETOTAL,CASE WHEN A.ISLOCK = 1 THEN 1 ELSE 0 END as ISLOCK, CASE WHEN A.ISDELETE = 1 THEN 1 ELSE 0 END as ISDELETE,B.SHOWNAME,A.CREATETIME  FROM ch_fee_invoicebooks as A INNER JOIN [user] as B ON A.CREATEUSER = B.GID " +
                        " WHERE 1>0 AND A.ISDELETE <> 1 " + strSQLAdd + " ORDER BY A.CREATETIME DESC ", "top " + iShowPage.ToString());
                }
                else
                {
                    // Later pages skip the first show_page × (page - 1) books: with 20 per page,
                    // page 3 excludes the top 40 GIDs and takes the next 20, rows 41 to 60.
                    string strx = "top " + (iShowPage * (iCurrentPage - 1)).ToString();
                    string strs = "top " + iShowPage.ToString();
                    // strSQLAdd appears both in the subquery and in the outer WHERE, so the
                    // skipped rows and the returned rows come from the same filtered, newest-first
                    // order. The inner join keeps only books whose CREATEUSER matches a
                    // [user].GID.
                    strQry = string.Format(" SELECT {0} A.GID,A.NAME,A.DESCRIPTION,A.INVOICECODE,A.INVOICENUMSTART,A.INVOICENUMEND,A.INVOICETOTAL,CASE WHEN A.ISLOCK = 1 THEN 1 ELSE 0 END as ISLOCK, CASE WHEN A.ISDELETE = 1 THEN 1 ELSE 0 END as ISDELETE,B.SHOWNAME,A.CREATETIME  FROM ch_fee_invoicebooks as A INNER JOIN [user] as B ON A.CREATEUSER = B.GID" +
                        " WHERE  A.ISDELETE <> 1 AND A.GID NOT IN  (SELECT {1} GID FROM ch_fee_invoicebooks as A WHERE 1>0 AND ISDELETE <> 1 " + strSQLAdd + " ORDER BY CREATETIME DESC ) " + strSQLAdd +
                        " ORDER BY A.CREATETIME DESC ", strs, strx);
                }
            }
            else
            {
                // CASE turns ISLOCK and ISDELETE into 1 or 0, with NULL read as 0.
                strQry = " SELECT A.GID,A.NAME,A.DESCRIPTION,A.INVOICECODE,A.INVOICENUMSTART,A.INVOICENUMEND,A.INVOICETOTAL,CASE WHEN A.ISLOCK = 1 THEN 1 ELSE 0 END as ISLOCK, CASE WHEN A.ISDELETE = 1 THEN 1 ELSE 0 END as ISDELETE,B.SHOWNAME,A.CREATETIME  FROM ch_fee_invoicebooks as A INNER JOIN [user] as B ON A.CREATEUSER = B.GID " +
                          " WHERE 1>0 AND A.ISDELETE <> 1 " + strSQLAdd + " ORDER BY A.CREATETIME DESC ";
            }
            dt = InvoiceBookDA.GetExcuteSql(strQry).Tables[0];
            StringBuilder sbJsonRows = new StringBuilder();
            sbJsonRows.Append("{");
            sbJsonRows.Append("rows:[");
            // Each row becomes {id:"GID",data:["0",...]}: column 0 is the id, and data holds a
            // constant "0" followed by every other column as text, in SELECT order.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Column 0 is A.GID, the first selected column, so it must stay first in all three
                // SELECT variants.
                sbJsonRows.Append("{id:\"" + dt.Rows[i][0].ToString () + "\",");
                sbJsonRows.Append("data:[");
                sbJsonRows.Append("\"0\",");
                for (int j = 1; j < dt.Columns.Count; j++)
                {
                    // A comma follows every value but the last, and every row but the last, so an
                    // empty table yields {rows:[]}.
                    if (j == dt.Columns.Count - 1)
                    {
                        sbJsonRows.Append("\"" + dt.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        sbJsonRows.Append("\"" + dt.Rows[i][j].ToString() + "\",");
                    }
                }
                if (i == dt.Rows.Count - 1)
                {

                    sbJsonRows.Append("]}");
                }
                else
                {
                    sbJsonRows.Append("]},");
                }
            }
            sbJsonRows.Append("]");
            sbJsonRows.Append("}");
            return sbJsonRows.ToString();
        }

        /// 获取发票簿详细列表
        /// <summary>
        /// 获取发票簿详细列表
        /// </summary>
        /// <returns></returns>
        private string GetInvoiceBookItemList()
        {
            // Lists one book's invoice items for the grid, using strBookID, strSearch and the
            // paging fields the same way GetInvoiceBookList uses its fields.
            CalbeRo.EntityDA.InvoiceBookDA InvoiceBookDA = new CalbeRo.EntityDA.InvoiceBookDA();
            DataTable dt;

            string strSQLAdd = "";
            if (strSearch != null)
            {
                if (!strSearch.Trim().Equals(""))
                {
                    string newtotalstr = strSearch;
                    newtotalstr = newtotalstr.Replace("{", "");
                    newtotalstr = newtotalstr.Replace("}", "");
                    newtotalstr = newtotalstr.Replace("[", "");
                    newtotalstr = newtotalstr.Replace("]", "");

                    string[] arystrpostinfo = newtotalstr.Split(',');
                    for (int i = 0; i < arystrpostinfo.Length; i++)
                    {
                        string[] arystritem = arystrpostinfo[i].Split(':');
                        if (!arystritem[1].Replace("\"", "").Trim().Equals(""))
                        {
                            switch (arystritem[0].Replace("\"", ""))
                            {
                                // Same keys and A.-qualified filters as GetInvoiceBookList,
                                // applied here to ch_fee_invoiceitems.
                                case "btime":
                                    {
                                        strSQLAdd += " AND convert(char(10),A.APPLYTIME,120) >= '" + SqlText(arystritem[1].Replace("\"", "")) + "' ";
                                        break;
                                    }
                                case "etime":
                                    {
                                        strSQLAdd += " AND convert(char(10),A.APPLYTIME,120) <= '" + SqlText(arystritem[1].Replace("\"", "")) + "' ";
                                        break;
                                    }
                                case "cus":
                                    {
                                        strSQLAdd += " AND A.CUSTOMERNAME LIKE  " + " '%" + SqlText(arystritem[1].Replace("\"", "")) + "%' ";
                                        break;
                                    }
                                case "no":
                                    {
                                        strSQLAdd += " AND A.BILLNO LIKE " + "'%" + SqlText(arystritem[1].Replace("\"", "")) + "%'";
                                        break;
                                    }
                            }
                        }
                    }
                }
            }
            string strQry = "";
            // Items are paged in INVOICENUM order rather than by creation time, always within one
            // BOOKID, and deleted items are not filtered out.
            if (iCurrentPage > 0 && iShowPage > 0)
            {
                if (iCurrentPage == 1)
                {
                    strQry = string.Format(" SELECT {0} A.GID, A.INVOICENUM,CASE WHEN A.ISLOCK = 1 THEN 1 ELSE 0 END as ISLOCK, CASE WHEN A.ISDELETE = 1 THEN 1 ELSE 0 END as ISDELETE,CASE WHEN A.ISMAKEOUT = 1 THEN 1 ELSE 0 END as ISMAKEOUT,B.SHOWNAME,A.CREATETIME  FROM ch_fee_invoiceitems as A INNER JOIN [user] as B ON A.CREATEUSER = B.GID " +
                        " WHERE BOOKID = '" + SqlText(strBookID) + "' " + strSQLAdd + " ORDER BY A.INVOICENUM ASC ", "top " + iShowPage.ToString());
                }
                else
                {
                    // Page n skips the first show_page × (n - 1) items of the book: with 50 per
                    // page, page 2 excludes the first 50 GIDs in INVOICENUM order and returns the
                    // next 50.
                    string strx = "top " + (iShowPage * (iCurrentPage - 1)).ToString();
                    string strs = "top " + iShowPage.ToString();
                    // BOOKID and strSQLAdd are repeated inside the subquery so the excluded GIDs
                    // come from the same filtered list as the returned page.
                    strQry = string.Format(" SELECT {0} A.GID, A.INVOICENUM,CASE WHEN A.ISLOCK = 1 THEN 1 ELSE 0 END as ISLOCK, CASE WHEN A.ISDELETE = 1 THEN 1 ELSE 0 END as ISDELETE,CASE WHEN A.ISMAKEOUT = 1 THEN 1 ELSE 0 END as ISMAKEOUT,B.SHOWNAME,A.CREATETIME  FROM ch_fee_invoiceitems as A INNER JOIN [user] as B ON A.CREATEUSER = B.GID" +
                        " WHERE A.GID NOT IN  (SELECT {1} GID FROM ch_fee_invoiceitems as A WHERE BOOKID = '" + SqlText(strBookID) + "' " + strSQLAdd + " ORDER BY INVOICENUM ASC ) AND BOOKID = '" + SqlText(strBookID) + "' " + strSQLAdd +
                        " ORDER BY A.INVOICENUM ASC ", strs, strx);
                }
            }
            else
            {
                strQry = " SELECT A.GID, A.INVOICENUM,CASE WHEN A.ISLOCK = 1 THEN 1 ELSE 0 END as ISLOCK, CASE WHEN A.ISDELETE = 1 THEN 1 ELSE 0 END as ISDELETE,CASE WHEN A.ISMAKEOUT = 1 THEN 1 ELSE 0 END as ISMAKEOUT,B.SHOWNAME,A.CREATETIME  FROM ch_fee_invoiceitems as A INNER JOIN [user] as B ON A.CREATEUSER = B.GID " +
                          " WHERE BOOKID = '" + SqlText(strBookID) + "' " + strSQLAdd + " ORDER BY A.INVOICENUM ASC ";
            }
            // The data columns after the "0" are INVOICENUM, ISLOCK, ISDELETE, ISMAKEOUT (each 1
            // or 0), SHOWNAME and CREATETIME.
            dt = InvoiceBookDA.GetExcuteSql(strQry).Tables[0];
            StringBuilder sbJsonRows = new StringBuilder();
            sbJsonRows.Append("{");
            sbJsonRows.Append("rows:[");
            // Row shape matches GetInvoiceBookList: id is A.GID and data starts with the constant
            // "0".
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                sbJsonRows.Append("{id:\"" + dt.Rows[i][0].ToString() + "\",");
                sbJsonRows.Append("data:[");
                sbJsonRows.Append("\"0\",");
                for (int j = 1; j < dt.Columns.Count; j++)
                {
                    if (j == dt.Columns.Count - 1)
                    {
                        sbJsonRows.Append("\"" + dt.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        sbJsonRows.Append("\"" + dt.Rows[i][j].ToString() + "\",");
                    }
                }
                // Same comma rule as the book list: none after the last row, so a book with no
                // matching items gives {rows:[]}.
                if (i == dt.Rows.Count - 1)
                {

                    sbJsonRows.Append("]}");
                }
                else
                {
                    sbJsonRows.Append("]},");
                }
            }
            sbJsonRows.Append("]");
            sbJsonRows.Append("}");
            return sbJsonRows.ToString();
        }
    }
}
