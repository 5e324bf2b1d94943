/*
 * Reads ledger settings, account items and client account codes, and writes vouchers. The read
 * methods build a SELECT, run it through the Enterprise Library Database object and copy the
 * columns of the last row returned into a new model. InsertVoucher and InsertVoucher_NC write the
 * item rows, then the header row, then flag the source rows with the voucher number, all inside
 * one SqlHelper transaction. getVOUNO works out the next four-digit voucher number for a year and
 * month from the numbers already stored. SetFEEACCDATE and SetAllACCDATE stamp a year-month
 * ACCDATE onto rows chosen by a caller-supplied filter.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using System.Collections.Generic;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Data;
using HcUtility.Comm;
using CalbeRo.EntityDA;
using CalbeRo.Areas.Import.Models.CwDesign;
using CalbeRo.Areas.Import.Models.CWAccitems;
using WebSqlHelper;

namespace CalbeRo.Areas.Import.DAL.CwVouchersDAL
{
    /// <summary>
    /// 数据访问类:CwDesign 总账设置表
    /// </summary>
    public class CwVouchersDAL
    {
        /// <summary>
        /// 获取树的设置
        /// </summary>
        /// <returns>树的设置</returns>
        public static CwDesign GetCwDesign()
        {
            // Reads the single settings row of cw_design into a CwDesign. The SELECT lists some
            // columns that the loop below never copies, so those model properties keep their
            // defaults.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("Select GID,FSOFTCODE,TVW,CPVW,CRTW,BPVW,BRTW,ISTCOIIED,ISUAPGE,AMCODE,CANAME,SANAME,DANAME,PANAEM,AFFIXNO,ISATTNOTCVVGV ");
            strSql.Append(",ISATBGV,ISMGSC,ISVBM,ISCLIENTNAME,ISCOTCODE,ISCUSTNO,ISMBLNO,ISVESSEL,ISVOYNO,ISETD,ISRPCLIENTNAME,ISRPCOTCODE");
            strSql.Append(",ISRPMBLNO,ISRPCUSTNO,ISRPVESSEL,ISRPVOYNO,ISRPETD,AR,ARFC,AP,APFC,MBINCOME,MBSPENDING,TMFCI,TMSFC");
            strSql.Append(",AABWI,AMBS,AMFCI,AMSFC,OTHERR,OTHERP,EGOL,APMBSPENDING,ISAPMBSPENDING,APTMSFC,ISAPTMSFC,ISSETTLEMENTS,ISSETTLEMENTSOPEN");
            strSql.Append(",DR,CR,DRFC,CRFC");
            strSql.Append(" from cw_design ");
            Database db = DatabaseFactory.CreateDatabase();
            CwDesign objModel = new CwDesign();
            // The command text has no parameters; the statement is fixed and does not depend on
            // any input.
            using (IDataReader dataReader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                // Each row overwrites every property, so with several rows the last one read wins.
                // With no rows the caller gets a CwDesign whose properties all hold their default
                // values.
                while (dataReader.Read())
                {
                    objModel.GID = Convert.ToString(dataReader["GID"]);
                    // Convert.ToInt16 and Convert.ToBoolean throw on a DBNull value, so a NULL in
                    // FSOFTCODE, AMCODE, AFFIXNO or any flag column stops the read.
                    // Convert.ToString turns a NULL text column into an empty string.
                    objModel.FSOFTCODE = Convert.ToInt16(dataReader["FSOFTCODE"]);
                    objModel.TVW = Convert.ToString(dataReader["TVW"]);
                    objModel.CPVW = Convert.ToString(dataReader["CPVW"]);
                    objModel.CRTW = Convert.ToString(dataReader["CRTW"]);
                    objModel.BPVW = Convert.ToString(dataReader["BPVW"]);
                    objModel.BRTW = Convert.ToString(dataReader["BRTW"]);
                    objModel.ISTCOIIED = Convert.ToBoolean(dataReader["ISTCOIIED"]);
                    objModel.ISUAPGE = Convert.ToBoolean(dataReader["ISUAPGE"]);
                    objModel.AMCODE = Convert.ToInt16(dataReader["AMCODE"]);
                    objModel.CANAME = Convert.ToString(dataReader["CANAME"]);
                    objModel.SANAME = Convert.ToString(dataReader["SANAME"]);
                    objModel.DANAME = Convert.ToString(dataReader["DANAME"]);
                    objModel.PANAEM = Convert.ToString(dataReader["PANAEM"]);
                    objModel.AFFIXNO = Convert.ToInt16(dataReader["AFFIXNO"]);
                    objModel.ISATTNOTCVVGV = Convert.ToBoolean(dataReader["ISATTNOTCVVGV"]);
                    objModel.ISATBGV = Convert.ToBoolean(dataReader["ISATBGV"]);
                    objModel.ISCLIENTNAME = Convert.ToBoolean(dataReader["ISCLIENTNAME"]);
                    objModel.ISCOTCODE = Convert.ToBoolean(dataReader["ISCOTCODE"]);
                    objModel.ISCUSTNO = Convert.ToBoolean(dataReader["ISCUSTNO"]);
                    objModel.ISMBLNO = Convert.ToBoolean(dataReader["ISMBLNO"]);
                    objModel.ISVESSEL = Convert.ToBoolean(dataReader["ISVESSEL"]);
                    objModel.ISVOYNO = Convert.ToBoolean(dataReader["ISVOYNO"]);
                    objModel.ISETD = Convert.ToBoolean(dataReader["ISETD"]);
                    objModel.ISRPCLIENTNAME = Convert.ToBoolean(dataReader["ISRPCLIENTNAME"]);
                    objModel.ISRPCOTCODE = Convert.ToBoolean(dataReader["ISRPCOTCODE"]);
                    objModel.ISRPMBLNO = Convert.ToBoolean(dataReader["ISRPMBLNO"]);
                    objModel.ISRPCUSTNO = Convert.ToBoolean(dataReader["ISRPCUSTNO"]);
                    objModel.ISRPVESSEL = Convert.ToBoolean(dataReader["ISRPVESSEL"]);
                    objModel.ISRPVOYNO = Convert.ToBoolean(dataReader["ISRPVOYNO"]);
                    objModel.ISRPETD = Convert.ToBoolean(dataReader["ISRPETD"]);
                    objModel.ISAPMBSPENDING = Convert.ToBoolean(dataReader["ISAPMBSPENDING"]);
                    objModel.ISAPTMSFC = Convert.ToBoolean(dataReader["ISAPTMSFC"]);
                    objModel.ISSETTLEMENTS = Convert.ToBoolean(dataReader["ISSETTLEMENTS"]);
                    objModel.ISSETTLEMENTSOPEN = Convert.ToBoolean(dataReader["ISSETTLEMENTSOPEN"]);
                    objModel.AR = Convert.ToString(dataReader["AR"]);
                    objModel.ARFC = Convert.ToString(dataReader["ARFC"]);
                    objModel.AP = Convert.ToString(dataReader["AP"]);
                    objModel.APFC = Convert.ToString(dataReader["APFC"]);
                    objModel.MBINCOME = Convert.ToString(dataReader["MBINCOME"]);
                    objModel.MBSPENDING = Convert.ToString(dataReader["MBSPENDING"]);
                    objModel.TMFCI = Convert.ToString(dataReader["TMFCI"]);
                    objModel.AABWI = Convert.ToString(dataReader["AABWI"]);
                    objModel.AMBS = Convert.ToString(dataReader["AMBS"]);
                    objModel.AMFCI = Convert.ToString(dataReader["AMFCI"]);
                    objModel.AMSFC = Convert.ToString(dataReader["AMSFC"]);
                    objModel.OTHERR = Convert.ToString(dataReader["OTHERR"]);
                    objModel.OTHERP = Convert.ToString(dataReader["OTHERP"]);
                    objModel.EGOL = Convert.ToString(dataReader["EGOL"]);
                    objModel.APMBSPENDING = Convert.ToString(dataReader["APMBSPENDING"]);
                    objModel.APTMSFC = Convert.ToString(dataReader["APTMSFC"]);
                    objModel.DR = Convert.ToString(dataReader["DR"]);
                    objModel.DRFC = Convert.ToString(dataReader["DRFC"]);
                    objModel.CR = Convert.ToString(dataReader["CR"]);
                    objModel.CRFC = Convert.ToString(dataReader["CRFC"]);

                }
                dataReader.Close();
            }

            // The model is returned even when no row matched, so callers cannot tell an empty
            // table from a row of defaults.
            return objModel;
        }
        /// <summary>
        /// 获取树的会计科目
        /// </summary>
        /// <returns>会计科目</returns>
        public static CWAccitems GetCwAccitems(string accid)
        {
            // Looks up one account item in cw_accitems by its ACCID and copies the matching row
            // into a CWAccitems.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("Select GID,ACCID,ACCNAME,DC,DETAILED,ISFCY,ISDEPTACC,ISEMPLACC,ISCORPACC,ISITEMACC,REMARKS");
            strSql.Append(" from cw_accitems ");
            strSql.Append(" where ACCID=@ACCID");
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = db.GetSqlStringCommand(strSql.ToString());
            // A null accid is sent as an empty string, which matches only an item whose ACCID is
            // empty.
            db.AddInParameter(dbCommand, "@ACCID", DbType.String, accid ?? "");
            CWAccitems objModel = new CWAccitems();
            using (IDataReader dataReader = db.ExecuteReader(dbCommand))
            {
                // If several rows share the ACCID, the last one read wins. If none match, an
                // all-default CWAccitems is returned rather than null.
                while (dataReader.Read())
                {
                    objModel.GID = Convert.ToString(dataReader["GID"]);
                    objModel.ACCID = Convert.ToString(dataReader["ACCID"]);
                    objModel.ACCNAME = Convert.ToString(dataReader["ACCNAME"]);
                    objModel.DC = Convert.ToString(dataReader["DC"]);
                    // These flag columns go through Convert.ToBoolean, which throws when the
                    // column is NULL. REMARKS and the other text columns become an empty string
                    // instead.
                    objModel.DETAILED = Convert.ToBoolean(dataReader["DETAILED"]);
                    objModel.ISFCY = Convert.ToBoolean(dataReader["ISFCY"]);
                    objModel.ISDEPTACC = Convert.ToBoolean(dataReader["ISDEPTACC"]);
                    objModel.ISEMPLACC = Convert.ToBoolean(dataReader["ISEMPLACC"]);
                    objModel.ISCORPACC = Convert.ToBoolean(dataReader["ISCORPACC"]);
                    objModel.ISITEMACC = Convert.ToBoolean(dataReader["ISITEMACC"]);
                    objModel.REMARKS = Convert.ToString(dataReader["REMARKS"]);
                }
                dataReader.Close();
            }

            return objModel;
        }
        /// <summary>
        /// 获取客户会计科目编号
        /// </summary>
        /// <returns>客户会计科目编号</returns>
        public static CustAccid GetCustAccID(string CustName)
        {
            // Returns a client's FARCODE and FAPCODE from info_client, found by matching SHORTNAME
            // exactly.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("Select FARCODE,FAPCODE ");
            strSql.Append(" from info_client ");
            strSql.Append(" where SHORTNAME=@SHORTNAME");
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = db.GetSqlStringCommand(strSql.ToString());
            // A null name is sent as an empty string, so the query still runs and normally returns
            // no row.
            db.AddInParameter(dbCommand, "@SHORTNAME", DbType.String, CustName ?? "");
            CustAccid objModel = new CustAccid();
            using (IDataReader dataReader = db.ExecuteReader(dbCommand))
            {
                // When several clients share the short name, the codes of the last row read are
                // kept. When none match, both codes stay at the CustAccid defaults.
                while (dataReader.Read())
                {
                    objModel.FARCODE = Convert.ToString(dataReader["FARCODE"]);
                    objModel.FAPCODE = Convert.ToString(dataReader["FAPCODE"]);
                }
                dataReader.Close();
            }

            return objModel;
        }
        /// <summary>
        /// 获取客公司客户会计科目编号
        /// </summary>
        /// <returns>客户会计科目编号</returns>
        public static CustAccid GetCustAccID(string CustName, string CompanyID)
        {
            // This overload returns the same two codes, but only for a client that also has an
            // info_client_company row for the given company.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" select icc.customergid,ic.shortname customername,icc.companyid,c.name companyname  ");
            strSql.Append(" ,icc.relationshipname ,icc.fieldname,icc.value,icc.value1,icc.value2,icc.numvalue,icc.inserted  ");
            strSql.Append(" ,ic.FARCODE,ic.FAPCODE  ");
            strSql.Append(" from info_client_company icc  ");
            strSql.Append(" left join info_client ic on ic.gid=icc.customerGID  ");
            strSql.Append(" left join [company] c on c.gid=icc.companyid ");
            // Filtering on ic.SHORTNAME drops every row whose left join to info_client found
            // nothing, so only linked clients match. The other selected columns are fetched but
            // never read.
            strSql.Append(" where ic.SHORTNAME=@SHORTNAME and icc.companyid=@COMPANYID");
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = db.GetSqlStringCommand(strSql.ToString());
            db.AddInParameter(dbCommand, "@SHORTNAME", DbType.String, CustName ?? "");
            db.AddInParameter(dbCommand, "@COMPANYID", DbType.String, CompanyID ?? "");
            CustAccid objModel = new CustAccid();
            using (IDataReader dataReader = db.ExecuteReader(dbCommand))
            {
                // There is one row per matching info_client_company entry. Every row carries
                // FARCODE and FAPCODE from info_client, and the last row read wins.
                while (dataReader.Read())
                {
                    objModel.FARCODE = Convert.ToString(dataReader["FARCODE"]);
                    objModel.FAPCODE = Convert.ToString(dataReader["FAPCODE"]);
                }
                dataReader.Close();
            }

            return objModel;
        }
        /// <summary>
        /// 保存凭证
        /// </summary>
        /// <returns></returns>
        public static DBResult InsertVoucher(CalbeRo.Areas.Import.Models.CwVouchers.CwVouchers CwVouchersEntity
            , List<CalbeRo.Areas.Import.Models.CwVouitems.CwVouitems> CwVouitemsEntities, String strTable, String strVOUALLNO, String strSel, String strUserID)
        {
            // Writes one voucher in three steps: an insert into cw_vouitems per item, one insert
            // into cw_vouchers, then an update marking the source rows in strTable as vouchered
            // with strVOUALLNO. All three steps share one transaction.
            DBResult dbRet = new DBResult();

            // All statements below run on this transaction. If Commit is never reached, disposing
            // the SqlTransaction at the end of the using block rolls back every insert and the
            // update together.
            using (SqlTransaction sqlTransaction = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    //明细
                    StringBuilder strSqlitem = new StringBuilder();
                    strSqlitem.Append("insert into cw_vouitems(");
                    strSqlitem.Append("GID,AMTDR,AMTCR,ISFCY,FCYNO,FCYEXRATE,FCYDR,FCYCR,QTYUNIT,QTYDR,QTYCR,ORDNO,EXPLAN,ISDEPTACC,ISEMPLACC,ISCORPACC,ISITEMACC,DEPTID,EMPLID,CORPID,PITEMID,ITEMID,ITEMNO,FIELD10,FIELD9,FIELD8,FIELD7,FIELD6,FIELD5,FIELD4,FIELD3,FIELD2,FIELD1,ACCID,ISSYS,FSETTLCODE,FSETTLENO,MODIFIEDUSER,MODIFIEDTIME,PACCID,ACCNAME,PROPERTY,GRADE,DC,CUSTOMERNAME,SALE,BLNO");
                    strSqlitem.Append(") values (");
                    // GID and MODIFIEDTIME are filled in by the server through newid() and
                    // getdate(), so each item row gets a fresh key and the server clock. No value
                    // for them is taken from the model.
                    strSqlitem.Append("newid(),@AMTDR,@AMTCR,@ISFCY,@FCYNO,@FCYEXRATE,@FCYDR,@FCYCR,@QTYUNIT,@QTYDR,@QTYCR,@ORDNO,@EXPLAN,@ISDEPTACC,@ISEMPLACC,@ISCORPACC,@ISITEMACC,@DEPTID,@EMPLID,@CORPID,@PITEMID,@ITEMID,@ITEMNO,@FIELD10,@FIELD9,@FIELD8,@FIELD7,@FIELD6,@FIELD5,@FIELD4,@FIELD3,@FIELD2,@FIELD1,@ACCID,@ISSYS,@FSETTLCODE,@FSETTLENO,@MODIFIEDUSER,getdate(),@PACCID,@ACCNAME,@PROPERTY,@GRADE,@DC,@CUSTOMERNAME,@SALE,@BLNO");
                    strSqlitem.Append(") ");
                    // The position of each parameter in this array must match the index used in
                    // the assignments inside the loop. For example, index 11 is @EXPLAN and index
                    // 44 is @BLNO, so adding or reordering an entry means renumbering every later
                    // assignment.
                    SqlParameter[] parasitem = { 
					new SqlParameter("@AMTDR",SqlDbType.Decimal,9),
					new SqlParameter("@AMTCR",SqlDbType.Decimal,9),
					new SqlParameter("@ISFCY",SqlDbType.Bit,1),
					new SqlParameter("@FCYNO",SqlDbType.VarChar,8),
					new SqlParameter("@FCYEXRATE",SqlDbType.Decimal,9),
					new SqlParameter("@FCYDR",SqlDbType.Decimal,9),
					new SqlParameter("@FCYCR",SqlDbType.Decimal,9),
					new SqlParameter("@QTYUNIT",SqlDbType.VarChar,10),
					new SqlParameter("@QTYDR",SqlDbType.Decimal,9),
					new SqlParameter("@QTYCR",SqlDbType.Decimal,9),
					new SqlParameter("@ORDNO",SqlDbType.VarChar,36),
					new SqlParameter("@EXPLAN",SqlDbType.VarChar,600),
					new SqlParameter("@ISDEPTACC",SqlDbType.Bit,1),
					new SqlParameter("@ISEMPLACC",SqlDbType.Bit,1),
					new SqlParameter("@ISCORPACC",SqlDbType.Bit,1),
					new SqlParameter("@ISITEMACC",SqlDbType.Bit,1),
					new SqlParameter("@DEPTID",SqlDbType.VarChar,18),
					new SqlParameter("@EMPLID",SqlDbType.VarChar,18),
					new SqlParameter("@CORPID",SqlDbType.VarChar,18),
					new SqlParameter("@PITEMID",SqlDbType.Int,4),
					new SqlParameter("@ITEMID",SqlDbType.VarChar,50),
					new SqlParameter("@ITEMNO",SqlDbType.Int,4), 
					new SqlParameter("@FIELD10",SqlDbType.VarChar,50), 
					new SqlParameter("@FIELD9",SqlDbType.VarChar,50), 
					new SqlParameter("@FIELD8",SqlDbType.VarChar,50), 
					new SqlParameter("@FIELD7",SqlDbType.VarChar,50), 
					new SqlParameter("@FIELD6",SqlDbType.VarChar,50), 
					new SqlParameter("@FIELD5",SqlDbType.VarChar,50), 
					new SqlParameter("@FIELD4",SqlDbType.VarChar,50), 
					new SqlParameter("@FIELD3",SqlDbType.VarChar,50), 
					new SqlParameter("@FIELD2",SqlDbType.VarChar,50), 
					new SqlParameter("@FIELD1",SqlDbType.VarChar,50), 
					new SqlParameter("@ACCID",SqlDbType.VarChar,16),
					new SqlParameter("@ISSYS",SqlDbType.Bit,1),
					new SqlParameter("@FSETTLCODE",SqlDbType.VarChar,20),
					new SqlParameter("@FSETTLENO",SqlDbType.VarChar,20),
					new SqlParameter("@MODIFIEDUSER",SqlDbType.VarChar,36),
					new SqlParameter("@PACCID",SqlDbType.VarChar,16),
					new SqlParameter("@ACCNAME",SqlDbType.VarChar,60),
					new SqlParameter("@PROPERTY",SqlDbType.Int,4),
					new SqlParameter("@GRADE",SqlDbType.Int,4),
					new SqlParameter("@DC",SqlDbType.VarChar,1),
					new SqlParameter("@CUSTOMERNAME",SqlDbType.VarChar,20),
					new SqlParameter("@SALE",SqlDbType.VarChar,10),
					new SqlParameter("@BLNO",SqlDbType.VarChar,100)
					};
                    // One parameter array is reused for every item, and each pass overwrites all
                    // 45 values before executing. An empty list inserts no items, but the header
                    // and the update still run.
                    foreach (CalbeRo.Areas.Import.Models.CwVouitems.CwVouitems itemModel in CwVouitemsEntities)
                    {
                        parasitem[0].Value = itemModel.AMTDR;
                        parasitem[1].Value = itemModel.AMTCR;
                        parasitem[2].Value = itemModel.ISFCY;
                        parasitem[3].Value = itemModel.FCYNO;
                        parasitem[4].Value = itemModel.FCYEXRATE;
                        parasitem[5].Value = itemModel.FCYDR;
                        parasitem[6].Value = itemModel.FCYCR;
                        parasitem[7].Value = itemModel.QTYUNIT;
                        parasitem[8].Value = itemModel.QTYDR;
                        parasitem[9].Value = itemModel.QTYCR;
                        parasitem[10].Value = itemModel.ORDNO;
                        parasitem[11].Value = itemModel.EXPLAN;
                        parasitem[12].Value = itemModel.ISDEPTACC;
                        parasitem[13].Value = itemModel.ISEMPLACC;
                        parasitem[14].Value = itemModel.ISCORPACC;
                        parasitem[15].Value = itemModel.ISITEMACC;
                        parasitem[16].Value = itemModel.DEPTID;
                        parasitem[17].Value = itemModel.EMPLID;
                        parasitem[18].Value = itemModel.CORPID;
                        parasitem[19].Value = itemModel.PITEMID;
                        parasitem[20].Value = itemModel.ITEMID;
                        parasitem[21].Value = itemModel.ITEMNO;
                        parasitem[22].Value = itemModel.FIELD10;
                        parasitem[23].Value = itemModel.FIELD9;
                        parasitem[24].Value = itemModel.FIELD8;
                        parasitem[25].Value = itemModel.FIELD7;
                        parasitem[26].Value = itemModel.FIELD6;
                        parasitem[27].Value = itemModel.FIELD5;
                        parasitem[28].Value = itemModel.FIELD4;
                        parasitem[29].Value = itemModel.FIELD3;
                        parasitem[30].Value = itemModel.FIELD2;
                        parasitem[31].Value = itemModel.FIELD1;
                        parasitem[32].Value = itemModel.ACCID;
                        parasitem[33].Value = itemModel.ISSYS;
                        parasitem[34].Value = itemModel.FSETTLCODE;
                        parasitem[35].Value = itemModel.FSETTLENO;
                        parasitem[36].Value = itemModel.MODIFIEDUSER;
                        parasitem[37].Value = itemModel.PACCID;
                        parasitem[38].Value = itemModel.ACCNAME;
                        parasitem[39].Value = itemModel.PROPERTY;
                        parasitem[40].Value = itemModel.GRADE;
                        parasitem[41].Value = itemModel.DC;
                        parasitem[42].Value = itemModel.CUSTOMERNAME;
                        parasitem[43].Value = itemModel.SALE;
                        parasitem[44].Value = itemModel.BLNO;
                        // Each item insert runs inside the same transaction. A failure on any item
                        // throws, skips the header insert and the update, and leads to the
                        // rollback.
                        SqlHelper.ExecuteNonQuery(sqlTransaction, CommandType.Text, strSqlitem.ToString(), parasitem);
                    }
                    //主表
                    StringBuilder strSql = new StringBuilder();
                    // The header SQL carries the placeholders {0} and {1}. They are filled further
                    // down with either the VOUDATE column and its value, or nothing at all.
                    strSql.Append("insert into cw_vouchers(");
                    strSql.Append("ORDNO,FCY,QTY,VOUPROP,PREPARED,CHECKED,ENTERED,ERRMSG,ISDELETE,VOUNO,VKNO,{0}ACCYEAR,ACCMONTH,ATTACHS,AMTDR,AMTCR,VOUALLNO");
                    strSql.Append(") values (");
                    strSql.Append("@ORDNO,@FCY,@QTY,@VOUPROP,@PREPARED,@CHECKED,@ENTERED,@ERRMSG,@ISDELETE,@VOUNO,@VKNO,{1}@ACCYEAR,@ACCMONTH,@ATTACHS,@AMTDR,@AMTCR,@VOUALLNO");
                    strSql.Append(") ");
                    SqlParameter[] paras = { 
					new SqlParameter("@ORDNO",SqlDbType.VarChar,36),
					new SqlParameter("@FCY",SqlDbType.VarChar,1),
					new SqlParameter("@QTY",SqlDbType.VarChar,1),
					new SqlParameter("@VOUPROP",SqlDbType.VarChar,1),
					new SqlParameter("@PREPARED",SqlDbType.VarChar,30),
					new SqlParameter("@CHECKED",SqlDbType.VarChar,30),
					new SqlParameter("@ENTERED",SqlDbType.VarChar,30),
					new SqlParameter("@ERRMSG",SqlDbType.VarChar,6),
					new SqlParameter("@ISDELETE",SqlDbType.Bit,1),
					new SqlParameter("@VOUNO",SqlDbType.VarChar,16), 
					new SqlParameter("@VKNO",SqlDbType.VarChar,8), 
					new SqlParameter("@ACCYEAR",SqlDbType.VarChar,4),
					new SqlParameter("@ACCMONTH",SqlDbType.VarChar,2),
					new SqlParameter("@ATTACHS",SqlDbType.Int,4),
					new SqlParameter("@AMTDR",SqlDbType.Decimal,9),
					new SqlParameter("@AMTCR",SqlDbType.Decimal,9),
					new SqlParameter("@VOUALLNO",SqlDbType.VarChar,16)};
                    // Values are assigned by array index in the same order as the parameters
                    // declared above. For example, paras[16] is @VOUALLNO.
                    paras[0].Value = CwVouchersEntity.ORDNO;
                    paras[1].Value = CwVouchersEntity.FCY;
                    paras[2].Value = CwVouchersEntity.QTY;
                    paras[3].Value = CwVouchersEntity.VOUPROP;
                    paras[4].Value = CwVouchersEntity.PREPARED;
                    paras[5].Value = CwVouchersEntity.CHECKED;
                    paras[6].Value = CwVouchersEntity.ENTERED;
                    paras[7].Value = CwVouchersEntity.ERRMSG;
                    paras[8].Value = CwVouchersEntity.ISDELETE;
                    paras[9].Value = CwVouchersEntity.VOUNO;
                    paras[10].Value = CwVouchersEntity.VKNO;
                    paras[11].Value = CwVouchersEntity.ACCYEAR;
                    paras[12].Value = CwVouchersEntity.ACCMONTH;
                    paras[13].Value = CwVouchersEntity.ATTACHS;
                    paras[14].Value = CwVouchersEntity.AMTDR;
                    paras[15].Value = CwVouchersEntity.AMTCR;
                    paras[16].Value = CwVouchersEntity.VOUALLNO;
                    // When the text form of VOUDATE contains "0001", as an unset DateTime does,
                    // the date is left out. Otherwise its ToString text is wrapped in single
                    // quotes with a trailing comma and placed directly in the SQL instead of being
                    // passed as a parameter.
                    String strVOUDATEDATA = CwVouchersEntity.VOUDATE.ToString().IndexOf("0001") > -1 ? "" : "'" + CwVouchersEntity.VOUDATE.ToString() + "',";
                    // The column name is added only when a date value was produced, so the column
                    // list and the value list always stay the same length.
                    String strVOUDATE = strVOUDATEDATA.Equals("") ? "" : "VOUDATE,";
              
                    // An example: with a date, {0} becomes "VOUDATE," and {1} becomes the quoted
                    // date followed by a comma, so both land just before ACCYEAR. Without a date,
                    // both placeholders become empty and the server's default for VOUDATE applies.
                    String strSqlSet = string.Format(strSql.ToString(),strVOUDATE,strVOUDATEDATA);
                    SqlHelper.ExecuteNonQuery(sqlTransaction, CommandType.Text, strSqlSet, paras);
                
                    //销账UPDATE
                    string strSqlUpdate = "update " + strTable + " set ISVOU=1,VOUCHERNO=@VOUCHERNO where 1=1 " + strSel;
                    // The update text built just above appends strTable and strSel as raw SQL
                    // after "where 1=1 ". strSel must therefore be empty or start with a connector
                    // such as " and ...". An empty strSel flags every row of the table. A null
                    // strVOUALLNO is stored as an empty VOUCHERNO.
                    SqlParameter[] parasUpdate = { new SqlParameter("@VOUCHERNO", (object)strVOUALLNO ?? "") };
                    // The update runs after both inserts. Rows in strTable are only marked with
                    // ISVOU=1 inside the same transaction that wrote the voucher.
                    SqlHelper.ExecuteNonQuery(sqlTransaction, CommandType.Text, strSqlUpdate, parasUpdate);

                    // Commit is reached only after every item insert, the header insert and the
                    // update have succeeded. The success result is built after it.
                    sqlTransaction.Commit();
                    dbRet.Success = true;
                    dbRet.Message = "保存成功";
                }
                catch (Exception ex)
                {
                    // The failure message is set, but the exception is then rethrown. A caller
                    // therefore receives the exception, not this DBResult, and the uncommitted
                    // work is rolled back when the transaction is disposed.
                    dbRet.Success = false;
                    dbRet.Message = "保存出现错误，请重试或联系系统管理员";
                    throw ex;
                }
                finally
                {
                    // CloseConnection runs on both the commit path and the exception path, before
                    // the using block disposes the transaction.
                    SqlHelper.CloseConnection();

                }
            }
            // This line is reached only after a successful commit, so the returned DBResult always
            // reports success.
            return dbRet;
        }
        /// <summary>
        /// 保存凭证
        /// </summary>
        /// <returns></returns>
        public static DBResult InsertVoucher_NC(CalbeRo.Areas.Import.Models.CwVouchers.CwVouchers CwVouchersEntity
           , List<CalbeRo.Areas.Import.Models.CwVouitems.CwVouitems> CwVouitemsEntities, String strTable, String strVOUALLNO, String strSel, String strUserID)
        {
            // Runs the same three steps as InsertVoucher with the same SQL. The differences are in
            // parameter sizes: @EXPLAN is declared as VarChar 60 instead of 600, and @BLNO as
            // VarChar 30 instead of 100.
            DBResult dbRet = new DBResult();

            using (SqlTransaction sqlTransaction = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    //明细
                    StringBuilder strSqlitem = new StringBuilder();
                    strSqlitem.Append("insert into cw_vouitems(");
                    strSqlitem.Append("GID,AMTDR,AMTCR,ISFCY,FCYNO,FCYEXRATE,FCYDR,FCYCR,QTYUNIT,QTYDR,QTYCR,ORDNO,EXPLAN,ISDEPTACC,ISEMPLACC,ISCORPACC,ISITEMACC,DEPTID,EMPLID,CORPID,PITEMID,ITEMID,ITEMNO,FIELD10,FIELD9,FIELD8,FIELD7,FIELD6,FIELD5,FIELD4,FIELD3,FIELD2,FIELD1,ACCID,ISSYS,FSETTLCODE,FSETTLENO,MODIFIEDUSER,MODIFIEDTIME,PACCID,ACCNAME,PROPERTY,GRADE,DC,CUSTOMERNAME,SALE,BLNO");
                    strSqlitem.Append(") values (");
                    strSqlitem.Append("newid(),@AMTDR,@AMTCR,@ISFCY,@FCYNO,@FCYEXRATE,@FCYDR,@FCYCR,@QTYUNIT,@QTYDR,@QTYCR,@ORDNO,@EXPLAN,@ISDEPTACC,@ISEMPLACC,@ISCORPACC,@ISITEMACC,@DEPTID,@EMPLID,@CORPID,@PITEMID,@ITEMID,@ITEMNO,@FIELD10,@FIELD9,@FIELD8,@FIELD7,@FIELD6,@FIELD5,@FIELD4,@FIELD3,@FIELD2,@FIELD1,@ACCID,@ISSYS,@FSETTLCODE,@FSETTLENO,@MODIFIEDUSER,getdate(),@PACCID,@ACCNAME,@PROPERTY,@GRADE,@DC,@CUSTOMERNAME,@SALE,@BLNO");
                    strSqlitem.Append(") ");
                    // With a Size set on a VarChar input parameter, only that many characters are
                    // sent. An EXPLAN of 100 characters reaches cw_vouitems as its first 60 here,
                    // while InsertVoucher would send all 100.
                    SqlParameter[] parasitem = { 
					new SqlParameter("@AMTDR",SqlDbType.Decimal,9),
					new SqlParameter("@AMTCR",SqlDbType.Decimal,9),
					new SqlParameter("@ISFCY",SqlDbType.Bit,1),
					new SqlParameter("@FCYNO",SqlDbType.VarChar,8),
					new SqlParameter("@FCYEXRATE",SqlDbType.Decimal,9),
					new SqlParameter("@FCYDR",SqlDbType.Decimal,9),
					new SqlParameter("@FCYCR",SqlDbType.Decimal,9),
					new SqlParameter("@QTYUNIT",SqlDbType.VarChar,10),
					new SqlParameter("@QTYDR",SqlDbType.Decimal,9),
					new SqlParameter("@QTYCR",SqlDbType.Decimal,9),
					new SqlParameter("@ORDNO",SqlDbType.VarChar,36),
					new SqlParameter("@EXPLAN",SqlDbType.VarChar,60),
					new SqlParameter("@ISDEPTACC",SqlDbType.Bit,1),
					new SqlParameter("@ISEMPLACC",SqlDbType.Bit,1),
					new SqlParameter("@ISCORPACC",SqlDbType.Bit,1),
					new SqlParameter("@ISITEMACC",SqlDbType.Bit,1),
					new SqlParameter("@DEPTID",SqlDbType.VarChar,18),
					new SqlParameter("@EMPLID",SqlDbType.VarChar,18),
					new SqlParameter("@CORPID",SqlDbType.VarChar,18),
					new SqlParameter("@PITEMID",SqlDbType.Int,4),
					new SqlParameter("@ITEMID",SqlDbType.VarChar,50),
					new SqlParameter("@ITEMNO",SqlDbType.Int,4), 
					new SqlParameter("@FIELD10",SqlDbType.VarChar,50), 
					new SqlParameter("@FIELD9",SqlDbType.VarChar,50), 
					new SqlParameter("@FIELD8",SqlDbType.VarChar,50), 
					new SqlParameter("@FIELD7",SqlDbType.VarChar,50), 
					new SqlParameter("@FIELD6",SqlDbType.VarChar,50), 
					new SqlParameter("@FIELD5",SqlDbType.VarChar,50), 
					new SqlParameter("@FIELD4",SqlDbType.VarChar,50), 
					new SqlParameter("@FIELD3",SqlDbType.VarChar,50), 
					new SqlParameter("@FIELD2",SqlDbType.VarChar,50), 
					new SqlParameter("@FIELD1",SqlDbType.VarChar,50), 
					new SqlParameter("@ACCID",SqlDbType.VarChar,16),
					new SqlParameter("@ISSYS",SqlDbType.Bit,1),
					new SqlParameter("@FSETTLCODE",SqlDbType.VarChar,20),
					new SqlParameter("@FSETTLENO",SqlDbType.VarChar,20),
					new SqlParameter("@MODIFIEDUSER",SqlDbType.VarChar,36),
					new SqlParameter("@PACCID",SqlDbType.VarChar,16),
					new SqlParameter("@ACCNAME",SqlDbType.VarChar,60),
					new SqlParameter("@PROPERTY",SqlDbType.Int,4),
					new SqlParameter("@GRADE",SqlDbType.Int,4),
					new SqlParameter("@DC",SqlDbType.VarChar,1),
					new SqlParameter("@CUSTOMERNAME",SqlDbType.VarChar,20),
					new SqlParameter("@SALE",SqlDbType.VarChar,10),
					new SqlParameter("@BLNO",SqlDbType.VarChar,30)
					};
                    // Same pattern as above: one parameter array is reused, and all 45 values are
                    // overwritten for each item before its insert executes.
                    foreach (CalbeRo.Areas.Import.Models.CwVouitems.CwVouitems itemModel in CwVouitemsEntities)
                    {
                        parasitem[0].Value = itemModel.AMTDR;
                        parasitem[1].Value = itemModel.AMTCR;
                        parasitem[2].Value = itemModel.ISFCY;
                        parasitem[3].Value = itemModel.FCYNO;
                        parasitem[4].Value = itemModel.FCYEXRATE;
                        parasitem[5].Value = itemModel.FCYDR;
                        parasitem[6].Value = itemModel.FCYCR;
                        parasitem[7].Value = itemModel.QTYUNIT;
                        parasitem[8].Value = itemModel.QTYDR;
                        parasitem[9].Value = itemModel.QTYCR;
                        parasitem[10].Value = itemModel.ORDNO;
                        parasitem[11].Value = itemModel.EXPLAN;
                        parasitem[12].Value = itemModel.ISDEPTACC;
                        parasitem[13].Value = itemModel.ISEMPLACC;
                        parasitem[14].Value = itemModel.ISCORPACC;
                        parasitem[15].Value = itemModel.ISITEMACC;
                        parasitem[16].Value = itemModel.DEPTID;
                        parasitem[17].Value = itemModel.EMPLID;
                        parasitem[18].Value = itemModel.CORPID;
                        parasitem[19].Value = itemModel.PITEMID;
                        parasitem[20].Value = itemModel.ITEMID;
                        parasitem[21].Value = itemModel.ITEMNO;
                        parasitem[22].Value = itemModel.FIELD10;
                        parasitem[23].Value = itemModel.FIELD9;
                        parasitem[24].Value = itemModel.FIELD8;
                        parasitem[25].Value = itemModel.FIELD7;
                        parasitem[26].Value = itemModel.FIELD6;
                        parasitem[27].Value = itemModel.FIELD5;
                        parasitem[28].Value = itemModel.FIELD4;
                        parasitem[29].Value = itemModel.FIELD3;
                        parasitem[30].Value = itemModel.FIELD2;
                        parasitem[31].Value = itemModel.FIELD1;
                        parasitem[32].Value = itemModel.ACCID;
                        parasitem[33].Value = itemModel.ISSYS;
                        parasitem[34].Value = itemModel.FSETTLCODE;
                        parasitem[35].Value = itemModel.FSETTLENO;
                        parasitem[36].Value = itemModel.MODIFIEDUSER;
                        parasitem[37].Value = itemModel.PACCID;
                        parasitem[38].Value = itemModel.ACCNAME;
                        parasitem[39].Value = itemModel.PROPERTY;
                        parasitem[40].Value = itemModel.GRADE;
                        parasitem[41].Value = itemModel.DC;
                        parasitem[42].Value = itemModel.CUSTOMERNAME;
                        parasitem[43].Value = itemModel.SALE;
                        parasitem[44].Value = itemModel.BLNO;
                        SqlHelper.ExecuteNonQuery(sqlTransaction, CommandType.Text, strSqlitem.ToString(), parasitem);
                    }
                    //主表
                    StringBuilder strSql = new StringBuilder();
                    strSql.Append("insert into cw_vouchers(");
                    strSql.Append("ORDNO,FCY,QTY,VOUPROP,PREPARED,CHECKED,ENTERED,ERRMSG,ISDELETE,VOUNO,VKNO,{0}ACCYEAR,ACCMONTH,ATTACHS,AMTDR,AMTCR,VOUALLNO");
                    strSql.Append(") values (");
                    strSql.Append("@ORDNO,@FCY,@QTY,@VOUPROP,@PREPARED,@CHECKED,@ENTERED,@ERRMSG,@ISDELETE,@VOUNO,@VKNO,{1}@ACCYEAR,@ACCMONTH,@ATTACHS,@AMTDR,@AMTCR,@VOUALLNO");
                    strSql.Append(") ");
                    SqlParameter[] paras = { 
					new SqlParameter("@ORDNO",SqlDbType.VarChar,36),
					new SqlParameter("@FCY",SqlDbType.VarChar,1),
					new SqlParameter("@QTY",SqlDbType.VarChar,1),
					new SqlParameter("@VOUPROP",SqlDbType.VarChar,1),
					new SqlParameter("@PREPARED",SqlDbType.VarChar,30),
					new SqlParameter("@CHECKED",SqlDbType.VarChar,30),
					new SqlParameter("@ENTERED",SqlDbType.VarChar,30),
					new SqlParameter("@ERRMSG",SqlDbType.VarChar,6),
					new SqlParameter("@ISDELETE",SqlDbType.Bit,1),
					new SqlParameter("@VOUNO",SqlDbType.VarChar,16), 
					new SqlParameter("@VKNO",SqlDbType.VarChar,8), 
					new SqlParameter("@ACCYEAR",SqlDbType.VarChar,4),
					new SqlParameter("@ACCMONTH",SqlDbType.VarChar,2),
					new SqlParameter("@ATTACHS",SqlDbType.Int,4),
					new SqlParameter("@AMTDR",SqlDbType.Decimal,9),
					new SqlParameter("@AMTCR",SqlDbType.Decimal,9),
					new SqlParameter("@VOUALLNO",SqlDbType.VarChar,16)};
                    paras[0].Value = CwVouchersEntity.ORDNO;
                    paras[1].Value = CwVouchersEntity.FCY;
                    paras[2].Value = CwVouchersEntity.QTY;
                    paras[3].Value = CwVouchersEntity.VOUPROP;
                    paras[4].Value = CwVouchersEntity.PREPARED;
                    paras[5].Value = CwVouchersEntity.CHECKED;
                    paras[6].Value = CwVouchersEntity.ENTERED;
                    paras[7].Value = CwVouchersEntity.ERRMSG;
                    paras[8].Value = CwVouchersEntity.ISDELETE;
                    paras[9].Value = CwVouchersEntity.VOUNO;
                    paras[10].Value = CwVouchersEntity.VKNO;
                    paras[11].Value = CwVouchersEntity.ACCYEAR;
                    paras[12].Value = CwVouchersEntity.ACCMONTH;
                    paras[13].Value = CwVouchersEntity.ATTACHS;
                    paras[14].Value = CwVouchersEntity.AMTDR;
                    paras[15].Value = CwVouchersEntity.AMTCR;
                    paras[16].Value = CwVouchersEntity.VOUALLNO;
                    // The rule for the date is the same as in InsertVoucher. A VOUDATE whose text
                    // contains "0001" leaves the column out; any other value is inserted as quoted
                    // literal text.
                    String strVOUDATEDATA = CwVouchersEntity.VOUDATE.ToString().IndexOf("0001") > -1 ? "" : "'" + CwVouchersEntity.VOUDATE.ToString() + "',";
                    String strVOUDATE = strVOUDATEDATA.Equals("") ? "" : "VOUDATE,";

                    String strSqlSet = string.Format(strSql.ToString(), strVOUDATE, strVOUDATEDATA);
                    SqlHelper.ExecuteNonQuery(sqlTransaction, CommandType.Text, strSqlSet, paras);

                    //销账UPDATE
                    string strSqlUpdate = "update " + strTable + " set ISVOU=1,VOUCHERNO=@VOUCHERNO where 1=1 " + strSel;
                    // strTable and strSel are joined into the update text as raw SQL, so strSel
                    // must begin with a connector such as " and ". A null voucher number is stored
                    // as an empty string.
                    SqlParameter[] parasUpdate = { new SqlParameter("@VOUCHERNO", (object)strVOUALLNO ?? "") };
                    SqlHelper.ExecuteNonQuery(sqlTransaction, CommandType.Text, strSqlUpdate, parasUpdate);

                    // Commit happens only after the item inserts, the header insert and the
                    // flagging update have all run without an exception.
                    sqlTransaction.Commit();
                    dbRet.Success = true;
                    dbRet.Message = "保存成功";
                }
                catch (Exception ex)
                {
                    // The failure result is filled in but never returned, because the exception is
                    // rethrown. The rollback then comes from the transaction's disposal.
                    dbRet.Success = false;
                    dbRet.Message = "保存出现错误，请重试或联系系统管理员";
                    throw ex;
                }
                finally
                {
                    SqlHelper.CloseConnection();

                }
            }
            return dbRet;
        }
        /// <summary>
        /// 获取单号流水号
        /// </summary>
        /// <returns>单号流水号</returns>
        public static String getVOUNO(DataSet dsCwDesign, String strY, String strM)
        {
            // Returns the voucher number to use for year strY and month strM, padded to at least
            // four digits. It only reads tables and writes nothing.
            String strNo = "";

            // VOUNO is converted to a number before sorting, so the true largest value comes
            // first. As text, "9999" would sort above "10000". A VOUNO that cannot be converted
            // makes the query fail.
            string strsqlNo = "select top 1 VOUNO from cw_vouchers where ACCYEAR=@ACCYEAR and ACCMONTH=@ACCMONTH order by convert(decimal(10),VOUNO) desc";
            T_ALL_DA dll = new T_ALL_DA();
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmdNo = db.GetSqlStringCommand(strsqlNo);
            db.AddInParameter(cmdNo, "@ACCYEAR", DbType.String, strY ?? "");
            db.AddInParameter(cmdNo, "@ACCMONTH", DbType.String, strM ?? "");
            // ExecuteScalar returns null when the period has no voucher yet. Convert.ToString
            // turns that null into an empty string, which the check below tests for.
            strsqlNo = Convert.ToString(db.ExecuteScalar(cmdNo));
            // First voucher of the period: the number starts at "0001" unless a code_rule row
            // supplies its own starting value.
            if (strsqlNo.Trim() == "")
            {
                strsqlNo = "0001";
                //人工录入号
                DataSet dsRuleNo = dll.GetAllSQL("select * from code_rule where RULENAME='凭证号' and RULETYPE=5");
                // Only the first row of the code_rule result is looked at. Its RULENOSTART
                // replaces "0001" only when the trimmed value is not blank, and it is returned
                // without padding.
                if (dsRuleNo != null)
                {
                    if (dsRuleNo.Tables[0].Rows.Count > 0)
                    {
                        if (dsRuleNo.Tables[0].Rows[0]["RULENOSTART"].ToString().Trim() != "")
                        {
                            strsqlNo = dsRuleNo.Tables[0].Rows[0]["RULENOSTART"].ToString().Trim();
                        }
                    }
                }
                
            }
            else
            {
                // dsCwDesign must hold at least one table with one row that has an ISFILLSERIALNO
                // column, or this line throws. The column is consulted only when the period
                // already has vouchers. A boolean column prints as "True", which is what the
                // comparison expects.
                if (dsCwDesign.Tables[0].Rows[0]["ISFILLSERIALNO"].ToString().Trim() == "True")
                {
                    // Picks the lowest serial in code_fill_serialno that is not deleted, belongs
                    // to cw_vouchers, contains strY followed by strM, and is not already used as
                    // VOUALLNO by a voucher whose ISDELETE is 0 or NULL.
                    string strFill = "select top 1 serialno from code_fill_serialno where ISDELETE=0 and tablename='cw_vouchers' and serialno like '%' + @ACCYEAR + @ACCMONTH + '%' and serialno not in (select VOUALLNO from cw_vouchers where (ISDELETE=0 or ISDELETE is null)) order by serialno";
                    DbCommand cmdFill = db.GetSqlStringCommand(strFill);
                    db.AddInParameter(cmdFill, "@ACCYEAR", DbType.String, strY ?? "");
                    db.AddInParameter(cmdFill, "@ACCMONTH", DbType.String, strM ?? "");
                    strFill = Convert.ToString(db.ExecuteScalar(cmdFill));
                    // A non-empty match is returned at once, with its first six characters
                    // removed, which is the length of a four-character year plus a two-character
                    // month. No padding or increment is applied on this path.
                    if (strFill.Trim() != "")
                    {
                        //返回
                        strsqlNo = strFill.Trim().Substring(6);
                        return strsqlNo;
                    }
                }
                // Otherwise the number is the current highest plus one. For example, "0041" parses
                // to 41 and becomes "42".
                strNo = (int.Parse(strsqlNo) + 1).ToString().Trim();
                strsqlNo = strNo;
                // The bound is taken from strNo, whose length does not change, so the loop adds
                // exactly 4 minus that length zeros. "42" gives two passes and "0042"; "10000"
                // gives none and stays five digits.
                for (int i = 0; i < 4 - strNo.Length; i++)
                {
                    strsqlNo = "0" + strsqlNo;
                }
            }
            // On the normal path the result is the padded next number. On the first-of-period path
            // it is "0001" or the rule's start value.
            return strsqlNo;

        }



        /// <summary>
        /// 凭证日期
        /// </summary>
        public static DBResult SetFEEACCDATE(String ACCDATE, String strTable, String strSel)
        {
            // Sets ACCDATE to the year-month part of the given date on the rows of strTable chosen
            // by strSel, inside one transaction.
            DBResult dbRet = new DBResult();

            using (SqlTransaction sqlTransaction = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    string curDate = "";
                    // Only the first seven characters are kept, so a "yyyy-MM-dd" value becomes
                    // "yyyy-MM". A shorter string stores an empty ACCDATE, and a null ACCDATE
                    // throws here and is rethrown by the catch.
                    if (ACCDATE.Length >= 7)
                    {
                        curDate = ACCDATE.Substring(0, 7);
                    }
                    // strTable and strSel become part of the SQL text. strSel is appended after
                    // "where 1=1 ", so it must be empty or start with " and ...". An empty strSel
                    // updates every row of the table.
                    string strSqlUpdate = "update " + strTable + " set ACCDATE=@ACCDATE where 1=1 " + strSel;
                    // The value is passed as a parameter, so only the table name and the filter
                    // come from string concatenation.
                    SqlParameter[] parasUpdate = { new SqlParameter("@ACCDATE", curDate) };
                    SqlHelper.ExecuteNonQuery(sqlTransaction, CommandType.Text, strSqlUpdate, parasUpdate);

                    // Commit follows the single update. An error skips the commit, and disposal of
                    // the transaction rolls the update back.
                    sqlTransaction.Commit();
                    dbRet.Success = true;
                    dbRet.Message = "保存成功";
                }
                catch (Exception ex)
                {
                    dbRet.Success = false;
                    dbRet.Message = "保存出现错误，请重试或联系系统管理员";
                    throw ex;
                }
                finally
                {
                    SqlHelper.CloseConnection();

                }
            }
            return dbRet;
        }

          /// <summary>
        /// 全部
        /// </summary>
        public static DBResult SetAllACCDATE(String ACCDATE, String strTable, String strSel)
        {
            // Runs three UPDATE statements in one batch. Each sets ACCDATE on the rows of strTable
            // whose gid is among the qualifying ch_fee rows of one fee group: '付汇', '冷藏' or '代理'.
            DBResult dbRet = new DBResult();

            using (SqlTransaction sqlTransaction = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    string curDate = "";
                    // Same trimming as in SetFEEACCDATE: the first seven characters of ACCDATE, or
                    // an empty string when it is shorter.
                    if (ACCDATE.Length >= 7)
                    {
                        curDate = ACCDATE.Substring(0, 7);
                    }
                    //付汇

                    string strSqlUpdate = "update " + strTable + " set ACCDATE=@ACCDATE where gid in ( ";
                    // Candidate rows always come from ch_fee, whatever strTable names. Only rows
                    // of strTable whose gid matches a qualifying fee's gid are updated.
                    strSqlUpdate +="  select gid from ch_fee cf ";
                    strSqlUpdate += "   left join import_main m on cf.bsno=m.contractno ";
                    // Only fees with no ACCDATE yet, stored as empty or NULL, and in currency RMB
                    // qualify. A fee dated by an earlier statement in this batch is therefore
                    // skipped by the later ones.
                    strSqlUpdate += "   where (cf.ACCDATE='' or cf.ACCDATE is null) and currency='RMB' ";
                    // A fee qualifies when its FEESTATUS is 0, 8 or 9 and its name belongs to a
                    // code_fee group that code_PROFIT lists under the named group.
                    strSqlUpdate += "  and cf.FEESTATUS in(0,8,9) and feename in(select name from code_fee where FEEGROUP in(select feename from [code_PROFIT] where FEEGROUP='付汇')) ";
                    // Here strSel is placed after " and " in each of the three statements. It must
                    // be a bare condition on the cf or m aliases, not one that starts with "and",
                    // and it must not be empty.
                    strSqlUpdate = strSqlUpdate + "  and " + strSel;
                    // BETWEEN includes both ends, so a profit of 0 or 3000 qualifies. When
                    // vxxhprofitVoucher has no row for the bsno, the subquery gives NULL and the
                    // fee is skipped.
                    strSqlUpdate += "  and (select FHPROFIT from vxxhprofitVoucher where bsno=cf.bsno) BETWEEN 0 and 3000 ";
                    strSqlUpdate += "  and m.mainstate=7 )";
                    //冷藏
                    strSqlUpdate += "update " + strTable + " set ACCDATE=@ACCDATE where gid in ( ";
                    strSqlUpdate +="  select gid from ch_fee cf ";
                    strSqlUpdate += "   left join import_main m on cf.bsno=m.contractno ";
                    strSqlUpdate += "   where (cf.ACCDATE='' or cf.ACCDATE is null)  and currency='RMB'  ";
                    strSqlUpdate += "  and cf.FEESTATUS in(0,8,9) and feename in(select name from code_fee where FEEGROUP in(select feename from [code_PROFIT] where FEEGROUP='冷藏')) ";
                    strSqlUpdate = strSqlUpdate + "  and " + strSel;
                    // This range allows negative values. An LCPROFIT of -50 or 200 qualifies,
                    // while 200.5 does not.
                    strSqlUpdate += "  and (select LCPROFIT from vxxhprofitVoucher where bsno=cf.bsno) BETWEEN -50 and 200 ";
                    strSqlUpdate += "  and m.mainstate=7 )";
                    //代理
                    strSqlUpdate += "update " + strTable + " set ACCDATE=@ACCDATE where gid in ( ";
                    strSqlUpdate +="  select gid from ch_fee cf ";
                    strSqlUpdate += "   left join import_main m on cf.bsno=m.contractno ";
                    strSqlUpdate += "   where (cf.ACCDATE='' or cf.ACCDATE is null)  and currency='RMB'  ";
                    strSqlUpdate += "  and cf.FEESTATUS in(0,8,9) and feename in(select name from code_fee where FEEGROUP in(select feename from [code_PROFIT] where FEEGROUP='代理')) ";
                    strSqlUpdate = strSqlUpdate + "  and " + strSel;
                    // An OTPROFIT below 1000 or above 5000 leaves the fee undated. The filter
                    // m.mainstate=7 also drops fees with no matching import_main row, because the
                    // left join leaves m's columns NULL.
                    strSqlUpdate += "  and (select OTPROFIT from vxxhprofitVoucher where bsno=cf.bsno) BETWEEN 1000 and 5000 ";
                    strSqlUpdate += "  and m.mainstate=7 )";
                    // The one @ACCDATE parameter is shared by all three statements, so every group
                    // gets the same year-month value.
                    SqlParameter[] parasUpdate = { new SqlParameter("@ACCDATE", curDate) };
                    // The three statements run as one command in the transaction. A failure in any
                    // of them aborts the batch, and without a commit none of its updates are kept.
                    SqlHelper.ExecuteNonQuery(sqlTransaction, CommandType.Text, strSqlUpdate, parasUpdate);

                    sqlTransaction.Commit();
                    dbRet.Success = true;
                    dbRet.Message = "保存成功";
                }
                catch (Exception ex)
                {
                    dbRet.Success = false;
                    dbRet.Message = "保存出现错误，请重试或联系系统管理员";
                    throw ex;
                }
                finally
                {
                    SqlHelper.CloseConnection();

                }
            }
            // Returned only after a successful commit. Every failure leaves through the rethrown
            // exception instead.
            return dbRet;
        }
    }
}
