/*
 * Pulls fee, document and cargo records as XML from a remote web service and writes them into
 * local tables through ModelObjectRepository, and separately batch-updates prices on the
 * tmswl_HH_ZY trucking table. GetFee and GetDoc map every received row to a model object marked
 * Delete and save the list, then re-mark the same objects as Add and save them again. GetCargo
 * instead looks up each row's GID in import_CARGO_public and saves it on its own as an Update or
 * an Add. SetPrice runs two transactions in a fixed order: the first writes prices and payable
 * amounts, and the second derives tax and Amount_2 from the Pay_Amount_2 values the first has just
 * committed. Exist and Exist_Cargo share one pattern, a parameterised single-column lookup where a
 * non-empty value read back means the row exists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Data.SqlClient;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using HcUtility.Core;
using HcUtility.Comm;
using WebSqlHelper;
using System.IO;
using System.Xml.Serialization;
using CalbeRo.Areas.Import.Models.ImportTrade;
using System.Web.Mvc;
using CalbeRo.TruckMng.Helper;
using CalbeRo.TruckMng.Helper.Repository;

namespace CalbeRo.Areas.Import.DAL.GARTADOR
{
    /// <summary>
    /// MIS同步
    /// </summary>
    public partial class XXHDAL
    {
        /// <summary>
        /// Static backing field for the ContractNo property, so a single value is shared by every
        /// caller in the process rather than held per instance.
        /// </summary>
        private static string contractNo;

        #region 费用

        /// <summary>
        /// Flat fee record whose fields are all strings and default to string.Empty rather than
        /// null, so unset values read back as empty text.
        /// </summary>
        public class Feemb : ModelObjectBase
        {
            /// <summary>
            /// 日志表ID
            /// </summary>
            private string _gid = string.Empty;
            public string gid
            {
                get { return _gid; }
                set { _gid = value; }
            }

            /// <summary>
            /// 业务单号
            /// </summary>
            private string _BSNO = string.Empty;
            public string BSNO
            {
                get { return _BSNO; }
                set { _BSNO = value; }
            }
            /// <summary>
            /// 费用科目
            /// </summary>
            private string _FeeName = string.Empty;
            public string FeeName
            {
                get { return _FeeName; }
                set { _FeeName = value; }
            }
            /// <summary>
            /// 费用类型
            /// </summary>
            private string _FeeType = string.Empty;
            public string FeeType
            {
                get { return _FeeType; }
                set { _FeeType = value; }
            }
            /// <summary>
            /// 应收应付
            /// </summary>
            private string _FeeStatus = string.Empty;
            public string FeeStatus
            {
                get { return _FeeStatus; }
                set { _FeeStatus = value; }
            }
            /// <summary>
            /// 录入人
            /// </summary>
            private string _EnterOperator = string.Empty;
            public string EnterOperator
            {
                get { return _EnterOperator; }
                set { _EnterOperator = value; }
            }
            /// <summary>
            /// 客户
            /// </summary>
            private string _CustomerName = string.Empty;
            public string CustomerName
            {
                get { return _CustomerName; }
                set { _CustomerName = value; }
            }
            /// <summary>
            /// 金额（月）
            /// </summary>
            private string _UnitPrice = string.Empty;
            public string UnitPrice
            {
                get { return _UnitPrice; }
                set { _UnitPrice = value; }
            }
            /// <summary>
            /// 重量
            /// </summary>
            private string _Quantity = string.Empty;
            public string Quantity
            {
                get { return _Quantity; }
                set { _Quantity = value; }
            }
            /// <summary>
            /// 金额（USD）
            /// </summary>
            private string _Amount = string.Empty;
            public string Amount
            {
                get { return _Amount; }
                set { _Amount = value; }
            }
            /// <summary>
            /// 币制
            /// </summary>
            private string _Currency = string.Empty;
            public string Currency
            {
                get { return _Currency; }
                set { _Currency = value; }
            }
            /// <summary>
            /// 汇率
            /// </summary>
            private string _ExchangeRate = string.Empty;
            public string ExchangeRate
            {
                get { return _ExchangeRate; }
                set { _ExchangeRate = value; }
            }
            /// <summary>
            /// 备注
            /// </summary>
            private string _remark = string.Empty;
            public string remark
            {
                get { return _remark; }
                set { _remark = value; }
            }
            /// <summary>
            /// 业务日期
            /// </summary>
            private string _EnterDate = string.Empty;
            public string EnterDate
            {
                get { return _EnterDate; }
                set { _EnterDate = value; }
            }
            /// <summary>
            /// 装箱单号
            /// </summary>
            private string _WMSOUTBSNO = string.Empty;
            public string WMSOUTBSNO
            {
                get { return _WMSOUTBSNO; }
                set { _WMSOUTBSNO = value; }
            }
        }
        #endregion
        #region 滚动状态
        /// <summary>
        /// 0.插入
        /// 1.更新
        /// 2.未改变
        /// </summary>
        public enum RowState : uint
        {
            Insert = 0,
            Update = 1,
            None = 2
        }
        #endregion
        #region Get
        /// <summary>
        /// 费用
        /// </summary>
        /// <param name="ThisCompanyName"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public static DBResult GetFee(string ThisCompanyName, string condition)
        {
            Hashtable ht = new Hashtable();
            ht.Add("COMPANYCODE", ThisCompanyName);
            DBResult result = new DBResult();
            // Success starts as true, and each later SaveHead call replaces the whole result
            // object, so the method returns the outcome of the last save that ran, or the catch
            // block's failure.
            result.Success = true;
            List<SyncFee> list = new List<SyncFee>();
            try
            {
                //条件：公司，时间
                string URL = "http://203.0.113.10:54972/webservice/PrineTix.asmx";
                // The two strings are passed by position as the arguments of the remote
                // ReceiveFee_direct method, so their order must match that method's parameter
                // order.
                string[] param = new string[] { ThisCompanyName, condition };
                object objReturn = InvokeWebService.WebServiceHelper.InvokeWebService(URL, "ReceiveFee_direct", param);
                if (objReturn == "")
                {
                    result.Success = false;
                    result.Message = "";
                }
                // The returned object is turned into text and read as a SyncFee XML document;
                // malformed or mismatched XML makes Deserialize throw, which the catch below turns
                // into a failed result carrying the exception message.
                StringReader sr = new StringReader(objReturn.ToString());
                XmlSerializer xml = new XmlSerializer(typeof(SyncFee));
                SyncFee sf = (SyncFee)xml.Deserialize(sr);
                // If the Fee array is absent from the XML, the foreach below throws a
                // NullReferenceException, which is also reported through the catch block.
                XmlFee[] FeeList = sf.SyncFeeList.Fee;
                List<CalbeRo.Areas.Import.Models.ImportTrade.FeeSyncmb> listfee=new List<CalbeRo.Areas.Import.Models.ImportTrade.FeeSyncmb>();
                List<CalbeRo.Areas.Import.Models.ImportTrade.FeeSyncmb> listfee_begintradecheck = new List<CalbeRo.Areas.Import.Models.ImportTrade.FeeSyncmb>();
                // Each field is copied unchanged from XmlFee to FeeSyncmb, so amounts, rates and
                // dates keep the exact text format the service sent.
                foreach (XmlFee item in FeeList)
                {
                    CalbeRo.Areas.Import.Models.ImportTrade.FeeSyncmb mbfee = new CalbeRo.Areas.Import.Models.ImportTrade.FeeSyncmb();
                    mbfee.GID = item.GID;
                    mbfee.Local_GID = item.Local_GID;
                    mbfee.BSNO = item.BSNO;
                    mbfee.FEETYPE = item.FEETYPE;
                    mbfee.Local_BSNO = item.Local_BSNO;
                    mbfee.CUSTOMERNAME = item.CUSTOMERNAME;
                    mbfee.FEENAME = item.FEENAME;
                    mbfee.UNITPRICE = item.UNITPRICE;
                    mbfee.QUANTITY = item.QUANTITY;
                    mbfee.AMOUNT = item.AMOUNT;
                    mbfee.CURRENCY = item.CURRENCY;
                    mbfee.EXCHANGERATE = item.EXCHANGERATE;
                    mbfee.SETTLEDATE = item.SETTLEDATE;
                    mbfee.SETTLEMENT = item.SETTLEMENT;
                    mbfee.REMARK = item.REMARK;
                    mbfee.DbOperationType = DbOperationType.Delete;
                    listfee_begintradecheck.Add(mbfee);
                }
                ModelObjectRepository rep = new ModelObjectRepository();

                #region 先删除
                // Sets Delete on every item once more before the first save, so the whole list
                // goes to SaveHead as deletions.
                foreach (CalbeRo.Areas.Import.Models.ImportTrade.FeeSyncmb item in listfee_begintradecheck)
                {
                    CalbeRo.Areas.Import.Models.ImportTrade.FeeSyncmb mb = item;
                    mb.DbOperationType = DbOperationType.Delete;
                }
                // First pass: SaveHead receives every received fee as a deletion; its result is
                // overwritten by the add pass below and is not checked before that pass runs.
                result = rep.SaveHead(CalbeRo.TruckMng.Helper.ModelObjectConvert
                    <CalbeRo.Areas.Import.Models.ImportTrade.FeeSyncmb>.ToModelObjectList(listfee_begintradecheck));
                #endregion

                #region 再添加
                // The list holds references, so setting Add through mb changes the very objects
                // the second SaveHead call converts.
                foreach (CalbeRo.Areas.Import.Models.ImportTrade.FeeSyncmb item in listfee_begintradecheck)
                {
                    CalbeRo.Areas.Import.Models.ImportTrade.FeeSyncmb mb = item;
                    mb.DbOperationType = DbOperationType.Add;
                }
                // Second pass: the same rows are sent again as additions; no transaction in this
                // method spans the two SaveHead calls.
                result = rep.SaveHead(CalbeRo.TruckMng.Helper.ModelObjectConvert
                    <CalbeRo.Areas.Import.Models.ImportTrade.FeeSyncmb>.ToModelObjectList(listfee_begintradecheck));
                #endregion



            }
            catch (Exception ex)
            {
                // Any exception from the web call, XML parsing or either save ends up here and
                // becomes Success false with the exception text.
                result.Success=false;
                result.Message=ex.Message;
            }
            return result;
        }
        /// <summary>
        /// 单证
        /// </summary>
        /// <param name="ThisCompanyName"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public static DBResult GetDoc(string ThisCompanyName, string condition)
        {
            Hashtable ht = new Hashtable();
            ht.Add("COMPANYCODE", ThisCompanyName);
            DBResult result = new DBResult();
            result.Success = true;
            List<DocSyncmb> list = new List<DocSyncmb>();
            try
            {
                string URL = "http://203.0.113.10:54972/webservice/PrineTix.asmx";
                string[] param = new string[] { ThisCompanyName, condition };
                // Same call pattern as GetFee, but against the ReceiveDoc_direct method, with the
                // result parsed as a SyncReceiptDoc.
                object objReturn = InvokeWebService.WebServiceHelper.InvokeWebService(URL, "ReceiveDoc_direct", param);
                if (objReturn == "")
                {
                    result.Success = false;
                    result.Message = "";
                }
                StringReader sr = new StringReader(objReturn.ToString());
                XmlSerializer xml = new XmlSerializer(typeof(SyncReceiptDoc));
                SyncReceiptDoc sc = (SyncReceiptDoc)xml.Deserialize(sr);
                // Rows sit under DocList.Doc; each carries GID, RECEIPTTYPE, BSNO and two URL
                // fields, copied unchanged below.
                XmlDoc[] DocList = sc.DocList.Doc;
                List<DocSyncmb> listdoc = new List<DocSyncmb>();
                foreach (XmlDoc item in DocList)
                {
                    DocSyncmb mbdoc = new DocSyncmb();
                    mbdoc.GID = item.GID;
                    mbdoc.RECEIPTTYPE = item.RECEIPTTYPE;
                    mbdoc.BSNO = item.BSNO;
                    mbdoc.URL = item.URL;
                    mbdoc.Driect_URL = item.Driect_URL;

                    // Every document starts marked Delete so that the first SaveHead call below
                    // sends the whole list as deletions.
                    mbdoc.DbOperationType = DbOperationType.Delete;

                    listdoc.Add(mbdoc);
                }
                ModelObjectRepository rep = new ModelObjectRepository();
                #region 先删除
                // Delete pass over all received documents; its result is replaced by the add pass
                // that follows.
                result = rep.SaveHead(CalbeRo.TruckMng.Helper.ModelObjectConvert
                                     <DocSyncmb>.ToModelObjectList(listdoc));
                #endregion


                #region 再添加
                // The same object instances are switched to Add and the same list is converted and
                // saved again.
                foreach (DocSyncmb mbdoc in listdoc)
                {
                    mbdoc.DbOperationType = DbOperationType.Add;
                }
                result = rep.SaveHead(CalbeRo.TruckMng.Helper.ModelObjectConvert
                                     <DocSyncmb>.ToModelObjectList(listdoc));
                #endregion
            }
            catch (Exception ex)
            {
                result.Success = false;
                result.Message = ex.Message;
            }
            return result;
        }
        /// <summary>
        /// 货物
        /// </summary>
        /// <param name="ThisCompanyName"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public static DBResult GetCargo(string ThisCompanyName, string condition)
        {
            Hashtable ht = new Hashtable();
            ht.Add("COMPANYCODE", ThisCompanyName);
            DBResult result = new DBResult();
            result.Success = true;
            List<DocSyncmb> list = new List<DocSyncmb>();
            try
            {
                string URL = "http://203.0.113.10:54972/webservice/PrineTix.asmx";
                string[] param = new string[] { ThisCompanyName, condition };
                // Same call pattern as the other two methods, against ReceiveCargo_direct, with
                // the result parsed as a SyncCargo.
                object objReturn = InvokeWebService.WebServiceHelper.InvokeWebService(URL, "ReceiveCargo_direct", param);
                if (objReturn == "")
                {
                    result.Success = false;
                    result.Message = "";
                }
                StringReader sr = new StringReader(objReturn.ToString());
                XmlSerializer xml = new XmlSerializer(typeof(SyncCargo));
                SyncCargo sc = (SyncCargo)xml.Deserialize(sr);
                XmlCargo[] CargoList = sc.SyncCargoList.Cargo;
                List<CargoSyncmb> listCargo = new List<CargoSyncmb>();
                // Each cargo row is mapped and saved on its own inside this loop, so rows saved
                // before a failing row stay saved when the exception leaves the loop.
                foreach (XmlCargo item in CargoList)
                {
                    CargoSyncmb mbcargo = new CargoSyncmb();
                    mbcargo.GID = item.GID;
                    mbcargo.ContractNo = item.ContractNo;
                    mbcargo.cargoinfo_id = item.cargoinfo_id;
                    mbcargo.cargociq_id = item.cargociq_id;
                    mbcargo.Name = item.Name;
                    mbcargo.Ename = item.Ename;
                    mbcargo.UNIT = item.UNIT;
                    mbcargo.U_PRICE = item.U_PRICE;
                    mbcargo.U_weight = item.U_weight;
                    mbcargo.weight = item.weight;
                    mbcargo.m_weight = item.m_weight;
                    mbcargo.price = item.price;
                    mbcargo.price_limit = item.price_limit;
                    mbcargo.Amount = item.Amount;
                    mbcargo.pay_Amount = item.pay_Amount;
                    mbcargo.tax_Amount = item.tax_Amount;
                    // Only an exact empty string is replaced with "0"; a null or any other text
                    // passes through unchanged, e.g. "" becomes "0" while "12" stays "12". The
                    // same rule applies to the other defaulted fields below.
                    if (item.BoxCount == "") mbcargo.BoxCount = "0"; else mbcargo.BoxCount = item.BoxCount;
                    if (item.BoxWeight == "") mbcargo.BoxWeight = "0"; else mbcargo.BoxWeight = item.BoxWeight;
                    mbcargo.Exporter = item.Exporter;
                    mbcargo.FactoryNo = item.FactoryNo;
                    mbcargo.Productiondate = item.Productiondate;
                    mbcargo.currid = item.currid;
                    mbcargo.prepayments = item.prepayments;
                    mbcargo.balance = item.balance;
                    mbcargo.paypart = item.paypart;
                    mbcargo.baolv = item.baolv;
                    mbcargo.tariff = item.tariff;
                    mbcargo.tax = item.tax;
                    mbcargo.tax_zz = item.tax_zz;
                    mbcargo.tax_1 = item.tax_1;
                    mbcargo.tax_zz_1 = item.tax_zz_1;
                    mbcargo.tax_2 = item.tax_1;
                    mbcargo.tax_zz_2 = item.tax_zz_1;
                    mbcargo.Declarenumber = item.Declarenumber;
                    mbcargo.Exchangerate = item.Exchangerate;
                    mbcargo.Exchangerate_Customs = item.Exchangerate_Customs;
                    mbcargo.PreProportion = item.PreProportion;
                    mbcargo.Amount_Writeoffs = item.Amount_Writeoffs;
                    mbcargo.sequence = item.sequence;
                    mbcargo.SBYS = item.SBYS;
                    mbcargo.BZTCHNO = item.BZTCHNO;
                    mbcargo.CargoType = item.CargoType;
                    mbcargo.KINDPKGS = item.KINDPKGS;
                    // Weight_Act, BoxCount_Act, AGENCRATE and MOREORLESS follow the same
                    // empty-to-"0" rule as BoxCount and BoxWeight.
                    if (item.Weight_Act == "") mbcargo.Weight_Act = "0"; else mbcargo.Weight_Act = item.Weight_Act;
                    if (item.BoxCount_Act == "") mbcargo.BoxCount_Act = "0"; else mbcargo.BoxCount_Act = item.BoxCount_Act;
                    mbcargo.ExpirationDate = item.ExpirationDate;
                    if (item.AGENCRATE == "") mbcargo.AGENCRATE = "0"; else mbcargo.AGENCRATE = item.AGENCRATE;
                    if (item.MOREORLESS == "") mbcargo.MOREORLESS = "0"; else mbcargo.MOREORLESS = item.MOREORLESS;
                    mbcargo.Remark = item.Remark;
                    mbcargo.SPECIFICATIONS = item.SPECIFICATIONS;

                    // A fresh one-element list is built per row, so each cargo is sent in its own
                    // SaveHead call; with an empty CargoList no save runs and result stays
                    // successful.
                    listCargo = new List<CargoSyncmb>();
                    listCargo.Add(mbcargo);
                    ModelObjectRepository rep = new ModelObjectRepository();
                    foreach (CargoSyncmb mb in listCargo)
                    {

                        // One database query per row decides the operation: a GID already present
                        // in import_CARGO_public makes the row an Update, otherwise an Add.
                        if (Exist_Cargo(mb.GID))
                        {
                            mb.DbOperationType = DbOperationType.Update;
                        }
                        else
                        {
                            mb.DbOperationType = DbOperationType.Add;
                        }
                    }


                    // result is overwritten on every iteration, so after the loop it reflects only
                    // the last cargo row saved.
                    result = rep.SaveHead(CalbeRo.TruckMng.Helper.ModelObjectConvert
                                   <CargoSyncmb>.ToModelObjectList(listCargo));
                }
         



            }
            catch (Exception ex)
            {
                result.Success = false;
                result.Message = ex.Message;
            }
            return result;
        }
        #endregion
        /// <summary>
        /// 判断合同是否已经存在
        /// </summary>
        /// <param name="ContractNo"></param>
        /// <returns></returns>
        private static bool Exist(string ContractNo)
        {
            // Reads ContractNo from import_main_public for the given contract; a null argument is
            // sent as an empty string.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" select ContractNo");
            strSql.Append(" from import_main_public where ContractNo = @ContractNo");

            DataSet ds = new DataSet();
            // CreateDatabase with no name uses the default database configured for the Enterprise
            // Library data block.
            Microsoft.Practices.EnterpriseLibrary.Data.Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(strSql.ToString());
            db.AddInParameter(cmd, "@ContractNo", DbType.String, ContractNo ?? string.Empty);
            string ContractNo_MIS = "";
            using (IDataReader dr = db.ExecuteReader(cmd))
            {
                // Keeps the value from the last row read; with no rows the variable stays empty.
                while (dr.Read())
                {
                    ContractNo_MIS = Convert.ToString(dr["ContractNo"]);
                }
                dr.Close();
            }
            // Existence means a non-empty value was read; a matching row whose ContractNo is
            // DBNull converts to "" and so counts as not existing.
            if (ContractNo_MIS == "")
            {
                return false;
            }
            else
                return true;

        }

        /// <summary>
        /// 判断货物是否已经存在
        /// </summary>
        /// <param name="GID"></param>
        /// <returns></returns>
        private static bool Exist_Cargo(string GID)
        {
            // Same lookup pattern as Exist, against import_CARGO_public by GID; GetCargo uses it
            // to choose between Update and Add.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" select GID");
            strSql.Append(" from import_CARGO_public where GID = @GID ");

            DataSet ds = new DataSet();
            Microsoft.Practices.EnterpriseLibrary.Data.Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(strSql.ToString());
            db.AddInParameter(cmd, "@GID", DbType.String, GID ?? string.Empty);
            string GID_MIS = "";
            using (IDataReader dr = db.ExecuteReader(cmd))
            {
                while (dr.Read())
                {
                    GID_MIS = Convert.ToString(dr["GID"]);
                }
                dr.Close();
            }
            // true only when a non-empty GID came back, so a null or unmatched GID gives false and
            // GetCargo adds the row.
            if (GID_MIS == "")
            {
                return false;
            }
            else
                return true;

        }

        /// <summary>
        /// 合同号
        /// </summary>
        public static string ContractNo
        {
            // Reads and writes the static field, so a value set here is seen by all code using
            // this class until it is set again.
            get { return XXHDAL.contractNo; }
            set { XXHDAL.contractNo = value; }
        }

        /// <summary>
        /// 批量设置价格
        /// </summary>
        /// <param name="Price_1"></param>
        /// <param name="Price_2"></param>
        /// <param name="Price_3"></param>
        /// <param name="GIdSql"></param>
        /// <returns></returns>
        public static DBResult SetPrice(string Price_1, string Price_2, string Price_3, string Pay_Amount_2, string GIdSql)
        {
            DBResult result = new DBResult();
            #region 更新数据
            using (SqlTransaction trans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    string strSql = "";
                    
                    if (Price_1 != "")
                    {
                        if (Convert.ToDouble(Price_1) >= 0)
                        {
                            strSql = "update tmswl_HH_ZY set Price_1=" + Price_1;
                            // Amount_1 depends on BillingType: 0 gives Tons*distance*price and 1
                            // gives distance*price; with no ELSE, any other BillingType sets it to
                            // NULL. Example: Price_1=2, Tons=10, distance=50 gives 1000 for type 0
                            // and 100 for type 1.
                            strSql += ",Amount_1=(case BillingType when 0 then Tons*distance*" + Price_1 + " when 1 then distance*" + Price_1 + " end )";
                        }
                    }
                    if (Price_2 != "")
                    {
                        if (Convert.ToDouble(Price_2) >= 0)
                        {
                            // With no Price_1 clause the statement starts here, and Pay_Amount_2
                            // is derived from Price_2 by the same BillingType rule used for
                            // Amount_1.
                            if (strSql == "")
                            { 
                                strSql = "update tmswl_HH_ZY set Price_2=" + Price_2 + ",Pay_Amount_2=(case BillingType when 0 then Tons*distance*" + Price_2 + " when 1 then distance*" + Price_2 + " end )";
                            }                           
                            else if(Pay_Amount_2=="")
                            {
                                // Appended after Price_1 with no explicit Pay_Amount_2, so
                                // Pay_Amount_2 is still derived from Price_2.
                                strSql += ", Price_2=" + Price_2 + ",Pay_Amount_2=(case BillingType when 0 then Tons*distance*" + Price_2 + " when 1 then distance*" + Price_2 + " end )";
                            }
                            else
                            {
                                // An explicit Pay_Amount_2 was supplied, so only Price_2 is
                                // appended here and the explicit amount is added by the block
                                // below.
                                strSql += ", Price_2=" + Price_2 ;
                            }
                        }
                    }
                    // An explicit Pay_Amount_2 is written as the given figure rather than derived
                    // from distance or tonnage.
                    if (Pay_Amount_2 != "")
                    {
                        if (Convert.ToDouble(Pay_Amount_2) >= 0)
                        {
                            if (strSql == "")
                            {
                                strSql = "update tmswl_HH_ZY set Pay_Amount_2=" + Pay_Amount_2;
                            }
                            else
                            {
                                strSql += ", Pay_Amount_2=" + Pay_Amount_2;
                            }
                        }
                    }
                    // GIdSql is appended verbatim as the whole WHERE condition, so the caller must
                    // pass a complete SQL predicate that selects the rows to change.
                    strSql += " where " + GIdSql;
                    SqlHelper.ExecuteNonQuery(trans, CommandType.Text, strSql);
                    trans.Commit();
                    result.Success = true;
                    result.Message = ("保存成功");
                }
                catch (Exception ex)
                {
                    result.Success = false;
                    result.Message = ("保存出现错误，请重试或联系系统管理员");

                    // The exception propagates, so the failure message set above never reaches a
                    // caller and the fee recalculation block below does not run.
                    throw ex;
                }
                finally
                {
                    // Runs on both success and failure so that the helper's connection is closed
                    // before the second transaction opens.
                    SqlHelper.CloseConnection();
                }
            }
            //更新计算费用
            using (SqlTransaction trans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    // Runs only after the first transaction has committed, so both updates read
                    // the Pay_Amount_2 values just written.
                    string strSql = "";
                    //司机计算费用
                    strSql = " update tmswl_HH_ZY set tax=Pay_Amount_2*0.045,Amount_2=Pay_Amount_2-Pay_Amount_2*0.045 ";
                    strSql += " where TruckNo in(select truckno from tmswltruck where property=2) and " + GIdSql;
                    //公司员工
                    strSql += " update tmswl_HH_ZY set tax=0,Amount_2=Pay_Amount_2 ";
                    strSql += " where TruckNo in(select truckno from tmswltruck where property in(0,1)) and " + GIdSql;

                    // Both UPDATE statements go in one command inside one transaction, so either
                    // both take effect or neither does.
                    SqlHelper.ExecuteNonQuery(trans, CommandType.Text, strSql);
                    trans.Commit();
                    result.Success = true;
                    result.Message = ("保存成功");
                }
                catch (Exception ex)
                {
                    result.Success = false;
                    result.Message = ("保存出现错误，请重试或联系系统管理员");

                    throw ex;
                }
                finally
                {
                    SqlHelper.CloseConnection();
                }
            }
            #endregion
            // Reached only when both transactions have committed, so the returned result always
            // carries Success true and the success message.
            return result;
        }



    }
}
