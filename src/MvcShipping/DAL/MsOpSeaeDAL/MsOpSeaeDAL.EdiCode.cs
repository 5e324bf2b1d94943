/*
 * Converts internal codes into the codes that EDI messages carry, and supplies the text helpers
 * used by the message writers. The one-argument helpers pass straight through to
 * MsOpSubSeaOrderDAL. The two-argument overloads first look for a mapping for the given EDI type
 * and then fall back to the one-argument lookup or to the input itself. Every per-type lookup runs
 * through GetEdiMapCode, which returns an empty string when nothing matches, so an empty result is
 * what triggers the next fallback.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using SubSeaOrderDAL = CalbeRo.MvcShipping.DAL.MsOpSubSeaOrderDAL.MsOpSubSeaOrderDAL;

namespace CalbeRo.MvcShipping.DAL.MsOpSeaeDAL
{
    /// <summary>
    /// EDI报文用的代码转换与文本格式化。
    /// 文本格式化与基础代码表(code_ctn, CODE_PACKAGE, code_frt, code_lanes)的转换与MsOpSubSeaOrderDAL相同；
    /// 按EDI类型(EDINAME)的代码对照取自code_*_edi表，没有对照时取基础代码表的EDICODE。
    /// </summary>
    public partial class MsOpSeaeDAL
    {
        public static string formatEdiStr(string str)
        {
            return SubSeaOrderDAL.formatEdiStr(str);
        }

        public static List<string> formatlengthStr(string str, int length)
        {
            return SubSeaOrderDAL.formatlengthStr(str, length);
        }

        public static string formatListStr(List<string> DestList, int lineCount)
        {
            return SubSeaOrderDAL.formatListStr(DestList, lineCount);
        }

        public static bool StringIsChinese(string str)
        {
            return SubSeaOrderDAL.StringIsChinese(str);
        }

        public static string GetDateStr(string datestr, string dateformat)
        {
            return SubSeaOrderDAL.GetDateStr(datestr, dateformat);
        }

        public static string GetPackageEDICode(string Package)
        {
            return SubSeaOrderDAL.GetPackageEDICode(Package);
        }

        public static string GetCtnEDICode(string Ctn)
        {
            return SubSeaOrderDAL.GetCtnEDICode(Ctn);
        }

        public static decimal GetCtnWeight(string Ctn)
        {
            return SubSeaOrderDAL.GetCtnWeight(Ctn);
        }

        public static string GetFrtEDICode(string FRT)
        {
            return SubSeaOrderDAL.GetFrtEDICode(FRT);
        }

        public static string GetLaneEDICode(string lane)
        {
            return SubSeaOrderDAL.GetLaneEDICode(lane);
        }

        /// <summary>
        /// 包装的EDI代码：先取该EDI类型的对照(code_pkgs_edi)，没有时取CODE_PACKAGE的EDICODE
        /// </summary>
        public static string GetPackageEDICode(string Package, string ediname)
        {
            string code = GetEdiMapCode("select EDICODE from code_pkgs_edi where PKGS=@CODE and EDINAME=@EDINAME", Package, ediname);
            // A mapping row whose EDICODE is NULL or empty counts the same as no row, so both fall
            // back to the CODE_PACKAGE lookup.
            return code != "" ? code : GetPackageEDICode(Package);
        }

        /// <summary>
        /// 箱型的EDI代码：先取该EDI类型的对照(code_ctn_edi)，没有时取code_ctn的EDICODE
        /// </summary>
        public static string GetCtnEDICode(string Ctn, string ediname)
        {
            string code = GetEdiMapCode("select EDICODE from code_ctn_edi where CTN=@CODE and EDINAME=@EDINAME", Ctn, ediname);
            return code != "" ? code : GetCtnEDICode(Ctn);
        }

        /// <summary>
        /// 港口的EDI代码：portid是港口代码(code_loadport/code_disport的EDICODE)，
        /// 该EDI类型在code_disport_edi有对照时取对照代码，否则就是港口代码本身
        /// </summary>
        public static string GetPortEDICode(string portid, string ediname)
        {
            string code = GetEdiMapCode("select EDICODE from code_disport_edi where PORTID=@CODE and EDINAME=@EDINAME", portid, ediname);
            // A null portid with no mapping yields an empty string rather than null, so callers
            // can concatenate the result directly into a segment.
            return code != "" ? code : (portid ?? "");
        }

        /// <summary>
        /// 按港口英文名取EDI代码：先取该EDI类型的对照，再取code_disport、code_loadport的EDICODE；都没有时为空
        /// </summary>
        public static string GetPortEDICodeByEname(string portname, string ediname)
        {
            // The later fallbacks pass a null ediname, so no @EDINAME parameter is added, which
            // matches their SQL text. The first non-empty code in the order mapping, discharge
            // ports, load ports wins.
            string code = GetEdiMapCode("select EDICODE from code_disport_edi where PORTDISCHARGE=@CODE and EDINAME=@EDINAME", portname, ediname);
            if (code == "") code = GetEdiMapCode("select EDICODE from code_disport where PORT=@CODE", portname, null);
            if (code == "") code = GetEdiMapCode("select EDICODE from code_loadport where PORT=@CODE", portname, null);
            return code;
        }

        /// <summary>
        /// 客户(船公司)的EDI代码：先取该EDI类型的对照(code_cust_edi)，没有时取客户的EDICODE
        /// </summary>
        public static string GetCustEDICode(string cust, string ediname)
        {
            string code = GetEdiMapCode("select EDICODE from code_cust_edi where CUST=@CODE and EDINAME=@EDINAME", cust, ediname);
            return code != "" ? code : GetCustEdi(cust);
        }

        /// <summary>
        /// 船名的EDI代码：先取该EDI类型的对照(code_vessel_edi)，没有时取code_vessel的EDICODE
        /// </summary>
        public static string GetVesselEDICode(string vessel, string ediname)
        {
            string code = GetEdiMapCode("select EDICODE from code_vessel_edi where VESSEL=@CODE and EDINAME=@EDINAME", vessel, ediname);
            return code != "" ? code : GetVesselEdi(vessel);
        }

        /// <summary>
        /// 航线服务的EDI代码(code_service_edi)；没有对照时为空
        /// </summary>
        public static string GetSERVICEEDICode(string service, string ediname)
        {
            return GetEdiMapCode("select EDICODE from code_service_edi where SERVICE=@CODE and EDINAME=@EDINAME", service, ediname);
        }

        /// <summary>
        /// 品名的EDI代码(code_goods的GOODCODE)；没有时为空
        /// </summary>
        public static string GetGOODEDICode(string goodsname)
        {
            // GOODCODE is aliased to EDICODE because GetEdiMapCode always reads the column named
            // EDICODE.
            return GetEdiMapCode("select GOODCODE as EDICODE from code_goods where GOODNAME=@CODE", goodsname, null);
        }

        /// <summary>
        /// 执行一条取EDICODE的查询，最后一行为准；没有结果时为空
        /// </summary>
        private static string GetEdiMapCode(string sql, string code, string ediname)
        {
            string ret = "";
            // CreateDatabase with no name uses the default database configured for Enterprise
            // Library. Each lookup builds its own command.
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(sql);
            // A null code is bound as an empty string, so the parameter always carries a value.
            db.AddInParameter(cmd, "@CODE", DbType.String, code ?? "");
            // @EDINAME is added only when an EDI type is given. Callers that pass null use queries
            // without that placeholder.
            if (ediname != null)
                db.AddInParameter(cmd, "@EDINAME", DbType.String, ediname);
            using (IDataReader dr = db.ExecuteReader(cmd))
            {
                // None of the queries has an ORDER BY, so with duplicate mapping rows the result
                // is whichever row the database returns last.
                while (dr.Read())
                {
                    // Convert.ToString turns a DBNull EDICODE into an empty string, which callers
                    // read as no mapping.
                    ret = Convert.ToString(dr["EDICODE"]);
                }
                dr.Close();
            }
            return ret;
        }
    }
}
