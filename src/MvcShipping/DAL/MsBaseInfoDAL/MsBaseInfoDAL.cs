/*
 * Reads the shipping system's reference and lookup data (customers, modules, ports, goods,
 * settlement modes, bank accounts, EDI logs, companies, report formats, query settings, messages,
 * currencies) from the default Enterprise Library database and maps each row onto a model object.
 * Most list methods follow one pattern: a public method builds the SELECT text in a StringBuilder
 * and appends the caller's raw condition after WHERE or AND. It then hands the text to a private
 * Set…Data mapper that opens a reader and copies columns by alias. Operator-range methods first
 * read the user's VISIBLERANGE and OPERATERANGE, then return another SQL string that the matching
 * Get…Rang method runs. Voucher-number methods compute the next serial and return it packed into a
 * '~'-separated string. Values spliced into SQL literals go through EscapeSqlLiteral, and values
 * sent as parameters have null replaced by an empty string.
 */
using System;
using System.Text;
using System.Data;
using System.Collections.Generic;
using CalbeRo.MvcShipping.Models.CustomRef;
using CalbeRo.MvcShipping.Models.ModuTreeRef;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CalbeRo.MvcShipping.Models.PortRef;
using CalbeRo.MvcShipping.Models.GOODS;
using CalbeRo.MvcShipping.Models.Sys_Bank;
using CalbeRo.MvcShipping.Models.Code_StlMode;
using CalbeRo.MvcShipping.Models.EdiLog;
using HcUtility.Comm;
using CalbeRo.MvcShipping.Models.UserBaseInfo;
using CalbeRo.MvcShipping.Models.CompanyGPS;
using CalbeRo.MvcShipping.Models.CodeRptFeeGroups;
using CalbeRo.MvcShipping.Models.CompanyDef;
using CalbeRo.MvcShipping.Models.UserQuerySetting;
using CalbeRo.EntityDA;
using CalbeRo.Areas.CommMng.Models;
namespace CalbeRo.MvcShipping.DAL.MsBaseInfoDAL
{
    /// <summary>
    /// Holds only static methods and keeps no state between calls, so each call creates its own
    /// Database from the default configuration and opens its own reader or connection.
    /// </summary>
    public class MsBaseInfoDAL
    {
        /// <summary>
        /// 获取客户参照列表
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        public static List<CustomerRefModel> GetCustomerRefList(string strCondition)
        {
            // The caller's strCondition is pasted in as a raw SQL fragment, so it must name
            // info_client columns and be valid after WHERE. Every column aliased here must match
            // what SetCustomerRefData reads.
            StringBuilder sbSql = new StringBuilder();
            sbSql.Append("SELECT ");
            // CodeAndName and RegAndDesc are joined in SQL with '+'. If either side is NULL the
            // joined value is NULL, and Convert.ToString then reads it as an empty string.
            sbSql.Append(" GID,CODENAME AS CustCode, SHORTNAME AS CustName, CODENAME + '-' + SHORTNAME AS CodeAndName,REGISTRATIONNO,DESCRIPTION,REGISTRATIONNO + '-' + SHORTNAME AS RegAndDesc");
            sbSql.Append(" from info_client  ");

            // A null or empty condition adds no WHERE clause at all, so every info_client row is
            // returned, sorted by CODENAME.
            if (!string.IsNullOrEmpty(strCondition))
            {
                sbSql.Append(" where " + strCondition);
            }
             sbSql.Append(" order by CODENAME");
            return SetCustomerRefData(sbSql);
        }

        /// <summary>
        /// 获取客户参照列表
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public static CustomerRefModel GetData(string condition)
        {
            // Runs the same query as the list method and keeps only the first row in CODENAME
            // order. When nothing matches it returns a fresh CustomerRefModel rather than null, so
            // callers can read its properties without a null check.
            List<CustomerRefModel> list = GetCustomerRefList(condition);
            if (list.Count > 0)
                return list[0];
            else
                return new CustomerRefModel();
        }


        /// <summary>
        /// 将数据填充到CustomerRefModel
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<CustomerRefModel> SetCustomerRefData(StringBuilder strSql)
        {
            List<CustomerRefModel> list = new List<CustomerRefModel>();
            // Shared mapper for both customer-shaped queries. Any query passed in must expose the
            // aliases GId, CustCode, CustName, CodeAndName, REGISTRATIONNO, DESCRIPTION and
            // RegAndDesc, or the indexer lookups below throw.
            Database db = DatabaseFactory.CreateDatabase();

            using (IDataReader reader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    CustomerRefModel customer = new CustomerRefModel();
                    customer.GId =  Convert.ToString(reader["GId"]);
                    customer.CustCode = Convert.ToString(reader["CustCode"]);
                    customer.CustName = Convert.ToString(reader["CustName"]);
                    customer.CodeAndName = Convert.ToString(reader["CodeAndName"]);
                    customer.REGISTRATIONNO = Convert.ToString(reader["REGISTRATIONNO"]);
                    customer.DESCRIPTION = Convert.ToString(reader["DESCRIPTION"]);
                    customer.RegAndDesc = Convert.ToString(reader["RegAndDesc"]);

                    list.Add(customer);
                }
                reader.Close();
            }

            return list;
        }

        /// <summary>
        /// 获取业务类别参照列表
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        public static List<CustomerRefModel> GetTRANSTYPERefList(string strCondition)
        {
            StringBuilder sbSql = new StringBuilder();
            // Reuses the customer shape so the result can go through SetCustomerRefData. newid()
            // gives each row a fresh GID on every call, BSTYPE fills both CodeAndName and
            // DESCRIPTION, and the other columns are constant empty strings.
            sbSql.Append("SELECT newid() as GID, '' AS CustCode, '' AS CustName, BSTYPE AS CodeAndName,'' as REGISTRATIONNO,BSTYPE as DESCRIPTION,'' AS RegAndDesc");
            sbSql.Append(" from V_OP_BILL ");

            if (!string.IsNullOrEmpty(strCondition))
            {
                sbSql.Append(" where " + strCondition);
            }
            sbSql.Append(" order by CODENAME");
            return SetCustomerRefData(sbSql);
        }

        
        
        
        /// <summary>
        /// 获取模块树参照列表
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        public static List<ModuTreeRefModel> GetModuTreeRefList(string strCondition)
        {
            // Returns modules from sys_module with no permission filter, sorted by SORT.
            StringBuilder sbSql = new StringBuilder();
            sbSql.Append("SELECT ");
            sbSql.Append(" GID,NAME,DESCRIPTION,MODULEURL,SORT,PARENTID,TYPE");

            // Correlated subquery that looks up the parent module's DESCRIPTION by PARENTID. A
            // module whose parent row does not exist gets NULL here, which the mapper turns into
            // an empty PARENTNAME.
            sbSql.Append(",(select DESCRIPTION from sys_module where GID=m.PARENTID) AS PARENTNAME");
            sbSql.Append(" from sys_module  m ");

            if (!string.IsNullOrEmpty(strCondition))
            {
                sbSql.Append(" where " + strCondition);
            }
            sbSql.Append(" order by SORT");
            return SetModuTreeRefData(sbSql);
        }

        /// <summary>
        /// 根据用户权限获取模块树参照列表
        /// </summary>
        /// <param name="strCondition"></param>
        /// <param name="userid"></param>
        /// <returns></returns>
        public static List<ModuTreeRefModel> GetUserModuTreeList(string strCondition, string userid)
        {
            StringBuilder sbSql = new StringBuilder();
            // Limits the result to root modules (PARENTID '0') whose STATE is not 1 and TYPE is 0,
            // and to modules linked to at least one action assigned to the user through
            // user_action. The constant '' PARENTNAME column exists only so SetModuTreeRefData can
            // read that alias.
            sbSql.Append("SELECT GID,NAME,DESCRIPTION,MODULEURL,MODULEICON,SORT,STATE,PARENTID,SHOWROOTSTATE,TYPE,'' PARENTNAME FROM ");
            sbSql.Append(" sys_module WHERE PARENTID = '0' AND STATE <> 1 AND TYPE = 0 AND GID IN ");
            sbSql.Append(" (SELECT B.MODULEID FROM user_action as A INNER JOIN [action] as B ON A.ACTIONID = B.GID WHERE USERID ='" + EscapeSqlLiteral(userid) + "' )");

            if (!string.IsNullOrEmpty(strCondition))
            {
                // The base query already has a WHERE, so the caller's condition is joined with AND
                // and must be written that way.
                sbSql.Append(" and " + strCondition);
            }
            sbSql.Append(" ORDER BY SORT ASC");
            return SetModuTreeRefData(sbSql);
        }

