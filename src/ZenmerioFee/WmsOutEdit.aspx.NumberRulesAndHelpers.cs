using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CalbeRo.EntityDA;
using System.Text;
using System.Data;
using CalbeRo.Models;
using System.Text.RegularExpressions;
using CalbeRo.DataAccess;
using System.Data.SqlClient;

namespace CalbeRo.ZenmerioFee
{
    public partial class WmsOutEdit : System.Web.UI.Page
    {
        int ischangecust = 0;
        /// <summary>
        /// This field has the same name as its type. In an expression such as
        /// T_ALL_DA.GetAllSQL(...), C# binds the name to this instance, so every query below that
        /// takes no transaction runs through one data-access object per page instance.
        /// </summary>
        T_ALL_DA T_ALL_DA = new T_ALL_DA();
        /// <summary>
        /// UnicodeToGB declares a local UnicodeEncoding with the same name, which hides this field
        /// inside that method.
        /// </summary>
        System.Text.UnicodeEncoding unicode = new System.Text.UnicodeEncoding();

        IList<string> CustParent = new List<string>();

        /// <summary>
        /// Hand-split parser for the browser's rate rows, not a JSON reader. It keeps only the text
        /// between the first '[' and the first ']', splits rows on "},{" and fields on the ','
        /// before the next key, then at the first ':'. Any value holding a brace or bracket is cut
        /// apart. Parsed rows are appended to the list passed in, which is also returned.
        /// </summary>
        private IList<WmsRateDetailEntity> ResolverecvJSON_2(string tempJSON, IList<WmsRateDetailEntity> tempRateEntities)
        {
            // If the text has no '[' or no ']' after position 0, nothing is parsed and the list
            // comes back exactly as it was passed in.
            string tempStr = "";
            // When the first ']' comes before the first '[', the Substring length is negative and
            // it throws ArgumentOutOfRangeException. Only the first bracket pair is read, so any
            // text after the first ']' is ignored.
            if (tempJSON.IndexOf("[") >= 0 && tempJSON.IndexOf("]") > 0)
            {
                // Example: for [{"id":"a"},{"id":"b"}] this takes {"id":"a"},{"id":"b"}, which
                // becomes two rows once split on "},{".
                tempStr = tempJSON.Substring(tempJSON.IndexOf("[") + 1, tempJSON.IndexOf("]") - tempJSON.IndexOf("[") - 1);
                // For "[]" the inner text is empty, and RemoveEmptyEntries turns it into zero
                // rows, so no entity is added.
                string[] rows = tempStr.Split(new string[] { "},{" }, StringSplitOptions.RemoveEmptyEntries);
                if (rows.Length > 0)
                {
                    for (int i = 0; i < rows.Length; i++)
                    {
                        // Only the first row keeps a leading '{' and only the last keeps a
                        // trailing '}', so both are removed from every row.
                        rows[i] = rows[i].ToString().Replace("{", "");
                        rows[i] = rows[i].ToString().Replace("}", "");
                        // The comma split only happens before a quoted key followed by ':', so a
                        // comma inside a value survives. Example: "remark":"a,b","fprice":"3"
                        // gives two fields, "remark":"a,b" and "fprice":"3".
                        string[] fields = Regex.Split(rows[i], ",(?=\"[^\"]*\":)");
                        if (fields.Length > 0)
                        {
                            // A fresh entity is built for each row and added even when none of its
                            // keys is known. In that case only the audit users are filled.
                            WmsRateDetailEntity tempWmsRateDetailEntity = new WmsRateDetailEntity();
                            for (int j = 0; j < fields.Length; j++)
                            {
                                // The limit of 2 splits at the first ':' only, so colons inside
                                // the value stay. Example: "remark":"a:b" gives the key remark
                                // and, once quotes are removed, the value a:b.
                                string[] field = fields[j].Split(new char[] { ':' }, 2);
                                // Keys are matched after removing quotes, and unknown keys are
                                // ignored. A field with no ':' throws IndexOutOfRangeException on
                                // field[1] unless its key falls to the default case.
                                switch (field[0].Replace("\"", ""))
                                {
                                    case "id"://GID                                        
                                        // GID is trimmed here. CUSTOMERNAME, FEEUNIT and REMARK
                                        // are trimmed inside UnicodeToGB, while ASSOCIATEDNO keeps
                                        // any surrounding spaces.
                                        tempWmsRateDetailEntity.GID = field[1].ToString().Replace("\"", "").Trim();
                                        break;
                                    case "cus"://CUSTOMERNAME客户名称                                        
                                        tempWmsRateDetailEntity.CUSTOMERNAME = UnicodeToGB(field[1].ToString().Replace("\"", ""));
                                        break;
                                    case "fgrade"://FEEGRADE费率等级，级别                                        
                                        // int.Parse and decimal.Parse below throw FormatException
                                        // on an empty or non-numeric value, and that ends the
                                        // whole parse.
                                        tempWmsRateDetailEntity.FEEGRADE = int.Parse(field[1].ToString().Replace("\"", ""));
                                        break;
                                    case "feetype"://类型                                        
                                        // A quoted number such as "2" parses because every quote
                                        // is removed before int.Parse.
                                        tempWmsRateDetailEntity.FEETYPE = int.Parse(field[1].ToString().Replace("\"", ""));
                                        break;
                                    case "startbillingdate"://STARTBILLINGDATE账单开始日期                                        
                                        // An empty date is mapped to DateTime.MinValue
                                        // (0001-01-01) so DateTime.Parse does not throw.
                                        tempWmsRateDetailEntity.STARTBILLINGDATE = DateTime.Parse(field[1].ToString().Replace("\"", "") == "" ? "0001-01-01" : field[1].ToString().Replace("\"", ""));
                                        break;
                                    case "endbillingdate"://ENDBILLINGDATE账单结束日期                                        
                                        // DateTime.Parse uses the current culture, so the posted
                                        // date text must be in a form that culture accepts. Any
                                        // other non-empty text throws FormatException.
                                        tempWmsRateDetailEntity.ENDBILLINGDATE = DateTime.Parse(field[1].ToString().Replace("\"", "") == "" ? "0001-01-01" : field[1].ToString().Replace("\"", ""));
                                        break;
                                    case "fscale"://FEESCALE计算方式                                        
                                        tempWmsRateDetailEntity.FEESCALE = int.Parse(field[1].ToString().Replace("\"", ""));
                                        break;
                                    case "funit"://FEEUNIT费率单位                                        
                                        tempWmsRateDetailEntity.FEEUNIT = UnicodeToGB(field[1].ToString().Replace("\"", ""));
                                        break;
                                    case "fprice"://计费价格                                        
                                        // decimal.Parse also uses the current culture, so the
                                        // decimal separator in the posted price must match it.
                                        tempWmsRateDetailEntity.FEEPRICE = decimal.Parse(field[1].ToString().Replace("\"", ""));
                                        break;
                                    case "goodspfsl"://数量                                        
                                        tempWmsRateDetailEntity.GOODSPFSL = decimal.Parse(field[1].ToString().Replace("\"", ""));
                                        break;
                                    case "outfee"://总费用                                        
                                        // OUTFEE is stored as posted and is not recalculated here
                                        // from FEEPRICE and GOODSPFSL.
                                        tempWmsRateDetailEntity.OUTFEE = decimal.Parse(field[1].ToString().Replace("\"", ""));
                                        break;
                                    case "remark"://备注                                        
                                        tempWmsRateDetailEntity.REMARK = UnicodeToGB(field[1].ToString().Replace("\"", ""));
                                        break;
                                    case "associatedno"://关联产品编号                                        
                                        tempWmsRateDetailEntity.ASSOCIATEDNO = field[1].ToString().Replace("\"", "");
                                        break;
                                    default: break;
                                }
                            }
                            // The audit users are set after the field loop, so the browser cannot
                            // override them.
                            tempWmsRateDetailEntity.CREATEUSER = strUserID;
                            tempWmsRateDetailEntity.MODIFIEDUSER = strUserID;
                            tempRateEntities.Add(tempWmsRateDetailEntity);
                        }
                    }
                }
            }
            // The same list instance is returned, so callers see the appended rows through either
            // the return value or their own reference.
            return tempRateEntities;
        }

