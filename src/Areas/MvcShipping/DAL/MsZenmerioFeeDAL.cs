/*
 * Reads shipping business rows and container totals with hand-built SQL through Enterprise
 * Library's Database class. GetDataList adds the caller's condition and sort to a fixed column
 * list on op_zenmerio, and SetData turns each row into an MsOpZenmerio. GetData reuses that path
 * and keeps only the first row. GetCtnUnitList groups OP_CTN rows by container kind, and
 * SetCtnUnitData turns the groups into MsFeeUnit entries followed by one extra TEU total entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using CalbeRo.MvcShipping.Models.MsZenmerioFee;
namespace CalbeRo.Areas.MvcShipping.DAL
{
    public class MsZenmerioFeeDAL
    {
        public static List<MsOpZenmerio> GetDataList(string strCondition, string userid,
           string usercode, string orgcode, string sort = null)
        {

            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("BSNO,BSSTATUS,FEESTATUS,BSDATE,ACCDATE,MBLNO,HBLNO,CUSTNO");
            strSql.Append(",TRANSNO,CUSTOMERNAME,BLTYPE,SHIPPERID,CONSIGNEEID,NOTIFYPARTYID");
            strSql.Append(",AGENTID,YARD,VESSEL,VOYNO,ETD,CLOSINGDATE,ETA,PORTLOAD,PORTDISCHARGEID");
            strSql.Append(",PORTDISCHARGE,BLFRT,SERVICE,CNTRTOTAL,INPUTBY,OP,CUSTSERVICE");
            strSql.Append(",LANE,SALE,CARRIER,FORWARDER,CUSTOMSER,TRUCKER,BSSOURCE,BSSOURCEDETAIL");
            strSql.Append(",ORDTYPE,ORDERNO");
            strSql.Append(",CORPID,SALEDEPT,MBLFRT,PKGS,KGS,CBM,CREATETIME,NETWEIGHT,GOODSNAME,TRADETYPE");
            strSql.Append(" from op_zenmerio  ");
            // strCondition is appended verbatim after " where ", so it must be a complete SQL
            // predicate without the WHERE keyword. A null or empty condition returns every row.
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            // When the sort helper yields nothing, results fall back to newest BSDATE first, so
            // the row order is always defined. GetData relies on that order when it takes the
            // first row.
            string strOrder = CommMng.Models.DatasetSort.Getsortstring(sort);

            if (!string.IsNullOrEmpty(strOrder))
            {
                strSql.Append(" order by " + strOrder);

            }
            else
            {

                strSql.Append(" order by BSDATE desc");
            }
            return SetData(strSql);
        }

        /// <summary>
        /// Never returns null. With no matching row it returns a new MsOpZenmerio, so callers must
        /// detect "not found" from the object's contents.
        /// </summary>
        public static MsOpZenmerio GetData(string condition, string userid,
         string usercode, string orgcode)
        {
            List<MsOpZenmerio> items = GetDataList(condition, userid, usercode, orgcode, null);
            if (items.Count > 0)
                return items[0];
            else
                return new MsOpZenmerio();
        }


        private static List<MsOpZenmerio> SetData(StringBuilder strSql)
        {

            List<MsOpZenmerio> items = new List<MsOpZenmerio>();

            // DatabaseFactory.CreateDatabase() with no name uses the default database from
            // configuration.
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    MsOpZenmerio model = new MsOpZenmerio();

                    // Every column read here must appear in the SELECT list built by GetDataList.
                    // Reading a name the query did not return fails at run time.
                    model.BSNO = Convert.ToString(dr["BSNO"]);
                    // Date and numeric columns are converted only when they are not DBNull,
                    // because Convert.ToDateTime, ToDecimal and ToInt32 throw on DBNull. A null
                    // column leaves the model's default in place. String columns need no check,
                    // since Convert.ToString turns DBNull into "".
                    if (dr["BSDATE"] != System.DBNull.Value)
                        model.BSDATE = Convert.ToDateTime(dr["BSDATE"]);
                    if (dr["ETD"] != System.DBNull.Value)
                        model.ETD = Convert.ToDateTime(dr["ETD"]);
                    if (dr["CLOSINGDATE"] != System.DBNull.Value)
                        model.CLOSINGDATE = Convert.ToDateTime(dr["CLOSINGDATE"]);
                    if (dr["ETA"] != System.DBNull.Value)
                        model.ETA = Convert.ToDateTime(dr["ETA"]);
                    model.ACCDATE = Convert.ToString(dr["ACCDATE"]);
                    model.MBLNO = Convert.ToString(dr["MBLNO"]);
                    model.HBLNO = Convert.ToString(dr["HBLNO"]);
                    model.CUSTNO = Convert.ToString(dr["CUSTNO"]);
                    model.TRANSNO = Convert.ToString(dr["TRANSNO"]);
                    model.CUSTOMERNAME = Convert.ToString(dr["CUSTOMERNAME"]);
                    model.BLTYPE = Convert.ToString(dr["BLTYPE"]);
                    model.SHIPPERID = Convert.ToString(dr["SHIPPERID"]);
                    model.CONSIGNEEID = Convert.ToString(dr["CONSIGNEEID"]);
                    model.NOTIFYPARTYID = Convert.ToString(dr["NOTIFYPARTYID"]);
                    model.AGENTID = Convert.ToString(dr["AGENTID"]);
                    model.YARD = Convert.ToString(dr["YARD"]);
                    model.VESSEL = Convert.ToString(dr["VESSEL"]);
                    model.VOYNO = Convert.ToString(dr["VOYNO"]);
                    model.PORTLOAD = Convert.ToString(dr["PORTLOAD"]);
                    model.PORTDISCHARGEID = Convert.ToString(dr["PORTDISCHARGEID"]);
                    model.PORTDISCHARGE = Convert.ToString(dr["PORTDISCHARGE"]);
                    model.BLFRT = Convert.ToString(dr["BLFRT"]);
                    model.SERVICE = Convert.ToString(dr["SERVICE"]);
                    model.CNTRTOTAL = Convert.ToString(dr["CNTRTOTAL"]);
                    model.INPUTBY = Convert.ToString(dr["INPUTBY"]);
                    if (dr["CREATETIME"] != System.DBNull.Value)
                        model.CREATETIME = Convert.ToDateTime(dr["CREATETIME"]);
                    model.OP = Convert.ToString(dr["OP"]);
                    model.CUSTSERVICE = Convert.ToString(dr["CUSTSERVICE"]);
                    model.LANE = Convert.ToString(dr["LANE"]);
                    model.SALE = Convert.ToString(dr["SALE"]);
                    model.CARRIER = Convert.ToString(dr["CARRIER"]);
                    model.FORWARDER = Convert.ToString(dr["FORWARDER"]);
                    model.CUSTOMSER = Convert.ToString(dr["CUSTOMSER"]);
                    model.TRUCKER = Convert.ToString(dr["TRUCKER"]);
                    model.BSSOURCE = Convert.ToString(dr["BSSOURCE"]);
                    model.BSSOURCEDETAIL = Convert.ToString(dr["BSSOURCEDETAIL"]);
                    model.ORDTYPE = Convert.ToString(dr["ORDTYPE"]);
                    model.ORDERNO = Convert.ToString(dr["ORDERNO"]);


                    model.MBLFRT = Convert.ToString(dr["MBLFRT"]);
                    model.CORPID = Convert.ToString(dr["CORPID"]);
                    model.SALEDEPT = Convert.ToString(dr["SALEDEPT"]);
                    if (dr["PKGS"] != System.DBNull.Value)
                        model.PKGS = Convert.ToInt32(dr["PKGS"]);
                    if (dr["KGS"] != System.DBNull.Value)
                        model.KGS = Convert.ToDecimal(dr["KGS"]);
                    if (dr["CBM"] != System.DBNull.Value)
                        model.CBM = Convert.ToDecimal(dr["CBM"]);
                    if (dr["NETWEIGHT"] != System.DBNull.Value)
                        model.NETWEIGHT = Convert.ToDecimal(dr["NETWEIGHT"]);
                    model.GOODSNAME = Convert.ToString(dr["GOODSNAME"]);
                    model.TRADETYPE = Convert.ToString(dr["TRADETYPE"]);


                    items.Add(model);
                }
                dr.Close();
            }
            return items;

        }


        public static List<MsFeeUnit> GetCtnUnitList(string strCondition)
        {

            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            // Sums CTNNUM and TEU for each SIZE, CTN and CTNALL group, so several OP_CTN rows of
            // the same container kind collapse into one result row.
            strSql.Append("SIZE,CTN,SUM(CTNNUM) AS CTNNUM,SUM(TEU) AS TEU,CTNALL");

            strSql.Append(" from OP_CTN  ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            strSql.Append(" GROUP BY SIZE,CTN,CTNALL  ");

            return SetCtnUnitData(strSql);

        }


        private static List<MsFeeUnit> SetCtnUnitData(StringBuilder strSql)
        {

            List<MsFeeUnit> items = new List<MsFeeUnit>();
            decimal decSumTeu = 0;
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    MsFeeUnit model = new MsFeeUnit();
                    // UNIT takes CTNALL. Because the grouping also splits by SIZE and CTN, two
                    // groups that share a CTNALL produce two entries with the same UNIT.
                    model.UNIT = Convert.ToString(dr["CTNALL"]);
                    // Convert.ToDecimal throws on DBNull, so a group whose CTNNUM or TEU sum comes
                    // back NULL stops the whole read.
                    model.QUANTITY = Convert.ToDecimal(dr["CTNNUM"]);
                    // Example: a 20GP group with TEU 2 and a 40HC group with TEU 4 give decSumTeu
                    // = 6. Each group still adds its own entry, with its CTNNUM as the quantity.
                    decSumTeu = decSumTeu + Convert.ToDecimal(dr["TEU"]);
                    items.Add(model);
                }

                // The TEU entry is appended after the loop, so it is always last and is present
                // even when no rows match. In that case the list holds only the TEU entry, with
                // quantity 0.
                MsFeeUnit teuModel = new MsFeeUnit();
                teuModel.UNIT = "TEU";
                teuModel.QUANTITY = decSumTeu;
                items.Add(teuModel);
                dr.Close();
            }
            return items;

        }



    }
}
