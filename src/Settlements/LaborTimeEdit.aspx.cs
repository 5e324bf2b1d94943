/*
 * Edits one receive-amount record of the current company, either a new entry (opened with
 * handle=add) or an existing one given by the id query value. Page_Load fills the form through
 * ReceiveAmountDA and locks it when DoAmount is above zero or the page is opened with op=verify.
 * When the client sets h_post to 1, the post goes to SaveReceiveAmount instead, which updates or
 * inserts. New records get a number from CreateSettleCode, built from the company's BANKSHEAD, the
 * user's initials from GetChineseSpell and getSpell, the server year-month and a four-digit
 * serial.
 */
using System;
using System.Data;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using CalbeRo.EntityDA;
using CalbeRo.Models;

namespace CalbeRo.Settlements
{
    public class ReceiveAmountEdit : System.Web.UI.Page
    {
        protected HtmlForm form1;
        protected HtmlGenericControl dvRecvAmountNoVal;
        protected HtmlSelect sel_customer;
        protected HtmlInputText txt_recvamount;
        protected HtmlSelect sel_currency;
        protected HtmlSelect sel_settletype;
        protected HtmlInputText txt_voucher;
        protected HtmlSelect sel_bank;
        protected HtmlSelect sel_account;
        protected HtmlGenericControl dvCreateUserVal;
        protected HtmlInputText txt_recvtime;
        protected HtmlInputText txt_name;
        protected HtmlSelect sel_verifycurrency;
        protected HtmlInputText txt_doamount;
        protected HtmlInputText txt_undoamount;
        protected HtmlTextArea txt_remark;
        protected HtmlInputButton btn_save;
        protected HtmlInputButton btn_cancel;
        protected HtmlInputHidden h_customer;
        protected HtmlInputHidden h_showname;
        protected HtmlInputHidden h_clientid;
        protected HtmlInputHidden h_compid;
        protected HtmlInputHidden h_bank;
        protected HtmlInputHidden h_account;
        protected HtmlInputHidden h_post;
        protected HtmlInputHidden h_recvamountid;
        protected HtmlInputHidden h_onlyread;
        protected HtmlInputHidden h_companyid;

        /// <summary>
        /// Request-scoped values from session and query string. strReceiveAmountID stays null for a
        /// new record, and that null is what makes SaveReceiveAmount insert rather than update.
        /// </summary>
        private string strCompanyID, strShowName, strDeptName, strUserID, strHandle, strReceiveAmountID, strOperateName;

        protected void Page_Load(object sender, EventArgs e)
        {
            // A missing USERID does not stop this page; strUserID then stays null, and that null
            // is written as creator or modifier.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString();
            }
            if (Session["SHOWNAME"] != null)
            {
                strShowName = Session["SHOWNAME"].ToString();
                h_showname.Value = strShowName;
            }
            if (Session["COMPANYID"] != null)
            {
                strCompanyID = Session["COMPANYID"].ToString();
                h_compid.Value = strCompanyID;
            }
            if (Session["DEPTNAME"] != null)
            {
                strDeptName = Session["DEPTNAME"].ToString();
            }

