/*
 * Reads sea-export EDI records from the OP_SEAE_EDI table and maps each row into an MsOpSeaeEdi
 * model. GetDataList and GetDataListStr build the same SELECT, add the range condition from
 * GetRangDAStr to the caller's WHERE text, and append an ORDER BY; the first runs the query and
 * the second only returns its SQL text. GetData builds the same column list without the range
 * condition and returns a single record. Every query that runs passes through SetData, which reads
 * columns by name, so the SELECT lists and SetData's reads must change together.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using CalbeRo.MvcShipping.Models.MsOpSeaeEdi;
using CalbeRo.Areas.CommMng.Models;

namespace CalbeRo.MvcShipping.DAL.MsOpSeaeEdiDAL
{
    public partial class MsOpSeaeEdiDAL
    {
        #region 根据条件获取数据 
        /// <summary>
        /// Returns every matching record, already restricted by the range condition for the given
        /// user and company, and sorted. The caller's strCondition is raw SQL WHERE text without
        /// the word "where", and it is pasted into the statement as given.
        /// </summary>
        public static List<MsOpSeaeEdi> GetDataList(string strCondition, string userid, string usercode, string companyid, string sort = null)
        {
            // The "index" key and the user and company values decide the range filter. An empty
            // result adds no filter, so the caller's condition alone applies.
            string sqlCondition = GetRangDAStr("index", userid, usercode, companyid);
            if (!string.IsNullOrEmpty(sqlCondition))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    // Both conditions are joined with a bare "and". For example, caller text A and
                    // range text R become "A and R". The caller's text is not wrapped in
                    // parentheses, so any grouping it needs must already be inside it.
                    strCondition = strCondition + " and " + sqlCondition;
                }
                else
                {
                    // With no caller condition, the range condition alone becomes the WHERE
                    // clause.
                    strCondition = sqlCondition;
                }
            }
            StringBuilder str = new StringBuilder();
            // SetData reads each of these columns by name. A column dropped here makes that read
            // fail at run time, and a column added here stays unused until SetData also reads it.
            // The same list is repeated in GetDataListStr and GetData.
            str.Append("SELECT [MFNO],[BSNO],[MASTERNO],[EDITYPE],[EDISTATUS],[INPUTBY],[INPUTDATE],[CUSTNO],[MBLNO],[HBLNO],[SHIPPERNAME]");
            str.Append(",[SHIPPERADDR1],[SHIPPERADDR2],[SHIPPERADDR3],[SHIPPERCITY],[SHIPPERPROVINCE],[SHIPPERPOSTCODE],[SHIPPERCOUNTRY]");
            str.Append(",[SHIPPERATTN],[SHIPPERTEL],[CONSIGNEENAME],[CONSIGNEEADDR1],[CONSIGNEEADDR2],[CONSIGNEEADDR3] ,[CONSIGNEECITY]");
            str.Append(",[CONSIGNEEPROVINCE],[CONSIGNEEPOSTCODE],[CONSIGNEECOUNTRY],[CONSIGNEEATTN],[CONSIGNEETEL],[NOTIFYPARTYNAME]");
            str.Append(",[NOTIFYPARTYADDR1] ,[NOTIFYPARTYADDR2],[NOTIFYPARTYADDR3],[NOTIFYPARTYCITY],[NOTIFYPARTYPROVINCE],[NOTIFYPARTYPOSTCODE]");
            str.Append(",[NOTIFYPARTYCOUNTRY],[NOTIFYPARTYATTN],[NOTIFYPARTYTEL],[NOTIFYPARTY2NAME],[NOTIFYPARTY2ADDR1],[NOTIFYPARTY2ADDR2]");
            str.Append(",[NOTIFYPARTY2ADDR3],[NOTIFYPARTY2CITY],[NOTIFYPARTY2PROVINCE],[NOTIFYPARTY2POSTCODE],[NOTIFYPARTY2COUNTRY]");
            str.Append(",[NOTIFYPARTY2ATTN],[NOTIFYPARTY2TEL],[SHIPPER],[CONSIGNEE],[NOTIFYPARTY],[VESSEL],[VOYNO],[ETD],[PORTLOADID]");
            str.Append(",[PORTLOAD],[PORTDISCHARGEID],[PORTDISCHARGE],[PLACEDELIVERYID],[PLACEDELIVERY],[DESTINATIONID],[DESTINATION]");
            str.Append(",[SERVICE],[MARKS],[DESCRIPTION],[PKGS],[KINDPKGS],[KGS],[CBM],[CARGOID],[DCLASS],[DUNNO],[REEFERF],[TEMPID]");
            str.Append(",[TEMPSET],[TEMPMAX],[TEMPMIN],[FREIGHTAGMNO],[HUMIDITY],[SHIPIMO],[CARRIERID],[ORDERNO],[FILEROLE],[PACKINGTYPE]");
            str.Append(",[SHIPSERVICENO],[TRANSTYPE],[FILETYPE],[ISLASTHBL],[ETA],[BLFRT],[ISSUEPLACE],[ETDTIME],[AGENTID],[CNTRSEALNO]");
            str.Append(",[SENDTIME],[STATUS],[YARD],[CHANGERESON],[FORWARDER],[CARRIER],[REMARKS],[CNTRNO],[CTNNUM],[CORPID],DPAGE,DLABEL,LINKMAN,ISSAMECONSIGNEE");
            // The table is aliased B, so condition text from the caller or from GetRangDAStr can
            // qualify columns as B.column.
            str.Append(",[DCARRIER],[ARVESSEL],[ARVOYNO],[ARSHIPIMO],[ARSHIPSERVICENO] from OP_SEAE_EDI B");
            // The WHERE clause is added only when the merged condition is non-empty. Otherwise
            // every row in the table is returned.
            if (!string.IsNullOrEmpty(strCondition))
            {
                str.Append(" where " + strCondition);
            }
            // Converting the sort argument is left to DatasetSort. When the result is null or
            // empty, the query falls back to the default order below.
            string sortstr = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortstr))
            {
                str.Append(" order by " + sortstr);
            }
            else
            {
                // The default order puts the most recently entered records first.
                str.Append(" order by INPUTDATE desc");
            }
            // Runs the assembled text and returns the mapped list, which is empty when no row
            // matches.
            return SetData(str);
        }

        /// <summary>
        /// Builds the same SQL as GetDataList but returns the text without running it, so callers
        /// can run or wrap it themselves. The two methods must stay identical for both paths to see
        /// the same rows in the same order.
        /// </summary>
        public static string GetDataListStr(string strCondition, string userid, string usercode, string companyid, string sort = null)
        {
            // The same range merge as GetDataList, following the same empty-string rules.
            string sqlCondition = GetRangDAStr("index", userid, usercode, companyid);
            if (!string.IsNullOrEmpty(sqlCondition))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    strCondition = strCondition + " and " + sqlCondition;
                }
                else
                {
                    strCondition = sqlCondition;
                }
            }
            StringBuilder str = new StringBuilder();
            str.Append("SELECT [MFNO],[BSNO],[MASTERNO],[EDITYPE],[EDISTATUS],[INPUTBY],[INPUTDATE],[CUSTNO],[MBLNO],[HBLNO],[SHIPPERNAME]");
            str.Append(",[SHIPPERADDR1],[SHIPPERADDR2],[SHIPPERADDR3],[SHIPPERCITY],[SHIPPERPROVINCE],[SHIPPERPOSTCODE],[SHIPPERCOUNTRY]");
            str.Append(",[SHIPPERATTN],[SHIPPERTEL],[CONSIGNEENAME],[CONSIGNEEADDR1],[CONSIGNEEADDR2],[CONSIGNEEADDR3] ,[CONSIGNEECITY]");
            str.Append(",[CONSIGNEEPROVINCE],[CONSIGNEEPOSTCODE],[CONSIGNEECOUNTRY],[CONSIGNEEATTN],[CONSIGNEETEL],[NOTIFYPARTYNAME]");
            str.Append(",[NOTIFYPARTYADDR1] ,[NOTIFYPARTYADDR2],[NOTIFYPARTYADDR3],[NOTIFYPARTYCITY],[NOTIFYPARTYPROVINCE],[NOTIFYPARTYPOSTCODE]");
            str.Append(",[NOTIFYPARTYCOUNTRY],[NOTIFYPARTYATTN],[NOTIFYPARTYTEL],[NOTIFYPARTY2NAME],[NOTIFYPARTY2ADDR1],[NOTIFYPARTY2ADDR2]");
            str.Append(",[NOTIFYPARTY2ADDR3],[NOTIFYPARTY2CITY],[NOTIFYPARTY2PROVINCE],[NOTIFYPARTY2POSTCODE],[NOTIFYPARTY2COUNTRY]");
            str.Append(",[NOTIFYPARTY2ATTN],[NOTIFYPARTY2TEL],[SHIPPER],[CONSIGNEE],[NOTIFYPARTY],[VESSEL],[VOYNO],[ETD],[PORTLOADID]");
            str.Append(",[PORTLOAD],[PORTDISCHARGEID],[PORTDISCHARGE],[PLACEDELIVERYID],[PLACEDELIVERY],[DESTINATIONID],[DESTINATION]");
            str.Append(",[SERVICE],[MARKS],[DESCRIPTION],[PKGS],[KINDPKGS],[KGS],[CBM],[CARGOID],[DCLASS],[DUNNO],[REEFERF],[TEMPID]");
            str.Append(",[TEMPSET],[TEMPMAX],[TEMPMIN],[FREIGHTAGMNO],[HUMIDITY],[SHIPIMO],[CARRIERID],[ORDERNO],[FILEROLE],[PACKINGTYPE]");
            str.Append(",[SHIPSERVICENO],[TRANSTYPE],[FILETYPE],[ISLASTHBL],[ETA],[BLFRT],[ISSUEPLACE],[ETDTIME],[AGENTID],[CNTRSEALNO]");
            str.Append(",[SENDTIME],[STATUS],[YARD],[CHANGERESON],[FORWARDER],[CARRIER],[REMARKS],[CNTRNO],[CTNNUM],[CORPID],DPAGE,DLABEL,LINKMAN,ISSAMECONSIGNEE");
            str.Append(",[DCARRIER],[ARVESSEL],[ARVOYNO],[ARSHIPIMO],[ARSHIPSERVICENO] from OP_SEAE_EDI B");
            if (!string.IsNullOrEmpty(strCondition))
            {
                str.Append(" where " + strCondition);
            }
            string sortstr = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortstr))
            {
                str.Append(" order by " + sortstr);
            }
            else
            {
                str.Append(" order by INPUTDATE desc");
            }
            // Only the statement text is returned, and no database call is made here.
            return str.ToString();
        }
        /// <summary>
        /// Returns one record for a raw WHERE condition. Unlike GetDataList, no range condition is
        /// added, so the caller's text alone decides which rows qualify.
        /// </summary>
        public static MsOpSeaeEdi GetData(string condition)
        {
            StringBuilder string_sql = new StringBuilder();
            string_sql.Append("SELECT [MFNO],[BSNO],[MASTERNO],[EDITYPE],[EDISTATUS],[INPUTBY],[INPUTDATE],[CUSTNO],[MBLNO],[HBLNO],[SHIPPERNAME]");
            string_sql.Append(",[SHIPPERADDR1],[SHIPPERADDR2],[SHIPPERADDR3],[SHIPPERCITY],[SHIPPERPROVINCE],[SHIPPERPOSTCODE],[SHIPPERCOUNTRY]");
            string_sql.Append(",[SHIPPERATTN],[SHIPPERTEL],[CONSIGNEENAME],[CONSIGNEEADDR1],[CONSIGNEEADDR2],[CONSIGNEEADDR3] ,[CONSIGNEECITY]");
            string_sql.Append(",[CONSIGNEEPROVINCE],[CONSIGNEEPOSTCODE],[CONSIGNEECOUNTRY],[CONSIGNEEATTN],[CONSIGNEETEL],[NOTIFYPARTYNAME]");
            string_sql.Append(",[NOTIFYPARTYADDR1] ,[NOTIFYPARTYADDR2],[NOTIFYPARTYADDR3],[NOTIFYPARTYCITY],[NOTIFYPARTYPROVINCE],[NOTIFYPARTYPOSTCODE]");
            string_sql.Append(",[NOTIFYPARTYCOUNTRY],[NOTIFYPARTYATTN],[NOTIFYPARTYTEL],[NOTIFYPARTY2NAME],[NOTIFYPARTY2ADDR1],[NOTIFYPARTY2ADDR2]");
            string_sql.Append(",[NOTIFYPARTY2ADDR3],[NOTIFYPARTY2CITY],[NOTIFYPARTY2PROVINCE],[NOTIFYPARTY2POSTCODE],[NOTIFYPARTY2COUNTRY]");
            string_sql.Append(",[NOTIFYPARTY2ATTN],[NOTIFYPARTY2TEL],[SHIPPER],[CONSIGNEE],[NOTIFYPARTY],[VESSEL],[VOYNO],[ETD],[PORTLOADID]");
            string_sql.Append(",[PORTLOAD],[PORTDISCHARGEID],[PORTDISCHARGE],[PLACEDELIVERYID],[PLACEDELIVERY],[DESTINATIONID],[DESTINATION]");
            string_sql.Append(",[SERVICE],[MARKS],[DESCRIPTION],[PKGS],[KINDPKGS],[KGS],[CBM],[CARGOID],[DCLASS],[DUNNO],[REEFERF],[TEMPID]");
            string_sql.Append(",[TEMPSET],[TEMPMAX],[TEMPMIN],[FREIGHTAGMNO],[HUMIDITY],[SHIPIMO],[CARRIERID],[ORDERNO],[FILEROLE],[PACKINGTYPE]");
            string_sql.Append(",[SHIPSERVICENO],[TRANSTYPE],[FILETYPE],[ISLASTHBL],[ETA],[BLFRT],[ISSUEPLACE],[ETDTIME],[AGENTID],[CNTRSEALNO]");
            string_sql.Append(",[SENDTIME],[STATUS],[YARD],[CHANGERESON],[FORWARDER],[CARRIER],[REMARKS],[CNTRNO],[CTNNUM],[CORPID],DPAGE,DLABEL,LINKMAN,ISSAMECONSIGNEE");
            string_sql.Append(",[DCARRIER],[ARVESSEL],[ARVOYNO],[ARSHIPIMO],[ARSHIPSERVICENO] from OP_SEAE_EDI B");
            // With an empty condition the SELECT covers the whole table, and only the first row
            // read is kept.
            if (!string.IsNullOrEmpty(condition))
            {
                string_sql.Append(" where  " + condition);
            }
            // The statement has no ORDER BY, so when several rows match, which one comes first is
            // left to the database.
            List<MsOpSeaeEdi> list = SetData(string_sql);
            // The result is never null. When nothing matches, the caller gets a new, unfilled
            // MsOpSeaeEdi, so it must check a key field such as MFNO to tell "not found" apart
            // from a real row.
            if (list.Count > 0)
                return list[0];
            else
                return new MsOpSeaeEdi();
        }


        /// <summary>
        /// 根据查询语句得到对象
        /// </summary>
        private static List<MsOpSeaeEdi> SetData(StringBuilder strSql)
        {
            // A fresh list per call, which stays empty if the reader yields no rows.
            List<MsOpSeaeEdi> DataList = new List<MsOpSeaeEdi>();
            // CreateDatabase with no name uses the default database set in the Enterprise Library
            // configuration.
            Database dd = DatabaseFactory.CreateDatabase();
            // The using block disposes the reader even if a column read or a conversion throws
            // partway through a row.
            using (IDataReader rdr = dd.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (rdr.Read())
                {
                    MsOpSeaeEdi _obj = new MsOpSeaeEdi();
                    // Convert.ToString turns a DBNull column into an empty string, so string
                    // fields come back as "" rather than null for NULL values.
                    _obj.MFNO = Convert.ToString(rdr["MFNO"]);
                    _obj.BSNO = Convert.ToString(rdr["BSNO"]);
                    _obj.MASTERNO = Convert.ToString(rdr["MASTERNO"]);
                    _obj.EDITYPE = Convert.ToString(rdr["EDITYPE"]);
                    _obj.EDISTATUS = Convert.ToString(rdr["EDISTATUS"]);
                    _obj.INPUTBY = Convert.ToString(rdr["INPUTBY"]);
                    // INPUTDATE is converted with Convert.ToString, so its text follows the
                    // current culture's date format, not the fixed formats used for ETD, ETA and
                    // SENDTIME.
                    _obj.INPUTDATE = Convert.ToString(rdr["INPUTDATE"]);
                    _obj.CUSTNO = Convert.ToString(rdr["CUSTNO"]);
                    _obj.MBLNO = Convert.ToString(rdr["MBLNO"]);
                    _obj.HBLNO = Convert.ToString(rdr["HBLNO"]);
                    _obj.SHIPPERNAME = Convert.ToString(rdr["SHIPPERNAME"]);
                    _obj.SHIPPERADDR1 = Convert.ToString(rdr["SHIPPERADDR1"]);
                    _obj.SHIPPERADDR2 = Convert.ToString(rdr["SHIPPERADDR2"]);
                    _obj.SHIPPERADDR3 = Convert.ToString(rdr["SHIPPERADDR3"]);
                    _obj.SHIPPERCITY = Convert.ToString(rdr["SHIPPERCITY"]);
                    _obj.SHIPPERPROVINCE = Convert.ToString(rdr["SHIPPERPROVINCE"]);
                    _obj.SHIPPERPOSTCODE = Convert.ToString(rdr["SHIPPERPOSTCODE"]);
                    _obj.SHIPPERCOUNTRY = Convert.ToString(rdr["SHIPPERCOUNTRY"]);
                    _obj.SHIPPERATTN = Convert.ToString(rdr["SHIPPERATTN"]);
                    _obj.SHIPPERTEL = Convert.ToString(rdr["SHIPPERTEL"]);
                    _obj.CONSIGNEENAME = Convert.ToString(rdr["CONSIGNEENAME"]);
                    _obj.CONSIGNEEADDR1 = Convert.ToString(rdr["CONSIGNEEADDR1"]);
                    _obj.CONSIGNEEADDR2 = Convert.ToString(rdr["CONSIGNEEADDR2"]);
                    _obj.CONSIGNEEADDR3 = Convert.ToString(rdr["CONSIGNEEADDR3"]);
                    _obj.CONSIGNEECITY = Convert.ToString(rdr["CONSIGNEECITY"]);
                    _obj.CONSIGNEEPROVINCE = Convert.ToString(rdr["CONSIGNEEPROVINCE"]);
                    _obj.CONSIGNEEPOSTCODE = Convert.ToString(rdr["CONSIGNEEPOSTCODE"]);
                    _obj.CONSIGNEECOUNTRY = Convert.ToString(rdr["CONSIGNEECOUNTRY"]);
                    _obj.CONSIGNEEATTN = Convert.ToString(rdr["CONSIGNEEATTN"]);
                    _obj.CONSIGNEETEL = Convert.ToString(rdr["CONSIGNEETEL"]);
                    // Non-string columns are read only when they are not DBNull, because
                    // Convert.ToBoolean and similar calls would throw on DBNull. A NULL column
                    // leaves the property at the model's default.
                    if (rdr["ISSAMECONSIGNEE"] != DBNull.Value) _obj.ISSAMECONSIGNEE = Convert.ToBoolean(rdr["ISSAMECONSIGNEE"]);
                    _obj.NOTIFYPARTYNAME = Convert.ToString(rdr["NOTIFYPARTYNAME"]);
                    _obj.NOTIFYPARTYADDR1 = Convert.ToString(rdr["NOTIFYPARTYADDR1"]);
                    _obj.NOTIFYPARTYADDR2 = Convert.ToString(rdr["NOTIFYPARTYADDR2"]);
                    _obj.NOTIFYPARTYADDR3 = Convert.ToString(rdr["NOTIFYPARTYADDR3"]);
                    _obj.NOTIFYPARTYCITY = Convert.ToString(rdr["NOTIFYPARTYCITY"]);
                    _obj.NOTIFYPARTYPROVINCE = Convert.ToString(rdr["NOTIFYPARTYPROVINCE"]);
                    _obj.NOTIFYPARTYPOSTCODE = Convert.ToString(rdr["NOTIFYPARTYPOSTCODE"]);
                    _obj.NOTIFYPARTYCOUNTRY = Convert.ToString(rdr["NOTIFYPARTYCOUNTRY"]);
                    _obj.NOTIFYPARTYATTN = Convert.ToString(rdr["NOTIFYPARTYATTN"]);
                    _obj.NOTIFYPARTYTEL = Convert.ToString(rdr["NOTIFYPARTYTEL"]);
                    _obj.NOTIFYPARTY2NAME = Convert.ToString(rdr["NOTIFYPARTY2NAME"]);
                    _obj.NOTIFYPARTY2ADDR1 = Convert.ToString(rdr["NOTIFYPARTY2ADDR1"]);
                    _obj.NOTIFYPARTY2ADDR2 = Convert.ToString(rdr["NOTIFYPARTY2ADDR2"]);
                    _obj.NOTIFYPARTY2ADDR3 = Convert.ToString(rdr["NOTIFYPARTY2ADDR3"]);
                    _obj.NOTIFYPARTY2CITY = Convert.ToString(rdr["NOTIFYPARTY2CITY"]);
                    _obj.NOTIFYPARTY2PROVINCE = Convert.ToString(rdr["NOTIFYPARTY2PROVINCE"]);
                    _obj.NOTIFYPARTY2POSTCODE = Convert.ToString(rdr["NOTIFYPARTY2POSTCODE"]);
                    _obj.NOTIFYPARTY2COUNTRY = Convert.ToString(rdr["NOTIFYPARTY2COUNTRY"]);
                    _obj.NOTIFYPARTY2ATTN = Convert.ToString(rdr["NOTIFYPARTY2ATTN"]);
                    _obj.NOTIFYPARTY2TEL = Convert.ToString(rdr["NOTIFYPARTY2TEL"]);
                    _obj.SHIPPER = Convert.ToString(rdr["SHIPPER"]);
                    _obj.CONSIGNEE = Convert.ToString(rdr["CONSIGNEE"]);
                    _obj.NOTIFYPARTY = Convert.ToString(rdr["NOTIFYPARTY"]);
                    _obj.VESSEL = Convert.ToString(rdr["VESSEL"]);
                    _obj.VOYNO = Convert.ToString(rdr["VOYNO"]);
                    // The ETD format depends on the row's EDITYPE. "CN" rows get a date only, such
                    // as 2020-03-05, and all other types keep the time as well, such as 2020-03-05
                    // 14:30:00. A NULL ETD leaves the property unset in either branch.
                    if (Convert.ToString(rdr["EDITYPE"]) == "CN")
                    {
                        if (rdr["ETD"] != DBNull.Value) _obj.ETD = Convert.ToDateTime(rdr["ETD"]).ToString("yyyy-MM-dd");
                    }
                    else
                    {
                        if (rdr["ETD"] != DBNull.Value) _obj.ETD = Convert.ToDateTime(rdr["ETD"]).ToString("yyyy-MM-dd HH:mm:ss");
                    }
                    _obj.PORTLOADID = Convert.ToString(rdr["PORTLOADID"]);
                    _obj.PORTLOAD = Convert.ToString(rdr["PORTLOAD"]);
                    _obj.PORTDISCHARGEID = Convert.ToString(rdr["PORTDISCHARGEID"]);
                    _obj.PORTDISCHARGE = Convert.ToString(rdr["PORTDISCHARGE"]);
                    _obj.PLACEDELIVERYID = Convert.ToString(rdr["PLACEDELIVERYID"]);
                    _obj.PLACEDELIVERY = Convert.ToString(rdr["PLACEDELIVERY"]);
                    _obj.DESTINATIONID = Convert.ToString(rdr["DESTINATIONID"]);
                    _obj.DESTINATION = Convert.ToString(rdr["DESTINATION"]);
                    _obj.SERVICE = Convert.ToString(rdr["SERVICE"]);
                    _obj.MARKS = Convert.ToString(rdr["MARKS"]);
                    _obj.DESCRIPTION = Convert.ToString(rdr["DESCRIPTION"]);
                    // PKGS and CTNNUM go through Convert.ToInt32, and KGS and CBM through
                    // Convert.ToDecimal. A stored value that these cannot convert raises an
                    // exception, and the using block then closes the reader.
                    if (rdr["PKGS"] != DBNull.Value) _obj.PKGS = Convert.ToInt32(rdr["PKGS"]);
                    _obj.KINDPKGS = Convert.ToString(rdr["KINDPKGS"]);
                    if (rdr["KGS"] != DBNull.Value) _obj.KGS = Convert.ToDecimal(rdr["KGS"]);
                    if (rdr["CBM"] != DBNull.Value) _obj.CBM = Convert.ToDecimal(rdr["CBM"]);
                    _obj.CARGOID = Convert.ToString(rdr["CARGOID"]);
                    _obj.DCLASS = Convert.ToString(rdr["DCLASS"]);
                    _obj.DUNNO = Convert.ToString(rdr["DUNNO"]);
                    _obj.DPAGE = Convert.ToString(rdr["DPAGE"]);
                    _obj.DLABEL = Convert.ToString(rdr["DLABEL"]);
                    _obj.LINKMAN = Convert.ToString(rdr["LINKMAN"]);
                    _obj.REEFERF = Convert.ToString(rdr["REEFERF"]);
                    _obj.TEMPID = Convert.ToString(rdr["TEMPID"]);
                    _obj.TEMPSET = Convert.ToString(rdr["TEMPSET"]);
                    _obj.TEMPMAX = Convert.ToString(rdr["TEMPMAX"]);
                    _obj.TEMPMIN = Convert.ToString(rdr["TEMPMIN"]);
                    _obj.FREIGHTAGMNO = Convert.ToString(rdr["FREIGHTAGMNO"]);
                    _obj.HUMIDITY = Convert.ToString(rdr["HUMIDITY"]);
                    _obj.SHIPIMO = Convert.ToString(rdr["SHIPIMO"]);
                    _obj.CARRIERID = Convert.ToString(rdr["CARRIERID"]);
                    _obj.ORDERNO = Convert.ToString(rdr["ORDERNO"]);
                    _obj.FILEROLE = Convert.ToString(rdr["FILEROLE"]);
                    _obj.PACKINGTYPE = Convert.ToString(rdr["PACKINGTYPE"]);
                    _obj.SHIPSERVICENO = Convert.ToString(rdr["SHIPSERVICENO"]);
                    _obj.TRANSTYPE = Convert.ToString(rdr["TRANSTYPE"]);
                    _obj.FILETYPE = Convert.ToString(rdr["FILETYPE"]);
                    if (rdr["ISLASTHBL"] != DBNull.Value) _obj.ISLASTHBL = Convert.ToBoolean(rdr["ISLASTHBL"]);
                    // ETA and SENDTIME are always cut to yyyy-MM-dd, so any time-of-day part is
                    // dropped from the returned text.
                    if (rdr["ETA"] != DBNull.Value) _obj.ETA = Convert.ToDateTime(rdr["ETA"]).ToString("yyyy-MM-dd");
                    _obj.BLFRT = Convert.ToString(rdr["BLFRT"]);
                    _obj.ISSUEPLACE = Convert.ToString(rdr["ISSUEPLACE"]);
                    // ETDTIME is read as plain text, separately from the formatted ETD value.
                    _obj.ETDTIME = Convert.ToString(rdr["ETDTIME"]);
                    _obj.AGENTID = Convert.ToString(rdr["AGENTID"]);
                    _obj.CNTRSEALNO = Convert.ToString(rdr["CNTRSEALNO"]);
                    if (rdr["SENDTIME"] != DBNull.Value) _obj.SENDTIME = Convert.ToDateTime(rdr["SENDTIME"]).ToString("yyyy-MM-dd");
                    _obj.STATUS = Convert.ToString(rdr["STATUS"]);
                    _obj.YARD = Convert.ToString(rdr["YARD"]);
                    _obj.CHANGERESON = Convert.ToString(rdr["CHANGERESON"]);
                    _obj.FORWARDER = Convert.ToString(rdr["FORWARDER"]);
                    _obj.CARRIER = Convert.ToString(rdr["CARRIER"]);
                    _obj.DCARRIER = Convert.ToString(rdr["DCARRIER"]);
                    _obj.CORPID = Convert.ToString(rdr["CORPID"]);
                    _obj.CNTRNO = Convert.ToString(rdr["CNTRNO"]);
                    _obj.REMARKS = Convert.ToString(rdr["REMARKS"]);
                    if (rdr["CTNNUM"] != DBNull.Value) _obj.CTNNUM = Convert.ToInt32(rdr["CTNNUM"]);

                    // The AR-prefixed vessel, voyage, IMO and service-number fields are copied as
                    // plain strings, the same as their unprefixed counterparts.
                    _obj.ARVESSEL = Convert.ToString(rdr["ARVESSEL"]);
                    _obj.ARVOYNO = Convert.ToString(rdr["ARVOYNO"]);
                    _obj.ARSHIPIMO = Convert.ToString(rdr["ARSHIPIMO"]);
                    _obj.ARSHIPSERVICENO = Convert.ToString(rdr["ARSHIPSERVICENO"]);
                    // One object per row, added in the order the reader returns rows, so the ORDER
                    // BY from the caller's SQL carries through to the list.
                    DataList.Add(_obj);
                }
                rdr.Close();
            }
            // The list holds every row read. GetDataList returns it as is, and GetData keeps only
            // its first element.
            return DataList;
        }
        #endregion


    }
}
