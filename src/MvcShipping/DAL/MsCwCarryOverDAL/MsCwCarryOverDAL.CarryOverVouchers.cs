using System;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using CalbeRo.DataAccess;
using System.Collections.Generic;
using CalbeRo.Areas.CommMng.DAL;
using CalbeRo.MvcShipping.Models.MsCwCarryOver;
using HcUtility.Comm;
using CalbeRo.MvcShipping.Models.MsCwVouchersGl;
using CalbeRo.MvcShipping.Models.MsCwVouitemsGl;
using CalbeRo.EntityDA;

namespace CalbeRo.MvcShipping.DAL.MsCwCarryOverDAL
{
    public partial class MsCwCarryOverDAL
    {
        public static DBResult AddEdit(MsCwVouchersGl2 headData, List<MsCwVouitemsGl2> bodyList, string strUserID, string strSHOWNAME, string companyid)
        {
            T_ALL_DA td_ALL_DA = new T_ALL_DA();
            string vouNo = headData.VOUNO.ToString().Trim();
            DBResult dBResult = new DBResult();
            SqlTransaction sqlTransaction = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction);
            string sql;
            try
            {
                sql = "select top 1 gid from cw_carry_accitems With(NOLOCK)";
                string carryAccitemsGid = td_ALL_DA.GetStrSQL("gid", sql);
                if (carryAccitemsGid == "")
                {
                    sql = "INSERT INTO [cw_carry_accitems]([GID],[ExchangeGains],[ExchangeLoss],[CurrentYearProfits],[UndistributedProfit],[CORPID],[MODIFIEDUSER],[MODIFIEDTIME]) VALUES(newid(),@ExchangeGains,@ExchangeLoss,@CurrentYearProfits,@UndistributedProfit,@CORPID,@MODIFIEDUSER,GETDATE())";
                    SqlHelper.ExecuteNonQuery(sqlTransaction, CommandType.Text, sql, GetCarryParameters(headData, companyid, strUserID, carryAccitemsGid));
                }
                else
                {
                    sql = "UPDATE [cw_carry_accitems] SET [ExchangeGains] = @ExchangeGains,[ExchangeLoss] = @ExchangeLoss,[CurrentYearProfits] = @CurrentYearProfits,[UndistributedProfit] = @UndistributedProfit,[CORPID] = @CORPID,[MODIFIEDUSER] = @MODIFIEDUSER,[MODIFIEDTIME] = GETDATE() WHERE [GID] = @GID";
                    SqlHelper.ExecuteNonQuery(sqlTransaction, CommandType.Text, sql, GetCarryParameters(headData, companyid, strUserID, carryAccitemsGid));
                }
                sql = "delete from Cw_Vouitems_Gl where ORDNO in (select ORDNO from Cw_Vouchers_Gl where (CarryOverType='期末调汇' or CarryOverType='结转损益' or CarryOverType='年末结转') and SUBSTRING(convert(varchar,VOUDATE,23),1,7)=SUBSTRING(convert(varchar,@VOUDATE,23),1,7))";
                SqlHelper.ExecuteNonQuery(sqlTransaction, CommandType.Text, sql, new SqlParameter[] { new SqlParameter("@VOUDATE", headData.VOUDATE ?? "") });
                sql = "delete from Cw_Vouchers_Gl where (CarryOverType='期末调汇' or CarryOverType='结转损益' or CarryOverType='年末结转') and SUBSTRING(convert(varchar,VOUDATE,23),1,7)=SUBSTRING(convert(varchar,@VOUDATE,23),1,7)";
                SqlHelper.ExecuteNonQuery(sqlTransaction, CommandType.Text, sql, new SqlParameter[] { new SqlParameter("@VOUDATE", headData.VOUDATE ?? "") });
                sqlTransaction.Commit();
            }
            catch (Exception)
            {
                sqlTransaction.Rollback();
                dBResult.Success = false;
                dBResult.Message = "操作出现错误，请重试!";
                return dBResult;
            }
            finally
            {
                SqlHelper.CloseConnection();
                sqlTransaction.Dispose();
            }
            string aCCDATE = BasicDataRefDAL.GetACCDATE();
            string exchangeOrdNo = getGid();
            string lossOrdNo = getGid();
            List<MsCwVouchersGl> exchangeVouchers = new List<MsCwVouchersGl>();
            List<MsCwVouitemsGl> exchangeItems = new List<MsCwVouitemsGl>();
            if (headData.cbHLTZB.ToString().Trim() == "true")
            {
                if (bodyList != null)
                {
                    if (bodyList.Count > 0)
                    {
                        int exchangeItemNo = 1;
                        decimal lossTotal = 0m;
                        decimal gainTotal = 0m;
                        int gainLineCount = 0;
                        int lossLineCount = 0;
                        foreach (MsCwVouitemsGl2 current in bodyList)
                        {
                            string currencyGid = td_ALL_DA.GetStrSQL("GID", "select top 1 GID from code_currency where CODENAME='" + current.FCYNO.ToString() + "'");
                            string cmdText = "update cw_currency_rate set ENDRATE=" + current.FCYEXRATE2.ToString() + ",MODIFIEDUSER='" + strUserID + "',MODIFIEDTIME=getdate() where (ISDELETE=0 or ISDELETE is null) and CORPID='" + companyid + "' and ACCDATE='" + aCCDATE + "' and LINKGID='" + currencyGid + "'";
                            td_ALL_DA.GetExecuteSqlCommand(cmdText);
                            DateTime beginDate = DateTime.Parse(aCCDATE + "-01");
                            DateTime nextDate = beginDate.AddMonths(1);
                            string nextYear = nextDate.Year.ToString();
                            string nextMonth = nextDate.Month.ToString();
                            if (nextMonth.Length == 1)
                            {
                                nextMonth = "0" + nextMonth;
                            }
                            string nextAccDate = nextYear + "-" + nextMonth;
                            cmdText = "update cw_currency_rate set BEGRATE=" + current.FCYEXRATE2.ToString() + ",MODIFIEDUSER='" + strUserID + "',MODIFIEDTIME=getdate() where (ISDELETE=0 or ISDELETE is null) and CORPID='" + companyid + "' and ACCDATE='" + nextAccDate + "' and LINKGID='" + currencyGid + "' and (BEGRATE=0 or BEGRATE=1)";
                            td_ALL_DA.GetExecuteSqlCommand(cmdText);
                            cmdText = "select *,AMTDR4=(FCYDR3*" + current.FCYEXRATE2.ToString() + "-AMTDR3),AMTCR4=(FCYCR3*" + current.FCYEXRATE2.ToString() + "-AMTCR3),AMTDRCE=((FCYDR+FCYDR3)*" + current.FCYEXRATE2.ToString() + "-(AMTDR+AMTDR3)),AMTCRCE=((FCYCR+FCYCR3)*" + current.FCYEXRATE2.ToString() + "-(AMTCR+AMTCR3)),FCYDRCE=cast((((FCYDR+FCYDR3)*" + current.FCYEXRATE2.ToString() + "-(AMTDR+AMTDR3))/" + current.FCYEXRATE2.ToString() + ") as decimal(18,2)),FCYCRCE=cast((((FCYCR+FCYCR3)*" + current.FCYEXRATE2.ToString() + "-(AMTCR+AMTCR3))/" + current.FCYEXRATE2.ToString() + ") as decimal(18,2)) from ((select ACCID,ACCNAME,ACCALL,CUSTOMERNAME,SALE,ITEMNAME,DEPTNAME,(case when (sum(AMTDR)-sum(AMTCR))>0 THEN (sum(AMTDR)-sum(AMTCR)) else 0 END) as AMTDR,(case when (sum(AMTCR)-sum(AMTDR))>0 THEN (sum(AMTCR)-sum(AMTDR)) else 0 END) as AMTCR,(case when (sum(FCYDR)-sum(FCYCR))>0 THEN (sum(FCYDR)-sum(FCYCR)) else 0 END) as FCYDR,(case when (sum(FCYCR)-sum(FCYDR))>0 THEN (sum(FCYCR)-sum(FCYDR)) else 0 END) as FCYCR,FCYNO,(case when (sum(AMTDR2)-sum(AMTCR2))>0 THEN (sum(AMTDR2)-sum(AMTCR2)) else 0 END) as AMTDR2,(case when (sum(AMTCR2)-sum(AMTDR2))>0 THEN (sum(AMTCR2)-sum(AMTDR2)) else 0 END) as AMTCR2,DC2,AMTDR3=ISNULL((select top 1 QTYYEARDR from cw_genleg_accitems where CURRENCY=a.FCYNO and DEPTACC=a.DEPTNAME and EMPLACC=a.SALE and CORPACC=a.CUSTOMERNAME and ITEMACC=a.ITEMNAME and ACCDATE=SUBSTRING(convert(varchar,'" + headData.VOUDATE + "',23),1,7) and LINKGID=(SELECT top 1 GID from cw_accitems_gl where [YEAR]=SUBSTRING('" + aCCDATE + "',1,4) and ACCID=a.ACCID)),0),AMTCR3=ISNULL((select top 1 QTYYEARCR from cw_genleg_accitems where CURRENCY=a.FCYNO and DEPTACC=a.DEPTNAME and EMPLACC=a.SALE and CORPACC=a.CUSTOMERNAME and ITEMACC=a.ITEMNAME and ACCDATE=SUBSTRING(convert(varchar,'" + headData.VOUDATE + "',23),1,7) and LINKGID=(SELECT top 1 GID from cw_accitems_gl where [YEAR]=SUBSTRING('" + aCCDATE + "',1,4) and ACCID=a.ACCID)),0),FCYDR3=ISNULL((select top 1 FCYYEARDR from cw_genleg_accitems where CURRENCY=a.FCYNO and DEPTACC=a.DEPTNAME and EMPLACC=a.SALE and CORPACC=a.CUSTOMERNAME and ITEMACC=a.ITEMNAME and ACCDATE=SUBSTRING(convert(varchar,'" + headData.VOUDATE + "',23),1,7) and LINKGID=(SELECT top 1 GID from cw_accitems_gl where [YEAR]=SUBSTRING('" + aCCDATE + "',1,4) and ACCID=a.ACCID)),0),FCYCR3=ISNULL((select top 1 FCYYEARCR from cw_genleg_accitems where CURRENCY=a.FCYNO and DEPTACC=a.DEPTNAME and EMPLACC=a.SALE and CORPACC=a.CUSTOMERNAME and ITEMACC=a.ITEMNAME and ACCDATE=SUBSTRING(convert(varchar,'" + headData.VOUDATE + "',23),1,7) and LINKGID=(SELECT top 1 GID from cw_accitems_gl where [YEAR]=SUBSTRING('" + aCCDATE + "',1,4) and ACCID=a.ACCID)),0) from (select *,AMTDR2=(FCYDR*" + current.FCYEXRATE2.ToString() + "-AMTDR),AMTCR2=(FCYCR*" + current.FCYEXRATE2.ToString() + "-AMTCR),DC2=(select top 1 DC from cw_accitems_gl where ACCID=Cw_Vouitems_Gl.ACCID and [YEAR]=SUBSTRING(convert(varchar,'" + headData.VOUDATE + "',23),1,4)),ITEMNAME=ISNULL((select top 1 ITEMNAME from cw_item where GID=Cw_Vouitems_Gl.ITEMGID),''),DEPTNAME=ISNULL((select top 1 DEPTNAME from sys_dept where GID=Cw_Vouitems_Gl.DEPTGID),'') from Cw_Vouitems_Gl where 1=1 and ORDNO in(select ORDNO FROM Cw_Vouchers_Gl where SUBSTRING(convert(varchar,VOUDATE,23),1,7)=SUBSTRING(convert(varchar,'" + headData.VOUDATE + "',23),1,7) and CarryOverType<>'期末调汇' and CarryOverType<>'结转损益') and FCYNO='" + current.FCYNO.ToString() + "' ) as a group BY ACCID,ACCNAME,ACCALL,CUSTOMERNAME,SALE,ITEMNAME,DEPTNAME,FCYNO,DC2) union (select AG.ACCID,AG.ACCNAME,AG.ACCNAME as ACCALL,G.CORPACC as CUSTOMERNAME,G.EMPLACC as SALE,G.ITEMACC as ITEMNAME,G.DEPTACC as DEPTNAME,0 as AMTDR,0 as AMTCR,0 as FCYDR,0 as FCYCR,G.CURRENCY as FCYNO,0 as AMTDR2,0 as AMTCR2,AG.DC as DC2,isnull(sum(G.QTYYEARDR),0) as AMTDR3,isnull(sum(G.QTYYEARCR),0) as AMTCR3,isnull(sum(G.FCYYEARDR),0) as FCYDR3,isnull(sum(G.FCYYEARCR),0) as FCYCR3 from cw_genleg_accitems as G INNER JOIN cw_accitems_gl as AG ON AG.GID = G.LINKGID where AG.[YEAR]=SUBSTRING('" + aCCDATE + "',1,4) and AG.DETAILED=1 and AG.ISENABLE=1 and CURRENCY='" + current.FCYNO.ToString() + "'and ACCDATE=SUBSTRING(convert(varchar,'" + headData.VOUDATE + "',23),1,7) and (G.QTYYEARDR<>0 or G.QTYYEARCR<>0 or G.FCYYEARDR<>0 or G.FCYYEARCR<>0)and LINKGID not in (select LINKGID=(select GID from cw_accitems_gl where [YEAR]=SUBSTRING('" + aCCDATE + "',1,4) and ACCID=Cw_Vouitems_Gl.ACCID) from Cw_Vouitems_Gl where FCYNO='USD' and ORDNO in(select ORDNO FROM Cw_Vouchers_Gl where SUBSTRING(convert(varchar,VOUDATE,23),1,7)=SUBSTRING(convert(varchar,'" + headData.VOUDATE + "',23),1,7) and CarryOverType<>'期末调汇' and CarryOverType<>'结转损益')) group BY AG.ACCID,AG.ACCNAME,G.CORPACC,G.EMPLACC,G.ITEMACC,G.DEPTACC,G.CURRENCY,AG.DC)) as b where ((AMTDR+AMTDR3)-(AMTCR+AMTCR3))<>0 order by ACCID,ACCNAME,ACCALL,CUSTOMERNAME,SALE,ITEMNAME,DEPTNAME,FCYNO";
                            DataSet allSQL = td_ALL_DA.GetAllSQL(cmdText);
                            if (allSQL != null)
                            {
                                if (allSQL.Tables[0].Rows.Count > 0)
                                {
                                    for (int i = 0; i < allSQL.Tables[0].Rows.Count; i++)
                                    {
                                        MsCwVouitemsGl msCwVouitemsGl = new MsCwVouitemsGl();
                                        msCwVouitemsGl.GID = Guid.NewGuid().ToString();
                                        msCwVouitemsGl.ORDNO = exchangeOrdNo.Trim();
                                        msCwVouitemsGl.ITEMNO = exchangeItemNo;
                                        exchangeItemNo++;
                                        msCwVouitemsGl.PACCID = "";
                                        msCwVouitemsGl.PROPERTY = 0;
                                        msCwVouitemsGl.GRADE = 0;
                                        if (allSQL.Tables[0].Rows[i]["DC2"].ToString().Trim() == "借")
                                        {
                                            if (decimal.Parse(allSQL.Tables[0].Rows[i]["AMTCRCE"].ToString().Trim()) == 0m)
                                            {
                                                msCwVouitemsGl.AMTDR = decimal.Parse(allSQL.Tables[0].Rows[i]["AMTDRCE"].ToString().Trim());
                                                msCwVouitemsGl.FCYDR = 0m;
                                            }
                                            else
                                            {
                                                msCwVouitemsGl.AMTDR = -decimal.Parse(allSQL.Tables[0].Rows[i]["AMTCRCE"].ToString().Trim());
                                                msCwVouitemsGl.FCYDR = 0m;
                                            }
                                            if (msCwVouitemsGl.AMTDR > 0m)
                                            {
                                                gainTotal += msCwVouitemsGl.AMTDR;
                                                msCwVouitemsGl.EXPLAN = "结转汇兑收益";
                                                msCwVouitemsGl.cType = "收益";
                                                gainLineCount++;
                                            }
                                            else
                                            {
                                                lossTotal += -msCwVouitemsGl.AMTDR;
                                                msCwVouitemsGl.EXPLAN = "结转汇兑损失";
                                                msCwVouitemsGl.cType = "损失";
                                                lossLineCount++;
                                                if (headData.cType.ToString().Trim() == "1")
                                                {
                                                    msCwVouitemsGl.ORDNO = lossOrdNo.Trim();
                                                }
                                            }
                                            msCwVouitemsGl.AMTCR = 0m;
                                            msCwVouitemsGl.FCYCR = 0m;
                                            msCwVouitemsGl.DC = "D";
                                        }
                                        else
                                        {
                                            if (decimal.Parse(allSQL.Tables[0].Rows[i]["AMTCRCE"].ToString().Trim()) == 0m)
                                            {
                                                msCwVouitemsGl.AMTCR = -decimal.Parse(allSQL.Tables[0].Rows[i]["AMTDRCE"].ToString().Trim());
                                                msCwVouitemsGl.FCYCR = -decimal.Parse(allSQL.Tables[0].Rows[i]["FCYDRCE"].ToString().Trim());
                                            }
                                            else
                                            {
                                                msCwVouitemsGl.AMTCR = decimal.Parse(allSQL.Tables[0].Rows[i]["AMTCRCE"].ToString().Trim());
                                                msCwVouitemsGl.FCYCR = decimal.Parse(allSQL.Tables[0].Rows[i]["FCYCRCE"].ToString().Trim());
                                            }
                                            if (msCwVouitemsGl.AMTCR > 0m)
                                            {
                                                lossTotal += msCwVouitemsGl.AMTCR;
                                                msCwVouitemsGl.EXPLAN = "结转汇兑损失";
                                                msCwVouitemsGl.cType = "损失";
                                                lossLineCount++;
                                            }
                                            else
                                            {
                                                gainTotal += -msCwVouitemsGl.AMTCR;
                                                msCwVouitemsGl.EXPLAN = "结转汇兑收益";
                                                msCwVouitemsGl.cType = "收益";
                                                gainLineCount++;
                                            }
                                            msCwVouitemsGl.AMTDR = 0m;
                                            msCwVouitemsGl.FCYDR = 0m;
                                            msCwVouitemsGl.DC = "C";
                                        }
                                        msCwVouitemsGl.ISFCY = true;
                                        msCwVouitemsGl.FCYNO = allSQL.Tables[0].Rows[i]["FCYNO"].ToString().Trim();
                                        msCwVouitemsGl.SALE = allSQL.Tables[0].Rows[i]["SALE"].ToString().Trim();
                                        msCwVouitemsGl.CUSTOMERNAME = allSQL.Tables[0].Rows[i]["CUSTOMERNAME"].ToString().Trim();
                                        sql = "select top 1 GID from cw_item WITH(NOLOCK) where ITEMNAME='" + allSQL.Tables[0].Rows[i]["ITEMNAME"].ToString().Trim() + "'";
                                        msCwVouitemsGl.ITEMGID = td_ALL_DA.GetStrSQL("GID", sql);
                                        sql = "select top 1 GID from sys_dept WITH(NOLOCK) where DEPTNAME='" + allSQL.Tables[0].Rows[i]["DEPTNAME"].ToString().Trim() + "'";
                                        msCwVouitemsGl.DEPTGID = td_ALL_DA.GetStrSQL("GID", sql);
                                        msCwVouitemsGl.ACCALL = allSQL.Tables[0].Rows[i]["ACCALL"].ToString().Trim();
                                        msCwVouitemsGl.ACCID = allSQL.Tables[0].Rows[i]["ACCID"].ToString().Trim();
                                        msCwVouitemsGl.ACCNAME = allSQL.Tables[0].Rows[i]["ACCNAME"].ToString().Trim();
                                        msCwVouitemsGl.FCYEXRATE = decimal.Parse(current.FCYEXRATE2.ToString().Trim());
                                        msCwVouitemsGl.ISDEPTACC = false;
                                        msCwVouitemsGl.ISEMPLACC = false;
                                        msCwVouitemsGl.ISCORPACC = false;
                                        msCwVouitemsGl.ISITEMACC = false;
                                        if (allSQL.Tables[0].Rows[i]["DEPTNAME"].ToString().Trim() != "")
                                        {
                                            msCwVouitemsGl.ISDEPTACC = true;
                                        }
                                        if (allSQL.Tables[0].Rows[i]["SALE"].ToString().Trim() != "")
                                        {
                                            msCwVouitemsGl.ISEMPLACC = true;
                                        }
                                        if (allSQL.Tables[0].Rows[i]["CUSTOMERNAME"].ToString().Trim() != "")
                                        {
                                            msCwVouitemsGl.ISCORPACC = true;
                                        }
                                        if (allSQL.Tables[0].Rows[i]["ITEMNAME"].ToString().Trim() != "")
                                        {
                                            msCwVouitemsGl.ISITEMACC = true;
                                        }
                                        msCwVouitemsGl.MODIFIEDUSER = strUserID;
                                        msCwVouitemsGl.QTYUNIT = "";
                                        msCwVouitemsGl.QTYDR = 0m;
                                        msCwVouitemsGl.QTYCR = 0m;
                                        msCwVouitemsGl.CORPID = "";
                                        msCwVouitemsGl.DEPTID = "";
                                        msCwVouitemsGl.EMPLID = "";
                                        msCwVouitemsGl.ITEMID = "0";
                                        msCwVouitemsGl.PITEMID = 0;
                                        msCwVouitemsGl.FIELD1 = "";
                                        msCwVouitemsGl.FIELD2 = "";
                                        msCwVouitemsGl.FIELD3 = "";
                                        msCwVouitemsGl.FIELD4 = "";
                                        msCwVouitemsGl.FIELD5 = "";
                                        msCwVouitemsGl.FIELD6 = "";
                                        msCwVouitemsGl.FIELD7 = "";
                                        msCwVouitemsGl.FIELD8 = "";
                                        msCwVouitemsGl.FIELD9 = "";
                                        msCwVouitemsGl.FIELD10 = "";
                                        msCwVouitemsGl.ISSYS = false;
                                        msCwVouitemsGl.FSETTLCODE = "";
                                        msCwVouitemsGl.FSETTLENO = "";
                                        msCwVouitemsGl.BLNO = "";
                                        exchangeItems.Add(msCwVouitemsGl);
                                    }
                                }
                            }
                        }
                        if (gainTotal != 0m)
                        {
                            MsCwVouitemsGl msCwVouitemsGl2 = new MsCwVouitemsGl();
                            msCwVouitemsGl2.GID = Guid.NewGuid().ToString();
                            msCwVouitemsGl2.ORDNO = exchangeOrdNo.Trim();
                            msCwVouitemsGl2.ITEMNO = exchangeItemNo;
                            exchangeItemNo++;
                            sql = "select top 1 DC from cw_accitems_gl With(NOLOCK) where [YEAR]=SUBSTRING('" + aCCDATE + "',1,4) and ACCNAME='" + headData.ExchangeGains.ToString().Trim() + "'";
                            sql = td_ALL_DA.GetStrSQL("DC", sql);
                            if (sql == "借")
                            {
                                msCwVouitemsGl2.AMTDR = -gainTotal;
                                msCwVouitemsGl2.FCYDR = 0m;
                                msCwVouitemsGl2.AMTCR = 0m;
                                msCwVouitemsGl2.FCYCR = 0m;
                                msCwVouitemsGl2.DC = "D";
                            }
                            else
                            {
                                msCwVouitemsGl2.AMTDR = 0m;
                                msCwVouitemsGl2.FCYDR = 0m;
                                msCwVouitemsGl2.AMTCR = gainTotal;
                                msCwVouitemsGl2.FCYCR = 0m;
                                msCwVouitemsGl2.DC = "C";
                            }
                            msCwVouitemsGl2.ISFCY = false;
                            msCwVouitemsGl2.FCYNO = "RMB";
                            msCwVouitemsGl2.SALE = "";
                            msCwVouitemsGl2.CUSTOMERNAME = "";
                            msCwVouitemsGl2.ITEMGID = "";
                            msCwVouitemsGl2.DEPTGID = "";
                            msCwVouitemsGl2.ACCID = "";
                            msCwVouitemsGl2.ACCALL = "";
                            msCwVouitemsGl2.ACCNAME = headData.ExchangeGains.ToString().Trim();
                            sql = "select top 1 * from cw_accitems_gl With(NOLOCK) where [YEAR]=SUBSTRING('" + aCCDATE + "',1,4) and ACCNAME='" + msCwVouitemsGl2.ACCNAME.ToString().Trim() + "'";
                            DataSet allSQL2 = td_ALL_DA.GetAllSQL(sql);
                            if (allSQL2 != null)
                            {
                                if (allSQL2.Tables[0].Rows.Count > 0)
                                {
                                    msCwVouitemsGl2.ACCID = allSQL2.Tables[0].Rows[0]["ACCID"].ToString();
                                    msCwVouitemsGl2.ACCALL = BasicDataRefDAL.setCAGA(allSQL2.Tables[0].Rows[0]["PACCGID"].ToString(), headData.ExchangeGains.ToString().Trim());
                                }
                            }
                            msCwVouitemsGl2.FCYEXRATE = 1m;
                            msCwVouitemsGl2.ISDEPTACC = false;
                            msCwVouitemsGl2.ISEMPLACC = false;
                            msCwVouitemsGl2.ISCORPACC = false;
                            msCwVouitemsGl2.ISITEMACC = false;
                            msCwVouitemsGl2.EXPLAN = "结转汇兑收益";
                            msCwVouitemsGl2.cType = "收益";
                            gainLineCount++;
                            msCwVouitemsGl2.MODIFIEDUSER = strUserID;
                            msCwVouitemsGl2.PACCID = "";
                            msCwVouitemsGl2.PROPERTY = 0;
                            msCwVouitemsGl2.GRADE = 0;
                            msCwVouitemsGl2.QTYUNIT = "";
                            msCwVouitemsGl2.QTYDR = 0m;
                            msCwVouitemsGl2.QTYCR = 0m;
                            msCwVouitemsGl2.CORPID = "";
                            msCwVouitemsGl2.DEPTID = "";
                            msCwVouitemsGl2.EMPLID = "";
                            msCwVouitemsGl2.ITEMID = "0";
                            msCwVouitemsGl2.PITEMID = 0;
                            msCwVouitemsGl2.FIELD1 = "";
                            msCwVouitemsGl2.FIELD2 = "";
                            msCwVouitemsGl2.FIELD3 = "";
                            msCwVouitemsGl2.FIELD4 = "";
                            msCwVouitemsGl2.FIELD5 = "";
                            msCwVouitemsGl2.FIELD6 = "";
                            msCwVouitemsGl2.FIELD7 = "";
                            msCwVouitemsGl2.FIELD8 = "";
                            msCwVouitemsGl2.FIELD9 = "";
                            msCwVouitemsGl2.FIELD10 = "";
                            msCwVouitemsGl2.ISSYS = false;
                            msCwVouitemsGl2.FSETTLCODE = "";
                            msCwVouitemsGl2.FSETTLENO = "";
                            msCwVouitemsGl2.BLNO = "";
                            exchangeItems.Add(msCwVouitemsGl2);
                        }
                        if (lossTotal != 0m)
                        {
                            MsCwVouitemsGl msCwVouitemsGl3 = new MsCwVouitemsGl();
                            msCwVouitemsGl3.GID = Guid.NewGuid().ToString();
                            msCwVouitemsGl3.ORDNO = exchangeOrdNo.Trim();
                            msCwVouitemsGl3.ITEMNO = exchangeItemNo;
                            exchangeItemNo++;
                            sql = "select top 1 DC from cw_accitems_gl With(NOLOCK) where [YEAR]=SUBSTRING('" + aCCDATE + "',1,4) and ACCNAME='" + headData.ExchangeLoss.ToString().Trim() + "'";
                            sql = td_ALL_DA.GetStrSQL("DC", sql);
                            if (sql == "借")
                            {
                                msCwVouitemsGl3.AMTDR = lossTotal;
                                msCwVouitemsGl3.FCYDR = 0m;
                                msCwVouitemsGl3.AMTCR = 0m;
                                msCwVouitemsGl3.FCYCR = 0m;
                                msCwVouitemsGl3.DC = "D";
                            }
                            else
                            {
                                msCwVouitemsGl3.AMTDR = 0m;
                                msCwVouitemsGl3.FCYDR = 0m;
                                msCwVouitemsGl3.AMTCR = -lossTotal;
                                msCwVouitemsGl3.FCYCR = 0m;
                                msCwVouitemsGl3.DC = "C";
                            }
                            msCwVouitemsGl3.ISFCY = false;
                            msCwVouitemsGl3.FCYNO = "RMB";
                            msCwVouitemsGl3.SALE = "";
                            msCwVouitemsGl3.CUSTOMERNAME = "";
                            msCwVouitemsGl3.ITEMGID = "";
                            msCwVouitemsGl3.DEPTGID = "";
                            msCwVouitemsGl3.ACCID = "";
                            msCwVouitemsGl3.ACCALL = "";
                            msCwVouitemsGl3.ACCNAME = headData.ExchangeLoss.ToString().Trim();
                            sql = "select top 1 * from cw_accitems_gl With(NOLOCK) where [YEAR]=SUBSTRING('" + aCCDATE + "',1,4) and ACCNAME='" + msCwVouitemsGl3.ACCNAME.ToString().Trim() + "'";
                            DataSet allSQL3 = td_ALL_DA.GetAllSQL(sql);
                            if (allSQL3 != null)
                            {
                                if (allSQL3.Tables[0].Rows.Count > 0)
                                {
                                    msCwVouitemsGl3.ACCID = allSQL3.Tables[0].Rows[0]["ACCID"].ToString();
                                    msCwVouitemsGl3.ACCALL = BasicDataRefDAL.setCAGA(allSQL3.Tables[0].Rows[0]["PACCGID"].ToString(), headData.ExchangeLoss.ToString().Trim());
                                }
                            }
                            msCwVouitemsGl3.FCYEXRATE = 1m;
                            msCwVouitemsGl3.ISDEPTACC = false;
                            msCwVouitemsGl3.ISEMPLACC = false;
                            msCwVouitemsGl3.ISCORPACC = false;
                            msCwVouitemsGl3.ISITEMACC = false;
                            msCwVouitemsGl3.EXPLAN = "结转汇兑损失";
                            msCwVouitemsGl3.cType = "损失";
                            lossLineCount++;
                            if (headData.cType.ToString().Trim() == "1")
                            {
                                msCwVouitemsGl3.ORDNO = lossOrdNo.Trim();
                            }
                            msCwVouitemsGl3.MODIFIEDUSER = strUserID;
                            msCwVouitemsGl3.PACCID = "";
                            msCwVouitemsGl3.PROPERTY = 0;
                            msCwVouitemsGl3.GRADE = 0;
                            msCwVouitemsGl3.QTYUNIT = "";
                            msCwVouitemsGl3.QTYDR = 0m;
                            msCwVouitemsGl3.QTYCR = 0m;
                            msCwVouitemsGl3.CORPID = "";
                            msCwVouitemsGl3.DEPTID = "";
                            msCwVouitemsGl3.EMPLID = "";
                            msCwVouitemsGl3.ITEMID = "0";
                            msCwVouitemsGl3.PITEMID = 0;
                            msCwVouitemsGl3.FIELD1 = "";
                            msCwVouitemsGl3.FIELD2 = "";
                            msCwVouitemsGl3.FIELD3 = "";
                            msCwVouitemsGl3.FIELD4 = "";
                            msCwVouitemsGl3.FIELD5 = "";
                            msCwVouitemsGl3.FIELD6 = "";
                            msCwVouitemsGl3.FIELD7 = "";
                            msCwVouitemsGl3.FIELD8 = "";
                            msCwVouitemsGl3.FIELD9 = "";
                            msCwVouitemsGl3.FIELD10 = "";
                            msCwVouitemsGl3.ISSYS = false;
                            msCwVouitemsGl3.FSETTLCODE = "";
                            msCwVouitemsGl3.FSETTLENO = "";
                            msCwVouitemsGl3.BLNO = "";
                            exchangeItems.Add(msCwVouitemsGl3);
                        }
                        if (headData.cType.ToString().Trim() == "2")
                        {
                            MsCwVouchersGl msCwVouchersGl2 = new MsCwVouchersGl();
                            msCwVouchersGl2.ORDNO = exchangeOrdNo.Trim();
                            DateTime dateTime = DateTime.Parse(headData.VOUDATE.ToString().Trim());
                            msCwVouchersGl2.VOUDATE = dateTime.ToString().Trim();
                            msCwVouchersGl2.ACCYEAR = dateTime.Year.ToString().Trim();
                            string exchangeMonth = dateTime.Month.ToString().Trim();
                            if (exchangeMonth.Length == 1)
                            {
                                exchangeMonth = "0" + exchangeMonth;
                            }
                            msCwVouchersGl2.VKNO = headData.VKNO.ToString().Trim();
                            msCwVouchersGl2.VOUNO = vouNo;
                            msCwVouchersGl2.ACCMONTH = exchangeMonth;
                            string exchangeVouAllNo = msCwVouchersGl2.VOUNO.ToString();
                            for (int i = 0; i < 4 - msCwVouchersGl2.VOUNO.ToString().Length; i++)
                            {
                                exchangeVouAllNo = "0" + exchangeVouAllNo;
                            }
                            exchangeVouAllNo = msCwVouchersGl2.VKNO + msCwVouchersGl2.ACCYEAR + exchangeMonth + exchangeVouAllNo;
                            msCwVouchersGl2.VOUALLNO = exchangeVouAllNo;
                            msCwVouchersGl2.ATTACHS = 0;
                            msCwVouchersGl2.AMTDR = 0m;
                            msCwVouchersGl2.AMTCR = 0m;
                            msCwVouchersGl2.FCY = "";
                            msCwVouchersGl2.QTY = "";
                            msCwVouchersGl2.VOUPROP = "";
                            msCwVouchersGl2.PREPARED = strSHOWNAME.Trim();
                            msCwVouchersGl2.CHECKED = "";
                            msCwVouchersGl2.ENTERED = "";
                            msCwVouchersGl2.ERRMSG = "";
                            msCwVouchersGl2.ISDELETE = false;
                            msCwVouchersGl2.DELETEUSER = "";
                            msCwVouchersGl2.CarryOverType = "期末调汇";
                            exchangeVouchers.Add(msCwVouchersGl2);
                        }
                        else
                        {
                            if (gainLineCount > 0)
                            {
                                MsCwVouchersGl msCwVouchersGl3 = new MsCwVouchersGl();
                                msCwVouchersGl3.ORDNO = exchangeOrdNo.Trim();
                                DateTime dateTime2 = DateTime.Parse(headData.VOUDATE.ToString().Trim());
                                msCwVouchersGl3.VOUDATE = dateTime2.ToString().Trim();
                                msCwVouchersGl3.ACCYEAR = dateTime2.Year.ToString().Trim();
                                string gainMonth = dateTime2.Month.ToString().Trim();
                                if (gainMonth.Length == 1)
                                {
                                    gainMonth = "0" + gainMonth;
                                }
                                msCwVouchersGl3.VKNO = headData.VKNO.ToString().Trim();
                                msCwVouchersGl3.VOUNO = vouNo;
                                msCwVouchersGl3.ACCMONTH = gainMonth;
                                string gainVouAllNo = msCwVouchersGl3.VOUNO.ToString();
                                for (int i = 0; i < 4 - msCwVouchersGl3.VOUNO.ToString().Length; i++)
                                {
                                    gainVouAllNo = "0" + gainVouAllNo;
                                }
                                gainVouAllNo = msCwVouchersGl3.VKNO + msCwVouchersGl3.ACCYEAR + gainMonth + gainVouAllNo;
                                msCwVouchersGl3.VOUALLNO = gainVouAllNo;
                                msCwVouchersGl3.ATTACHS = 0;
                                msCwVouchersGl3.AMTDR = 0m;
                                msCwVouchersGl3.AMTCR = 0m;
                                msCwVouchersGl3.FCY = "";
                                msCwVouchersGl3.QTY = "";
                                msCwVouchersGl3.VOUPROP = "";
                                msCwVouchersGl3.PREPARED = strSHOWNAME.Trim();
                                msCwVouchersGl3.CHECKED = "";
                                msCwVouchersGl3.ENTERED = "";
                                msCwVouchersGl3.ERRMSG = "";
                                msCwVouchersGl3.ISDELETE = false;
                                msCwVouchersGl3.DELETEUSER = "";
                                msCwVouchersGl3.CarryOverType = "期末调汇";
                                exchangeVouchers.Add(msCwVouchersGl3);
                                if (lossLineCount > 0)
                                {
                                    MsCwVouchersGl msCwVouchersGl4 = new MsCwVouchersGl();
                                    msCwVouchersGl4.ORDNO = lossOrdNo.Trim();
                                    dateTime2 = DateTime.Parse(headData.VOUDATE.ToString().Trim());
                                    msCwVouchersGl4.VOUDATE = dateTime2.ToString().Trim();
                                    msCwVouchersGl4.ACCYEAR = dateTime2.Year.ToString().Trim();
                                    string lossMonth = dateTime2.Month.ToString().Trim();
                                    if (lossMonth.Length == 1)
                                    {
                                        lossMonth = "0" + lossMonth;
                                    }
                                    msCwVouchersGl4.VKNO = headData.VKNO.ToString().Trim();
                                    vouNo = (int.Parse(vouNo) + 1).ToString().Trim();
                                    msCwVouchersGl4.VOUNO = vouNo;
                                    msCwVouchersGl4.ACCMONTH = lossMonth;
                                    string lossVouAllNo = msCwVouchersGl4.VOUNO.ToString();
                                    for (int i = 0; i < 4 - msCwVouchersGl4.VOUNO.ToString().Length; i++)
                                    {
                                        lossVouAllNo = "0" + lossVouAllNo;
                                    }
                                    lossVouAllNo = msCwVouchersGl4.VKNO + msCwVouchersGl4.ACCYEAR + lossMonth + lossVouAllNo;
                                    msCwVouchersGl4.VOUALLNO = lossVouAllNo;
                                    msCwVouchersGl4.ATTACHS = 0;
                                    msCwVouchersGl4.AMTDR = 0m;
                                    msCwVouchersGl4.AMTCR = 0m;
                                    msCwVouchersGl4.FCY = "";
                                    msCwVouchersGl4.QTY = "";
                                    msCwVouchersGl4.VOUPROP = "";
                                    msCwVouchersGl4.PREPARED = strSHOWNAME.Trim();
                                    msCwVouchersGl4.CHECKED = "";
                                    msCwVouchersGl4.ENTERED = "";
                                    msCwVouchersGl4.ERRMSG = "";
                                    msCwVouchersGl4.ISDELETE = false;
                                    msCwVouchersGl4.DELETEUSER = "";
                                    msCwVouchersGl4.CarryOverType = "期末调汇";
                                    exchangeVouchers.Add(msCwVouchersGl4);
                                }
                            }
                            else
                            {
                                if (lossLineCount > 0)
                                {
                                    MsCwVouchersGl msCwVouchersGl5 = new MsCwVouchersGl();
                                    msCwVouchersGl5.ORDNO = lossOrdNo.Trim();
                                    DateTime dateTime3 = DateTime.Parse(headData.VOUDATE.ToString().Trim());
                                    msCwVouchersGl5.VOUDATE = dateTime3.ToString();
                                    msCwVouchersGl5.ACCYEAR = dateTime3.Year.ToString().Trim();
                                    string lossMonth = dateTime3.Month.ToString().Trim();
                                    if (lossMonth.Length == 1)
                                    {
                                        lossMonth = "0" + lossMonth;
                                    }
                                    msCwVouchersGl5.VKNO = headData.VKNO.ToString().Trim();
                                    msCwVouchersGl5.VOUNO = vouNo;
                                    msCwVouchersGl5.ACCMONTH = lossMonth;
                                    string lossVouAllNo = msCwVouchersGl5.VOUNO.ToString();
                                    for (int i = 0; i < 4 - msCwVouchersGl5.VOUNO.ToString().Length; i++)
                                    {
                                        lossVouAllNo = "0" + lossVouAllNo;
                                    }
                                    lossVouAllNo = msCwVouchersGl5.VKNO + msCwVouchersGl5.ACCYEAR + msCwVouchersGl5.ACCMONTH + lossVouAllNo;
                                    msCwVouchersGl5.VOUALLNO = lossVouAllNo;
                                    msCwVouchersGl5.ATTACHS = 0;
                                    msCwVouchersGl5.AMTDR = 0m;
                                    msCwVouchersGl5.AMTCR = 0m;
                                    msCwVouchersGl5.FCY = "";
                                    msCwVouchersGl5.QTY = "";
                                    msCwVouchersGl5.VOUPROP = "";
                                    msCwVouchersGl5.PREPARED = strSHOWNAME.Trim();
                                    msCwVouchersGl5.CHECKED = "";
                                    msCwVouchersGl5.ENTERED = "";
                                    msCwVouchersGl5.ERRMSG = "";
                                    msCwVouchersGl5.ISDELETE = false;
                                    msCwVouchersGl5.DELETEUSER = "";
                                    msCwVouchersGl5.CarryOverType = "期末调汇";
                                    exchangeVouchers.Add(msCwVouchersGl5);
                                }
                            }
                        }
                    }
                }
                dBResult = new DBResult();
                sqlTransaction = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction);
                try
                {
                    if (bodyList != null)
                    {
                        if (bodyList.Count > 0)
                        {
                            if (exchangeItems != null)
                            {
                                if (exchangeItems.Count > 0)
                                {
                                    StringBuilder stringBuilder = new StringBuilder();
                                    stringBuilder.Append("insert into Cw_Vouitems_Gl(");
                                    stringBuilder.Append("GID,AMTDR,AMTCR,ISFCY,FCYNO,FCYEXRATE,FCYDR,FCYCR,QTYUNIT,QTYDR,QTYCR,ORDNO,EXPLAN,ISDEPTACC,ISEMPLACC,ISCORPACC,ISITEMACC,DEPTID,EMPLID,CORPID,PITEMID,ITEMID,ITEMNO,FIELD10,FIELD9,FIELD8,FIELD7,FIELD6,FIELD5,FIELD4,FIELD3,FIELD2,FIELD1,ACCID,ISSYS,FSETTLCODE,FSETTLENO,MODIFIEDUSER,MODIFIEDTIME,PACCID,ACCNAME,PROPERTY,GRADE,DC,CUSTOMERNAME,SALE,BLNO,ITEMGID,DEPTGID,ACCALL");
                                    stringBuilder.Append(") values (");
                                    stringBuilder.Append("newid(),@AMTDR,@AMTCR,@ISFCY,@FCYNO,@FCYEXRATE,@FCYDR,@FCYCR,@QTYUNIT,@QTYDR,@QTYCR,@ORDNO,@EXPLAN,@ISDEPTACC,@ISEMPLACC,@ISCORPACC,@ISITEMACC,@DEPTID,@EMPLID,@CORPID,@PITEMID,@ITEMID,@ITEMNO,@FIELD10,@FIELD9,@FIELD8,@FIELD7,@FIELD6,@FIELD5,@FIELD4,@FIELD3,@FIELD2,@FIELD1,@ACCID,@ISSYS,@FSETTLCODE,@FSETTLENO,@MODIFIEDUSER,getdate(),@PACCID,@ACCNAME,@PROPERTY,@GRADE,@DC,@CUSTOMERNAME,@SALE,@BLNO,@ITEMGID,@DEPTGID,@ACCALL");
                                    stringBuilder.Append(") ");
                                    SqlParameter[] array = new SqlParameter[]
                                    {
                                        new SqlParameter("@AMTDR", SqlDbType.Decimal, 9),
                                        new SqlParameter("@AMTCR", SqlDbType.Decimal, 9),
                                        new SqlParameter("@ISFCY", SqlDbType.Bit, 1),
                                        new SqlParameter("@FCYNO", SqlDbType.VarChar, 8),
                                        new SqlParameter("@FCYEXRATE", SqlDbType.Decimal, 9),
                                        new SqlParameter("@FCYDR", SqlDbType.Decimal, 9),
                                        new SqlParameter("@FCYCR", SqlDbType.Decimal, 9),
                                        new SqlParameter("@QTYUNIT", SqlDbType.VarChar, 10),
                                        new SqlParameter("@QTYDR", SqlDbType.Decimal, 9),
                                        new SqlParameter("@QTYCR", SqlDbType.Decimal, 9),
                                        new SqlParameter("@ORDNO", SqlDbType.VarChar, 36),
                                        new SqlParameter("@EXPLAN", SqlDbType.VarChar, 60),
                                        new SqlParameter("@ISDEPTACC", SqlDbType.Bit, 1),
                                        new SqlParameter("@ISEMPLACC", SqlDbType.Bit, 1),
                                        new SqlParameter("@ISCORPACC", SqlDbType.Bit, 1),
                                        new SqlParameter("@ISITEMACC", SqlDbType.Bit, 1),
                                        new SqlParameter("@DEPTID", SqlDbType.VarChar, 18),
                                        new SqlParameter("@EMPLID", SqlDbType.VarChar, 18),
                                        new SqlParameter("@CORPID", SqlDbType.VarChar, 18),
                                        new SqlParameter("@PITEMID", SqlDbType.Int, 4),
                                        new SqlParameter("@ITEMID", SqlDbType.VarChar, 50),
                                        new SqlParameter("@ITEMNO", SqlDbType.Int, 4),
                                        new SqlParameter("@FIELD10", SqlDbType.VarChar, 50),
                                        new SqlParameter("@FIELD9", SqlDbType.VarChar, 50),
                                        new SqlParameter("@FIELD8", SqlDbType.VarChar, 50),
                                        new SqlParameter("@FIELD7", SqlDbType.VarChar, 50),
                                        new SqlParameter("@FIELD6", SqlDbType.VarChar, 50),
                                        new SqlParameter("@FIELD5", SqlDbType.VarChar, 50),
                                        new SqlParameter("@FIELD4", SqlDbType.VarChar, 50),
                                        new SqlParameter("@FIELD3", SqlDbType.VarChar, 50),
                                        new SqlParameter("@FIELD2", SqlDbType.VarChar, 50),
                                        new SqlParameter("@FIELD1", SqlDbType.VarChar, 50),
                                        new SqlParameter("@ACCID", SqlDbType.VarChar, 16),
                                        new SqlParameter("@ISSYS", SqlDbType.Bit, 1),
                                        new SqlParameter("@FSETTLCODE", SqlDbType.VarChar, 20),
                                        new SqlParameter("@FSETTLENO", SqlDbType.VarChar, 20),
                                        new SqlParameter("@MODIFIEDUSER", SqlDbType.VarChar, 36),
                                        new SqlParameter("@PACCID", SqlDbType.VarChar, 16),
                                        new SqlParameter("@ACCNAME", SqlDbType.VarChar, 60),
                                        new SqlParameter("@PROPERTY", SqlDbType.Int, 4),
                                        new SqlParameter("@GRADE", SqlDbType.Int, 4),
                                        new SqlParameter("@DC", SqlDbType.VarChar, 1),
                                        new SqlParameter("@CUSTOMERNAME", SqlDbType.VarChar, 20),
                                        new SqlParameter("@SALE", SqlDbType.VarChar, 10),
                                        new SqlParameter("@BLNO", SqlDbType.VarChar, 30),
                                        new SqlParameter("@ITEMGID", SqlDbType.VarChar, 100),
                                        new SqlParameter("@DEPTGID", SqlDbType.VarChar, 100),
                                        new SqlParameter("@ACCALL", SqlDbType.VarChar, 500)
                                    };
                                    foreach (MsCwVouitemsGl current2 in exchangeItems)
                                    {
                                        MsCwVouitemsGl msCwVouitemsGl4 = current2;
                                        array[0].Value = msCwVouitemsGl4.AMTDR;
                                        array[1].Value = msCwVouitemsGl4.AMTCR;
                                        array[2].Value = msCwVouitemsGl4.ISFCY;
                                        array[3].Value = msCwVouitemsGl4.FCYNO;
                                        array[4].Value = msCwVouitemsGl4.FCYEXRATE;
                                        array[5].Value = msCwVouitemsGl4.FCYDR;
                                        array[6].Value = msCwVouitemsGl4.FCYCR;
                                        array[7].Value = msCwVouitemsGl4.QTYUNIT;
                                        array[8].Value = msCwVouitemsGl4.QTYDR;
                                        array[9].Value = msCwVouitemsGl4.QTYCR;
                                        array[10].Value = msCwVouitemsGl4.ORDNO;
                                        array[11].Value = msCwVouitemsGl4.EXPLAN;
                                        array[12].Value = msCwVouitemsGl4.ISDEPTACC;
                                        array[13].Value = msCwVouitemsGl4.ISEMPLACC;
                                        array[14].Value = msCwVouitemsGl4.ISCORPACC;
                                        array[15].Value = msCwVouitemsGl4.ISITEMACC;
                                        array[16].Value = msCwVouitemsGl4.DEPTID;
                                        array[17].Value = msCwVouitemsGl4.EMPLID;
                                        array[18].Value = msCwVouitemsGl4.CORPID;
                                        array[19].Value = msCwVouitemsGl4.PITEMID;
                                        array[20].Value = msCwVouitemsGl4.ITEMID;
                                        array[21].Value = msCwVouitemsGl4.ITEMNO;
                                        array[22].Value = msCwVouitemsGl4.FIELD10;
                                        array[23].Value = msCwVouitemsGl4.FIELD9;
                                        array[24].Value = msCwVouitemsGl4.FIELD8;
                                        array[25].Value = msCwVouitemsGl4.FIELD7;
                                        array[26].Value = msCwVouitemsGl4.FIELD6;
                                        array[27].Value = msCwVouitemsGl4.FIELD5;
                                        array[28].Value = msCwVouitemsGl4.FIELD4;
                                        array[29].Value = msCwVouitemsGl4.FIELD3;
                                        array[30].Value = msCwVouitemsGl4.FIELD2;
                                        array[31].Value = msCwVouitemsGl4.FIELD1;
                                        array[32].Value = msCwVouitemsGl4.ACCID;
                                        array[33].Value = msCwVouitemsGl4.ISSYS;
                                        array[34].Value = msCwVouitemsGl4.FSETTLCODE;
                                        array[35].Value = msCwVouitemsGl4.FSETTLENO;
                                        array[36].Value = msCwVouitemsGl4.MODIFIEDUSER;
                                        array[37].Value = msCwVouitemsGl4.PACCID;
                                        array[38].Value = msCwVouitemsGl4.ACCNAME;
                                        array[39].Value = msCwVouitemsGl4.PROPERTY;
                                        array[40].Value = msCwVouitemsGl4.GRADE;
                                        array[41].Value = msCwVouitemsGl4.DC;
                                        array[42].Value = msCwVouitemsGl4.CUSTOMERNAME;
                                        array[43].Value = msCwVouitemsGl4.SALE;
                                        array[44].Value = msCwVouitemsGl4.BLNO;
                                        array[45].Value = msCwVouitemsGl4.ITEMGID;
                                        array[46].Value = msCwVouitemsGl4.DEPTGID;
                                        array[47].Value = msCwVouitemsGl4.ACCALL;
                                        SqlHelper.ExecuteNonQuery(sqlTransaction, CommandType.Text, stringBuilder.ToString(), array);
                                    }
                                    if (exchangeVouchers != null)
                                    {
                                        if (exchangeVouchers.Count > 0)
                                        {
                                            StringBuilder stringBuilder2 = new StringBuilder();
                                            stringBuilder2.Append("insert into Cw_Vouchers_Gl(");
                                            stringBuilder2.Append("ORDNO,FCY,QTY,VOUPROP,PREPARED,CHECKED,ENTERED,ERRMSG,ISDELETE,VOUNO,VKNO,{0}ACCYEAR,ACCMONTH,ATTACHS,AMTDR,AMTCR,VOUALLNO,CarryOverType");
                                            stringBuilder2.Append(") values (");
                                            stringBuilder2.Append("@ORDNO,@FCY,@QTY,@VOUPROP,@PREPARED,@CHECKED,@ENTERED,@ERRMSG,@ISDELETE,@VOUNO,@VKNO,{1}@ACCYEAR,@ACCMONTH,@ATTACHS,@AMTDR,@AMTCR,@VOUALLNO,@CarryOverType");
                                            stringBuilder2.Append(") ");
                                            SqlParameter[] array2 = new SqlParameter[]
                                            {
                                                new SqlParameter("@ORDNO", SqlDbType.VarChar, 36),
                                                new SqlParameter("@FCY", SqlDbType.VarChar, 1),
                                                new SqlParameter("@QTY", SqlDbType.VarChar, 1),
                                                new SqlParameter("@VOUPROP", SqlDbType.VarChar, 1),
                                                new SqlParameter("@PREPARED", SqlDbType.VarChar, 10),
                                                new SqlParameter("@CHECKED", SqlDbType.VarChar, 10),
                                                new SqlParameter("@ENTERED", SqlDbType.VarChar, 10),
                                                new SqlParameter("@ERRMSG", SqlDbType.VarChar, 6),
                                                new SqlParameter("@ISDELETE", SqlDbType.Bit, 1),
                                                new SqlParameter("@VOUNO", SqlDbType.VarChar, 16),
                                                new SqlParameter("@VKNO", SqlDbType.VarChar, 8),
                                                new SqlParameter("@ACCYEAR", SqlDbType.VarChar, 4),
                                                new SqlParameter("@ACCMONTH", SqlDbType.VarChar, 2),
                                                new SqlParameter("@ATTACHS", SqlDbType.Int, 4),
                                                new SqlParameter("@AMTDR", SqlDbType.Decimal, 9),
                                                new SqlParameter("@AMTCR", SqlDbType.Decimal, 9),
                                                new SqlParameter("@VOUALLNO", SqlDbType.VarChar, 16),
                                                new SqlParameter("@CarryOverType", SqlDbType.VarChar, 50)
                                            };
                                            foreach (MsCwVouchersGl current3 in exchangeVouchers)
                                            {
                                                array2[0].Value = current3.ORDNO;
                                                array2[1].Value = current3.FCY;
                                                array2[2].Value = current3.QTY;
                                                array2[3].Value = current3.VOUPROP;
                                                array2[4].Value = current3.PREPARED;
                                                array2[5].Value = current3.CHECKED;
                                                array2[6].Value = current3.ENTERED;
                                                array2[7].Value = current3.ERRMSG;
                                                array2[8].Value = current3.ISDELETE;
                                                array2[9].Value = current3.VOUNO;
                                                array2[10].Value = current3.VKNO;
                                                array2[11].Value = current3.ACCYEAR;
                                                array2[12].Value = current3.ACCMONTH;
                                                array2[13].Value = current3.ATTACHS;
                                                array2[14].Value = current3.AMTDR;
                                                array2[15].Value = current3.AMTCR;
                                                array2[16].Value = current3.VOUALLNO;
                                                array2[17].Value = current3.CarryOverType;
                                                string value = (current3.VOUDATE.ToString().IndexOf("0001") > -1) ? "" : ("'" + current3.VOUDATE.ToString() + "',");
                                                string vouDateColumn = value.Equals("") ? "" : "VOUDATE,";
                                                string sql2 = string.Format(stringBuilder2.ToString(), vouDateColumn, value);
                                                SqlHelper.ExecuteNonQuery(sqlTransaction, CommandType.Text, sql2, array2);
                                            }
                                        }
                                    }
                                    vouNo = (int.Parse(vouNo) + 1).ToString().Trim();
                                }
                            }
                        }
                    }
                    sqlTransaction.Commit();
                }
                catch (Exception)
                {
                    sqlTransaction.Rollback();
                    dBResult.Success = false;
                    dBResult.Message = "操作出现错误，请重试!";
                    return dBResult;
                }
                finally
                {
                    SqlHelper.CloseConnection();
                    sqlTransaction.Dispose();
                }
            }
            List<MsCwVouitemsGl> profitItems = new List<MsCwVouitemsGl>();
            string profitOrdNo = getGid();
            int profitItemNo = 1;
            decimal debitTotal = 0m;
            decimal creditTotal = 0m;
            decimal netBalance = 0m;
            sql = "select *,AMTDRCE=(case when DC2='借' then ((AMTDR+AMTDR3)-(AMTCR+AMTCR3)) else 0 end),AMTCRCE=(case when DC2='贷' then ((AMTCR+AMTCR3)-(AMTDR+AMTDR3)) else 0 end) from ( select ACCID,ACCNAME,ACCALL,CUSTOMERNAME,SALE,ITEMNAME,DEPTNAME,sum(AMTDR) as AMTDR,sum(AMTCR) as AMTCR,DC,DC2,AMTDR3=ISNULL((select top 1 QTYYEARDR from cw_genleg_accitems where CURRENCY=a.FCYNO and DEPTACC=a.DEPTNAME and EMPLACC=a.SALE and CORPACC=a.CUSTOMERNAME and ITEMACC=a.ITEMNAME and ACCDATE=SUBSTRING(convert(varchar,'" + headData.VOUDATE + "',23),1,7) and LINKGID=(SELECT top 1 GID from cw_accitems_gl where [YEAR]=SUBSTRING('" + headData.VOUDATE + "',1,4) and ACCID=a.ACCID)),0),AMTCR3=ISNULL((select top 1 QTYYEARCR from cw_genleg_accitems where CURRENCY=a.FCYNO and DEPTACC=a.DEPTNAME and EMPLACC=a.SALE and CORPACC=a.CUSTOMERNAME and ITEMACC=a.ITEMNAME and ACCDATE=SUBSTRING(convert(varchar,'" + headData.VOUDATE + "',23),1,7) and LINKGID=(SELECT top 1 GID from cw_accitems_gl where [YEAR]=SUBSTRING('" + headData.VOUDATE + "',1,4) and ACCID=a.ACCID)),0) from ( select *,DC2=ISNULL((select top 1 DC from cw_accitems_gl where ACCID=Cw_Vouitems_Gl.ACCID and [YEAR]=SUBSTRING(convert(varchar,'" + headData.VOUDATE + "',23),1,4)),''),ITEMNAME=ISNULL((select top 1 ITEMNAME from cw_item where GID=Cw_Vouitems_Gl.ITEMGID),''),DEPTNAME=ISNULL((select top 1 DEPTNAME from sys_dept where GID=Cw_Vouitems_Gl.DEPTGID),'') from Cw_Vouitems_Gl where 1=1 and ACCID in (select ACCID from [cw_accitems_gl] where [YEAR]=SUBSTRING('" + aCCDATE + "',1,4) and ACCATTRIBUTE='损益')  and ORDNO in(select ORDNO FROM Cw_Vouchers_Gl where SUBSTRING(convert(varchar,VOUDATE,23),1,7)=SUBSTRING(convert(varchar,'" + headData.VOUDATE + "',23),1,7) and CarryOverType<>'结转损益') and FCYNO='RMB') as a group BY ACCID,ACCNAME,ACCALL,CUSTOMERNAME,SALE,ITEMNAME,DEPTNAME,DC,DC2,FCYNO) as b order by ACCID,ACCNAME,ACCALL,CUSTOMERNAME,SALE,ITEMNAME,DEPTNAME";
            DataSet allSQL4 = td_ALL_DA.GetAllSQL(sql);
            if (allSQL4 != null)
            {
                if (allSQL4.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < allSQL4.Tables[0].Rows.Count; i++)
                    {
                        MsCwVouitemsGl msCwVouitemsGl6 = new MsCwVouitemsGl();
                        msCwVouitemsGl6.GID = Guid.NewGuid().ToString();
                        msCwVouitemsGl6.ORDNO = profitOrdNo.Trim();
                        msCwVouitemsGl6.ITEMNO = profitItemNo;
                        profitItemNo++;
                        msCwVouitemsGl6.PACCID = "";
                        msCwVouitemsGl6.PROPERTY = 0;
                        msCwVouitemsGl6.GRADE = 0;
                        if (allSQL4.Tables[0].Rows[i]["DC2"].ToString().Trim() == "贷")
                        {
                            if (decimal.Parse(allSQL4.Tables[0].Rows[i]["AMTCRCE"].ToString().Trim()) == 0m)
                            {
                                msCwVouitemsGl6.AMTDR = -decimal.Parse(allSQL4.Tables[0].Rows[i]["AMTDRCE"].ToString().Trim());
                            }
                            else
                            {
                                msCwVouitemsGl6.AMTDR = decimal.Parse(allSQL4.Tables[0].Rows[i]["AMTCRCE"].ToString().Trim());
                            }
                            debitTotal += msCwVouitemsGl6.AMTDR;
                            msCwVouitemsGl6.AMTCR = 0m;
                            msCwVouitemsGl6.FCYDR = 0m;
                            msCwVouitemsGl6.FCYCR = 0m;
                            msCwVouitemsGl6.DC = "D";
                        }
                        else
                        {
                            if (decimal.Parse(allSQL4.Tables[0].Rows[i]["AMTCRCE"].ToString().Trim()) == 0m)
                            {
                                msCwVouitemsGl6.AMTCR = decimal.Parse(allSQL4.Tables[0].Rows[i]["AMTDRCE"].ToString().Trim());
                            }
                            else
                            {
                                msCwVouitemsGl6.AMTCR = -decimal.Parse(allSQL4.Tables[0].Rows[i]["AMTCRCE"].ToString().Trim());
                            }
                            creditTotal += msCwVouitemsGl6.AMTCR;
                            msCwVouitemsGl6.AMTDR = 0m;
                            msCwVouitemsGl6.FCYDR = 0m;
                            msCwVouitemsGl6.FCYCR = 0m;
                            msCwVouitemsGl6.DC = "C";
                        }
                        if (headData.cbJZFS.ToString().Trim() == "true")
                        {
                            if (decimal.Parse(allSQL4.Tables[0].Rows[i]["AMTCRCE"].ToString().Trim()) == 0m)
                            {
                                msCwVouitemsGl6.AMTDR = 0m;
                                msCwVouitemsGl6.AMTCR = decimal.Parse(allSQL4.Tables[0].Rows[i]["AMTDRCE"].ToString().Trim());
                                creditTotal += msCwVouitemsGl6.AMTCR;
                                msCwVouitemsGl6.DC = "C";
                                if (decimal.Parse(allSQL4.Tables[0].Rows[i]["AMTDRCE"].ToString().Trim()) < 0m)
                                {
                                    msCwVouitemsGl6.AMTDR = -decimal.Parse(allSQL4.Tables[0].Rows[i]["AMTDRCE"].ToString().Trim());
                                    msCwVouitemsGl6.AMTCR = 0m;
                                    debitTotal += msCwVouitemsGl6.AMTDR;
                                    msCwVouitemsGl6.DC = "D";
                                }
                            }
                            else
                            {
                                msCwVouitemsGl6.AMTDR = decimal.Parse(allSQL4.Tables[0].Rows[i]["AMTCRCE"].ToString().Trim());
                                msCwVouitemsGl6.AMTCR = 0m;
                                debitTotal += msCwVouitemsGl6.AMTDR;
                                msCwVouitemsGl6.DC = "D";
                                if (decimal.Parse(allSQL4.Tables[0].Rows[i]["AMTCRCE"].ToString().Trim()) < 0m)
                                {
                                    msCwVouitemsGl6.AMTDR = 0m;
                                    msCwVouitemsGl6.AMTCR = -decimal.Parse(allSQL4.Tables[0].Rows[i]["AMTCRCE"].ToString().Trim());
                                    creditTotal += msCwVouitemsGl6.AMTCR;
                                    msCwVouitemsGl6.DC = "C";
                                }
                            }
                            msCwVouitemsGl6.FCYCR = 0m;
                            msCwVouitemsGl6.FCYCR = 0m;
                        }
                        msCwVouitemsGl6.ISFCY = false;
                        msCwVouitemsGl6.FCYNO = "RMB";
                        msCwVouitemsGl6.SALE = allSQL4.Tables[0].Rows[i]["SALE"].ToString().Trim();
                        msCwVouitemsGl6.CUSTOMERNAME = allSQL4.Tables[0].Rows[i]["CUSTOMERNAME"].ToString().Trim();
                        sql = "select top 1 GID from cw_item WITH(NOLOCK) where ITEMNAME='" + allSQL4.Tables[0].Rows[i]["ITEMNAME"].ToString().Trim() + "'";
                        msCwVouitemsGl6.ITEMGID = td_ALL_DA.GetStrSQL("GID", sql);
                        sql = "select top 1 GID from sys_dept WITH(NOLOCK) where DEPTNAME='" + allSQL4.Tables[0].Rows[i]["DEPTNAME"].ToString().Trim() + "'";
                        msCwVouitemsGl6.DEPTGID = td_ALL_DA.GetStrSQL("GID", sql);
                        msCwVouitemsGl6.ACCALL = allSQL4.Tables[0].Rows[i]["ACCALL"].ToString().Trim();
                        msCwVouitemsGl6.ACCID = allSQL4.Tables[0].Rows[i]["ACCID"].ToString().Trim();
                        msCwVouitemsGl6.ACCNAME = allSQL4.Tables[0].Rows[i]["ACCNAME"].ToString().Trim();
                        msCwVouitemsGl6.FCYEXRATE = 1m;
                        msCwVouitemsGl6.ISDEPTACC = false;
                        msCwVouitemsGl6.ISEMPLACC = false;
                        msCwVouitemsGl6.ISCORPACC = false;
                        msCwVouitemsGl6.ISITEMACC = false;
                        msCwVouitemsGl6.EXPLAN = "结转本期损益";
                        if (allSQL4.Tables[0].Rows[i]["DEPTNAME"].ToString().Trim() != "")
                        {
                            msCwVouitemsGl6.ISDEPTACC = true;
                        }
                        if (allSQL4.Tables[0].Rows[i]["SALE"].ToString().Trim() != "")
                        {
                            msCwVouitemsGl6.ISEMPLACC = true;
                        }
                        if (allSQL4.Tables[0].Rows[i]["CUSTOMERNAME"].ToString().Trim() != "")
                        {
                            msCwVouitemsGl6.ISCORPACC = true;
                        }
                        if (allSQL4.Tables[0].Rows[i]["ITEMNAME"].ToString().Trim() != "")
                        {
                            msCwVouitemsGl6.ISITEMACC = true;
                        }
                        msCwVouitemsGl6.MODIFIEDUSER = strUserID;
                        msCwVouitemsGl6.QTYUNIT = "";
                        msCwVouitemsGl6.QTYDR = 0m;
                        msCwVouitemsGl6.QTYCR = 0m;
                        msCwVouitemsGl6.CORPID = "";
                        msCwVouitemsGl6.DEPTID = "";
                        msCwVouitemsGl6.EMPLID = "";
                        msCwVouitemsGl6.ITEMID = "0";
                        msCwVouitemsGl6.PITEMID = 0;
                        msCwVouitemsGl6.FIELD1 = "";
                        msCwVouitemsGl6.FIELD2 = "";
                        msCwVouitemsGl6.FIELD3 = "";
                        msCwVouitemsGl6.FIELD4 = "";
                        msCwVouitemsGl6.FIELD5 = "";
                        msCwVouitemsGl6.FIELD6 = "";
                        msCwVouitemsGl6.FIELD7 = "";
                        msCwVouitemsGl6.FIELD8 = "";
                        msCwVouitemsGl6.FIELD9 = "";
                        msCwVouitemsGl6.FIELD10 = "";
                        msCwVouitemsGl6.ISSYS = false;
                        msCwVouitemsGl6.FSETTLCODE = "";
                        msCwVouitemsGl6.FSETTLENO = "";
                        msCwVouitemsGl6.BLNO = "";
                        profitItems.Add(msCwVouitemsGl6);
                    }
                }
            }
            if (debitTotal != creditTotal)
            {
                MsCwVouitemsGl msCwVouitemsGl7 = new MsCwVouitemsGl();
                msCwVouitemsGl7.GID = Guid.NewGuid().ToString();
                msCwVouitemsGl7.ORDNO = profitOrdNo.Trim();
                msCwVouitemsGl7.ITEMNO = profitItemNo;
                profitItemNo++;
                if (debitTotal > creditTotal)
                {
                    msCwVouitemsGl7.AMTDR = 0m;
                    msCwVouitemsGl7.FCYDR = 0m;
                    msCwVouitemsGl7.AMTCR = debitTotal - creditTotal;
                    msCwVouitemsGl7.FCYCR = 0m;
                    msCwVouitemsGl7.DC = "D";
                    netBalance = debitTotal - creditTotal;
                }
                else
                {
                    msCwVouitemsGl7.AMTDR = creditTotal - debitTotal;
                    msCwVouitemsGl7.FCYDR = 0m;
                    msCwVouitemsGl7.AMTCR = 0m;
                    msCwVouitemsGl7.FCYCR = 0m;
                    msCwVouitemsGl7.DC = "C";
                    netBalance = -(creditTotal - debitTotal);
                }
                msCwVouitemsGl7.ISFCY = false;
                msCwVouitemsGl7.FCYNO = "RMB";
                msCwVouitemsGl7.SALE = "";
                msCwVouitemsGl7.CUSTOMERNAME = "";
                msCwVouitemsGl7.ITEMGID = "";
                msCwVouitemsGl7.DEPTGID = "";
                msCwVouitemsGl7.ACCID = "";
                msCwVouitemsGl7.ACCALL = "";
                msCwVouitemsGl7.ACCNAME = headData.CurrentYearProfits.ToString().Trim();
                sql = "select top 1 * from cw_accitems_gl With(NOLOCK) where [YEAR]=SUBSTRING('" + aCCDATE + "',1,4) and ACCNAME='" + msCwVouitemsGl7.ACCNAME.ToString().Trim() + "'";
                DataSet allSQL5 = td_ALL_DA.GetAllSQL(sql);
                if (allSQL5 != null)
                {
                    if (allSQL5.Tables[0].Rows.Count > 0)
                    {
                        msCwVouitemsGl7.ACCID = allSQL5.Tables[0].Rows[0]["ACCID"].ToString();
                        msCwVouitemsGl7.ACCALL = BasicDataRefDAL.setCAGA(allSQL5.Tables[0].Rows[0]["PACCGID"].ToString(), headData.CurrentYearProfits.ToString().Trim());
                    }
                }
                msCwVouitemsGl7.FCYEXRATE = 1m;
                msCwVouitemsGl7.ISDEPTACC = false;
                msCwVouitemsGl7.ISEMPLACC = false;
                msCwVouitemsGl7.ISCORPACC = false;
                msCwVouitemsGl7.ISITEMACC = false;
                msCwVouitemsGl7.EXPLAN = "结转本期损益";
                msCwVouitemsGl7.MODIFIEDUSER = strUserID;
                msCwVouitemsGl7.PACCID = "";
                msCwVouitemsGl7.PROPERTY = 0;
                msCwVouitemsGl7.GRADE = 0;
                msCwVouitemsGl7.QTYUNIT = "";
                msCwVouitemsGl7.QTYDR = 0m;
                msCwVouitemsGl7.QTYCR = 0m;
                msCwVouitemsGl7.CORPID = "";
                msCwVouitemsGl7.DEPTID = "";
                msCwVouitemsGl7.EMPLID = "";
                msCwVouitemsGl7.ITEMID = "0";
                msCwVouitemsGl7.PITEMID = 0;
                msCwVouitemsGl7.FIELD1 = "";
                msCwVouitemsGl7.FIELD2 = "";
                msCwVouitemsGl7.FIELD3 = "";
                msCwVouitemsGl7.FIELD4 = "";
                msCwVouitemsGl7.FIELD5 = "";
                msCwVouitemsGl7.FIELD6 = "";
                msCwVouitemsGl7.FIELD7 = "";
                msCwVouitemsGl7.FIELD8 = "";
                msCwVouitemsGl7.FIELD9 = "";
                msCwVouitemsGl7.FIELD10 = "";
                msCwVouitemsGl7.ISSYS = false;
                msCwVouitemsGl7.FSETTLCODE = "";
                msCwVouitemsGl7.FSETTLENO = "";
                msCwVouitemsGl7.BLNO = "";
                profitItems.Add(msCwVouitemsGl7);
            }
            MsCwVouchersGl msCwVouchersGl6 = new MsCwVouchersGl();
            msCwVouchersGl6.ORDNO = profitOrdNo.Trim();
            DateTime dateTime4 = DateTime.Parse(headData.VOUDATE.ToString().Trim());
            msCwVouchersGl6.VOUDATE = dateTime4.ToString();
            msCwVouchersGl6.ACCYEAR = dateTime4.Year.ToString();
            string profitMonth = dateTime4.Month.ToString();
            if (profitMonth.Length == 1)
            {
                profitMonth = "0" + profitMonth;
            }
            msCwVouchersGl6.VKNO = headData.VKNO.ToString().Trim();
            msCwVouchersGl6.VOUNO = vouNo;
            msCwVouchersGl6.ACCMONTH = profitMonth;
            string profitVouAllNo = msCwVouchersGl6.VOUNO.ToString();
            for (int i = 0; i < 4 - msCwVouchersGl6.VOUNO.ToString().Length; i++)
            {
                profitVouAllNo = "0" + profitVouAllNo;
            }
            profitVouAllNo = msCwVouchersGl6.VKNO + msCwVouchersGl6.ACCYEAR + profitMonth + profitVouAllNo;
            msCwVouchersGl6.VOUALLNO = profitVouAllNo;
            msCwVouchersGl6.ATTACHS = 0;
            msCwVouchersGl6.AMTDR = 0m;
            msCwVouchersGl6.AMTCR = 0m;
            msCwVouchersGl6.FCY = "";
            msCwVouchersGl6.QTY = "";
            msCwVouchersGl6.VOUPROP = "";
            msCwVouchersGl6.PREPARED = strSHOWNAME.Trim();
            msCwVouchersGl6.CHECKED = "";
            msCwVouchersGl6.ENTERED = "";
            msCwVouchersGl6.ERRMSG = "";
            msCwVouchersGl6.ISDELETE = false;
            msCwVouchersGl6.DELETEUSER = "";
            msCwVouchersGl6.CarryOverType = "结转损益";
            sqlTransaction = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction);
            try
            {
                sql = "select top 1 gid from cw_carry_accitems With(NOLOCK)";
                string carryAccitemsGid = td_ALL_DA.GetStrSQL("gid", sql);
                if (carryAccitemsGid == "")
                {
                    sql = "INSERT INTO [cw_carry_accitems]([GID],[ExchangeGains],[ExchangeLoss],[CurrentYearProfits],[UndistributedProfit],[CORPID],[MODIFIEDUSER],[MODIFIEDTIME]) VALUES(newid(),@ExchangeGains,@ExchangeLoss,@CurrentYearProfits,@UndistributedProfit,@CORPID,@MODIFIEDUSER,GETDATE())";
                    SqlHelper.ExecuteNonQuery(sqlTransaction, CommandType.Text, sql, GetCarryParameters(headData, companyid, strUserID, carryAccitemsGid));
                }
                else
                {
                    sql = "UPDATE [cw_carry_accitems] SET [ExchangeGains] = @ExchangeGains,[ExchangeLoss] = @ExchangeLoss,[CurrentYearProfits] = @CurrentYearProfits,[UndistributedProfit] = @UndistributedProfit,[CORPID] = @CORPID,[MODIFIEDUSER] = @MODIFIEDUSER,[MODIFIEDTIME] = GETDATE() WHERE [GID] = @GID";
                    SqlHelper.ExecuteNonQuery(sqlTransaction, CommandType.Text, sql, GetCarryParameters(headData, companyid, strUserID, carryAccitemsGid));
                }
                if (profitItems != null)
                {
                    if (profitItems.Count > 0)
                    {
                        StringBuilder stringBuilder3 = new StringBuilder();
                        stringBuilder3.Append("insert into Cw_Vouitems_Gl(");
                        stringBuilder3.Append("GID,AMTDR,AMTCR,ISFCY,FCYNO,FCYEXRATE,FCYDR,FCYCR,QTYUNIT,QTYDR,QTYCR,ORDNO,EXPLAN,ISDEPTACC,ISEMPLACC,ISCORPACC,ISITEMACC,DEPTID,EMPLID,CORPID,PITEMID,ITEMID,ITEMNO,FIELD10,FIELD9,FIELD8,FIELD7,FIELD6,FIELD5,FIELD4,FIELD3,FIELD2,FIELD1,ACCID,ISSYS,FSETTLCODE,FSETTLENO,MODIFIEDUSER,MODIFIEDTIME,PACCID,ACCNAME,PROPERTY,GRADE,DC,CUSTOMERNAME,SALE,BLNO,ITEMGID,DEPTGID,ACCALL");
                        stringBuilder3.Append(") values (");
                        stringBuilder3.Append("newid(),@AMTDR,@AMTCR,@ISFCY,@FCYNO,@FCYEXRATE,@FCYDR,@FCYCR,@QTYUNIT,@QTYDR,@QTYCR,@ORDNO,@EXPLAN,@ISDEPTACC,@ISEMPLACC,@ISCORPACC,@ISITEMACC,@DEPTID,@EMPLID,@CORPID,@PITEMID,@ITEMID,@ITEMNO,@FIELD10,@FIELD9,@FIELD8,@FIELD7,@FIELD6,@FIELD5,@FIELD4,@FIELD3,@FIELD2,@FIELD1,@ACCID,@ISSYS,@FSETTLCODE,@FSETTLENO,@MODIFIEDUSER,getdate(),@PACCID,@ACCNAME,@PROPERTY,@GRADE,@DC,@CUSTOMERNAME,@SALE,@BLNO,@ITEMGID,@DEPTGID,@ACCALL");
                        stringBuilder3.Append(") ");
                        SqlParameter[] array3 = new SqlParameter[]
                        {
                            new SqlParameter("@AMTDR", SqlDbType.Decimal, 9),
                            new SqlParameter("@AMTCR", SqlDbType.Decimal, 9),
                            new SqlParameter("@ISFCY", SqlDbType.Bit, 1),
                            new SqlParameter("@FCYNO", SqlDbType.VarChar, 8),
                            new SqlParameter("@FCYEXRATE", SqlDbType.Decimal, 9),
                            new SqlParameter("@FCYDR", SqlDbType.Decimal, 9),
                            new SqlParameter("@FCYCR", SqlDbType.Decimal, 9),
                            new SqlParameter("@QTYUNIT", SqlDbType.VarChar, 10),
                            new SqlParameter("@QTYDR", SqlDbType.Decimal, 9),
                            new SqlParameter("@QTYCR", SqlDbType.Decimal, 9),
                            new SqlParameter("@ORDNO", SqlDbType.VarChar, 36),
                            new SqlParameter("@EXPLAN", SqlDbType.VarChar, 60),
                            new SqlParameter("@ISDEPTACC", SqlDbType.Bit, 1),
                            new SqlParameter("@ISEMPLACC", SqlDbType.Bit, 1),
                            new SqlParameter("@ISCORPACC", SqlDbType.Bit, 1),
                            new SqlParameter("@ISITEMACC", SqlDbType.Bit, 1),
                            new SqlParameter("@DEPTID", SqlDbType.VarChar, 18),
                            new SqlParameter("@EMPLID", SqlDbType.VarChar, 18),
                            new SqlParameter("@CORPID", SqlDbType.VarChar, 18),
                            new SqlParameter("@PITEMID", SqlDbType.Int, 4),
                            new SqlParameter("@ITEMID", SqlDbType.VarChar, 50),
                            new SqlParameter("@ITEMNO", SqlDbType.Int, 4),
                            new SqlParameter("@FIELD10", SqlDbType.VarChar, 50),
                            new SqlParameter("@FIELD9", SqlDbType.VarChar, 50),
                            new SqlParameter("@FIELD8", SqlDbType.VarChar, 50),
                            new SqlParameter("@FIELD7", SqlDbType.VarChar, 50),
                            new SqlParameter("@FIELD6", SqlDbType.VarChar, 50),
                            new SqlParameter("@FIELD5", SqlDbType.VarChar, 50),
                            new SqlParameter("@FIELD4", SqlDbType.VarChar, 50),
                            new SqlParameter("@FIELD3", SqlDbType.VarChar, 50),
                            new SqlParameter("@FIELD2", SqlDbType.VarChar, 50),
                            new SqlParameter("@FIELD1", SqlDbType.VarChar, 50),
                            new SqlParameter("@ACCID", SqlDbType.VarChar, 16),
                            new SqlParameter("@ISSYS", SqlDbType.Bit, 1),
                            new SqlParameter("@FSETTLCODE", SqlDbType.VarChar, 20),
                            new SqlParameter("@FSETTLENO", SqlDbType.VarChar, 20),
                            new SqlParameter("@MODIFIEDUSER", SqlDbType.VarChar, 36),
                            new SqlParameter("@PACCID", SqlDbType.VarChar, 16),
                            new SqlParameter("@ACCNAME", SqlDbType.VarChar, 60),
                            new SqlParameter("@PROPERTY", SqlDbType.Int, 4),
                            new SqlParameter("@GRADE", SqlDbType.Int, 4),
                            new SqlParameter("@DC", SqlDbType.VarChar, 1),
                            new SqlParameter("@CUSTOMERNAME", SqlDbType.VarChar, 20),
                            new SqlParameter("@SALE", SqlDbType.VarChar, 10),
                            new SqlParameter("@BLNO", SqlDbType.VarChar, 30),
                            new SqlParameter("@ITEMGID", SqlDbType.VarChar, 100),
                            new SqlParameter("@DEPTGID", SqlDbType.VarChar, 100),
                            new SqlParameter("@ACCALL", SqlDbType.VarChar, 500)
                        };
                        foreach (MsCwVouitemsGl current4 in profitItems)
                        {
                            MsCwVouitemsGl msCwVouitemsGl7 = current4;
                            array3[0].Value = msCwVouitemsGl7.AMTDR;
                            array3[1].Value = msCwVouitemsGl7.AMTCR;
                            array3[2].Value = msCwVouitemsGl7.ISFCY;
                            array3[3].Value = msCwVouitemsGl7.FCYNO;
                            array3[4].Value = msCwVouitemsGl7.FCYEXRATE;
                            array3[5].Value = msCwVouitemsGl7.FCYDR;
                            array3[6].Value = msCwVouitemsGl7.FCYCR;
                            array3[7].Value = msCwVouitemsGl7.QTYUNIT;
                            array3[8].Value = msCwVouitemsGl7.QTYDR;
                            array3[9].Value = msCwVouitemsGl7.QTYCR;
                            array3[10].Value = msCwVouitemsGl7.ORDNO;
                            array3[11].Value = msCwVouitemsGl7.EXPLAN;
                            array3[12].Value = msCwVouitemsGl7.ISDEPTACC;
                            array3[13].Value = msCwVouitemsGl7.ISEMPLACC;
                            array3[14].Value = msCwVouitemsGl7.ISCORPACC;
                            array3[15].Value = msCwVouitemsGl7.ISITEMACC;
                            array3[16].Value = msCwVouitemsGl7.DEPTID;
                            array3[17].Value = msCwVouitemsGl7.EMPLID;
                            array3[18].Value = msCwVouitemsGl7.CORPID;
                            array3[19].Value = msCwVouitemsGl7.PITEMID;
                            array3[20].Value = msCwVouitemsGl7.ITEMID;
                            array3[21].Value = msCwVouitemsGl7.ITEMNO;
                            array3[22].Value = msCwVouitemsGl7.FIELD10;
                            array3[23].Value = msCwVouitemsGl7.FIELD9;
                            array3[24].Value = msCwVouitemsGl7.FIELD8;
                            array3[25].Value = msCwVouitemsGl7.FIELD7;
                            array3[26].Value = msCwVouitemsGl7.FIELD6;
                            array3[27].Value = msCwVouitemsGl7.FIELD5;
                            array3[28].Value = msCwVouitemsGl7.FIELD4;
                            array3[29].Value = msCwVouitemsGl7.FIELD3;
                            array3[30].Value = msCwVouitemsGl7.FIELD2;
                            array3[31].Value = msCwVouitemsGl7.FIELD1;
                            array3[32].Value = msCwVouitemsGl7.ACCID;
                            array3[33].Value = msCwVouitemsGl7.ISSYS;
                            array3[34].Value = msCwVouitemsGl7.FSETTLCODE;
                            array3[35].Value = msCwVouitemsGl7.FSETTLENO;
                            array3[36].Value = msCwVouitemsGl7.MODIFIEDUSER;
                            array3[37].Value = msCwVouitemsGl7.PACCID;
                            array3[38].Value = msCwVouitemsGl7.ACCNAME;
                            array3[39].Value = msCwVouitemsGl7.PROPERTY;
                            array3[40].Value = msCwVouitemsGl7.GRADE;
                            array3[41].Value = msCwVouitemsGl7.DC;
                            array3[42].Value = msCwVouitemsGl7.CUSTOMERNAME;
                            array3[43].Value = msCwVouitemsGl7.SALE;
                            array3[44].Value = msCwVouitemsGl7.BLNO;
                            array3[45].Value = msCwVouitemsGl7.ITEMGID;
                            array3[46].Value = msCwVouitemsGl7.DEPTGID;
                            array3[47].Value = msCwVouitemsGl7.ACCALL;
                            SqlHelper.ExecuteNonQuery(sqlTransaction, CommandType.Text, stringBuilder3.ToString(), array3);
                        }
                        if (msCwVouchersGl6 != null)
                        {
                            StringBuilder stringBuilder4 = new StringBuilder();
                            stringBuilder4.Append("insert into Cw_Vouchers_Gl(");
                            stringBuilder4.Append("ORDNO,FCY,QTY,VOUPROP,PREPARED,CHECKED,ENTERED,ERRMSG,ISDELETE,VOUNO,VKNO,{0}ACCYEAR,ACCMONTH,ATTACHS,AMTDR,AMTCR,VOUALLNO,CarryOverType");
                            stringBuilder4.Append(") values (");
                            stringBuilder4.Append("@ORDNO,@FCY,@QTY,@VOUPROP,@PREPARED,@CHECKED,@ENTERED,@ERRMSG,@ISDELETE,@VOUNO,@VKNO,{1}@ACCYEAR,@ACCMONTH,@ATTACHS,@AMTDR,@AMTCR,@VOUALLNO,@CarryOverType");
                            stringBuilder4.Append(") ");
                            SqlParameter[] array4 = new SqlParameter[]
                            {
                                new SqlParameter("@ORDNO", SqlDbType.VarChar, 36),
                                new SqlParameter("@FCY", SqlDbType.VarChar, 1),
                                new SqlParameter("@QTY", SqlDbType.VarChar, 1),
                                new SqlParameter("@VOUPROP", SqlDbType.VarChar, 1),
                                new SqlParameter("@PREPARED", SqlDbType.VarChar, 10),
                                new SqlParameter("@CHECKED", SqlDbType.VarChar, 10),
                                new SqlParameter("@ENTERED", SqlDbType.VarChar, 10),
                                new SqlParameter("@ERRMSG", SqlDbType.VarChar, 6),
                                new SqlParameter("@ISDELETE", SqlDbType.Bit, 1),
                                new SqlParameter("@VOUNO", SqlDbType.VarChar, 16),
                                new SqlParameter("@VKNO", SqlDbType.VarChar, 8),
                                new SqlParameter("@ACCYEAR", SqlDbType.VarChar, 4),
                                new SqlParameter("@ACCMONTH", SqlDbType.VarChar, 2),
                                new SqlParameter("@ATTACHS", SqlDbType.Int, 4),
                                new SqlParameter("@AMTDR", SqlDbType.Decimal, 9),
                                new SqlParameter("@AMTCR", SqlDbType.Decimal, 9),
                                new SqlParameter("@VOUALLNO", SqlDbType.VarChar, 16),
                                new SqlParameter("@CarryOverType", SqlDbType.VarChar, 50)
                            };
                            array4[0].Value = msCwVouchersGl6.ORDNO;
                            array4[1].Value = msCwVouchersGl6.FCY;
                            array4[2].Value = msCwVouchersGl6.QTY;
                            array4[3].Value = msCwVouchersGl6.VOUPROP;
                            array4[4].Value = msCwVouchersGl6.PREPARED;
                            array4[5].Value = msCwVouchersGl6.CHECKED;
                            array4[6].Value = msCwVouchersGl6.ENTERED;
                            array4[7].Value = msCwVouchersGl6.ERRMSG;
                            array4[8].Value = msCwVouchersGl6.ISDELETE;
                            array4[9].Value = msCwVouchersGl6.VOUNO;
                            array4[10].Value = msCwVouchersGl6.VKNO;
                            array4[11].Value = msCwVouchersGl6.ACCYEAR;
                            array4[12].Value = msCwVouchersGl6.ACCMONTH;
                            array4[13].Value = msCwVouchersGl6.ATTACHS;
                            array4[14].Value = msCwVouchersGl6.AMTDR;
                            array4[15].Value = msCwVouchersGl6.AMTCR;
                            array4[16].Value = msCwVouchersGl6.VOUALLNO;
                            array4[17].Value = msCwVouchersGl6.CarryOverType;
                            string value2 = (msCwVouchersGl6.VOUDATE.ToString().IndexOf("0001") > -1) ? "" : ("'" + msCwVouchersGl6.VOUDATE.ToString() + "',");
                            string vouDateColumn = value2.Equals("") ? "" : "VOUDATE,";
                            string sql3 = string.Format(stringBuilder4.ToString(), vouDateColumn, value2);
                            SqlHelper.ExecuteNonQuery(sqlTransaction, CommandType.Text, sql3, array4);
                        }
                    }
                }
                sqlTransaction.Commit();
            }
            catch (Exception)
            {
                sqlTransaction.Rollback();
                dBResult.Success = false;
                dBResult.Message = "操作出现错误，请重试!";
                return dBResult;
            }
            finally
            {
                SqlHelper.CloseConnection();
                sqlTransaction.Dispose();
            }
            List<MsCwVouitemsGl> yearEndItems = new List<MsCwVouitemsGl>();
            string yearEndOrdNo = getGid();
            int yearEndItemNo = 1;
            string accMonth = aCCDATE.Substring(5);
            vouNo = (int.Parse(vouNo) + 1).ToString().Trim();
            if (accMonth == "12")
            {
                sql = "SELECT ACCID=ISNULL((SELECT TOP 1 ACCID from cw_accitems_gl WHERE GID=[cw_genleg_accitems].LINKGID),''),ACCNAME=ISNULL((SELECT TOP 1 ACCNAME from cw_accitems_gl WHERE GID=[cw_genleg_accitems].LINKGID),''),DC2=ISNULL((select top 1 DC from cw_accitems_gl WHERE GID=[cw_genleg_accitems].LINKGID),''),ITEMGID=ISNULL((select top 1 GID from cw_item WHERE ITEMNAME=[cw_genleg_accitems].ITEMACC),''),DEPTGID=ISNULL((select top 1 GID from sys_dept WHERE DEPTNAME=[cw_genleg_accitems].DEPTACC),''),BLC=(QTYLASTBLC+" + netBalance + "),* FROM [cw_genleg_accitems] where ACCDATE='" + aCCDATE + "' and LINKGID=(select GID from cw_accitems_gl where [YEAR]=SUBSTRING('" + aCCDATE + "',1,4) and ACCNAME='" + headData.CurrentYearProfits.ToString().Trim() + "')";
                DataSet allSQL6 = td_ALL_DA.GetAllSQL(sql);
                if (allSQL6 != null)
                {
                    if (allSQL6.Tables[0].Rows.Count > 0)
                    {
                        MsCwVouitemsGl msCwVouitemsGl8 = new MsCwVouitemsGl();
                        MsCwVouitemsGl msCwVouitemsGl9 = new MsCwVouitemsGl();
                        msCwVouitemsGl8.GID = Guid.NewGuid().ToString();
                        msCwVouitemsGl8.ORDNO = yearEndOrdNo.Trim();
                        msCwVouitemsGl8.ITEMNO = yearEndItemNo;
                        yearEndItemNo++;
                        msCwVouitemsGl8.PACCID = "";
                        msCwVouitemsGl8.PROPERTY = 0;
                        msCwVouitemsGl8.GRADE = 0;
                        msCwVouitemsGl9.GID = Guid.NewGuid().ToString();
                        msCwVouitemsGl9.ORDNO = yearEndOrdNo.Trim();
                        msCwVouitemsGl9.ITEMNO = yearEndItemNo;
                        yearEndItemNo++;
                        msCwVouitemsGl9.PACCID = "";
                        msCwVouitemsGl9.PROPERTY = 0;
                        msCwVouitemsGl9.GRADE = 0;
                        if (allSQL6.Tables[0].Rows[0]["DC2"].ToString().Trim() == "贷")
                        {
                            if (decimal.Parse(allSQL6.Tables[0].Rows[0]["BLC"].ToString().Trim()) > 0m)
                            {
                                msCwVouitemsGl8.AMTDR = decimal.Parse(allSQL6.Tables[0].Rows[0]["BLC"].ToString().Trim());
                                msCwVouitemsGl9.AMTCR = decimal.Parse(allSQL6.Tables[0].Rows[0]["BLC"].ToString().Trim());
                                msCwVouitemsGl8.DC = "D";
                                msCwVouitemsGl9.DC = "C";
                            }
                            else
                            {
                                if (decimal.Parse(allSQL6.Tables[0].Rows[0]["BLC"].ToString().Trim()) < 0m)
                                {
                                    msCwVouitemsGl8.AMTCR = -decimal.Parse(allSQL6.Tables[0].Rows[0]["BLC"].ToString().Trim());
                                    msCwVouitemsGl9.AMTDR = -decimal.Parse(allSQL6.Tables[0].Rows[0]["BLC"].ToString().Trim());
                                    msCwVouitemsGl8.DC = "C";
                                    msCwVouitemsGl9.DC = "D";
                                }
                            }
                        }
                        else
                        {
                            if (decimal.Parse(allSQL6.Tables[0].Rows[0]["BLC"].ToString().Trim()) > 0m)
                            {
                                msCwVouitemsGl8.AMTCR = decimal.Parse(allSQL6.Tables[0].Rows[0]["BLC"].ToString().Trim());
                                msCwVouitemsGl9.AMTDR = decimal.Parse(allSQL6.Tables[0].Rows[0]["BLC"].ToString().Trim());
                                msCwVouitemsGl8.DC = "C";
                                msCwVouitemsGl9.DC = "D";
                            }
                            else
                            {
                                if (decimal.Parse(allSQL6.Tables[0].Rows[0]["BLC"].ToString().Trim()) < 0m)
                                {
                                    msCwVouitemsGl8.AMTDR = -decimal.Parse(allSQL6.Tables[0].Rows[0]["BLC"].ToString().Trim());
                                    msCwVouitemsGl9.AMTCR = -decimal.Parse(allSQL6.Tables[0].Rows[0]["BLC"].ToString().Trim());
                                    msCwVouitemsGl8.DC = "D";
                                    msCwVouitemsGl9.DC = "C";
                                }
                            }
                        }
                        msCwVouitemsGl8.FCYDR = 0m;
                        msCwVouitemsGl8.FCYCR = 0m;
                        msCwVouitemsGl9.FCYDR = 0m;
                        msCwVouitemsGl9.FCYCR = 0m;
                        msCwVouitemsGl8.ISFCY = false;
                        msCwVouitemsGl8.FCYNO = "RMB";
                        msCwVouitemsGl8.SALE = allSQL6.Tables[0].Rows[0]["EMPLACC"].ToString().Trim();
                        msCwVouitemsGl8.CUSTOMERNAME = allSQL6.Tables[0].Rows[0]["CORPACC"].ToString().Trim();
                        msCwVouitemsGl8.ITEMGID = allSQL6.Tables[0].Rows[0]["ITEMGID"].ToString().Trim();
                        msCwVouitemsGl8.DEPTGID = allSQL6.Tables[0].Rows[0]["DEPTGID"].ToString().Trim();
                        msCwVouitemsGl8.ACCALL = allSQL6.Tables[0].Rows[0]["ACCNAME"].ToString().Trim();
                        msCwVouitemsGl8.ACCID = allSQL6.Tables[0].Rows[0]["ACCID"].ToString().Trim();
                        msCwVouitemsGl8.ACCNAME = allSQL6.Tables[0].Rows[0]["ACCNAME"].ToString().Trim();
                        msCwVouitemsGl8.FCYEXRATE = 1m;
                        msCwVouitemsGl8.ISDEPTACC = false;
                        msCwVouitemsGl8.ISEMPLACC = false;
                        msCwVouitemsGl8.ISCORPACC = false;
                        msCwVouitemsGl8.ISITEMACC = false;
                        msCwVouitemsGl8.EXPLAN = "结转本年利润";
                        if (allSQL6.Tables[0].Rows[0]["DEPTACC"].ToString().Trim() != "")
                        {
                            msCwVouitemsGl8.ISDEPTACC = true;
                        }
                        if (allSQL6.Tables[0].Rows[0]["EMPLACC"].ToString().Trim() != "")
                        {
                            msCwVouitemsGl8.ISEMPLACC = true;
                        }
                        if (allSQL6.Tables[0].Rows[0]["CORPACC"].ToString().Trim() != "")
                        {
                            msCwVouitemsGl8.ISCORPACC = true;
                        }
                        if (allSQL6.Tables[0].Rows[0]["ITEMACC"].ToString().Trim() != "")
                        {
                            msCwVouitemsGl8.ISITEMACC = true;
                        }
                        msCwVouitemsGl9.ISFCY = false;
                        msCwVouitemsGl9.FCYNO = "RMB";
                        msCwVouitemsGl9.SALE = "";
                        msCwVouitemsGl9.CUSTOMERNAME = "";
                        msCwVouitemsGl9.ITEMGID = "";
                        msCwVouitemsGl9.DEPTGID = "";
                        msCwVouitemsGl9.ACCID = "";
                        msCwVouitemsGl9.ACCALL = "";
                        msCwVouitemsGl9.ACCNAME = headData.UndistributedProfit.ToString().Trim();
                        sql = "select top 1 * from cw_accitems_gl With(NOLOCK) where [YEAR]=SUBSTRING('" + aCCDATE + "',1,4) and ACCNAME='" + msCwVouitemsGl9.ACCNAME.ToString().Trim() + "'";
                        DataSet allSQL7 = td_ALL_DA.GetAllSQL(sql);
                        if (allSQL7 != null)
                        {
                            if (allSQL7.Tables[0].Rows.Count > 0)
                            {
                                msCwVouitemsGl9.ACCID = allSQL7.Tables[0].Rows[0]["ACCID"].ToString();
                                msCwVouitemsGl9.ACCALL = BasicDataRefDAL.setCAGA(allSQL7.Tables[0].Rows[0]["PACCGID"].ToString(), headData.UndistributedProfit.ToString().Trim());
                            }
                        }
                        msCwVouitemsGl9.FCYEXRATE = 1m;
                        msCwVouitemsGl9.ISDEPTACC = false;
                        msCwVouitemsGl9.ISEMPLACC = false;
                        msCwVouitemsGl9.ISCORPACC = false;
                        msCwVouitemsGl9.ISITEMACC = false;
                        msCwVouitemsGl9.EXPLAN = "结转本年利润";
                        msCwVouitemsGl8.MODIFIEDUSER = strUserID;
                        msCwVouitemsGl8.QTYUNIT = "";
                        msCwVouitemsGl8.QTYDR = 0m;
                        msCwVouitemsGl8.QTYCR = 0m;
                        msCwVouitemsGl8.CORPID = "";
                        msCwVouitemsGl8.DEPTID = "";
                        msCwVouitemsGl8.EMPLID = "";
                        msCwVouitemsGl8.ITEMID = "0";
                        msCwVouitemsGl8.PITEMID = 0;
                        msCwVouitemsGl8.FIELD1 = "";
                        msCwVouitemsGl8.FIELD2 = "";
                        msCwVouitemsGl8.FIELD3 = "";
                        msCwVouitemsGl8.FIELD4 = "";
                        msCwVouitemsGl8.FIELD5 = "";
                        msCwVouitemsGl8.FIELD6 = "";
                        msCwVouitemsGl8.FIELD7 = "";
                        msCwVouitemsGl8.FIELD8 = "";
                        msCwVouitemsGl8.FIELD9 = "";
                        msCwVouitemsGl8.FIELD10 = "";
                        msCwVouitemsGl8.ISSYS = false;
                        msCwVouitemsGl8.FSETTLCODE = "";
                        msCwVouitemsGl8.FSETTLENO = "";
                        msCwVouitemsGl8.BLNO = "";
                        msCwVouitemsGl9.MODIFIEDUSER = strUserID;
                        msCwVouitemsGl9.QTYUNIT = "";
                        msCwVouitemsGl9.QTYDR = 0m;
                        msCwVouitemsGl9.QTYCR = 0m;
                        msCwVouitemsGl9.CORPID = "";
                        msCwVouitemsGl9.DEPTID = "";
                        msCwVouitemsGl9.EMPLID = "";
                        msCwVouitemsGl9.ITEMID = "0";
                        msCwVouitemsGl9.PITEMID = 0;
                        msCwVouitemsGl9.FIELD1 = "";
                        msCwVouitemsGl9.FIELD2 = "";
                        msCwVouitemsGl9.FIELD3 = "";
                        msCwVouitemsGl9.FIELD4 = "";
                        msCwVouitemsGl9.FIELD5 = "";
                        msCwVouitemsGl9.FIELD6 = "";
                        msCwVouitemsGl9.FIELD7 = "";
                        msCwVouitemsGl9.FIELD8 = "";
                        msCwVouitemsGl9.FIELD9 = "";
                        msCwVouitemsGl9.FIELD10 = "";
                        msCwVouitemsGl9.ISSYS = false;
                        msCwVouitemsGl9.FSETTLCODE = "";
                        msCwVouitemsGl9.FSETTLENO = "";
                        msCwVouitemsGl9.BLNO = "";
                        yearEndItems.Add(msCwVouitemsGl8);
                        yearEndItems.Add(msCwVouitemsGl9);
                    }
                }
                MsCwVouchersGl msCwVouchersGl7 = new MsCwVouchersGl();
                msCwVouchersGl7.ORDNO = yearEndOrdNo.Trim();
                DateTime dateTime5 = DateTime.Parse(headData.VOUDATE.ToString().Trim());
                msCwVouchersGl7.VOUDATE = dateTime5.ToString();
                msCwVouchersGl7.ACCYEAR = dateTime5.Year.ToString();
                string yearEndMonth = dateTime5.Month.ToString();
                if (yearEndMonth.Length == 1)
                {
                    yearEndMonth = "0" + yearEndMonth;
                }
                msCwVouchersGl7.VKNO = headData.VKNO.ToString().Trim();
                msCwVouchersGl7.VOUNO = vouNo;
                msCwVouchersGl7.ACCMONTH = yearEndMonth;
                string yearEndVouAllNo = msCwVouchersGl7.VOUNO.ToString();
                for (int i = 0; i < 4 - msCwVouchersGl7.VOUNO.ToString().Length; i++)
                {
                    yearEndVouAllNo = "0" + yearEndVouAllNo;
                }
                yearEndVouAllNo = msCwVouchersGl7.VKNO + msCwVouchersGl7.ACCYEAR + yearEndMonth + yearEndVouAllNo;
                msCwVouchersGl7.VOUALLNO = yearEndVouAllNo;
                msCwVouchersGl7.ATTACHS = 0;
                msCwVouchersGl7.AMTDR = 0m;
                msCwVouchersGl7.AMTCR = 0m;
                msCwVouchersGl7.FCY = "";
                msCwVouchersGl7.QTY = "";
                msCwVouchersGl7.VOUPROP = "";
                msCwVouchersGl7.PREPARED = strSHOWNAME.Trim();
                msCwVouchersGl7.CHECKED = "";
                msCwVouchersGl7.ENTERED = "";
                msCwVouchersGl7.ERRMSG = "";
                msCwVouchersGl7.ISDELETE = false;
                msCwVouchersGl7.DELETEUSER = "";
                msCwVouchersGl7.CarryOverType = "年末结转";
                sqlTransaction = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction);
                try
                {
                    sql = "select top 1 gid from cw_carry_accitems With(NOLOCK)";
                    string carryAccitemsGid = td_ALL_DA.GetStrSQL("gid", sql);
                    if (carryAccitemsGid == "")
                    {
                        sql = "INSERT INTO [cw_carry_accitems]([GID],[ExchangeGains],[ExchangeLoss],[CurrentYearProfits],[UndistributedProfit],[CORPID],[MODIFIEDUSER],[MODIFIEDTIME]) VALUES(newid(),@ExchangeGains,@ExchangeLoss,@CurrentYearProfits,@UndistributedProfit,@CORPID,@MODIFIEDUSER,GETDATE())";
                        SqlHelper.ExecuteNonQuery(sqlTransaction, CommandType.Text, sql, GetCarryParameters(headData, companyid, strUserID, carryAccitemsGid));
                    }
                    else
                    {
                        sql = "UPDATE [cw_carry_accitems] SET [ExchangeGains] = @ExchangeGains,[ExchangeLoss] = @ExchangeLoss,[CurrentYearProfits] = @CurrentYearProfits,[UndistributedProfit] = @UndistributedProfit,[CORPID] = @CORPID,[MODIFIEDUSER] = @MODIFIEDUSER,[MODIFIEDTIME] = GETDATE() WHERE [GID] = @GID";
                        SqlHelper.ExecuteNonQuery(sqlTransaction, CommandType.Text, sql, GetCarryParameters(headData, companyid, strUserID, carryAccitemsGid));
                    }
                    if (yearEndItems != null)
                    {
                        if (yearEndItems.Count > 0)
                        {
                            StringBuilder stringBuilder5 = new StringBuilder();
                            stringBuilder5.Append("insert into Cw_Vouitems_Gl(");
                            stringBuilder5.Append("GID,AMTDR,AMTCR,ISFCY,FCYNO,FCYEXRATE,FCYDR,FCYCR,QTYUNIT,QTYDR,QTYCR,ORDNO,EXPLAN,ISDEPTACC,ISEMPLACC,ISCORPACC,ISITEMACC,DEPTID,EMPLID,CORPID,PITEMID,ITEMID,ITEMNO,FIELD10,FIELD9,FIELD8,FIELD7,FIELD6,FIELD5,FIELD4,FIELD3,FIELD2,FIELD1,ACCID,ISSYS,FSETTLCODE,FSETTLENO,MODIFIEDUSER,MODIFIEDTIME,PACCID,ACCNAME,PROPERTY,GRADE,DC,CUSTOMERNAME,SALE,BLNO,ITEMGID,DEPTGID,ACCALL");
                            stringBuilder5.Append(") values (");
                            stringBuilder5.Append("newid(),@AMTDR,@AMTCR,@ISFCY,@FCYNO,@FCYEXRATE,@FCYDR,@FCYCR,@QTYUNIT,@QTYDR,@QTYCR,@ORDNO,@EXPLAN,@ISDEPTACC,@ISEMPLACC,@ISCORPACC,@ISITEMACC,@DEPTID,@EMPLID,@CORPID,@PITEMID,@ITEMID,@ITEMNO,@FIELD10,@FIELD9,@FIELD8,@FIELD7,@FIELD6,@FIELD5,@FIELD4,@FIELD3,@FIELD2,@FIELD1,@ACCID,@ISSYS,@FSETTLCODE,@FSETTLENO,@MODIFIEDUSER,getdate(),@PACCID,@ACCNAME,@PROPERTY,@GRADE,@DC,@CUSTOMERNAME,@SALE,@BLNO,@ITEMGID,@DEPTGID,@ACCALL");
                            stringBuilder5.Append(") ");
                            SqlParameter[] array5 = new SqlParameter[]
                            {
                                new SqlParameter("@AMTDR", SqlDbType.Decimal, 9),
                                new SqlParameter("@AMTCR", SqlDbType.Decimal, 9),
                                new SqlParameter("@ISFCY", SqlDbType.Bit, 1),
                                new SqlParameter("@FCYNO", SqlDbType.VarChar, 8),
                                new SqlParameter("@FCYEXRATE", SqlDbType.Decimal, 9),
                                new SqlParameter("@FCYDR", SqlDbType.Decimal, 9),
                                new SqlParameter("@FCYCR", SqlDbType.Decimal, 9),
                                new SqlParameter("@QTYUNIT", SqlDbType.VarChar, 10),
                                new SqlParameter("@QTYDR", SqlDbType.Decimal, 9),
                                new SqlParameter("@QTYCR", SqlDbType.Decimal, 9),
                                new SqlParameter("@ORDNO", SqlDbType.VarChar, 36),
                                new SqlParameter("@EXPLAN", SqlDbType.VarChar, 60),
                                new SqlParameter("@ISDEPTACC", SqlDbType.Bit, 1),
                                new SqlParameter("@ISEMPLACC", SqlDbType.Bit, 1),
                                new SqlParameter("@ISCORPACC", SqlDbType.Bit, 1),
                                new SqlParameter("@ISITEMACC", SqlDbType.Bit, 1),
                                new SqlParameter("@DEPTID", SqlDbType.VarChar, 18),
                                new SqlParameter("@EMPLID", SqlDbType.VarChar, 18),
                                new SqlParameter("@CORPID", SqlDbType.VarChar, 18),
                                new SqlParameter("@PITEMID", SqlDbType.Int, 4),
                                new SqlParameter("@ITEMID", SqlDbType.VarChar, 50),
                                new SqlParameter("@ITEMNO", SqlDbType.Int, 4),
                                new SqlParameter("@FIELD10", SqlDbType.VarChar, 50),
                                new SqlParameter("@FIELD9", SqlDbType.VarChar, 50),
                                new SqlParameter("@FIELD8", SqlDbType.VarChar, 50),
                                new SqlParameter("@FIELD7", SqlDbType.VarChar, 50),
                                new SqlParameter("@FIELD6", SqlDbType.VarChar, 50),
                                new SqlParameter("@FIELD5", SqlDbType.VarChar, 50),
                                new SqlParameter("@FIELD4", SqlDbType.VarChar, 50),
                                new SqlParameter("@FIELD3", SqlDbType.VarChar, 50),
                                new SqlParameter("@FIELD2", SqlDbType.VarChar, 50),
                                new SqlParameter("@FIELD1", SqlDbType.VarChar, 50),
                                new SqlParameter("@ACCID", SqlDbType.VarChar, 16),
                                new SqlParameter("@ISSYS", SqlDbType.Bit, 1),
                                new SqlParameter("@FSETTLCODE", SqlDbType.VarChar, 20),
                                new SqlParameter("@FSETTLENO", SqlDbType.VarChar, 20),
                                new SqlParameter("@MODIFIEDUSER", SqlDbType.VarChar, 36),
                                new SqlParameter("@PACCID", SqlDbType.VarChar, 16),
                                new SqlParameter("@ACCNAME", SqlDbType.VarChar, 60),
                                new SqlParameter("@PROPERTY", SqlDbType.Int, 4),
                                new SqlParameter("@GRADE", SqlDbType.Int, 4),
                                new SqlParameter("@DC", SqlDbType.VarChar, 1),
                                new SqlParameter("@CUSTOMERNAME", SqlDbType.VarChar, 20),
                                new SqlParameter("@SALE", SqlDbType.VarChar, 10),
                                new SqlParameter("@BLNO", SqlDbType.VarChar, 30),
                                new SqlParameter("@ITEMGID", SqlDbType.VarChar, 100),
                                new SqlParameter("@DEPTGID", SqlDbType.VarChar, 100),
                                new SqlParameter("@ACCALL", SqlDbType.VarChar, 500)
                            };
                            foreach (MsCwVouitemsGl current5 in yearEndItems)
                            {
                                MsCwVouitemsGl msCwVouitemsGl9 = current5;
                                array5[0].Value = msCwVouitemsGl9.AMTDR;
                                array5[1].Value = msCwVouitemsGl9.AMTCR;
                                array5[2].Value = msCwVouitemsGl9.ISFCY;
                                array5[3].Value = msCwVouitemsGl9.FCYNO;
                                array5[4].Value = msCwVouitemsGl9.FCYEXRATE;
                                array5[5].Value = msCwVouitemsGl9.FCYDR;
                                array5[6].Value = msCwVouitemsGl9.FCYCR;
                                array5[7].Value = msCwVouitemsGl9.QTYUNIT;
                                array5[8].Value = msCwVouitemsGl9.QTYDR;
                                array5[9].Value = msCwVouitemsGl9.QTYCR;
                                array5[10].Value = msCwVouitemsGl9.ORDNO;
                                array5[11].Value = msCwVouitemsGl9.EXPLAN;
                                array5[12].Value = msCwVouitemsGl9.ISDEPTACC;
                                array5[13].Value = msCwVouitemsGl9.ISEMPLACC;
                                array5[14].Value = msCwVouitemsGl9.ISCORPACC;
                                array5[15].Value = msCwVouitemsGl9.ISITEMACC;
                                array5[16].Value = msCwVouitemsGl9.DEPTID;
                                array5[17].Value = msCwVouitemsGl9.EMPLID;
                                array5[18].Value = msCwVouitemsGl9.CORPID;
                                array5[19].Value = msCwVouitemsGl9.PITEMID;
                                array5[20].Value = msCwVouitemsGl9.ITEMID;
                                array5[21].Value = msCwVouitemsGl9.ITEMNO;
                                array5[22].Value = msCwVouitemsGl9.FIELD10;
                                array5[23].Value = msCwVouitemsGl9.FIELD9;
                                array5[24].Value = msCwVouitemsGl9.FIELD8;
                                array5[25].Value = msCwVouitemsGl9.FIELD7;
                                array5[26].Value = msCwVouitemsGl9.FIELD6;
                                array5[27].Value = msCwVouitemsGl9.FIELD5;
                                array5[28].Value = msCwVouitemsGl9.FIELD4;
                                array5[29].Value = msCwVouitemsGl9.FIELD3;
                                array5[30].Value = msCwVouitemsGl9.FIELD2;
                                array5[31].Value = msCwVouitemsGl9.FIELD1;
                                array5[32].Value = msCwVouitemsGl9.ACCID;
                                array5[33].Value = msCwVouitemsGl9.ISSYS;
                                array5[34].Value = msCwVouitemsGl9.FSETTLCODE;
                                array5[35].Value = msCwVouitemsGl9.FSETTLENO;
                                array5[36].Value = msCwVouitemsGl9.MODIFIEDUSER;
                                array5[37].Value = msCwVouitemsGl9.PACCID;
                                array5[38].Value = msCwVouitemsGl9.ACCNAME;
                                array5[39].Value = msCwVouitemsGl9.PROPERTY;
                                array5[40].Value = msCwVouitemsGl9.GRADE;
                                array5[41].Value = msCwVouitemsGl9.DC;
                                array5[42].Value = msCwVouitemsGl9.CUSTOMERNAME;
                                array5[43].Value = msCwVouitemsGl9.SALE;
                                array5[44].Value = msCwVouitemsGl9.BLNO;
                                array5[45].Value = msCwVouitemsGl9.ITEMGID;
                                array5[46].Value = msCwVouitemsGl9.DEPTGID;
                                array5[47].Value = msCwVouitemsGl9.ACCALL;
                                SqlHelper.ExecuteNonQuery(sqlTransaction, CommandType.Text, stringBuilder5.ToString(), array5);
                            }
                            if (msCwVouchersGl7 != null)
                            {
                                StringBuilder stringBuilder6 = new StringBuilder();
                                stringBuilder6.Append("insert into Cw_Vouchers_Gl(");
                                stringBuilder6.Append("ORDNO,FCY,QTY,VOUPROP,PREPARED,CHECKED,ENTERED,ERRMSG,ISDELETE,VOUNO,VKNO,{0}ACCYEAR,ACCMONTH,ATTACHS,AMTDR,AMTCR,VOUALLNO,CarryOverType");
                                stringBuilder6.Append(") values (");
                                stringBuilder6.Append("@ORDNO,@FCY,@QTY,@VOUPROP,@PREPARED,@CHECKED,@ENTERED,@ERRMSG,@ISDELETE,@VOUNO,@VKNO,{1}@ACCYEAR,@ACCMONTH,@ATTACHS,@AMTDR,@AMTCR,@VOUALLNO,@CarryOverType");
                                stringBuilder6.Append(") ");
                                SqlParameter[] array6 = new SqlParameter[]
                                {
                                    new SqlParameter("@ORDNO", SqlDbType.VarChar, 36),
                                    new SqlParameter("@FCY", SqlDbType.VarChar, 1),
                                    new SqlParameter("@QTY", SqlDbType.VarChar, 1),
                                    new SqlParameter("@VOUPROP", SqlDbType.VarChar, 1),
                                    new SqlParameter("@PREPARED", SqlDbType.VarChar, 10),
                                    new SqlParameter("@CHECKED", SqlDbType.VarChar, 10),
                                    new SqlParameter("@ENTERED", SqlDbType.VarChar, 10),
                                    new SqlParameter("@ERRMSG", SqlDbType.VarChar, 6),
                                    new SqlParameter("@ISDELETE", SqlDbType.Bit, 1),
                                    new SqlParameter("@VOUNO", SqlDbType.VarChar, 16),
                                    new SqlParameter("@VKNO", SqlDbType.VarChar, 8),
                                    new SqlParameter("@ACCYEAR", SqlDbType.VarChar, 4),
                                    new SqlParameter("@ACCMONTH", SqlDbType.VarChar, 2),
                                    new SqlParameter("@ATTACHS", SqlDbType.Int, 4),
                                    new SqlParameter("@AMTDR", SqlDbType.Decimal, 9),
                                    new SqlParameter("@AMTCR", SqlDbType.Decimal, 9),
                                    new SqlParameter("@VOUALLNO", SqlDbType.VarChar, 16),
                                    new SqlParameter("@CarryOverType", SqlDbType.VarChar, 50)
                                };
                                array6[0].Value = msCwVouchersGl7.ORDNO;
                                array6[1].Value = msCwVouchersGl7.FCY;
                                array6[2].Value = msCwVouchersGl7.QTY;
                                array6[3].Value = msCwVouchersGl7.VOUPROP;
                                array6[4].Value = msCwVouchersGl7.PREPARED;
                                array6[5].Value = msCwVouchersGl7.CHECKED;
                                array6[6].Value = msCwVouchersGl7.ENTERED;
                                array6[7].Value = msCwVouchersGl7.ERRMSG;
                                array6[8].Value = msCwVouchersGl7.ISDELETE;
                                array6[9].Value = msCwVouchersGl7.VOUNO;
                                array6[10].Value = msCwVouchersGl7.VKNO;
                                array6[11].Value = msCwVouchersGl7.ACCYEAR;
                                array6[12].Value = msCwVouchersGl7.ACCMONTH;
                                array6[13].Value = msCwVouchersGl7.ATTACHS;
                                array6[14].Value = msCwVouchersGl7.AMTDR;
                                array6[15].Value = msCwVouchersGl7.AMTCR;
                                array6[16].Value = msCwVouchersGl7.VOUALLNO;
                                array6[17].Value = msCwVouchersGl7.CarryOverType;
                                string value3 = (msCwVouchersGl7.VOUDATE.ToString().IndexOf("0001") > -1) ? "" : ("'" + msCwVouchersGl7.VOUDATE.ToString() + "',");
                                string vouDateColumn = value3.Equals("") ? "" : "VOUDATE,";
                                string sql4 = string.Format(stringBuilder6.ToString(), vouDateColumn, value3);
                                SqlHelper.ExecuteNonQuery(sqlTransaction, CommandType.Text, sql4, array6);
                            }
                        }
                    }
                    sqlTransaction.Commit();
                }
                catch (Exception)
                {
                    sqlTransaction.Rollback();
                    dBResult.Success = false;
                    dBResult.Message = "操作出现错误，请重试!";
                    return dBResult;
                }
                finally
                {
                    SqlHelper.CloseConnection();
                    sqlTransaction.Dispose();
                }
            }
            dBResult.Success = true;
            dBResult.Message = "操作成功" + dBResult.Message;
            return dBResult;
        }

        private static SqlParameter[] GetCarryParameters(MsCwVouchersGl2 headData, string companyid, string strUserID, string gid)
        {
            SqlParameter[] parameters = new SqlParameter[]
            {
                new SqlParameter("@ExchangeGains", headData.ExchangeGains.ToString().Trim()),
                new SqlParameter("@ExchangeLoss", headData.ExchangeLoss.ToString().Trim()),
                new SqlParameter("@CurrentYearProfits", headData.CurrentYearProfits.ToString().Trim()),
                new SqlParameter("@UndistributedProfit", headData.UndistributedProfit.ToString().Trim()),
                new SqlParameter("@CORPID", companyid ?? ""),
                new SqlParameter("@MODIFIEDUSER", strUserID ?? ""),
                new SqlParameter("@GID", gid ?? "")
            };
            return parameters;
        }
    }
}
