/*
 * Rebuilds general-ledger vouchers from fee settlement records, one voucher number at a time,
 * while keeping each voucher's existing numbers. The button handler runs
 * setAddCwVouchersGlToSettlement. That method groups settlement rows by VOUCHERNO and collects
 * their GIDs. It then reads the existing voucher's header fields, from the voucher view or else
 * from cw_vouchers_gl. onAddCwVouchersGlToSettlement checks the ledger setup and that the
 * settlement accounts map to ledger accounts for the accounting year. It then deletes the old
 * voucher rows and calls getSCToSettlement, either once for all GIDs or once per GID, depending on
 * the ISMGSC flag.
 */
using System;
using HcUtility.Comm;
using System.Data;
using CalbeRo.Areas.CommMng.DAL;
using CalbeRo.EntityDA;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using ICSharpCode.SharpZipLib.Zip;
using CalbeRo.Areas.Account.Models.MsCwVouchersGl3;

namespace CalbeRo.Temp
{
    public partial class SetUpdateWmsRateFEESCALE : System.Web.UI.Page
    {
        /// <summary>
        /// Builds an identifier from "VOU" followed by the 32 hex digits of a new GUID with its
        /// four hyphens removed, 35 characters in total.
        /// </summary>
        public static string getGid()
        {
            string StrGid = Guid.NewGuid().ToString();
            StrGid = StrGid.Replace("-", "");
            StrGid = "VOU" + StrGid;
            return StrGid;
        }

