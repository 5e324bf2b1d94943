/*
 * Answers one request per call for cheque books and their cheques. Page_Load copies the
 * query-string parameters into fields, and then the handle value picks one action, whose text
 * result is written straight to the response. The list actions build SQL Server queries from a
 * loosely parsed search string, page them with TOP and NOT IN, and return grid JSON with a rows
 * array; the count actions return a single number. createCheque parses a posted key/value string
 * into a book, expands its number range into one item per cheque and inserts both through
 * ChequeBooksDA. validCheque checks a proposed range and returns a numeric code. Every action
 * reads the fields that Page_Load fills, so they work only after it has run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using CalbeRo.EntityDA;
using CalbeRo.Models;
using CalbeRo.ConfigManager;

namespace CalbeRo.cheque
{
    public class ChequeBooksGridSource : System.Web.UI.Page
    {
        /// <summary>
        /// Holds the action name from the handle parameter; when it stays null, Page_Load writes
        /// nothing at all.
        /// </summary>
        private string strHandle = null;
        /// <summary>
        /// Holds the 1-based page number, and iShowPage below holds the page size; the list methods
        /// page only when both are above zero and otherwise return every matching row.
        /// </summary>
        private int iCurrentPage = 0;
        private int iShowPage = 0;
        /// <summary>
        /// Holds the search criteria as loose JSON-like text of "key":"value" pairs, for example
        /// {"no":"A1","cus":"abc"}, which the query methods take apart by hand.
        /// </summary>
        private string strSearch = null;

        private string strCHEQUENUMSTART = null;
        private string strCHEQUENUMEND = null;
        /// <summary>
        /// Holds the range limit from totalnum; ValidateChequeNum uses it when it is above zero and
        /// falls back to the configured book total when it is zero.
        /// </summary>
        private int CHEQUETOTAL = 0;
        /// <summary>
        /// Holds the posted book fields for createCheque, in the same loose key/value text form as
        /// the search string.
        /// </summary>
        private string strPostInfo = null;
        /// <summary>
        /// Used only for a UTF-16 byte round trip of the unescaped text, which gives back the same
        /// text for well-formed strings.
        /// </summary>
        private System.Text.UnicodeEncoding unicode = new System.Text.UnicodeEncoding();
        private string strBookID = null;

        /// <summary>
        /// The field has the same name as its type, so calls such as ChequeBooksDA.GetExcuteSql
        /// below go to this instance; CreateCheque makes a separate instance of its own.
        /// </summary>
        ChequeBooksDA ChequeBooksDA = new ChequeBooksDA();
        /// <summary>
        /// Reads every parameter before any action runs, because the action methods take their
        /// input from these fields. cur_page, show_page and totalnum go through int.Parse, so a
        /// value that is not a number throws FormatException before anything is written.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request.QueryString["handle"] != null)
            {
                strHandle = Request.QueryString["handle"].ToString();
            }
            if (Request.QueryString["cur_page"] != null)
            {
                iCurrentPage = int.Parse(Request.QueryString["cur_page"].ToString().Trim());
            }
            else
            {
                iCurrentPage = 0;
            }
            if (Request.QueryString["show_page"] != null)
            {
                iShowPage = int.Parse(Request.QueryString["show_page"].ToString().Trim());
            }
            else
            {
                iShowPage = 0;
            }
            if (Request.QueryString["search"] != null)
            {
                strSearch = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["search"].ToString())));
            }

            if (Request.QueryString["startnum"] != null)
            {
                strCHEQUENUMSTART = Request.QueryString["startnum"].ToString();
            }

            if (Request.QueryString["endnum"] != null)
            {
                strCHEQUENUMEND = Request.QueryString["endnum"].ToString();
            }

            if (Request.QueryString["totalnum"] != null)
            {
                CHEQUETOTAL = int.Parse(Request.QueryString["totalnum"].ToString());
            }
            else
            {
                CHEQUETOTAL = 0;
            }

            if (Request.QueryString["post"] != null)
            {
                strPostInfo = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["post"].ToString())));
            }

            if (Request.QueryString["bookid"] != null)
            {
                strBookID = Request.QueryString["bookid"].ToString();
            }

            // The handle values are all different, so at most one branch writes; an unknown
            // handle, or a branch whose required parameter is missing, leaves the response body
            // empty.
            if (strHandle != null)
            {
                if (strHandle.Equals("booklist"))
                {
                    Response.Write(GetChequeBookList());
                }
                if (strHandle.Equals("booklistpage"))
                {
                    // Writes the total number of matching rows as text, as returned by
                    // GetBookListPageCount.
                    Response.Write(GetBookListPageCount().ToString());
                }
                if (strHandle.Equals("itemlist"))
                {
                    if (strBookID != null)
                    {
                        Response.Write(GetChequeBookItemList());
                    }
                }
                if (strHandle.Equals("itemlistpage"))
                {
                    // Unlike itemlist, this branch runs without bookid; the count then tests
                    // BOOKID = '' because the null from SqlEscape concatenates as empty text.
                    Response.Write(GetBookItemListPageCount().ToString());
                }
                if (strHandle.Equals("validCheque"))
                {
                    if (strCHEQUENUMSTART != null && strCHEQUENUMEND != null)
                    {
                        // Writes 1 for an accepted range, or one of the negative codes that
                        // ValidateChequeNum returns.
                        Response.Write(ValidateChequeNum(strCHEQUENUMSTART, strCHEQUENUMEND).ToString());
                    }
                }
                if (strHandle.Equals("createCheque"))
                {
                    if (strPostInfo != null)
                    {
                        Response.Write(CreateCheque());
                    }
                }
                if (strHandle.Equals("deletebook"))
                {
                    if (strBookID != null)
                    {
                    }
                }
            }

        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal, so it's
        /// becomes it''s; a null value is returned as null.
        /// </summary>
        private static string SqlEscape(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 创建支票
        /// </summary>
        /// <returns></returns>
        private string CreateCheque()
        {
            // Stays 0 unless the insert runs and reports a positive result, and that decides
            // whether any JSON is returned.
            int iResult = 0;

            
            ChequeBooksDA chequeBooksDA = new ChequeBooksDA();
            ChequeBooksEntity chequeBooksEntity = new ChequeBooksEntity();
            System.Text.StringBuilder strJSONBuild = new System.Text.StringBuilder();

            // The book GID is created first because every generated item copies it into BookID.
            chequeBooksEntity.GID = Guid.NewGuid().ToString();

            if (strPostInfo != null)
            {

                if (!strPostInfo.Trim().Equals(""))
                {
                    // Stripping braces and brackets leaves flat text such as "name":"Book
                    // A","start":"000123", which is then split on commas into key:value pieces.
                    string _items = strPostInfo;
                    _items = _items.Replace("{", "");
                    _items = _items.Replace("}", "");
                    _items = _items.Replace("[", "");
                    _items = _items.Replace("]", "");

                    List<string> _pieces = new List<string>();
                    foreach (string _piece in _items.Split(','))
                    {
                        // A piece with no colon is joined back onto the one before it together
                        // with its comma, so "desp":"a,b" stays whole; a first piece with no colon
                        // is kept as it is and then throws IndexOutOfRangeException at mItem[1].
                        if (_piece.IndexOf(':') < 0 && _pieces.Count > 0)
                        {
                            _pieces[_pieces.Count - 1] += "," + _piece;
                        }
                        else
                        {
                            _pieces.Add(_piece);
                        }
                    }

                    foreach (string _item in _pieces)
                    {
                        // Only the text between the first and second colon is used as the value,
                        // so a value that contains a colon is cut short there.
                        string[] mItem = _item.Split(':');

                        // Pairs with an empty value are skipped, which leaves the entity's
                        // existing value in place; unknown keys fall through the switch. Quote
                        // marks are removed everywhere in the value, not only at its ends.
                        if (!mItem[1].Replace("\"", "").Trim().Equals(""))
                        {
                            switch (mItem[0].Replace("\"", ""))
                            {
                                case "name":
                                    if (!mItem[1].Replace("\"", "").Trim().Equals(""))
                                    {
                                        chequeBooksEntity.Name = mItem[1].Replace("\"", "").Trim();
                                    }
                                    break;
                                case "desp":
                                    if (!mItem[1].Replace("\"", "").Trim().Equals(""))
                                    {
                                        chequeBooksEntity.Description = mItem[1].Replace("\"", "").Trim();
                                    }
                                    break;
                                case "type":
                                    if (!mItem[1].Replace("\"", "").Trim().Equals(""))
                                    {
                                        // type and total go through int.Parse, so text that is not
                                        // a number throws FormatException.
                                        chequeBooksEntity.Type = int.Parse(mItem[1].Replace("\"", "").Trim());
                                    }
                                    break;
                                case "code":
                                    if (!mItem[1].Replace("\"", "").Trim().Equals(""))
                                    {
                                        chequeBooksEntity.CHEQUECODE = mItem[1].Replace("\"", "").Trim();
                                    }
                                    break;
                                case "start":
                                    if (!mItem[1].Replace("\"", "").Trim().Equals(""))
                                    {
                                        chequeBooksEntity.CHEQUENUMSTART = mItem[1].Replace("\"", "").Trim();
                                    }
                                    break;
                                case "end":
                                    if (!mItem[1].Replace("\"", "").Trim().Equals(""))
                                    {
                                        chequeBooksEntity.CHEQUENUMEND = mItem[1].Replace("\"", "").Trim();
                                    }
                                    break;
                                case "comp":
                                    if (!mItem[1].Replace("\"", "").Trim().Equals(""))
                                    {
                                        chequeBooksEntity.CompanyID = mItem[1].Replace("\"", "").Trim();
                                    }
                                    break;
                                case "total":
                                    if (!mItem[1].Replace("\"", "").Trim().Equals(""))
                                    {
                                        chequeBooksEntity.CHEQUETOTAL = int.Parse(mItem[1].Replace("\"", "").Trim());
                                    }
                                    break;
                                case "creator":
                                    if (!mItem[1].Replace("\"", "").Trim().Equals(""))
                                    {
                                        chequeBooksEntity.CreateUser = mItem[1].Replace("\"", "").Trim();
                                    }
                                    break;
                                case "CURRENCY":
                                    if (!mItem[1].Replace("\"", "").Trim().Equals(""))
                                    {
                                        chequeBooksEntity.CURRENCY = mItem[1].Replace("\"", "").Trim();
                                    }
                                    break;
                            }
                        }
                    }
                }
            }

            string _ChequeCommon = "";
            int startStringIndex = 0;
            int endStringIndex = 0;

            int tempStartValue = 0;
            int tempEndValue = 0;
            int totalCheque = 0;

            // Counts the leading zeros of the start number, for example 3 for 000123, and the
            // remaining digits are parsed as 123.
            for (int i = 0; i < chequeBooksEntity.CHEQUENUMSTART.Length; i++)
            {
                if (chequeBooksEntity.CHEQUENUMSTART[i].ToString().Equals("0"))
                {
                    startStringIndex++;
                }
                else
                {
                    break;
                }
            }
            tempStartValue = int.Parse(chequeBooksEntity.CHEQUENUMSTART.Substring(startStringIndex));
            // With an end number, the count comes from the range, so 000123 to 000130 gives 130 -
            // 123 + 1 = 8 cheques; without one, the posted total is used as the count.
            if (!chequeBooksEntity.CHEQUENUMEND.Equals(""))
            {
                for (int i = 0; i < chequeBooksEntity.CHEQUENUMEND.Length; i++)
                {
                    if (chequeBooksEntity.CHEQUENUMEND[i].ToString().Equals("0"))
                    {
                        endStringIndex++;
                    }
                    else
                    {
                        break;
                    }
                }

                tempEndValue = int.Parse(chequeBooksEntity.CHEQUENUMEND.Substring(endStringIndex));
                totalCheque = tempEndValue - tempStartValue + 1;
            }
            else
            {
                totalCheque = chequeBooksEntity.CHEQUETOTAL;
            }

            IList<ChequeItemsEntity> chequeItemsEntities = new List<ChequeItemsEntity>();

            if (startStringIndex > 0)
            {
                _ChequeCommon = chequeBooksEntity.CHEQUENUMSTART.Substring(0, startStringIndex);
            }

            // Creates one item per cheque; a count of zero or less creates none, and then nothing
            // is inserted and an empty string is returned.
            for (int i = 0; i < totalCheque; i++)
            {
                ChequeItemsEntity chequeItemsEntity = new ChequeItemsEntity();

                chequeItemsEntity.GID = Guid.NewGuid().ToString();
                chequeItemsEntity.BookID = chequeBooksEntity.GID;
                // Pads each number back to the full width of the start number, so 123 + 7 becomes
                // 000130; a wider number keeps all its digits, since PadLeft never shortens a
                // string.
                chequeItemsEntity.ChequeNum = (tempStartValue + i).ToString().PadLeft(chequeBooksEntity.CHEQUENUMSTART.Length, '0');

                chequeItemsEntity.IsLock = false;
                chequeItemsEntity.IsDelete = false;
                chequeItemsEntity.IsMakeOut = false;
                chequeItemsEntity.CreateUser = chequeBooksEntity.CreateUser;

                chequeItemsEntities.Add(chequeItemsEntity);
            }
            if (chequeItemsEntities.Count > 0)
            {
                // When only a total was posted, the last generated number becomes the end, so
                // 000123 with a total of 50 ends at 000172.
                if (chequeBooksEntity.CHEQUENUMEND == "")
                {
                    chequeBooksEntity.CHEQUENUMEND = chequeItemsEntities[chequeItemsEntities.Count - 1].ChequeNum;
                }
                // Stores the count actually used, which replaces any posted total whenever an end
                // number was given.
                chequeBooksEntity.CHEQUETOTAL = totalCheque;
                chequeBooksEntity.IsDelete = false;
                chequeBooksEntity.IsLock = false;
                chequeBooksEntity.ChequeItemsEntities = chequeItemsEntities;

                // The book and its items are passed to InsertChequeBook together through
                // ChequeItemsEntities in a single call.
                iResult = chequeBooksDA.InsertChequeBook(chequeBooksEntity);

            }

            // A success returns {"result":[{"result":N}]}, with N taken from the insert; any other
            // outcome returns an empty string.
            if (iResult > 0)
            {
                strJSONBuild.Append("{");
                strJSONBuild.Append("\"result\":");
                strJSONBuild.Append("[");
                strJSONBuild.Append("{");
                strJSONBuild.Append("\"result\":" + iResult);
                strJSONBuild.Append("}");
                strJSONBuild.Append("]");
                strJSONBuild.Append("}");
            }

            return strJSONBuild.ToString();
        }
        /// <summary>
        /// 验证支票范围的有限性
        /// </summary>
        /// <param name="tempStartValue"></param>
        /// <param name="tempEndValue"></param>
        /// <returns></returns>
        private int ValidateChequeNum(string tempStartValue,string tempEndValue)
        {
            // The checks run in order and the first one that fails sets the code, so a range with
            // mismatched zero padding gets -1 even when it is also reversed.
            int validateResult = 0;
            int startStringIndex = 0;
            int endStringIndex = 0;

            int tempStartCommon = 0;
            int tempEndCommon = 0;

            // Splits each number the same way as CreateCheque: 000123 gives 3 leading zeros and
            // the value 123; a character that is not a digit after the zeros makes int.Parse
            // throw.
            for (int i = 0; i < tempStartValue.Length; i++)
            {
                if (tempStartValue[i].ToString().Equals("0"))
                {
                    startStringIndex++;
                }
                else
                {
                    break;
                }
            }
            tempStartCommon = int.Parse(tempStartValue.Substring(startStringIndex));
            for (int i = 0; i < tempEndValue.Length; i++)
            {
                if (tempEndValue[i].ToString().Equals("0"))
                {
                    endStringIndex++;
                }
                else
                {
                    break;
                }
            }
            tempEndCommon = int.Parse(tempEndValue.Substring(endStringIndex));

            // Compares the counts of leading zeros, not the string lengths; 000123 and 000130 both
            // have 3 and go on to the next check.
            if (startStringIndex != endStringIndex)
            {
                validateResult = -1;    //两个票据号的位数不统一
            }
            else if (tempStartCommon >= tempEndCommon)
            {
                validateResult = -2;    //起始支票比结束支票出来更大。
            }
            else
            {
                // Checks the limit against end minus start: for 123 and 130 that difference is 7,
                // so a totalnum of 7 or more gives 1, and 6 or less gives -3.
                if (CHEQUETOTAL > 0)
                {
                    if (tempEndCommon - tempStartCommon > CHEQUETOTAL)
                    {
                        validateResult = -3;    //超过了限定范围内的可开具账单的总量
                    }
                    else
                    {
                        validateResult = 1;
                    }
                }
                else
                {
                    int totalCheque = 0;
                    // Without totalnum, the limit comes from the INVOICECONFIG entries; the cast
                    // throws InvalidCastException if the returned object is not an IList of
                    // InvoiceConfigEntity.
                    object configInfo = ConfigManager.ConfigManager.Instance().GetConfigInfo(ConfigType.INVOICECONFIG);
                    IList<InvoiceConfigEntity> invoiceConfigEntities = new List<InvoiceConfigEntity>();
                    invoiceConfigEntities = (IList<InvoiceConfigEntity>)configInfo;
                    if (invoiceConfigEntities.Count > 0)
                    {
                        foreach (InvoiceConfigEntity temp in invoiceConfigEntities)
                        {
                            // The first entry named booktotal, in any letter case, sets the limit;
                            // if there is none the limit stays 0, and every range with start below
                            // end gets -4.
                            if (temp.ItemName.ToLower().Equals("booktotal"))
                            {
                                totalCheque = int.Parse(temp.ItemValue);
                                break;
                            }
                        }
                    }

                    if (tempEndCommon - tempStartCommon > totalCheque)
                    {
                        validateResult = -4;    //超过了系统预定的 每本支票号中的最多可开具账单的总量
                    }
                    else
                    {
                        validateResult = 1;
                    }
                }
            }
            return validateResult;
        }
        /// <summary>
        /// 获取条件下支票本数据的总量
        /// </summary>
        /// <returns></returns>
        private int GetBookListPageCount()
        {
            // WHERE 1 > 0 is always true, which lets each search clause be appended with a leading
            // AND.
            string _strSql = "SELECT COUNT(*) FROM ch_fee_chequebooks WHERE 1 > 0 ";
            string _searchSql = "";
            #region 处理查询条件
            if (strSearch != null)
            {
                if (!strSearch.Trim().Equals(""))
                {
                    string _items = strSearch;
                    _items = _items.Replace("{", "");
                    _items = _items.Replace("}", "");
                    _items = _items.Replace("[", "");
                    _items = _items.Replace("]", "");

                    // Unlike CreateCheque, this does not join pieces back together, so a comma
                    // inside a value leaves a piece with no colon and mItem[1] throws
                    // IndexOutOfRangeException.
                    foreach (string _item in _items.Split(','))
                    {
                        string[] mItem = _item.Split(':');

                        if (!mItem[1].Replace("\"", "").Trim().Equals(""))
                        {
                            switch (mItem[0].Replace("\"", ""))
                            {
                                // Style 120 cut to char(10) turns APPLYTIME into yyyy-mm-dd text,
                                // so btime and etime are compared as strings and must use that
                                // same form; both bounds are inclusive, so the whole end day is
                                // counted.
                                case "btime":
                                    _searchSql += string.Format(" AND convert(char(10),APPLYTIME,120) >= '{0}' ", SqlEscape(mItem[1].Replace("\"", "")));
                                    break;
                                case "etime":
                                    _searchSql += string.Format(" AND convert(char(10),APPLYTIME,120) <= '{0}' ", SqlEscape(mItem[1].Replace("\"", "")));
                                    break;
                                // cus and no match anywhere in the column through LIKE with % on
                                // both sides; any % or _ in the input keeps its wildcard meaning,
                                // since SqlEscape changes only quotes.
                                case "cus":
                                    _searchSql += string.Format(" AND CUSTOMERNAME LIKE  '%{0}%' ", SqlEscape(mItem[1].Replace("\"", "")));
                                    break;
                                case "no":
                                    _searchSql += string.Format(" AND BILLNO LIKE '%{0}%'", SqlEscape(mItem[1].Replace("\"", "")));
                                    break;
                            }
                        }
                    }

                    _strSql += _searchSql;
                }
            }
            #endregion

            // Reads the single COUNT(*) cell from the first table and parses it as an int.
            int _total = int.Parse(ChequeBooksDA.GetExcuteSql(_strSql).Tables[0].Rows[0][0].ToString());
            return _total;
        }
        /// <summary>
        /// 获取某支票本数据的总量
        /// </summary>
        /// <returns></returns>
        private int GetBookItemListPageCount()
        {
             // Counts the items of one book, and the search clauses are appended after the BOOKID
             // test.
             string _strSql = "SELECT COUNT(*) FROM ch_fee_Chequeitems WHERE BOOKID = '" + SqlEscape(strBookID) + "'";
             string _searchSql = "";
            #region 处理查询条件
            if (strSearch != null)
            {
                if (!strSearch.Trim().Equals(""))
                {
                    string _items = strSearch;
                    _items = _items.Replace("{", "");
                    _items = _items.Replace("}", "");
                    _items = _items.Replace("[", "");
                    _items = _items.Replace("]", "");

                    // Uses the same parsing, the same columns and the same failure on a comma
                    // inside a value as GetBookListPageCount.
                    foreach (string _item in _items.Split(','))
                    {
                        string[] mItem = _item.Split(':');

                        if (!mItem[1].Replace("\"", "").Trim().Equals(""))
                        {
                            switch (mItem[0].Replace("\"", ""))
                            {
                                case "btime":
                                    _searchSql += string.Format(" AND convert(char(10),APPLYTIME,120) >= '{0}' ", SqlEscape(mItem[1].Replace("\"", "")));
                                    break;
                                case "etime":
                                    _searchSql += string.Format(" AND convert(char(10),APPLYTIME,120) <= '{0}' ", SqlEscape(mItem[1].Replace("\"", "")));
                                    break;
                                case "cus":
                                    _searchSql += string.Format(" AND CUSTOMERNAME LIKE  '%{0}%' ", SqlEscape(mItem[1].Replace("\"", "")));
                                    break;
                                case "no":
                                    _searchSql += string.Format(" AND BILLNO LIKE '%{0}%'", SqlEscape(mItem[1].Replace("\"", "")));
                                    break;
                            }
                        }
                    }

                    _strSql += _searchSql;
                }
            }
            #endregion

            int _total = int.Parse(ChequeBooksDA.GetExcuteSql(_strSql).Tables[0].Rows[0][0].ToString());
            return _total;

        }
        /// <summary>
        /// 获取支票本列表
        /// </summary>
        /// <returns></returns>
        private string GetChequeBookList()
        {
            DataTable _dt = new DataTable();

            string _strTOP = "";
            string _strNotIn = "";
            string _searchSql = "";
            string sqlCommand = "";
            #region 处理查询条件
            if (strSearch != null)
            {
                if (!strSearch.Trim().Equals(""))
                {
                    string _items = strSearch;
                    _items = _items.Replace("{", "");
                    _items = _items.Replace("}", "");
                    _items = _items.Replace("[", "");
                    _items = _items.Replace("]", "");

                    foreach (string _item in _items.Split(','))
                    {
                        string[] mItem = _item.Split(':');

                        if (!mItem[1].Replace("\"", "").Trim().Equals(""))
                        {
                            switch (mItem[0].Replace("\"", ""))
                            {
                                case "btime":
                                    _searchSql += string.Format(" AND convert(char(10),A.APPLYTIME,120) >= '{0}' ", SqlEscape(mItem[1].Replace("\"", "")));
                                    break;
                                case "etime":
                                    _searchSql += string.Format(" AND convert(char(10),A.APPLYTIME,120) <= '{0}' ", SqlEscape(mItem[1].Replace("\"", "")));
                                    break;
                                case "cus":
                                    _searchSql += string.Format(" AND A.CUSTOMERNAME LIKE  '%{0}%' ", SqlEscape(mItem[1].Replace("\"", "")));
                                    break;
                                case "no":
                                    _searchSql += string.Format(" AND A.BILLNO LIKE '%{0}%'", SqlEscape(mItem[1].Replace("\"", "")));
                                    break;
                            }
                        }
                    }
                }
            }
            #endregion

            // Paging applies only when both page and size are above zero; otherwise the whole
            // filtered list is returned, newest first.
            if (iCurrentPage > 0 && iShowPage > 0)
            {
                // Page 1 simply takes the first iShowPage rows, newest CREATETIME first.
                if (iCurrentPage == 1)
                {
                    sqlCommand = string.Format
(@" SELECT {0} A.GID,A.NAME,A.DESCRIPTION,A.CHEQUECODE,A.CHEQUENUMSTART,A.CHEQUENUMEND,A.CHEQUETOTAL,CASE WHEN A.ISLOCK = 1 THEN 1 ELSE 0 END as ISLOCK, CASE WHEN A.ISDELETE = 1 THEN 1 ELSE 0 END as ISDELETE,B.SHOWNAME,A.CREATETIME,A.CURRENCY 
 FROM ch_fee_chequebooks as A INNER JOIN [user] as B ON A.CREATEUSER = B.GID 
 WHERE 1>0 {1} ORDER BY A.CREATETIME DESC ", "top " + iShowPage.ToString() , _searchSql );
                }
                else
                {
                    // Later pages leave out the GIDs of all earlier pages with NOT IN: page 3 with
                    // 20 rows per page excludes the top 40 and takes the next top 20, which are
                    // rows 41 to 60. The subquery and the outer query must keep the same filter
                    // and order, or rows repeat or go missing between pages.
                    _strNotIn = "top " + (iShowPage*(iCurrentPage-1)).ToString();
                    _strTOP = "top " + iShowPage.ToString();

                    sqlCommand = string.Format
(@" SELECT {0} A.GID,A.NAME,A.DESCRIPTION,A.CHEQUECODE,A.CHEQUENUMSTART,A.CHEQUENUMEND,A.CHEQUETOTAL,CASE WHEN A.ISLOCK = 1 THEN 1 ELSE 0 END as ISLOCK, CASE WHEN A.ISDELETE = 1 THEN 1 ELSE 0 END as ISDELETE,B.SHOWNAME,A.CREATETIME,A.CURRENCY 
 FROM ch_fee_chequebooks as A INNER JOIN [user] as B ON A.CREATEUSER = B.GID
 WHERE A.GID NOT IN 
 (SELECT {1} GID FROM ch_fee_chequebooks as A
  WHERE 1>0 {2} ORDER BY CREATETIME DESC ) {2} ORDER BY A.CREATETIME DESC ", _strTOP, _strNotIn, _searchSql);
                }
            }
            else
            {
                sqlCommand = @" SELECT A.GID,A.NAME,A.DESCRIPTION,A.CHEQUECODE,A.CHEQUENUMSTART,A.CHEQUENUMEND,A.CHEQUETOTAL,CASE WHEN A.ISLOCK = 1 THEN 1 ELSE 0 END as ISLOCK, CASE WHEN A.ISDELETE = 1 THEN 1 ELSE 0 END as ISDELETE,B.SHOWNAME,A.CREATETIME,A.CURRENCY 
 FROM ch_fee_chequebooks as A INNER JOIN [user] as B ON A.CREATEUSER = B.GID
 WHERE 1>0 " + _searchSql + " ORDER BY A.CREATETIME DESC ";
            }

            // The column order in the SELECT sets the grid's column order: column 0, the GID,
            // becomes the row id and the other columns become data cells.
            _dt = ChequeBooksDA.GetExcuteSql(sqlCommand).Tables[0];

            System.Text.StringBuilder strJSONBuild = new System.Text.StringBuilder();
            strJSONBuild.Append("{");
            strJSONBuild.Append("rows:[");
            for (int i = 0; i < _dt.Rows.Count; i++)
            {
                // Builds the grid JSON by hand, with rows, id and data left unquoted, for example
                // {rows:[{id:"g1",data:["0","Book A",...]}]}; commas go only between items, so an
                // empty table gives {rows:[]}.
                strJSONBuild.Append("{id:\"" + _dt.Rows[i][0].ToString() + "\",");
                strJSONBuild.Append("data:[");
                // Every row starts with a constant "0" cell before the table's own columns, so
                // data holds one more cell than the columns after the GID.
                strJSONBuild.Append("\"0\",");
                for (int j = 1; j < _dt.Columns.Count; j++)
                {
                    if (j == _dt.Columns.Count - 1)
                    {
                        // Each value is HTML-encoded first and then escaped for a JavaScript
                        // string, so quotes and backslashes from the database are escaped inside
                        // the JSON string.
                        strJSONBuild.Append("\"" + HttpUtility.JavaScriptStringEncode(HttpUtility.HtmlEncode(_dt.Rows[i][j].ToString())) + "\"");
                    }
                    else
                    {
                        strJSONBuild.Append("\"" + HttpUtility.JavaScriptStringEncode(HttpUtility.HtmlEncode(_dt.Rows[i][j].ToString())) + "\",");
                    }
                }
                if (i == _dt.Rows.Count - 1)
                {
                    strJSONBuild.Append("]}");
                }
                else
                {
                    strJSONBuild.Append("]},");
                }
            }
            strJSONBuild.Append("]");
            strJSONBuild.Append("}");

            return strJSONBuild.ToString();
        }
        /// <summary>
        /// 获取某个支票本的支票列表
        /// </summary>
        /// <returns></returns>
        private string GetChequeBookItemList()
        {
            DataTable _dt = new DataTable();

            string _strTOP = "";
            string _strNotIn = "";
            string _searchSql = "";
            #region 处理查询条件
            if (strSearch != null)
            {
                if (!strSearch.Trim().Equals(""))
                {
                    string _items = strSearch;
                    _items = _items.Replace("{", "");
                    _items = _items.Replace("}", "");
                    _items = _items.Replace("[", "");
                    _items = _items.Replace("]", "");

                    foreach (string _item in _items.Split(','))
                    {
                        string[] mItem = _item.Split(':');

                        if (!mItem[1].Replace("\"", "").Trim().Equals(""))
                        {
                            switch (mItem[0].Replace("\"", ""))
                            {
                                case "btime":
                                    _searchSql += string.Format(" AND convert(char(10),A.APPLYTIME,120) >= '{0}' ", SqlEscape(mItem[1].Replace("\"", "")));
                                    break;
                                case "etime":
                                    _searchSql += string.Format(" AND convert(char(10),A.APPLYTIME,120) <= '{0}' ", SqlEscape(mItem[1].Replace("\"", "")));
                                    break;
                                case "cus":
                                    _searchSql += string.Format(" AND A.CUSTOMERNAME LIKE  '%{0}%' ", SqlEscape(mItem[1].Replace("\"", "")));
                                    break;
                                case "no":
                                    _searchSql += string.Format(" AND A.BILLNO LIKE '%{0}%'", SqlEscape(mItem[1].Replace("\"", "")));
                                    break;
                            }
                        }
                    }
                }
            }
            #endregion
            string sqlCommand = "";
            // Uses the same paging scheme as the book list, but ordered by ChequeNUM ascending and
            // always limited to the requested book.
            if (iCurrentPage > 0 && iShowPage > 0)
            {
                if (iCurrentPage == 1)
                {
                    sqlCommand = string.Format
(@" SELECT {0} A.GID, A.ChequeNUM,CASE WHEN A.ISLOCK = 1 THEN 1 ELSE 0 END as ISLOCK, CASE WHEN A.ISDELETE = 1 THEN 1 ELSE 0 END as ISDELETE,CASE WHEN A.ISMAKEOUT = 1 THEN 1 ELSE 0 END as ISMAKEOUT,B.SHOWNAME,A.CREATETIME,A.MAKEOUTTIME,A.MAKEOUTUSER 
 FROM ch_fee_Chequeitems as A INNER JOIN [user] as B ON A.CREATEUSER = B.GID 
 WHERE BOOKID = '" + SqlEscape(strBookID) + @"' {1} ORDER BY A.ChequeNUM ASC ", "top " + iShowPage.ToString(), _searchSql);
                }
                else
                {
                    // The BOOKID test appears in both the subquery and the outer query, so the
                    // skipped rows and the returned rows come from the same book.
                    _strNotIn = "top " + (iShowPage * (iCurrentPage - 1)).ToString();
                    _strTOP = "top " + iShowPage.ToString();

                    sqlCommand = string.Format
(@" SELECT {0} A.GID, A.ChequeNUM,CASE WHEN A.ISLOCK = 1 THEN 1 ELSE 0 END as ISLOCK, CASE WHEN A.ISDELETE = 1 THEN 1 ELSE 0 END as ISDELETE,CASE WHEN A.ISMAKEOUT = 1 THEN 1 ELSE 0 END as ISMAKEOUT,B.SHOWNAME,A.CREATETIME,A.MAKEOUTTIME,A.MAKEOUTUSER
 FROM ch_fee_Chequeitems as A INNER JOIN [user] as B ON A.CREATEUSER = B.GID
 WHERE A.GID NOT IN 
 (SELECT {1} GID FROM ch_fee_Chequeitems as A
  WHERE BOOKID = '" + SqlEscape(strBookID) + @"' {2} ORDER BY A.ChequeNUM ASC ) AND BOOKID = '" + SqlEscape(strBookID) + @"' {2} ORDER BY A.ChequeNUM ASC ", _strTOP, _strNotIn, _searchSql);
                }
            }
            else
            {
                sqlCommand = @" SELECT A.GID, A.ChequeNUM,CASE WHEN A.ISLOCK = 1 THEN 1 ELSE 0 END as ISLOCK, CASE WHEN A.ISDELETE = 1 THEN 1 ELSE 0 END as ISDELETE,CASE WHEN A.ISMAKEOUT = 1 THEN 1 ELSE 0 END as ISMAKEOUT,B.SHOWNAME,A.CREATETIME,A.MAKEOUTTIME,A.MAKEOUTUSER
 FROM ch_fee_Chequeitems as A INNER JOIN [user] as B ON A.CREATEUSER = B.GID
 WHERE BOOKID = '" + SqlEscape(strBookID) + @"' " + _searchSql + " ORDER BY A.ChequeNUM ASC ";
            }

            _dt = ChequeBooksDA.GetExcuteSql(sqlCommand).Tables[0];

            System.Text.StringBuilder strJSONBuild = new System.Text.StringBuilder();
            strJSONBuild.Append("{");
            strJSONBuild.Append("rows:[");
            for (int i = 0; i < _dt.Rows.Count; i++)
            {
                // Builds the same grid JSON shape as GetChequeBookList, including the constant "0"
                // first cell.
                strJSONBuild.Append("{id:\"" + _dt.Rows[i][0].ToString() + "\",");
                strJSONBuild.Append("data:[");
                strJSONBuild.Append("\"0\",");
                for (int j = 1; j < _dt.Columns.Count; j++)
                {
                    if (j == _dt.Columns.Count - 1)
                    {
                        // Values here are written with ToString only; a DBNull MAKEOUTTIME or
                        // MAKEOUTUSER becomes an empty string.
                        strJSONBuild.Append("\"" + _dt.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        strJSONBuild.Append("\"" + _dt.Rows[i][j].ToString() + "\",");
                    }
                }
                if (i == _dt.Rows.Count - 1)
                {
                    strJSONBuild.Append("]}");
                }
                else
                {
                    strJSONBuild.Append("]},");
                }
            }
            strJSONBuild.Append("]");
            strJSONBuild.Append("}");

            return strJSONBuild.ToString();
        }

    }
}
