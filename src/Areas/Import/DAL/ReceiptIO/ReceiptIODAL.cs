/*
 * Reads and writes receipt dispatch records across three tables: a head row in OP_Receipt_IO, its
 * line rows in op_Receipt_IO_Body, and the per-business-number receipt status rows in op_receipt.
 * List queries build SQL text from caller-supplied condition fragments and pass it to a mapper
 * that copies each column into a model as a string. GetRangStr narrows the head list to the user's
 * visibility level for this module. Writes run one command per body line, and WriteBody and
 * DelBody first call SearchReceipt to find the op_receipt row keyed by business number and receipt
 * type.
 */
using System.Data;
using System.Data.Common;
using System.Text;
using CalbeRo.Areas.Import.Models.ReceiptIO;
using CalbeRo.EntityDA;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CalbeRo.Areas.OA.Models.Baoxiao;
using System.Data.SqlClient;
using System.Collections.Generic;
using System;

namespace CalbeRo.Areas.Import.DAL.ReceiptIO
{
    public class ReceiptIODAL
    {
        //查询接口
        public static List<ReceiptIOmb> GetDataList(string strCondition, string USERID)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" select GID,TRANCNO,CORPID,DEPTGID,OP,RecvCompany,RecvName ");
            // Style 20 renders createtime as yyyy-mm-dd hh:mi:ss text, so CREATETIME reaches the
            // model already formatted. IOTYPE 1 gets one label, and every other value, including
            // null, gets the other.
            strSql.Append(" ,convert(varchar,createtime,20) CREATETIME ");
            strSql.Append(" ,REMARK,IOTYPE,case IOTYPE when 1 then '收' else '发' end IOTYPERef ");
            strSql.Append(" FROM OP_Receipt_IO RI ");
            // A null isdelete is treated as not deleted, so only rows explicitly flagged 1 are
            // hidden.
            strSql.Append(" where isnull(isdelete,0)<>1  ");
            //收单/ 发单范围
            if (USERID != "")
            {
                // An empty user id skips the range filter entirely, which is how GetData reads
                // heads regardless of the caller's visibility.
                strSql.Append(GetRangStr(USERID));
            }
            if (!string.IsNullOrEmpty(strCondition))
            {
                // strCondition is appended verbatim after " and ", so it must be a complete SQL
                // predicate over the OP_Receipt_IO columns.
                strSql.Append(" and " + strCondition);
            }
            return SetData(strSql);
        }

        /// <summary>
        /// 获取权限
        /// </summary>
        /// <param name="userid"></param>
        /// <returns></returns>
        public static string GetRangStr(string userid)
        {
            //权限控制
            string strSUBSTRING = "";
            StringBuilder strbSql2 = new StringBuilder();
            // Only the first authority row is used, because the loop breaks after one read. If the
            // user has no row for this module, both ranges keep the default of 4, the narrowest
            // level below.
            strbSql2.Append("SELECT VISIBLERANGE,OPERATERANGE from VW_User_Authority where [NAME]='modOpReceiptManagement' and USERID=@USERID and ISDELETE=0");
            string VISIBLERANGE = "4";
            string OPERATERANGE = "4";
            //根据权限确定表
            Database db2 = DatabaseFactory.CreateDatabase();
            DbCommand cmd2 = db2.GetSqlStringCommand(strbSql2.ToString());
            AddParam(db2, cmd2, "@USERID", userid);
            using (IDataReader reader2 = db2.ExecuteReader(cmd2))
            {
                while (reader2.Read())
                {
                    VISIBLERANGE = Convert.ToString(reader2["VISIBLERANGE"]);
                    OPERATERANGE = Convert.ToString(reader2["OPERATERANGE"]);
                    break;
                }
                reader2.Close();
            }
            CalbeRo.EntityDA.RangeDA range = new CalbeRo.EntityDA.RangeDA();
            if (VISIBLERANGE == "4")
            {
                // Level 4 keeps only heads whose OP equals the user's own SHOWNAME. For example, a
                // user whose SHOWNAME is X sees only rows with OP = 'X'.
                strSUBSTRING = " and OP=(select SHOWNAME from [user] where GID='" + SqlValue(userid) + "')";

            }
            else if (VISIBLERANGE == "3")
            {
                // Level 3 keeps heads whose OP is anyone in the user's department name within the
                // user's company, both looked up through RangeDA.
                string strCORPID = range.GetCORPID(userid);
                string strDEPTNAME = range.GetDEPTNAME(userid);
                strSUBSTRING = " and OP in(select SHOWNAME from [vw_user] where DEPTNAME='" + SqlValue(strDEPTNAME) + "' and companyid='" + SqlValue(strCORPID) + "')";

            }
            else if (VISIBLERANGE == "2")
            {
                // Level 2 keeps heads whose OP is any user of the same company.
                string strCORPID = range.GetCORPID(userid);
                strSUBSTRING = " and OP in(select SHOWNAME from [vw_user] where companyid='" + SqlValue(strCORPID) + "')";
            }
            else if (VISIBLERANGE == "1")
            {
                string strCORPID = range.GetCORPID(userid);
                // Level 1 and any unrecognised level add no filter. The returned blanks still
                // concatenate into the caller's SQL without changing it.
                strSUBSTRING = "  ";
            }
            else
            {
                strSUBSTRING = "  ";
            }
            // A non-blank result always starts with " and ", so it must follow an existing WHERE
            // clause.
            return strSUBSTRING;
        }
        /// <summary>
        /// 查询单一对象
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public static ReceiptIOmb GetData(string condition)
        {
            // The empty user id bypasses the range filter. When several rows match, only the first
            // in database order is returned, and no match yields a new empty model rather than
            // null.
            List<ReceiptIOmb> data = GetDataList(condition, "");
            if (data.Count > 0)
                return data[0];
            else
                return new ReceiptIOmb();
        }

        //组合数据
        private static List<ReceiptIOmb> SetData(StringBuilder strSql)
        {
            List<ReceiptIOmb> data = new List<ReceiptIOmb>();
            Database dba = DatabaseFactory.CreateDatabase();
            // The text runs as-is with no parameters, so any values must already be embedded in
            // it. Convert.ToString turns database nulls into empty strings, so every mapped
            // property is non-null text.
            using (IDataReader reader = dba.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    ReceiptIOmb info = new ReceiptIOmb();
                    info.GID = Convert.ToString(reader["GID"]);
                    info.TRANCNO = Convert.ToString(reader["TRANCNO"]);
                    info.CORPID = Convert.ToString(reader["CORPID"]);
                    info.DEPTGID = Convert.ToString(reader["DEPTGID"]);
                    info.OP = Convert.ToString(reader["OP"]);
                    info.CREATETIME = Convert.ToString(reader["CREATETIME"]);
                    info.REMARK = Convert.ToString(reader["REMARK"]);
                    info.IOTYPE = Convert.ToString(reader["IOTYPE"]);
                    info.IOTYPERef = Convert.ToString(reader["IOTYPERef"]);
                    info.RecvCompany = Convert.ToString(reader["RecvCompany"]);
                    info.RecvName = Convert.ToString(reader["RecvName"]);
                    data.Add(info);
                }
                reader.Close();
            }
            return data;
        }

        //查询接口
        public static List<ReceiptIOBodymb> GetBodyList(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            // CUSTNO, OPLB and the import_main columns are correlated subqueries evaluated per
            // line. v_op_bs is left-joined, so a line whose BSNO has no match still appears, with
            // empty MBLNO, HBLNO, customer and port.
            strSql.Append(" SELECT B.SEQUENCE,b.GID,b.IO_GID,b.BSNO,(select Custno from v_op_bs where BSNO=B.bsno) CUSTNO ");
            strSql.Append(" ,vb.MBLNO,vb.HBLNO,vb.CUSTOMERNAME ,Receipt_GID,ReceiptName,NeedType ");
            // Remark, BillType, BillTypeREF and ArrivalDate come from import_main only when the
            // line's operation type is 'import_main'; for any other type they are empty strings.
            strSql.Append(" ,case (select oplb from v_op_bs where bsno=b.BSNO) when 'import_main' then (select receiptremark from import_main where contractno=b.bsno) else '' end remark ");
            strSql.Append(" ,(select oplb from v_op_bs where bsno=b.BSNO) OPLB ");
            strSql.Append(" ,vb.PORTDISCHARGE,vb.HBLNO ");
            strSql.Append(" ,case (select oplb from v_op_bs where bsno=b.BSNO) when 'import_main' then (select BillType from import_main where contractno=b.bsno) else '' end BillType ");
            // BillTypeREF translates the stored BillType code into its display name through
            // tSysEnumValue.
            strSql.Append(" ,case (select oplb from v_op_bs where bsno=b.BSNO) when 'import_main' then (select (select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=6 and EnumValueID=BillType) from import_main where contractno=b.bsno) else '' end BillTypeREF ");
            strSql.Append(" ,case (select oplb from v_op_bs where bsno=b.BSNO) when 'import_main' then (select dbo.trimdate(ArrivalDate) from import_main where contractno=b.bsno) else '' end ArrivalDate ");
            strSql.Append(" ,vb.OP ");
            strSql.Append(" from op_Receipt_IO_Body B ");
            strSql.Append(" left join v_op_bs vb on vb.BSNO=b.bsno ");
            // strCondition must not be null because it is trimmed. A blank condition returns every
            // body row of every head.
            if (strCondition.Trim() != string.Empty)
            {
                strSql.Append(" where " + strCondition);
            }
            // Ordering by SEQUENCE returns lines in their stored sequence rather than in arbitrary
            // table order.
            strSql.Append(" order by SEQUENCE ");
            return SetBodyData(strSql);
        }

        //组合数据
        private static List<ReceiptIOBodymb> SetBodyData(StringBuilder strSql)
        {
            List<ReceiptIOBodymb> data = new List<ReceiptIOBodymb>();
            Database dba = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = dba.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    ReceiptIOBodymb info = new ReceiptIOBodymb();
                    info.GID = Convert.ToString(reader["GID"]);
                    info.SEQUENCE = Convert.ToString(reader["SEQUENCE"]);
                    info.IO_GID = Convert.ToString(reader["IO_GID"]);
                    info.ReceiptName = Convert.ToString(reader["ReceiptName"]);
                    info.NeedType = Convert.ToString(reader["NeedType"]);
                    info.BSNO = Convert.ToString(reader["BSNO"]);
                    info.Receipt_GID = Convert.ToString(reader["Receipt_GID"]);
                    info.CUSTNO = Convert.ToString(reader["CUSTNO"]);
                    info.MBLNO = Convert.ToString(reader["MBLNO"]);
                    info.HBLNO = Convert.ToString(reader["HBLNO"]);
                    info.Remark = Convert.ToString(reader["Remark"]);
                    //加入操作类别
                    info.OPLB = Convert.ToString(reader["OPLB"]);
                    //客户
                    info.CUSTOMERNAME = Convert.ToString(reader["CUSTOMERNAME"]);

                    info.PORTDISCHARGE = Convert.ToString(reader["PORTDISCHARGE"]);
                    //赎单方式
                    info.BillType = Convert.ToString(reader["BillType"]);
                    info.BillTypeREF = Convert.ToString(reader["BillTypeREF"]);
                    info.ArrivalDate = Convert.ToString(reader["ArrivalDate"]);
                    info.OP = Convert.ToString(reader["OP"]);
                    data.Add(info);
                }
                reader.Close();
            }
            return data;
        }

        public static int DELBody(string GID)
        {
            StringBuilder strSql = new StringBuilder();

            // Removes every body line of one head, matched on IO_GID rather than the line's own
            // GID, and returns how many rows were deleted. op_receipt rows are not touched.
            strSql.Append(" delete from OP_Receipt_IO_Body where IO_GID =( @GID)");
            int count = 0;
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(strSql.ToString());
            AddParam(db, cmd, "@GID", GID);
            count = db.ExecuteNonQuery(cmd);
            return count;
        }

        public static int SearchBody(ReceiptIOBodymb Body)
        {
            StringBuilder strSql = new StringBuilder();

            // Counts other lines with the same BSNO, receipt name and need type, so a nonzero
            // result marks a duplicate. When the line already has a GID, its own row is excluded
            // so that editing it does not count against itself.
            strSql.Append(" select count(*) _count from OP_Receipt_IO_Body where BSNO=@BSNO and ReceiptName=@ReceiptName and Needtype=@NeedType");
            if (Body.GID != "")
            {
                strSql.Append(" and GID<>@GID");
            }
            int count = 0;
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(strSql.ToString());
            AddParam(db, cmd, "@BSNO", Body.BSNO);
            AddParam(db, cmd, "@ReceiptName", Body.ReceiptName);
            AddParam(db, cmd, "@NeedType", Body.NeedType);
            AddParam(db, cmd, "@GID", Body.GID);
            using (IDataReader reader = db.ExecuteReader(cmd))
            {
                while (reader.Read())
                {
                    count = Convert.ToInt16(reader["_count"]);
                }
                reader.Close();
            }
            return count;
        }

        public static int WriteBody(List<ReceiptIOBodymb> BodyList, string UserID, ReceiptIOmb head)
        {
            StringBuilder strSql = new StringBuilder();
            int count = 0;
            foreach (ReceiptIOBodymb Body in BodyList)
            {
                // Looks up the op_receipt row for this line's BSNO and receipt type. When none
                // exists, a new GUID is made and an INSERT is put ahead of the UPDATE in the same
                // batch, so the UPDATE finds the row just inserted.
                string GID = SearchReceipt(Body);
                if (GID == "")
                {
                    GID = System.Guid.NewGuid().ToString();
                    strSql.Append(" INSERT INTO [op_receipt] ");
                    strSql.Append(" ([GID],[BSNO],[RECEIPTNO],[RECEIPTTYPE],[RECEIVE_MAN],[RECEIVE_DATE],[SEND_MAN],[SEND_DATE] ");
                    strSql.Append(" ,[TRANCER],[TRANCNO],[ISREPEAT],[REPEAT_MAN],[REPEAT_DATE],[ISRECEIVE] ");
                    strSql.Append(" ,[RETURN_MAN],[RETURN_DATE],[RETURN_TRANCER],[RETURN_TRANCNO] ");
                    strSql.Append(" ,[REMARK],[CORPID],[CREATEUSER],[CREATETIME],[MODIFIEDUSER],[MODIFIEDTIME]) ");
                    strSql.Append(" VALUES ");
                    strSql.Append(" (@GID,@BSNO,'',@ReceiptName,'','','','' ");
                    strSql.Append(" ,'',@TRANCNO,'','','','' ");
                    strSql.Append(" ,'','','','' ");
                    // The company id is resolved from vw_user for the acting user. The new row
                    // stores the head's TRANCNO and blanks in every other man, date and number
                    // column.
                    strSql.Append(" ,'',(select companyid from vw_user where userid=@UserID),@UserID,getdate(),@UserID,getdate()) ");
                }
                // Each need type writes the head's TRANCNO, OP and CREATETIME into its own
                // columns. For example, a '回单' line fills REPEAT_TRANCNO, REPEAT_MAN and
                // REPEAT_DATE, while '送单' fills the Trancno column.
                if (Body.NeedType == "接单")
                {
                    strSql.Append(" Update op_receipt set RECEIVE_TRANCNO=@TRANCNO , RECEIVE_MAN=@OP, RECEIVE_DATE=@CREATETIME ");
                    strSql.Append(" ,MODIFIEDUSER=@UserID,MODIFIEDTIME=getdate() where GID=@GID ");
                }
                if (Body.NeedType == "送单")
                {
                    strSql.Append(" Update op_receipt set Trancno=@TRANCNO , SEND_MAN=@OP, SEND_DATE=@CREATETIME ");
                    strSql.Append(" ,MODIFIEDUSER=@UserID,MODIFIEDTIME=getdate() where GID=@GID ");
                }
                if (Body.NeedType == "回单")
                {
                    strSql.Append(" Update op_receipt set REPEAT_TRANCNO=@TRANCNO , REPEAT_MAN=@OP, REPEAT_DATE=@CREATETIME ");
                    strSql.Append(" ,MODIFIEDUSER=@UserID,MODIFIEDTIME=getdate() where GID=@GID ");
                }
                if (Body.NeedType == "还单")
                {
                    strSql.Append(" Update op_receipt set RETURN_TRANCNO=@TRANCNO , RETURN_MAN=@OP, RETURN_DATE=@CREATETIME ");
                    strSql.Append(" ,MODIFIEDUSER=@UserID,MODIFIEDTIME=getdate() where GID=@GID ");
                }
                Database db = DatabaseFactory.CreateDatabase();
                DbCommand cmd = db.GetSqlStringCommand(strSql.ToString());
                // Every parameter is bound on each command because the same names serve both the
                // INSERT and the UPDATE text, whichever of them is present.
                AddParam(db, cmd, "@GID", GID);
                AddParam(db, cmd, "@BSNO", Body.BSNO);
                AddParam(db, cmd, "@ReceiptName", Body.ReceiptName);
                AddParam(db, cmd, "@TRANCNO", head.TRANCNO);
                AddParam(db, cmd, "@UserID", UserID);
                AddParam(db, cmd, "@OP", head.OP);
                AddParam(db, cmd, "@CREATETIME", head.CREATETIME);
                count += db.ExecuteNonQuery(cmd);
                // Clearing the builder keeps one line's statements from being sent again with the
                // next line.
                strSql.Clear();
            }
            return count;
        }
        public static int DelBody(List<ReceiptIOBodymb> BodyList, string UserID, ReceiptIOmb head)
        {
            StringBuilder strSql = new StringBuilder();
            int count = 0;
            foreach (ReceiptIOBodymb Body in BodyList)
            {
                // A line with no op_receipt row ends the call with 0. Updates already run for
                // earlier lines in the list stay in place.
                string GID = SearchReceipt(Body);
                if (GID == "")
                {
                    return 0;
                }
                if (Body.NeedType == "接单")
                {
                    // For a receive entry, the date is nulled and every occurrence of the head's
                    // TRANCNO is cut out of RECEIVE_TRANCNO; for example, 'A1 B2' with TRANCNO
                    // 'B2' becomes 'A1 '. Rows are matched on BSNO and receipt type rather than on
                    // the looked-up GID.
                    strSql.Append(" Update op_receipt set RECEIVE_DATE=null,RECEIVE_TRANCNO=replace(RECEIVE_TRANCNO,@TRANCNO,'')  ");
                    strSql.Append(" where BSNO=@BSNO and ReceiptType=@ReceiptName ");
                }
                if (Body.NeedType == "送单")
                {
                    // For send and repeat entries, the number is removed from REMARK, where it is
                    // expected after a fixed label with a leading space. Only that exact
                    // label-plus-number text is removed.
                    strSql.Append(" Update op_receipt set SEND_DATE=null,REMARK=replace(REMARK,' 送单快递号'+@TRANCNO,'')");
                    strSql.Append(" where BSNO=@BSNO and ReceiptType=@ReceiptName ");
                }
                if (Body.NeedType == "回单")
                {
                    strSql.Append(" Update op_receipt set REPEAT_DATE=null,REMARK=replace(REMARK,' 回单快递号'+@TRANCNO,'') ");
                    strSql.Append(" where BSNO=@BSNO and ReceiptType=@ReceiptName ");
                }
                if (Body.NeedType == "还单")
                {
                    strSql.Append(" Update op_receipt set RETURN_DATE=null,RETURN_TRANCNO=replace(RETURN_TRANCNO,@TRANCNO,'')   ");
                    strSql.Append(" where BSNO=@BSNO and ReceiptType=@ReceiptName ");
                }
                Database db = DatabaseFactory.CreateDatabase();
                DbCommand cmd = db.GetSqlStringCommand(strSql.ToString());
                AddParam(db, cmd, "@TRANCNO", head.TRANCNO);
                AddParam(db, cmd, "@BSNO", Body.BSNO);
                AddParam(db, cmd, "@ReceiptName", Body.ReceiptName);
                count += db.ExecuteNonQuery(cmd);
                strSql.Clear();
            }
            return count;
        }

        public static string SearchReceipt(ReceiptIOBodymb Body)
        {
            StringBuilder strSql = new StringBuilder();

            // Returns the GID of the op_receipt row for this BSNO and receipt type, or an empty
            // string if there is none. If several rows match, the last one read wins.
            strSql.Append(" select GID from OP_receipt where BSNO=@BSNO and ReceiptType=@ReceiptName ");
            string GID = "";
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(strSql.ToString());
            AddParam(db, cmd, "@BSNO", Body.BSNO);
            AddParam(db, cmd, "@ReceiptName", Body.ReceiptName);
            using (IDataReader reader = db.ExecuteReader(cmd))
            {
                while (reader.Read())
                {
                    GID = Convert.ToString(reader["GID"]);
                }
                reader.Close();
            }
            return GID;
        }

        public static List<BSNOmb> GetRemark(string BSNO)
        {
            StringBuilder strSql = new StringBuilder();
            // Reads the receipt remark of the import_main record whose Contractno equals BSNO. The
            // list is empty when no record exists.
            strSql.Append(" select receiptremark Remark from import_main where Contractno=@BSNO ");
            return SetDataBSNO(strSql, BSNO);
        }

        //组合数据
        private static List<BSNOmb> SetDataBSNO(StringBuilder strSql, string BSNO)
        {
            List<BSNOmb> data = new List<BSNOmb>();
            Database dba = DatabaseFactory.CreateDatabase();
            DbCommand cmd = dba.GetSqlStringCommand(strSql.ToString());
            AddParam(dba, cmd, "@BSNO", BSNO);
            using (IDataReader reader = dba.ExecuteReader(cmd))
            {
                while (reader.Read())
                {
                    BSNOmb info = new BSNOmb();
                    info.Remark = Convert.ToString(reader["Remark"]);

                    data.Add(info);
                }
                reader.Close();
            }
            return data;
        }

        //插入备注--
        public static int InsertRemark(List<ReceiptIOBodymb> BodyList, ReceiptIOmb head)
        {
            StringBuilder strSql = new StringBuilder();

            int count = 0;
            foreach (ReceiptIOBodymb Body in BodyList)
            {
                string BSNO = Body.BSNO;
                string Remark = Body.Remark;
                string BillType = Body.BillType;
                // Lines with an empty remark are skipped entirely, so their BillType is not saved
                // either.
                if (!string.IsNullOrEmpty(Remark))
                {
                    strSql.Append(" update import_main set ReceiptRemark=@Remark,BillType=@BillType ");
                    strSql.Append(" where contractno= @BSNO");

                    Database db = DatabaseFactory.CreateDatabase();
                    //赎单录入时改备注和赎单方式
                    if (Body.OPLB == "import_main")
                    {
                        DbCommand cmd = db.GetSqlStringCommand(strSql.ToString());
                        AddParam(db, cmd, "@Remark", Remark);
                        AddParam(db, cmd, "@BillType", BillType);
                        AddParam(db, cmd, "@BSNO", BSNO);
                        count = count + db.ExecuteNonQuery(cmd);
                    }
                    strSql.Clear();
                }
            }
            return count;
        }

        private static void AddParam(Database db, DbCommand cmd, string name, string value)
        {
            // Every parameter is bound as a string, and a null value becomes an empty string, so
            // comparisons such as GID<>@GID never see a database NULL.
            db.AddInParameter(cmd, name, DbType.String, value ?? "");
        }

        private static string SqlValue(string value)
        {
            // Doubles single quotes so the value can sit inside a quoted SQL literal; for example,
            // ab'c becomes ab''c. GetRangStr uses it where it builds its filter by concatenation.
            return (value ?? "").Replace("'", "''");
        }
    }
}