        /// <summary>
        /// Doubles each single quote so a value fits inside a '...' SQL literal, so O'Neil becomes
        /// O''Neil. A null becomes an empty string, so a null voucher number would match the
        /// literal ''.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// Runs the whole rebuild synchronously within the postback, across every voucher number
        /// found.
        /// </summary>
        protected void Button6_Click(object sender, EventArgs e)
        {
            SetUpdateWmsRateFEESCALE.setAddCwVouchersGlToSettlement();
            // The alert is registered only if the rebuild returns without throwing. Because the
            // rebuild returns nothing, the message is the same however many vouchers were
            // rejected. A parse exception inside the rebuild skips the alert.
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key7", "<script>alert('操作完成！');</script>");
        }
        /// <summary>
        /// Voucher numbers are processed in ascending order, and each one gets at most one call to
        /// onAddCwVouchersGlToSettlement. Each call's DBResult is held only in a local variable, so
        /// rejections are not passed back to the caller.
        /// </summary>
        public static void setAddCwVouchersGlToSettlement()///修改为按结算单生成凭证
        {
            T_ALL_DA DA = new T_ALL_DA();
            // Grouping yields each non-empty voucher number once, so a voucher shared by several
            // settlements is rebuilt once with all of them.
            DataSet dsTOSETTLEMENT = DA.GetAllSQL("select VOUCHERNO from ch_fee_settlement where 1=1 and VOUCHERNO<>'' and VOUCHERNO is not NULL group by VOUCHERNO order by VOUCHERNO");
            if (dsTOSETTLEMENT != null)
            {
                if (dsTOSETTLEMENT.Tables[0].Rows.Count > 0)
                {
                    //生成凭证
                    for (int k = 0; k < dsTOSETTLEMENT.Tables[0].Rows.Count; k++)
                    {
                        // Holds the comma-joined GIDs of every settlement row on this voucher, so
                        // rows G1 and G2 give "G1,G2". It stays empty if the query returns
                        // nothing, and onAddCwVouchersGlToSettlement then receives an empty list.
                        string gids = "";//GIDS多个，号分割
                        DataSet dsTOSETTLEMENT2 = DA.GetAllSQL("select * from ch_fee_settlement where 1=1 and VOUCHERNO='" + EscapeSqlValue(dsTOSETTLEMENT.Tables[0].Rows[k]["VOUCHERNO"].ToString()) + "' order by VOUCHERNO");
                        if (dsTOSETTLEMENT2 != null)
                        {
                            if (dsTOSETTLEMENT2.Tables[0].Rows.Count > 0)
                            {
                                for (int J = 0; J < dsTOSETTLEMENT2.Tables[0].Rows.Count; J++)
                                {
                                    // The first GID gets no leading comma, so the string never
                                    // starts with a separator.
                                    if (J == 0)
                                    {
                                        gids += dsTOSETTLEMENT2.Tables[0].Rows[J]["GID"].ToString();
                                    }
                                    else
                                    {
                                        gids += "," + dsTOSETTLEMENT2.Tables[0].Rows[J]["GID"].ToString();
                                    }
                                }
                            }
                        }

                        // The voucher view is tried first. When it has a row, the user, modified
                        // time and checked id all come from that row.
                        string sql22 = "select top 1 * from VW_cw_vouchers_vouitems_gl where 1=1 and VOUALLNO='" + EscapeSqlValue(dsTOSETTLEMENT.Tables[0].Rows[k]["VOUCHERNO"].ToString()) + "'";
                        DataSet ds22 = DA.GetAllSQL(sql22);
                        if (ds22 != null)
                        {
                            if (ds22.Tables[0].Rows.Count > 0)
                            {
                                // The item list is passed as null. onAddCwVouchersGlToSettlement
                                // only forwards it to getSCToSettlement.
                                List<MsCwVouchersGl4> cwVouchersGlItems = null;//借贷科目
                                MsCwVouchersGl3 cwVouchersGlHeadModel = new MsCwVouchersGl3();//表头信息
                                cwVouchersGlHeadModel.PREPARED = ds22.Tables[0].Rows[0]["PREPARED"].ToString();
                                cwVouchersGlHeadModel.VOUDATE = ds22.Tables[0].Rows[0]["VOUDATE"].ToString();
                                cwVouchersGlHeadModel.ISRATE = true;
                                string strUserID = ds22.Tables[0].Rows[0]["MODIFIEDUSER"].ToString();
                                string strSHOWNAME = ds22.Tables[0].Rows[0]["PREPARED"].ToString();
                                // An empty MODIFIEDTIME is replaced by the current time, formatted
                                // and parsed back under the current culture. A non-empty value
                                // must parse under that culture, or DateTime.Parse throws and the
                                // run stops.
                                DateTime dateMODIFIEDTIME = DateTime.Parse(ds22.Tables[0].Rows[0]["MODIFIEDTIME"].ToString() == "" ? DateTime.Now.ToString() : ds22.Tables[0].Rows[0]["MODIFIEDTIME"].ToString());
                                string companyid = "Comcab2d43f60454327af30a131fc1d3abd";
                                string strORDNO = ds22.Tables[0].Rows[0]["ORDNO"].ToString();
                                string sVKNO = ds22.Tables[0].Rows[0]["VKNO"].ToString();
                                string sVOUNO = ds22.Tables[0].Rows[0]["VOUNO"].ToString();
                                string sVOUALLNO = ds22.Tables[0].Rows[0]["VOUALLNO"].ToString();
                                // bool.Parse accepts only "True" or "False" (case-insensitive,
                                // surrounding whitespace ignored). An empty ISCHECKED, as produced
                                // by a null column, throws a FormatException and ends the whole
                                // run.
                                bool blISCHECKED = bool.Parse(ds22.Tables[0].Rows[0]["ISCHECKED"].ToString());
                                string sCHECKEDGID = ds22.Tables[0].Rows[0]["CHECKEDGID"].ToString();
                                DateTime dateCHECKEDTIME = DateTime.Parse(ds22.Tables[0].Rows[0]["CHECKEDTIME"].ToString() == "" ? DateTime.Now.ToString() : ds22.Tables[0].Rows[0]["CHECKEDTIME"].ToString());
                                
                                // Once its checks pass, the call deletes the posted items for
                                // accounts 5101 and 5401 and the voucher headers of the same ORDNO,
                                // then writes new ones under the same ORDNO, VKNO, VOUNO and
                                // VOUALLNO read above, so the voucher numbers stay the same.
                                HcUtility.Comm.DBResult r = new HcUtility.Comm.DBResult();
                                // The result is not inspected, so the loop continues with the next
                                // voucher number whether this one was rebuilt or rejected.
                                r = SetUpdateWmsRateFEESCALE.onAddCwVouchersGlToSettlement(gids, cwVouchersGlHeadModel, cwVouchersGlItems, strUserID, strSHOWNAME, companyid, dateMODIFIEDTIME, strORDNO, sVKNO, sVOUNO, sVOUALLNO, blISCHECKED, sCHECKEDGID, dateCHECKEDTIME); //生成凭证

                            }
                            else///根据已经生成的凭证修改凭证
                            {
                                // Runs when the view has no row for this voucher, and reads the
                                // header table directly. Here the user and checked id are fixed
                                // GUID strings, and the modified time is now instead of a value
                                // from the row.
                                string sql32 = "select top 1 * from cw_vouchers_gl where 1=1 and VOUALLNO='" + EscapeSqlValue(dsTOSETTLEMENT.Tables[0].Rows[k]["VOUCHERNO"].ToString()) + "'";
                                DataSet ds32 = DA.GetAllSQL(sql32);
                                if (ds32 != null)
                                {
                                    if (ds32.Tables[0].Rows.Count > 0)
                                    {
                                        List<MsCwVouchersGl4> cwVouchersGlItems = null;//借贷科目
                                        MsCwVouchersGl3 cwVouchersGlHeadModel = new MsCwVouchersGl3();//表头信息
                                        cwVouchersGlHeadModel.PREPARED = ds32.Tables[0].Rows[0]["PREPARED"].ToString();
                                        cwVouchersGlHeadModel.VOUDATE = ds32.Tables[0].Rows[0]["VOUDATE"].ToString();
                                        cwVouchersGlHeadModel.ISRATE = true;
                                        string strUserID = "4741d389-81dd-4569-ac9b-330c61cecb1c";
                                        string strSHOWNAME = ds32.Tables[0].Rows[0]["PREPARED"].ToString();
                                        DateTime dateMODIFIEDTIME = DateTime.Now;
                                        string companyid = "Comcab2d43f60454327af30a131fc1d3abd";
                                        string strORDNO = ds32.Tables[0].Rows[0]["ORDNO"].ToString();
                                        string sVKNO = ds32.Tables[0].Rows[0]["VKNO"].ToString();
                                        string sVOUNO = ds32.Tables[0].Rows[0]["VOUNO"].ToString();
                                        string sVOUALLNO = ds32.Tables[0].Rows[0]["VOUALLNO"].ToString();
                                        // The same bool.Parse rule applies: an empty ISCHECKED
                                        // throws.
                                        bool blISCHECKED = bool.Parse(ds32.Tables[0].Rows[0]["ISCHECKED"].ToString());
                                        string sCHECKEDGID = "4741d389-81dd-4569-ac9b-330c61cecb1c";
                                        // CHECKEDTIME still comes from the row, with the same
                                        // empty-to-now fallback.
                                        DateTime dateCHECKEDTIME = DateTime.Parse(ds32.Tables[0].Rows[0]["CHECKEDTIME"].ToString() == "" ? DateTime.Now.ToString() : ds32.Tables[0].Rows[0]["CHECKEDTIME"].ToString());

                                        HcUtility.Comm.DBResult r1 = new HcUtility.Comm.DBResult();
                                        // If cw_vouchers_gl also has no row, nothing is rebuilt
                                        // for this voucher number and the loop moves on without a
                                        // message.
                                        r1 = SetUpdateWmsRateFEESCALE.onAddCwVouchersGlToSettlement(gids, cwVouchersGlHeadModel, cwVouchersGlItems, strUserID, strSHOWNAME, companyid, dateMODIFIEDTIME, strORDNO, sVKNO, sVOUNO, sVOUALLNO, blISCHECKED, sCHECKEDGID, dateCHECKEDTIME); //生成凭证
                                    }
                                }
                            }
                        }
                        else///根据已经生成的凭证修改凭证
                        {
                            // This branch runs when the view query returned null rather than an
                            // empty table. It repeats the cw_vouchers_gl fallback unchanged.
                            string sql32 = "select top 1 * from cw_vouchers_gl where 1=1 and VOUALLNO='" + EscapeSqlValue(dsTOSETTLEMENT.Tables[0].Rows[k]["VOUCHERNO"].ToString()) + "'";
                            DataSet ds32 = DA.GetAllSQL(sql32);
                            if (ds32 != null)
                            {
                                if (ds32.Tables[0].Rows.Count > 0)
                                {
                                    List<MsCwVouchersGl4> cwVouchersGlItems = null;//借贷科目
                                    MsCwVouchersGl3 cwVouchersGlHeadModel = new MsCwVouchersGl3();//表头信息
                                    cwVouchersGlHeadModel.PREPARED = ds32.Tables[0].Rows[0]["PREPARED"].ToString();
                                    cwVouchersGlHeadModel.VOUDATE = ds32.Tables[0].Rows[0]["VOUDATE"].ToString();
                                    cwVouchersGlHeadModel.ISRATE = true;
                                    string strUserID = "4741d389-81dd-4569-ac9b-330c61cecb1c";
                                    string strSHOWNAME = ds32.Tables[0].Rows[0]["PREPARED"].ToString();
                                    DateTime dateMODIFIEDTIME = DateTime.Now;
                                    string companyid = "Comcab2d43f60454327af30a131fc1d3abd";
                                    string strORDNO = ds32.Tables[0].Rows[0]["ORDNO"].ToString();
                                    string sVKNO = ds32.Tables[0].Rows[0]["VKNO"].ToString();
                                    string sVOUNO = ds32.Tables[0].Rows[0]["VOUNO"].ToString();
                                    string sVOUALLNO = ds32.Tables[0].Rows[0]["VOUALLNO"].ToString();
                                    bool blISCHECKED = bool.Parse(ds32.Tables[0].Rows[0]["ISCHECKED"].ToString());
                                    string sCHECKEDGID = "4741d389-81dd-4569-ac9b-330c61cecb1c";
                                    DateTime dateCHECKEDTIME = DateTime.Parse(ds32.Tables[0].Rows[0]["CHECKEDTIME"].ToString() == "" ? DateTime.Now.ToString() : ds32.Tables[0].Rows[0]["CHECKEDTIME"].ToString());

                                    HcUtility.Comm.DBResult r2 = new HcUtility.Comm.DBResult();
                                    r2 = SetUpdateWmsRateFEESCALE.onAddCwVouchersGlToSettlement(gids, cwVouchersGlHeadModel, cwVouchersGlItems, strUserID, strSHOWNAME, companyid, dateMODIFIEDTIME, strORDNO, sVKNO, sVOUNO, sVOUALLNO, blISCHECKED, sCHECKEDGID, dateCHECKEDTIME); //生成凭证
                                }
                            }
                        }
                    }
                    //生成完凭证

                }
            }
        }

