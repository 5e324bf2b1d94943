/*
 * Supports making accounting vouchers from selected fee-settlement records by building SQL against
 * the settlement view and the ledger setup tables. GetCodeCurrencyList collects the distinct
 * non-RMB currencies of the chosen settlements, each with a rate for the current accounting date,
 * and SetCodeCurrencyData reads them into models. onAddCwVouchers loads the first ledger settings
 * row and the item mappings, then runs a chain of checks, each of which returns early with Success
 * false and a setup message. It then makes either one merged voucher or one voucher per settlement
 * through GetIsVoucher and getSC, and reports the counts in the message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Data;
using HcUtility.Comm;
using System.Data;
using CalbeRo.EntityDA;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using CalbeRo.Areas.Account.Models.MsCwVouchersGl3;


namespace CalbeRo.Areas.Account.DAL.Chfee_Settlement {
    public partial class ChsettlementDAL {
        //根据GIDS返回币别数据
        public static List<MsCwVouchersGl4> GetCodeCurrencyList(string strGids , string companyid) {
            // The accounting date filters the rate lookup; a null date becomes an empty string
            // before quotes are doubled.
            string strACCDATE = CalbeRo.Areas.CommMng.DAL.BasicDataRefDAL.GetACCDATE();
            StringBuilder strSql = new StringBuilder();
            // The correlated subquery takes the first BEGRATE whose LINKGID belongs to a
            // code_currency row named like the view's currency; with no such rate row, FCYEXRATE
            // comes back NULL.
            strSql.Append("select CURRENCY" +
                            ",(select top 1 BEGRATE from cw_currency_rate where ACCDATE='" + (strACCDATE ?? "").Replace("'", "''") + "' and LINKGID in (select GID from code_currency where CODENAME=VW_ch_fee_settlement_do.CURRENCY)) as FCYEXRATE" +
                            " from VW_ch_fee_settlement_do where CURRENCY<>'RMB'");
            if (!string.IsNullOrEmpty(strGids)) {
                // Turns the comma list into a quoted IN list, e.g. "a,b" becomes " and GID_S in
                // ('a','b')".
                string strWhere = " and GID_S in ('"+strGids.Trim().Replace("'", "''").Replace(",", "','") +"')";
                strSql.Append(strWhere);
            } else {
                // With no GIDs, an always-false predicate makes the query return no rows instead
                // of every currency in the view.
                strSql.Append(" and 1<0");
            }
            // Grouping by CURRENCY yields one row per currency, so the rate subquery appears once
            // per currency.
            strSql.Append(" group by CURRENCY order by CURRENCY");
            return SetCodeCurrencyData(strSql);          
        }
        //取凭证币别list
        private static List<MsCwVouchersGl4> SetCodeCurrencyData( StringBuilder strSql) {
            List<MsCwVouchersGl4> Modellist = new List<MsCwVouchersGl4>();
            // Uses the default database from the Enterprise Library configuration.
            Database db = Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase();
            using (IDataReader reader = db.ExecuteReader(CommandType.Text, strSql.ToString())) {
                while (reader.Read()) {
                    MsCwVouchersGl4 Model = new MsCwVouchersGl4();
                    // A SQL NULL arrives as DBNull, not null, and Convert.ToString turns DBNull
                    // into an empty string, so a missing rate yields FCYEXRATE "".
                    Model.CURR = reader["CURRENCY"] == null ? "" : Convert.ToString(reader["CURRENCY"]);
                    Model.FCYEXRATE = reader["FCYEXRATE"] == null ? "" : Convert.ToString(reader["FCYEXRATE"]);
                    Modellist.Add(Model);
                }
                reader.Close();

            }         
            return Modellist;
        }

        //收费结算制单
        public static DBResult onAddCwVouchers(string strGids, MsCwVouchersGl3 headData
            , List<MsCwVouchersGl4>  bodyList, string strUserID, string strSHOWNAME, string companyid) { 
            DBResult rv = new DBResult();
            T_ALL_DA daAll = new T_ALL_DA();
            string strSql = "";
            int intAdd = 0;
            string strAdd = "";
            // strGids must be non-null because it is trimmed here; "a,b" becomes "'a','b'", the
            // form spliced into every IN clause below.
            string GIDS = "'" + strGids.Trim().Replace("'", "''").Replace(",", "','") + "'";            
            string strOk = "操作完成！";
            string ACCDATE = CalbeRo.Areas.CommMng.DAL.BasicDataRefDAL.GetACCDATE();            
            // Holds whichever default pending account id the branch taken reads, first on the
            // receivable side and then on the payment side.
            string ISARMBSPENDING = "";
            //问题1139人工制单提示错误“默认收费结算借方外币”未设置。两处提示都改下：如果选择的项目设置人工制单“内地业务收费结算默认币别”为人民币就不用验证是否设置应收账款外币（默认收费结算借方外币）科目的币别信息
            strSql = "SELECT top 1 * from cw_design_gl";
            DataSet dsCwDesignGl = daAll.GetAllSQL(strSql);
            if (dsCwDesignGl == null) {
                rv.Success = false;
                rv.Message = "请先设置帐套信息!" + rv.Message;
                return rv;
            }

            //取帐套信息项目核算匹配
            strSql = "SELECT [GID],[LINKGID],[ITEMGID],[OPTYPE],[MODIFIEDUSER],[MODIFIEDTIME],[MODIFIEDUSERNAME]=(select top 1 SHOWNAME from [user] where gid=[cw_design_gl_item].MODIFIEDUSER),[ITEMCODE]=(SELECT top 1 ITEMCODE from cw_item where GID=[cw_design_gl_item].[ITEMGID]),[ITEMNAME]=(SELECT top 1 ITEMNAME from cw_item where GID=[cw_design_gl_item].[ITEMGID]) FROM [cw_design_gl_item] ORDER BY [ITEMCODE]";
            // The item mappings are passed to getSC, and whether this dataset is null decides if
            // the item-account check below runs.
            DataSet dsCwDesignSet = daAll.GetAllSQL(strSql);
            //验证对方科目是否未设置
            strSql = "select ACCOUNT from (SELECT isnull((case when isnull(ACCOUNTRMB,'')='' then isnull(ACCOUNTUSD,'') ELSE isnull(ACCOUNTRMB,'') END),'') as ACCOUNT from VW_ch_fee_settlement_do where 1=1 and (VOUCHERNO is NULL or VOUCHERNO='') and gid_s in(" + GIDS + ") and ((ACCOUNTRMB<>'' and ACCOUNTRMB is not NULL) OR (ACCOUNTUSD<>'' and ACCOUNTUSD is not NULL))) as a group by ACCOUNT";
            DataSet dsAccSet = daAll.GetAllSQL(strSql);
            if (dsAccSet != null) {
                if (dsAccSet.Tables[0].Rows.Count > 0) {
                    int intAccIntNo = 0;
                    for (int i = 0; i < dsAccSet.Tables[0].Rows.Count; i++) {
                        // Each account value is matched as a sys_bank GID, counting its ledger
                        // account rows whose year equals the first four characters of the
                        // accounting date.
                        strSql = "SELECT count(*) as inum from cw_accitems_gl INNER JOIN sys_bank on cw_accitems_gl.ACCID=sys_bank.CWGLACCID where sys_bank.GID in ('" + dsAccSet.Tables[0].Rows[i]["ACCOUNT"].ToString().Trim().Replace("'", "''") + "') and cw_accitems_gl.[year]=SUBSTRING('" + (ACCDATE ?? "").Replace("'", "''") + "',1,4)";
                        int AccInum = int.Parse(daAll.GetStrSQL("inum", strSql));
                        if (AccInum == 0)
                            intAccIntNo += 1;
                    }
                    // Every account is examined first, so one message covers any number of
                    // accounts with no ledger row.
                    if (intAccIntNo > 0) {
                        rv.Success = false;
                        rv.Message = "请先设置账户总账代码信息!" + rv.Message;
                        return rv;
                    }
                }
            }
            //验证币别
            if (dsCwDesignGl.Tables[0].Rows[0]["ISARMBSPENDING"].ToString() == "False")
            {
                // Counts unvouchered non-RMB rows whose currency is not registered to that
                // account; any count above zero stops voucher making.
                strSql = " SELECT count(CURRENCY) as inum From VW_ch_fee_settlement_do WHERE 1=1 and (VOUCHERNO='' OR VOUCHERNO is NULL) and CURRENCY<>'RMB' and gid_s in (" + GIDS +
                ")  and CURRENCY not in (SELECT CURRENCY from cw_accitems_currency where LINKGID in (SELECT GID from cw_accitems_gl where ACCID='" + dsCwDesignGl.Tables[0].Rows[0]["ARFC"].ToString().Trim().Replace("'", "''") + "'))";
                string strNum = daAll.GetStrSQL("inum", strSql);
                // An empty result is treated like zero, so the check passes.
                if (strNum != "" && strNum != "0")
                {
                    rv.Success = false;
                    rv.Message = "请先设置应收账款外币（" + dsCwDesignGl.Tables[0].Rows[0]["ARFC"].ToString().Trim() + "）科目的币别信息!" + rv.Message;
                    return rv;
                }
            }
            else {
                ISARMBSPENDING = dsCwDesignGl.Tables[0].Rows[0]["ARMBSPENDING"].ToString().Trim();
                strSql = " SELECT count(CURRENCY) as inum From VW_ch_fee_settlement_do WHERE 1=1 and (VOUCHERNO='' OR VOUCHERNO is NULL) and CURRENCY<>'RMB' and gid_s in (" + GIDS +
                ")  and CURRENCY not in (SELECT CURRENCY from cw_accitems_currency where LINKGID in (SELECT GID from cw_accitems_gl where ACCID='" + ISARMBSPENDING.Replace("'", "''") +
                "'))";
                string strNum = daAll.GetStrSQL("inum", strSql);
                if (strNum != "" && strNum != "0")
                {
                    rv.Success = false;
                    rv.Message = "请先设置默认收费结算借方外币（" + dsCwDesignGl.Tables[0].Rows[0]["ARMBSPENDING"].ToString().Trim() + "）科目的币别信息!" + rv.Message;
                    return rv;
                }
            }
            //验证付方外币科目
            if (dsCwDesignGl.Tables[0].Rows[0]["ISAPMBSPENDING"].ToString() == "False")
            {
                strSql = " SELECT count(CURRENCY) as inum From VW_ch_fee_settlement_do WHERE 1=1 and (VOUCHERNO='' OR VOUCHERNO is NULL) and CURRENCY<>'RMB' and gid_s in (" + GIDS +
                ")  and CURRENCY not in (SELECT CURRENCY from cw_accitems_currency where LINKGID in (SELECT GID from cw_accitems_gl where ACCID='" + dsCwDesignGl.Tables[0].Rows[0]["APFC"].ToString().Trim().Replace("'", "''") + "'))";
                string strNum = daAll.GetStrSQL("inum", strSql);
                if (strNum != "" && strNum != "0")
                {
                    rv.Success = false;
                    rv.Message = "请先设置应付账款外币（" + dsCwDesignGl.Tables[0].Rows[0]["APFC"].ToString().Trim() + "）科目的币别信息!" + rv.Message;
                    return rv;
                }
            } 
            else {
                ISARMBSPENDING = dsCwDesignGl.Tables[0].Rows[0]["APMBSPENDING"].ToString().Trim();
                strSql = " SELECT count(CURRENCY) as inum From VW_ch_fee_settlement_do WHERE 1=1 and (VOUCHERNO='' OR VOUCHERNO is NULL) and CURRENCY<>'RMB' and gid_s in (" + GIDS +
                ")  and CURRENCY not in (SELECT CURRENCY from cw_accitems_currency where LINKGID in (SELECT GID from cw_accitems_gl where ACCID='" + ISARMBSPENDING.Replace("'", "''") + "'))";
                string strNum = daAll.GetStrSQL("inum", strSql);
                if (strNum != "" && strNum != "0")
                {
                    rv.Success = false;
                    rv.Message = "请先设置默认付费结算借方外币（" + dsCwDesignGl.Tables[0].Rows[0]["APMBSPENDING"].ToString().Trim() + "）科目的币别信息!" + rv.Message;
                    return rv;
                }
            }
           
            //验证要索引的必须设置为核算科目
            if (dsCwDesignSet == null) {
                if (dsCwDesignGl.Tables[0].Rows[0]["ISARTMSFC"].ToString() == "False")
                {
                    strSql = "SELECT COUNT(*) as inum from cw_accitems_gl where ISITEMACC=1 and ACCID in ('" + dsCwDesignGl.Tables[0].Rows[0]["AR"].ToString().Trim().Replace("'", "''") + "','" + dsCwDesignGl.Tables[0].Rows[0]["ARFC"].ToString().Trim().Replace("'", "''") + "','" + dsCwDesignGl.Tables[0].Rows[0]["AP"].ToString().Trim().Replace("'", "''") + "','" + dsCwDesignGl.Tables[0].Rows[0]["APFC"].ToString().Trim().Replace("'", "''") + "','" + dsCwDesignGl.Tables[0].Rows[0]["CASH"].ToString().Trim().Replace("'", "''") + "')";
                }
                else
                {
                    // Each pending account is listed twice, and the duplicates in the IN list do
                    // not change the count.
                    strSql = "SELECT COUNT(*) as inum from cw_accitems_gl where ISITEMACC=1 and ACCID in ('" + dsCwDesignGl.Tables[0].Rows[0]["ARMBSPENDING"].ToString().Trim().Replace("'", "''") + "','" + dsCwDesignGl.Tables[0].Rows[0]["ARMBSPENDING"].ToString().Trim().Replace("'", "''") + "','" + dsCwDesignGl.Tables[0].Rows[0]["APMBSPENDING"].ToString().Trim().Replace("'", "''") + "','" + dsCwDesignGl.Tables[0].Rows[0]["APMBSPENDING"].ToString().Trim().Replace("'", "''") + "','" + dsCwDesignGl.Tables[0].Rows[0]["CASH"].ToString().Trim().Replace("'", "''") + "')";
                }
                string strNum = daAll.GetStrSQL("inum", strSql);
                if (strNum != "" && strNum != "0")
                {
                    rv.Success = false;
                    rv.Message = "请先设置帐套信息中的核算项目匹配设置!" + rv.Message;
                    return rv;
                }
            }

            // The split works on the quoted list, so each element keeps its quotes, e.g. "'a','b'"
            // gives ["'a'", "'b'"]; only Length is used for the summary counts.
            string[] arrGIDS = GIDS.Trim().Split(new Char[] { ',' }, StringSplitOptions.RemoveEmptyEntries); 


            // When ISMGSC is "True", all selected settlements go into one voucher; otherwise each
            // settlement is processed separately.
            if (dsCwDesignGl.Tables[0].Rows[0]["ISMGSC"].ToString().Trim() == "True")
            {
                //合并制单
                rv = GetIsVoucher(strGids);
                if (rv.Success == false) {
                    strOk = rv.Message;
                } else {
                    // The merged call passes an empty column suffix, while the per-settlement call
                    // passes ",BILLNO,SETTLETYPE".
                    intAdd = getSC(dsCwDesignGl, dsCwDesignSet, "", GIDS.Trim(), headData, bodyList, ACCDATE, strUserID, companyid);
                    strAdd = strAdd + ","+intAdd;
                    // strAdd starts empty, so it becomes ",N"; a negative N such as ",-1" puts '-'
                    // at index 1, which reports every settlement under one failed voucher.
                    if (strAdd.IndexOf("-") > 0)
                    {
                        strOk = "共" + arrGIDS.Length + "票结算单，生成0条凭证，失败1条凭证！";
                    }
                    else
                    {
                        strOk = "共" + arrGIDS.Length + "票结算单，生成1条凭证，失败0条凭证！";
                    }
                }                           
            }
            else
            {
                //单票制单
                int intTrue = 0;
                if (arrGIDS.Length > 0)
                {
                    for (int i = 0; i < arrGIDS.Length; i++)
                    {
                        // Quotes are stripped for GetIsVoucher, but getSC below receives the
                        // quoted form, e.g. "'a'".
                        rv = GetIsVoucher(arrGIDS[i].ToString().Trim().Replace("'", ""));
                        if (rv.Success == false) {
                            // This message is overwritten by the summary after the loop.
                            strOk = rv.Message;
                        }else{
                            string strNo = ",BILLNO,SETTLETYPE";
                            intAdd = getSC(dsCwDesignGl, dsCwDesignSet, strNo, arrGIDS[i].ToString().Trim(), headData, bodyList, ACCDATE, strUserID, companyid);
                            strAdd = strAdd + "," + intAdd;
                            // A non-negative result from getSC counts as a made voucher.
                            if (intAdd >= 0)
                            {
                                intTrue += 1;
                            }
                        }
                       
                    }
                }
                // Failures include settlements rejected by GetIsVoucher; e.g. 3 settlements with 2
                // successes report 2 made and 1 failed.
                strOk = "共" + arrGIDS.Length + "票结算单，生成" + intTrue + "条凭证，失败" + (arrGIDS.Length - intTrue) + "条凭证！";
            }
            // Once the checks pass, Success is always true, even if no voucher was made; the
            // outcome is only in the message.
            rv.Success = true;
            rv.Message = strOk;
            return rv;
        }
    }
}
