/*
 * Loads rows of the cw_design table into MsCwDesign model objects. Both public methods build the
 * same query text: a top-1 select, with an optional caller-supplied condition appended after
 * "where 1=1". They hand that text to SetData, which runs it against the default Enterprise
 * Library database and copies each column of each row onto a new model. GetDataList returns that
 * list unchanged, while GetData reduces it to one object and substitutes a fresh empty model when
 * nothing matched. No state is kept between calls, and each call opens and closes its own reader.
 */
using System.Text;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace CalbeRo.MvcShipping.DAL.MsCwDesignDAL
{
    /// <summary>
    /// Holds only static methods, so it has no instance state and needs no construction or call
    /// order.
    /// </summary>
    public class MsCwDesignDAL
    {
        /// <summary>
        ///　dropdownlist 查询数据列表
        /// </summary>
        public static List<CalbeRo.MvcShipping.Models.MsCwDesign.MsCwDesign> GetDataList(string strCondition,string companyid)
        {
            StringBuilder strSql = new StringBuilder();

            // The "where 1=1" base lets an optional filter be attached with a leading " and "
            // without checking whether it is the first predicate. "top 1" caps the result at one
            // row, so the list returned here holds either zero or one model.
            strSql.Append("SELECT top 1 * from cw_design where 1=1");

            // A null or empty condition leaves the query unfiltered, so it returns whichever
            // single row the database produces first, since no ORDER BY is given.
            if (!string.IsNullOrEmpty(strCondition))
            {
                // The condition is spliced in verbatim as SQL text, so it must be a complete
                // boolean expression over cw_design columns. For example, "FSOFTCODE=1" yields
                // "SELECT top 1 * from cw_design where 1=1 and FSOFTCODE=1".
                strSql.Append(" and " + strCondition);
            }

            return SetData(strSql);
        }

        /// <summary>
        /// Builds exactly the same query as GetDataList, then collapses the at-most-one-row result
        /// into a single object.
        /// </summary>
        public static CalbeRo.MvcShipping.Models.MsCwDesign.MsCwDesign GetData(string strCondition, string companyid)
        {
            StringBuilder strSql = new StringBuilder();

            strSql.Append("SELECT top 1 * from cw_design where 1=1");

            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" and " + strCondition);
            }

            List<CalbeRo.MvcShipping.Models.MsCwDesign.MsCwDesign> list = SetData(strSql);

            // When no row matches, a newly constructed model is returned instead of null, so
            // callers can read its properties without a null check. They receive whatever defaults
            // the model type gives its properties.
            if (list.Count > 0) { return list[0]; } else { return new CalbeRo.MvcShipping.Models.MsCwDesign.MsCwDesign(); }
        }


        /// <summary>
        /// Shared by both public methods. It executes the given text as a plain command and turns
        /// every row the reader yields into one model, keeping the reader's row order.
        /// </summary>
        private static List<CalbeRo.MvcShipping.Models.MsCwDesign.MsCwDesign> SetData(StringBuilder strSql)
        {
            List<CalbeRo.MvcShipping.Models.MsCwDesign.MsCwDesign> list = new List<CalbeRo.MvcShipping.Models.MsCwDesign.MsCwDesign>();
            // CreateDatabase with no name resolves the default database configured for Enterprise
            // Library, so every query here goes to that one connection.
            Microsoft.Practices.EnterpriseLibrary.Data.Database sgDB = DatabaseFactory.CreateDatabase();

            // The using block disposes the reader even if a conversion below throws partway
            // through a row.
            using (IDataReader rdr = sgDB.ExecuteReader(CommandType.Text, strSql.ToString()))
            {

                // Read returns false once rows run out. An empty result therefore skips the loop,
                // and the caller gets an empty list.
                while (rdr.Read())
                {

                    // A new model is created per row, so list entries never share property values.
                    CalbeRo.MvcShipping.Models.MsCwDesign.MsCwDesign m = new Models.MsCwDesign.MsCwDesign();
                    // Every column is looked up by name in the "select *" result. The cw_design
                    // table must therefore contain each name read here, or the reader's indexer
                    // throws for the missing column. Adding a property mapping means the column
                    // must exist in the table.
                    m.GID = (rdr["GID"]) == null ? "" : Convert.ToString(rdr["GID"]);
                    // Integer properties go through Convert.ToInt32, so the stored value must be
                    // convertible to int. For example, a numeric 3 becomes 3.
                    m.FSOFTCODE = (rdr["FSOFTCODE"]) == null ? 0 : Convert.ToInt32(rdr["FSOFTCODE"]);
                    m.TVW = (rdr["TVW"]) == null ? "" : Convert.ToString(rdr["TVW"]);
                    m.CPVW = (rdr["CPVW"]) == null ? "" : Convert.ToString(rdr["CPVW"]);
                    m.CRTW = (rdr["CRTW"]) == null ? "" : Convert.ToString(rdr["CRTW"]);
                    m.BPVW = (rdr["BPVW"]) == null ? "" : Convert.ToString(rdr["BPVW"]);
                    m.BRTW = (rdr["BRTW"]) == null ? "" : Convert.ToString(rdr["BRTW"]);
                    // Flag properties go through Convert.ToBoolean. A bit column value of 1
                    // becomes true and 0 becomes false.
                    m.ISTCOIIED = (rdr["ISTCOIIED"]) == null ? false : Convert.ToBoolean(rdr["ISTCOIIED"]);
                    m.ISUAPGE = (rdr["ISUAPGE"]) == null ? false : Convert.ToBoolean(rdr["ISUAPGE"]);
                    m.AMCODE = (rdr["AMCODE"]) == null ? 0 : Convert.ToInt32(rdr["AMCODE"]);
                    m.CANAME = (rdr["CANAME"]) == null ? "" : Convert.ToString(rdr["CANAME"]);
                    m.SANAME = (rdr["SANAME"]) == null ? "" : Convert.ToString(rdr["SANAME"]);
                    m.DANAME = (rdr["DANAME"]) == null ? "" : Convert.ToString(rdr["DANAME"]);
                    m.PANAEM = (rdr["PANAEM"]) == null ? "" : Convert.ToString(rdr["PANAEM"]);
                    m.AFFIXNO = (rdr["AFFIXNO"]) == null ? 0 : Convert.ToInt32(rdr["AFFIXNO"]);
                    m.ISATTNOTCVVGV = (rdr["ISATTNOTCVVGV"]) == null ? false : Convert.ToBoolean(rdr["ISATTNOTCVVGV"]);
                    m.ISATBGV = (rdr["ISATBGV"]) == null ? false : Convert.ToBoolean(rdr["ISATBGV"]);
                    m.ISMGSC = (rdr["ISMGSC"]) == null ? false : Convert.ToBoolean(rdr["ISMGSC"]);
                    m.ISVBM = (rdr["ISVBM"]) == null ? false : Convert.ToBoolean(rdr["ISVBM"]);
                    m.ISCLIENTNAME = (rdr["ISCLIENTNAME"]) == null ? false : Convert.ToBoolean(rdr["ISCLIENTNAME"]);
                    m.ISCOTCODE = (rdr["ISCOTCODE"]) == null ? false : Convert.ToBoolean(rdr["ISCOTCODE"]);
                    m.ISCUSTNO = (rdr["ISCUSTNO"]) == null ? false : Convert.ToBoolean(rdr["ISCUSTNO"]);
                    m.ISMBLNO = (rdr["ISMBLNO"]) == null ? false : Convert.ToBoolean(rdr["ISMBLNO"]);
                    m.ISVESSEL = (rdr["ISVESSEL"]) == null ? false : Convert.ToBoolean(rdr["ISVESSEL"]);
                    m.ISVOYNO = (rdr["ISVOYNO"]) == null ? false : Convert.ToBoolean(rdr["ISVOYNO"]);
                    m.ISETD = (rdr["ISETD"]) == null ? false : Convert.ToBoolean(rdr["ISETD"]);
                    m.ISRPCLIENTNAME = (rdr["ISRPCLIENTNAME"]) == null ? false : Convert.ToBoolean(rdr["ISRPCLIENTNAME"]);
                    m.ISRPCOTCODE = (rdr["ISRPCOTCODE"]) == null ? false : Convert.ToBoolean(rdr["ISRPCOTCODE"]);
                    m.ISRPMBLNO = (rdr["ISRPMBLNO"]) == null ? false : Convert.ToBoolean(rdr["ISRPMBLNO"]);
                    m.ISRPCUSTNO = (rdr["ISRPCUSTNO"]) == null ? false : Convert.ToBoolean(rdr["ISRPCUSTNO"]);
                    m.ISRPVESSEL = (rdr["ISRPVESSEL"]) == null ? false : Convert.ToBoolean(rdr["ISRPVESSEL"]);
                    m.ISRPVOYNO = (rdr["ISRPVOYNO"]) == null ? false : Convert.ToBoolean(rdr["ISRPVOYNO"]);
                    m.ISRPETD = (rdr["ISRPETD"]) == null ? false : Convert.ToBoolean(rdr["ISRPETD"]);
                    m.AR = (rdr["AR"]) == null ? "" : Convert.ToString(rdr["AR"]);
                    m.ARFC = (rdr["ARFC"]) == null ? "" : Convert.ToString(rdr["ARFC"]);
                    m.AP = (rdr["AP"]) == null ? "" : Convert.ToString(rdr["AP"]);
                    m.APFC = (rdr["APFC"]) == null ? "" : Convert.ToString(rdr["APFC"]);
                    m.MBINCOME = (rdr["MBINCOME"]) == null ? "" : Convert.ToString(rdr["MBINCOME"]);
                    m.MBSPENDING = (rdr["MBSPENDING"]) == null ? "" : Convert.ToString(rdr["MBSPENDING"]);
                    m.TMFCI = (rdr["TMFCI"]) == null ? "" : Convert.ToString(rdr["TMFCI"]);
                    m.TMSFC = (rdr["TMSFC"]) == null ? "" : Convert.ToString(rdr["TMSFC"]);
                    m.AABWI = (rdr["AABWI"]) == null ? "" : Convert.ToString(rdr["AABWI"]);
                    m.AMBS = (rdr["AMBS"]) == null ? "" : Convert.ToString(rdr["AMBS"]);
                    m.AMFCI = (rdr["AMFCI"]) == null ? "" : Convert.ToString(rdr["AMFCI"]);
                    m.AMSFC = (rdr["AMSFC"]) == null ? "" : Convert.ToString(rdr["AMSFC"]);
                    m.OTHERR = (rdr["OTHERR"]) == null ? "" : Convert.ToString(rdr["OTHERR"]);
                    m.OTHERP = (rdr["OTHERP"]) == null ? "" : Convert.ToString(rdr["OTHERP"]);
                    m.EGOL = (rdr["EGOL"]) == null ? "" : Convert.ToString(rdr["EGOL"]);
                    m.MODIFIEDUSER = (rdr["MODIFIEDUSER"]) == null ? "" : Convert.ToString(rdr["MODIFIEDUSER"]);
                    m.MODIFIEDUSER = (rdr["MODIFIEDUSER"]) == null ? "" : Convert.ToString(rdr["MODIFIEDUSER"]);
                    m.MODIFIEDTIME = (rdr["MODIFIEDTIME"]) == null ? DateTime.Now : Convert.ToDateTime(rdr["MODIFIEDTIME"]);
                    m.APMBSPENDING = (rdr["APMBSPENDING"]) == null ? "" : Convert.ToString(rdr["APMBSPENDING"]);
                    m.ISAPMBSPENDING = (rdr["ISAPMBSPENDING"]) == null ? false : Convert.ToBoolean(rdr["ISAPMBSPENDING"]);
                    m.APTMSFC = (rdr["APTMSFC"]) == null ? "" : Convert.ToString(rdr["APTMSFC"]);
                    m.ISAPTMSFC = (rdr["ISAPTMSFC"]) == null ? false : Convert.ToBoolean(rdr["ISAPTMSFC"]);
                    m.ISSETTLEMENTS = (rdr["ISSETTLEMENTS"]) == null ? false : Convert.ToBoolean(rdr["ISSETTLEMENTS"]);

                    // 新增DR CR
                    m.DR = (rdr["DR"]) == null ? "" : Convert.ToString(rdr["DR"]);
                    // These debit and credit values are copied as strings, in the same way as the
                    // AR/AP group above.
                    m.DRFC = (rdr["DRFC"]) == null ? "" : Convert.ToString(rdr["DRFC"]);
                    m.CR = (rdr["CR"]) == null ? "" : Convert.ToString(rdr["CR"]);
                    m.CRFC = (rdr["CRFC"]) == null ? "" : Convert.ToString(rdr["CRFC"]);
                    m.ISBILLNO = (rdr["ISBILLNO"]) == null ? false : Convert.ToBoolean(rdr["ISBILLNO"]);
                    m.ISRPBILLNO = (rdr["ISRPBILLNO"]) == null ? false : Convert.ToBoolean(rdr["ISRPBILLNO"]);

                    m.ISFILLSERIALNO = (rdr["ISFILLSERIALNO"]) == null ? false : Convert.ToBoolean(rdr["ISFILLSERIALNO"]);

                    m.ISSETTLEMENTSOPEN = (rdr["ISSETTLEMENTSOPEN"]) == null ? false : Convert.ToBoolean(rdr["ISSETTLEMENTSOPEN"]);
                    m.ISCUSTOMERNAME= (rdr["ISCUSTOMERNAME"]) == null ? false : Convert.ToBoolean(rdr["ISCUSTOMERNAME"]);
                    m.ISRPCUSTOMERNAME = (rdr["ISRPCUSTOMERNAME"]) == null ? false : Convert.ToBoolean(rdr["ISRPCUSTOMERNAME"]);

                    //2020/3/18 #302 CW_DESIGN增加欄位，判斷是否使用案牘註記
                    m.ISEXPLANMODEL = (rdr["ISEXPLANMODEL"]) == null ? false : Convert.ToBoolean(rdr["ISEXPLANMODEL"]);
                    // Pairs with ISEXPLANMODEL above. The RP-prefixed flags in this file
                    // consistently mirror an unprefixed flag.
                    m.ISRPEXPLANMODEL = (rdr["ISRPEXPLANMODEL"]) == null ? false : Convert.ToBoolean(rdr["ISRPEXPLANMODEL"]);

                    //2020/8/26 #302 判斷CW_DESIGN案牘是否有產生應收、已收、應付、已付
                    m.EXPLANAR = (rdr["EXPLANAR"]) == null ? "" : Convert.ToString(rdr["EXPLANAR"]);
                    // These four values are read with the same string conversion, one for each of
                    // the receivable and payable groupings named alongside them.
                    m.EXPLANAP = (rdr["EXPLANAP"]) == null ? "" : Convert.ToString(rdr["EXPLANAP"]);
                    m.EXPLANMBINCOME = (rdr["EXPLANMBINCOME"]) == null ? "" : Convert.ToString(rdr["EXPLANMBINCOME"]);
                    m.EXPLANMBSPENDING = (rdr["EXPLANMBSPENDING"]) == null ? "" : Convert.ToString(rdr["EXPLANMBSPENDING"]);

                    //2020/8/31 退運費使用案牘重新產生應收款
                    m.RPEXPLANAR = (rdr["RPEXPLANAR"]) == null ? "" : Convert.ToString(rdr["RPEXPLANAR"]);
                    m.RPEXPLANAP = (rdr["RPEXPLANAP"]) == null ? "" : Convert.ToString(rdr["RPEXPLANAP"]);

                    //2020/9/4 拆分费用


                    m.AMAR = (rdr["AMAR"]) == null ? "" : Convert.ToString(rdr["AMAR"]);
                    m.AMARFC = (rdr["AMARFC"]) == null ? "" : Convert.ToString(rdr["AMARFC"]);
                    m.AMAP = (rdr["AMAP"]) == null ? "" : Convert.ToString(rdr["AMAP"]);
                    m.AMAPFC = (rdr["AMAPFC"]) == null ? "" : Convert.ToString(rdr["AMAPFC"]);

                    // The model is added only after every column has been mapped, so a conversion
                    // failure leaves the row out of the list and ends the whole call with an
                    // exception.
                    list.Add(m);
                }

                // Closing here releases the reader before the using block disposes it. The list is
                // already complete at this point.
                rdr.Close();
            }
            // The returned list is newly built on every call, so callers may modify it freely.
            return list;
        }
    }
}