            if (Request.QueryString["handle"] != null)
            {
                // handle and op are trimmed and lower-cased so the comparisons below ignore case;
                // id is kept exactly as given.
                strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();
            }
            if (Request.QueryString["id"] != null)
            {
                strReceiveAmountID = Request.QueryString["id"].ToString();
            }
            if (Request.QueryString["op"] != null)
            {
                strOperateName = Request.QueryString["op"].ToString().Trim().ToLower();
            }
            if (this.strHandle != null)
            {
                if (strHandle == "add")
                {
                    ReceiveAmountDA rada = new ReceiveAmountDA();
                    dvCreateUserVal.InnerHtml = strShowName;

                    // The receive time defaults to the time returned by GetServerDateTime, in a
                    // format DateTime.Parse reads back on save.
                    txt_recvtime.Value = rada.GetServerDateTime().ToString("yyyy-MM-dd HH:mm:ss");
                }
            }
            // h_post equal to 1 marks a save post. In that case the record is not reloaded, so the
            // form keeps the posted values.
            if (h_post.Value.Trim().Equals("1"))
            {
                SaveReceiveAmount();
            }
            else
            {
                if (this.strReceiveAmountID != null)
                {
                    UserDA uda = new UserDA();
                    ReceiveAmountEntity rae = new ReceiveAmountEntity();
                    ReceiveAmountDA rada = new ReceiveAmountDA();

                    // A null result, or an entity with a null GID, leaves the form empty.
                    rae = rada.GetRecvAmountByGID(strReceiveAmountID);
                    if (rae != null)
                    {
                        if (rae.GID != null)
                        {
                            dvRecvAmountNoVal.InnerHtml = rae.NO;
                            txt_name.Value = rae.Description;
                            txt_recvamount.Value = rae.ReceiveAmount.ToString();
                            sel_currency.Value = rae.Currency;
                            h_clientid.Value = rae.ClientID;
                            sel_settletype.Value = rae.SettleType.ToString();
                            txt_voucher.Value = rae.VoucherNO;
                            h_bank.Value = rae.Bank;
                            h_account.Value = rae.Account;
                            txt_recvtime.Value = rae.CreateTime.ToString();
                            txt_doamount.Value = rae.DoAmount.ToString();
                            txt_remark.Value = rae.Remark;
                            h_companyid.Value = rae.CompanyID;

                            sel_verifycurrency.Value = rae.Currency;
                            // The outstanding amount is ReceiveAmount minus DoAmount; for example,
                            // 1000 received with 300 done shows 700.
                            txt_undoamount.Value = (rae.ReceiveAmount - rae.DoAmount).ToString();
                            sel_verifycurrency.Value = rae.Currency;
                            UserEntity user = uda.GetUserAllByID(rae.CreateUser);
                            dvCreateUserVal.InnerHtml = user.ShowName;


                            // The client's short name and GID come from the client record,
                            // replacing the ClientID written to h_clientid above.
                            CRMClientDA cde = new CRMClientDA();
                            CRMClientEntity cee = cde.GetCrmClientInfoByGID(rae.ClientID);
                            h_customer.Value = cee.ShortName;
                            h_clientid.Value = cee.GID;
                            // Once DoAmount is above zero, or when the page is opened with
                            // op=verify, the editable fields and the save button are disabled and
                            // h_onlyread is set to 1. SaveReceiveAmount also refuses updates while
                            // DoAmount is above zero, so the rule holds on the server as well.
                            if (rae.DoAmount > 0 || strOperateName == "verify")
                            {
                                txt_name.Disabled = true;
                                txt_recvamount.Disabled = true;
                                sel_currency.Disabled = true;
                                sel_settletype.Disabled = true;
                                txt_voucher.Disabled = true;
                                txt_remark.Disabled = true;
                                h_onlyread.Value = "1";
                                btn_save.Disabled = true;
                                txt_recvtime.Disabled = true;
                            }
                        }
                    }
                }
            }
        }

