/*
 * Turns one sea export bill into a customs EDI record. It inserts one header row into op_seae_edi,
 * then one op_seae_edi_ctn row and one op_seae_edi_ctndetail row for each container, all on the
 * caller's transaction. For each of the shipper, consignee and notify party, a field comes from
 * that party's EDI record when it is non-empty; otherwise it comes from the bill's free-text party
 * block, split into lines. A new GUID keys the header, links the container rows to it, and is
 * returned in DBResult.Data on success. Any exception becomes a failure result, and the
 * transaction is left for the caller to commit or roll back.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using HcUtility.Comm;
using System.Collections.Generic;
using System.Data.Common;
using ZipFile = ICSharpCode.SharpZipLib.Zip.ZipFile;
using ZipEntry = ICSharpCode.SharpZipLib.Zip.ZipEntry;
using System.Web.Services.Protocols;
using System.Net.Sockets;
namespace CalbeRo.MvcShipping.DAL.MsOpSeaeDAL
{
    public partial class MsOpSeaeDAL
    {
        /// <summary>
        /// 生成edi数据
        /// </summary>
        /// <param name="bill"></param>
        /// <param name="db"></param>
        /// <param name="tran"></param>
        /// <param name="type"></param>
        /// <param name="companydef"></param>
        /// <returns></returns>
        public static DBResult CreateCustomdb(Models.MsOpSeae.MsOpSeae bill, Database db, DbTransaction tran, string type, Models.CompanyDef.CompanyDef companydef, string usercode, string companyid)
        {
            // Result starts as a default DBResult. Only the success path replaces it, so a failure
            // carries whatever defaults DBResult has plus the fields set in the catch.
            DBResult result = new DBResult();

            // Everything, including the child inserts, is inside one try, so a null party text or
            // null container field ends as the same generic failure message.
            try
            {
                // The header columns are filled by named parameters. The AddInParameter calls
                // below follow a different order from the column list, which is fine because each
                // value binds by name.
                DbCommand com = db.GetSqlStringCommand(@"INSERT INTO op_seae_edi([MFNO],[BSNO],[MASTERNO],[EDITYPE],[EDISTATUS],[INPUTBY],[INPUTDATE],[CUSTNO],[MBLNO],[HBLNO]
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
                // This GUID is the header key MFNO. It is written into every container and detail
                // row and returned to the caller in result.Data.
                string guid = Guid.NewGuid().ToString();
                com.Parameters.Clear();
                db.AddInParameter(com, "@MFNO", DbType.String, guid);
                db.AddInParameter(com, "@BSNO", DbType.String, bill.BSNO);
                db.AddInParameter(com, "@MASTERNO", DbType.String, bill.MASTERNO);
                // Fixed header values: EDITYPE "CN", FILETYPE "House", and status "未发送" (not
                // sent), so each new record starts unsent.
                db.AddInParameter(com, "@EDITYPE", DbType.String, "CN");
                db.AddInParameter(com, "@FILETYPE", DbType.String, "House");
                db.AddInParameter(com, "@EDISTATUS", DbType.String, "未发送");
                db.AddInParameter(com, "@INPUTBY", DbType.String, usercode);
                db.AddInParameter(com, "@INPUTDATE", DbType.DateTime, DateTime.Now);
                db.AddInParameter(com, "@CUSTNO", DbType.String, bill.CUSTNO);
                db.AddInParameter(com, "@MBLNO", DbType.String, bill.MBLNO);
                db.AddInParameter(com, "@HBLNO", DbType.String, bill.HBLNO);
                    db.AddInParameter(com, "@YARD", DbType.String, bill.YARD);
                    db.AddInParameter(com, "@CARRIER", DbType.String, bill.CARRIER);
                // Party text is normalized by turning LF into a backslash and CR into a space,
                // then splitting on backslash. "ABC CO\r\nNO.1 ROAD" becomes "ABC CO \NO.1 ROAD",
                // giving lines ["ABC CO ", "NO.1 ROAD"]. Trailing spaces stay, and any backslash
                // already in the text also starts a new line.
                string shipper = bill.SHIPPER;
                shipper = shipper.Replace("\n", "\\");
                shipper = shipper.Replace("\r", " ");
                string[] lines = shipper.Split('\\');
                // Each EDI field from GetEdiShipper wins when non-empty; an empty field falls back
                // to the matching line of the text block.
                Models.MsOpSeae.OpSeaeEdiShipper shipEdi = GetEdiShipper(bill.SHIPPERID);
                // String.Split always returns at least one element, so an empty EDI name always
                // takes the first text line, even if that line is empty.
                if (shipEdi.SHIPPERNAME != "")
                    db.AddInParameter(com, "@SHIPPERNAME", DbType.String, shipEdi.SHIPPERNAME);
                else if (lines.Length > 0)
                {
                    db.AddInParameter(com, "@SHIPPERNAME", DbType.String, lines[0]);
                }
                else
                {
                    db.AddInParameter(com, "@SHIPPERNAME", DbType.String, "");
                }
                // When both the EDI ADDR1 and a second text line are missing, the final branch
                // binds shipEdi.ADDR1, which is the empty value just tested.
                if (shipEdi.ADDR1 != "")
                    db.AddInParameter(com, "@SHIPPERADDR1", DbType.String, shipEdi.ADDR1);
                else if (lines.Length > 1)
                {
                    db.AddInParameter(com, "@SHIPPERADDR1", DbType.String, lines[1]);
                }
                else
                {
                    db.AddInParameter(com, "@SHIPPERADDR1", DbType.String, shipEdi.ADDR1);
                }

                if (shipEdi.ADDR2 != "")
                    db.AddInParameter(com, "@SHIPPERADDR2", DbType.String, shipEdi.ADDR2);
                else if (lines.Length > 2)
                {
                    db.AddInParameter(com, "@SHIPPERADDR2", DbType.String, lines[2]);
                }
                else
                {
                    db.AddInParameter(com, "@SHIPPERADDR2", DbType.String, "");
                }
                if (shipEdi.ADDR3 != "")
                    db.AddInParameter(com, "@SHIPPERADDR3", DbType.String, shipEdi.ADDR3);
                else if (lines.Length > 3)
                {
                    db.AddInParameter(com, "@SHIPPERADDR3", DbType.String, lines[3]);
                }
                else
                {
                    db.AddInParameter(com, "@SHIPPERADDR3", DbType.String, "");
                }
                // Without an EDI city, the port of loading is used, cut to its first 30
                // characters; a 35-character port name keeps characters 0–29.
                if (shipEdi.CITY != "")
                    db.AddInParameter(com, "@SHIPPERCITY", DbType.String, shipEdi.CITY);
                else
                {
                    string city = bill.PORTLOAD;
                    if (city.Length > 30)
                        city = city.Substring(0, 30); //限制30位
                    db.AddInParameter(com, "@SHIPPERCITY", DbType.String, city);
                }
                // Province, postcode and attention come only from the EDI record. The shipper
                // country is always "CN".
                db.AddInParameter(com, "@SHIPPERPROVINCE", DbType.String, shipEdi.PROVINCE);
                db.AddInParameter(com, "@SHIPPERPOSTCODE", DbType.String, shipEdi.POSTCODE);
                db.AddInParameter(com, "@SHIPPERCOUNTRY", DbType.String, "CN");
                db.AddInParameter(com, "@SHIPPERATTN", DbType.String, shipEdi.ATTN);
                // IndexOf("TEL") > 0 excludes a match at position 0 and is case-sensitive. The
                // phone number starts 4 characters after "TEL", skipping "TEL" and one separator.
                if (shipEdi.TEL != "")
                    db.AddInParameter(com, "@SHIPPERTEL", DbType.String, shipEdi.TEL);
                else if ((shipper).IndexOf("TEL") > 0)
                {
                    // Example: "ABC CO \TEL 021-5555" has length 20 with "TEL" at index 8, so
                    // telLength = 20-8-4 = 8 and Substring(12, 8) gives "021-5555". The search
                    // runs on the normalized text, so later lines can follow the number, up to the
                    // 23-character cap.
                    int telLength = (shipper).Length - (shipper).IndexOf("TEL") - 4;
                    if (telLength > 23)
                        telLength = 23; //只取23位限制
                    // A "TEL" ending the text gives telLength ≤ 0, and an empty phone number is
                    // bound instead of calling Substring.
                    string tel = telLength > 0 ? (shipper).Substring((shipper).IndexOf("TEL") + 4, telLength) : "";

                    db.AddInParameter(com, "@SHIPPERTEL", DbType.String, tel);
                }
                else
                {
                    db.AddInParameter(com, "@SHIPPERTEL", DbType.String, "");
                }

                // The consignee reuses the same split-and-fallback rules. lines and shipEdi are
                // overwritten here, so the shipper values are no longer available below.
                string consignee = bill.CONSIGNEE;
                consignee = consignee.Replace("\n", "\\");
                consignee = consignee.Replace("\r", " ");
                lines = consignee.Split('\\');
                shipEdi = GetEdiShipper(bill.CONSIGNEEID);
                if (shipEdi.SHIPPERNAME != "")
                    db.AddInParameter(com, "@CONSIGNEENAME", DbType.String, shipEdi.SHIPPERNAME);
                else if (lines.Length > 0)
                {
                    db.AddInParameter(com, "@CONSIGNEENAME", DbType.String, lines[0]);
                }
                else
                {
                    db.AddInParameter(com, "@CONSIGNEENAME", DbType.String, "");
                }

                if (shipEdi.ADDR1 != "")
                    db.AddInParameter(com, "@CONSIGNEEADDR1", DbType.String, shipEdi.ADDR1);
                else if (lines.Length > 1)
                {
                    db.AddInParameter(com, "@CONSIGNEEADDR1", DbType.String, lines[1]);
                }
                else
                {
                    db.AddInParameter(com, "@CONSIGNEEADDR1", DbType.String, shipEdi.ADDR1);
                }
                if (shipEdi.ADDR2 != "")
                    db.AddInParameter(com, "@CONSIGNEEADDR2", DbType.String, shipEdi.ADDR2);
                else if (lines.Length > 2)
                {
                    db.AddInParameter(com, "@CONSIGNEEADDR2", DbType.String, lines[2]);
                }
                else
                {
                    db.AddInParameter(com, "@CONSIGNEEADDR2", DbType.String, "");
                }
                if (shipEdi.ADDR3 != "")
                    db.AddInParameter(com, "@CONSIGNEEADDR3", DbType.String, shipEdi.ADDR3);
                else if (lines.Length > 3)
                {
                    db.AddInParameter(com, "@CONSIGNEEADDR3", DbType.String, lines[3]);
                }
                else
                {
                    db.AddInParameter(com, "@CONSIGNEEADDR3", DbType.String, "");
                }
                // Without an EDI city, the consignee city falls back to the port of discharge, cut
                // to 30 characters.
                if (shipEdi.CITY != "")
                    db.AddInParameter(com, "@CONSIGNEECITY", DbType.String, shipEdi.CITY);
                else
                {
                    string city = bill.PORTDISCHARGE;
                    if (city.Length > 30)
                        city = city.Substring(0, 30);//限制30位
                    db.AddInParameter(com, "@CONSIGNEECITY", DbType.String, city);
                }
                db.AddInParameter(com, "@CONSIGNEEPROVINCE", DbType.String, shipEdi.PROVINCE);
                db.AddInParameter(com, "@CONSIGNEEPOSTCODE", DbType.String, shipEdi.POSTCODE);
                // The consignee country is always "JP", whatever the port of discharge.
                db.AddInParameter(com, "@CONSIGNEECOUNTRY", DbType.String, "JP");
                db.AddInParameter(com, "@CONSIGNEEATTN", DbType.String, shipEdi.ATTN);
                if (shipEdi.TEL != "")
                    db.AddInParameter(com, "@CONSIGNEETEL", DbType.String, shipEdi.TEL);
                else if ((consignee).IndexOf("TEL") > 0)
                {
                    int telLength = (consignee).Length - (consignee).IndexOf("TEL") - 4;
                    if (telLength > 23)
                        telLength = 23; //只取23位限制
                    string tel = telLength > 0 ? (consignee).Substring((consignee).IndexOf("TEL") + 4, telLength) : "";

                    db.AddInParameter(com, "@CONSIGNEETEL", DbType.String, tel);
                }
                else
                {
                    db.AddInParameter(com, "@CONSIGNEETEL", DbType.String, "");
                }

                // The notify party follows the same line rules for name and address.
                string notifyparty = bill.NOTIFYPARTY;
                notifyparty = notifyparty.Replace("\n", "\\");
                notifyparty = notifyparty.Replace("\r", " ");
               
                lines = notifyparty.Split('\\');
                shipEdi = GetEdiShipper(bill.NOTIFYPARTYID);
                if (shipEdi.SHIPPERNAME != "")
                    db.AddInParameter(com, "@NOTIFYPARTYNAME", DbType.String, shipEdi.SHIPPERNAME);
                else if (lines.Length > 0)
                {
                    db.AddInParameter(com, "@NOTIFYPARTYNAME", DbType.String, lines[0]);
                }
                else
                {
                    db.AddInParameter(com, "@NOTIFYPARTYNAME", DbType.String, "");
                }
                if (shipEdi.ADDR1 != "")
                    db.AddInParameter(com, "@NOTIFYPARTYADDR1", DbType.String, shipEdi.ADDR1);
                else if (lines.Length > 1)
                {
                    db.AddInParameter(com, "@NOTIFYPARTYADDR1", DbType.String, lines[1]);
                }
                else
                {
                    db.AddInParameter(com, "@NOTIFYPARTYADDR1", DbType.String, shipEdi.ADDR1);
                }
                if (shipEdi.ADDR2 != "")
                    db.AddInParameter(com, "@NOTIFYPARTYADDR2", DbType.String, shipEdi.ADDR2);
                else if (lines.Length > 2)
                {
                    db.AddInParameter(com, "@NOTIFYPARTYADDR2", DbType.String, lines[2]);
                }
                else
                {
                    db.AddInParameter(com, "@NOTIFYPARTYADDR2", DbType.String, "");
                }
                if (shipEdi.ADDR3 != "")
                    db.AddInParameter(com, "@NOTIFYPARTYADDR3", DbType.String, shipEdi.ADDR3);
                else if (lines.Length > 3)
                {
                    db.AddInParameter(com, "@NOTIFYPARTYADDR3", DbType.String, lines[3]);
                }
                else
                {
                    db.AddInParameter(com, "@NOTIFYPARTYADDR3", DbType.String, "");
                }
                // Unlike the shipper and consignee, the notify party city has no port fallback and
                // is bound straight from the EDI record, even when empty.
                db.AddInParameter(com, "@NOTIFYPARTYCITY", DbType.String, shipEdi.CITY);
                db.AddInParameter(com, "@NOTIFYPARTYPROVINCE", DbType.String, shipEdi.PROVINCE);
                db.AddInParameter(com, "@NOTIFYPARTYPOSTCODE", DbType.String, shipEdi.POSTCODE);
                // The notify party country is also always "JP".
                db.AddInParameter(com, "@NOTIFYPARTYCOUNTRY", DbType.String, "JP");
                db.AddInParameter(com, "@NOTIFYPARTYATTN", DbType.String, shipEdi.ATTN);
                if (shipEdi.TEL != "")
                    db.AddInParameter(com, "@NOTIFYPARTYTEL", DbType.String, shipEdi.TEL);
                else if ((notifyparty).IndexOf("TEL") > 0)
                {
                    int telLength = (notifyparty).Length - (notifyparty).IndexOf("TEL") - 4;
                    if (telLength > 23)
                        telLength = 23; //只取23位限制
                    string tel = telLength > 0 ? (notifyparty).Substring((notifyparty).IndexOf("TEL") + 4, telLength) : "";
                    db.AddInParameter(com, "@NOTIFYPARTYTEL", DbType.String, tel);
                }
                else
                {
                    db.AddInParameter(com, "@NOTIFYPARTYTEL", DbType.String, "");
                }
                // The unsplit party blocks are stored too, so the full text is kept beside the
                // derived name, address and phone fields.
                db.AddInParameter(com, "@SHIPPER", DbType.String, bill.SHIPPER);
                db.AddInParameter(com, "@CONSIGNEE", DbType.String, bill.CONSIGNEE);
                db.AddInParameter(com, "@NOTIFYPARTY", DbType.String, bill.NOTIFYPARTY);
                db.AddInParameter(com, "@VESSEL", DbType.String, bill.VESSEL);
                db.AddInParameter(com, "@VOYNO", DbType.String, bill.VOYNO);
                // ETD and ETA are bound as strings, not DateTime.
                db.AddInParameter(com, "@ETD", DbType.String, bill.ETD);
                db.AddInParameter(com, "@ETA", DbType.String, bill.ETA);
                db.AddInParameter(com, "@PORTLOADID", DbType.String, bill.PORTLOADID);
                db.AddInParameter(com, "@PORTLOAD", DbType.String, bill.PORTLOAD);
                db.AddInParameter(com, "@PORTDISCHARGEID", DbType.String, bill.PORTDISCHARGEID);
                db.AddInParameter(com, "@PORTDISCHARGE", DbType.String, bill.PORTDISCHARGE);
                db.AddInParameter(com, "@DESTINATIONID", DbType.String, bill.DESTINATIONID);
                db.AddInParameter(com, "@DESTINATION", DbType.String, bill.DESTINATION);
                db.AddInParameter(com, "@PLACEDELIVERYID", DbType.String, bill.PLACEDELIVERYID);
                db.AddInParameter(com, "@PLACEDELIVERY", DbType.String, bill.PLACEDELIVERY);
                db.AddInParameter(com, "@SERVICE", DbType.String, bill.SERVICE);
                db.AddInParameter(com, "@MARKS", DbType.String, bill.MARKS);
                db.AddInParameter(com, "@DESCRIPTION", DbType.String, bill.DESCRIPTION);
                // Package count is bound as Int16, while weight and volume are decimals.
                db.AddInParameter(com, "@PKGS", DbType.Int16, bill.PKGS);
                db.AddInParameter(com, "@KINDPKGS", DbType.String, bill.KINDPKGS);
                db.AddInParameter(com, "@KGS", DbType.Decimal, bill.KGS);
                db.AddInParameter(com, "@CBM", DbType.Decimal, bill.CBM);
                db.AddInParameter(com, "@CARGOID", DbType.String, bill.CARGOID);
                db.AddInParameter(com, "@DCLASS", DbType.String, bill.DCLASS);
                db.AddInParameter(com, "@DUNNO", DbType.String, bill.DUNNO);
                db.AddInParameter(com, "@REEFERF", DbType.String, bill.REEFERF);
                db.AddInParameter(com, "@TEMPID", DbType.String, bill.TEMPID);
                db.AddInParameter(com, "@TEMPSET", DbType.String, bill.TEMPSET);
                db.AddInParameter(com, "@TEMPMAX", DbType.String, bill.TEMPMAX);
                db.AddInParameter(com, "@TEMPMIN", DbType.String, bill.TEMPMIN);
                // SHIPIMO is looked up from the vessel name through GetVesselEdi.
                db.AddInParameter(com, "@SHIPIMO", DbType.String, GetVesselEdi(bill.VESSEL)); //shipimo
                db.AddInParameter(com, "@ORDERNO", DbType.String, bill.ORDERNO);
                // FILEROLE is always "9" and TRANSTYPE below is always "PortToPort".
                db.AddInParameter(com, "@FILEROLE", DbType.String, "9");
                
                
                // Either LCL bill type, "拼箱分票" or "拼箱单票", marks the packing as "拼箱" (LCL) with
                // ISLASTHBL false. Every other bill type is "整箱" (FCL) with ISLASTHBL true.
                if (bill.BLTYPE == "拼箱分票" || bill.BLTYPE == "拼箱单票")
                {
                    db.AddInParameter(com, "@PACKINGTYPE", DbType.String, "拼箱");
                    db.AddInParameter(com, "@ISLASTHBL", DbType.Boolean, false);
                }
                else
                {
                    db.AddInParameter(com, "@PACKINGTYPE", DbType.String, "整箱");
                    db.AddInParameter(com, "@ISLASTHBL", DbType.Boolean, true);
                }
                db.AddInParameter(com, "@TRANSTYPE", DbType.String, "PortToPort");
                db.AddInParameter(com, "@BLFRT", DbType.String, bill.BLFRT);
                db.AddInParameter(com, "@ISSUEPLACE", DbType.String, bill.ISSUEPLACE);
                // Only type "2" can use the company's own carrier and agent IDs. Every other type,
                // and type "2" without AFRCARRIERID, takes the carrier code from GetCustEdi and an
                // empty agent ID.
                if (type == "2")
                {
                    if (companydef.AFRCARRIERID == "") //在航网没有配置标识trader 的信息，走以前的逻辑
                    {
                        db.AddInParameter(com, "@CARRIERID", DbType.String, GetCustEdi(bill.CARRIER));
                        db.AddInParameter(com, "@AGENTID", DbType.String, "");
                    }
                    else //有配置的时候走以下的逻辑
                    {
                        db.AddInParameter(com, "@CARRIERID", DbType.String, companydef.AFRCARRIERID);
                        db.AddInParameter(com, "@AGENTID", DbType.String, companydef.AFRAGENTID);
                    }
                }
                else
                {
                    db.AddInParameter(com, "@CARRIERID", DbType.String, GetCustEdi(bill.CARRIER));
                    db.AddInParameter(com, "@AGENTID", DbType.String, "");
                }
                // CORPID is the companyid argument as given; it is not read from companydef.
                db.AddInParameter(com, "@CORPID", DbType.String, companyid);

                // The header row is written first, and the container and detail rows below refer
                // to it through the same MFNO.
                db.ExecuteNonQuery(com, tran); //执行更新
                //插入container
                List<Models.MsOpSeae.MsOpSeaeDetail> containerList = new List<Models.MsOpSeae.MsOpSeaeDetail>();
                // Only "拼箱分票" reads containers through GetFenCtnList, whose filter uses the alias
                // f. Every other bill type reads them through GetBodyList. BSNO is embedded as a
                // quoted literal with quotes doubled.
                if (bill.BLTYPE == "拼箱分票")
	            {
                    containerList = GetFenCtnList(" f.BSNO='" + EscapeSqlLiteral(bill.BSNO) + "'");
		 
	            }else containerList = GetBodyList(" BSNO='" + EscapeSqlLiteral(bill.BSNO) + "'");
                // With no containers, only the header row is written, and the call still succeeds.
                if (containerList.Count > 0)
                {
                    foreach (Models.MsOpSeae.MsOpSeaeDetail container in containerList)
                    {
                        // ctnguid keys the container row and is reused as CTN_ID in its detail
                        // row.
                        string ctnguid = Guid.NewGuid().ToString();
                        // The container row is built by concatenation. Most text fields go through
                        // EscapeSqlLiteral, but CTNALL, MARKS and DESCRIPTION call Replace
                        // directly, so a null there throws and the catch turns it into failure.
                        // MARKS and DESCRIPTION come from the bill, so every container row repeats
                        // them. Numbers are written with their default ToString. PKGS is quoted as
                        // text, and CTNOWNER is always 'Carrier'.
                        DbCommand comctn = db.GetSqlStringCommand(@"insert into op_seae_edi_ctn (CTN_ID,MFNO,CTNCODE,[SIZE],CTN,CTNNUM,TEU,CTNALL,CNTRNO,SEALNO,PKGS,KGS,CBM,KINDPKGS,MARKS,DESCRIPTION,CTNOWNER) values ('" + ctnguid + @"','" + guid + @"','" + EscapeSqlLiteral(container.CTNCODE) + @"','" + EscapeSqlLiteral(container.SIZE) + @"','" + EscapeSqlLiteral(container.CTN) +
                         @"'," + container.CTNNUM + @"," + container.TEU + @",'" + container.CTNALL.Replace("'", "''") + @"','" + EscapeSqlLiteral(container.CNTRNO) + @"','" + EscapeSqlLiteral(container.SEALNO) + @"','" + container.PKGS + @"'," + container.KGS + @"," + container.CBM + @",'" + EscapeSqlLiteral(container.KINDPKGS) + @"','" + bill.MARKS.Replace("'", "''") + @"','" + bill.DESCRIPTION.Replace("'", "''") + @"','Carrier')");

                        db.ExecuteNonQuery(comctn, tran);

                        // Each container gets exactly one detail row with the same PKGS, KGS, CBM
                        // and KINDPKGS. Its GID comes from the server's newid().
                        DbCommand comctnd = db.GetSqlStringCommand(@"insert into op_seae_edi_ctndetail (GID,MFNO,CTN_ID,PKGS,KGS,CBM,KINDPKGS) values (newid(),'" + guid + @"','" + ctnguid + @"'," + container.PKGS + @"," + container.KGS + @"," + container.CBM + @",'" + EscapeSqlLiteral(container.KINDPKGS) + @"')");

                        db.ExecuteNonQuery(comctnd, tran);
                    }
                }
                // The result is rebuilt only after every insert has run, so Success = true means
                // the header and all container rows were executed on tran.
                result = new DBResult();
                result.Success = true;
                result.Data = guid;
                result.Message = "生成成功";
            }
            catch (Exception)
            {
                // The exception is discarded. Rows already executed stay pending in tran, and this
                // method does not roll them back.
                result.Success = false;
                result.Message = "生成错误，请重试或联系系统管理员";
                return result;
            }
            return result;
        }

        /// <summary>
        /// Doubles single quotes so a value can sit inside a '...' SQL literal, and turns null into
        /// an empty string. For example, O'NEIL becomes O''NEIL. No other characters are changed.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }
}
}
