/*
 * Reads sea-export EDI records into model lists: the main record of each manifest, its container
 * rows, a per-container-type count summary and the cargo detail lines. Each public getter builds a
 * SELECT from a fixed column list, adds an optional WHERE fragment from the caller, and passes the
 * text to a private filler. Each filler reads the rows one by one and maps columns to properties
 * by name. The container and detail fillers open their own Database from the default
 * configuration, while the main-record filler uses the Database its caller passes in. Every query
 * alias must match a name its filler reads, or the reader indexer throws on that column.
 */
using CalbeRo.MvcShipping.Models.MsOpSeaeEdi;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace CalbeRo.MvcShipping.DAL.MsOpSeaeEdiDAL
{
    public partial class MsOpSeaeEdiDAL
    {
        /// <summary>
        /// 填充主表数据
        /// </summary>
        /// <param name="strSql"></param>
        /// <param name="db"></param>
        /// <returns></returns>
        private static List<MsOpSeaeEdi> SetData(StringBuilder strSql, Database db)
        {
            List<MsOpSeaeEdi> list = new List<MsOpSeaeEdi>();

            // The using block disposes the reader even if mapping a row throws. Rows are added in
            // whatever order the caller's SQL returns them, so any sorting must be in strSql.
            using (IDataReader idr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (idr.Read())
                {
                    // Each row gets a new model, so no values carry over from one row to the next.
                    MsOpSeaeEdi model = new MsOpSeaeEdi();

                    #region Model

                    // Text columns go through Convert.ToString, which turns a database NULL into
                    // an empty string, never null. Numeric, boolean and date columns below are
                    // tested against DBNull first and keep the model's default when NULL.
                    model.MFNO = Convert.ToString(idr["MFNO"]);
                    model.BSNO = Convert.ToString(idr["BSNO"]);
                    model.MASTERNO = Convert.ToString(idr["MASTERNO"]);
                    model.EDITYPE = Convert.ToString(idr["EDITYPE"]);
                    model.EDISTATUS = Convert.ToString(idr["EDISTATUS"]);
                    model.INPUTBY = Convert.ToString(idr["INPUTBY"]);
                    model.INPUTDATE = Convert.ToString(idr["INPUTDATE"]);
                    model.CUSTNO = Convert.ToString(idr["CUSTNO"]);
                    model.MBLNO = Convert.ToString(idr["MBLNO"]);
                    model.HBLNO = Convert.ToString(idr["HBLNO"]);

                    model.SHIPPERNAME = Convert.ToString(idr["SHIPPERNAME"]);
                    model.SHIPPERADDR1 = Convert.ToString(idr["SHIPPERADDR1"]);
                    model.SHIPPERADDR2 = Convert.ToString(idr["SHIPPERADDR2"]);
                    model.SHIPPERADDR3 = Convert.ToString(idr["SHIPPERADDR3"]);
                    model.SHIPPERCITY = Convert.ToString(idr["SHIPPERCITY"]);
                    model.SHIPPERPROVINCE = Convert.ToString(idr["SHIPPERPROVINCE"]);
                    model.SHIPPERPOSTCODE = Convert.ToString(idr["SHIPPERPOSTCODE"]);
                    model.SHIPPERCOUNTRY = Convert.ToString(idr["SHIPPERCOUNTRY"]);
                    model.SHIPPERATTN = Convert.ToString(idr["SHIPPERATTN"]);
                    model.SHIPPERTEL = Convert.ToString(idr["SHIPPERTEL"]);

                    model.CONSIGNEENAME = Convert.ToString(idr["CONSIGNEENAME"]);
                    model.CONSIGNEEADDR1 = Convert.ToString(idr["CONSIGNEEADDR1"]);
                    model.CONSIGNEEADDR2 = Convert.ToString(idr["CONSIGNEEADDR2"]);
                    model.CONSIGNEEADDR3 = Convert.ToString(idr["CONSIGNEEADDR3"]);
                    model.CONSIGNEECITY = Convert.ToString(idr["CONSIGNEECITY"]);
                    model.CONSIGNEEPROVINCE = Convert.ToString(idr["CONSIGNEEPROVINCE"]);
                    model.CONSIGNEEPOSTCODE = Convert.ToString(idr["CONSIGNEEPOSTCODE"]);
                    model.CONSIGNEECOUNTRY = Convert.ToString(idr["CONSIGNEECOUNTRY"]);
                    model.CONSIGNEEATTN = Convert.ToString(idr["CONSIGNEEATTN"]);
                    model.CONSIGNEETEL = Convert.ToString(idr["CONSIGNEETEL"]);

                    // A NULL flag leaves ISSAMECONSIGNEE at its default, so a NULL and a stored
                    // false can look the same to callers.
                    if (idr["ISSAMECONSIGNEE"] != DBNull.Value) model.ISSAMECONSIGNEE = Convert.ToBoolean(idr["ISSAMECONSIGNEE"]);

                    model.NOTIFYPARTYNAME = Convert.ToString(idr["NOTIFYPARTYNAME"]);
                    model.NOTIFYPARTYADDR1 = Convert.ToString(idr["NOTIFYPARTYADDR1"]);
                    model.NOTIFYPARTYADDR2 = Convert.ToString(idr["NOTIFYPARTYADDR2"]);
                    model.NOTIFYPARTYADDR3 = Convert.ToString(idr["NOTIFYPARTYADDR3"]);
                    model.NOTIFYPARTYCITY = Convert.ToString(idr["NOTIFYPARTYCITY"]);
                    model.NOTIFYPARTYPROVINCE = Convert.ToString(idr["NOTIFYPARTYPROVINCE"]);
                    model.NOTIFYPARTYPOSTCODE = Convert.ToString(idr["NOTIFYPARTYPOSTCODE"]);
                    model.NOTIFYPARTYCOUNTRY = Convert.ToString(idr["NOTIFYPARTYCOUNTRY"]);
                    model.NOTIFYPARTYATTN = Convert.ToString(idr["NOTIFYPARTYATTN"]);
                    model.NOTIFYPARTYTEL = Convert.ToString(idr["NOTIFYPARTYTEL"]);

                    model.NOTIFYPARTY2NAME = Convert.ToString(idr["NOTIFYPARTY2NAME"]);
                    model.NOTIFYPARTY2ADDR1 = Convert.ToString(idr["NOTIFYPARTY2ADDR1"]);
                    model.NOTIFYPARTY2ADDR2 = Convert.ToString(idr["NOTIFYPARTY2ADDR2"]);
                    model.NOTIFYPARTY2ADDR3 = Convert.ToString(idr["NOTIFYPARTY2ADDR3"]);
                    model.NOTIFYPARTY2CITY = Convert.ToString(idr["NOTIFYPARTY2CITY"]);
                    model.NOTIFYPARTY2PROVINCE = Convert.ToString(idr["NOTIFYPARTY2PROVINCE"]);
                    model.NOTIFYPARTY2POSTCODE = Convert.ToString(idr["NOTIFYPARTY2POSTCODE"]);
                    model.NOTIFYPARTY2COUNTRY = Convert.ToString(idr["NOTIFYPARTY2COUNTRY"]);
                    model.NOTIFYPARTY2ATTN = Convert.ToString(idr["NOTIFYPARTY2ATTN"]);
                    model.NOTIFYPARTY2TEL = Convert.ToString(idr["NOTIFYPARTY2TEL"]);


                    model.SHIPPER = Convert.ToString(idr["SHIPPER"]);
                    model.CONSIGNEE = Convert.ToString(idr["CONSIGNEE"]);
                    model.NOTIFYPARTY = Convert.ToString(idr["NOTIFYPARTY"]);
                    model.VESSEL = Convert.ToString(idr["VESSEL"]);
                    model.VOYNO = Convert.ToString(idr["VOYNO"]);
                    // The ETD text depends on the row's EDITYPE. For "CN" it is formatted as
                    // yyyy-MM-dd with no time. For any other type, including an empty one, it is
                    // yyyy-MM-dd HH:mm:ss. Code that parses ETD later must accept both shapes.
                    if (Convert.ToString(idr["EDITYPE"]) == "CN")
                    {
                        if (idr["ETD"] != DBNull.Value) model.ETD = Convert.ToDateTime(idr["ETD"]).ToString("yyyy-MM-dd");
                    }
                    else
                    {
                        if (idr["ETD"] != DBNull.Value) model.ETD = Convert.ToDateTime(idr["ETD"]).ToString("yyyy-MM-dd HH:mm:ss");
                    }

                    model.PORTLOADID = Convert.ToString(idr["PORTLOADID"]);
                    model.PORTLOAD = Convert.ToString(idr["PORTLOAD"]);
                    model.PORTDISCHARGEID = Convert.ToString(idr["PORTDISCHARGEID"]);
                    model.PORTDISCHARGE = Convert.ToString(idr["PORTDISCHARGE"]);
                    model.PLACEDELIVERYID = Convert.ToString(idr["PLACEDELIVERYID"]);
                    model.PLACEDELIVERY = Convert.ToString(idr["PLACEDELIVERY"]);
                    model.DESTINATIONID = Convert.ToString(idr["DESTINATIONID"]);
                    model.DESTINATION = Convert.ToString(idr["DESTINATION"]);

                    model.SERVICE = Convert.ToString(idr["SERVICE"]);
                    model.MARKS = Convert.ToString(idr["MARKS"]);
                    model.DESCRIPTION = Convert.ToString(idr["DESCRIPTION"]);
                    // PKGS, KGS and CBM keep their defaults when NULL, so an unknown package count
                    // or weight reads the same as an unset one.
                    if (idr["PKGS"] != DBNull.Value) model.PKGS = Convert.ToInt32(idr["PKGS"]);
                    model.KINDPKGS = Convert.ToString(idr["KINDPKGS"]);
                    if (idr["KGS"] != DBNull.Value) model.KGS = Convert.ToDecimal(idr["KGS"]);
                    if (idr["CBM"] != DBNull.Value) model.CBM = Convert.ToDecimal(idr["CBM"]);

                    model.CARGOID = Convert.ToString(idr["CARGOID"]);
                    model.DCLASS = Convert.ToString(idr["DCLASS"]);
                    model.DUNNO = Convert.ToString(idr["DUNNO"]);
                    model.DPAGE = Convert.ToString(idr["DPAGE"]);
                    model.DLABEL = Convert.ToString(idr["DLABEL"]);
                    model.LINKMAN = Convert.ToString(idr["LINKMAN"]);
                    model.REEFERF = Convert.ToString(idr["REEFERF"]);
                    model.TEMPID = Convert.ToString(idr["TEMPID"]);
                    model.TEMPSET = Convert.ToString(idr["TEMPSET"]);
                    model.TEMPMAX = Convert.ToString(idr["TEMPMAX"]);
                    model.TEMPMIN = Convert.ToString(idr["TEMPMIN"]);
                    model.FREIGHTAGMNO = Convert.ToString(idr["FREIGHTAGMNO"]);
                    model.HUMIDITY = Convert.ToString(idr["HUMIDITY"]);

                    model.SHIPIMO = Convert.ToString(idr["SHIPIMO"]);
                    model.CARRIERID = Convert.ToString(idr["CARRIERID"]);
                    model.ORDERNO = Convert.ToString(idr["ORDERNO"]);
                    model.FILEROLE = Convert.ToString(idr["FILEROLE"]);
                    model.PACKINGTYPE = Convert.ToString(idr["PACKINGTYPE"]);

                    model.SHIPSERVICENO = Convert.ToString(idr["SHIPSERVICENO"]);
                    model.TRANSTYPE = Convert.ToString(idr["TRANSTYPE"]);
                    model.FILETYPE = Convert.ToString(idr["FILETYPE"]);
                    if (idr["ISLASTHBL"] != DBNull.Value) model.ISLASTHBL = Convert.ToBoolean(idr["ISLASTHBL"]);
                    // ETA and SENDTIME are always cut to yyyy-MM-dd whatever the EDI type, unlike
                    // ETD above. ETDTIME is taken as plain text, not as a date.
                    if (idr["ETA"] != DBNull.Value) model.ETA = Convert.ToDateTime(idr["ETA"]).ToString("yyyy-MM-dd");
                    model.BLFRT = Convert.ToString(idr["BLFRT"]);
                    model.ISSUEPLACE = Convert.ToString(idr["ISSUEPLACE"]);

                    model.ETDTIME = Convert.ToString(idr["ETDTIME"]);
                    model.AGENTID = Convert.ToString(idr["AGENTID"]);
                    model.CNTRSEALNO = Convert.ToString(idr["CNTRSEALNO"]);
                    if (idr["SENDTIME"] != DBNull.Value) model.SENDTIME = Convert.ToDateTime(idr["SENDTIME"]).ToString("yyyy-MM-dd");
                    model.STATUS = Convert.ToString(idr["STATUS"]);
                    model.YARD = Convert.ToString(idr["YARD"]);
                    model.CHANGERESON = Convert.ToString(idr["CHANGERESON"]);


                    model.FORWARDER = Convert.ToString(idr["FORWARDER"]);
                    model.CARRIER = Convert.ToString(idr["CARRIER"]);
                    model.DCARRIER = Convert.ToString(idr["DCARRIER"]);
                    model.CORPID = Convert.ToString(idr["CORPID"]);
                    model.CNTRNO = Convert.ToString(idr["CNTRNO"]);
                    model.REMARKS = Convert.ToString(idr["REMARKS"]);

                    // CTNNUM is only assigned when the column is non-NULL.
                    if (idr["CTNNUM"] != DBNull.Value) model.CTNNUM = Convert.ToInt32(idr["CTNNUM"]);


                    model.ARVESSEL = Convert.ToString(idr["ARVESSEL"]);
                    model.ARVOYNO = Convert.ToString(idr["ARVOYNO"]);
                    model.ARSHIPIMO = Convert.ToString(idr["ARSHIPIMO"]);
                    model.ARSHIPSERVICENO = Convert.ToString(idr["ARSHIPSERVICENO"]);
                    #endregion

                    list.Add(model);
                }
                // Closes the reader before the using block disposes it.
                idr.Close();
            }
            return list;
        }
           #region 箱子

        /// <summary>
        /// EDI子表箱子
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        public static List<MsOpSeaeEdiCtn> GetBodyList(string strCondition)
        {
            // The fixed column list below is the contract with SetBodyData; GetCtnSum repeats the
            // same names so that one filler serves both queries.
            StringBuilder strSql = new StringBuilder();
            // ISNULL turns a missing CTNCODE into 1. This keeps NULL codes in the same sort
            // position as code 1 and gives the model "1" instead of an empty string.
            strSql.Append("SELECT [CTN_ID],[MFNO],isnull(CTNCODE,1) as [CTNCODE],[SIZE],[CTN],[CTNNUM],[TEU],[CTNALL],[CNTRNO],[SEALNO],[PKGS],[KGS],");
            strSql.Append("[CBM],[KINDPKGS],[DESCRIPTION],[MARKS],[PO],[SKU],[SKUDESCRIP],[DUNNO],[HTS],[CTOFORIGIN],[GOODVALUE],[CTNOWNER] from op_seae_edi_ctn");
            // strCondition must not be null, because Trim is called on it. An empty or
            // whitespace-only condition adds no WHERE clause, so every container row in the table
            // is returned. Any other text is appended as-is after "where".
            if (strCondition.Trim() != string.Empty)
            {
                strSql.Append(" where " + strCondition);
            }
            // Sorting by MFNO keeps all containers of one manifest together, then by code and
            // container type inside it.
            strSql.Append(" order by MFNO,CTNCODE,CTNALL");

            return SetBodyData(strSql);
        }


        /// <summary>
        /// 装柜汇总
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        public static List<MsOpSeaeEdiCtn> GetCtnSum(string strCondition)
        {
            // The summary reuses the container model, so every column SetBodyData reads is
            // present, mostly as an empty string or 0.
            StringBuilder strSql = new StringBuilder();
            // CTNNUM is summed per CTNALL and the other numeric columns are constant 0. For
            // example, three rows of one CTNALL with CTNNUM 2, 1 and 1 give a single row with
            // CTNNUM 4 and TEU 0.
            strSql.Append("SELECT '' CTN_ID,'' MFNO,'' CTNCODE,'' SIZE,'' CTN,sum(CTNNUM) as CTNNUM,0 TEU,[CTNALL],'' CNTRNO,'' SEALNO,0 PKGS,0 KGS,");
            strSql.Append("0 CBM,'' KINDPKGS,'' DESCRIPTION,'' MARKS,'' PO,'' SKU,'' SKUDESCRIP,'' DUNNO,'' HTS,'' CTOFORIGIN,0 GOODVALUE,'' CTNOWNER from op_seae_edi_ctn");
            if (strCondition.Trim() != string.Empty)
            {
                strSql.Append(" where " + strCondition);
            }
            // Grouping on CTNALL alone gives one row per container type across all manifests
            // matched by the condition. No ORDER BY is added, so the order of the groups is left
            // to the database.
            strSql.Append(" GROUP BY CTNALL");

            return SetBodyData(strSql);
        }

        /// <summary>
        /// 填充子表数据
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<MsOpSeaeEdiCtn> SetBodyData(StringBuilder strSql)
        {
            List<MsOpSeaeEdiCtn> list = new List<MsOpSeaeEdiCtn>();
            // A new Database is created from the default configured connection on every call.
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader idr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (idr.Read())
                {
                    MsOpSeaeEdiCtn model = new MsOpSeaeEdiCtn();

                    #region Model

                    model.CTN_ID = Convert.ToString(idr["CTN_ID"]);
                    model.MFNO = Convert.ToString(idr["MFNO"]);
                    model.CTNCODE = Convert.ToString(idr["CTNCODE"]);
                    model.SIZE = Convert.ToString(idr["SIZE"]);
                    model.CTN = Convert.ToString(idr["CTN"]);
                    // CTNNUM and TEU are converted without a DBNull test, so both columns must be
                    // non-NULL in every row. Convert.ToInt32 throws on DBNull.
                    model.CTNNUM = Convert.ToInt32(idr["CTNNUM"]);
                    model.TEU = Convert.ToInt32(idr["TEU"]);
                    // CTNALL is the grouping key that GetCtnSum returns, so here it comes through
                    // as the real value.
                    model.CTNALL = Convert.ToString(idr["CTNALL"]);
                    model.CNTRNO = Convert.ToString(idr["CNTRNO"]);
                    model.SEALNO = Convert.ToString(idr["SEALNO"]);
                    if (idr["PKGS"] != DBNull.Value) model.PKGS = Convert.ToInt32(idr["PKGS"]);
                    if (idr["KGS"] != DBNull.Value) model.KGS = Convert.ToDecimal(idr["KGS"]);
                    if (idr["CBM"] != DBNull.Value) model.CBM = Convert.ToDecimal(idr["CBM"]);
                    model.KINDPKGS = Convert.ToString(idr["KINDPKGS"]);
                    // GOODVALUE is only set when non-NULL. In the summary query it is always the
                    // constant 0.
                    if (idr["GOODVALUE"] != DBNull.Value) model.GOODVALUE = Convert.ToDecimal(idr["GOODVALUE"]);
                    model.DESCRIPTION = Convert.ToString(idr["DESCRIPTION"]);
                    model.MARKS = Convert.ToString(idr["MARKS"]);
                    model.PO = Convert.ToString(idr["PO"]);
                    model.SKU = Convert.ToString(idr["SKU"]);
                    model.SKUDESCRIP = Convert.ToString(idr["SKUDESCRIP"]);
                    model.DUNNO = Convert.ToString(idr["DUNNO"]);
                    model.HTS = Convert.ToString(idr["HTS"]);
                    model.CTOFORIGIN = Convert.ToString(idr["CTOFORIGIN"]);
                    model.CTNOWNER = Convert.ToString(idr["CTNOWNER"]);

                    #endregion

                    list.Add(model);
                }
                idr.Close();
            }
            return list;
        }
        #endregion


        #region 明细
        /// <summary>
        /// EDI件数明细
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        public static List<MsOpSeaeEdiCtnDetail> GetCargoList(string strCondition)
        {
            // Builds the cargo-detail query. The same empty-condition and non-null rules as
            // GetBodyList apply to strCondition.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT [GID],[CTN_ID],[MFNO],[PKGS],[KGS],");
            // The correlated subquery takes the container number from the container table row with
            // the same CTN_ID. No match yields NULL, which the filler turns into an empty string.
            // In SQL Server, more than one match makes the whole query fail.
            strSql.Append("[CBM],[KINDPKGS],[DUNNO],[HTS],[GOODVALUE],(SELECT CNTRNO from op_seae_edi_ctn where CTN_ID=op_seae_edi_ctndetail.CTN_ID) AS CNTRNO from op_seae_edi_ctndetail ");
            if (strCondition.Trim() != string.Empty)
            {
                strSql.Append(" where " + strCondition);
            }
            // Detail lines come out grouped by manifest, then by container id.
            strSql.Append(" order by MFNO,CTN_ID");

            return SetCargoData(strSql);
        }

        /// <summary>
        /// 填充明细子表数据
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<MsOpSeaeEdiCtnDetail> SetCargoData(StringBuilder strSql)
        {
            List<MsOpSeaeEdiCtnDetail> list = new List<MsOpSeaeEdiCtnDetail>();
            // Like SetBodyData, this opens its own Database and does not share one with the
            // caller.
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader idr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (idr.Read())
                {
                    MsOpSeaeEdiCtnDetail model = new MsOpSeaeEdiCtnDetail();

                    #region Model
                    model.GID = Convert.ToString(idr["GID"]);
                    model.CTN_ID = Convert.ToString(idr["CTN_ID"]);
                    model.MFNO = Convert.ToString(idr["MFNO"]);
                    // The numeric columns keep their defaults when NULL, as in the container
                    // filler.
                    if (idr["PKGS"] != DBNull.Value) model.PKGS = Convert.ToInt32(idr["PKGS"]);
                    if (idr["KGS"] != DBNull.Value) model.KGS = Convert.ToDecimal(idr["KGS"]);
                    if (idr["CBM"] != DBNull.Value) model.CBM = Convert.ToDecimal(idr["CBM"]);
                    model.KINDPKGS = Convert.ToString(idr["KINDPKGS"]);
                    if (idr["GOODVALUE"] != DBNull.Value) model.GOODVALUE = Convert.ToDecimal(idr["GOODVALUE"]);
                    model.DUNNO = Convert.ToString(idr["DUNNO"]);
                    model.HTS = Convert.ToString(idr["HTS"]);
                    // CNTRNO is not a column of the detail table; it is the value looked up by the
                    // subquery in GetCargoList, so this filler only works with that query.
                    model.CNTRNO = Convert.ToString(idr["CNTRNO"]);
                    #endregion

                    list.Add(model);
                }
                idr.Close();
            }
            return list;
        }
        #endregion
    }
}
