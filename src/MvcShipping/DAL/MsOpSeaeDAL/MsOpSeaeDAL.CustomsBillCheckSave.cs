/*
 * Checks a sea-export booking and its house bills before customs manifest data is built, then
 * writes that data for one house bill. IsCreateCustombill runs required-field checks and quantity
 * reconciliations. It stops at the first failure and returns that message, and an empty string
 * means every check passed. CreateCustombilldb, for a single bill, inserts one op_seae_edi header
 * row under a new GUID. Then, for each container row loaded for the bill, it inserts one
 * op_seae_edi_ctn row and one op_seae_edi_ctndetail row, all in one transaction. Both methods load
 * container rows through GetBodyList with a BSNO filter built from the bill's AS_ID and quoted by
 * EscapeSqlLiteral.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using HcUtility.Comm;
using CalbeRo.MvcShipping.Models.MsOpSeae;
using CalbeRo.MvcShipping.Models.MsOpSeaeEdi;
using CalbeRo.MvcShipping.Models.CompanyDef;
using CalbeRo.MvcShipping.Models.MsOpSeaeBill;

namespace CalbeRo.MvcShipping.DAL.MsOpSeaeDAL
{
    public partial class MsOpSeaeDAL
    {
        /// <summary>
        /// Doubles every single quote so the value can sit between single quotes in a SQL filter
        /// string. The result has no surrounding quotes, so callers add them, as the BSNO filters
        /// below do.
        /// </summary>
        private static string EscapeSqlLiteral(object value)
        {
            return Convert.ToString(value).Replace("'", "''");
        }

        /// <summary>
        /// Validates booking bs against its house bills in headData and returns the first error
        /// message found, or an empty string when every check passes.
        /// </summary>
        public static string IsCreateCustombill(MsOpSeae bs, List<MsOpSeaeBill> headData, string type)
        {
            // Each check appends to res and returns at once, so at most one message is ever
            // returned. Messages begin with a pipe or an HTML line break.
            string res="";
            // Sums of pieces, weight and volume over the house bills, later compared with the
            // booking totals.
            int dPKGS = 0;
            decimal dKGS = 0;
            decimal dCBM = 0;

            // Sums of the same quantities over every container row of every bill, also compared
            // with the booking totals.
            int dCntrPKGS = 0;
            decimal dCntrKGS = 0;
            decimal dCntrCBM = 0;

            // Booking-level required fields are checked first, in the order yard, master bill
            // number, carrier, goods description. A null and an empty string are both rejected.
            if (bs.YARD == null || bs.YARD == "")
            {
                res = res + "|委托信息场站不能为空";
                return res;
            }

            if (bs.MBLNO == null || bs.MBLNO == "")
            {
                res = res + "|委托信息主提单号不能为空";
                return res;
            }

            if (bs.CARRIER == null || bs.CARRIER == "")
            {
                res = res + "|委托信息船公司不能为空";
                return res;
            }
            if (bs.DESCRIPTION == null || bs.DESCRIPTION == "")
            {
                res = res + "|委托信息货物描述不能为空";
                return res;
            }

            // An empty headData skips the loop and leaves all six sums at zero, so the later
            // checks pass only if the booking's pieces, weight and volume are all zero.
            foreach (MsOpSeaeBill item in headData)
            {
                // The house bill number is checked before that bill's quantities are added or its
                // containers loaded.
                if (item.HBLNO == null || item.HBLNO == "")
                {
                    res = res + "|分票分提单号不能为空";
                    return res;
                }

                dPKGS = dPKGS + item.PKGS;
                dKGS = dKGS + item.KGS;
                dCBM = dCBM + item.CBM;

                // Containers are loaded per bill by matching BSNO against the bill's AS_ID. A bill
                // with no container rows stops validation with a message naming its house bill
                // number.
                List<MsOpSeaeDetail> bodyData = GetBodyList("BSNO='" + EscapeSqlLiteral(item.AS_ID) + "'");
                if (bodyData.Count == 0)
                {
                    res = res + "<br />" + "提单号：" + item.HBLNO + "集装箱分箱明细不能为空";
                    return res;
                }
                foreach (MsOpSeaeDetail ctnitem in bodyData)
                {
                    // A container row without a container number fails validation; this message is
                    // built with the bill's MBLNO.
                    if (ctnitem.CNTRNO == null || ctnitem.CNTRNO == "")
                    {
                        res = res + "<br />" + "提单号：" + item.MBLNO + "箱号不能为空";
                        return res;
                    }

                    dCntrPKGS = dCntrPKGS + ctnitem.PKGS;
                    dCntrKGS = dCntrKGS + ctnitem.KGS;
                    dCntrCBM = dCntrCBM + ctnitem.CBM;
                }
            }

            // Header sums are checked before container sums, in the order pieces, weight, volume.
            // Example: booking PKGS 100 with bills of 60 and 40 passes here, but if their
            // containers hold 50 and 45, the total of 95 fails at the container pieces check
            // below.
            if (dPKGS != bs.PKGS)
            {
                res = res + "|" + "总件数不等于分单件数之和";
                return res;
            }
            if (dKGS != bs.KGS)
            {
                res = res + "|" + "总重量不等于分单重量之和";
                return res;
            }
            // Weight and volume are compared as decimals with exact equality, so no rounding
            // tolerance applies.
            if (dCBM != bs.CBM)
            {
                res = res + "|" + "总尺码不等于分单尺码之和";
                return res;
            }

            // Container totals are compared with the booking totals, not with each bill's own
            // figures. Containers can therefore be spread unevenly across bills as long as the
            // grand totals match.
            if (dCntrPKGS != bs.PKGS)
            {
                res = res + "|" + "装箱总件数不等于主票件数";
                return res;
            }
            if (dCntrKGS != bs.KGS)
            {
                res = res + "|" + "装箱总重量不等于主票重量";
                return res;
            }
            if (dCntrCBM != bs.CBM)
            {
                res = res + "|" +  "装箱总尺码不等于主票尺码";
                return res;
            }
            return res;
        }

        /// <summary>
        /// Writes the customs manifest rows for one house bill of booking bs. Returns a DBResult
        /// whose Data is the new MFNO on success.
        /// </summary>
        public static DBResult CreateCustombilldb(MsOpSeae bs, MsOpSeaeBill bill, CompanyDef companydef, string usercode, string companyid)
        {
            DBResult result = new DBResult();
            // Uses the default database configured for Enterprise Library. Every insert below runs
            // on this connection inside tran, so either all rows for the bill are stored or none
            // are.
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction tran = conn.BeginTransaction();
                try
                {
                    /*插入主表*/
                    DbCommand headCmd = db.GetSqlStringCommand(@"INSERT INTO op_seae_edi([MFNO],[BSNO],[MASTERNO],[EDITYPE],[EDISTATUS],[INPUTBY],[INPUTDATE],[CUSTNO],[MBLNO],[HBLNO]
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

                    // MFNO is a fresh GUID string that keys the header row and links each
                    // container and container-detail row to it.
                    string MFNO = Guid.NewGuid().ToString();
                    headCmd.Parameters.Clear();
                    // Parameters are bound by name, so the order of these calls does not have to
                    // follow the column list; for example, @FILETYPE is added early here although
                    // its column comes late.
                    db.AddInParameter(headCmd, "@MFNO", DbType.String, MFNO);
                    db.AddInParameter(headCmd, "@BSNO", DbType.String, bs.BSNO);
                    db.AddInParameter(headCmd, "@MASTERNO", DbType.String, bs.MASTERNO);
                    // Fixed values mark the row as a house-level file with status 未发送, meaning not
                    // yet sent.
                    db.AddInParameter(headCmd, "@EDITYPE", DbType.String, "CN");
                    db.AddInParameter(headCmd, "@FILETYPE", DbType.String, "House");
                    db.AddInParameter(headCmd, "@EDISTATUS", DbType.String, "未发送");
                    db.AddInParameter(headCmd, "@INPUTBY", DbType.String, usercode);
                    db.AddInParameter(headCmd, "@INPUTDATE", DbType.DateTime, DateTime.Now);
                    db.AddInParameter(headCmd, "@CUSTNO", DbType.String, bs.CUSTNO);
                    // Bill numbers come from the house bill, while yard and carrier come from the
                    // booking.
                    db.AddInParameter(headCmd, "@MBLNO", DbType.String, bill.MBLNO);
                    db.AddInParameter(headCmd, "@HBLNO", DbType.String, bill.HBLNO);
                    db.AddInParameter(headCmd, "@YARD", DbType.String, bs.YARD);
                    db.AddInParameter(headCmd, "@CARRIER", DbType.String, bs.CARRIER);

                    // The shipper text is turned into lines: line feeds become backslashes,
                    // carriage returns become spaces, and the text is split on backslash. A
                    // backslash already in the text therefore also starts a new element. Split
                    // always yields at least one element, even for an empty string.
                    string BSHIPPER = bill.SHIPPER;
                    BSHIPPER = BSHIPPER.Replace("\n", "\\");
                    BSHIPPER = BSHIPPER.Replace("\r", " ");
                    string[] shipperdata = BSHIPPER.Split('\\');
                    // Party details from GetEdiShipper, looked up by the party id, take
                    // precedence. Name and each of the three address lines fall back to the
                    // matching line of the free text, then to an empty value.
                    OpSeaeEdiShipper ediShipper = GetEdiShipper(bill.SHIPPERID);
                    if (ediShipper.SHIPPERNAME != "")
                        db.AddInParameter(headCmd, "@SHIPPERNAME", DbType.String, ediShipper.SHIPPERNAME);
                    else if (shipperdata.Length > 0)
                    {
                        db.AddInParameter(headCmd, "@SHIPPERNAME", DbType.String, shipperdata[0]);
                    }
                    else
                    {
                        db.AddInParameter(headCmd, "@SHIPPERNAME", DbType.String, "");
                    }

                    // Example: with no stored ADDR1 and shipper text 'ACME CO\nNO.1 ROAD', ADDR1
                    // becomes 'NO.1 ROAD'. With single-line text, the last branch is taken.
                    if (ediShipper.ADDR1 != "")
                        db.AddInParameter(headCmd, "@SHIPPERADDR1", DbType.String, ediShipper.ADDR1);
                    else if (shipperdata.Length >= 2)
                    {
                        db.AddInParameter(headCmd, "@SHIPPERADDR1", DbType.String, shipperdata[1]);
                    }
                    else
                    {
                        db.AddInParameter(headCmd, "@SHIPPERADDR1", DbType.String, ediShipper.ADDR1);
                    }

                    if (ediShipper.ADDR2 != "")
                        db.AddInParameter(headCmd, "@SHIPPERADDR2", DbType.String, ediShipper.ADDR2);
                    else if (shipperdata.Length >= 3)
                    {
                        db.AddInParameter(headCmd, "@SHIPPERADDR2", DbType.String, shipperdata[2]);
                    }
                    else
                    {
                        db.AddInParameter(headCmd, "@SHIPPERADDR2", DbType.String, "");
                    }

                    if (ediShipper.ADDR3 != "")
                        db.AddInParameter(headCmd, "@SHIPPERADDR3", DbType.String, ediShipper.ADDR3);
                    else if (shipperdata.Length >= 4)
                    {
                        db.AddInParameter(headCmd, "@SHIPPERADDR3", DbType.String, shipperdata[3]);
                    }
                    else
                    {
                        db.AddInParameter(headCmd, "@SHIPPERADDR3", DbType.String, "");
                    }
                    // City, province, postcode and contact come only from the looked-up record,
                    // and the country is fixed to CN for the shipper.
                    db.AddInParameter(headCmd, "@SHIPPERCITY", DbType.String, ediShipper.CITY);
                    db.AddInParameter(headCmd, "@SHIPPERPROVINCE", DbType.String, ediShipper.PROVINCE);
                    db.AddInParameter(headCmd, "@SHIPPERPOSTCODE", DbType.String, ediShipper.POSTCODE);
                    db.AddInParameter(headCmd, "@SHIPPERCOUNTRY", DbType.String, "CN");
                    db.AddInParameter(headCmd, "@SHIPPERATTN", DbType.String, ediShipper.ATTN);

                    // Without a stored phone, the number is cut from the shipper text after the
                    // first TEL. The test needs TEL past index 0, so TEL at the very start of the
                    // text gives an empty phone.
                    if (ediShipper.TEL != "")
                        db.AddInParameter(headCmd, "@SHIPPERTEL", DbType.String, ediShipper.TEL);
                    else if (BSHIPPER.IndexOf("TEL") > 0)
                    {
                        // tellen counts the characters after TEL plus one separator. Example:
                        // 'ACME TEL:12345' has length 14 and TEL at index 5, so tellen is 14 - 5 -
                        // 4 = 5 and the phone is '12345'. The slice runs to the end of the text,
                        // capped at 23 characters, and can take in later lines joined by
                        // backslashes.
                        int tellen = (BSHIPPER.Length - BSHIPPER.IndexOf("TEL") - 4);
                        // If no number follows "TEL", the phone is empty.
                        if (tellen > 23)
                            tellen = 23;
                        // When TEL ends the text, tellen is zero or negative, so no Substring is
                        // attempted.
                        string tel = tellen > 0 ? BSHIPPER.Substring(BSHIPPER.IndexOf("TEL") + 4, tellen) : "";
                        db.AddInParameter(headCmd, "@SHIPPERTEL", DbType.String, tel);
                    }
                    else
                    {
                        db.AddInParameter(headCmd, "@SHIPPERTEL", DbType.String, "");
                    }

                    // The consignee follows the same rules as the shipper and reuses the same
                    // variables. BSHIPPER now holds the consignee text for the TEL search below.
                    BSHIPPER = bill.CONSIGNEE;
                    BSHIPPER = BSHIPPER.Replace("\n", "\\");
                    BSHIPPER = BSHIPPER.Replace("\r", " ");
                    shipperdata = BSHIPPER.Split('\\');
                    ediShipper = GetEdiShipper(bill.CONSIGNEEID);
                    if (ediShipper.SHIPPERNAME != "")
                        db.AddInParameter(headCmd, "@CONSIGNEENAME", DbType.String, ediShipper.SHIPPERNAME);
                    else if (shipperdata.Length > 0)
                    {
                        db.AddInParameter(headCmd, "@CONSIGNEENAME", DbType.String, shipperdata[0]);
                    }
                    else
                    {
                        db.AddInParameter(headCmd, "@CONSIGNEENAME", DbType.String, "");
                    }

                    if (ediShipper.ADDR1 != "")
                        db.AddInParameter(headCmd, "@CONSIGNEEADDR1", DbType.String, ediShipper.ADDR1);
                    else if (shipperdata.Length >= 2)
                    {
                        db.AddInParameter(headCmd, "@CONSIGNEEADDR1", DbType.String, shipperdata[1]);
                    }
                    else
                    {
                        db.AddInParameter(headCmd, "@CONSIGNEEADDR1", DbType.String, ediShipper.ADDR1);
                    }

                    if (ediShipper.ADDR2 != "")
                        db.AddInParameter(headCmd, "@CONSIGNEEADDR2", DbType.String, ediShipper.ADDR2);
                    else if (shipperdata.Length >= 3)
                    {
                        db.AddInParameter(headCmd, "@CONSIGNEEADDR2", DbType.String, shipperdata[2]);
                    }
                    else
                    {
                        db.AddInParameter(headCmd, "@CONSIGNEEADDR2", DbType.String, "");
                    }

                    if (ediShipper.ADDR3 != "")
                        db.AddInParameter(headCmd, "@CONSIGNEEADDR3", DbType.String, ediShipper.ADDR3);
                    else if (shipperdata.Length >= 4)
                    {
                        db.AddInParameter(headCmd, "@CONSIGNEEADDR3", DbType.String, shipperdata[3]);
                    }
                    else
                    {
                        db.AddInParameter(headCmd, "@CONSIGNEEADDR3", DbType.String, "");
                    }
                    db.AddInParameter(headCmd, "@CONSIGNEECITY", DbType.String, ediShipper.CITY);
                    db.AddInParameter(headCmd, "@CONSIGNEEPROVINCE", DbType.String, ediShipper.PROVINCE);
                    db.AddInParameter(headCmd, "@CONSIGNEEPOSTCODE", DbType.String, ediShipper.POSTCODE);
                    // Consignee and notify-party countries are fixed to JP, unlike the shipper's
                    // CN.
                    db.AddInParameter(headCmd, "@CONSIGNEECOUNTRY", DbType.String, "JP");
                    db.AddInParameter(headCmd, "@CONSIGNEEATTN", DbType.String, ediShipper.ATTN);

                    // The consignee phone is cut from the consignee text now in BSHIPPER, with the
                    // same offset and 23-character cap.
                    if (ediShipper.TEL != "")
                        db.AddInParameter(headCmd, "@CONSIGNEETEL", DbType.String, ediShipper.TEL);
                    else if (BSHIPPER.IndexOf("TEL") > 0)
                    {
                        int tellen = (BSHIPPER.Length - BSHIPPER.IndexOf("TEL") - 4);
                        if (tellen > 23)
                            tellen = 23;
                        string tel = tellen > 0 ? BSHIPPER.Substring(BSHIPPER.IndexOf("TEL") + 4, tellen) : "";
                        db.AddInParameter(headCmd, "@CONSIGNEETEL", DbType.String, tel);
                    }
                    else
                    {
                        db.AddInParameter(headCmd, "@CONSIGNEETEL", DbType.String, "");
                    }

                    // The notify party follows the same rules, with its own lookup by
                    // NOTIFYPARTYID and its own text in BSHIPPER.
                    BSHIPPER = bill.NOTIFYPARTY;
                    BSHIPPER = BSHIPPER.Replace("\n", "\\");
                    BSHIPPER = BSHIPPER.Replace("\r", " ");
                    shipperdata = BSHIPPER.Split('\\');
                    ediShipper = GetEdiShipper(bill.NOTIFYPARTYID);
                    if (ediShipper.SHIPPERNAME != "")
                        db.AddInParameter(headCmd, "@NOTIFYPARTYNAME", DbType.String, ediShipper.SHIPPERNAME);
                    else if (shipperdata.Length > 0)
                    {
                        db.AddInParameter(headCmd, "@NOTIFYPARTYNAME", DbType.String, shipperdata[0]);
                    }
                    else
                    {
                        db.AddInParameter(headCmd, "@NOTIFYPARTYNAME", DbType.String, "");
                    }

                    if (ediShipper.ADDR1 != "")
                        db.AddInParameter(headCmd, "@NOTIFYPARTYADDR1", DbType.String, ediShipper.ADDR1);
                    else if (shipperdata.Length >= 2)
                    {
                        db.AddInParameter(headCmd, "@NOTIFYPARTYADDR1", DbType.String, shipperdata[1]);
                    }
                    else
                    {
                        db.AddInParameter(headCmd, "@NOTIFYPARTYADDR1", DbType.String, ediShipper.ADDR1);
                    }

                    if (ediShipper.ADDR2 != "")
                        db.AddInParameter(headCmd, "@NOTIFYPARTYADDR2", DbType.String, ediShipper.ADDR2);
                    else if (shipperdata.Length >= 3)
                    {
                        db.AddInParameter(headCmd, "@NOTIFYPARTYADDR2", DbType.String, shipperdata[2]);
                    }
                    else
                    {
                        db.AddInParameter(headCmd, "@NOTIFYPARTYADDR2", DbType.String, "");
                    }

                    if (ediShipper.ADDR3 != "")
                        db.AddInParameter(headCmd, "@NOTIFYPARTYADDR3", DbType.String, ediShipper.ADDR3);
                    else if (shipperdata.Length >= 4)
                    {
                        db.AddInParameter(headCmd, "@NOTIFYPARTYADDR3", DbType.String, shipperdata[3]);
                    }
                    else
                    {
                        db.AddInParameter(headCmd, "@NOTIFYPARTYADDR3", DbType.String, "");
                    }
                    db.AddInParameter(headCmd, "@NOTIFYPARTYCITY", DbType.String, ediShipper.CITY);
                    db.AddInParameter(headCmd, "@NOTIFYPARTYPROVINCE", DbType.String, ediShipper.PROVINCE);
                    db.AddInParameter(headCmd, "@NOTIFYPARTYPOSTCODE", DbType.String, ediShipper.POSTCODE);
                    db.AddInParameter(headCmd, "@NOTIFYPARTYCOUNTRY", DbType.String, "JP");
                    db.AddInParameter(headCmd, "@NOTIFYPARTYATTN", DbType.String, ediShipper.ATTN);

                    if (ediShipper.TEL != "")
                        db.AddInParameter(headCmd, "@NOTIFYPARTYTEL", DbType.String, ediShipper.TEL);
                    else if (BSHIPPER.IndexOf("TEL") > 0)
                    {
                        int tellen = (BSHIPPER.Length - BSHIPPER.IndexOf("TEL") - 4);
                        if (tellen > 23)
                            tellen = 23;
                        string tel = tellen > 0 ? BSHIPPER.Substring(BSHIPPER.IndexOf("TEL") + 4, tellen) : "";
                        db.AddInParameter(headCmd, "@NOTIFYPARTYTEL", DbType.String, tel);
                    }
                    else
                    {
                        db.AddInParameter(headCmd, "@NOTIFYPARTYTEL", DbType.String, "");
                    }

                    // The unsplit party texts are also stored as entered, alongside the parsed
                    // name, address and phone fields.
                    db.AddInParameter(headCmd, "@SHIPPER", DbType.String, bill.SHIPPER);
                    db.AddInParameter(headCmd, "@CONSIGNEE", DbType.String, bill.CONSIGNEE);
                    db.AddInParameter(headCmd, "@NOTIFYPARTY", DbType.String, bill.NOTIFYPARTY);

                    // Vessel, voyage, dates and port routing are copied from the booking, while
                    // marks, description and quantities below come from the house bill.
                    db.AddInParameter(headCmd, "@VESSEL", DbType.String, bs.VESSEL);
                    db.AddInParameter(headCmd, "@VOYNO", DbType.String, bs.VOYNO);
                    db.AddInParameter(headCmd, "@ETD", DbType.String, bs.ETD);
                    db.AddInParameter(headCmd, "@ETA", DbType.String, bs.ETA);
                    db.AddInParameter(headCmd, "@PORTLOADID", DbType.String, bs.PORTLOADID);
                    db.AddInParameter(headCmd, "@PORTLOAD", DbType.String, bs.PORTLOAD);
                    db.AddInParameter(headCmd, "@PORTDISCHARGEID", DbType.String, bs.PORTDISCHARGEID);
                    db.AddInParameter(headCmd, "@PORTDISCHARGE", DbType.String, bs.PORTDISCHARGE);
                    db.AddInParameter(headCmd, "@DESTINATIONID", DbType.String, bs.DESTINATIONID);
                    db.AddInParameter(headCmd, "@DESTINATION", DbType.String, bs.DESTINATION);
                    db.AddInParameter(headCmd, "@PLACEDELIVERYID", DbType.String, bs.PLACEDELIVERYID);
                    db.AddInParameter(headCmd, "@PLACEDELIVERY", DbType.String, bs.PLACEDELIVERY);

                    db.AddInParameter(headCmd, "@SERVICE", DbType.String, bs.SERVICE);
                    db.AddInParameter(headCmd, "@MARKS", DbType.String, bill.MARKS);
                    db.AddInParameter(headCmd, "@DESCRIPTION", DbType.String, bill.DESCRIPTION);
                    db.AddInParameter(headCmd, "@PKGS", DbType.Int16, bill.PKGS);
                    db.AddInParameter(headCmd, "@KINDPKGS", DbType.String, bill.KINDPKGS);
                    db.AddInParameter(headCmd, "@KGS", DbType.Decimal, bill.KGS);
                    db.AddInParameter(headCmd, "@CBM", DbType.Decimal, bill.CBM);
                    db.AddInParameter(headCmd, "@CARGOID", DbType.String, bs.CARGOID);
                    db.AddInParameter(headCmd, "@DCLASS", DbType.String, bs.DCLASS);
                    db.AddInParameter(headCmd, "@DUNNO", DbType.String, bs.DUNNO);
                    db.AddInParameter(headCmd, "@REEFERF", DbType.String, bs.REEFERF);
                    db.AddInParameter(headCmd, "@TEMPID", DbType.String, bs.TEMPID);
                    db.AddInParameter(headCmd, "@TEMPSET", DbType.String, bs.TEMPSET);
                    db.AddInParameter(headCmd, "@TEMPMAX", DbType.String, bs.TEMPMAX);
                    db.AddInParameter(headCmd, "@TEMPMIN", DbType.String, bs.TEMPMIN);
                    // SHIPIMO is filled by GetVesselEdi called with the booking's vessel, and
                    // CARRIERID below by GetCustEdi called with the booking's carrier.
                    db.AddInParameter(headCmd, "@SHIPIMO", DbType.String, GetVesselEdi(bs.VESSEL));
                    db.AddInParameter(headCmd, "@ORDERNO", DbType.String, bs.ORDERNO);
                    // Remaining fixed values set the file role, full-container packing (整箱),
                    // port-to-port transport, and the flag that marks this house bill as the last
                    // one.
                    db.AddInParameter(headCmd, "@FILEROLE", DbType.String, "9");
                    db.AddInParameter(headCmd, "@PACKINGTYPE", DbType.String, "整箱");
                    db.AddInParameter(headCmd, "@ISLASTHBL", DbType.Boolean, true);
                    db.AddInParameter(headCmd, "@TRANSTYPE", DbType.String, "PortToPort");
                    db.AddInParameter(headCmd, "@BLFRT", DbType.String, bs.BLFRT);
                    db.AddInParameter(headCmd, "@ISSUEPLACE", DbType.String, bs.ISSUEPLACE);

                    db.AddInParameter(headCmd, "@CARRIERID", DbType.String, GetCustEdi(bs.CARRIER));
                    db.AddInParameter(headCmd, "@AGENTID", DbType.String, "");
                    // CORPID is the caller's companyid, and AGENTID is always stored empty.
                    db.AddInParameter(headCmd, "@CORPID", DbType.String, companyid);

                    // The header is inserted before any container row, so every row referencing
                    // MFNO follows it within the same transaction.
                    db.ExecuteNonQuery(headCmd, tran);

                    /*集装箱明细表*/
                    List<MsOpSeaeDetail> ctnList = GetBodyList(" BSNO='" + EscapeSqlLiteral(bill.AS_ID) + "'");
                    // Containers are loaded by the bill's AS_ID, as in the validation. With no
                    // rows, only the header is written and the call still succeeds.
                    if (ctnList.Count > 0)
                    {
                        foreach (MsOpSeaeDetail item in ctnList)
                        {
                            // Each container row gets its own CTN_ID GUID, which links its detail
                            // row below.
                            string CTN_ID = Guid.NewGuid().ToString();
                            // CTNOWNER is written as the literal 'Carrier' in the SQL. MARKS and
                            // DESCRIPTION come from the house bill, not from the container row.
                            DbCommand ctnCmd = db.GetSqlStringCommand("insert into op_seae_edi_ctn (CTN_ID,MFNO,CTNCODE,[SIZE],CTN,CTNNUM,TEU,CTNALL,CNTRNO,SEALNO,PKGS,KGS,CBM,KINDPKGS,MARKS,DESCRIPTION,CTNOWNER) values (@CTN_ID,@MFNO,@CTNCODE,@SIZE,@CTN,@CTNNUM,@TEU,@CTNALL,@CNTRNO,@SEALNO,@PKGS,@KGS,@CBM,@KINDPKGS,@MARKS,@DESCRIPTION,'Carrier')");
                            db.AddInParameter(ctnCmd, "@CTN_ID", DbType.String, CTN_ID);
                            db.AddInParameter(ctnCmd, "@MFNO", DbType.String, MFNO);
                            db.AddInParameter(ctnCmd, "@CTNCODE", DbType.String, item.CTNCODE);
                            db.AddInParameter(ctnCmd, "@SIZE", DbType.String, item.SIZE);
                            db.AddInParameter(ctnCmd, "@CTN", DbType.String, item.CTN);
                            db.AddInParameter(ctnCmd, "@CTNNUM", DbType.Int32, item.CTNNUM);
                            db.AddInParameter(ctnCmd, "@TEU", DbType.Int32, item.TEU);
                            db.AddInParameter(ctnCmd, "@CTNALL", DbType.String, item.CTNALL);
                            db.AddInParameter(ctnCmd, "@CNTRNO", DbType.String, item.CNTRNO);
                            db.AddInParameter(ctnCmd, "@SEALNO", DbType.String, item.SEALNO);
                            db.AddInParameter(ctnCmd, "@PKGS", DbType.Int32, item.PKGS);
                            db.AddInParameter(ctnCmd, "@KGS", DbType.Decimal, item.KGS);
                            db.AddInParameter(ctnCmd, "@CBM", DbType.Decimal, item.CBM);
                            db.AddInParameter(ctnCmd, "@KINDPKGS", DbType.String, item.KINDPKGS);
                            db.AddInParameter(ctnCmd, "@MARKS", DbType.String, bill.MARKS);
                            db.AddInParameter(ctnCmd, "@DESCRIPTION", DbType.String, bill.DESCRIPTION);
                            db.ExecuteNonQuery(ctnCmd, tran);

                            // Exactly one detail row per container repeats its pieces, weight,
                            // volume and package kind. The database generates its GID with
                            // newid().
                            DbCommand ctndelCmd = db.GetSqlStringCommand("insert into op_seae_edi_ctndetail (GID,MFNO,CTN_ID,PKGS,KGS,CBM,KINDPKGS) values (newid(),@MFNO,@CTN_ID,@PKGS,@KGS,@CBM,@KINDPKGS)");
                            db.AddInParameter(ctndelCmd, "@MFNO", DbType.String, MFNO);
                            db.AddInParameter(ctndelCmd, "@CTN_ID", DbType.String, CTN_ID);
                            db.AddInParameter(ctndelCmd, "@PKGS", DbType.Int32, item.PKGS);
                            db.AddInParameter(ctndelCmd, "@KGS", DbType.Decimal, item.KGS);
                            db.AddInParameter(ctndelCmd, "@CBM", DbType.Decimal, item.CBM);
                            db.AddInParameter(ctndelCmd, "@KINDPKGS", DbType.String, item.KINDPKGS);
                            db.ExecuteNonQuery(ctndelCmd, tran);
                        }
                    }

                    // On success, Data carries MFNO so the caller can find the new header row. The
                    // commit runs after the result is filled.
                    result = new DBResult();
                    result.Success = true;
                    result.Data = MFNO;
                    result.Message = "生成成功";
                    tran.Commit();
                }
                catch (System.Exception)
                {
                    // Any exception from a lookup, an insert or the commit rolls back every row
                    // written for this bill. It returns a generic failure message without the
                    // exception details, and Data stays unset.
                    tran.Rollback();
                    result.Success = false;
                    result.Message = "生成错误，请重试或联系系统管理员";
                    return result;
                }
            }
            return result;
        }
    }
}
