/*
 * Builds customs EDI staging rows from sea-export booking and bill data inside a database
 * transaction. CreateCustombilldb writes one header row to op_seae_edi under a fresh GUID. It
 * fills the shipper, consignee and notify fields from looked-up party records, falling back to the
 * bill's free text, then adds one container row and one container-detail row per detail record,
 * all keyed back to that GUID. CreateCustomList opens a single connection and transaction for a
 * batch of bookings. It passes each booking, plus the child bookings of bookings whose type is
 * "拼箱主票", to CreateCustomdb, then commits the whole batch or rolls all of it back.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Sql;
using System.Data.SqlClient;
using System.Web;
using HcUtility.Comm;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CalbeRo.MvcShipping.Models.MsOpSeae;
using HcUtility;
using Newtonsoft.Json;
using CalbeRo.MvcShipping.Models;
using CalbeRo.MvcShipping.Models.MsOpSeaeBill;
using CalbeRo.MvcShipping.Models.CompanyDef;

namespace CalbeRo.MvcShipping.DAL.MsOpSeaeDAL
{
    public partial class MsOpSeaeDAL
    {
        #region EDI生成



        /// <summary>
        /// Runs on the caller's db and tran and never commits or rolls back itself, so the caller
        /// decides the fate of the rows. On success Data holds the new header key, which the
        /// container rows also carry.
        /// </summary>
        public static DBResult CreateCustombilldb(MsOpSeae bs, MsOpSeaeBill bill, Database db, DbTransaction tran, string type, CompanyDef companydef, string usercode, string companyid)
        {
            DBResult item = new DBResult();
            try
            {
                DbCommand cmd = db.GetSqlStringCommand(@"INSERT INTO op_seae_edi([MFNO],[BSNO],[MASTERNO],[EDITYPE],[EDISTATUS],[INPUTBY],[INPUTDATE],[CUSTNO],[MBLNO],[HBLNO]
                           ,[SHIPPERNAME],[SHIPPERADDR1],[SHIPPERADDR2],[SHIPPERADDR3],[SHIPPERCITY],[SHIPPERPROVINCE],[SHIPPERPOSTCODE]
                           ,[SHIPPERCOUNTRY],[SHIPPERATTN],[SHIPPERTEL],[CONSIGNEENAME],[CONSIGNEEADDR1],[CONSIGNEEADDR2],[CONSIGNEEADDR3]
                           ,[CONSIGNEECITY],[CONSIGNEEPROVINCE],[CONSIGNEEPOSTCODE],[CONSIGNEECOUNTRY],[CONSIGNEEATTN],[CONSIGNEETEL]
                           ,[NOTIFYPARTYNAME],[NOTIFYPARTYADDR1],[NOTIFYPARTYADDR2],[NOTIFYPARTYADDR3],[NOTIFYPARTYCITY],[NOTIFYPARTYPROVINCE]
                           ,[NOTIFYPARTYPOSTCODE],[NOTIFYPARTYCOUNTRY],[NOTIFYPARTYATTN],[NOTIFYPARTYTEL],[SHIPPER],[CONSIGNEE],[NOTIFYPARTY]
                           ,[VESSEL],[VOYNO],[ETD],[PORTLOADID],[PORTLOAD],[PORTDISCHARGEID],[PORTDISCHARGE],[PLACEDELIVERYID],[PLACEDELIVERY]
                           ,[DESTINATIONID],[DESTINATION],[SERVICE],[MARKS],[DESCRIPTION],[PKGS],[KINDPKGS],[KGS],[CBM],[CARGOID],[DCLASS]
                           ,[DUNNO],[REEFERF],[TEMPID],[TEMPSET],[TEMPMAX],[TEMPMIN],[SHIPIMO],[CARRIERID],[ORDERNO]
                           ,[FILEROLE],[PACKINGTYPE],[TRANSTYPE],[FILETYPE],[ISLASTHBL],[BLFRT],[ISSUEPLACE],YARD,CARRIER,ETA
                           ,[AGENTID],[CORPID])
                            VALUES
                           (@MFNO,@BSNO,@MASTERNO,@EDITYPE,@EDISTATUS,@INPUTBY,@INPUTDATE,@CUSTNO,@MBLNO,@HBLNO
                           ,@SHIPPERNAME,@SHIPPERADDR1,@SHIPPERADDR2,@SHIPPERADDR3,@SHIPPERCITY,@SHIPPERPROVINCE,@SHIPPERPOSTCODE
                           ,@SHIPPERCOUNTRY,@SHIPPERATTN,@SHIPPERTEL,@CONSIGNEENAME,@CONSIGNEEADDR1,@CONSIGNEEADDR2,@CONSIGNEEADDR3
                           ,@CONSIGNEECITY,@CONSIGNEEPROVINCE,@CONSIGNEEPOSTCODE,@CONSIGNEECOUNTRY,@CONSIGNEEATTN,@CONSIGNEETEL
                           ,@NOTIFYPARTYNAME,@NOTIFYPARTYADDR1,@NOTIFYPARTYADDR2,@NOTIFYPARTYADDR3,@NOTIFYPARTYCITY,@NOTIFYPARTYPROVINCE
                           ,@NOTIFYPARTYPOSTCODE,@NOTIFYPARTYCOUNTRY,@NOTIFYPARTYATTN,@NOTIFYPARTYTEL,@SHIPPER,@CONSIGNEE,@NOTIFYPARTY
                           ,@VESSEL,@VOYNO,@ETD,@PORTLOADID,@PORTLOAD,@PORTDISCHARGEID,@PORTDISCHARGE,@PLACEDELIVERYID,@PLACEDELIVERY
                           ,@DESTINATIONID,@DESTINATION,@SERVICE,@MARKS,@DESCRIPTION,@PKGS,@KINDPKGS,@KGS,@CBM,@CARGOID,@DCLASS
                           ,@DUNNO,@REEFERF,@TEMPID,@TEMPSET,@TEMPMAX,@TEMPMIN,@SHIPIMO,@CARRIERID,@ORDERNO
                           ,@FILEROLE,@PACKINGTYPE,@TRANSTYPE,@FILETYPE,@ISLASTHBL,@BLFRT,@ISSUEPLACE,@YARD,@CARRIER,@ETA
                           ,@AGENTID,@CORPID) ");


                // One GUID serves as the header's MFNO, as the MFNO of every container and detail
                // row below, and as the returned Data, so all rows of one bill can be found
                // together.
                string guid = Guid.NewGuid().ToString();


                cmd.Parameters.Clear();

                db.AddInParameter(cmd, "@MFNO", DbType.String, guid);
                db.AddInParameter(cmd, "@BSNO", DbType.String, bs.BSNO);
                db.AddInParameter(cmd, "@MASTERNO", DbType.String, bs.MASTERNO);
                // EDITYPE, FILETYPE and EDISTATUS are fixed literals; each new header starts in
                // the "未发送" status.
                db.AddInParameter(cmd, "@EDITYPE", DbType.String, "CN");
                db.AddInParameter(cmd, "@FILETYPE", DbType.String, "House");
                db.AddInParameter(cmd, "@EDISTATUS", DbType.String, "未发送");
                db.AddInParameter(cmd, "@INPUTBY", DbType.String, usercode);
                db.AddInParameter(cmd, "@INPUTDATE", DbType.DateTime, DateTime.Now);

                db.AddInParameter(cmd, "@CUSTNO", DbType.String, bs.CUSTNO);
                db.AddInParameter(cmd, "@MBLNO", DbType.String, bill.MBLNO);
                db.AddInParameter(cmd, "@HBLNO", DbType.String, bill.HBLNO);
                db.AddInParameter(cmd, "@YARD", DbType.String, bs.YARD);
                db.AddInParameter(cmd, "@CARRIER", DbType.String, bs.CARRIER);


                // Each line break becomes a split point: "\n" turns into a backslash and "\r" into
                // a space, so "ACME\r\nRD 1" becomes "ACME \RD 1" and splits into "ACME " and "RD
                // 1". A backslash already in the text also splits. A null SHIPPER throws here and
                // ends in the catch.
                string shipper = bill.SHIPPER;
                shipper = shipper.Replace("\n", "\\");
                shipper = shipper.Replace("\r", " ");
                string[] shippers = shipper.Split('\\');

                OpSeaeEdiShipper edishipper = GetEdiShipper(bill.SHIPPERID);
                // Split returns at least one element, so an empty record name falls back to the
                // first text line, which may itself be empty.
                if (edishipper.SHIPPERNAME != "")
                    db.AddInParameter(cmd, "@SHIPPERNAME", DbType.String, edishipper.SHIPPERNAME);
                else if (shippers.Length > 0)
                {
                    db.AddInParameter(cmd, "@SHIPPERNAME", DbType.String, shippers[0]);
                }
                else
                {
                    db.AddInParameter(cmd, "@SHIPPERNAME", DbType.String, "");
                }
                if (edishipper.ADDR1 != "")
                    db.AddInParameter(cmd, "@SHIPPERADDR1", DbType.String, edishipper.ADDR1);
                else if (shippers.Length >= 2)
                {
                    db.AddInParameter(cmd, "@SHIPPERADDR1", DbType.String, shippers[1]);
                }
                else
                {
                    // Reached only when the record's ADDR1 is empty and the text has a single
                    // line, so this writes an empty value.
                    db.AddInParameter(cmd, "@SHIPPERADDR1", DbType.String, edishipper.ADDR1);
                }
                if (edishipper.ADDR2 != "")
                    db.AddInParameter(cmd, "@SHIPPERADDR2", DbType.String, edishipper.ADDR2);
                else if (shippers.Length >= 3)
                {
                    db.AddInParameter(cmd, "@SHIPPERADDR2", DbType.String, shippers[2]);
                }
                else
                {
                    db.AddInParameter(cmd, "@SHIPPERADDR2", DbType.String, "");
                }
                if (edishipper.ADDR3 != "")
                    db.AddInParameter(cmd, "@SHIPPERADDR3", DbType.String, edishipper.ADDR3);
                else if (shippers.Length >= 4)
                {
                    db.AddInParameter(cmd, "@SHIPPERADDR3", DbType.String, shippers[3]);
                }
                else
                {
                    db.AddInParameter(cmd, "@SHIPPERADDR3", DbType.String, "");
                }
                
                // City, province, postcode and attention come only from the record, with no text
                // fallback. The shipper country is fixed to "CN".
                db.AddInParameter(cmd, "@SHIPPERCITY", DbType.String, edishipper.CITY);
                db.AddInParameter(cmd, "@SHIPPERPROVINCE", DbType.String, edishipper.PROVINCE);
                db.AddInParameter(cmd, "@SHIPPERPOSTCODE", DbType.String, edishipper.POSTCODE);
                db.AddInParameter(cmd, "@SHIPPERCOUNTRY", DbType.String, "CN");
                db.AddInParameter(cmd, "@SHIPPERATTN", DbType.String, edishipper.ATTN);
                // The phone fallback searches the whole normalized text, so it can run past the
                // line holding "TEL". For example, "ACME TEL:123\RD 1" yields "123\RD 1". The
                // search is case-sensitive, and a "TEL" at index 0 is not matched.
                if (edishipper.TEL != "")
                    db.AddInParameter(cmd, "@SHIPPERTEL", DbType.String, edishipper.TEL);
                else if (shipper.IndexOf("TEL") > 0)
                {
                    // For example, "ACME TEL:12345" has "TEL" at index 5, so the value starts at 9
                    // and is 14 - 9 = 5 characters long: "12345". If no number follows "TEL",
                    // the value is empty.
                    int length = shipper.Length - (shipper.IndexOf("TEL")+4);
                    // Caps the phone at 23 characters: with 30 characters after the "TEL" prefix,
                    // only the first 23 are kept.
                    if (length > 23) length = 23;
                    string shiptel = length > 0 ? shipper.Substring(shipper.IndexOf("TEL")+4,length) : "";
                    db.AddInParameter(cmd, "@SHIPPERTEL", DbType.String, shiptel);
                }
                else
                {
                    db.AddInParameter(cmd, "@SHIPPERTEL", DbType.String, "");
                }

                // The consignee follows the same split, record-first and TEL rules as the shipper;
                // a null CONSIGNEE throws into the catch.
                string consignee = bill.CONSIGNEE;
                consignee = consignee.Replace("\n", "\\");
                consignee = consignee.Replace("\r", " ");
                string[] consignees = consignee.Split('\\');
                OpSeaeEdiShipper consigneeship = GetEdiShipper(bill.CONSIGNEEID);
                if (consigneeship.SHIPPERNAME != "")
                    db.AddInParameter(cmd, "@CONSIGNEENAME", DbType.String, consigneeship.SHIPPERNAME);
                else if (consignees.Length > 0)
                {
                    db.AddInParameter(cmd, "@CONSIGNEENAME", DbType.String, consignees[0]);
                }
                else
                {
                    db.AddInParameter(cmd, "@CONSIGNEENAME", DbType.String, "");
                }
                if (consigneeship.ADDR1 != "")
                    db.AddInParameter(cmd, "@CONSIGNEEADDR1", DbType.String, consigneeship.ADDR1);
                else if (consignees.Length >= 2)
                {
                    db.AddInParameter(cmd, "@CONSIGNEEADDR1", DbType.String, consignees[1]);
                }
                else
                {
                    // Only the record's ADDR1 is empty here, so the value written is empty.
                    db.AddInParameter(cmd, "@CONSIGNEEADDR1", DbType.String, consigneeship.ADDR1);
                }
                if (consigneeship.ADDR2 != "")
                    db.AddInParameter(cmd, "@CONSIGNEEADDR2", DbType.String, consigneeship.ADDR2);
                else if (consignees.Length >= 3)
                {
                    db.AddInParameter(cmd, "@CONSIGNEEADDR2", DbType.String, consignees[2]);
                }
                else
                {
                    db.AddInParameter(cmd, "@CONSIGNEEADDR2", DbType.String, "");
                }
                if (consigneeship.ADDR3 != "")
                    db.AddInParameter(cmd, "@CONSIGNEEADDR3", DbType.String, consigneeship.ADDR3);
                else if (consignees.Length >= 4)
                {
                    db.AddInParameter(cmd, "@CONSIGNEEADDR3", DbType.String, consignees[3]);
                }
                else
                {
                    db.AddInParameter(cmd, "@CONSIGNEEADDR3", DbType.String, "");
                }
                
                db.AddInParameter(cmd, "@CONSIGNEECITY", DbType.String, consigneeship.CITY);
                db.AddInParameter(cmd, "@CONSIGNEEPROVINCE", DbType.String, consigneeship.PROVINCE);
                db.AddInParameter(cmd, "@CONSIGNEEPOSTCODE", DbType.String, consigneeship.POSTCODE);
                // Unlike the shipper, the consignee country is fixed to "JP".
                db.AddInParameter(cmd, "@CONSIGNEECOUNTRY", DbType.String, "JP");
                db.AddInParameter(cmd, "@CONSIGNEEATTN", DbType.String, consigneeship.ATTN);
                if (consigneeship.TEL != "")
                    db.AddInParameter(cmd, "@CONSIGNEETEL", DbType.String, consigneeship.TEL);
                else if (consignee.IndexOf("TEL") > 0)
                {
                    // Same arithmetic as the shipper phone: text after "TEL" plus one separator
                    // character, capped at 23, or empty when nothing follows.
                    int length = consignee.Length - (consignee.IndexOf("TEL") + 4);
                    if (length > 23) length = 23;
                    string consigneetel = length > 0 ? consignee.Substring(consignee.IndexOf("TEL") + 4, length) : "";
                    db.AddInParameter(cmd, "@CONSIGNEETEL", DbType.String, consigneetel);
                }
                else
                {
                    db.AddInParameter(cmd, "@CONSIGNEETEL", DbType.String, "");
                }



                // The notify party repeats the same parsing; a null NOTIFYPARTY throws into the
                // catch.
                string notify = bill.NOTIFYPARTY;
                notify = notify.Replace("\n", "\\");
                notify = notify.Replace("\r", " ");
                string[] notifys = notify.Split('\\');

                OpSeaeEdiShipper notifyship = GetEdiShipper(bill.NOTIFYPARTYID);
                if (notifyship.SHIPPERNAME != "")
                    db.AddInParameter(cmd, "@NOTIFYPARTYNAME", DbType.String, notifyship.SHIPPERNAME);
                else if (notifys.Length > 0)
                {
                    db.AddInParameter(cmd, "@NOTIFYPARTYNAME", DbType.String, notifys[0]);
                }
                else
                {
                    db.AddInParameter(cmd, "@NOTIFYPARTYNAME", DbType.String, "");
                }
                if (notifyship.ADDR1 != "")
                    db.AddInParameter(cmd, "@NOTIFYPARTYADDR1", DbType.String, notifyship.ADDR1);
                else if (notifys.Length >= 2)
                {
                    db.AddInParameter(cmd, "@NOTIFYPARTYADDR1", DbType.String, notifys[1]);
                }
                else
                {
                    // As with the other parties, this branch writes the empty record ADDR1.
                    db.AddInParameter(cmd, "@NOTIFYPARTYADDR1", DbType.String, notifyship.ADDR1);
                }
                if (notifyship.ADDR2 != "")
                    db.AddInParameter(cmd, "@NOTIFYPARTYADDR2", DbType.String, notifyship.ADDR2);
                else if (notifys.Length >= 3)
                {
                    db.AddInParameter(cmd, "@NOTIFYPARTYADDR2", DbType.String, notifys[2]);
                }
                else
                {
                    db.AddInParameter(cmd, "@NOTIFYPARTYADDR2", DbType.String, "");
                }
                if (notifyship.ADDR3 != "")
                    db.AddInParameter(cmd, "@NOTIFYPARTYADDR3", DbType.String, notifyship.ADDR3);
                else if (notifys.Length >= 4)
                {
                    db.AddInParameter(cmd, "@NOTIFYPARTYADDR3", DbType.String, notifys[3]);
                }
                else
                {
                    db.AddInParameter(cmd, "@NOTIFYPARTYADDR3", DbType.String, "");
                }
                db.AddInParameter(cmd, "@NOTIFYPARTYCITY", DbType.String, notifyship.CITY);
                db.AddInParameter(cmd, "@NOTIFYPARTYPROVINCE", DbType.String, notifyship.PROVINCE);
                db.AddInParameter(cmd, "@NOTIFYPARTYPOSTCODE", DbType.String, notifyship.POSTCODE);
                // The notify party country is also fixed to "JP".
                db.AddInParameter(cmd, "@NOTIFYPARTYCOUNTRY", DbType.String, "JP");
                db.AddInParameter(cmd, "@NOTIFYPARTYATTN", DbType.String, notifyship.ATTN);
                if (notifyship.TEL != "")
                    db.AddInParameter(cmd, "@NOTIFYPARTYTEL", DbType.String, notifyship.TEL);
                else if (notify.IndexOf("TEL") > 0)
                {
                    int length = notify.Length - (notify.IndexOf("TEL") + 4);
                    if (length > 23) length = 23;
                    string notifytel = length > 0 ? notify.Substring(notify.IndexOf("TEL") + 4, length) : "";
                    db.AddInParameter(cmd, "@NOTIFYPARTYTEL", DbType.String, notifytel);
                }
                else
                {
                    db.AddInParameter(cmd, "@NOTIFYPARTYTEL", DbType.String, "");
                }
                // The raw multi-line texts are stored unchanged next to the parsed fields.
                db.AddInParameter(cmd, "@SHIPPER", DbType.String, bill.SHIPPER);
                db.AddInParameter(cmd, "@CONSIGNEE", DbType.String, bill.CONSIGNEE);
                db.AddInParameter(cmd, "@NOTIFYPARTY", DbType.String, bill.NOTIFYPARTY);
                db.AddInParameter(cmd, "@VESSEL", DbType.String, bs.VESSEL);
                db.AddInParameter(cmd, "@VOYNO", DbType.String, bs.VOYNO);
                // ETD and ETA are bound as strings, not as DateTime.
                db.AddInParameter(cmd, "@ETD", DbType.String, bs.ETD);
                db.AddInParameter(cmd, "@ETA", DbType.String, bs.ETA);
                db.AddInParameter(cmd, "@PORTLOADID", DbType.String, bs.PORTLOADID);
                db.AddInParameter(cmd, "@PORTLOAD", DbType.String, bs.PORTLOAD);
                db.AddInParameter(cmd, "@PORTDISCHARGEID", DbType.String, bs.PORTDISCHARGEID);
                db.AddInParameter(cmd, "@PORTDISCHARGE", DbType.String, bs.PORTDISCHARGE);
                db.AddInParameter(cmd, "@DESTINATIONID", DbType.String, bs.DESTINATIONID);
                db.AddInParameter(cmd, "@DESTINATION", DbType.String, bs.DESTINATION);
                db.AddInParameter(cmd, "@PLACEDELIVERYID", DbType.String, bs.PLACEDELIVERYID);
                db.AddInParameter(cmd, "@PLACEDELIVERY", DbType.String, bs.PLACEDELIVERY);
                db.AddInParameter(cmd, "@SERVICE", DbType.String, bs.SERVICE);
                db.AddInParameter(cmd, "@MARKS", DbType.String, bill.MARKS);
                db.AddInParameter(cmd, "@DESCRIPTION", DbType.String, bill.DESCRIPTION);
                // PKGS is bound as a 16-bit integer, so its range is limited to 32767.
                db.AddInParameter(cmd, "@PKGS", DbType.Int16, bill.PKGS);
                db.AddInParameter(cmd, "@KINDPKGS", DbType.String, bill.KINDPKGS);
                db.AddInParameter(cmd, "@KGS", DbType.Decimal, bill.KGS);
                db.AddInParameter(cmd, "@CBM", DbType.Decimal, bill.CBM);

                db.AddInParameter(cmd, "@CARGOID", DbType.String, bs.CARGOID);
                db.AddInParameter(cmd, "@DCLASS", DbType.String, bs.DCLASS);
                db.AddInParameter(cmd, "@DUNNO", DbType.String, bs.DUNNO);
                db.AddInParameter(cmd, "@REEFERF", DbType.String, bs.REEFERF);
                db.AddInParameter(cmd, "@TEMPID", DbType.String, bs.TEMPID);
                db.AddInParameter(cmd, "@TEMPSET", DbType.String, bs.TEMPSET);
                db.AddInParameter(cmd, "@TEMPMAX", DbType.String, bs.TEMPMAX);
                db.AddInParameter(cmd, "@TEMPMIN", DbType.String, bs.TEMPMIN);
                // SHIPIMO is looked up from the vessel name rather than read from the booking.
                db.AddInParameter(cmd, "@SHIPIMO", DbType.String, GetVesselEdi(bs.VESSEL));

                db.AddInParameter(cmd, "@ORDERNO", DbType.String, bs.ORDERNO);
                // FILEROLE, PACKINGTYPE, ISLASTHBL and TRANSTYPE are fixed for every header this
                // method writes.
                db.AddInParameter(cmd, "@FILEROLE", DbType.String, "9");
                db.AddInParameter(cmd, "@PACKINGTYPE", DbType.String, "整箱");
                db.AddInParameter(cmd, "@ISLASTHBL", DbType.Boolean, true);
                db.AddInParameter(cmd, "@TRANSTYPE", DbType.String, "PortToPort");


                db.AddInParameter(cmd, "@BLFRT", DbType.String, bs.BLFRT);
                db.AddInParameter(cmd, "@ISSUEPLACE", DbType.String, bs.ISSUEPLACE);

                // Only when type is "2" and the company definition has a non-empty AFRCARRIERID
                // are the company's carrier and agent IDs used. Every other case, including any
                // other type, looks up the carrier code from bs.CARRIER and leaves the agent
                // empty.
                if (type == "2")
                {
                    if (companydef.AFRCARRIERID == "")
                    {
                        db.AddInParameter(cmd, "@CARRIERID", DbType.String, GetCustEdi(bs.CARRIER));
                        db.AddInParameter(cmd, "@AGENTID", DbType.String, "");
                    }
                    else
                    {
                        db.AddInParameter(cmd, "@CARRIERID", DbType.String, companydef.AFRCARRIERID);
                        db.AddInParameter(cmd, "@AGENTID", DbType.String, companydef.AFRAGENTID);
                    }
                }
                else
                {
                    db.AddInParameter(cmd, "@CARRIERID", DbType.String, GetCustEdi(bs.CARRIER));
                    db.AddInParameter(cmd, "@AGENTID", DbType.String, "");
                }


                db.AddInParameter(cmd, "@CORPID", DbType.String, companyid);


                // The header is inserted before any container row so that every child row refers
                // to an MFNO already written in the same transaction.
                db.ExecuteNonQuery(cmd, tran);


                // Container details are selected by the bill's AS_ID used as BSNO. Single quotes
                // are doubled inside the filter string, and a null AS_ID becomes an empty value.
                List<MsOpSeaeDetail> msos = GetBodyList(" BSNO='" + (bill.AS_ID ?? "").Replace("'", "''") + "'");

                // With no detail rows, only the header is written and the result still reports
                // success.
                if (msos.Count > 0)
                {
                    foreach (MsOpSeaeDetail d in msos)
                    {
                        // Each container row gets its own GUID, which links it to the one detail
                        // row inserted just after it.
                        string guid2 = Guid.NewGuid().ToString();

                        // CTNOWNER is the literal 'Carrier'. MARKS and DESCRIPTION repeat the
                        // bill's values on every container rather than per-container values.
                        DbCommand cmd2 = db.GetSqlStringCommand("insert into op_seae_edi_ctn (CTN_ID,MFNO,CTNCODE,[SIZE],CTN,CTNNUM,TEU,CTNALL,CNTRNO,SEALNO,PKGS,KGS,CBM,KINDPKGS,MARKS,DESCRIPTION,CTNOWNER) values (@CTN_ID,@MFNO,@CTNCODE,@SIZE,@CTN,@CTNNUM,@TEU,@CTNALL,@CNTRNO,@SEALNO,@PKGS,@KGS,@CBM,@KINDPKGS,@MARKS,@DESCRIPTION,'Carrier')");
                        db.AddInParameter(cmd2, "@CTN_ID", DbType.String, guid2);
                        db.AddInParameter(cmd2, "@MFNO", DbType.String, guid);
                        db.AddInParameter(cmd2, "@CTNCODE", DbType.String, d.CTNCODE);
                        db.AddInParameter(cmd2, "@SIZE", DbType.String, d.SIZE);
                        db.AddInParameter(cmd2, "@CTN", DbType.String, d.CTN);
                        db.AddInParameter(cmd2, "@CTNNUM", DbType.String, d.CTNNUM);
                        db.AddInParameter(cmd2, "@TEU", DbType.String, d.TEU);
                        db.AddInParameter(cmd2, "@CTNALL", DbType.String, d.CTNALL);
                        db.AddInParameter(cmd2, "@CNTRNO", DbType.String, d.CNTRNO);
                        db.AddInParameter(cmd2, "@SEALNO", DbType.String, d.SEALNO);
                        db.AddInParameter(cmd2, "@PKGS", DbType.String, d.PKGS);
                        db.AddInParameter(cmd2, "@KGS", DbType.String, d.KGS);
                        db.AddInParameter(cmd2, "@CBM", DbType.String, d.CBM);
                        db.AddInParameter(cmd2, "@KINDPKGS", DbType.String, d.KINDPKGS);
                        db.AddInParameter(cmd2, "@MARKS", DbType.String, bill.MARKS);
                        db.AddInParameter(cmd2, "@DESCRIPTION", DbType.String, bill.DESCRIPTION);
                        db.ExecuteNonQuery(cmd2, tran);

                        // GID is generated by the database through newid(); PKGS, KGS, CBM and
                        // KINDPKGS copy the same detail values as the container row.
                        DbCommand cmd3 = db.GetSqlStringCommand(@"insert into op_seae_edi_ctndetail (GID,MFNO,CTN_ID,PKGS,KGS,CBM,KINDPKGS) values (newid(),@MFNO,@CTN_ID,@PKGS,@KGS,@CBM,@KINDPKGS)");
                        db.AddInParameter(cmd3, "@MFNO", DbType.String, guid);
                        db.AddInParameter(cmd3, "@CTN_ID", DbType.String, guid2);
                        db.AddInParameter(cmd3, "@PKGS", DbType.String, d.PKGS);
                        db.AddInParameter(cmd3, "@KGS", DbType.String, d.KGS);
                        db.AddInParameter(cmd3, "@CBM", DbType.String, d.CBM);
                        db.AddInParameter(cmd3, "@KINDPKGS", DbType.String, d.KINDPKGS);
                        db.ExecuteNonQuery(cmd3, tran);



                    }

                }
                // A fresh result replaces the initial one so that only a fully completed run
                // reports Success with the header key.
                item = new DBResult();
                item.Success = true;
                item.Data = guid;
                item.Message = "生成成功";
            }
            catch (Exception)
            {
                item.Success = false;
                item.Message = "生成错误，请重试或联系系统管理员";
                return item;
            }
            return item;




        }

        //生成EDI数据
        public static DBResult CreateCustomList(List<MsOpSeae> billList, string type, string userid, string usercode, string companyid)
        {
            // Processes the whole list in one transaction: either every booking's rows are
            // committed or none are.
            DBResult item = new DBResult();
            // The company definition is loaded once and shared by every booking in the batch.
            CompanyDef companydef = GetCompanyDef(companyid);
            Database db = DatabaseFactory.CreateDatabase();
            // The using block disposes the connection after commit or rollback; the transaction is
            // opened on it before any work starts.
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction tran = conn.BeginTransaction();
                try
                {
                    // An empty list runs no inserts and commits an empty transaction with Success
                    // set.
                    foreach (MsOpSeae bs in billList)
                    {
                        // A booking of type "拼箱主票" is processed first, then each of its child
                        // bookings; any other type is processed alone.
                        if (bs.BLTYPE == "拼箱主票")
                        {
                            CreateCustomdb(bs, db, tran, type, companydef, usercode, companyid);
                            // Children are bookings whose MASTERNO equals this BSNO; the
                            // MASTERNO<>BSNO condition keeps the master from being picked up
                            // again. Single quotes in BSNO are doubled.
                            List<MsOpSeae> fenls = GetFenList(" MASTERNO<>BSNO AND MASTERNO='" + (bs.BSNO ?? "").Replace("'", "''") + "'",userid,usercode,companyid,null);
                            if (fenls.Count > 0)
                            {

                                foreach (MsOpSeae fenbs in fenls)
                                {
                                    // Every child shares the same db, tran and company definition
                                    // as its master.
                                    CreateCustomdb(fenbs, db, tran, type, companydef,usercode,companyid);
                                }
                            }
                               
                        }
                        else
                            CreateCustomdb(bs, db, tran, type, companydef, usercode, companyid);
                        
                    }
                    // The results returned by CreateCustomdb are not examined, so only an
                    // exception reaching the catch below causes a rollback.
                    item = new DBResult();
                    item.Success = true;
                    item.Message = "生成成功";
                    // Commit comes last; if Commit itself throws, the catch still attempts a
                    // rollback.
                    tran.Commit();
                }
                catch (Exception)
                {
                    // Rolling back undoes the rows of every booking processed so far in this
                    // batch, not only the failing one.
                    tran.Rollback();
                    item.Success = false;
                    item.Message = "生成错误，请重试或联系系统管理员";
                    return item;
                }
            }
            return item;
        }

        #endregion

    }
}
