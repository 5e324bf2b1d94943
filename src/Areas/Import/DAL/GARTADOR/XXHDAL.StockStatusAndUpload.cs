/*
 * Reads and rewrites import, stock and fee records with T-SQL sent through the default Enterprise
 * Library database from DatabaseFactory, and pulls import records in from a web service. Each
 * method builds its statement in a StringBuilder and hands it to an executor, so one call sends
 * one batch. The readers copy every column into string properties with Convert.ToString, so
 * database nulls arrive as empty strings and numbers and dates arrive as text. The write methods
 * take a comma-separated id list, which BuildInParams turns into numbered @idN parameters that
 * setKCStart binds as strings. Most batches delete the target rows and then re-insert them from
 * the source tables, so running one again replaces rows rather than doubling them.
 */
using CalbeRo.Areas.Import.Models.GARTADOR;
using HcUtility.Comm;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;

namespace CalbeRo.Areas.Import.DAL.GARTADOR
{
    public partial class XXHDAL
    {
        #region 获取可用性保函集合
        /// <summary>
        /// 查询用履约保函列表
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<Appstatemb> SetApp(StringBuilder strSql)
        {
            // The list is filled one row at a time, so a query with no rows returns an empty list,
            // never null.
            List<Appstatemb> list = new List<Appstatemb>();
            Database database = DatabaseFactory.CreateDatabase();
            // The caller's query must select every column named below; a column missing from the
            // result makes the reader's indexer throw.
            using (IDataReader dr = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    Appstatemb entity = new Appstatemb();
                    // Every value is stored as a string, including weights, remaining amounts and
                    // dates, so their text form comes from Convert.ToString on the current
                    // culture.
                    entity.appno = Convert.ToString(dr["appno"]);
                    entity.app_id = Convert.ToString(dr["app_id"]);

                    entity.name = Convert.ToString(dr["name"]);
                    entity.company = Convert.ToString(dr["company"]);
                    entity.appweight = Convert.ToString(dr["appweight"]);
                    entity.appremain = Convert.ToString(dr["appremain"]);
                    entity.canbeused = Convert.ToString(dr["canbeused"]);
                    entity.validdate = Convert.ToString(dr["validdate"]);
                    entity.country = Convert.ToString(dr["country"]);
                    entity.info = Convert.ToString(dr["info"]);

                    list.Add(entity);
                }
                dr.Close();
            }
            return list;
        }
        #endregion
        #region 获取库存
        /// <summary>
        /// 查询库存
        /// </summary>
        /// <param name="Condition"></param>
        /// <returns></returns>
        public static List<KCmb> GetKC(string Condition)
        {
            // Builds the stock query. Each Import_KC row is joined to its cargo row for a display
            // label and to tsysenumvalue, with enumtypeid 8, for the czref text. Because both
            // joins are left joins, stock rows with no cargo or no matching enum value are still
            // returned, with those columns null.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" select k.id,k.contractno,k.cargo_id ");
            // The cargo label is the name, an underscore, the sequence, the label text, and then
            // the weight divided by 1000. For example, name A, sequence 3 and weight 25000 give
            // "A_3 重量:25". If any part is null, the whole label is null, and SetKC turns it into
            // an empty string.
            strSql.Append(" ,c.name+'_'+convert(varchar,c.sequence)+' 重量:'+convert(varchar(12),convert(float,c.[weight]/1000)) cargoname,K.czstate, ");
            strSql.Append(" k.innum,k.outnum,k.kfstate,k.czdate,k.[text], ");
            // kfref is only the raw kfstate value under a second alias. Only czref is a looked-up
            // text.
            strSql.Append(" t1.enumvaluename as czref,k.kfstate as kfref ,K.days,K.FeeName,K.UnitPrice, ");
            strSql.Append(" K.Quantity,K.Amount,K.Sended");
            strSql.Append(" ,K.TRUCKNO,K.TRUCKTEL,K.CORPID,K.ENTEROPERATOR,K.PLEDGE");
            strSql.Append(" from [Import_KC] K ");
            strSql.Append(" left join import_cargo c on c.id=k.cargo_id ");
            strSql.Append(" left join tsysenumvalue t1 on t1.enumtypeid=8 and t1.enumvalueid=K.czstate ");

            // Condition is appended as the full body of the WHERE clause, so it must be a complete
            // predicate that uses the aliases K, c or t1. A null or empty Condition returns every
            // stock row.
            if (!string.IsNullOrEmpty(Condition))
                strSql.Append(" where " + Condition);
            return SetKC(strSql);
        }
        /// <summary>
        /// 查询库存
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<KCmb> SetKC(StringBuilder strSql)
        {
            // Reads each column by the alias GetKC gives it, so a renamed alias in the query must
            // be renamed here too.
            List<KCmb> list = new List<KCmb>();
            Database database = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    KCmb entity = new KCmb();

                    entity.id = Convert.ToString(dr["id"]);
                    entity.ContractNo = Convert.ToString(dr["ContractNo"]);
                    entity.cargo_id = Convert.ToString(dr["cargo_id"]);
                    entity.cargoname = Convert.ToString(dr["cargoname"]);
                    entity.czstate = Convert.ToString(dr["czstate"]);
                    entity.innum = Convert.ToString(dr["innum"]);
                    entity.outnum = Convert.ToString(dr["outnum"]);
                    entity.kfstate = Convert.ToString(dr["kfstate"]);
                    entity.kfref = Convert.ToString(dr["kfref"]);
                    entity.czref = Convert.ToString(dr["czref"]);
                    entity.czdate = Convert.ToString(dr["czdate"]);
                    entity.text = Convert.ToString(dr["text"]);
                    entity.days = Convert.ToString(dr["days"]);
                    entity.FeeName = Convert.ToString(dr["FeeName"]);
                    entity.UnitPrice = Convert.ToString(dr["UnitPrice"]);
                    entity.Quantity = Convert.ToString(dr["Quantity"]);
                    entity.Amount = Convert.ToString(dr["Amount"]);
                    entity.Sended = Convert.ToString(dr["Sended"]);
                    entity.TRUCKNO = Convert.ToString(dr["TRUCKNO"]);
                    entity.TRUCKTEL = Convert.ToString(dr["TRUCKTEL"]);
                    entity.CORPID = Convert.ToString(dr["CORPID"]);
                    entity.ENTEROPERATOR = Convert.ToString(dr["ENTEROPERATOR"]);
                    entity.PLEDGE = Convert.ToString(dr["PLEDGE"]);
                    list.Add(entity);
                }
                dr.Close();
            }
            return list;
        }
        #endregion

        #region 清除合同号
        /// <summary>
        /// 清除合同号
        /// </summary>
        /// <param name="ContractNo"></param>
        /// <returns></returns>
        public static int ClearHTH(string ContractNo)
        {
            // Blanks HTH and appends the old contract number to remark in one update. The
            // right-hand side reads the pre-update values, so remark "x" with HTH "H1" becomes "x
            // 原合同号:H1". If remark or HTH is null, the concatenation is null and remark ends up
            // null. Returns the affected count, which is 0 when no contract matches.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" update import_main set HTH='',remark=remark+' 原合同号:'"
                + "+HTH where contractno = @ContractNo");

            return setKCStart(strSql, new Dictionary<string, string> { { "@ContractNo", ContractNo } });
        }

        #endregion

        #region 直接 状态 0->1
        /// <summary>
        /// 直接
        /// </summary>
        /// <param name="cargo_id"></param>
        /// <param name="corpcode"></param>
        /// <param name="userid"></param>
        /// <returns></returns>
        public static int KCStart(string cargo_id, string corpcode, string userid)
        {
            // Resets stock for the given cargo ids. It deletes their Import_KC rows, then inserts
            // one row per import_cargo row with CZState 1, InNum equal to boxcount, OutNum 0,
            // kfstate 0 and the current server time. CORPID and deptgid are looked up from the
            // corporation code and the user. The result is what ExecuteNonQuery reports for the
            // whole batch.
            StringBuilder strSql = new StringBuilder();

            // corpcode and userid go in first, so BuildInParams appends @id0 to @idN to the same
            // dictionary. The delete and the insert then share one set of bindings.
            Dictionary<string, string> parameters = new Dictionary<string, string> { { "@corpcode", corpcode }, { "@userid", userid } };
            // For example, "12, '15'" yields "@id0,@id1" bound to "12" and "15".
            string idParams = BuildInParams(cargo_id, parameters);
            // The delete runs before the insert in the same batch, so calling this again for the
            // same cargo leaves one row per cargo rather than duplicates.
            strSql.Append(" delete from [Import_KC] where cargo_id in( " + idParams + ")");

            strSql.Append(" insert into [Import_KC] ");
            strSql.Append(" (ContractNo,cargo_id,CZState,InNum,OutNum,KFstate,CZdate,CORPID,deptgid) ");
            strSql.Append(" (select [ContractNo],convert(varchar(50),id) [cargo_id],1 [CZState] ");
            strSql.Append(" ,boxcount as [InNum],0 [OutNum],0 kfstate,(getdate()) CZdate ");
            // Each lookup must find at most one row or the insert fails. A code or user with no
            // match leaves CORPID or deptgid null.
            strSql.Append(" ,(select gid from company where codename=@corpcode),(select deptgid from vw_user where userid=@userid) ");
            strSql.Append(" from import_cargo where id in( " + idParams + ") )");

            return setKCStart(strSql, parameters);
        }
        /// <param name="strSql"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        private static int setKCStart(StringBuilder strSql, Dictionary<string, string> parameters)
        {
            int Result = 0;
            Database database = DatabaseFactory.CreateDatabase();
            DbCommand command = database.GetSqlStringCommand(strSql.ToString());
            foreach (KeyValuePair<string, string> parameter in parameters)
                database.AddInParameter(command, parameter.Key, DbType.String, parameter.Value ?? "");

            Result = database.ExecuteNonQuery(command);

            return Result;
        }
        private static string BuildInParams(string idList, Dictionary<string, string> parameters)
        {
            string[] ids = (idList ?? "").Split(',');
            List<string> names = new List<string>();
            for (int i = 0; i < ids.Length; i++)
            {
                string name = "@id" + i;
                // Each entry is trimmed of spaces first and then of single quotes, so both "1,2"
                // and "'1','2'" bind the bare values. An empty entry, as in "1,,2", binds an empty
                // string.
                parameters.Add(name, ids[i].Trim().Trim('\''));
                names.Add(name);
            }
            return string.Join(",", names.ToArray());
        }
        #endregion

        #region 进仓时间 状态 2->3
        /// <summary>
        /// 直接
        /// </summary>
        /// <param name="cargo_id"></param>
        /// <returns></returns>
        public static int GetKCEnterDate(string cargo_id)
        {
            // Does the same delete-then-insert as KCStart, but writes CZState 0 and an empty text,
            // and sets no CORPID or deptgid.
            StringBuilder strSql = new StringBuilder();

            Dictionary<string, string> parameters = new Dictionary<string, string>();
            string idParams = BuildInParams(cargo_id, parameters);
            strSql.Append(" delete from [Import_KC] where cargo_id in( " + idParams + ")");
            strSql.Append(" insert into [Import_KC] ");
            strSql.Append(" (ContractNo,cargo_id,CZState,InNum,OutNum,KFstate,CZdate,[text]) ");
            strSql.Append(" select ");

            strSql.Append(" [ContractNo],id [cargo_id],0 [CZState] ,");
            // The insert maps columns by position, so the kcstate and kcdate aliases here fill
            // KFstate and CZdate. Changing the order of either list shifts the values into other
            // columns.
            strSql.Append(" boxcount as [InNum],0 [OutNum],0 kcstate,(getdate()) kcdate,'' [text] ");
            strSql.Append(" from import_cargo where id in( " + idParams + ")");

            return setKCStart(strSql, parameters);
        }
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static int setKCEnterDate(StringBuilder strSql)
        {
            int Result = 0;
            Database database = DatabaseFactory.CreateDatabase();

            Result = database.ExecuteNonQuery(CommandType.Text, strSql.ToString());

            return Result;
        }
        #endregion
        #region 财务导入时间 状态 5->6
        /// <summary>
        /// 直接
        /// </summary>
        /// <param name="ContractNo"></param>
        /// <returns></returns>
        public static int CWStart(string ContractNo)
        {
            // Runs the stored procedure smsCWStart with the contract number as a bound parameter.
            // The returned count depends on the statements inside the procedure.
            StringBuilder strSql = new StringBuilder();

            strSql.Append(" exec smsCWStart @ContractNo");

            return setCWStart(strSql, ContractNo);
        }
        /// <param name="strSql"></param>
        /// <param name="ContractNo"></param>
        /// <returns></returns>
        private static int setCWStart(StringBuilder strSql, string ContractNo)
        {
            int Result = 0;
            Database database = DatabaseFactory.CreateDatabase();
            DbCommand command = database.GetSqlStringCommand(strSql.ToString());
            database.AddInParameter(command, "@ContractNo", DbType.String, ContractNo ?? "");

            Result = database.ExecuteNonQuery(command);

            return Result;
        }
        #endregion

        #region  修改状态
        /// <summary>
        /// Sets Mainstate for one contract. For state "7" only, it also stamps accdate. The
        /// trailing select yields a result set that ExecuteNonQuery discards, so the returned count
        /// comes from the update.
        /// </summary>
        public static int SetStatus(string ContractNo, string NewMainstate)
        {
            StringBuilder strSql = new StringBuilder();

            // The comparison is an exact string match, so " 7" or "07" does not stamp accdate.
            if (NewMainstate == "7")
                strSql.Append(" update import_main set Mainstate= "
                    + "@NewMainstate"
                    + ",accdate='"
                    + DateTime.Now.ToString()
                    + "' where ContractNo="
                    + "@ContractNo");
            else
                strSql.Append(" update import_main set Mainstate= "
                    + "@NewMainstate"
                    + " where ContractNo="
                    + "@ContractNo");


            strSql.Append(
                " select * from import_main where Mainstate= "
                + "@NewMainstate"
                + " and ContractNo="
                + "@ContractNo");

            return setKCStart(strSql, new Dictionary<string, string> { { "@NewMainstate", NewMainstate }, { "@ContractNo", ContractNo } });
        }
        #endregion
        #region  查询字段 集合
        /// <summary>
        /// Builds "select distinct" from the given table and column names, so they must be plain
        /// identifiers. SetField reads the result by the same two strings, so an expression or a
        /// qualified name like t.col fails the lookup. For example, ("code_country", "countryid",
        /// "country") gives "select distinct country, countryid from code_country".
        /// </summary>
        public static List<Fieldmb> GetField(string tablename, string fieldid, string fieldvalue)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select distinct " + fieldvalue + ", " + fieldid + " from " + tablename);

            return SetField(strSql, fieldid, fieldvalue);
        }
        /// <summary>
        /// 查询字段
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<Fieldmb> SetField(StringBuilder strSql, string fieldid, string fieldvalue)
        {
            // Each row becomes one Fieldmb holding the id and its display value. Distinct rows
            // only, with no set order.
            List<Fieldmb> list = new List<Fieldmb>();
            Database database = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    Fieldmb entity = new Fieldmb();

                    entity.FieldId = Convert.ToString(dr[fieldid]);
                    entity.FieldValue = Convert.ToString(dr[fieldvalue]);

                    list.Add(entity);
                }
                dr.Close();
            }
            return list;
        }
        #endregion

        #region 清除此次的临时数据（保函）
        /// <summary>
        /// Removes every import_appstate row of the contract and returns the count, which is 0 when
        /// there were none.
        /// </summary>
        public static int DELUseApp(string ContractNo)
        {
            StringBuilder strSql = new StringBuilder();

            strSql.Append(" delete from [import_appstate] where contractno =( @ContractNo)");


            int Result = 0;
            Database database = DatabaseFactory.CreateDatabase();
            DbCommand command = database.GetSqlStringCommand(strSql.ToString());
            database.AddInParameter(command, "@ContractNo", DbType.String, ContractNo ?? "");

            Result = database.ExecuteNonQuery(command);

            return Result;
        }
        #endregion
        #region 国家列表
        /// <summary>
        /// Returns every code_country row as an entity carrying the country id and name. An empty
        /// table gives an empty list.
        /// </summary>
        internal static List<XXHcountryDAL> GetCountry()
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("countryid,country,countryid+' '+country");
            strSql.Append("  from code_country");

            List<XXHcountryDAL> list = new List<XXHcountryDAL>();
            Database database = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    XXHcountryDAL entity = new XXHcountryDAL();

                    entity.countryid = Convert.ToString(dr["countryid"]);
                    entity.country = Convert.ToString(dr["country"]);
                    entity.country = Convert.ToString(dr["country"]);
                    list.Add(entity);
                }
                dr.Close();
            }
            return list;
        }
        #endregion

        #region 上传委托基本信息
        /// <summary>
        /// 上传委托基本信息
        /// </summary>
        /// <returns></returns>
        public static int UploadInfo(string idList)
        {
            // Publishes the selected import_main rows by id. It copies the main row into
            // Import_main_public, the contract's Receipt_Doc rows into Receipt_Doc_Public, and its
            // Import_cargo rows into Import_cargo_Public. Each copy is preceded by a delete of the
            // existing public rows, so uploading again replaces them. All statements run as one
            // batch with one shared set of @id bindings.
            StringBuilder strSql = new StringBuilder();
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            string idParams = BuildInParams(idList, parameters);
            strSql.Append(" delete from import_main_public where id in (" + idParams + ")  ");
            strSql.Append(" insert into Import_main_public (  ");
            strSql.Append(" id,ContractNo,HTH,company,seller,buyer,STT,countryid,creattime,Audittime,MainState,printed,AutoAPP,ShipCompany_id,Billno,BillType,BillTime,Vessel ");
            strSql.Append(" ,Voyage,Ex_sailingdate,Sailingdate,ArrivalDate,ContainerNo,SealNo,Freetime,TransactionMethod,PaymentMethods,SecurityDeposit,CustomsReleaseDate,SamplingDate_Plan,SamplingDate_Act ");
            strSql.Append(" ,inspection_Signup_date,inspection_no,inspection_date,CIQ_licence,CIQ_canbesearch,tax_date,tax_paydate,remark,port,Writeoffs,Paydate,E_Billtime,HDtime,FinanceStatus ");
            strSql.Append(" ,remark_2,remark_3,remark_4,Sampling_need,DeclareNumber,Inspection_Storage,DeliveryDate,DeliveryAddress,Contacter,Tel,Overfilled,OwnApp,ReceiptStatus,Receiptremark,Prepaydate ");
            strSql.Append(" ,TRADINGAGENCY,ACCDATE,ContractStatus,KCClear,RCVMode,ISVOU,VOUCHERNO,OP,MZBZ,RecDate,PortDays,OPBillTime,Dock,Customs_broker,inspection_broker,CreateTime_2,ResendTime,BuzType ");
            strSql.Append(" ,Inspection_Buyer,Inspection_Contacter,Inspection_Tel,Inspection_DeliveryAddress,HaveContract,HaveCargoMark,CORPID,DEPTID,Supplier_Billno,Other_Billno,Agent,Buy_Type,Buy_OP ");
            strSql.Append(" ,Bill_ExpressNo,HAVESAMPLE,ISBONDED,CHECKSAMPLE,CTN,BILLTRANCNO,LOCK_EXCHANGERATE,EXCHANGERATE,Unsealdate,ISREFORM )  ");
            strSql.Append(" select id,ContractNo,HTH,company,seller,buyer,STT,countryid,creattime,Audittime,MainState,printed,AutoAPP,ShipCompany_id,Billno,BillType,BillTime,Vessel ");
            strSql.Append(" ,Voyage,Ex_sailingdate,Sailingdate,ArrivalDate,ContainerNo,SealNo,Freetime,TransactionMethod,PaymentMethods,SecurityDeposit,CustomsReleaseDate,SamplingDate_Plan,SamplingDate_Act ");
            strSql.Append(" ,inspection_Signup_date,inspection_no,inspection_date,CIQ_licence,CIQ_canbesearch,tax_date,tax_paydate,remark,port,Writeoffs,Paydate,E_Billtime,HDtime,FinanceStatus ");
            strSql.Append(" ,remark_2,remark_3,remark_4,Sampling_need,DeclareNumber,Inspection_Storage,DeliveryDate,DeliveryAddress,Contacter,Tel,Overfilled,OwnApp,ReceiptStatus,Receiptremark,Prepaydate ");
            strSql.Append(" ,TRADINGAGENCY,ACCDATE,ContractStatus,KCClear,RCVMode,ISVOU,VOUCHERNO,OP,MZBZ,RecDate,PortDays,OPBillTime,Dock,Customs_broker,inspection_broker,CreateTime_2,ResendTime,BuzType ");
            strSql.Append(" ,Inspection_Buyer,Inspection_Contacter,Inspection_Tel,Inspection_DeliveryAddress,HaveContract,HaveCargoMark,CORPID,DEPTID,Supplier_Billno,Other_Billno,Agent,Buy_Type,Buy_OP ");
            strSql.Append(" ,Bill_ExpressNo,HAVESAMPLE,ISBONDED,CHECKSAMPLE,CTN,BILLTRANCNO,LOCK_EXCHANGERATE,EXCHANGERATE,Unsealdate,ISREFORM  ");
            // Both the insert and the select list their columns by position, so adding a column
            // means adding it at the same place in both lists.
            strSql.Append(" from Import_main m where id in (" + idParams + ")  ");
            //文件
            strSql.Append(" delete from Receipt_Doc_Public where BSNO in (select contractno from import_main where id in (" + idParams + ") ) ");
            strSql.Append(" insert into Receipt_Doc_Public (  ");

            strSql.Append(" GID,RECEIPTTYPE,BSNO,LOCAL_BSNO,URL,Driect_URL )");
            // LOCAL_BSNO is always written as an empty string in the public copy.
            strSql.Append(" select GID,RECEIPTTYPE,BSNO,'',URL,Driect_URL ");
            strSql.Append(" from Receipt_Doc where BSNO in (select contractno from import_main where id in (" + idParams + ") ) ");
            //货物
            strSql.Append(" delete from Import_cargo_public where ContractNo in (select contractno from import_main where id in (" + idParams + ") ) ");
            strSql.Append(" INSERT INTO Import_cargo_Public ");
            strSql.Append(" ([ContractNo],[cargoinfo_id],[cargociq_id],[name],[Ename],[UNIT],[U_PRICE],[U_weight],[weight],[m_weight] ");
            strSql.Append(" ,[price],[price_limit],[Amount],[tax_Amount],[BoxCount],[BoxWeight],[Exporter],[FactoryNo],[Productiondate] ");
            strSql.Append(" ,[currid],[prepayments],[balance],[paypart],[baolv],[tariff],[tax],[tax_zz],[Declarenumber],[Exchangerate],[FinanceStatus] ");
            strSql.Append(" ,[Exchangerate_Customs],[PreProportion],[Amount_Writeoffs],[sequence] ");
            strSql.Append(" ,[SBYS],[BZTCHNO],[GID],[CargoType],[KINDPKGS],[Weight_Act],[BoxCount_Act],[isLocked],[productiondate_max] ");
            strSql.Append(" ,[productiondate_min],[ExpirationDate],[AGENCRATE],[MOREORLESS],[Remark] ");
            strSql.Append(" ,[SPECIFICATIONS],[price_agio],[pay_amount],tax_1,tax_zz_1) ");
            strSql.Append(" SELECT  [ContractNo],[cargoinfo_id],[cargociq_id],[name],[Ename],[UNIT],[U_PRICE],[U_weight],[weight],[m_weight] ");
            strSql.Append(" ,[price],[price_limit],[Amount],[tax_Amount],[BoxCount],[BoxWeight],[Exporter],[FactoryNo],[Productiondate] ");
            // currid is replaced by the codename of the currency whose gid matches. No match gives
            // null, and more than one match makes the statement fail.
            strSql.Append(" ,(select codename from code_currency cc where cc.gid=currid ) currid,[prepayments],[balance],[paypart],[baolv],[tariff],[tax],[tax_zz],[Declarenumber],[Exchangerate],[FinanceStatus] ");
            strSql.Append(" ,[Exchangerate_Customs],[PreProportion],[Amount_Writeoffs],[sequence] ");
            strSql.Append(" ,[SBYS],[BZTCHNO],[GID],[CargoType],[KINDPKGS],[Weight_Act],[BoxCount_Act],[isLocked],[productiondate_max] ");
            strSql.Append(" ,[productiondate_min],[ExpirationDate],[AGENCRATE],[MOREORLESS],[Remark] ");
            // price_agio is always 0 in the public copy, and pay_amount is filled from Amount.
            strSql.Append(" ,[SPECIFICATIONS],0,[Amount],tax_1,tax_zz_1 ");
            strSql.Append(" FROM [Import_cargo] where contractno in (select contractno from import_main where id in (" + idParams + ") ) ");

            int Result = 0;
            Database database = DatabaseFactory.CreateDatabase();
            Result = setKCStart(strSql, parameters);
            return Result;
        }
        #endregion
        #region 上传费用
        /// <summary>
        /// 上传费用
        /// </summary>
        /// <returns></returns>
        public static int UploadFee(string idList)
        {
            // Republishes storage fees for the selected contracts. All CH_FEE_Public rows of those
            // contracts are deleted. Only the ch_fee rows whose customername equals the contract's
            // buyer are inserted again, so fees of other customers are removed from the public
            // table and not restored.
            StringBuilder strSql = new StringBuilder();
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            string idParams = BuildInParams(idList, parameters);
            //仓储费用
            strSql.Append(" delete from CH_FEE_Public where bsno in ");
            strSql.Append(" ( select contractno from import_main m where id in(" + idParams + ") ) ");

            strSql.Append(" insert into CH_FEE_Public ");
            strSql.Append(" (GID,Local_GID,BSNO,FEETYPE,Local_BSNO,CUSTOMERNAME,FEENAME,UNITPRICE ");
            strSql.Append(" ,QUANTITY,AMOUNT,CURRENCY,EXCHANGERATE,SETTLEMENT,settledate,REMARK )");
            strSql.Append(" select GID,'',bsno,FEETYPE,'',CUSTOMERNAME,FEENAME,UNITPRICE ");
            strSql.Append(" ,QUANTITY,AMOUNT,CURRENCY,EXCHANGERATE,SETTLEMENT ");
            // settledate is taken from the ch_fee_do row of this fee with one of the listed
            // CATEGORY values. No row gives null, and more than one row makes the insert fail.
            strSql.Append(" ,(select CREATETIME from ch_fee_do where CATEGORY in(1,2,3,8,9) and feeid =ch_fee.gid) settledate,REMARK");
            strSql.Append(" from ch_fee   ");
            strSql.Append(" where bsno in ");
            strSql.Append(" (select contractno from import_main m where  id in(" + idParams + ")) ");
            // Compares against the buyer of the contract that owns the fee. The contract number
            // must be unique in import_main, or the subquery fails.
            strSql.Append(" and customername=(select buyer from import_main where contractno=ch_fee.bsno)");

            int Result = 0;
            Database database = DatabaseFactory.CreateDatabase();
            Result = setKCStart(strSql, parameters);
            return Result;
        }
        #endregion
        #region 获取进口委托
        /// <summary>
        /// 获取进口委托
        /// </summary>
        /// <returns></returns>
        public static DBResult GetImport(string ThisCompanyName, string condition)
        {
            // Asks the ReceiveImportInfo_direct web service for import records of the company
            // under the given condition. It deserializes the returned XML into ImportInfo, maps
            // each record to ImportUploadmb2, and saves them all through SaveHead. Any exception,
            // from the network, the XML or the save, ends in a DBResult with Success false and the
            // exception message.
            Hashtable HashtableIn = new Hashtable();
            HashtableIn.Add("COMPANYCODE", ThisCompanyName);
            DBResult Result = new DBResult();
            Result.Success = true;
            List<CalbeRo.Areas.Import.Models.ImportTrade.ImportUploadmb> list = new List<CalbeRo.Areas.Import.Models.ImportTrade.ImportUploadmb>();
            #region xml数据
            try
            {
                string url = "http://203.0.113.10:54972/webservice/PrineTix.asmx";
                string[] paratmp = new string[] { ThisCompanyName, condition };
                object ob = InvokeWebService.WebServiceHelper.InvokeWebService(url, "ReceiveImportInfo_direct", paratmp);
                if (ob == (object)"")
                {
                    Result.Success = false;
                    Result.Message = "";
                }
                // A null reply throws here and ends in the catch branch below.
                System.IO.StringReader StrStream = new System.IO.StringReader(ob.ToString());
                System.Xml.Serialization.XmlSerializer Xmlserializer = new System.Xml.Serialization.XmlSerializer(typeof(CalbeRo.Areas.Import.Models.ImportTrade.ImportInfo));
                CalbeRo.Areas.Import.Models.ImportTrade.ImportInfo tradevoice = (CalbeRo.Areas.Import.Models.ImportTrade.ImportInfo)Xmlserializer.Deserialize(StrStream);
                //进口委托对象
                CalbeRo.Areas.Import.Models.ImportTrade.XmlImport[] xmlimport = tradevoice.ImportList.Import;
                //数据库对象
                List<CalbeRo.Areas.Import.Models.ImportTrade.ImportUploadmb2> importlist = new List<CalbeRo.Areas.Import.Models.ImportTrade.ImportUploadmb2>();
                foreach (CalbeRo.Areas.Import.Models.ImportTrade.XmlImport xmlimp in xmlimport)
                {
                    CalbeRo.Areas.Import.Models.ImportTrade.ImportUploadmb2 checktmp = new CalbeRo.Areas.Import.Models.ImportTrade.ImportUploadmb2();
                    checktmp.ContractNo = xmlimp.ContractNo;
                    checktmp.HTH = xmlimp.HTH;
                    checktmp.BillNo = xmlimp.Billno;
                    checktmp.ContainerNo = xmlimp.ContainerNo;
                    checktmp.SealNo = xmlimp.SealNo;
                    checktmp.ShipCompany_id = xmlimp.ShipCompany_id;
                    checktmp.company = xmlimp.company;
                    checktmp.Vessel = xmlimp.Vessel;
                    checktmp.Voyage = xmlimp.Voyage;
                    checktmp.Ex_sailingdate = xmlimp.Ex_sailingdate;
                    checktmp.Sailingdate = xmlimp.Sailingdate;
                    checktmp.ArrivalDate = xmlimp.ArrivalDate;
                    checktmp.RecDate = xmlimp.RecDate;
                    checktmp.tax_date = xmlimp.tax_date;
                    checktmp.tax_paydate = xmlimp.tax_paydate;
                    checktmp.Sampling_need = xmlimp.Sampling_need;
                    checktmp.SamplingDate_Act = xmlimp.SamplingDate_Act;
                    checktmp.CustomsReleaseDate = xmlimp.CustomsReleaseDate;
                    checktmp.PortDays = xmlimp.PortDays;
                    checktmp.inspection_date = xmlimp.inspection_date;
                    // received starts as "0" and becomes "1" only for contracts that already
                    // exist.
                    checktmp.received = "0";
                    checktmp.seller = xmlimp.seller;
                    checktmp.buyer = xmlimp.buyer;

                    checktmp.STT = xmlimp.STT;
                    checktmp.countryid = xmlimp.countryid;
                    checktmp.creattime = xmlimp.creattime;
                    checktmp.Audittime = xmlimp.Audittime;
                    checktmp.Mainstate = xmlimp.MainState;
                    checktmp.Printed = xmlimp.printed;
                    checktmp.AutoAPP = xmlimp.AutoAPP;
                    checktmp.BillTime = xmlimp.BillTime;
                    checktmp.Freetime = xmlimp.Freetime;
                    checktmp.TransactionMethod = xmlimp.TransactionMethod;
                    checktmp.PaymentMethods = xmlimp.PaymentMethods;
                    checktmp.SecurityDeposit = xmlimp.SecurityDeposit;
                    checktmp.SamplingDate_Plan = xmlimp.SamplingDate_Plan;
                    checktmp.inspection_Signup_date = xmlimp.inspection_Signup_date;

                    checktmp.inspection_no = xmlimp.inspection_no;
                    checktmp.CIQ_licence = xmlimp.CIQ_licence;
                    checktmp.CIQ_canbesearch = xmlimp.CIQ_canbesearch;
                    checktmp.remark = xmlimp.remark;
                    checktmp.port = xmlimp.port;
                    checktmp.Paydate = xmlimp.Paydate;
                    checktmp.E_Billtime = xmlimp.E_Billtime;
                    checktmp.HDtime = xmlimp.HDtime;
                    checktmp.remark_2 = xmlimp.remark_2;
                    checktmp.remark_3 = xmlimp.remark_3;

                    checktmp.remark_4 = xmlimp.remark_4;
                    checktmp.Sampling_need = xmlimp.Sampling_need;
                    checktmp.DeclareNumber = xmlimp.DeclareNumber;
                    checktmp.Inspection_Storage = xmlimp.Inspection_Storage;
                    checktmp.DeliveryDate = xmlimp.DeliveryDate;
                    checktmp.DeliveryAddress = xmlimp.DeliveryAddress;
                    checktmp.Contacter = xmlimp.Contacter;
                    checktmp.Tel = xmlimp.Tel;
                    checktmp.Overfilled = xmlimp.Overfilled;
                    checktmp.ReceiptStatus = xmlimp.ReceiptStatus;

                    checktmp.Receiptremark = xmlimp.Receiptremark;
                    checktmp.Prepaydate = xmlimp.Prepaydate;
                    checktmp.TRADINGAGENCY = xmlimp.TRADINGAGENCY;
                    checktmp.KCClear = xmlimp.KCClear;
                    checktmp.RCVMode = xmlimp.RCVMode;
                    checktmp.MZBZ = xmlimp.MZBZ;
                    checktmp.Inspection_Buyer = xmlimp.Inspection_Buyer;
                    checktmp.Inspection_Contacter = xmlimp.Inspection_Contacter;
                    checktmp.Inspection_Tel = xmlimp.Inspection_Tel;
                    checktmp.Inspection_DeliveryAddress = xmlimp.Inspection_DeliveryAddress;

                    checktmp.HaveContract = xmlimp.HaveContract;
                    checktmp.HaveCargoMark = xmlimp.HaveCargoMark;
                    checktmp.HAVESAMPLE = xmlimp.HAVESAMPLE;
                    checktmp.CHECKSAMPLE = xmlimp.CHECKSAMPLE;
                    checktmp.CTN = xmlimp.CTN;
                    checktmp.BILLTRANCNO = xmlimp.BILLTRANCNO;
                    checktmp.LOCK_EXCHANGERATE = xmlimp.LOCK_EXCHANGERATE;
                    checktmp.EXCHANGERATE = xmlimp.EXCHANGERATE;
                    checktmp.Unsealdate = xmlimp.Unsealdate;
                    checktmp.ISREFORM = xmlimp.ISREFORM;

                    checktmp.BillType = xmlimp.BillType;
                    checktmp.Receiptremark = xmlimp.Receiptremark;
                    checktmp.CreateTime_2 = xmlimp.CreateTime_2;
                    checktmp.ResendTime = xmlimp.ResendTime;
                    checktmp.Dock = xmlimp.Dock;
                    checktmp.Customs_broker = xmlimp.Customs_broker;
                    checktmp.inspection_broker = xmlimp.inspection_broker;

                    // Records whose ContractNo Exist reports as present are marked for update; all
                    // others are marked to be added.
                    if (Exist(xmlimp.ContractNo))
                    {
                        checktmp.received = "1";
                        checktmp.DbOperationType = DbOperationType.Update;
                    }
                    else
                    {
                        checktmp.DbOperationType = DbOperationType.Add;
                    }
                    importlist.Add(checktmp);
                }
                CalbeRo.TruckMng.Helper.Repository.ModelObjectRepository ModelObjectConvert = new CalbeRo.TruckMng.Helper.Repository.ModelObjectRepository();
                // Result is replaced by what SaveHead returns, so the Success true set earlier
                // does not carry over.
                Result = ModelObjectConvert.SaveHead(CalbeRo.TruckMng.Helper.ModelObjectConvert<CalbeRo.Areas.Import.Models.ImportTrade.ImportUploadmb2>.ToModelObjectList(importlist));
            }
            catch (Exception ex)
            {
                // The exception text becomes the message, and no records are saved once the
                // mapping has failed.
                Result.Success = false;
                Result.Message = ex.Message;
                return Result;
            }
            #endregion
            return Result;
        }
        #endregion
    }
}