        /// <summary>
        /// 计算中心含小数保留
        /// </summary>
        /// <param name="value"></param>
        /// <param name="decimals"></param>
        /// <returns></returns>
        private decimal Round(decimal value, int decimals, string money)
        {
            // Both branches call Math.Round with MidpointRounding.AwayFromZero, so a midpoint
            // moves away from zero for either sign. Example with decimals=2: 2.345 gives 2.35 and
            // -2.345 gives -2.35, where the default banker's rounding would give 2.34 and -2.34.
            if (value < 0)
            {
                return Math.Round(value, decimals, MidpointRounding.AwayFromZero);
            }
            else
            {
                return (decimal)Math.Round(value, decimals, MidpointRounding.AwayFromZero);
            }
        }
        /// <summary>
        /// String-based rounding. It adds ±5 one digit past i decimals, then cuts the decimal text
        /// to i digits. Example with i=2: 1.234 becomes 1.239, which gives "1.23". 1.235 becomes
        /// 1.240, which gives "1.24".
        /// </summary>
        private decimal Round(decimal d, int i)
        {
            if (d >= 0)
            {
                // For i=2 the added amount is 5 * 10^-3 = 0.005. Math.Pow works in double, and
                // Convert.ToDecimal turns that into the decimal 0.005 before the addition.
                d = d + Convert.ToDecimal(5 * Math.Pow(10, -(i + 1)));
            }
            else
            {
                // Negative values move further from zero by the same amount. Example with i=2:
                // -1.235 becomes -1.240, which gives "-1.24".
                d = d + Convert.ToDecimal(-5 * Math.Pow(10, -(i + 1)));
            }
            // This depends on d.ToString() using '.' as the decimal point. Under a culture that
            // uses ',' there is no '.', so strs[1] throws.
            string str = d.ToString();
            //将小数点左、右边的小数分离            
            string[] strs = str.Split(new char[] { '.' });
            // IndexOfdian marks the first '.', which is where the kept fraction digits start for
            // the Substring below.
            int IndexOfdian = str.IndexOf('.');
            // The integer part, including any minus sign, is kept unchanged.
            string s1 = strs[0];
            // A whole-number result of the addition has no '.', so strs[1] throws. The Math.Pow
            // step adds fractional digits to the decimal, which normally prevents this.
            string s2 = strs[1];
            // The added amount has i+1 decimal places, so the sum's text normally has more than i
            // fraction digits and this branch does the cut. Example with i=2: 1.2 becomes 1.205,
            // whose fraction "205" is cut to "20", giving 1.20.
            if (s2.Length > i)
            {
                // The cut is taken from str rather than s2. It gives the same digits, since both
                // start right after the first '.'.
                s2 = str.Substring(IndexOfdian + 1, i);
            }
            // Rebuilding the text drops the extra digit. The returned decimal keeps exactly i
            // decimal places, such as 1.20 rather than 1.2, because decimal keeps trailing zeros
            // from parsed text.
            string s = s1 + "." + s2;
            // decimal.Parse uses the current culture, which must read '.' as the decimal point for
            // s to parse as built.
            d = decimal.Parse(s);
            return d;
        }

