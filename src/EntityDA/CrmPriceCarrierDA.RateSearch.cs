/*
 * Searches the crm_price_carrier table for rows matching a discharge port, carrier, ETD, TT and
 * TYPE, and turns each row into a CrmPriceCarrierEntity. GetALL binds the five search values to
 * typed SQL parameters and runs SQL_SELECT_INFO_ALL through SqlHelper. It then walks the reader
 * row by row, copying each column by its position into the entity. The column list in the SQL text
 * and the numeric ordinals in the copy loop are tied together: positions 0 to 144 in the SELECT
 * must line up with the indexes the loop reads. The order of the parameter array and of the value
 * assignments must also agree.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using CalbeRo.DataAccess;
using CalbeRo.Models;
/// <summary>
///CrmPriceCarrierDA 的摘要说明
/// </summary>

namespace CalbeRo.EntityDA
{
    public partial class CrmPriceCarrierDA
    {

        #region "常量定义"
        private const string PARM_MODULE_PORTDISCHARGE = "@PORTDISCHARGE";
        /// <summary>
        /// Carrier filter name. It is bound to a VarChar(50) parameter in GetALL and compared with
        /// equality, so only rows whose CARRIER equals the given text exactly are returned.
        /// </summary>
        private const string PARM_MODULE_CARRIER = "@CARRIER";
        /// <summary>
        /// ETD filter name. ETD is bound as VarChar(10) and matched as text, not as a date. A row
        /// is found only when its stored ETD string is identical to the argument, including any
        /// separators or padding.
        /// </summary>
        private const string PARM_MODULE_ETD = "@ETD";
        /// <summary>
        /// TT filter name. It is bound as VarChar(3), so a longer value is cut to three characters
        /// by the parameter before the comparison is made.
        /// </summary>
        private const string PARM_MODULE_TT = "@TT";

        /// <summary>
        /// Selects 145 columns in a fixed order, read back by position 0 to 144 in GetALL. Adding,
        /// removing or reordering any column here shifts every later ordinal, and the loop would
        /// then read the wrong field or hit a type mismatch. Names that begin with a digit, such as
        /// [20GP0], are bracketed so SQL Server accepts them as identifiers. The five conditions
        /// are joined with AND and use plain equality, so every filter must match exactly. A row
        /// whose filtered column is NULL never matches, because NULL = value is not true.
        /// </summary>
        private const string SQL_SELECT_INFO_ALL = @"select GID,LOCKFLAG,PODLOAD,PORTDISCHARGE,DESTINATION,CARRIER,FORWARDER,ETD,TT,VIA,POC,SVC,LANE,CARRIERLANE,OWS,VALIDDATE,EFFECTIVEDATE,INPUTBY,INPUTTIME,MODIFYTIME,COMMODITY,SC,NAMEAC,SICUT,CUSCLSG,CYCLSG,[20GP0],[20GP1],[20GP2],[20GP3],[40GP0],[40GP1],[40GP2],[40GP3],[40HQ0],[40HQ1],[40HQ2],[40HQ3],[45HQ0],[45HQ1],[45HQ2],[45HQ3],MODIFIEDUSER,ISISSUE,PROFIT20GP1,PROFIT40GP1,PROFIT40HQ1,PROFIT45HQ1,OF20GP,BAF20GP,CAF20GP,PSS20GP,GRI20GP,INLAND20GP,ISPS20GP,SZ20GP,AG20GP,OF40GP,BAF40GP,CAF40GP,PSS40GP,GRI40GP,INLAND40GP,ISPS40GP,SZ40GP,AG40GP,OF40HQ,BAF40HQ,CAF40HQ,PSS40HQ,GRI40HQ,INLAND40HQ,ISPS40HQ,SZ40HQ,AG40HQ,OF45HQ,BAF45HQ,CAF45HQ,PSS45HQ,GRI45HQ,INLAND45HQ,ISPS45HQ,SZ45HQ,AG45HQ,REMARK,CARRIERCN,BOOKINGFEE,CTNFEE,THCFEE,FILEFEE,LCLCOST,LCLPRICE,CISF,REMARK2,TYPE,CORPID,[40RH0],[40RH1],[40RH2],[40RH3],PROFIT40RH1,PROFIT40RH2,PROFIT40RH3,OF40RH,BAF40RH,CAF40RH,PSS40RH,GRI40RH,INLAND40RH,ISPS40RH,SZ40RH,AG40RH,PIRICEVIAPORT,[20RS0],[20RS1],[20RS2],[20RS3],[PROFIT20RS1],[PROFIT20RS2],[PROFIT20RS3],[OF20RS],[BAF20RS],[CAF20RS],[PSS20RS],[GRI20RS],[INLAND20RS],[ISPS20RS],[SZ20RS],[AG20RS],[40NOR0],[40NOR1],[40NOR2],[40NOR3],[PROFIT40NOR1],[PROFIT40NOR2],[PROFIT40NOR3],[OF40NOR],[BAF40NOR],[CAF40NOR],[PSS40NOR],[GRI40NOR],[INLAND40NOR],[ISPS40NOR],[SZ40NOR],[AG40NOR] 
                                                        from crm_price_carrier 
                                                           where  PORTDISCHARGE=@PORTDISCHARGE 
                                                              and CARRIER=@CARRIER 
                                                              and ETD=@ETD 
                                                              and TT=@TT
                                                              and TYPE=@TYPE";
        #endregion

        /// <summary>
        /// 根据卸货港名称  船公司  ETD  航程  类型 查询出多条符合搜索条件的数据
        /// </summary>
        /// <param name="strPORTDISCHARGE">卸货港名称</param>
        /// <param name="strCARRIER">船公司</param>
        /// <param name="strETD">ETD</param>
        /// <param name="strTT">航程</param>
        /// <param name="strTYPE">类型</param>
        /// <returns>符合搜索条件结果</returns>
        public IList<CrmPriceCarrierEntity> GetALL(string strPORTDISCHARGE, string strCARRIER, string strETD, string strTT, string strTYPE)
        {
            // The five parameters are built in a fixed order, and the assignments below fill them
            // by array index 0 to 4. Reordering this array without changing those indexes would
            // bind a value to the wrong name. The declared sizes, 60, 50, 10, 3 and 3 characters,
            // limit the text sent to the server; longer argument values are truncated rather than
            // rejected.
            SqlParameter[] objParmLogin ={
                                                new SqlParameter(PARM_MODULE_PORTDISCHARGE,SqlDbType.VarChar,60),
                                                new SqlParameter(PARM_MODULE_CARRIER,SqlDbType.VarChar,50),
                                                new SqlParameter(PARM_MODULE_ETD,SqlDbType.VarChar,10),
                                                new SqlParameter(PARM_MODULE_TT,SqlDbType.VarChar,3),
                                                new SqlParameter("@TYPE",SqlDbType.VarChar,3)
            };

            // Each argument goes to its matching parameter: 0 port, 1 carrier, 2 ETD, 3 TT, 4
            // TYPE. If an argument is null, the parameter has no value and SqlClient treats it as
            // not supplied, so the command fails instead of searching for NULL.
            objParmLogin[0].Value = strPORTDISCHARGE;
            objParmLogin[1].Value = strCARRIER;
            objParmLogin[2].Value = strETD;
            objParmLogin[3].Value = strTT;
            objParmLogin[4].Value = strTYPE;

            // The result list is created before the query runs. When no rows match, the method
            // returns it empty, never null.
            IList<CrmPriceCarrierEntity> sellecteList = new List<CrmPriceCarrierEntity>();

            // Runs the SELECT as plain command text with the parameter array, using the connection
            // string that SqlHelper exposes as ConnectionStringLocalTransaction. The using block
            // disposes the reader when reading ends, whether it finishes normally or an exception
            // escapes.
            using (SqlDataReader objDataReader = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_INFO_ALL, objParmLogin))
            {
                // The try block covers only the reading loop. An error raised while opening the
                // reader happens before this point and propagates straight to the caller.
                try
                {
                    // Read moves to the next row and returns false after the last one, so each row
                    // yields exactly one new entity.
                    while (objDataReader.Read())
                    {
                        // A fresh entity is created per row, so no value carries over between
                        // rows. Every column read below is guarded by IsDBNull. A NULL column
                        // leaves its property as the entity has it after construction.
                        CrmPriceCarrierEntity sellectEntity = new CrmPriceCarrierEntity();
                        // Columns 0 to 14 are the route and identity fields, copied with
                        // GetString. These getters require the stored SQL type to be a string
                        // type; any other type throws InvalidCastException and ends the whole
                        // search.
                        if (!objDataReader.IsDBNull(0))
                            sellectEntity.GID = objDataReader.GetString(0);  
                        // LOCKFLAG is read with GetBoolean, so the column must be stored as bit.
                        // Any other type raises InvalidCastException.
                        if (!objDataReader.IsDBNull(1))
                            sellectEntity.LOCKFLAG = objDataReader.GetBoolean(1);
                        if (!objDataReader.IsDBNull(2))
                            sellectEntity.PODLOAD = objDataReader.GetString(2);
                        if (!objDataReader.IsDBNull(3))
                            sellectEntity.PORTDISCHARGE = objDataReader.GetString(3);
                        if (!objDataReader.IsDBNull(4))
                            sellectEntity.DESTINATION = objDataReader.GetString(4);
                        if (!objDataReader.IsDBNull(5))
                            sellectEntity.CARRIER = objDataReader.GetString(5);
                        if (!objDataReader.IsDBNull(6))
                            sellectEntity.FORWARDER = objDataReader.GetString(6);
                        if (!objDataReader.IsDBNull(7))
                            sellectEntity.ETD = objDataReader.GetString(7);
                        if (!objDataReader.IsDBNull(8))
                            sellectEntity.TT = objDataReader.GetString(8);
                        if (!objDataReader.IsDBNull(9))
                            sellectEntity.VIA = objDataReader.GetString(9);
                        if (!objDataReader.IsDBNull(10))
                            sellectEntity.POC = objDataReader.GetString(10);
                        if (!objDataReader.IsDBNull(11))
                            sellectEntity.SVC = objDataReader.GetString(11);
                        if (!objDataReader.IsDBNull(12))
                            sellectEntity.LANE = objDataReader.GetString(12);
                        if (!objDataReader.IsDBNull(13))
                            sellectEntity.CARRIERLANE = objDataReader.GetString(13);
                        if (!objDataReader.IsDBNull(14))
                            sellectEntity.OWS = objDataReader.GetString(14);
                        // Columns 15, 16, 18 and 19 are read as DateTime and must be date or time
                        // types in the table. INPUTBY at 17 sits between them and is read as a
                        // string.
                        if (!objDataReader.IsDBNull(15))
                            sellectEntity.VALIDDATE = objDataReader.GetDateTime(15);
                        if (!objDataReader.IsDBNull(16))
                            sellectEntity.EFFECTIVEDATE = objDataReader.GetDateTime(16);
                        if (!objDataReader.IsDBNull(17))
                            sellectEntity.INPUTBY = objDataReader.GetString(17);
                        if (!objDataReader.IsDBNull(18))
                            sellectEntity.INPUTTIME = objDataReader.GetDateTime(18);
                        if (!objDataReader.IsDBNull(19))
                            sellectEntity.MODIFYTIME = objDataReader.GetDateTime(19);
                        if (!objDataReader.IsDBNull(20))
                            sellectEntity.COMMODITY = objDataReader.GetString(20);
                        if (!objDataReader.IsDBNull(21))
                            sellectEntity.SC = objDataReader.GetString(21);
                        if (!objDataReader.IsDBNull(22))
                            sellectEntity.NAMEAC = objDataReader.GetString(22);
                        if (!objDataReader.IsDBNull(23))
                            sellectEntity.SICUT = objDataReader.GetString(23);
                        if (!objDataReader.IsDBNull(24))
                            sellectEntity.CUSCLSG = objDataReader.GetString(24);
                        if (!objDataReader.IsDBNull(25))
                            sellectEntity.CYCLSG = objDataReader.GetString(25);
                        // Columns 26 to 41 hold four rate columns, suffixes 0 to 3, for each of
                        // 20GP, 40GP, 40HQ and 45HQ, in that order. The entity properties add a D_
                        // prefix because a C# identifier cannot begin with a digit. So [20GP0] at
                        // ordinal 26 maps to D_20GP0, and [45HQ3] at ordinal 26 + 15 = 41 maps to
                        // D_45HQ3.
                        if (!objDataReader.IsDBNull(26))
                            sellectEntity.D_20GP0 = objDataReader.GetDecimal(26);
                        if (!objDataReader.IsDBNull(27))
                            sellectEntity.D_20GP1 = objDataReader.GetDecimal(27);
                        if (!objDataReader.IsDBNull(28))
                            sellectEntity.D_20GP2 = objDataReader.GetDecimal(28);
                        if (!objDataReader.IsDBNull(29))
                            sellectEntity.D_20GP3 = objDataReader.GetDecimal(29);
                        if (!objDataReader.IsDBNull(30))
                            sellectEntity.D_40GP0 = objDataReader.GetDecimal(30);
                        if (!objDataReader.IsDBNull(31))
                            sellectEntity.D_40GP1 = objDataReader.GetDecimal(31);
                        if (!objDataReader.IsDBNull(32))
                            sellectEntity.D_40GP2 = objDataReader.GetDecimal(32);
                        if (!objDataReader.IsDBNull(33))
                            sellectEntity.D_40GP3 = objDataReader.GetDecimal(33);
                        if (!objDataReader.IsDBNull(34))
                            sellectEntity.D_40HQ0 = objDataReader.GetDecimal(34);
                        if (!objDataReader.IsDBNull(35))
                            sellectEntity.D_40HQ1 = objDataReader.GetDecimal(35);
                        if (!objDataReader.IsDBNull(36))
                            sellectEntity.D_40HQ2 = objDataReader.GetDecimal(36);
                        if (!objDataReader.IsDBNull(37))
                            sellectEntity.D_40HQ3 = objDataReader.GetDecimal(37);
                        if (!objDataReader.IsDBNull(38))
                            sellectEntity.D_45HQ0 = objDataReader.GetDecimal(38);
                        if (!objDataReader.IsDBNull(39))
                            sellectEntity.D_45HQ1 = objDataReader.GetDecimal(39);
                        if (!objDataReader.IsDBNull(40))
                            sellectEntity.D_45HQ2 = objDataReader.GetDecimal(40);
                        if (!objDataReader.IsDBNull(41))
                            sellectEntity.D_45HQ3 = objDataReader.GetDecimal(41);
                        // MODIFIEDUSER at 42 is text and ISISSUE at 43 is a bit flag. They sit
                        // between the rate block and the profit block, so the ordinals of both
                        // neighbouring blocks depend on them staying here.
                        if (!objDataReader.IsDBNull(42))
                            sellectEntity.MODIFIEDUSER = objDataReader.GetString(42);
                        if (!objDataReader.IsDBNull(43))
                            sellectEntity.ISISSUE = objDataReader.GetBoolean(43);
                        // Only the suffix-1 profit column exists for these four container sizes,
                        // at 44 to 47. The later RH, RS and NOR groups carry profit columns for
                        // suffixes 1 to 3.
                        if (!objDataReader.IsDBNull(44))
                            sellectEntity.PROFIT20GP1 = objDataReader.GetDecimal(44);
                        if (!objDataReader.IsDBNull(45))
                            sellectEntity.PROFIT40GP1 = objDataReader.GetDecimal(45);
                        if (!objDataReader.IsDBNull(46))
                            sellectEntity.PROFIT40HQ1 = objDataReader.GetDecimal(46);
                        if (!objDataReader.IsDBNull(47))
                            sellectEntity.PROFIT45HQ1 = objDataReader.GetDecimal(47);
                        // Ordinals 48 to 83 are four blocks of nine decimal charge columns, one
                        // block per size. Within each block the order is OF, BAF, CAF, PSS, GRI,
                        // INLAND, ISPS, SZ, AG. A block starts at 48 + 9 × its size index (20GP 0,
                        // 40GP 1, 40HQ 2, 45HQ 3). For example, the 40HQ block starts at 48 + 18 =
                        // 66, and AG40HQ is at 66 + 8 = 74.
                        if (!objDataReader.IsDBNull(48))
                            sellectEntity.OF20GP = objDataReader.GetDecimal(48);
                        if (!objDataReader.IsDBNull(49))
                            sellectEntity.BAF20GP = objDataReader.GetDecimal(49);
                        if (!objDataReader.IsDBNull(50))
                            sellectEntity.CAF20GP = objDataReader.GetDecimal(50);
                        if (!objDataReader.IsDBNull(51))
                            sellectEntity.PSS20GP = objDataReader.GetDecimal(51);
                        if (!objDataReader.IsDBNull(52))
                            sellectEntity.GRI20GP = objDataReader.GetDecimal(52);
                        if (!objDataReader.IsDBNull(53))
                            sellectEntity.INLAND20GP = objDataReader.GetDecimal(53);
                        if (!objDataReader.IsDBNull(54))
                            sellectEntity.ISPS20GP = objDataReader.GetDecimal(54);
                        if (!objDataReader.IsDBNull(55))
                            sellectEntity.SZ20GP = objDataReader.GetDecimal(55);
                        if (!objDataReader.IsDBNull(56))
                            sellectEntity.AG20GP = objDataReader.GetDecimal(56);
                        // Start of the 40GP charge block, 48 + 9 = 57, running to AG40GP at 65.
                        if (!objDataReader.IsDBNull(57))
                            sellectEntity.OF40GP = objDataReader.GetDecimal(57);
                        if (!objDataReader.IsDBNull(58))
                            sellectEntity.BAF40GP = objDataReader.GetDecimal(58);
                        if (!objDataReader.IsDBNull(59))
                            sellectEntity.CAF40GP = objDataReader.GetDecimal(59);
                        if (!objDataReader.IsDBNull(60))
                            sellectEntity.PSS40GP = objDataReader.GetDecimal(60);
                        if (!objDataReader.IsDBNull(61))
                            sellectEntity.GRI40GP = objDataReader.GetDecimal(61);
                        if (!objDataReader.IsDBNull(62))
                            sellectEntity.INLAND40GP = objDataReader.GetDecimal(62);
                        if (!objDataReader.IsDBNull(63))
                            sellectEntity.ISPS40GP = objDataReader.GetDecimal(63);
                        if (!objDataReader.IsDBNull(64))
                            sellectEntity.SZ40GP = objDataReader.GetDecimal(64);
                        if (!objDataReader.IsDBNull(65))
                            sellectEntity.AG40GP = objDataReader.GetDecimal(65);
                        // Start of the 40HQ charge block at 66. Its last column, AG40HQ, is at 74.
                        if (!objDataReader.IsDBNull(66))
                            sellectEntity.OF40HQ = objDataReader.GetDecimal(66);
                        if (!objDataReader.IsDBNull(67))
                            sellectEntity.BAF40HQ = objDataReader.GetDecimal(67);
                        if (!objDataReader.IsDBNull(68))
                            sellectEntity.CAF40HQ = objDataReader.GetDecimal(68);
                        if (!objDataReader.IsDBNull(69))
                            sellectEntity.PSS40HQ = objDataReader.GetDecimal(69);
                        if (!objDataReader.IsDBNull(70))
                            sellectEntity.GRI40HQ = objDataReader.GetDecimal(70);
                        if (!objDataReader.IsDBNull(71))
                            sellectEntity.INLAND40HQ = objDataReader.GetDecimal(71);
                        if (!objDataReader.IsDBNull(72))
                            sellectEntity.ISPS40HQ = objDataReader.GetDecimal(72);
                        if (!objDataReader.IsDBNull(73))
                            sellectEntity.SZ40HQ = objDataReader.GetDecimal(73);
                        if (!objDataReader.IsDBNull(74))
                            sellectEntity.AG40HQ = objDataReader.GetDecimal(74);
                        // Start of the 45HQ charge block, 48 + 27 = 75, running to AG45HQ at 83,
                        // the last column of the standard-size section.
                        if (!objDataReader.IsDBNull(75))
                            sellectEntity.OF45HQ = objDataReader.GetDecimal(75);
                        if (!objDataReader.IsDBNull(76))
                            sellectEntity.BAF45HQ = objDataReader.GetDecimal(76);
                        if (!objDataReader.IsDBNull(77))
                            sellectEntity.CAF45HQ = objDataReader.GetDecimal(77);
                        if (!objDataReader.IsDBNull(78))
                            sellectEntity.PSS45HQ = objDataReader.GetDecimal(78);
                        if (!objDataReader.IsDBNull(79))
                            sellectEntity.GRI45HQ = objDataReader.GetDecimal(79);
                        if (!objDataReader.IsDBNull(80))
                            sellectEntity.INLAND45HQ = objDataReader.GetDecimal(80);
                        if (!objDataReader.IsDBNull(81))
                            sellectEntity.ISPS45HQ = objDataReader.GetDecimal(81);
                        if (!objDataReader.IsDBNull(82))
                            sellectEntity.SZ45HQ = objDataReader.GetDecimal(82);
                        if (!objDataReader.IsDBNull(83))
                            sellectEntity.AG45HQ = objDataReader.GetDecimal(83);
                        // Columns 84 to 95 are text fields read with GetString. This includes the
                        // fee columns BOOKINGFEE to LCLPRICE at 86 to 91, which are strings rather
                        // than decimals. Changing their SQL type to a numeric one would make these
                        // calls throw.
                        if (!objDataReader.IsDBNull(84))
                            sellectEntity.REMARK = objDataReader.GetString(84);
                        if (!objDataReader.IsDBNull(85))
                            sellectEntity.CARRIERCN = objDataReader.GetString(85);
                        if (!objDataReader.IsDBNull(86))
                            sellectEntity.BOOKINGFEE = objDataReader.GetString(86);
                        if (!objDataReader.IsDBNull(87))
                            sellectEntity.CTNFEE = objDataReader.GetString(87);
                        if (!objDataReader.IsDBNull(88))
                            sellectEntity.THCFEE = objDataReader.GetString(88);
                        if (!objDataReader.IsDBNull(89))
                            sellectEntity.FILEFEE = objDataReader.GetString(89);
                        if (!objDataReader.IsDBNull(90))
                            sellectEntity.LCLCOST = objDataReader.GetString(90);
                        if (!objDataReader.IsDBNull(91))
                            sellectEntity.LCLPRICE = objDataReader.GetString(91);
                        if (!objDataReader.IsDBNull(92))
                            sellectEntity.CISF = objDataReader.GetString(92);
                        if (!objDataReader.IsDBNull(93))
                            sellectEntity.REMARK2 = objDataReader.GetString(93);
                        // TYPE at 94 is copied back even though it was one of the filters. Every
                        // returned row therefore carries the same TYPE value that was searched
                        // for.
                        if (!objDataReader.IsDBNull(94))
                            sellectEntity.TYPE = objDataReader.GetString(94);
                        if (!objDataReader.IsDBNull(95))
                            sellectEntity.CORPID = objDataReader.GetString(95);
                        // Ordinals 96 to 111 form the 40RH group: four rates at 96 to 99, three
                        // profits at 100 to 102, then the nine charges in the same OF-to-AG order
                        // at 103 to 111. The group is 16 columns wide, so the next field starts at
                        // 96 + 16 = 112.
                        if (!objDataReader.IsDBNull(96))
                            sellectEntity.D_40RH0 = objDataReader.GetDecimal(96);
                        if (!objDataReader.IsDBNull(97))
                            sellectEntity.D_40RH1 = objDataReader.GetDecimal(97);
                        if (!objDataReader.IsDBNull(98))
                            sellectEntity.D_40RH2 = objDataReader.GetDecimal(98);
                        if (!objDataReader.IsDBNull(99))
                            sellectEntity.D_40RH3 = objDataReader.GetDecimal(99);
                        if (!objDataReader.IsDBNull(100))
                            sellectEntity.PROFIT40RH1 = objDataReader.GetDecimal(100);
                        if (!objDataReader.IsDBNull(101))
                            sellectEntity.PROFIT40RH2 = objDataReader.GetDecimal(101);
                        if (!objDataReader.IsDBNull(102))
                            sellectEntity.PROFIT40RH3 = objDataReader.GetDecimal(102);
                        if (!objDataReader.IsDBNull(103))
                            sellectEntity.OF40RH = objDataReader.GetDecimal(103);
                        if (!objDataReader.IsDBNull(104))
                            sellectEntity.BAF40RH = objDataReader.GetDecimal(104);
                        if (!objDataReader.IsDBNull(105))
                            sellectEntity.CAF40RH = objDataReader.GetDecimal(105);
                        if (!objDataReader.IsDBNull(106))
                            sellectEntity.PSS40RH = objDataReader.GetDecimal(106);
                        if (!objDataReader.IsDBNull(107))
                            sellectEntity.GRI40RH = objDataReader.GetDecimal(107);
                        if (!objDataReader.IsDBNull(108))
                            sellectEntity.INLAND40RH = objDataReader.GetDecimal(108);
                        if (!objDataReader.IsDBNull(109))
                            sellectEntity.ISPS40RH = objDataReader.GetDecimal(109);
                        if (!objDataReader.IsDBNull(110))
                            sellectEntity.SZ40RH = objDataReader.GetDecimal(110);
                        if (!objDataReader.IsDBNull(111))
                            sellectEntity.AG40RH = objDataReader.GetDecimal(111);
                        // PIRICEVIAPORT at 112 is a single text column between the 40RH group and
                        // the 20RS group. Removing it would shift both groups after it by one.
                        if (!objDataReader.IsDBNull(112))
                            sellectEntity.PIRICEVIAPORT = objDataReader.GetString(112);
                        // Ordinals 113 to 128 are the 20RS group, laid out like 40RH: rates at 113
                        // to 116, profits at 117 to 119, and charges at 120 to 128. The property
                        // names here drop the brackets used for these columns in the SQL.
                        if (!objDataReader.IsDBNull(113))
                            sellectEntity.D_20RS0 = objDataReader.GetDecimal(113);
                        if (!objDataReader.IsDBNull(114))
                            sellectEntity.D_20RS1 = objDataReader.GetDecimal(114);
                        if (!objDataReader.IsDBNull(115))
                            sellectEntity.D_20RS2 = objDataReader.GetDecimal(115);
                        if (!objDataReader.IsDBNull(116))
                            sellectEntity.D_20RS3 = objDataReader.GetDecimal(116);
                        if (!objDataReader.IsDBNull(117))
                            sellectEntity.PROFIT20RS1 = objDataReader.GetDecimal(117);
                        if (!objDataReader.IsDBNull(118))
                            sellectEntity.PROFIT20RS2 = objDataReader.GetDecimal(118);
                        if (!objDataReader.IsDBNull(119))
                            sellectEntity.PROFIT20RS3 = objDataReader.GetDecimal(119);
                        if (!objDataReader.IsDBNull(120))
                            sellectEntity.OF20RS = objDataReader.GetDecimal(120);
                        if (!objDataReader.IsDBNull(121))
                            sellectEntity.BAF20RS = objDataReader.GetDecimal(121);
                        if (!objDataReader.IsDBNull(122))
                            sellectEntity.CAF20RS = objDataReader.GetDecimal(122);
                        if (!objDataReader.IsDBNull(123))
                            sellectEntity.PSS20RS = objDataReader.GetDecimal(123);
                        if (!objDataReader.IsDBNull(124))
                            sellectEntity.GRI20RS = objDataReader.GetDecimal(124);
                        if (!objDataReader.IsDBNull(125))
                            sellectEntity.INLAND20RS = objDataReader.GetDecimal(125);
                        if (!objDataReader.IsDBNull(126))
                            sellectEntity.ISPS20RS = objDataReader.GetDecimal(126);
                        if (!objDataReader.IsDBNull(127))
                            sellectEntity.SZ20RS = objDataReader.GetDecimal(127);
                        if (!objDataReader.IsDBNull(128))
                            sellectEntity.AG20RS = objDataReader.GetDecimal(128);
                        // Ordinals 129 to 144 are the 40NOR group, in the same 16-column layout:
                        // rates at 129 to 132, profits at 133 to 135, and charges at 136 to 144.
                        // AG40NOR at 144 is the last column the SELECT returns.
                        if (!objDataReader.IsDBNull(129))
                            sellectEntity.D_40NOR0 = objDataReader.GetDecimal(129);
                        if (!objDataReader.IsDBNull(130))
                            sellectEntity.D_40NOR1 = objDataReader.GetDecimal(130);
                        if (!objDataReader.IsDBNull(131))
                            sellectEntity.D_40NOR2 = objDataReader.GetDecimal(131);
                        if (!objDataReader.IsDBNull(132))
                            sellectEntity.D_40NOR3 = objDataReader.GetDecimal(132);
                        if (!objDataReader.IsDBNull(133))
                            sellectEntity.PROFIT40NOR1 = objDataReader.GetDecimal(133);
                        if (!objDataReader.IsDBNull(134))
                            sellectEntity.PROFIT40NOR2 = objDataReader.GetDecimal(134);
                        if (!objDataReader.IsDBNull(135))
                            sellectEntity.PROFIT40NOR3 = objDataReader.GetDecimal(135);
                        if (!objDataReader.IsDBNull(136))
                            sellectEntity.OF40NOR = objDataReader.GetDecimal(136);
                        if (!objDataReader.IsDBNull(137))
                            sellectEntity.BAF40NOR = objDataReader.GetDecimal(137);
                        if (!objDataReader.IsDBNull(138))
                            sellectEntity.CAF40NOR = objDataReader.GetDecimal(138);
                        if (!objDataReader.IsDBNull(139))
                            sellectEntity.PSS40NOR = objDataReader.GetDecimal(139);
                        if (!objDataReader.IsDBNull(140))
                            sellectEntity.GRI40NOR = objDataReader.GetDecimal(140);
                        if (!objDataReader.IsDBNull(141))
                            sellectEntity.INLAND40NOR = objDataReader.GetDecimal(141);
                        if (!objDataReader.IsDBNull(142))
                            sellectEntity.ISPS40NOR = objDataReader.GetDecimal(142);
                        if (!objDataReader.IsDBNull(143))
                            sellectEntity.SZ40NOR = objDataReader.GetDecimal(143);
                        if (!objDataReader.IsDBNull(144))
                            sellectEntity.AG40NOR = objDataReader.GetDecimal(144);
                        // The entity is added only after every column has been read. If any read
                        // throws, the half-filled entity is dropped and no partial row reaches the
                        // list.
                        sellecteList.Add(sellectEntity);
                    }
                }
                catch (Exception execError)
                {
                    // Any exception from reading or type conversion is thrown on to the caller.
                    // The list built so far is discarded, because the method never reaches its
                    // return.
                    throw execError;
                }
            }

            // Returns every matching row in the order the reader supplied them. The query has no
            // ORDER BY, so that order is not fixed by the SQL.
            return sellecteList;
        }
    }
}