        /// <summary>
        /// Returns Success=false when the ledger design is missing or an account is unmapped, and
        /// nothing has been deleted at that point. Otherwise it deletes and regenerates, then
        /// returns Success=true with a count message.
        /// </summary>
        public static HcUtility.Comm.DBResult onAddCwVouchersGlToSettlement(string strGids, MsCwVouchersGl3 headData, List<MsCwVouchersGl4> bodyList, string strUserID, string strSHOWNAME, string companyid, DateTime dateMODIFIEDTIME, string strORDNO, string sVKNO, string sVOUNO, string sVOUALLNO, bool blISCHECKED, string sCHECKEDGID, DateTime dateCHECKEDTIME)///修改为按结算单生成凭证
        {
            HcUtility.Comm.DBResult r = new HcUtility.Comm.DBResult();
            T_ALL_DA DA = new T_ALL_DA();
            string sql = "";
            int inum = 0;
            string isucc = "";
            // Turns the comma list into a quoted IN list after escaping, so "G1,G2" becomes
            // "'G1','G2'". An empty list becomes "''".
            strGids = "'" + EscapeSqlValue(strGids.Trim()).Replace(",", "','") + "'";
            string smsg = "操作完成！";
            // The first four characters of this value serve as the ledger year in the account
            // check.
            string strACCDATE = BasicDataRefDAL.GetACCDATE();

            sql = "SELECT top 1 * from cw_design_gl";
            DataSet ds = DA.GetAllSQL(sql);
            // Only a null DataSet stops here. The first cw_design_gl row supplies the ISMGSC
            // switch and is passed on to getSCToSettlement.
            if (ds == null)
            {
                r.Success = false;
                r.Message = "请先设置帐套信息!" + r.Message;
                return r;
            }

            // Design item rows carry the modifying user's name and the item's code and name, each
            // looked up per row. They are sorted by item code and handed unchanged to
            // getSCToSettlement.
            sql = "SELECT [GID],[LINKGID],[ITEMGID],[OPTYPE],[MODIFIEDUSER],[MODIFIEDTIME],[MODIFIEDUSERNAME]=(select top 1 SHOWNAME from [user] where gid=[cw_design_gl_item].MODIFIEDUSER),[ITEMCODE]=(SELECT top 1 ITEMCODE from cw_item where GID=[cw_design_gl_item].[ITEMGID]),[ITEMNAME]=(SELECT top 1 ITEMNAME from cw_item where GID=[cw_design_gl_item].[ITEMGID]) FROM [cw_design_gl_item] ORDER BY [ITEMCODE]";
            DataSet dsDesignGlitem = DA.GetAllSQL(sql);

            //增加判断生成凭证的时候，是否存在三级账户总账代码，如果没有维护不可以生成凭证。
            #region  增加判断生成凭证的时候，是否存在三级账户总账代码。
            sql = "select ACCOUNT from (SELECT isnull((case when isnull(ACCOUNTRMB,'')='' then isnull(ACCOUNTUSD,'') ELSE isnull(ACCOUNTRMB,'') END),'') as ACCOUNT from VW_ch_fee_settlement_do where 1=1 and gid_s in(" + strGids + ") and ((ACCOUNTRMB<>'' and ACCOUNTRMB is not NULL) OR (ACCOUNTUSD<>'' and ACCOUNTUSD is not NULL))) as a group by ACCOUNT";
            DataSet ds1 = DA.GetAllSQL(sql);
            int notSetAccount = 0;
            // When this query returns null or no accounts, the check is skipped and the delete
            // below still runs.
            if (ds1 != null)
            {
                if (ds1.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < ds1.Tables[0].Rows.Count; i++)
                    {
                        // The account value is matched against sys_bank.GID. The bank's CWGLACCID
                        // must then exist in cw_accitems_gl for the year formed by the first four
                        // characters of the accounting date.
                        string scheck = "SELECT count(*) as inum from cw_accitems_gl INNER JOIN sys_bank on cw_accitems_gl.ACCID=sys_bank.CWGLACCID where sys_bank.GID in ('" + EscapeSqlValue(ds1.Tables[0].Rows[i]["ACCOUNT"].ToString().Trim()) + "') and cw_accitems_gl.[year]=SUBSTRING('" + EscapeSqlValue(strACCDATE) + "',1,4)";
                        // int.Parse throws if the count comes back empty or non-numeric.
                        int countnum = int.Parse(DA.GetStrSQL("inum", scheck));

                        if (countnum == 0)
                        {
                            // Unmapped accounts are counted rather than stopping at the first one,
                            // but any non-zero total leads to rejection.
                            notSetAccount = notSetAccount + 1;
                        }
                    }

                    // A single unmapped account rejects the whole voucher before any new voucher
                    // is generated. The old vouchers are deleted only after this check passes.
                    if (notSetAccount > 0)
                    {
                        r.Success = false;
                        r.Message = "请先设置账户总账代码信息!" + r.Message;
                        return r;
                    }
                }
            }
            #endregion
            // Item lines on the same ORDNO under other account ids are left in place. The items
            // are removed before their headers.
            DA.GetExecuteSqlCommand("delete from cw_vouitems_gl where ORDNO='" + EscapeSqlValue(strORDNO) + "' and (ACCID='5101' or ACCID='5401')");//库存商品5101--成本5401
            DA.GetExecuteSqlCommand("delete from cw_vouchers_gl where ORDNO='" + EscapeSqlValue(strORDNO) + "'");//删除凭证

