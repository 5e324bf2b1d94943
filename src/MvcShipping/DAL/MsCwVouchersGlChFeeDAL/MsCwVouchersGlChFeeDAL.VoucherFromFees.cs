/*
 * Builds and saves one general-ledger voucher from the VW_FEE fees that already carry a given
 * voucher number. getSC loads the template's eight account records for the ledger year and derives
 * grouping columns from the template flags and each account's auxiliary accounting flags. Local
 * lambdas then compose summary queries: receivables are debited and payables credited, in local or
 * foreign-currency accounts, and income and spending are posted either in full or as the net per
 * group. Each result row becomes a line through newVouItem, and the header is saved before its
 * lines. Any save failure, or an empty fee set, clears the fees' voucher number; the method
 * returns 1, -2 or -3.
 */
using System;
using System.Collections.Generic;
using System.Data;
using HcUtility.Comm;
using HcUtility.Core;
using CalbeRo.Areas.CommMng.DAL;
using CalbeRo.Areas.Account.Models.MsCwVouchersGl3;
using CalbeRo.EntityDA;
using CalbeRo.MvcShipping.Models.MsCwVouitemsGl;
using CalbeRo.MvcShipping.Models.MsCwVouchersGl;

namespace CalbeRo.MvcShipping.DAL.MsCwVouchersGlChFeeDAL
{
    /// <summary>
    /// 描述：业务模版DAL层文件。
    /// </summary>
    public partial class MsCwVouchersGlChFeeDAL
    {
        #region ★自定义函数区

