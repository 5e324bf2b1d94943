/*
 * Loads a fee settlement or a run settlement into an edit form, and saves the edited settlement
 * when the browser posts back with h_enter set to "1". Page_Load takes the session identity and
 * the query-string ids into private fields and mirrors the ids into hidden inputs. On the first
 * load it also seeds the hidden flags. On every request it then either saves through
 * RecordSettleFee or refills the form through one of the two loaders. RecordSettleFee queues every
 * SQL statement in alInsert and hands the whole list to alDo in one call, so an early return
 * writes nothing.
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
using CalbeRo.EntityDA;
using CalbeRo.Models;
using System.Text;
using Newtonsoft.Json;

namespace CalbeRo.Settlements
{
    public partial class PaySettlementEdit :System.Web.UI.Page
    {
        protected HtmlForm form1;
        protected HtmlGenericControl dvBillNO;
        protected HtmlInputText txt_billno;
        protected HtmlGenericControl dvCustomer;
        protected HtmlSelect sel_customer;
        protected HtmlGenericControl dvSettleType;
        protected HtmlSelect sel_settletype;
        protected HtmlGenericControl dvSettleMode;
        protected HtmlInputText txt_billstatus;
        protected HtmlGenericControl dvSettleUser;
        protected HtmlInputText txt_settleuser;
        protected HtmlGenericControl dvSettleTime;
        protected HtmlInputText txt_settletime;
        protected HtmlGenericControl dvVoucherNO;
        protected HtmlInputText txt_voucherno;
        protected HtmlGenericControl dvRemark;
        protected Label txt_remark;
        protected HtmlGenericControl dvRMB;
        protected HtmlInputText txt_rmb;
        protected HtmlGenericControl dvRMBAccount;
        protected HtmlInputText txt_rmbaccount;
        protected HtmlGenericControl Div1;
        protected HtmlInputText txt_chequenum;
        protected HtmlGenericControl dvUSD;
        protected HtmlInputText txt_usd;
        protected HtmlGenericControl dvUSDAccount;
        protected HtmlInputText txt_usdaccount;
        protected HtmlGenericControl Div2;
        protected HtmlInputText txt_chequenumusd;
        protected HtmlGenericControl YFDiv;
        protected HtmlGenericControl Div11;
        protected HtmlGenericControl Div14;
        protected HtmlGenericControl Div12;
        protected HtmlGenericControl Div13;
        protected HtmlGenericControl Div15;
        protected HtmlGenericControl Div24;
        protected HtmlInputButton Button1;
        protected HtmlGenericControl Div26;
        protected HtmlGenericControl Div27;
        protected HtmlInputButton btAccess;
        protected HtmlGenericControl Div3;
        protected HtmlSelect ddl_bb1;
        protected HtmlGenericControl Div4;
        protected HtmlSelect ddl_bb2;
        protected HtmlGenericControl Div5;
        protected HtmlSelect ddl_bb3;
        protected HtmlGenericControl Div6;
        protected HtmlSelect ddl_bb4;
        protected HtmlGenericControl Div7;
        protected HtmlSelect ddl_bb5;
        protected HtmlGenericControl Div8;
        protected HtmlInputText txt_hl1;
        protected HtmlGenericControl Div9;
        protected HtmlInputText txt_hl2;
        protected HtmlGenericControl Div10;
        protected HtmlInputText txt_hl3;
        protected HtmlGenericControl Div22;
        protected HtmlInputText txt_hl4;
        protected HtmlGenericControl Div16;
        protected HtmlInputText txt_hl5;
        protected HtmlGenericControl Div17;
        protected HtmlInputText txt_je1;
        protected HtmlGenericControl Div18;
        protected HtmlInputText txt_je2;
        protected HtmlGenericControl Div19;
        protected HtmlInputText txt_je3;
        protected HtmlGenericControl Div20;
        protected HtmlInputText txt_je4;
        protected HtmlGenericControl Div21;
        protected HtmlInputText txt_je5;
        protected HtmlGenericControl mygrid_recv_2;
        protected HtmlGenericControl divSHOW;
        protected HtmlGenericControl Div28;
        protected HtmlGenericControl mygrid_pay_2;
        protected HtmlGenericControl mygrid_container_order;
        protected HtmlGenericControl mygrid_container_fee;
        protected HtmlInputHidden h_settlementid;
        protected HtmlInputHidden h_bsno;
        /// <summary>
        /// Receives the detail-loading flag for the advance-payment rows; it is seeded to "0" on
        /// first load and not read elsewhere on the server.
        /// </summary>
        protected HtmlInputHidden h_opcache;
        protected HtmlInputHidden txt_customerName;
        protected HtmlInputHidden h_account;
        protected HtmlInputHidden h_settletype;
        protected HtmlInputHidden h_currency;
        protected HtmlInputHidden h_billno;
        /// <summary>
        /// Mirrors the runsettleid query value; GetRunPaySettleInfo reads the id from
        /// strRunSettleID, not from this input.
        /// </summary>
        protected HtmlInputHidden h_runsettleid;
        protected HtmlInputHidden h_checktype;
        protected HtmlInputHidden h_ISADVANCE;
        protected HtmlInputHidden h_je1;
        protected HtmlInputHidden h_je2;
        protected HtmlInputHidden h_je3;
        protected HtmlInputHidden h_je4;
        protected HtmlInputHidden h_je5;
        /// <summary>
        /// Supplies ADVANCE_CURRENCY on save instead of ddl_bb5. It starts as "RMB" and is
        /// overwritten with the stored currency by GetSettlementInfo.
        /// </summary>
        protected HtmlInputHidden h_bb5;
        /// <summary>
        /// A value of "1" makes RecordSettleFee reverse and replace this settlement's
        /// advance-payment usage; "0" leaves existing usage untouched.
        /// </summary>
        protected HtmlInputHidden h_isAccess;
        protected HtmlInputHidden h_isSHOW;
        /// <summary>
        /// Carries a JSON-like array of advance-payment rows that RecordSettleFee parses by hand,
        /// not with Newtonsoft.Json.
        /// </summary>
        protected HtmlInputHidden recvContainer_2;
        /// <summary>
        /// A value of "1" turns the next request into a save instead of a reload; it is reset to
        /// "0" only after a successful save.
        /// </summary>
        protected HtmlInputHidden h_enter;
        protected HtmlInputHidden h_feetype;

        /// <summary>
        /// These three stay null when their query key is absent, and that null decides whether a
        /// loader runs at all.
        /// </summary>
        private string strSettlementID;
        private string strRunSettleID;
        private string strCheckType;

        /// <summary>
        /// strUserID and strCompanyID are trimmed into the advance-payment detail insert, so both
        /// must be in session when such rows are saved.
        /// </summary>
        private string strUserID;
        private string strShowName;
        private string strCompanyID;
        private string strDeptName;

        /// <summary>
        /// Cleared both before and after parsing, so no value survives between requests.
        /// </summary>
        private string recvJSON_2;//预付结算数据集_源币种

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

            // Query values are re-read on every request, postbacks included, so the hidden mirrors
            // always match the current URL.
            if (Request.QueryString["id"] != null)
            {
                strSettlementID = Request.QueryString["id"].ToString();
                h_settlementid.Value = strSettlementID;
            }
            if (Request.QueryString["runsettleid"] != null)
            {
                strRunSettleID = Request.QueryString["runsettleid"].ToString();
                h_runsettleid.Value = strRunSettleID;
            }
            if (Request.QueryString["checktype"] != null)
            {
                strCheckType = Request.QueryString["checktype"].ToString().Trim();
                h_checktype.Value = strCheckType;
            }

            // Defaults are set only on the first load; on postback the hidden inputs keep the
            // values the browser sent.
            if (!IsPostBack)
            {
                T_ALL_DA fd = new T_ALL_DA();
                // The company id from session is concatenated into the query as a quoted string.
                h_ISADVANCE.Value = fd.GetStrSQL("ISADVANCE", "select ISADVANCE from subcomp_seae_def where CORPID='" + strCompanyID + "'");
                h_isAccess.Value = "0";//默认:未取消预付
                h_isSHOW.Value = "0";//默认是：隐藏使用预付明细
                h_enter.Value = "0";//默认：下拉列表回车不自动保存
                h_feetype.Value = "2";
                h_bb5.Value = "RMB";
            }

            // On the save path neither loader runs, so the controls keep the posted values that
            // RecordSettleFee reads.
            if (h_enter.Value.Trim() == "1")
            {
                RecordSettleFee();//收/付结算
            }
            else
            {
                // Only checktype "1" selects the run settlement; any other value, or none, falls
                // back to the settlement id. A loader runs on every non-save request and
                // overwrites the posted edits.
                if (strCheckType == "1")//立即转付
                {
                    if (strRunSettleID != null)
                    {
                        GetRunPaySettleInfo(strRunSettleID);
                    }
                }
                else
                {
                    if (strSettlementID != null)
                    {
                        GetSettlementInfo(strSettlementID);
                    }
                }

            }
        }


        //付费结算
        private void RecordSettleFee()
        {
            string sql = "";
            T_ALL_DA da = new T_ALL_DA();
            // Nothing touches the database until alDo at the end. Every branch only appends to
            // this list.
            ArrayList alInsert = new ArrayList();


            FeeSettlementDA settledata = new FeeSettlementDA();
            // The stored record supplies the old PREPAY_MONEY for the comparison below, before the
            // posted values overwrite the entity.
            FeeSettlementEntity settle = settledata.GetFeeSettlementByGID(h_settlementid.Value.Trim());

            #region 预付结算

            // An empty box counts as 0. Non-numeric text makes decimal.Parse throw, which ends the
            // save before alDo.
            decimal je2_this = txt_je2.Value.Trim() == "" ? 0 : decimal.Parse(txt_je2.Value.Trim());
            // Example: stored 100 and posted 150 queue DOAMOUNT+(50). Posted 0 instead deletes the
            // advance rows linked to this settlement.
            if (settle.PREPAY_MONEY != je2_this)//调整了预付结算金额
            {
                //先判断预付支资料是否被使用，已使用就return
                sql = "select count(*) as nums from ch_fee_advance_payment_detail where BILLNO='" + settle.BillNO.ToString() + "' and (ISDELETE=0 or ISDELETE is null)";
                // Counts non-deleted detail rows whose BILLNO equals this settlement's bill
                // number. Any count above zero blocks the prepay change.
                int nums_1 = int.Parse(da.GetStrSQL("nums", sql));
                if (nums_1 == 0)
                {
                    if (je2_this != 0)
                    {
                        // The difference is wrapped in parentheses, so a drop from 100 to 70
                        // becomes DOAMOUNT+(-30). ISFINISH is reset to 0.
                        sql = "update [ch_fee_advance_payment] set DOAMOUNT=DOAMOUNT+(" + (je2_this - settle.PREPAY_MONEY) + "),ISFINISH=0 where LINKGID='" + settle.GID.ToString() + "' and (ISDELETE=0 or ISDELETE is null)";
                        alInsert.Add(sql);//预付结算更新
                    }
                    else
                    {
                        // Removes every advance row linked by LINKGID to this settlement, without
                        // the ISDELETE filter used elsewhere.
                        sql = "delete from ch_fee_advance_payment where LINKGID='" + settle.GID.ToString() + "'";
                        alInsert.Add(sql);//预付结算更新
                    }
                }
                else
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key2", "<script>alert('此“预付支资料”已使用，不允许操作！请先删除已使用的“预付支取用资料”！');</script>");
                    // Returning here skips alDo, so nothing queued so far runs, not even the
                    // settlement update.
                    return;
                }
            }

            // Statements are queued in this order: reverse each existing usage, delete those usage
            // rows, then add the usage posted in recvContainer_2.
            if (h_isAccess.Value.Trim() == "1")//取消预付核销使用
            {
                #region 取消核销预付核销使用
                sql = "select * from ch_fee_advance_payment_detail where SETTLELINKGID='" + settle.GID.ToString() + "' and (ISDELETE=0 or ISDELETE is null)";
                DataSet ds_cancel = da.GetAllSQL(sql);
                if (ds_cancel != null)
                {
                    if (ds_cancel.Tables.Count > 0)
                    {
                        for (int i = 0; i < ds_cancel.Tables[0].Rows.Count; i++)
                        {
                            // Example: a usage row with DOAMOUNT 40, linked to an advance row
                            // holding 100, queues an update that brings the advance row to 60.
                            sql = "update [ch_fee_advance_payment] set DOAMOUNT=DOAMOUNT-" + ds_cancel.Tables[0].Rows[i]["DOAMOUNT"].ToString() + ",ISFINISH=0 where GID='" + ds_cancel.Tables[0].Rows[i]["LINKGID"].ToString() + "' and (ISDELETE=0 or ISDELETE is null)";
                            alInsert.Add(sql);//更新“预付支资料”使用金额
                        }
                        // This delete carries no ISDELETE filter, so it also removes rows the
                        // select above skipped.
                        sql = "delete from ch_fee_advance_payment_detail where SETTLELINKGID='" + settle.GID.ToString() + "'";
                        alInsert.Add(sql);//删除已使用的"预付支取用资料"
                    }
                }

                #endregion

                #region 插入预付支取用明细

                recvJSON_2 = "";
                recvJSON_2 = recvContainer_2.Value.Trim();
                // An empty container makes this a cancel-only save: existing usage is reversed and
                // nothing new is applied.
                if (!recvJSON_2.Trim().Equals(""))
                {
                    // Keeps the text between the first "[" and the first "]". Example:
                    // [{"GID":"a"},{"GID":"b"}] gives {"GID":"a"},{"GID":"b"}.
                    string str_recvFeeData_2 = recvJSON_2.Substring(recvJSON_2.IndexOf("[") + 1, recvJSON_2.IndexOf("]") - recvJSON_2.IndexOf("[") - 1);//去掉中括号

                    // Splitting on "},{" leaves a stray brace on the first and last pieces, such
                    // as {"GID":"a" and "GID":"b"}. The two Replace calls below remove them.
                    string[] str_feeData_2 = str_recvFeeData_2.Split(new string[1] { "},{" }, StringSplitOptions.RemoveEmptyEntries);

                    if (str_feeData_2.Length > 0)
                    {
                        for (int s = 0; s < str_feeData_2.Length; s++)
                        {
                            string fgid = "";
                            string fcustomer = "";
                            string fbillno = "";
                            string fcreatetime = "";
                            string fcurrency = "";
                            decimal famount = 0;
                            decimal fdoamount2 = 0;
                            decimal fdoamount = 0;
                            string fisfinish = "";

                            str_feeData_2[s] = str_feeData_2[s].ToString().Replace("{", "");
                            str_feeData_2[s] = str_feeData_2[s].ToString().Replace("}", "");

                            // Splits on commas that have an even number of double quotes after
                            // them, so commas inside quoted values stay. Example:
                            // "CUSTOMERNAME":"A,B","AMOUNT":"5" gives two fields, not three.
                            string[] str_everyfield_2 = System.Text.RegularExpressions.Regex.Split(str_feeData_2[s], ",(?=(?:[^\"]*\"[^\"]*\")*[^\"]*$)");
                            if (str_everyfield_2.Length > 0)
                            {
                                for (int j = 0; j < str_everyfield_2.Length; j++)
                                {
                                    // Only the piece after the first colon is used, so a value
                                    // that itself holds a colon keeps only the text before its own
                                    // first colon.
                                    string[] str_eachfield_2 = str_everyfield_2[j].Split(':');
                                    // Quotes are stripped from the key, and unknown keys are
                                    // ignored. A missing key leaves its variable at "" or 0.
                                    switch (str_eachfield_2[0].Replace("\"", ""))
                                    {
                                        case "GID": fgid = str_eachfield_2[1].ToString().Replace("\"", "").Trim(); break;
                                        case "CUSTOMERNAME":
                                            {
                                                System.Text.UnicodeEncoding convert = new System.Text.UnicodeEncoding();
                                                fcustomer = convert.GetString(convert.GetBytes(System.Text.RegularExpressions.Regex.Unescape(str_eachfield_2[1].ToString().Replace("\"", "").Trim())));
                                            };
                                            break;
                                        case "BILLNO": fbillno = str_eachfield_2[1].ToString().Replace("\"", "").Trim(); break;
                                        case "CREATETIME": fcreatetime = str_eachfield_2[1].ToString().Replace("\"", "").Trim(); break;
                                        case "CURRENCY": fcurrency = str_eachfield_2[1].ToString().Replace("\"", "").Trim(); break;
                                        case "AMOUNT": famount = decimal.Parse(str_eachfield_2[1].ToString().Replace("\"", "").Trim()); break;
                                        case "DOAMOUNT2": fdoamount2 = decimal.Parse(str_eachfield_2[1].ToString().Replace("\"", "").Trim()); break;
                                        // DOAMOUNT is the amount this settlement takes from the
                                        // advance row. A non-numeric value throws and ends the
                                        // save before alDo.
                                        case "DOAMOUNT": fdoamount = decimal.Parse(str_eachfield_2[1].ToString().Replace("\"", "").Trim()); break;
                                        case "ISFINISH": fisfinish = str_eachfield_2[1].ToString().Replace("\"", "").Trim(); break;
                                        default: break;
                                    }
                                }
                            }

                            // Rows with a zero amount or no GID produce neither an update nor a
                            // usage row.
                            if (fdoamount != 0 && fgid.Trim() != "")
                            {
                                // Adds the amount to the advance row and sets ISFINISH to the
                                // posted text. Posted strings have their single quotes doubled.
                                sql = "update [ch_fee_advance_payment] set DOAMOUNT=DOAMOUNT+" + fdoamount + ",ISFINISH='" + fisfinish.Replace("'", "''") + "' where GID='" + fgid.Replace("'", "''") + "' and (ISDELETE=0 or ISDELETE is null)";
                                alInsert.Add(sql);//更新“预付支资料”使用金额

                                // Each usage row gets a new GUID. LINKGID points to the advance
                                // row, SETTLELINKGID and SETTLEBILLNO point to this settlement,
                                // and SETTLETIME comes from the database clock.
                                sql = "INSERT INTO [ch_fee_advance_payment_detail](GID,LINKGID,BILLNO,SETTLELINKGID,SETTLEBILLNO,FEETYPE,CUSTOMERNAME,CURRENCY,DOAMOUNT,SETTLEUSER,SETTLETIME,REMARK,ISDELETE,DELETEUSER,COMPANYID,VOUCHERNO)  values ('"
                                + System.Guid.NewGuid().ToString() + "','" + fgid.Replace("'", "''") + "','" + fbillno.Replace("'", "''") + "','" + settle.GID.ToString() + "','" + settle.BillNO.ToString() + "',2,'" + fcustomer.Replace("'", "''") + "','" + fcurrency.Replace("'", "''") + "'," + fdoamount + ",'" + strUserID.Trim() + "',getdate(),'',0,'','" + strCompanyID.Trim() + "','')";
                                alInsert.Add(sql);//用预付支取用

                            }
                        }
                    }

                    recvJSON_2 = "";
                    // Clearing the container stops the rendered page from posting the same rows
                    // again.
                    recvContainer_2.Value = "";

                }
                #endregion
            }

            #endregion

            // Each group (ddl_bbN, txt_hlN, txt_jeN) overwrites the entity. An empty rate or
            // amount becomes 0.
            settle.ACCOUNTS_CURRENCY = ddl_bb1.Value.Trim();
            settle.ACCOUNTS_RATE = txt_hl1.Value.Trim() == "" ? 0 : decimal.Parse(txt_hl1.Value.Trim());
            settle.ACCOUNTS_MONEY = txt_je1.Value.Trim() == "" ? 0 : decimal.Parse(txt_je1.Value.Trim());

            settle.PREPAY_CURRENCY = ddl_bb2.Value.Trim();
            settle.PREPAY_RATE = txt_hl2.Value.Trim() == "" ? 0 : decimal.Parse(txt_hl2.Value.Trim());
            // PREPAY_MONEY is replaced only now, after the comparison at the top has used the
            // stored value.
            settle.PREPAY_MONEY = txt_je2.Value.Trim() == "" ? 0 : decimal.Parse(txt_je2.Value.Trim());

            settle.AHSR_CURRENCY = ddl_bb3.Value.Trim();
            settle.AHSR_RATE = txt_hl3.Value.Trim() == "" ? 0 : decimal.Parse(txt_hl3.Value.Trim());
            settle.AHSR_MONEY = txt_je3.Value.Trim() == "" ? 0 : decimal.Parse(txt_je3.Value.Trim());

            settle.FINANCIAL_CURRENCY = ddl_bb4.Value.Trim();
            settle.FINANCIAL_RATE = txt_hl4.Value.Trim() == "" ? 0 : decimal.Parse(txt_hl4.Value.Trim());
            settle.FINANCIAL_MONEY = txt_je4.Value.Trim() == "" ? 0 : decimal.Parse(txt_je4.Value.Trim());

            // The currency comes from h_bb5, so a change made only in ddl_bb5 is not saved unless
            // the page copies it into h_bb5.
            settle.ADVANCE_CURRENCY = h_bb5.Value.Trim();
            settle.ADVANCE_RATE = txt_hl5.Value.Trim() == "" ? 0 : decimal.Parse(txt_hl5.Value.Trim());
            settle.ADVANCE_MONEY = txt_je5.Value.Trim() == "" ? 0 : decimal.Parse(txt_je5.Value.Trim());

            #region 付费结算

            // Writes all five currency, rate and amount groups to the row whose GID matches. It is
            // queued last, after the advance-payment statements.
            sql = "update [ch_fee_settlement] set ACCOUNTS_CURRENCY = '" + settle.ACCOUNTS_CURRENCY.Replace("'", "''") + "',ACCOUNTS_RATE = '" + settle.ACCOUNTS_RATE + "',ACCOUNTS_MONEY = '" + settle.ACCOUNTS_MONEY + "',"
                + "PREPAY_CURRENCY = '" + settle.PREPAY_CURRENCY.Replace("'", "''") + "',PREPAY_RATE = '" + settle.PREPAY_RATE + "',PREPAY_MONEY = '" + settle.PREPAY_MONEY + "',"
                + "AHSR_CURRENCY = '" + settle.AHSR_CURRENCY.Replace("'", "''") + "',AHSR_RATE = '" + settle.AHSR_RATE + "',AHSR_MONEY = '" + settle.AHSR_MONEY + "',"
                + "FINANCIAL_CURRENCY = '" + settle.FINANCIAL_CURRENCY.Replace("'", "''") + "',FINANCIAL_RATE = '" + settle.FINANCIAL_RATE + "',FINANCIAL_MONEY = '" + settle.FINANCIAL_MONEY + "',"
                + "ADVANCE_CURRENCY = '" + settle.ADVANCE_CURRENCY.Replace("'", "''") + "',ADVANCE_RATE = '" + settle.ADVANCE_RATE + "',ADVANCE_MONEY	 = '" + settle.ADVANCE_MONEY + "' where GID='" + settle.GID.ToString() + "'";
            alInsert.Add(sql);//更新付费结算

            FeePaySettleApplicationDA application_da = new FeePaySettleApplicationDA();
            // The whole list goes to alDo in one call, and only a return value of 1 counts as
            // success.
            int res = application_da.alDo(alInsert);//收/付结算

            #endregion

            if (res == 1)
            {
                h_enter.Value = "0";//操作完成，回车是否执行保存请求改为默认0
                // On success the script reloads the opener window and closes this one.
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>alert('付费结算成功');window.parent.opener.location.href = window.parent.opener.location.href;window.close();</script>");//新开窗口保存成功后，跳转原窗口
            }
            else
            {
                // On failure h_enter keeps its posted value, so the form stays in save mode.
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key2", "<script>alert('付费结算失败');</script>");
            }
        }

        //付费结算-详情
        private void GetSettlementInfo(string tempSettlementID)
        {
            FeeSettlementDA settledata = new FeeSettlementDA();
            FeeSettlementEntity settle = settledata.GetFeeSettlementByGID(tempSettlementID);
            // A null GID means no record was found, and the form is left as it was.
            if (settle.GID != null)
            {
                txt_billno.Value = settle.BillNO;
                h_billno.Value = settle.BillNO;
                txt_customerName.Value = settle.CustomerName;
                // A SettleMode outside 1 to 3 leaves txt_billstatus unchanged.
                switch (settle.SettleMode)
                {
                    case 1: txt_billstatus.Value = "锁定"; break;
                    case 2: txt_billstatus.Value = "未锁定"; break;
                    case 3: txt_billstatus.Value = "结算撤销"; break;
                }
                h_settletype.Value = settle.SettleType.ToString();
                txt_voucherno.Value = settle.VoucherNO;
                txt_rmb.Value = settle.AmountRMB.ToString();
                txt_usd.Value = settle.AmountUSD.ToString();
                txt_remark.Text = settle.Remark.ToString();

                // Each group fills ddl_bbN, txt_hlN and txt_jeN from the stored values. Because
                // this runs on every non-save request, it replaces what the user typed.
                ddl_bb1.Value = settle.ACCOUNTS_CURRENCY.ToString().Trim();
                txt_hl1.Value = settle.ACCOUNTS_RATE.ToString().Trim();
                txt_je1.Value = settle.ACCOUNTS_MONEY.ToString().Trim();

                ddl_bb2.Value = settle.PREPAY_CURRENCY.ToString().Trim();
                txt_hl2.Value = settle.PREPAY_RATE.ToString().Trim();
                txt_je2.Value = settle.PREPAY_MONEY.ToString().Trim();

                ddl_bb3.Value = settle.AHSR_CURRENCY.ToString().Trim();
                txt_hl3.Value = settle.AHSR_RATE.ToString().Trim();
                txt_je3.Value = settle.AHSR_MONEY.ToString().Trim();

                ddl_bb4.Value = settle.FINANCIAL_CURRENCY.ToString().Trim();
                txt_hl4.Value = settle.FINANCIAL_RATE.ToString().Trim();
                txt_je4.Value = settle.FINANCIAL_MONEY.ToString().Trim();

                ddl_bb5.Value = settle.ADVANCE_CURRENCY.ToString().Trim();
                h_bb5.Value = settle.ADVANCE_CURRENCY.ToString().Trim();
                txt_hl5.Value = settle.ADVANCE_RATE.ToString().Trim();
                txt_je5.Value = settle.ADVANCE_MONEY.ToString().Trim();

                // The hidden h_jeN copies keep the stored amounts next to the editable boxes. The
                // save path in this class does not read them.
                h_je1.Value = settle.ACCOUNTS_MONEY.ToString().Trim();
                h_je2.Value = settle.PREPAY_MONEY.ToString().Trim();
                h_je3.Value = settle.AHSR_MONEY.ToString().Trim();
                h_je4.Value = settle.FINANCIAL_MONEY.ToString().Trim();
                h_je5.Value = settle.ADVANCE_MONEY.ToString().Trim();

                T_ALL_DA da = new T_ALL_DA();
                // Takes the cheque number from the first row returned among this bill's fees
                // (found through ch_fee_do) with currency RMB. isnull turns a null into an empty
                // string.
                txt_chequenum.Value = da.GetStrSQL("CHEQUENUM", "select top 1 isnull(CHEQUENUM,'') CHEQUENUM from ch_fee where CURRENCY='RMB' and gid in (select feeid from ch_fee_do where billno='" + settle.BillNO.ToString().Trim() + "')");
                // The same lookup for fees in any currency other than RMB.
                txt_chequenumusd.Value = da.GetStrSQL("CHEQUENUM", "select top 1 isnull(CHEQUENUM,'') CHEQUENUM from ch_fee where CURRENCY<>'RMB' and gid in (select feeid from ch_fee_do where billno='" + settle.BillNO.ToString().Trim() + "')");

                AccountDA account_da = new AccountDA();
                txt_rmbaccount.Value = "";
                // An empty account id, a null result or a result with a null GID all leave the
                // bank name empty.
                if (settle.AccountRMB.Trim() != "")
                {
                    AccountEntity account = new AccountEntity();
                    account = account_da.GetAccountByID(settle.AccountRMB.Trim());
                    if (account != null)
                    {
                        if (account.GID != null)
                        {
                            txt_rmbaccount.Value = account.BANKNAME;
                        }
                    }
                }

                txt_usdaccount.Value = "";
                if (settle.AccountUSD.Trim() != "")
                {
                    AccountEntity account = new AccountEntity();
                    account = account_da.GetAccountByID(settle.AccountUSD.Trim());
                    if (account != null)
                    {
                        if (account.GID != null)
                        {
                            txt_usdaccount.Value = account.BANKNAME;
                        }
                    }
                }

                UserEntity user = new UserEntity();
                UserDA userdata = new UserDA();
                // The settling user's ShowName is shown only when the lookup returns a user with a
                // GID.
                user = userdata.GetUserSignByID(settle.SettleUser);
                if (user.Gid != null)
                {
                    txt_settleuser.Value = user.ShowName;
                }
                txt_settletime.Value = settle.SettleTime.ToString();
            }
        }

        //立即转付-详情
        private void GetRunPaySettleInfo(string tempRunSettleID)
        {
            RunFeeSettlementDA runsettledata = new RunFeeSettlementDA();
            RunFeeSettlementEntity runsettle = runsettledata.GetRunFeeSettlementByGID(tempRunSettleID);
            if (runsettle.GID != null)
            {
                // A run settlement has no bill number here, so both bill fields are cleared.
                txt_billno.Value = "";
                h_billno.Value = "";
                txt_customerName.Value = runsettle.CustomerName;
                h_settletype.Value = runsettle.SettleType.ToString();

                UserEntity user = new UserEntity();
                UserDA userdata = new UserDA();
                user = userdata.GetUserSignByID(runsettle.CreateUser);
                if (user.Gid != null)
                {
                }

                // Only customer, settle type, remark and the two amounts are filled; the currency
                // groups keep their posted or default values.
                txt_remark.Text = runsettle.Remark;
                txt_rmb.Value = runsettle.AmountRMB.ToString();
                txt_usd.Value = runsettle.AmountUSD.ToString();
            }
        }
    }
}
