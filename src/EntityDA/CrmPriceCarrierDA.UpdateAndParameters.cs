/*
 * Writes carrier price rows to SQL Server through SqlHelper. UpdateInfo copies every field of a
 * CrmPriceCarrierEntity into the slots of the parameter array returned by GetUpdateParms. It then
 * adds two date parameters, splices date fragments into the SQL_UPDATE_INFO template and runs the
 * result on a new connection. InserInfoCNTRTOTAL runs statement text supplied by the caller, with
 * no parameters. Both methods turn the affected-row count into 1 when at least one row changed and
 * -1 otherwise. GetInsertParms builds the typed and sized insert parameter list, with every value
 * left for a caller to fill.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using CalbeRo.DataAccess;
using CalbeRo.Models;
namespace CalbeRo.EntityDA
{
    public partial class CrmPriceCarrierDA
    {
        #region   修改运价
        /// <summary>
        /// Returns 1 when the statement affects at least one row and -1 when it affects none. The
        /// initial 0 is always overwritten before the return, and database exceptions are not
        /// caught here. infoEntity must not be null, because every property is read without a
        /// guard.
        /// </summary>
        public Int32 UpdateInfo(CrmPriceCarrierEntity infoEntity)
        {
            Int32 iRet = 0;
            // Each slot below is found by casting an EnumCrmPriceCarrierTable member to int. The
            // array from GetUpdateParms must therefore be ordered exactly like that enum. If the
            // order differs, a value binds silently to another column's parameter instead of
            // failing.
            SqlParameter[] parms = GetUpdateParms();
            // Values are assigned exactly as the entity holds them. Nothing here trims text,
            // checks lengths or converts values, so any such rule comes from the parameter
            // definitions and the SQL text.
            parms[(int)EnumCrmPriceCarrierTable.GID].Value = infoEntity.GID;
            parms[(int)EnumCrmPriceCarrierTable.PODLOAD].Value = infoEntity.PODLOAD;
            parms[(int)EnumCrmPriceCarrierTable.PORTDISCHARGE].Value = infoEntity.PORTDISCHARGE;
            parms[(int)EnumCrmPriceCarrierTable.DESTINATION].Value = infoEntity.DESTINATION;
            parms[(int)EnumCrmPriceCarrierTable.CARRIER].Value = infoEntity.CARRIER;
            parms[(int)EnumCrmPriceCarrierTable.FORWARDER].Value = infoEntity.FORWARDER;
            parms[(int)EnumCrmPriceCarrierTable.ETD].Value = infoEntity.ETD;
            parms[(int)EnumCrmPriceCarrierTable.TT].Value = infoEntity.TT;
            parms[(int)EnumCrmPriceCarrierTable.VIA].Value = infoEntity.VIA;
            parms[(int)EnumCrmPriceCarrierTable.POC].Value = infoEntity.POC;
            parms[(int)EnumCrmPriceCarrierTable.SVC].Value = infoEntity.SVC;
            parms[(int)EnumCrmPriceCarrierTable.LANE].Value = infoEntity.LANE;
            parms[(int)EnumCrmPriceCarrierTable.CARRIERLANE].Value = infoEntity.CARRIERLANE;
            parms[(int)EnumCrmPriceCarrierTable.OWS].Value = infoEntity.OWS;
            // The modifying user goes into the MODIFIEDUSER slot. At the matching point of the
            // sequence in GetInsertParms, the insert list holds @INPUTBY instead.
            parms[(int)EnumCrmPriceCarrierTable.MODIFIEDUSER].Value = infoEntity.MODIFIEDUSER;
            parms[(int)EnumCrmPriceCarrierTable.COMMODITY].Value = infoEntity.COMMODITY;
            parms[(int)EnumCrmPriceCarrierTable.SC].Value = infoEntity.SC;
            parms[(int)EnumCrmPriceCarrierTable.NAMEAC].Value = infoEntity.NAMEAC;
            parms[(int)EnumCrmPriceCarrierTable.SICUT].Value = infoEntity.SICUT;
            parms[(int)EnumCrmPriceCarrierTable.CUSCLSG].Value = infoEntity.CUSCLSG;
            parms[(int)EnumCrmPriceCarrierTable.CYCLSG].Value = infoEntity.CYCLSG;
            // Four numbered values, suffixes 0 to 3, for each of the codes 20GP, 40GP, 40HQ and
            // 45HQ. The 40RH, 20RS and 40NOR blocks further down repeat this pattern.
            parms[(int)EnumCrmPriceCarrierTable.D_20GP0].Value = infoEntity.D_20GP0;
            parms[(int)EnumCrmPriceCarrierTable.D_20GP1].Value = infoEntity.D_20GP1;
            parms[(int)EnumCrmPriceCarrierTable.D_20GP2].Value = infoEntity.D_20GP2;
            parms[(int)EnumCrmPriceCarrierTable.D_20GP3].Value = infoEntity.D_20GP3;
            parms[(int)EnumCrmPriceCarrierTable.D_40GP0].Value = infoEntity.D_40GP0;
            parms[(int)EnumCrmPriceCarrierTable.D_40GP1].Value = infoEntity.D_40GP1;
            parms[(int)EnumCrmPriceCarrierTable.D_40GP2].Value = infoEntity.D_40GP2;
            parms[(int)EnumCrmPriceCarrierTable.D_40GP3].Value = infoEntity.D_40GP3;
            parms[(int)EnumCrmPriceCarrierTable.D_40HQ0].Value = infoEntity.D_40HQ0;
            parms[(int)EnumCrmPriceCarrierTable.D_40HQ1].Value = infoEntity.D_40HQ1;
            parms[(int)EnumCrmPriceCarrierTable.D_40HQ2].Value = infoEntity.D_40HQ2;
            parms[(int)EnumCrmPriceCarrierTable.D_40HQ3].Value = infoEntity.D_40HQ3;
            parms[(int)EnumCrmPriceCarrierTable.D_45HQ0].Value = infoEntity.D_45HQ0;
            parms[(int)EnumCrmPriceCarrierTable.D_45HQ1].Value = infoEntity.D_45HQ1;
            parms[(int)EnumCrmPriceCarrierTable.D_45HQ2].Value = infoEntity.D_45HQ2;
            parms[(int)EnumCrmPriceCarrierTable.D_45HQ3].Value = infoEntity.D_45HQ3;
            // These four codes get only a PROFIT…1 value. The 40RH, 20RS and 40NOR blocks below
            // carry PROFIT…1 to PROFIT…3.
            parms[(int)EnumCrmPriceCarrierTable.PROFIT20GP1].Value = infoEntity.PROFIT20GP1;
            parms[(int)EnumCrmPriceCarrierTable.PROFIT40GP1].Value = infoEntity.PROFIT40GP1;
            parms[(int)EnumCrmPriceCarrierTable.PROFIT40HQ1].Value = infoEntity.PROFIT40HQ1;
            parms[(int)EnumCrmPriceCarrierTable.PROFIT45HQ1].Value = infoEntity.PROFIT45HQ1;
            // Nine charge values per code, always in the order OF, BAF, CAF, PSS, GRI, INLAND,
            // ISPS, SZ, AG: first for 20GP, then 40GP, 40HQ and 45HQ. Because every block uses the
            // same order, a skipped line stands out when the blocks are compared.
            parms[(int)EnumCrmPriceCarrierTable.OF20GP].Value = infoEntity.OF20GP;
            parms[(int)EnumCrmPriceCarrierTable.BAF20GP].Value = infoEntity.BAF20GP;
            parms[(int)EnumCrmPriceCarrierTable.CAF20GP].Value = infoEntity.CAF20GP;
            parms[(int)EnumCrmPriceCarrierTable.PSS20GP].Value = infoEntity.PSS20GP;
            parms[(int)EnumCrmPriceCarrierTable.GRI20GP].Value = infoEntity.GRI20GP;
            parms[(int)EnumCrmPriceCarrierTable.INLAND20GP].Value = infoEntity.INLAND20GP;
            parms[(int)EnumCrmPriceCarrierTable.ISPS20GP].Value = infoEntity.ISPS20GP;
            parms[(int)EnumCrmPriceCarrierTable.SZ20GP].Value = infoEntity.SZ20GP;
            parms[(int)EnumCrmPriceCarrierTable.AG20GP].Value = infoEntity.AG20GP;
            parms[(int)EnumCrmPriceCarrierTable.OF40GP].Value = infoEntity.OF40GP;
            parms[(int)EnumCrmPriceCarrierTable.BAF40GP].Value = infoEntity.BAF40GP;
            parms[(int)EnumCrmPriceCarrierTable.CAF40GP].Value = infoEntity.CAF40GP;
            parms[(int)EnumCrmPriceCarrierTable.PSS40GP].Value = infoEntity.PSS40GP;
            parms[(int)EnumCrmPriceCarrierTable.GRI40GP].Value = infoEntity.GRI40GP;
            parms[(int)EnumCrmPriceCarrierTable.INLAND40GP].Value = infoEntity.INLAND40GP;
            parms[(int)EnumCrmPriceCarrierTable.ISPS40GP].Value = infoEntity.ISPS40GP;
            parms[(int)EnumCrmPriceCarrierTable.SZ40GP].Value = infoEntity.SZ40GP;
            parms[(int)EnumCrmPriceCarrierTable.AG40GP].Value = infoEntity.AG40GP;
            parms[(int)EnumCrmPriceCarrierTable.OF40HQ].Value = infoEntity.OF40HQ;
            parms[(int)EnumCrmPriceCarrierTable.BAF40HQ].Value = infoEntity.BAF40HQ;
            parms[(int)EnumCrmPriceCarrierTable.CAF40HQ].Value = infoEntity.CAF40HQ;
            parms[(int)EnumCrmPriceCarrierTable.PSS40HQ].Value = infoEntity.PSS40HQ;
            parms[(int)EnumCrmPriceCarrierTable.GRI40HQ].Value = infoEntity.GRI40HQ;
            parms[(int)EnumCrmPriceCarrierTable.INLAND40HQ].Value = infoEntity.INLAND40HQ;
            parms[(int)EnumCrmPriceCarrierTable.ISPS40HQ].Value = infoEntity.ISPS40HQ;
            parms[(int)EnumCrmPriceCarrierTable.SZ40HQ].Value = infoEntity.SZ40HQ;
            parms[(int)EnumCrmPriceCarrierTable.AG40HQ].Value = infoEntity.AG40HQ;
            parms[(int)EnumCrmPriceCarrierTable.OF45HQ].Value = infoEntity.OF45HQ;
            parms[(int)EnumCrmPriceCarrierTable.BAF45HQ].Value = infoEntity.BAF45HQ;
            parms[(int)EnumCrmPriceCarrierTable.CAF45HQ].Value = infoEntity.CAF45HQ;
            parms[(int)EnumCrmPriceCarrierTable.PSS45HQ].Value = infoEntity.PSS45HQ;
            parms[(int)EnumCrmPriceCarrierTable.GRI45HQ].Value = infoEntity.GRI45HQ;
            parms[(int)EnumCrmPriceCarrierTable.INLAND45HQ].Value = infoEntity.INLAND45HQ;
            parms[(int)EnumCrmPriceCarrierTable.ISPS45HQ].Value = infoEntity.ISPS45HQ;
            parms[(int)EnumCrmPriceCarrierTable.SZ45HQ].Value = infoEntity.SZ45HQ;
            parms[(int)EnumCrmPriceCarrierTable.AG45HQ].Value = infoEntity.AG45HQ;
            // The remarks and the fee fields from BOOKINGFEE to CISF are text, not decimals.
            // GetInsertParms declares the fees as VarChar of 50 and REMARK and REMARK2 as VarChar
            // of 1024.
            parms[(int)EnumCrmPriceCarrierTable.REMARK].Value = infoEntity.REMARK;
            parms[(int)EnumCrmPriceCarrierTable.CARRIERCN].Value = infoEntity.CARRIERCN;
            parms[(int)EnumCrmPriceCarrierTable.BOOKINGFEE].Value = infoEntity.BOOKINGFEE;

            parms[(int)EnumCrmPriceCarrierTable.CTNFEE].Value = infoEntity.CTNFEE;
            parms[(int)EnumCrmPriceCarrierTable.THCFEE].Value = infoEntity.THCFEE;
            parms[(int)EnumCrmPriceCarrierTable.FILEFEE].Value = infoEntity.FILEFEE;
            parms[(int)EnumCrmPriceCarrierTable.LCLCOST].Value = infoEntity.LCLCOST;
            parms[(int)EnumCrmPriceCarrierTable.LCLPRICE].Value = infoEntity.LCLPRICE;
            parms[(int)EnumCrmPriceCarrierTable.CISF].Value = infoEntity.CISF;
            parms[(int)EnumCrmPriceCarrierTable.REMARK2].Value = infoEntity.REMARK2;

            // The 40RH block follows the common 16-value layout: four D_ values, three PROFIT
            // values and nine charges in the usual order.
            parms[(int)EnumCrmPriceCarrierTable.D_40RH0].Value = infoEntity.D_40RH0;
            parms[(int)EnumCrmPriceCarrierTable.D_40RH1].Value = infoEntity.D_40RH1;
            parms[(int)EnumCrmPriceCarrierTable.D_40RH2].Value = infoEntity.D_40RH2;
            parms[(int)EnumCrmPriceCarrierTable.D_40RH3].Value = infoEntity.D_40RH3;
            parms[(int)EnumCrmPriceCarrierTable.PROFIT40RH1].Value = infoEntity.PROFIT40RH1;
            parms[(int)EnumCrmPriceCarrierTable.PROFIT40RH2].Value = infoEntity.PROFIT40RH2;
            parms[(int)EnumCrmPriceCarrierTable.PROFIT40RH3].Value = infoEntity.PROFIT40RH3;
            parms[(int)EnumCrmPriceCarrierTable.OF40RH].Value = infoEntity.OF40RH;
            parms[(int)EnumCrmPriceCarrierTable.BAF40RH].Value = infoEntity.BAF40RH;
            parms[(int)EnumCrmPriceCarrierTable.CAF40RH].Value = infoEntity.CAF40RH;
            parms[(int)EnumCrmPriceCarrierTable.PSS40RH].Value = infoEntity.PSS40RH;
            parms[(int)EnumCrmPriceCarrierTable.GRI40RH].Value = infoEntity.GRI40RH;
            parms[(int)EnumCrmPriceCarrierTable.INLAND40RH].Value = infoEntity.INLAND40RH;
            parms[(int)EnumCrmPriceCarrierTable.ISPS40RH].Value = infoEntity.ISPS40RH;
            parms[(int)EnumCrmPriceCarrierTable.SZ40RH].Value = infoEntity.SZ40RH;
            parms[(int)EnumCrmPriceCarrierTable.AG40RH].Value = infoEntity.AG40RH;

            // PIRICEVIAPORT keeps the spelling used by the entity and the enum. It sits between
            // the 40RH and 20RS blocks, both here and in GetInsertParms.
            parms[(int)EnumCrmPriceCarrierTable.PIRICEVIAPORT].Value = infoEntity.PIRICEVIAPORT;
            // The 20RS block uses the same 16-value layout as 40RH.
            parms[(int)EnumCrmPriceCarrierTable.D_20RS0].Value = infoEntity.D_20RS0;
            parms[(int)EnumCrmPriceCarrierTable.D_20RS1].Value = infoEntity.D_20RS1;
            parms[(int)EnumCrmPriceCarrierTable.D_20RS2].Value = infoEntity.D_20RS2;
            parms[(int)EnumCrmPriceCarrierTable.D_20RS3].Value = infoEntity.D_20RS3;
            parms[(int)EnumCrmPriceCarrierTable.PROFIT20RS1].Value = infoEntity.PROFIT20RS1;
            parms[(int)EnumCrmPriceCarrierTable.PROFIT20RS2].Value = infoEntity.PROFIT20RS2;
            parms[(int)EnumCrmPriceCarrierTable.PROFIT20RS3].Value = infoEntity.PROFIT20RS3;
            parms[(int)EnumCrmPriceCarrierTable.OF20RS].Value = infoEntity.OF20RS;
            parms[(int)EnumCrmPriceCarrierTable.BAF20RS].Value = infoEntity.BAF20RS;
            parms[(int)EnumCrmPriceCarrierTable.CAF20RS].Value = infoEntity.CAF20RS;
            parms[(int)EnumCrmPriceCarrierTable.PSS20RS].Value = infoEntity.PSS20RS;
            parms[(int)EnumCrmPriceCarrierTable.GRI20RS].Value = infoEntity.GRI20RS;
            parms[(int)EnumCrmPriceCarrierTable.INLAND20RS].Value = infoEntity.INLAND20RS;
            parms[(int)EnumCrmPriceCarrierTable.ISPS20RS].Value = infoEntity.ISPS20RS;
            parms[(int)EnumCrmPriceCarrierTable.SZ20RS].Value = infoEntity.SZ20RS;
            parms[(int)EnumCrmPriceCarrierTable.AG20RS].Value = infoEntity.AG20RS;

            // 40NOR is the last block; after it, 136 slots have been assigned. No TYPE or CORPID
            // slot is assigned anywhere in this method.
            parms[(int)EnumCrmPriceCarrierTable.D_40NOR0].Value = infoEntity.D_40NOR0;
            parms[(int)EnumCrmPriceCarrierTable.D_40NOR1].Value = infoEntity.D_40NOR1;
            parms[(int)EnumCrmPriceCarrierTable.D_40NOR2].Value = infoEntity.D_40NOR2;
            parms[(int)EnumCrmPriceCarrierTable.D_40NOR3].Value = infoEntity.D_40NOR3;
            parms[(int)EnumCrmPriceCarrierTable.PROFIT40NOR1].Value = infoEntity.PROFIT40NOR1;
            parms[(int)EnumCrmPriceCarrierTable.PROFIT40NOR2].Value = infoEntity.PROFIT40NOR2;
            parms[(int)EnumCrmPriceCarrierTable.PROFIT40NOR3].Value = infoEntity.PROFIT40NOR3;
            parms[(int)EnumCrmPriceCarrierTable.OF40NOR].Value = infoEntity.OF40NOR;
            parms[(int)EnumCrmPriceCarrierTable.BAF40NOR].Value = infoEntity.BAF40NOR;
            parms[(int)EnumCrmPriceCarrierTable.CAF40NOR].Value = infoEntity.CAF40NOR;
            parms[(int)EnumCrmPriceCarrierTable.PSS40NOR].Value = infoEntity.PSS40NOR;
            parms[(int)EnumCrmPriceCarrierTable.GRI40NOR].Value = infoEntity.GRI40NOR;
            parms[(int)EnumCrmPriceCarrierTable.INLAND40NOR].Value = infoEntity.INLAND40NOR;
            parms[(int)EnumCrmPriceCarrierTable.ISPS40NOR].Value = infoEntity.ISPS40NOR;
            parms[(int)EnumCrmPriceCarrierTable.SZ40NOR].Value = infoEntity.SZ40NOR;
            parms[(int)EnumCrmPriceCarrierTable.AG40NOR].Value = infoEntity.AG40NOR;

            // The dates are handled outside the array because the SQL text itself changes with
            // them. If the date's string form contains "0001", as a default DateTime in year 1
            // does, the fragment is the literal null. Otherwise the fragment is the @VALIDDATE
            // placeholder. The trailing comma in both choices means the template must place this
            // fragment before further column assignments.
            string strValiddateValue = (infoEntity.VALIDDATE.ToString().IndexOf("0001")>-1 ? "null," : "@VALIDDATE,");
            string strValiddateSql = "VALIDDATE=";
            // The same rule applies to EFFECTIVEDATE. An entity whose EFFECTIVEDATE is left at its
            // default gets "EFFECTIVEDATE=" followed by "null,". A date in, say, 2020 gets
            // "@EFFECTIVEDATE," instead.
            string strEffectivedateValue = (infoEntity.EFFECTIVEDATE.ToString().IndexOf("0001") > -1 ? "null," : "@EFFECTIVEDATE,");
            string strEffectivedateSql = "EFFECTIVEDATE=";
            // The array grows by two, so the date parameters land at positions parms.Length and
            // parms.Length + 1, after every enum-indexed slot. Both are always appended, even when
            // the SQL uses the literal null and never references them.
            SqlParameter[] allParms = new SqlParameter[parms.Length + 2];
            // CopyTo starts at 0, so every enum-indexed slot keeps its original position in the
            // combined array.
            parms.CopyTo(allParms, 0);
            // DateTime.MinValue becomes DBNull.Value. The cast to object gives both branches of
            // the conditional a common type, which the C# conditional operator requires.
            allParms[parms.Length] = new SqlParameter("@VALIDDATE", infoEntity.VALIDDATE == DateTime.MinValue ? DBNull.Value : (object)infoEntity.VALIDDATE);
            allParms[parms.Length + 1] = new SqlParameter("@EFFECTIVEDATE", infoEntity.EFFECTIVEDATE == DateTime.MinValue ? DBNull.Value : (object)infoEntity.EFFECTIVEDATE);
            // Format arguments 0 to 3 of SQL_UPDATE_INFO receive, in order: the VALIDDATE prefix,
            // its value fragment, the EFFECTIVEDATE prefix and its value fragment. Only fixed
            // text, null and placeholder names are spliced in; the actual dates travel as
            // parameters.
            string strUpdateSql = string.Format(SQL_UPDATE_INFO, strValiddateSql, strValiddateValue, strEffectivedateSql, strEffectivedateValue);
            // Each call opens its own connection, and the using block disposes it when the
            // statement finishes or throws.
            using (SqlConnection conn = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction))
            {
                // allParms, not parms, is passed, so the two date parameters travel with the
                // command.
                Int32 iResult = SqlHelper.ExecuteNonQuery(conn, CommandType.Text, strUpdateSql, allParms);
                // Any positive count, even one above 1, becomes 1, so the caller cannot tell how
                // many rows changed. A count of 0 becomes -1, not an exception.
                if (iResult > 0)
                {
                    iRet = 1;
                }
                else
                {
                    iRet = -1;
                }
            }
            return iRet;
        }

        #endregion
        #region   新增CNTRTOTAL运价
        /// <summary>
        /// Runs strSql exactly as given, as plain text with a null parameter array. The caller
        /// therefore builds the whole statement, values included. The result follows the same rule
        /// as UpdateInfo: 1 when at least one row is affected, -1 when none is.
        /// </summary>
        public Int32 InserInfoCNTRTOTAL(string strSql, string strUserID)
        {
            Int32 iRet = 0;
            // Uses its own connection, disposed when the using block ends, whether the statement
            // succeeds or throws.
            using (SqlConnection conn = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction))
            {
                Int32 iResult = SqlHelper.ExecuteNonQuery(conn, CommandType.Text, strSql, null);
                if (iResult > 0)
                {
                    iRet = 1;
                }
                else
                {
                    iRet = -1;
                }
            }
            return iRet;
        }
        #endregion
        /// <summary>
        /// 构建插入参数
        /// </summary>
        /// <returns></returns>
        private SqlParameter[] GetInsertParms()
        {
            // Creates a new array on every call, so values assigned by one caller never carry over
            // to another. The array holds 138 parameters. @TYPE and @CORPID sit at positions 87
            // and 88, which puts @D_40RH0 at 89, @PIRICEVIAPORT at 105 and the final @AG40NOR at
            // 137. Five names, for GID, PORTDISCHARGE, CARRIER, ETD and TT, come from PARM_MODULE_
            // constants instead of string literals.
            SqlParameter[] parms = new SqlParameter[]{ 
                new SqlParameter(PARM_MODULE_GID, SqlDbType.VarChar,36),
		        new SqlParameter("@PODLOAD",SqlDbType.VarChar,60),
		        new SqlParameter(PARM_MODULE_PORTDISCHARGE,SqlDbType.VarChar,60),
		        new SqlParameter("@DESTINATION",SqlDbType.VarChar,60),
		        new SqlParameter(PARM_MODULE_CARRIER,SqlDbType.VarChar,50),
		        new SqlParameter("@FORWARDER",SqlDbType.VarChar,20),
		        new SqlParameter(PARM_MODULE_ETD,SqlDbType.VarChar,50),
		        new SqlParameter(PARM_MODULE_TT,SqlDbType.VarChar,50),
		        new SqlParameter("@VIA",SqlDbType.VarChar,60),
		        new SqlParameter("@POC",SqlDbType.VarChar,100),
		        new SqlParameter("@SVC",SqlDbType.VarChar,50),
		        new SqlParameter("@LANE",SqlDbType.VarChar,50),
		        new SqlParameter("@CARRIERLANE",SqlDbType.VarChar,50),
		        new SqlParameter("@OWS",SqlDbType.VarChar,200),
                new SqlParameter("@INPUTBY", SqlDbType.VarChar, 36),
		        new SqlParameter("@COMMODITY",SqlDbType.VarChar,600),
		        new SqlParameter("@SC",SqlDbType.VarChar,50),
		        new SqlParameter("@NAMEAC",SqlDbType.VarChar,100),
		        new SqlParameter("@SICUT",SqlDbType.VarChar,50),
		        new SqlParameter("@CUSCLSG",SqlDbType.VarChar,50),
		        new SqlParameter("@CYCLSG",SqlDbType.VarChar,50),
		        new SqlParameter("@D_20GP0",SqlDbType.Decimal),
		        new SqlParameter("@D_20GP1",SqlDbType.Decimal),
		        new SqlParameter("@D_20GP2",SqlDbType.Decimal),
		        new SqlParameter("@D_20GP3",SqlDbType.Decimal),
		        new SqlParameter("@D_40GP0",SqlDbType.Decimal),
		        new SqlParameter("@D_40GP1",SqlDbType.Decimal),
		        new SqlParameter("@D_40GP2",SqlDbType.Decimal),
		        new SqlParameter("@D_40GP3",SqlDbType.Decimal),
		        new SqlParameter("@D_40HQ0",SqlDbType.Decimal),
		        new SqlParameter("@D_40HQ1",SqlDbType.Decimal),
		        new SqlParameter("@D_40HQ2",SqlDbType.Decimal),
		        new SqlParameter("@D_40HQ3",SqlDbType.Decimal),
		        new SqlParameter("@D_45HQ0",SqlDbType.Decimal),
		        new SqlParameter("@D_45HQ1",SqlDbType.Decimal),
		        new SqlParameter("@D_45HQ2",SqlDbType.Decimal),
		        new SqlParameter("@D_45HQ3",SqlDbType.Decimal),
		        new SqlParameter("@PROFIT20GP1",SqlDbType.Decimal),
		        new SqlParameter("@PROFIT40GP1",SqlDbType.Decimal),
		        new SqlParameter("@PROFIT40HQ1",SqlDbType.Decimal),
		        new SqlParameter("@PROFIT45HQ1",SqlDbType.Decimal),
		        new SqlParameter("@OF20GP",SqlDbType.Decimal),
		        new SqlParameter("@BAF20GP",SqlDbType.Decimal),
		        new SqlParameter("@CAF20GP",SqlDbType.Decimal),
		        new SqlParameter("@PSS20GP",SqlDbType.Decimal),
		        new SqlParameter("@GRI20GP",SqlDbType.Decimal),
		        new SqlParameter("@INLAND20GP",SqlDbType.Decimal),
		        new SqlParameter("@ISPS20GP",SqlDbType.Decimal),
		        new SqlParameter("@SZ20GP",SqlDbType.Decimal),
		        new SqlParameter("@AG20GP",SqlDbType.Decimal),
		        new SqlParameter("@OF40GP",SqlDbType.Decimal),
		        new SqlParameter("@BAF40GP",SqlDbType.Decimal),
		        new SqlParameter("@CAF40GP",SqlDbType.Decimal),
		        new SqlParameter("@PSS40GP",SqlDbType.Decimal),
		        new SqlParameter("@GRI40GP",SqlDbType.Decimal),
		        new SqlParameter("@INLAND40GP",SqlDbType.Decimal),
		        new SqlParameter("@ISPS40GP",SqlDbType.Decimal),
		        new SqlParameter("@SZ40GP",SqlDbType.Decimal),
		        new SqlParameter("@AG40GP",SqlDbType.Decimal),
		        new SqlParameter("@OF40HQ",SqlDbType.Decimal),
		        new SqlParameter("@BAF40HQ",SqlDbType.Decimal),
		        new SqlParameter("@CAF40HQ",SqlDbType.Decimal),
		        new SqlParameter("@PSS40HQ",SqlDbType.Decimal),
		        new SqlParameter("@GRI40HQ",SqlDbType.Decimal),
		        new SqlParameter("@INLAND40HQ",SqlDbType.Decimal),
		        new SqlParameter("@ISPS40HQ",SqlDbType.Decimal),
		        new SqlParameter("@SZ40HQ",SqlDbType.Decimal),
		        new SqlParameter("@AG40HQ",SqlDbType.Decimal),
		        new SqlParameter("@OF45HQ",SqlDbType.Decimal),
		        new SqlParameter("@BAF45HQ",SqlDbType.Decimal),
		        new SqlParameter("@CAF45HQ",SqlDbType.Decimal),
		        new SqlParameter("@PSS45HQ",SqlDbType.Decimal),
		        new SqlParameter("@GRI45HQ",SqlDbType.Decimal),
		        new SqlParameter("@INLAND45HQ",SqlDbType.Decimal),
		        new SqlParameter("@ISPS45HQ",SqlDbType.Decimal),
		        new SqlParameter("@SZ45HQ",SqlDbType.Decimal),
		        new SqlParameter("@AG45HQ",SqlDbType.Decimal),
		        new SqlParameter("@REMARK",SqlDbType.VarChar,1024),
		        new SqlParameter("@CARRIERCN",SqlDbType.VarChar,100),
		        new SqlParameter("@BOOKINGFEE",SqlDbType.VarChar,50),
		        new SqlParameter("@CTNFEE",SqlDbType.VarChar,50),
		        new SqlParameter("@THCFEE",SqlDbType.VarChar,50),
		        new SqlParameter("@FILEFEE",SqlDbType.VarChar,50),
		        new SqlParameter("@LCLCOST",SqlDbType.VarChar,50),
		        new SqlParameter("@LCLPRICE",SqlDbType.VarChar,50),
		        new SqlParameter("@CISF",SqlDbType.VarChar,50),
                new SqlParameter("@REMARK2",SqlDbType.VarChar,1024),
                new SqlParameter("@TYPE",SqlDbType.VarChar,3),
                new SqlParameter("@CORPID",SqlDbType.VarChar,36),
                new SqlParameter("@D_40RH0",SqlDbType.Decimal,9),
                new SqlParameter("@D_40RH1",SqlDbType.Decimal,9),
                new SqlParameter("@D_40RH2",SqlDbType.Decimal,9),
                new SqlParameter("@D_40RH3",SqlDbType.Decimal,9),
                new SqlParameter("@PROFIT40RH1",SqlDbType.Decimal,9),
                new SqlParameter("@PROFIT40RH2",SqlDbType.Decimal,9),
                new SqlParameter("@PROFIT40RH3",SqlDbType.Decimal,9),
                new SqlParameter("@OF40RH",SqlDbType.Decimal,9),
                new SqlParameter("@BAF40RH",SqlDbType.Decimal,9),
                new SqlParameter("@CAF40RH",SqlDbType.Decimal,9),
                new SqlParameter("@PSS40RH",SqlDbType.Decimal,9),
                new SqlParameter("@GRI40RH",SqlDbType.Decimal,9),
                new SqlParameter("@INLAND40RH",SqlDbType.Decimal,9),
                new SqlParameter("@ISPS40RH",SqlDbType.Decimal,9),
                new SqlParameter("@SZ40RH",SqlDbType.Decimal,9),
                new SqlParameter("@AG40RH",SqlDbType.Decimal,9),
                new SqlParameter("@PIRICEVIAPORT",SqlDbType.VarChar,60),
			    new SqlParameter("@D_20RS0",SqlDbType.Decimal,9),
                new SqlParameter("@D_20RS1",SqlDbType.Decimal,9),
                new SqlParameter("@D_20RS2",SqlDbType.Decimal,9),
                new SqlParameter("@D_20RS3",SqlDbType.Decimal,9),
                new SqlParameter("@PROFIT20RS1",SqlDbType.Decimal,9),
                new SqlParameter("@PROFIT20RS2",SqlDbType.Decimal,9),
                new SqlParameter("@PROFIT20RS3",SqlDbType.Decimal,9),
                new SqlParameter("@OF20RS",SqlDbType.Decimal,9),
                new SqlParameter("@BAF20RS",SqlDbType.Decimal,9),
                new SqlParameter("@CAF20RS",SqlDbType.Decimal,9),
                new SqlParameter("@PSS20RS",SqlDbType.Decimal,9),
                new SqlParameter("@GRI20RS",SqlDbType.Decimal,9),
                new SqlParameter("@INLAND20RS",SqlDbType.Decimal,9),
                new SqlParameter("@ISPS20RS",SqlDbType.Decimal,9),
                new SqlParameter("@SZ20RS",SqlDbType.Decimal,9),
                new SqlParameter("@AG20RS",SqlDbType.Decimal,9),
                new SqlParameter("@D_40NOR0",SqlDbType.Decimal,9),
                new SqlParameter("@D_40NOR1",SqlDbType.Decimal,9),
                new SqlParameter("@D_40NOR2",SqlDbType.Decimal,9),
                new SqlParameter("@D_40NOR3",SqlDbType.Decimal,9),
                new SqlParameter("@PROFIT40NOR1",SqlDbType.Decimal,9),
                new SqlParameter("@PROFIT40NOR2",SqlDbType.Decimal,9),
                new SqlParameter("@PROFIT40NOR3",SqlDbType.Decimal,9),
                new SqlParameter("@OF40NOR",SqlDbType.Decimal,9),
                new SqlParameter("@BAF40NOR",SqlDbType.Decimal,9),
                new SqlParameter("@CAF40NOR",SqlDbType.Decimal,9),
                new SqlParameter("@PSS40NOR",SqlDbType.Decimal,9),
                new SqlParameter("@GRI40NOR",SqlDbType.Decimal,9),
                new SqlParameter("@INLAND40NOR",SqlDbType.Decimal,9),
                new SqlParameter("@ISPS40NOR",SqlDbType.Decimal,9),
                new SqlParameter("@SZ40NOR",SqlDbType.Decimal,9),
                new SqlParameter("@AG40NOR",SqlDbType.Decimal,9)
            };
            // Text parameters carry a VarChar length, from 3 for @TYPE to 1024 for the remarks.
            // The four older price blocks are Decimal with no size, while the 40RH, 20RS and 40NOR
            // blocks pass size 9. No Value is set here, so the caller must fill each slot before
            // running a command.
            return parms;
        }
        //End of GetInsertParms

    }
}
