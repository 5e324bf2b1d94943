/*
 * Turns one sea-export bill into a customs pre-entry record: a single op_seae_edi header row plus
 * one container row and one container-detail row for each container line found for the bill. All
 * inserts run in one transaction on one connection, so either the header and every container row
 * are stored or none are. Party fields come from a per-party lookup first and fall back to
 * splitting the bill's free-text party block into lines. Success returns the new header key in
 * Data, which links the header to its container rows through MFNO; any exception rolls back and
 * returns a failure result with a fixed message.
 */
using System;
using System.Collections.Generic;
using CalbeRo.MvcShipping.Models.MsOpSeae;
using HcUtility.Comm;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CalbeRo.MvcShipping.Models.CompanyDef;
namespace CalbeRo.MvcShipping.DAL.MsOpSeaeDAL
{
    public partial class MsOpSeaeDAL
    {
      
        /// <summary>
        /// Builds and inserts the header row, then copies the bill's container lines under the same
        /// MFNO key. Only the value "2" for type changes behaviour, in how CARRIERID and AGENTID
        /// are chosen. companydef is only read on that path, so any other type never reads it. Null
        /// party text (SHIPPER, CONSIGNEE, NOTIFYPARTY) throws on Replace, lands in the catch and
        /// comes back as a failed result.
        /// </summary>
        public static DBResult CreateCustomdb(MsOpSeae bill,string type,CompanyDef companydef, string usercode,string companyid)
        {
            // Created before the try so the catch can fill it in and return it even when nothing
            // was inserted.
            DBResult result = new DBResult();
            // Creates the configured default database, which supplies both the connection and the
            // commands below.
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection cnn = db.CreateConnection())
            {
                // The connection must be open before BeginTransaction. Every ExecuteNonQuery below
                // passes tran, so all statements run on this connection and share its commit or
                // rollback.
                cnn.Open();
                // One transaction covers the header insert and every container insert. A failure
                // on any of them undoes all of them.
                DbTransaction tran = cnn.BeginTransaction();
                try
                {
                    // The statement uses named @ placeholders and each value is bound by name. The
                    // AddInParameter calls therefore need not follow the column order; for
                    // example, @FILETYPE is added early but sits near the end of the list. Every
                    // placeholder needs exactly one parameter before the command runs.
                    DbCommand dbCmder = db.GetSqlStringCommand("INSERT INTO op_seae_edi([MFNO],[BSNO],[MASTERNO],[EDITYPE],[EDISTATUS],[INPUTBY],[INPUTDATE],[CUSTNO],[MBLNO],[HBLNO]\r\n                           ,[SHIPPERNAME],[SHIPPERADDR1],[SHIPPERADDR2],[SHIPPERADDR3],[SHIPPERCITY],[SHIPPERPROVINCE],[SHIPPERPOSTCODE]\r\n                           ,[SHIPPERCOUNTRY],[SHIPPERATTN],[SHIPPERTEL],[CONSIGNEENAME],[CONSIGNEEADDR1],[CONSIGNEEADDR2],[CONSIGNEEADDR3]\r\n                           ,[CONSIGNEECITY],[CONSIGNEEPROVINCE],[CONSIGNEEPOSTCODE],[CONSIGNEECOUNTRY],[CONSIGNEEATTN],[CONSIGNEETEL]\r\n                           ,[NOTIFYPARTYNAME],[NOTIFYPARTYADDR1],[NOTIFYPARTYADDR2],[NOTIFYPARTYADDR3],[NOTIFYPARTYCITY],[NOTIFYPARTYPROVINCE]\r\n                           ,[NOTIFYPARTYPOSTCODE],[NOTIFYPARTYCOUNTRY],[NOTIFYPARTYATTN],[NOTIFYPARTYTEL],[SHIPPER],[CONSIGNEE],[NOTIFYPARTY]\r\n                           ,[VESSEL],[VOYNO],[ETD],[PORTLOADID],[PORTLOAD],[PORTDISCHARGEID],[PORTDISCHARGE],[PLACEDELIVERYID],[PLACEDELIVERY]\r\n                           ,[DESTINATIONID],[DESTINATION],[SERVICE],[MARKS],[DESCRIPTION],[PKGS],[KINDPKGS],[KGS],[CBM],[CARGOID],[DCLASS]\r\n                           ,[DUNNO],[REEFERF],[TEMPID],[TEMPSET],[TEMPMAX],[TEMPMIN],[SHIPIMO],[CARRIERID],[ORDERNO]\r\n                           ,[FILEROLE],[PACKINGTYPE],[TRANSTYPE],[FILETYPE],[ISLASTHBL],[BLFRT],[ISSUEPLACE],YARD,CARRIER,ETA\r\n                           ,[AGENTID],[CORPID])\r\n                            VALUES\r\n                           (@MFNO,@BSNO,@MASTERNO,@EDITYPE,@EDISTATUS,@INPUTBY,@INPUTDATE,@CUSTNO,@MBLNO,@HBLNO\r\n                           ,@SHIPPERNAME,@SHIPPERADDR1,@SHIPPERADDR2,@SHIPPERADDR3,@SHIPPERCITY,@SHIPPERPROVINCE,@SHIPPERPOSTCODE\r\n                           ,@SHIPPERCOUNTRY,@SHIPPERATTN,@SHIPPERTEL,@CONSIGNEENAME,@CONSIGNEEADDR1,@CONSIGNEEADDR2,@CONSIGNEEADDR3\r\n                           ,@CONSIGNEECITY,@CONSIGNEEPROVINCE,@CONSIGNEEPOSTCODE,@CONSIGNEECOUNTRY,@CONSIGNEEATTN,@CONSIGNEETEL\r\n                           ,@NOTIFYPARTYNAME,@NOTIFYPARTYADDR1,@NOTIFYPARTYADDR2,@NOTIFYPARTYADDR3,@NOTIFYPARTYCITY,@NOTIFYPARTYPROVINCE\r\n                           ,@NOTIFYPARTYPOSTCODE,@NOTIFYPARTYCOUNTRY,@NOTIFYPARTYATTN,@NOTIFYPARTYTEL,@SHIPPER,@CONSIGNEE,@NOTIFYPARTY\r\n                           ,@VESSEL,@VOYNO,@ETD,@PORTLOADID,@PORTLOAD,@PORTDISCHARGEID,@PORTDISCHARGE,@PLACEDELIVERYID,@PLACEDELIVERY\r\n                           ,@DESTINATIONID,@DESTINATION,@SERVICE,@MARKS,@DESCRIPTION,@PKGS,@KINDPKGS,@KGS,@CBM,@CARGOID,@DCLASS\r\n                           ,@DUNNO,@REEFERF,@TEMPID,@TEMPSET,@TEMPMAX,@TEMPMIN,@SHIPIMO,@CARRIERID,@ORDERNO\r\n                           ,@FILEROLE,@PACKINGTYPE,@TRANSTYPE,@FILETYPE,@ISLASTHBL,@BLFRT,@ISSUEPLACE,@YARD,@CARRIER,@ETA\r\n                           ,@AGENTID,@CORPID) ");
                    // A new GUID string becomes the header key. It is reused as MFNO on every
                    // container and container-detail row and returned in result.Data, so callers
                    // and the child rows all point at this header.
                    string MFNO = Guid.NewGuid().ToString();
                    dbCmder.Parameters.Clear();
                    db.AddInParameter(dbCmder, "@MFNO", DbType.String, MFNO);
                    db.AddInParameter(dbCmder, "@BSNO", DbType.String, bill.BSNO);
                    db.AddInParameter(dbCmder, "@MASTERNO", DbType.String, bill.MASTERNO);
                    // EDITYPE, FILETYPE, EDISTATUS, FILEROLE, TRANSTYPE and the party country
                    // codes are fixed literals. They do not depend on the bill.
                    db.AddInParameter(dbCmder, "@EDITYPE", DbType.String, "CN");
                    db.AddInParameter(dbCmder, "@FILETYPE", DbType.String, "House");
                    db.AddInParameter(dbCmder, "@EDISTATUS", DbType.String, "未发送");
                    db.AddInParameter(dbCmder, "@INPUTBY", DbType.String, usercode);
                    // The insert time comes from the local clock of the machine running this code.
                    db.AddInParameter(dbCmder, "@INPUTDATE", DbType.DateTime, DateTime.Now);
                    db.AddInParameter(dbCmder, "@CUSTNO", DbType.String, bill.CUSTNO);
                    db.AddInParameter(dbCmder, "@MBLNO", DbType.String, bill.MBLNO);
                    db.AddInParameter(dbCmder, "@HBLNO", DbType.String, bill.HBLNO);
                    db.AddInParameter(dbCmder, "@YARD", DbType.String, bill.YARD);
                    db.AddInParameter(dbCmder, "@CARRIER", DbType.String, bill.CARRIER);
                    // account holds the shipper's free-text block. It is first normalised so that
                    // each line becomes one element of npArr; the TEL search further down reuses
                    // the same normalised text.
                    string account = bill.SHIPPER;
                    // Each newline becomes a backslash, which Split then uses as the line
                    // separator. A backslash already in the text also splits there.
                    account = account.Replace("\n", "\\");
                    // The carriage return of a CRLF pair becomes a space. Elements therefore keep
                    // a trailing space: "ACME\r\nROAD" becomes "ACME \ROAD", which splits into
                    // "ACME " and "ROAD".
                    account = account.Replace("\r", " ");
                    // Split always returns at least one element: an empty string yields one empty
                    // element. So npArr[0] is always present, and the check for at least one
                    // element always passes.
                    string[] npArr = account.Split('\\');
                    // Looks up structured shipper data by SHIPPERID. Each field below is compared
                    // with "". A non-empty looked-up value wins, otherwise the matching text line
                    // is used. A null return would throw on the first member access and be handled
                    // by the catch.
                    OpSeaeEdiShipper sshipper = GetEdiShipper(bill.SHIPPERID);
                    // Name, ADDR1, ADDR2 and ADDR3 each fall back to npArr[0] through npArr[3] in
                    // turn. With three text lines and no looked-up data, ADDR3 gets "".
                    if (sshipper.SHIPPERNAME != "")
                        db.AddInParameter(dbCmder, "@SHIPPERNAME", DbType.String, sshipper.SHIPPERNAME);
                    else if (npArr.Length >= 1)
                    {
                        db.AddInParameter(dbCmder, "@SHIPPERNAME", DbType.String, npArr[0]);
                    }
                    else
                    {
                        db.AddInParameter(dbCmder, "@SHIPPERNAME", DbType.String, "");
                    }
                    // The fallback for each address line is chosen on its own. A looked-up ADDR1
                    // can therefore sit next to an ADDR2 taken from the text.
                    if (sshipper.ADDR1 != "")
                        db.AddInParameter(dbCmder, "@SHIPPERADDR1", DbType.String, sshipper.ADDR1);
                    else if (npArr.Length >= 2)
                    {
                        db.AddInParameter(dbCmder, "@SHIPPERADDR1", DbType.String, npArr[1]);
                    }
                    else
                    {
                        db.AddInParameter(dbCmder, "@SHIPPERADDR1", DbType.String, "");
                    }
                    if (sshipper.ADDR2 != "")
                        db.AddInParameter(dbCmder, "@SHIPPERADDR2", DbType.String, sshipper.ADDR2);
                    else if (npArr.Length >= 3)
                    {
                        db.AddInParameter(dbCmder, "@SHIPPERADDR2", DbType.String, npArr[2]);
                    }
                    else
                    {
                        db.AddInParameter(dbCmder, "@SHIPPERADDR2", DbType.String, "");
                    }
                    if (sshipper.ADDR3 != "")
                        db.AddInParameter(dbCmder, "@SHIPPERADDR3", DbType.String, sshipper.ADDR3);
                    else if (npArr.Length >= 4)
                    {
                        db.AddInParameter(dbCmder, "@SHIPPERADDR3", DbType.String, npArr[3]);
                    }
                    else
                    {
                        db.AddInParameter(dbCmder, "@SHIPPERADDR3", DbType.String, "");
                    }
                    // City, province, postcode and contact come only from the lookup. They have no
                    // text fallback.
                    db.AddInParameter(dbCmder, "@SHIPPERCITY", DbType.String, sshipper.CITY);
                    db.AddInParameter(dbCmder, "@SHIPPERPROVINCE", DbType.String, sshipper.PROVINCE);
                    db.AddInParameter(dbCmder, "@SHIPPERPOSTCODE", DbType.String, sshipper.POSTCODE);
                    db.AddInParameter(dbCmder, "@SHIPPERCOUNTRY", DbType.String, "CN");
                    db.AddInParameter(dbCmder, "@SHIPPERATTN", DbType.String, sshipper.ATTN);
                    // The phone number falls back to whatever text follows "TEL" in the normalised
                    // block. The test is > 0, so "TEL" at the very start of the block is not used
                    // and gives "".
                    if (sshipper.TEL != "")
                        db.AddInParameter(dbCmder, "@SHIPPERTEL", DbType.String, sshipper.TEL);
                    else if (account.IndexOf("TEL") > 0)
                    {
                        // Skips the three letters "TEL" plus one separator character. For
                        // "ACME\TEL:0123456789" (length 19, "TEL" at 5) len is 19 - 5 - 4 = 10,
                        // and the substring from 9 is "0123456789".
                        int len = account.Length - account.IndexOf("TEL") - 4;
                        // Caps the extracted phone text at 23 characters. Anything after that,
                        // including later address text, is dropped.
                        if (len > 23) len = 23;
                        // When "TEL" is among the last four characters, len is zero or negative
                        // and the phone is "", so Substring never gets a negative length.
                        string Attn = len > 0 ? account.Substring(account.IndexOf("TEL") + 4, len) : "";
                        db.AddInParameter(dbCmder, "@SHIPPERTEL", DbType.String, Attn);
                    }
                    else
                    {
                        db.AddInParameter(dbCmder, "@SHIPPERTEL", DbType.String, "");
                    }

                    // The consignee goes through the same normalise, split and lookup steps as the
                    // shipper. npArr and account are overwritten here, so the shipper values must
                    // already be bound above.
                    account = bill.CONSIGNEE;
                    account = account.Replace("\n", "\\");
                    account = account.Replace("\r", " ");
                    npArr = account.Split('\\');
                    // Reuses the sshipper variable for the consignee lookup. Its fields now
                    // describe the consignee, not the shipper.
                    sshipper = GetEdiShipper(bill.CONSIGNEEID);
                    if (sshipper.SHIPPERNAME != "")
                        db.AddInParameter(dbCmder, "@CONSIGNEENAME", DbType.String, sshipper.SHIPPERNAME);
                    else if (npArr.Length >= 1)
                    {
                        db.AddInParameter(dbCmder, "@CONSIGNEENAME", DbType.String, npArr[0]);
                    }
                    else
                    {
                        db.AddInParameter(dbCmder, "@CONSIGNEENAME", DbType.String, "");
                    }
                    if (sshipper.ADDR1 != "")
                        db.AddInParameter(dbCmder, "@CONSIGNEEADDR1", DbType.String, sshipper.ADDR1);
                    else if (npArr.Length >= 2)
                    {
                        db.AddInParameter(dbCmder, "@CONSIGNEEADDR1", DbType.String, npArr[1]);
                    }
                    else
                    {
                        db.AddInParameter(dbCmder, "@CONSIGNEEADDR1", DbType.String, "");
                    }
                    if (sshipper.ADDR2 != "")
                        db.AddInParameter(dbCmder, "@CONSIGNEEADDR2", DbType.String, sshipper.ADDR2);
                    else if (npArr.Length >= 3)
                    {
                        db.AddInParameter(dbCmder, "@CONSIGNEEADDR2", DbType.String, npArr[2]);
                    }
                    else
                    {
                        db.AddInParameter(dbCmder, "@CONSIGNEEADDR2", DbType.String, "");
                    }
                    if (sshipper.ADDR3 != "")
                        db.AddInParameter(dbCmder, "@CONSIGNEEADDR3", DbType.String, sshipper.ADDR3);
                    else if (npArr.Length >= 4)
                    {
                        db.AddInParameter(dbCmder, "@CONSIGNEEADDR3", DbType.String, npArr[3]);
                    }
                    else
                    {
                        db.AddInParameter(dbCmder, "@CONSIGNEEADDR3", DbType.String, "");
                    }
                    db.AddInParameter(dbCmder, "@CONSIGNEECITY", DbType.String, sshipper.CITY);
                    db.AddInParameter(dbCmder, "@CONSIGNEEPROVINCE", DbType.String, sshipper.PROVINCE);
                    db.AddInParameter(dbCmder, "@CONSIGNEEPOSTCODE", DbType.String, sshipper.POSTCODE);
                    // The consignee country is fixed to "JP", whatever the bill says; the notify
                    // party below does the same.
                    db.AddInParameter(dbCmder, "@CONSIGNEECOUNTRY", DbType.String, "JP");
                    db.AddInParameter(dbCmder, "@CONSIGNEEATTN", DbType.String, sshipper.ATTN);
                    // Same TEL rule as the shipper: after "TEL" plus one character, at most 23
                    // characters, and "TEL" at position 0 is ignored.
                    if (sshipper.TEL != "")
                        db.AddInParameter(dbCmder, "@CONSIGNEETEL", DbType.String, sshipper.TEL);
                    else if (account.IndexOf("TEL") > 0)
                    {
                        int len = account.Length - account.IndexOf("TEL") - 4;
                        if (len > 23) len = 23;
                        string Attn = len > 0 ? account.Substring(account.IndexOf("TEL") + 4, len) : "";
                        db.AddInParameter(dbCmder, "@CONSIGNEETEL", DbType.String, Attn);
                    }
                    else
                    {
                        db.AddInParameter(dbCmder, "@CONSIGNEETEL", DbType.String, "");
                    }

                    // The notify party is the third pass of the same procedure: normalise the text
                    // block, split it into lines, then prefer looked-up values.
                    account = bill.NOTIFYPARTY;
                    account = account.Replace("\n", "\\");
                    account = account.Replace("\r", " ");
                    npArr = account.Split('\\');
                    // The third lookup replaces sshipper again, this time with notify-party data.
                    sshipper = GetEdiShipper(bill.NOTIFYPARTYID);
                    if (sshipper.SHIPPERNAME != "")
                        db.AddInParameter(dbCmder, "@NOTIFYPARTYNAME", DbType.String, sshipper.SHIPPERNAME);
                    else if (npArr.Length >= 1)
                    {
                        db.AddInParameter(dbCmder, "@NOTIFYPARTYNAME", DbType.String, npArr[0]);
                    }
                    else
                    {
                        db.AddInParameter(dbCmder, "@NOTIFYPARTYNAME", DbType.String, "");
                    }
                    if (sshipper.ADDR1 != "")
                        db.AddInParameter(dbCmder, "@NOTIFYPARTYADDR1", DbType.String, sshipper.ADDR1);
                    else if (npArr.Length >= 2)
                    {
                        db.AddInParameter(dbCmder, "@NOTIFYPARTYADDR1", DbType.String, npArr[1]);
                    }
                    else
                    {
                        db.AddInParameter(dbCmder, "@NOTIFYPARTYADDR1", DbType.String, "");
                    }
                    if (sshipper.ADDR2 != "")
                        db.AddInParameter(dbCmder, "@NOTIFYPARTYADDR2", DbType.String, sshipper.ADDR2);
                    else if (npArr.Length >= 3)
                    {
                        db.AddInParameter(dbCmder, "@NOTIFYPARTYADDR2", DbType.String, npArr[2]);
                    }
                    else
                    {
                        db.AddInParameter(dbCmder, "@NOTIFYPARTYADDR2", DbType.String, "");
                    }
                    if (sshipper.ADDR3 != "")
                        db.AddInParameter(dbCmder, "@NOTIFYPARTYADDR3", DbType.String, sshipper.ADDR3);
                    else if (npArr.Length >= 4)
                    {
                        db.AddInParameter(dbCmder, "@NOTIFYPARTYADDR3", DbType.String, npArr[3]);
                    }
                    else
                    {
                        db.AddInParameter(dbCmder, "@NOTIFYPARTYADDR3", DbType.String, "");
                    }
                    db.AddInParameter(dbCmder, "@NOTIFYPARTYCITY", DbType.String, sshipper.CITY);
                    db.AddInParameter(dbCmder, "@NOTIFYPARTYPROVINCE", DbType.String, sshipper.PROVINCE);
                    db.AddInParameter(dbCmder, "@NOTIFYPARTYPOSTCODE", DbType.String, sshipper.POSTCODE);
                    db.AddInParameter(dbCmder, "@NOTIFYPARTYCOUNTRY", DbType.String, "JP");
                    db.AddInParameter(dbCmder, "@NOTIFYPARTYATTN", DbType.String, sshipper.ATTN);
                    // The notify phone falls back to the notify text block, which is in account at
                    // this point.
                    if (sshipper.TEL != "")
                        db.AddInParameter(dbCmder, "@NOTIFYPARTYTEL", DbType.String, sshipper.TEL);
                    else if (account.IndexOf("TEL") > 0)
                    {
                        int len = account.Length - account.IndexOf("TEL") - 4;
                        if (len > 23) len = 23;
                        string Attn = len > 0 ? account.Substring(account.IndexOf("TEL") + 4, len) : "";
                        db.AddInParameter(dbCmder, "@NOTIFYPARTYTEL", DbType.String, Attn);
                    }
                    else
                    {
                        db.AddInParameter(dbCmder, "@NOTIFYPARTYTEL", DbType.String, "");
                    }
                    // Unlike the split fields above, the raw party blocks are stored unchanged,
                    // still with their original line breaks.
                    db.AddInParameter(dbCmder, "@SHIPPER", DbType.String, bill.SHIPPER);
                    db.AddInParameter(dbCmder, "@CONSIGNEE", DbType.String, bill.CONSIGNEE);
                    db.AddInParameter(dbCmder, "@NOTIFYPARTY", DbType.String, bill.NOTIFYPARTY);
                    db.AddInParameter(dbCmder, "@VESSEL", DbType.String, bill.VESSEL);
                    db.AddInParameter(dbCmder, "@VOYNO", DbType.String, bill.VOYNO);
                    // ETD and ETA are bound as strings, whatever type the bill properties have.
                    db.AddInParameter(dbCmder, "@ETD", DbType.String, bill.ETD);
                    db.AddInParameter(dbCmder, "@ETA", DbType.String, bill.ETA);
                    db.AddInParameter(dbCmder, "@PORTLOADID", DbType.String, bill.PORTLOADID);
                    db.AddInParameter(dbCmder, "@PORTLOAD", DbType.String, bill.PORTLOAD);
                    db.AddInParameter(dbCmder, "@PORTDISCHARGEID", DbType.String, bill.PORTDISCHARGEID);
                    db.AddInParameter(dbCmder, "@PORTDISCHARGE", DbType.String, bill.PORTDISCHARGE);
                    db.AddInParameter(dbCmder, "@DESTINATIONID", DbType.String, bill.DESTINATIONID);
                    db.AddInParameter(dbCmder, "@DESTINATION", DbType.String, bill.DESTINATION);
                    db.AddInParameter(dbCmder, "@PLACEDELIVERYID", DbType.String, bill.PLACEDELIVERYID);
                    db.AddInParameter(dbCmder, "@PLACEDELIVERY", DbType.String, bill.PLACEDELIVERY);
                    db.AddInParameter(dbCmder, "@SERVICE", DbType.String, bill.SERVICE);
                    db.AddInParameter(dbCmder, "@MARKS", DbType.String, bill.MARKS);
                    db.AddInParameter(dbCmder, "@DESCRIPTION", DbType.String, bill.DESCRIPTION);
                    // PKGS is bound as Int32 and KGS/CBM as Decimal. The bill values must convert
                    // to those types when the command runs.
                    db.AddInParameter(dbCmder, "@PKGS", DbType.Int32, bill.PKGS);
                    db.AddInParameter(dbCmder, "@KINDPKGS", DbType.String, bill.KINDPKGS);
                    db.AddInParameter(dbCmder, "@KGS", DbType.Decimal, bill.KGS);
                    db.AddInParameter(dbCmder, "@CBM", DbType.Decimal, bill.CBM);
                    db.AddInParameter(dbCmder, "@CARGOID", DbType.String, bill.CARGOID);
                    db.AddInParameter(dbCmder, "@DCLASS", DbType.String, bill.DCLASS);
                    db.AddInParameter(dbCmder, "@DUNNO", DbType.String, bill.DUNNO);
                    db.AddInParameter(dbCmder, "@REEFERF", DbType.String, bill.REEFERF);
                    db.AddInParameter(dbCmder, "@TEMPID", DbType.String, bill.TEMPID);
                    db.AddInParameter(dbCmder, "@TEMPSET", DbType.String, bill.TEMPSET);
                    db.AddInParameter(dbCmder, "@TEMPMAX", DbType.String, bill.TEMPMAX);
                    db.AddInParameter(dbCmder, "@TEMPMIN", DbType.String, bill.TEMPMIN);
                    // SHIPIMO is not taken from the bill. It is the result of looking up the
                    // vessel name.
                    db.AddInParameter(dbCmder, "@SHIPIMO", DbType.String, GetVesselEdi(bill.VESSEL));
                    db.AddInParameter(dbCmder, "@ORDERNO", DbType.String, bill.ORDERNO);
                    db.AddInParameter(dbCmder, "@FILEROLE", DbType.String, "9");
                    // Exactly two BLTYPE values give one packing type and ISLASTHBL false. Every
                    // other value, including null, takes the else branch.
                    if (bill.BLTYPE == "拼箱分票" || bill.BLTYPE == "拼箱单票")
                    {
                        db.AddInParameter(dbCmder, "@PACKINGTYPE", DbType.String, "拼箱");
                        db.AddInParameter(dbCmder, "@ISLASTHBL", DbType.Boolean, false);
                    }
                    else
                    {
                        // Here ISLASTHBL is true, so this house bill is stored as the last one.
                        db.AddInParameter(dbCmder, "@PACKINGTYPE", DbType.String, "整箱");
                        db.AddInParameter(dbCmder, "@ISLASTHBL", DbType.Boolean, true);
                    }

                    db.AddInParameter(dbCmder, "@TRANSTYPE", DbType.String, "PortToPort");
                    db.AddInParameter(dbCmder, "@BLFRT", DbType.String, bill.BLFRT);
                    db.AddInParameter(dbCmder, "@ISSUEPLACE", DbType.String, bill.ISSUEPLACE);
                    // When type is "2", a non-empty company carrier code is used, and the company
                    // agent code goes with it.
                    if (type == "2")
                    {
                        // With no company carrier code, the carrier comes from the bill's CARRIER
                        // lookup and AGENTID is left empty, the same as the non-"2" path.
                        if (companydef.AFRCARRIERID == "")
                        {
                            db.AddInParameter(dbCmder, "@CARRIERID", DbType.String, GetCustEdi(bill.CARRIER));
                            db.AddInParameter(dbCmder, "@AGENTID", DbType.String, "");
                        }
                        else
                        {
                            db.AddInParameter(dbCmder, "@CARRIERID", DbType.String, companydef.AFRCARRIERID);
                            db.AddInParameter(dbCmder, "@AGENTID", DbType.String, companydef.AFRAGENTID);
                        }
                    }
                    else
                    {
                        // For every type other than "2", the carrier code always comes from the
                        // lookup of bill.CARRIER and AGENTID is always "".
                        db.AddInParameter(dbCmder, "@CARRIERID", DbType.String, GetCustEdi(bill.CARRIER));
                        db.AddInParameter(dbCmder, "@AGENTID", DbType.String,"");
                    }
                    
                    // CORPID is the caller's companyid, not a value from companydef.
                    db.AddInParameter(dbCmder, "@CORPID", DbType.String, companyid);
                    // The header is inserted first. The container rows below refer to MFNO, so
                    // they must come after it within the same transaction.
                    db.ExecuteNonQuery(dbCmder, tran);

                    //箱预录
                    List<MsOpSeaeDetail> modelList = new List<MsOpSeaeDetail>();
                    // One BLTYPE value reads container lines through GetFenCtnList with an
                    // "f."-qualified filter. All other types use GetBodyList. Both filters embed
                    // BSNO with each single quote doubled.
                    if (bill.BLTYPE == "拼箱分票")
                    {
                        modelList = GetFenCtnList(" f.BSNO='" + bill.BSNO.Replace("'", "''") + "'");
                    }
                    else
                        modelList = GetBodyList(" BSNO='" + bill.BSNO.Replace("'", "''") + "'");
                    // With no container lines, only the header is stored, and the call still
                    // reports success.
                    if (modelList.Count > 0)
                    {
                        foreach (MsOpSeaeDetail model in modelList)
                        {
                            // Each container line gets its own GUID. It links the container row to
                            // its single detail row.
                            string CTNID = Guid.NewGuid().ToString();

                            // One container row is written per line. CTNOWNER is the literal
                            // 'Carrier' inside the SQL, so it has no parameter.
                            DbCommand dbCmd = db.GetSqlStringCommand("insert into op_seae_edi_ctn (CTN_ID,MFNO,CTNCODE,[SIZE],CTN,CTNNUM,TEU,CTNALL,CNTRNO,SEALNO,PKGS,KGS,CBM,KINDPKGS,MARKS,DESCRIPTION,CTNOWNER) values (@CTN_ID,@MFNO,@CTNCODE,@SIZE,@CTN,@CTNNUM,@TEU,@CTNALL,@CNTRNO,@SEALNO,@PKGS,@KGS,@CBM,@KINDPKGS,@MARKS,@DESCRIPTION,'Carrier')");
                            db.AddInParameter(dbCmd, "@CTN_ID", DbType.String, CTNID);
                            db.AddInParameter(dbCmd, "@MFNO", DbType.String, MFNO);
                            db.AddInParameter(dbCmd, "@CTNCODE", DbType.String, model.CTNCODE);
                            db.AddInParameter(dbCmd, "@SIZE", DbType.String, model.SIZE);
                            db.AddInParameter(dbCmd, "@CTN", DbType.String, model.CTN);
                            db.AddInParameter(dbCmd, "@CTNNUM", DbType.Int32, model.CTNNUM);
                            db.AddInParameter(dbCmd, "@TEU", DbType.Decimal, model.TEU);
                            db.AddInParameter(dbCmd, "@CTNALL", DbType.String, model.CTNALL);
                            db.AddInParameter(dbCmd, "@CNTRNO", DbType.String, model.CNTRNO);
                            db.AddInParameter(dbCmd, "@SEALNO", DbType.String, model.SEALNO);
                            db.AddInParameter(dbCmd, "@PKGS", DbType.Int32, model.PKGS);
                            db.AddInParameter(dbCmd, "@KGS", DbType.Decimal, model.KGS);
                            db.AddInParameter(dbCmd, "@CBM", DbType.Decimal, model.CBM);
                            db.AddInParameter(dbCmd, "@KINDPKGS", DbType.String, model.KINDPKGS);
                            // Marks and description are copied from the bill header onto every
                            // container row, not from the container line.
                            db.AddInParameter(dbCmd, "@MARKS", DbType.String, bill.MARKS);
                            db.AddInParameter(dbCmd, "@DESCRIPTION", DbType.String, bill.DESCRIPTION);
                            db.ExecuteNonQuery(dbCmd, tran);
                            // Each container row gets exactly one detail row with the same counts
                            // and weights. Its GID comes from the database's newid(), not from a
                            // .NET GUID.
                            DbCommand dbCmd1 = db.GetSqlStringCommand("insert into op_seae_edi_ctndetail (GID,MFNO,CTN_ID,PKGS,KGS,CBM,KINDPKGS) values (newid(),@MFNO,@CTN_ID,@PKGS,@KGS,@CBM,@KINDPKGS)");
                            db.AddInParameter(dbCmd1, "@MFNO", DbType.String, MFNO);
                            db.AddInParameter(dbCmd1, "@CTN_ID", DbType.String, CTNID);
                            db.AddInParameter(dbCmd1, "@PKGS", DbType.Int32, model.PKGS);
                            db.AddInParameter(dbCmd1, "@KGS", DbType.Decimal, model.KGS);
                            db.AddInParameter(dbCmd1, "@CBM", DbType.Decimal, model.CBM);
                            db.AddInParameter(dbCmd1, "@KINDPKGS", DbType.String, model.KINDPKGS);
                            db.ExecuteNonQuery(dbCmd1, tran);
                        }
                    }
                    // A fresh result object replaces the one from the top. The catch then updates
                    // this new object, so a failure at Commit returns Success false with Data
                    // still set to MFNO.
                    result = new DBResult();
                    result.Success = true;
                    result.Data = MFNO;
                    result.Message = "生成成功";
                    // Commit comes only after every insert has run. Until it does, none of the
                    // rows from this call are committed.
                    tran.Commit();
                }
                catch (Exception)
                {
                    // Every exception in the try, including failed lookups, null party text and
                    // insert errors, ends here. All inserts from this call are undone.
                    tran.Rollback();
                    result.Success = false;
                    // The original exception is not passed on; the caller only gets this fixed
                    // message.
                    result.Message = "生成错误，请重试或联系系统管理员";
                    return result;
                }

                // Reached only after a successful Commit. Success is true, Data holds the new
                // MFNO, and the using block closes the connection.
                return result;
            }
        }
    }
}
