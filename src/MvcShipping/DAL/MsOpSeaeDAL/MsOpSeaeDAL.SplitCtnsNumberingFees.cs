/*
 * Stores and reads how sea-export orders (op_seae) are split under a master order, numbers new
 * orders from configurable code rules, and checks or flips an order's fee lock. AddFenAdd and
 * SaveFenCtn write op_ctn_fen rows that give each sub-order a share of a container's packages,
 * weight and volume; GetFenCtnList and GetSeaeFenCtnList read those rows back, joined to container
 * and order data. Each write method opens its own connection and transaction and returns a
 * DBResult rather than throwing, while LockFeeStatus and UnLockFeeStatus rethrow. getCodeRule
 * builds a prefix from a code_rule row and the current date parts, then increments the highest
 * matching number already in op_Seae.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CalbeRo.DataAccess;
using System.Data;
using System.Data.SqlClient;

using CalbeRo.MvcShipping.Models.MsOpSeae;
using CalbeRo.MvcShipping.Models.MsOpSeaeBill;
using CalbeRo.EntityDA;
using HcUtility.Comm;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
namespace CalbeRo.MvcShipping.DAL.MsOpSeaeDAL
{
    public partial class MsOpSeaeDAL
    {
        #region  拆分订单的操作
        /// <summary>
        /// Links each order in bodyList to the master order bsno by writing bsno into its MASTERNO,
        /// and when ctnid is given also records that order's share of container ctnid in
        /// op_ctn_fen. All rows go through one transaction, so any failing statement rolls back
        /// every update and insert made so far and the method returns Success false with a fixed
        /// message instead of throwing.
        /// </summary>
        public static DBResult AddFenAdd(string bsno, List<MsOpSeae> bodyList, string ctnid)
        {
            DBResult dbResult = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction trans = conn.BeginTransaction();
                try
                {

                    // Both commands are built once and reused for every order in the loop, with
                    // fresh parameters each pass.
                    DbCommand commHead = db.GetSqlStringCommand("update op_seae set MASTERNO=@MASTERNO WHERE [BSNO]=@BSNO");
                    DbCommand commBody = db.GetSqlStringCommand(@"INSERT INTO op_ctn_fen([GID],[CTN_ID],[BSNO],[MASTERNO],[PKGS],[KGS],[CBM],[REMARK],[KINDPKGS])
                            VALUES
                           (@GID,@CTN_ID,@BSNO,@MASTERNO,@PKGS,@KGS,@CBM,@REMARK,@KINDPKGS) ");
                    // A null bodyList commits an empty transaction and still reports success.
                    if (bodyList != null)
                    {

                        foreach (MsOpSeae mate in bodyList)
                        {
                            // Clearing is required because the same command object is reused;
                            // without it AddInParameter would add a second @BSNO on the next pass
                            // and the command would fail.
                            commHead.Parameters.Clear();
                            db.AddInParameter(commHead, "@BSNO", DbType.String, mate.BSNO);
                            db.AddInParameter(commHead, "@MASTERNO", DbType.String, bsno);
                            db.ExecuteNonQuery(commHead, trans);
                            // Only the empty string skips the insert; a null ctnid is not equal to
                            // "" and still produces an op_ctn_fen row with a null CTN_ID.
                            if (ctnid != "")
                            {
                                commBody.Parameters.Clear();
                                //提单明细
                                string GID = Guid.NewGuid().ToString();
                                db.AddInParameter(commBody, "@GID", DbType.String, GID);
                                db.AddInParameter(commBody, "@MASTERNO", DbType.String, bsno);
                                db.AddInParameter(commBody, "@CTN_ID", DbType.String, ctnid);
                                db.AddInParameter(commBody, "@BSNO", DbType.String, mate.BSNO);
                                db.AddInParameter(commBody, "@PKGS", DbType.Int16, mate.PKGS);
                                db.AddInParameter(commBody, "@KGS", DbType.Decimal, mate.KGS);
                                db.AddInParameter(commBody, "@CBM", DbType.Decimal, mate.CBM);
                                db.AddInParameter(commBody, "@REMARK", DbType.String, mate.REMARK);
                                db.AddInParameter(commBody, "@KINDPKGS", DbType.String, mate.KINDPKGS);

                                db.ExecuteNonQuery(commBody, trans);
                            }
                        }
                    }
                    // Commit runs only after every order was processed, so callers never see a
                    // partially split master.
                    trans.Commit();
                }
                catch (Exception ex)
                {
                    // The exception text is discarded; the caller only gets the generic message
                    // and Success false.
                    trans.Rollback();
                    dbResult.Success = false;
                    dbResult.Message = "更新出现错误，请重试或联系系统管理员";
                    return dbResult;
                }
            }
            dbResult.Success = true;
            dbResult.Message = "更新成功" + dbResult.Message;
            return dbResult;
        }

        /// <summary>
        /// 获取拆分订单内的柜子数据
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        public static List<MsOpSeaeDetail> GetFenCtnList(string strCondition)
        {
            // strCondition is appended as raw SQL after WHERE, so it must be a complete predicate
            // on the aliases f and c; Trim means null throws, and an empty or blank string returns
            // every split row.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT f.GID,f.CTN_ID,f.BSNO,f.MASTERNO,f.PKGS,f.KGS,f.CBM,f.REMARK,f.KINDPKGS,c.CTNALL,c.CNTRNO,c.SEALNO from op_ctn_fen f ");
            // A left join keeps split rows whose CTN_ID has no op_ctn match; their CTNALL, CNTRNO
            // and SEALNO then come back as empty strings through Convert.ToString.
            strSql.Append(" left join op_ctn c on (c.CTN_ID=f.CTN_ID)");
            if (strCondition.Trim() != string.Empty)
            {
                strSql.Append(" where " + strCondition);
            }
            // Ordering by CTN_ID keeps the shares of one container next to each other in the
            // returned list.
            strSql.Append(" order by f.CTN_ID");
            return SetFenCtnData(strSql);
        }

        /// <summary>
        /// Runs the finished SQL text and maps each row to a MsOpSeaeDetail; the reader is disposed
        /// by the using block even if mapping throws.
        /// </summary>
        private static List<MsOpSeaeDetail> SetFenCtnData(StringBuilder strSql)
        {
            List<MsOpSeaeDetail> models = new List<MsOpSeaeDetail>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dataReader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dataReader.Read())
                {
                    MsOpSeaeDetail model = new MsOpSeaeDetail();
                    model.GID = Convert.ToString(dataReader["GID"]);
                    model.CTN_ID = Convert.ToString(dataReader["CTN_ID"]);
                    model.BSNO = Convert.ToString(dataReader["BSNO"]);
                    model.MASTERNO = Convert.ToString(dataReader["MASTERNO"]);
                    model.CTNALL = Convert.ToString(dataReader["CTNALL"]);
                    model.CNTRNO = Convert.ToString(dataReader["CNTRNO"]);
                    model.SEALNO = Convert.ToString(dataReader["SEALNO"]);
                    // Null numeric columns become 0 rather than throwing, so a share saved without
                    // PKGS, KGS or CBM reads back as zero.
                    model.PKGS = dataReader["PKGS"] == DBNull.Value ? 0 : Convert.ToInt32(dataReader["PKGS"]);
                    model.KGS = dataReader["KGS"] == DBNull.Value ? 0 : Convert.ToDecimal(dataReader["KGS"]);
                    model.CBM = dataReader["CBM"] == DBNull.Value ? 0 : Convert.ToDecimal(dataReader["CBM"]);
                    model.REMARK = Convert.ToString(dataReader["REMARK"]);
                    model.KINDPKGS = Convert.ToString(dataReader["KINDPKGS"]);
                    models.Add(model);
                }
                dataReader.Close();
            }
            return models;
        }

        /// <summary>
        /// 保存拆分订单的子订单的柜子数据
        /// </summary>
        /// <param name="bsno"></param>
        /// <param name="bodyList"></param>
        /// <returns></returns>
        public static DBResult SaveFenCtn(string bsno, List<MsOpSeaeDetail> bodyList)
        {
            DBResult dbResult = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction trans = conn.BeginTransaction();
                try
                {

                    // commHead1 inserts new shares and commHead updates existing ones; which one
                    // runs is chosen per row in the loop.
                    DbCommand commHead1 = db.GetSqlStringCommand(@"INSERT INTO op_ctn_fen([GID],[CTN_ID],[BSNO],[MASTERNO],[PKGS],[KGS],[CBM],[REMARK],[KINDPKGS])
                            VALUES
                           (@GID,@CTN_ID,@BSNO,@MASTERNO,@PKGS,@KGS,@CBM,@REMARK,@KINDPKGS) ");
                    // The update leaves BSNO and MASTERNO untouched, so an existing share cannot
                    // be moved to another order or master here, only re-pointed to another
                    // container or given new quantities.
                    DbCommand commHead = db.GetSqlStringCommand(@"update op_ctn_fen set [CTN_ID]=@CTN_ID,[PKGS]=@PKGS
                           ,[KGS]=@KGS,[CBM]=@CBM,[REMARK]=@REMARK,[KINDPKGS]=@KINDPKGS WHERE [GID]=@GID");
                    if (bodyList != null)
                    {
                        foreach (MsOpSeaeDetail mate in bodyList)
                        {
                            // A MASTERNO of "*" marks a row the caller has not saved yet; it is
                            // inserted with its own GID and with MASTERNO replaced by bsno, while
                            // any other row is updated by GID. For example a row with GID g1 and
                            // MASTERNO "*" is inserted as g1 under bsno, and a row g2 with a real
                            // MASTERNO updates g2 in place.
                            if (mate.MASTERNO == "*")
                            {
                                commHead1.Parameters.Clear();
                                //新增加的
                                db.AddInParameter(commHead1, "@GID", DbType.String, mate.GID);
                                db.AddInParameter(commHead1, "@MASTERNO", DbType.String, bsno);
                                db.AddInParameter(commHead1, "@CTN_ID", DbType.String, mate.CTN_ID);
                                db.AddInParameter(commHead1, "@BSNO", DbType.String, mate.BSNO);
                                db.AddInParameter(commHead1, "@PKGS", DbType.Int16, mate.PKGS);
                                db.AddInParameter(commHead1, "@KGS", DbType.Decimal, mate.KGS);
                                db.AddInParameter(commHead1, "@CBM", DbType.Decimal, mate.CBM);
                                db.AddInParameter(commHead1, "@REMARK", DbType.String, mate.REMARK);
                                db.AddInParameter(commHead1, "@KINDPKGS", DbType.String, mate.KINDPKGS);
                                db.ExecuteNonQuery(commHead1, trans);
                            }
                            else
                            {
                                commHead.Parameters.Clear();
                                //修改
                                db.AddInParameter(commHead, "@GID", DbType.String, mate.GID);
                                db.AddInParameter(commHead, "@CTN_ID", DbType.String, mate.CTN_ID);
                                db.AddInParameter(commHead, "@PKGS", DbType.Int16, mate.PKGS);
                                db.AddInParameter(commHead, "@KGS", DbType.Decimal, mate.KGS);
                                db.AddInParameter(commHead, "@CBM", DbType.Decimal, mate.CBM);
                                db.AddInParameter(commHead, "@REMARK", DbType.String, mate.REMARK);
                                db.AddInParameter(commHead, "@KINDPKGS", DbType.String, mate.KINDPKGS);

                                db.ExecuteNonQuery(commHead, trans);
                            }
                        }
                    }
                    trans.Commit();
                }
                catch (Exception ex)
                {
                    trans.Rollback();
                    dbResult.Success = false;
                    dbResult.Message = "更新出现错误，请重试或联系系统管理员";
                    return dbResult;
                }
            }
            dbResult.Success = true;
            dbResult.Message = "更新成功" + dbResult.Message;
            return dbResult;
        }

        /// <summary>
        /// 删除拆分订单的子订单的柜子数据
        /// </summary>
        /// <param name="bsno"></param>
        /// <returns></returns>
        public static DBResult DeleteFenCtn(string bsno)
        {
            // Deletes the op_ctn_fen row whose GID equals the argument; despite the parameter
            // name, the value is bound to @GID, not matched against BSNO.
            DBResult dbResult = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction trans = conn.BeginTransaction();
                try
                {
                    //处理删除的数据
                    DbCommand commHead = db.GetSqlStringCommand(@"delete from op_ctn_fen where GID=@GID");
                    db.AddInParameter(commHead, "@GID", DbType.String, bsno);

                    // Deleting a GID that does not exist affects no rows and still returns Success
                    // true.
                    db.ExecuteNonQuery(commHead, trans);
                    trans.Commit();
                }
                catch (Exception ex)
                {
                    trans.Rollback();
                    dbResult.Success = false;
                    dbResult.Message = "删除出现错误，请重试或联系系统管理员";
                    return dbResult;
                }
            }
            dbResult.Success = true;
            dbResult.Message = "操作成功";
            return dbResult;
        }

        /// <summary>
        /// Same split-row query as GetFenCtnList, extended with bill numbers, goods name,
        /// description and cargo id from the sub-order, with the same rules for strCondition (raw
        /// predicate, null throws, blank means all).
        /// </summary>
        public static List<MsOpSeaeFenCtn> GetSeaeFenCtnList(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT f.GID,f.CTN_ID,f.BSNO,f.MASTERNO,f.PKGS,f.KGS,f.CBM,f.REMARK,f.KINDPKGS,c.CTNALL,c.CNTRNO,c.SEALNO  ");
            strSql.Append(",b.MBLNO,b.HBLNO,b.GOODSNAME,b.DESCRIPTION,b.CARGOID  ");
            strSql.Append(" from op_ctn_fen f left join op_ctn c on (c.CTN_ID=f.CTN_ID)");
            // Joining op_seae on f.BSNO pulls the sub-order's own bill data, not the master's; an
            // unmatched BSNO leaves those fields as empty strings.
            strSql.Append(" left join op_seae b on (b.BSNO=f.BSNO)");
            if (strCondition.Trim() != string.Empty)
            {
                strSql.Append(" where " + strCondition);
            }
            strSql.Append(" order by f.CTN_ID");
            return SetSeaeFenCtnData(strSql);
        }

        /// <summary>
        /// Maps rows exactly like SetFenCtnData and additionally copies the five op_seae text
        /// columns.
        /// </summary>
        private static List<MsOpSeaeFenCtn> SetSeaeFenCtnData(StringBuilder strSql)
        {
            List<MsOpSeaeFenCtn> models = new List<MsOpSeaeFenCtn>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dataReader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dataReader.Read())
                {
                    MsOpSeaeFenCtn model = new MsOpSeaeFenCtn();
                    model.GID = Convert.ToString(dataReader["GID"]);
                    model.CTN_ID = Convert.ToString(dataReader["CTN_ID"]);
                    model.BSNO = Convert.ToString(dataReader["BSNO"]);
                    model.MASTERNO = Convert.ToString(dataReader["MASTERNO"]);
                    model.CTNALL = Convert.ToString(dataReader["CTNALL"]);
                    model.CNTRNO = Convert.ToString(dataReader["CNTRNO"]);
                    model.SEALNO = Convert.ToString(dataReader["SEALNO"]);
                    model.PKGS = dataReader["PKGS"] == DBNull.Value ? 0 : Convert.ToInt32(dataReader["PKGS"]);
                    model.KGS = dataReader["KGS"] == DBNull.Value ? 0 : Convert.ToDecimal(dataReader["KGS"]);
                    model.CBM = dataReader["CBM"] == DBNull.Value ? 0 : Convert.ToDecimal(dataReader["CBM"]);
                    model.REMARK = Convert.ToString(dataReader["REMARK"]);
                    model.KINDPKGS = Convert.ToString(dataReader["KINDPKGS"]);
                    model.MBLNO = Convert.ToString(dataReader["MBLNO"]);
                    model.HBLNO = Convert.ToString(dataReader["HBLNO"]);
                    model.GOODSNAME = Convert.ToString(dataReader["GOODSNAME"]);
                    model.DESCRIPTION = Convert.ToString(dataReader["DESCRIPTION"]);
                    model.CARGOID = Convert.ToString(dataReader["CARGOID"]);
                    models.Add(model);
                }
                dataReader.Close();
            }
            return models;
        }


        #endregion

        #region 订单 留用

        //<summary>
        //获取当前系统的单据编号的明细
        //</summary>
        //<param name="strRULENAME">当前的单据名称</param>
        //<param name="strfield">当前单据编号所在的字段</param>
        //strCombination公司别及部门（分别以《COMPANY》/《DEPT》标注）
        public static string getCodeRule(string strRULENAME, string strfield, string strETD, string strACCDATE, string strUserID, string strCompanyID)
        {
            // Any ETD text containing "0001" is treated as no date, so a rule driven by the
            // business date then returns an empty code.
            if (strETD.Trim().IndexOf("0001") > -1)
            {
                strETD = "";
            }

            string strTime = ""; //以时间为因子拼接的编码
            string strCombination = "";//以部门、公司等信息拼接的字符串
            string code = "";//返回值
            string strCompanyCODE = "";//代表公司所在公司信息
            string strDeptCODE = ""; //代表公司所在部门信息
            int intLenth = 0;//序号流水号生成的数字总长
            int intstart = 0; //截取流水号的起始位置
            string maxCode = "";//最大单据的流水号

            T_ALL_DA all_da = new T_ALL_DA();
            // Only the first enabled main-flow rule (RULETYPE=1) with this name is used; no row,
            // or ISSTARTUSING not "True", makes the method return an empty string.
            DataSet ds = all_da.GetAllSQL("select * from code_rule where RULENAME='" + strRULENAME.Trim().Replace("'", "''") + "' and RULETYPE=1");//1主流程 2明细流程
            if (ds != null)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    if (ds.Tables[0].Rows[0]["ISSTARTUSING"].ToString().Trim().Equals("True"))
                    {
                        // RULEDATE picks the date source: the business date ETD, the accounting
                        // period strACCDATE, or the server's current date; any other value leaves
                        // strTime empty so the code has no date part.
                        if (ds.Tables[0].Rows[0]["RULEDATE"].ToString().Trim().Equals("业务日期"))
                        {
                            if (strETD.Trim() == "")
                            {
                                return "";
                            }
                            // Convert.ToDateTime throws on text that is not a date, and the
                            // exception leaves this method.
                            DateTime newDate = Convert.ToDateTime(strETD.Trim());//获得当前单据业务日期的时间
                            if (ds.Tables[0].Rows[0]["ISCLEAREDINEARLY"].ToString().Trim().Equals("True"))
                            {
                                //每月初重新计算编号
                                if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    // With monthly reset the date part is year plus two-digit
                                    // month, six digits when RULEYEAR is "4" and four when it is
                                    // "2"; with yearly reset it is the year alone. A RULEYEAR
                                    // other than "4" or "2" gives no date part.
                                    strTime = newDate.ToString("yyyy") + newDate.ToString("MM");

                                }
                                else if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    strTime = newDate.ToString("yy") + newDate.ToString("MM");
                                }


                            }
                            else
                            {
                                //每年初重新计算编号
                                if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    strTime = newDate.ToString("yyyy");

                                }
                                else if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {

                                    strTime = newDate.ToString("yy");
                                }


                            }
                        }
                        else if (ds.Tables[0].Rows[0]["RULEDATE"].ToString().Trim().Equals("会计期间"))
                        {

                            // strACCDATE is expected as year and month; "-01" is appended so it
                            // parses as the first day of that period.
                            if (strACCDATE.Trim() == "")
                            {
                                return "";
                            }
                            DateTime newDate = Convert.ToDateTime(strACCDATE.Trim() + "-01");
                            if (ds.Tables[0].Rows[0]["ISCLEAREDINEARLY"].ToString().Trim().Equals("True"))
                            {
                                //每个会计区间开始 会计区间重新编号
                                if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {

                                    strTime = newDate.ToString("yyyy") + newDate.ToString("MM");

                                }
                                else if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    strTime = newDate.ToString("yy") + newDate.ToString("MM");


                                }
                            }
                            else
                            {
                                //会计年度开始期间重新编号
                                if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    strTime = newDate.ToString("yyyy");

                                }
                                else if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    strTime = newDate.ToString("yy");

                                }

                            }
                        }
                        else if (ds.Tables[0].Rows[0]["RULEDATE"].ToString().Trim().Equals("自然月份"))
                        {
                            //获取服务器的日期
                            DateTime newDate = Convert.ToDateTime(all_da.GetStrSQL("fwqdate", "select fwqdate=getdate()"));
                            if (ds.Tables[0].Rows[0]["ISCLEAREDINEARLY"].ToString().Trim().Equals("True"))
                            {
                                //每个自然月的开始期间重新编号
                                if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {

                                    strTime = newDate.ToString("yyyy") + newDate.ToString("MM");

                                }
                                else if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    strTime = newDate.ToString("yy") + newDate.ToString("MM");


                                }
                            }
                            else
                            {
                                //自然年度开始期间重新编号
                                if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    strTime = newDate.ToString("yyyy");

                                }
                                else if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    strTime = newDate.ToString("yy");

                                }

                            }
                        }

                        // The company code comes from the first user_company row of the user, so a
                        // user linked to several companies gets whichever row the database returns
                        // first.
                        if (ds.Tables[0].Rows[0]["ISCOMPANY"].ToString().Trim().Equals("True"))
                        {
                            //公司
                            strCompanyCODE = all_da.GetStrSQL("CODENAME", "select CODENAME from [company] where GID=(select top 1  COMPANYID from user_company where USERID='" + strUserID.Trim().Replace("'", "''") + "')");

                        }
                        if (ds.Tables[0].Rows[0]["ISDEPT"].ToString().Trim().Equals("True"))
                        {
                            // The department is the sys_dept row whose LINKID equals that same
                            // company id.
                            strDeptCODE = all_da.GetStrSQL("DEPTNO", "select DEPTNO from [sys_dept] where LINKID=(select top 1  COMPANYID from user_company where USERID='" + strUserID.Trim().Replace("'", "''") + "')");

                        }

                        // RULECONTENT is a template; the markers 《COMPANY》 and 《DEPT》 are replaced
                        // by the looked-up codes, or removed when those flags are off because the
                        // codes stay empty.
                        strCombination = ds.Tables[0].Rows[0]["RULECONTENT"].ToString().Trim();
                        strCombination = strCombination.Replace("《COMPANY》", strCompanyCODE);
                        strCombination = strCombination.Replace("《DEPT》", strDeptCODE);
                        // RULENOLENGTH is the minimum digit count of the serial; int.Parse throws
                        // if the column is empty or not numeric.
                        intLenth = int.Parse(ds.Tables[0].Rows[0]["RULENOLENGTH"].ToString().Trim());
                        //拼接名单编号(编码规则为：公司简码+部门简码+会计期间/会计日期（类型）+日期（年-年月-年月日）+流水号） 

                        code = strCombination + strTime;

                        // The prefix is BANKSHEAD of strCompanyID, then the template, then the
                        // date part, for example "S" + "AB" + a six-digit year and month.
                        string strBANKSHEAD = all_da.GetStrSQL("BANKSHEAD", "SELECT TOP 1 BANKSHEAD FROM company WHERE GID='" + strCompanyID.Trim().Replace("'", "''") + "'");
                        code = strBANKSHEAD + code;
                        string fieldName = QuoteIdentifier(strfield);
                        // strfield is quoted as a column of op_Seae and the highest existing value
                        // starting with the prefix is read; the descending order is textual, so it
                        // finds the true maximum only while all serials have the same width.
                        maxCode = all_da.GetStrSQL(strfield, "select top 1 " + fieldName + " from [op_Seae] where " + fieldName + " like '" + code.Trim().Replace("'", "''") + "%' order by " + fieldName + " DESC");



                        // No matching number yet means the serial starts at 1.
                        if (maxCode == "")
                        {
                            maxCode = "1";

                        }
                        else
                        {
                            // Removing the prefix leaves the serial digits, which are parsed and
                            // incremented; for example "SAB2024030041" with prefix "SAB202403"
                            // gives "0041", then 41, then 42. A remainder that is not a number
                            // makes int.Parse throw.
                            maxCode = maxCode.Replace(code.Trim(), "");
                            intstart = int.Parse(maxCode.Trim());
                            intstart = intstart + 1;
                            maxCode = intstart.ToString();


                        }

                        // Left-pads with zeros up to intLenth: serial 42 with length 4 becomes
                        // "0042". A serial already longer than intLenth, such as 1000 with length
                        // 3, is kept whole.
                        for (int i = intLenth - maxCode.Length; i >= 1; i--)
                        {
                            maxCode = "0" + maxCode;
                        }

                        code += maxCode;
                        return code;
                    }
                }
            }

            return "";

        }

        /// <summary>
        /// Wraps a column name in square brackets and doubles any closing bracket inside it, so
        /// "a]b" becomes "[a]]b]".
        /// </summary>
        private static string QuoteIdentifier(string name)
        {
            return "[" + name.Trim().Replace("]", "]]") + "]";
        }

        #endregion

        #region 有无费用
        /// <summary>
        /// Returns true when at least one ch_fee row carries this BSNO and false otherwise,
        /// including for a BSNO with no fees.
        /// </summary>
        public static bool GetFeeCount(string BSNO)
        {
            Boolean rt = false;
            StringBuilder strSql = new StringBuilder();
            strSql.Append("Select count(*) as count ");
            strSql.Append(" from ch_fee ");
            strSql.Append(" where BSNO=@BSNO");
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(strSql.ToString());
            db.AddInParameter(cmd, "@BSNO", DbType.String, BSNO);
            using (IDataReader dataReader = db.ExecuteReader(cmd))
            {
                while (dataReader.Read())
                {
                    int re = Convert.ToInt32(dataReader["count"]);
                    if (re > 0)
                    {
                        rt = true;
                    }
                }
                dataReader.Close();
            }
            return rt;
        }

        /// <summary>
        /// Sets FEESTATUS to 1 on the order with this BSNO and returns 1; a BSNO matching no row
        /// still commits and returns 1.
        /// </summary>
        public static int LockFeeStatus(string tempBSNO)
        {
            int i = 0;
            using (SqlTransaction trans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    SqlParameter[] parms = new SqlParameter[]{
                            new SqlParameter("@BSNO",SqlDbType.VarChar,100)};
                    parms[0].Value = tempBSNO;
                    SqlHelper.ExecuteNonQuery(trans, CommandType.Text, "UPDATE op_Seae SET FEESTATUS = 1 WHERE BSNO = @BSNO", parms);
                    trans.Commit();
                    i = 1;
                }
                catch (System.Exception ex)
                {
                    // The status is rolled back and the exception rethrown, so callers receive
                    // either 1 or an exception; the -1 and -2 assignments are never returned.
                    i = -1;
                    trans.Rollback();
                    i = -2;
                    throw ex;
                }
                finally
                {
                    // SqlHelper.CloseConnection runs after both the commit and the rollback path,
                    // before the transaction is disposed.
                    SqlHelper.CloseConnection();
                }
            }
            return i;
        }
        /// <summary>
        /// Mirror of LockFeeStatus that sets FEESTATUS back to 0 for the order, with the same
        /// return and exception behaviour.
        /// </summary>
        public static int UnLockFeeStatus(string tempBSNO)
        {
            int i = 0;
            using (SqlTransaction trans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    SqlParameter[] parms = new SqlParameter[]{
                            new SqlParameter("@BSNO",SqlDbType.VarChar,100)};
                    parms[0].Value = tempBSNO;
                    SqlHelper.ExecuteNonQuery(trans, CommandType.Text, "UPDATE op_Seae SET FEESTATUS =0 WHERE BSNO = @BSNO", parms);
                    trans.Commit();
                    i = 1;
                }
                catch (System.Exception ex)
                {
                    i = -1;
                    trans.Rollback();
                    i = -2;
                    throw ex;
                }
                finally
                {
                    SqlHelper.CloseConnection();
                }
            }
            return i;
        }
        #endregion
        #region 订单清单提单

        /// <summary>
        /// 获取订单清单提单
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        public static List<MsOpSeaeBill> GetBillList(string strCondition, string sort = null)
        {
            // Reads bill records from op_seae_billmanage; unlike the split queries a null or empty
            // condition is accepted and means no WHERE clause, while a non-empty one is appended
            // as raw SQL.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT AS_ID,BSNO,CUSTNO,MBLNO,HBLNO,TEMPLATE,BILLTYPE,SHIPPERID,");
            strSql.Append("CONSIGNEEID,NOTIFYPARTYID,SHIPPER,CONSIGNEE,NOTIFYPARTY,AGENTID,AGENT,YARD,VESSEL,VOYNO,ETD,CLOSINGDATE,ETA,");
            strSql.Append("PlACERECEIPT,PORTLOADID,PORTLOAD,PORTDISCHARGEID,PORTDISCHARGE,PLACEDELIVERYID,PLACEDELIVERY,DESTINATIONID,DESTINATION,");
            strSql.Append("NOBILL,ISSUETYPE,ISSUEDATE,ISSUEPLACE,BLFRT,PREPARDAT,PAYABLEAT,[SERVICE],MARKS,CNTRSEALNO,NOPKGS,[DESCRIPTION],GOODSNAME,");
            strSql.Append("GROSSWEIGHT,MEASUREMENT,PKGS,KINDPKGS,KGS,CBM,TOTALNO,CNTRNO,");
            strSql.Append("CNTRTOTAL,INPUTBY,PLACERECEIPTID,ORDERCORP,ORDERCONTENT");
            strSql.Append(" from op_seae_billmanage ");
            if (!String.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            // The requested sort is translated by DatasetSort.Getsortstring; when that yields
            // nothing, rows are ordered by MBLNO ascending and then HBLNO descending.
            string sortsql = CalbeRo.Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortsql))
            {
                strSql.Append(" order by " + sortsql);
            }
            else
            {
                strSql.Append(" order by MBLNO,HBLNO desc");
            }
            return SetBillData(strSql);
        }

        /// <summary>
        /// Returns the first bill matching condition, or a new empty MsOpSeaeBill when none match,
        /// so callers never receive null.
        /// </summary>
        public static MsOpSeaeBill GetBillData(string condition)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT AS_ID,BSNO,CUSTNO,MBLNO,HBLNO,TEMPLATE,BILLTYPE,SHIPPERID,");
            strSql.Append("CONSIGNEEID,NOTIFYPARTYID,SHIPPER,CONSIGNEE,NOTIFYPARTY,AGENTID,AGENT,YARD,VESSEL,VOYNO,ETD,CLOSINGDATE,ETA,");
            strSql.Append("PlACERECEIPT,PORTLOADID,PORTLOAD,PORTDISCHARGEID,PORTDISCHARGE,PLACEDELIVERYID,PLACEDELIVERY,DESTINATIONID,DESTINATION,");
            strSql.Append("NOBILL,ISSUETYPE,ISSUEDATE,ISSUEPLACE,BLFRT,PREPARDAT,PAYABLEAT,[SERVICE],MARKS,CNTRSEALNO,NOPKGS,[DESCRIPTION],GOODSNAME,");
            strSql.Append("GROSSWEIGHT,MEASUREMENT,PKGS,KINDPKGS,KGS,CBM,TOTALNO,CNTRNO,");
            strSql.Append("CNTRTOTAL,INPUTBY,PLACERECEIPTID,ORDERCORP,ORDERCONTENT");
            strSql.Append(" from op_seae_billmanage ");
            if (!String.IsNullOrEmpty(condition))
            {
                strSql.Append(" where  " + condition);
            }
            // No ORDER BY is added here, so with several matches the returned bill is whichever
            // row the database yields first.
            List<MsOpSeaeBill> models = SetBillData(strSql);
            if (models.Count > 0)
                return models[0];
            else
                return new MsOpSeaeBill();
        }
        #endregion
    }
}
