/*
 * Reads sea-export support data from the Enterprise Library default database: AMS records, vessel
 * and customer EDI codes, a branch's sea-export defaults and EDI shipper details. Each lookup
 * builds its SQL, opens a reader and copies rows into model objects with Convert.ToString, so
 * database nulls come back as empty strings. The parameterised lookups bind a null argument as an
 * empty string. Those that return a single value give an empty string or a new empty model when
 * nothing matches. The shipper lookup tries the EDI code table first and falls back to the client
 * table, with both queries sharing one row mapper.
 */
using System;
using System.Text;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace CalbeRo.MvcShipping.DAL.MsOpSeaeDAL
{
    /// <summary>
    /// 海运出口特殊客户
    /// </summary>
    public partial class MsOpSeaeDAL
    {
        /// <summary>
        /// 对AMS数据赋值
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<Models.MsOpSeae.MsOpSeaeAms> SetAmsData(StringBuilder strSql)
        {
            // The caller passes fully built SQL text, which runs with no parameters, so any filter
            // values must already be in the string. Each returned row becomes one AMS model, and
            // no rows gives an empty list.
            List<Models.MsOpSeae.MsOpSeaeAms> cc = new List<Models.MsOpSeae.MsOpSeaeAms>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    Models.MsOpSeae.MsOpSeaeAms mp = new Models.MsOpSeae.MsOpSeaeAms();
                    mp.AMSNO = Convert.ToString(dr["AMSNO"]);
                    mp.BSNO= Convert.ToString(dr["BSNO"]);
                    // Stored party blocks encode line breaks as four backslash characters and
                    // apostrophes as '^', and this undoes both. For example, "ABC CO" followed by
                    // four backslashes and "NEW YORK" becomes two lines, and "O^NEIL" becomes
                    // "O'NEIL". The consignee and notify party get the same decoding, but the
                    // other text fields do not.
                    mp.AMSSHIPPER = Convert.ToString(dr["AMSSHIPPER"]).Replace("\\\\\\\\", "\n").Replace("^", "'");
                    mp.AMSCONSIGNEE = Convert.ToString(dr["AMSCONSIGNEE"]).Replace("\\\\\\\\", "\n").Replace("^", "'");
                    mp.AMSNOTIFYPARTY = Convert.ToString(dr["AMSNOTIFYPARTY"]).Replace("\\\\\\\\", "\n").Replace("^", "'");
                    mp.AMSCODE = Convert.ToString(dr["AMSCODE"]);
                    mp.ORDERREMARK = Convert.ToString(dr["ORDERREMARK"]);
                    mp.SIREMARK = Convert.ToString(dr["SIREMARK"]);
                    mp.USAAMS = Convert.ToString(dr["USAAMS"]);
                    mp.CANADAAMS = Convert.ToString(dr["CANADAAMS"]);
                    mp.CONTRACTORCODE = Convert.ToString(dr["CONTRACTORCODE"]);
                    mp.ORDERNO = Convert.ToString(dr["ORDERNO"]);
                    mp.BYCOUNTRY = Convert.ToString(dr["BYCOUNTRY"]);
                    mp.DECLARER = Convert.ToString(dr["DECLARER"]);
                    mp.SCACCODE = Convert.ToString(dr["SCACCODE"]);
                    mp.GOODSNCM = Convert.ToString(dr["GOODSNCM"]);
                    mp.ITNCODE = Convert.ToString(dr["ITNCODE"]);
                    mp.CONSIGNEEPOSTCODE = Convert.ToString(dr["CONSIGNEEPOSTCODE"]);
                    mp.NOTIFYPARTYPOSTCODE = Convert.ToString(dr["NOTIFYPARTYPOSTCODE"]);
                    mp.CONSIGNEETAXNO = Convert.ToString(dr["CONSIGNEETAXNO"]);
                    mp.NOTIFYPARTYTAXNO = Convert.ToString(dr["NOTIFYPARTYTAXNO"]);
                    mp.CONSIGNEECOUNTRY = Convert.ToString(dr["CONSIGNEECOUNTRY"]);
                    mp.NOTIFYPARTYCOUNTRY = Convert.ToString(dr["NOTIFYPARTYCOUNTRY"]);
                    mp.BSNOLIST = Convert.ToString(dr["BSNOLIST"]);
                    mp.DOORADDR = Convert.ToString(dr["DOORADDR"]);
                    mp.ATTN = Convert.ToString(dr["ATTN"]);
                    mp.ATTNTEL = Convert.ToString(dr["ATTNTEL"]);
                    mp.ATTNEMAIL = Convert.ToString(dr["ATTNEMAIL"]);
                    mp.ATTNADDR = Convert.ToString(dr["ATTNADDR"]);
                    // The weight is the only column checked for null, because Convert.ToDecimal
                    // throws on DBNull. When the column is null, the property keeps the value the
                    // model starts with.
                    if(dr["KINGTAREWEIGHT"]!=DBNull.Value) mp.KINGTAREWEIGHT = Convert.ToDecimal(dr["KINGTAREWEIGHT"]);
                    cc.Add(mp);
                }
                dr.Close();
            }
            return cc;
        }
        public static string GetVesselEdi(string Vessel)
        {
            // Starting from an empty string means a vessel name with no match returns "" rather
            // than null.
            string s = "";
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select EDICODE from code_vessel where Vessel=@Vessel");
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(strSql.ToString());
            db.AddInParameter(cmd, "@Vessel", DbType.String, Vessel ?? "");
            using (IDataReader dr = db.ExecuteReader(cmd))
            {
                // Each matching row overwrites s, so if several rows share the vessel name, the
                // EDICODE of the last row read is returned. That order is whatever the database
                // yields, since the query has no ORDER BY.
                while (dr.Read())
                {
                    string vesselCode = Convert.ToString(dr["EDICODE"]);
                    s = vesselCode;
                }
                dr.Close();
            }
            return s;
        }
        public static string GetCustEdi(string Cust)
        {
            // The customer is matched on its short name, and no match leaves the result as an
            // empty string.
            string s = "";
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select EDICODE from info_client WHERE SHORTNAME=@Cust");
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(strSql.ToString());
            db.AddInParameter(cmd, "@Cust", DbType.String, Cust ?? "");
            using (IDataReader dr = db.ExecuteReader(cmd))
            {
                // As in the vessel lookup, duplicate short names mean the last row read decides
                // the returned code.
                while (dr.Read())
                {
                    string custCode = Convert.ToString(dr["EDICODE"]);
                    s = custCode;
                }
                dr.Close();
            }
            if (s == null) s = "";
            return s;
        }
        /// <summary>
        /// 获取分公司海运出口默认设置
        /// </summary>
        /// <param name="companyid"></param>
        /// <returns></returns>
        public static Models.CompanyDef.CompanyDef GetCompanyDef(string companyid)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT GID,[CORPID],[PORTLOADID],[PORTLOAD],[BLFRT],[SERVICE],[KGS],[ISADVANCE],[ISCGOL],[AFRCARRIERID],[AFRAGENTID],[AFRETDTIME] from subcomp_seae_def");
            strSql.Append(" Where CORPID=@CORPID");
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(strSql.ToString());
            // A null company id is bound as an empty string, so the query runs and normally finds
            // no defaults instead of failing.
            db.AddInParameter(cmd, "@CORPID", DbType.String, companyid ?? "");
            List<Models.CompanyDef.CompanyDef> cc = new List<Models.CompanyDef.CompanyDef>();
            using (IDataReader dr = db.ExecuteReader(cmd))
            {
                while (dr.Read())
                {
                    Models.CompanyDef.CompanyDef mp = new Models.CompanyDef.CompanyDef();
                    mp.GID = Convert.ToString(dr["GID"]);
                    mp.CORPID = Convert.ToString(dr["CORPID"]);
                    mp.PORTLOADID = Convert.ToString(dr["PORTLOADID"]);
                    mp.PORTLOAD = Convert.ToString(dr["PORTLOAD"]);
                    mp.BLFRT = Convert.ToString(dr["BLFRT"]);
                    mp.AFRCARRIERID = Convert.ToString(dr["AFRCARRIERID"]);
                    mp.AFRAGENTID = Convert.ToString(dr["AFRAGENTID"]);
                    mp.AFRETDTIME = Convert.ToString(dr["AFRETDTIME"]);
                    cc.Add(mp);
                }
                dr.Close();
            }
            // Only the first matching row is used. With no row, a freshly built CompanyDef with
            // default property values is returned, so callers always receive an object.
            if (cc.Count > 0) return cc[0]; else return new Models.CompanyDef.CompanyDef();
        }
        public static Models.MsOpSeae.OpSeaeEdiShipper GetEdiShipper(string Cust)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT NAME,ADDR1,ADDR2,ADDR3,CITY,POSTCODE,COUNTRY,PROVINCE,ATTN,TEL");
            strSql.Append(" from code_edicode WHERE CUSTNAME=@Cust");
            // The customer's entry in the EDI code table takes priority over its client record.
            List<Models.MsOpSeae.OpSeaeEdiShipper> cc = SetShipperEdiData(strSql, Cust ?? "");
            if (cc.Count > 0) return cc[0]; else
            {
                StringBuilder strSql1 = new StringBuilder();
                // The fallback blanks the name, address lines and postcode, and aliases CHIEF as
                // ATTN. This makes its columns match the names the shared mapper reads, so only
                // city, country, province, contact and phone come from the client record.
                strSql1.Append("SELECT '' NAME,'' ADDR1,'' ADDR2,'' ADDR3,CITY,'' POSTCODE,COUNTRY,PROVINCE,CHIEF ATTN,TEL");
                strSql1.Append(" from info_client WHERE SHORTNAME=@Cust");
                List<Models.MsOpSeae.OpSeaeEdiShipper> cc1 = SetShipperEdiData(strSql1, Cust ?? "");
                if (cc1.Count > 0) return cc1[0]; else {
                    // When neither table has the customer, an empty shipper model is returned
                    // instead of null.
                    return new Models.MsOpSeae.OpSeaeEdiShipper();
                }
            }
        }

        private static List<Models.MsOpSeae.OpSeaeEdiShipper> SetShipperEdiData(StringBuilder strSql, string cust = null)
        {
            List<Models.MsOpSeae.OpSeaeEdiShipper> cc = new List<Models.MsOpSeae.OpSeaeEdiShipper>();
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(strSql.ToString());
            if (cust != null) db.AddInParameter(cmd, "@Cust", DbType.String, cust);
            using (IDataReader dr = db.ExecuteReader(cmd))
            {
                while (dr.Read())
                {
                    Models.MsOpSeae.OpSeaeEdiShipper mp = new Models.MsOpSeae.OpSeaeEdiShipper();
                    // Column NAME fills SHIPPERNAME and COUNTRY fills COUNTRYCODE. Any query
                    // passed in must supply exactly these ten column names, or reading the row
                    // fails.
                    mp.SHIPPERNAME = Convert.ToString(dr["NAME"]);
                    mp.ADDR1 = Convert.ToString(dr["ADDR1"]);
                    mp.ADDR2 = Convert.ToString(dr["ADDR2"]);
                    mp.ADDR3 = Convert.ToString(dr["ADDR3"]);
                    mp.CITY = Convert.ToString(dr["CITY"]);
                    mp.POSTCODE = Convert.ToString(dr["POSTCODE"]);
                    mp.COUNTRYCODE = Convert.ToString(dr["COUNTRY"]);
                    mp.PROVINCE = Convert.ToString(dr["PROVINCE"]);
                    mp.ATTN = Convert.ToString(dr["ATTN"]);
                    mp.TEL = Convert.ToString(dr["TEL"]);
                    cc.Add(mp);
                }
                dr.Close();
            }
            return cc;
        }
    }
}
