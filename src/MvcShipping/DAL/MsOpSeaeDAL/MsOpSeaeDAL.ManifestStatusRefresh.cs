/*
 * Works out a shipment's manifest stage and stores it as a code from "1" to "5" in the
 * MANIFESTSTATUS column of op_seae, keyed by BSNO. RefreshManifestStatus takes status flags for
 * each bill from GetManifestSTATUSList and writes all codes in one transaction. Get56CDCSTATUSList
 * fetches a verification image over HTTP and saves it as a GIF. It then splits an HTML table into
 * rows and cells, maps fixed column positions to status text and flags, and writes the code
 * derived from the first usable row for one BSNO.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using HcUtility.Comm;
using CalbeRo.MvcShipping.Models.MsOpSeae;
using CalbeRo.MvcShipping.Models.MsOpSeaeBill;
using Microsoft.Practices.EnterpriseLibrary.Data;
namespace CalbeRo.MvcShipping.DAL.MsOpSeaeDAL
{
    public partial class MsOpSeaeDAL
    {

        /// <summary>
        /// Sets the manifest stage for every bill in bodyList. It returns Success true with a
        /// success message, or Success false with a generic error message when any step throws.
        /// </summary>
        public static DBResult RefreshManifestStatus(List<MsOpSeae> bodyList)
        {
            DBResult dbResult = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                // All updates share this transaction, so a failure on any bill undoes the whole
                // batch rather than leaving some rows refreshed.
                DbTransaction dbTran = conn.BeginTransaction();
                try
                {
                    StringBuilder updstrb = new StringBuilder();
                    updstrb.Append("update op_seae set MANIFESTSTATUS=@MANIFESTSTATUS ");
                    updstrb.Append(" where BSNO=@BSNO ");
                    // One command is built and reused for every bill. Only its parameter values
                    // change per row.
                    DbCommand updcmd = db.GetSqlStringCommand(updstrb.ToString());
                    if (bodyList != null)
                    {
                        foreach (MsOpSeae model in bodyList)
                        {
                            MsOpSeaeCustomStatus customListModel = GetManifestSTATUSList(model.MBLNO, model.BSNO);
                            // Bills whose status is not ISPREPARED are skipped, and their stored
                            // MANIFESTSTATUS is kept.
                            if (!customListModel.ISPREPARED)
                            {
                            }
                            else
                            {
                                // The ladder keeps the furthest stage reached. For example,
                                // ISPREPARED and ISARRIVAL true with the later flags false gives
                                // "2". Because this branch runs only when ISPREPARED is true, the
                                // result is at least "1".
                                string tmpstr = "0";
                                if (customListModel.ISLOADCLEAR)
                                {
                                    tmpstr = "5";
                                }
                                else if (customListModel.ISBILLCLEAR)
                                {
                                    tmpstr = "4";
                                }
                                else if (customListModel.ISCUSTOMCLEAR)
                                {
                                    tmpstr = "3";
                                }
                                else if (customListModel.ISARRIVAL)
                                {
                                    tmpstr = "2";
                                }
                                else if (customListModel.ISPREPARED)
                                {
                                    tmpstr = "1";
                                }

                                // The reused command must be cleared first, or each bill would add
                                // a second @MANIFESTSTATUS and @BSNO pair.
                                updcmd.Parameters.Clear();
                                db.AddInParameter(updcmd, "@MANIFESTSTATUS", DbType.String, tmpstr);
                                db.AddInParameter(updcmd, "@BSNO", DbType.String, model.BSNO);
                                db.ExecuteNonQuery(updcmd, dbTran);
                            }
                        }
                    }
                    // Commits only after every bill is processed. A null list commits an empty
                    // transaction and still reports success.
                    dbTran.Commit();
                }
                catch (Exception)
                {
                    // Rolls back every update already made in this call and returns at once, so
                    // the success message below is not set.
                    dbTran.Rollback();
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
        /// Returns a DBResult whose Message carries a status label when a row was written. Success
        /// turns false only when an exception escapes. If no table row qualifies, nothing is
        /// written and Success stays true.
        /// </summary>
        public static DBResult Get56CDCSTATUSList(string mblno, string bsno, string path)
        {
            DBResult CommDBResult = new DBResult();
            CommDBResult.Success = true;
            List<MsOpSeaeCustomStatus> customListModel = new List<MsOpSeaeCustomStatus>();

            try
            {
                // The timestamp, precise to the millisecond, keeps repeated fetches for the same
                // mblno from overwriting each other's image file under path.
                string verificationCodeFile = path + "\\" + mblno + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".Gif";
                
                DotNet4.Utilities.HttpHelperX2 http = new DotNet4.Utilities.HttpHelperX2();
                
                //验证码保存
                System.Drawing.Image code = http.GetAndGetBitmap("http://bizweb.qdcdc.com/slip/(S(dy12tjj1qhvzaoprjpjikwga))/CheckWord.aspx", "", @"http://bizweb.qdcdc.com/slip/(S(dy12tjj1qhvzaoprjpjikwga))/left.aspx", true);
                // The image is written to disk in GIF format at the name built above.
                code.Save(verificationCodeFile, System.Drawing.Imaging.ImageFormat.Gif);

                string strTmp = "";
                strTmp = strTmp.Remove(strTmp.IndexOf("</tr>"), 5);
                strTmp = strTmp.Remove(0, strTmp.IndexOf(">") + 1);//去掉开头<table>

                if (strTmp != "")
                {
                    int tmpdcp = 1;
                    // Each pass cuts off one row through its closing tag. For
                    // "<tr><td>a</td></tr>…", "</tr>" is at index 14, so the row takes 19
                    // characters and the rest starts at 19.
                    while (!(strTmp.IndexOf("</tr>") < 0))
                    {
                        int index = strTmp.IndexOf("</tr>");
                        string tmpstr = strTmp.Substring(0, index + 5);
                        strTmp = strTmp.Substring(index + 5, strTmp.Length - index - 5);

                        // Drops everything through "<tr" and then the closing "</tr>". The end of
                        // the row's own start tag stays at the front of the string.
                        tmpstr = tmpstr.Remove(0, tmpstr.IndexOf("<tr") + 3);
                        tmpstr = tmpstr.Remove(tmpstr.IndexOf("</tr>"), 5);
                        tmpstr = tmpstr.Replace(" ", "");
                        tmpstr = tmpstr.Replace("/r/n ", "");
                        //判断是否允许分析(1~2为广告,筛选字符串长度<=40)
                        int dt = 1;
                        bool bIsAnalysis = false; //是否要加入此条数据
                        // tmpdcp counts rows from 1. Rows 1 and 2 are skipped, as is any row 40
                        // characters or shorter after spaces are removed.
                        if (tmpdcp == 1 || tmpdcp == 2 || tmpstr.Length <= 40)
                        {
                        }
                        else
                        {
                            MsOpSeaeCustomStatus tmpMsOpSeaeLog = new MsOpSeaeCustomStatus();
                            // dt is the 1-based column number of the current cell. Each pass
                            // consumes text up to and including the next "</td>".
                            while (!(tmpstr.IndexOf("<td") < 0))
                            {
                                int index1 = tmpstr.IndexOf("</td>");
                                string tmpstr1 = tmpstr.Substring(0, index1 + 5);
                                tmpstr = tmpstr.Substring(index1 + 5, tmpstr.Length - index1 - 5);

                                tmpstr1 = tmpstr1.Remove(tmpstr1.IndexOf("</td>"), 5);
                                // Removing through the first ">" strips a cell's start tag. For
                                // the first cell, the leftover end of the row tag comes first, so
                                // one tag remains.
                                tmpstr1 = tmpstr1.Remove(0, tmpstr1.IndexOf(">") + 1);
                                tmpstr1 = tmpstr1.Replace("\r\n", "");
                                tmpstr1 = tmpstr1.Replace(" ", "");//去掉空格

                                if (dt == 1)//判断是否需要分析此条数据
                                {
                                    // A second cut removes the first cell's own start tag, leaving
                                    // its inner text for the test below.
                                    tmpstr1 = tmpstr1.Remove(0, tmpstr1.IndexOf(">") + 1);
                                    // Spaces were already stripped, which is why the red-text
                                    // marker is matched as "<bstyle". A totals row or this no-data
                                    // marker excludes the row.
                                    if (tmpstr1 == "合计：" || tmpstr1 == "<bstyle=\"color:Red\">暂无相关数据</b>")
                                        bIsAnalysis = false;
                                    else
                                        bIsAnalysis = true;
                                }
                                // Columns 11 to 20 alternate between display text and a column
                                // searched for a keyword that sets the matching flag. Column 15
                                // does both and stores its text without the keyword.
                                if (dt == 11)//预配舱单
                                {
                                    tmpMsOpSeaeLog.PREPAREDSTR = tmpstr1;
                                }
                                if (dt == 12)
                                {
                                    if (tmpstr1.IndexOf("接受申报") >= 0)
                                        tmpMsOpSeaeLog.ISPREPARED = true;
                                }
                                if (dt == 13)//运抵
                                {
                                    tmpMsOpSeaeLog.ARRIVALSTR = tmpstr1;
                                }
                                if (dt == 14)
                                {
                                    if (tmpstr1.IndexOf("运抵正常") >= 0)
                                        tmpMsOpSeaeLog.ISARRIVAL = true;
                                }
                                if (dt == 15)
                                {
                                    if (tmpstr1.IndexOf("单证放行") >= 0)
                                    {
                                        tmpMsOpSeaeLog.ISCUSTOMCLEAR = true;
                                        tmpMsOpSeaeLog.CUSTOMCLEARSTR = tmpstr1.Replace("单证放行", "");

                                    }
                                }
                                if (dt == 16)
                                {
                                    tmpMsOpSeaeLog.BILLCLEARSTR = tmpstr1;
                                }
                                if (dt == 17)
                                {
                                    if (tmpstr1.IndexOf("已放行") >= 0)
                                        tmpMsOpSeaeLog.ISBILLCLEAR = true;
                                }
                                if (dt == 19)//装载放行
                                {
                                    tmpMsOpSeaeLog.LOADCLEARSTR = tmpstr1;
                                }
                                if (dt == 20)
                                {
                                    if (tmpstr1.IndexOf("同意装载") >= 0)
                                        tmpMsOpSeaeLog.ISLOADCLEAR = true;
                                }
                                dt++;
                            }

                            // A row is kept only when its first cell passed the check above, even
                            // if status columns were read.
                            if (bIsAnalysis)
                                customListModel.Add(tmpMsOpSeaeLog);
                        }
                        tmpdcp++;
                    }
                }
                
                if (customListModel.Count != 0)
                {
                    Database db = DatabaseFactory.CreateDatabase();
                    DbConnection conn = db.CreateConnection();
                    try
                    {
                        conn.Open();
                        //修改op_seae状态字段
                        StringBuilder updstrb = new StringBuilder();
                        updstrb.Append("update op_seae set MANIFESTSTATUS=@MANIFESTSTATUS ");
                        updstrb.Append(" where BSNO=@BSNO ");
                        DbCommand updcmd = db.GetSqlStringCommand(updstrb.ToString());
                        if (customListModel != null)
                        {
                            // Only the first kept row decides the stored status. Any later rows
                            // are ignored.
                            MsOpSeaeCustomStatus daModel = customListModel[0];
                            
                                if (!daModel.ISPREPARED)
                                {
                                }
                                else
                                {
                                    // tmpmss holds a readable label for the chosen stage. It is
                                    // returned to the caller in Message, and the code ladder
                                    // matches RefreshManifestStatus.
                                    string tmpmss = "无状态", tmpstr = "0";
                                    if (daModel.ISLOADCLEAR)
                                    {
                                        tmpstr = "5";tmpmss="装载放行";
                                    }
                                    else if (daModel.ISBILLCLEAR)
                                    {
                                        tmpstr = "4";tmpmss ="提单放行";
                                    }
                                    else if (daModel.ISCUSTOMCLEAR)
                                    {
                                        tmpstr = "3"; tmpmss ="报关放行";
                                    }
                                    else if (daModel.ISARRIVAL)
                                    {
                                        tmpstr = "2";tmpmss ="运抵正常";
                                    }
                                    else if (daModel.ISPREPARED)
                                    {
                                        tmpstr = "1";tmpmss ="预配舱单";
                                    }

                                    updcmd.Parameters.Clear();
                                    db.AddInParameter(updcmd, "@MANIFESTSTATUS", DbType.String, tmpstr);
                                    db.AddInParameter(updcmd, "@BSNO", DbType.String, bsno);
                                    // A single update runs directly on the connection without a
                                    // transaction.
                                    db.ExecuteNonQuery(updcmd);
                                    CommDBResult.Message = tmpmss;
                                }
                        }
                    }
                    finally
                    {
                        // Disposal in finally releases the connection even when the update throws.
                        // The outer catch then still reports the failure.
                        if(conn!=null)
                        conn.Dispose();
                    }
                }

            }
            catch
            {
                // Any exception in fetching, saving, parsing or updating ends here and replaces
                // the result with a generic failure message.
                CommDBResult.Success = false;
                CommDBResult.Message = "提取数据过程中发生错误,请联系系统管理员！";
            }
            return CommDBResult;
        }
    }
}