            // Splitting the quoted list keeps the quotes on each element, so "'G1','G2'" gives
            // "'G1'" and "'G2'". The element count is the settlement count shown in the messages,
            // and an empty GID list still yields the one element "''".
            string[] arrayGid = strGids.Trim().Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
            // A value of "True", which is how a bit column renders, makes one call for all GIDs
            // together with an empty join clause. Any other value takes the per-GID loop below.
            if (ds.Tables[0].Rows[0]["ISMGSC"].ToString().Trim() == "True")
            {
                //美国生成凭证
                inum = getSCToSettlement(ds, dsDesignGlitem, "", strGids.Trim(), headData, bodyList, strACCDATE, strUserID, companyid, dateMODIFIEDTIME, strORDNO, sVKNO, sVOUNO, sVOUALLNO, blISCHECKED, sCHECKEDGID, dateCHECKEDTIME);
                isucc = isucc + "," + inum;
                // isucc starts with a comma, so a negative inum puts "-" at index 1, which is why
                // the test is > 0. An inum of -1 gives ",-1" and reports one failed voucher.
                if (isucc.IndexOf("-") > 0)
                {
                    smsg = "共" + arrayGid.Length + "票结算单，生成0条凭证，失败1条凭证！";
                }
                else
                {
                    smsg = "共" + arrayGid.Length + "票结算单，生成1条凭证，失败0条凭证！";
                }

                r.Success = true;
                r.Message = smsg;
                return r;
            }
            int isucccnum = 0;//成功条数
            if (arrayGid.Length > 0)
            {
                //成功生成的条数
                for (int i = 0; i < arrayGid.Length; i++)
                {
                    // Each GID is generated on its own, with BILLNO and SETTLETYPE added to the
                    // join clause passed to getSCToSettlement.
                    string strJOINWHERE = ",BILLNO,SETTLETYPE";
                    inum = getSCToSettlement(ds, dsDesignGlitem, strJOINWHERE, arrayGid[i].ToString().Trim(), headData, bodyList, strACCDATE, strUserID, companyid, dateMODIFIEDTIME, strORDNO, sVKNO, sVOUNO, sVOUALLNO, blISCHECKED, sCHECKEDGID, dateCHECKEDTIME);
                    isucc = isucc + "," + inum;

                    // The test checks the whole accumulated string, so after the first negative
                    // result no later call is counted. Results 3, -1, 2 give ",3" (counted),
                    // ",3,-1" and ",3,-1,2", which is 1 success and 2 failures.
                    if (isucc.IndexOf("-") < 0)
                    {
                        isucccnum += 1;
                    }
                }
            }
            // Failures are the GID count minus the successes. Success is true here even when every
            // generation failed, so only the message shows the outcome.
            smsg = "共" + arrayGid.Length + "票结算单，生成" + isucccnum + "条凭证，失败" + (arrayGid.Length - isucccnum) + "条凭证！";
            r.Success = true;
            r.Message = smsg;
            return r;
        }
    }
}
