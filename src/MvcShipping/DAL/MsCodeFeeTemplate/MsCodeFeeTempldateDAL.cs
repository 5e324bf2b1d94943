/*
 * Reads and writes fee templates, which are a header row in code_fee_template plus detail rows in
 * code_fee_templatedetail. Header queries go through GetDataList. It first asks GetRangDAStr for a
 * visibility filter built from the user's authority row and ANDs it onto the caller's condition,
 * then SetData maps each row to a CodeFeeTemplate. Detail rows go through GetBodyList and
 * SetBodyData, which apply no such filter. SaveDetail replaces all detail rows of one template
 * inside a transaction, and DeleteDetail removes a header together with its details. GetFeeUnit
 * builds a unit list from container codes plus fixed entries.
 */
using HcUtility.Comm;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CalbeRo.MvcShipping.Models.MsCodeFeeTemplate;
using System.Data;
using System.Data.Common;


namespace CalbeRo.MvcShipping.DAL.MsCodeFeeTemplate
{
    /// <summary>
    /// Every member is static and creates its own Database from DatabaseFactory's default
    /// configuration, so calls share no state and need no set-up order.
    /// </summary>
    public class MsCodeFeeTempldateDAL
    {

        /// <summary> 
        /// 返回列表 
        /// </summary> 
        /// <param name="strCondition">条件</param> 

