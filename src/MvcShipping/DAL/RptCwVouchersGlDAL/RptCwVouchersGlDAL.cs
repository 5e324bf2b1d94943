namespace CalbeRo.MvcShipping.DAL.RptCwVouchersGlDAL
{
    using CalbeRo.Areas.CommMng.DAL;
    using CalbeRo.Areas.CommMng.Models;
    using CalbeRo.DataAccess;
    using CalbeRo.EntityDA;
    using CalbeRo.MvcShipping.Models.RptCwVouchersGl;
    using Microsoft.Practices.EnterpriseLibrary.Data;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;
    using System.Text;

    public class RptCwVouchersGlDAL
    {
        public static List<RptCwVouchersGl> GetDataList(string strCondition, string strCbZKM, string VOUDATEbgn, string userid, string companyid, string sort = null)
        {
            StringBuilder cmdText = new StringBuilder();
            string str = GetDataListSQL(strCondition, strCbZKM, VOUDATEbgn, userid, companyid);
            cmdText.Append(str);
            string text2 = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(text2))
            {
                cmdText.Append(" order by " + text2);
            }
            else
            {
                cmdText.Append(" order by ACCID,ACCNAME");
            }
            return SetData(cmdText);
        }

        public static List<RptCwVouchersGl> GetDataSumList(string strCondition, string strCbZKM, string VOUDATEbgn, string userid, string companyid)
        {
            StringBuilder cmdText = new StringBuilder();
            cmdText.Append("select '合计：' as [GID],'' as [ACCID],'' as [ACCNAME],'' as [ACCGID],'' as [PACCGID],isnull(sum(DR),0) as [DR],isnull(sum(CR),0) as [CR],'' as CREATEUSER, '' as CORPID from [cw_vouitems_gl_rpt_temp] where CREATEUSER='" + SqlQuote(userid) + "' and CORPID='" + SqlQuote(companyid) + "' and (PACCGID='ZC' or PACCGID='FZ' or PACCGID='GT' or PACCGID='QY' or PACCGID='CB' or PACCGID='SY')");
            return SetData(cmdText);
        }

        private static List<RptCwVouchersGl> SetData(StringBuilder strSql)
        {
            List<RptCwVouchersGl> list = new List<RptCwVouchersGl>();
            Database database = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    RptCwVouchersGl item = new RptCwVouchersGl {
                        GID = (reader["GID"] == null) ? "" : Convert.ToString(reader["GID"]),
                        ACCID = (reader["ACCID"] == null) ? "" : Convert.ToString(reader["ACCID"]),
                        ACCNAME = (reader["ACCNAME"] == null) ? "" : Convert.ToString(reader["ACCNAME"]),
                        DR = (reader["DR"] == null) ? 0M : Convert.ToDecimal(reader["DR"]),
                        CR = (reader["CR"] == null) ? 0M : Convert.ToDecimal(reader["CR"])
                    };
                    list.Add(item);
                }
                reader.Close();
            }
            return list;
        }

        public static string GetDataListStr(string strCondition, string strCbZKM, string VOUDATEbgn, string userid, string companyid)
        {
            StringBuilder builder = new StringBuilder();
            string str = GetDataListSQL(strCondition, strCbZKM, VOUDATEbgn, userid, companyid);
            builder.Append(str);
            builder.Append(" order by ACCID,ACCNAME");
            return builder.ToString();
        }

        private static string SqlQuote(string value)
        {
            return (value == null) ? "" : value.Replace("'", "''");
        }

        private static SqlParameter[] UserParms(string userid, string companyid)
        {
            return new SqlParameter[] { new SqlParameter("@userid", userid ?? ""), new SqlParameter("@companyid", companyid ?? "") };
        }

        public static string GetDataListSQL(string strCondition, string strCbZKM, string VOUDATEbgn, string userid, string companyid)
        {
            SqlTransaction transaction;
            T_ALL_DA t_alL_da = new T_ALL_DA();
            string str = DateTime.Parse(VOUDATEbgn).ToString("yyyy-MM");
            int year = DateTime.Parse(VOUDATEbgn).Year;
            string str2 = year.ToString();
            int num2 = 0;
            int num = 0;
            if (!string.IsNullOrEmpty(strCondition))
            {
                strCondition = " and " + strCondition;
            }
            using (transaction = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    string cmdText = "delete from [cw_vouitems_gl_rpt_temp] where CREATEUSER=@userid and CORPID=@companyid";
                    num2 = SqlHelper.ExecuteNonQuery(transaction, CommandType.Text, cmdText, UserParms(userid, companyid));
                    if (num2 < 0)
                    {
                        num = -3;
                        transaction.Rollback();
                    }
                    string[] textArray1 = new string[] { "insert into [cw_vouitems_gl_rpt_temp]([GID],[ACCID],[ACCNAME],[ACCGID],[PACCGID],[DR],[CR],[CREATEUSER],[CORPID]) select newid() as GID,ACCID,ACCNAME,ACCGID,PACCGID,ISNULL(SUM(DR),0) as DR,ISNULL(SUM(CR),0) as CR, @userid as CREATEUSER, @companyid as CORPID from (select ACCID,ACCNAME,ACCGID=(select top 1 gid from cw_accitems_gl WHERE ACCID=VW_cw_vouchers_vouitems_gl.ACCID and [YEAR]='", str2, "'),PACCGID=(select top 1 PACCGID from cw_accitems_gl WHERE ACCID=VW_cw_vouchers_vouitems_gl.ACCID and [YEAR]='", str2, "'),(case when isnull(AMTDR,0)=0 THEN isnull(convert(numeric(18,2),round(FCYDR*FCYEXRATE,2)),0) else isnull(AMTDR,0) END) as DR,(case when isnull(AMTCR,0)=0 THEN isnull(convert(numeric(18,2),round(FCYCR*FCYEXRATE,2)),0) else isnull(AMTCR,0) END) as CR from VW_cw_vouchers_vouitems_gl where ISDELETE=0 and ISCHECKED=1", strCondition, ") as a GROUP BY ACCID,ACCNAME,ACCGID,PACCGID" };
                    cmdText = string.Concat(textArray1);
                    num2 = SqlHelper.ExecuteNonQuery(transaction, CommandType.Text, cmdText, UserParms(userid, companyid));
                    if (num2 < 0)
                    {
                        num = -4;
                        transaction.Rollback();
                    }
                    textArray1 = new string[] { "select PACCGID from (select ACCID,ACCNAME,ACCGID=(select top 1 gid from cw_accitems_gl WHERE ACCID=VW_cw_vouchers_vouitems_gl.ACCID and [YEAR]='", str2, "'),PACCGID=(select top 1 PACCGID from cw_accitems_gl WHERE ACCID=VW_cw_vouchers_vouitems_gl.ACCID and [YEAR]='", str2, "'),(case when isnull(AMTDR,0)=0 THEN isnull(convert(numeric(18,2),round(FCYDR*FCYEXRATE,2)),0) else isnull(AMTDR,0) END) as DR,(case when isnull(AMTCR,0)=0 THEN isnull(convert(numeric(18,2),round(FCYCR*FCYEXRATE,2)),0) else isnull(AMTCR,0) END) as CR from VW_cw_vouchers_vouitems_gl where ISDELETE=0 and ISCHECKED=1", strCondition, ") as a GROUP BY PACCGID" };
                    cmdText = string.Concat(textArray1);
                    DataSet allSQL = t_alL_da.GetAllSQL(cmdText);
                    if (allSQL != null)
                    {
                        if (allSQL.Tables[0].Rows.Count > 0)
                        {
                            for (int i = 0; i < allSQL.Tables[0].Rows.Count; i++)
                            {
                                string str6 = allSQL.Tables[0].Rows[i]["PACCGID"].ToString().Trim();
                                if (((str6 != "0") && (str6 != "ZC")) && (((str6 != "FZ") && (str6 != "GT")) && ((str6 != "QY") && (str6 != "CB"))))
                                {
                                    if (str6 != "SY")
                                    {
                                        string sQLStr = "SELECT GID,ACCID,ACCNAME,DETAILED,DC,ISFCY,ISDEPTACC,ISEMPLACC,ISCORPACC,ISITEMACC,REMARKS,[YEAR],[MONTH],PACCGID,ACCATTRIBUTE,ISENABLE,ACCTYPE,PACCID=(select top 1 ACCID from [cw_accitems_gl] as a where a.gid=cw_accitems_gl.PACCGID),PACCNAME=(select top 1 ACCNAME from [cw_accitems_gl] as b where b.gid=cw_accitems_gl.PACCGID),gid as [id],ACCID+' '+ACCNAME as [NAME],0 as DR,0 as CR from [cw_accitems_gl] WITH(NOLOCK) where [YEAR]=SUBSTRING('" + str + "',1,4) order by [YEAR],ACCID";
                                        DataSet set2 = t_alL_da.GetAllSQL(sQLStr);
                                        if (set2 != null)
                                        {
                                            if (set2.Tables[0].Rows.Count <= 0)
                                            {
                                                continue;
                                            }
                                            while ((str6.Trim() != ""))
                                            {
                                                int num4 = 0;
                                                while (num4 < set2.Tables[0].Rows.Count)
                                                {
                                                    if (set2.Tables[0].Rows[num4]["GID"].ToString().Trim() != str6)
                                                    {
                                                        num4++;                                                        
                                                        continue;
                                                    }
                                                    else
                                                    {
                                                        textArray1 = new string[] { "insert into [cw_vouitems_gl_rpt_temp]([GID],[ACCID],[ACCNAME],[ACCGID],[PACCGID],[DR],[CR],[CREATEUSER],[CORPID]) select newid() as GID,@ACCID as ACCID,@ACCNAME as ACCNAME,@ACCGID as ACCGID,@PACCGID as PACCGID,ISNULL(SUM(DR),0) as DR,ISNULL(SUM(CR),0) as CR, @userid as CREATEUSER, @companyid as CORPID from (select ACCID,ACCNAME,ACCGID=(select top 1 gid from cw_accitems_gl WHERE ACCID=VW_cw_vouchers_vouitems_gl.ACCID and [YEAR]='", str2, "'),PACCGID=(select top 1 PACCGID from cw_accitems_gl WHERE ACCID=VW_cw_vouchers_vouitems_gl.ACCID and [YEAR]='", str2, "'),(case when isnull(AMTDR,0)=0 THEN isnull(convert(numeric(18,2),round(FCYDR*FCYEXRATE,2)),0) else isnull(AMTDR,0) END) as DR,(case when isnull(AMTCR,0)=0 THEN isnull(convert(numeric(18,2),round(FCYCR*FCYEXRATE,2)),0) else isnull(AMTCR,0) END) as CR from VW_cw_vouchers_vouitems_gl where ISDELETE=0 and ISCHECKED=1", strCondition, ") as a where PACCGID=@PARENTGID" };
                                                        cmdText = string.Concat(textArray1);
                                                        SqlParameter[] parms = new SqlParameter[] {
                                                            new SqlParameter("@ACCID", set2.Tables[0].Rows[num4]["ACCID"].ToString().Trim()),
                                                            new SqlParameter("@ACCNAME", set2.Tables[0].Rows[num4]["ACCNAME"].ToString().Trim()),
                                                            new SqlParameter("@ACCGID", set2.Tables[0].Rows[num4]["GID"].ToString().Trim()),
                                                            new SqlParameter("@PACCGID", set2.Tables[0].Rows[num4]["PACCGID"].ToString().Trim()),
                                                            new SqlParameter("@userid", userid ?? ""),
                                                            new SqlParameter("@companyid", companyid ?? ""),
                                                            new SqlParameter("@PARENTGID", str6.Trim())
                                                        };
                                                        num2 = SqlHelper.ExecuteNonQuery(transaction, CommandType.Text, cmdText, parms);
                                                        if (num2 < 0)
                                                        {
                                                            num = -5;
                                                            transaction.Rollback();
                                                        }
                                                        if (set2.Tables[0].Rows[num4]["PACCGID"].ToString().Trim() == "0")
                                                        {
                                                            str6 = "";
                                                        }
                                                        else if (set2.Tables[0].Rows[num4]["PACCGID"].ToString().Trim() == "ZC")
                                                        {
                                                            str6 = "";
                                                        }
                                                        else if (set2.Tables[0].Rows[num4]["PACCGID"].ToString().Trim() == "FZ")
                                                        {
                                                            str6 = "";
                                                        }
                                                        else if (set2.Tables[0].Rows[num4]["PACCGID"].ToString().Trim() == "GT")
                                                        {
                                                            str6 = "";
                                                        }
                                                        else if (set2.Tables[0].Rows[num4]["PACCGID"].ToString().Trim() == "QY")
                                                        {
                                                            str6 = "";
                                                        }
                                                        else if (set2.Tables[0].Rows[num4]["PACCGID"].ToString().Trim() == "CB")
                                                        {
                                                            str6 = "";
                                                        }
                                                        else
                                                        {
                                                            if (set2.Tables[0].Rows[num4]["PACCGID"].ToString().Trim() == "SY")
                                                            {
                                                                str6 = "";
                                                            }
                                                            else
                                                            {
                                                                str6 = set2.Tables[0].Rows[num4]["PACCGID"].ToString().Trim();
                                                            }
                                                        }
                                                        break;
                                                    }
                                                }
                                                if (num4 >= set2.Tables[0].Rows.Count)
                                                {
                                                    str6 = "";
                                                }
                                            }
                                        }
                                        continue;
                                    }
                                }
                            }
                        }
                    }
                    num = 1;
                    transaction.Commit();
                }
                catch (Exception exception1)
                {
                    Exception ex = exception1;
                    transaction.Rollback();
                    num = -6;
                    throw ex;
                }
                finally
                {
                    SqlHelper.CloseConnection();
                    transaction.Dispose();
                }
            }
            using (transaction = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    string str8 = "insert into [cw_vouitems_gl_rpt_temp]([GID],[ACCID],[ACCNAME],[ACCGID],[PACCGID],[DR],[CR],[CREATEUSER],[CORPID]) (select newid() as [GID],'合计：' as [ACCID],'' as [ACCNAME],'' as [ACCGID],'' as [PACCGID],isnull(sum(DR),0) as [DR],isnull(sum(CR),0) as [CR],@userid as CREATEUSER, @companyid as CORPID from [cw_vouitems_gl_rpt_temp] WITH(NOLOCK) where CREATEUSER=@userid and CORPID=@companyid and (PACCGID='ZC' or PACCGID='FZ' or PACCGID='GT' or PACCGID='QY' or PACCGID='CB' or PACCGID='SY'))";
                    num2 = SqlHelper.ExecuteNonQuery(transaction, CommandType.Text, str8, UserParms(userid, companyid));
                    if (num2 < 0)
                    {
                        num = -7;
                        transaction.Rollback();
                    }
                    num = 1;
                    transaction.Commit();
                }
                catch (Exception exception2)
                {
                    Exception exception3 = exception2;
                    transaction.Rollback();
                    num = -8;
                    throw exception3;
                }
                finally
                {
                    SqlHelper.CloseConnection();
                    transaction.Dispose();
                }
            }
            StringBuilder builder = new StringBuilder();
            string[] textArray8 = new string[] { "SELECT * from [cw_vouitems_gl_rpt_temp] where CREATEUSER='", SqlQuote(userid), "' and CORPID='", SqlQuote(companyid), "' and (ACCID='合计：'", strCbZKM, ")" };
            builder.Append(string.Concat(textArray8));
            return builder.ToString();
        }

        public static string GetData()
        {
            string aCCDATE = BasicDataRefDAL.GetACCDATE();
            DateTime time = DateTime.Parse(aCCDATE + "-01");
            DateTime time2 = time.AddMonths(1).AddDays(-1.0);
            string str2 = time2.Year.ToString();
            string str3 = time2.Month.ToString();
            if (str3.Length == 1)
            {
                str3 = "0" + str3;
            }
            string str4 = time2.Day.ToString();
            string str5 = str2 + "-" + str3 + "-01";
            string str6 = str2 + "-" + str3 + "-" + str4;
            return (str5 + "，" + str6);
        }

        public static string getlbTitle(string strCondition, string strCbZKM, string VOUDATEbgn)
        {
            if (!string.IsNullOrEmpty(strCondition))
            {
                strCondition = " and " + strCondition;
            }
            T_ALL_DA t_alL_da = new T_ALL_DA();
            string sQLStr = "select count(VOUALLNO) as inum from (select VOUALLNO from VW_cw_vouchers_vouitems_gl where ISDELETE=0 and ISCHECKED=1" + strCondition + " group by VOUALLNO) as a";
            int num = int.Parse(t_alL_da.GetStrSQL("inum", sQLStr));
            sQLStr = "select isnull(sum(ATTACHS),0) as inum from (select VOUALLNO,ATTACHS from VW_cw_vouchers_vouitems_gl where ISDELETE=0 and ISCHECKED=1" + strCondition + " group by VOUALLNO,ATTACHS) as a";
            int num2 = int.Parse(t_alL_da.GetStrSQL("inum", sQLStr));
            return ("【凭证数：" + num + " 张，附件数：" + num2 + " 张】");
        }
    }
}