        private void SaveReceiveAmount()
        {
            ReceiveAmountEntity rae = new ReceiveAmountEntity();
            ReceiveAmountDA rada = new ReceiveAmountDA();
            // An id in h_recvamountid takes precedence over the query id. It is set after the
            // first successful insert, so saving again on the same page updates that record
            // instead of inserting another.
            if (h_recvamountid.Value.Trim() != "")
            {
                strReceiveAmountID = h_recvamountid.Value.Trim();
            }
            if (this.strReceiveAmountID != null)
            {
                ReceiveAmountEntity existing = rada.GetRecvAmountByGID(strReceiveAmountID);
                // The stored record must exist, belong to the session company and have DoAmount of
                // zero or less. Otherwise h_post is cleared and the method returns without saving
                // or showing a message.
                if (existing == null || existing.GID == null || existing.CompanyID != strCompanyID || existing.DoAmount > 0)
                {
                    this.h_post.Value = "";
                    return;
                }
                rae.GID = strReceiveAmountID;
                rae.Description = txt_name.Value.Trim();
                // An empty amount is stored as 0; any other text must parse as a decimal or
                // decimal.Parse throws, as int.Parse does for a non-numeric settle type below.
                rae.ReceiveAmount = txt_recvamount.Value.Trim().Equals("") ? 0 : decimal.Parse(txt_recvamount.Value.Trim());
                rae.ClientID = h_clientid.Value;
                rae.Currency = sel_currency.Value;
                rae.VoucherNO = txt_voucher.Value.Trim();
                rae.Bank = h_bank.Value.Trim();
                rae.Account = h_account.Value.Trim();
                rae.SettleType = int.Parse(sel_settletype.Value);
                rae.ModifiedUser = strUserID;
                rae.Remark = txt_remark.Value.Trim();
                // The company comes from the stored record, not the form, so an update never
                // changes which company owns the record.
                rae.CompanyID = existing.CompanyID;
                // The receive time is read from the raw posted form value and must be text that
                // DateTime.Parse accepts.
                rae.CreateTime = DateTime.Parse(Request.Form["txt_recvtime"].ToString().Trim());
                int i = rada.UpdateReceiveAmount(rae);

                // Only a return of exactly 1 counts as success and shows the notice; any other
                // count is silent. h_post is cleared either way so the next post is not a save.
                if (i == 1)
                {
                    h_recvamountid.Value = rae.GID;
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "notice", "<script>alert('保存成功！');</script>");
                }
                this.h_post.Value = "";
            }
            else
            {
                // A new GUID becomes the record key; the company comes from the session and the
                // creator from strUserID.
                rae.GID = System.Guid.NewGuid().ToString();
                rae.Description = txt_name.Value.Trim();
                rae.ReceiveAmount = txt_recvamount.Value.Trim().Equals("") ? 0 : decimal.Parse(txt_recvamount.Value.Trim());
                rae.ClientID = h_clientid.Value;
                rae.Currency = sel_currency.Value;
                rae.VoucherNO = txt_voucher.Value.Trim();
                rae.Bank = h_bank.Value.Trim();
                rae.Account = h_account.Value.Trim();
                rae.CompanyID = strCompanyID;
                rae.SettleType = int.Parse(sel_settletype.Value);
                rae.CreateUser = strUserID;
                rae.Remark = txt_remark.Value.Trim();
                rae.CreateTime = DateTime.Parse(Request.Form["txt_recvtime"].ToString().Trim());
                // The number is built from the initials of the logged-in user's display name;
                // CreateSettleCode describes its layout.
                rae.NO = CreateSettleCode(GetChineseSpell(this.strShowName));
                int i = rada.InsertReceiveAmount(rae);

                if (i == 1)
                {
                    h_recvamountid.Value = rae.GID;
                    dvRecvAmountNoVal.InnerHtml = rae.NO;
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "notice", "<script>alert('保存成功！');</script>");
                }
                this.h_post.Value = "";
            }
        }

        /// <summary>
        /// 转换为首字母
        /// </summary>
        /// <param name="strText">需要转换的字符</param>
        /// <returns>首字母</returns>
        private string GetChineseSpell(string strText)
        {
            // Builds the result one character at a time through getSpell, which returns exactly
            // one character each time, so the output is as long as the input. strText must not be
            // null.
            int len = strText.Length;
            string myStr = string.Empty;
            for (int i = 0; i < len; i++)
            {
                myStr += getSpell(strText.Substring(i, 1));
            }
            return myStr;
        }

        /// <summary>
        /// 返回每个汉字的首字母
        /// </summary>
        /// <param name="myChar">要转换的单个汉字</param>
        /// <returns>转换完成的首字母</returns>
        public static string getSpell(string myChar)
        {
            // The character is encoded with the system's default code page. If that gives a single
            // byte, the character is returned unchanged, as for a digit or a Latin letter.
            byte[] arrCN = Encoding.Default.GetBytes(myChar);
            if (arrCN.Length > 1)
            {
                int area = (short)arrCN[0];
                int pos = (short)arrCN[1];
                // The first two bytes form one number, high byte first. For example, bytes 200 and
                // 100 give 200*256+100 = 51300, which falls in the range starting at 50906 (index
                // 16) and returns the character with byte 65+16 = 81.
                int code = (area << 8) + pos;
                int[] areacode = { 45217, 45253, 45761, 46318, 46826, 47010, 47297, 47614, 48119, 48119, 49062, 49324, 49896, 50371, 50614, 50622, 50906, 51387, 51446, 52218, 52698, 52698, 52698, 52980, 53689, 54481 };
                for (int i = 0; i < 26; i++)
                {
                    // Index i covers codes from areacode[i] up to but not including the next
                    // entry. The last index has no next entry and uses 55290 as its upper bound.
                    int max = 55290;
                    if (i != 25) max = areacode[i + 1];
                    if (areacode[i] <= code && code < max)
                    {
                        return Encoding.Default.GetString(new byte[] { (byte)(65 + i) });
                    }
                }
                // A multi-byte character whose code is below the first bound, or at or above
                // 55290, yields an asterisk.
                return "*";
            }
            else return myChar;
        }

        /// <summary>
        /// 创建应收款单号
        /// </summary>
        /// <returns></returns>
        private string CreateSettleCode(string tempSpellName)
        {
            // The serial part is always num digits wide, padded with zeros on the left.
            int num = 4;//流水位
            string resultStr = "";
            T_ALL_DA tda = new T_ALL_DA();
            // Looks up BANKSHEAD for the session company; single quotes in the id are doubled
            // before it is placed inside the SQL string literal.
            string strBankShead = tda.GetStrSQL("BANKSHEAD", "SELECT TOP 1 BANKSHEAD FROM company WHERE GID='" + strCompanyID.Trim().Replace("'", "''") + "'");
            string tempHead = strBankShead + tempSpellName;
            ReceiveAmountDA rda = new ReceiveAmountDA();
            DateTime nowTime = rda.GetServerDateTime();
            string tempYearVal = nowTime.Year.ToString();
            // The month is padded to two digits (3 becomes 03) so the prefix has a fixed width.
            string tempMonthVal = nowTime.Month.ToString().Length < 2 ? "0" + nowTime.Month.ToString() : nowTime.Month.ToString();
            string tempYearMonth = tempYearVal + tempMonthVal;
            string bomHead = tempHead + tempYearMonth;
            // Picks the greatest existing number that starts with the same head and year-month.
            // Because the serial has a fixed width, descending text order gives the highest
            // serial, and a new month returns no row, so the serial restarts.
            string strSql = " SELECT TOP 1 NO FROM ch_fee_recvamount WHERE NO LIKE '" + (tempHead + tempYearMonth).Replace("'", "''") + "%' ORDER BY NO DESC";
            DataTable dt = rda.GetExcuteSql(strSql).Tables[0];
            // desNum starts as num integer zeros and is overwritten from the right with the digits
            // of the next serial; each entry's ToString is joined at the end.
            ArrayList desNum = new ArrayList();
            for (int i = 0; i < num; i++)
            {
                desNum.Add(0);
            }
            string lastStr = "";
            if (dt.Rows.Count > 0)
            {
                string lastTableNum = dt.Rows[0][0].ToString();             
                if (lastTableNum.IndexOf(bomHead) >= 0)   //单号已被占用
                {
                    // Strips the head and year-month, leaving only the serial text, for example
                    // 0041.
                    lastTableNum = lastTableNum.Substring(bomHead.Length, lastTableNum.Length - bomHead.Length);
                    if (lastTableNum.Length == num)
                    {
                        for (int i = 0; i < lastTableNum.Length; i++)
                        {
                            // Leading zeros are removed one at a time, and setting i to -1
                            // restarts the scan at the first character, so 0041 becomes 41.
                            if (lastTableNum[i].ToString().IndexOf("0") == 0)
                            {
                                lastTableNum = lastTableNum.Remove(i, 1);
                                i = -1;
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                }
                // The next serial is 41 + 1 = 42, written right-aligned into desNum to give 0, 0,
                // 4, 2.
                int num1 = int.Parse(lastTableNum);
                num1++;
                string resultStr1 = num1.ToString();
                int index = desNum.Count - 1;
                for (int i = resultStr1.Length - 1; i >= 0; --i)
                {
                    desNum[index] = resultStr1[i];
                    index--;
                }
            }
            else
            {
                // With no number yet for this head and month, the last slot becomes 1, giving
                // 0001.
                int num1 = int.Parse(desNum[desNum.Count - 1].ToString());
                desNum[desNum.Count - 1] = (num1 + 1).ToString();
            }

            for (int j = 0; j < desNum.Count; j++)
            {
                lastStr += desNum[j].ToString();
            }
            // The result is the BANKSHEAD text, then the initials, the six-digit year-month and
            // the four-digit serial.
            resultStr = tempHead + tempYearMonth + lastStr;
            return resultStr;
        }

    }
}