        public static List<CodeFeeTemplate> GetDataList(string strCondition,string userid,string usercode,string orgcode, string sort = null)
        {
            // Passing an empty tb means the "index" branches of GetRangDAStr never apply here, so
            // the returned filter depends only on the user's VISIBLERANGE and on userid or
            // orgcode.
            string strsql = GetRangDAStr("", userid, usercode, orgcode);
            if (!string.IsNullOrEmpty(strsql))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    // The caller's condition is wrapped in parentheses so that an OR inside it
                    // stays bound to the range filter. For example, NAME='A' or NAME='B' becomes
                    // (NAME='A' or NAME='B') and  CREATEUSER='u1'.
                    strCondition = "(" + strCondition + ") and " + strsql;
                }
                else
                {
                    strCondition = strsql;
                }
            }
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("GID,OPTYPE,FEETYPE,NAME,[DESCRIPTION],CREATEUSER,CREATETIME");
            strSql.Append(",MODIFIEDUSER,MODIFIEDTIME,REMARK,CORPID");
            // A FEETYPE of 1 shows as 收, and any other value, null included, shows as 付.
            strSql.Append(",(CASE FEETYPE WHEN 1 THEN '收' ELSE '付' END) AS FEETYPEREF");
            // These correlated subqueries resolve display text row by row. When nothing matches,
            // the column is null and SetData's Convert.ToString turns it into an empty string.
            strSql.Append(",(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=96002 and EnumValueID=code_fee_template.OPTYPE) as OPTYPEREF");
            strSql.Append(",(select ShowName from [user] where GID=code_fee_template.CREATEUSER) as CREATEUSERREF");
            strSql.Append(",ISPUBLIC");
            strSql.Append(" from code_fee_template  ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            // When Getsortstring yields nothing for the given sort, the list falls back to
            // ordering by NAME.
            var sortsql = CalbeRo.Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortsql))
            {
                strSql.Append(" order by " + sortsql);
            }
            else
            {
                strSql.Append(" order by NAME");
            }
            return SetData(strSql);
        }

        /// <summary>
        /// Because GetDataList applies the user's range filter, a template the user may not see is
        /// treated like a missing one. In that case the method returns a new blank template with
        /// CREATEUSER set to userid and CORPID to orgcode, so callers never receive null. When
        /// several rows match, the first by NAME wins.
        /// </summary>
        public static CodeFeeTemplate GetData(string condition,string userid,string usercode,string orgcode)
        {
            CodeFeeTemplate model = null;
            List<CodeFeeTemplate> Calendar = GetDataList(condition, userid, usercode, orgcode, null);
            if (Calendar.Count > 0)
                model = Calendar[0];
            if (model == null) {
                model = new CodeFeeTemplate();
                model.CREATEUSER = userid;
                model.CORPID = orgcode;
            }
            return model;
        }

        /// <summary>
        /// Runs the assembled SQL text as is, with no parameters. OPTYPE and FEETYPE go through
        /// Convert.ToInt16 without a DBNull check, so a null in either column throws. CREATETIME
        /// keeps its default when the column is null.
        /// </summary>
        private static List<CodeFeeTemplate> SetData(StringBuilder strSql)
        {
            List<CodeFeeTemplate> result = new List<CodeFeeTemplate>();

            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(System.Data.CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    CodeFeeTemplate model = new CodeFeeTemplate();
                    model.GID = Convert.ToString(dr["GID"]);
                    model.OPTYPE = Convert.ToInt16(dr["OPTYPE"]);
                    model.FEETYPE = Convert.ToInt16(dr["FEETYPE"]);
                    model.OPTYPEREF =Convert.ToString( dr["OPTYPEREF"]);
                    model.FEETYPEREF = Convert.ToString(dr["FEETYPEREF"]);
                    model.NAME = Convert.ToString(dr["NAME"]);
                    model.DESCRIPTION = Convert.ToString(dr["DESCRIPTION"]);
                    model.CORPID = Convert.ToString(dr["CORPID"]);
                    model.REMARK = Convert.ToString(dr["REMARK"]);
                    model.CREATEUSER = Convert.ToString(dr["CREATEUSER"]);
                    model.CREATEUSERREF = Convert.ToString(dr["CREATEUSERREF"]);
                    if (dr["CREATETIME"] != DBNull.Value)
                        model.CREATETIME = Convert.ToDateTime(dr["CREATETIME"]);
                    // ISPUBLIC is carried as a string, so whatever the column holds is kept in its
                    // text form.
                    model.ISPUBLIC = Convert.ToString(dr["ISPUBLIC"]);
                    result.Add(model);
                }
                dr.Close();
            }
            return result;
        }


        /// <summary>
        /// Unlike GetDataList, this applies no range filter: strCondition is appended directly, and
        /// rows default to ordering by SORT.
        /// </summary>
        public static List<CodeFeeTemplateDetail> GetBodyList(string strCondition, string sort = null)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("GID,TEMPLATEID,FEENAME,CUSTOMERNAME,CLIENT,UNIT");
            strSql.Append(",CURRENCY,UNITPRICE,REMARK,SORT,CREATEUSER,CREATETIME,EXCHANGERATE,ISCTN");
            strSql.Append(",(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=96001 and EnumValueID=code_fee_templatedetail.CLIENT) as CLIENTREF");
            // An ISCTN of 1 shows as 是, and anything else, null included, shows as 否.
            strSql.Append(",(case ISCTN when 1 then '是' else '否' end) as ISCTNREF,ISINVOICE,ISADVANCEDPAY ");
            strSql.Append(" from code_fee_templatedetail  ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            var sortsql = CalbeRo.Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortsql))
            {
                strSql.Append(" order by " + sortsql);
            }
            else
            {
                strSql.Append(" order by SORT ");
            }
            return SetBodyData(strSql);
        }

        /// <summary>
        /// Nullable numeric and boolean columns are assigned only when non-null, so a null
        /// UNITPRICE, SORT or ISCTN leaves the model's default value in place.
        /// </summary>
        private static List<CodeFeeTemplateDetail> SetBodyData(StringBuilder strSql)
        {
            List<CodeFeeTemplateDetail> result = new List<CodeFeeTemplateDetail>();

            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(System.Data.CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    CodeFeeTemplateDetail model = new CodeFeeTemplateDetail();
                    model.GID = Convert.ToString(dr["GID"]);
                    model.TEMPLATEID = Convert.ToString(dr["TEMPLATEID"]);
                    if (dr["UNITPRICE"] != DBNull.Value)
                        model.UNITPRICE = Convert.ToDecimal(dr["UNITPRICE"]);
                    if (dr["EXCHANGERATE"] != DBNull.Value)
                        model.EXCHANGERATE = Convert.ToDecimal(dr["EXCHANGERATE"]);

                    model.FEENAME = Convert.ToString(dr["FEENAME"]);
                    model.CUSTOMERNAME = Convert.ToString(dr["CUSTOMERNAME"]);
                    if (dr["CLIENT"] != DBNull.Value)
                        model.CLIENT = Convert.ToInt16(dr["CLIENT"]);

                    model.CLIENTREF = Convert.ToString(dr["CLIENTREF"]);

                    model.UNIT = Convert.ToString(dr["UNIT"]);
                    model.CURRENCY = Convert.ToString(dr["CURRENCY"]);
                    model.REMARK = Convert.ToString(dr["REMARK"]);
                    if (dr["SORT"] != DBNull.Value)
                        model.SORT = Convert.ToInt16(dr["SORT"]);
                    model.CREATEUSER = Convert.ToString(dr["CREATEUSER"]);
                    // CREATETIME is kept as a string. SaveDetail writes it as
                    // DateTime.Now.ToString(), so its text follows the server's current culture.
                    model.CREATETIME = Convert.ToString(dr["CREATETIME"]);
                    if (dr["ISCTN"] != DBNull.Value)
                        model.ISCTN = Convert.ToBoolean(dr["ISCTN"]);

                    model.ISCTNREF = Convert.ToString(dr["ISCTNREF"]);

                    if (dr["ISINVOICE"] != DBNull.Value)
                        model.ISINVOICE = Convert.ToBoolean(dr["ISINVOICE"]);
                    if (dr["ISADVANCEDPAY"] != DBNull.Value)
                        model.ISADVANCEDPAY = Convert.ToBoolean(dr["ISADVANCEDPAY"]);
                    result.Add(model);
                }
                dr.Close();
            }
            return result;
        }




        /// <summary>
        /// Performs a delete-then-insert replace. Every detail row with TEMPLATEID equal to
        /// headData.GID is removed, then each bodyList item is inserted, all in one transaction. A
        /// null or empty bodyList therefore leaves the template with no details. The header row
        /// itself is not written. Any exception rolls back and returns Success false, and the
        /// exception text is discarded.
        /// </summary>
        public static DBResult SaveDetail(CodeFeeTemplate headData, List<CodeFeeTemplateDetail> bodyList, string userid)
        {
            DBResult dbResult = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();

            //开启连接
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                //开启事务
                DbTransaction dbTran = conn.BeginTransaction();
                try
                {

                    // Because the rows are deleted and recreated, every detail row gets a new GID
                    // on each save. Anything that stored an old detail GID will no longer find it.
                    DbCommand DeleteCmd = db.GetSqlStringCommand(
                           " delete from code_fee_templatedetail where TEMPLATEID=@TEMPLATEID");
                    db.AddInParameter(DeleteCmd, "@TEMPLATEID", DbType.String, headData.GID);
                    db.ExecuteNonQuery(DeleteCmd, dbTran);

                    DbCommand insertCmd = db.GetSqlStringCommand(
                           @"insert into code_fee_templatedetail (GID,TEMPLATEID,FEENAME,CUSTOMERNAME,CLIENT,UNIT,CURRENCY,UNITPRICE,REMARK,SORT,CREATEUSER,CREATETIME,EXCHANGERATE,ISCTN,ISINVOICE,ISADVANCEDPAY) 
                                   values (@GID,@TEMPLATEID,@FEENAME,@CUSTOMERNAME,@CLIENT,@UNIT,@CURRENCY,@UNITPRICE,@REMARK,@SORT,@CREATEUSER,@CREATETIME,@EXCHANGERATE,@ISCTN,@ISINVOICE,@ISADVANCEDPAY) ");

                    //插入body

                    if (bodyList != null)
                    {
                        foreach (var item in bodyList)
                        {
                            // One command is reused for every row, so its parameters must be
                            // cleared each pass. Otherwise the second iteration would add a second
                            // @GID and a second of each other parameter.
                            insertCmd.Parameters.Clear();
                            // A fresh GUID is generated per row, and item.GID is not used.
                            db.AddInParameter(insertCmd, "@GID", DbType.String, Guid.NewGuid().ToString());
                            db.AddInParameter(insertCmd, "@TEMPLATEID", DbType.String, headData.GID);
                            db.AddInParameter(insertCmd, "@FEENAME", DbType.String, item.FEENAME);
                            db.AddInParameter(insertCmd, "@CUSTOMERNAME", DbType.String, item.CUSTOMERNAME);
                            db.AddInParameter(insertCmd, "@CLIENT", DbType.Int32, item.CLIENT);
                            db.AddInParameter(insertCmd, "@UNIT", DbType.String, item.UNIT);
                            db.AddInParameter(insertCmd, "@CURRENCY", DbType.String, item.CURRENCY);
                            db.AddInParameter(insertCmd, "@UNITPRICE", DbType.Decimal, item.UNITPRICE);
                            db.AddInParameter(insertCmd, "@REMARK", DbType.String, item.REMARK);
                            db.AddInParameter(insertCmd, "@SORT", DbType.Int32, item.SORT);
                            // CREATEUSER and CREATETIME are stamped with the saving user and the
                            // current time on every row, including rows that existed before this
                            // save.
                            db.AddInParameter(insertCmd, "@CREATEUSER", DbType.String, userid);
                            db.AddInParameter(insertCmd, "@CREATETIME", DbType.String, DateTime.Now.ToString());
                            db.AddInParameter(insertCmd, "@EXCHANGERATE", DbType.Decimal, item.EXCHANGERATE);
                            db.AddInParameter(insertCmd, "@ISCTN", DbType.Boolean, item.ISCTN);
                            db.AddInParameter(insertCmd, "@ISINVOICE", DbType.Boolean, item.ISINVOICE);
                            db.AddInParameter(insertCmd, "@ISADVANCEDPAY", DbType.Boolean, item.ISADVANCEDPAY);
                            db.ExecuteNonQuery(insertCmd, dbTran);
                        }
                    }


                    // The commit happens only after the delete and all inserts succeed, so a
                    // failure on any row keeps the previous detail set intact.
                    dbTran.Commit();

                }
                catch (Exception ex)
                {
                    // Rolling back also undoes the delete issued at the start of the transaction.
                    dbTran.Rollback();

                    dbResult.Success = false;
                    dbResult.Message = "保存出现错误，请重试或联系系统管理员";
                    return dbResult;
                }

            }
            // Reached only after a successful commit, because the catch block returns early.
            dbResult.Success = true;
            dbResult.Message = "保存成功";
            return dbResult;
        }


        /// <summary>
        /// Deletes the header and then its details in one transaction, so either both go or neither
        /// does. A GID with no matching rows still succeeds, because zero affected rows is not an
        /// error. It returns the same messages as SaveDetail.
        /// </summary>
        public static DBResult DeleteDetail(CodeFeeTemplate headData)
        {
            DBResult dbResult = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();

            //开启连接
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                //开启事务
                DbTransaction dbTran = conn.BeginTransaction();
                try
                {

                    DbCommand headDeleteCmd = db.GetSqlStringCommand(
                           " delete from code_fee_template where GID=@GID");
                    db.AddInParameter(headDeleteCmd, "@GID", DbType.String, headData.GID);
                    db.ExecuteNonQuery(headDeleteCmd, dbTran);
                    DbCommand bodyDeleteCmd = db.GetSqlStringCommand(
                           " delete from code_fee_templatedetail where TEMPLATEID=@TEMPLATEID");
                    db.AddInParameter(bodyDeleteCmd, "@TEMPLATEID", DbType.String, headData.GID);
                    db.ExecuteNonQuery(bodyDeleteCmd, dbTran);


                    dbTran.Commit();

                }
                catch (Exception ex)
                {
                    dbTran.Rollback();

                    dbResult.Success = false;
                    dbResult.Message = "保存出现错误，请重试或联系系统管理员";
                    return dbResult;
                }

            }
            dbResult.Success = true;
            dbResult.Message = "保存成功";
            return dbResult;
        }



        /// <summary> 
        /// 获取费用单位下拉
        /// </summary> 
        /// <param name="strCondition">条件</param> 

        public static List<FeeUnit> GetFeeUnit(string strCondition)
        {
            // The result starts with one entry per CTN value in code_ctn, in the order the
            // database returns them. Twelve fixed units are always appended after those, even when
            // the query returns nothing. Nothing is de-duplicated, so a CTN equal to TEU appears
            // twice.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT CTN from code_ctn");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }

            Database db = DatabaseFactory.CreateDatabase();
            List<FeeUnit> list = new List<FeeUnit>();

            using (IDataReader dr = db.ExecuteReader(System.Data.CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    FeeUnit model = new FeeUnit();
                    model.UNIT = Convert.ToString(dr["CTN"]);

                    list.Add(model);
                }
                dr.Close();
            }

            // The fixed entries are appended in this exact order, which sets their position in the
            // returned list.
            FeeUnit model1 = new FeeUnit();
            model1.UNIT = "单票";
            list.Add(model1);

            FeeUnit model2 = new FeeUnit();
            model2.UNIT = "重量";
            list.Add(model2);

            FeeUnit model3 = new FeeUnit();
            model3.UNIT = "尺码";
            list.Add(model3);

            FeeUnit model4 = new FeeUnit();
            model4.UNIT = "TEU";
            list.Add(model4);

            FeeUnit model5 = new FeeUnit();
            model5.UNIT = "箱型";
            list.Add(model5);

            FeeUnit model6 = new FeeUnit();
            model6.UNIT = "CBM";
            list.Add(model6);

            FeeUnit model7 = new FeeUnit();
            model7.UNIT = "BILL";
            list.Add(model7);

            FeeUnit model8 = new FeeUnit();
            model8.UNIT = "件数";
            list.Add(model8);

            FeeUnit model9 = new FeeUnit();
            model9.UNIT = "车";
            list.Add(model9);

            FeeUnit model10 = new FeeUnit();
            model10.UNIT = "自然箱";
            list.Add(model10);

            FeeUnit model11 = new FeeUnit();
            model11.UNIT = "小时";
            list.Add(model11);


            FeeUnit model12 = new FeeUnit();
            model12.UNIT = "个";
            list.Add(model12);

            return list;
        }

        /// <summary>
        /// Builds a SQL predicate from the user's VISIBLERANGE for the modCodeFeeTemplateSet entry
        /// in VW_User_Authority. The result is meant to be joined with AND onto a WHERE clause, and
        /// an empty return means no extra filter. userid is passed as a parameter for the lookup,
        /// while the returned predicate embeds values through SqlQuote.
        /// </summary>
        public static string GetRangDAStr(string tb, string userid, string usercode, string orgcode)
        {
            string str = "";
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append(" VISIBLERANGE,OPERATERANGE ");
            strSql.Append("  from VW_User_Authority ");
            strSql.Append("  where [NAME]='modCodeFeeTemplateSet' and USERID=@USERID and ISDELETE=0");
            // These defaults apply when the user has no authority row, so such a user falls into
            // the "4" branch and sees nothing.
            string VISIBLERANGE = "4";
            string OPERATERANGE = "4";
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(strSql.ToString());
            db.AddInParameter(cmd, "@USERID", DbType.String, userid);
            using (IDataReader dr = db.ExecuteReader(cmd))
            {
                while (dr.Read())
                {
                    VISIBLERANGE = Convert.ToString(dr["VISIBLERANGE"]);
                    OPERATERANGE = Convert.ToString(dr["OPERATERANGE"]);
                    // Only the first row is read. The query has no ORDER BY, so if a user has
                    // several rows, the one used is whichever the database returns first.
                    break;
                }
                dr.Close();
            }
            // A VISIBLERANGE other than 1, 2, 3 or 4, such as an empty value, matches no branch.
            // The method then returns an empty string, and GetDataList adds no range filter.
            if (VISIBLERANGE == "4")//无权限
            {
                // The predicate 1=2 is never true, so the query still runs but returns no rows.
                str = " 1=2";
            }
            else if (VISIBLERANGE == "3")//自己
            {
                if (tb == "index")
                {
                    // The userid is embedded as a quoted literal, so the rows kept are those whose
                    // CREATEUSER equals that value.
                    str = " CREATEUSER='" + SqlQuote(userid) + "'";
                }
                else
                {
                    str = " CREATEUSER='" + SqlQuote(userid) + "'";
                }
            }
            else if (VISIBLERANGE == "2")//本部门
            {
                if (tb == "index")
                {
                    // Only the CORPID column is uppercased, and orgcode is compared as passed. For
                    // example, orgcode ABC matches a CORPID of abc, but orgcode abc matches
                    // nothing.
                    str = " UPPER(CORPID)='" + SqlQuote(orgcode) + "'";
                }
                else
                {
                    str = " UPPER(CORPID)='" + SqlQuote(orgcode) + "'";
                }
            }
            else if (VISIBLERANGE == "1")//所有
            {
                // Value "1" produces the same CORPID predicate as value "2".
                str = " UPPER(CORPID)='" + SqlQuote(orgcode) + "'";

            }
            return str;
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal; for example,
        /// a'b becomes a''b. A null stays null, and concatenation turns it into an empty string, so
        /// the result reads CREATEUSER=''.
        /// </summary>
        private static string SqlQuote(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
