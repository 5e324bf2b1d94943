/*
 * Builds business numbers for warehouse outbound and inbound records, and reads the profit figures
 * and fee rights for the page. The three rule-driven generators follow the same path. Each reads a
 * type-3 code_rule row by name and calls getCodeRuleEnabled, which sets whether txt_outbsno can be
 * edited. It then builds a prefix from the company's BANKSHEAD value, the rule content with
 * company and department codes filled in, and a year or year-month part. Last, it finds the
 * highest stored number with that prefix and appends the next sequence, zero-padded to the rule
 * length. Three GUID helpers give keys that need no lookup, and all database calls except the
 * inbound transaction queries go through the shared T_ALL_DA field.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using CalbeRo.EntityDA;
using System.Text;
using CalbeRo;
using CalbeRo.DataAccess;
using System.Web.Services;
using System.Web.Script.Serialization;
using System.Data.OleDb;
using System.Collections.Generic;
using CalbeRo.Authority;
using CalbeRo.Models;

namespace CalbeRo.ZenmerioFee
{
    public partial class WmsOutEditCBM : System.Web.UI.Page
    {
        /// <summary>
        /// Reads the 13 comma-separated profit values posted in gainContainer, in a fixed order.
        /// The first twelve parse as decimals and the thirteenth is the profit-rate text. Fewer
        /// parts cause an index exception, and non-numeric text makes decimal.Parse throw. An empty
        /// container returns a model with no values or users set.
        /// </summary>
        private CalbeRo.Models.FeeProfitEntity GetRequestProfit()
        {
            // The model is returned even when nothing was posted, so callers always get a non-null
            // entity. In that case its amounts keep whatever the entity's constructor gives them.
            CalbeRo.Models.FeeProfitEntity model = new CalbeRo.Models.FeeProfitEntity();
            // Trimming first means a container holding only spaces counts as empty. Both branches
            // are then skipped, and CreateUser and ModifiedUser are left unset.
            if (!this.gainContainer.Value.Trim().Equals(""))
            {
                // Splitting on plain commas gives positional fields. Example:
                // "10,0,0,5,0,0,10,5,5,0,0,5,50%" gives RMBDR 10, RMBCR 5, DRTTL 10, CRTTL 5,
                // TTLProfit 5 and ProfitRate "50%".
                string[] tempgain = this.gainContainer.Value.Trim().Split(',');
                // Only the first value decides between parsing the list and setting everything to
                // zero. Later empty values still go to decimal.Parse.
                if (!tempgain[0].ToString().Trim().Equals(""))
                {
                    // decimal.Parse follows the server's current culture, so the decimal separator
                    // in the posted text must match that culture.
                    model.RMBDR = decimal.Parse(tempgain[0].ToString().Trim());
                    model.USDDR = decimal.Parse(tempgain[1].ToString().Trim());
                    model.OTHERDR = decimal.Parse(tempgain[2].ToString().Trim());
                    model.RMBCR = decimal.Parse(tempgain[3].ToString().Trim());
                    model.USDCR = decimal.Parse(tempgain[4].ToString().Trim());
                    model.OTHERCR = decimal.Parse(tempgain[5].ToString().Trim());
                    // Debit and credit totals are stored as posted and are not summed here from
                    // the three currency values above. A change to one currency amount does not
                    // update them.
                    model.DRTTL = decimal.Parse(tempgain[6].ToString().Trim());
                    model.CRTTL = decimal.Parse(tempgain[7].ToString().Trim());
                    model.RMBProfit = decimal.Parse(tempgain[8].ToString().Trim());
                    model.USDProfit = decimal.Parse(tempgain[9].ToString().Trim());
                    model.OTHERProfit = decimal.Parse(tempgain[10].ToString().Trim());
                    // The total profit is likewise taken as posted and is not derived from the
                    // per-currency profit values.
                    model.TTLProfit = decimal.Parse(tempgain[11].ToString().Trim());
                    // The rate stays as text, so a trailing percent sign survives, which matches
                    // the "0%" form used in the zero branch.
                    model.ProfitRate = tempgain[12].ToString().Trim();
                    // Both audit users are stamped with strUserID in either branch, so the caller
                    // decides which of them a save keeps.
                    model.CreateUser = strUserID;
                    model.ModifiedUser = strUserID;
                }
                else
                {
                    //当金额都为空时，取默认值为0
                    model.RMBDR = 0;
                    // Every amount is set explicitly instead of relying on entity defaults, so an
                    // all-blank post still produces a complete zero record.
                    model.USDDR = 0;
                    model.OTHERDR = 0;
                    model.RMBCR = 0;
                    model.USDCR = 0;
                    model.OTHERCR = 0;
                    model.DRTTL = 0;
                    model.CRTTL = 0;
                    model.RMBProfit = 0;
                    model.USDProfit = 0;
                    model.OTHERProfit = 0;
                    model.TTLProfit = 0;
                    // The zero rate is written as the text "0%" so that it has the same shape as a
                    // posted rate.
                    model.ProfitRate = "0%";
                    model.CreateUser = strUserID;
                    model.ModifiedUser = strUserID;
                }
            }
            // The same instance is returned whether it was filled, zeroed or left untouched.
            return model;
        }

        /// <summary>
        /// tempFeeType 1 checks the receivable-fee module, and any other value checks the
        /// payable-fee module. The range check runs against the sea-import list module and the
        /// current business number. It returns true only when that check gives a positive result. A
        /// user with no rights on the fee module is refused.
        /// </summary>
        private bool ValidateUserFeeAuthority(int tempFeeType)
        {
            // kk stays 0 when the user has no rights on the fee module. CheckOperateRange is then
            // skipped and the method returns false.
            int kk = 0;
            // Both branches build tempManage for modSeaImportList. Only the fee module read into
            // tempAuthority differs between them.
            CalbeRo.Authority.UserAuthorityManage tempManage;
            // Only the exact value 1 selects the receivable module; 0, 2, negatives and every
            // other value take the payable branch.
            if (tempFeeType == 1)
            {
                tempManage = new CalbeRo.Authority.UserAuthorityManage(strUserID, "modSeaImportList");//验证模块操作权限
                CalbeRo.Authority.UserAuthorityManage tempAuthority = new CalbeRo.Authority.UserAuthorityManage(strUserID, "modZenmerioRecvFeeManagement");
                // AuthorityType.NULL is the marker for no rights on the module. Only a user with
                // some rights has the operating range checked.
                if (tempAuthority.OperateType != CalbeRo.Authority.AuthorityType.NULL)
                {
                    // The fee module's operate type is applied to ModuleType.OPSEAILIST, with the
                    // user's name, company, department and the current strSeaBSNO. The check
                    // therefore depends on those page fields being loaded before this call.
                    kk = tempManage.CheckOperateRange(CalbeRo.Authority.ModuleType.OPSEAILIST, tempAuthority.OperateType, strShowName, strCompanyID, strDeptName, strSeaBSNO, "", strUserID);
                }
            }
            else
            {
                // The payable branch repeats the receivable steps, and only the module name passed
                // for tempAuthority changes.
                tempManage = new CalbeRo.Authority.UserAuthorityManage(strUserID, "modSeaImportList");//验证模块操作权限
                CalbeRo.Authority.UserAuthorityManage tempAuthority = new CalbeRo.Authority.UserAuthorityManage(strUserID, "modZenmerioPayFeeManagement");
                if (tempAuthority.OperateType != CalbeRo.Authority.AuthorityType.NULL)
                {
                    // The arguments are identical to the receivable call, so both fee types are
                    // judged against the same sea-import record.
                    kk = tempManage.CheckOperateRange(CalbeRo.Authority.ModuleType.OPSEAILIST, tempAuthority.OperateType, strShowName, strCompanyID, strDeptName, strSeaBSNO, "", strUserID);
                }
            }
            // Only a positive result grants access; zero or a negative value from
            // CheckOperateRange refuses.
            if (kk > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

       

        /// <summary>
        /// A "WmsOut" prefix plus a 32-hex-digit GUID with the dashes removed gives a 38-character
        /// unique key that needs no database lookup.
        /// </summary>
        protected string getBSNO()
        {
            // The default GUID text has 36 characters, made of 32 lowercase hex digits and four
            // dashes.
            string strtext1 = System.Guid.NewGuid().ToString();
            strtext1 = strtext1.Replace("-", "");
            // The prefix keeps outbound keys apart from the "WmsIn" and "Wms" keys made by the
            // sibling helpers.
            strtext1 = "WmsOut" + strtext1;
            return strtext1;
        }

        /// <summary>
        /// 获取出货明细编号
        /// </summary>
        protected string getCodeRuleWmsOutDetail(string strRULENAME,string strfield)
        {
            // All parts start empty, so any flag that is off, or a date mode that matches nothing,
            // adds nothing to the number.
            string TempBase = "", TempCon = "", TempCompany = "", TempDept = "";
            // LENGTH 0 is the no-padding default, and TempCHR holds the parsed last sequence.
            int LENGTH = 0, TempCHR = 0;
            string str1 = "";
            DataSet ds = new DataSet();

            // Quotes in the rule name are doubled before the name goes into the text. RULETYPE=3
            // limits the lookup to this rule type, and DODATE adds the database clock as an extra
            // column.
            ds = T_ALL_DA.GetAllSQL("select *,getdate() DODATE  from code_rule where RULENAME='" + strRULENAME.Trim().Replace("'", "''") + "' and RULETYPE=3");
            // A null result, a missing rule or a rule that is not started all fall through to the
            // empty return at the end. getCodeRuleEnabled is then never called, so the textbox
            // keeps its current state.
            if (ds != null)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    // A bit column read through ToString gives "True" or "False", so the
                    // comparison uses that exact capitalised text.
                    if (ds.Tables[0].Rows[0]["ISSTARTUSING"].ToString().Trim().Equals("True"))
                    {
                        // Sets whether the number textbox can be edited before the number is
                        // built. This reads the same rule row again.
                        getCodeRuleEnabled(strRULENAME, strfield);
                        // RULEDATE selects the date source: "业务日期" uses DODATE from this query,
                        // and "自然月份" asks the server again.
                        if (ds.Tables[0].Rows[0]["RULEDATE"].ToString().Trim().Equals("业务日期"))
                        {
                            // DODATE comes from getdate() in the same query, so the rule row's own
                            // timestamp is used as the date here.
                            if (ds.Tables[0].Rows[0]["DODATE"].ToString().Trim() == "")
                            {
                                // An empty date text stops the build and returns no number at all,
                                // rather than a number without a date part.
                                return "";
                            }
                            // The date goes through its string form and back, so both the ToString
                            // and Convert.ToDateTime calls use the server's current culture.
                            DateTime time = System.Convert.ToDateTime(ds.Tables[0].Rows[0]["DODATE"].ToString().Trim());
                            // When ISCLEAREDINEARLY is true the base also carries the month, so
                            // the sequence restarts every month. Otherwise it restarts every year.
                            // Example: June 2024 with RULEYEAR "2" gives "2406" monthly or "24"
                            // yearly. A RULEYEAR other than "4" or "2" leaves the base empty.
                            if (ds.Tables[0].Rows[0]["ISCLEAREDINEARLY"].ToString().Trim().Equals("True"))
                            {
                                // RULEYEAR "4" selects a four-digit year and "2" a two-digit year;
                                // any other text leaves the base empty.
                                if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    // Example: March 2025 gives "202503".
                                    TempBase = time.ToString("yyyy") + time.ToString("MM");
                                }
                                else if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    // Example: March 2025 gives "2503".
                                    TempBase = time.ToString("yy") + time.ToString("MM");
                                }
                            }
                            else
                            {
                                // Without early clearing, the base holds only the year, so one
                                // sequence runs through the whole year.
                                if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    // Example: 2025 gives "2025".
                                    TempBase = time.ToString("yyyy");
                                }
                                else if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    // Example: 2025 gives "25".
                                    TempBase = time.ToString("yy");
                                }
                            }
                        }
                        else if (ds.Tables[0].Rows[0]["RULEDATE"].ToString().Trim().Equals("自然月份"))
                        {
                            // This branch reads the server date through a separate query, so it is
                            // outside the rule lookup.
                            DateTime time = System.Convert.ToDateTime(T_ALL_DA.GetStrSQL("fwqdate","select fwqdate=getdate()"));
                            // The formatting rules match the business-date branch, so the two
                            // modes differ only in where the date comes from.
                            if (ds.Tables[0].Rows[0]["ISCLEAREDINEARLY"].ToString().Trim().Equals("True"))
                            {
                                if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    TempBase = time.ToString("yyyy") + time.ToString("MM");
                                }
                                else if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    TempBase = time.ToString("yy") + time.ToString("MM");
                                }
                            }
                            else
                            {
                                if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    TempBase = time.ToString("yyyy");
                                }
                                else if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    TempBase = time.ToString("yy");
                                }
                            }
                        }
                        // ISCOMPANY fills 《COMPANY》 with the CODENAME of the company linked first
                        // to the current user in user_company. This can differ from strCompanyID,
                        // which chooses BANKSHEAD.
                        if (ds.Tables[0].Rows[0]["ISCOMPANY"].ToString().Trim().Equals("True"))
                        {
                            TempCompany = T_ALL_DA.GetStrSQL("CODENAME","select CODENAME from [company] where GID=(select top 1  COMPANYID from user_company where USERID='"+strUserID.Replace("'", "''")+"')");
                        }
                        // The department is the sys_dept row whose LINKID equals the user's linked
                        // company id, so DEPTNO is found through the company and not through a
                        // department of the user.
                        if (ds.Tables[0].Rows[0]["ISDEPT"].ToString().Trim().Equals("True"))
                        {
                            TempDept = T_ALL_DA.GetStrSQL("DEPTNO","select DEPTNO from [sys_dept] where LINKID=(select top 1  COMPANYID from user_company where USERID='"+strUserID.Replace("'", "''")+"')");
                        }
                        // Trimming keeps spaces around the rule content out of the number and out
                        // of the prefix match.
                        TempCon = ds.Tables[0].Rows[0]["RULECONTENT"].ToString().Trim();
                        // Fills the 《COMPANY》 and 《DEPT》 placeholders. When a flag is off, its
                        // value stays empty, so the placeholder is removed rather than left in the
                        // number.
                        TempCon = TempCon.Replace("《COMPANY》", TempCompany);
                        TempCon = TempCon.Replace("《DEPT》", TempDept);
                        // A blank length means no padding, and any non-numeric text makes
                        // int.Parse throw.
                        if (ds.Tables[0].Rows[0]["RULENOLENGTH"].ToString().Trim() == "")
                        {
                            LENGTH = 0;
                        }
                        else
                        {
                            LENGTH = int.Parse(ds.Tables[0].Rows[0]["RULENOLENGTH"].ToString().Trim());
                        }
                        // The prefix is the rule content first and then the date base. When
                        // RULEDATE matches neither branch, the base stays empty.
                        str1 = TempCon + TempBase;
                        //加公司缩写
                        string COMPANY_bsno = T_ALL_DA.GetStrSQL("BANKSHEAD", "SELECT TOP 1 BANKSHEAD FROM company WHERE GID='" + strCompanyID.Trim().Replace("'", "''") + "'");
                        // The BANKSHEAD value from the current company goes in front of everything
                        // else. Example: BANKSHEAD "SH", content "OUT", base "2405" and sequence
                        // "0007" give "SHOUT24050007".
                        str1 = COMPANY_bsno + str1;

                        // Finds the highest existing number that starts with the prefix. The
                        // column name in strfield is placed straight into the SQL text, and the
                        // ordering is by length, then by string, so longer numbers rank above
                        // shorter ones.
                        string tempfind = T_ALL_DA.GetStrSQL(strfield, "select top 1 " + strfield + " from [wms_out_detail] where " + strfield + " like '" + str1.Trim().Replace("'", "''") + "%' order by len(" + strfield + ") DESC, " + strfield + " DESC");
                        // An empty lookup result is treated as no earlier number with this prefix.
                        if (tempfind == "")
                        {
                            // No earlier number carries this prefix, so the sequence starts at 1.
                            // Because the prefix holds the year, or year and month, the count
                            // restarts whenever that period changes.
                            tempfind = "1";
                        }
                        else
                        {
                            // Strips the prefix to leave only the trailing sequence digits.
                            // Replace removes every occurrence of the prefix, not just the leading
                            // one, and int.Parse throws if what remains is not a plain integer.
                            tempfind = tempfind.Replace(str1.Trim(), "");
                            // Example: prefix "SHOUT2405" and last number "SHOUT24050041" leave
                            // "0041". That parses to 41, and the next sequence is 42.
                            TempCHR = int.Parse(tempfind.Trim());
                            TempCHR += 1;
                            // ToString drops leading zeros, so "42" is padded again in the loop
                            // below.
                            tempfind = TempCHR.ToString();
                        }
                        // Left-pads the sequence with zeros up to RULENOLENGTH; a number already
                        // at or past that length is left unpadded, and LENGTH 0 means no padding
                        // at all. Example: LENGTH 4 and next sequence "7" give "0007"; sequence
                        // "12345" stays "12345".
                        for (int i = LENGTH - tempfind.Length; i >= 1; i--)
                        {
                            tempfind = "0" + tempfind;
                        }
                        // Example: "SHOUT2405" plus "0042" gives "SHOUT24050042".
                        str1 = str1 + tempfind;
                        // Nothing is written here. The number is only computed from the rows
                        // stored at the moment of the lookup.
                        return str1;
                    }
                }
            }
            // An empty string tells the caller that no active rule produced a number.
            return "";
        }
        /// <summary>
        /// 获取出货总单编号
        /// </summary>
        protected string getCodeRuleWmsOut(string strRULENAME,string strfield)
        {
            // The build is the same as for detail numbers, but the last-number search runs against
            // wms_out and ignores deleted rows.
            string TempBase = "", TempCon = "", TempCompany = "", TempDept = "";
            int LENGTH = 0, TempCHR = 0;
            string str1 = "";
            DataSet ds = new DataSet();

            // This is the same rule lookup by quoted name and RULETYPE=3, with the database clock
            // added as DODATE.
            ds = T_ALL_DA.GetAllSQL("select *,getdate() DODATE  from code_rule where RULENAME='" + strRULENAME.Trim().Replace("'", "''") + "' and RULETYPE=3");
            if (ds != null)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    // An inactive rule returns an empty string and leaves the textbox state
                    // unchanged.
                    if (ds.Tables[0].Rows[0]["ISSTARTUSING"].ToString().Trim().Equals("True"))
                    {
                        // The textbox state is set before the number is built, so it is updated
                        // even if a later step throws.
                        getCodeRuleEnabled(strRULENAME, strfield);
                        // "业务日期" takes its date from DODATE in the rule query.
                        if (ds.Tables[0].Rows[0]["RULEDATE"].ToString().Trim().Equals("业务日期"))
                        {
                            if (ds.Tables[0].Rows[0]["DODATE"].ToString().Trim() == "")
                            {
                                return "";
                            }
                            // The date round-trips through text under the server's current
                            // culture.
                            DateTime time = System.Convert.ToDateTime(ds.Tables[0].Rows[0]["DODATE"].ToString().Trim());
                            // Early clearing adds the month to the base, which restarts the
                            // sequence every month.
                            if (ds.Tables[0].Rows[0]["ISCLEAREDINEARLY"].ToString().Trim().Equals("True"))
                            {
                                if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    TempBase = time.ToString("yyyy") + time.ToString("MM");
                                }
                                else if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    TempBase = time.ToString("yy") + time.ToString("MM");
                                }
                            }
                            else
                            {
                                if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    TempBase = time.ToString("yyyy");
                                }
                                else if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    TempBase = time.ToString("yy");
                                }
                            }
                        }
                        else if (ds.Tables[0].Rows[0]["RULEDATE"].ToString().Trim().Equals("自然月份"))
                        {
                            // "自然月份" gets the date from a separate server query.
                            DateTime time = System.Convert.ToDateTime(T_ALL_DA.GetStrSQL("fwqdate","select fwqdate=getdate()"));
                            if (ds.Tables[0].Rows[0]["ISCLEAREDINEARLY"].ToString().Trim().Equals("True"))
                            {
                                if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    TempBase = time.ToString("yyyy") + time.ToString("MM");
                                }
                                else if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    TempBase = time.ToString("yy") + time.ToString("MM");
                                }
                            }
                            else
                            {
                                if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    TempBase = time.ToString("yyyy");
                                }
                                else if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    TempBase = time.ToString("yy");
                                }
                            }
                        }
                        // ISCOMPANY fills 《COMPANY》 from the user's first linked company.
                        if (ds.Tables[0].Rows[0]["ISCOMPANY"].ToString().Trim().Equals("True"))
                        {
                            TempCompany = T_ALL_DA.GetStrSQL("CODENAME","select CODENAME from [company] where GID=(select top 1  COMPANYID from user_company where USERID='"+strUserID.Replace("'", "''")+"')");
                        }
                        // ISDEPT fills 《DEPT》 through that same linked company id.
                        if (ds.Tables[0].Rows[0]["ISDEPT"].ToString().Trim().Equals("True"))
                        {
                            TempDept = T_ALL_DA.GetStrSQL("DEPTNO","select DEPTNO from [sys_dept] where LINKID=(select top 1  COMPANYID from user_company where USERID='"+strUserID.Replace("'", "''")+"')");
                        }
                        TempCon = ds.Tables[0].Rows[0]["RULECONTENT"].ToString().Trim();
                        TempCon = TempCon.Replace("《COMPANY》", TempCompany);
                        TempCon = TempCon.Replace("《DEPT》", TempDept);
                        // A blank RULENOLENGTH gives LENGTH 0, which means no padding.
                        if (ds.Tables[0].Rows[0]["RULENOLENGTH"].ToString().Trim() == "")
                        {
                            LENGTH = 0;
                        }
                        else
                        {
                            LENGTH = int.Parse(ds.Tables[0].Rows[0]["RULENOLENGTH"].ToString().Trim());
                        }
                        // The rule content comes before the date base in the prefix.
                        str1 = TempCon + TempBase;
                        //加公司缩写
                        string COMPANY_bsno = T_ALL_DA.GetStrSQL("BANKSHEAD", "SELECT TOP 1 BANKSHEAD FROM company WHERE GID='" + strCompanyID.Trim().Replace("'", "''") + "'");
                        // BANKSHEAD comes from strCompanyID and leads the number, for example "SH"
                        // + "OUT2405" gives "SHOUT2405".
                        str1 = COMPANY_bsno + str1;

                        // isnull treats a NULL ISDELETE as not deleted.
                        string tempfind = T_ALL_DA.GetStrSQL(strfield, "select top 1 " + strfield + " from [wms_out] where " + strfield + " like '" + str1.Trim().Replace("'", "''") + "%' and isnull(ISDELETE,0)=0 order by len(" + strfield + ") DESC, " + strfield + " DESC");
                        // With no live row for the prefix, numbering starts at 1.
                        if (tempfind == "")
                        {
                            tempfind = "1";
                        }
                        else
                        {
                            // Example: last live number "SHOUT24050009" leaves "0009", and the
                            // next sequence is 10.
                            tempfind = tempfind.Replace(str1.Trim(), "");
                            TempCHR = int.Parse(tempfind.Trim());
                            TempCHR += 1;
                            tempfind = TempCHR.ToString();
                        }
                        // Example: LENGTH 4 and sequence "10" give "0010".
                        for (int i = LENGTH - tempfind.Length; i >= 1; i--)
                        {
                            tempfind = "0" + tempfind;
                        }
                        str1 = str1 + tempfind;
                        // A rule that matched returns prefix plus padded sequence.
                        return str1;
                    }
                }
            }
            return "";
        }

        /// <summary>
        /// 判断编号规则是否启用允许编辑
        /// </summary>
        protected void getCodeRuleEnabled(string strRULENAME,string strfield)
        {
            // This runs its own rule query outside any transaction, even when the calling builder
            // used one.
            DataSet ds = new DataSet();
            // The lookup is the same as in the builders, but without the DODATE column.
            ds = T_ALL_DA.GetAllSQL("select * from code_rule where RULENAME='" + strRULENAME.Trim().Replace("'", "''") + "' and RULETYPE=3");
            if (ds != null)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    // For an inactive rule the textbox is left as it is.
                    if (ds.Tables[0].Rows[0]["ISSTARTUSING"].ToString().Trim().Equals("True"))
                    {
                        // Only the field name "BSNO" affects txt_outbsno; any other field name
                        // makes this method do nothing.
                        if (strfield == "BSNO")
                        {
                            if (ds.Tables[0].Rows[0]["ISALLOWEDITS"].ToString().Trim().Equals("True"))
                            {
                                // When the rule allows edits, the user may overwrite the generated
                                // number.
                                this.txt_outbsno.Disabled = false;
                            }
                            else
                            {
                                // When the rule forbids edits, the generated number is shown
                                // read-only.
                                this.txt_outbsno.Disabled = true;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Inbound number built like the outbound ones. The rule, company, department and
        /// last-number lookups run on the given transaction. The date query for 自然月份 and the
        /// BANKSHEAD query do not use it.
        /// </summary>
        protected string getCodeRuleWmsIn(string strRULENAME, string strfield,SqlTransaction trans)
        {
            // tempsql1 is reused for each query in turn, and tempfind starts empty so a failed
            // lookup counts as no earlier number.
            string TempBase = "", TempCon = "", TempCompany = "", TempDept = "", tempsql1 = "", tempfind = "";
            int LENGTH = 0, TempCHR = 0;
            string str1 = "";
            DataSet ds = new DataSet();
            // The rule name goes in as a parameter, so it needs no quote doubling.
            SqlParameter paraRULENAME = new SqlParameter("@RULENAME",SqlDbType.VarChar,100);
            paraRULENAME.Value = strRULENAME.Trim();

            SqlParameter[] para = new SqlParameter[] { paraRULENAME };

           
            tempsql1 = "select *,getdate() DODATE from code_rule where RULENAME=@RULENAME and RULETYPE=3 ";
            // Running on trans lets the lookup see rows that the same transaction has already
            // written but not yet committed.
            ds = SqlHelper.ExecuteQueryDataset(trans, CommandType.Text, tempsql1, para);

            if (ds != null)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    if (ds.Tables[0].Rows[0]["ISSTARTUSING"].ToString().Trim().Equals("True"))
                    {
                        // The textbox check runs its own query outside trans.
                        getCodeRuleEnabled(strRULENAME, strfield);
                        if (ds.Tables[0].Rows[0]["RULEDATE"].ToString().Trim().Equals("业务日期"))
                        {
                            if (ds.Tables[0].Rows[0]["DODATE"].ToString().Trim() == "")
                            {
                                return "";
                            }
                            // The date round-trips through text under the server's current
                            // culture.
                            DateTime time = System.Convert.ToDateTime(ds.Tables[0].Rows[0]["DODATE"].ToString().Trim());
                            if (ds.Tables[0].Rows[0]["ISCLEAREDINEARLY"].ToString().Trim().Equals("True"))
                            {
                                if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    TempBase = time.ToString("yyyy") + time.ToString("MM");
                                }
                                else if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    TempBase = time.ToString("yy") + time.ToString("MM");
                                }
                            }
                            else
                            {
                                if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    TempBase = time.ToString("yyyy");
                                }
                                else if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    TempBase = time.ToString("yy");
                                }
                            }
                        }
                        else if (ds.Tables[0].Rows[0]["RULEDATE"].ToString().Trim().Equals("自然月份"))
                        {
                            // This date query runs outside trans on its own connection.
                            DateTime time = System.Convert.ToDateTime(T_ALL_DA.GetStrSQL("fwqdate", "select fwqdate=getdate()"));
                            if (ds.Tables[0].Rows[0]["ISCLEAREDINEARLY"].ToString().Trim().Equals("True"))
                            {
                                if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    TempBase = time.ToString("yyyy") + time.ToString("MM");
                                }
                                else if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    TempBase = time.ToString("yy") + time.ToString("MM");
                                }
                            }
                            else
                            {
                                if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    TempBase = time.ToString("yyyy");
                                }
                                else if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    TempBase = time.ToString("yy");
                                }
                            }
                        }
                        if (ds.Tables[0].Rows[0]["ISCOMPANY"].ToString().Trim().Equals("True"))
                        {
                            // The parameter holds the user id, even though the variable name says
                            // company.
                            SqlParameter paraCompanyId = new SqlParameter("@USERID", SqlDbType.VarChar, 100);
                            paraCompanyId.Value = strUserID;
                            tempsql1 = "select CODENAME from [company] where GID=(select top 1  COMPANYID from user_company where USERID=@USERID)";
                            // The company lookup runs on trans with the user id passed as a
                            // parameter.
                            DataSet dsCompany = SqlHelper.ExecuteQueryDataset(trans, CommandType.Text, tempsql1, new SqlParameter[] { paraCompanyId });
                            // A user with no company link gets an empty value. ToString never
                            // returns null, so this check always takes the value as it stands.
                            TempCompany = dsCompany.Tables[0].Rows.Count == 0 || dsCompany.Tables[0].Rows[0]["CODENAME"].ToString().Equals(null) ? "" : dsCompany.Tables[0].Rows[0]["CODENAME"].ToString();
                        }
                        if (ds.Tables[0].Rows[0]["ISDEPT"].ToString().Trim().Equals("True"))
                        {
                            SqlParameter paraCompanyId = new SqlParameter("@USERID", SqlDbType.VarChar, 100);
                            paraCompanyId.Value = strUserID;
                            tempsql1 = "select DEPTNO from [sys_dept] where LINKID=(select top 1  COMPANYID from user_company where USERID=@USERID)";
                            // The department lookup also runs on trans and goes through the user's
                            // linked company id.
                            DataSet dsDept = SqlHelper.ExecuteQueryDataset(trans, CommandType.Text, tempsql1, new SqlParameter[] { paraCompanyId });
                            TempDept = dsDept.Tables[0].Rows.Count == 0 || dsDept.Tables[0].Rows[0]["DEPTNO"].ToString().Equals(null) ? "" : dsDept.Tables[0].Rows[0]["DEPTNO"].ToString();
                        }
                        TempCon = ds.Tables[0].Rows[0]["RULECONTENT"].ToString().Trim();
                        TempCon = TempCon.Replace("《COMPANY》", TempCompany);
                        TempCon = TempCon.Replace("《DEPT》", TempDept);
                        if (ds.Tables[0].Rows[0]["RULENOLENGTH"].ToString().Trim() == "")
                        {
                            LENGTH = 0;
                        }
                        else
                        {
                            // int.Parse throws on a non-numeric RULENOLENGTH.
                            LENGTH = int.Parse(ds.Tables[0].Rows[0]["RULENOLENGTH"].ToString().Trim());
                        }
                        str1 = TempCon + TempBase;

                        //加公司缩写
                        string COMPANY_bsno = T_ALL_DA.GetStrSQL("BANKSHEAD", "SELECT TOP 1 BANKSHEAD FROM company WHERE GID='" + strCompanyID.Trim().Replace("'", "''") + "'");
                        // BANKSHEAD is read outside trans through T_ALL_DA and leads the number.
                        str1 = COMPANY_bsno + str1;

                        // The search column is fixed to BSNO here; strfield only decides whether
                        // the textbox check applies.
                        SqlParameter paraBSNO = new SqlParameter("@BSNO",SqlDbType.VarChar,100);
                        paraBSNO.Value = str1.Trim();

                        // Only rows with ISDELETE = 0 count. Unlike the wms_out query, a NULL
                        // ISDELETE is left out here.
                        tempsql1 = "select top 1 BSNO from [wms_in] where BSNO like @BSNO + '%' and ISDELETE=0 order by len(BSNO) DESC, BSNO DESC";
                        // ds now holds the number lookup, so the rule row is no longer available
                        // after this point.
                        ds = SqlHelper.ExecuteQueryDataset(trans, CommandType.Text, tempsql1, new SqlParameter[]{paraBSNO});
                        // An empty result set is treated the same as no earlier number.
                        if (ds != null && ds.Tables[0] != null && ds.Tables[0].Rows.Count > 0)
                        {
                            tempfind = ds.Tables[0].Rows[0]["BSNO"].ToString().Equals(null) ? "" : ds.Tables[0].Rows[0]["BSNO"].ToString();
                        }
                        else
                        {
                            tempfind = "";
                        }
                        if (tempfind == "")
                        {
                            tempfind = "1";
                        }
                        else
                        {
                            // Example: prefix "SHIN2503" and last "SHIN25030120" leave "0120", and
                            // the next sequence is 121.
                            tempfind = tempfind.Replace(str1.Trim(), "");
                            TempCHR = int.Parse(tempfind.Trim());
                            TempCHR += 1;
                            tempfind = TempCHR.ToString();
                        }
                        // A sequence already at or past LENGTH gets no padding.
                        for (int i = LENGTH - tempfind.Length; i >= 1; i--)
                        {
                            tempfind = "0" + tempfind;
                        }
                        str1 = str1 + tempfind;
                        // The inbound number is returned; nothing is inserted here.
                        return str1;
                    }
                }
            }
            return "";

        }

        /// <summary>
        /// A "WmsIn" prefix plus 32 hex digits gives 37 characters.
        /// </summary>
        protected string getBSNOWmsIn()
        {
            // Removing the dashes leaves 32 hex digits after the prefix.
            string strtext1 = System.Guid.NewGuid().ToString();
            strtext1 = strtext1.Replace("-", "");
            strtext1 = "WmsIn" + strtext1;
            return strtext1;
        }
        /// <summary>
        /// A "Wms" prefix plus 32 hex digits gives 35 characters.
        /// </summary>
        protected string getWMSNO()
        {
            // The shorter "Wms" prefix keeps these keys apart from the outbound and inbound keys.
            string strtext1 = System.Guid.NewGuid().ToString();
            strtext1 = strtext1.Replace("-", "");
            strtext1 = "Wms" + strtext1;
            return strtext1;
        }

        #region 变量定义
        private int ischangecust = 0;
        private IList<string> CustParent = new List<string>();
        /// <summary>
        /// The field shares its type's name. Inside this class, calls written T_ALL_DA.GetAllSQL
        /// and T_ALL_DA.GetStrSQL go through this instance.
        /// </summary>
        private T_ALL_DA T_ALL_DA = new T_ALL_DA();
        /// <summary>
        /// UnicodeEncoding with no arguments is UTF-16 little-endian and emits a byte-order mark.
        /// </summary>
        private UnicodeEncoding unicode = new UnicodeEncoding();
        #endregion
    }
}
