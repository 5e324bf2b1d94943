/*
 * Reads dispatch header rows from tValreRelPcHead into view models, and builds the next serial
 * number from a code_rule row. Each list method assembles SQL text in a StringBuilder, then adds
 * an optional caller-supplied WHERE fragment. It then adds an ORDER BY from DatasetSort, or the
 * default Expdate,billno. The text goes to a private mapper, which runs it on the default
 * Enterprise Library database and copies each column into a model by alias. The single-record
 * methods reuse these paths and return the first row or a new empty model, never null. getCodeRule
 * reads its rule through EntityDA.T_ALL_DA and scans tmswlPcHead for the highest existing number
 * with the same prefix.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;

using CalbeRo.Areas.TruckMng.Models.ValreRelBs;
using CalbeRo.Areas.CommMng.Models;

namespace CalbeRo.Areas.TruckMng.DAL.MsRptPcHeadEdit
{
    /// <summary>
    /// Holds only static query and mapping methods and no state. Two model shapes are served, one
    /// per mapper, and every query built for a mapper must alias its columns exactly as that mapper
    /// reads them.
    /// </summary>
    public class MsRptPcHeadEditDAL
    {
        /// <summary>
        /// Builds the summary query for ValreRelPcHead_ZALDERENEdit rows. strCondition is raw SQL
        /// placed after WHERE, and sort goes through DatasetSort.Getsortstring; an empty result
        /// falls back to ExpDate, then BillNo.
        /// </summary>
        public static List<ValreRelPcHead_ZALDERENEdit> GetDataList(string strCondition, string sort)
        {
            StringBuilder strSql = new StringBuilder();
            // PCSTATUSREF is a three-way label: an empty TruckNo gives the first label, otherwise
            // a null or zero isend gives the second and any other isend the third. A NULL TruckNo
            // fails the first test, since NULL='' is not true, so it is judged by isend.
            strSql.Append(" select GId,case when TruckNo='' then '接单' else case when isnull(isend,0)=0 then '派车' else '完成' end end PCSTATUSREF ");
            // Numbers rows within each day because the partition is dbo.trimdate(expdate): two
            // rows on one day and one on the next are numbered 1, 2 and then 1, whatever the final
            // ORDER BY.
            strSql.Append(" ,ROW_NUMBER()over (partition by dbo.trimdate(expdate) order by expdate ) RowNumber ");
            strSql.Append(" ,dbo.trimdate(expdate) GroupDate ");
            // CustomerNameFull and the later _Ref columns are scalar subqueries, and each must
            // return at most one row per header or the whole statement fails. A missing match
            // yields NULL, which the mapper turns into an empty string.
            strSql.Append(" ,BillNo,dbo.trimtime(ExpDate) ExpDate,CustomerName,(select description from info_client where shortname=tValreRelPcHead.CustomerName) CustomerNameFull ");
            strSql.Append(" ,F_CustomerName,DstArea,DetiNation ");
            strSql.Append(" ,ContainerType,(SELECT CtnName FROM VMSTRUCKCTN WHERE CTNCODE=ContainerType) AS ContainerType_Ref ");
            strSql.Append(" ,isnull(ContainerQty,0) ContainerQty,TruckNo,MblNo,dbo.trimdate(EndPortDate) EndPortDate,DrvCode,DrvName ");
            strSql.Append(" ,Mobile,YardCode,(SELECT CODEANDNAME FROM VMSTRUCKCLIENT WHERE CUSTCODE=YARDCODE) AS YardCode_Ref ");
            strSql.Append(" ,RtnYardCode,(SELECT CODEANDNAME FROM VMSTRUCKCLIENT WHERE CUSTCODE=RTNYARDCODE) AS RtnYardCode_Ref ");
            strSql.Append(" ,VoyVeg,OrgCode,DDCode,LoadPlace ");
            // PropertyRef goes from the truck's Property in tmswltruck to an enum name with LangId
            // 0 in type 99033. A header with no matching truck gets NULL.
            strSql.Append(" ,(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99033 and EnumValueID=(select Property from tmswltruck where truckno=tValreRelPcHead.truckno)) PropertyRef ");
            strSql.Append(" from tValreRelPcHead ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                // Every "~" in the condition is removed before it is appended. The text is
                // otherwise used unchanged, so any column it names must exist in tValreRelPcHead.
                strSql.Append(" where " + strCondition.Replace("~", ""));
            }
            // Getsortstring's result is appended verbatim after ORDER BY; only an empty or null
            // result selects the default order.
            string orderStr = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(orderStr))
            {
                strSql.Append(" order by " + orderStr);
            }
            else
            {
                strSql.Append(" order by Expdate,billno ");
            }

            // SetData executes this text as built, with no parameters.
            return SetData(strSql);
        }

        /// <summary>
        /// Returns one summary model for a condition, using the default sort, so the first row is
        /// the earliest ExpDate with ties broken by BillNo. No match returns a new empty model
        /// instead of null.
        /// </summary>
        public static ValreRelPcHead_ZALDERENEdit GetData(string condition)
        {
            String sort = "";
            List<ValreRelPcHead_ZALDERENEdit> list = GetDataList(condition, sort);
            if (list.Count > 0)
                return list[0];
            return new ValreRelPcHead_ZALDERENEdit();
        }

        /// <summary>
        /// Executes the text as a plain command and maps each row, in reader order, to a new model.
        /// The list is empty when no rows match.
        /// </summary>
        private static List<ValreRelPcHead_ZALDERENEdit> SetData(StringBuilder strSql)
        {


            List<ValreRelPcHead_ZALDERENEdit> list = new List<ValreRelPcHead_ZALDERENEdit>();
            // CreateDatabase with no name uses the default connection configured for Enterprise
            // Library, and each call gets its own instance.
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    ValreRelPcHead_ZALDERENEdit model = new ValreRelPcHead_ZALDERENEdit();
                    // Convert.ToString turns DBNull into an empty string, so NULL columns such as
                    // unmatched lookups become "" rather than null. Every field, numbers and dates
                    // included, is kept as text already formatted by the SQL.
                    model.GId = Convert.ToString(dr["GId"]);
                    model.RowNumber = Convert.ToString(dr["RowNumber"]);
                    model.PCSTATUSREF = Convert.ToString(dr["PCSTATUSREF"]);
                    model.BillNo = Convert.ToString(dr["BillNo"]);
                    model.ExpDate = Convert.ToString(dr["ExpDate"]);
                    model.GroupDate = Convert.ToString(dr["GroupDate"]);
                    model.CustomerName = Convert.ToString(dr["CustomerName"]);
                    model.CustomerNameFull = Convert.ToString(dr["CustomerNameFull"]);
                    model.F_CustomerName = Convert.ToString(dr["F_CustomerName"]);
                    model.DstArea = Convert.ToString(dr["DstArea"]);
                    model.DetiNation = Convert.ToString(dr["DetiNation"]);
                    model.ContainerType = Convert.ToString(dr["ContainerType"]);
                    model.ContainerType_Ref = Convert.ToString(dr["ContainerType_Ref"]);
                    model.ContainerQty = Convert.ToString(dr["ContainerQty"]);
                    model.TruckNo = Convert.ToString(dr["TruckNo"]);
                    model.MblNo = Convert.ToString(dr["MblNo"]);
                    model.EndPortDate = Convert.ToString(dr["EndPortDate"]);
                    model.DrvCode = Convert.ToString(dr["DrvCode"]);
                    model.DrvName = Convert.ToString(dr["DrvName"]);
                    model.Mobile = Convert.ToString(dr["Mobile"]);
                    model.YardCode = Convert.ToString(dr["YardCode"]);
                    model.YardCode_Ref = Convert.ToString(dr["YardCode_Ref"]);
                    model.RtnYardCode = Convert.ToString(dr["RtnYardCode"]);
                    model.RtnYardCode_Ref = Convert.ToString(dr["RtnYardCode_Ref"]);
                    model.VoyVeg = Convert.ToString(dr["VoyVeg"]);
                    model.OrgCode = Convert.ToString(dr["OrgCode"]);
                    model.DDCode = Convert.ToString(dr["DDCode"]);
                    model.PropertyRef = Convert.ToString(dr["PropertyRef"]);
                    model.LoadPlace = Convert.ToString(dr["LoadPlace"]);
                    list.Add(model);
                }
                // The using block's Dispose follows this Close and also releases the reader if an
                // exception stops the loop early.
                dr.Close();
            }
            return list;
        }
        #region  根据编码规则生成

        /// <summary>
        /// Builds the next number for the rule named strRULENAME with RULETYPE 6: literal content,
        /// then a date part, then a zero-padded counter. strfield is both the column searched in
        /// tmswlPcHead and an SQL identifier. Returns an empty string when the rule is missing or
        /// not enabled, or when its date source is blank.
        /// </summary>
        public static string getCodeRule(string strRULENAME, string strfield, string strETD, string strACCDATE, string strUserID, string strCompanyID)
        {
            // Any strETD containing "0001" is cleared. Under the first date mode this leads to the
            // empty-string return rather than a parsed date.
            if (strETD.Trim().IndexOf("0001") > -1)
            {
                strETD = "";
            }

            string strSMALLDATE = "";
            string strAuto = "";
            string strComName = "";
            string strDeptName = "";
            string strMax = "";
            int intRuleNoLength = 0;
            int inum = 0;
            string strValue = "";
            EntityDA.T_ALL_DA da = new EntityDA.T_ALL_DA();

            // Only the first matching rule row is used. Single quotes in the name are doubled so
            // the value stays inside the SQL literal.
            System.Data.DataSet ds = da.GetAllSQL("select * from code_rule where RULENAME='" + strRULENAME.Trim().Replace("'", "''") + "' and RULETYPE=6");
            if (ds != null)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    // Flag columns are compared with the text "True", which is how a boolean
                    // DataRow value prints; any other value, NULL included, counts as off.
                    if (ds.Tables[0].Rows[0]["ISSTARTUSING"].ToString().Trim().Equals("True"))
                    {
                        // RULEDATE text picks one of three date sources: the first uses strETD,
                        // the second uses strACCDATE as a year-month, and the third uses the
                        // database server's current time. An unrecognised value leaves the date
                        // part empty, and numbering continues without it.
                        if (ds.Tables[0].Rows[0]["RULEDATE"].ToString().Trim().Equals("业务日期"))
                        {
                            if (strETD.Trim() == "")
                            {
                                return "";
                            }
                            // Convert.ToDateTime throws a FormatException on text it cannot parse;
                            // only the blank case is handled above.
                            DateTime dtDate = Convert.ToDateTime(strETD.Trim());
                            // With ISCLEAREDINEARLY on, the two-digit month is added after the
                            // year, so the prefix and therefore the counter change every month;
                            // otherwise only the year is used and the counter restarts yearly.
                            // RULEYEAR "4" gives a four-digit year, "2" a two-digit one, and
                            // anything else no date part.
                            if (ds.Tables[0].Rows[0]["ISCLEAREDINEARLY"].ToString().Trim().Equals("True"))
                            {
                                if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    strSMALLDATE = dtDate.ToString("yyyy") + dtDate.ToString("MM");
                                }
                                else if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    strSMALLDATE = dtDate.ToString("yy") + dtDate.ToString("MM");
                                }
                            }
                            else
                            {
                                if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    strSMALLDATE = dtDate.ToString("yyyy");
                                }
                                else if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    strSMALLDATE = dtDate.ToString("yy");
                                }
                            }
                        }
                        else if (ds.Tables[0].Rows[0]["RULEDATE"].ToString().Trim().Equals("会计期间"))
                        {
                            if (strACCDATE.Trim() == "")
                            {
                                return "";
                            }
                            // strACCDATE is expected as year-month text; "-01" supplies the day,
                            // so it parses to the first of that month.
                            DateTime dtDate = Convert.ToDateTime(strACCDATE.Trim() + "-01");
                            // Applies the same year and month rules as the first mode, to the
                            // first day of the accounting month.
                            if (ds.Tables[0].Rows[0]["ISCLEAREDINEARLY"].ToString().Trim().Equals("True"))
                            {
                                if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    strSMALLDATE = dtDate.ToString("yyyy") + dtDate.ToString("MM");
                                }
                                else if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    strSMALLDATE = dtDate.ToString("yy") + dtDate.ToString("MM");
                                }
                            }
                            else
                            {
                                if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    strSMALLDATE = dtDate.ToString("yyyy");
                                }
                                else if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    strSMALLDATE = dtDate.ToString("yy");
                                }
                            }
                        }
                        else if (ds.Tables[0].Rows[0]["RULEDATE"].ToString().Trim().Equals("自然月份"))
                        {
                            // The third mode asks the database for getdate(), so the date part
                            // follows the server clock rather than the web host's.
                            DateTime dtDate = Convert.ToDateTime(da.GetStrSQL("fwqdate", "select fwqdate=getdate()"));
                            // Applies the same year and month rules as the other modes, to the
                            // server's current date.
                            if (ds.Tables[0].Rows[0]["ISCLEAREDINEARLY"].ToString().Trim().Equals("True"))
                            {
                                if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    strSMALLDATE = dtDate.ToString("yyyy") + dtDate.ToString("MM");
                                }
                                else if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    strSMALLDATE = dtDate.ToString("yy") + dtDate.ToString("MM");
                                }
                            }
                            else
                            {
                                if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    strSMALLDATE = dtDate.ToString("yyyy");
                                }
                                else if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    strSMALLDATE = dtDate.ToString("yy");
                                }
                            }
                        }

                        // ISCOMPANY and ISDEPT each fetch a code through the user's first
                        // user_company entry, with quotes in the user id doubled. Whatever
                        // GetStrSQL returns then replaces the matching placeholder.
                        if (ds.Tables[0].Rows[0]["ISCOMPANY"].ToString().Trim().Equals("True"))
                        {
                            strComName = da.GetStrSQL("CODENAME", "select CODENAME from [company] where GID=(select top 1  COMPANYID from user_company where USERID='" + strUserID.Trim().Replace("'", "''") + "')");
                        }
                        if (ds.Tables[0].Rows[0]["ISDEPT"].ToString().Trim().Equals("True"))
                        {
                            strDeptName = da.GetStrSQL("DEPTNO", "select DEPTNO from [sys_dept] where LINKID=(select top 1  COMPANYID from user_company where USERID='" + strUserID.Trim().Replace("'", "''") + "')");
                        }

                        // RULECONTENT carries the literal prefix. Its company and department
                        // placeholders are replaced here, and a placeholder whose flag is off is
                        // replaced with an empty string.
                        strAuto = ds.Tables[0].Rows[0]["RULECONTENT"].ToString().Trim();
                        strAuto = strAuto.Replace("《COMPANY》", strComName);
                        strAuto = strAuto.Replace("《DEPT》", strDeptName);
                        // int.Parse throws if RULENOLENGTH is empty or not a whole number.
                        intRuleNoLength = int.Parse(ds.Tables[0].Rows[0]["RULENOLENGTH"].ToString().Trim());
                        // The prefix is the literal content plus the date part, and it is what
                        // existing values are matched against.
                        strValue = strAuto + strSMALLDATE;
                        // The highest existing value starting with the prefix is found by string
                        // order, DESC. This matches numeric order only while all counters share
                        // one padded width.
                        strMax = da.GetStrSQL(strfield, "select top 1 " + strfield + " from [tmswlPcHead] where " + strfield + " like '" + strValue.Trim().Replace("'", "''") + "%' order by " + strfield + " DESC");
                        // When no existing value has the prefix, the counter starts at 1.
                        if (strMax == "")
                        {
                            strMax = "1";
                        }
                        else
                        {
                            // The prefix is cut out of the found value and the rest parsed: with
                            // prefix P and found value P0041, the rest is 0041, parsed to 41 and
                            // incremented to 42. Replace removes every occurrence of P, and
                            // int.Parse throws if the remainder holds non-digit text.
                            strMax = strMax.Replace(strValue.Trim(), "");
                            inum = int.Parse(strMax.Trim());
                            inum++;
                            strMax = inum.ToString();
                        }
                        // Left-pads with zeros up to RULENOLENGTH, so 42 with length 4 becomes
                        // 0042. A counter already longer, such as 10000 with length 4, is left as
                        // it is, and the result gains a digit.
                        for (int i = intRuleNoLength - strMax.Length; i > 0; i--)
                        {
                            strMax = "0" + strMax;
                        }
                        // The result is the prefix plus the padded counter, e.g. P0042. Nothing is
                        // written here, so the number only becomes the new highest once the caller
                        // stores it in tmswlPcHead.
                        strValue = strValue + strMax;
                        return strValue;
                    }
                }
            }
            // Reached when the DataSet is null, no rule row matches, or the rule is not enabled.
            return "";
        }

        #endregion


        /// <summary>
        /// Returns parent-level rows: a row is top level when its PGID equals its own GID, is empty
        /// or is NULL. The mapped model is ValreRelPcHead_WFSDEdit.
        /// </summary>
        public static List<ValreRelPcHead_WFSDEdit> GetWFSDList(string strCondition, string sort)
        {
            StringBuilder strSql = new StringBuilder();
            // This select list is repeated in GetWFSDFenList and GetWFSDData and must keep the
            // aliases SetWFSDData reads, so a change to one copy needs the same change in the
            // others.
            strSql.Append(" select PcBillType,PGid,BLTYPE ");
            strSql.Append(" ,(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99046 and EnumValueID=t.PcBillType) PcBillTypeREF  ");
            // TimeMark is cast to bigint so the mapper can read it with Convert.ToDecimal.
            strSql.Append(" ,convert(bigint ,t.TimeMark) as timeMark,gId,UserName ");
            strSql.Append(" ,ROW_NUMBER()over (partition by dbo.trimdate(expdate) order by expdate ) RowNumber ");

            strSql.Append(" ,BillNo,dbo.trimtime(ExpDate) ExpDate, dbo.trimdate(expdate) GroupDate ,ArriveDate,ReturnDate ");
            strSql.Append(" ,CustomerName,F_CustomerName,t.DrvName,t.TruckNo,MblNo,LinkMan,DstArea,DetiNation,ContainerQty ");
            strSql.Append(" ,Ton,t.LoadCount,LoadPlace,TruckSpec,IsDouble,Property,RefBillNo,RefBillNose,MblNoSe ");
            // Each fee column sums ch_Fee amounts for this header's gid with FEETYPE 1 and one fee
            // name. With no matching fee rows the sum is NULL, and the model gets an empty string
            // rather than zero.
            strSql.Append(" ,(select sum(amount) from ch_Fee where bsno=t.gid and feename='运费' and FEETYPE=1)YUNFEI ");
            strSql.Append(" ,(select sum(amount) from ch_Fee where bsno=t.gid and feename='回程合计' and FEETYPE=1)HCHJ ");
            strSql.Append(" ,(select sum(amount) from ch_Fee where bsno=t.gid and feename='装卸费' and FEETYPE=1)ZXF ");
            strSql.Append(" ,(select sum(amount) from ch_Fee where bsno=t.gid and feename='代垫费' and FEETYPE=1)DDF ");
            // QTFee covers the FEETYPE 1 fees outside the four named ones, so YUNFEI, HCHJ, ZXF,
            // DDF and QTFee add up to TotalFee. The exception is fees with a NULL name: NOT IN
            // leaves them out of QTFee, but TotalFee still counts them.
            strSql.Append(" ,(select sum(amount) from ch_Fee where bsno=t.gid and feename not in('运费','回程合计','装卸费','代垫费') and FEETYPE=1)QTFee ");
            strSql.Append(" ,(select sum(amount) from ch_Fee where bsno=t.gid and FEETYPE=1)TotalFee,t.Remark,t.FeeStatus,dbo.trimdate(LrDate) LrDate");
            // Unlike the summary query, isend is compared here without isnull, so a NULL isend on
            // a row with a truck number yields the third label rather than the second.
            strSql.Append(" ,case when t.TruckNo='' then '接单' else case when isend=0 then '派车' else '完成' end end PCSTATUSREF ");
            strSql.Append(" ,ContainerType,LinkTel,YardName,LinkManSe,LinkTelSe,RtnYardName,BsType,CustName,CustLikeManName,CustTel,ChangedReson,DispatchName,RoadFee,FactoryAddr");
            strSql.Append(" ,INVOICENO,KINDPKGS,CUSTNO from tValreRelPcHead t ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                // A top-level row is kept only if some row whose PGID equals its GID satisfies the
                // condition, so a filter on child fields still returns the parent. Inside EXISTS,
                // unqualified names in strCondition resolve to the inner tValreRelPcHead first,
                // and "~" is not stripped on this path. A row whose PGID is its own GID counts as
                // its own child, so it qualifies when it matches by itself.
                strSql.Append(" where (t.GID=t.PGID OR t.PGID='' OR t.PGID IS NULL) AND EXISTS ( select 1 from tValreRelPcHead WHERE t.GID=tValreRelPcHead.PGID AND " + strCondition + " )");
            }
            else
            {
                // Without a condition, every top-level row is returned.
                strSql.Append(" where (t.GID=t.PGID OR t.PGID='' OR t.PGID IS NULL) ");
            }
            string orderStr = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(orderStr))
            {
                strSql.Append(" order by " + orderStr);
            }
            else
            {
                strSql.Append(" order by Expdate,billno ");
            }

            return SetWFSDData(strSql);
        }

        /// <summary>
        /// Flat variant of GetWFSDList: the condition, with "~" removed, applies directly to each
        /// row, and there is no parent filter, so parent and child rows come back together.
        /// </summary>
        public static List<ValreRelPcHead_WFSDEdit> GetWFSDFenList(string strCondition, string sort)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" select PcBillType,PGid,BLTYPE ");
            strSql.Append(" ,(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99046 and EnumValueID=t.PcBillType) PcBillTypeREF  ");
            strSql.Append(" ,convert(bigint ,t.TimeMark) as timeMark,gId,UserName ");
            strSql.Append(" ,ROW_NUMBER()over (partition by dbo.trimdate(expdate) order by expdate ) RowNumber ");

            strSql.Append(" ,BillNo,dbo.trimtime(ExpDate) ExpDate, dbo.trimdate(expdate) GroupDate ,ArriveDate,ReturnDate ");
            strSql.Append(" ,CustomerName,F_CustomerName,t.DrvName,t.TruckNo,MblNo,LinkMan,DstArea,DetiNation,ContainerQty ");
            strSql.Append(" ,Ton,t.LoadCount,LoadPlace,TruckSpec,IsDouble,Property,RefBillNo,RefBillNose,MblNoSe ");
            strSql.Append(" ,(select sum(amount) from ch_Fee where bsno=t.gid and feename='运费' and FEETYPE=1)YUNFEI ");
            strSql.Append(" ,(select sum(amount) from ch_Fee where bsno=t.gid and feename='回程合计' and FEETYPE=1)HCHJ ");
            strSql.Append(" ,(select sum(amount) from ch_Fee where bsno=t.gid and feename='装卸费' and FEETYPE=1)ZXF ");
            strSql.Append(" ,(select sum(amount) from ch_Fee where bsno=t.gid and feename='代垫费' and FEETYPE=1)DDF ");
            strSql.Append(" ,(select sum(amount) from ch_Fee where bsno=t.gid and feename not in('运费','回程合计','装卸费','代垫费') and FEETYPE=1)QTFee ");
            strSql.Append(" ,(select sum(amount) from ch_Fee where bsno=t.gid and FEETYPE=1)TotalFee,t.Remark,t.FeeStatus,dbo.trimdate(LrDate) LrDate");
            strSql.Append(" ,case when t.TruckNo='' then '接单' else case when isend=0 then '派车' else '完成' end end PCSTATUSREF ");
            strSql.Append(" ,ContainerType,LinkTel,YardName,LinkManSe,LinkTelSe,RtnYardName,BsType,CustName,CustLikeManName,CustTel,ChangedReson,DispatchName,RoadFee,FactoryAddr");
            strSql.Append(" ,INVOICENO,KINDPKGS,CUSTNO from tValreRelPcHead t ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition.Replace("~", ""));
            }
            string orderStr = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(orderStr))
            {
                strSql.Append(" order by " + orderStr);
            }
            else
            {
                strSql.Append(" order by Expdate,billno ");
            }

            return SetWFSDData(strSql);
        }

        /// <summary>
        /// Reads a single record over the same select list. No ORDER BY is added, so when several
        /// rows match, the result is whichever the database yields first; no match returns a new
        /// empty model.
        /// </summary>
        public static ValreRelPcHead_WFSDEdit GetWFSDData(string condition)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" select PcBillType,PGid,BLTYPE ");
            strSql.Append(" ,(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99046 and EnumValueID=t.PcBillType) PcBillTypeREF  ");
            strSql.Append(" ,convert(bigint ,t.TimeMark) as timeMark,gId,UserName ");
            strSql.Append(" ,ROW_NUMBER()over (partition by dbo.trimdate(expdate) order by expdate ) RowNumber ");

            strSql.Append(" ,BillNo,dbo.trimtime(ExpDate) ExpDate, dbo.trimdate(expdate) GroupDate ,ArriveDate,ReturnDate ");
            strSql.Append(" ,CustomerName,F_CustomerName,t.DrvName,t.TruckNo,MblNo,LinkMan,DstArea,DetiNation,ContainerQty ");
            strSql.Append(" ,Ton,t.LoadCount,LoadPlace,TruckSpec,IsDouble,Property,RefBillNo,RefBillNose,MblNoSe ");
            strSql.Append(" ,(select sum(amount) from ch_Fee where bsno=t.gid and feename='运费' and FEETYPE=1)YUNFEI ");
            strSql.Append(" ,(select sum(amount) from ch_Fee where bsno=t.gid and feename='回程合计' and FEETYPE=1)HCHJ ");
            strSql.Append(" ,(select sum(amount) from ch_Fee where bsno=t.gid and feename='装卸费' and FEETYPE=1)ZXF ");
            strSql.Append(" ,(select sum(amount) from ch_Fee where bsno=t.gid and feename='代垫费' and FEETYPE=1)DDF ");
            strSql.Append(" ,(select sum(amount) from ch_Fee where bsno=t.gid and feename not in('运费','回程合计','装卸费','代垫费') and FEETYPE=1)QTFee ");
            strSql.Append(" ,(select sum(amount) from ch_Fee where bsno=t.gid and FEETYPE=1)TotalFee,t.Remark,t.FeeStatus,dbo.trimdate(LrDate) LrDate");
            strSql.Append(" ,case when t.TruckNo='' then '接单' else case when isend=0 then '派车' else '完成' end end PCSTATUSREF ");
            strSql.Append(" ,ContainerType,LinkTel,YardName,LinkManSe,LinkTelSe,RtnYardName,BsType,CustName,CustLikeManName,CustTel,ChangedReson,DispatchName,RoadFee,FactoryAddr");
            strSql.Append(" ,INVOICENO,KINDPKGS,CUSTNO from tValreRelPcHead t ");
            if (!string.IsNullOrEmpty(condition))
            {
                strSql.Append(" where " + condition.Replace("~", ""));
            }
            List<ValreRelPcHead_WFSDEdit> list = SetWFSDData(strSql);
            if (list.Count > 0)
                return list[0];
            return new ValreRelPcHead_WFSDEdit();
        }

        /// <summary>
        /// Maps the shared WFSD select list; text columns get the same NULL-to-empty handling as in
        /// SetData.
        /// </summary>
        private static List<ValreRelPcHead_WFSDEdit> SetWFSDData(StringBuilder strSql)
        {
            List<ValreRelPcHead_WFSDEdit> list = new List<ValreRelPcHead_WFSDEdit>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    ValreRelPcHead_WFSDEdit model = new ValreRelPcHead_WFSDEdit();
                    model.PcBillType = Convert.ToString(dr["PcBillType"]);
                    model.PcBillTypeREF = Convert.ToString(dr["PcBillTypeREF"]);
                    // Convert.ToDecimal throws on DBNull, so every row reaching here needs a
                    // non-null TimeMark.
                    model.timeMark = Convert.ToDecimal(dr["timeMark"]);
                    model.gId = Convert.ToString(dr["gId"]);
                    model.PGid = Convert.ToString(dr["PGid"]);
                    model.BLTYPE = Convert.ToString(dr["BLTYPE"]);
                    model.RowNumber = Convert.ToString(dr["RowNumber"]);
                    model.BillNo = Convert.ToString(dr["BillNo"]);
                    model.ExpDate = Convert.ToString(dr["ExpDate"]);
                    model.GroupDate = Convert.ToString(dr["GroupDate"]);
                    model.ArriveDate = Convert.ToString(dr["ArriveDate"]);
                    model.ReturnDate = Convert.ToString(dr["ReturnDate"]);
                    model.CustomerName = Convert.ToString(dr["CustomerName"]);
                    model.F_CustomerName = Convert.ToString(dr["F_CustomerName"]);
                    model.DrvName = Convert.ToString(dr["DrvName"]);
                    model.TruckNo = Convert.ToString(dr["TruckNo"]);
                    model.MblNo = Convert.ToString(dr["MblNo"]);
                    model.LinkMan = Convert.ToString(dr["LinkMan"]);
                    model.DstArea = Convert.ToString(dr["DstArea"]);
                    model.DetiNation = Convert.ToString(dr["DetiNation"]);
                    model.ContainerQty = Convert.ToString(dr["ContainerQty"]);
                    model.Ton = Convert.ToString(dr["Ton"]);
                    model.LoadCount = Convert.ToString(dr["LoadCount"]);
                    model.LoadPlace = Convert.ToString(dr["LoadPlace"]);
                    model.TruckSpec = Convert.ToString(dr["TruckSpec"]);
                    model.IsDouble = Convert.ToString(dr["IsDouble"]);
                    model.Property = Convert.ToString(dr["Property"]);
                    model.YUNFEI = Convert.ToString(dr["yunfei"]);
                    model.HCHJ = Convert.ToString(dr["HCHJ"]);
                    model.ZXF = Convert.ToString(dr["ZXF"]);
                    model.DDF = Convert.ToString(dr["DDF"]);
                    model.QTFee = Convert.ToString(dr["QTFee"]);
                    model.TotalFee = Convert.ToString(dr["TotalFee"]);
                    model.Remark = Convert.ToString(dr["Remark"]);
                    model.FEESTATUS = Convert.ToString(dr["FeeStatus"]);
                    model.UserName = Convert.ToString(dr["UserName"]);
                    model.LrDate = Convert.ToString(dr["LrDate"]);
                    model.PCSTATUSREF = Convert.ToString(dr["PCSTATUSREF"]);
                    model.RefBillNo = Convert.ToString(dr["RefBillNo"]);
                    model.RefBillNose = Convert.ToString(dr["RefBillNose"]);
                    model.MblNoSe = Convert.ToString(dr["MblNoSe"]);
                    model.ContainerType = Convert.ToString(dr["ContainerType"]);
                    model.LinkTel = Convert.ToString(dr["LinkTel"]);
                    model.YardName = Convert.ToString(dr["YardName"]);
                    model.LinkManSe = Convert.ToString(dr["LinkManSe"]);
                    model.LinkTelSe = Convert.ToString(dr["LinkTelSe"]);
                    model.RtnYardName = Convert.ToString(dr["RtnYardName"]);
                    model.BsType = Convert.ToString(dr["BsType"]);
                    model.CustName = Convert.ToString(dr["CustName"]);
                    model.CustLikeManName = Convert.ToString(dr["CustLikeManName"]);
                    model.CustTel = Convert.ToString(dr["CustTel"]);
                    model.ChangedReson = Convert.ToString(dr["ChangedReson"]);
                    model.FactoryAddr = Convert.ToString(dr["FactoryAddr"]);
                    model.DispatchName = Convert.ToString(dr["DispatchName"]);
                    model.INVOICENO = Convert.ToString(dr["INVOICENO"]);
                    model.KINDPKGS = Convert.ToString(dr["KINDPKGS"]);
                    model.CUSTNO = Convert.ToString(dr["CUSTNO"]);

                    // RoadFee is assigned only when the column is not NULL, because
                    // Convert.ToDecimal would throw on DBNull; otherwise the model keeps its own
                    // default.
                    if (dr["RoadFee"] != DBNull.Value) model.RoadFee = Convert.ToDecimal(dr["RoadFee"]);
                    list.Add(model);
                }
                dr.Close();
            }
            return list;
        }

    }
}
