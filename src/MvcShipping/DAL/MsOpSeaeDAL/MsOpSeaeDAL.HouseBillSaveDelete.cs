/*
 * Writes and removes child bill rows in the op_seae table and their op_ctn_fen rows, each method
 * doing its work inside one database transaction. SaveFenList takes a parent number and a list of
 * records, inserting the records flagged as new under that parent and updating the others by their
 * own BSNO. DeleteFen removes one record and its op_ctn_fen rows. CancelFenAdd detaches a record
 * by pointing its MASTERNO back at itself and clears its op_ctn_fen rows. Each method opens its
 * own connection, commits or rolls back as a whole, and reports the outcome through a DBResult
 * instead of rethrowing database errors.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CalbeRo.MvcShipping.Models.MsOpSeae;
using HcUtility.Comm;
using System.Collections.Generic;

namespace CalbeRo.MvcShipping.DAL.MsOpSeaeDAL
{
    public partial class MsOpSeaeDAL
    {
        #region SaveFenList 保存分单列表
        /// <summary>
        /// bsno is the parent number written into MASTERNO of newly inserted records, and corpid
        /// goes into CORPID of those inserts only. Returns Success false with a fixed message if
        /// any statement fails, and Success true otherwise, including when bodyList is null or
        /// empty.
        /// </summary>
        public static DBResult SaveFenList(string bsno, List<MsOpSeae> bodyList, string corpid)
        {
            DBResult result = new DBResult();
            // Uses the default database from the Enterprise Library configuration; a missing or
            // bad configuration throws here, before any try block, so the caller sees the
            // exception.
            Database database = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = database.CreateConnection())
            {
                conn.Open();
                // The transaction is opened before the try, so a failure in Open or
                // BeginTransaction reaches the caller as an exception rather than as a DBResult.
                DbTransaction tran = conn.BeginTransaction();

                // The insert covers every column the update sets, plus the columns set only at
                // creation: MASTERNO, ORDERTYPE, CUSTNO, CORPID, CREATETIME, the shipper,
                // consignee and notify party pairs, BSSOURCE, BSSOURCEDETAIL, NOBILL, ISSUETYPE,
                // DESCRIPTION, BLTYPE, the CNTR1 to CNTR10, OTCNTR, TEU and CUSTOMSNUM counts,
                // INAMOUT, ISVOU and ISCONTAINERSOC.
                string insertCmdStr = @"INSERT INTO op_seae([BSNO],[MASTERNO],[ORDERTYPE],[CUSTNO],[MBLNO],[HBLNO],[BSSTATUS],[FEESTATUS],[BSDATE]
                           ,[ACCDATE],[CUSTOMERNAME],[INPUTBY],[OP],[CUSTSERVICE],[SALE],[CORPID]
                           ,[SALEDEPT],[CREATETIME],[VESSEL],[VOYNO],[ETD],[CLOSINGDATE],[ETA]
                           ,[SHIPPERID],[SHIPPER],[CONSIGNEEID],[CONSIGNEE],[NOTIFYPARTYID],[NOTIFYPARTY],[BSSOURCE]
                           ,[BSSOURCEDETAIL],[GOODSNAME],[NOBILL],[ISSUETYPE],[MARKS],[DESCRIPTION],[HSCODE]
                           ,[PORTLOADID],[PORTLOAD],[PORTDISCHARGEID],[PORTDISCHARGE],[PLACEDELIVERYID],[PLACEDELIVERY]
                           ,[DESTINATIONID],[DESTINATION],[BLTYPE],[AGENTID],[AGENT],[YARD]
                           ,[BLFRT],[PREPARDAT],[PAYABLEAT],[SERVICE],[NOPKGS],[GROSSWEIGHT]
                           ,[MEASUREMENT],[PKGS],[KINDPKGS],[CBM],[TOTALNO],[KGS],[LANE],[CARRIER],[FORWARDER]
                           ,[CARGOID],[REMARK],[PLACERECEIPTID],[PlACERECEIPT],[VESSELID],[CNTR1],[CNTR2],[CNTR3],[CNTR4],[CNTR5]
                           ,[CNTR6],[CNTR7],[CNTR8],[CNTR9],[CNTR10],[OTCNTR],[TEU],[CUSTOMSNUM],[INAMOUT],ISVOU,ISCONTAINERSOC)
                            VALUES
                           (@BSNO,@MASTERNO,@ORDERTYPE,@CUSTNO,@MBLNO,@HBLNO,@BSSTATUS,@FEESTATUS,@BSDATE
                           ,@ACCDATE,@CUSTOMERNAME,@INPUTBY,@OP,@CUSTSERVICE,@SALE,@CORPID
                           ,@SALEDEPT,@CREATETIME,@VESSEL,@VOYNO,@ETD,@CLOSINGDATE,@ETA
                           ,@SHIPPERID,@SHIPPER,@CONSIGNEEID,@CONSIGNEE,@NOTIFYPARTYID,@NOTIFYPARTY,@BSSOURCE
                           ,@BSSOURCEDETAIL,@GOODSNAME,@NOBILL,@ISSUETYPE,@MARKS,@DESCRIPTION,@HSCODE
                           ,@PORTLOADID,@PORTLOAD,@PORTDISCHARGEID,@PORTDISCHARGE,@PLACEDELIVERYID,@PLACEDELIVERY
                           ,@DESTINATIONID,@DESTINATION,@BLTYPE,@AGENTID,@AGENT,@YARD
                           ,@BLFRT,@PREPARDAT,@PAYABLEAT,@SERVICE,@NOPKGS,@GROSSWEIGHT
                           ,@MEASUREMENT,@PKGS,@KINDPKGS,@CBM,@TOTALNO,@KGS,@LANE,@CARRIER,@FORWARDER
                           ,@CARGOID,@REMARK,@PLACERECEIPTID,@PlACERECEIPT,@VESSELID,@CNTR1,@CNTR2,@CNTR3,@CNTR4,@CNTR5
                           ,@CNTR6,@CNTR7,@CNTR8,@CNTR9,@CNTR10,@OTCNTR,@TEU,@CUSTOMSNUM,@INAMOUT,@ISVOU,@ISCONTAINERSOC) ";

                // The update matches on BSNO alone and leaves MASTERNO, ORDERTYPE, CORPID,
                // CREATETIME, the party columns and the container counts as they are. If no row
                // has that BSNO the statement changes nothing and raises no error, so the loop
                // goes on.
                string updatecmdStr = "update op_seae set [MBLNO]=@MBLNO,[HBLNO]=@HBLNO,[BSSTATUS]=@BSSTATUS,[FEESTATUS]=@FEESTATUS,[BSDATE]=@BSDATE"
                          + "\r\n                           ,[ACCDATE]=@ACCDATE,[CUSTOMERNAME]=@CUSTOMERNAME,[INPUTBY]=@INPUTBY,[OP]=@OP,[CUSTSERVICE]=@CUSTSERVICE,[SALE]=@SALE"
                          + "\r\n                           ,[SALEDEPT]=@SALEDEPT,[VESSEL]=@VESSEL,[VOYNO]=@VOYNO,[ETD]=@ETD,[CLOSINGDATE]=@CLOSINGDATE,[ETA]=@ETA,[GOODSNAME]=@GOODSNAME,[HSCODE]=@HSCODE"
                          + "\r\n                           ,[PORTLOADID]=@PORTLOADID,[PORTLOAD]=@PORTLOAD,[PORTDISCHARGEID]=@PORTDISCHARGEID,[PORTDISCHARGE]=@PORTDISCHARGE"
                          + "\r\n                           ,[PLACEDELIVERYID]=@PLACEDELIVERYID,[PLACEDELIVERY]=@PLACEDELIVERY,[DESTINATIONID]=@DESTINATIONID,[DESTINATION]=@DESTINATION"
                          + "\r\n                           ,[AGENTID]=@AGENTID,[AGENT]=@AGENT,[YARD]=@YARD,[BLFRT]=@BLFRT,[PREPARDAT]=@PREPARDAT,[PAYABLEAT]=@PAYABLEAT,[SERVICE]=@SERVICE"
                          + "\r\n                           ,[MARKS]=@MARKS,[NOPKGS]=@NOPKGS,[GROSSWEIGHT]=@GROSSWEIGHT,[MEASUREMENT]=@MEASUREMENT,[PKGS]=@PKGS,[KINDPKGS]=@KINDPKGS,"
                          + "\r\n                           [CBM]=@CBM,[TOTALNO]=@TOTALNO,[KGS]=@KGS,[LANE]=@LANE,[CARRIER]=@CARRIER,[FORWARDER]=@FORWARDER ,[CARGOID]=@CARGOID"
                          + "\r\n                          ,[REMARK]=@REMARK,[PLACERECEIPTID]=@PLACERECEIPTID,[PlACERECEIPT]=@PLACERECEIPT,[VESSELID]=@VESSELID WHERE [BSNO]=@BSNO";

                // Both commands are built once and reused for every item in the list; their
                // parameters are rebuilt per item.
                DbCommand insertCmd = database.GetSqlStringCommand(insertCmdStr);
                DbCommand updateCmd = database.GetSqlStringCommand(updatecmdStr);

                try
                {
                    // With a null or empty list no statement runs, and the empty transaction is
                    // still committed, so the call reports success.
                    if (bodyList != null && bodyList.Count > 0)
                    {
                        foreach (MsOpSeae msopsea in bodyList)
                        {
                            // A MASTERNO of exactly "*" marks an item as new. For example, with
                            // bsno "A1", an item with BSNO "B2" and MASTERNO "*" is inserted with
                            // MASTERNO "A1", while an item with BSNO "B3" and MASTERNO "A1"
                            // updates the existing B3 row.
                            if (msopsea.MASTERNO == "*")
                            {
                                // Clearing is required because the command is reused: without it,
                                // each later item would add a second set of parameters with the
                                // same names, and the statement would not get the new values.
                                insertCmd.Parameters.Clear();
                                database.AddInParameter(insertCmd, "@BSNO", DbType.String, msopsea.BSNO);
                                // The parent number passed in replaces the "*" marker, so the
                                // stored row points at its parent and not at the marker.
                                database.AddInParameter(insertCmd, "@MASTERNO", DbType.String, bsno);
                                // ORDERTYPE is always this fixed value for rows created here,
                                // whatever the item carries.
                                database.AddInParameter(insertCmd, "@ORDERTYPE", DbType.String, "操作录入");
                                database.AddInParameter(insertCmd, "@CUSTNO", DbType.String, msopsea.CUSTNO);
                                database.AddInParameter(insertCmd, "@MBLNO", DbType.String, msopsea.MBLNO);
                                database.AddInParameter(insertCmd, "@HBLNO", DbType.String, msopsea.HBLNO);
                                database.AddInParameter(insertCmd, "@BSSTATUS", DbType.Boolean, msopsea.BSSTATUS);
                                database.AddInParameter(insertCmd, "@FEESTATUS", DbType.Boolean, msopsea.FEESTATUS);
                                // BSDATE is set to the current time rather than taken from the
                                // item; the update branch does the same, so every save refreshes
                                // it.
                                database.AddInParameter(insertCmd, "@BSDATE", DbType.Date, DateTime.Now);
                                database.AddInParameter(insertCmd, "@ACCDATE", DbType.String, msopsea.ACCDATE);
                                database.AddInParameter(insertCmd, "@CUSTOMERNAME", DbType.String, msopsea.CUSTOMERNAME);
                                database.AddInParameter(insertCmd, "@INPUTBY", DbType.String, msopsea.INPUTBY);
                                database.AddInParameter(insertCmd, "@OP", DbType.String, msopsea.OP);
                                database.AddInParameter(insertCmd, "@CUSTSERVICE", DbType.String, msopsea.CUSTSERVICE);
                                database.AddInParameter(insertCmd, "@SALE", DbType.String, msopsea.SALE);
                                // CORPID comes from the method argument, not from the item.
                                database.AddInParameter(insertCmd, "@CORPID", DbType.String, corpid);
                                database.AddInParameter(insertCmd, "@SALEDEPT", DbType.String, msopsea.SALEDEPT);
                                database.AddInParameter(insertCmd, "@SHIPPERID", DbType.String, msopsea.SHIPPERID);
                                database.AddInParameter(insertCmd, "@SHIPPER", DbType.String, msopsea.SHIPPER);
                                database.AddInParameter(insertCmd, "@CONSIGNEEID", DbType.String, msopsea.CONSIGNEEID);
                                database.AddInParameter(insertCmd, "@CONSIGNEE", DbType.String, msopsea.CONSIGNEE);
                                database.AddInParameter(insertCmd, "@NOTIFYPARTYID", DbType.String, msopsea.NOTIFYPARTYID);
                                database.AddInParameter(insertCmd, "@NOTIFYPARTY", DbType.String, msopsea.NOTIFYPARTY);
                                database.AddInParameter(insertCmd, "@BSSOURCE", DbType.String, msopsea.BSSOURCE);
                                database.AddInParameter(insertCmd, "@BSSOURCEDETAIL", DbType.String, msopsea.BSSOURCEDETAIL);
                                database.AddInParameter(insertCmd, "@GOODSNAME", DbType.String, msopsea.GOODSNAME);
                                database.AddInParameter(insertCmd, "@NOBILL", DbType.String, msopsea.NOBILL);
                                database.AddInParameter(insertCmd, "@ISSUETYPE", DbType.String, msopsea.ISSUETYPE);
                                database.AddInParameter(insertCmd, "@MARKS", DbType.String, msopsea.MARKS);
                                database.AddInParameter(insertCmd, "@DESCRIPTION", DbType.String, msopsea.DESCRIPTION);
                                database.AddInParameter(insertCmd, "@HSCODE", DbType.String, msopsea.HSCODE);

                                // CREATETIME is set to the current time at insert only; the update
                                // statement does not touch it.
                                database.AddInParameter(insertCmd, "@CREATETIME", DbType.Date, DateTime.Now);
                                database.AddInParameter(insertCmd, "@VESSEL", DbType.String, msopsea.VESSEL);
                                database.AddInParameter(insertCmd, "@VOYNO", DbType.String, msopsea.VOYNO);
                                database.AddInParameter(insertCmd, "@ETD", DbType.Date, msopsea.ETD);
                                database.AddInParameter(insertCmd, "@CLOSINGDATE", DbType.Date, msopsea.CLOSINGDATE);
                                database.AddInParameter(insertCmd, "@ETA", DbType.Date, msopsea.ETA);
                                database.AddInParameter(insertCmd, "@PORTLOADID", DbType.String, msopsea.PORTLOADID);
                                database.AddInParameter(insertCmd, "@PORTLOAD", DbType.String, msopsea.PORTLOAD);
                                database.AddInParameter(insertCmd, "@PORTDISCHARGEID", DbType.String, msopsea.PORTDISCHARGEID);
                                database.AddInParameter(insertCmd, "@PORTDISCHARGE", DbType.String, msopsea.PORTDISCHARGE);
                                database.AddInParameter(insertCmd, "@PLACEDELIVERYID", DbType.String, msopsea.PLACEDELIVERYID);
                                database.AddInParameter(insertCmd, "@PLACEDELIVERY", DbType.String, msopsea.PLACEDELIVERY);
                                database.AddInParameter(insertCmd, "@DESTINATIONID", DbType.String, msopsea.DESTINATIONID);
                                database.AddInParameter(insertCmd, "@DESTINATION", DbType.String, msopsea.DESTINATION);
                                database.AddInParameter(insertCmd, "@BLTYPE", DbType.String, msopsea.BLTYPE);
                                database.AddInParameter(insertCmd, "@AGENTID", DbType.String, msopsea.AGENTID);
                                database.AddInParameter(insertCmd, "@AGENT", DbType.String, msopsea.AGENT);
                                database.AddInParameter(insertCmd, "@YARD", DbType.String, msopsea.YARD);

                                database.AddInParameter(insertCmd, "@BLFRT", DbType.String, msopsea.BLFRT);
                                database.AddInParameter(insertCmd, "@PREPARDAT", DbType.String, msopsea.PREPARDAT);
                                database.AddInParameter(insertCmd, "@PAYABLEAT", DbType.String, msopsea.PAYABLEAT);
                                database.AddInParameter(insertCmd, "@SERVICE", DbType.String, msopsea.SERVICE);
                                database.AddInParameter(insertCmd, "@NOPKGS", DbType.String, msopsea.NOPKGS);
                                database.AddInParameter(insertCmd, "@GROSSWEIGHT", DbType.String, msopsea.GROSSWEIGHT);
                                database.AddInParameter(insertCmd, "@MEASUREMENT", DbType.String, msopsea.MEASUREMENT);
                                database.AddInParameter(insertCmd, "@PKGS", DbType.String, msopsea.PKGS);
                                database.AddInParameter(insertCmd, "@KINDPKGS", DbType.String, msopsea.KINDPKGS);
                                database.AddInParameter(insertCmd, "@CBM", DbType.String, msopsea.CBM);
                                database.AddInParameter(insertCmd, "@TOTALNO", DbType.String, msopsea.TOTALNO);
                                database.AddInParameter(insertCmd, "@KGS", DbType.String, msopsea.KGS);
                                database.AddInParameter(insertCmd, "@LANE", DbType.String, msopsea.LANE);
                                database.AddInParameter(insertCmd, "@CARRIER", DbType.String, msopsea.CARRIER);
                                database.AddInParameter(insertCmd, "@FORWARDER", DbType.String, msopsea.FORWARDER);
                                database.AddInParameter(insertCmd, "@CARGOID", DbType.String, msopsea.CARGOID);
                                database.AddInParameter(insertCmd, "@REMARK", DbType.String, msopsea.REMARK);
                                database.AddInParameter(insertCmd, "@PLACERECEIPTID", DbType.String, msopsea.PLACERECEIPTID);
                                // The parameter name is written with the same mixed case as the
                                // placeholder in the insert text, so the two match exactly.
                                database.AddInParameter(insertCmd, "@PlACERECEIPT", DbType.String, msopsea.PLACERECEIPT);
                                database.AddInParameter(insertCmd, "@VESSELID", DbType.String, msopsea.VESSELID);

                                // The container counts are sent as Int16, so each value has to fit
                                // in a 16-bit integer to be stored.
                                database.AddInParameter(insertCmd, "@CNTR1", DbType.Int16, msopsea.CNTR1);
                                database.AddInParameter(insertCmd, "@CNTR2", DbType.Int16, msopsea.CNTR2);
                                database.AddInParameter(insertCmd, "@CNTR3", DbType.Int16, msopsea.CNTR3);
                                database.AddInParameter(insertCmd, "@CNTR4", DbType.Int16, msopsea.CNTR4);
                                database.AddInParameter(insertCmd, "@CNTR5", DbType.Int16, msopsea.CNTR5);
                                database.AddInParameter(insertCmd, "@CNTR6", DbType.Int16, msopsea.CNTR6);
                                database.AddInParameter(insertCmd, "@CNTR7", DbType.Int16, msopsea.CNTR7);
                                database.AddInParameter(insertCmd, "@CNTR8", DbType.Int16, msopsea.CNTR8);
                                database.AddInParameter(insertCmd, "@CNTR9", DbType.Int16, msopsea.CNTR9);
                                database.AddInParameter(insertCmd, "@CNTR10", DbType.Int16, msopsea.CNTR10);
                                database.AddInParameter(insertCmd, "@OTCNTR", DbType.Int16, msopsea.OTCNTR);
                                database.AddInParameter(insertCmd, "@TEU", DbType.Int16, msopsea.TEU);
                                database.AddInParameter(insertCmd, "@CUSTOMSNUM", DbType.Int16, msopsea.CUSTOMSNUM);
                                database.AddInParameter(insertCmd, "@INAMOUT", DbType.Decimal, msopsea.INAMOUT);
                                database.AddInParameter(insertCmd, "@ISVOU", DbType.Boolean, msopsea.ISVOU);
                                database.AddInParameter(insertCmd, "@ISCONTAINERSOC", DbType.Boolean, msopsea.ISCONTAINERSOC);

                                // Runs on the shared transaction, so a failure here or on any
                                // later item undoes every insert and update made earlier in this
                                // call.
                                database.ExecuteNonQuery(insertCmd, tran);
                            }
                            else
                            {
                                // Same reason as the insert branch: the reused command has to lose
                                // the last item's parameters before this item's values are added.
                                updateCmd.Parameters.Clear();
                                // BSNO is the row key in the WHERE clause; the item's own BSNO
                                // picks the row, and bsno plays no part in an update.
                                database.AddInParameter(updateCmd, "@BSNO", DbType.String, msopsea.BSNO);
                                database.AddInParameter(updateCmd, "@MBLNO", DbType.String, msopsea.MBLNO);
                                database.AddInParameter(updateCmd, "@HBLNO", DbType.String, msopsea.HBLNO);
                                database.AddInParameter(updateCmd, "@BSSTATUS", DbType.Boolean, msopsea.BSSTATUS);
                                database.AddInParameter(updateCmd, "@FEESTATUS", DbType.Boolean, msopsea.FEESTATUS);
                                // The update also stamps BSDATE with the current time, so any
                                // saved record gets a new BSDATE even if none of its other fields
                                // changed.
                                database.AddInParameter(updateCmd, "@BSDATE", DbType.Date, DateTime.Now);
                                database.AddInParameter(updateCmd, "@ACCDATE", DbType.String, msopsea.ACCDATE);
                                database.AddInParameter(updateCmd, "@CUSTOMERNAME", DbType.String, msopsea.CUSTOMERNAME);
                                database.AddInParameter(updateCmd, "@INPUTBY", DbType.String, msopsea.INPUTBY);
                                database.AddInParameter(updateCmd, "@OP", DbType.String, msopsea.OP);
                                database.AddInParameter(updateCmd, "@CUSTSERVICE", DbType.String, msopsea.CUSTSERVICE);
                                database.AddInParameter(updateCmd, "@SALE", DbType.String, msopsea.SALE);
                                database.AddInParameter(updateCmd, "@SALEDEPT", DbType.String, msopsea.SALEDEPT);
                                database.AddInParameter(updateCmd, "@VESSEL", DbType.String, msopsea.VESSEL);
                                database.AddInParameter(updateCmd, "@VOYNO", DbType.String, msopsea.VOYNO);
                                database.AddInParameter(updateCmd, "@ETD", DbType.Date, msopsea.ETD);
                                database.AddInParameter(updateCmd, "@GOODSNAME", DbType.String, msopsea.GOODSNAME);
                                database.AddInParameter(updateCmd, "@HSCODE", DbType.String, msopsea.HSCODE);
                                database.AddInParameter(updateCmd, "@CLOSINGDATE", DbType.Date, msopsea.CLOSINGDATE);
                                database.AddInParameter(updateCmd, "@ETA", DbType.Date, msopsea.ETA);
                                database.AddInParameter(updateCmd, "@PORTLOADID", DbType.String, msopsea.PORTLOADID);
                                database.AddInParameter(updateCmd, "@PORTLOAD", DbType.String, msopsea.PORTLOAD);
                                database.AddInParameter(updateCmd, "@PORTDISCHARGEID", DbType.String, msopsea.PORTDISCHARGEID);
                                database.AddInParameter(updateCmd, "@PORTDISCHARGE", DbType.String, msopsea.PORTDISCHARGE);
                                database.AddInParameter(updateCmd, "@PLACEDELIVERYID", DbType.String, msopsea.PLACEDELIVERYID);
                                database.AddInParameter(updateCmd, "@PLACEDELIVERY", DbType.String, msopsea.PLACEDELIVERY);
                                database.AddInParameter(updateCmd, "@DESTINATIONID", DbType.String, msopsea.DESTINATIONID);
                                database.AddInParameter(updateCmd, "@DESTINATION", DbType.String, msopsea.DESTINATION);
                                database.AddInParameter(updateCmd, "@AGENTID", DbType.String, msopsea.AGENTID);
                                database.AddInParameter(updateCmd, "@AGENT", DbType.String, msopsea.AGENT);
                                database.AddInParameter(updateCmd, "@YARD", DbType.String, msopsea.YARD);
                                database.AddInParameter(updateCmd, "@BLFRT", DbType.String, msopsea.BLFRT);
                                database.AddInParameter(updateCmd, "@PREPARDAT", DbType.String, msopsea.PREPARDAT);
                                database.AddInParameter(updateCmd, "@PAYABLEAT", DbType.String, msopsea.PAYABLEAT);
                                database.AddInParameter(updateCmd, "@SERVICE", DbType.String, msopsea.SERVICE);

                                database.AddInParameter(updateCmd, "@MARKS", DbType.String, msopsea.MARKS);
                                database.AddInParameter(updateCmd, "@NOPKGS", DbType.String, msopsea.NOPKGS);
                                database.AddInParameter(updateCmd, "@GROSSWEIGHT", DbType.String, msopsea.GROSSWEIGHT);
                                database.AddInParameter(updateCmd, "@MEASUREMENT", DbType.String, msopsea.MEASUREMENT);
                                database.AddInParameter(updateCmd, "@PKGS", DbType.String, msopsea.PKGS);
                                database.AddInParameter(updateCmd, "@KINDPKGS", DbType.String, msopsea.KINDPKGS);



                                database.AddInParameter(updateCmd, "@CBM", DbType.String, msopsea.CBM);
                                database.AddInParameter(updateCmd, "@TOTALNO", DbType.String, msopsea.TOTALNO);
                                database.AddInParameter(updateCmd, "@KGS", DbType.String, msopsea.KGS);
                                database.AddInParameter(updateCmd, "@LANE", DbType.String, msopsea.LANE);
                                database.AddInParameter(updateCmd, "@CARRIER", DbType.String, msopsea.CARRIER);
                                database.AddInParameter(updateCmd, "@FORWARDER", DbType.String, msopsea.FORWARDER);
                                database.AddInParameter(updateCmd, "@CARGOID", DbType.String, msopsea.CARGOID);
                                database.AddInParameter(updateCmd, "@REMARK", DbType.String, msopsea.REMARK);
                                database.AddInParameter(updateCmd, "@PLACERECEIPTID", DbType.String, msopsea.PLACERECEIPTID);
                                // The name matches the mixed-case placeholder in the update text.
                                database.AddInParameter(updateCmd, "@PlACERECEIPT", DbType.String, msopsea.PLACERECEIPT);
                                database.AddInParameter(updateCmd, "@VESSELID", DbType.String, msopsea.VESSELID);

                                // Uses the same transaction as the inserts, so the inserts and
                                // updates for the whole list are committed or undone together.
                                database.ExecuteNonQuery(updateCmd, tran);
                            }

                        }
                    }
                    // The commit comes only after the loop, so the list is saved all together or
                    // not at all.
                    tran.Commit();
                }
                catch (Exception)
                {
                    // Undoes every statement run so far for this list; the caught exception is
                    // discarded, and only the fixed failure message goes back. The early return
                    // still leaves the using block, so the connection is disposed.
                    tran.Rollback();
                    result.Success = false;
                    result.Message = "更新出现错误，请重试或联系系统管理员";
                    return result;
                }
            }
            result.Success = true;
            // The success text is put in front of whatever Message the new DBResult already holds,
            // since nothing in this method writes to it before this point.
            result.Message = "更新成功" + result.Message;
            return result;
        }
        #endregion

        #region DeleteFen 删除分单场次
        /// <summary>
        /// Removes the op_seae row with this BSNO and all op_ctn_fen rows with the same BSNO,
        /// together or not at all. Rows whose MASTERNO equals this BSNO are not touched.
        /// </summary>
        public static DBResult DeleteFen(string bsno)
        {
            DBResult result = new DBResult();
            Database database = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = database.CreateConnection())
            {
                conn.Open();
                DbTransaction tran = conn.BeginTransaction();


                // Both deletes filter only on BSNO; a BSNO that matches nothing deletes zero rows
                // and still counts as success.
                string deleteCmdStr = "delete from op_seae where BSNO=@BSNO";
                string deleteCmdStr2 = "delete from op_ctn_fen where BSNO=@BSNO";

                DbCommand deleteCmd = database.GetSqlStringCommand(deleteCmdStr);
                DbCommand deleteCmd2 = database.GetSqlStringCommand(deleteCmdStr2);
                // Each command gets its own parameter; the two commands do not share a parameter
                // collection.
                database.AddInParameter(deleteCmd, "@BSNO", DbType.String, bsno);
                database.AddInParameter(deleteCmd2, "@BSNO", DbType.String, bsno);
                try
                {
                    // Both deletes run on the same transaction, so the op_seae row is never
                    // removed while its op_ctn_fen rows stay behind, or the other way round.
                    database.ExecuteNonQuery(deleteCmd, tran);
                    database.ExecuteNonQuery(deleteCmd2, tran);

                    // The commit is reached only if both deletes succeed.
                    tran.Commit();
                }
                catch (Exception)
                {
                    // Rolls back whichever delete had already run; the exception is not passed on,
                    // only the failure message.
                    tran.Rollback();
                    result.Success = false;
                    result.Message = "删除出现错误，请重试或联系系统管理员";
                    return result;
                }

            }
            result.Success = true;
            result.Message = "操作成功";

            return result;
        }
        #endregion

        #region CancelFenAdd 取消添加分单
        /// <summary>
        /// Detaches one record from its parent without deleting it: its MASTERNO is set to its own
        /// BSNO, and its op_ctn_fen rows are removed. Both changes are made together or not at all.
        /// </summary>
        public static DBResult CancelFenAdd(string bsno)
        {
            DBResult result = new DBResult();
            Database database = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = database.CreateConnection())
            {
                conn.Open();
                DbTransaction tran = conn.BeginTransaction();


                // Setting MASTERNO to the row's own BSNO makes the record its own master, which
                // undoes the parent link that SaveFenList set when it inserted the record under a
                // parent number.
                string updateCmdStr = "update op_seae set MASTERNO=BSNO where BSNO=@BSNO";
                // The op_ctn_fen rows for this BSNO are deleted because the record no longer
                // belongs to a parent.
                string deleteCmdStr = "delete from op_ctn_fen where BSNO=@BSNO";

                DbCommand updateCmd = database.GetSqlStringCommand(updateCmdStr);
                DbCommand deleteCmd = database.GetSqlStringCommand(deleteCmdStr);
                database.AddInParameter(updateCmd, "@BSNO", DbType.String, bsno);
                database.AddInParameter(deleteCmd, "@BSNO", DbType.String, bsno);
                try
                {
                    // The update runs first, but both statements share the transaction, so a
                    // failure in either leaves both tables as they were.
                    database.ExecuteNonQuery(updateCmd, tran);
                    database.ExecuteNonQuery(deleteCmd, tran);
                    tran.Commit();
                }
                catch (Exception)
                {
                    // On failure both statements are undone, and the same update-failure message
                    // as SaveFenList goes back.
                    tran.Rollback();
                    result.Success = false;
                    result.Message = "更新出现错误，请重试或联系系统管理员";
                    return result;
                }
            }
            // Success is reported even if no row had this BSNO, because neither statement fails
            // when it matches nothing.
            result.Success = true;
            result.Message = "操作成功";
            return result;
        }
        #endregion
    }
}