        /// <summary>
        /// 获取用户是否有使用模块权限
        /// </summary>
        /// <param name="modulename"></param>
        /// <param name="userid"></param>
        /// <returns></returns>
        public static bool GetUserModuleEnable(string modulename, string userid)
        {
            // Counts sys_module rows that match the module NAME and are reachable through one of
            // the user's actions. The method returns true when that count is at least one.
            bool enable = false;
            StringBuilder sbSql = new StringBuilder();
            sbSql.Append("SELECT count(GID) as count FROM ");
            sbSql.Append(" sys_module WHERE [NAME]=@NAME AND GID IN ");
            sbSql.Append(" (SELECT B.MODULEID FROM user_action as A INNER JOIN [action] as B ON A.ACTIONID = B.GID WHERE USERID =@USERID )");

            Database db = DatabaseFactory.CreateDatabase();
            System.Data.Common.DbCommand cmd = db.GetSqlStringCommand(sbSql.ToString());
            // Null arguments are sent as empty strings, so a null module name or user id matches
            // nothing and the method returns false.
            db.AddInParameter(cmd, "@NAME", DbType.String, modulename ?? "");
            db.AddInParameter(cmd, "@USERID", DbType.String, userid ?? "");

            using (IDataReader reader = db.ExecuteReader(cmd))
            {
                while (reader.Read())
                {
                    // An aggregate COUNT always returns exactly one row, so this loop body runs
                    // once and the count decides the result.
                    int count = Convert.ToInt32(reader["count"]);
                    if (count > 0)
                    {
                        enable = true;
                    }
                }
                reader.Close();
            }
            return enable;
        }
         
        /// <summary>
        /// Shared tree-node mapper for every module query. Callers must select GID, NAME,
        /// DESCRIPTION, MODULEURL, PARENTID, PARENTNAME, SORT and TYPE. GID is copied into the
        /// node's id and each row becomes one flat list entry, with no nesting built here.
        /// </summary>
        private static List<ModuTreeRefModel> SetModuTreeRefData(StringBuilder strSql)
        {
            List<ModuTreeRefModel> list = new List<ModuTreeRefModel>();
            Database db = DatabaseFactory.CreateDatabase();

            using (IDataReader reader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    ModuTreeRefModel customer = new ModuTreeRefModel();
                    customer.id =  Convert.ToString(reader["GID"]);
                    customer.NAME = Convert.ToString(reader["NAME"]);
                    customer.DESCRIPTION = Convert.ToString(reader["DESCRIPTION"]);
                    customer.MODULEURL = Convert.ToString(reader["MODULEURL"]);
                    customer.PARENTID =  Convert.ToString(reader["PARENTID"]); 
                    customer.PARENTNAME = Convert.ToString(reader["PARENTNAME"]); 
                    // A NULL SORT is skipped and the model keeps its default. SORT and TYPE are
                    // read through Int16 and then widened to decimal.
                    if(reader["SORT"]!=DBNull.Value)
                        customer.SORT =  (decimal)Convert.ToInt16(reader["SORT"]);
                    customer.TYPE = (decimal)Convert.ToInt16(reader["TYPE"]);

                    // A module URL of exactly "#" marks a grouping node. It is emitted as a
                    // non-leaf, already expanded, and any other URL, including empty, becomes a
                    // collapsed leaf.
                    if (customer.MODULEURL == "#")
                    {
                        customer.leaf = false;
                        customer.expanded = true;
                    }
                    else
                    {
                        customer.leaf = true;
                        customer.expanded = false;
                    }
                    list.Add(customer);
                }
                reader.Close();
            }

