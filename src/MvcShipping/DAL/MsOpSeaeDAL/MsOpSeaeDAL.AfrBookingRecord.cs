/*
 * Builds one EDI manifest record for a sea export bill inside a transaction the caller supplies.
 * It writes a row in op_seae_edi, then one op_seae_edi_ctn row and one op_seae_edi_ctndetail row
 * for each container of the bill. Each party's name, address, city and phone comes first from the
 * EDI party record looked up by that party's ID. Failing that, it comes from the bill's free-text
 * party block split into lines, or from the load or discharge port. The type argument picks the
 * EDI and file type, and the bill type picks the packing type, the last-house flag and which
 * container list is read. The method never commits or rolls back tran and reports the outcome
 * through the returned DBResult instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using HcUtility.Comm;
using CalbeRo.MvcShipping.Models.MsOpSeae;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.SqlClient;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Converters;
using CalbeRo.MvcShipping.Models.CompanyDef;
using NPOI.HSSF.Util;
namespace CalbeRo.MvcShipping.DAL.MsOpSeaeDAL
{
    public partial class MsOpSeaeDAL
    {
        /// <summary>
        /// AFR AMR生成功能
        /// </summary>
        public static DBResult CreateAfrdb(MsOpSeae bill, Database db, DbTransaction tran, string type,
            CompanyDef companydef, string usercode, string companyid, Boolean islast = false, string mbsno = "")
        {
            // Starts as a fresh result; if anything throws before the success result is built, the
            // catch fills in this same instance and returns it.
            DBResult r = new DBResult();
            try
            {
                // The column list and the VALUES list run in the same order, and each @name here
                // needs exactly one AddInParameter below. Adding a column means touching both
                // lists and adding a parameter.
                DbCommand cmd = db.GetSqlStringCommand(@"INSERT INTO op_seae_edi([MFNO],[BSNO],[MASTERNO],[EDITYPE],[EDISTATUS],[INPUTBY],[INPUTDATE],[CUSTNO],[MBLNO],[HBLNO]
                           ,[SHIPPERNAME],[SHIPPERADDR1],[SHIPPERADDR2],[SHIPPERADDR3],[SHIPPERCITY],[SHIPPERPROVINCE],[SHIPPERPOSTCODE]
                           ,[SHIPPERCOUNTRY],[SHIPPERATTN],[SHIPPERTEL],[CONSIGNEENAME],[CONSIGNEEADDR1],[CONSIGNEEADDR2],[CONSIGNEEADDR3]
                           ,[CONSIGNEECITY],[CONSIGNEEPROVINCE],[CONSIGNEEPOSTCODE],[CONSIGNEECOUNTRY],[CONSIGNEEATTN],[CONSIGNEETEL]
                           ,[NOTIFYPARTYNAME],[NOTIFYPARTYADDR1],[NOTIFYPARTYADDR2],[NOTIFYPARTYADDR3],[NOTIFYPARTYCITY],[NOTIFYPARTYPROVINCE]
                           ,[NOTIFYPARTYPOSTCODE],[NOTIFYPARTYCOUNTRY],[NOTIFYPARTYATTN],[NOTIFYPARTYTEL],[SHIPPER],[CONSIGNEE],[NOTIFYPARTY]
                           ,[VESSEL],[VOYNO],[ETD],[PORTLOADID],[PORTLOAD],[PORTDISCHARGEID],[PORTDISCHARGE],[PLACEDELIVERYID],[PLACEDELIVERY]
                           ,[DESTINATIONID],[DESTINATION],[SERVICE],[MARKS],[DESCRIPTION],[PKGS],[KINDPKGS],[KGS],[CBM],[CARGOID],[DCLASS]
                           ,[DUNNO],[REEFERF],[TEMPID],[TEMPSET],[TEMPMAX],[TEMPMIN],[SHIPIMO],[CARRIERID],[ORDERNO]
                           ,[FILEROLE],[PACKINGTYPE],[TRANSTYPE],[FILETYPE],[ISLASTHBL],[BLFRT],[ISSUEPLACE]
                           ,[AGENTID],[CORPID],[ETA],[CARRIER],[ARVESSEL],[ARVOYNO],[ARSHIPIMO])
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
                           ,@AGENTID,@CORPID,@ETA,@CARRIER,@ARVESSEL,@ARVOYNO,@ARSHIPIMO) ");
                // The MFNO key of the header row, reused as the MFNO of every container and detail
                // row inserted later so they point back to this header.
                string guid = Guid.NewGuid().ToString();
                cmd.Parameters.Clear();
                // For a 拼箱主票 bill with a non-empty mbsno, the caller's value replaces the new
                // GUID. It becomes both the header MFNO and the key the container rows use.
                if (bill.BLTYPE == "拼箱主票" && mbsno != "")
                {
                    guid = mbsno;
                    db.AddInParameter(cmd, "@MFNO", DbType.String, mbsno);
                }
                else
                    db.AddInParameter(cmd, "@MFNO", DbType.String, guid);
                db.AddInParameter(cmd, "@BSNO", DbType.String, bill.BSNO);
                // For a 拼箱分票 bill with a non-empty mbsno, MASTERNO takes mbsno instead of the
                // bill's own MASTERNO. When the caller passes the same mbsno it used for the 拼箱主票
                // call, the house row's MASTERNO equals the master row's MFNO.
                if (bill.BLTYPE == "拼箱分票" && mbsno != "")
                    db.AddInParameter(cmd, "@MASTERNO", DbType.String, mbsno);
                else
                    db.AddInParameter(cmd, "@MASTERNO", DbType.String, bill.MASTERNO);
                // Type "1" gives AFR with file type House, "2" gives AMR with Master, and "3"
                // gives AMS with House. Any other value adds neither parameter, leaving the INSERT
                // without values for @EDITYPE and @FILETYPE.
                if (type == "1")
                {
                    db.AddInParameter(cmd, "@EDITYPE", DbType.String, "AFR");
                    db.AddInParameter(cmd, "@FILETYPE", DbType.String, "House");
                }
                else if (type == "2")
                {
                    db.AddInParameter(cmd, "@EDITYPE", DbType.String, "AMR");
                    db.AddInParameter(cmd, "@FILETYPE", DbType.String, "Master");
                }
                else if (type == "3")
                {
                    db.AddInParameter(cmd, "@EDITYPE", DbType.String, "AMS");
                    db.AddInParameter(cmd, "@FILETYPE", DbType.String, "House");
                }
                // Every new row starts with this unsent status and is stamped with the caller's
                // user code and the local time of the machine running this code.
                db.AddInParameter(cmd, "@EDISTATUS", DbType.String, "未发送");
                db.AddInParameter(cmd, "@INPUTBY", DbType.String, usercode);
                db.AddInParameter(cmd, "@INPUTDATE", DbType.DateTime, DateTime.Now);

                // Customer, master and house bill numbers are copied from the bill unchanged.
                db.AddInParameter(cmd, "@CUSTNO", DbType.String, bill.CUSTNO);
                db.AddInParameter(cmd, "@MBLNO", DbType.String, bill.MBLNO);
                db.AddInParameter(cmd, "@HBLNO", DbType.String, bill.HBLNO);
                // The party text is normalised so that each newline becomes a backslash and each
                // carriage return a space, and is then split on backslashes. Example: "A CO\r\nNO
                // 1 ROAD\r\nTEL:0123" becomes "A CO \NO 1 ROAD \TEL:0123" and splits into "A CO ",
                // "NO 1 ROAD " and "TEL:0123", trailing spaces kept. A null SHIPPER throws here
                // and ends in the catch.
                string shipper = bill.SHIPPER;
                shipper = shipper.Replace("\n", "\\");
                shipper = shipper.Replace("\r", " ");
                string[] shipper_testarray = shipper.Split('\\');
                // The EDI party record found by SHIPPERID; each of its non-empty fields overrides
                // the matching value taken from the free text.
                OpSeaeEdiShipper shipari = GetEdiShipper(bill.SHIPPERID);
                // With no name in the record, the first text line is the name, so in the example
                // above SHIPPERNAME is "A CO ".
                if (shipari.SHIPPERNAME != "")
                    db.AddInParameter(cmd, "@SHIPPERNAME", DbType.String, shipari.SHIPPERNAME);
                else if (shipper_testarray.Length > 0) {
                    db.AddInParameter(cmd, "@SHIPPERNAME", DbType.String, shipper_testarray[0]);
                }
                else
                {
                    db.AddInParameter(cmd, "@SHIPPERNAME", DbType.String, "");
                }
                if (shipari.ADDR1 != "")
                    db.AddInParameter(cmd, "@SHIPPERADDR1", DbType.String, shipari.ADDR1);
                else if (shipper_testarray.Length >= 2)
                {
                    db.AddInParameter(cmd, "@SHIPPERADDR1", DbType.String, shipper_testarray[1]);
                }
                else
                {
                    // Reached only when ADDR1 equals the empty string and the text has a single
                    // line, so an empty address is written.
                    db.AddInParameter(cmd, "@SHIPPERADDR1", DbType.String, shipari.ADDR1);
                }
                if (shipari.ADDR2 != "")
                    db.AddInParameter(cmd, "@SHIPPERADDR2", DbType.String, shipari.ADDR2);
                else if (shipper_testarray.Length >= 3)
                {
                    db.AddInParameter(cmd, "@SHIPPERADDR2", DbType.String, shipper_testarray[2]);
                }
                else
                {
                    db.AddInParameter(cmd, "@SHIPPERADDR2", DbType.String, "");
                }
                if (shipari.ADDR3 != "")
                    db.AddInParameter(cmd, "@SHIPPERADDR3", DbType.String, shipari.ADDR3);
                else if (shipper_testarray.Length >= 4)
                {
                    db.AddInParameter(cmd, "@SHIPPERADDR3", DbType.String, shipper_testarray[3]);
                }
                else
                {
                    db.AddInParameter(cmd, "@SHIPPERADDR3", DbType.String, "");
                }
                // Without a city in the record, the load port name is used instead, capped at 30
                // characters; a 40-character port name keeps only its first 30.
                if (shipari.CITY != "")
                    db.AddInParameter(cmd, "@SHIPPERCITY", DbType.String, shipari.CITY);
                else
                {
                    string shipcity = bill.PORTLOAD;
                    if (shipcity.Length > 30)
                        shipcity = shipcity.Substring(0, 30);
                    db.AddInParameter(cmd, "@SHIPPERCITY", DbType.String, shipcity);
                }
                // Province, postcode and attention have no text fallback and come straight from
                // the record.
                db.AddInParameter(cmd, "@SHIPPERPROVINCE", DbType.String, shipari.PROVINCE);
                db.AddInParameter(cmd, "@SHIPPERPOSTCODE", DbType.String, shipari.POSTCODE);
                // The country is fixed whatever the ports are: CN for the shipper here, and JP for
                // consignee and notify party below.
                db.AddInParameter(cmd, "@SHIPPERCOUNTRY", DbType.String, "CN");
                db.AddInParameter(cmd, "@SHIPPERATTN", DbType.String, shipari.ATTN);
                // Phone falls back to text after the first "TEL" in the normalised block. A "TEL"
                // at index 0 fails the greater-than-zero test and gives an empty phone. The
                // extracted text runs past line ends: for "A\TEL:0123\FAX:9", length is 16 - 2 - 4
                // = 10 and the result is "0123\FAX:9".
                if (shipari.TEL != "")
                    db.AddInParameter(cmd, "@SHIPPERTEL", DbType.String, shipari.TEL);
                else if (shipper.IndexOf("TEL") > 0)
                {
                    // Four characters after the start of "TEL" are skipped, for example "TEL:" or
                    // "TEL ", and at most 23 follow. Example: "ACME\TEL:0123" has length 13 with
                    // "TEL" at 5, so length is 13 - 5 - 4 = 4 and Substring(9, 4) gives "0123". If
                    // no number follows "TEL", the value is empty.
                    int length = shipper.Length - shipper.IndexOf("TEL") - 4;
                    if (length > 23)
                        length = 23;
                    string shiptel = length > 0 ? shipper.Substring((shipper.IndexOf("TEL") + 4), length) : "";
                    db.AddInParameter(cmd, "@SHIPPERTEL", DbType.String, shiptel);
                }
                else
                {
                    db.AddInParameter(cmd, "@SHIPPERTEL", DbType.String, "");
                }
                // The consignee block goes through the same newline normalisation and backslash
                // split as the shipper, with its own record looked up by CONSIGNEEID.
                string consignee = bill.CONSIGNEE;
                consignee = consignee.Replace("\n", "\\");
                consignee = consignee.Replace("\r", " ");

                string[] consignee_testarray = consignee.Split('\\');
                OpSeaeEdiShipper consigari = GetEdiShipper(bill.CONSIGNEEID);
                // As for the shipper, the record's name wins and otherwise the first text line is
                // used.
                if (consigari.SHIPPERNAME != "")
                    db.AddInParameter(cmd, "@CONSIGNEENAME", DbType.String, consigari.SHIPPERNAME);
                else if (consignee_testarray.Length > 0)
                {
                    db.AddInParameter(cmd, "@CONSIGNEENAME", DbType.String, consignee_testarray[0]);
                }
                else
                {
                    db.AddInParameter(cmd, "@CONSIGNEENAME", DbType.String, "");
                }

                if (consigari.ADDR1 != "")
                    db.AddInParameter(cmd, "@CONSIGNEEADDR1", DbType.String, consigari.ADDR1);
                else if (consignee_testarray.Length >= 2)
                {
                    db.AddInParameter(cmd, "@CONSIGNEEADDR1", DbType.String, consignee_testarray[1]);
                }
                else
                {
                    // As with the shipper, this branch writes the record's empty ADDR1.
                    db.AddInParameter(cmd, "@CONSIGNEEADDR1", DbType.String, consigari.ADDR1);
                }
                if (consigari.ADDR2 != "")
                    db.AddInParameter(cmd, "@CONSIGNEEADDR2", DbType.String, consigari.ADDR2);
                else if (consignee_testarray.Length >= 3)
                {
                    db.AddInParameter(cmd, "@CONSIGNEEADDR2", DbType.String, consignee_testarray[2]);
                }
                else
                {
                    db.AddInParameter(cmd, "@CONSIGNEEADDR2", DbType.String, "");
                }
                if (consigari.ADDR3 != "")
                    db.AddInParameter(cmd, "@CONSIGNEEADDR3", DbType.String, consigari.ADDR3);
                else if (consignee_testarray.Length >= 4)
                {
                    db.AddInParameter(cmd, "@CONSIGNEEADDR3", DbType.String, consignee_testarray[3]);
                }
                else
                {
                    db.AddInParameter(cmd, "@CONSIGNEEADDR3", DbType.String, "");
                }
                // Consignee city falls back to the discharge port, cut to 30 characters, not to
                // the load port used for the shipper.
                if (consigari.CITY != "")
                    db.AddInParameter(cmd, "@CONSIGNEECITY", DbType.String, consigari.CITY);
                else
                {
                    string cityport = bill.PORTDISCHARGE;
                    if (cityport.Length > 30)
                        cityport = cityport.Substring(0, 30);
                    db.AddInParameter(cmd, "@CONSIGNEECITY", DbType.String, cityport);
                }
                // Province, postcode and attention again come only from the consignee record.
                db.AddInParameter(cmd, "@CONSIGNEEPROVINCE", DbType.String, consigari.PROVINCE);
                db.AddInParameter(cmd, "@CONSIGNEEPOSTCODE", DbType.String, consigari.POSTCODE);
                db.AddInParameter(cmd, "@CONSIGNEECOUNTRY", DbType.String, "JP");
                db.AddInParameter(cmd, "@CONSIGNEEATTN", DbType.String, consigari.ATTN);
                // Same TEL extraction as for the shipper, applied to the normalised consignee
                // text: at most 23 characters starting four past "TEL", and empty when nothing
                // follows.
                if (consigari.TEL != "")
                    db.AddInParameter(cmd, "@CONSIGNEETEL", DbType.String, consigari.TEL);
                else if (consignee.IndexOf("TEL") > 0)
                {
                    int length = consignee.Length - consignee.IndexOf("TEL") - 4;
                    if (length > 23)
                        length = 23;
                    string consigtel = length > 0 ? consignee.Substring((consignee.IndexOf("TEL") + 4), length) : "";
                    db.AddInParameter(cmd, "@CONSIGNEETEL", DbType.String, consigtel);
                }
                else
                {
                    db.AddInParameter(cmd, "@CONSIGNEETEL", DbType.String, "");
                }
                // Notify party text is normalised and split the same way; a null NOTIFYPARTY
                // throws and ends in the catch.
                string notify = bill.NOTIFYPARTY;
                notify = notify.Replace("\n", "\\");
                notify = notify.Replace("\r", " ");

                string[] notify_testarray = notify.Split('\\');
                // Record looked up by NOTIFYPARTYID; its non-empty fields take precedence over the
                // text lines.
                OpSeaeEdiShipper notiari = GetEdiShipper(bill.NOTIFYPARTYID);
                if (notiari.SHIPPERNAME != "")
                    db.AddInParameter(cmd, "@NOTIFYPARTYNAME", DbType.String, notiari.SHIPPERNAME);
                else if (notify_testarray.Length > 0)
                {
                    db.AddInParameter(cmd, "@NOTIFYPARTYNAME", DbType.String, notify_testarray[0]);
                }
                else
                {
                    db.AddInParameter(cmd, "@NOTIFYPARTYNAME", DbType.String, "");
                }

                if (notiari.ADDR1 != "")
                    db.AddInParameter(cmd, "@NOTIFYPARTYADDR1", DbType.String, notiari.ADDR1);
                else if (notify_testarray.Length >= 2)
                {
                    db.AddInParameter(cmd, "@NOTIFYPARTYADDR1", DbType.String, notify_testarray[1]);
                }
                else
                {
                    db.AddInParameter(cmd, "@NOTIFYPARTYADDR1", DbType.String, notiari.ADDR1);
                }
                if (notiari.ADDR2 != "")
                    db.AddInParameter(cmd, "@NOTIFYPARTYADDR2", DbType.String, notiari.ADDR2);
                else if (notify_testarray.Length >= 3)
                {
                    db.AddInParameter(cmd, "@NOTIFYPARTYADDR2", DbType.String, notify_testarray[2]);
                }
                else
                {
                    db.AddInParameter(cmd, "@NOTIFYPARTYADDR2", DbType.String, "");
                }
                if (notiari.ADDR3 != "")
                    db.AddInParameter(cmd, "@NOTIFYPARTYADDR3", DbType.String, notiari.ADDR3);
                else if (notify_testarray.Length >= 4)
                {
                    db.AddInParameter(cmd, "@NOTIFYPARTYADDR3", DbType.String, notify_testarray[3]);
                }
                else
                {
                    db.AddInParameter(cmd, "@NOTIFYPARTYADDR3", DbType.String, "");
                }
                // Notify party city, like the consignee's, falls back to the discharge port capped
                // at 30 characters.
                if (notiari.CITY != "")
                    db.AddInParameter(cmd, "@NOTIFYPARTYCITY", DbType.String, notiari.CITY);
                else
                {
                    string cityport = bill.PORTDISCHARGE;
                    if (cityport.Length > 30)
                        cityport = cityport.Substring(0, 30);
                    db.AddInParameter(cmd, "@NOTIFYPARTYCITY", DbType.String, cityport);
                }
                db.AddInParameter(cmd, "@NOTIFYPARTYPROVINCE", DbType.String, notiari.PROVINCE);
                db.AddInParameter(cmd, "@NOTIFYPARTYPOSTCODE", DbType.String, notiari.POSTCODE);
                db.AddInParameter(cmd, "@NOTIFYPARTYCOUNTRY", DbType.String, "JP");
                db.AddInParameter(cmd, "@NOTIFYPARTYATTN", DbType.String, notiari.ATTN);
                // Notify phone uses the same rule as the other two parties: record value first,
                // then up to 23 characters after "TEL".
                if (notiari.TEL != "")
                    db.AddInParameter(cmd, "@NOTIFYPARTYTEL", DbType.String, notiari.TEL);
                else if (notify.IndexOf("TEL") > 0)
                {
                    int length = notify.Length - notify.IndexOf("TEL") - 4;
                    if (length > 23)
                        length = 23;
                    string notitel = length > 0 ? notify.Substring((notify.IndexOf("TEL") + 4), length) : "";
                    db.AddInParameter(cmd, "@NOTIFYPARTYTEL", DbType.String, notitel);
                }
                else
                {
                    db.AddInParameter(cmd, "@NOTIFYPARTYTEL", DbType.String, "");
                }
                // The raw party blocks are stored as they came from the bill, with their original
                // line breaks, next to the split columns built above.
                db.AddInParameter(cmd, "@SHIPPER", DbType.String, bill.SHIPPER);
                db.AddInParameter(cmd, "@CONSIGNEE", DbType.String, bill.CONSIGNEE);
                db.AddInParameter(cmd, "@NOTIFYPARTY", DbType.String, bill.NOTIFYPARTY);
                db.AddInParameter(cmd, "@VESSEL", DbType.String, bill.VESSEL);
                db.AddInParameter(cmd, "@VOYNO", DbType.String, bill.VOYNO);
                // ETD is written as text: the bill's ETD, a space, then the company's AFRETDTIME
                // setting.
                db.AddInParameter(cmd, "@ETD", DbType.String, bill.ETD + " " + companydef.AFRETDTIME);
                // ETA, ports, destination, place of delivery, service and marks are copied from
                // the bill unchanged.
                db.AddInParameter(cmd, "@ETA", DbType.String, bill.ETA);
                db.AddInParameter(cmd, "@PORTLOADID", DbType.String, bill.PORTLOADID);
                db.AddInParameter(cmd, "@PORTLOAD", DbType.String, bill.PORTLOAD);
                db.AddInParameter(cmd, "@PORTDISCHARGEID", DbType.String, bill.PORTDISCHARGEID);
                db.AddInParameter(cmd, "@PORTDISCHARGE", DbType.String, bill.PORTDISCHARGE);
                db.AddInParameter(cmd, "@DESTINATIONID", DbType.String, bill.DESTINATIONID);
                db.AddInParameter(cmd, "@DESTINATION", DbType.String, bill.DESTINATION);
                db.AddInParameter(cmd, "@PLACEDELIVERYID", DbType.String, bill.PLACEDELIVERYID);
                db.AddInParameter(cmd, "@PLACEDELIVERY", DbType.String, bill.PLACEDELIVERY);
                db.AddInParameter(cmd, "@SERVICE", DbType.String, bill.SERVICE);
                db.AddInParameter(cmd, "@MARKS", DbType.String, bill.MARKS);

                db.AddInParameter(cmd, "@DESCRIPTION", DbType.String, bill.DESCRIPTION);
                // PKGS is bound as Int32 and KGS and CBM as Decimal; the other header values here
                // are strings.
                db.AddInParameter(cmd, "@PKGS", DbType.Int32, bill.PKGS);
                db.AddInParameter(cmd, "@KINDPKGS", DbType.String, bill.KINDPKGS);
                db.AddInParameter(cmd, "@KGS", DbType.Decimal, bill.KGS);
                db.AddInParameter(cmd, "@CBM", DbType.Decimal, bill.CBM);
                db.AddInParameter(cmd, "@CARGOID", DbType.String, bill.CARGOID);
                db.AddInParameter(cmd, "@DCLASS", DbType.String, bill.DCLASS);
                db.AddInParameter(cmd, "@DUNNO", DbType.String, bill.DUNNO);
                // Reefer flag and temperature values are passed through from the bill as strings.
                db.AddInParameter(cmd, "@REEFERF", DbType.String, bill.REEFERF);
                db.AddInParameter(cmd, "@TEMPID", DbType.String, bill.TEMPID);
                db.AddInParameter(cmd, "@TEMPSET", DbType.String, bill.TEMPSET);
                db.AddInParameter(cmd, "@TEMPMAX", DbType.String, bill.TEMPMAX);
                db.AddInParameter(cmd, "@TEMPMIN", DbType.String, bill.TEMPMIN);
                // The vessel code from GetVesselEdi fills both SHIPIMO and ARSHIPIMO, and VESSEL
                // and VOYNO are repeated in ARVESSEL and ARVOYNO. The AR columns therefore always
                // match the main ones.
                db.AddInParameter(cmd, "@SHIPIMO", DbType.String, GetVesselEdi(bill.VESSEL));
                db.AddInParameter(cmd, "@ORDERNO", DbType.String, bill.ORDERNO);
                // FILEROLE and TRANSTYPE are constants written on every row.
                db.AddInParameter(cmd, "@FILEROLE", DbType.String, "A");
                // A 拼箱分票 bill is written as LCL and takes the caller's islast, false by default. A
                // 拼箱主票 bill is written as MASTER and any other bill type as FCL, and both are
                // always marked as the last house bill.
                if (bill.BLTYPE == "拼箱分票")
                {
                    db.AddInParameter(cmd, "@PACKINGTYPE", DbType.String, "LCL");
                    db.AddInParameter(cmd, "@ISLASTHBL", DbType.Boolean, islast);
                }
                else if (bill.BLTYPE == "拼箱主票")
                {
                    db.AddInParameter(cmd, "@PACKINGTYPE", DbType.String, "MASTER");
                    db.AddInParameter(cmd, "@ISLASTHBL", DbType.Boolean, true);
                }
                else
                {
                    db.AddInParameter(cmd, "@PACKINGTYPE", DbType.String, "FCL");
                    db.AddInParameter(cmd, "@ISLASTHBL", DbType.Boolean, true);
                }
                db.AddInParameter(cmd, "@TRANSTYPE", DbType.String, "PortToPort");
                db.AddInParameter(cmd, "@BLFRT", DbType.String, bill.BLFRT);
                db.AddInParameter(cmd, "@ISSUEPLACE", DbType.String, bill.ISSUEPLACE);
                // For AMR (type "2") with the company's AFRCARRIERID set, the company carrier and
                // agent IDs are used. Otherwise the carrier code comes from GetCustEdi on the
                // bill's carrier and the agent ID is empty.
                if (type == "2")
                {
                    if (companydef.AFRCARRIERID == "")
                    {
                        db.AddInParameter(cmd, "@CARRIERID", DbType.String, GetCustEdi(bill.CARRIER));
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
                    db.AddInParameter(cmd, "@CARRIERID", DbType.String, GetCustEdi(bill.CARRIER));
                    db.AddInParameter(cmd, "@AGENTID", DbType.String, "");
                }

                // CORPID is the companyid argument, not a field of the bill.
                db.AddInParameter(cmd, "@CORPID", DbType.String, companyid);
                db.AddInParameter(cmd, "@CARRIER", DbType.String, bill.CARRIER);
                db.AddInParameter(cmd, "@ARVESSEL", DbType.String, bill.VESSEL);
                db.AddInParameter(cmd, "@ARVOYNO", DbType.String, bill.VOYNO);
                db.AddInParameter(cmd, "@ARSHIPIMO", DbType.String, GetVesselEdi(bill.VESSEL));
                // The header row is inserted before any container row; those rows reuse its MFNO,
                // and all inserts run on tran, which stays open for the caller to finish.
                db.ExecuteNonQuery(cmd, tran);
                List<MsOpSeaeDetail> list = new List<MsOpSeaeDetail>();
                // A 拼箱分票 bill reads its containers through GetFenCtnList, whose filter uses the
                // alias f. Other bills read them through GetBodyList.
                if (bill.BLTYPE == "拼箱分票")
                {
                    // Single quotes in BSNO are doubled to fit inside the quoted SQL literal, so
                    // O'B becomes O''B.
                    list = GetFenCtnList(" f.BSNO='" + bill.BSNO.Replace("'", "''") + "'");
                }
                else
                    list = GetBodyList(" BSNO='" + bill.BSNO.Replace("'", "''") + "'");
                // With no containers only the header row is written, and the method still reports
                // success.
                if (list.Count > 0)
                {
                    foreach (MsOpSeaeDetail detail in list)
                    {
                        // A new CTN_ID for each container ties the container row to the one detail
                        // row inserted just after it.
                        string detailguid = Guid.NewGuid().ToString();
                        // CTNOWNER is the literal 'Carrier' inside the SQL rather than a
                        // parameter.
                        DbCommand cmdctn = db.GetSqlStringCommand("insert into op_seae_edi_ctn (CTN_ID,MFNO,CTNCODE,[SIZE],CTN,CTNNUM,TEU,CTNALL,CNTRNO,SEALNO,PKGS,KGS,CBM,KINDPKGS,MARKS,DESCRIPTION,CTNOWNER) values (@CTN_ID,@MFNO,@CTNCODE,@SIZE,@CTN,@CTNNUM,@TEU,@CTNALL,@CNTRNO,@SEALNO,@PKGS,@KGS,@CBM,@KINDPKGS,@MARKS,@DESCRIPTION,'Carrier')");
                        db.AddInParameter(cmdctn, "@CTN_ID", DbType.String, detailguid);
                        db.AddInParameter(cmdctn, "@MFNO", DbType.String, guid);
                        db.AddInParameter(cmdctn, "@CTNCODE", DbType.String, detail.CTNCODE);
                        db.AddInParameter(cmdctn, "@SIZE", DbType.String, detail.SIZE);
                        db.AddInParameter(cmdctn, "@CTN", DbType.String, detail.CTN);
                        db.AddInParameter(cmdctn, "@CTNNUM", DbType.Decimal, detail.CTNNUM);
                        db.AddInParameter(cmdctn, "@TEU", DbType.Decimal, detail.TEU);
                        db.AddInParameter(cmdctn, "@CTNALL", DbType.String, detail.CTNALL);
                        db.AddInParameter(cmdctn, "@CNTRNO", DbType.String, detail.CNTRNO);
                        db.AddInParameter(cmdctn, "@SEALNO", DbType.String, detail.SEALNO);
                        // PKGS goes into the container row as a string from ToString, but into the
                        // detail row as a Decimal.
                        db.AddInParameter(cmdctn, "@PKGS", DbType.String, detail.PKGS.ToString());
                        db.AddInParameter(cmdctn, "@KGS", DbType.Decimal, detail.KGS);
                        db.AddInParameter(cmdctn, "@CBM", DbType.Decimal, detail.CBM);
                        db.AddInParameter(cmdctn, "@KINDPKGS", DbType.String, detail.KINDPKGS);
                        // Marks and description come from the bill, not from the container, so
                        // every container row repeats the same text.
                        db.AddInParameter(cmdctn, "@MARKS", DbType.String, bill.MARKS);
                        db.AddInParameter(cmdctn, "@DESCRIPTION", DbType.String, bill.DESCRIPTION);
                        db.ExecuteNonQuery(cmdctn, tran);
                        // The database generates GID with newid(). Exactly one detail row is
                        // written per container, carrying its package, weight and volume figures
                        // and the bill's HSCODE as HTS.
                        DbCommand detailcmd = db.GetSqlStringCommand("insert into op_seae_edi_ctndetail (GID,MFNO,CTN_ID,PKGS,KGS,CBM,KINDPKGS,HTS) values (newid(),@MFNO,@CTN_ID,@PKGS,@KGS,@CBM,@KINDPKGS,@HTS)");
                        db.AddInParameter(detailcmd, "@MFNO", DbType.String, guid);
                        db.AddInParameter(detailcmd, "@CTN_ID", DbType.String, detailguid);
                        db.AddInParameter(detailcmd, "@PKGS", DbType.Decimal, detail.PKGS);
                        db.AddInParameter(detailcmd, "@KGS", DbType.Decimal, detail.KGS);
                        db.AddInParameter(detailcmd, "@CBM", DbType.Decimal, detail.CBM);
                        db.AddInParameter(detailcmd, "@KINDPKGS", DbType.String, detail.KINDPKGS);
                        db.AddInParameter(detailcmd, "@HTS", DbType.String, bill.HSCODE);
                        db.ExecuteNonQuery(detailcmd, tran);
                    }
                }

                // A fresh result replaces the initial one here, with only Success and Message set.
                r = new DBResult();
                r.Success = true;
                r.Message = "生成成功";

            }
            catch (Exception)
            {
                // Any exception lands here, from a lookup, a null party text or an insert. Rows
                // inserted earlier in this call stay pending in tran; this method neither rolls
                // them back nor keeps the exception detail, returning only a fixed failure
                // message.
                r.Success = false;
                r.Message = "生成错误，请重试或联系系统管理员";
                return r;
            }
            return r;
        }
    }
}
