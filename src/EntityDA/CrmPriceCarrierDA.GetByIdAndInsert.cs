/*
 * Reads one row of rate and charge columns, keyed by GID, into a CrmPriceCarrierEntity, and
 * inserts such an entity as a new row. Both methods go through SqlHelper with the connection
 * string SqlHelper.ConnectionStringLocalTransaction and SQL text kept in the constants
 * SQL_SELECT_INFO and SQL_INSERT_INFO. GetID maps reader columns by ordinal, so its assignments
 * must follow the select list order. InserInfo fills the parameter array from GetInsertParms by
 * position. It then adds the two date parameters only when they are set, and formats their column
 * and parameter names into the insert text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using CalbeRo.DataAccess;
using CalbeRo.Models;

namespace CalbeRo.EntityDA
{
   public partial class CrmPriceCarrierDA
   {
       #region 查询

       /// <summary>
       /// Binds strGID as a VarChar(100) parameter named by PARM_MODULE_GID and runs
       /// SQL_SELECT_INFO as plain text. When the method returns normally the result is not null:
       /// if no row matches, the caller gets a newly constructed entity with every property at its
       /// initial value. A null check therefore cannot tell a miss from a hit.
       /// </summary>
       public CrmPriceCarrierEntity GetID(string strGID)
       {
           CrmPriceCarrierEntity infoEntity = null;
           SqlParameter parm = new SqlParameter(PARM_MODULE_GID, SqlDbType.VarChar, 100);
           parm.Value = strGID;
           // The reader is obtained before the try block, and the finally block below closes it
           // once the rows have been mapped.
           SqlDataReader dr = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_INFO, parm);
           try
           {
               // Created before the loop so that an empty result set still yields an object rather
               // than null.
               infoEntity = new CrmPriceCarrierEntity();
               // Every row read writes into the same entity. If several rows matched, a non-null
               // column in a later row replaces the earlier value, and a NULL column keeps it.
               while (dr.Read())
               {
                   // Columns are read by ordinal 0 to 144, so each index must match that column's
                   // position in the select list. Each typed getter needs a matching SQL type, for
                   // example bit for GetBoolean and decimal for GetDecimal, or it throws
                   // InvalidCastException. The IsDBNull guard leaves a property at its initial
                   // value when the column is NULL.
                   if (!dr.IsDBNull(0)) infoEntity.GID = dr.GetString(0);
                   // LOCKFLAG, INPUTTIME, MODIFYTIME, MODIFIEDUSER and ISISSUE are read here but
                   // are not among the values InserInfo binds. An insert therefore leaves those
                   // columns to whatever SQL_INSERT_INFO or the table supplies.
                   if (!dr.IsDBNull(1)) infoEntity.LOCKFLAG = dr.GetBoolean(1);
                   if (!dr.IsDBNull(2)) infoEntity.PODLOAD = dr.GetString(2);
                   if (!dr.IsDBNull(3)) infoEntity.PORTDISCHARGE = dr.GetString(3);
                   if (!dr.IsDBNull(4)) infoEntity.DESTINATION = dr.GetString(4);
                   if (!dr.IsDBNull(5)) infoEntity.CARRIER = dr.GetString(5);
                   if (!dr.IsDBNull(6)) infoEntity.FORWARDER = dr.GetString(6);
                   if (!dr.IsDBNull(7)) infoEntity.ETD = dr.GetString(7);
                   if (!dr.IsDBNull(8)) infoEntity.TT = dr.GetString(8);
                   if (!dr.IsDBNull(9)) infoEntity.VIA = dr.GetString(9);
                   if (!dr.IsDBNull(10)) infoEntity.POC = dr.GetString(10);
                   if (!dr.IsDBNull(11)) infoEntity.SVC = dr.GetString(11);
                   if (!dr.IsDBNull(12)) infoEntity.LANE = dr.GetString(12);
                   if (!dr.IsDBNull(13)) infoEntity.CARRIERLANE = dr.GetString(13);
                   if (!dr.IsDBNull(14)) infoEntity.OWS = dr.GetString(14);
                   // These dates come back as DateTime. InserInfo treats a date whose text
                   // contains 0001 as unset, such as default(DateTime), and leaves it out of the
                   // insert.
                   if (!dr.IsDBNull(15)) infoEntity.VALIDDATE = dr.GetDateTime(15);
                   if (!dr.IsDBNull(16)) infoEntity.EFFECTIVEDATE = dr.GetDateTime(16);
                   if (!dr.IsDBNull(17)) infoEntity.INPUTBY = dr.GetString(17);
                   if (!dr.IsDBNull(18)) infoEntity.INPUTTIME = dr.GetDateTime(18);
                   if (!dr.IsDBNull(19)) infoEntity.MODIFYTIME = dr.GetDateTime(19);
                   if (!dr.IsDBNull(20)) infoEntity.COMMODITY = dr.GetString(20);
                   if (!dr.IsDBNull(21)) infoEntity.SC = dr.GetString(21);
                   if (!dr.IsDBNull(22)) infoEntity.NAMEAC = dr.GetString(22);
                   if (!dr.IsDBNull(23)) infoEntity.SICUT = dr.GetString(23);
                   if (!dr.IsDBNull(24)) infoEntity.CUSCLSG = dr.GetString(24);
                   if (!dr.IsDBNull(25)) infoEntity.CYCLSG = dr.GetString(25);
                   // Ordinals 26 to 41 hold the four numbered D_ values for 20GP, 40GP, 40HQ and
                   // 45HQ, in that order. MODIFIEDUSER and ISISSUE follow at 42 and 43. Then come
                   // one PROFIT value per kind at 44 to 47.
                   if (!dr.IsDBNull(26)) infoEntity.D_20GP0 = dr.GetDecimal(26);
                   if (!dr.IsDBNull(27)) infoEntity.D_20GP1 = dr.GetDecimal(27);
                   if (!dr.IsDBNull(28)) infoEntity.D_20GP2 = dr.GetDecimal(28);
                   if (!dr.IsDBNull(29)) infoEntity.D_20GP3 = dr.GetDecimal(29);
                   if (!dr.IsDBNull(30)) infoEntity.D_40GP0 = dr.GetDecimal(30);
                   if (!dr.IsDBNull(31)) infoEntity.D_40GP1 = dr.GetDecimal(31);
                   if (!dr.IsDBNull(32)) infoEntity.D_40GP2 = dr.GetDecimal(32);
                   if (!dr.IsDBNull(33)) infoEntity.D_40GP3 = dr.GetDecimal(33);
                   if (!dr.IsDBNull(34)) infoEntity.D_40HQ0 = dr.GetDecimal(34);
                   if (!dr.IsDBNull(35)) infoEntity.D_40HQ1 = dr.GetDecimal(35);
                   if (!dr.IsDBNull(36)) infoEntity.D_40HQ2 = dr.GetDecimal(36);
                   if (!dr.IsDBNull(37)) infoEntity.D_40HQ3 = dr.GetDecimal(37);
                   if (!dr.IsDBNull(38)) infoEntity.D_45HQ0 = dr.GetDecimal(38);
                   if (!dr.IsDBNull(39)) infoEntity.D_45HQ1 = dr.GetDecimal(39);
                   if (!dr.IsDBNull(40)) infoEntity.D_45HQ2 = dr.GetDecimal(40);
                   if (!dr.IsDBNull(41)) infoEntity.D_45HQ3 = dr.GetDecimal(41);
                   if (!dr.IsDBNull(42)) infoEntity.MODIFIEDUSER = dr.GetString(42);
                   if (!dr.IsDBNull(43)) infoEntity.ISISSUE = dr.GetBoolean(43);
                   if (!dr.IsDBNull(44)) infoEntity.PROFIT20GP1 = dr.GetDecimal(44);
                   if (!dr.IsDBNull(45)) infoEntity.PROFIT40GP1 = dr.GetDecimal(45);
                   if (!dr.IsDBNull(46)) infoEntity.PROFIT40HQ1 = dr.GetDecimal(46);
                   if (!dr.IsDBNull(47)) infoEntity.PROFIT45HQ1 = dr.GetDecimal(47);
                   // Ordinals 48 to 83 hold nine charges per kind (OF, BAF, CAF, PSS, GRI, INLAND,
                   // ISPS, SZ, AG), again in the order 20GP, 40GP, 40HQ, 45HQ. Each kind's group
                   // starts nine ordinals after the previous one.
                   if (!dr.IsDBNull(48)) infoEntity.OF20GP = dr.GetDecimal(48);
                   if (!dr.IsDBNull(49)) infoEntity.BAF20GP = dr.GetDecimal(49);
                   if (!dr.IsDBNull(50)) infoEntity.CAF20GP = dr.GetDecimal(50);
                   if (!dr.IsDBNull(51)) infoEntity.PSS20GP = dr.GetDecimal(51);
                   if (!dr.IsDBNull(52)) infoEntity.GRI20GP = dr.GetDecimal(52);
                   if (!dr.IsDBNull(53)) infoEntity.INLAND20GP = dr.GetDecimal(53);
                   if (!dr.IsDBNull(54)) infoEntity.ISPS20GP = dr.GetDecimal(54);
                   if (!dr.IsDBNull(55)) infoEntity.SZ20GP = dr.GetDecimal(55);
                   if (!dr.IsDBNull(56)) infoEntity.AG20GP = dr.GetDecimal(56);
                   if (!dr.IsDBNull(57)) infoEntity.OF40GP = dr.GetDecimal(57);
                   if (!dr.IsDBNull(58)) infoEntity.BAF40GP = dr.GetDecimal(58);
                   if (!dr.IsDBNull(59)) infoEntity.CAF40GP = dr.GetDecimal(59);
                   if (!dr.IsDBNull(60)) infoEntity.PSS40GP = dr.GetDecimal(60);
                   if (!dr.IsDBNull(61)) infoEntity.GRI40GP = dr.GetDecimal(61);
                   if (!dr.IsDBNull(62)) infoEntity.INLAND40GP = dr.GetDecimal(62);
                   if (!dr.IsDBNull(63)) infoEntity.ISPS40GP = dr.GetDecimal(63);
                   if (!dr.IsDBNull(64)) infoEntity.SZ40GP = dr.GetDecimal(64);
                   if (!dr.IsDBNull(65)) infoEntity.AG40GP = dr.GetDecimal(65);
                   if (!dr.IsDBNull(66)) infoEntity.OF40HQ = dr.GetDecimal(66);
                   if (!dr.IsDBNull(67)) infoEntity.BAF40HQ = dr.GetDecimal(67);
                   if (!dr.IsDBNull(68)) infoEntity.CAF40HQ = dr.GetDecimal(68);
                   if (!dr.IsDBNull(69)) infoEntity.PSS40HQ = dr.GetDecimal(69);
                   if (!dr.IsDBNull(70)) infoEntity.GRI40HQ = dr.GetDecimal(70);
                   if (!dr.IsDBNull(71)) infoEntity.INLAND40HQ = dr.GetDecimal(71);
                   if (!dr.IsDBNull(72)) infoEntity.ISPS40HQ = dr.GetDecimal(72);
                   if (!dr.IsDBNull(73)) infoEntity.SZ40HQ = dr.GetDecimal(73);
                   if (!dr.IsDBNull(74)) infoEntity.AG40HQ = dr.GetDecimal(74);
                   if (!dr.IsDBNull(75)) infoEntity.OF45HQ = dr.GetDecimal(75);
                   if (!dr.IsDBNull(76)) infoEntity.BAF45HQ = dr.GetDecimal(76);
                   if (!dr.IsDBNull(77)) infoEntity.CAF45HQ = dr.GetDecimal(77);
                   if (!dr.IsDBNull(78)) infoEntity.PSS45HQ = dr.GetDecimal(78);
                   if (!dr.IsDBNull(79)) infoEntity.GRI45HQ = dr.GetDecimal(79);
                   if (!dr.IsDBNull(80)) infoEntity.INLAND45HQ = dr.GetDecimal(80);
                   if (!dr.IsDBNull(81)) infoEntity.ISPS45HQ = dr.GetDecimal(81);
                   if (!dr.IsDBNull(82)) infoEntity.SZ45HQ = dr.GetDecimal(82);
                   if (!dr.IsDBNull(83)) infoEntity.AG45HQ = dr.GetDecimal(83);
                   if (!dr.IsDBNull(84)) infoEntity.REMARK = dr.GetString(84);
                   if (!dr.IsDBNull(85)) infoEntity.CARRIERCN = dr.GetString(85);
                   // BOOKINGFEE through LCLPRICE and CISF are read with GetString, not GetDecimal,
                   // so their columns must be character types even though they hold fees.
                   if (!dr.IsDBNull(86)) infoEntity.BOOKINGFEE = dr.GetString(86);
                   if (!dr.IsDBNull(87)) infoEntity.CTNFEE = dr.GetString(87);
                   if (!dr.IsDBNull(88)) infoEntity.THCFEE = dr.GetString(88);
                   if (!dr.IsDBNull(89)) infoEntity.FILEFEE = dr.GetString(89);
                   if (!dr.IsDBNull(90)) infoEntity.LCLCOST = dr.GetString(90);
                   if (!dr.IsDBNull(91)) infoEntity.LCLPRICE = dr.GetString(91);
                   if (!dr.IsDBNull(92)) infoEntity.CISF = dr.GetString(92);
                   if (!dr.IsDBNull(93)) infoEntity.REMARK2 = dr.GetString(93);
                   if (!dr.IsDBNull(94)) infoEntity.TYPE = dr.GetString(94);
                   if (!dr.IsDBNull(95)) infoEntity.CORPID = dr.GetString(95);
                   // The 40RH group takes 16 columns, 96 to 111: four D_ values, three PROFIT
                   // values, then the same nine charges. The 20RS and 40NOR groups below repeat
                   // this layout.
                   if (!dr.IsDBNull(96)) infoEntity.D_40RH0 = dr.GetDecimal(96);
                   if (!dr.IsDBNull(97)) infoEntity.D_40RH1 = dr.GetDecimal(97);
                   if (!dr.IsDBNull(98)) infoEntity.D_40RH2 = dr.GetDecimal(98);
                   if (!dr.IsDBNull(99)) infoEntity.D_40RH3 = dr.GetDecimal(99);
                   if (!dr.IsDBNull(100)) infoEntity.PROFIT40RH1 = dr.GetDecimal(100);
                   if (!dr.IsDBNull(101)) infoEntity.PROFIT40RH2 = dr.GetDecimal(101);
                   if (!dr.IsDBNull(102)) infoEntity.PROFIT40RH3 = dr.GetDecimal(102);
                   if (!dr.IsDBNull(103)) infoEntity.OF40RH = dr.GetDecimal(103);
                   if (!dr.IsDBNull(104)) infoEntity.BAF40RH = dr.GetDecimal(104);
                   if (!dr.IsDBNull(105)) infoEntity.CAF40RH = dr.GetDecimal(105);
                   if (!dr.IsDBNull(106)) infoEntity.PSS40RH = dr.GetDecimal(106);
                   if (!dr.IsDBNull(107)) infoEntity.GRI40RH = dr.GetDecimal(107);
                   if (!dr.IsDBNull(108)) infoEntity.INLAND40RH = dr.GetDecimal(108);
                   if (!dr.IsDBNull(109)) infoEntity.ISPS40RH = dr.GetDecimal(109);
                   if (!dr.IsDBNull(110)) infoEntity.SZ40RH = dr.GetDecimal(110);
                   if (!dr.IsDBNull(111)) infoEntity.AG40RH = dr.GetDecimal(111);
                   // PIRICEVIAPORT sits between the 40RH and 20RS groups, so the 20RS block starts
                   // at ordinal 113 rather than directly after 111.
                   if (!dr.IsDBNull(112)) infoEntity.PIRICEVIAPORT = dr.GetString(112);
                   if (!dr.IsDBNull(113)) infoEntity.D_20RS0 = dr.GetDecimal(113);
                   if (!dr.IsDBNull(114)) infoEntity.D_20RS1 = dr.GetDecimal(114);
                   if (!dr.IsDBNull(115)) infoEntity.D_20RS2 = dr.GetDecimal(115);
                   if (!dr.IsDBNull(116)) infoEntity.D_20RS3 = dr.GetDecimal(116);
                   if (!dr.IsDBNull(117)) infoEntity.PROFIT20RS1 = dr.GetDecimal(117);
                   if (!dr.IsDBNull(118)) infoEntity.PROFIT20RS2 = dr.GetDecimal(118);
                   if (!dr.IsDBNull(119)) infoEntity.PROFIT20RS3 = dr.GetDecimal(119);
                   if (!dr.IsDBNull(120)) infoEntity.OF20RS = dr.GetDecimal(120);
                   if (!dr.IsDBNull(121)) infoEntity.BAF20RS = dr.GetDecimal(121);
                   if (!dr.IsDBNull(122)) infoEntity.CAF20RS = dr.GetDecimal(122);
                   if (!dr.IsDBNull(123)) infoEntity.PSS20RS = dr.GetDecimal(123);
                   if (!dr.IsDBNull(124)) infoEntity.GRI20RS = dr.GetDecimal(124);
                   if (!dr.IsDBNull(125)) infoEntity.INLAND20RS = dr.GetDecimal(125);
                   if (!dr.IsDBNull(126)) infoEntity.ISPS20RS = dr.GetDecimal(126);
                   if (!dr.IsDBNull(127)) infoEntity.SZ20RS = dr.GetDecimal(127);
                   if (!dr.IsDBNull(128)) infoEntity.AG20RS = dr.GetDecimal(128);

                   // The 40NOR group, ordinals 129 to 144, is the last mapped block. A column
                   // appended to the select list after it needs a new line here with ordinal 145.
                   if (!dr.IsDBNull(129)) infoEntity.D_40NOR0 = dr.GetDecimal(129);
                   if (!dr.IsDBNull(130)) infoEntity.D_40NOR1 = dr.GetDecimal(130);
                   if (!dr.IsDBNull(131)) infoEntity.D_40NOR2 = dr.GetDecimal(131);
                   if (!dr.IsDBNull(132)) infoEntity.D_40NOR3 = dr.GetDecimal(132);
                   if (!dr.IsDBNull(133)) infoEntity.PROFIT40NOR1 = dr.GetDecimal(133);
                   if (!dr.IsDBNull(134)) infoEntity.PROFIT40NOR2 = dr.GetDecimal(134);
                   if (!dr.IsDBNull(135)) infoEntity.PROFIT40NOR3 = dr.GetDecimal(135);
                   if (!dr.IsDBNull(136)) infoEntity.OF40NOR = dr.GetDecimal(136);
                   if (!dr.IsDBNull(137)) infoEntity.BAF40NOR = dr.GetDecimal(137);
                   if (!dr.IsDBNull(138)) infoEntity.CAF40NOR = dr.GetDecimal(138);
                   if (!dr.IsDBNull(139)) infoEntity.PSS40NOR = dr.GetDecimal(139);
                   if (!dr.IsDBNull(140)) infoEntity.GRI40NOR = dr.GetDecimal(140);
                   if (!dr.IsDBNull(141)) infoEntity.INLAND40NOR = dr.GetDecimal(141);
                   if (!dr.IsDBNull(142)) infoEntity.ISPS40NOR = dr.GetDecimal(142);
                   if (!dr.IsDBNull(143)) infoEntity.SZ40NOR = dr.GetDecimal(143);
                   if (!dr.IsDBNull(144)) infoEntity.AG40NOR = dr.GetDecimal(144);
               }
           }
           catch (Exception ex)
           {
               // The exception leaves the method here, and the finally block still runs on the way
               // out.
               throw ex;
           }
           finally
           {
               // Runs on both the success and the exception path, so the reader is closed even
               // when a cast in the loop throws.
               if (dr != null)
               {
                   dr.Close();
               }
           }
           return infoEntity;
       }
       #endregion

       #region 插入
       /// <summary>
       /// Returns 1 when the command reports at least one affected row and -1 when it reports none.
       /// Errors from building or running the command surface as exceptions, not as a return code.
       /// infoEntity must not be null, since its first property read throws.
       /// </summary>
       public int InserInfo(CrmPriceCarrierEntity infoEntity)
       {
           int iRes = 0;
           
           //防止日期超过sql server最小日期
           SqlParameter[] parms = GetInsertParms();
           // Indexes refer to positions in the array from GetInsertParms, so each must address the
           // parameter that belongs to the property. They differ from GetID's reader ordinals
           // because LOCKFLAG and the other columns noted there are not bound. For example,
           // D_20GP0 is ordinal 26 in GetID but index 21 here.
           parms[0].Value = infoEntity.GID;
           parms[1].Value = infoEntity.PODLOAD;
           parms[2].Value = infoEntity.PORTDISCHARGE;
           parms[3].Value = infoEntity.DESTINATION;
           parms[4].Value = infoEntity.CARRIER;
           parms[5].Value = infoEntity.FORWARDER;
           parms[6].Value = infoEntity.ETD;
           parms[7].Value = infoEntity.TT;
           parms[8].Value = infoEntity.VIA;
           parms[9].Value = infoEntity.POC;
           parms[10].Value = infoEntity.SVC;
           parms[11].Value = infoEntity.LANE;
           parms[12].Value = infoEntity.CARRIERLANE;
           parms[13].Value = infoEntity.OWS;

           // INPUTBY follows OWS directly because VALIDDATE and EFFECTIVEDATE are not in the fixed
           // array. They are appended later, and only when set.
           parms[14].Value = infoEntity.INPUTBY;
           parms[15].Value = infoEntity.COMMODITY;
           parms[16].Value = infoEntity.SC;
           parms[17].Value = infoEntity.NAMEAC;
           parms[18].Value = infoEntity.SICUT;
           parms[19].Value = infoEntity.CUSCLSG;
           parms[20].Value = infoEntity.CYCLSG;
           parms[21].Value = infoEntity.D_20GP0;
           parms[22].Value = infoEntity.D_20GP1;
           parms[23].Value = infoEntity.D_20GP2;
           parms[24].Value = infoEntity.D_20GP3;
           parms[25].Value = infoEntity.D_40GP0;
           parms[26].Value = infoEntity.D_40GP1;
           parms[27].Value = infoEntity.D_40GP2;
           parms[28].Value = infoEntity.D_40GP3;
           parms[29].Value = infoEntity.D_40HQ0;
           parms[30].Value = infoEntity.D_40HQ1;
           parms[31].Value = infoEntity.D_40HQ2;
           parms[32].Value = infoEntity.D_40HQ3;
           parms[33].Value = infoEntity.D_45HQ0;
           parms[34].Value = infoEntity.D_45HQ1;
           parms[35].Value = infoEntity.D_45HQ2;
           parms[36].Value = infoEntity.D_45HQ3;
           parms[37].Value = infoEntity.PROFIT20GP1;
           parms[38].Value = infoEntity.PROFIT40GP1;
           parms[39].Value = infoEntity.PROFIT40HQ1;
           // Only the PROFIT value numbered 1 is bound for each GP/HQ kind, matching the single
           // PROFIT column per kind that GetID reads at ordinals 44 to 47.
           parms[40].Value = infoEntity.PROFIT45HQ1;
           parms[41].Value = infoEntity.OF20GP;
           parms[42].Value = infoEntity.BAF20GP;
           parms[43].Value = infoEntity.CAF20GP;
           parms[44].Value = infoEntity.PSS20GP;
           parms[45].Value = infoEntity.GRI20GP;
           parms[46].Value = infoEntity.INLAND20GP;
           parms[47].Value = infoEntity.ISPS20GP;
           parms[48].Value = infoEntity.SZ20GP;
           parms[49].Value = infoEntity.AG20GP;
           parms[50].Value = infoEntity.OF40GP;
           parms[51].Value = infoEntity.BAF40GP;
           parms[52].Value = infoEntity.CAF40GP;
           parms[53].Value = infoEntity.PSS40GP;
           parms[54].Value = infoEntity.GRI40GP;
           parms[55].Value = infoEntity.INLAND40GP;
           parms[56].Value = infoEntity.ISPS40GP;
           parms[57].Value = infoEntity.SZ40GP;
           parms[58].Value = infoEntity.AG40GP;
           parms[59].Value = infoEntity.OF40HQ;
           parms[60].Value = infoEntity.BAF40HQ;
           parms[61].Value = infoEntity.CAF40HQ;
           parms[62].Value = infoEntity.PSS40HQ;
           parms[63].Value = infoEntity.GRI40HQ;
           parms[64].Value = infoEntity.INLAND40HQ;
           parms[65].Value = infoEntity.ISPS40HQ;
           parms[66].Value = infoEntity.SZ40HQ;
           parms[67].Value = infoEntity.AG40HQ;
           parms[68].Value = infoEntity.OF45HQ;
           parms[69].Value = infoEntity.BAF45HQ;
           parms[70].Value = infoEntity.CAF45HQ;
           parms[71].Value = infoEntity.PSS45HQ;
           parms[72].Value = infoEntity.GRI45HQ;
           parms[73].Value = infoEntity.INLAND45HQ;
           parms[74].Value = infoEntity.ISPS45HQ;
           parms[75].Value = infoEntity.SZ45HQ;
           parms[76].Value = infoEntity.AG45HQ;
           parms[77].Value = infoEntity.REMARK;
           parms[78].Value = infoEntity.CARRIERCN;
           // These fee fields are assigned as the entity's string values, matching the string
           // reads in GetID.
           parms[79].Value = infoEntity.BOOKINGFEE;
           parms[80].Value = infoEntity.CTNFEE;
           parms[81].Value = infoEntity.THCFEE;
           parms[82].Value = infoEntity.FILEFEE;
           parms[83].Value = infoEntity.LCLCOST;
           parms[84].Value = infoEntity.LCLPRICE;
           parms[85].Value = infoEntity.CISF;
           parms[86].Value = infoEntity.REMARK2;
           parms[87].Value = infoEntity.TYPE;
           parms[88].Value = infoEntity.CORPID;
           // The 40RH, 20RS and 40NOR groups take 16 consecutive indexes each (89 to 104, 106 to
           // 121, 122 to 137), with PIRICEVIAPORT at 105 between the first two.
           parms[89].Value = infoEntity.D_40RH0;
           parms[90].Value = infoEntity.D_40RH1;
           parms[91].Value = infoEntity.D_40RH2;
           parms[92].Value = infoEntity.D_40RH3;
           parms[93].Value = infoEntity.PROFIT40RH1;
           parms[94].Value = infoEntity.PROFIT40RH2;
           parms[95].Value = infoEntity.PROFIT40RH3;
           parms[96].Value = infoEntity.OF40RH;
           parms[97].Value = infoEntity.BAF40RH;
           parms[98].Value = infoEntity.CAF40RH;
           parms[99].Value = infoEntity.PSS40RH;
           parms[100].Value = infoEntity.GRI40RH;
           parms[101].Value = infoEntity.INLAND40RH;
           parms[102].Value = infoEntity.ISPS40RH;
           parms[103].Value = infoEntity.SZ40RH;
           parms[104].Value = infoEntity.AG40RH;
           parms[105].Value = infoEntity.PIRICEVIAPORT;
           parms[106].Value = infoEntity.D_20RS0;
           parms[107].Value = infoEntity.D_20RS1;
           parms[108].Value = infoEntity.D_20RS2;
           parms[109].Value = infoEntity.D_20RS3;
           parms[110].Value = infoEntity.PROFIT20RS1;
           parms[111].Value = infoEntity.PROFIT20RS2;
           parms[112].Value = infoEntity.PROFIT20RS3;
           parms[113].Value = infoEntity.OF20RS;
           parms[114].Value = infoEntity.BAF20RS;
           parms[115].Value = infoEntity.CAF20RS;
           parms[116].Value = infoEntity.PSS20RS;
           parms[117].Value = infoEntity.GRI20RS;
           parms[118].Value = infoEntity.INLAND20RS;
           parms[119].Value = infoEntity.ISPS20RS;
           parms[120].Value = infoEntity.SZ20RS;
           parms[121].Value = infoEntity.AG20RS;

           parms[122].Value = infoEntity.D_40NOR0;
           parms[123].Value = infoEntity.D_40NOR1;
           parms[124].Value = infoEntity.D_40NOR2;
           parms[125].Value = infoEntity.D_40NOR3;
           parms[126].Value = infoEntity.PROFIT40NOR1;
           parms[127].Value = infoEntity.PROFIT40NOR2;
           parms[128].Value = infoEntity.PROFIT40NOR3;
           parms[129].Value = infoEntity.OF40NOR;
           parms[130].Value = infoEntity.BAF40NOR;
           parms[131].Value = infoEntity.CAF40NOR;
           parms[132].Value = infoEntity.PSS40NOR;
           parms[133].Value = infoEntity.GRI40NOR;
           parms[134].Value = infoEntity.INLAND40NOR;
           parms[135].Value = infoEntity.ISPS40NOR;
           parms[136].Value = infoEntity.SZ40NOR;
           // Index 137 is the last fixed slot, so GetInsertParms must return at least 138
           // parameters or this line throws IndexOutOfRangeException.
           parms[137].Value = infoEntity.AG40NOR;

           // Copied into a list so the optional date parameters can be appended. The array itself
           // cannot grow.
           List<SqlParameter> parmList = new List<SqlParameter>(parms);
           // default(DateTime) is 1 January of year 1, and its text shows the year as 0001, so
           // such a value is treated as unset and yields an empty parameter fragment. A set date
           // yields "@VALIDDATE," including its own trailing comma.
           string strVALIDDATE = infoEntity.VALIDDATE.ToString().IndexOf("0001")>-1?"":"@VALIDDATE," ;
           // The column fragment is derived from the parameter fragment, so the column list and
           // the values list gain or lose VALIDDATE together.
           string strValDateField = (strVALIDDATE.Equals("") ? "" : "VALIDDATE,");
           // The parameter is added only when its name appears in the text. SqlDbType.DateTime
           // cannot hold dates before 1753, so sending year 1 would fail on the server side.
           if (!strVALIDDATE.Equals(""))
               parmList.Add(new SqlParameter("@VALIDDATE", SqlDbType.DateTime) { Value = infoEntity.VALIDDATE });
           // Same rule for EFFECTIVEDATE: skipped when its text contains 0001, otherwise
           // "@EFFECTIVEDATE," with a trailing comma.
           string strEFFECTIVEDATE = infoEntity.EFFECTIVEDATE.ToString().IndexOf("0001") > -1 ? "" : "@EFFECTIVEDATE,";
           string strEFFECTIVEDATEField = (strEFFECTIVEDATE.Equals("") ? "" : "EFFECTIVEDATE,");
           if (!strEFFECTIVEDATE.Equals(""))
               parmList.Add(new SqlParameter("@EFFECTIVEDATE", SqlDbType.DateTime) { Value = infoEntity.EFFECTIVEDATE });
           // SQL_INSERT_INFO receives the VALIDDATE column and parameter fragments as {0} and {1},
           // and the EFFECTIVEDATE ones as {2} and {3}. Example: with VALIDDATE at its default and
           // EFFECTIVEDATE set, {0} and {1} are empty, {2} is "EFFECTIVEDATE," and {3} is
           // "@EFFECTIVEDATE,". parmList then holds 138 plus 1, so 139 parameters.
           string strSql = string.Format(SQL_INSERT_INFO, strValDateField, strVALIDDATE, strEFFECTIVEDATEField, strEFFECTIVEDATE);

           // The using block disposes the connection after the command. Opening it is left to
           // SqlHelper.ExecuteNonQuery.
           using (SqlConnection conn = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction))
           {
               // count is the affected-row figure the statement reports. Any positive value maps
               // to 1 and zero or less maps to -1.
               int count = SqlHelper.ExecuteNonQuery(conn, CommandType.Text, strSql, parmList.ToArray());
               if (count > 0)
                   iRes = 1;
               else
                   iRes = -1;
           }

           return iRes;
       }

       #endregion
   }
}
