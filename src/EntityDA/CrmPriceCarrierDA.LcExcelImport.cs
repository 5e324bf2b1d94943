/*
 * Writes each flagged row of a spreadsheet-shaped DataSet into crm_price_carrier as a record of
 * TYPE 'LC', matched on LANE, CARRIER and CORPID. InsertInfoExcelLC reads one PORTLOAD value for
 * the importing user's company, then walks every row of every table. For each row whose FLAG is Y,
 * a select decides whether the matching records are updated in place or a new record with a fresh
 * GID from getBSNO is inserted. Both paths take only carrier, lane, effective date, remarks,
 * CARRIERCN and the fee texts from the sheet, and blank or zero most other columns. Per-row
 * outcome codes are folded into one integer for the caller, while any exception ends the import
 * and reaches the caller.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using CalbeRo.DataAccess;
/// <summary>
/// Carrier表
/// </summary>
namespace CalbeRo.EntityDA
{
    public partial class CrmPriceCarrierDA
    {
        /// <summary>
        /// 20150120 2.1.4,  根据Excel数据表插入
        /// </summary>
        /// <param name="dsexcel"></param>
        /// <param name="strUserID"></param>
        /// <param name="strCORPID"></param>
        /// <returns></returns>
        public int InsertInfoExcelLC(DataSet dsexcel, string strUserID, string strCORPID)
        {
            // Only the loading-port lookup below goes through this helper. All reads and writes of
            // rate rows go through SqlHelper.
            T_ALL_DA t_all_da = new T_ALL_DA();
            // flag holds the outcome of the row just handled: 1 for a written row, -6 or -7 for a
            // statement that touched nothing, -1 when the select gave no DataSet, and -9 for an
            // unflagged row. After the loops it is overwritten with the folded result and
            // returned, so its per-row value only matters while being folded into ret.
            int flag = 0;
            // ret starts at 0, which means no flagged row has finished yet. The end of the method
            // uses that 0 to tell "nothing was flagged" apart from a real outcome. After the first
            // flagged row it only ever holds 1 or a negative code copied from flag.
            int ret = 0;
            // strSql first holds a row's duplicate-check select and, on the update path, is then
            // reused for that row's update text. The insert path builds its own string instead, so
            // strSql still holds the select text while an insert runs.
            string strSql;

            #region 获取POL
            //增加CORPID过滤
            string strPOL = t_all_da.GetStrSQL("PORTLOAD", "select PORTLOAD from subcomp_seae_def where CORPID=(select GID from company where GID=(select COMPANYID from user_company where USERID='" + (strUserID ?? "").Replace("'", "''") + "') and ISDELETED=0 and ISDISABLE=0)");
            #endregion
            // Only the first table's row count is checked here, but every table in the set is
            // walked below. A DataSet with no tables throws at this index instead of returning a
            // code. The port lookup above runs once per call, so every row inserted in this call
            // gets the same PODLOAD.
            if (dsexcel.Tables[0].Rows.Count > 0)
            {
                // Every table must carry the columns FLAG, CARRIER, LANE, EFFECTIVEDATE, REMARK,
                // CARRIERCN, BOOKINGFEE, CTNFEE, THCFEE, FILEFEE and REMARK2. A missing column
                // makes the DataRow indexer throw. For FLAG this happens outside the try block.
                foreach (DataTable dstemp in dsexcel.Tables)
                {
                    // Rows are read in table order and then in row order, and each flagged row is
                    // written before the next one is read. So a row inserted earlier in this call
                    // is already visible to a later row's duplicate check. Nothing is batched or
                    // de-duplicated in memory.
                    foreach (DataRow dr in dstemp.Rows)
                    {
                        // The match is exact and case-sensitive after trimming. "Y" is processed;
                        // "y", "YES" or an empty or DBNull cell (DBNull.ToString() gives "") falls
                        // to the -9 branch.
                        if (dr["FLAG"].ToString().Trim().Equals("Y"))
                        {
                            // There is no transaction around the loop. Each row's update or insert
                            // commits on its own connection, so rows written before an exception
                            // stay written.
                            try
                            {
                                // A DBNull cell turns into "" through ToString, so carrier and
                                // lane are never null here. Both are trimmed before they become
                                // the match key, so " MSK " and "MSK" find the same record.
                                string strCARRIER = dr["CARRIER"] == null ? "" : dr["CARRIER"].ToString().Trim();
                                // strCARRIER and strLANE feed only the select. The update and
                                // insert parameters re-read the same cells with the same trim, so
                                // the keys stay equal only while all those expressions are changed
                                // together. strCORPID is trimmed while the select is built, so a
                                // null company id throws here, inside the try, on the first
                                // flagged row. A sheet with no flagged rows returns -9 without
                                // ever touching it.
                                string strLANE = dr["LANE"] == null ? "" : dr["LANE"].ToString().Trim();
                                //检查重复
                                strSql = "select GID,LOCKFLAG,PODLOAD,PORTDISCHARGE,DESTINATION,CARRIER,FORWARDER,ETD,TT,VIA,POC,SVC,LANE,CARRIERLANE,OWS,VALIDDATE,EFFECTIVEDATE,"
                               + "INPUTBY,INPUTTIME,MODIFYTIME,COMMODITY,SC,NAMEAC,SICUT,CUSCLSG,CYCLSG,"
                               + "[20GP0],[20GP1],[20GP2],[20GP3],"
                               + "[40GP0],[40GP1],[40GP2],[40GP3],"
                               + "[40HQ0],[40HQ1],[40HQ2],[40HQ3],"
                               + "[45HQ0],[45HQ1],[45HQ2],[45HQ3],"
                               + "MODIFIEDUSER,ISISSUE,"
                               + "PROFIT20GP1,PROFIT40GP1,PROFIT40HQ1,"
                               + "PROFIT45HQ1,"
                               + "OF20GP,BAF20GP,CAF20GP,PSS20GP,GRI20GP,INLAND20GP,ISPS20GP,SZ20GP,AG20GP,"
                               + "OF40GP,BAF40GP,CAF40GP,PSS40GP,GRI40GP,INLAND40GP,ISPS40GP,SZ40GP,AG40GP,"
                               + "OF40HQ,BAF40HQ,CAF40HQ,PSS40HQ,GRI40HQ,INLAND40HQ,ISPS40HQ,SZ40HQ,AG40HQ,"
                               + "OF45HQ,BAF45HQ,CAF45HQ,PSS45HQ,GRI45HQ,INLAND45HQ,ISPS45HQ,SZ45HQ,AG45HQ,"
                               + "REMARK,CARRIERCN,BOOKINGFEE,CTNFEE,THCFEE,FILEFEE,"
                               + "LCLCOST,LCLPRICE,CISF,REMARK2,CORPID,"
                               + "[40RH0],[40RH1],[40RH2],[40RH3],"
                               + "PROFIT40RH1,PROFIT40RH2,PROFIT40RH3,"
                               + "OF40RH,BAF40RH,CAF40RH,PSS40RH,GRI40RH,INLAND40RH,ISPS40RH,SZ40RH,AG40RH,"
                               + "PIRICEVIAPORT,"
                               + "[20RS0],[20RS1],[20RS2],[20RS3],"
                               + "[PROFIT20RS1],[PROFIT20RS2],[PROFIT20RS3],"
                               + "[OF20RS],[BAF20RS],[CAF20RS],[PSS20RS],[GRI20RS],[INLAND20RS],[ISPS20RS],[SZ20RS],[AG20RS],"
                               + "[40NOR0],[40NOR1],[40NOR2],[40NOR3],"
                               + "[PROFIT40NOR1],[PROFIT40NOR2],[PROFIT40NOR3],"
                               + "[OF40NOR],[BAF40NOR],[CAF40NOR],[PSS40NOR],[GRI40NOR],[INLAND40NOR],[ISPS40NOR],[SZ40NOR],[AG40NOR]"
                               + " from crm_price_carrier where LANE='" + strLANE.Replace("'", "''") + "' and CARRIER='" + strCARRIER.Replace("'", "''") + "' and TYPE='LC' and CORPID='" + strCORPID.Trim().Replace("'", "''") + "'";

                                // The key is LANE + CARRIER + TYPE 'LC' + CORPID. Single quotes in
                                // each value are doubled before being spliced into the text, so a
                                // lane like O'HARE stays inside its literal. Only the row count of
                                // the result is used; the selected columns are not read.
                                DataSet ds = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, strSql);
                                // A null result is reported as -1 for this row.
                                if (ds != null)
                                {
                                    // Declared once and filled by whichever branch runs: 109
                                    // parameters for the update, 138 for the insert. Placeholders
                                    // bind to parameters by name, so a parameter no placeholder
                                    // mentions is sent without effect, while a placeholder with no
                                    // parameter of that name makes the statement fail.
                                    SqlParameter[] UpdateparamsEdit;
                                    // Any existing match goes to the update. The update's WHERE
                                    // uses the same key, so if several records share it, all of
                                    // them are overwritten. Two flagged rows with the same carrier
                                    // and lane in one sheet both hit the update path once the
                                    // first has been inserted.
                                    if (ds.Tables[0].Rows.Count > 0) //更新
                                    {
                                        // The array size must equal the number of parameters
                                        // created below. The SQL refers to them by name, so their
                                        // order only matters for the index-based value assignments
                                        // further down.
                                        UpdateparamsEdit = new SqlParameter[109];
                                        // Parameter names held in the PARM_MODULE_ constants must
                                        // match placeholders used in the update text. Only
                                        // @CARRIER is referenced there, as part of the WHERE key.
                                        UpdateparamsEdit[0] = new SqlParameter(PARM_MODULE_PORTDISCHARGE, SqlDbType.VarChar, 60);
                                        // Only the WHERE clause reads this parameter; no SET
                                        // assignment uses it. The stored carrier text is therefore
                                        // never rewritten, and it already equals the trimmed sheet
                                        // value because the record was matched on it.
                                        UpdateparamsEdit[1] = new SqlParameter(PARM_MODULE_CARRIER, SqlDbType.VarChar, 50);
                                        // The ETD and TT parameters, like the one at index 0,
                                        // appear in no SET assignment. So the ETD, TT and
                                        // PORTDISCHARGE columns keep their stored values on
                                        // update, whatever is assigned to these parameters below.
                                        UpdateparamsEdit[2] = new SqlParameter(PARM_MODULE_ETD, SqlDbType.VarChar, 50);
                                        UpdateparamsEdit[3] = new SqlParameter(PARM_MODULE_TT, SqlDbType.VarChar, 50);
                                        // From @VIA through @OWS, apart from @LANE, each parameter
                                        // has a matching SET assignment and receives an empty
                                        // string below. So VIA, POC, SVC, CARRIERLANE and OWS are
                                        // cleared to empty text on every re-import of the same
                                        // key.
                                        UpdateparamsEdit[4] = new SqlParameter("@VIA", SqlDbType.VarChar, 60);
                                        UpdateparamsEdit[5] = new SqlParameter("@POC", SqlDbType.VarChar, 100);
                                        UpdateparamsEdit[6] = new SqlParameter("@SVC", SqlDbType.VarChar, 50);
                                        UpdateparamsEdit[7] = new SqlParameter("@LANE", SqlDbType.VarChar, 50);
                                        UpdateparamsEdit[8] = new SqlParameter("@CARRIERLANE", SqlDbType.VarChar, 50);
                                        UpdateparamsEdit[9] = new SqlParameter("@OWS", SqlDbType.VarChar, 200);
                                        // COMMODITY is in the SET list and is assigned empty text.
                                        // Any commodity stored on the record is lost when the same
                                        // carrier and lane are imported again.
                                        UpdateparamsEdit[10] = new SqlParameter("@COMMODITY", SqlDbType.VarChar, 1024);
                                        // Decimal parameters declared without size or scale take
                                        // their precision and scale from the assigned value. The 0
                                        // assigned below sends a plain zero.
                                        UpdateparamsEdit[11] = new SqlParameter("@D_20GP0", SqlDbType.Decimal);
                                        // Only slots 0 and 1 of 20GP, 40GP and 40HQ appear in the
                                        // update. The slot 2 and 3 columns and every 45HQ price
                                        // column listed in the select get no assignment, so they
                                        // keep their stored values on update.
                                        UpdateparamsEdit[12] = new SqlParameter("@D_20GP1", SqlDbType.Decimal);
                                        UpdateparamsEdit[13] = new SqlParameter("@D_40GP0", SqlDbType.Decimal);
                                        UpdateparamsEdit[14] = new SqlParameter("@D_40GP1", SqlDbType.Decimal);
                                        UpdateparamsEdit[15] = new SqlParameter("@D_40HQ0", SqlDbType.Decimal);
                                        UpdateparamsEdit[16] = new SqlParameter("@D_40HQ1", SqlDbType.Decimal);

                                        // There is one profit parameter per size that the update
                                        // touches. PROFIT45HQ1, which the select lists, has no
                                        // parameter here and is left alone by the update.
                                        UpdateparamsEdit[17] = new SqlParameter("@PROFIT20GP1", SqlDbType.Decimal);
                                        UpdateparamsEdit[18] = new SqlParameter("@PROFIT40GP1", SqlDbType.Decimal);
                                        UpdateparamsEdit[19] = new SqlParameter("@PROFIT40HQ1", SqlDbType.Decimal);
                                        // Each container size has nine surcharge parameters in the
                                        // fixed order OF, BAF, CAF, PSS, GRI, INLAND, ISPS, SZ,
                                        // AG: 20GP at indexes 20 to 28, 40GP at 29 to 37 and 40HQ
                                        // at 38 to 46. The value assignments below address these
                                        // by index, so inserting a parameter in the middle shifts
                                        // every later assignment onto the wrong parameter.
                                        UpdateparamsEdit[20] = new SqlParameter("@OF20GP", SqlDbType.Decimal);
                                        UpdateparamsEdit[21] = new SqlParameter("@BAF20GP", SqlDbType.Decimal);
                                        UpdateparamsEdit[22] = new SqlParameter("@CAF20GP", SqlDbType.Decimal);
                                        UpdateparamsEdit[23] = new SqlParameter("@PSS20GP", SqlDbType.Decimal);
                                        UpdateparamsEdit[24] = new SqlParameter("@GRI20GP", SqlDbType.Decimal);
                                        UpdateparamsEdit[25] = new SqlParameter("@INLAND20GP", SqlDbType.Decimal);
                                        UpdateparamsEdit[26] = new SqlParameter("@ISPS20GP", SqlDbType.Decimal);
                                        UpdateparamsEdit[27] = new SqlParameter("@SZ20GP", SqlDbType.Decimal);
                                        UpdateparamsEdit[28] = new SqlParameter("@AG20GP", SqlDbType.Decimal);

                                        // The 40GP group, indexes 29 to 37, is in the same fee
                                        // order as 20GP. Its SET assignments pair each parameter
                                        // with the column of the same name.
                                        UpdateparamsEdit[29] = new SqlParameter("@OF40GP", SqlDbType.Decimal);
                                        UpdateparamsEdit[30] = new SqlParameter("@BAF40GP", SqlDbType.Decimal);
                                        UpdateparamsEdit[31] = new SqlParameter("@CAF40GP", SqlDbType.Decimal);
                                        UpdateparamsEdit[32] = new SqlParameter("@PSS40GP", SqlDbType.Decimal);
                                        UpdateparamsEdit[33] = new SqlParameter("@GRI40GP", SqlDbType.Decimal);
                                        UpdateparamsEdit[34] = new SqlParameter("@INLAND40GP", SqlDbType.Decimal);
                                        UpdateparamsEdit[35] = new SqlParameter("@ISPS40GP", SqlDbType.Decimal);
                                        UpdateparamsEdit[36] = new SqlParameter("@SZ40GP", SqlDbType.Decimal);
                                        UpdateparamsEdit[37] = new SqlParameter("@AG40GP", SqlDbType.Decimal);

                                        // The 40HQ group, indexes 38 to 46, is the last of the
                                        // size-less decimal blocks. There is no 45HQ surcharge
                                        // group on the update path.
                                        UpdateparamsEdit[38] = new SqlParameter("@OF40HQ", SqlDbType.Decimal);
                                        UpdateparamsEdit[39] = new SqlParameter("@BAF40HQ", SqlDbType.Decimal);
                                        UpdateparamsEdit[40] = new SqlParameter("@CAF40HQ", SqlDbType.Decimal);
                                        UpdateparamsEdit[41] = new SqlParameter("@PSS40HQ", SqlDbType.Decimal);
                                        UpdateparamsEdit[42] = new SqlParameter("@GRI40HQ", SqlDbType.Decimal);
                                        UpdateparamsEdit[43] = new SqlParameter("@INLAND40HQ", SqlDbType.Decimal);
                                        UpdateparamsEdit[44] = new SqlParameter("@ISPS40HQ", SqlDbType.Decimal);
                                        UpdateparamsEdit[45] = new SqlParameter("@SZ40HQ", SqlDbType.Decimal);
                                        UpdateparamsEdit[46] = new SqlParameter("@AG40HQ", SqlDbType.Decimal);

                                        // @REMARK, at index 47, is the first sheet-backed value
                                        // after the zeroed decimal block. The later value
                                        // assignment depends on that index.
                                        UpdateparamsEdit[47] = new SqlParameter("@REMARK", SqlDbType.VarChar, 1024);
                                        // MODIFIEDUSER is overwritten with the importing user on
                                        // every update. The SET list has no INPUTBY, so the user
                                        // who created the record is kept.
                                        UpdateparamsEdit[48] = new SqlParameter("@MODIFIEDUSER", SqlDbType.VarChar, 36);

                                        // CARRIERCN through FILEFEE are copied from the sheet on
                                        // update. LCLCOST, LCLPRICE and CISF, declared right after
                                        // them, are cleared to empty text instead.
                                        UpdateparamsEdit[49] = new SqlParameter("@CARRIERCN", SqlDbType.VarChar, 100);
                                        UpdateparamsEdit[50] = new SqlParameter("@BOOKINGFEE", SqlDbType.VarChar, 50);
                                        UpdateparamsEdit[51] = new SqlParameter("@CTNFEE", SqlDbType.VarChar, 50);
                                        UpdateparamsEdit[52] = new SqlParameter("@THCFEE", SqlDbType.VarChar, 50);
                                        UpdateparamsEdit[53] = new SqlParameter("@FILEFEE", SqlDbType.VarChar, 50);
                                        UpdateparamsEdit[54] = new SqlParameter("@LCLCOST", SqlDbType.VarChar, 50);
                                        UpdateparamsEdit[55] = new SqlParameter("@LCLPRICE", SqlDbType.VarChar, 50);
                                        UpdateparamsEdit[56] = new SqlParameter("@CISF", SqlDbType.VarChar, 50);
                                        // REMARK2 is the second free-text column copied from the
                                        // sheet, with the same declared size as REMARK.
                                        UpdateparamsEdit[57] = new SqlParameter("@REMARK2", SqlDbType.VarChar, 1024);

                                        // @TYPE and @CORPID are created and valued but not
                                        // referenced in the update text. TYPE stays 'LC' and
                                        // CORPID is matched through the spliced literal in the
                                        // WHERE clause.
                                        UpdateparamsEdit[58] = new SqlParameter("@TYPE", SqlDbType.VarChar, 3);

                                        UpdateparamsEdit[59] = new SqlParameter("@CORPID", SqlDbType.VarChar, 36);

                                        // The 40RH block, indexes 60 to 75, passes 9 as the size
                                        // argument where the earlier decimal blocks pass none.
                                        // Only 0 is ever assigned, so the stored values are the
                                        // same either way.
                                        UpdateparamsEdit[60] = new SqlParameter("@D_40RH0", SqlDbType.Decimal, 9);
                                        UpdateparamsEdit[61] = new SqlParameter("@D_40RH1", SqlDbType.Decimal, 9);
                                        UpdateparamsEdit[62] = new SqlParameter("@D_40RH2", SqlDbType.Decimal, 9);
                                        UpdateparamsEdit[63] = new SqlParameter("@D_40RH3", SqlDbType.Decimal, 9);

                                        // Profit exists only for slots 1 to 3 here, matching
                                        // PROFIT40RH1 to PROFIT40RH3 in the SET list. There is no
                                        // slot 0 profit.
                                        UpdateparamsEdit[64] = new SqlParameter("@PROFIT40RH1", SqlDbType.Decimal, 9);
                                        UpdateparamsEdit[65] = new SqlParameter("@PROFIT40RH2", SqlDbType.Decimal, 9);
                                        UpdateparamsEdit[66] = new SqlParameter("@PROFIT40RH3", SqlDbType.Decimal, 9);

                                        // The 40RH surcharges, indexes 67 to 75, follow the same
                                        // nine-fee order as the other sizes.
                                        UpdateparamsEdit[67] = new SqlParameter("@OF40RH", SqlDbType.Decimal, 9);
                                        UpdateparamsEdit[68] = new SqlParameter("@BAF40RH", SqlDbType.Decimal, 9);
                                        UpdateparamsEdit[69] = new SqlParameter("@CAF40RH", SqlDbType.Decimal, 9);
                                        UpdateparamsEdit[70] = new SqlParameter("@PSS40RH", SqlDbType.Decimal, 9);
                                        UpdateparamsEdit[71] = new SqlParameter("@GRI40RH", SqlDbType.Decimal, 9);
                                        UpdateparamsEdit[72] = new SqlParameter("@INLAND40RH", SqlDbType.Decimal, 9);
                                        UpdateparamsEdit[73] = new SqlParameter("@ISPS40RH", SqlDbType.Decimal, 9);
                                        UpdateparamsEdit[74] = new SqlParameter("@SZ40RH", SqlDbType.Decimal, 9);
                                        UpdateparamsEdit[75] = new SqlParameter("@AG40RH", SqlDbType.Decimal, 9);

                                        // @PIRICEVIAPORT at index 76 is the only VarChar parameter
                                        // after index 59. That is why it gets an empty string of
                                        // its own while the zero loop starts just after it, at 77.
                                        UpdateparamsEdit[76] = new SqlParameter("@PIRICEVIAPORT", SqlDbType.VarChar, 60);

                                        // From here to the end of the array every parameter is
                                        // decimal: the 20RS group at 77 to 92 and the 40NOR group
                                        // at 93 to 108. The value loop relies on this. A text
                                        // parameter added in this range would receive the integer
                                        // 0 instead of text.
                                        UpdateparamsEdit[77] = new SqlParameter("@D_20RS0", SqlDbType.Decimal, 9);
                                        UpdateparamsEdit[78] = new SqlParameter("@D_20RS1", SqlDbType.Decimal, 9);
                                        UpdateparamsEdit[79] = new SqlParameter("@D_20RS2", SqlDbType.Decimal, 9);
                                        UpdateparamsEdit[80] = new SqlParameter("@D_20RS3", SqlDbType.Decimal, 9);

                                        UpdateparamsEdit[81] = new SqlParameter("@PROFIT20RS1", SqlDbType.Decimal, 9);
                                        UpdateparamsEdit[82] = new SqlParameter("@PROFIT20RS2", SqlDbType.Decimal, 9);
                                        UpdateparamsEdit[83] = new SqlParameter("@PROFIT20RS3", SqlDbType.Decimal, 9);

                                        UpdateparamsEdit[84] = new SqlParameter("@OF20RS", SqlDbType.Decimal, 9);
                                        UpdateparamsEdit[85] = new SqlParameter("@BAF20RS", SqlDbType.Decimal, 9);
                                        UpdateparamsEdit[86] = new SqlParameter("@CAF20RS", SqlDbType.Decimal, 9);
                                        UpdateparamsEdit[87] = new SqlParameter("@PSS20RS", SqlDbType.Decimal, 9);
                                        UpdateparamsEdit[88] = new SqlParameter("@GRI20RS", SqlDbType.Decimal, 9);
                                        UpdateparamsEdit[89] = new SqlParameter("@INLAND20RS", SqlDbType.Decimal, 9);
                                        UpdateparamsEdit[90] = new SqlParameter("@ISPS20RS", SqlDbType.Decimal, 9);
                                        UpdateparamsEdit[91] = new SqlParameter("@SZ20RS", SqlDbType.Decimal, 9);
                                        UpdateparamsEdit[92] = new SqlParameter("@AG20RS", SqlDbType.Decimal, 9);

                                        // The 40NOR group ends the array. Index 108 must be the
                                        // last slot, because the array was sized 109 and every
                                        // slot must hold a parameter before the loop reads .Value
                                        // on it.
                                        UpdateparamsEdit[93] = new SqlParameter("@D_40NOR0", SqlDbType.Decimal, 9);
                                        UpdateparamsEdit[94] = new SqlParameter("@D_40NOR1", SqlDbType.Decimal, 9);
                                        UpdateparamsEdit[95] = new SqlParameter("@D_40NOR2", SqlDbType.Decimal, 9);
                                        UpdateparamsEdit[96] = new SqlParameter("@D_40NOR3", SqlDbType.Decimal, 9);

                                        UpdateparamsEdit[97] = new SqlParameter("@PROFIT40NOR1", SqlDbType.Decimal, 9);
                                        UpdateparamsEdit[98] = new SqlParameter("@PROFIT40NOR2", SqlDbType.Decimal, 9);
                                        UpdateparamsEdit[99] = new SqlParameter("@PROFIT40NOR3", SqlDbType.Decimal, 9);

                                        UpdateparamsEdit[100] = new SqlParameter("@OF40NOR", SqlDbType.Decimal, 9);
                                        UpdateparamsEdit[101] = new SqlParameter("@BAF40NOR", SqlDbType.Decimal, 9);
                                        UpdateparamsEdit[102] = new SqlParameter("@CAF40NOR", SqlDbType.Decimal, 9);
                                        UpdateparamsEdit[103] = new SqlParameter("@PSS40NOR", SqlDbType.Decimal, 9);
                                        UpdateparamsEdit[104] = new SqlParameter("@GRI40NOR", SqlDbType.Decimal, 9);
                                        UpdateparamsEdit[105] = new SqlParameter("@INLAND40NOR", SqlDbType.Decimal, 9);
                                        UpdateparamsEdit[106] = new SqlParameter("@ISPS40NOR", SqlDbType.Decimal, 9);
                                        UpdateparamsEdit[107] = new SqlParameter("@SZ40NOR", SqlDbType.Decimal, 9);
                                        UpdateparamsEdit[108] = new SqlParameter("@AG40NOR", SqlDbType.Decimal, 9);

                                        // On update, the record keeps only carrier, lane, remarks,
                                        // CARRIERCN and the four fee texts from the sheet. The
                                        // descriptive text fields are cleared to "" and the listed
                                        // price, profit and surcharge columns are set to 0. The
                                        // spreadsheet never supplies prices.
                                        UpdateparamsEdit[0].Value = "";
                                        // This value doubles as the WHERE key together with @LANE.
                                        // It must stay identical to strCARRIER, or the update
                                        // misses the record that the select found.
                                        UpdateparamsEdit[1].Value = dr["CARRIER"] == null ? "" : dr["CARRIER"].ToString().Trim();
                                        UpdateparamsEdit[2].Value = "";
                                        UpdateparamsEdit[3].Value = "";
                                        UpdateparamsEdit[4].Value = "";
                                        UpdateparamsEdit[5].Value = "";
                                        UpdateparamsEdit[6].Value = "";
                                        // @LANE is both written and used in the WHERE clause.
                                        // Because it equals the value it matches, the lane of the
                                        // record does not actually change.
                                        UpdateparamsEdit[7].Value = dr["LANE"] == null ? "" : dr["LANE"].ToString().Trim();
                                        UpdateparamsEdit[8].Value = "";
                                        UpdateparamsEdit[9].Value = "";
                                        UpdateparamsEdit[10].Value = "";
                                        // Zeros go to the six price slots at 11 to 16. The boxed
                                        // integer is sent as a decimal because each parameter's
                                        // type was fixed as Decimal when it was created.
                                        UpdateparamsEdit[11].Value = 0;
                                        UpdateparamsEdit[12].Value = 0;
                                        UpdateparamsEdit[13].Value = 0;
                                        UpdateparamsEdit[14].Value = 0;
                                        UpdateparamsEdit[15].Value = 0;
                                        UpdateparamsEdit[16].Value = 0;

                                        // Indexes 17 to 19 are the profits and 20 to 46 the three
                                        // surcharge groups. Every one of them is set to 0 here,
                                        // one assignment per index.
                                        UpdateparamsEdit[17].Value = 0;
                                        UpdateparamsEdit[18].Value = 0;
                                        UpdateparamsEdit[19].Value = 0;
                                        UpdateparamsEdit[20].Value = 0;
                                        UpdateparamsEdit[21].Value = 0;
                                        UpdateparamsEdit[22].Value = 0;
                                        UpdateparamsEdit[23].Value = 0;
                                        UpdateparamsEdit[24].Value = 0;
                                        UpdateparamsEdit[25].Value = 0;
                                        UpdateparamsEdit[26].Value = 0;
                                        UpdateparamsEdit[27].Value = 0;
                                        UpdateparamsEdit[28].Value = 0;

                                        UpdateparamsEdit[29].Value = 0;
                                        UpdateparamsEdit[30].Value = 0;
                                        UpdateparamsEdit[31].Value = 0;
                                        UpdateparamsEdit[32].Value = 0;
                                        UpdateparamsEdit[33].Value = 0;
                                        UpdateparamsEdit[34].Value = 0;
                                        UpdateparamsEdit[35].Value = 0;
                                        UpdateparamsEdit[36].Value = 0;
                                        UpdateparamsEdit[37].Value = 0;

                                        UpdateparamsEdit[38].Value = 0;
                                        UpdateparamsEdit[39].Value = 0;
                                        UpdateparamsEdit[40].Value = 0;
                                        UpdateparamsEdit[41].Value = 0;
                                        UpdateparamsEdit[42].Value = 0;
                                        UpdateparamsEdit[43].Value = 0;
                                        UpdateparamsEdit[44].Value = 0;
                                        UpdateparamsEdit[45].Value = 0;
                                        UpdateparamsEdit[46].Value = 0;
                                        // REMARK is trimmed like the key cells. An empty or DBNull
                                        // cell is stored as empty text, not as NULL.
                                        UpdateparamsEdit[47].Value = dr["REMARK"] == null ? "" : dr["REMARK"].ToString().Trim();
                                        // MODIFIEDUSER is the importing user's id as passed in,
                                        // not trimmed and not quote-escaped, because it goes
                                        // through a parameter.
                                        UpdateparamsEdit[48].Value = strUserID;

                                        // CARRIERCN is overwritten from the sheet on every import,
                                        // so an empty cell clears a value stored earlier.
                                        UpdateparamsEdit[49].Value = dr["CARRIERCN"] == null ? "" : dr["CARRIERCN"].ToString().Trim();
                                        // Fee columns are VarChar, so fee cells are stored as
                                        // trimmed text exactly as typed, e.g. "USD 50"; no numeric
                                        // parsing happens.
                                        UpdateparamsEdit[50].Value = dr["BOOKINGFEE"] == null ? "" : dr["BOOKINGFEE"].ToString().Trim();
                                        // CTNFEE, THCFEE and FILEFEE follow the same rule as
                                        // BOOKINGFEE: trimmed text as typed, with an empty cell
                                        // stored as empty text.
                                        UpdateparamsEdit[51].Value = dr["CTNFEE"] == null ? "" : dr["CTNFEE"].ToString().Trim();
                                        UpdateparamsEdit[52].Value = dr["THCFEE"] == null ? "" : dr["THCFEE"].ToString().Trim();
                                        UpdateparamsEdit[53].Value = dr["FILEFEE"] == null ? "" : dr["FILEFEE"].ToString().Trim();
                                        // LCLCOST, LCLPRICE and CISF have SET assignments, so
                                        // these three columns are cleared to empty text on every
                                        // update.
                                        UpdateparamsEdit[54].Value = "";
                                        UpdateparamsEdit[55].Value = "";
                                        UpdateparamsEdit[56].Value = "";
                                        UpdateparamsEdit[57].Value = dr["REMARK2"] == null ? "" : dr["REMARK2"].ToString().Trim();

                                        // TYPE and CORPID values here are unused by the update
                                        // text; see where they are declared.
                                        UpdateparamsEdit[58].Value = 0;

                                        UpdateparamsEdit[59].Value = 0;

                                        // The 40RH prices, profits and surcharges, indexes 60 to
                                        // 75, are all zeroed.
                                        UpdateparamsEdit[60].Value = 0;
                                        UpdateparamsEdit[61].Value = 0;
                                        UpdateparamsEdit[62].Value = 0;
                                        UpdateparamsEdit[63].Value = 0;

                                        UpdateparamsEdit[64].Value = 0;
                                        UpdateparamsEdit[65].Value = 0;
                                        UpdateparamsEdit[66].Value = 0;

                                        UpdateparamsEdit[67].Value = 0;
                                        UpdateparamsEdit[68].Value = 0;
                                        UpdateparamsEdit[69].Value = 0;
                                        UpdateparamsEdit[70].Value = 0;
                                        UpdateparamsEdit[71].Value = 0;
                                        UpdateparamsEdit[72].Value = 0;
                                        UpdateparamsEdit[73].Value = 0;

                                        UpdateparamsEdit[74].Value = 0;
                                        UpdateparamsEdit[75].Value = 0;
                                        // The update writes PIRICEVIAPORT, so any stored
                                        // PIRICEVIAPORT value is cleared to empty text.
                                        UpdateparamsEdit[76].Value = "";
                                        // Covers the remaining 32 decimal parameters, 77 to 108.
                                        // Because the upper bound is the array length, the loop
                                        // follows the array if it grows, as long as every new
                                        // entry is decimal.
                                        for (int i = 77; i < UpdateparamsEdit.Length; i++)
                                        {
                                            // The integer 0 is stored as the value. With the
                                            // parameter already typed Decimal, it is sent as a
                                            // decimal zero.
                                            UpdateparamsEdit[i].Value = 0;
                                        }

                                        // An empty EFFECTIVEDATE cell clears the stored date to
                                        // NULL. A filled cell is spliced in as a quoted literal
                                        // with quotes doubled, so SQL Server converts the text
                                        // itself. Text it cannot read as a date raises a
                                        // conversion error, which surfaces through the catch
                                        // below.
                                        string strEffectiveDate = "EFFECTIVEDATE=null,";
                                        // The cell's own ToString decides the text that is sent. A
                                        // typed date cell is formatted in the web process's
                                        // current culture, and SQL Server then parses that text
                                        // under its own date settings, so the same date may be
                                        // read differently when the two disagree. A cell holding
                                        // only spaces counts as empty.
                                        if (!dr["EFFECTIVEDATE"].ToString().Trim().Equals(""))
                                        {
                                            // The value is trimmed before quoting, so surrounding
                                            // spaces never reach the server. The trailing comma is
                                            // part of the fragment, not of the template.
                                            strEffectiveDate = "EFFECTIVEDATE='" + dr["EFFECTIVEDATE"].ToString().Trim().Replace("'", "''") + "',";
                                        }

                                        // The {0} slot takes either "EFFECTIVEDATE=null," or
                                        // "EFFECTIVEDATE='…'," and always ends in a comma, so the
                                        // next assignment follows it directly. LOCKFLAG and
                                        // ISISSUE are forced back to 0, and MODIFYTIME comes from
                                        // the server clock, not the web server.
                                        strSql = "update crm_price_carrier set VIA=@VIA,POC=@POC,SVC=@SVC,LANE=@LANE,CARRIERLANE=@CARRIERLANE,OWS=@OWS,{0}"
                                             + "COMMODITY=@COMMODITY,[20GP0]=@D_20GP0,[20GP1]=@D_20GP1,[40GP0]=@D_40GP0,[40GP1]=@D_40GP1,[40HQ0]=@D_40HQ0,[40HQ1]=@D_40HQ1,MODIFYTIME=getdate(),"
                                             + "PROFIT20GP1=@PROFIT20GP1,PROFIT40GP1=@PROFIT40GP1,PROFIT40HQ1=@PROFIT40HQ1,"
                                             + "OF20GP=@OF20GP,BAF20GP=@BAF20GP,CAF20GP=@CAF20GP,PSS20GP=@PSS20GP,GRI20GP=@GRI20GP,INLAND20GP=@INLAND20GP,ISPS20GP=@ISPS20GP,SZ20GP=@SZ20GP,AG20GP=@AG20GP,"
                                             + "OF40GP=@OF40GP,BAF40GP=@BAF40GP,CAF40GP=@CAF40GP,PSS40GP=@PSS40GP,GRI40GP=@GRI40GP,INLAND40GP=@INLAND40GP,ISPS40GP=@ISPS40GP,SZ40GP=@SZ40GP,AG40GP=@AG40GP,"
                                             + "OF40HQ=@OF40HQ,BAF40HQ=@BAF40HQ,CAF40HQ=@CAF40HQ,PSS40HQ=@PSS40HQ,GRI40HQ=@GRI40HQ,INLAND40HQ=@INLAND40HQ,ISPS40HQ=@ISPS40HQ,SZ40HQ=@SZ40HQ,AG40HQ=@AG40HQ,"
                                             + "REMARK=@REMARK, "
                                             + "MODIFIEDUSER=@MODIFIEDUSER,"
                                             + "CARRIERCN=@CARRIERCN,BOOKINGFEE=@BOOKINGFEE,CTNFEE=@CTNFEE,THCFEE=@THCFEE,FILEFEE=@FILEFEE,"
                                             + "LCLCOST=@LCLCOST,LCLPRICE=@LCLPRICE,CISF=@CISF,REMARK2=@REMARK2,"
                                             + "LOCKFLAG=0,ISISSUE=0,"
                                             + "[40RH0] = @D_40RH0,[40RH1] = @D_40RH1 ,[40RH2] = @D_40RH2 ,[40RH3] = @D_40RH3 ,PROFIT40RH1 = @PROFIT40RH1 ,PROFIT40RH2 = @PROFIT40RH2 ,PROFIT40RH3 = @PROFIT40RH3 ,"
                                             + "OF40RH = @OF40RH ,BAF40RH = @BAF40RH ,CAF40RH = @CAF40RH ,PSS40RH = @PSS40RH ,GRI40RH = @GRI40RH ,INLAND40RH = @INLAND40RH ,ISPS40RH = @ISPS40RH ,SZ40RH = @SZ40RH ,AG40RH = @AG40RH ,"
                                             + "PIRICEVIAPORT = @PIRICEVIAPORT,"
                                             + "[20RS0] = @D_20RS0,[20RS1] = @D_20RS1,[20RS2] = @D_20RS2,[20RS3] = @D_20RS3,PROFIT20RS1 = @PROFIT20RS1,PROFIT20RS2 = @PROFIT20RS2,PROFIT20RS3 = @PROFIT20RS3,"
                                             + "OF20RS = @OF20RS,BAF20RS = @BAF20RS,CAF20RS = @CAF20RS,PSS20RS = @PSS20RS,GRI20RS = @GRI20RS,INLAND20RS = @INLAND20RS,ISPS20RS = @ISPS20RS,SZ20RS = @SZ20RS,AG20RS = @AG20RS,"
                                             + "[40NOR0] = @D_40NOR0,[40NOR1] = @D_40NOR1,[40NOR2] = @D_40NOR2,[40NOR3] = @D_40NOR3,PROFIT40NOR1 = @PROFIT40NOR1,PROFIT40NOR2 = @PROFIT40NOR2,PROFIT40NOR3 = @PROFIT40NOR3,"
                                             + "OF40NOR = @OF40NOR,BAF40NOR = @BAF40NOR,CAF40NOR = @CAF40NOR,PSS40NOR = @PSS40NOR,GRI40NOR = @GRI40NOR,INLAND40NOR = @INLAND40NOR,ISPS40NOR = @ISPS40NOR,SZ40NOR = @SZ40NOR,AG40NOR = @AG40NOR"
                                             + " where LANE=@LANE and CARRIER=@CARRIER and TYPE='LC' and CORPID='" + strCORPID.Trim().Replace("'", "''") + "'";

                                        // string.Format treats every brace in the text as a
                                        // placeholder. Adding a literal { or } to this SQL would
                                        // need doubling, or Format throws FormatException.
                                        strSql = string.Format(strSql, strEffectiveDate);
                                        // Each statement opens its own connection from the
                                        // local-transaction connection string and closes it right
                                        // after. Nothing is shared with the select above.
                                        SqlConnection updateConn = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction);
                                        // All 109 parameters are sent with the statement,
                                        // including those no placeholder uses. Apart from the
                                        // spliced CORPID literal and effective date, every sheet
                                        // value reaches the server as a parameter.
                                        flag = SqlHelper.ExecuteNonQuery(updateConn, CommandType.Text, strSql, UpdateparamsEdit);
                                        updateConn.Close();
                                        // ExecuteNonQuery returns the affected row count. Several
                                        // matching records give more than 1, which is collapsed to
                                        // 1.
                                        if (flag > 0)
                                        {
                                            flag = 1;
                                        }
                                        else
                                        {
                                            // -6 means the select found the key but the update
                                            // touched no row, e.g. the record was removed between
                                            // the two statements.
                                            flag = -6;
                                        }
                                    }
                                    else
                                    {
                                        // 138 parameters: the insert supplies every column the
                                        // select lists except LOCKFLAG, ISISSUE and TYPE, which
                                        // are literals in the VALUES list, and EFFECTIVEDATE,
                                        // which is spliced in. The count must match the
                                        // declarations below.
                                        UpdateparamsEdit = new SqlParameter[138];

                                        // Index 0 is the new key. The insert array is laid out
                                        // differently from the update array, so an index such as
                                        // 11 means @D_20GP0 on update but @LANE here. Value
                                        // assignments cannot be copied between the two branches by
                                        // index.
                                        UpdateparamsEdit[0] = new SqlParameter(PARM_MODULE_GID, SqlDbType.VarChar, 36);
                                        // PODLOAD and DESTINATION are written only by the insert.
                                        // The update has no assignment for them, so re-importing a
                                        // key leaves both columns as they were when the record was
                                        // created.
                                        UpdateparamsEdit[1] = new SqlParameter("@PODLOAD", SqlDbType.VarChar, 60);
                                        UpdateparamsEdit[2] = new SqlParameter(PARM_MODULE_PORTDISCHARGE, SqlDbType.VarChar, 60);
                                        UpdateparamsEdit[3] = new SqlParameter("@DESTINATION", SqlDbType.VarChar, 60);
                                        UpdateparamsEdit[4] = new SqlParameter(PARM_MODULE_CARRIER, SqlDbType.VarChar, 50);
                                        // FORWARDER, declared with size 20, is written only on
                                        // insert and is cleared like the other descriptive texts.
                                        UpdateparamsEdit[5] = new SqlParameter("@FORWARDER", SqlDbType.VarChar, 20);
                                        UpdateparamsEdit[6] = new SqlParameter(PARM_MODULE_ETD, SqlDbType.VarChar, 50);
                                        UpdateparamsEdit[7] = new SqlParameter(PARM_MODULE_TT, SqlDbType.VarChar, 50);
                                        UpdateparamsEdit[8] = new SqlParameter("@VIA", SqlDbType.VarChar, 60);
                                        UpdateparamsEdit[9] = new SqlParameter("@POC", SqlDbType.VarChar, 100);
                                        UpdateparamsEdit[10] = new SqlParameter("@SVC", SqlDbType.VarChar, 50);
                                        UpdateparamsEdit[11] = new SqlParameter("@LANE", SqlDbType.VarChar, 50);
                                        UpdateparamsEdit[12] = new SqlParameter("@CARRIERLANE", SqlDbType.VarChar, 50);
                                        UpdateparamsEdit[13] = new SqlParameter("@OWS", SqlDbType.VarChar, 200);
                                        // INPUTBY appears only in the insert, so it records the
                                        // creating user once and is never rewritten by a later
                                        // import.
                                        UpdateparamsEdit[14] = new SqlParameter("@INPUTBY", SqlDbType.VarChar, 36);

                                        // COMMODITY, SC, NAMEAC, SICUT, CUSCLSG and CYCLSG,
                                        // indexes 15 to 20, all start as empty text. Of these,
                                        // only COMMODITY is touched again by the update path.
                                        UpdateparamsEdit[15] = new SqlParameter("@COMMODITY", SqlDbType.VarChar, 1024);
                                        UpdateparamsEdit[16] = new SqlParameter("@SC", SqlDbType.VarChar, 50);
                                        UpdateparamsEdit[17] = new SqlParameter("@NAMEAC", SqlDbType.VarChar, 100);
                                        UpdateparamsEdit[18] = new SqlParameter("@SICUT", SqlDbType.VarChar, 50);
                                        UpdateparamsEdit[19] = new SqlParameter("@CUSCLSG", SqlDbType.VarChar, 50);
                                        UpdateparamsEdit[20] = new SqlParameter("@CYCLSG", SqlDbType.VarChar, 50);

                                        // The insert covers all four slots, 0 to 3, for 20GP,
                                        // 40GP, 40HQ and 45HQ (indexes 21 to 36). The update
                                        // assigns only slots 0 and 1 of the first three sizes.
                                        UpdateparamsEdit[21] = new SqlParameter("@D_20GP0", SqlDbType.Decimal);
                                        UpdateparamsEdit[22] = new SqlParameter("@D_20GP1", SqlDbType.Decimal);
                                        UpdateparamsEdit[23] = new SqlParameter("@D_20GP2", SqlDbType.Decimal);
                                        UpdateparamsEdit[24] = new SqlParameter("@D_20GP3", SqlDbType.Decimal);

                                        UpdateparamsEdit[25] = new SqlParameter("@D_40GP0", SqlDbType.Decimal);
                                        UpdateparamsEdit[26] = new SqlParameter("@D_40GP1", SqlDbType.Decimal);
                                        UpdateparamsEdit[27] = new SqlParameter("@D_40GP2", SqlDbType.Decimal);
                                        UpdateparamsEdit[28] = new SqlParameter("@D_40GP3", SqlDbType.Decimal);

                                        UpdateparamsEdit[29] = new SqlParameter("@D_40HQ0", SqlDbType.Decimal);
                                        UpdateparamsEdit[30] = new SqlParameter("@D_40HQ1", SqlDbType.Decimal);
                                        UpdateparamsEdit[31] = new SqlParameter("@D_40HQ2", SqlDbType.Decimal);
                                        UpdateparamsEdit[32] = new SqlParameter("@D_40HQ3", SqlDbType.Decimal);

                                        UpdateparamsEdit[33] = new SqlParameter("@D_45HQ0", SqlDbType.Decimal);
                                        UpdateparamsEdit[34] = new SqlParameter("@D_45HQ1", SqlDbType.Decimal);
                                        UpdateparamsEdit[35] = new SqlParameter("@D_45HQ2", SqlDbType.Decimal);
                                        UpdateparamsEdit[36] = new SqlParameter("@D_45HQ3", SqlDbType.Decimal);

                                        // There is one profit column per size, indexes 37 to 40,
                                        // including 45HQ, which the update never assigns.
                                        UpdateparamsEdit[37] = new SqlParameter("@PROFIT20GP1", SqlDbType.Decimal);
                                        UpdateparamsEdit[38] = new SqlParameter("@PROFIT40GP1", SqlDbType.Decimal);
                                        UpdateparamsEdit[39] = new SqlParameter("@PROFIT40HQ1", SqlDbType.Decimal);
                                        UpdateparamsEdit[40] = new SqlParameter("@PROFIT45HQ1", SqlDbType.Decimal);

                                        // Four surcharge groups of nine, indexes 41 to 76, use the
                                        // same fee order as on the update path. The 45HQ group at
                                        // 68 to 76 exists only on insert.
                                        UpdateparamsEdit[41] = new SqlParameter("@OF20GP", SqlDbType.Decimal);
                                        UpdateparamsEdit[42] = new SqlParameter("@BAF20GP", SqlDbType.Decimal);
                                        UpdateparamsEdit[43] = new SqlParameter("@CAF20GP", SqlDbType.Decimal);
                                        UpdateparamsEdit[44] = new SqlParameter("@PSS20GP", SqlDbType.Decimal);
                                        UpdateparamsEdit[45] = new SqlParameter("@GRI20GP", SqlDbType.Decimal);
                                        UpdateparamsEdit[46] = new SqlParameter("@INLAND20GP", SqlDbType.Decimal);
                                        UpdateparamsEdit[47] = new SqlParameter("@ISPS20GP", SqlDbType.Decimal);
                                        UpdateparamsEdit[48] = new SqlParameter("@SZ20GP", SqlDbType.Decimal);
                                        UpdateparamsEdit[49] = new SqlParameter("@AG20GP", SqlDbType.Decimal);

                                        UpdateparamsEdit[50] = new SqlParameter("@OF40GP", SqlDbType.Decimal);
                                        UpdateparamsEdit[51] = new SqlParameter("@BAF40GP", SqlDbType.Decimal);
                                        UpdateparamsEdit[52] = new SqlParameter("@CAF40GP", SqlDbType.Decimal);
                                        UpdateparamsEdit[53] = new SqlParameter("@PSS40GP", SqlDbType.Decimal);
                                        UpdateparamsEdit[54] = new SqlParameter("@GRI40GP", SqlDbType.Decimal);
                                        UpdateparamsEdit[55] = new SqlParameter("@INLAND40GP", SqlDbType.Decimal);
                                        UpdateparamsEdit[56] = new SqlParameter("@ISPS40GP", SqlDbType.Decimal);
                                        UpdateparamsEdit[57] = new SqlParameter("@SZ40GP", SqlDbType.Decimal);
                                        UpdateparamsEdit[58] = new SqlParameter("@AG40GP", SqlDbType.Decimal);

                                        UpdateparamsEdit[59] = new SqlParameter("@OF40HQ", SqlDbType.Decimal);
                                        UpdateparamsEdit[60] = new SqlParameter("@BAF40HQ", SqlDbType.Decimal);
                                        UpdateparamsEdit[61] = new SqlParameter("@CAF40HQ", SqlDbType.Decimal);
                                        UpdateparamsEdit[62] = new SqlParameter("@PSS40HQ", SqlDbType.Decimal);
                                        UpdateparamsEdit[63] = new SqlParameter("@GRI40HQ", SqlDbType.Decimal);
                                        UpdateparamsEdit[64] = new SqlParameter("@INLAND40HQ", SqlDbType.Decimal);
                                        UpdateparamsEdit[65] = new SqlParameter("@ISPS40HQ", SqlDbType.Decimal);
                                        UpdateparamsEdit[66] = new SqlParameter("@SZ40HQ", SqlDbType.Decimal);
                                        UpdateparamsEdit[67] = new SqlParameter("@AG40HQ", SqlDbType.Decimal);

                                        UpdateparamsEdit[68] = new SqlParameter("@OF45HQ", SqlDbType.Decimal);
                                        UpdateparamsEdit[69] = new SqlParameter("@BAF45HQ", SqlDbType.Decimal);
                                        UpdateparamsEdit[70] = new SqlParameter("@CAF45HQ", SqlDbType.Decimal);
                                        UpdateparamsEdit[71] = new SqlParameter("@PSS45HQ", SqlDbType.Decimal);
                                        UpdateparamsEdit[72] = new SqlParameter("@GRI45HQ", SqlDbType.Decimal);
                                        UpdateparamsEdit[73] = new SqlParameter("@INLAND45HQ", SqlDbType.Decimal);
                                        UpdateparamsEdit[74] = new SqlParameter("@ISPS45HQ", SqlDbType.Decimal);
                                        UpdateparamsEdit[75] = new SqlParameter("@SZ45HQ", SqlDbType.Decimal);
                                        UpdateparamsEdit[76] = new SqlParameter("@AG45HQ", SqlDbType.Decimal);

                                        // REMARK is at 77 and MODIFIEDUSER at 78 here, while the
                                        // update places them at 47 and 48.
                                        UpdateparamsEdit[77] = new SqlParameter("@REMARK", SqlDbType.VarChar, 1024);
                                        UpdateparamsEdit[78] = new SqlParameter("@MODIFIEDUSER", SqlDbType.VarChar, 36);

                                        UpdateparamsEdit[79] = new SqlParameter("@CARRIERCN", SqlDbType.VarChar, 100);
                                        UpdateparamsEdit[80] = new SqlParameter("@BOOKINGFEE", SqlDbType.VarChar, 50);
                                        UpdateparamsEdit[81] = new SqlParameter("@CTNFEE", SqlDbType.VarChar, 50);
                                        UpdateparamsEdit[82] = new SqlParameter("@THCFEE", SqlDbType.VarChar, 50);
                                        UpdateparamsEdit[83] = new SqlParameter("@FILEFEE", SqlDbType.VarChar, 50);
                                        UpdateparamsEdit[84] = new SqlParameter("@LCLCOST", SqlDbType.VarChar, 50);
                                        UpdateparamsEdit[85] = new SqlParameter("@LCLPRICE", SqlDbType.VarChar, 50);
                                        UpdateparamsEdit[86] = new SqlParameter("@CISF", SqlDbType.VarChar, 50);
                                        UpdateparamsEdit[87] = new SqlParameter("@REMARK2", SqlDbType.VarChar, 1024);
                                        UpdateparamsEdit[88] = new SqlParameter("@CORPID", SqlDbType.VarChar, 36);

                                        // The 40RH group, indexes 89 to 104, is declared with size
                                        // 9 as on the update path.
                                        UpdateparamsEdit[89] = new SqlParameter("@D_40RH0", SqlDbType.Decimal, 9);
                                        UpdateparamsEdit[90] = new SqlParameter("@D_40RH1", SqlDbType.Decimal, 9);
                                        UpdateparamsEdit[91] = new SqlParameter("@D_40RH2", SqlDbType.Decimal, 9);
                                        UpdateparamsEdit[92] = new SqlParameter("@D_40RH3", SqlDbType.Decimal, 9);

                                        UpdateparamsEdit[93] = new SqlParameter("@PROFIT40RH1", SqlDbType.Decimal, 9);
                                        UpdateparamsEdit[94] = new SqlParameter("@PROFIT40RH2", SqlDbType.Decimal, 9);
                                        UpdateparamsEdit[95] = new SqlParameter("@PROFIT40RH3", SqlDbType.Decimal, 9);

                                        UpdateparamsEdit[96] = new SqlParameter("@OF40RH", SqlDbType.Decimal, 9);
                                        UpdateparamsEdit[97] = new SqlParameter("@BAF40RH", SqlDbType.Decimal, 9);
                                        UpdateparamsEdit[98] = new SqlParameter("@CAF40RH", SqlDbType.Decimal, 9);
                                        UpdateparamsEdit[99] = new SqlParameter("@PSS40RH", SqlDbType.Decimal, 9);
                                        UpdateparamsEdit[100] = new SqlParameter("@GRI40RH", SqlDbType.Decimal, 9);
                                        UpdateparamsEdit[101] = new SqlParameter("@INLAND40RH", SqlDbType.Decimal, 9);
                                        UpdateparamsEdit[102] = new SqlParameter("@ISPS40RH", SqlDbType.Decimal, 9);
                                        UpdateparamsEdit[103] = new SqlParameter("@SZ40RH", SqlDbType.Decimal, 9);
                                        UpdateparamsEdit[104] = new SqlParameter("@AG40RH", SqlDbType.Decimal, 9);

                                        // Index 105 is the only VarChar among the trailing blocks
                                        // and corresponds to index 76 on the update path.
                                        UpdateparamsEdit[105] = new SqlParameter("@PIRICEVIAPORT", SqlDbType.VarChar, 60);

                                        // Every parameter from 106 to 137 is decimal: the same
                                        // 32-entry 20RS and 40NOR tail as in the update, shifted
                                        // by 29 positions. The zero loop below depends on this.
                                        UpdateparamsEdit[106] = new SqlParameter("@D_20RS0", SqlDbType.Decimal, 9);
                                        UpdateparamsEdit[107] = new SqlParameter("@D_20RS1", SqlDbType.Decimal, 9);
                                        UpdateparamsEdit[108] = new SqlParameter("@D_20RS2", SqlDbType.Decimal, 9);
                                        UpdateparamsEdit[109] = new SqlParameter("@D_20RS3", SqlDbType.Decimal, 9);

                                        UpdateparamsEdit[110] = new SqlParameter("@PROFIT20RS1", SqlDbType.Decimal, 9);
                                        UpdateparamsEdit[111] = new SqlParameter("@PROFIT20RS2", SqlDbType.Decimal, 9);
                                        UpdateparamsEdit[112] = new SqlParameter("@PROFIT20RS3", SqlDbType.Decimal, 9);

                                        UpdateparamsEdit[113] = new SqlParameter("@OF20RS", SqlDbType.Decimal, 9);
                                        UpdateparamsEdit[114] = new SqlParameter("@BAF20RS", SqlDbType.Decimal, 9);
                                        UpdateparamsEdit[115] = new SqlParameter("@CAF20RS", SqlDbType.Decimal, 9);
                                        UpdateparamsEdit[116] = new SqlParameter("@PSS20RS", SqlDbType.Decimal, 9);
                                        UpdateparamsEdit[117] = new SqlParameter("@GRI20RS", SqlDbType.Decimal, 9);
                                        UpdateparamsEdit[118] = new SqlParameter("@INLAND20RS", SqlDbType.Decimal, 9);
                                        UpdateparamsEdit[119] = new SqlParameter("@ISPS20RS", SqlDbType.Decimal, 9);
                                        UpdateparamsEdit[120] = new SqlParameter("@SZ20RS", SqlDbType.Decimal, 9);
                                        UpdateparamsEdit[121] = new SqlParameter("@AG20RS", SqlDbType.Decimal, 9);

                                        UpdateparamsEdit[122] = new SqlParameter("@D_40NOR0", SqlDbType.Decimal, 9);
                                        UpdateparamsEdit[123] = new SqlParameter("@D_40NOR1", SqlDbType.Decimal, 9);
                                        UpdateparamsEdit[124] = new SqlParameter("@D_40NOR2", SqlDbType.Decimal, 9);
                                        UpdateparamsEdit[125] = new SqlParameter("@D_40NOR3", SqlDbType.Decimal, 9);

                                        UpdateparamsEdit[126] = new SqlParameter("@PROFIT40NOR1", SqlDbType.Decimal, 9);
                                        UpdateparamsEdit[127] = new SqlParameter("@PROFIT40NOR2", SqlDbType.Decimal, 9);
                                        UpdateparamsEdit[128] = new SqlParameter("@PROFIT40NOR3", SqlDbType.Decimal, 9);

                                        UpdateparamsEdit[129] = new SqlParameter("@OF40NOR", SqlDbType.Decimal, 9);
                                        UpdateparamsEdit[130] = new SqlParameter("@BAF40NOR", SqlDbType.Decimal, 9);
                                        UpdateparamsEdit[131] = new SqlParameter("@CAF40NOR", SqlDbType.Decimal, 9);
                                        UpdateparamsEdit[132] = new SqlParameter("@PSS40NOR", SqlDbType.Decimal, 9);
                                        UpdateparamsEdit[133] = new SqlParameter("@GRI40NOR", SqlDbType.Decimal, 9);
                                        UpdateparamsEdit[134] = new SqlParameter("@INLAND40NOR", SqlDbType.Decimal, 9);
                                        UpdateparamsEdit[135] = new SqlParameter("@ISPS40NOR", SqlDbType.Decimal, 9);
                                        UpdateparamsEdit[136] = new SqlParameter("@SZ40NOR", SqlDbType.Decimal, 9);
                                        // Index 137 is the final slot of the 138-entry array. A
                                        // new parameter means enlarging the array and adding its
                                        // placeholder at the matching spot in both lists.
                                        UpdateparamsEdit[137] = new SqlParameter("@AG40NOR", SqlDbType.Decimal, 9);

                                        // GID is generated per row by getBSNO. Each inserted
                                        // record gets a fresh key even when carrier and lane
                                        // repeat across calls with a different CORPID.
                                        UpdateparamsEdit[0].Value = getBSNO();
                                        // PODLOAD is the loading port of the company bound to the
                                        // importing user, looked up once at the top. If that
                                        // lookup yields nothing, the column gets whatever
                                        // GetStrSQL returns for no row.
                                        UpdateparamsEdit[1].Value = strPOL;
                                        // PORTDISCHARGE and DESTINATION start as empty text.
                                        UpdateparamsEdit[2].Value = "";
                                        UpdateparamsEdit[3].Value = "";
                                        // Carrier and lane here must match the values used in the
                                        // duplicate check, so a later import of the same row finds
                                        // this record and updates it.
                                        UpdateparamsEdit[4].Value = dr["CARRIER"] == null ? "" : dr["CARRIER"].ToString().Trim();
                                        // FORWARDER, ETD, TT, VIA, POC and SVC, indexes 5 to 10,
                                        // start as empty text.
                                        UpdateparamsEdit[5].Value = "";
                                        UpdateparamsEdit[6].Value = "";
                                        UpdateparamsEdit[7].Value = "";
                                        UpdateparamsEdit[8].Value = "";
                                        UpdateparamsEdit[9].Value = "";
                                        UpdateparamsEdit[10].Value = "";
                                        UpdateparamsEdit[11].Value = dr["LANE"] == null ? "" : dr["LANE"].ToString().Trim();
                                        // CARRIERLANE and OWS start as empty text.
                                        UpdateparamsEdit[12].Value = "";
                                        UpdateparamsEdit[13].Value = "";
                                        // INPUTBY and MODIFIEDUSER are both the importing user on
                                        // creation.
                                        UpdateparamsEdit[14].Value = strUserID;

                                        UpdateparamsEdit[15].Value = "";
                                        UpdateparamsEdit[16].Value = "";
                                        UpdateparamsEdit[17].Value = "";
                                        UpdateparamsEdit[18].Value = "";
                                        UpdateparamsEdit[19].Value = "";
                                        UpdateparamsEdit[20].Value = "";

                                        // A new record starts with every price, profit and
                                        // surcharge column at zero, including the 45HQ, 40RH, 20RS
                                        // and 40NOR groups. Prices are filled in elsewhere.
                                        UpdateparamsEdit[21].Value = 0;
                                        // The decimals from 21 to 76 are zeroed one index at a
                                        // time rather than by a loop, so each assignment must stay
                                        // in step with its declaration above.
                                        UpdateparamsEdit[22].Value = 0;
                                        UpdateparamsEdit[23].Value = 0;
                                        UpdateparamsEdit[24].Value = 0;
                                        UpdateparamsEdit[25].Value = 0;
                                        UpdateparamsEdit[26].Value = 0;
                                        UpdateparamsEdit[27].Value = 0;
                                        UpdateparamsEdit[28].Value = 0;

                                        UpdateparamsEdit[29].Value = 0;
                                        UpdateparamsEdit[30].Value = 0;
                                        UpdateparamsEdit[31].Value = 0;
                                        UpdateparamsEdit[32].Value = 0;
                                        UpdateparamsEdit[33].Value = 0;
                                        UpdateparamsEdit[34].Value = 0;
                                        UpdateparamsEdit[35].Value = 0;
                                        UpdateparamsEdit[36].Value = 0;

                                        UpdateparamsEdit[37].Value = 0;
                                        UpdateparamsEdit[38].Value = 0;
                                        UpdateparamsEdit[39].Value = 0;
                                        UpdateparamsEdit[40].Value = 0;

                                        UpdateparamsEdit[41].Value = 0;
                                        UpdateparamsEdit[42].Value = 0;
                                        UpdateparamsEdit[43].Value = 0;
                                        UpdateparamsEdit[44].Value = 0;
                                        UpdateparamsEdit[45].Value = 0;
                                        UpdateparamsEdit[46].Value = 0;
                                        UpdateparamsEdit[47].Value = 0;
                                        UpdateparamsEdit[48].Value = 0;
                                        UpdateparamsEdit[49].Value = 0;

                                        UpdateparamsEdit[50].Value = 0;
                                        UpdateparamsEdit[51].Value = 0;
                                        UpdateparamsEdit[52].Value = 0;
                                        UpdateparamsEdit[53].Value = 0;
                                        UpdateparamsEdit[54].Value = 0;
                                        UpdateparamsEdit[55].Value = 0;
                                        UpdateparamsEdit[56].Value = 0;
                                        UpdateparamsEdit[57].Value = 0;
                                        UpdateparamsEdit[58].Value = 0;

                                        UpdateparamsEdit[59].Value = 0;
                                        UpdateparamsEdit[60].Value = 0;
                                        UpdateparamsEdit[61].Value = 0;
                                        UpdateparamsEdit[62].Value = 0;
                                        UpdateparamsEdit[63].Value = 0;
                                        UpdateparamsEdit[64].Value = 0;
                                        UpdateparamsEdit[65].Value = 0;
                                        UpdateparamsEdit[66].Value = 0;
                                        UpdateparamsEdit[67].Value = 0;

                                        UpdateparamsEdit[68].Value = 0;
                                        UpdateparamsEdit[69].Value = 0;
                                        UpdateparamsEdit[70].Value = 0;
                                        UpdateparamsEdit[71].Value = 0;
                                        UpdateparamsEdit[72].Value = 0;
                                        UpdateparamsEdit[73].Value = 0;
                                        UpdateparamsEdit[74].Value = 0;
                                        UpdateparamsEdit[75].Value = 0;
                                        UpdateparamsEdit[76].Value = 0;

                                        // Remark, Chinese carrier name and fee texts are the only
                                        // sheet values besides carrier, lane and date that reach
                                        // the new record.
                                        UpdateparamsEdit[77].Value = dr["REMARK"] == null ? "" : dr["REMARK"].ToString().Trim();
                                        // MODIFIEDUSER takes strUserID exactly as passed. Only the
                                        // port lookup replaces a null user id with empty text;
                                        // these parameters do not.
                                        UpdateparamsEdit[78].Value = strUserID;

                                        UpdateparamsEdit[79].Value = dr["CARRIERCN"] == null ? "" : dr["CARRIERCN"].ToString().Trim();
                                        UpdateparamsEdit[80].Value = dr["BOOKINGFEE"] == null ? "" : dr["BOOKINGFEE"].ToString().Trim();
                                        UpdateparamsEdit[81].Value = dr["CTNFEE"] == null ? "" : dr["CTNFEE"].ToString().Trim();
                                        UpdateparamsEdit[82].Value = dr["THCFEE"] == null ? "" : dr["THCFEE"].ToString().Trim();
                                        UpdateparamsEdit[83].Value = dr["FILEFEE"] == null ? "" : dr["FILEFEE"].ToString().Trim();
                                        // LCLCOST, LCLPRICE and CISF start as empty text.
                                        UpdateparamsEdit[84].Value = "";
                                        UpdateparamsEdit[85].Value = "";
                                        UpdateparamsEdit[86].Value = "";
                                        // REMARK2 is trimmed, and an empty cell becomes empty
                                        // text.
                                        UpdateparamsEdit[87].Value = dr["REMARK2"] == null ? "" : dr["REMARK2"].ToString().Trim();

                                        // CORPID is stored trimmed, matching the trimmed literal
                                        // used in the duplicate check, so a padded id still finds
                                        // this record next time.
                                        UpdateparamsEdit[88].Value = strCORPID.Trim();

                                        // The 40RH prices, profits and surcharges, indexes 89 to
                                        // 104, start at zero.
                                        UpdateparamsEdit[89].Value = 0;
                                        UpdateparamsEdit[90].Value = 0;
                                        UpdateparamsEdit[91].Value = 0;
                                        UpdateparamsEdit[92].Value = 0;

                                        UpdateparamsEdit[93].Value = 0;
                                        UpdateparamsEdit[94].Value = 0;
                                        UpdateparamsEdit[95].Value = 0;

                                        UpdateparamsEdit[96].Value = 0;
                                        UpdateparamsEdit[97].Value = 0;
                                        UpdateparamsEdit[98].Value = 0;
                                        UpdateparamsEdit[99].Value = 0;
                                        UpdateparamsEdit[100].Value = 0;
                                        UpdateparamsEdit[101].Value = 0;
                                        UpdateparamsEdit[102].Value = 0;
                                        UpdateparamsEdit[103].Value = 0;
                                        UpdateparamsEdit[104].Value = 0;

                                        // PIRICEVIAPORT starts as empty text.
                                        UpdateparamsEdit[105].Value = "";
                                        // Zeroes the 32 decimal tail parameters, 106 to 137. The
                                        // bound follows the array length, as in the update branch.
                                        for (int i = 106; i < UpdateparamsEdit.Length; i++)
                                        {
                                            UpdateparamsEdit[i].Value = 0;
                                        }

                                        // The column name and its value are added as a pair. Both
                                        // are empty, or both end in a comma and fill {0} and {1},
                                        // so the column and value lists stay the same length. An
                                        // empty cell leaves EFFECTIVEDATE to the column default.
                                        string strValiddate;
                                        // For an empty cell both strings stay empty, so {0} and
                                        // {1} vanish and neither list mentions EFFECTIVEDATE. For
                                        // a filled cell the column name lands right after OWS and
                                        // the quoted text right after @OWS, which keeps the two
                                        // lists aligned.
                                        string strValiddateField;
                                        strValiddate = "";
                                        strValiddateField = "";
                                        // This uses the same emptiness test as the update path, so
                                        // a whitespace-only cell counts as empty because of the
                                        // Trim.
                                        if (!dr["EFFECTIVEDATE"].ToString().Trim().Equals(""))
                                        {
                                            // Quotes are doubled because the date is spliced as
                                            // text. The same conversion rule as in the update
                                            // applies.
                                            strValiddate = "'" + dr["EFFECTIVEDATE"].ToString().Trim().Replace("'", "''") + "',";
                                            // The column name carries its own trailing comma, so
                                            // INPUTBY follows it directly in the column list.
                                            strValiddateField = "EFFECTIVEDATE,";
                                        }

                                        // Columns and values pair by position, not by name.
                                        // LOCKFLAG is second and takes the literal 0, ISISSUE
                                        // takes the literal 0 just before the profit columns, and
                                        // TYPE takes 'LC' just before @CORPID. A new column needs
                                        // its value at the same position in VALUES, or every later
                                        // value shifts onto the wrong column.
                                        string strInsert = "insert into crm_price_carrier(GID,LOCKFLAG,PODLOAD,PORTDISCHARGE,DESTINATION,CARRIER,FORWARDER,ETD,TT,VIA,POC,SVC,LANE,CARRIERLANE,OWS,{0}"
                                        + "INPUTBY,COMMODITY,SC,NAMEAC,SICUT,CUSCLSG,CYCLSG,"
                                        + "[20GP0],[20GP1],[20GP2],[20GP3],"
                                        + "[40GP0],[40GP1],[40GP2],[40GP3],"
                                        + "[40HQ0],[40HQ1],[40HQ2],[40HQ3],"
                                        + "[45HQ0],[45HQ1],[45HQ2],[45HQ3],"
                                        + "ISISSUE,PROFIT20GP1,PROFIT40GP1,PROFIT40HQ1,PROFIT45HQ1,"
                                        + "OF20GP,BAF20GP,CAF20GP,PSS20GP,GRI20GP,INLAND20GP,ISPS20GP,SZ20GP,AG20GP,"
                                        + "OF40GP,BAF40GP,CAF40GP,PSS40GP,GRI40GP,INLAND40GP,ISPS40GP,SZ40GP,AG40GP,"
                                        + "OF40HQ,BAF40HQ,CAF40HQ,PSS40HQ,GRI40HQ,INLAND40HQ,ISPS40HQ,SZ40HQ,AG40HQ,"
                                        + "OF45HQ,BAF45HQ,CAF45HQ,PSS45HQ,GRI45HQ,INLAND45HQ,ISPS45HQ,SZ45HQ,AG45HQ,"
                                        + "REMARK,"
                                        + "MODIFIEDUSER,"
                                        + "CARRIERCN,BOOKINGFEE,CTNFEE,THCFEE,FILEFEE,"
                                        + "LCLCOST,LCLPRICE,CISF,REMARK2,"
                                        + "TYPE,"
                                        + "CORPID,"
                                        + "[40RH0],[40RH1],[40RH2],[40RH3],"
                                        + "PROFIT40RH1,PROFIT40RH2,PROFIT40RH3,"
                                        + "OF40RH,BAF40RH,CAF40RH,PSS40RH,GRI40RH,INLAND40RH,ISPS40RH,SZ40RH,AG40RH,"
                                        + "PIRICEVIAPORT,"
                                        + "[20RS0],[20RS1],[20RS2],[20RS3],"
                                        + "[PROFIT20RS1],[PROFIT20RS2],[PROFIT20RS3],"
                                        + "[OF20RS],[BAF20RS],[CAF20RS],[PSS20RS],[GRI20RS],[INLAND20RS],[ISPS20RS],[SZ20RS],[AG20RS],"
                                        + "[40NOR0],[40NOR1],[40NOR2],[40NOR3],"
                                        + "[PROFIT40NOR1],[PROFIT40NOR2],[PROFIT40NOR3],"
                                        + "[OF40NOR],[BAF40NOR],[CAF40NOR],[PSS40NOR],[GRI40NOR],[INLAND40NOR],[ISPS40NOR],[SZ40NOR],[AG40NOR]"
                                        + ")  values(@GID,0,@PODLOAD,@PORTDISCHARGE,@DESTINATION,@CARRIER,@FORWARDER,@ETD,@TT,@VIA,@POC,@SVC,@LANE,@CARRIERLANE,@OWS,{1}"
                                        + "@INPUTBY,@COMMODITY,@SC,@NAMEAC,@SICUT,@CUSCLSG,@CYCLSG,"
                                        + "@D_20GP0,@D_20GP1,@D_20GP2,@D_20GP3,"
                                        + "@D_40GP0,@D_40GP1,@D_40GP2,@D_40GP3,"
                                        + "@D_40HQ0,@D_40HQ1,@D_40HQ2,@D_40HQ3,"
                                        + "@D_45HQ0,@D_45HQ1,@D_45HQ2,@D_45HQ3,"
                                        + "0,@PROFIT20GP1,@PROFIT40GP1,@PROFIT40HQ1,@PROFIT45HQ1,"
                                        + "@OF20GP,@BAF20GP,@CAF20GP,@PSS20GP,@GRI20GP,@INLAND20GP,@ISPS20GP,@SZ20GP,@AG20GP,"
                                        + "@OF40GP,@BAF40GP,@CAF40GP,@PSS40GP,@GRI40GP,@INLAND40GP,@ISPS40GP,@SZ40GP,@AG40GP,"
                                        + "@OF40HQ,@BAF40HQ,@CAF40HQ,@PSS40HQ,@GRI40HQ,@INLAND40HQ,@ISPS40HQ,@SZ40HQ,@AG40HQ,"
                                        + "@OF45HQ,@BAF45HQ,@CAF45HQ,@PSS45HQ,@GRI45HQ,@INLAND45HQ,@ISPS45HQ,@SZ45HQ,@AG45HQ,"
                                        + "@REMARK,"
                                        + "@MODIFIEDUSER,"
                                        + "@CARRIERCN,@BOOKINGFEE,@CTNFEE,@THCFEE,@FILEFEE,"
                                        + "@LCLCOST,@LCLPRICE,@CISF,@REMARK2,"
                                        + "'LC',"
                                        + "@CORPID,"
                                        + "@D_40RH0,@D_40RH1,@D_40RH2,@D_40RH3,"
                                        + "@PROFIT40RH1,@PROFIT40RH2,@PROFIT40RH3,"
                                        + "@OF40RH,@BAF40RH,@CAF40RH,@PSS40RH,@GRI40RH,@INLAND40RH,@ISPS40RH,@SZ40RH,@AG40RH,"
                                        + "@PIRICEVIAPORT,"
                                        + "@D_20RS0,@D_20RS1,@D_20RS2,@D_20RS3,"
                                        + "@PROFIT20RS1,@PROFIT20RS2,@PROFIT20RS3,"
                                        + "@OF20RS,@BAF20RS,@CAF20RS,@PSS20RS,@GRI20RS,@INLAND20RS,@ISPS20RS,@SZ20RS,@AG20RS,"
                                        + "@D_40NOR0,@D_40NOR1,@D_40NOR2,@D_40NOR3,"
                                        + "@PROFIT40NOR1,@PROFIT40NOR2,@PROFIT40NOR3,"
                                        + "@OF40NOR,@BAF40NOR,@CAF40NOR,@PSS40NOR,@GRI40NOR,@INLAND40NOR,@ISPS40NOR,@SZ40NOR,@AG40NOR)";
                                        // {0} fills the column list and {1} the VALUES list.
                                        // Swapping them produces a column name in the VALUES list.
                                        strInsert = string.Format(strInsert, strValiddateField, strValiddate);
                                        // Only one of the two connection objects, this one or the
                                        // update's, is created for any row.
                                        SqlConnection insertConn = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction);
                                        // The insert runs on its own connection, like the update.
                                        // A duplicate created concurrently between the select and
                                        // this insert is not detected here.
                                        flag = SqlHelper.ExecuteNonQuery(insertConn, CommandType.Text, strInsert, UpdateparamsEdit);
                                        insertConn.Close();

                                        if (flag > 0)
                                        {
                                            // Success is 1 on both paths, so the caller cannot
                                            // tell an inserted row from an updated one by the
                                            // return code.
                                            flag = 1;
                                        }
                                        else
                                        {
                                            // -7 means the insert executed but reported no
                                            // affected row.
                                            flag = -7;
                                        }
                                    }
                                }
                                else
                                {
                                    // -1 is recorded when the helper returned no DataSet.
                                    flag = -1;
                                }
                                // The first flagged row that failed decides the result;
                                // otherwise it is 1.
                                if (ret == 0 || (ret == 1 && flag != 1))
                                {
                                    // Trace: flagged rows giving 1, -6, 1, -7 move ret from 0 to
                                    // 1, then to -6, where it stays for the rest. Once ret is
                                    // negative no later row changes it, and a later 1 never
                                    // replaces an earlier failure.
                                    ret = flag;
                                }
                            }
                            catch (Exception eX)
                            {
                                // The two assignments are never observed, because the exception is
                                // rethrown and no code is returned. Rethrowing with "throw eX"
                                // restarts the stack trace at this line.
                                flag = -1;
                                flag = -2;
                                // Exceptions from the select, getBSNO, string.Format or either
                                // statement all end here, and the import stops at that row. Later
                                // rows in this table and in any following tables are never
                                // visited.
                                throw eX;
                            }
                        }
                        else
                        {
                            // An unflagged row is skipped without touching the database. -9
                            // reaches the caller only when no row was flagged.
                            flag = -9;
                        }
                    }
                }
                // The last row's flag is discarded here. For example, if the final row is
                // unflagged the loop ends with flag -9, but ret 1 from an earlier written row
                // makes the method return 1.
                flag = ret == 0 ? -9 : ret;
            }
            else
            {
                // -1 is returned without any write when the first table has no rows, even if later
                // tables have rows.
                flag = -1;
            }

            // Possible results: 1 when every flagged row was written, the code of the first
            // flagged row that was not (-6, -7, -1), -9 when no row was flagged, -1 when the first
            // table was empty. Exceptions propagate rather than codes.
            return flag;
        }  
    }
}