        /// <summary>
        /// 根据费用生成凭证
        /// </summary>
        /// <param name="dsCwDesign">业务主模板设置</param> 
        /// <param name="dsCwDesignItem">业务子模板设置</param> 
        /// <param name="strISCTGCIC">附加分组字段</param>
        /// <param name="sAndGids">GIDS集合</param>
        /// <param name="headData">表头数据</param>
        /// <param name="bodyList">表体数据(币别汇率)</param>
        /// <param name="strUserID">操作人员ID</param>
        /// <param name="strCompanyID">公司ID</param>
        /// <param name="cfVOUALLNO">凭证号</param>
        protected static int getSC(DataSet dsCwDesign, DataSet dsCwDesignItem, string strISCTGCIC, string sAndGids, MsCwVouchersGl3 headData, List<MsCwVouchersGl4> bodyList, string strUserID, string strCompanyID, string cfVOUALLNO)
        {
            // Holds the result of the latest save; only its Success flag is checked.
            DBResult dr = new DBResult();
            string cfSQL = "";
            string cfExplan = "";
            // Currency shown on the voucher header. Every foreign-currency line overwrites it, so
            // it ends as the currency of the last such line, or RMB when there is none.
            string strCH = "RMB";
            decimal deCH = 0;
            decimal deQ5 = 0;//应收的本币总额
            decimal deQ6 = 0;//应付的RMB总额
            decimal deQ9 = 0;//应收的外币总额
            decimal deQ10 = 0;//应付的外币总额
            //凭证字
            string carr = dsCwDesign.Tables[0].Rows[0]["TVW"].ToString().Trim();
            DataRow drDesign = dsCwDesign.Tables[0].Rows[0];

            //账套数据访问接口
            T_ALL_DA dbsql = new T_ALL_DA();
            //帐本日期
            string sACCDATE = BasicDataRefDAL.GetACCDATE();

            #region//取数和初始化查询字符串
            //应收科目
            cfSQL = "SELECT top 1 * from cw_accitems_gl where [YEAR]=SUBSTRING('" + sACCDATE + "',1,4) and ACCID='" + dsCwDesign.Tables[0].Rows[0]["AR"].ToString().Trim().Replace("'", "''") + "'";
            DataSet dAR = dbsql.GetAllSQL(cfSQL);
            //应收科目(币)
            cfSQL = "SELECT top 1 * from cw_accitems_gl where [YEAR]=SUBSTRING('" + sACCDATE + "',1,4) and ACCID='" + dsCwDesign.Tables[0].Rows[0]["ARFC"].ToString().Trim().Replace("'", "''") + "'";
            DataSet dARFC = dbsql.GetAllSQL(cfSQL);
            //应付科目
            cfSQL = "SELECT top 1 * from cw_accitems_gl where [YEAR]=SUBSTRING('" + sACCDATE + "',1,4) and ACCID='" + dsCwDesign.Tables[0].Rows[0]["AP"].ToString().Trim().Replace("'", "''") + "'";
            DataSet dAP = dbsql.GetAllSQL(cfSQL);
            //应付科目(币)
            cfSQL = "SELECT top 1 * from cw_accitems_gl where [YEAR]=SUBSTRING('" + sACCDATE + "',1,4) and ACCID='" + dsCwDesign.Tables[0].Rows[0]["APFC"].ToString().Trim().Replace("'", "''") + "'";
            DataSet dAPFC = dbsql.GetAllSQL(cfSQL);
            //收入科目
            cfSQL = "SELECT top 1 * from cw_accitems_gl where [YEAR]=SUBSTRING('" + sACCDATE + "',1,4) and ACCID='" + dsCwDesign.Tables[0].Rows[0]["MBINCOME"].ToString().Trim().Replace("'", "''") + "'";
            DataSet dMBINCOME = dbsql.GetAllSQL(cfSQL);
            //支出科目
            cfSQL = "SELECT top 1 * from cw_accitems_gl where [YEAR]=SUBSTRING('" + sACCDATE + "',1,4) and ACCID='" + dsCwDesign.Tables[0].Rows[0]["MBSPENDING"].ToString().Trim().Replace("'", "''") + "'";
            DataSet dMBSPENDING = dbsql.GetAllSQL(cfSQL);
            //收入科目(币)
            cfSQL = "SELECT top 1 * from cw_accitems_gl where [YEAR]=SUBSTRING('" + sACCDATE + "',1,4) and ACCID='" + dsCwDesign.Tables[0].Rows[0]["TMFCI"].ToString().Trim().Replace("'", "''") + "'";
            DataSet dTMFCI = dbsql.GetAllSQL(cfSQL);
            //支出科目(币)
            cfSQL = "SELECT top 1 * from cw_accitems_gl where [YEAR]=SUBSTRING('" + sACCDATE + "',1,4) and ACCID='" + dsCwDesign.Tables[0].Rows[0]["TMSFC"].ToString().Trim().Replace("'", "''") + "'";
            DataSet dTMSFC = dbsql.GetAllSQL(cfSQL);

            //摘要及分组字段
            string[] arrFlag = new string[] { "ISCLIENTNAME", "ISCUSTNO", "ISMBLNO", "ISVESSEL", "ISVOYNO", "ISBSSOURCE" };
            string[] arrField = new string[] { "SETTLEMENTNAME", "CUSTNO", "MBLNO", "VESSEL", "VOYNO", "BSSOURCE" };
            string cfGroupField = "";
            for (int j = 0; j < arrFlag.Length; j++) {
                if (drDesign[arrFlag[j]].ToString().Trim() == "True") {
                    cfGroupField = cfGroupField + "," + arrField[j];
                }
            }
            //收入支出科目的分组字段
            string cfPLGroupField = "";
            // When ISMBINCOME is anything but False, income and spending lines are grouped only by
            // their accounting columns, not the summary columns. They also keep the summary text
            // of the last receivable or payable line.
            if (drDesign["ISMBINCOME"].ToString().Trim() == "False") {
                cfPLGroupField = cfGroupField;
            }

            //序号寄存器
            string cfORDNO = getGid();
            List<MsCwVouitemsGl> itemList = new List<MsCwVouitemsGl>();

            // Quotes are doubled before the number is placed in SQL text.
            string strVouAllNo = (cfVOUALLNO ?? "").Replace("'", "''");
            // Every query reads only fees stamped with this voucher number, further limited by the
            // caller's filter, which must begin with " and".
            string cfFrom = " From VW_FEE WHERE 1=1 and VOUALLNO='" + strVouAllNo + "'" + sAndGids.Trim();
            // Receivable fees count positive and payable fees negative, so a receivable of 100 and
            // a payable of 30 in one group net to 70.
            string cfNetAmount = "(case when FEETYPE='收' then AMOUNT else (-AMOUNT) end)";
            #endregion

            #region//外币汇率
            string cfDW = "";
            string cfFcyRate = "EXCHANGERATE";
            string cfFcyRateCol = "EXCHANGERATE";
            // When ISRATE is false, foreign amounts use the rates entered in bodyList instead of
            // each fee's stored rate.
            if (!headData.ISRATE) {
                //按表体汇率换算外币
                if (bodyList != null) {
                    if (bodyList.Count > 0) {
                        for (int k = 0; k < bodyList.Count; k++) {
                            // Builds one CASE branch per currency: a body row for USD at 7.1 adds
                            // WHEN CURRENCY='USD' THEN 7.1. Currencies without a row fall back to
                            // EXCHANGERATE.
                            cfDW = cfDW + " WHEN CURRENCY='" + bodyList[k].CURR.ToString().Trim().Replace("'", "''") + "' THEN " + bodyList[k].FCYEXRATE.ToString().Trim();
                        }
                    }
                }
                // A branch that never matches keeps the CASE expression valid when bodyList is
                // null or empty.
                if (cfDW == "") {
                    cfDW = " WHEN 1=0 THEN EXCHANGERATE";
                }
                cfFcyRate = "(CASE" + cfDW + " ELSE EXCHANGERATE END)";
                // The alias keeps the column name EXCHANGERATE, so line rates are read the same
                // way in both modes. Grouping still uses the stored rate column, so fees with
                // different stored rates stay on separate rows.
                cfFcyRateCol = cfFcyRate + " as EXCHANGERATE";
            }
            #endregion

            #region//查询语句构造
            //取得科目核算分类字段
            Func<DataSet, string, string> getClassField = (dsAcc, cfBase) => {
                DataRow drAcc = dsAcc.Tables[0].Rows[0];
                string cfField = "";
                if (drAcc["ISCORPACC"].ToString().Trim() == "True") {
                    // When ISCLIENTNAME is set, SETTLEMENTNAME is skipped if cfBase already has
                    // it, so it is not selected twice. When cfBase is empty, as for income and
                    // spending grouped without summary fields, it is still added.
                    if (drDesign["ISCLIENTNAME"].ToString().Trim() != "True") {
                        cfField = cfField + ",SETTLEMENTNAME";
                    } else {
                        if (cfBase.IndexOf("SETTLEMENTNAME") < 0) {
                            cfField = cfField + ",SETTLEMENTNAME";
                        }
                    }
                }
                if (drAcc["ISEMPLACC"].ToString().Trim() == "True") {
                    cfField = cfField + ",SALE";
                }
                if (drAcc["ISDEPTACC"].ToString().Trim() == "True") {
                    cfField = cfField + ",DEPTGID,DEPTNAME";
                }
                if (drAcc["ISITEMACC"].ToString().Trim() == "True") {
                    if (dsCwDesignItem != null) {
                        cfField = cfField + ",OPLBNAME";
                    }
                }
                return cfField;
            };

            //按费用类型、汇率、币别汇总
            Func<string, string, string, string, string> getDetailSQL = (cfRateCol, cfRate, cfGroup, cfFilter) =>
                "SELECT FEETYPE," + cfRateCol + ",CURRENCY,SUM(AMOUNT) AS je,SUM(Convert(decimal(18,2),(AMOUNT*" + cfRate + "))) AS hj " + cfGroup
                + cfFrom + cfFilter
                + " GROUP BY FEETYPE,EXCHANGERATE,CURRENCY" + cfGroup
                + " ORDER BY FEETYPE desc,CURRENCY" + cfGroup;

            //按费用类型汇总
            Func<string, string, string, string> getSumSQL = (cfRate, cfGroup, cfFilter) =>
                "SELECT FEETYPE,SUM(AMOUNT) AS je,SUM(Convert(decimal(18,2),(AMOUNT*" + cfRate + "))) AS hj " + cfGroup
                + cfFrom + cfFilter
                + " GROUP BY FEETYPE" + cfGroup
                + " ORDER BY FEETYPE" + cfGroup;

            //收付相抵后按汇率、币别汇总
            Func<string, string, string, string, string> getNetSQL = (cfRateCol, cfRate, cfGroup, cfFilter) =>
                "SELECT " + cfRateCol + ",CURRENCY,SUM(" + cfNetAmount + ") AS je,SUM(Convert(decimal(18,2),(" + cfNetAmount + "*" + cfRate + "))) AS hj " + cfGroup
                + cfFrom + cfFilter
                + " GROUP BY EXCHANGERATE,CURRENCY" + cfGroup
                + " ORDER BY CURRENCY" + cfGroup;

            //收付相抵后合计
            Func<string, string, string, string, string> getNetTotalSQL = (cfRate, cfBase, cfField, cfFilter) => {
                string cfNetSQLText = "SELECT SUM(" + cfNetAmount + ") AS je,SUM(Convert(decimal(18,2),(" + cfNetAmount + "*" + cfRate + "))) AS hj " + cfBase + cfField + strISCTGCIC;
                cfNetSQLText = cfNetSQLText + cfFrom + cfFilter;
                string cfGroup = cfBase.Trim() + cfField.Trim() + strISCTGCIC;
                if (cfGroup.Trim() != "") {
                    cfGroup = cfGroup.Trim().Substring(1);
                    cfNetSQLText = cfNetSQLText + " GROUP BY " + cfGroup;
                    cfNetSQLText = cfNetSQLText + " ORDER BY " + cfGroup;
                }
                return cfNetSQLText;
            };

            //本位币与外币查询，返回[本位币,外币]
            Func<bool, DataSet, DataSet, string, string, string[]> getFeeSQL = (isSameAcc, dsAcc, dsAccFC, cfBase, cfFeeType) => {
                string[] arrFeeSQL = new string[] { "", "" };
                string cfField = getClassField(dsAcc, cfBase);
                string cfGroup = cfBase + cfField + strISCTGCIC;
                // When the local and foreign accounts are the same and the account is a
                // foreign-currency one, it gets RMB detail at the stored rate plus non-RMB detail
                // at the chosen rate. Any other shared account gets one converted total per fee
                // type.
                if (isSameAcc) {
                    if (dsAcc.Tables[0].Rows[0]["ISFCY"].ToString().Trim() == "True") {
                        arrFeeSQL[0] = getDetailSQL("EXCHANGERATE", "EXCHANGERATE", cfGroup, " and FEETYPE='" + cfFeeType + "' and CURRENCY='RMB'");
                        arrFeeSQL[1] = getDetailSQL(cfFcyRateCol, cfFcyRate, cfGroup, " and FEETYPE='" + cfFeeType + "' and CURRENCY<>'RMB'");
                    } else {
                        arrFeeSQL[0] = getSumSQL(cfFcyRate, cfGroup, " and FEETYPE='" + cfFeeType + "'");
                    }
                } else {
                    // With two accounts, RMB fees go as totals to the local account, grouped by
                    // its accounting columns. Other currencies go as detail to the foreign
                    // account, grouped by that account's columns.
                    arrFeeSQL[0] = getSumSQL("EXCHANGERATE", cfGroup, " and FEETYPE='" + cfFeeType + "' and CURRENCY='RMB'");
                    cfField = getClassField(dsAccFC, cfBase);
                    cfGroup = cfBase + cfField + strISCTGCIC;
                    arrFeeSQL[1] = getDetailSQL(cfFcyRateCol, cfFcyRate, cfGroup, " and FEETYPE='" + cfFeeType + "' and CURRENCY<>'RMB'");
                }
                return arrFeeSQL;
            };
            #endregion

            #region//计算各科目的SQL语句
            //应收科目
            string[] arrSQL = getFeeSQL(drDesign["AR"].ToString().Trim() == drDesign["ARFC"].ToString().Trim(), dAR, dARFC, cfGroupField, "收");
            string cfARSQL = arrSQL[0];
            string cfARFCSQL = arrSQL[1];
            //应付科目
            arrSQL = getFeeSQL(drDesign["AP"].ToString().Trim() == drDesign["APFC"].ToString().Trim(), dAP, dAPFC, cfGroupField, "付");
            string cfAPSQL = arrSQL[0];
            string cfAPFCSQL = arrSQL[1];
            //收入科目
            bool isSameIncome = drDesign["MBINCOME"].ToString().Trim() == drDesign["TMFCI"].ToString().Trim();
            arrSQL = getFeeSQL(isSameIncome, dMBINCOME, dTMFCI, cfPLGroupField, "收");
            string cfIncomeSQL = arrSQL[0];
            string cfIncomeFCSQL = arrSQL[1];
            //支出科目
            arrSQL = getFeeSQL(drDesign["MBSPENDING"].ToString().Trim() == drDesign["TMSFC"].ToString().Trim(), dMBSPENDING, dTMSFC, cfPLGroupField, "付");
            string cfSpendSQL = arrSQL[0];
            string cfSpendFCSQL = arrSQL[1];

            //收支差额
            string cfNetSQL = "";
            string cfNetFCSQL = "";
            // Net rows can post to either the income or the spending account, so the grouping
            // takes the union of both accounts' columns without repeats. ,SETTLEMENTNAME and ,SALE
            // give ,SETTLEMENTNAME,SALE.
            string cfClassfield1 = getClassField(dMBINCOME, cfPLGroupField);
            foreach (string cfSpendField in getClassField(dMBSPENDING, cfPLGroupField).Split(',')) {
                if (cfSpendField != "" && (cfClassfield1 + ",").IndexOf("," + cfSpendField + ",") < 0) {
                    cfClassfield1 = cfClassfield1 + "," + cfSpendField;
                }
            }
            // Whether the net queries split RMB from other currencies is decided by the income
            // accounts alone.
            if (isSameIncome) {
                if (dMBINCOME.Tables[0].Rows[0]["ISFCY"].ToString().Trim() == "True") {
                    cfNetSQL = getNetSQL("EXCHANGERATE", "EXCHANGERATE", cfPLGroupField + cfClassfield1 + strISCTGCIC, " and CURRENCY='RMB'");
                    cfNetFCSQL = getNetSQL(cfFcyRateCol, cfFcyRate, cfPLGroupField + cfClassfield1 + strISCTGCIC, " and CURRENCY<>'RMB'");
                } else {
                    cfNetSQL = getNetTotalSQL(cfFcyRate, cfPLGroupField, cfClassfield1, "");
                }
            } else {
                cfNetSQL = getNetTotalSQL("EXCHANGERATE", cfPLGroupField, cfClassfield1, " and CURRENCY='RMB'");
                // The foreign net query is grouped by the foreign income account's columns only.
                cfClassfield1 = getClassField(dTMFCI, cfPLGroupField);
                cfNetFCSQL = getNetSQL(cfFcyRateCol, cfFcyRate, cfPLGroupField + cfClassfield1 + strISCTGCIC, " and CURRENCY<>'RMB'");
            }
            #endregion

            #region//取得费用数据记录
            // Result sets for foreign queries stay null when no query was built, and each posting
            // loop below skips a null set.
            DataSet rsAR = dbsql.GetAllSQL(cfARSQL);
            DataSet rsARFC = null;
            if (cfARFCSQL.Trim() != "") {
                rsARFC = dbsql.GetAllSQL(cfARFCSQL);
            }
            DataSet rsAP = dbsql.GetAllSQL(cfAPSQL);
            DataSet rsAPFC = null;
            if (cfAPFCSQL.Trim() != "") {
                rsAPFC = dbsql.GetAllSQL(cfAPFCSQL);
            }
            DataSet rsIncome = dbsql.GetAllSQL(cfIncomeSQL);
            DataSet rsIncomeFC = null;
            if (cfIncomeFCSQL.Trim() != "") {
                rsIncomeFC = dbsql.GetAllSQL(cfIncomeFCSQL);
            }
            DataSet rsSpend = dbsql.GetAllSQL(cfSpendSQL);
            DataSet rsSpendFC = null;
            if (cfSpendFCSQL.Trim() != "") {
                rsSpendFC = dbsql.GetAllSQL(cfSpendFCSQL);
            }
            DataSet rsNet = dbsql.GetAllSQL(cfNetSQL);
            DataSet rsNetFC = null;
            if (cfNetFCSQL.Trim() != "") {
                rsNetFC = dbsql.GetAllSQL(cfNetFCSQL);
            }
            #endregion

            #region//凭证明细构造
            //摘要
            Func<DataRow, string> getExplan = drRow => {
                string cfText = "";
                for (int j = 0; j < arrFlag.Length; j++) {
                    if (drDesign[arrFlag[j]].ToString().Trim() == "True") {
                        cfText = cfText + " " + drRow[arrField[j]].ToString().Trim();
                    }
                }
                return cfText;
            };

            //按科目生成凭证明细
            Func<DataSet, DataRow, string, MsCwVouitemsGl> newVouItem = (dsAcc, drRow, cfAccCol) => {
                DataRow drAcc = dsAcc.Tables[0].Rows[0];
                MsCwVouitemsGl item = new MsCwVouitemsGl();
                //序号寄存器
                item.ORDNO = cfORDNO.Trim();
                item.ITEMNO = 0;
                item.PACCID = "";
                item.PROPERTY = 0;
                item.GRADE = 0;
                //科目代码
                item.ACCID = drDesign[cfAccCol].ToString().Trim();
                item.AMTDR = 0;
                item.AMTCR = 0;
                item.ISFCY = false;
                item.FCYNO = "RMB";
                item.FCYDR = 0;
                item.FCYCR = 0;
                //科目名称
                item.ACCNAME = drAcc["ACCNAME"].ToString().Trim();
                item.ISDEPTACC = bool.Parse(drAcc["ISDEPTACC"].ToString().Trim());
                item.ISEMPLACC = bool.Parse(drAcc["ISEMPLACC"].ToString().Trim());
                item.ISCORPACC = bool.Parse(drAcc["ISCORPACC"].ToString().Trim());
                item.ISITEMACC = bool.Parse(drAcc["ISITEMACC"].ToString().Trim());
                // An account whose balance side is 借 (debit) gets D; every other value gets C.
                if (drAcc["DC"].ToString().Trim() == "借") {
                    item.DC = "D";
                } else {
                    item.DC = "C";
                }
                string cfMemo = "";

                //科目全称
                item.CORPID = "";
                item.CUSTOMERNAME = "";
                // Each auxiliary value taken from the row is also added to a memo, each part
                // preceded by ▁. The memo is appended to the full account name.
                if (drAcc["ISCORPACC"].ToString().Trim() == "True") {
                    item.CORPID = "";
                    //客户方名称
                    item.CUSTOMERNAME = drRow["SETTLEMENTNAME"].ToString().Trim();
                    cfMemo = cfMemo + "▁" + item.CUSTOMERNAME;
                }
                if (drAcc["ISEMPLACC"].ToString().Trim() == "True") {
                    //职员
                    item.SALE = drRow["SALE"].ToString().Trim();
                    cfMemo = cfMemo + "▁" + item.SALE;
                }
                if (drAcc["ISDEPTACC"].ToString().Trim() == "True") {
                    //部门
                    item.DEPTGID = drRow["DEPTGID"].ToString().Trim();
                    cfMemo = cfMemo + "▁" + drRow["DEPTNAME"].ToString().Trim();
                }
                if (drAcc["ISITEMACC"].ToString().Trim() == "True") {
                    //项目
                    item.ITEMGID = "";
                    if (dsCwDesignItem != null) {
                        // Matches the row's operation type against OPTYPE, and the loop does not
                        // stop at a match. With several matches, ITEMGID takes the last one while
                        // the memo lists every matched item name.
                        for (int j = 0; j < dsCwDesignItem.Tables[0].Rows.Count; j++) {
                            if (drRow["OPLBNAME"].ToString().Trim() == dsCwDesignItem.Tables[0].Rows[j]["OPTYPE"].ToString().Trim()) {
                                item.ITEMGID = dsCwDesignItem.Tables[0].Rows[j]["ITEMGID"].ToString().Trim();
                                cfMemo = cfMemo + "▁" + dsCwDesignItem.Tables[0].Rows[j]["ITEMNAME"].ToString().Trim();
                            }
                        }
                    }
                }
                item.ACCALL = BasicDataRefDAL.setCAGA(drAcc["PACCGID"].ToString(), item.ACCNAME.ToString().Trim()) + cfMemo;

                //摘要
                item.EXPLAN = cfExplan;
                item.FCYEXRATE = 1;
                item.BLNO = "";
                // Lines are marked as system-generated unless the template's ISVBM is True.
                if (drDesign["ISVBM"].ToString().Trim() == "True") {
                    item.ISSYS = false;
                } else {
                    item.ISSYS = true;
                }
                //备用
                item.QTYUNIT = "";
                //数量借贷方
                item.QTYDR = 0;
                item.QTYCR = 0;
                //部门
                item.DEPTID = "";
                //职员
                item.EMPLID = "";
                //备用
                item.PITEMID = 0;
                item.ITEMID = "";
                item.FIELD1 = "";
                item.FIELD2 = "";
                item.FIELD3 = "";
                item.FIELD4 = "";
                item.FIELD5 = "";
                item.FIELD6 = "";
                item.FIELD7 = "";
                item.FIELD8 = "";
                item.FIELD9 = "";
                item.FIELD10 = "";
                item.FSETTLCODE = "";
                item.FSETTLENO = "";
                item.MODIFIEDUSER = strUserID;
                return item;
            };
            #endregion

            // A voucher is built only if at least one receivable or payable result set exists.
            // Otherwise the fees are released and -3 is returned.
            if (rsAR != null || rsARFC != null || rsAP != null || rsAPFC != null) {

                #region//应收科目
                if (rsAR != null) {
                    for (int k = 0; k < rsAR.Tables[0].Rows.Count; k++) {
                        DataRow drFee = rsAR.Tables[0].Rows[k];
                        cfExplan = getExplan(drFee);
                        MsCwVouitemsGl vi = newVouItem(dAR, drFee, "AR");
                        // Receivable lines debit the converted amount hj; deQ5 collects them for
                        // the header total.
                        vi.AMTDR = decimal.Parse(drFee["hj"].ToString().Trim());
                        deQ5 = deQ5 + vi.AMTDR;
                        deCH = 1;
                        if (drDesign["ISMBLNO"].ToString().Trim() == "True") {
                            vi.BLNO = drFee["MBLNO"].ToString().Trim();
                        }
                        itemList.Add(vi);
                    }
                }
                #endregion

                #region//应收科目(币)
                if (rsARFC != null) {
                    for (int k = 0; k < rsARFC.Tables[0].Rows.Count; k++) {
                        DataRow drFee = rsARFC.Tables[0].Rows[k];
                        cfExplan = getExplan(drFee);
                        MsCwVouitemsGl vi = newVouItem(dARFC, drFee, "ARFC");
                        // Foreign receivable lines carry the converted amount as the local debit
                        // and the original amount je as the foreign debit, together with the row's
                        // rate.
                        vi.AMTDR = decimal.Parse(drFee["hj"].ToString().Trim());
                        vi.FCYNO = drFee["CURRENCY"].ToString().Trim();
                        strCH = vi.FCYNO;
                        //外币
                        vi.FCYDR = decimal.Parse(drFee["je"].ToString().Trim());
                        deQ5 = deQ5 + vi.AMTDR;
                        vi.FCYEXRATE = decimal.Parse(drFee["EXCHANGERATE"].ToString().Trim());
                        deCH = vi.FCYEXRATE;
                        if (drDesign["ISMBLNO"].ToString().Trim() == "True") {
                            vi.BLNO = drFee["MBLNO"].ToString().Trim();
                        }
                        itemList.Add(vi);
                    }
                }
                #endregion

                #region//应付科目
                if (rsAP != null) {
                    for (int k = 0; k < rsAP.Tables[0].Rows.Count; k++) {
                        DataRow drFee = rsAP.Tables[0].Rows[k];
                        cfExplan = getExplan(drFee);
                        MsCwVouitemsGl vi = newVouItem(dAP, drFee, "AP");
                        // Payable lines are credits; deQ6 collects them.
                        vi.AMTCR = decimal.Parse(drFee["hj"].ToString().Trim());
                        deQ6 = deQ6 + vi.AMTCR;
                        deCH = 1;
                        if (drDesign["ISMBLNO"].ToString().Trim() == "True") {
                            vi.BLNO = drFee["MBLNO"].ToString().Trim();
                        }
                        itemList.Add(vi);
                    }
                }
                #endregion

                #region//应付科目(币)
                if (rsAPFC != null) {
                    for (int k = 0; k < rsAPFC.Tables[0].Rows.Count; k++) {
                        DataRow drFee = rsAPFC.Tables[0].Rows[k];
                        cfExplan = getExplan(drFee);
                        MsCwVouitemsGl vi = newVouItem(dAPFC, drFee, "APFC");
                        vi.AMTCR = decimal.Parse(drFee["hj"].ToString().Trim());
                        vi.FCYNO = drFee["CURRENCY"].ToString().Trim();
                        strCH = vi.FCYNO;
                        //外币
                        vi.FCYCR = decimal.Parse(drFee["je"].ToString().Trim());
                        deQ6 = deQ6 + vi.AMTCR;
                        vi.FCYEXRATE = decimal.Parse(drFee["EXCHANGERATE"].ToString().Trim());
                        deCH = vi.FCYEXRATE;
                        if (drDesign["ISMBLNO"].ToString().Trim() == "True") {
                            vi.BLNO = drFee["MBLNO"].ToString().Trim();
                        }
                        itemList.Add(vi);
                    }
                }
                #endregion

                //借贷方合计
                decimal deAmtDr = deQ5 + deQ9 * deCH;
                decimal deAmtCr = deQ6 + deQ10 * deCH;

                // 全额 posts income and spending in full, 差额 posts only the net per group, and any
                // other value adds no income or spending lines. With receivables of 100 and
                // payables of 30, the full method gives debits 100 + 30 and credits 30 + 100. The
                // net method credits income with 70, giving debits 100 and credits 30 + 70.
                if (drDesign["AMCODE"].ToString().Trim() == "全额") {

                    #region//收入科目
                    if (rsIncome != null) {
                        for (int k = 0; k < rsIncome.Tables[0].Rows.Count; k++) {
                            DataRow drFee = rsIncome.Tables[0].Rows[k];
                            if (drDesign["ISMBINCOME"].ToString().Trim() == "False") {
                                cfExplan = getExplan(drFee);
                            }
                            MsCwVouitemsGl vi = newVouItem(dMBINCOME, drFee, "MBINCOME");
                            // Income lines are credits, mirroring the receivable debits.
                            vi.AMTCR = decimal.Parse(drFee["hj"].ToString().Trim());
                            deAmtCr = deAmtCr + vi.AMTCR;
                            itemList.Add(vi);
                        }
                    }
                    #endregion

                    #region//收入科目(币)
                    if (rsIncomeFC != null) {
                        for (int k = 0; k < rsIncomeFC.Tables[0].Rows.Count; k++) {
                            DataRow drFee = rsIncomeFC.Tables[0].Rows[k];
                            if (drDesign["ISMBINCOME"].ToString().Trim() == "False") {
                                cfExplan = getExplan(drFee);
                            }
                            MsCwVouitemsGl vi = newVouItem(dTMFCI, drFee, "TMFCI");
                            vi.AMTCR = decimal.Parse(drFee["hj"].ToString().Trim());
                            deAmtCr = deAmtCr + vi.AMTCR;
                            vi.FCYNO = drFee["CURRENCY"].ToString().Trim();
                            strCH = vi.FCYNO;
                            vi.FCYCR = decimal.Parse(drFee["je"].ToString().Trim());
                            vi.FCYEXRATE = decimal.Parse(drFee["EXCHANGERATE"].ToString().Trim());
                            itemList.Add(vi);
                        }
                    }
                    #endregion

                    #region//支出科目
                    if (rsSpend != null) {
                        for (int k = 0; k < rsSpend.Tables[0].Rows.Count; k++) {
                            DataRow drFee = rsSpend.Tables[0].Rows[k];
                            if (drDesign["ISMBINCOME"].ToString().Trim() == "False") {
                                cfExplan = getExplan(drFee);
                            }
                            MsCwVouitemsGl vi = newVouItem(dMBSPENDING, drFee, "MBSPENDING");
                            // Spending lines are debits, mirroring the payable credits.
                            vi.AMTDR = decimal.Parse(drFee["hj"].ToString().Trim());
                            deAmtDr = deAmtDr + vi.AMTDR;
                            itemList.Add(vi);
                        }
                    }
                    #endregion

                    #region//支出科目(币)
                    if (rsSpendFC != null) {
                        for (int k = 0; k < rsSpendFC.Tables[0].Rows.Count; k++) {
                            DataRow drFee = rsSpendFC.Tables[0].Rows[k];
                            if (drDesign["ISMBINCOME"].ToString().Trim() == "False") {
                                cfExplan = getExplan(drFee);
                            }
                            MsCwVouitemsGl vi = newVouItem(dTMSFC, drFee, "TMSFC");
                            vi.AMTDR = decimal.Parse(drFee["hj"].ToString().Trim());
                            deAmtDr = deAmtDr + vi.AMTDR;
                            vi.FCYNO = drFee["CURRENCY"].ToString().Trim();
                            strCH = vi.FCYNO;
                            vi.FCYDR = decimal.Parse(drFee["je"].ToString().Trim());
                            vi.FCYEXRATE = decimal.Parse(drFee["EXCHANGERATE"].ToString().Trim());
                            itemList.Add(vi);
                        }
                    }
                    #endregion

                } else if (drDesign["AMCODE"].ToString().Trim() == "差额") {

                    #region//收支差额(本位币)
                    if (rsNet != null) {
                        for (int k = 0; k < rsNet.Tables[0].Rows.Count; k++) {
                            DataRow drFee = rsNet.Tables[0].Rows[k];
                            decimal deJe = decimal.Parse(drFee["je"].ToString().Trim());
                            // A positive net is credited to income. A negative net is debited to
                            // spending with its sign flipped, so -30 becomes a debit of 30, and a
                            // zero net makes no line.
                            if (deJe > 0) {
                                if (drDesign["ISMBINCOME"].ToString().Trim() == "False") {
                                    cfExplan = getExplan(drFee);
                                }
                                MsCwVouitemsGl vi = newVouItem(dMBINCOME, drFee, "MBINCOME");
                                vi.AMTCR = decimal.Parse(drFee["hj"].ToString().Trim());
                                deAmtCr = deAmtCr + vi.AMTCR;
                                itemList.Add(vi);
                            } else if (deJe < 0) {
                                if (drDesign["ISMBINCOME"].ToString().Trim() == "False") {
                                    cfExplan = getExplan(drFee);
                                }
                                MsCwVouitemsGl vi = newVouItem(dMBSPENDING, drFee, "MBSPENDING");
                                vi.AMTDR = -decimal.Parse(drFee["hj"].ToString().Trim());
                                deAmtDr = deAmtDr + vi.AMTDR;
                                itemList.Add(vi);
                            }
                        }
                    }
                    #endregion

                    #region//收支差额(外币)
                    if (rsNetFC != null) {
                        for (int k = 0; k < rsNetFC.Tables[0].Rows.Count; k++) {
                            DataRow drFee = rsNetFC.Tables[0].Rows[k];
                            decimal deJe = decimal.Parse(drFee["je"].ToString().Trim());
                            if (deJe > 0) {
                                if (drDesign["ISMBINCOME"].ToString().Trim() == "False") {
                                    cfExplan = getExplan(drFee);
                                }
                                MsCwVouitemsGl vi = newVouItem(dTMFCI, drFee, "TMFCI");
                                vi.AMTCR = decimal.Parse(drFee["hj"].ToString().Trim());
                                deAmtCr = deAmtCr + vi.AMTCR;
                                vi.FCYNO = drFee["CURRENCY"].ToString().Trim();
                                strCH = vi.FCYNO;
                                vi.FCYCR = decimal.Parse(drFee["je"].ToString().Trim());
                                vi.FCYEXRATE = decimal.Parse(drFee["EXCHANGERATE"].ToString().Trim());
                                itemList.Add(vi);
                            } else if (deJe < 0) {
                                if (drDesign["ISMBINCOME"].ToString().Trim() == "False") {
                                    cfExplan = getExplan(drFee);
                                }
                                MsCwVouitemsGl vi = newVouItem(dTMSFC, drFee, "TMSFC");
                                vi.AMTDR = -decimal.Parse(drFee["hj"].ToString().Trim());
                                deAmtDr = deAmtDr + vi.AMTDR;
                                vi.FCYNO = drFee["CURRENCY"].ToString().Trim();
                                strCH = vi.FCYNO;
                                // The foreign amount is negated too, so the line keeps a positive
                                // foreign debit.
                                vi.FCYDR = -decimal.Parse(drFee["je"].ToString().Trim());
                                vi.FCYEXRATE = decimal.Parse(drFee["EXCHANGERATE"].ToString().Trim());
                                itemList.Add(vi);
                            }
                        }
                    }
                    #endregion
                }

                #region//保存凭证
                MsCwVouchersGl headItem = new MsCwVouchersGl();
                headItem.ORDNO = cfORDNO.Trim();
                headItem.VOUDATE = headData.VOUDATE;
                // The stored number is 记, a four-digit year, a two-digit month and then the
                // sequence, so the four characters from index 7 are the sequence. Parsing drops
                // leading zeros, so 0012 gives 12. The number needs at least 11 characters, or
                // Substring throws.
                headItem.VOUNO = int.Parse(cfVOUALLNO.Substring(7, 4)).ToString();
                headItem.ACCYEAR = DateTime.Parse(headData.VOUDATE.ToString()).Year.ToString();
                headItem.ACCMONTH = DateTime.Parse(headData.VOUDATE.ToString()).Month.ToString();
                if (headItem.ACCMONTH.ToString().Length == 1) {
                    headItem.ACCMONTH = "0" + headItem.ACCMONTH.ToString();
                }
                headItem.VKNO = carr.Trim();
                // The stored number swaps 记 for the template's voucher word.
                headItem.VOUALLNO = cfVOUALLNO.Replace("记", carr.Trim());
                headItem.ATTACHS = 1;
                headItem.AMTDR = deAmtDr;
                headItem.AMTCR = deAmtCr;
                // The header shows a single currency: the last foreign one met, or RMB.
                headItem.FCY = strCH;
                headItem.QTY = "";
                headItem.VOUPROP = "";
                headItem.PREPARED = headData.PREPARED.ToString().Trim();
                headItem.CHECKED = "";
                headItem.ENTERED = "";
                headItem.ERRMSG = "";
                headItem.ISDELETE = false;
                headItem.DELETEUSER = "";
                headItem.DbOperationType = DbOperationType.DbotIns;
                ModelObjectDB modb = new ModelObjectDB();
                // The header is saved first; lines are saved only after it succeeds.
                dr = modb.Save(headItem, "");
                if (dr.Success) {
                    // Lines are numbered from 1 in the order they were added: receivable, foreign
                    // receivable, payable, foreign payable, then income and spending.
                    int iItemNo = 1;
                    foreach (MsCwVouitemsGl vi in itemList) {
                        // Each line gets a fresh GUID as its key.
                        vi.GID = Guid.NewGuid().ToString();
                        vi.ITEMNO = iItemNo;
                        vi.DbOperationType = DbOperationType.DbotIns;
                        ModelObjectDB modbItem = new ModelObjectDB();
                        dr = modbItem.Save(vi, "");
                        // On the first failed line, the voucher is deleted by ORDNO and the fees'
                        // voucher number is cleared so they can be selected again. -2 tells the
                        // caller the voucher failed.
                        if (!dr.Success) {
                            //保存失败，删除凭证并释放费用的凭证号
                            MsCwVouchersGlDAL.MsCwVouchersGlDAL.Delete(cfORDNO.Trim(), strUserID);
                            cfSQL = "update ch_fee set VOUALLNO='' where VOUALLNO='" + strVouAllNo + "'" + sAndGids;
                            dbsql.GetExecuteSqlCommand(cfSQL);
                            return -2;
                        }
                        iItemNo++;
                    }
                } else {
                    //保存失败，释放费用的凭证号
                    cfSQL = "update ch_fee set VOUALLNO='' where VOUALLNO='" + strVouAllNo + "'" + sAndGids;
                    dbsql.GetExecuteSqlCommand(cfSQL);
                    return -2;
                }
                #endregion
            } else {
                //无费用记录，释放费用的凭证号
                cfSQL = "update ch_fee set VOUALLNO='' where VOUALLNO='" + strVouAllNo + "'" + sAndGids;
                dbsql.GetExecuteSqlCommand(cfSQL);
                return -3;
            }
            // Reached only after the header and every line were saved.
            return 1;
        }
        #endregion
    }
}