        private void Clearh()
        {
            // Sets each listed hidden input and txt_outbsno to an empty string. Every other
            // control on the page keeps its value.
            h_post_2.Value = "";
            h_associatedno.Value = "";
            h_opseaibsno.Value = "";
            h_bsno.Value = "";
            h_wmsoutbsno.Value = "";
            h_outgid.Value = "";
            h_outbsno.Value = "";
            txt_outbsno.Value = "";
            h_packnum.Value = "";
            h_goodspfsl.Value = "";
        }
        //解码Unicode转义文本
        public string UnicodeToGB(String text)
        {
            UnicodeEncoding unicode = new UnicodeEncoding();
            text = unicode.GetString(unicode.GetBytes(Regex.Unescape(text.Trim())));
            return text;
        }
        //解码Unicode编码文本
        public string UnicodeToGB_Old(string text)
        {
            System.Text.RegularExpressions.MatchCollection mc = System.Text.RegularExpressions.Regex.Matches(text, "([\\w]+)|(\\\\u([\\w]{4}))");
            if (mc != null && mc.Count > 0)
            {
                System.Text.StringBuilder sb = new StringBuilder(text.Length);
                foreach (System.Text.RegularExpressions.Match ma in mc)
                {
                    string v = ma.Value;
                    if (v.IndexOf("\\") >= 0)
                    {
                        string temp = v.Substring(2);
                        byte[] code = new byte[2];
                        int a = Convert.ToInt32(temp.Substring(0, 2), 16);
                        int b = Convert.ToInt32(temp.Substring(2), 16);
                        code[0] = (byte)b;
                        code[1] = (byte)a;
                        sb.Append(System.Text.Encoding.Unicode.GetString(code));
                    }
                    else
                    {
                        sb.Append(v);
                    }
                }
                return sb.ToString();
            }
            else
            {
                // When nothing matches, as with punctuation-only text, the input is returned
                // unchanged rather than as an empty string.
                return text;
            }
        }

        /// <summary>
        /// Unique document key made from the "WmsOut" prefix and a GUID with its dashes removed, 38
        /// characters in all.
        /// </summary>
        protected string getBSNO()
        {
            // Guid.ToString() gives the 36-character form with four dashes, and removing them
            // leaves 32 hex digits. No database read is made, so the key is not part of any
            // numbered sequence.
            string str = Guid.NewGuid().ToString();
            str = str.Replace("-", "");
            str = "WmsOut" + str;

            return str;
        }