            return list;
        }

        /// <summary>
        /// 获取目的港参照列表
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        public static List<PortRefModel> GetPortRefList(string strCondition)
        {
            // Destination ports come from code_disport. GetOurPortRefList below runs the same
            // query against code_loadport, and both feed SetPortRefData.
            StringBuilder sbSql = new StringBuilder();
            sbSql.Append("SELECT ");
            sbSql.Append(" PORTID,PORT,CNAME");
            sbSql.Append(" from code_disport  ");
           
            if (!string.IsNullOrEmpty(strCondition))
            {
                sbSql.Append(" where " + strCondition);
            }
            sbSql.Append(" order by PORT");
            return SetPortRefData(sbSql);
        }
        /// <summary>
        /// 获取始发港参照列表
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        public static List<PortRefModel> GetOurPortRefList(string strCondition)
        {
            StringBuilder sbSql = new StringBuilder();
            sbSql.Append("SELECT ");
            sbSql.Append(" PORTID,PORT,CNAME");
            sbSql.Append(" from code_loadport  ");
           
            if (!string.IsNullOrEmpty(strCondition))
            {
                sbSql.Append(" where " + strCondition);
            }
            sbSql.Append(" order by PORT");
            return SetPortRefData(sbSql);
        }
        /// <summary>
        /// Maps PORTID, PORT and CNAME and derives a combined display value. Both port queries must
        /// select these three columns.
        /// </summary>
        private static List<PortRefModel> SetPortRefData(StringBuilder strSql)
        {
            List<PortRefModel> list = new List<PortRefModel>();
            Database db = DatabaseFactory.CreateDatabase();

            using (IDataReader reader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    PortRefModel port = new PortRefModel();
                    port.PORT = Convert.ToString(reader["PORT"]);
                    port.PORTID = Convert.ToString(reader["PORTID"]);
                    port.CNAME = Convert.ToString(reader["CNAME"]);
                    // Builds e.g. "ABC-XYZ" from PORT "ABC" and CNAME "XYZ". DelPortCn later
                    // strips from the last '-' to recover the PORT part.
                    port.PORTANDNAME = Convert.ToString(reader["PORT"]) + "-" + Convert.ToString(reader["CNAME"]);

                    list.Add(port);
                }
                reader.Close();
            } 
            return list;
        }

        /// <summary>
        /// 获取商品名称参照列表
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        public static List<GOODSModel> GetGoodsRefList(string strCondition)
        {
            // Goods lookup from code_goods, ordered by GOODCODE. The combined display text is
            // built in C# in SetGOODData rather than in SQL.
            StringBuilder sbSql = new StringBuilder();
            sbSql.Append("SELECT ");
            sbSql.Append(" GOODCODE,GOODNAME");
            sbSql.Append(" from code_goods  ");

            if (!string.IsNullOrEmpty(strCondition))
            {
                sbSql.Append(" where " + strCondition);
            }
            sbSql.Append(" order by GOODCODE");
            return SetGOODData(sbSql);
        }

        private static List<GOODSModel> SetGOODData(StringBuilder strSql)
        {
            List<GOODSModel> list = new List<GOODSModel>();
            Database db = DatabaseFactory.CreateDatabase();

            using (IDataReader reader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    GOODSModel goods = new GOODSModel();
                    goods.GOODCODE = Convert.ToString(reader["GOODCODE"]);
                    goods.GOODNAME = Convert.ToString(reader["GOODNAME"]);
                    // Concatenating in C# means a NULL GOODNAME yields "CODE-" rather than an
                    // empty value, because Convert.ToString turns DBNull into an empty string.
                    goods.CODEANDNAME = Convert.ToString(reader["GOODCODE"]) + "-" + Convert.ToString(reader["GOODNAME"]);

                    list.Add(goods);
                }
                reader.Close();
            }

            return list;
        }
        /// <summary>
        /// 获取收付款方式参照列表
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        public static List<STLMODE> GetStlModeList(string strCondition)
        {
            // Settlement-mode lookup from code_stlmode, sorted by STLCODE. Only STLCODE and
            // STLNAME are mapped.
            StringBuilder sbSql = new StringBuilder();
            sbSql.Append("SELECT ");
            sbSql.Append(" STLCODE,STLNAME");
            sbSql.Append(" from code_stlmode  "); 

            if (!string.IsNullOrEmpty(strCondition))
            {
                sbSql.Append(" where " + strCondition);
            }
            sbSql.Append(" order by STLCODE");
            return SetStlModeData(sbSql);
        }

        private static List<STLMODE> SetStlModeData(StringBuilder strSql)
        {
            List<STLMODE> list = new List<STLMODE>();
            Database db = DatabaseFactory.CreateDatabase();

            using (IDataReader reader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    STLMODE stlMode = new STLMODE();
                    stlMode.STLCODE = Convert.ToString(reader["STLCODE"]);
                    stlMode.STLNAME = Convert.ToString(reader["STLNAME"]); 

                    list.Add(stlMode);
                }
                reader.Close();
            }

            return list;
        }
        /// <summary>
        /// 获取账户参照列表
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        public static List<BANK> GetBANKList(string strCondition,string COMPANYID)
        {
            // Prepends one all-empty row with UNION ALL, so the list always has a blank choice.
            // With CODENAME '' that row normally sorts ahead of real accounts under the final
            // ORDER BY, which applies to the whole union.
            StringBuilder sbSql = new StringBuilder();
            sbSql.Append(" SELECT ");
            sbSql.Append(" '' GID,'' CODENAME,'' CURRENCY,'' BANKNAME,'' ACCOUNT,'' ACCOUNTNAME,'' ISSTOP"); 
            sbSql.Append(" union all ");
            sbSql.Append(" SELECT ");
            sbSql.Append(" GID,CODENAME,CURRENCY,BANKNAME,ACCOUNT,ACCOUNTNAME,ISSTOP");
            // Only accounts whose LINKID equals the given company id are returned. The company id
            // is escaped into a literal, while strCondition is appended raw after AND.
            sbSql.Append(" from sys_bank WHERE LINKID='" + EscapeSqlLiteral(COMPANYID) + "'");

            if (!string.IsNullOrEmpty(strCondition))
            {
                sbSql.Append(" AND " + strCondition);
            }
            sbSql.Append(" order by CODENAME");
            return SetBANKData(sbSql);
        }
        public static List<BANK> GetAllBANKList(string strCondition)
        {
            StringBuilder sbSql = new StringBuilder();
            sbSql.Append(" SELECT ");
            sbSql.Append(" '' GID,'' CODENAME,'' CURRENCY,'' BANKNAME,'' ACCOUNT,'' ACCOUNTNAME,'' ISSTOP");
            sbSql.Append(" union all ");
            sbSql.Append(" SELECT ");
            sbSql.Append(" GID,CODENAME,CURRENCY,BANKNAME,ACCOUNT,ACCOUNTNAME,ISSTOP");
            // "1=1" keeps the clause valid, so the optional condition can always be joined with
            // AND. This variant has no company filter.
            sbSql.Append(" from sys_bank WHERE 1=1 ");

            if (!string.IsNullOrEmpty(strCondition))
            {
                sbSql.Append(" AND " + strCondition);
            }
            sbSql.Append(" order by CODENAME");
            return SetBANKData(sbSql);
        }

        /// <summary>
        /// Used by both bank list methods, including for the blank union row. That row maps to
        /// empty strings everywhere except the two combined fields, which become "-".
        /// </summary>
        private static List<BANK> SetBANKData(StringBuilder strSql)
        {
            List<BANK> list = new List<BANK>();
            Database db = DatabaseFactory.CreateDatabase();
         
            using (IDataReader reader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    BANK bank = new BANK();
                    bank.GID =  Convert.ToString(reader["GID"]);
                    bank.CODENAME = Convert.ToString(reader["CODENAME"]);
                    bank.CURRENCY = Convert.ToString(reader["CURRENCY"]);
                    bank.BANKNAME = Convert.ToString(reader["BANKNAME"]);
                    bank.ACCOUNT = Convert.ToString(reader["ACCOUNT"]);
                    bank.ACCOUNTNAME = Convert.ToString(reader["ACCOUNTNAME"]);
                    // ACCBANKNAME is "ACCOUNTNAME-BANKNAME" and BANKACCOUNT is "BANKNAME-ACCOUNT".
                    // Both are built in C#, so a NULL part leaves an empty side of the dash.
                    bank.ACCBANKNAME = Convert.ToString(reader["ACCOUNTNAME"]) + "-" + Convert.ToString(reader["BANKNAME"]);
                    bank.ISSTOP = Convert.ToString(reader["ISSTOP"]);
                    bank.BANKACCOUNT = Convert.ToString(reader["BANKNAME"]) + "-" + Convert.ToString(reader["ACCOUNT"]);
                    list.Add(bank);
                }
                reader.Close();
            }
            return list;
        }

        /// <summary>
        /// 获取查看EDI日志
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        public static List<EDILOG> GetOpEdiLog(string strCondition)
        {
            // EDI send log from op_edi_log. Two derived columns replace the raw type codes with
            // display text, and there is no ORDER BY, so row order is whatever the database
            // returns.
            StringBuilder sbSql = new StringBuilder();
            sbSql.Append("SELECT [MFNO],[BSNO],[EDITYPE],[FILETYPE],[CARRIER],[EDISERVICE],[SENDER],[SENDDATE],[EDIFILE],EDIFILEPATH ");
            // Looks up the EDI type's display name in tSysEnumValue for language 0 under a fixed
            // enum type id. If no enum row matches, EDITYPEREF is NULL and the model gets an empty
            // string.
            sbSql.Append(",(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=97012 and EnumValueID=op_edi_log.EDITYPE) as EDITYPEREF");
            // Maps file type codes 'B', 'E' and 'V' to fixed labels. Any other code passes through
            // unchanged.
            sbSql.Append(",(CASE FILETYPE WHEN 'B' THEN '订舱' WHEN 'E' THEN 'SI' WHEN 'V' THEN 'VGM' ELSE FILETYPE END) FILETYPEREF ");
            sbSql.Append("  FROM op_edi_log ");

            if (!string.IsNullOrEmpty(strCondition))
            {
                sbSql.Append(" where " + strCondition);
            }
            List<EDILOG> list = new List<EDILOG>();
            Database db = DatabaseFactory.CreateDatabase();

            using (IDataReader reader = db.ExecuteReader(CommandType.Text, sbSql.ToString()))
            {
                while (reader.Read())
                {
                    EDILOG edimodel = new EDILOG();
                    edimodel.MFNO = Convert.ToString(reader["MFNO"]);
                    edimodel.BSNO = Convert.ToString(reader["BSNO"]);
                    // EDITYPE and FILETYPE on the model are filled from the derived display
                    // columns, not the raw codes in op_edi_log.
                    edimodel.EDITYPE = Convert.ToString(reader["EDITYPEREF"]);
                    edimodel.FILETYPE = Convert.ToString(reader["FILETYPEREF"]);
                    edimodel.CARRIER = Convert.ToString(reader["CARRIER"]);
                    edimodel.EDISERVICE = Convert.ToString(reader["EDISERVICE"]);
                    edimodel.SENDER = Convert.ToString(reader["SENDER"]);
                    edimodel.SENDDATE = Convert.ToString(reader["SENDDATE"]);
                    edimodel.EDIFILE = Convert.ToString(reader["EDIFILE"]);
                    edimodel.EDIFILEPATH = Convert.ToString(reader["EDIFILEPATH"]);
                    list.Add(edimodel);
                }
                reader.Close();
            }
            return list;
        }

        //根据操作人权限查看 
        /// <summary>
        /// 获取操作人列表参照
        /// </summary>
        /// <param name="optype"></param>
        /// <returns></returns>
        public static List<OPCODE> GetOpRang(string optype ,string userid)
        {
            // Runs the SQL chosen by GetRangDASQLStr for this module name and user, and collects
            // the OPCODE column. That column holds user SHOWNAMEs, so OPID receives display names
            // here.
            StringBuilder sbSql = new StringBuilder();
            sbSql.Append(GetRangDASQLStr(optype, userid));  
            Database db = DatabaseFactory.CreateDatabase();
            List<OPCODE> list = new List<OPCODE>();
            using (IDataReader reader = db.ExecuteReader(CommandType.Text, sbSql.ToString()))
            {
                while (reader.Read())
                {
                    OPCODE customer = new OPCODE();
                    customer.OPID = Convert.ToString(reader["OPCODE"]);
                    list.Add(customer);
                }
                reader.Close();
            }
            return list;
        }
        /// <summary>
        /// 获取操作人使用权限SQL
        /// </summary>
        /// <param name="tb"></param>
        /// <param name="userid"></param>
        /// <returns></returns>
        public static string GetRangDASQLStr(string tb, string userid)
        {

            // Reads the user's permission row for module tb from VW_User_Authority, then picks one
            // of four SELECTs over [user] returning SHOWNAME AS OPCODE. The returned string is run
            // by GetOpRang and can also be embedded by callers.
            string sqlstr = "";
            StringBuilder sbSql = new StringBuilder();
            sbSql.Append("SELECT ");
            sbSql.Append(" VISIBLERANGE,OPERATERANGE ");
            sbSql.Append("  from VW_User_Authority ");
            sbSql.Append("  where [NAME]=@NAME and USERID=@USERID and ISDELETE=0");




            // Both ranges default to "4" when the user has no undeleted authority row for this
            // module, which leads to the "only self" branch below.
            string la, r;
            la = "4";
            r = "4";
            Database db = DatabaseFactory.CreateDatabase();
            System.Data.Common.DbCommand cmd = db.GetSqlStringCommand(sbSql.ToString());
            db.AddInParameter(cmd, "@NAME", DbType.String, tb ?? "");
            db.AddInParameter(cmd, "@USERID", DbType.String, userid ?? "");
            using (IDataReader reader = db.ExecuteReader(cmd))

            {
                while (reader.Read())
                {
                    // Only the first matching row is used; the break ignores any others.
                    la = Convert.ToString(reader["VISIBLERANGE"]);
                    r = Convert.ToString(reader["OPERATERANGE"]);
                    break;
                }
                reader.Close();
            }



            // OPERATERANGE "4" or "3" both return only the user's own SHOWNAME. VISIBLERANGE is
            // consulted only when OPERATERANGE is something else.
            if (r == "4")
            {
                sqlstr = "select SHOWNAME AS OPCODE from [user] where GID='" + EscapeSqlLiteral(userid) + "'";
            }
            else
            {
                if (r == "3")
                {
                    sqlstr = "select SHOWNAME AS OPCODE from [user] where GID='" + EscapeSqlLiteral(userid) + "'";
                }
                else
                {


                    // VISIBLERANGE "2" widens the list to users in the same company and the same
                    // DEPTNAME, using the values RangeDA returns for this user. For example,
                    // company C1 and department D1 yield every user linked to C1 whose
                    // user_baseinfo DEPTNAME is D1.
                    if (la == "2")
                    {
                        RangeDA d01 = new RangeDA();
                        string corpid, dt;
                        corpid = d01.GetCORPID(userid);
                        dt = d01.GetDEPTNAME(userid);
                        sqlstr = " select SHOWNAME AS OPCODE from [user] where GID IN (select USERID  from user_company where COMPANYID='" + EscapeSqlLiteral(corpid) + "' and USERID in (select userid from user_baseinfo where DEPTNAME='" + EscapeSqlLiteral(dt) + "'))";


                    }
                    else
                    {

                        // VISIBLERANGE "1" lists every user linked to the user's company. Any
                        // other value, including empty, falls through to an unfiltered SELECT over
                        // all users.
                        if (la == "1")
                        {
                            RangeDA d02 = new RangeDA();
                            string corpid;
                            corpid = d02.GetCORPID(userid);
                            sqlstr = " select SHOWNAME AS OPCODE from [user] where GID IN (select USERID from user_company where COMPANYID='" + EscapeSqlLiteral(corpid) + "')";
                        }
                        else
                            sqlstr = "select SHOWNAME AS OPCODE from [user] ";

                    }

                }

            }


            return sqlstr;





        }
        /// <summary>
        /// 获取锁定人列表参照
        /// </summary>
        /// <param name="optype"></param>
        /// <param name="userid"></param>
        /// <returns></returns>
        public static List<OPCODE> GetOpIDRang(string optype, string userid)
        {
            // Same shape as GetOpRang, but the OPCODE values come from GetRangLockIDSQLStr and are
            // ids rather than display names.
            StringBuilder sbSql = new StringBuilder();
            sbSql.Append(GetRangLockIDSQLStr(optype, userid));
            Database db = DatabaseFactory.CreateDatabase();
            List<OPCODE> list = new List<OPCODE>();
            using (IDataReader reader = db.ExecuteReader(CommandType.Text, sbSql.ToString()))
            {
                while (reader.Read())
                {
                    OPCODE customer = new OPCODE();
                    customer.OPID = Convert.ToString(reader["OPCODE"]);
                    list.Add(customer);
                }
                reader.Close();
            }
            return list;
        }
        /// <summary>
        /// 获取锁定人使用权限SQL
        /// </summary>
        /// <param name="tb"></param>
        /// <param name="userid"></param>
        /// <returns></returns>
        public static string GetRangLockIDSQLStr(string tb, string userid)
        {

            // Mirrors GetRangDASQLStr's range lookup and defaults but returns ids. The first row
            // wins, and missing permissions default both ranges to "4".
            string sqlstr = "";
            StringBuilder sbSql = new StringBuilder();
            sbSql.Append("SELECT ");
            sbSql.Append(" VISIBLERANGE,OPERATERANGE ");
            sbSql.Append("  from VW_User_Authority ");
            sbSql.Append("  where [NAME]=@NAME and USERID=@USERID and ISDELETE=0");
             


            string la, r;
            la = "4";
            r = "4";
            Database db = DatabaseFactory.CreateDatabase();
            System.Data.Common.DbCommand cmd = db.GetSqlStringCommand(sbSql.ToString());
            db.AddInParameter(cmd, "@NAME", DbType.String, tb ?? "");
            db.AddInParameter(cmd, "@USERID", DbType.String, userid ?? "");
            using (IDataReader reader = db.ExecuteReader(cmd))

            {
                while (reader.Read())
                {
                    la =  Convert.ToString(reader["VISIBLERANGE"]);
                    r =   Convert.ToString(reader["OPERATERANGE"]); 
                    break;
                }
                reader.Close();
            } 

            // OPERATERANGE "4" returns the constant '0' for each [user] row whose GID matches, so
            // a matching user yields a single OPCODE of "0" instead of their id.
            if (r == "4")
            {
                sqlstr = "select '0' AS OPCODE from [user] where GID='" + EscapeSqlLiteral(userid) + "'";
            }
            else
            {
                if (r == "3")
                {
                    // OPERATERANGE "3" returns the user's own GID.
                    sqlstr = "select GID AS OPCODE from [user] where GID='" + EscapeSqlLiteral(userid) + "'";
                }
                else
                {
                    if (la == "2")
                    {
                        RangeDA d01 = new RangeDA();
                        string corpid, dt;
                        corpid = d01.GetCORPID(userid);
                        dt = d01.GetDEPTNAME(userid); 
                        // Department and company scopes read USERID straight from user_company
                        // rather than joining [user], so ids listed there are returned even
                        // without a [user] row.
                        sqlstr = " select USERID AS OPCODE from user_company where COMPANYID='" + EscapeSqlLiteral(corpid) + "' and USERID in (select userid from user_baseinfo where DEPTNAME='" + EscapeSqlLiteral(dt) + "')";
                    }
                    else
                    {

                        if (la == "1")
                        {
                            RangeDA d02 = new RangeDA();
                            string corpid;
                            corpid = d02.GetCORPID(userid);
                            // Company scope returns every USERID linked to the user's company. Any
                            // other VISIBLERANGE, such as empty, returns every GID in [user].
                            sqlstr = " select USERID AS OPCODE from user_company where COMPANYID='" + EscapeSqlLiteral(corpid) + "'";
                        }
                        else
                            sqlstr = "select GID AS OPCODE from [user] ";

                    }

                }

            }


            return sqlstr;




        }


        /// <summary>
        /// 获取操作人列表参照--只能看到自己
        /// </summary>
        /// <param name="optype"></param>
        /// <returns></returns>
        public static List<OPCODE> GetOpRang4(string optype, string userid)
        {
            // Same as GetOpRang except that the SQL comes from GetRangDASQLStr4, so an
            // OPERATERANGE of "4" produces an empty list.
            StringBuilder sbSql = new StringBuilder();
            sbSql.Append(GetRangDASQLStr4(optype, userid));
            Database db = DatabaseFactory.CreateDatabase();
            List<OPCODE> list = new List<OPCODE>();
            using (IDataReader reader = db.ExecuteReader(CommandType.Text, sbSql.ToString()))
            {
                while (reader.Read())
                {
                    OPCODE customer = new OPCODE();
                    customer.OPID = Convert.ToString(reader["OPCODE"]);
                    list.Add(customer);
                }
                reader.Close();
            }
            return list;
        }
        /// <summary>
        /// 获取操作人使用权限SQL--只能看到自己
        /// </summary>
        /// <param name="tb"></param>
        /// <param name="userid"></param>
        /// <returns></returns>
        public static string GetRangDASQLStr4(string tb, string userid)
        {

            // Differs from GetRangDASQLStr only in the "4" branch. Because missing permissions
            // also default to "4", a user with no authority row gets no names at all.
            string sqlstr = "";
            StringBuilder sbSql = new StringBuilder();
            sbSql.Append("SELECT ");
            sbSql.Append(" VISIBLERANGE,OPERATERANGE ");
            sbSql.Append("  from VW_User_Authority ");
            sbSql.Append("  where [NAME]=@NAME and USERID=@USERID and ISDELETE=0");
            




            string la, r;
            la = "4";
            r = "4";
            Database db = DatabaseFactory.CreateDatabase();
            System.Data.Common.DbCommand cmd = db.GetSqlStringCommand(sbSql.ToString());
            db.AddInParameter(cmd, "@NAME", DbType.String, tb ?? "");
            db.AddInParameter(cmd, "@USERID", DbType.String, userid ?? "");
            using (IDataReader reader = db.ExecuteReader(cmd))

            {
                while (reader.Read())
                {
                    la = Convert.ToString(reader["VISIBLERANGE"]);
                    r = Convert.ToString(reader["OPERATERANGE"]);
                    break;
                }
                reader.Close();
            }



            // "1<0" is never true, so this branch returns a valid query with zero rows.
            if (r == "4")
            {
                sqlstr = "select SHOWNAME AS OPCODE from [user] where 1<0";
            }
            else
            {
                if (r == "3")
                {
                    sqlstr = "select SHOWNAME AS OPCODE from [user] where GID='" + EscapeSqlLiteral(userid) + "'";
                }
                else
                {

                    if (la == "2")
                    {
                        RangeDA d01 = new RangeDA();
                        string corpid, dt;
                        corpid = d01.GetCORPID(userid);
                        dt = d01.GetDEPTNAME(userid);
                        sqlstr = " select SHOWNAME AS OPCODE from [user] where GID IN (select USERID  from user_company where COMPANYID='" + EscapeSqlLiteral(corpid) + "' and USERID in (select userid from user_baseinfo where DEPTNAME='" + EscapeSqlLiteral(dt) + "'))";
                    }
                    else
                    {

                        if (la == "1")
                        {
                            RangeDA d02 = new RangeDA();
                            string corpid;
                            corpid = d02.GetCORPID(userid);
                            sqlstr = " select SHOWNAME AS OPCODE from [user] where GID IN (select USERID from user_company where COMPANYID='" + EscapeSqlLiteral(corpid) + "')";
                        }
                        else
                            sqlstr = "select SHOWNAME AS OPCODE from [user] ";

                    }

                }

            }


            return sqlstr;





        } 
        /// <summary>
        /// 获取单据编号规则
        /// </summary>
        /// <param name="rulename"></param>
        /// <param name="ruletype"></param>
        /// <returns></returns>
        public static bool GetRuleUse(string rulename, string ruletype)
        {
            // Reports whether the numbering rule is switched on. The default is false when no
            // code_rule row matches, and if several rows match, the last one read decides.
            bool isrule = false;  
            StringBuilder sbSql = new StringBuilder();
            sbSql.Append("select ISSTARTUSING from code_rule where RULENAME=@RULENAME and RULETYPE=@RULETYPE");

            Database db = DatabaseFactory.CreateDatabase();
            System.Data.Common.DbCommand cmd = db.GetSqlStringCommand(sbSql.ToString());
            db.AddInParameter(cmd, "@RULENAME", DbType.String, rulename ?? "");
            db.AddInParameter(cmd, "@RULETYPE", DbType.String, ruletype ?? "");

            using (IDataReader reader = db.ExecuteReader(cmd))
            {
                while (reader.Read())
                {
                     // ISSTARTUSING is converted with Convert.ToBoolean, so a NULL value throws
                     // here rather than counting as false.
                     isrule = Convert.ToBoolean(reader["ISSTARTUSING"]); 
                }
                reader.Close();
            }
            return isrule;

        }
        /// <summary>
        /// 获取单据编号规则
        /// </summary>
        /// <param name="rulename"></param>
        /// <param name="ruletype"></param>
        /// <returns></returns>
        public static bool GetRuleEdit(string rulename, string ruletype)
        {
            // Defaults to true, so editing is allowed when no enabled rule (ISSTARTUSING=1) exists
            // for this name and type. Otherwise the last matching row's ISALLOWEDITS decides.
            bool isrule = true;
            StringBuilder sbSql = new StringBuilder();
            sbSql.Append("select ISALLOWEDITS from code_rule where ISSTARTUSING=1 and RULENAME=@RULENAME and RULETYPE=@RULETYPE");

            Database db = DatabaseFactory.CreateDatabase();
            System.Data.Common.DbCommand cmd = db.GetSqlStringCommand(sbSql.ToString());
            db.AddInParameter(cmd, "@RULENAME", DbType.String, rulename ?? "");
            db.AddInParameter(cmd, "@RULETYPE", DbType.String, ruletype ?? "");

            using (IDataReader reader = db.ExecuteReader(cmd))
            {
                while (reader.Read())
                {
                    isrule = Convert.ToBoolean(reader["ISALLOWEDITS"]); 
                }
                reader.Close();
            }
            return isrule;

        } 
        /// <summary>
        /// 获取个人信息
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        public static List<UserBaseInfoModel> GetUserBaseList(string strCondition)
        {
            // Reads user_baseinfo rows with the caller's raw WHERE fragment. There is no ORDER BY,
            // so row order is not fixed.
            StringBuilder sbSql = new StringBuilder();
            sbSql.Append("SELECT ");
            sbSql.Append("GID,USERID,DEPTNAME,COMPANYNAME,OFFICEPHONE,MOBILE,FAX,EMAIL1"); 
            sbSql.Append(" from user_baseinfo  ");

            if (!string.IsNullOrEmpty(strCondition))
            {
                sbSql.Append(" where " + strCondition);
            }
            // An empty condition returns every user_baseinfo row.
            return SetUserBaseData(sbSql);
        }

        private static List<UserBaseInfoModel> SetUserBaseData(StringBuilder strSql)
        {
            List<UserBaseInfoModel> list = new List<UserBaseInfoModel>();
            Database db = DatabaseFactory.CreateDatabase();

            using (IDataReader reader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    UserBaseInfoModel userbase = new UserBaseInfoModel();
                    userbase.GID = Convert.ToString(reader["GID"]);
                    userbase.USERID = Convert.ToString(reader["USERID"]);
                    userbase.DEPTNAME = Convert.ToString(reader["DEPTNAME"]);
                    userbase.COMPANYNAME = Convert.ToString(reader["COMPANYNAME"]);
                    userbase.OFFICEPHONE = Convert.ToString(reader["OFFICEPHONE"]);
                    userbase.MOBILE = Convert.ToString(reader["MOBILE"]);
                    userbase.FAX = Convert.ToString(reader["FAX"]);
                    userbase.EMAIL1 = Convert.ToString(reader["EMAIL1"]);

                    list.Add(userbase);
                }
                reader.Close();
            }
            return list;
        }

        /// <summary>
        /// 获取公司GPS信息
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        public static CompanyGPSModel GetCompanyGps(string strCondition)
        {
            // Selects GID and the two GPS columns from company with the caller's condition. Only
            // the first row is kept, by SetCompanyGpsData.
            StringBuilder sbSql = new StringBuilder();
            sbSql.Append("SELECT ");
            sbSql.Append("GID,GPSUser,GPSPassWord");
            sbSql.Append(" from company  ");

            if (!string.IsNullOrEmpty(strCondition))
            {
                sbSql.Append(" where " + strCondition);
            }
            return SetCompanyGpsData(sbSql);
        }

        /// <summary>
        /// Collects all rows but returns only the first. With no match it returns a new empty
        /// CompanyGPSModel instead of null.
        /// </summary>
        private static CompanyGPSModel SetCompanyGpsData(StringBuilder strSql)
        {
            List<CompanyGPSModel> list = new List<CompanyGPSModel>();
            Database db = DatabaseFactory.CreateDatabase();

            using (IDataReader reader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    CompanyGPSModel companyGps = new CompanyGPSModel();
                    companyGps.GID = Convert.ToString(reader["GID"]);
                    companyGps.GPSUser = Convert.ToString(reader["GPSUser"]);
                    companyGps.GPSPassWord = Convert.ToString(reader["GPSPassWord"]);

                    list.Add(companyGps);
                }
                reader.Close();
            }
            if (list.Count > 0)
                return list[0];
            else
                return new CompanyGPSModel();
        }

        /// <summary>
        /// 获取公司英文名称-排除自己公司
        /// </summary>
        /// <param name="strCondition"></param>
        /// <param name="companyid"></param>
        /// <returns></returns>
        public static List<OTCompanyENModel> GetOTCompanyEN(string strCondition, string companyid)
        {
            // Returns companies other than companyid, applying the caller's condition as well when
            // one is given.
            StringBuilder sbSql = new StringBuilder();
            sbSql.Append("SELECT ");
            sbSql.Append("GID,NAME,ENNAME");
            sbSql.Append(" from company  ");

            if (!string.IsNullOrEmpty(strCondition))
            {
                // The exclusion always comes first. The caller's fragment is joined with AND, so
                // it should be parenthesised if it contains OR, or the OR would escape the GID
                // filter.
                sbSql.Append(" where GID<>'" + EscapeSqlLiteral(companyid) + "' AND " + strCondition);
            }
            else
            {
                sbSql.Append(" where GID<>'" + EscapeSqlLiteral(companyid) + "'");
            }
            return SetCompanyENData(sbSql);
        }

        private static List<OTCompanyENModel> SetCompanyENData(StringBuilder strSql)
        {
            List<OTCompanyENModel> list = new List<OTCompanyENModel>();
            Database db = DatabaseFactory.CreateDatabase();

            using (IDataReader reader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    OTCompanyENModel customer = new OTCompanyENModel();
                    customer.GID = Convert.ToString(reader["GID"]);
                    customer.NAME = Convert.ToString(reader["NAME"]);
                    customer.ENNAME = Convert.ToString(reader["ENNAME"]);
                    list.Add(customer);
                }
                reader.Close();
            }
            return list;
        }
        /// <summary>
        /// 获取公司英文名称
        /// </summary>
        /// <param name="strCondition"></param>
        /// <param name="companyid"></param>
        /// <returns></returns>
        public static List<OTCompanyENModel> GetCompanyEN(string strCondition, string companyid)
        {
            // Same columns and mapper as GetOTCompanyEN, but companyid is not used in the query,
            // so no company is excluded.
            StringBuilder sbSql = new StringBuilder();
            sbSql.Append("SELECT ");
            sbSql.Append("GID,NAME,ENNAME");
            sbSql.Append(" from company  ");

            if (!string.IsNullOrEmpty(strCondition))
            {
                sbSql.Append(" where " + strCondition);
            } 
            return SetCompanyENData(sbSql);
        } 
          

        /// <summary>
        /// 将港口中文名称去掉
        /// </summary>
        /// <param name="port"></param>
        /// <returns></returns>
        public static string DelPortCn(string port)
        {
            // Undoes the "PORT-CNAME" join from SetPortRefData by cutting at the last '-'. Null
            // and empty input both return an empty string.
            if (port == "" || port == null)
                return "";
            string str = port;
            // LastIndexOf is used so a port code that itself contains dashes keeps them. For
            // example, "AB-CD-Name" becomes "AB-CD".
            int K = str.LastIndexOf("-");
            // K > 0 leaves text unchanged when there is no dash (K = -1) or the only dash is the
            // first character (K = 0). For example, "-X" stays "-X".
            if (K > 0)
            {
                str = str.Substring(0, K);
            }
            return str;
        }

        /// <summary>
        /// 获取报表格式列表
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        public static List<CodeRptFeeGroup> GetCodeRptFeeGroup(string strCondition)
        {
            // Report-format list from code_feegroup_format, filtered by the raw condition. Dates
            // are kept as strings, in whatever form Convert.ToString gives.
            StringBuilder sbSql = new StringBuilder();
            sbSql.Append("SELECT [DM_ID] ,[RPTNAME],[RPTTYPE],[INPUTBY],[INPUTDATE],[REMARKS] from code_feegroup_format"); 
            if (!string.IsNullOrEmpty(strCondition))
            {
                sbSql.Append(" where " + strCondition);
            }
            Database db = DatabaseFactory.CreateDatabase();
            List<CodeRptFeeGroup> list = new List<CodeRptFeeGroup>();
            using (IDataReader reader = db.ExecuteReader(CommandType.Text, sbSql.ToString()))
            {
                while (reader.Read())
                {
                    CodeRptFeeGroup customer = new CodeRptFeeGroup();
                    customer.DM_ID = Convert.ToString(reader["DM_ID"]);
                    customer.RPTNAME = Convert.ToString(reader["RPTNAME"]);
                    customer.RPTTYPE = Convert.ToString(reader["RPTTYPE"]);
                    customer.INPUTBY = Convert.ToString(reader["INPUTBY"]);
                    customer.INPUTDATE = Convert.ToString(reader["INPUTDATE"]);
                    customer.REMARKS = Convert.ToString(reader["REMARKS"]);
                    list.Add(customer);
                }
                reader.Close();
            }
            return list;
        }


        /// <summary>
        /// 获取分公司托书信息
        /// </summary>
        /// <param name="companyid"></param>
        /// <returns></returns>
        public static CompanyDef GetCompanyDef(string companyid)
        {
            // Reads the branch's default booking settings by CORPID. Several columns are selected
            // but only the ones mapped below reach the model.
            StringBuilder sbSql = new StringBuilder();
            sbSql.Append("SELECT GID,[CORPID],[PORTLOADID],[PORTLOAD],[BLFRT],[SERVICE],[KGS],[ISADVANCE],[ISCGOL],[AFRCARRIERID],[AFRAGENTID],[AFRETDTIME] from subcomp_seae_def");
            sbSql.Append(" Where CORPID=@CORPID"); 
            Database db = DatabaseFactory.CreateDatabase();
            System.Data.Common.DbCommand cmd = db.GetSqlStringCommand(sbSql.ToString());
            // A null company id is sent as an empty string, which normally matches no row and
            // leads to the empty default below.
            db.AddInParameter(cmd, "@CORPID", DbType.String, companyid ?? "");
            List<CompanyDef> list = new List<CompanyDef>();
            using (IDataReader reader = db.ExecuteReader(cmd))
            {
                while (reader.Read())
                {
                    CompanyDef customer = new CompanyDef();
                    customer.GID = Convert.ToString(reader["GID"]);
                    customer.CORPID = Convert.ToString(reader["CORPID"]);
                    customer.PORTLOADID = Convert.ToString(reader["PORTLOADID"]);
                    customer.PORTLOAD = Convert.ToString(reader["PORTLOAD"]);
                    customer.BLFRT = Convert.ToString(reader["BLFRT"]);
                    customer.AFRCARRIERID = Convert.ToString(reader["AFRCARRIERID"]);
                    customer.AFRAGENTID = Convert.ToString(reader["AFRAGENTID"]);
                    customer.AFRETDTIME = Convert.ToString(reader["AFRETDTIME"]);
                    list.Add(customer);
                }
                reader.Close();
            }
            // Only the first matching row is returned. When there is none, a new CompanyDef with
            // default values is returned, not null.
            if (list.Count > 0)
                return list[0];
            else
                return new CompanyDef();
        }



        /// <summary>
        /// 获取用户查询设置
        /// </summary>
        /// <param name="userid"></param>
        /// <param name="formname"></param>
        /// <returns></returns>
        public static UserQuerySettingModel GetUserQuerySetting(string userid,string formname)
        {
            // Loads a user's saved query-panel settings for one form. SaveUserQuerySetting keeps
            // at most one row per user and form by deleting before it inserts.
            StringBuilder sbSql = new StringBuilder();
            sbSql.Append("SELECT [GID],[USERID],[CREATETIME],[FORMNAME],[ISVISIBLE],[ISSAVEVALUE],FIELDVALUES FROM user_query_setting");
            sbSql.Append(" Where USERID=@USERID AND FORMNAME=@FORMNAME"); 
            Database db = DatabaseFactory.CreateDatabase();
            System.Data.Common.DbCommand cmd = db.GetSqlStringCommand(sbSql.ToString());
            db.AddInParameter(cmd, "@USERID", DbType.String, userid ?? "");
            db.AddInParameter(cmd, "@FORMNAME", DbType.String, formname ?? "");
            List<UserQuerySettingModel> list = new List<UserQuerySettingModel>();
            using (IDataReader reader = db.ExecuteReader(cmd))
            {
                while (reader.Read())
                {
                    UserQuerySettingModel customer = new UserQuerySettingModel();
                    customer.GID = Convert.ToString(reader["GID"]);
                    customer.USERID = Convert.ToString(reader["USERID"]);
                    customer.FORMNAME = Convert.ToString(reader["FORMNAME"]);
                    // ISVISIBLE and ISSAVEVALUE go through Convert.ToBoolean, so a NULL in either
                    // column throws while reading.
                    customer.ISVISIBLE = Convert.ToBoolean(reader["ISVISIBLE"]);
                    customer.ISSAVEVALUE = Convert.ToBoolean(reader["ISSAVEVALUE"]);
                    customer.FIELDVALUES = Convert.ToString(reader["FIELDVALUES"]); 
                    list.Add(customer);
                }
                reader.Close();
            }
            // With no saved row, a new UserQuerySettingModel with its defaults is returned.
            if (list.Count > 0)
                return list[0];
            else
                return new UserQuerySettingModel();

        }
        /// <summary>
        /// 保存用户查询设置 
        /// </summary>
        /// <param name="isvisible"></param>
        /// <param name="issavevalue"></param>
        /// <param name="userid"></param>
        /// <param name="formname"></param>
        /// <param name="fieldvalues"></param>
        /// <returns></returns>
        public static DBResult SaveUserQuerySetting(string isvisible, string issavevalue, string userid, string formname, string fieldvalues)
        {
            // Replaces the user's setting for a form inside one transaction: delete any existing
            // rows, then insert a fresh one. Either both happen or neither does.
            DBResult result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (System.Data.Common.DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                System.Data.Common.DbTransaction transaction = conn.BeginTransaction();
                try
                {

                    System.Data.Common.DbCommand dcommand = db.GetSqlStringCommand(@"insert into user_query_setting (GID,USERID,CREATETIME,FORMNAME,ISVISIBLE,ISSAVEVALUE,FIELDVALUES) 
                                   values (@GID,@USERID,@CREATETIME,@FORMNAME,@ISVISIBLE,@ISSAVEVALUE,@FIELDVALUES) ");
                    // The delete runs before the insert so the user and form pair ends up with
                    // exactly one row, which GetUserQuerySetting then reads.
                    System.Data.Common.DbCommand localDbCommand = db.GetSqlStringCommand("Delete from user_query_setting where formname=@FORMNAME and userid=@USERID ");
                    db.AddInParameter(localDbCommand, "@FORMNAME", DbType.String, formname ?? "");
                    db.AddInParameter(localDbCommand, "@USERID", DbType.String, userid ?? "");

                    // Running on the same transaction ties the delete to the insert, so a failed
                    // insert is rolled back along with the delete.
                    db.ExecuteNonQuery(localDbCommand, transaction);
                    dcommand.Parameters.Clear();
                    // A new Guid is generated on every save, so the row's GID changes each time
                    // the setting is saved.
                    db.AddInParameter(dcommand, "@GID", DbType.String, Guid.NewGuid().ToString()); 
                    db.AddInParameter(dcommand, "@USERID", DbType.String, userid);
                    // CREATETIME is the web server's local time, not the database's.
                    db.AddInParameter(dcommand, "@CREATETIME", DbType.DateTime, DateTime.Now);
                    db.AddInParameter(dcommand, "@FORMNAME", DbType.String, formname);
                    // isvisible and issavevalue arrive as strings and are sent as Boolean
                    // parameters. Text the provider cannot convert raises an exception, which the
                    // catch below turns into a rollback and a failure result.
                    db.AddInParameter(dcommand, "@ISVISIBLE", DbType.Boolean, isvisible);
                    db.AddInParameter(dcommand, "@ISSAVEVALUE", DbType.Boolean, issavevalue);
                    db.AddInParameter(dcommand, "@FIELDVALUES", DbType.String, fieldvalues); 
                    db.ExecuteNonQuery(dcommand, transaction);
                    transaction.Commit();
                }
                catch (Exception)
                {
                    // On any exception the transaction is rolled back and a failure result with a
                    // fixed message is returned. The exception itself is not passed back.
                    transaction.Rollback();
                    result.Success = false;
                    result.Message = "保存出现错误，请重试或联系系统管理员";
                    return result;
                }
            }
            result.Success = true;
            // On success Message is the fixed success text followed by the still-empty earlier
            // message.
            result.Message = "保存成功" + result.Message;
            return result;

        }
        /// <summary>
        /// 获取查询字段设置
        /// </summary>
        /// <param name="formname"></param>
        /// <returns></returns>
        public static List<QueryFieldModel> GetQueryFieldSetting(string formname)
        {
            // Query field definitions for a form, ordered by SORT so the UI shows fields in
            // configured order. SORT is selected for ordering but not mapped.
            StringBuilder sbSql = new StringBuilder();
            sbSql.Append("SELECT [GID],[FORMNAME],[FIELDCNAME],[FIELDTYPE],[FIELDNAME],[NESTEDSQL],SORT FROM sys_queryfield_setting");
            sbSql.Append(" Where FORMNAME=@FORMNAME ORDER BY SORT ");
            Database db = DatabaseFactory.CreateDatabase();
            System.Data.Common.DbCommand cmd = db.GetSqlStringCommand(sbSql.ToString());
            db.AddInParameter(cmd, "@FORMNAME", DbType.String, formname ?? "");
            List<QueryFieldModel> list = new List<QueryFieldModel>();
            using (IDataReader reader = db.ExecuteReader(cmd))
            {
                while (reader.Read())
                {
                    QueryFieldModel customer = new QueryFieldModel();
                    customer.GID = Convert.ToString(reader["GID"]);
                    customer.FORMNAME = Convert.ToString(reader["FORMNAME"]);
                    customer.FIELDCNAME = Convert.ToString(reader["FIELDCNAME"]);
                    customer.FIELDTYPE = Convert.ToString(reader["FIELDTYPE"]);
                    customer.FIELDNAME = Convert.ToString(reader["FIELDNAME"]);
                    customer.NESTEDSQL = Convert.ToString(reader["NESTEDSQL"]);
                    list.Add(customer);
                }
                reader.Close();
            }
            return list;

        }

        /// <summary>
        /// 获取用户查询设置--下拉
        /// </summary>
        /// <param name="userid"></param>
        /// <returns></returns>
        public static List<DsQueryListModel> GetQueryList(string userid)
        {
            // Returns every info_client row as a name/value pair, with no filter and no ORDER BY.
            StringBuilder sbSql = new StringBuilder();
            sbSql.Append("SELECT ");
            sbSql.Append("CODENAME AS CustCode, SHORTNAME AS CustName,CODENAME + '-' + SHORTNAME AS CodeAndName");
            sbSql.Append(" from info_Client  ");
            Database db = DatabaseFactory.CreateDatabase();
            List<DsQueryListModel> list = new List<DsQueryListModel>();
            using (IDataReader reader = db.ExecuteReader(CommandType.Text, sbSql.ToString()))
            {
                while (reader.Read())
                {
                    DsQueryListModel customer = new DsQueryListModel();
                    // NAME shows "CODENAME-SHORTNAME" while VALUE carries only SHORTNAME.
                    customer.NAME = Convert.ToString(reader["CodeAndName"]);
                    customer.VALUE= Convert.ToString(reader["CustName"]);  
                    list.Add(customer);
                }
                reader.Close();
            }
            return list;

        }


        /// <summary>
        /// 获取我的消息
        /// </summary>
        /// <param name="userid"></param>
        /// <returns></returns>
        public static string GetMessageStr(string userid)
        {
            // Builds the label text followed by "(unread/total)" from the user's non-deleted
            // sys_message rows.
            string message = "我的消息";
            StringBuilder sbSql = new StringBuilder();
            sbSql.Append("SELECT ");
            // ISNULL treats a NULL ISREAD as unread and a NULL ISDELETE as not deleted. NOLOCK
            // reads without waiting on locks, so counts may include rows from uncommitted changes.
            sbSql.Append(" SUM(CASE WHEN ISNULL(ISREAD,0) = 1 THEN 1 ELSE 0 END) AS READTOTAL,SUM(CASE WHEN ISNULL(ISREAD,0) = 0 THEN 1 ELSE 0 END) AS UNREADTOTAL,COUNT(GID) as TOTAL ");
            sbSql.Append("  FROM sys_message WITH(NOLOCK) WHERE RECEIVER =@RECEIVER AND ISNULL(ISDELETE,0) <> 1 ");
            string readtotal = "0";
            string unreadtotal = "0";
            string total = "0";
            Database db = DatabaseFactory.CreateDatabase();
            System.Data.Common.DbCommand cmd = db.GetSqlStringCommand(sbSql.ToString());
            db.AddInParameter(cmd, "@RECEIVER", DbType.String, userid ?? "");

            using (IDataReader reader = db.ExecuteReader(cmd))
            {
                while (reader.Read())
                {
                    // The aggregate always yields one row. When the user has no messages, COUNT
                    // gives 0 while the SUMs come back NULL, which Convert.ToString reads as an
                    // empty string.
                    readtotal = Convert.ToString(reader["READTOTAL"]);
                    unreadtotal = Convert.ToString(reader["UNREADTOTAL"]);
                    total = Convert.ToString(reader["TOTAL"]); 
                    break;
                }
                reader.Close();
            }
            // For example, 3 unread out of 10 messages gives the label followed by "(3/10)".
            message = message + "(" + unreadtotal + "/" + total + ")";
            return message;
        }
        /// <summary>
        /// 返回对应VKNO的最新凭证号
        /// </summary>
        /// <param name="VKNO"></param>
        /// <param name="strACCDATE">凭证日期</param>
        /// <param name="iTypeChFee">国际版分币制</param>
        /// <returns></returns>
        public static string GetCwVOUNO(string VKNO, string strACCDATE, bool iTypeChFee)
        {
            // Computes the next voucher serial for voucher type VKNO in the accounting month given
            // by strACCDATE. It returns "yyyy~mm~number~paddedNumber~date~strACCDATE", or "-1"
            // when the design table cannot be read.
            T_ALL_DA o04_DA = new T_ALL_DA();
            string strSql;
            DataSet ds;
            //是否进行流水号自动补号
            strSql = "SELECT top 1 * from cw_design_gl WITH(NOLOCK)";
            // The first row of cw_design_gl is needed later for its ISFILLSERIALNO flag, which
            // turns on reuse of freed serials.
            ds = o04_DA.GetAllSQL(strSql);
            if (ds == null)
            {
                return "-1";
            }

            string yyyy, mm;
            // strACCDATE must be shaped like yyyy-MM: characters 0–3 give the year and 5–6 the
            // month. A shorter string throws here.
            yyyy = strACCDATE.Trim().Substring(0, 4);
            mm = strACCDATE.Trim().Substring(5, 2);

            // Today's day number is capped to the last day of the accounting month. For example,
            // running on the 31st for a 30-day month gives day "30".
            int days = DateTime.DaysInMonth(int.Parse(yyyy), int.Parse(mm));
            string dd = DateTime.Now.Day.ToString();
            if (int.Parse(dd) > days)
            {
                dd = days.ToString();
            }

            // Pads a single-digit day to two characters. For example, 7 becomes "07".
            if (dd.Length == 1)
            {
                dd = "0" + dd;
            }
            // Appends the computed day to the accounting month to form the voucher date string.
            string rq_STR = strACCDATE + "-" + dd;

            //取凭证流水号
            string strVOUNO = "";
            string result = "";
            // When iTypeChFee is true, the highest serial is taken across both cw_vouchers_gl and
            // ch_fee VOUALLNO values for this prefix, year and month. Otherwise only
            // cw_vouchers_gl VOUNO is used.
            if (iTypeChFee)//分币制
            {
                // right(VOUALLNO,4) takes the last four characters as the serial number, so this
                // branch expects full numbers that end in a four-digit serial. Sorting by VOUALLNO
                // descending picks the textually greatest full number.
                result = "SELECT top 1 convert(INT,right(VOUALLNO,4)) as VOUNO from (select VOUALLNO from cw_vouchers_gl where ACCYEAR='" + yyyy + "' and ACCMONTH='" + mm + "' and VKNO='" + EscapeSqlLiteral(VKNO) + "' and (ISDELETE=0 or ISDELETE is null) UNION SELECT VOUALLNO from ch_fee where VOUALLNO LIKE ('" + EscapeSqlLiteral(VKNO) + "'+'" + yyyy + "'+'" + mm + "%')) AS a order by VOUALLNO desc";
            }
            else
            {
                // VOUNO is converted to int for ordering, so "10" outranks "9". Deleted vouchers
                // (ISDELETE not 0 and not NULL) are ignored.
                result = "select top 1 VOUNO from cw_vouchers_gl where ACCYEAR='" + yyyy + "' and ACCMONTH='" + mm + "' and VKNO='" + EscapeSqlLiteral(VKNO) + "' and (ISDELETE=0 or ISDELETE is null) order by convert(int,VOUNO) desc";
            }
                result = o04_DA.GetStrSQL("VOUNO", result);
            // No voucher in this month yet: numbering starts at "0001", or at RULENOSTART from the
            // 凭证号 rule if that is set. The start value is used as is, not incremented.
            if (result.Trim() == "")
            {
                strVOUNO = "1";
                result = "0001";
                DataSet dscw_num;
                //凭证流水号
                dscw_num = o04_DA.GetAllSQL("select * from code_rule where RULENAME='凭证号' and RULETYPE=5");
                if (dscw_num != null)
                {
                    if (dscw_num.Tables[0].Rows.Count > 0)
                    {
                        if (dscw_num.Tables[0].Rows[0]["RULENOSTART"].ToString().Trim() != "")
                        {
                            result = dscw_num.Tables[0].Rows[0]["RULENOSTART"].ToString().Trim();
                        }

                    }
                }
            }
            else
            {
                // Only when vouchers already exist and the design row's ISFILLSERIALNO reads
                // "True" does the code look for a freed serial to reuse. This branch assumes the
                // design query returned at least one row.
                if (ds.Tables[0].Rows[0]["ISFILLSERIALNO"].ToString().Trim() == "True")
                {
                    // Picks the lowest entry in code_fill_serialno for this year and month that
                    // contains VKNO and is no longer used by any live voucher or fee row.
                    string serialno = "select top 1 serialno from code_fill_serialno where ISDELETE=0 and tablename='cw_vouchers_gl' and serialno like '%" + yyyy + mm + "%' and serialno not in (select VOUALLNO from cw_vouchers_gl where (ISDELETE=0 or ISDELETE is null)) and CHARINDEX('" + EscapeSqlLiteral(VKNO) + "', serialno)>0 and serialno not in (select VOUALLNO from ch_fee where (ISDELETE=0 or ISDELETE is null)) order by serialno";
                    serialno = o04_DA.GetStrSQL("serialno", serialno);
                    if (serialno.Trim() != "")
                    {
                        // Drops the first seven characters of the reused serial and keeps the
                        // remainder as the padded number. Returning here skips the normal
                        // increment.
                        result = serialno.Trim().Substring(7);
                        strVOUNO = int.Parse(result).ToString();
                        return yyyy + "~" + mm + "~" + strVOUNO + "~" + result + "~" + rq_STR + "~" + strACCDATE;

                    }
                }


                // Increments the highest existing serial and left-pads to four digits. For
                // example, "0042" parses to 42, becomes "43", and the loop runs twice to give
                // "0043". Values of four or more digits get no padding.
                strVOUNO = (int.Parse(result) + 1).ToString().Trim();
                result = strVOUNO;

                int i1;
                for (i1 = 0; i1 <= 4 - strVOUNO.Length - 1; i1++)
                {
                    result = "0" + result;
                }
            }
            // strVOUNO is always the padded value without leading zeros. For example, "0043" gives
            // "43".
            strVOUNO = int.Parse(result).ToString();
            // Fields are joined with '~', so callers split on '~' and take year, month, plain
            // number, padded number, voucher date and the original accounting date in that order.
            return yyyy + "~" + mm + "~" + strVOUNO + "~" + result + "~" + rq_STR + "~" + strACCDATE;
        }
        /// <summary>
        /// 返回对应VKNO的最新凭证号
        /// </summary>
        /// <param name="VKNO"></param>
        /// <param name="strACCDATE"></param>
        /// <returns></returns>
        public static string GetVOUNO(string VKNO, string strACCDATE)
        {
            // Non-GL counterpart of GetCwVOUNO, reading cw_design and cw_vouchers with the same
            // date handling, start rule and return format.
            T_ALL_DA o04_DA = new T_ALL_DA();
            string strSql;
            DataSet ds;
            //是否进行流水号自动补号
            strSql = "SELECT top 1 * from cw_design WITH(NOLOCK)";
            ds = o04_DA.GetAllSQL(strSql);
            if (ds == null)
            {
                return "-1";
            }

            string yyyy, mm;
            yyyy = strACCDATE.Trim().Substring(0, 4);
            mm = strACCDATE.Trim().Substring(5, 2);

            int days = DateTime.DaysInMonth(int.Parse(yyyy), int.Parse(mm));
            string dd = DateTime.Now.Day.ToString();
            if (int.Parse(dd) > days)
            {
                dd = days.ToString();
            }

            if (dd.Length == 1)
            {
                dd = "0" + dd;
            }
            string rq_STR = strACCDATE + "-" + dd;

            //取凭证流水号
            string strVOUNO = "";
            // Besides matching VKNO exactly, this query also requires the voucher's serialno to
            // contain VKNO.
            string result = "select top 1 VOUNO from cw_vouchers where ACCYEAR='" + yyyy + "' and ACCMONTH='" + mm + "' and VKNO='" + EscapeSqlLiteral(VKNO) + "' and (ISDELETE=0 or ISDELETE is null) and CHARINDEX('" + EscapeSqlLiteral(VKNO) + "', serialno)>0 order by convert(int,VOUNO) desc";

            result = o04_DA.GetStrSQL("VOUNO", result);
            if (result.Trim() == "")
            {
                strVOUNO = "1";
                result = "0001";
                DataSet dscw_num;
                //凭证流水号
                dscw_num = o04_DA.GetAllSQL("select * from code_rule where RULENAME='凭证号' and RULETYPE=5");
                if (dscw_num != null)
                {
                    if (dscw_num.Tables[0].Rows.Count > 0)
                    {
                        if (dscw_num.Tables[0].Rows[0]["RULENOSTART"].ToString().Trim() != "")
                        {
                            result = dscw_num.Tables[0].Rows[0]["RULENOSTART"].ToString().Trim();
                        }

                    }
                }
            }
            else
            {
                if (ds.Tables[0].Rows[0]["ISFILLSERIALNO"].ToString().Trim() == "True")
                {
                    // Reuse candidates are checked only against cw_vouchers, not ch_fee.
                    string serialno = "select top 1 serialno from code_fill_serialno where ISDELETE=0 and tablename='cw_vouchers' and serialno like '%" + yyyy + mm + "%' and serialno not in (select VOUALLNO from cw_vouchers where (ISDELETE=0 or ISDELETE is null)) and CHARINDEX('" + EscapeSqlLiteral(VKNO) + "', serialno)>0 order by serialno";
                    serialno = o04_DA.GetStrSQL("serialno", serialno);
                    if (serialno.Trim() != "")
                    {
                        // Here the first six characters are dropped, one fewer than in GetCwVOUNO,
                        // before the rest is used as the padded number.
                        result = serialno.Trim().Substring(6);
                        strVOUNO = int.Parse(result).ToString();
                        return yyyy + "~" + mm + "~" + strVOUNO + "~" + result + "~" + rq_STR + "~" + strACCDATE;

                    }
                }


                // Same increment and four-digit padding as the GL version. For example, "0999"
                // becomes "1000" with no padding added.
                strVOUNO = (int.Parse(result) + 1).ToString().Trim();
                result = strVOUNO;

                int i1;
                for (i1 = 0; i1 <= 4 - strVOUNO.Length - 1; i1++)
                {
                    result = "0" + result;
                }
            }
            strVOUNO = int.Parse(result).ToString();



            return yyyy + "~" + mm + "~" + strVOUNO + "~" + result + "~" + rq_STR + "~" + strACCDATE;
        }


        /// <summary>
        /// 获取科目本位
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        public static List<CwAccitemsCurrencyModel> GetCwAccitemsCurrencyList(string strCondition)
        {
            // GROUP BY CURRENCY returns each currency once, filtered by the raw condition and
            // sorted alphabetically.
            StringBuilder sbSql = new StringBuilder();
            sbSql.Append("SELECT CURRENCY from cw_accitems_currency");

            if (!string.IsNullOrEmpty(strCondition))
            {
                sbSql.Append(" where " + strCondition);
            }
            sbSql.Append(" group by CURRENCY");
            sbSql.Append(" order by CURRENCY");
            return SetMsCwAccitemsCurrencyData(sbSql);
        }

        private static List<CwAccitemsCurrencyModel> SetMsCwAccitemsCurrencyData(StringBuilder strSql)
        {
            List<CwAccitemsCurrencyModel> list = new List<CwAccitemsCurrencyModel>();
            Database db = DatabaseFactory.CreateDatabase();

            using (IDataReader reader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                // i counts rows read so that an empty result can be detected after the loop.
                int i = 0;
                while (reader.Read())
                {
                    i = i + 1;
                    CwAccitemsCurrencyModel currency = new CwAccitemsCurrencyModel();
                    currency.CURRENCY = reader["CURRENCY"] == null ? "" : Convert.ToString(reader["CURRENCY"]).Trim();
                    list.Add(currency);
                }
                // When no currency matches, a single "RMB" entry with an empty LINKGID is
                // returned, so callers never receive an empty list.
                if (i == 0)
                {
                    CwAccitemsCurrencyModel currency = new CwAccitemsCurrencyModel();
                    currency.LINKGID = "";
                    currency.CURRENCY = "RMB";
                    list.Add(currency);
                }
                reader.Close();
            }

            return list;
        }



        /// <summary>
        /// 获取用户查询设置--菜单树
        /// </summary>
        /// <param name="strCondition"></param>
        /// <param name="userid"></param>
        /// <returns></returns>
        public static List<ModuTreeRefModel> GetSysModuleList(string strCondition, string userid)
        {
            // Unlike GetUserModuTreeList, this returns modules at every level (any PARENTID and
            // TYPE) that the user can reach through actions, excluding STATE 1. The flat list is
            // ordered by SORT and mapped by SetModuTreeRefData.
            StringBuilder sbSql = new StringBuilder();
            sbSql.Append("SELECT GID,NAME,DESCRIPTION,MODULEURL,MODULEICON,SORT,STATE,PARENTID,SHOWROOTSTATE,TYPE,'' PARENTNAME"); 
            sbSql.Append(" FROM sys_module WHERE STATE <> 1"); 
            sbSql.Append(" AND GID IN (SELECT B.MODULEID FROM user_action as A INNER JOIN [action] as B ON A.ACTIONID = B.GID WHERE USERID ='" + EscapeSqlLiteral(userid) + "')");
            if (!string.IsNullOrEmpty(strCondition))
            {
                sbSql.Append(" and " + strCondition);
            }
            sbSql.Append(" ORDER BY SORT ASC");
            return SetModuTreeRefData(sbSql);
        }

        /// <summary>
        /// 将值转为SQL字符串常量内容（单引号加倍）
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeSqlLiteral(string value)
        {
            // Null becomes an empty string and each single quote is doubled, so the value stays
            // inside a '...' literal. For example, a'b becomes a''b. The caller must still supply
            // the surrounding quotes.
            return (value ?? "").Replace("'", "''");
        }

    }
} 
