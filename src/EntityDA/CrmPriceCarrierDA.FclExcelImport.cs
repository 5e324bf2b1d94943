/*
 * Imports full-container-load freight rates from a sheet loaded into a DataSet, one flagged row at
 * a time. Each flagged row is looked up in crm_price_carrier on nine route columns plus TYPE='FCL'
 * and the caller's CORPID; a hit leads to an UPDATE keyed on the same columns, a miss to an INSERT
 * with a new GID. Cell values reach both statements through SqlParameters, with blank number cells
 * read as 0 and the tier 2 and 3 prices and profits always 0. Per-row codes are folded into one
 * code for the whole import.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using CalbeRo.DataAccess;

namespace CalbeRo.EntityDA
{
    public partial class CrmPriceCarrierDA
    {
        #region 导入Excel

        /// <summary>
        /// Returns 1 when every flagged row was written, the first failing row's code otherwise (-6
        /// update changed no row, -7 insert changed no row, -1 lookup gave no DataSet), -1 when the
        /// first table is empty and -9 when no row is flagged. strUserID is stored as MODIFIEDUSER,
        /// and on insert also as INPUTBY; strCORPID limits matching and is stored on inserts.
        /// </summary>
        public int InsertInfoExcel(DataSet dsexcel, string strUserID, string strCORPID)
        {
            T_ALL_DA dc = new T_ALL_DA();
            // r holds the code of the row just processed; ret collects the overall code, with 0
            // meaning that no flagged row has been seen yet.
            int r = 0;
            int ret = 0;
            // Only the first table's row count decides whether the import runs at all; once it has
            // rows, every table in the set is walked, and each must carry the columns read below.
            if (dsexcel.Tables[0].Rows.Count > 0)
            {
                foreach (DataTable dt in dsexcel.Tables)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        // Only rows whose FLAG cell trims to exactly Y, upper case, are imported;
                        // a table without a FLAG column makes the indexer throw here, outside the
                        // per-row handling.
                        if (dr["FLAG"].ToString().Trim().Equals("Y"))
                        {
                            try
                            {
                                // These nine values form the match key; a DBNull cell becomes an
                                // empty string through ToString, so a blank key cell only matches
                                // stored empty strings, not NULL columns.
                                string E_PORTDISCHARGE = dr["PORTDISCHARGE"] == null ? "" : dr["PORTDISCHARGE"].ToString().Trim();
                                string E_CARRIER = dr["CARRIER"] == null ? "" : dr["CARRIER"].ToString().Trim();
                                string E_ETD = dr["ETD"] == null ? "" : dr["ETD"].ToString().Trim();
                                string E_TT = dr["TT"] == null ? "" : dr["TT"].ToString().Trim();
                                string E_VIA = dr["VIA"] == null ? "" : dr["VIA"].ToString().Trim();
                                string E_CARRIERLANE = dr["CARRIERLANE"] == null ? "" : dr["CARRIERLANE"].ToString().Trim();
                                string E_SVC = dr["SVC"] == null ? "" : dr["SVC"].ToString().Trim();
                                string E_COMMODITY = dr["COMMODITY"] == null ? "" : dr["COMMODITY"].ToString().Trim();
                                string E_DESTINATION = dr["DESTINATION"] == null ? "" : dr["DESTINATION"].ToString().Trim();
                                string E_PIRICEVIAPORT = dr["PIRICEVIAPORT"] == null ? "" : dr["PIRICEVIAPORT"].ToString().Trim();
                                
                                // Values are put into the text with single quotes doubled, so ST.
                                // JOHN'S is sent as 'ST. JOHN''S'. TYPE is fixed to FCL and CORPID
                                // to the caller's company, so rates of other types or companies
                                // are never matched. Only whether a row comes back is used later;
                                // none of the selected columns is read.
                                string sqlFindCRM = "select GID,LOCKFLAG,PODLOAD,PORTDISCHARGE,DESTINATION,CARRIER,FORWARDER,ETD,TT,VIA,POC,SVC,LANE,CARRIERLANE,OWS,VALIDDATE,EFFECTIVEDATE,INPUTBY,INPUTTIME,MODIFYTIME,COMMODITY,SC,NAMEAC,SICUT,CUSCLSG,CYCLSG,[20GP0],[20GP1],[20GP2],[20GP3],[40GP0],[40GP1],[40GP2],[40GP3],[40HQ0],[40HQ1],[40HQ2],[40HQ3],[45HQ0],[45HQ1],[45HQ2],[45HQ3],MODIFIEDUSER,ISISSUE,PROFIT20GP1,PROFIT40GP1,PROFIT40HQ1,PROFIT45HQ1,PROFIT20GP2,PROFIT40GP2,PROFIT40HQ2,PROFIT45HQ2,PROFIT20GP3,PROFIT40GP3,PROFIT40HQ3,PROFIT45HQ3,OF20GP,BAF20GP,CAF20GP,PSS20GP,GRI20GP,INLAND20GP,ISPS20GP,SZ20GP,AG20GP,OF40GP,BAF40GP,CAF40GP,PSS40GP,GRI40GP,INLAND40GP,ISPS40GP,SZ40GP,AG40GP,OF40HQ,BAF40HQ,CAF40HQ,PSS40HQ,GRI40HQ,INLAND40HQ,ISPS40HQ,SZ40HQ,AG40HQ,OF45HQ,BAF45HQ,CAF45HQ,PSS45HQ,GRI45HQ,INLAND45HQ,ISPS45HQ,SZ45HQ,AG45HQ,REMARK,CORPID,[40RH0],[40RH1],[40RH2],[40RH3],PROFIT40RH1,PROFIT40RH2,PROFIT40RH3,OF40RH,BAF40RH,CAF40RH,PSS40RH,GRI40RH,INLAND40RH,ISPS40RH,SZ40RH,AG40RH,PIRICEVIAPORT,[20RS0],[20RS1],[20RS2],[20RS3],[PROFIT20RS1],[PROFIT20RS2],[PROFIT20RS3],[OF20RS],[BAF20RS],[CAF20RS],[PSS20RS],[GRI20RS],[INLAND20RS],[ISPS20RS],[SZ20RS],[AG20RS],[40NOR0],[40NOR1],[40NOR2],[40NOR3],[PROFIT40NOR1],[PROFIT40NOR2],[PROFIT40NOR3],[OF40NOR],[BAF40NOR],[CAF40NOR],[PSS40NOR],[GRI40NOR],[INLAND40NOR],[ISPS40NOR],[SZ40NOR],[AG40NOR] from crm_price_carrier where PORTDISCHARGE='" + E_PORTDISCHARGE.Replace("'", "''") + "' and CARRIER='" + E_CARRIER.Replace("'", "''") + "' and ETD='" + E_ETD.Replace("'", "''") + "' and TT='" + E_TT.Replace("'", "''") + "' and VIA='" + E_VIA.Replace("'", "''") + "' and CARRIERLANE='" + E_CARRIERLANE.Replace("'", "''") + "' and SVC='" + E_SVC.Replace("'", "''") + "' and COMMODITY='" + E_COMMODITY.Replace("'", "''") + "' and DESTINATION='" + E_DESTINATION.Replace("'", "''") + "' and TYPE='FCL' and CORPID='" + strCORPID.Trim().Replace("'", "''") + "'";
                                DataSet dscrm = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, sqlFindCRM);
                                // A null DataSet from the helper makes this row fail with -1, and
                                // nothing is written for it.
                                if (dscrm != null)
                                {
                                    // Any stored rate with the same key leads to an update; if
                                    // several share the key, the UPDATE below changes all of them.
                                    if (dscrm.Tables[0].Rows.Count > 0)
                                    {
                                        // 128 parameters in fixed slots; each slot index is used
                                        // again when its value is set below, so a new column has
                                        // to be added here, in the value block and in the SQL
                                        // text, with matching indexes.
                                        SqlParameter[] prams = new SqlParameter[128];
                                        // The first four names come from the class's PARM_MODULE_
                                        // constants, while the SQL text refers to @PORTDISCHARGE,
                                        // @CARRIER, @ETD and @TT, so those constants have to
                                        // resolve to exactly these names.
                                        prams[0] = new SqlParameter(PARM_MODULE_PORTDISCHARGE, SqlDbType.VarChar, 60);
                                        prams[1] = new SqlParameter(PARM_MODULE_CARRIER, SqlDbType.VarChar, 20);
                                        prams[2] = new SqlParameter(PARM_MODULE_ETD, SqlDbType.VarChar, 50);
                                        prams[3] = new SqlParameter(PARM_MODULE_TT, SqlDbType.VarChar, 50);
                                        prams[4] = new SqlParameter("@VIA", SqlDbType.VarChar, 60);
                                        // POC, LANE and OWS are set but not matched, so an update
                                        // replaces them; VIA, SVC, CARRIERLANE and COMMODITY are
                                        // both set and matched, so they keep their values.
                                        prams[5] = new SqlParameter("@POC", SqlDbType.VarChar, 100);
                                        prams[6] = new SqlParameter("@SVC", SqlDbType.VarChar, 50);
                                        prams[7] = new SqlParameter("@LANE", SqlDbType.VarChar, 50);
                                        prams[8] = new SqlParameter("@CARRIERLANE", SqlDbType.VarChar, 50);
                                        prams[9] = new SqlParameter("@OWS", SqlDbType.VarChar, 200);
                                        // Text parameters carry a size; SqlClient sends at most
                                        // that many characters of a longer string value.
                                        prams[10] = new SqlParameter("@COMMODITY", SqlDbType.VarChar, 1024);
                                        // Slots 11 to 26 hold four price tiers, 0 to 3, for 20GP,
                                        // 40GP, 40HQ and 45HQ in that order; the parameter names
                                        // put D_ before column names such as 20GP0, which the SQL
                                        // writes in brackets.
                                        prams[11] = new SqlParameter("@D_20GP0", SqlDbType.Decimal);
                                        prams[12] = new SqlParameter("@D_20GP1", SqlDbType.Decimal);
                                        prams[13] = new SqlParameter("@D_20GP2", SqlDbType.Decimal);
                                        prams[14] = new SqlParameter("@D_20GP3", SqlDbType.Decimal);
                                        // 40GP takes slots 15 to 18, four after 20GP, and each
                                        // later type moves on by four in the same way.
                                        prams[15] = new SqlParameter("@D_40GP0", SqlDbType.Decimal);
                                        prams[16] = new SqlParameter("@D_40GP1", SqlDbType.Decimal);
                                        prams[17] = new SqlParameter("@D_40GP2", SqlDbType.Decimal);
                                        prams[18] = new SqlParameter("@D_40GP3", SqlDbType.Decimal);
                                        prams[19] = new SqlParameter("@D_40HQ0", SqlDbType.Decimal);
                                        prams[20] = new SqlParameter("@D_40HQ1", SqlDbType.Decimal);
                                        prams[21] = new SqlParameter("@D_40HQ2", SqlDbType.Decimal);
                                        prams[22] = new SqlParameter("@D_40HQ3", SqlDbType.Decimal);
                                        // Profits are grouped by tier, unlike the prices: 27 to 30
                                        // are tier 1 for the four types, 31 to 34 tier 2 and 35 to
                                        // 38 tier 3.
                                        prams[23] = new SqlParameter("@D_45HQ0", SqlDbType.Decimal);
                                        prams[24] = new SqlParameter("@D_45HQ1", SqlDbType.Decimal);
                                        prams[25] = new SqlParameter("@D_45HQ2", SqlDbType.Decimal);
                                        prams[26] = new SqlParameter("@D_45HQ3", SqlDbType.Decimal);
                                        prams[27] = new SqlParameter("@PROFIT20GP1", SqlDbType.Decimal);
                                        prams[28] = new SqlParameter("@PROFIT40GP1", SqlDbType.Decimal);
                                        prams[29] = new SqlParameter("@PROFIT40HQ1", SqlDbType.Decimal);
                                        prams[30] = new SqlParameter("@PROFIT45HQ1", SqlDbType.Decimal);
                                        prams[31] = new SqlParameter("@PROFIT20GP2", SqlDbType.Decimal);
                                        prams[32] = new SqlParameter("@PROFIT40GP2", SqlDbType.Decimal);
                                        prams[33] = new SqlParameter("@PROFIT40HQ2", SqlDbType.Decimal);
                                        prams[34] = new SqlParameter("@PROFIT45HQ2", SqlDbType.Decimal);
                                        // Nine surcharges per type, OF, BAF, CAF, PSS, GRI,
                                        // INLAND, ISPS, SZ and AG, in blocks of nine: 20GP 39 to
                                        // 47, 40GP 48 to 56, 40HQ 57 to 65 and 45HQ 66 to 74.
                                        prams[35] = new SqlParameter("@PROFIT20GP3", SqlDbType.Decimal);
                                        prams[36] = new SqlParameter("@PROFIT40GP3", SqlDbType.Decimal);
                                        prams[37] = new SqlParameter("@PROFIT40HQ3", SqlDbType.Decimal);
                                        prams[38] = new SqlParameter("@PROFIT45HQ3", SqlDbType.Decimal);
                                        prams[39] = new SqlParameter("@OF20GP", SqlDbType.Decimal);
                                        prams[40] = new SqlParameter("@BAF20GP", SqlDbType.Decimal);
                                        prams[41] = new SqlParameter("@CAF20GP", SqlDbType.Decimal);
                                        prams[42] = new SqlParameter("@PSS20GP", SqlDbType.Decimal);
                                        prams[43] = new SqlParameter("@GRI20GP", SqlDbType.Decimal);
                                        // Same nine surcharge names as the 20GP block, now for
                                        // 40GP.
                                        prams[44] = new SqlParameter("@INLAND20GP", SqlDbType.Decimal);
                                        prams[45] = new SqlParameter("@ISPS20GP", SqlDbType.Decimal);
                                        prams[46] = new SqlParameter("@SZ20GP", SqlDbType.Decimal);
                                        prams[47] = new SqlParameter("@AG20GP", SqlDbType.Decimal);
                                        prams[48] = new SqlParameter("@OF40GP", SqlDbType.Decimal);
                                        prams[49] = new SqlParameter("@BAF40GP", SqlDbType.Decimal);
                                        prams[50] = new SqlParameter("@CAF40GP", SqlDbType.Decimal);
                                        prams[51] = new SqlParameter("@PSS40GP", SqlDbType.Decimal);
                                        prams[52] = new SqlParameter("@GRI40GP", SqlDbType.Decimal);
                                        // 40HQ block; its order of names matches the order of the
                                        // SET clause, which is what keeps slot and column paired
                                        // when reading the two side by side.
                                        prams[53] = new SqlParameter("@INLAND40GP", SqlDbType.Decimal);
                                        prams[54] = new SqlParameter("@ISPS40GP", SqlDbType.Decimal);
                                        prams[55] = new SqlParameter("@SZ40GP", SqlDbType.Decimal);
                                        prams[56] = new SqlParameter("@AG40GP", SqlDbType.Decimal);
                                        prams[57] = new SqlParameter("@OF40HQ", SqlDbType.Decimal);
                                        prams[58] = new SqlParameter("@BAF40HQ", SqlDbType.Decimal);
                                        prams[59] = new SqlParameter("@CAF40HQ", SqlDbType.Decimal);
                                        prams[60] = new SqlParameter("@PSS40HQ", SqlDbType.Decimal);
                                        prams[61] = new SqlParameter("@GRI40HQ", SqlDbType.Decimal);
                                        // 45HQ block, the last of the four general types.
                                        prams[62] = new SqlParameter("@INLAND40HQ", SqlDbType.Decimal);
                                        prams[63] = new SqlParameter("@ISPS40HQ", SqlDbType.Decimal);
                                        prams[64] = new SqlParameter("@SZ40HQ", SqlDbType.Decimal);
                                        prams[65] = new SqlParameter("@AG40HQ", SqlDbType.Decimal);
                                        prams[66] = new SqlParameter("@OF45HQ", SqlDbType.Decimal);
                                        prams[67] = new SqlParameter("@BAF45HQ", SqlDbType.Decimal);
                                        prams[68] = new SqlParameter("@CAF45HQ", SqlDbType.Decimal);
                                        prams[69] = new SqlParameter("@PSS45HQ", SqlDbType.Decimal);
                                        prams[70] = new SqlParameter("@GRI45HQ", SqlDbType.Decimal);
                                        prams[71] = new SqlParameter("@INLAND45HQ", SqlDbType.Decimal);
                                        prams[72] = new SqlParameter("@ISPS45HQ", SqlDbType.Decimal);
                                        prams[73] = new SqlParameter("@SZ45HQ", SqlDbType.Decimal);
                                        prams[74] = new SqlParameter("@AG45HQ", SqlDbType.Decimal);
                                        // REMARK and DESTINATION are text; DESTINATION is set and
                                        // matched, so an update leaves it as it was.
                                        prams[75] = new SqlParameter("@REMARK", SqlDbType.VarChar, 1024);
                                        prams[76] = new SqlParameter("@DESTINATION", SqlDbType.VarChar, 60);
                                        // MODIFIEDUSER takes the caller's id, not a sheet cell.
                                        prams[77] = new SqlParameter("@MODIFIEDUSER", SqlDbType.VarChar, 36);
                                        // From here 40RH, 20RS and 40NOR each repeat one shape of
                                        // 16 slots, four price tiers, three profits and nine
                                        // surcharges: 40RH is 78 to 93, 20RS 96 to 111 and 40NOR
                                        // 112 to 127.
                                        prams[78] = new SqlParameter("@D_40RH0", System.Data.SqlDbType.Decimal, 9);
                                        prams[79] = new SqlParameter("@D_40RH1", System.Data.SqlDbType.Decimal, 9);
                                        prams[80] = new SqlParameter("@D_40RH2", System.Data.SqlDbType.Decimal, 9);
                                        prams[81] = new SqlParameter("@D_40RH3", System.Data.SqlDbType.Decimal, 9);
                                        // Unlike the general types, the profits of a special type
                                        // sit right after its own prices, tiers 1 to 3 in a row.
                                        prams[82] = new SqlParameter("@PROFIT40RH1", System.Data.SqlDbType.Decimal, 9);
                                        prams[83] = new SqlParameter("@PROFIT40RH2", System.Data.SqlDbType.Decimal, 9);
                                        prams[84] = new SqlParameter("@PROFIT40RH3", System.Data.SqlDbType.Decimal, 9);
                                        prams[85] = new SqlParameter("@OF40RH", System.Data.SqlDbType.Decimal, 9);
                                        prams[86] = new SqlParameter("@BAF40RH", System.Data.SqlDbType.Decimal, 9);
                                        prams[87] = new SqlParameter("@CAF40RH", System.Data.SqlDbType.Decimal, 9);
                                        prams[88] = new SqlParameter("@PSS40RH", System.Data.SqlDbType.Decimal, 9);
                                        prams[89] = new SqlParameter("@GRI40RH", System.Data.SqlDbType.Decimal, 9);
                                        prams[90] = new SqlParameter("@INLAND40RH", System.Data.SqlDbType.Decimal, 9);
                                        prams[91] = new SqlParameter("@ISPS40RH", System.Data.SqlDbType.Decimal, 9);
                                        prams[92] = new SqlParameter("@SZ40RH", System.Data.SqlDbType.Decimal, 9);
                                        prams[93] = new SqlParameter("@AG40RH", System.Data.SqlDbType.Decimal, 9);
                                        // PIRICEVIAPORT and PODLOAD sit between the 40RH and 20RS
                                        // blocks; they are written on update but not matched.
                                        prams[94] = new SqlParameter("@PIRICEVIAPORT", System.Data.SqlDbType.VarChar, 60);
                                        prams[95] = new SqlParameter("@PODLOAD", System.Data.SqlDbType.VarChar, 60);
                                        // 20RS block, same 16-slot shape as 40RH.
                                        prams[96] = new SqlParameter("@D_20RS0", System.Data.SqlDbType.Decimal, 9);
                                        prams[97] = new SqlParameter("@D_20RS1", System.Data.SqlDbType.Decimal, 9);
                                        prams[98] = new SqlParameter("@D_20RS2", System.Data.SqlDbType.Decimal, 9);
                                        prams[99] = new SqlParameter("@D_20RS3", System.Data.SqlDbType.Decimal, 9);
                                        prams[100] = new SqlParameter("@PROFIT20RS1", System.Data.SqlDbType.Decimal, 9);
                                        prams[101] = new SqlParameter("@PROFIT20RS2", System.Data.SqlDbType.Decimal, 9);
                                        prams[102] = new SqlParameter("@PROFIT20RS3", System.Data.SqlDbType.Decimal, 9);
                                        prams[103] = new SqlParameter("@OF20RS", System.Data.SqlDbType.Decimal, 9);
                                        prams[104] = new SqlParameter("@BAF20RS", System.Data.SqlDbType.Decimal, 9);
                                        prams[105] = new SqlParameter("@CAF20RS", System.Data.SqlDbType.Decimal, 9);
                                        prams[106] = new SqlParameter("@PSS20RS", System.Data.SqlDbType.Decimal, 9);
                                        prams[107] = new SqlParameter("@GRI20RS", System.Data.SqlDbType.Decimal, 9);
                                        // 40NOR block, same 16-slot shape, ending at slot 127, the
                                        // last of the array.
                                        prams[108] = new SqlParameter("@INLAND20RS", System.Data.SqlDbType.Decimal, 9);
                                        prams[109] = new SqlParameter("@ISPS20RS", System.Data.SqlDbType.Decimal, 9);
                                        prams[110] = new SqlParameter("@SZ20RS", System.Data.SqlDbType.Decimal, 9);
                                        prams[111] = new SqlParameter("@AG20RS", System.Data.SqlDbType.Decimal, 9);
                                        prams[112] = new SqlParameter("@D_40NOR0", System.Data.SqlDbType.Decimal, 9);
                                        prams[113] = new SqlParameter("@D_40NOR1", System.Data.SqlDbType.Decimal, 9);
                                        prams[114] = new SqlParameter("@D_40NOR2", System.Data.SqlDbType.Decimal, 9);
                                        prams[115] = new SqlParameter("@D_40NOR3", System.Data.SqlDbType.Decimal, 9);
                                        prams[116] = new SqlParameter("@PROFIT40NOR1", System.Data.SqlDbType.Decimal, 9);
                                        prams[117] = new SqlParameter("@PROFIT40NOR2", System.Data.SqlDbType.Decimal, 9);
                                        prams[118] = new SqlParameter("@PROFIT40NOR3", System.Data.SqlDbType.Decimal, 9);
                                        prams[119] = new SqlParameter("@OF40NOR", System.Data.SqlDbType.Decimal, 9);
                                        prams[120] = new SqlParameter("@BAF40NOR", System.Data.SqlDbType.Decimal, 9);
                                        prams[121] = new SqlParameter("@CAF40NOR", System.Data.SqlDbType.Decimal, 9);
                                        prams[122] = new SqlParameter("@PSS40NOR", System.Data.SqlDbType.Decimal, 9);
                                        prams[123] = new SqlParameter("@GRI40NOR", System.Data.SqlDbType.Decimal, 9);
                                        prams[124] = new SqlParameter("@INLAND40NOR", System.Data.SqlDbType.Decimal, 9);
                                        prams[125] = new SqlParameter("@ISPS40NOR", System.Data.SqlDbType.Decimal, 9);
                                        prams[126] = new SqlParameter("@SZ40NOR", System.Data.SqlDbType.Decimal, 9);
                                        prams[127] = new SqlParameter("@AG40NOR", System.Data.SqlDbType.Decimal, 9);
                                       
                                        // Text cells are trimmed; a DBNull cell becomes an empty
                                        // string through ToString, so the column is set to '' and
                                        // never to NULL.
                                        prams[0].Value = dr["PORTDISCHARGE"] == null ? "" : dr["PORTDISCHARGE"].ToString().Trim();
                                        prams[1].Value = dr["CARRIER"] == null ? "" : dr["CARRIER"].ToString().Trim();
                                        prams[2].Value = dr["ETD"] == null ? "" : dr["ETD"].ToString().Trim();
                                        prams[3].Value = dr["TT"] == null ? "" : dr["TT"].ToString().Trim();
                                        prams[4].Value = dr["VIA"] == null ? "" : dr["VIA"].ToString().Trim();
                                        prams[5].Value = dr["POC"] == null ? "" : dr["POC"].ToString().Trim();
                                        prams[6].Value = dr["SVC"] == null ? "" : dr["SVC"].ToString().Trim();
                                        prams[7].Value = dr["LANE"] == null ? "" : dr["LANE"].ToString().Trim();
                                        prams[8].Value = dr["CARRIERLANE"] == null ? "" : dr["CARRIERLANE"].ToString().Trim();
                                        prams[9].Value = dr["OWS"] == null ? "" : dr["OWS"].ToString().Trim();
                                        prams[10].Value = dr["COMMODITY"] == null ? "" : dr["COMMODITY"].ToString().Trim();
                                        // A cell that trims to "" gives 0; anything else goes
                                        // through decimal.Parse with the current culture, so "
                                        // 1200.5 " gives 1200.5, while text such as N/A throws
                                        // FormatException and ends the whole import through the
                                        // catch below.
                                        prams[11].Value = dr["20GP0"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["20GP0"].ToString().Trim());
                                        prams[12].Value = dr["20GP1"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["20GP1"].ToString().Trim());
                                        // Tiers 2 and 3 are never read from the sheet and are
                                        // always set to 0, so an update overwrites whatever was
                                        // stored in them; the boxed int 0 is sent as a decimal
                                        // because the parameter type is Decimal.
                                        prams[13].Value =0;
                                        prams[14].Value =0;
                                        // 40GP, 40HQ and 45HQ follow the same pattern as 20GP:
                                        // tiers 0 and 1 from the sheet, tiers 2 and 3 zero.
                                        prams[15].Value = dr["40GP0"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["40GP0"].ToString().Trim());
                                        prams[16].Value = dr["40GP1"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["40GP1"].ToString().Trim());
                                        prams[17].Value =0;
                                        prams[18].Value =0;
                                        prams[19].Value = dr["40HQ0"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["40HQ0"].ToString().Trim());
                                        prams[20].Value = dr["40HQ1"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["40HQ1"].ToString().Trim());
                                        prams[21].Value =0;
                                        prams[22].Value =0;
                                        prams[23].Value = dr["45HQ0"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["45HQ0"].ToString().Trim());
                                        prams[24].Value = dr["45HQ1"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["45HQ1"].ToString().Trim());
                                        prams[25].Value =0;
                                        prams[26].Value =0;
                                        // Only tier-1 profits come from the sheet; slots 31 to 38,
                                        // the tier 2 and 3 profits of all four types, are zeroed
                                        // below.
                                        prams[27].Value = dr["PROFIT20GP1"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["PROFIT20GP1"].ToString().Trim());
                                        prams[28].Value = dr["PROFIT40GP1"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["PROFIT40GP1"].ToString().Trim());
                                        prams[29].Value = dr["PROFIT40HQ1"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["PROFIT40HQ1"].ToString().Trim());
                                        prams[30].Value = dr["PROFIT45HQ1"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["PROFIT45HQ1"].ToString().Trim());
                                        prams[31].Value =0;
                                        prams[32].Value =0;
                                        prams[33].Value =0;
                                        prams[34].Value =0;
                                        prams[35].Value =0;
                                        prams[36].Value =0;
                                        prams[37].Value =0;
                                        prams[38].Value =0;
                                        // The 36 surcharges of the four general types are read one
                                        // for one from cells of the same name; each of these
                                        // columns must exist in the sheet, or the indexer throws
                                        // and the import stops.
                                        prams[39].Value = dr["OF20GP"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["OF20GP"].ToString().Trim());
                                        prams[40].Value = dr["BAF20GP"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["BAF20GP"].ToString().Trim());
                                        prams[41].Value = dr["CAF20GP"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["CAF20GP"].ToString().Trim());
                                        prams[42].Value = dr["PSS20GP"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["PSS20GP"].ToString().Trim());
                                        prams[43].Value = dr["GRI20GP"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["GRI20GP"].ToString().Trim());
                                        prams[44].Value = dr["INLAND20GP"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["INLAND20GP"].ToString().Trim());
                                        prams[45].Value = dr["ISPS20GP"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["ISPS20GP"].ToString().Trim());
                                        prams[46].Value = dr["SZ20GP"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["SZ20GP"].ToString().Trim());
                                        prams[47].Value = dr["AG20GP"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["AG20GP"].ToString().Trim());
                                        prams[48].Value = dr["OF40GP"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["OF40GP"].ToString().Trim());
                                        prams[49].Value = dr["BAF40GP"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["BAF40GP"].ToString().Trim());
                                        prams[50].Value = dr["CAF40GP"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["CAF40GP"].ToString().Trim());
                                        prams[51].Value = dr["PSS40GP"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["PSS40GP"].ToString().Trim());
                                        prams[52].Value = dr["GRI40GP"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["GRI40GP"].ToString().Trim());
                                        prams[53].Value = dr["INLAND40GP"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["INLAND40GP"].ToString().Trim());
                                        prams[54].Value = dr["ISPS40GP"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["ISPS40GP"].ToString().Trim());
                                        prams[55].Value = dr["SZ40GP"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["SZ40GP"].ToString().Trim());
                                        prams[56].Value = dr["AG40GP"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["AG40GP"].ToString().Trim());
                                        // 40HQ surcharges, slots 57 to 65.
                                        prams[57].Value = dr["OF40HQ"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["OF40HQ"].ToString().Trim());
                                        prams[58].Value = dr["BAF40HQ"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["BAF40HQ"].ToString().Trim());
                                        prams[59].Value = dr["CAF40HQ"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["CAF40HQ"].ToString().Trim());
                                        prams[60].Value = dr["PSS40HQ"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["PSS40HQ"].ToString().Trim());
                                        prams[61].Value = dr["GRI40HQ"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["GRI40HQ"].ToString().Trim());
                                        prams[62].Value = dr["INLAND40HQ"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["INLAND40HQ"].ToString().Trim());
                                        prams[63].Value = dr["ISPS40HQ"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["ISPS40HQ"].ToString().Trim());
                                        prams[64].Value = dr["SZ40HQ"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["SZ40HQ"].ToString().Trim());
                                        prams[65].Value = dr["AG40HQ"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["AG40HQ"].ToString().Trim());
                                        // 45HQ surcharges, slots 66 to 74.
                                        prams[66].Value = dr["OF45HQ"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["OF45HQ"].ToString().Trim());
                                        prams[67].Value = dr["BAF45HQ"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["BAF45HQ"].ToString().Trim());
                                        prams[68].Value = dr["CAF45HQ"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["CAF45HQ"].ToString().Trim());
                                        prams[69].Value = dr["PSS45HQ"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["PSS45HQ"].ToString().Trim());
                                        prams[70].Value = dr["GRI45HQ"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["GRI45HQ"].ToString().Trim());
                                        prams[71].Value = dr["INLAND45HQ"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["INLAND45HQ"].ToString().Trim());
                                        prams[72].Value = dr["ISPS45HQ"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["ISPS45HQ"].ToString().Trim());
                                        prams[73].Value = dr["SZ45HQ"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["SZ45HQ"].ToString().Trim());
                                        prams[74].Value = dr["AG45HQ"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["AG45HQ"].ToString().Trim());
                                        prams[75].Value = dr["REMARK"] == null ? "" : dr["REMARK"].ToString().Trim();
                                        prams[76].Value = dr["DESTINATION"] == null ? "" : dr["DESTINATION"].ToString().Trim();
                                        // The same caller id is stamped on every updated row.
                                        prams[77].Value = strUserID;
                                        // 40RH follows the general pattern: tiers 0 and 1 and the
                                        // tier-1 profit come from the sheet, the other tiers and
                                        // profits are 0.
                                        prams[78].Value = dr["40RH0"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["40RH0"].ToString().Trim());
                                        prams[79].Value = dr["40RH1"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["40RH1"].ToString().Trim());
                                        prams[80].Value = 0;
                                        prams[81].Value = 0;
                                        prams[82].Value = dr["PROFIT40RH1"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["PROFIT40RH1"].ToString().Trim());
                                        prams[83].Value = 0;
                                        prams[84].Value = 0;
                                        // 40RH surcharges, slots 85 to 93, read like the general
                                        // types.
                                        prams[85].Value = dr["OF40RH"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["OF40RH"].ToString().Trim());
                                        prams[86].Value = dr["BAF40RH"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["BAF40RH"].ToString().Trim());
                                        prams[87].Value = dr["CAF40RH"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["CAF40RH"].ToString().Trim());
                                        prams[88].Value = dr["PSS40RH"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["PSS40RH"].ToString().Trim());
                                        prams[89].Value = dr["GRI40RH"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["GRI40RH"].ToString().Trim());
                                        prams[90].Value = dr["INLAND40RH"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["INLAND40RH"].ToString().Trim());
                                        prams[91].Value = dr["ISPS40RH"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["ISPS40RH"].ToString().Trim());
                                        prams[92].Value = dr["SZ40RH"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["SZ40RH"].ToString().Trim());
                                        prams[93].Value = dr["AG40RH"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["AG40RH"].ToString().Trim());
                                        // PIRICEVIAPORT and PODLOAD are plain text cells and, on
                                        // update, replace the stored values.
                                        prams[94].Value = dr["PIRICEVIAPORT"] == null ? "" : dr["PIRICEVIAPORT"].ToString().Trim();
                                        prams[95].Value = dr["PODLOAD"] == null ? "" : dr["PODLOAD"].ToString().Trim();
                                        // 20RS, like 40RH: tiers 0 and 1 and the tier-1 profit
                                        // come from the sheet.
                                        prams[96].Value = dr["20RS0"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["20RS0"].ToString().Trim());
                                        prams[97].Value = dr["20RS1"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["20RS1"].ToString().Trim());
                                        prams[98].Value = 0;
                                        prams[99].Value = 0;
                                        prams[100].Value = dr["PROFIT20RS1"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["PROFIT20RS1"].ToString().Trim());
                                        prams[101].Value = 0;
                                        prams[102].Value = 0;
                                        prams[103].Value = dr["OF20RS"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["OF20RS"].ToString().Trim());
                                        prams[104].Value = dr["BAF20RS"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["BAF20RS"].ToString().Trim());
                                        prams[105].Value = dr["CAF20RS"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["CAF20RS"].ToString().Trim());
                                        prams[106].Value = dr["PSS20RS"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["PSS20RS"].ToString().Trim());
                                        prams[107].Value = dr["GRI20RS"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["GRI20RS"].ToString().Trim());
                                        prams[108].Value = dr["INLAND20RS"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["INLAND20RS"].ToString().Trim());
                                        prams[109].Value = dr["ISPS20RS"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["ISPS20RS"].ToString().Trim());
                                        prams[110].Value = dr["SZ20RS"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["SZ20RS"].ToString().Trim());
                                        prams[111].Value = dr["AG20RS"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["AG20RS"].ToString().Trim());
                                        // 40NOR, like 40RH: tiers 0 and 1 and the tier-1 profit
                                        // come from the sheet.
                                        prams[112].Value = dr["40NOR0"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["40NOR0"].ToString().Trim());
                                        prams[113].Value = dr["40NOR1"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["40NOR1"].ToString().Trim());
                                        prams[114].Value = 0;
                                        prams[115].Value = 0;
                                        prams[116].Value = dr["PROFIT40NOR1"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["PROFIT40NOR1"].ToString().Trim());
                                        prams[117].Value = 0;
                                        prams[118].Value = 0;
                                        prams[119].Value = dr["OF40NOR"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["OF40NOR"].ToString().Trim());
                                        prams[120].Value = dr["BAF40NOR"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["BAF40NOR"].ToString().Trim());
                                        prams[121].Value = dr["CAF40NOR"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["CAF40NOR"].ToString().Trim());
                                        prams[122].Value = dr["PSS40NOR"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["PSS40NOR"].ToString().Trim());
                                        prams[123].Value = dr["GRI40NOR"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["GRI40NOR"].ToString().Trim());
                                        prams[124].Value = dr["INLAND40NOR"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["INLAND40NOR"].ToString().Trim());
                                        prams[125].Value = dr["ISPS40NOR"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["ISPS40NOR"].ToString().Trim());
                                        prams[126].Value = dr["SZ40NOR"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["SZ40NOR"].ToString().Trim());
                                        prams[127].Value = dr["AG40NOR"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["AG40NOR"].ToString().Trim());                
                                        // Dates go into the SET text instead of a parameter: a
                                        // blank cell gives EFFECTIVEDATE=null, anything else is
                                        // put in quotes, with quotes doubled, for SQL Server to
                                        // convert to the column's type, so text it cannot convert
                                        // makes the statement fail with an exception.
                                        string strEFFECTIVEDATE = "EFFECTIVEDATE=null,";
                                        if (!dr["EFFECTIVEDATE"].ToString().Trim().Equals(""))
                                        {
                                            strEFFECTIVEDATE = "EFFECTIVEDATE='" + dr["EFFECTIVEDATE"].ToString().Trim().Replace("'", "''") + "',";
                                        }
                                        string strVALIDDATE = "VALIDDATE=null,";
                                        // Same handling for VALIDDATE; each piece ends with a
                                        // comma because it sits in the middle of the SET list.
                                        if (!dr["VALIDDATE"].ToString().Trim().Equals(""))
                                        {
                                            strVALIDDATE = "VALIDDATE='" + dr["VALIDDATE"].ToString().Trim().Replace("'", "''") + "',";
                                        }
                                        // {0} and {1} take the two date pieces. The update also
                                        // sets LOCKFLAG and ISISSUE to 0 and MODIFYTIME to the
                                        // server clock; INPUTBY, FORWARDER, CORPID and the other
                                        // columns the sheet does not carry keep their stored
                                        // values.
                                        string sqlc = "update crm_price_carrier set VIA=@VIA,POC=@POC,SVC=@SVC,LANE=@LANE,CARRIERLANE=@CARRIERLANE,OWS=@OWS,{0}{1}COMMODITY=@COMMODITY,[20GP0]=@D_20GP0,[20GP1]=@D_20GP1,[20GP2]=@D_20GP2,[20GP3]=@D_20GP3,[40GP0]=@D_40GP0,[40GP1]=@D_40GP1,[40GP2]=@D_40GP2,[40GP3]=@D_40GP3,[40HQ0]=@D_40HQ0,[40HQ1]=@D_40HQ1,[40HQ2]=@D_40HQ2,[40HQ3]=@D_40HQ3,[45HQ0]=@D_45HQ0,[45HQ1]=@D_45HQ1,[45HQ2]=@D_45HQ2,[45HQ3]=@D_45HQ3,MODIFYTIME=getdate(),PROFIT20GP1=@PROFIT20GP1,PROFIT40GP1=@PROFIT40GP1,PROFIT40HQ1=@PROFIT40HQ1,PROFIT45HQ1=@PROFIT45HQ1,PROFIT20GP2=@PROFIT20GP2,PROFIT40GP2=@PROFIT40GP2,PROFIT40HQ2=@PROFIT40HQ2,PROFIT45HQ2=@PROFIT45HQ2,PROFIT20GP3=@PROFIT20GP3,PROFIT40GP3=@PROFIT40GP3,PROFIT40HQ3=@PROFIT40HQ3,PROFIT45HQ3=@PROFIT45HQ3,OF20GP=@OF20GP,BAF20GP=@BAF20GP,CAF20GP=@CAF20GP,PSS20GP=@PSS20GP,GRI20GP=@GRI20GP,INLAND20GP=@INLAND20GP,ISPS20GP=@ISPS20GP,SZ20GP=@SZ20GP,AG20GP=@AG20GP,OF40GP=@OF40GP,BAF40GP=@BAF40GP,CAF40GP=@CAF40GP,PSS40GP=@PSS40GP,GRI40GP=@GRI40GP,INLAND40GP=@INLAND40GP,ISPS40GP=@ISPS40GP,SZ40GP=@SZ40GP,AG40GP=@AG40GP,OF40HQ=@OF40HQ,BAF40HQ=@BAF40HQ,CAF40HQ=@CAF40HQ,PSS40HQ=@PSS40HQ,GRI40HQ=@GRI40HQ,INLAND40HQ=@INLAND40HQ,ISPS40HQ=@ISPS40HQ,SZ40HQ=@SZ40HQ,AG40HQ=@AG40HQ,OF45HQ=@OF45HQ,BAF45HQ=@BAF45HQ,CAF45HQ=@CAF45HQ,PSS45HQ=@PSS45HQ,GRI45HQ=@GRI45HQ,INLAND45HQ=@INLAND45HQ,ISPS45HQ=@ISPS45HQ,SZ45HQ=@SZ45HQ,AG45HQ=@AG45HQ,REMARK=@REMARK, MODIFIEDUSER=@MODIFIEDUSER,DESTINATION=@DESTINATION,LOCKFLAG=0,ISISSUE=0,[40RH0]=@D_40RH0,[40RH1]=@D_40RH1,[40RH2]=@D_40RH2,[40RH3]=@D_40RH3,PROFIT40RH1=@PROFIT40RH1,PROFIT40RH2=@PROFIT40RH2,PROFIT40RH3=@PROFIT40RH3,OF40RH=@OF40RH,BAF40RH=@BAF40RH,CAF40RH=@CAF40RH,PSS40RH=@PSS40RH,GRI40RH=@GRI40RH,INLAND40RH=@INLAND40RH,ISPS40RH=@ISPS40RH,SZ40RH=@SZ40RH,AG40RH=@AG40RH,PIRICEVIAPORT=@PIRICEVIAPORT,PODLOAD=@PODLOAD,[20RS0]=@D_20RS0,[20RS1]=@D_20RS1,[20RS2]=@D_20RS2,[20RS3]=@D_20RS3,PROFIT20RS1=@PROFIT20RS1,PROFIT20RS2=@PROFIT20RS2,PROFIT20RS3=@PROFIT20RS3,OF20RS=@OF20RS,BAF20RS=@BAF20RS,CAF20RS=@CAF20RS,PSS20RS=@PSS20RS,GRI20RS=@GRI20RS,INLAND20RS=@INLAND20RS,ISPS20RS=@ISPS20RS,SZ20RS=@SZ20RS,AG20RS=@AG20RS,[40NOR0]=@D_40NOR0,[40NOR1]=@D_40NOR1,[40NOR2]=@D_40NOR2,[40NOR3]=@D_40NOR3,PROFIT40NOR1=@PROFIT40NOR1,PROFIT40NOR2=@PROFIT40NOR2,PROFIT40NOR3=@PROFIT40NOR3,OF40NOR=@OF40NOR,BAF40NOR=@BAF40NOR,CAF40NOR=@CAF40NOR,PSS40NOR=@PSS40NOR,GRI40NOR=@GRI40NOR,INLAND40NOR=@INLAND40NOR,ISPS40NOR=@ISPS40NOR,SZ40NOR=@SZ40NOR,AG40NOR=@AG40NOR where PORTDISCHARGE=@PORTDISCHARGE and CARRIER=@CARRIER and ETD=@ETD and TT=@TT and VIA=@VIA and CARRIERLANE=@CARRIERLANE and SVC=@SVC and COMMODITY=@COMMODITY and DESTINATION=@DESTINATION and TYPE='FCL' and CORPID='" + strCORPID.Trim().Replace("'", "''") + "'";
                                        // With both dates blank the SET list reads
                                        // ...OWS=@OWS,EFFECTIVEDATE=null,VALIDDATE=null,COMMODITY=@COMMODITY...
                                        sqlc = string.Format(sqlc, strEFFECTIVEDATE, strVALIDDATE);
                                        // Each statement gets a connection of its own and runs
                                        // without a transaction, so rows written before a later
                                        // failure stay in the table.
                                        SqlConnection conn=new SqlConnection(SqlHelper.ConnectionStringLocalTransaction);
                                        r = SqlHelper.ExecuteNonQuery(conn, CommandType.Text, sqlc, prams);
                                        conn.Close();
                                        // Any positive count, even from several matching rates,
                                        // becomes 1; zero becomes -6.
                                        if (r > 0)
                                        {
                                            r = 1;//修改成功
                                        }
                                        else
                                        {
                                            r = -6;//修改失败
                                        }
                                    }
                                    else
                                    {
                                        // The insert has its own 137-slot layout, so its indexes
                                        // differ from the update's: GID, DESTINATION, FORWARDER,
                                        // INPUTBY and SC through CYCLSG come first, and @OF20GP,
                                        // for one, is slot 39 there and 49 here.
                                        SqlParameter[] prams = new SqlParameter[137];
                                        prams[0] = new SqlParameter(PARM_MODULE_GID, SqlDbType.VarChar, 36);
                                        // PODLOAD is slot 1 here but slot 95 in the update.
                                        prams[1] = new SqlParameter("@PODLOAD", SqlDbType.VarChar, 60);
                                        prams[2] = new SqlParameter(PARM_MODULE_PORTDISCHARGE, SqlDbType.VarChar, 60);
                                        // DESTINATION moves to slot 3 here, next to the other
                                        // route columns, instead of after REMARK.
                                        prams[3] = new SqlParameter("@DESTINATION", SqlDbType.VarChar, 60);
                                        prams[4] = new SqlParameter(PARM_MODULE_CARRIER, SqlDbType.VarChar, 50);
                                        prams[5] = new SqlParameter("@FORWARDER", SqlDbType.VarChar, 20);
                                        prams[6] = new SqlParameter(PARM_MODULE_ETD, SqlDbType.VarChar, 50);
                                        prams[7] = new SqlParameter(PARM_MODULE_TT, SqlDbType.VarChar, 50);
                                        prams[8] = new SqlParameter("@VIA", SqlDbType.VarChar, 60);
                                        prams[9] = new SqlParameter("@POC", SqlDbType.VarChar, 100);
                                        prams[10] = new SqlParameter("@SVC", SqlDbType.VarChar, 50);
                                        prams[11] = new SqlParameter("@LANE", SqlDbType.VarChar, 50);
                                        prams[12] = new SqlParameter("@CARRIERLANE", SqlDbType.VarChar, 50);
                                        prams[13] = new SqlParameter("@OWS", SqlDbType.VarChar, 200);
                                        // INPUTBY is only written on insert; the update never
                                        // touches it.
                                        prams[14] = new SqlParameter("@INPUTBY", SqlDbType.VarChar, 36);
                                        prams[15] = new SqlParameter("@COMMODITY", SqlDbType.VarChar, 1024);
                                        // SC, NAMEAC, SICUT, CUSCLSG and CYCLSG are not in the
                                        // sheet and are inserted as empty strings.
                                        prams[16] = new SqlParameter("@SC", SqlDbType.VarChar, 50);
                                        prams[17] = new SqlParameter("@NAMEAC", SqlDbType.VarChar, 100);
                                        prams[18] = new SqlParameter("@SICUT", SqlDbType.VarChar, 50);
                                        prams[19] = new SqlParameter("@CUSCLSG", SqlDbType.VarChar, 50);
                                        prams[20] = new SqlParameter("@CYCLSG", SqlDbType.VarChar, 50);
                                        // Prices take slots 21 to 36, ten after the update's 11 to
                                        // 26, in the same type and tier order.
                                        prams[21] = new SqlParameter("@D_20GP0", SqlDbType.Decimal);
                                        prams[22] = new SqlParameter("@D_20GP1", SqlDbType.Decimal);
                                        prams[23] = new SqlParameter("@D_20GP2", SqlDbType.Decimal);
                                        prams[24] = new SqlParameter("@D_20GP3", SqlDbType.Decimal);
                                        prams[25] = new SqlParameter("@D_40GP0", SqlDbType.Decimal);
                                        prams[26] = new SqlParameter("@D_40GP1", SqlDbType.Decimal);
                                        prams[27] = new SqlParameter("@D_40GP2", SqlDbType.Decimal);
                                        prams[28] = new SqlParameter("@D_40GP3", SqlDbType.Decimal);
                                        prams[29] = new SqlParameter("@D_40HQ0", SqlDbType.Decimal);
                                        prams[30] = new SqlParameter("@D_40HQ1", SqlDbType.Decimal);
                                        prams[31] = new SqlParameter("@D_40HQ2", SqlDbType.Decimal);
                                        prams[32] = new SqlParameter("@D_40HQ3", SqlDbType.Decimal);
                                        prams[33] = new SqlParameter("@D_45HQ0", SqlDbType.Decimal);
                                        prams[34] = new SqlParameter("@D_45HQ1", SqlDbType.Decimal);
                                        prams[35] = new SqlParameter("@D_45HQ2", SqlDbType.Decimal);
                                        prams[36] = new SqlParameter("@D_45HQ3", SqlDbType.Decimal);
                                        // Profits take 37 to 48, grouped by tier as in the update.
                                        prams[37] = new SqlParameter("@PROFIT20GP1", SqlDbType.Decimal);
                                        prams[38] = new SqlParameter("@PROFIT40GP1", SqlDbType.Decimal);
                                        prams[39] = new SqlParameter("@PROFIT40HQ1", SqlDbType.Decimal);
                                        prams[40] = new SqlParameter("@PROFIT45HQ1", SqlDbType.Decimal);
                                        prams[41] = new SqlParameter("@PROFIT20GP2", SqlDbType.Decimal);
                                        prams[42] = new SqlParameter("@PROFIT40GP2", SqlDbType.Decimal);
                                        prams[43] = new SqlParameter("@PROFIT40HQ2", SqlDbType.Decimal);
                                        prams[44] = new SqlParameter("@PROFIT45HQ2", SqlDbType.Decimal);
                                        prams[45] = new SqlParameter("@PROFIT20GP3", SqlDbType.Decimal);
                                        prams[46] = new SqlParameter("@PROFIT40GP3", SqlDbType.Decimal);
                                        prams[47] = new SqlParameter("@PROFIT40HQ3", SqlDbType.Decimal);
                                        prams[48] = new SqlParameter("@PROFIT45HQ3", SqlDbType.Decimal);
                                        // Surcharges take 49 to 84 in four blocks of nine, 20GP,
                                        // 40GP, 40HQ and 45HQ.
                                        prams[49] = new SqlParameter("@OF20GP", SqlDbType.Decimal);
                                        prams[50] = new SqlParameter("@BAF20GP", SqlDbType.Decimal);
                                        prams[51] = new SqlParameter("@CAF20GP", SqlDbType.Decimal);
                                        prams[52] = new SqlParameter("@PSS20GP", SqlDbType.Decimal);
                                        prams[53] = new SqlParameter("@GRI20GP", SqlDbType.Decimal);
                                        prams[54] = new SqlParameter("@INLAND20GP", SqlDbType.Decimal);
                                        prams[55] = new SqlParameter("@ISPS20GP", SqlDbType.Decimal);
                                        prams[56] = new SqlParameter("@SZ20GP", SqlDbType.Decimal);
                                        prams[57] = new SqlParameter("@AG20GP", SqlDbType.Decimal);
                                        prams[58] = new SqlParameter("@OF40GP", SqlDbType.Decimal);
                                        prams[59] = new SqlParameter("@BAF40GP", SqlDbType.Decimal);
                                        prams[60] = new SqlParameter("@CAF40GP", SqlDbType.Decimal);
                                        prams[61] = new SqlParameter("@PSS40GP", SqlDbType.Decimal);
                                        prams[62] = new SqlParameter("@GRI40GP", SqlDbType.Decimal);
                                        prams[63] = new SqlParameter("@INLAND40GP", SqlDbType.Decimal);
                                        prams[64] = new SqlParameter("@ISPS40GP", SqlDbType.Decimal);
                                        prams[65] = new SqlParameter("@SZ40GP", SqlDbType.Decimal);
                                        prams[66] = new SqlParameter("@AG40GP", SqlDbType.Decimal);
                                        prams[67] = new SqlParameter("@OF40HQ", SqlDbType.Decimal);
                                        prams[68] = new SqlParameter("@BAF40HQ", SqlDbType.Decimal);
                                        prams[69] = new SqlParameter("@CAF40HQ", SqlDbType.Decimal);
                                        prams[70] = new SqlParameter("@PSS40HQ", SqlDbType.Decimal);
                                        prams[71] = new SqlParameter("@GRI40HQ", SqlDbType.Decimal);
                                        prams[72] = new SqlParameter("@INLAND40HQ", SqlDbType.Decimal);
                                        prams[73] = new SqlParameter("@ISPS40HQ", SqlDbType.Decimal);
                                        prams[74] = new SqlParameter("@SZ40HQ", SqlDbType.Decimal);
                                        prams[75] = new SqlParameter("@AG40HQ", SqlDbType.Decimal);
                                        prams[76] = new SqlParameter("@OF45HQ", SqlDbType.Decimal);
                                        prams[77] = new SqlParameter("@BAF45HQ", SqlDbType.Decimal);
                                        prams[78] = new SqlParameter("@CAF45HQ", SqlDbType.Decimal);
                                        prams[79] = new SqlParameter("@PSS45HQ", SqlDbType.Decimal);
                                        prams[80] = new SqlParameter("@GRI45HQ", SqlDbType.Decimal);
                                        prams[81] = new SqlParameter("@INLAND45HQ", SqlDbType.Decimal);
                                        prams[82] = new SqlParameter("@ISPS45HQ", SqlDbType.Decimal);
                                        prams[83] = new SqlParameter("@SZ45HQ", SqlDbType.Decimal);
                                        prams[84] = new SqlParameter("@AG45HQ", SqlDbType.Decimal);
                                        // REMARK, MODIFIEDUSER and CORPID follow; CORPID is a
                                        // parameter here, while the lookup and update splice it
                                        // into the text.
                                        prams[85] = new SqlParameter("@REMARK", SqlDbType.VarChar, 1024);
                                        prams[86] = new SqlParameter("@MODIFIEDUSER", SqlDbType.VarChar, 36);
                                        prams[87] = new SqlParameter("@CORPID", SqlDbType.VarChar, 36);
                                        // 40RH takes 88 to 103, ten after the update's slots.
                                        prams[88] = new SqlParameter("@D_40RH0", System.Data.SqlDbType.Decimal, 9);
                                        prams[89] = new SqlParameter("@D_40RH1", System.Data.SqlDbType.Decimal, 9);
                                        prams[90] = new SqlParameter("@D_40RH2", System.Data.SqlDbType.Decimal, 9);
                                        prams[91] = new SqlParameter("@D_40RH3", System.Data.SqlDbType.Decimal, 9);
                                        prams[92] = new SqlParameter("@PROFIT40RH1", System.Data.SqlDbType.Decimal, 9);
                                        prams[93] = new SqlParameter("@PROFIT40RH2", System.Data.SqlDbType.Decimal, 9);
                                        prams[94] = new SqlParameter("@PROFIT40RH3", System.Data.SqlDbType.Decimal, 9);
                                        prams[95] = new SqlParameter("@OF40RH", System.Data.SqlDbType.Decimal, 9);
                                        prams[96] = new SqlParameter("@BAF40RH", System.Data.SqlDbType.Decimal, 9);
                                        prams[97] = new SqlParameter("@CAF40RH", System.Data.SqlDbType.Decimal, 9);
                                        prams[98] = new SqlParameter("@PSS40RH", System.Data.SqlDbType.Decimal, 9);
                                        prams[99] = new SqlParameter("@GRI40RH", System.Data.SqlDbType.Decimal, 9);
                                        prams[100] = new SqlParameter("@INLAND40RH", System.Data.SqlDbType.Decimal, 9);
                                        prams[101] = new SqlParameter("@ISPS40RH", System.Data.SqlDbType.Decimal, 9);
                                        prams[102] = new SqlParameter("@SZ40RH", System.Data.SqlDbType.Decimal, 9);
                                        prams[103] = new SqlParameter("@AG40RH", System.Data.SqlDbType.Decimal, 9);
                                        // PIRICEVIAPORT is slot 104; the special-type blocks after
                                        // it are only nine places off the update's, because
                                        // PODLOAD moved to slot 1.
                                        prams[104] = new SqlParameter("@PIRICEVIAPORT", System.Data.SqlDbType.VarChar, 60);
                                        // 20RS takes 105 to 120 and 40NOR 121 to 136, the last
                                        // slot.
                                        prams[105] = new SqlParameter("@D_20RS0", System.Data.SqlDbType.Decimal, 9);
                                        prams[106] = new SqlParameter("@D_20RS1", System.Data.SqlDbType.Decimal, 9);
                                        prams[107] = new SqlParameter("@D_20RS2", System.Data.SqlDbType.Decimal, 9);
                                        prams[108] = new SqlParameter("@D_20RS3", System.Data.SqlDbType.Decimal, 9);
                                        prams[109] = new SqlParameter("@PROFIT20RS1", System.Data.SqlDbType.Decimal, 9);
                                        prams[110] = new SqlParameter("@PROFIT20RS2", System.Data.SqlDbType.Decimal, 9);
                                        prams[111] = new SqlParameter("@PROFIT20RS3", System.Data.SqlDbType.Decimal, 9);
                                        prams[112] = new SqlParameter("@OF20RS", System.Data.SqlDbType.Decimal, 9);
                                        prams[113] = new SqlParameter("@BAF20RS", System.Data.SqlDbType.Decimal, 9);
                                        prams[114] = new SqlParameter("@CAF20RS", System.Data.SqlDbType.Decimal, 9);
                                        prams[115] = new SqlParameter("@PSS20RS", System.Data.SqlDbType.Decimal, 9);
                                        prams[116] = new SqlParameter("@GRI20RS", System.Data.SqlDbType.Decimal, 9);
                                        prams[117] = new SqlParameter("@INLAND20RS", System.Data.SqlDbType.Decimal, 9);
                                        prams[118] = new SqlParameter("@ISPS20RS", System.Data.SqlDbType.Decimal, 9);
                                        prams[119] = new SqlParameter("@SZ20RS", System.Data.SqlDbType.Decimal, 9);
                                        prams[120] = new SqlParameter("@AG20RS", System.Data.SqlDbType.Decimal, 9);
                                        prams[121] = new SqlParameter("@D_40NOR0", System.Data.SqlDbType.Decimal, 9);
                                        prams[122] = new SqlParameter("@D_40NOR1", System.Data.SqlDbType.Decimal, 9);
                                        prams[123] = new SqlParameter("@D_40NOR2", System.Data.SqlDbType.Decimal, 9);
                                        prams[124] = new SqlParameter("@D_40NOR3", System.Data.SqlDbType.Decimal, 9);
                                        prams[125] = new SqlParameter("@PROFIT40NOR1", System.Data.SqlDbType.Decimal, 9);
                                        prams[126] = new SqlParameter("@PROFIT40NOR2", System.Data.SqlDbType.Decimal, 9);
                                        prams[127] = new SqlParameter("@PROFIT40NOR3", System.Data.SqlDbType.Decimal, 9);
                                        prams[128] = new SqlParameter("@OF40NOR", System.Data.SqlDbType.Decimal, 9);
                                        prams[129] = new SqlParameter("@BAF40NOR", System.Data.SqlDbType.Decimal, 9);
                                        prams[130] = new SqlParameter("@CAF40NOR", System.Data.SqlDbType.Decimal, 9);
                                        prams[131] = new SqlParameter("@PSS40NOR", System.Data.SqlDbType.Decimal, 9);
                                        prams[132] = new SqlParameter("@GRI40NOR", System.Data.SqlDbType.Decimal, 9);
                                        prams[133] = new SqlParameter("@INLAND40NOR", System.Data.SqlDbType.Decimal, 9);
                                        prams[134] = new SqlParameter("@ISPS40NOR", System.Data.SqlDbType.Decimal, 9);
                                        prams[135] = new SqlParameter("@SZ40NOR", System.Data.SqlDbType.Decimal, 9);
                                        prams[136] = new SqlParameter("@AG40NOR", System.Data.SqlDbType.Decimal, 9);
                                        
                                        // The new GID comes from getBSNO, called once for each
                                        // inserted row.
                                        prams[0].Value = this.getBSNO();
                                        prams[1].Value = dr["PODLOAD"] == null ? "" : dr["PODLOAD"].ToString().Trim();
                                        prams[2].Value = dr["PORTDISCHARGE"] == null ? "" : dr["PORTDISCHARGE"].ToString().Trim();
                                        prams[3].Value = dr["DESTINATION"] == null ? "" : dr["DESTINATION"].ToString().Trim();
                                        prams[4].Value = dr["CARRIER"] == null ? "" : dr["CARRIER"].ToString().Trim();
                                        // FORWARDER is always empty for imported rates.
                                        prams[5].Value = "";  
                                        prams[6].Value = dr["ETD"] == null ? "" : dr["ETD"].ToString().Trim();
                                        prams[7].Value = dr["TT"] == null ? "" : dr["TT"].ToString().Trim();
                                        prams[8].Value = dr["VIA"] == null ? "" : dr["VIA"].ToString().Trim();
                                        prams[9].Value = dr["POC"] == null ? "" : dr["POC"].ToString().Trim();
                                        prams[10].Value = dr["SVC"] == null ? "" : dr["SVC"].ToString().Trim();
                                        prams[11].Value = dr["LANE"] == null ? "" : dr["LANE"].ToString().Trim();
                                        prams[12].Value = dr["CARRIERLANE"] == null ? "" : dr["CARRIERLANE"].ToString().Trim();
                                        prams[13].Value = dr["OWS"] == null ? "" : dr["OWS"].ToString().Trim();
                                        // The caller's id is stored as INPUTBY here and as
                                        // MODIFIEDUSER in slot 86; slot 87 stores strCORPID
                                        // untrimmed, while matching uses the trimmed value.
                                        prams[14].Value = strUserID;
                                        prams[15].Value = dr["COMMODITY"] == null ? "" : dr["COMMODITY"].ToString().Trim();
                                        // Slots 16 to 20, SC through CYCLSG, get empty strings.
                                        prams[16].Value = "";
                                        prams[17].Value = "";
                                        prams[18].Value = "";
                                        prams[19].Value = "";
                                        prams[20].Value = "";
                                        // Same number rules as the update: a blank cell gives 0,
                                        // other text goes through decimal.Parse, and tiers 2 and 3
                                        // are 0.
                                        prams[21].Value = dr["20GP0"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["20GP0"].ToString().Trim());
                                        prams[22].Value = dr["20GP1"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["20GP1"].ToString().Trim());
                                        prams[23].Value =0;
                                        prams[24].Value =0;
                                        prams[25].Value = dr["40GP0"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["40GP0"].ToString().Trim());
                                        prams[26].Value = dr["40GP1"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["40GP1"].ToString().Trim());
                                        prams[27].Value =0;
                                        prams[28].Value =0;
                                        prams[29].Value = dr["40HQ0"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["40HQ0"].ToString().Trim());
                                        prams[30].Value = dr["40HQ1"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["40HQ1"].ToString().Trim());
                                        prams[31].Value =0;
                                        prams[32].Value =0;
                                        prams[33].Value = dr["45HQ0"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["45HQ0"].ToString().Trim());
                                        prams[34].Value = dr["45HQ1"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["45HQ1"].ToString().Trim());
                                        prams[35].Value =0;
                                        prams[36].Value =0;
                                        // Tier-1 profits from the sheet in 37 to 40; tiers 2 and 3
                                        // in 41 to 48 are 0.
                                        prams[37].Value = dr["PROFIT20GP1"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["PROFIT20GP1"].ToString().Trim());
                                        prams[38].Value = dr["PROFIT40GP1"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["PROFIT40GP1"].ToString().Trim());
                                        prams[39].Value = dr["PROFIT40HQ1"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["PROFIT40HQ1"].ToString().Trim());
                                        prams[40].Value = dr["PROFIT45HQ1"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["PROFIT45HQ1"].ToString().Trim());
                                        prams[41].Value =0;
                                        prams[42].Value =0;
                                        prams[43].Value =0;
                                        prams[44].Value =0;
                                        prams[45].Value =0;
                                        prams[46].Value =0;
                                        prams[47].Value =0;
                                        prams[48].Value =0;
                                        // Surcharges are read from the same cells as in the
                                        // update, now into slots 49 to 84.
                                        prams[49].Value = dr["OF20GP"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["OF20GP"].ToString().Trim());
                                        prams[50].Value = dr["BAF20GP"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["BAF20GP"].ToString().Trim());
                                        prams[51].Value = dr["CAF20GP"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["CAF20GP"].ToString().Trim());
                                        prams[52].Value = dr["PSS20GP"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["PSS20GP"].ToString().Trim());
                                        prams[53].Value = dr["GRI20GP"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["GRI20GP"].ToString().Trim());
                                        prams[54].Value = dr["INLAND20GP"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["INLAND20GP"].ToString().Trim());
                                        prams[55].Value = dr["ISPS20GP"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["ISPS20GP"].ToString().Trim());
                                        prams[56].Value = dr["SZ20GP"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["SZ20GP"].ToString().Trim());
                                        prams[57].Value = dr["AG20GP"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["AG20GP"].ToString().Trim());
                                        prams[58].Value = dr["OF40GP"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["OF40GP"].ToString().Trim());
                                        prams[59].Value = dr["BAF40GP"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["BAF40GP"].ToString().Trim());
                                        prams[60].Value = dr["CAF40GP"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["CAF40GP"].ToString().Trim());
                                        prams[61].Value = dr["PSS40GP"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["PSS40GP"].ToString().Trim());
                                        prams[62].Value = dr["GRI40GP"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["GRI40GP"].ToString().Trim());
                                        prams[63].Value = dr["INLAND40GP"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["INLAND40GP"].ToString().Trim());
                                        prams[64].Value = dr["ISPS40GP"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["ISPS40GP"].ToString().Trim());
                                        prams[65].Value = dr["SZ40GP"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["SZ40GP"].ToString().Trim());
                                        prams[66].Value = dr["AG40GP"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["AG40GP"].ToString().Trim());
                                        prams[67].Value = dr["OF40HQ"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["OF40HQ"].ToString().Trim());
                                        prams[68].Value = dr["BAF40HQ"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["BAF40HQ"].ToString().Trim());
                                        prams[69].Value = dr["CAF40HQ"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["CAF40HQ"].ToString().Trim());
                                        prams[70].Value = dr["PSS40HQ"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["PSS40HQ"].ToString().Trim());
                                        prams[71].Value = dr["GRI40HQ"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["GRI40HQ"].ToString().Trim());
                                        prams[72].Value = dr["INLAND40HQ"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["INLAND40HQ"].ToString().Trim());
                                        prams[73].Value = dr["ISPS40HQ"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["ISPS40HQ"].ToString().Trim());
                                        prams[74].Value = dr["SZ40HQ"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["SZ40HQ"].ToString().Trim());
                                        prams[75].Value = dr["AG40HQ"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["AG40HQ"].ToString().Trim());
                                        prams[76].Value = dr["OF45HQ"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["OF45HQ"].ToString().Trim());
                                        prams[77].Value = dr["BAF45HQ"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["BAF45HQ"].ToString().Trim());
                                        prams[78].Value = dr["CAF45HQ"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["CAF45HQ"].ToString().Trim());
                                        prams[79].Value = dr["PSS45HQ"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["PSS45HQ"].ToString().Trim());
                                        prams[80].Value = dr["GRI45HQ"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["GRI45HQ"].ToString().Trim());
                                        prams[81].Value = dr["INLAND45HQ"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["INLAND45HQ"].ToString().Trim());
                                        prams[82].Value = dr["ISPS45HQ"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["ISPS45HQ"].ToString().Trim());
                                        prams[83].Value = dr["SZ45HQ"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["SZ45HQ"].ToString().Trim());
                                        prams[84].Value = dr["AG45HQ"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["AG45HQ"].ToString().Trim());
                                        // REMARK is trimmed text, '' for a blank cell.
                                        prams[85].Value = dr["REMARK"] == null ? "" : dr["REMARK"].ToString().Trim();
                                        prams[86].Value = strUserID;
                                        prams[87].Value = strCORPID;
                                        // 40RH, 20RS and 40NOR follow the same pattern as on
                                        // update: tiers 0 and 1 and the tier-1 profit from the
                                        // sheet, the rest 0.
                                        prams[88].Value = dr["40RH0"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["40RH0"].ToString().Trim());
                                        prams[89].Value = dr["40RH1"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["40RH1"].ToString().Trim());
                                        prams[90].Value = 0;
                                        prams[91].Value = 0;
                                        prams[92].Value =dr["PROFIT40RH1"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["PROFIT40RH1"].ToString().Trim());
                                        prams[93].Value = 0;
                                        prams[94].Value = 0;
                                        prams[95].Value = dr["OF40RH"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["OF40RH"].ToString().Trim());
                                        prams[96].Value = dr["BAF40RH"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["BAF40RH"].ToString().Trim());
                                        prams[97].Value = dr["CAF40RH"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["CAF40RH"].ToString().Trim());
                                        prams[98].Value = dr["PSS40RH"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["PSS40RH"].ToString().Trim());
                                        prams[99].Value = dr["GRI40RH"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["GRI40RH"].ToString().Trim());
                                        prams[100].Value = dr["INLAND40RH"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["INLAND40RH"].ToString().Trim());
                                        prams[101].Value = dr["ISPS40RH"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["ISPS40RH"].ToString().Trim());
                                        prams[102].Value = dr["SZ40RH"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["SZ40RH"].ToString().Trim());
                                        prams[103].Value = dr["AG40RH"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["AG40RH"].ToString().Trim());
                                        prams[104].Value = dr["PIRICEVIAPORT"] == null ? "" : dr["PIRICEVIAPORT"].ToString().Trim();
                                        // 20RS slots 105 to 120.
                                        prams[105].Value = dr["20RS0"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["20RS0"].ToString().Trim());
                                        prams[106].Value = dr["20RS1"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["20RS1"].ToString().Trim());
                                        prams[107].Value =0;
                                        prams[108].Value =0;
                                        prams[109].Value = dr["PROFIT20RS1"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["PROFIT20RS1"].ToString().Trim());
                                        prams[110].Value =0;
                                        prams[111].Value =0;
                                        prams[112].Value = dr["OF20RS"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["OF20RS"].ToString().Trim());
                                        prams[113].Value = dr["BAF20RS"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["BAF20RS"].ToString().Trim());
                                        prams[114].Value = dr["CAF20RS"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["CAF20RS"].ToString().Trim());
                                        prams[115].Value = dr["PSS20RS"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["PSS20RS"].ToString().Trim());
                                        prams[116].Value = dr["GRI20RS"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["GRI20RS"].ToString().Trim());
                                        prams[117].Value = dr["INLAND20RS"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["INLAND20RS"].ToString().Trim());
                                        prams[118].Value = dr["ISPS20RS"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["ISPS20RS"].ToString().Trim());
                                        prams[119].Value = dr["SZ20RS"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["SZ20RS"].ToString().Trim());
                                        prams[120].Value = dr["AG20RS"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["AG20RS"].ToString().Trim());
                                        // 40NOR slots 121 to 136.
                                        prams[121].Value = dr["40NOR0"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["40NOR0"].ToString().Trim());
                                        prams[122].Value = dr["40NOR1"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["40NOR1"].ToString().Trim());
                                        prams[123].Value =0;
                                        prams[124].Value =0;
                                        prams[125].Value = dr["PROFIT40NOR1"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["PROFIT40NOR1"].ToString().Trim());
                                        prams[126].Value =0;
                                        prams[127].Value =0;
                                        prams[128].Value = dr["OF40NOR"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["OF40NOR"].ToString().Trim());
                                        prams[129].Value = dr["BAF40NOR"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["BAF40NOR"].ToString().Trim());
                                        prams[130].Value = dr["CAF40NOR"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["CAF40NOR"].ToString().Trim());
                                        prams[131].Value = dr["PSS40NOR"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["PSS40NOR"].ToString().Trim());
                                        prams[132].Value = dr["GRI40NOR"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["GRI40NOR"].ToString().Trim());
                                        prams[133].Value = dr["INLAND40NOR"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["INLAND40NOR"].ToString().Trim());
                                        prams[134].Value = dr["ISPS40NOR"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["ISPS40NOR"].ToString().Trim());
                                        prams[135].Value = dr["SZ40NOR"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["SZ40NOR"].ToString().Trim());
                                        prams[136].Value = dr["AG40NOR"].ToString().Trim() == "" ? 0 : decimal.Parse(dr["AG40NOR"].ToString().Trim());


                                        // A blank date is left out of the insert altogether,
                                        // column and value, so the table's default for it applies;
                                        // a filled one adds "EFFECTIVEDATE," to the column list
                                        // and the quoted text to the value list.
                                        string STR_I1 = "";
                                        string STR_I11 = "";
                                        if (!dr["EFFECTIVEDATE"].ToString().Trim().Equals(""))
                                        {
                                            STR_I1 = "'" + dr["EFFECTIVEDATE"].ToString().Trim().Replace("'", "''") + "',";
                                            STR_I11 = "EFFECTIVEDATE,";
                                        }
                                        string STR_I2 = "";
                                        string STR_I22 = "";
                                        if (!dr["VALIDDATE"].ToString().Trim().Equals(""))
                                        {
                                            STR_I2 = "'" + dr["VALIDDATE"].ToString().Trim().Replace("'", "''") + "',";
                                            STR_I22 = "VALIDDATE,";
                                        }
                                        // LOCKFLAG and ISISSUE start at 0, TYPE is FCL, and
                                        // CARRIERCN through REMARK2 get empty strings written as
                                        // literals.
                                        string sqli = "insert into crm_price_carrier(GID,LOCKFLAG,PODLOAD,PORTDISCHARGE,DESTINATION,CARRIER,FORWARDER,ETD,TT,VIA,POC,SVC,LANE,CARRIERLANE,OWS,{0}{2}INPUTBY,COMMODITY,SC,NAMEAC,SICUT,CUSCLSG,CYCLSG,[20GP0],[20GP1],[20GP2],[20GP3],[40GP0],[40GP1],[40GP2],[40GP3],[40HQ0],[40HQ1],[40HQ2],[40HQ3],[45HQ0],[45HQ1],[45HQ2],[45HQ3],ISISSUE,PROFIT20GP1,PROFIT40GP1,PROFIT40HQ1,PROFIT45HQ1,PROFIT20GP2,PROFIT40GP2,PROFIT40HQ2,PROFIT45HQ2,PROFIT20GP3,PROFIT40GP3,PROFIT40HQ3,PROFIT45HQ3,OF20GP,BAF20GP,CAF20GP,PSS20GP,GRI20GP,INLAND20GP,ISPS20GP,SZ20GP,AG20GP,OF40GP,BAF40GP,CAF40GP,PSS40GP,GRI40GP,INLAND40GP,ISPS40GP,SZ40GP,AG40GP,OF40HQ,BAF40HQ,CAF40HQ,PSS40HQ,GRI40HQ,INLAND40HQ,ISPS40HQ,SZ40HQ,AG40HQ,OF45HQ,BAF45HQ,CAF45HQ,PSS45HQ,GRI45HQ,INLAND45HQ,ISPS45HQ,SZ45HQ,AG45HQ,REMARK,MODIFIEDUSER,CARRIERCN,BOOKINGFEE,CTNFEE,THCFEE,FILEFEE,LCLCOST,LCLPRICE,CISF,REMARK2,TYPE,CORPID,[40RH0],[40RH1],[40RH2],[40RH3],PROFIT40RH1,PROFIT40RH2,PROFIT40RH3,OF40RH,BAF40RH,CAF40RH,PSS40RH,GRI40RH,INLAND40RH,ISPS40RH,SZ40RH,AG40RH,PIRICEVIAPORT,[20RS0],[20RS1],[20RS2],[20RS3],[PROFIT20RS1],[PROFIT20RS2],[PROFIT20RS3],[OF20RS],[BAF20RS],[CAF20RS],[PSS20RS],[GRI20RS],[INLAND20RS],[ISPS20RS],[SZ20RS],[AG20RS],[40NOR0],[40NOR1],[40NOR2],[40NOR3],[PROFIT40NOR1],[PROFIT40NOR2],[PROFIT40NOR3],[OF40NOR],[BAF40NOR],[CAF40NOR],[PSS40NOR],[GRI40NOR],[INLAND40NOR],[ISPS40NOR],[SZ40NOR],[AG40NOR])  values(@GID,0,@PODLOAD,@PORTDISCHARGE,@DESTINATION,@CARRIER,@FORWARDER,@ETD,@TT,@VIA,@POC,@SVC,@LANE,@CARRIERLANE,@OWS,{1}{3}@INPUTBY,@COMMODITY,@SC,@NAMEAC,@SICUT,@CUSCLSG,@CYCLSG,@D_20GP0,@D_20GP1,@D_20GP2,@D_20GP3,@D_40GP0,@D_40GP1,@D_40GP2,@D_40GP3,@D_40HQ0,@D_40HQ1,@D_40HQ2,@D_40HQ3,@D_45HQ0,@D_45HQ1,@D_45HQ2,@D_45HQ3,0,@PROFIT20GP1,@PROFIT40GP1,@PROFIT40HQ1,@PROFIT45HQ1,@PROFIT20GP2,@PROFIT40GP2,@PROFIT40HQ2,@PROFIT45HQ2,@PROFIT20GP3,@PROFIT40GP3,@PROFIT40HQ3,@PROFIT45HQ3,@OF20GP,@BAF20GP,@CAF20GP,@PSS20GP,@GRI20GP,@INLAND20GP,@ISPS20GP,@SZ20GP,@AG20GP,@OF40GP,@BAF40GP,@CAF40GP,@PSS40GP,@GRI40GP,@INLAND40GP,@ISPS40GP,@SZ40GP,@AG40GP,@OF40HQ,@BAF40HQ,@CAF40HQ,@PSS40HQ,@GRI40HQ,@INLAND40HQ,@ISPS40HQ,@SZ40HQ,@AG40HQ,@OF45HQ,@BAF45HQ,@CAF45HQ,@PSS45HQ,@GRI45HQ,@INLAND45HQ,@ISPS45HQ,@SZ45HQ,@AG45HQ,@REMARK,@MODIFIEDUSER,'','','','','','','','','','FCL',@CORPID,@D_40RH0,@D_40RH1,@D_40RH2,@D_40RH3,@PROFIT40RH1,@PROFIT40RH2,@PROFIT40RH3,@OF40RH,@BAF40RH,@CAF40RH,@PSS40RH,@GRI40RH,@INLAND40RH,@ISPS40RH,@SZ40RH,@AG40RH,@PIRICEVIAPORT,@D_20RS0,@D_20RS1,@D_20RS2,@D_20RS3,@PROFIT20RS1,@PROFIT20RS2,@PROFIT20RS3,@OF20RS,@BAF20RS,@CAF20RS,@PSS20RS,@GRI20RS,@INLAND20RS,@ISPS20RS,@SZ20RS,@AG20RS,@D_40NOR0,@D_40NOR1,@D_40NOR2,@D_40NOR3,@PROFIT40NOR1,@PROFIT40NOR2,@PROFIT40NOR3,@OF40NOR,@BAF40NOR,@CAF40NOR,@PSS40NOR,@GRI40NOR,@INLAND40NOR,@ISPS40NOR,@SZ40NOR,@AG40NOR)";
                                        // The arguments come in the order STR_I11, STR_I1,
                                        // STR_I22, STR_I2, so {0} and {2} land in the column list
                                        // and {1} and {3} at the same places in the value list,
                                        // keeping each date column paired with its value.
                                        sqli = string.Format(sqli, STR_I11, STR_I1, STR_I22, STR_I2);

                                        SqlConnection conn=new SqlConnection(SqlHelper.ConnectionStringLocalTransaction);
                                        r = SqlHelper.ExecuteNonQuery(conn, CommandType.Text, sqli, prams);
                                        conn.Close();
                                        // A positive count gives 1, otherwise -7.
                                        if (r > 0)
                                        {
                                            r = 1;//保存成功
                                        }
                                        else
                                        {
                                            r = -7;//保存失败
                                        }
                                    }
                                }
                                else
                                {
                                    r = -1;//保存失败
                                }
                                // ret takes the first row's code, and afterwards changes only
                                // while it is still 1 and a row fails. Row codes 1, 1, -7, -6 give
                                // ret 1, 1, -7, -7, and codes -6, 1 give -6, so the outcome is 1
                                // only when every flagged row succeeded, otherwise the first
                                // failing row's code.
                                if (ret == 0 || (ret == 1 && r != 1))
                                {
                                    ret = r;
                                }
                            }
                            catch (System.Exception e)
                            {
                                r = -1;
                                r = -2;
                                throw e;
                            }
                        }
                        else
                        {
                            // Rows without the flag leave ret as it is, so they never change the
                            // outcome.
                            r = -9;
                        }
                    }
                }
                // The per-row r is replaced by the combined code; a ret still 0 means no row in
                // any table was flagged Y, reported as -9.
                r = ret == 0 ? -9 : ret;
            }
            else
            {
                // An empty first table gives -1 without looking at any other table.
                r = -1;
            }
            return r;
        }
        #endregion
    }
}
