/*
 * Reads rows from cw_design_gl and cw_design_gl_item and never writes. GetDataList returns item
 * rows, each extended through correlated subqueries with the modifying user's display name and the
 * item's code and name from cw_item. SetData2 maps these rows, and they come back ordered by item
 * code. GetData returns one cw_design_gl row with the modifier's display name added, mapped by
 * SetData, or an empty MsCwDesignGl when nothing matches. Both queries start from where 1=1 and
 * append the optional caller condition after a plain and, so the condition must be a complete SQL
 * predicate over that table's columns.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using CalbeRo.MvcShipping.Models.MsCwDesignGl;
using HcUtility.Comm;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;

namespace CalbeRo.MvcShipping.DAL.MsCwDesignGlDAL
{
    public class MsCwDesignGlDAL
    {
        public static List<MsCwDesignGlItem> GetDataList(string strCondition, string companyid)
        {
            
            StringBuilder strSql = new StringBuilder(); 
            // Each lookup uses top 1, so it yields at most one value, or NULL when no user or item
            // matches. ITEMCODE and ITEMNAME are looked up separately against the same cw_item
            // GID.
            strSql.Append(@"SELECT [GID],[LINKGID],[ITEMGID],[OPTYPE],[MODIFIEDUSER],[MODIFIEDTIME],[MODIFIEDUSERNAME]=(select top 1 SHOWNAME from [user] where gid=[cw_design_gl_item].MODIFIEDUSER),[ITEMCODE]=(SELECT top 1 ITEMCODE from cw_item where GID=[cw_design_gl_item].[ITEMGID]),[ITEMNAME]=(SELECT top 1 ITEMNAME from cw_item where GID=[cw_design_gl_item].[ITEMGID]) FROM [cw_design_gl_item] where 1=1"); 
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" and " + strCondition);
            }
            // ITEMCODE here is the alias computed above, which SQL Server accepts in ORDER BY.
            // Items whose code lookup finds nothing come out NULL and sort first.
            strSql.Append(" ORDER BY [ITEMCODE]");

            return SetData2(strSql);
        } 

        /// <summary>
        /// Maps each item row. String columns go through Convert.ToString, which yields an empty
        /// string for DBNull, so a missing user or item gives an empty MODIFIEDUSERNAME, ITEMCODE
        /// or ITEMNAME.
        /// </summary>
        private static List<MsCwDesignGlItem> SetData2(StringBuilder strSql)
        {
            List<MsCwDesignGlItem> lists = new List<MsCwDesignGlItem>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader odr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (odr.Read())
                {
                    MsCwDesignGlItem data = new MsCwDesignGlItem();
                    data.GID = (odr["GID"] == null ? "" : Convert.ToString(odr["GID"]));
                    data.GID = (odr["GID"] == null ? "" : Convert.ToString(odr["GID"]));
                    data.LINKGID = (odr["LINKGID"] == null ? "" : Convert.ToString(odr["LINKGID"]));
                    data.ITEMGID = (odr["ITEMGID"] == null ? "" : Convert.ToString(odr["ITEMGID"]));
                    data.OPTYPE = (odr["OPTYPE"] == null ? "" : Convert.ToString(odr["OPTYPE"]));
                    data.MODIFIEDUSER = (odr["MODIFIEDUSER"] == null ? "" : Convert.ToString(odr["MODIFIEDUSER"]));
                    // Convert.ToDateTime throws on DBNull, and the exception ends the whole read,
                    // so every item row must carry a modified time.
                    data.MODIFIEDTIME = Convert.ToDateTime(odr["MODIFIEDTIME"]);
                    data.MODIFIEDUSERNAME = (odr["MODIFIEDUSERNAME"] == null ? "" : Convert.ToString(odr["MODIFIEDUSERNAME"]));
                    data.ITEMCODE = (odr["ITEMCODE"] == null ? "" : Convert.ToString(odr["ITEMCODE"]));
                    data.ITEMNAME = (odr["ITEMNAME"] == null ? "" : Convert.ToString(odr["ITEMNAME"]));
                    
                    lists.Add(data);
                }
                odr.Close();
            }
            return lists;
        }


        /// <summary>
        /// Returns the single header row matching the condition. With no ORDER BY, top 1 leaves the
        /// choice among several matches to the database. With no match, the result is a new
        /// MsCwDesignGl with default values rather than null.
        /// </summary>
        public static MsCwDesignGl GetData(string strCondition, string companyid)
        { 
            StringBuilder strSql = new StringBuilder();
            // SELECT * feeds SetData, which reads columns by name, so cw_design_gl must contain
            // every column read there. A missing column makes the reader's indexer throw.
            strSql.Append("SELECT top 1 *,MODIFIEDUSERNAME=(select top 1 SHOWNAME from [user] where gid=cw_design_gl.MODIFIEDUSER) from cw_design_gl where 1=1");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" and " + strCondition);
            }

            List<MsCwDesignGl> lists=SetData(strSql);
            if (lists.Count > 0) return lists[0];
            else return new MsCwDesignGl();   
        } 

        /// <summary>
        /// Maps header rows. Text columns use Convert.ToString and turn DBNull into an empty
        /// string, while flag columns follow the pattern below.
        /// </summary>
        private static List<MsCwDesignGl> SetData(StringBuilder strSql)
        {
            List<MsCwDesignGl> lists = new List<MsCwDesignGl>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader odr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (odr.Read())
                {
                    MsCwDesignGl data = new MsCwDesignGl();

                    data.GID = (odr["GID"] == null ? "" : Convert.ToString(odr["GID"]));
                    data.TVW = (odr["TVW"] == null ? "" : Convert.ToString(odr["TVW"]));
                    data.BPVW = (odr["BPVW"] == null ? "" : Convert.ToString(odr["BPVW"]));
                    data.BRTW = (odr["BRTW"] == null ? "" : Convert.ToString(odr["BRTW"]));
                    data.AMCODE = (odr["AMCODE"] == null ? "" : Convert.ToString(odr["AMCODE"]));
                    // Each IS flag reads DBNull as false and otherwise goes through
                    // Convert.ToBoolean, which accepts a bit column's bool as well as numeric 0
                    // and 1. A row with ISCTGCIC NULL therefore behaves like one set to 0.
                    data.ISCTGCIC = (odr["ISCTGCIC"] == DBNull.Value ? false : Convert.ToBoolean(odr["ISCTGCIC"]));
                    data.ISMGSC = (odr["ISMGSC"] == DBNull.Value ? false : Convert.ToBoolean(odr["ISMGSC"]));
                    data.ISVBM = (odr["ISVBM"] == DBNull.Value ? false : Convert.ToBoolean(odr["ISVBM"]));
                    data.ISFILLSERIALNO = (odr["ISFILLSERIALNO"] == DBNull.Value ? false : Convert.ToBoolean(odr["ISFILLSERIALNO"]));
                    data.ISCLIENTNAME = (odr["ISCLIENTNAME"] == DBNull.Value ? false : Convert.ToBoolean(odr["ISCLIENTNAME"]));
                    data.ISCUSTNO = (odr["ISCUSTNO"] == DBNull.Value ? false : Convert.ToBoolean(odr["ISCUSTNO"]));
                    data.ISMBLNO = (odr["ISMBLNO"] == DBNull.Value ? false : Convert.ToBoolean(odr["ISMBLNO"]));
                    data.ISVESSEL = (odr["ISVESSEL"] == DBNull.Value ? false : Convert.ToBoolean(odr["ISVESSEL"]));
                    data.ISVOYNO = (odr["ISVOYNO"] == DBNull.Value ? false : Convert.ToBoolean(odr["ISVOYNO"]));
                    data.ISBSSOURCE = (odr["ISBSSOURCE"] == DBNull.Value ? false : Convert.ToBoolean(odr["ISBSSOURCE"]));
                    data.ISRPCLIENTNAME = (odr["ISRPCLIENTNAME"] == DBNull.Value ? false : Convert.ToBoolean(odr["ISRPCLIENTNAME"]));
                    data.ISRPCUSTNO = (odr["ISRPCUSTNO"] == DBNull.Value ? false : Convert.ToBoolean(odr["ISRPCUSTNO"]));
                    data.ISRPMBLNO = (odr["ISRPMBLNO"] == DBNull.Value ? false : Convert.ToBoolean(odr["ISRPMBLNO"]));
                    data.ISRPVESSEL = (odr["ISRPVESSEL"] == DBNull.Value ? false : Convert.ToBoolean(odr["ISRPVESSEL"]));
                    data.ISRPVOYNO = (odr["ISRPVOYNO"] == DBNull.Value ? false : Convert.ToBoolean(odr["ISRPVOYNO"]));
                    data.ISRPBSSOURCE = (odr["ISRPBSSOURCE"] == DBNull.Value ? false : Convert.ToBoolean(odr["ISRPBSSOURCE"]));
                    data.ISRPBILLNO = (odr["ISRPBILLNO"] == DBNull.Value ? false : Convert.ToBoolean(odr["ISRPBILLNO"]));
                    data.ISRPBILLNO_ACAD = (odr["ISRPBILLNO_ACAD"] == DBNull.Value ? false : Convert.ToBoolean(odr["ISRPBILLNO_ACAD"]));
                    data.AR = (odr["AR"] == null ? "" : Convert.ToString(odr["AR"]));
                    data.ARFC = (odr["ARFC"] == null ? "" : Convert.ToString(odr["ARFC"]));
                    data.AP = (odr["AP"] == null ? "" : Convert.ToString(odr["AP"]));
                    data.APFC = (odr["APFC"] == null ? "" : Convert.ToString(odr["APFC"]));
                    data.MBINCOME = (odr["MBINCOME"] == null ? "" : Convert.ToString(odr["MBINCOME"]));
                    data.MBSPENDING = (odr["MBSPENDING"] == null ? "" : Convert.ToString(odr["MBSPENDING"]));
                    data.TMFCI = (odr["TMFCI"] == null ? "" : Convert.ToString(odr["TMFCI"]));
                    data.TMSFC = (odr["TMSFC"] == null ? "" : Convert.ToString(odr["TMSFC"]));
                    data.EGOL = (odr["EGOL"] == null ? "" : Convert.ToString(odr["EGOL"]));
                    data.CASH = (odr["CASH"] == null ? "" : Convert.ToString(odr["CASH"]));
                    data.OUTPUTTAX = (odr["OUTPUTTAX"] == null ? "" : Convert.ToString(odr["OUTPUTTAX"]));
                    data.INPUTTAX = (odr["INPUTTAX"] == null ? "" : Convert.ToString(odr["INPUTTAX"]));
                    // Several text columns pair with an IS flag of the same stem, such as
                    // ISAPMBSPENDING with APMBSPENDING. Both are read independently, and the text
                    // value is kept even when its flag is false.
                    data.ISAPMBSPENDING = (odr["ISAPMBSPENDING"] == DBNull.Value ? false : Convert.ToBoolean(odr["ISAPMBSPENDING"]));
                    data.APMBSPENDING = (odr["APMBSPENDING"] == null ? "" : Convert.ToString(odr["APMBSPENDING"]));
                    data.ISAPTMSFC = (odr["ISAPTMSFC"] == DBNull.Value ? false : Convert.ToBoolean(odr["ISAPTMSFC"]));
                    data.APTMSFC = (odr["APTMSFC"] == null ? "" : Convert.ToString(odr["APTMSFC"]));
                    data.CORPID = (odr["CORPID"] == null ? "" : Convert.ToString(odr["CORPID"]));
                    data.MODIFIEDUSER = (odr["MODIFIEDUSER"] == null ? "" : Convert.ToString(odr["MODIFIEDUSER"]));
                    // As in SetData2, a NULL MODIFIEDTIME makes Convert.ToDateTime throw, so
                    // GetData fails instead of returning the row.
                    data.MODIFIEDTIME = Convert.ToDateTime(odr["MODIFIEDTIME"]);
                    // Comes from the subquery over the user table and is empty when MODIFIEDUSER
                    // matches no user GID.
                    data.MODIFIEDUSERNAME = (odr["MODIFIEDUSERNAME"] == null ? "" : Convert.ToString(odr["MODIFIEDUSERNAME"]));



                    // These AR flag-and-value pairs are read after the modifier columns but follow
                    // the same rules: DBNull becomes false for flags and an empty string for text.
                    data.ISARMBSPENDING = (odr["ISARMBSPENDING"] == DBNull.Value ? false : Convert.ToBoolean(odr["ISARMBSPENDING"]));

                    data.ARMBSPENDING = (odr["ARMBSPENDING"] == null ? "" : Convert.ToString(odr["ARMBSPENDING"]));
                    data.ISARTMSFC = (odr["ISARTMSFC"] == DBNull.Value ? false : Convert.ToBoolean(odr["ISARTMSFC"]));
                    data.ARTMSFC = (odr["ARTMSFC"] == null ? "" : Convert.ToString(odr["ARTMSFC"]));
                    data.ISMBINCOME = (odr["ISMBINCOME"] == DBNull.Value ? false : Convert.ToBoolean(odr["ISMBINCOME"]));

                    data.ISSETTLEMENTSOPEN = (odr["ISSETTLEMENTSOPEN"] == DBNull.Value ? false : Convert.ToBoolean(odr["ISSETTLEMENTSOPEN"]));

                    lists.Add(data);
                }
                odr.Close();
            }
            return lists;
        }
    }
}
