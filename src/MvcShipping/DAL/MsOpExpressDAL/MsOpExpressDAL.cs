/*
 * Reads and writes express-delivery bills in OP_EXPRESS, and the documents (op_receipt rows)
 * attached to them through the op_express_doc link table. The list readers build a SELECT from a
 * caller-supplied WHERE fragment and an optional sort, then pass the text to a private mapper that
 * turns each row into a model of string fields. The writers open one connection and one
 * transaction per call and run parameterised statements for every item. They report through
 * DBResult and roll everything back on any exception. GetDataList limits bills to what the user
 * may see through GetRangDAStr, and the tracking method queries an external site and can mark a
 * bill as received.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using HcUtility.Comm;
using CalbeRo.MvcShipping.Models.MsOpExpress;
using CalbeRo.EntityDA;
using System.Data.Common;
using System.Text;
using CalbeRo.Areas.CommMng.Models;

namespace CalbeRo.MvcShipping.DAL.MsOpExpressDAL
{
    /// <summary>
    /// Every member is static and holds no fields. Each call creates its own Database and, for
    /// writes, its own connection and transaction, so no call depends on another having run first.
    /// </summary>
    public class MsOpExpressDAL
    {

        #region 获得ofData数据集---ofbillList列表对象
        /// <summary>
        /// Builds the bill list query from the caller's condition, ANDed with the user's visibility
        /// filter from GetRangDAStr, then applies the requested sort or newest BILLDATE first.
        /// Example: condition BILLTYPE='送单' for a user with visible code 4 and id u1 becomes
        /// BILLTYPE='送单' and  CREATEUSER='u1' . When GetRangDAStr returns empty (an unrecognised
        /// code), the caller's condition is used alone. When both are empty, no WHERE is written.
        /// </summary>
        public static List<MsOpExpress> GetDataList(string strCondition, string userid, string usercode, string companyid, string sort = null, string load = null)
        {
            string rangestr = GetRangDAStr("index", userid, usercode, companyid);
            if (!string.IsNullOrEmpty(rangestr))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    // The condition is appended as raw SQL text, so strCondition must already be a
                    // valid predicate. The range string brings its own surrounding spaces.
                    strCondition += " and " + rangestr;
                }
                else
                {
                    strCondition = rangestr;
                }
            }
            StringBuilder strSql = new StringBuilder();

            strSql.Append("SELECT GID,EXNO,BILLDATE,BILLSTATUS,BILLTYPE,EXPRESSCORP,SENDERCUST,SENDERATTN,SENDERCITY,");
            strSql.Append("SENDER,SENDERADDR,SENDERPOST,SENDERTEL,RECEIVECUST,RECEIVEATTN,");
            strSql.Append("RECEIVECITY,[RECEIVE],RECEIVEADDR,RECEIVEPOST,RECEIVETEL,GOODSNAME,REMARKS,CREATEUSER");
            // CREATEUSERREF comes from a correlated subquery against [user]. top 1 keeps it scalar
            // even if several rows share the GID. It is null when no row matches, which the mapper
            // turns into an empty string.
            strSql.Append(",(select top 1 showname from [user] where GID=OP_EXPRESS.CREATEUSER) as CREATEUSERREF,CREATETIME");
            strSql.Append(" from OP_EXPRESS ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            // The result of Getsortstring is used verbatim after ORDER BY. An empty result falls
            // back to BILLDATE descending.
            string sortstr = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortstr))
            {
                strSql.Append(" order by " + sortstr);
            }
            else
            {
                strSql.Append(" order by BILLDATE desc");
            }
            return SetData(strSql);
        }

        /// <summary>
        /// Uses the same column list as GetDataList, but with no visibility filter and no ORDER BY.
        /// It never returns null: when nothing matches it returns an empty MsOpExpress, and with
        /// several matches the first row the database returns wins.
        /// </summary>
        public static MsOpExpress GetData(string condition)
        {
            StringBuilder strSql = new StringBuilder();

            strSql.Append("SELECT GID,EXNO,BILLDATE,BILLSTATUS,BILLTYPE,EXPRESSCORP,SENDERCUST,SENDERATTN,SENDERCITY,");
            strSql.Append("SENDER,SENDERADDR,SENDERPOST,SENDERTEL,RECEIVECUST,RECEIVEATTN,");
            strSql.Append("RECEIVECITY,[RECEIVE],RECEIVEADDR,RECEIVEPOST,RECEIVETEL,GOODSNAME,REMARKS,CREATEUSER");
            strSql.Append(",(select top 1 showname from [user] where GID=OP_EXPRESS.CREATEUSER) as CREATEUSERREF,CREATETIME");
            strSql.Append(" from OP_EXPRESS ");
            if (!string.IsNullOrEmpty(condition))
            {
                strSql.Append(" where  " + condition);
            }
            List<MsOpExpress> list = SetData(strSql);
            if (list.Count > 0) return list[0];
            else return new MsOpExpress(); ;
        }

        /// <summary>
        /// 设定数据对象
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<MsOpExpress> SetData(StringBuilder strSql)
        {
            // Shared mapper for GetDataList and GetData, so the column names here must match the
            // aliases in their SELECT lists. Convert.ToString turns DBNull into an empty string,
            // so text fields are never null. The two dates are formatted instead: BILLDATE as
            // yyyy-MM-dd and CREATETIME as yyyy-MM-dd HH:mm:ss.
            List<MsOpExpress> listOfbill = new List<MsOpExpress>();
            // CreateDatabase with no name uses the default database from configuration. The using
            // block disposes the reader, so the explicit Close only releases it a little earlier.
            Database database = DatabaseFactory.CreateDatabase();
            using (IDataReader dataReader = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dataReader.Read())
                {
                    var ofbill = new MsOpExpress();
                    ofbill.GID = Convert.ToString(dataReader["GID"]);
                    ofbill.EXNO = Convert.ToString(dataReader["EXNO"]);
                    // The DBNull check is needed because Convert.ToDateTime throws on DBNull. A
                    // null date leaves the property at its default.
                    if (dataReader["BILLDATE"] != DBNull.Value) ofbill.BILLDATE = Convert.ToDateTime(dataReader["BILLDATE"]).ToString("yyyy-MM-dd");
                    ofbill.BILLSTATUS = Convert.ToString(dataReader["BILLSTATUS"]);
                    ofbill.BILLTYPE = Convert.ToString(dataReader["BILLTYPE"]);
                    ofbill.EXPRESSCORP = Convert.ToString(dataReader["EXPRESSCORP"]);
                    ofbill.SENDERCUST = Convert.ToString(dataReader["SENDERCUST"]);
                    ofbill.SENDERATTN = Convert.ToString(dataReader["SENDERATTN"]);
                    ofbill.SENDERCITY = Convert.ToString(dataReader["SENDERCITY"]);
                    ofbill.SENDER = Convert.ToString(dataReader["SENDER"]);
                    ofbill.SENDERADDR = Convert.ToString(dataReader["SENDERADDR"]);
                    ofbill.SENDERPOST = Convert.ToString(dataReader["SENDERPOST"]);
                    ofbill.SENDERTEL = Convert.ToString(dataReader["SENDERTEL"]);
                    ofbill.RECEIVECUST = Convert.ToString(dataReader["RECEIVECUST"]);
                    ofbill.RECEIVEATTN = Convert.ToString(dataReader["RECEIVEATTN"]);
                    ofbill.RECEIVECITY = Convert.ToString(dataReader["RECEIVECITY"]);
                    ofbill.RECEIVE = Convert.ToString(dataReader["RECEIVE"]);
                    ofbill.RECEIVEADDR = Convert.ToString(dataReader["RECEIVEADDR"]);
                    ofbill.RECEIVEPOST = Convert.ToString(dataReader["RECEIVEPOST"]);
                    ofbill.RECEIVETEL = Convert.ToString(dataReader["RECEIVETEL"]);
                    ofbill.GOODSNAME = Convert.ToString(dataReader["GOODSNAME"]);
                    ofbill.REMARKS = Convert.ToString(dataReader["REMARKS"]);
                    ofbill.CREATEUSER = Convert.ToString(dataReader["CREATEUSER"]);
                    ofbill.CREATEUSERREF = Convert.ToString(dataReader["CREATEUSERREF"]);
                    if (dataReader["CREATETIME"] != DBNull.Value) ofbill.CREATETIME = Convert.ToDateTime(dataReader["CREATETIME"]).ToString("yyyy-MM-dd HH:mm:ss");
                    listOfbill.Add(ofbill);
                }
                dataReader.Close();
            }
            return listOfbill;
        }
        #endregion

        #region 修改快递单状态
        /// <summary>
        /// 修改快递单状态
        /// </summary>
        public static DBResult RefreshExpressSTATUSList(List<MsOpExpress> bodyList, string status)
        {
            // Sets BILLSTATUS on every listed bill to the same value inside one transaction, so
            // either all rows change or, on any exception, none do. Only GID is read from each
            // item. A null list still commits an empty transaction and reports success.
            DBResult dRes = new DBResult();
            Database dbs = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = dbs.CreateConnection())
            {
                conn.Open();
                DbTransaction trans = conn.BeginTransaction();
                try
                {
                    // One command is reused for every item. Its parameters are cleared on each
                    // pass so the command carries only the current item's @BILLSTATUS and @GID.
                    DbCommand dc = dbs.GetSqlStringCommand("update OP_EXPRESS set BILLSTATUS=@BILLSTATUS WHERE GID=@GID ");
                    if (bodyList != null)
                    {
                        foreach (MsOpExpress model in bodyList)
                        {
                            dc.Parameters.Clear();
                            dbs.AddInParameter(dc, "@BILLSTATUS", DbType.String, status);
                            dbs.AddInParameter(dc, "@GID", DbType.String, model.GID);
                            dbs.ExecuteNonQuery(dc, trans);
                        }
                    }
                    trans.Commit();
                }
                catch (Exception ex)
                {
                    // The exception detail is dropped. Callers only see Success false and the
                    // fixed message.
                    trans.Rollback();
                    dRes.Success = false;
                    dRes.Message = "保存出现错误，请重试或联系系统管理员";
                    return dRes;
                }

            }

            dRes.Success = true;
            // This appends whatever Message already holds, which nothing in this method has set,
            // so callers normally see just the success text.
            dRes.Message = "保存成功" + dRes.Message;

            return dRes;
        }
        #endregion

        #region 修改快递单状态
        /// <summary>
        /// 修改快递单状态
        /// </summary>
        public static DBResult RefreshExpressSTATUS(string expid, string status)
        {
            // Single-row version of RefreshExpressSTATUSList: it updates BILLSTATUS for the bill
            // whose GID is expid, in its own transaction. An expid that matches no row still
            // commits and reports success, because the affected row count is not checked.
            DBResult dRes = new DBResult();
            Database dbs = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = dbs.CreateConnection())
            {
                conn.Open();
                DbTransaction trans = conn.BeginTransaction();
                try
                {
                    DbCommand dc = dbs.GetSqlStringCommand("update OP_EXPRESS set BILLSTATUS=@BILLSTATUS WHERE GID=@GID ");
                    dc.Parameters.Clear();
                    dbs.AddInParameter(dc, "@BILLSTATUS", DbType.String, status);
                    dbs.AddInParameter(dc, "@GID", DbType.String, expid);
                    dbs.ExecuteNonQuery(dc, trans);
                    trans.Commit();
                }
                catch (Exception ex)
                {
                    trans.Rollback();
                    dRes.Success = false;
                    dRes.Message = "保存出现错误，请重试或联系系统管理员";
                    return dRes;
                }

            }

            dRes.Success = true;
            dRes.Message = "保存成功" + dRes.Message;

            return dRes;
        }
        #endregion

        #region 物流跟踪
        /// <summary>
        /// 物流跟踪
        /// </summary>
        public static DBResult GetExpressStatusList(string expno, string expcorpid, string expid)
        {
            // Fetches tracking text for one parcel in two HTTP calls and returns the raw response
            // body in Message. Success starts true and becomes false only if an exception escapes
            // the requests.
            DBResult dRes = new DBResult();
            dRes.Success = true;
            try
            {
                DotNet4.Utilities.HttpHelper http = new DotNet4.Utilities.HttpHelper();
                //先得到cookie
                DotNet4.Utilities.HttpItem item = new DotNet4.Utilities.HttpItem()
                {
                    URL = "http://www.kuaidi100.com/autonumber/autoComNum?text=" + expno,//URL     必需项    
                    Referer = "http://www.kuaidi100.com/",//来源URL     可选项  
                    Encoding = null,//响应数据的编码  可选项，当响应头不成功的时候 返回null。
                    Host = "www.kuaidi100.com",
                    UserAgent = "Mozilla/5.0 (compatible; MSIE 9.0; Windows NT 6.1; Trident/5.0)",//提交测试的客户端类型 传统浏览器的请求 不要填写此项
                    Accept = "application/json, text/javascript, */*",
                    ContentType = "text/html",
                    Method = "POST",//URL     可选项 默认为Get 
                };
                // Only the Cookie of this first response is kept; its body is discarded. The
                // second request must run after this one because it sends that cookie back.
                DotNet4.Utilities.HttpResult result = http.GetHtml(item);
                string cookie = result.Cookie;


                // expcorpid goes into the query string as type and expno as postid, both as given
                // by the caller.
                item = new DotNet4.Utilities.HttpItem()
                {
                    URL = "http://www.kuaidi100.com/query?type=" + expcorpid + "&postid=" + expno + "&id=1&valicode=&temp=0.07429930970249981",//URL     必需项    
                    Referer = "http://www.kuaidi100.com/",//来源URL     可选项  
                    Encoding = null,//响应数据的编码  可选项，当响应头不成功的时候 返回null。
                    Cookie = cookie,
                    Host = "www.kuaidi100.com",
                    UserAgent = "Mozilla/5.0 (compatible; MSIE 9.0; Windows NT 6.1; Trident/5.0)",//提交测试的客户端类型 传统浏览器的请求 不要填写此项
                    Accept = "text/html, application/xhtml+xml, */*",
                    ContentType = "application/x-www-form-urlencoded",
                    Method = "GET",//URL     可选项 默认为Get 
                };
                result = http.GetHtml(item);
                // Message keeps the unmodified body. Only the local copy has its spaces stripped,
                // so a status phrase broken up by spaces in the response still matches.
                dRes.Message = result.Html;//得到HTML内容  
                string rmsg = dRes.Message;
                rmsg = rmsg.Replace(" ", "");
                // When the text contains 已签收, the bill identified by expid is set to 已收件 through
                // RefreshExpressSTATUS, which uses its own connection and transaction. Its
                // DBResult is not passed back, so a failed update still leaves this method
                // reporting success.
                if (rmsg.IndexOf("已签收") >= 0)
                {
                    RefreshExpressSTATUS(expid, "已收件");
                }
            }
            catch
            {
                // Any exception, including a network failure, replaces the HTML with a fixed error
                // message.
                dRes.Success = false;
                dRes.Message = "提取数据过程中发生错误,请联系系统管理员！";
            }


            return dRes;
        }
        #endregion

        #region 获得ofData数据集---ofbillList列表对象
        /// <summary>
        /// Lists the documents attached to express bills: each op_express_doc link row, left-joined
        /// to its op_receipt row and to v_op_bs by BSNO. Here GID is the link row's GID, which is
        /// what DelBill deletes by, and DOCID is the receipt's GID.
        /// </summary>
        public static List<MsOpReceiptEntity> GetExpressDocList(string strCondition, string userid, string username, string companyid, string sort = null)
        {
            StringBuilder strSql = new StringBuilder();
            // convert(char(10),x,20) keeps only the yyyy-mm-dd part of style 20 (yyyy-mm-dd
            // hh:mi:ss), so these dates arrive as date-only strings.
            strSql.Append("select e.GID,d.GID DOCID,e.DOCTYPE, d.TRANCNO, d.ISREPEAT, d.REPEAT_MAN, convert(char(10),d.REPEAT_DATE,20) as REPEAT_DATE, d.ISRECEIVE,");
            strSql.Append("d.RETURN_MAN, convert(char(10),d.RETURN_DATE,20) as RETURN_DATE, d.RETURN_TRANCER, d.RETURN_TRANCNO, d.REMARK, ");
            strSql.Append("d.BSNO, d.CORPID, d.CREATEUSER, d.CREATETIME, d.MODIFIEDUSER, d.MODIFIEDTIME, d.RECEIPTNO, d.RECEIPTTYPE, d.RECEIVE_MAN,");
            strSql.Append("convert(char(10),d.RECEIVE_DATE,20) as RECEIVE_DATE, d.SEND_MAN, convert(char(10),d.SEND_DATE,20) as SEND_DATE, d.TRANCER");
            // RECEIPTTYPENO joins type and number with a dash: type B and number 0012 give B-0012.
            // Under SQL Server's default null concatenation, a null in either part makes the whole
            // value null, which the mapper reads as empty.
            strSql.Append(",b.CUSTNO,b.MBLNO,b.CUSTOMERNAME,b.OPLBNAME,d.RECEIPTTYPE + '-' + d.RECEIPTNO AS RECEIPTTYPENO");
            strSql.Append(" from op_express_doc e left join op_receipt d on (d.GID=e.DOCID) ");
            strSql.Append("left join v_op_bs b on (b.BSNO=d.BSNO) ");
            // Trim is called on strCondition directly, so a null condition throws here. An empty
            // or blank condition omits the WHERE.
            if (strCondition.Trim() != string.Empty)
            {
                strSql.Append(" where " + strCondition);
            }
            string sortstr = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortstr))
            {
                strSql.Append(" order by " + sortstr);
            }
            else
            {
                // ORDER BY resolves CREATETIME to the selected d.CREATETIME column, so the default
                // shows newest receipts first.
                strSql.Append(" order by CREATETIME desc");
            }
            return SetExpressDocData(strSql);
        }

        /// <summary>
        /// 设定数据对象
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<MsOpReceiptEntity> SetExpressDocData(StringBuilder strSql)
        {
            // Mapper shared by GetExpressDocList, GetDocList and GetDoc, so all their SELECT lists
            // must produce these aliases. Text columns go through Convert.ToString, so nulls
            // become empty strings. CREATETIME and MODIFIEDTIME come back as culture-dependent
            // DateTime text, not a fixed format.
            List<MsOpReceiptEntity> list = new List<MsOpReceiptEntity>();
            Database database = DatabaseFactory.CreateDatabase();
            using (IDataReader dataReader = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dataReader.Read())
                {
                    var of = new MsOpReceiptEntity();
                    of.GID = Convert.ToString(dataReader["GID"]);
                    of.DOCID = Convert.ToString(dataReader["DOCID"]);
                    of.DOCTYPE = Convert.ToString(dataReader["DOCTYPE"]);
                    of.BSNO = Convert.ToString(dataReader["BSNO"]);
                    of.RECEIPTNO = Convert.ToString(dataReader["RECEIPTNO"]);
                    of.RECEIPTTYPE = Convert.ToString(dataReader["RECEIPTTYPE"]);
                    of.RECEIPTTYPENO = Convert.ToString(dataReader["RECEIPTTYPENO"]);
                    of.RECEIVE_MAN = Convert.ToString(dataReader["RECEIVE_MAN"]);
                    of.RECEIVE_DATE = Convert.ToString(dataReader["RECEIVE_DATE"]);
                    of.SEND_MAN = Convert.ToString(dataReader["SEND_MAN"]);
                    of.SEND_DATE = Convert.ToString(dataReader["SEND_DATE"]);
                    of.TRANCER = Convert.ToString(dataReader["TRANCER"]);
                    of.TRANCNO = Convert.ToString(dataReader["TRANCNO"]);
                    // The two flags are assigned only when not null, because Convert.ToBoolean
                    // throws on DBNull. A null flag leaves the model's default.
                    if (dataReader["ISREPEAT"] != DBNull.Value) of.ISREPEAT = Convert.ToBoolean(dataReader["ISREPEAT"]);
                    of.REPEAT_MAN = Convert.ToString(dataReader["REPEAT_MAN"]);
                    of.REPEAT_DATE = Convert.ToString(dataReader["REPEAT_DATE"]);
                    if (dataReader["ISRECEIVE"] != DBNull.Value) of.ISRECEIVE = Convert.ToBoolean(dataReader["ISRECEIVE"]);
                    of.RETURN_MAN = Convert.ToString(dataReader["RETURN_MAN"]);
                    of.RETURN_DATE = Convert.ToString(dataReader["RETURN_DATE"]);
                    of.RETURN_TRANCER = Convert.ToString(dataReader["RETURN_TRANCER"]);
                    of.RETURN_TRANCNO = Convert.ToString(dataReader["RETURN_TRANCNO"]);
                    of.REMARK = Convert.ToString(dataReader["REMARK"]);
                    of.CORPID = Convert.ToString(dataReader["CORPID"]);
                    of.CREATEUSER = Convert.ToString(dataReader["CREATEUSER"]);
                    of.CREATETIME = Convert.ToString(dataReader["CREATETIME"]);
                    of.MODIFIEDUSER = Convert.ToString(dataReader["MODIFIEDUSER"]);
                    of.MODIFIEDTIME = Convert.ToString(dataReader["MODIFIEDTIME"]);
                    of.CUSTNO = Convert.ToString(dataReader["CUSTNO"]);
                    of.MBLNO = Convert.ToString(dataReader["MBLNO"]);
                    of.CUSTOMERNAME = Convert.ToString(dataReader["CUSTOMERNAME"]);
                    of.OPLBNAME = Convert.ToString(dataReader["OPLBNAME"]);
                    list.Add(of);
                }
                dataReader.Close();
            }
            return list;
        }



        /// <summary>
        /// 获得单证列表
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        public static List<MsOpReceiptEntity> GetDocList(string strCondition, string userid, string username, string companyid, string sort = null)
        {
            // Lists op_receipt rows directly, without the link table. GID and DOCID therefore both
            // hold the receipt's GID, and DOCTYPE is the constant '1'. AddBill reads each item's
            // GID as the receipt id, which matches rows shaped this way. As in GetExpressDocList,
            // a null condition throws on Trim.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select d.GID,d.GID DOCID,'1' DOCTYPE,d.TRANCNO, d.ISREPEAT, d.REPEAT_MAN, convert(char(10),d.REPEAT_DATE,20) as REPEAT_DATE, d.ISRECEIVE,");
            strSql.Append("d.RETURN_MAN, convert(char(10),d.RETURN_DATE,20) as RETURN_DATE, d.RETURN_TRANCER, d.RETURN_TRANCNO, d.REMARK, ");
            strSql.Append("d.BSNO, d.CORPID, d.CREATEUSER, d.CREATETIME, d.MODIFIEDUSER, d.MODIFIEDTIME, d.RECEIPTNO, d.RECEIPTTYPE, d.RECEIVE_MAN,");
            strSql.Append("convert(char(10),d.RECEIVE_DATE,20) as RECEIVE_DATE, d.SEND_MAN, convert(char(10),d.SEND_DATE,20) as SEND_DATE, d.TRANCER");
            strSql.Append(",b.CUSTNO,b.MBLNO,b.CUSTOMERNAME,b.OPLBNAME,d.RECEIPTTYPE + '-' + d.RECEIPTNO AS RECEIPTTYPENO ");
            strSql.Append(" from op_receipt d ");
            strSql.Append("left join v_op_bs b on (b.BSNO=d.BSNO) ");
            if (strCondition.Trim() != string.Empty)
            {
                strSql.Append(" where " + strCondition);
            }
            string sortstr = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortstr))
            {
                strSql.Append(" order by " + sortstr);
            }
            else
            {
                strSql.Append(" order by CREATETIME desc");
            }
            return SetExpressDocData(strSql);
        }

        public static MsOpReceiptEntity GetDoc(string condition)
        {
            // Single-document read with GetDocList's columns and no ordering. Unlike the list
            // methods it accepts a null condition. It returns an empty MsOpReceiptEntity when
            // nothing matches, never null.
            StringBuilder strSql = new StringBuilder();

            strSql.Append("select d.GID,d.GID DOCID,'1' DOCTYPE,d.TRANCNO, d.ISREPEAT, d.REPEAT_MAN, convert(char(10),d.REPEAT_DATE,20) as REPEAT_DATE, d.ISRECEIVE,");
            strSql.Append("d.RETURN_MAN, convert(char(10),d.RETURN_DATE,20) as RETURN_DATE, d.RETURN_TRANCER, d.RETURN_TRANCNO, d.REMARK, ");
            strSql.Append("d.BSNO, d.CORPID, d.CREATEUSER, d.CREATETIME, d.MODIFIEDUSER, d.MODIFIEDTIME, d.RECEIPTNO, d.RECEIPTTYPE, d.RECEIVE_MAN,");
            strSql.Append("convert(char(10),d.RECEIVE_DATE,20) as RECEIVE_DATE, d.SEND_MAN, convert(char(10),d.SEND_DATE,20) as SEND_DATE, d.TRANCER");
            strSql.Append(",b.CUSTNO,b.MBLNO,b.CUSTOMERNAME,b.OPLBNAME,d.RECEIPTTYPE + '-' + d.RECEIPTNO AS RECEIPTTYPENO");
            strSql.Append(" from op_receipt d ");
            strSql.Append("left join v_op_bs b on (b.BSNO=d.BSNO) ");
            if (!string.IsNullOrEmpty(condition))
            {
                strSql.Append(" where  " + condition);
            }

            List<MsOpReceiptEntity> list = SetExpressDocData(strSql);
            if (list.Count > 0) return list[0];
            else return new MsOpReceiptEntity(); ;
        }



        /// <summary>
        /// 保存快递单单证明细
        /// </summary>
        public static DBResult SaveDetail(MsOpExpress bill, List<MsOpReceiptEntity> bodyList, string companyid, string username, string userid)
        {
            // Attaches documents to the express bill in one transaction. For each item, DOCID '*'
            // inserts a new op_receipt row under a fresh GUID; any other DOCID names an existing
            // receipt whose send or return fields are updated. bill.BILLTYPE picks the side: 送单
            // fills the SEND_ and TRANCER fields, and 还单 fills the RETURN_ fields. Each side gets
            // username, today's date, and the bill's EXPRESSCORP and EXNO.
            DBResult dRes = new DBResult();
            Database dbs = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = dbs.CreateConnection())
            {
                conn.Open();
                DbTransaction trans = conn.BeginTransaction();
                try
                {
                    // dc1 and dc2 are prepared once and reused for all items, and their parameters
                    // are cleared before each use.
                    DbCommand dc1 = dbs.GetSqlStringCommand(@"insert into op_express_doc (GID,EXPID,DOCID) 
                                   values (@GID,@EXPID,@DOCID) ");
                    DbCommand dc2 = dbs.GetSqlStringCommand(@"insert into op_receipt (GID,BSNO,RECEIPTNO,RECEIPTTYPE,SEND_MAN,SEND_DATE,
                                   TRANCER,TRANCNO,RETURN_MAN,RETURN_DATE,RETURN_TRANCER,RETURN_TRANCNO,CORPID,CREATEUSER,CREATETIME,MODIFIEDUSER,MODIFIEDTIME) 
                                   values (@GID,@BSNO,@RECEIPTNO,@RECEIPTTYPE,@SEND_MAN,@SEND_DATE,
                                   @TRANCER,@TRANCNO,@RETURN_MAN,@RETURN_DATE,@RETURN_TRANCER,@RETURN_TRANCNO,@CORPID,@CREATEUSER,@CREATETIME,@MODIFIEDUSER,@MODIFIEDTIME) ");
                    if (bodyList != null)
                    {
                        string DOCID;
                        foreach (MsOpReceiptEntity model in bodyList)
                        {
                            // DOCID is reset on each pass, so the link insert below always uses
                            // this item's receipt id: either the new GUID or the one supplied.
                            DOCID = "";
                            if (model.DOCID == "*")
                            {
                                DOCID = System.Guid.NewGuid().ToString();
                                dc2.Parameters.Clear();
                                dbs.AddInParameter(dc2, "@GID", DbType.String, DOCID);
                                dbs.AddInParameter(dc2, "@BSNO", DbType.String, model.BSNO);
                                dbs.AddInParameter(dc2, "@RECEIPTNO", DbType.String, model.RECEIPTNO);
                                dbs.AddInParameter(dc2, "@RECEIPTTYPE", DbType.String, model.RECEIPTTYPE);
                                dbs.AddInParameter(dc2, "@CORPID", DbType.String, companyid);
                                dbs.AddInParameter(dc2, "@CREATEUSER", DbType.String, userid);
                                dbs.AddInParameter(dc2, "@MODIFIEDUSER", DbType.String, userid);
                                dbs.AddInParameter(dc2, "@CREATETIME", DbType.String, DateTime.Now);
                                dbs.AddInParameter(dc2, "@MODIFIEDTIME", DbType.String, DateTime.Now);
                                // Every parameter the INSERT names is added in each branch. The
                                // side that does not apply is filled with empty strings and a null
                                // date instead of being left out.
                                if (bill.BILLTYPE == "送单")
                                {
                                    dbs.AddInParameter(dc2, "@SEND_MAN", DbType.String, username);
                                    dbs.AddInParameter(dc2, "@SEND_DATE", DbType.String, DateTime.Now.ToString("yyyy-MM-dd"));
                                    dbs.AddInParameter(dc2, "@TRANCER", DbType.String, bill.EXPRESSCORP);
                                    dbs.AddInParameter(dc2, "@TRANCNO", DbType.String, bill.EXNO);

                                    dbs.AddInParameter(dc2, "@RETURN_MAN", DbType.String, "");
                                    dbs.AddInParameter(dc2, "@RETURN_DATE", DbType.String, null);
                                    dbs.AddInParameter(dc2, "@RETURN_TRANCER", DbType.String, "");
                                    dbs.AddInParameter(dc2, "@RETURN_TRANCNO", DbType.String, "");

                                }
                                else if (bill.BILLTYPE == "还单")
                                {
                                    dbs.AddInParameter(dc2, "@SEND_MAN", DbType.String, "");
                                    dbs.AddInParameter(dc2, "@SEND_DATE", DbType.String, null);
                                    dbs.AddInParameter(dc2, "@TRANCER", DbType.String, "");
                                    dbs.AddInParameter(dc2, "@TRANCNO", DbType.String, "");

                                    dbs.AddInParameter(dc2, "@RETURN_MAN", DbType.String, username);
                                    dbs.AddInParameter(dc2, "@RETURN_DATE", DbType.String, DateTime.Now.ToString("yyyy-MM-dd"));
                                    dbs.AddInParameter(dc2, "@RETURN_TRANCER", DbType.String, bill.EXPRESSCORP);
                                    dbs.AddInParameter(dc2, "@RETURN_TRANCNO", DbType.String, bill.EXNO);
                                }
                                else
                                {
                                    // Any other bill type creates the receipt with both the send
                                    // and return details blank.
                                    dbs.AddInParameter(dc2, "@SEND_MAN", DbType.String, "");
                                    dbs.AddInParameter(dc2, "@SEND_DATE", DbType.String, null);
                                    dbs.AddInParameter(dc2, "@TRANCER", DbType.String, "");
                                    dbs.AddInParameter(dc2, "@TRANCNO", DbType.String, "");

                                    dbs.AddInParameter(dc2, "@RETURN_MAN", DbType.String, "");
                                    dbs.AddInParameter(dc2, "@RETURN_DATE", DbType.String, null);
                                    dbs.AddInParameter(dc2, "@RETURN_TRANCER", DbType.String, "");
                                    dbs.AddInParameter(dc2, "@RETURN_TRANCNO", DbType.String, "");
                                }

                                dbs.ExecuteNonQuery(dc2, trans);


                            }
                            else
                            {
                                // For an existing receipt, only the side matching the bill type is
                                // overwritten. For any other bill type nothing is updated, but the
                                // link row below can still be added.
                                DOCID = model.DOCID;
                                if (bill.BILLTYPE == "送单")
                                {
                                    // dc3 is a new command on each pass, so it needs no parameter
                                    // clearing.
                                    DbCommand dc3 = dbs.GetSqlStringCommand(@"update op_receipt set SEND_MAN=@SEND_MAN,SEND_DATE=@SEND_DATE,TRANCER=@TRANCER,TRANCNO=@TRANCNO where GID=@DOCID ");
                                    dbs.AddInParameter(dc3, "@SEND_MAN", DbType.String, username);
                                    dbs.AddInParameter(dc3, "@SEND_DATE", DbType.String, DateTime.Now.ToString("yyyy-MM-dd"));
                                    dbs.AddInParameter(dc3, "@TRANCER", DbType.String, bill.EXPRESSCORP);
                                    dbs.AddInParameter(dc3, "@TRANCNO", DbType.String, bill.EXNO);
                                    dbs.AddInParameter(dc3, "@DOCID", DbType.String, DOCID);
                                    dbs.ExecuteNonQuery(dc3, trans);
                                }
                                else if (bill.BILLTYPE == "还单")
                                {
                                    DbCommand dc3 = dbs.GetSqlStringCommand(@"update op_receipt set RETURN_MAN=@RETURN_MAN,RETURN_DATE=@RETURN_DATE,RETURN_TRANCER=@RETURN_TRANCER,RETURN_TRANCNO=@RETURN_TRANCNO where GID=@DOCID ");

                                    dbs.AddInParameter(dc3, "@RETURN_MAN", DbType.String, username);
                                    dbs.AddInParameter(dc3, "@RETURN_DATE", DbType.String, DateTime.Now.ToString("yyyy-MM-dd"));
                                    dbs.AddInParameter(dc3, "@RETURN_TRANCER", DbType.String, bill.EXPRESSCORP);
                                    dbs.AddInParameter(dc3, "@RETURN_TRANCNO", DbType.String, bill.EXNO);
                                    dbs.AddInParameter(dc3, "@DOCID", DbType.String, DOCID);
                                    dbs.ExecuteNonQuery(dc3, trans);
                                }
                            }
                            // EXPID '*' marks a document not yet linked to this bill; other values
                            // are skipped, so saving the same list again adds no duplicate links.
                            // Example: with bill type 还单, an item with DOCID '*' and EXPID '*'
                            // inserts a receipt with RETURN_MAN = username and today's
                            // RETURN_DATE, then links bill.GID to the new GUID. An item with DOCID
                            // r1 and EXPID x only updates r1's return fields.
                            if (model.EXPID == "*")
                            {
                                dc1.Parameters.Clear();
                                dbs.AddInParameter(dc1, "@GID", DbType.String, System.Guid.NewGuid().ToString());
                                dbs.AddInParameter(dc1, "@EXPID", DbType.String, bill.GID);
                                dbs.AddInParameter(dc1, "@DOCID", DbType.String, DOCID);
                                dbs.ExecuteNonQuery(dc1, trans);
                            }

                        }
                    }
                    // The commit happens only after every item succeeds. Any exception rolls back
                    // the new receipts, the updates and the links together.
                    trans.Commit();
                }
                catch (Exception ex)
                {
                    trans.Rollback();
                    dRes.Success = false;
                    dRes.Message = "保存出现错误，请重试或联系系统管理员";
                    return dRes;
                }

            }

            dRes.Success = true;
            dRes.Message = "保存成功" + dRes.Message;

            return dRes;
        }
        #endregion


        #region 增加快递单单证
        /// <summary>
        /// 快递单单证添加
        /// </summary>
        public static DBResult AddBill(string billno, List<MsOpReceiptEntity> bodyList)
        {
            // Links existing documents to a bill. For each item it inserts a new op_express_doc
            // row with a fresh GUID, EXPID set to billno and DOCID set to the item's GID. There is
            // no check for an existing link, so adding the same document twice creates two rows.
            DBResult dRes = new DBResult();
            Database dbs = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = dbs.CreateConnection())
            {
                conn.Open();
                DbTransaction trans = conn.BeginTransaction();
                try
                {
                    DbCommand dc1 = dbs.GetSqlStringCommand(@"insert into op_express_doc (GID,EXPID,DOCID) 
                                   values (@GID,@EXPID,@DOCID) ");
                    // A null list commits an empty transaction and still reports success.
                    if (bodyList != null)
                    {
                        foreach (MsOpReceiptEntity model in bodyList)
                        {
                            dc1.Parameters.Clear();
                            dbs.AddInParameter(dc1, "@GID", DbType.String, System.Guid.NewGuid().ToString());
                            dbs.AddInParameter(dc1, "@EXPID", DbType.String, billno);
                            dbs.AddInParameter(dc1, "@DOCID", DbType.String, model.GID);
                            dbs.ExecuteNonQuery(dc1, trans);

                        }

                    }
                    trans.Commit();
                }
                catch (Exception ex)
                {
                    trans.Rollback();
                    dRes.Success = false;
                    dRes.Message = "保存出现错误，请重试或联系系统管理员";
                    return dRes;
                }

            }

            dRes.Success = true;
            dRes.Message = "保存成功" + dRes.Message;

            return dRes;
        }
        #endregion

        #region 快递单单证删除
        /// <summary>
        /// 快递单单证删除
        /// </summary>
        public static DBResult DelBill(List<MsOpReceiptEntity> boday)
        {
            // Detaches documents by deleting the op_express_doc rows whose GID matches each item's
            // GID, which is the link GID that GetExpressDocList returns. The op_receipt rows
            // themselves are left in place. All deletes share one transaction.
            var dRes = new DBResult();
            var dbs = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = dbs.CreateConnection())
            {
                conn.Open();
                DbTransaction trans = conn.BeginTransaction();
                try
                {
                    if (boday != null)
                    {
                        DbCommand dc2 = dbs.GetSqlStringCommand("delete from op_express_doc where GID=@GID");
                        foreach (MsOpReceiptEntity model in boday)
                        {
                            dc2.Parameters.Clear();
                            dbs.AddInParameter(dc2, "@GID", DbType.String, model.GID);
                            dbs.ExecuteNonQuery(dc2, trans);
                        }
                    }
                    // This result is replaced after the using block, so on success callers always
                    // receive Success true with 保存成功.
                    dRes = new DBResult();
                    dRes.Success = true;
                    dRes.Message = "成功";
                    trans.Commit();
                }
                catch (Exception ex)
                {
                    trans.Rollback();
                    dRes.Success = false;
                    dRes.Message = "保存出现错误，请重试或联系系统管理员";
                    return dRes;
                }

            }

            dRes.Success = true;
            dRes.Message = "保存成功";
            return dRes;
        }
        #endregion
        #region  数据权限
        /// <summary>
        /// Turns the user's visibility level for modOpExpress into a SQL predicate over OP_EXPRESS
        /// columns, reading only the first VW_User_Authority row and defaulting to level 4 when
        /// none exists. Levels 4 and 3 match CREATEUSER to the user, and level 2 to creators in the
        /// same company and department. Level 1 matches CORPID to the company, and level 0 gives
        /// 1=1. Any other value returns an empty string, which GetDataList treats as no filter.
        /// </summary>
        public static string GetRangDAStr(string tb, string userid, string username, string companyid)
        {
            string visiblerange = "";
            StringBuilder strSql1 = new StringBuilder();
            strSql1.Append("SELECT ");
            strSql1.Append(" VISIBLERANGE,OPERATERANGE ");
            strSql1.Append("  from VW_User_Authority ");
            strSql1.Append("  where [NAME]='modOpExpress' and USERID=@USERID and ISDELETE=0");
            string visiblecode = "4";
            string operatecode = "4";
            Database database = DatabaseFactory.CreateDatabase();
            DbCommand cmd = database.GetSqlStringCommand(strSql1.ToString());
            // userid is passed as a parameter here, and a null userid is sent as an empty string.
            database.AddInParameter(cmd, "@USERID", DbType.String, userid ?? "");
            using (IDataReader dataReader = database.ExecuteReader(cmd))
            {
                while (dataReader.Read())
                {
                    visiblecode = Convert.ToString(dataReader["VISIBLERANGE"]);
                    operatecode = Convert.ToString(dataReader["OPERATERANGE"]);
                    // break stops after the first row. If the view returns several rows for the
                    // user, only one of them decides the level, in whatever order the database
                    // returns them.
                    break;
                }
                dataReader.Close();
            }
            // Values spliced into the predicate text have their single quotes doubled, so a quote
            // inside an id stays part of the string literal: a'b becomes 'a''b'.
            string safeUserid = (userid ?? "").Replace("'", "''");
            string safeCompanyid = (companyid ?? "").Replace("'", "''");
            if (visiblecode == "4")
            {
                visiblerange = " CREATEUSER='" + safeUserid + "' ";
            }
            else if (visiblecode == "3")
            {
                visiblerange = " CREATEUSER='" + safeUserid + "' ";
            }
            else if (visiblecode == "2")
            {
                // Level 2 needs the user's department name from GetDEPTNAME. A null result is
                // treated as empty, and the name gets the same quote doubling before it goes into
                // the subquery.
                RangeDA da = new RangeDA();
                string deptname = da.GetDEPTNAME(userid);
                visiblerange = " CREATEUSER in (select USERID from user_company where COMPANYID='" + safeCompanyid + "') and CREATEUSER in (select userid from user_baseinfo where DEPTNAME='" + (deptname ?? "").Replace("'", "''") + "') ";
            }
            else if (visiblecode == "1")
            {
                visiblerange = " CORPID='" + safeCompanyid + "' ";
            }
            else if (visiblecode == "0")
            {
                // 1=1 keeps the predicate non-empty, so GetDataList still appends it without
                // narrowing the result.
                visiblerange = " 1=1 ";
            }
            return visiblerange;
        }
        #endregion

    }
}