        /// <summary>
        /// Builds the next number for a wms_out_detail column from a code_rule row with RULETYPE=3.
        /// Returns "" when the rule is missing or disabled. The format is BANKSHEAD + RULECONTENT
        /// (with 《COMPANY》 and 《DEPT》 filled in) + date part + zero-padded sequence.
        /// </summary>
        protected string getCodeRuleWmsOutDetail(string strRULENAME, string strfield)
        {
            string strDate = "";
            string strddd = "";
            string strCompany = "";
            string strDept = "";
            string strMAXNO = "";
            int intRULENOLENGTH = 0;
            int intMAXNO = 0;

            string strsql = "";
            // The rule name has its quotes doubled before it is placed in the SQL text.
            DataSet ds = T_ALL_DA.GetAllSQL("select *,getdate() DODATE  from code_rule where RULENAME='" + strRULENAME.Trim().Replace("'", "''") + "' and RULETYPE=3");
            if (ds != null)
            {
                // Only the first matching row is read below, so if several code_rule rows share a
                // name, the row order returned by the database decides which one applies.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    // A bit column prints as "True" or "False" through ToString, and every flag
                    // column is tested this way. A NULL prints as "" and counts as off.
                    if (ds.Tables[0].Rows[0]["ISSTARTUSING"].ToString().Trim().Equals("True"))
                    {
                        // Called only to set whether txt_outbsno can be edited. It reads code_rule
                        // again on its own.
                        getCodeRuleEnabled(strRULENAME, strfield);

                        // Both date modes read the database server's getdate(), not the client
                        // clock. An unmatched RULEDATE or RULEYEAR leaves the date part empty.
                        if (ds.Tables[0].Rows[0]["RULEDATE"].ToString().Trim().Equals("业务日期"))
                        {
                            if (ds.Tables[0].Rows[0]["DODATE"].ToString().Trim() == "")
                            {
                                return "";
                            }

                            // Convert.ToDateTime reads back the text that DataRow.ToString
                            // produced under the current culture, so the round trip stays within
                            // one culture.
                            DateTime DTDate = Convert.ToDateTime(ds.Tables[0].Rows[0]["DODATE"].ToString().Trim());
                            // When the count is cleared early, the date part includes the month,
                            // so the sequence restarts each month. Otherwise it restarts each
                            // year. Example for March 2024 with RULEYEAR 2: "2403".
                            if (ds.Tables[0].Rows[0]["ISCLEAREDINEARLY"].ToString().Trim().Equals("True"))
                            {
                                if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    strDate = DTDate.ToString("yyyy") + DTDate.ToString("MM");
                                }
                                else if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    strDate = DTDate.ToString("yy") + DTDate.ToString("MM");
                                }
                            }
                            else
                            {
                                if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    strDate = DTDate.ToString("yyyy");
                                }
                                else if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    strDate = DTDate.ToString("yy");
                                }
                            }
                        }
                        else if (ds.Tables[0].Rows[0]["RULEDATE"].ToString().Trim().Equals("自然月份"))
                        {
                            // This mode runs its own getdate() query instead of using DODATE. Both
                            // read the server clock, so for the same moment the date parts match.
                            DateTime DTDate = Convert.ToDateTime(T_ALL_DA.GetStrSQL("fwqdate", "select fwqdate=getdate()"));
                            if (ds.Tables[0].Rows[0]["ISCLEAREDINEARLY"].ToString().Trim().Equals("True"))
                            {
                                if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    strDate = DTDate.ToString("yyyy") + DTDate.ToString("MM");
                                }
                                else if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    strDate = DTDate.ToString("yy") + DTDate.ToString("MM");
                                }
                            }
                            else
                            {
                                if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    strDate = DTDate.ToString("yyyy");
                                }
                                else if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    strDate = DTDate.ToString("yy");
                                }
                            }
                        }

                        //公司简称
                        if (ds.Tables[0].Rows[0]["ISCOMPANY"].ToString().Trim().Equals("True"))
                        {
                            // strUserID goes into the SQL text without quote doubling, unlike the
                            // other values.
                            strCompany = T_ALL_DA.GetStrSQL("CODENAME", "select CODENAME from [company] where GID=(select top 1  COMPANYID from user_company where USERID='" + strUserID + "')");
                        }
                        //部门编码
                        if (ds.Tables[0].Rows[0]["ISDEPT"].ToString().Trim().Equals("True"))
                        {
                            // The company and department lookups both start from the first
                            // user_company row for strUserID, so both refer to the same company
                            // link.
                            strDept = T_ALL_DA.GetStrSQL("DEPTNO", "select DEPTNO from [sys_dept] where LINKID=(select top 1  COMPANYID from user_company where USERID='" + strUserID + "')");
                        }

                        strddd = ds.Tables[0].Rows[0]["RULECONTENT"].ToString().Trim();
                        // Example: RULECONTENT "CK《COMPANY》-《DEPT》" with CODENAME "SH" and DEPTNO
                        // "01" gives "CKSH-01". A placeholder that is absent leaves the text as it
                        // is.
                        strddd = strddd.Replace("《COMPANY》", strCompany);
                        strddd = strddd.Replace("《DEPT》", strDept);

                        if (ds.Tables[0].Rows[0]["RULENOLENGTH"].ToString().Trim() == "")
                        {
                            intRULENOLENGTH = 0;
                        }
                        else
                        {
                            // Int32.Parse throws FormatException on a non-numeric RULENOLENGTH,
                            // which ends the number build.
                            intRULENOLENGTH = Int32.Parse(ds.Tables[0].Rows[0]["RULENOLENGTH"].ToString().Trim());
                        }

                        // The prefix order is BANKSHEAD, then the filled RULECONTENT, then the
                        // date part. Despite its name, strsql holds the prefix text here, not a
                        // query.
                        strsql = strddd + strDate;
                        string ttt = T_ALL_DA.GetStrSQL("BANKSHEAD", "SELECT TOP 1 BANKSHEAD FROM company WHERE GID='" + strCompanyID.Trim().Replace("'", "''") + "'");
                        // BANKSHEAD comes from strCompanyID, while 《COMPANY》 comes from the user's
                        // company link, so the two can come from different company rows. Any '%'
                        // or '_' in the finished prefix acts as a LIKE wildcard in the lookup
                        // below.
                        strsql = ttt + strsql;

                        // The highest existing value with this prefix is found by length, then by
                        // string order, so longer numbers rank above shorter ones.
                        strMAXNO = T_ALL_DA.GetStrSQL(strfield, "select top 1 " + strfield + " from [wms_out_detail] where " + strfield + " like '" + strsql.Trim().Replace("'", "''") + "%' order by len(" + strfield + ") DESC, " + strfield + " DESC");
                        // Example of the length ordering: with CK079 and CK0710 both present under
                        // prefix CK07, the query returns CK0710 and the next sequence is 11. Plain
                        // string order would pick CK079 and give 10 again. When there is no match
                        // at all, the sequence starts at 1.
                        if (strMAXNO == "")
                        {
                            strMAXNO = "1";
                        }
                        else
                        {
                            // Replace removes every copy of the prefix, not only the leading one.
                            // A suffix that is not numeric makes Int32.Parse throw.
                            strMAXNO = strMAXNO.Replace(strsql.Trim(), "");
                            // Example: prefix CK07 and max CK070012 leave "0012", which parses to
                            // 12 and becomes 13.
                            intMAXNO = Int32.Parse(strMAXNO.Trim());
                            intMAXNO = intMAXNO + 1;
                            strMAXNO = intMAXNO.ToString();
                        }
                        //补齐定义的长度
                        for (int i = intRULENOLENGTH - strMAXNO.Length; i >= 1; i--)
                        {
                            strMAXNO = "0" + strMAXNO;
                        }

                        // Reading the max and adding 1 is not atomic, so two saves at the same
                        // time can produce the same number.
                        strsql = strsql + strMAXNO;
                        // Example result: prefix CK07 with sequence "0013" gives CK070013.
                        return strsql;
                    }
                }
            }
            return "";
        }

        /// <summary>
        /// Same rule logic as the detail version, but it scans wms_out and skips rows whose
        /// ISDELETE is set.
        /// </summary>
        protected string getCodeRuleWmsOut(string strRULENAME, string strfield)
        {
            string strDate = "";
            string strddd = "";
            string strCompany = "";
            string strDept = "";
            string strMAXNO = "";
            int intRULENOLENGTH = 0;
            int intMAXNO = 0;

            string strsql = "";
            // Reads the same code_rule row as the detail version, so a rule name builds the same
            // prefix for both tables. Only the final max lookup differs.
            DataSet ds = T_ALL_DA.GetAllSQL("select *,getdate() DODATE  from code_rule where RULENAME='" + strRULENAME.Trim().Replace("'", "''") + "' and RULETYPE=3");
            if (ds != null)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    if (ds.Tables[0].Rows[0]["ISSTARTUSING"].ToString().Trim().Equals("True"))
                    {
                        // As in the detail version, this call can enable or disable txt_outbsno
                        // when strfield is "BSNO".
                        getCodeRuleEnabled(strRULENAME, strfield);
                        // When RULEDATE matches neither value, strDate stays empty. The prefix
                        // then has no date part and the sequence keeps counting without
                        // restarting.
                        if (ds.Tables[0].Rows[0]["RULEDATE"].ToString().Trim().Equals("业务日期"))
                        {
                            if (ds.Tables[0].Rows[0]["DODATE"].ToString().Trim() == "")
                            {
                                return "";
                            }

                            // Only the year and, when the count is cleared early, the month of
                            // this date are used. The day is never used.
                            DateTime DTDate = Convert.ToDateTime(ds.Tables[0].Rows[0]["DODATE"].ToString().Trim());
                            if (ds.Tables[0].Rows[0]["ISCLEAREDINEARLY"].ToString().Trim().Equals("True"))
                            {
                                if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    strDate = DTDate.ToString("yyyy") + DTDate.ToString("MM");
                                }
                                else if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    strDate = DTDate.ToString("yy") + DTDate.ToString("MM");
                                }
                            }
                            else
                            {
                                if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    strDate = DTDate.ToString("yyyy");
                                }
                                else if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    strDate = DTDate.ToString("yy");
                                }
                            }
                        }
                        else if (ds.Tables[0].Rows[0]["RULEDATE"].ToString().Trim().Equals("自然月份"))
                        {
                            DateTime DTDate = Convert.ToDateTime(T_ALL_DA.GetStrSQL("fwqdate", "select fwqdate=getdate()"));
                            if (ds.Tables[0].Rows[0]["ISCLEAREDINEARLY"].ToString().Trim().Equals("True"))
                            {
                                if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    strDate = DTDate.ToString("yyyy") + DTDate.ToString("MM");
                                }
                                else if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    strDate = DTDate.ToString("yy") + DTDate.ToString("MM");
                                }
                            }
                            else
                            {
                                if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    strDate = DTDate.ToString("yyyy");
                                }
                                else if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    strDate = DTDate.ToString("yy");
                                }
                            }
                        }

                        //公司简称
                        if (ds.Tables[0].Rows[0]["ISCOMPANY"].ToString().Trim().Equals("True"))
                        {
                            // strUserID selects the company whose CODENAME fills 《COMPANY》. An
                            // empty lookup result removes the placeholder from the prefix.
                            strCompany = T_ALL_DA.GetStrSQL("CODENAME", "select CODENAME from [company] where GID=(select top 1  COMPANYID from user_company where USERID='" + strUserID + "')");
                        }
                        //部门编码
                        if (ds.Tables[0].Rows[0]["ISDEPT"].ToString().Trim().Equals("True"))
                        {
                            strDept = T_ALL_DA.GetStrSQL("DEPTNO", "select DEPTNO from [sys_dept] where LINKID=(select top 1  COMPANYID from user_company where USERID='" + strUserID + "')");
                        }

                        strddd = ds.Tables[0].Rows[0]["RULECONTENT"].ToString().Trim();
                        strddd = strddd.Replace("《COMPANY》", strCompany);
                        strddd = strddd.Replace("《DEPT》", strDept);

                        if (ds.Tables[0].Rows[0]["RULENOLENGTH"].ToString().Trim() == "")
                        {
                            intRULENOLENGTH = 0;
                        }
                        else
                        {
                            // RULENOLENGTH is parsed before the max lookup so the padding width is
                            // known when the sequence is built.
                            intRULENOLENGTH = Int32.Parse(ds.Tables[0].Rows[0]["RULENOLENGTH"].ToString().Trim());
                        }

                        strsql = strddd + strDate;
                        string ttt = T_ALL_DA.GetStrSQL("BANKSHEAD", "SELECT TOP 1 BANKSHEAD FROM company WHERE GID='" + strCompanyID.Trim().Replace("'", "''") + "'");
                        strsql = ttt + strsql;

                        // isnull(ISDELETE,0)=0 treats a NULL flag as not deleted, so those rows
                        // still count toward the max. Rows with ISDELETE set do not count.
                        strMAXNO = T_ALL_DA.GetStrSQL(strfield, "select top 1 " + strfield + " from [wms_out] where " + strfield + " like '" + strsql.Trim().Replace("'", "''") + "%' and isnull(ISDELETE,0)=0 order by len(" + strfield + ") DESC, " + strfield + " DESC");
                        if (strMAXNO == "")
                        {
                            strMAXNO = "1";
                        }
                        else
                        {
                            // Example: with prefix CK07, a max of CK0709 leaves "09", which parses
                            // to 9 and becomes 10.
                            strMAXNO = strMAXNO.Replace(strsql.Trim(), "");
                            intMAXNO = Int32.Parse(strMAXNO.Trim());
                            intMAXNO = intMAXNO + 1;
                            strMAXNO = intMAXNO.ToString();
                        }
                        //补齐定义的长度
                        for (int i = intRULENOLENGTH - strMAXNO.Length; i >= 1; i--)
                        {
                            strMAXNO = "0" + strMAXNO;
                        }

                        // The returned number is the full prefix followed by the padded sequence,
                        // the same shape as the detail version.
                        strsql = strsql + strMAXNO;
                        return strsql;
                    }
                }
            }
            return "";
        }

        /// <summary>
        /// 单据编号当前企业生成规则
        /// </summary>
        /// <param name="strRULENAME"></param>
        /// <param name="strfield"></param>
        protected void getCodeRuleEnabled(string strRULENAME, string strfield)
        {
            // Runs its own query on code_rule through T_ALL_DA, separate from the caller's read of
            // the same row.
            DataSet ds = T_ALL_DA.GetAllSQL("select * from code_rule where RULENAME='" + strRULENAME.Trim().Replace("'", "''") + "' and RULETYPE=3");
            if (ds != null)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    if (ds.Tables[0].Rows[0]["ISSTARTUSING"].ToString().Trim().Equals("True"))
                    {
                        // Only a strfield of "BSNO" touches txt_outbsno. Any other field name, a
                        // missing rule or a rule not in use leaves its Disabled state as it was.
                        if (strfield == "BSNO")
                        {
                            // ISALLOWEDITS "True" lets the user type over the number. Any other
                            // value, including NULL, disables the input.
                            if (ds.Tables[0].Rows[0]["ISALLOWEDITS"].ToString().Trim().Equals("True"))
                            {
                                txt_outbsno.Disabled = false;
                            }
                            else
                            {
                                txt_outbsno.Disabled = true;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same numbering as above, but the rule, company, department and max-BSNO reads use the
        /// given transaction with parameters. BANKSHEAD and the getdate() read still go outside it.
        /// </summary>
        protected string getCodeRuleWmsIn(string strRULENAME, string strfield, SqlTransaction trans)
        {
            string strDate = "";
            string strddd = "";
            string strCompany = "";
            string strDept = "";
            string strMAXNO = "";
            int intRULENOLENGTH = 0;
            int intMAXNO = 0;

            string strsql = "";
            // This empty DataSet is replaced by the query result two lines below.
            DataSet ds = new DataSet();
            SqlParameter paraRULENAME = new SqlParameter("@RULENAME", SqlDbType.VarChar, 100);
            // The rule name is bound as a VarChar(100) parameter and trimmed as in the other
            // versions, so no quote doubling is needed.
            paraRULENAME.Value = strRULENAME.Trim();
            strsql = "select *,getdate() DODATE from code_rule where RULENAME=@RULENAME and RULETYPE=3 ";
            // The query is given the caller's transaction, so it runs together with the other work
            // of that transaction.
            ds = SqlHelper.ExecuteQueryDataset(trans, CommandType.Text, strsql, paraRULENAME);
            if (ds != null)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    if (ds.Tables[0].Rows[0]["ISSTARTUSING"].ToString().Trim().Equals("True"))
                    {
                        // getCodeRuleEnabled reads code_rule through T_ALL_DA, outside the
                        // transaction passed in.
                        getCodeRuleEnabled(strRULENAME, strfield);

                        if (ds.Tables[0].Rows[0]["RULEDATE"].ToString().Trim().Equals("业务日期"))
                        {
                            if (ds.Tables[0].Rows[0]["DODATE"].ToString().Trim() == "")
                            {
                                return "";
                            }

                            DateTime DTDate = Convert.ToDateTime(ds.Tables[0].Rows[0]["DODATE"].ToString().Trim());
                            if (ds.Tables[0].Rows[0]["ISCLEAREDINEARLY"].ToString().Trim().Equals("True"))
                            {
                                if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    strDate = DTDate.ToString("yyyy") + DTDate.ToString("MM");
                                }
                                else if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    strDate = DTDate.ToString("yy") + DTDate.ToString("MM");
                                }
                            }
                            else
                            {
                                if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    strDate = DTDate.ToString("yyyy");
                                }
                                else if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    strDate = DTDate.ToString("yy");
                                }
                            }
                        }
                        else if (ds.Tables[0].Rows[0]["RULEDATE"].ToString().Trim().Equals("自然月份"))
                        {
                            // As in the other versions, this mode reads getdate() in a separate
                            // query, here through T_ALL_DA rather than the transaction.
                            DateTime DTDate = Convert.ToDateTime(T_ALL_DA.GetStrSQL("fwqdate", "select fwqdate=getdate()"));
                            if (ds.Tables[0].Rows[0]["ISCLEAREDINEARLY"].ToString().Trim().Equals("True"))
                            {
                                if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    strDate = DTDate.ToString("yyyy") + DTDate.ToString("MM");
                                }
                                else if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    strDate = DTDate.ToString("yy") + DTDate.ToString("MM");
                                }
                            }
                            else
                            {
                                if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    strDate = DTDate.ToString("yyyy");
                                }
                                else if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    strDate = DTDate.ToString("yy");
                                }
                            }
                        }

                        //公司简称
                        if (ds.Tables[0].Rows[0]["ISCOMPANY"].ToString().Trim().Equals("True"))
                        {
                            SqlParameter par_USERID = new SqlParameter("@USERID", SqlDbType.VarChar, 100);
                            // strUserID is bound as a parameter here rather than placed in the SQL
                            // text.
                            par_USERID.Value = strUserID;
                            strsql = "select CODENAME from [company] where GID=(select top 1  COMPANYID from user_company where USERID=@USERID)";
                            DataSet dsCompany = SqlHelper.ExecuteQueryDataset(trans, CommandType.Text, strsql, par_USERID);
                            // A user with no company row gets "". A DB null gives "" through
                            // ToString.
                            strCompany = dsCompany.Tables[0].Rows.Count == 0 || dsCompany.Tables[0].Rows[0]["CODENAME"].Equals(null) ? "" : dsCompany.Tables[0].Rows[0]["CODENAME"].ToString();
                        }
                        //部门编码
                        if (ds.Tables[0].Rows[0]["ISDEPT"].ToString().Trim().Equals("True"))
                        {
                            SqlParameter par_USERID = new SqlParameter("@USERID", SqlDbType.VarChar, 100);
                            par_USERID.Value = strUserID;
                            strsql = "select DEPTNO from [sys_dept] where LINKID=(select top 1  COMPANYID from user_company where USERID=@USERID)";
                            DataSet dsDept = SqlHelper.ExecuteQueryDataset(trans, CommandType.Text, strsql, par_USERID);
                            // As with the company, no row or a DB null gives an empty department
                            // code.
                            strDept = dsDept.Tables[0].Rows.Count == 0 || dsDept.Tables[0].Rows[0]["DEPTNO"].Equals(null) ? "" : dsDept.Tables[0].Rows[0]["DEPTNO"].ToString();
                        }

                        strddd = ds.Tables[0].Rows[0]["RULECONTENT"].ToString().Trim();
                        strddd = strddd.Replace("《COMPANY》", strCompany);
                        strddd = strddd.Replace("《DEPT》", strDept);

                        if (ds.Tables[0].Rows[0]["RULENOLENGTH"].ToString().Trim() == "")
                        {
                            intRULENOLENGTH = 0;
                        }
                        else
                        {
                            intRULENOLENGTH = Int32.Parse(ds.Tables[0].Rows[0]["RULENOLENGTH"].ToString().Trim());
                        }

                        strsql = strddd + strDate;
                        string ttt = T_ALL_DA.GetStrSQL("BANKSHEAD", "SELECT TOP 1 BANKSHEAD FROM company WHERE GID='" + strCompanyID.Trim().Replace("'", "''") + "'");
                        strsql = ttt + strsql;

                        SqlParameter par_BSNO = new SqlParameter("@BSNO", SqlDbType.VarChar, 100);
                        // The prefix is bound as @BSNO and '%' is appended in the SQL, so the LIKE
                        // pattern is built on the server.
                        par_BSNO.Value = strsql.Trim();
                        // Max is taken from wms_in rows where ISDELETE=0, so rows whose ISDELETE
                        // is NULL are skipped here as well.
                        string strBSNOSql = "select top 1 BSNO from [wms_in] where BSNO like @BSNO + '%' and ISDELETE=0 order by len(BSNO) DESC, BSNO DESC";
                        // ds now holds the max-BSNO result instead of the rule row. Every rule
                        // value, including RULENOLENGTH, was read above, so this reassignment must
                        // stay after those reads.
                        ds = SqlHelper.ExecuteQueryDataset(trans, CommandType.Text, strBSNOSql, par_BSNO);
                        // An empty result sets strMAXNO to "", which makes the sequence start at
                        // 1.
                        if (!ds.Equals(null) && !ds.Tables[0].Equals(null) && ds.Tables[0].Rows.Count > 0)
                        {
                            strMAXNO = ds.Tables[0].Rows[0]["BSNO"].Equals(null) ? "" : ds.Tables[0].Rows[0]["BSNO"].ToString();
                        }
                        else
                            strMAXNO = "";
                        if (strMAXNO == "")
                        {
                            strMAXNO = "1";
                        }
                        else
                        {
                            strMAXNO = strMAXNO.Replace(strsql.Trim(), "");
                            // Example: prefix CK07 and max CK070099 leave "0099", which parses to
                            // 99 and becomes 100.
                            intMAXNO = Int32.Parse(strMAXNO.Trim());
                            intMAXNO = intMAXNO + 1;
                            strMAXNO = intMAXNO.ToString();
                        }
                        //补齐定义的长度
                        for (int i = intRULENOLENGTH - strMAXNO.Length; i >= 1; i--)
                        {
                            // With RULENOLENGTH 4, 100 becomes "0100". A value already at or over
                            // that length gets no zeros.
                            strMAXNO = "0" + strMAXNO;
                        }

                        // The result joins the prefix and the padded sequence, for example
                        // CK070100.
                        strsql = strsql + strMAXNO;
                        return strsql;
                    }
                }
            }
            return "";
        }

        /// <summary>
        /// Same GUID scheme with the "WmsIn" prefix.
        /// </summary>
        protected string getBSNOWmsIn()
        {
            // "WmsIn" plus 32 hex digits gives 37 characters.
            string str = Guid.NewGuid().ToString();
            str = str.Replace("-", "");
            str = "WmsIn" + str;

            return str;
        }

        /// <summary>
        /// Same GUID scheme with the "Wms" prefix.
        /// </summary>
        protected string getWMSNO()
        {
            // "Wms" plus 32 hex digits gives 35 characters. The three GUID helpers give different
            // lengths, so their keys never equal one another.
            string str = Guid.NewGuid().ToString();
            str = str.Replace("-", "");
            str = "Wms" + str;

            return str;
        }
    }
}
