/*
 * Loads one fee settlement into a web form and saves the form back, including prepayment transfers
 * applied against it. Page_Load reads the session and the "id" query value on every request and
 * seeds hidden flags only on the first request. When the posted h_enter flag is "1",
 * RecordSettleFee queues SQL statements and runs them as one batch through alDo. Otherwise
 * GetSettlementInfo refills the form from the stored record. Hidden fields carry state between
 * browser and server, and this code only ever sets h_enter to "0", never to "1".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CalbeRo.Models;
using System.Data;
using System.Collections;
using CalbeRo.EntityDA;
using System.Text;

namespace CalbeRo.Settlements
{
    public partial class SettlementEdit : System.Web.UI.Page
    {
        /// <summary>
        /// Settlement GID taken from the "id" query value; it stays null when that value is absent,
        /// and then no record is loaded.
        /// </summary>
        private string strSettlementID;
        /// <summary>
        /// Session values, null when their session key is missing; RecordSettleFee calls Trim on
        /// strUserID and strCompanyID when it inserts transfer rows, so both must be set by then.
        /// </summary>
        private string strUserID;
        private string strCompanyID;
        private string strShowName;
        private string strDeptName;

        #region 收费结算预付转折明细
        /// <summary>
        /// Holds the posted recvContainer_2 text only while RecordSettleFee parses it; it is
        /// emptied afterwards.
        /// </summary>
        private string recvJSON_2; //接受收费明细JSON参数
        #endregion

        /// <summary>
        /// Page fields live for one request, so session and query values are read again on every
        /// load, postbacks included.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString();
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

            // The ID is mirrored into h_settlementid because RecordSettleFee reads the settlement
            // ID from that hidden field, not from the query string.
            if (Request.QueryString["id"] != null)
            {
                strSettlementID = Request.QueryString["id"].ToString();
                h_settlementid.Value = strSettlementID;
            }

            //页面初始化
            if (!IsPostBack)
            {
                #region 预付转折

                T_ALL_DA da = new T_ALL_DA();
                // The company's ISADVANCE setting goes to a hidden field for the page's client
                // side; nothing on the server reads it back.
                h_ISADVANCE.Value = da.GetStrSQL("ISADVANCE", "select ISADVANCE from subcomp_seae_def where CORPID='" + SqlSafe(strCompanyID) + "'");

                #endregion
                // These defaults are written only on the first request, so later postbacks keep
                // whatever values the browser sends.
                h_isAccess.Value = "0";
                h_isSHOW.Value = "0";
                h_enter.Value = "0";
                h_feetype.Value = "1";//运费种类
                h_bb5.Value = "RMB";
            }

            // A save postback skips the load branch, so the posted form values are written as they
            // are and are not overwritten from the database first.
            if (h_enter.Value.Trim() == "1")
            {
                RecordSettleFee();
            }
            else
            {
                if (strSettlementID != null)
                {
                    // Runs on every request that is not a save, postbacks included, and replaces
                    // any edited field values with the stored ones.
                    GetSettlementInfo(strSettlementID);
                }
            }
        }
        private void GetSettlementInfo(string tempSettlementID)
        {
            FeeSettlementDA fsda = new FeeSettlementDA();
            // Uses the field strSettlementID rather than the parameter; Page_Load passes the same
            // value. It selects the distinct BSNO values of fee rows whose bill number contains
            // "DR" for this settlement, and maps BSSTATUS 1 to one label and every other value to
            // the second label.
            string strOpsql = " (SELECT BSNO,CASE WHEN BSSTATUS = 1 THEN '锁定' ELSE '未锁定' END as BSSTATUS,MBLNO,HBLNO,CUSTNO,INPUTBY,CREATETIME " +
                " FROM VW_Settlement WHERE BSNO IN (SELECT DISTINCT B.BSNO FROM ch_fee_settlement as A INNER JOIN ch_fee_do as B ON A.BILLNO = B.BILLNO WHERE A.GID = '" + SqlSafe(strSettlementID) + "' AND A.BILLNO LIKE '%DR%'))";
            DataTable dtOPInfo = new DataTable();
            dtOPInfo = fsda.GetExcuteSql(strOpsql).Tables[0];
            // Builds the text by hand. Two rows give
            // {opinfo:[{bsno:"A","bsstatus":...},{bsno:"B",...}]}, with bsno unquoted and every
            // other key quoted; no rows give {opinfo:[]}.
            StringBuilder strJson = new StringBuilder();
            strJson.Append("{");
            strJson.Append("opinfo:[");
            for (int i = 0; i < dtOPInfo.Rows.Count; i++)
            {
                // The separating comma is put in front of every row except the first, so the list
                // never ends with a trailing comma.
                if (i == 0)
                {
                    strJson.Append("{bsno:\"" + dtOPInfo.Rows[i][0].ToString() + "\",");
                }
                else
                {
                    strJson.Append(",{bsno:\"" + dtOPInfo.Rows[i][0].ToString() + "\",");
                }
                strJson.Append("\"bsstatus\":\"" + dtOPInfo.Rows[i][1].ToString() + "\",");
                strJson.Append("\"mblno\":\"" + dtOPInfo.Rows[i][2].ToString() + "\",");
                strJson.Append("\"hblno\":\"" + dtOPInfo.Rows[i][3].ToString() + "\",");
                strJson.Append("\"custno\":\"" + dtOPInfo.Rows[i][4].ToString() + "\",");
                strJson.Append("\"inputby\":\"" + dtOPInfo.Rows[i][5].ToString() + "\",");
                strJson.Append("\"ctime\":\"" + dtOPInfo.Rows[i][6].ToString() + "\"}");
            }
            strJson.Append("]");
            strJson.Append("}");
            h_opcache.Value = strJson.ToString();

            FeeSettlementEntity settlementEntity = new FeeSettlementDA().GetFeeSettlementByGID(tempSettlementID);
            // The lookup result is tested by its GID rather than for null, so a settlement that is
            // not found leaves every field below untouched.
            if (settlementEntity.GID != null)
            {
                txt_billno.Value = settlementEntity.BillNO;
                h_billno.Value = settlementEntity.BillNO;
                txt_customerName.Value = settlementEntity.CustomerName;
                // SettleMode values 1, 2 and 3 select one of three status labels; any other value
                // leaves txt_billstatus as it was.
                switch (settlementEntity.SettleMode)
                {
                    case 1:
                        txt_billstatus.Value = "锁定";
                        break;
                    case 2:
                        txt_billstatus.Value = "未锁定";
                        break;
                    case 3:
                        txt_billstatus.Value = "结算撤销";
                        break;
                }
                h_settletype.Value = settlementEntity.SettleType.ToString();
                txt_voucherno.Value = settlementEntity.VoucherNO;
                txt_rmb.Value = settlementEntity.AmountRMB.ToString();
                txt_usd.Value = settlementEntity.AmountUSD.ToString();
                txt_remark.Text = settlementEntity.Remark.ToString();

                // Five currency/rate/amount groups (bb, hl, je numbered 1 to 5) for the accounts,
                // prepay, AHSR, financial and advance amounts; RecordSettleFee reads them back in
                // the same pairing.
                ddl_bb1.Value = settlementEntity.ACCOUNTS_CURRENCY.ToString().Trim();
                txt_hl1.Value = settlementEntity.ACCOUNTS_RATE.ToString().Trim();
                txt_je1.Value = settlementEntity.ACCOUNTS_MONEY.ToString().Trim();

                ddl_bb2.Value = settlementEntity.PREPAY_CURRENCY.ToString().Trim();
                txt_hl2.Value = settlementEntity.PREPAY_RATE.ToString().Trim();
                txt_je2.Value = settlementEntity.PREPAY_MONEY.ToString().Trim();

                ddl_bb3.Value = settlementEntity.AHSR_CURRENCY.ToString().Trim();
                txt_hl3.Value = settlementEntity.AHSR_RATE.ToString().Trim();
                txt_je3.Value = settlementEntity.AHSR_MONEY.ToString().Trim();

                ddl_bb4.Value = settlementEntity.FINANCIAL_CURRENCY.ToString().Trim();
                txt_hl4.Value = settlementEntity.FINANCIAL_RATE.ToString().Trim();
                txt_je4.Value = settlementEntity.FINANCIAL_MONEY.ToString().Trim();

                ddl_bb5.Value = settlementEntity.ADVANCE_CURRENCY.ToString().Trim();
                // h_bb5 must also hold the advance currency, because RecordSettleFee takes that
                // currency from h_bb5 and not from ddl_bb5.
                h_bb5.Value = settlementEntity.ADVANCE_CURRENCY.ToString().Trim();
                txt_hl5.Value = settlementEntity.ADVANCE_RATE.ToString().Trim();
                txt_je5.Value = settlementEntity.ADVANCE_MONEY.ToString().Trim();

                // Hidden copies of the loaded amounts, kept apart from the editable je fields.
                h_je1.Value = settlementEntity.ACCOUNTS_MONEY.ToString().Trim();
                h_je2.Value = settlementEntity.PREPAY_MONEY.ToString().Trim();
                h_je3.Value = settlementEntity.AHSR_MONEY.ToString().Trim();
                h_je4.Value = settlementEntity.FINANCIAL_MONEY.ToString().Trim();
                h_je5.Value = settlementEntity.ADVANCE_MONEY.ToString().Trim();


                //发票号码
                T_ALL_DA all = new T_ALL_DA();
                // The invoice number comes from the fee referenced by one ch_fee_do row of this
                // bill number.
                txt_invoicenum.Value = all.GetStrSQL("INVOICENUM", "select top 1 INVOICENUM from ch_fee where gid in (select top 1 feeid from ch_fee_do where billno='" + SqlSafe(settlementEntity.BillNO.ToString().Trim()) + "')");
                //RMB账户

                AccountDA accountDA = new AccountDA();
                txt_rmbaccount.Value = "";
                // A blank account ID leaves the bank name empty. Otherwise the name is shown only
                // when the lookup returns an entity that has a GID.
                if (settlementEntity.AccountRMB.Trim() != "")
                {
                    AccountEntity accountEntity = new AccountEntity();
                    accountEntity = accountDA.GetAccountByID(settlementEntity.AccountRMB.Trim());
                    if (accountEntity != null)
                    {
                        if (accountEntity.GID != null)
                        {
                            txt_rmbaccount.Value = accountEntity.BANKNAME;
                        }
                    }
                }

                //USD账户
                txt_usdaccount.Value = "";
                if (settlementEntity.AccountUSD.Trim() != "")
                {
                    AccountEntity accountEntity = new AccountEntity();
                    accountEntity = accountDA.GetAccountByID(settlementEntity.AccountUSD.Trim());
                    if (accountEntity != null)
                    {
                        if (accountEntity.GID != null)
                        {
                            txt_usdaccount.Value = accountEntity.BANKNAME;
                        }
                    }
                }

                //审核人
                UserEntity userEntity = new UserEntity();
                UserDA userDA = new UserDA();
                // The reviewer's display name is filled only when the lookup finds the user;
                // otherwise txt_settleuser keeps its previous value.
                userEntity = userDA.GetUserSignByID(settlementEntity.SettleUser);
                if (userEntity.Gid != null)
                {
                    txt_settleuser.Value = userEntity.ShowName;
                }
                txt_settletime.Value = settlementEntity.SettleTime.ToString();
            }
        }
        /// <summary>
        /// Each step only adds a SQL string to List, and nothing runs until alDo at the end. A
        /// return before that point therefore writes nothing.
        /// </summary>
        private void RecordSettleFee()
        {
            #region 写入预付转折

            //0.获取原来的预付转折金额
            //1.清除原来预付转折金额
            //2.增加预付转折

            string sql = "";
            T_ALL_DA da = new T_ALL_DA();
            ArrayList List = new ArrayList();
            // The stored record is reloaded, so fee.PREPAY_MONEY holds the previously saved prepay
            // amount while txt_je2 holds the newly entered one.
            FeeSettlementEntity fee = new FeeSettlementDA().GetFeeSettlementByGID(h_settlementid.Value.Trim());

            // A blank field counts as 0; text that is not a number makes decimal.Parse throw, and
            // the save stops.
            decimal OLDdOAMOUNT2 = txt_je2.Value.Trim() == "" ? 0 : decimal.Parse(txt_je2.Value.Trim());
            // Runs only when the prepay amount changed, and then only if no live detail rows use
            // this bill number; otherwise the whole save is refused.
            if (fee.PREPAY_MONEY != OLDdOAMOUNT2)
            {
                //没有被使用
                sql = "select count(*) as nums from ch_fee_advance_payment_detail where BILLNO='" + SqlSafe(fee.BillNO.ToString()) + "' and (ISDELETE=0 or ISDELETE is null)";
                int LEN = int.Parse(da.GetStrSQL("nums", sql));
                if (LEN == 0)
                {
                    //update
                    if (OLDdOAMOUNT2 != 0)
                    {
                        // Moves the advance payment by the difference and marks it unfinished. For
                        // example, stored 100 and new 80 give DOAMOUNT=DOAMOUNT+(-20); the
                        // parentheses keep the negative sign valid SQL.
                        sql = "update [ch_fee_advance_payment] set DOAMOUNT=DOAMOUNT+(" + (OLDdOAMOUNT2 - fee.PREPAY_MONEY) + "),ISFINISH=0 where LINKGID='" + SqlSafe(fee.GID.ToString()) + "' and (ISDELETE=0 or ISDELETE is null)";
                        List.Add(sql);
                    }
                    else
                    {
                        //删除
                        sql = "delete from ch_fee_advance_payment where LINKGID='" + SqlSafe(fee.GID.ToString()) + "'";
                        // A new amount of zero removes the linked advance payment rows entirely,
                        // including rows already marked deleted, because this delete has no
                        // ISDELETE filter.
                        List.Add(sql);
                    }
                }
                else
                {
                    // Returns before alDo runs, so none of the queued statements execute.
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key2", "<script>alert('此“预收支资料”已使用，不允许操作！请先删除已使用的“预收支取用资料”！');</script>");
                    return;
                }
            }

            // When h_isAccess is "1", earlier transfers are undone and then rebuilt from the
            // posted rows. For example, an old detail row of 30 against payment P first subtracts
            // 30 from P's DOAMOUNT; the new rows then add their own amounts.
            if (h_isAccess.Value.Trim() == "1")
            {
                //原来已经预付转折的金额
                sql = "select * from ch_fee_advance_payment_detail where SETTLELINKGID='" + SqlSafe(fee.GID.ToString()) + "' and (ISDELETE=0 or ISDELETE is null)";
                DataSet DS = da.GetAllSQL(sql);

                if (DS != null)
                {
                    if (DS.Tables.Count > 0)
                    {
                        for (int j = 0; j < DS.Tables[0].Rows.Count; j++)
                        {
                            // The statements keep this order in List: reversals, then the detail
                            // delete, then the new rows. Each earlier transfer is therefore
                            // subtracted before the new amounts are added.
                            sql = "update [ch_fee_advance_payment] set DOAMOUNT=DOAMOUNT-" + DS.Tables[0].Rows[j]["DOAMOUNT"].ToString() + ",ISFINISH=0 where GID='" + SqlSafe(DS.Tables[0].Rows[j]["LINKGID"].ToString()) + "' and (ISDELETE=0 or ISDELETE is null)";
                            List.Add(sql);
                        }
                        // Has no ISDELETE filter, so detail rows already marked deleted are
                        // removed as well.
                        sql = "delete from ch_fee_advance_payment_detail where SETTLELINKGID='" + SqlSafe(fee.GID.ToString()) + "'";
                        List.Add(sql);
                    }
                }

                //新增
                #region 更新转折金额字段
                recvJSON_2 = "";
                recvJSON_2 = recvContainer_2.Value.Trim();
                if (!recvJSON_2.Trim().Equals(""))
                {
                    string[] strRowList;
                    // Expects one flat array of flat objects, such as
                    // {x:[{"GID":"g1","DOAMOUNT":"20"},{"GID":"g2","DOAMOUNT":"5"}]}. It takes the
                    // text between the first "[" and the first "]" and splits it into rows on
                    // "},{".
                    string tempstr = recvJSON_2.Substring(recvJSON_2.IndexOf("[") + 1, recvJSON_2.IndexOf("]") - recvJSON_2.IndexOf("[") - 1);
                    strRowList = tempstr.Split(new string[] { "},{" }, StringSplitOptions.RemoveEmptyEntries);
                    if (strRowList.Length > 0)
                    {
                        for (int i = 0; i < strRowList.Length; i++)
                        {
                            string GID = "";
                            string CUSTOMERNAME = "";
                            string BILLNO = "";
                            string CREATETIME = "";
                            string CURRENCY = "";
                            decimal AMOUNT = 0;
                            decimal DOAMOUNT2 = 0;
                            decimal DOAMOUNT = 0;
                            string ISFINISH = "";

                            string[] strCellList;
                            // Splitting on "},{" leaves a stray brace on the first and last rows;
                            // both kinds of brace are removed from every row before the row is
                            // split into cells.
                            strRowList[i] = strRowList[i].ToString().Replace("{", "");
                            strRowList[i] = strRowList[i].ToString().Replace("}", "");
                            //得到一行中的各个列
                            strCellList = System.Text.RegularExpressions.Regex.Split(strRowList[i], ",(?=(?:[^\"]*\"[^\"]*\")*[^\"]*$)");
                            // The regex splits only on commas followed by an even number of quote
                            // marks up to the row's end. For example, "CUSTOMERNAME":"A,
                            // B","DOAMOUNT":"5" becomes two cells, and the comma inside the quotes
                            // is kept.
                            if (strCellList.Length > 0)
                            {
                                for (int j = 0; j < strCellList.Length; j++)
                                {
                                    string[] strVauleList;
                                    //取得各个列的值
                                    strVauleList = strCellList[j].Split(':');

                                    // The key is the text before the first colon with quotes
                                    // removed, and the value is the text between the first and
                                    // second colon. Keys that match no case are ignored.
                                    switch (strVauleList[0].Replace("\"", ""))
                                    {
                                        case "GID":
                                            GID = strVauleList[1].ToString().Replace("\"", "").Trim();
                                            break;
                                        case "CUSTOMERNAME":
                                            System.Text.UnicodeEncoding converter1 = new System.Text.UnicodeEncoding();
                                            CUSTOMERNAME = converter1.GetString(converter1.GetBytes(System.Text.RegularExpressions.Regex.Unescape((strVauleList[1].ToString().Replace("\"", "").Trim()))));
                                            break;
                                        case "BILLNO":
                                            BILLNO = strVauleList[1].ToString().Replace("\"", "").Trim();
                                            break;
                                        case "CREATETIME":
                                            CREATETIME = strVauleList[1].ToString().Replace("\"", "").Trim();
                                            break;
                                        case "CURRENCY":
                                            CURRENCY = strVauleList[1].ToString().Replace("\"", "").Trim();
                                            break;
                                        case "AMOUNT":
                                            // Amounts must parse as decimals. A non-numeric amount
                                            // throws here, before alDo, so nothing is written.
                                            AMOUNT = decimal.Parse(strVauleList[1].ToString().Replace("\"", "").Trim());
                                            break;
                                        case "DOAMOUNT2":
                                            DOAMOUNT2 = decimal.Parse(strVauleList[1].ToString().Replace("\"", "").Trim());
                                            break;
                                        case "DOAMOUNT":
                                            DOAMOUNT = decimal.Parse(strVauleList[1].ToString().Replace("\"", "").Trim());
                                            break;
                                        case "ISFINISH":
                                            ISFINISH = strVauleList[1].ToString().Replace("\"", "").Trim();
                                            break;
                                    }
                                }
                                // Rows with a zero transfer amount or a blank advance payment GID
                                // are skipped; each remaining row increases that payment's
                                // DOAMOUNT and sets ISFINISH to the posted value.
                                if (DOAMOUNT != 0 && GID.Trim() != "")
                                {
                                    //update
                                    sql = "update [ch_fee_advance_payment] set DOAMOUNT=DOAMOUNT+" + DOAMOUNT + ",ISFINISH='" + SqlSafe(ISFINISH) + "' where GID='" + SqlSafe(GID) + "' and (ISDELETE=0 or ISDELETE is null)";
                                    List.Add(sql);

                                    //新增
                                    sql = "INSERT INTO [ch_fee_advance_payment_detail](GID,LINKGID,BILLNO,SETTLELINKGID,SETTLEBILLNO,FEETYPE,CUSTOMERNAME,CURRENCY,DOAMOUNT,SETTLEUSER,SETTLETIME,REMARK,ISDELETE,DELETEUSER,COMPANYID,VOUCHERNO) " +
                                    " values ('" + Guid.NewGuid().ToString() + "','" + SqlSafe(GID) + "','" + SqlSafe(BILLNO) + "','" + SqlSafe(fee.GID.ToString()) + "','" + SqlSafe(fee.BillNO.ToString()) + "',1,'" + SqlSafe(CUSTOMERNAME) + "','" + SqlSafe(CURRENCY) + "'," + DOAMOUNT + ",'" + SqlSafe(strUserID.Trim()) + "',getdate(),'',0,'','" + SqlSafe(strCompanyID.Trim()) + "','')";
                                    // Each detail row gets a new GUID and links the advance
                                    // payment GID to this settlement through SETTLELINKGID. That
                                    // link is what the reversal step matches on the next save.
                                    List.Add(sql);

                                }
                            }
                        }
                    }
                    // Emptying the container stops the same rows from being posted again when the
                    // page renders anew.
                    recvJSON_2 = "";
                    recvContainer_2.Value = "";
                }
                #endregion
            }

            //币别转换
            fee.ACCOUNTS_CURRENCY = ddl_bb1.Value.Trim();
            // Same rule for every rate and amount below: a blank field becomes 0, and a
            // non-numeric field throws before anything is written.
            fee.ACCOUNTS_RATE = txt_hl1.Value.Trim() == "" ? 0 : decimal.Parse(txt_hl1.Value.Trim());
            fee.ACCOUNTS_MONEY = txt_je1.Value.Trim() == "" ? 0 : decimal.Parse(txt_je1.Value.Trim());

            fee.PREPAY_CURRENCY = ddl_bb2.Value.Trim();
            fee.PREPAY_RATE = txt_hl2.Value.Trim() == "" ? 0 : decimal.Parse(txt_hl2.Value.Trim());
            fee.PREPAY_MONEY = txt_je2.Value.Trim() == "" ? 0 : decimal.Parse(txt_je2.Value.Trim());

            fee.AHSR_CURRENCY = ddl_bb3.Value.Trim();
            fee.AHSR_RATE = txt_hl3.Value.Trim() == "" ? 0 : decimal.Parse(txt_hl3.Value.Trim());
            fee.AHSR_MONEY = txt_je3.Value.Trim() == "" ? 0 : decimal.Parse(txt_je3.Value.Trim());

            fee.FINANCIAL_CURRENCY = ddl_bb4.Value.Trim();
            fee.FINANCIAL_RATE = txt_hl4.Value.Trim() == "" ? 0 : decimal.Parse(txt_hl4.Value.Trim());
            fee.FINANCIAL_MONEY = txt_je4.Value.Trim() == "" ? 0 : decimal.Parse(txt_je4.Value.Trim());

            // The advance currency comes from h_bb5, which GetSettlementInfo fills from the stored
            // record.
            fee.ADVANCE_CURRENCY = h_bb5.Value.Trim();
            fee.ADVANCE_RATE = txt_hl5.Value.Trim() == "" ? 0 : decimal.Parse(txt_hl5.Value.Trim());
            fee.ADVANCE_MONEY = txt_je5.Value.Trim() == "" ? 0 : decimal.Parse(txt_je5.Value.Trim());

            // Rates and amounts are written as quoted strings for SQL Server to convert. The tab
            // after ADVANCE_MONEY is only whitespace inside the SQL text.
            sql = "update [ch_fee_settlement] set ACCOUNTS_CURRENCY = '" + SqlSafe(fee.ACCOUNTS_CURRENCY) + "',ACCOUNTS_RATE = '" + fee.ACCOUNTS_RATE +
            "',ACCOUNTS_MONEY = '" + fee.ACCOUNTS_MONEY + "',PREPAY_CURRENCY = '" + SqlSafe(fee.PREPAY_CURRENCY) + "',PREPAY_RATE = '" + fee.PREPAY_RATE +
            "',PREPAY_MONEY = '" + fee.PREPAY_MONEY + "',AHSR_CURRENCY = '" + SqlSafe(fee.AHSR_CURRENCY) + "',AHSR_RATE = '" + fee.AHSR_RATE +
            "',AHSR_MONEY = '" + fee.AHSR_MONEY + "',FINANCIAL_CURRENCY = '" + SqlSafe(fee.FINANCIAL_CURRENCY) + "',FINANCIAL_RATE = '" + fee.FINANCIAL_RATE +
            "',FINANCIAL_MONEY = '" + fee.FINANCIAL_MONEY + "',ADVANCE_CURRENCY = '" + SqlSafe(fee.ADVANCE_CURRENCY) + "',ADVANCE_RATE = '" + fee.ADVANCE_RATE +
            "',ADVANCE_MONEY" + "\t" + " = '" + fee.ADVANCE_MONEY + "' where GID='" + SqlSafe(fee.GID.ToString()) + "'";
            // The settlement row update comes last in the batch, after all advance payment
            // changes.
            List.Add(sql);
            FeePaySettleApplicationDA daFee = new FeePaySettleApplicationDA();
            // Only a return value of 1 counts as success; then h_enter is reset, the opener page
            // reloads and this window closes.
            int count = daFee.alDo(List);
            if (count == 1)
            {
                h_enter.Value = "0";
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>alert('收费结算成功');window.parent.opener.location.href = window.parent.opener.location.href;window.close();</script>");
            }
            else
            {
                // On failure h_enter keeps its posted value and the form stays open.
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key2", "<script>alert('收费结算失败');</script>");
            }
            #endregion
        }

        /// <summary>
        /// Doubles single quotes so text stays inside a quoted SQL literal, for example a'b becomes
        /// a''b. Null is returned unchanged, and string concatenation then inserts it as empty
        /// text.
        /// </summary>
        private static string SqlSafe(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
