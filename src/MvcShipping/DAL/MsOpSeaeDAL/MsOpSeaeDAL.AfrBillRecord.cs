/*
 * Writes an AFR or AMR EDI record for one bill inside the caller's transaction, as one op_seae_edi
 * header row followed by one op_seae_edi_ctn row and one op_seae_edi_ctndetail row per container.
 * A GUID created at the start links these rows. Each party (shipper, consignee, notify party) is
 * filled from a lookup by party ID, and any field the lookup leaves empty is taken from the bill's
 * free-text party block. The header must be inserted before its container rows, and every insert
 * uses the same tran. The file also has small string helpers: SQL quote doubling, EDI separator
 * escaping, carrier-code-to-name mapping and number-word-to-digit mapping.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CalbeRo.MvcShipping.Models;
using CalbeRo.MvcShipping.Models.MsOpSeae;
using CalbeRo.MvcShipping.Models.CompanyDef;
using CalbeRo.MvcShipping.Models.MsOpSeaeBill;
using CalbeRo.MvcShipping.DAL.MsOpSeaeDAL;
using HcUtility.Comm;
using CalbeRo.MvcShipping.DAL;

namespace CalbeRo.MvcShipping.DAL.MsOpSeaeDAL
{
    public partial class MsOpSeaeDAL
    {
        //生成AFR/AMR EDI电文
        public static DBResult CreateAfrdbBill(MsOpSeae bs, MsOpSeaeBill bill, Database db, DbTransaction tran, string type, CompanyDef companydef, string usercode, string companyid)
        {
            // Starts as an empty result. The try block replaces it with a success result. Any
            // exception from parsing, a lookup or an insert ends in the catch, which returns
            // Success false with a generic message and does not show the exception. No commit or
            // rollback is done here, so tran and any rows already written in it are left for the
            // caller to handle.
            DBResult res = new DBResult();
            try
            {                
                DbCommand dbCommandAfr = db.GetSqlStringCommand(@"INSERT INTO op_seae_edi([MFNO],[BSNO],[MASTERNO],[EDITYPE],[EDISTATUS],[INPUTBY],[INPUTDATE],[CUSTNO],[MBLNO],[HBLNO]
                           ,[SHIPPERNAME],[SHIPPERADDR1],[SHIPPERADDR2],[SHIPPERADDR3],[SHIPPERCITY],[SHIPPERPROVINCE],[SHIPPERPOSTCODE]
                           ,[SHIPPERCOUNTRY],[SHIPPERATTN],[SHIPPERTEL],[CONSIGNEENAME],[CONSIGNEEADDR1],[CONSIGNEEADDR2],[CONSIGNEEADDR3]
                           ,[CONSIGNEECITY],[CONSIGNEEPROVINCE],[CONSIGNEEPOSTCODE],[CONSIGNEECOUNTRY],[CONSIGNEEATTN],[CONSIGNEETEL]
                           ,[NOTIFYPARTYNAME],[NOTIFYPARTYADDR1],[NOTIFYPARTYADDR2],[NOTIFYPARTYADDR3],[NOTIFYPARTYCITY],[NOTIFYPARTYPROVINCE]
                           ,[NOTIFYPARTYPOSTCODE],[NOTIFYPARTYCOUNTRY],[NOTIFYPARTYATTN],[NOTIFYPARTYTEL],[SHIPPER],[CONSIGNEE],[NOTIFYPARTY]
                           ,[VESSEL],[VOYNO],[ETD],[PORTLOADID],[PORTLOAD],[PORTDISCHARGEID],[PORTDISCHARGE],[PLACEDELIVERYID],[PLACEDELIVERY]
                           ,[DESTINATIONID],[DESTINATION],[SERVICE],[MARKS],[DESCRIPTION],[PKGS],[KINDPKGS],[KGS],[CBM],[CARGOID],[DCLASS]
                           ,[DUNNO],[REEFERF],[TEMPID],[TEMPSET],[TEMPMAX],[TEMPMIN],[SHIPIMO],[CARRIERID],[ORDERNO]
                           ,[FILEROLE],[PACKINGTYPE],[TRANSTYPE],[FILETYPE],[ISLASTHBL],[BLFRT],[ISSUEPLACE]
                           ,[AGENTID],[CORPID],[ETA])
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
                           ,@FILEROLE,@PACKINGTYPE,@TRANSTYPE,@FILETYPE,@ISLASTHBL,@BLFRT,@ISSUEPLACE
                           ,@AGENTID,@CORPID,@ETA) ");
                // This GUID is the header's MFNO and is written again into every container and
                // detail row, so it is what ties the child rows to this header.
                String mfno = System.Guid.NewGuid().ToString();
                dbCommandAfr.Parameters.Clear();
                db.AddInParameter(dbCommandAfr, "@MFNO", DbType.String, mfno);
                db.AddInParameter(dbCommandAfr, "@BSNO", DbType.String, bill.AS_ID);
                db.AddInParameter(dbCommandAfr, "@MASTERNO", DbType.String, bill.BSNO);
                // Only type "1" yields AFR/House. Any other value, including "2", yields
                // AMR/Master. Type is tested again further down when choosing the carrier, where
                // only "2" is special, so a type such as "3" gets AMR here but takes the carrier
                // path used for type "1".
                if (type == "1")
                {
                    db.AddInParameter(dbCommandAfr, "@EDITYPE", DbType.String, "AFR");
                    db.AddInParameter(dbCommandAfr, "@FILETYPE", DbType.String, "House");
                }
                else
                {
                    db.AddInParameter(dbCommandAfr, "@EDITYPE", DbType.String, "AMR");
                    db.AddInParameter(dbCommandAfr, "@FILETYPE", DbType.String, "Master");
                }
                // New records always start with this fixed unsent status literal, whatever the
                // type.
                db.AddInParameter(dbCommandAfr, "@EDISTATUS", DbType.String, "未发送");
                db.AddInParameter(dbCommandAfr, "@INPUTBY", DbType.String, usercode);
                db.AddInParameter(dbCommandAfr, "@INPUTDATE", DbType.DateTime, DateTime.Now);

                db.AddInParameter(dbCommandAfr, "@CUSTNO", DbType.String, bs.CUSTNO);
                db.AddInParameter(dbCommandAfr, "@MBLNO", DbType.String, bill.MBLNO);
                db.AddInParameter(dbCommandAfr, "@HBLNO", DbType.String, bill.HBLNO);


                // The party block is normalised into lines: each LF becomes a backslash and each
                // CR becomes a space, then the text is split on backslash. For "ACME CO\r\nNO 1
                // ROAD" the text becomes "ACME CO \NO 1 ROAD" and splits into "ACME CO " and "NO 1
                // ROAD", with the trailing space kept. A backslash typed in the text also starts a
                // new line. A null SHIPPER throws here and ends in the catch.
                string txt = bill.SHIPPER;
                txt = txt.Replace("\n", "\\");
                txt = txt.Replace("\r", " ");
                string[] s = txt.Split('\\');

                OpSeaeEdiShipper shipper = GetEdiShipper(bill.SHIPPERID);
                if (shipper.SHIPPERNAME != "") db.AddInParameter(dbCommandAfr, "@SHIPPERNAME", DbType.String, shipper.SHIPPERNAME);
                else if (s.Length > 0)
                    db.AddInParameter(dbCommandAfr, "@SHIPPERNAME", DbType.String, s[0]);
                else
                    db.AddInParameter(dbCommandAfr, "@SHIPPERNAME", DbType.String, "");

                // When the lookup ADDR1 is empty and the text has only one line, the empty lookup
                // ADDR1 is passed, so the result is still empty.
                if (shipper.ADDR1 != "") db.AddInParameter(dbCommandAfr, "@SHIPPERADDR1", DbType.String, shipper.ADDR1);
                else if (s.Length >= 2)
                    db.AddInParameter(dbCommandAfr, "@SHIPPERADDR1", DbType.String, s[1]);
                else
                    db.AddInParameter(dbCommandAfr, "@SHIPPERADDR1", DbType.String, shipper.ADDR1);

                if (shipper.ADDR2 != "") db.AddInParameter(dbCommandAfr, "@SHIPPERADDR2", DbType.String, shipper.ADDR2);
                else if (s.Length >= 3)
                    db.AddInParameter(dbCommandAfr, "@SHIPPERADDR2", DbType.String, s[2]);
                else
                    db.AddInParameter(dbCommandAfr, "@SHIPPERADDR2", DbType.String, "");

                if (shipper.ADDR3 != "") db.AddInParameter(dbCommandAfr, "@SHIPPERADDR3", DbType.String, shipper.ADDR3);
                else if (s.Length >= 4)
                    db.AddInParameter(dbCommandAfr, "@SHIPPERADDR3", DbType.String, s[3]);
                else
                    db.AddInParameter(dbCommandAfr, "@SHIPPERADDR3", DbType.String, "");

                // With no city in the lookup, the port of loading name stands in as shipper city,
                // cut to its first 30 characters. A 35-character port name keeps characters 0 to
                // 29.
                if (shipper.CITY != "") db.AddInParameter(dbCommandAfr, "@SHIPPERCITY", DbType.String, shipper.CITY);
                else
                {
                    string SHIPPERCITY = bill.PORTLOAD;
                    if (SHIPPERCITY.Length > 30) SHIPPERCITY = SHIPPERCITY.Substring(0, 30);
                    db.AddInParameter(dbCommandAfr, "@SHIPPERCITY", DbType.String, SHIPPERCITY);
                }

                // Province, postcode and attention come only from the lookup and have no text
                // fallback. The shipper country is always fixed to CN.
                db.AddInParameter(dbCommandAfr, "@SHIPPERPROVINCE", DbType.String, shipper.PROVINCE);
                db.AddInParameter(dbCommandAfr, "@SHIPPERPOSTCODE", DbType.String, shipper.POSTCODE);
                db.AddInParameter(dbCommandAfr, "@SHIPPERCOUNTRY", DbType.String, "CN");
                db.AddInParameter(dbCommandAfr, "@SHIPPERATTN", DbType.String, shipper.ATTN);
                // The TEL search runs over the whole normalised text, not over a single split
                // line. The kept value can therefore run across a line break:
                // "ACME\TEL:123\SHANGHAI" gives "123\SHANGHAI". Only a match after the first
                // character counts, so text that starts with TEL gets an empty phone number.
                if (shipper.TEL != "") db.AddInParameter(dbCommandAfr, "@SHIPPERTEL", DbType.String, shipper.TEL);
                else if (txt.IndexOf("TEL") > 0)
                {
                    // Four characters are skipped: "TEL" plus one separator such as ":" or a
                    // space. At most 23 characters are kept. For example, in
                    // "...TEL:86-21-12345678" the value becomes "86-21-12345678". If no number
                    // follows "TEL", the value is empty.
                    int l = txt.Length - txt.IndexOf("TEL") - 4;
                    // The extracted phone number is capped at 23 characters.
                    if (l > 23) l = 23;
                    string tel = l > 0 ? txt.Substring(txt.IndexOf("TEL") + 4, l) : "";
                    db.AddInParameter(dbCommandAfr, "@SHIPPERTEL", DbType.String, tel);
                }
                else
                    db.AddInParameter(dbCommandAfr, "@SHIPPERTEL", DbType.String, "");
                //CONSIGNEE
                txt = bill.CONSIGNEE;
                // The consignee block is normalised and split the same way as the shipper block.
                // The lookup uses CONSIGNEEID, and it replaces the shipper lookup result in the
                // shared variable.
                txt = txt.Replace("\n", "\\");
                txt = txt.Replace("\r", " ");
                s = txt.Split('\\');

                shipper = GetEdiShipper(bill.CONSIGNEEID);
                if (shipper.SHIPPERNAME != "") db.AddInParameter(dbCommandAfr, "@CONSIGNEENAME", DbType.String, shipper.SHIPPERNAME);
                else if (s.Length > 0)
                    db.AddInParameter(dbCommandAfr, "@CONSIGNEENAME", DbType.String, s[0]);
                else
                    db.AddInParameter(dbCommandAfr, "@CONSIGNEENAME", DbType.String, "");

                if (shipper.ADDR1 != "") db.AddInParameter(dbCommandAfr, "@CONSIGNEEADDR1", DbType.String, shipper.ADDR1);
                else if (s.Length >= 2)
                    db.AddInParameter(dbCommandAfr, "@CONSIGNEEADDR1", DbType.String, s[1]);
                else
                    db.AddInParameter(dbCommandAfr, "@CONSIGNEEADDR1", DbType.String, shipper.ADDR1);

                if (shipper.ADDR2 != "") db.AddInParameter(dbCommandAfr, "@CONSIGNEEADDR2", DbType.String, shipper.ADDR2);
                else if (s.Length >= 3)
                    db.AddInParameter(dbCommandAfr, "@CONSIGNEEADDR2", DbType.String, s[2]);
                else
                    db.AddInParameter(dbCommandAfr, "@CONSIGNEEADDR2", DbType.String, "");

                if (shipper.ADDR3 != "") db.AddInParameter(dbCommandAfr, "@CONSIGNEEADDR3", DbType.String, shipper.ADDR3);
                else if (s.Length >= 4)
                    db.AddInParameter(dbCommandAfr, "@CONSIGNEEADDR3", DbType.String, s[3]);
                else
                    db.AddInParameter(dbCommandAfr, "@CONSIGNEEADDR3", DbType.String, "");

                // The consignee city falls back to the port of discharge, cut to 30 characters.
                if (shipper.CITY != "") db.AddInParameter(dbCommandAfr, "@CONSIGNEECITY", DbType.String, shipper.CITY);
                else
                {
                    string CONSIGNEECITY = bill.PORTDISCHARGE;
                    if (CONSIGNEECITY.Length > 30) CONSIGNEECITY = CONSIGNEECITY.Substring(0, 30);
                    db.AddInParameter(dbCommandAfr, "@CONSIGNEECITY", DbType.String, CONSIGNEECITY);
                }
                db.AddInParameter(dbCommandAfr, "@CONSIGNEEPROVINCE", DbType.String, shipper.PROVINCE);
                db.AddInParameter(dbCommandAfr, "@CONSIGNEEPOSTCODE", DbType.String, shipper.POSTCODE);
                // The consignee country is always fixed to JP, whatever the lookup or text holds.
                db.AddInParameter(dbCommandAfr, "@CONSIGNEECOUNTRY", DbType.String, "JP");
                db.AddInParameter(dbCommandAfr, "@CONSIGNEEATTN", DbType.String, shipper.ATTN);
                if (shipper.TEL != "") db.AddInParameter(dbCommandAfr, "@CONSIGNEETEL", DbType.String, shipper.TEL);
                else if (txt.IndexOf("TEL") > 0)
                {
                    // This is the same TEL extraction as for the shipper: skip four characters
                    // after the first TEL found at an index above zero, then keep at most 23
                    // characters.
                    int l = txt.Length - txt.IndexOf("TEL") - 4;
                    if (l > 23) l = 23;
                    string tel = l > 0 ? txt.Substring(txt.IndexOf("TEL") + 4, l) : "";
                    db.AddInParameter(dbCommandAfr, "@CONSIGNEETEL", DbType.String, tel);
                }
                else
                    db.AddInParameter(dbCommandAfr, "@CONSIGNEETEL", DbType.String, "");

                //NOTIFYPARTY
                txt = bill.NOTIFYPARTY;
                // The notify party is handled exactly like the consignee: lookup by NOTIFYPARTYID,
                // text fallback per line, city from the port of discharge cut to 30 characters,
                // and country fixed to JP.
                txt = txt.Replace("\n", "\\");
                txt = txt.Replace("\r", " ");
                s = txt.Split('\\');

                shipper = GetEdiShipper(bill.NOTIFYPARTYID);
                if (shipper.SHIPPERNAME != "") db.AddInParameter(dbCommandAfr, "@NOTIFYPARTYNAME", DbType.String, shipper.SHIPPERNAME);
                else if (s.Length > 0)
                    db.AddInParameter(dbCommandAfr, "@NOTIFYPARTYNAME", DbType.String, s[0]);
                else
                    db.AddInParameter(dbCommandAfr, "@NOTIFYPARTYNAME", DbType.String, "");

                if (shipper.ADDR1 != "") db.AddInParameter(dbCommandAfr, "@NOTIFYPARTYADDR1", DbType.String, shipper.ADDR1);
                else if (s.Length >= 2)
                    db.AddInParameter(dbCommandAfr, "@NOTIFYPARTYADDR1", DbType.String, s[1]);
                else
                    db.AddInParameter(dbCommandAfr, "@NOTIFYPARTYADDR1", DbType.String, shipper.ADDR1);

                if (shipper.ADDR2 != "") db.AddInParameter(dbCommandAfr, "@NOTIFYPARTYADDR2", DbType.String, shipper.ADDR2);
                else if (s.Length >= 3)
                    db.AddInParameter(dbCommandAfr, "@NOTIFYPARTYADDR2", DbType.String, s[2]);
                else
                    db.AddInParameter(dbCommandAfr, "@NOTIFYPARTYADDR2", DbType.String, "");

                if (shipper.ADDR3 != "") db.AddInParameter(dbCommandAfr, "@NOTIFYPARTYADDR3", DbType.String, shipper.ADDR3);
                else if (s.Length >= 4)
                    db.AddInParameter(dbCommandAfr, "@NOTIFYPARTYADDR3", DbType.String, s[3]);
                else
                    db.AddInParameter(dbCommandAfr, "@NOTIFYPARTYADDR3", DbType.String, "");

                if (shipper.CITY != "") db.AddInParameter(dbCommandAfr, "@NOTIFYPARTYCITY", DbType.String, shipper.CITY);
                else
                {
                    // The notify party city also falls back to the port of discharge, not the port
                    // of loading.
                    string NOTIFYPARTYCITY = bill.PORTDISCHARGE;
                    if (NOTIFYPARTYCITY.Length > 30) NOTIFYPARTYCITY = NOTIFYPARTYCITY.Substring(0, 30);
                    db.AddInParameter(dbCommandAfr, "@NOTIFYPARTYCITY", DbType.String, NOTIFYPARTYCITY);
                }
                db.AddInParameter(dbCommandAfr, "@NOTIFYPARTYPROVINCE", DbType.String, shipper.PROVINCE);
                db.AddInParameter(dbCommandAfr, "@NOTIFYPARTYPOSTCODE", DbType.String, shipper.POSTCODE);
                db.AddInParameter(dbCommandAfr, "@NOTIFYPARTYCOUNTRY", DbType.String, "JP");
                db.AddInParameter(dbCommandAfr, "@NOTIFYPARTYATTN", DbType.String, shipper.ATTN);
                if (shipper.TEL != "") db.AddInParameter(dbCommandAfr, "@NOTIFYPARTYTEL", DbType.String, shipper.TEL);
                else if (txt.IndexOf("TEL") > 0)
                {
                    int l = txt.Length - txt.IndexOf("TEL") - 4;
                    if (l > 23) l = 23;
                    string tel = l > 0 ? txt.Substring(txt.IndexOf("TEL") + 4, l) : "";
                    db.AddInParameter(dbCommandAfr, "@NOTIFYPARTYTEL", DbType.String, tel);
                }
                else
                    db.AddInParameter(dbCommandAfr, "@NOTIFYPARTYTEL", DbType.String, "");

                // The raw party blocks are stored unchanged next to the parsed fields, so the
                // original line breaks survive in SHIPPER, CONSIGNEE and NOTIFYPARTY.
                db.AddInParameter(dbCommandAfr, "@SHIPPER", DbType.String, bill.SHIPPER);
                db.AddInParameter(dbCommandAfr, "@CONSIGNEE", DbType.String, bill.CONSIGNEE);
                db.AddInParameter(dbCommandAfr, "@NOTIFYPARTY", DbType.String, bill.NOTIFYPARTY);
                db.AddInParameter(dbCommandAfr, "@VESSEL", DbType.String, bill.VESSEL);
                db.AddInParameter(dbCommandAfr, "@VOYNO", DbType.String, bill.VOYNO);

                // ETD is stored as a string made of the bill's ETD, one space, then the company's
                // AFRETDTIME. ETA is stored as given, with no time appended.
                db.AddInParameter(dbCommandAfr, "@ETD", DbType.String, bill.ETD + " " + companydef.AFRETDTIME);
                db.AddInParameter(dbCommandAfr, "@ETA", DbType.String, bill.ETA);

                db.AddInParameter(dbCommandAfr, "@PORTLOADID", DbType.String, bill.PORTLOADID);
                db.AddInParameter(dbCommandAfr, "@PORTLOAD", DbType.String, bill.PORTLOAD);
                db.AddInParameter(dbCommandAfr, "@PORTDISCHARGEID", DbType.String, bill.PORTDISCHARGEID);
                db.AddInParameter(dbCommandAfr, "@PORTDISCHARGE", DbType.String, bill.PORTDISCHARGE);
                db.AddInParameter(dbCommandAfr, "@DESTINATIONID", DbType.String, bill.DESTINATIONID);
                db.AddInParameter(dbCommandAfr, "@DESTINATION", DbType.String, bill.DESTINATION);
                db.AddInParameter(dbCommandAfr, "@PLACEDELIVERYID", DbType.String, bill.PLACEDELIVERYID);
                db.AddInParameter(dbCommandAfr, "@PLACEDELIVERY", DbType.String, bill.PLACEDELIVERY);

                db.AddInParameter(dbCommandAfr, "@SERVICE", DbType.String, bill.SERVICE);

                db.AddInParameter(dbCommandAfr, "@MARKS", DbType.String, bill.MARKS);
                db.AddInParameter(dbCommandAfr, "@DESCRIPTION", DbType.String, bill.DESCRIPTION);

                // In the header, PKGS is typed Int32 and KGS and CBM are Decimal. The container
                // inserts below pass these same measures as strings.
                db.AddInParameter(dbCommandAfr, "@PKGS", DbType.Int32, bill.PKGS);
                db.AddInParameter(dbCommandAfr, "@KINDPKGS", DbType.String, bill.KINDPKGS);
                db.AddInParameter(dbCommandAfr, "@KGS", DbType.Decimal, bill.KGS);
                db.AddInParameter(dbCommandAfr, "@CBM", DbType.Decimal, bill.CBM);

                // Cargo class, dangerous goods, reefer and temperature fields come from the
                // booking (bs), not from the bill.
                db.AddInParameter(dbCommandAfr, "@CARGOID", DbType.String, bs.CARGOID);
                db.AddInParameter(dbCommandAfr, "@DCLASS", DbType.String, bs.DCLASS);
                db.AddInParameter(dbCommandAfr, "@DUNNO", DbType.String, bs.DUNNO);
                db.AddInParameter(dbCommandAfr, "@REEFERF", DbType.String, bs.REEFERF);
                db.AddInParameter(dbCommandAfr, "@TEMPID", DbType.String, bs.TEMPID);
                db.AddInParameter(dbCommandAfr, "@TEMPSET", DbType.String, bs.TEMPSET);
                db.AddInParameter(dbCommandAfr, "@TEMPMAX", DbType.String, bs.TEMPMAX);
                db.AddInParameter(dbCommandAfr, "@TEMPMIN", DbType.String, bs.TEMPMIN);

                // The IMO value is looked up from the booking's vessel, while the VESSEL column
                // above is taken from the bill.
                db.AddInParameter(dbCommandAfr, "@SHIPIMO", DbType.String, GetVesselEdi(bs.VESSEL));
                db.AddInParameter(dbCommandAfr, "@ORDERNO", DbType.String, bs.ORDERNO);

                // FILEROLE is always "A" and TRANSTYPE is always PortToPort.
                db.AddInParameter(dbCommandAfr, "@FILEROLE", DbType.String, "A");
                // BLTYPE counts as LCL only when the marker text appears after its first
                // character. That case writes LCL with ISLASTHBL false. Every other BLTYPE,
                // including one that starts with the marker, writes FCL with ISLASTHBL true. A
                // null BLTYPE throws and ends in the catch.
                if (bs.BLTYPE.IndexOf("拼箱") > 0)
                {
                    db.AddInParameter(dbCommandAfr, "@PACKINGTYPE", DbType.String, "LCL");
                    db.AddInParameter(dbCommandAfr, "@ISLASTHBL", DbType.Boolean, false);
                }
                else
                {
                    db.AddInParameter(dbCommandAfr, "@PACKINGTYPE", DbType.String, "FCL");
                    db.AddInParameter(dbCommandAfr, "@ISLASTHBL", DbType.Boolean, true);
                }

                db.AddInParameter(dbCommandAfr, "@TRANSTYPE", DbType.String, "PortToPort");
                db.AddInParameter(dbCommandAfr, "@BLFRT", DbType.String, bill.BLFRT);
                db.AddInParameter(dbCommandAfr, "@ISSUEPLACE", DbType.String, bill.ISSUEPLACE);

                // 增加公司自定义代码

                if (type == "2")
                {
                    // For AMR (type "2"), a company-level carrier ID overrides the carrier lookup
                    // and also supplies the agent ID. With no company carrier ID, or for any other
                    // type, the carrier comes from GetCustEdi on the booking's carrier and the
                    // agent ID is empty.
                    if (companydef.AFRCARRIERID == "")
                    {
                        db.AddInParameter(dbCommandAfr, "@CARRIERID", DbType.String, GetCustEdi(bs.CARRIER));
                        db.AddInParameter(dbCommandAfr, "@AGENTID", DbType.String, "");
                    }
                    else
                    {
                        db.AddInParameter(dbCommandAfr, "@CARRIERID", DbType.String, companydef.AFRCARRIERID);
                        db.AddInParameter(dbCommandAfr, "@AGENTID", DbType.String, companydef.AFRAGENTID);
                    }
                }
                else
                {
                    db.AddInParameter(dbCommandAfr, "@CARRIERID", DbType.String, GetCustEdi(bs.CARRIER));
                    db.AddInParameter(dbCommandAfr, "@AGENTID", DbType.String, "");
                }
                //登入公司ID
                db.AddInParameter(dbCommandAfr, "@CORPID", DbType.String, companyid);
                // The header is executed before any container rows, so each child row's MFNO
                // refers to a header row that already exists in the same transaction.
                db.ExecuteNonQuery(dbCommandAfr, tran);
                // Containers are selected by the bill's AS_ID, the same value written to the
                // header's BSNO. The ID is quote-escaped before being put into the filter text. If
                // the bill has no containers, only the header row is written.
                List<MsOpSeaeDetail> carct = GetBodyList(" BSNO='" + QuoteAfrSqlText(bill.AS_ID) + "'");  //op_seae_ctn
                if (carct.Count > 0)
                {
                    foreach (MsOpSeaeDetail c in carct)
                    {
                        // Each container gets a new GUID. It is the container row's CTN_ID and is
                        // repeated as the key of that container's single detail row.
                        String sss = System.Guid.NewGuid().ToString();
                        // CTNOWNER is fixed to 'Carrier' in the SQL. MARKS and DESCRIPTION are
                        // taken from the bill, so every container row repeats the bill-level text.
                        DbCommand cmd = db.GetSqlStringCommand(@"insert into op_seae_edi_ctn (CTN_ID,MFNO,CTNCODE,[SIZE],CTN,CTNNUM,TEU,CTNALL,CNTRNO,SEALNO,PKGS,KGS,CBM,KINDPKGS,MARKS,DESCRIPTION,CTNOWNER) values (@CTN_ID,@MFNO,@CTNCODE,@SIZE,@CTN,@CTNNUM,@TEU,@CTNALL,@CNTRNO,@SEALNO,@PKGS,@KGS,@CBM,@KINDPKGS,@MARKS,@DESCRIPTION,'Carrier')");
                        db.AddInParameter(cmd, "@CTN_ID", DbType.String, sss);
                        db.AddInParameter(cmd, "@MFNO", DbType.String, mfno);
                        db.AddInParameter(cmd, "@CTNCODE", DbType.String, Convert.ToString(c.CTNCODE));
                        db.AddInParameter(cmd, "@SIZE", DbType.String, Convert.ToString(c.SIZE));
                        db.AddInParameter(cmd, "@CTN", DbType.String, Convert.ToString(c.CTN));
                        db.AddInParameter(cmd, "@CTNNUM", DbType.String, Convert.ToString(c.CTNNUM));
                        db.AddInParameter(cmd, "@TEU", DbType.String, Convert.ToString(c.TEU));
                        db.AddInParameter(cmd, "@CTNALL", DbType.String, c.CTNALL);
                        db.AddInParameter(cmd, "@CNTRNO", DbType.String, Convert.ToString(c.CNTRNO));
                        db.AddInParameter(cmd, "@SEALNO", DbType.String, Convert.ToString(c.SEALNO));
                        db.AddInParameter(cmd, "@PKGS", DbType.String, Convert.ToString(c.PKGS));
                        db.AddInParameter(cmd, "@KGS", DbType.String, Convert.ToString(c.KGS));
                        db.AddInParameter(cmd, "@CBM", DbType.String, Convert.ToString(c.CBM));
                        db.AddInParameter(cmd, "@KINDPKGS", DbType.String, Convert.ToString(c.KINDPKGS));
                        db.AddInParameter(cmd, "@MARKS", DbType.String, bill.MARKS);
                        db.AddInParameter(cmd, "@DESCRIPTION", DbType.String, bill.DESCRIPTION);
                        db.ExecuteNonQuery(cmd, tran);

                        // Each container gets exactly one detail row. Its GID comes from the
                        // database's newid(), its measures are copied from the container, and HTS
                        // is the booking's HS code.
                        DbCommand cmdd = db.GetSqlStringCommand(@"insert into op_seae_edi_ctndetail (GID,MFNO,CTN_ID,PKGS,KGS,CBM,KINDPKGS,HTS) values (newid(),@MFNO,@CTN_ID,@PKGS,@KGS,@CBM,@KINDPKGS,@HTS)");
                        db.AddInParameter(cmdd, "@MFNO", DbType.String, mfno);
                        db.AddInParameter(cmdd, "@CTN_ID", DbType.String, sss);
                        db.AddInParameter(cmdd, "@PKGS", DbType.String, Convert.ToString(c.PKGS));
                        db.AddInParameter(cmdd, "@KGS", DbType.String, Convert.ToString(c.KGS));
                        db.AddInParameter(cmdd, "@CBM", DbType.String, Convert.ToString(c.CBM));
                        db.AddInParameter(cmdd, "@KINDPKGS", DbType.String, Convert.ToString(c.KINDPKGS));
                        db.AddInParameter(cmdd, "@HTS", DbType.String, Convert.ToString(bs.HSCODE));
                        db.ExecuteNonQuery(cmdd, tran);

                    }
                }
                // A new result is built only after every insert has run, so a success result
                // always means the header and all container rows were executed.
                res = new DBResult();
                res.Success = true;
                res.Message = "生成成功";
            }
            catch (Exception)
            {
                res.Success = false;
                res.Message = "生成错误，请重试或联系系统管理员";
                return res;
            }
            return res;
        }

        //SQL字符串常量转义
        private static string QuoteAfrSqlText(object value)
        {
            // A null or missing value becomes an empty string, and each single quote is doubled so
            // the value can sit inside a quoted SQL literal. For example, "O'NEIL" becomes
            // "O''NEIL".
            return (Convert.ToString(value) ?? "").Replace("'", "''");
        }

        //EDI特殊字符转义处理
        public static string formatINTTREdiStr(string str)
        {
            // This uses the UN/EDIFACT release character "?". The "?" itself must be doubled
            // first; otherwise the "?" added before ', : and + would be doubled again. For
            // example, "A:B?" becomes "A:B??" and then "A?:B??".
            return
             str.Replace("?", "??")
              .Replace("'", "?'")
              .Replace(":", "?:")
              .Replace("+", "?+");
        }

        //船公司转换
        public static string GetCarrierName(string str)
        {
            // Maps an exact, case-sensitive four-letter carrier code to a display name. Any code
            // not listed, including lowercase input, returns an empty string.
            if (str == "MAEU") return "MAERSK LINE";
            else if (str == "MCCQ") return "MCC TRANSPORT SINGAPORE";
            else if (str == "ANNU") return "ANL CONTAINER LINE";
            else if (str == "CMDU") return "CMA CGM";
            else if (str == "CHNL") return "CNC";
            else if (str == "HLCU") return "HAPAG-LLOYD";
            else if (str == "SUDU") return "HAMBURG";
            else if (str == "MSCU") return "MSC";
            else if (str == "DAAE") return "DELMAS";
            else if (str == "UASC") return "UASC";
            else if (str == "COSU") return "COSCO";
            else return "";
        }

        //大写数字转小写
        public static string GetBillNum(string str)
        {
            // Maps an exact uppercase English number word from ONE to TEN to its digits, and
            // accepts both SERVEN and SEVEN for 7. Any other input, including lowercase words,
            // returns an empty string.
            if (str == "ONE") return "1";
            else if (str == "TWO") return "2";
            else if (str == "THREE") return "3";
            else if (str == "FOUR") return "4";
            else if (str == "FIVE") return "5";
            else if (str == "SIX") return "6";
            else if (str == "SERVEN" || str == "SEVEN") return "7";
            else if (str == "EIGHT") return "8";
            else if (str == "NINE") return "9";
            else if (str == "TEN") return "10";
            else return "";
        }

    }
}
