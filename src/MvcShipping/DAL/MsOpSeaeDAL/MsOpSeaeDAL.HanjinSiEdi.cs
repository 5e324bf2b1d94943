/*
 * Writes a list of bookings as one UN/EDIFACT IFTMIN D:99B text file for HANJIN and returns the
 * file's path. CreateEdiHANJINSI walks the booking list once. For each booking it looks up the
 * operator's user row, AMS data, optional bill data, containers and container detail rows through
 * the class's query helpers, and it maps codes with the Get...EDICode helpers keyed by "HANJIN". A
 * running segment counter is shared across each message: every write adds to it, UNT reports it,
 * and it is reset for the next booking. The envelope order matters: UNB comes before the first
 * UNH, each UNH…UNT pair follows in turn, and UNZ is written last.
 */
using System;
using System.Collections.Generic;
using CalbeRo.MvcShipping.Models.MsOpSeae;
using System.Text;
using System.Data.SqlClient;
using CalbeRo.EntityDA;
using System.Web;

namespace CalbeRo.MvcShipping.DAL.MsOpSeaeDAL
{
    public partial class MsOpSeaeDAL
    {
        #region 汉进
        /// <summary>
        /// path is the output folder, mblno prefixes the file name, filerole goes into BGM, and
        /// ftpset supplies the sender and receiver codes and the forwarder name. When isbill equals
        /// 1, most cargo fields and the container lookup key come from the bill record fetched by
        /// the booking's BSNO instead of from the booking itself.
        /// </summary>
        public static string CreateEdiHANJINSI(List<Models.MsOpSeae.MsOpSeae> headData, string usercode, string path, string mblno, string filerole, Models.FtpSet.CodeFtpSet ftpset, int isbill,
                                               String filetype)
        {
            // The file name is the folder, a backslash, mblno, a 17-digit timestamp down to
            // milliseconds, and ".txt". For example, folder "D:\edi" and mblno "HJ123" give
            // D:\edi\HJ123 followed by 17 digits and .txt.
            String filename = path + "\\" + mblno + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".txt";
            // The file is deleted only when one with that exact name already exists;
            // FileMode.Create would truncate it anyway.
            if (System.IO.File.Exists(filename))
            {
                System.IO.File.Delete(filename);
            }
            System.IO.FileStream fs = new System.IO.FileStream(filename, System.IO.FileMode.Create);
            // Encoding.Default writes in the machine's default code page, so the output bytes
            // depend on that setting rather than on UTF-8.
            System.IO.StreamWriter sw = new System.IO.StreamWriter(fs, System.Text.Encoding.Default);
            // count holds the segments written so far in the current message, starting with UNH,
            // and goes back to 0 after each UNT.
            Int32 count = 0;
            // billdata starts as an empty bill object and is replaced only when isbill is 1. The
            // 拼箱分票 DOC branch below reads it in either mode.
            Models.MsOpSeaeBill.MsOpSeaeBill billdata = new Models.MsOpSeaeBill.MsOpSeaeBill();
            T_ALL_DA da = new T_ALL_DA();
            String CUSTNO = "";
            // UNHMBLNO is the message reference that UNH and UNT share for one booking.
            String UNHMBLNO = "";
            // One UNB opens the file, with the first booking's CUSTNO as its reference; each
            // booking writes its own UNH and UNT, and one UNZ after the loop closes the file.
            String unbref = null;
            foreach (var data in headData)
            {
                // The operator's contact details come from the first user whose SHOWNAME equals
                // OP. If no user matches, the contact segments below are left out.
                var udata = da.GetAllSQL("select top 1 * from [user] as u INNER JOIN user_baseinfo as b on u.GID=b.USERID where [SHOWNAME]='" + data.OP.Replace("'", "''") + "'");
                String TRADE_CODE = "";
                CUSTNO = data.CUSTNO;
                UNHMBLNO = data.MBLNO;
                // AMS data for this booking. Its BYCOUNTRY value decides below whether shipper,
                // consignee and notify party come from the AMS texts.
                var amsdata = GetAmsData("BSNO='" + (data.BSNO ?? "").Replace("'", "''") + "'");
                // In bill mode the bill record is reloaded for every booking, so no values carry
                // over from the previous one.
                if (isbill == 1)
                    billdata = GetBillData("BSNO='" + (data.BSNO ?? "").Replace("'", "''") + "'");
                //UNB
                if (unbref == null)
                {
                    unbref = data.CUSTNO;
                    // The UNB date and time use the yyMMdd:HHmm pattern; for example, a clock at
                    // 14:05 ends the value with ":1405".
                    sw.WriteLine("UNB+UNOA:1+" + ftpset.SENDCODE + ":ZZ+" + ftpset.RECEIVECODE + ":ZZ+" + DateTime.Now.ToString("yyMMdd:HHmm") + "+" + data.CUSTNO + "'");
                }
                // UNH is the first segment counted. UNB sits outside the message and adds nothing
                // to count.
                sw.WriteLine("UNH+" + UNHMBLNO + "+IFTMIN:D:99B:UN'");
                count = count + 1;
                //BGM
                if (isbill != 1)
                    sw.WriteLine("BGM+340+" + data.MBLNO + "+" + filerole + "'");
                else
                    sw.WriteLine("BGM+340+" + billdata.MBLNO + "+" + filerole + "'");
                count = count + 1;
                //CTA
                if (udata.Tables[0].Rows.Count > 0)
                {
                    sw.WriteLine("CTA+IC+:" + udata.Tables[0].Rows[0]["USERNAME"].ToString().Trim() + "'");
                    count = count + 1;
                    sw.WriteLine("COM+" + udata.Tables[0].Rows[0]["EMAIL1"].ToString().Trim() + ":EM'");
                    sw.WriteLine("COM+" + udata.Tables[0].Rows[0]["FAX"].ToString().Trim() + ":FX'");
                    sw.WriteLine("COM+" + udata.Tables[0].Rows[0]["OFFICEPHONE"].ToString().Trim() + ":TE'");
                    count = count + 3;
                }
                //DTM
                sw.WriteLine("DTM+137:" + DateTime.Now.ToString("yyyyMMddHHmm") + ":203'");
                count = count + 1;
                //TSR
                sw.WriteLine("TSR+" + GetSERVICEEDICode(data.SERVICE.ToUpper(), "HANJIN") + "'");
                count = count + 1;
                string payable = "";
                // Both checks run in order, so a BLFRT containing both words ends with PAYABLEAT.
                // A BLFRT containing neither leaves payable empty.
                if (data.BLFRT.IndexOf("PREPAID") >= 0)
                    payable = data.PREPARDAT;
                if (data.BLFRT.IndexOf("COLLECT") >= 0)
                    payable = data.PAYABLEAT;
                //FTX
                if (isbill != 1)
                    sw.WriteLine("FTX+AAI+++" + data.BLFRT + " Payable at " + payable + " " + data.SERVICE + " " + data.PKGS + GetPackageEDICode(data.KINDPKGS, "HANJIN").Trim() + "'");
                else
                    sw.WriteLine("FTX+AAI+++" + data.BLFRT + " Payable at " + payable + " " + billdata.SERVICE + " " + billdata.PKGS + GetPackageEDICode(billdata.KINDPKGS, "HANJIN").Trim() + "'");
                count = count + 1;
                //FTX
                TRADE_CODE = formatEdiStr(data.EDIREMARK);
                TRADE_CODE = TRADE_CODE.Replace("\n", "\\");
                TRADE_CODE = TRADE_CODE.Replace("\r", " ");
                string[] paystr = TRADE_CODE.Split('\\');
                // Split always returns at least one element, so this test always passes and an
                // empty remark still writes one FTX+AAS with no text.
                if (paystr.Length > 0)
                {
                    for (int k = 0; k < paystr.Length; k++)
                    {
                        sw.WriteLine("FTX+AAS+++" + paystr[k] + "'");
                        count = count + 1;
                    }
                }
                //CNT
                if (isbill != 1)
                {
                    sw.WriteLine("CNT+7:" + data.KGS + ":KGS'");
                    sw.WriteLine("CNT+26:" + data.CBM + ":CBM'");
                    sw.WriteLine("CNT+11:" + data.PKGS + ":" + GetPackageEDICode(data.KINDPKGS, "HANJIN").Trim() + "'");
                }
                else
                {
                    sw.WriteLine("CNT+7:" + billdata.KGS + ":KGS'");
                    sw.WriteLine("CNT+26:" + billdata.CBM + ":CBM'");
                    sw.WriteLine("CNT+11:" + billdata.PKGS + ":" + GetPackageEDICode(billdata.KINDPKGS, "HANJIN").Trim() + "'");
                }
                count = count + 3;
                // This uses an exact match on "FREIGHT COLLECT", unlike the substring tests above.
                // Every other value, including other COLLECT wording, takes the PREPARDAT port.
                if (data.BLFRT == "FREIGHT COLLECT")
                {
                    //LOC
                    sw.WriteLine("LOC+57+" + GetPortEDICodeByEname(data.PAYABLEAT, "HANJIN") + ":139:6:" + data.PAYABLEAT + "'");
                }
                else
                {
                    sw.WriteLine("LOC+57+" + GetPortEDICodeByEname(data.PREPARDAT, "HANJIN") + ":139:6:" + data.PREPARDAT + "'");
                }
                //LOC
                sw.WriteLine("LOC+73+" + GetPortEDICodeByEname(data.ISSUEPLACEID, "HANJIN") + ":139:6:" + data.ISSUEPLACE + "'");
                count = count + 2;
                // Four RFF segments follow in every case (BM, BN, an empty CR and CT), which
                // matches the 4 added to count below.
                if (isbill != 1)
                    sw.WriteLine("RFF+BM:" + data.MBLNO + "'");
                else
                    sw.WriteLine("RFF+BM:" + billdata.MBLNO + "'");
                if (isbill != 1)
                {
                    if (amsdata.ORDERNO != "")
                        sw.WriteLine("RFF+BN:" + data.MBLNO + "'");  //委托书编号
                    else
                        sw.WriteLine("RFF+BN:" + data.MBLNO + "'");  //委托书编号
                }
                else
                    sw.WriteLine("RFF+BN:" + billdata.MBLNO + "'");  //委托书编号
                sw.WriteLine("RFF+CR:'");
                sw.WriteLine("RFF+CT:" + data.CONTRACTNO + "'");
                count = count + 4;
                // When BLFRT contains neither COLLECT nor PREPAID, no CPI is written and none is
                // counted.
                if (data.BLFRT.IndexOf("COLLECT") >= 0)
                {
                    sw.WriteLine("CPI+4++C'");  //提单支付标识
                    count = count + 1;
                }
                else if (data.BLFRT.IndexOf("PREPAID") >= 0)
                {
                    sw.WriteLine("CPI+4++P'");  //提单支付标识
                    count = count + 1;
                }
                //TDT
                string voyNo = data.VOYNO;
                // Only the text after the first dot is kept; for example, VOYNO "V01.123E" becomes
                // "123E". Without a dot the whole value is sent.
                if (voyNo.IndexOf(".") > -1)
                {
                    voyNo = data.VOYNO.Substring(data.VOYNO.IndexOf(".") + 1, data.VOYNO.Length - data.VOYNO.IndexOf(".") - 1);
                }
                sw.WriteLine("TDT+20+" + voyNo + "+1++HJSC:172:182+++:::" + data.VESSEL + "'");
                count = count + 1;
                //LOC
                sw.WriteLine("LOC+88+" + GetPortEDICode(data.PORTLOADID, "HANJIN") + ":139:6:" + data.PORTLOAD + "'");
                sw.WriteLine("LOC+9+" + GetPortEDICode(data.PORTLOADID, "HANJIN") + ":139:6:" + data.PORTLOAD + "'");
                sw.WriteLine("LOC+11+" + GetPortEDICode(data.PORTDISCHARGEID, "HANJIN") + ":139:6:" + data.PORTDISCHARGE + "'");
                if (data.DESTINATION != "")
                {
                    sw.WriteLine("LOC+7+" + GetPortEDICode(data.DESTINATIONID, "HANJIN") + ":139:6:" + data.DESTINATION + "'");
                }
                else
                {
                    sw.WriteLine("LOC+7+" + GetPortEDICode(data.PORTDISCHARGEID, "HANJIN") + ":139:6:" + data.PORTDISCHARGE + "'");
                }
                count = count + 4;
                //DTM
                if (data.ETA != null)
                    if (data.ETA.ToString().Trim() != "")
                    {
                        sw.WriteLine("DTM+132:" + GetDateStr(data.ETA, "yyyyMMdd") + ":102'");
                        count = count + 1;
                    }
                sw.WriteLine("DTM+133:" + GetDateStr(data.ETD, "yyyyMMdd") + ":102'");
                count = count + 1;
                string shipperID = "";
                //NAD CZ客户代码
                if (isbill != 1)
                {
                    // When AMS data exists (BYCOUNTRY not empty), the AMS shipper text is used and
                    // shipperID stays empty, so the NAD lines end without a party ID.
                    if (amsdata.BYCOUNTRY != "")
                        TRADE_CODE = formatEdiStr(amsdata.AMSSHIPPER);
                    else
                    {
                        TRADE_CODE = formatEdiStr(data.SHIPPER);
                        shipperID = data.SHIPPERID;
                    }
                }
                else
                {
                    TRADE_CODE = formatEdiStr(billdata.SHIPPER);
                    shipperID = billdata.SHIPPERID;
                }
                // The pieces are packed five to a NAD+CZ segment, each followed by a colon, and
                // shipperID is appended to every segment. For example, 7 pieces give segments
                // holding 5 and 2, while 5 pieces give one full segment and a second, empty pass.
                List<string> strShipList = formatlengthStr(TRADE_CODE, 35);
                if (strShipList.Count > 0)
                    for (int i = 0; i <= strShipList.Count / 5; i++)
                    {
                        TRADE_CODE = "NAD+CZ++";
                        for (int j = 0; j < 5; j++)
                        {
                            int n = i * 5 + j;
                            if (n < strShipList.Count)
                                TRADE_CODE += strShipList[n] + ":";
                        }
                        // This check skips the empty pass that the i <= Count/5 bound produces
                        // when the piece count is a multiple of five.
                        if (TRADE_CODE != "NAD+CZ++")
                        {
                            sw.WriteLine(TRADE_CODE + shipperID + "'");
                            count = count + 1;
                        }
                    }
                string conID = "";
                if (isbill != 1)
                {
                    //NAD CN客户代码
                    if (amsdata.BYCOUNTRY != "")
                        TRADE_CODE = formatEdiStr(amsdata.AMSCONSIGNEE);
                    else
                    {
                        TRADE_CODE = formatEdiStr(data.CONSIGNEE);
                        conID = data.CONSIGNEEID;
                    }
                }
                else
                {
                    TRADE_CODE = formatEdiStr(billdata.CONSIGNEE);
                    conID = billdata.CONSIGNEEID;
                }
                // Consignee pieces are packed into NAD+CN segments the same way as the shipper's,
                // each carrying conID.
                List<string> strList = formatlengthStr(TRADE_CODE, 35);
                if (strList.Count > 0)
                    for (int i = 0; i <= strList.Count / 5; i++)
                    {
                        TRADE_CODE = "NAD+CN++";
                        for (int j = 0; j < 5; j++)
                        {
                            int n = i * 5 + j;
                            if (n < strList.Count)
                                TRADE_CODE += strList[n] + ":";
                        }
                        if (TRADE_CODE != "NAD+CN++")
                        {
                            sw.WriteLine(TRADE_CODE + conID + "'");
                            count = count + 1;
                        }
                    }
                // A name longer than 35 characters is split into two components at character 35;
                // for example, a 50-character name gives 35 and then 15. The second part is not
                // split further.
                if (ftpset.SENDNAME.Length > 35)
                    sw.WriteLine("NAD+FW+" + ftpset.SENDCOMPANYCODE + ":160:86++" + ftpset.SENDNAME.Substring(0, 35) + "+" + ftpset.SENDNAME.Substring(35) + "'");
                else
                    sw.WriteLine("NAD+FW+" + ftpset.SENDCOMPANYCODE + ":160:86++" + ftpset.SENDNAME + "'");
                count = count + 1;

                string notID = "";
                if (isbill != 1)
                {
                    if (amsdata.BYCOUNTRY != "")
                        TRADE_CODE = formatEdiStr(amsdata.AMSNOTIFYPARTY);
                    else
                    {
                        TRADE_CODE = formatEdiStr(data.NOTIFYPARTY);
                        notID = data.NOTIFYPARTYID;
                    }
                }
                else
                {
                    TRADE_CODE = formatEdiStr(billdata.NOTIFYPARTY);
                    notID = billdata.NOTIFYPARTYID;
                }
                // Notify party pieces use the same five-per-segment packing, as NAD+N1 with notID.
                List<string> strList2 = formatlengthStr(TRADE_CODE, 35);
                if (strList2.Count > 0)
                    for (int i = 0; i <= strList2.Count / 5; i++)
                    {
                        TRADE_CODE = "NAD+N1++";
                        for (int j = 0; j < 5; j++)
                        {
                            int n = i * 5 + j;
                            if (n < strList2.Count)
                                TRADE_CODE += strList2[n] + ":";
                        }
                        if (TRADE_CODE != "NAD+N1++")
                        {
                            sw.WriteLine(TRADE_CODE + notID + "'");
                            count = count + 1;
                        }
                    }
                TRADE_CODE = "";
                //DOC
                if (data.BLTYPE == "拼箱分票")
                    sw.WriteLine("DOC+714+::" + billdata.NOBILL + "'");
                else
                {
                    if (isbill != 1)
                        sw.WriteLine("DOC+700+::" + GetBillNum(data.NOBILL) + "'");
                    else
                        sw.WriteLine("DOC+714+::" + GetBillNum(billdata.NOBILL) + "'");
                }
                count = count + 1;
                //GID
                if (isbill != 1)
                    sw.WriteLine("GID+1+" + data.PKGS.ToString() + ":" + GetPackageEDICode(data.KINDPKGS, "HANJIN").Trim() + "'");
                else
                    sw.WriteLine("GID+1+" + billdata.PKGS.ToString() + ":" + GetPackageEDICode(billdata.KINDPKGS, "HANJIN").Trim() + "'");
                count = count + 1;
                //FTX
                if (isbill != 1)
                {
                    TRADE_CODE = formatEdiStr(data.DESCRIPTION);
                }
                else
                {
                    TRADE_CODE = formatEdiStr(billdata.DESCRIPTION);
                }
                // The description is split on line breaks like the remark, but carriage returns
                // are removed rather than turned into spaces.
                TRADE_CODE = TRADE_CODE.Replace("\n", "\\");
                TRADE_CODE = TRADE_CODE.Replace("\r", "");

                string[] descriptionStr = TRADE_CODE.Split('\\');
                if (descriptionStr.Length > 0)
                {
                    for (int k = 0; k < descriptionStr.Length; k++)
                    {
                        sw.WriteLine("FTX+AAA+++" + descriptionStr[k] + "'");
                        count = count + 1;
                    }
                }
                //MEA
                if (isbill != 1)
                {
                    sw.WriteLine("MEA+AAE+AAW+CBM:" + data.CBM + "'");
                    sw.WriteLine("MEA+AAE+G+KGS:" + data.KGS + "'");
                }
                else
                {
                    sw.WriteLine("MEA+AAE+AAW+MTQ:" + billdata.CBM + "'");
                    sw.WriteLine("MEA+AAE+G+KGS:" + billdata.KGS + "'");
                }
                count = count + 2;
                //PCI
                if (isbill != 1)
                    TRADE_CODE = formatEdiStr(data.MARKS);
                else TRADE_CODE = formatEdiStr(billdata.MARKS);
                // Marks are split into one PCI+23 per line, with carriage returns turned into
                // spaces.
                TRADE_CODE = TRADE_CODE.Replace("\n", "\\");
                TRADE_CODE = TRADE_CODE.Replace("\r", " ");
                string[] markStr = TRADE_CODE.Split('\\');
                if (markStr.Length > 0)
                {
                    for (int k = 0; k < markStr.Length; k++)
                    {
                        sw.WriteLine("PCI+23+" + markStr[k] + "'");
                        count = count + 1;
                    }
                }
                //DGS
                //CTA
                if (data.CARGOID == "D")
                {
                    String TRADE_CODE1 = data.TEMPSET.ToString();
                    if (TRADE_CODE1.Length < 3)
                    {
                        TRADE_CODE1 = TRADE_CODE1.PadLeft(3, '0');
                    }
                    string TRADE_CODE2 = "";
                    if (data.TEMPID == "C")
                    {
                        TRADE_CODE2 = "CEL";
                    }
                    else
                    {
                        TRADE_CODE2 = "FAH";
                    }
                    sw.WriteLine("DGS+IMD+" + data.DLABEL + ":" + data.DPAGE + "+" + data.DUNNO + "+" + TRADE_CODE1 + ":" + TRADE_CODE2 + "+" + data.DCLASS + "'");
                    sw.WriteLine("CTA+HG+:" + data.LINKMAN + "'");
                    count = count + 2;
                }

                //EQD
                if (isbill != 1)
                    TRADE_CODE = data.BSNO;
                else
                    TRADE_CODE = billdata.AS_ID;
                List<MsOpSeaeDetail> cntlist = GetBodyList("BSNO='" + (TRADE_CODE ?? "").Replace("'", "''") + "'");
                foreach (MsOpSeaeDetail cntdata in cntlist)
                {
                    sw.WriteLine("EQD+CN+" + cntdata.CNTRNO + "+" + GetCtnEDICode(cntdata.CTNALL, "HANJIN") + "::'");
                    sw.WriteLine("MEA+AAE+G+KGS:" + cntdata.KGS.ToString() + "'");
                    sw.WriteLine("MEA+AAE+PKG+" + GetPackageEDICode(cntdata.KINDPKGS, "HANJIN").Trim() + ":" + cntdata.PKGS.ToString() + "'");
                    sw.WriteLine("MEA+AAE+VOL+CBM:" + cntdata.CBM.ToString() + "'");
                    sw.WriteLine("SEL+" + cntdata.SEALNO + ":'");
                    // Five segments are written per container, and five are counted.
                    count = count + 5;

                    // For CARGOID "R", every container gets a TMP using the same padding and the
                    // same CEL/FAH choice as DGS.
                    if (data.CARGOID == "R")
                    {
                        //TMP
                        String TRADE_CODE1 = data.TEMPSET.ToString();
                        if (TRADE_CODE1.Length < 3)
                        {
                            TRADE_CODE1 = TRADE_CODE1.PadLeft(3, '0');
                        }
                        if (data.TEMPID.ToString().Trim() == "C")
                        {
                            sw.WriteLine("TMP+2+" + TRADE_CODE1 + ":CEL'");
                        }
                        else
                        {
                            sw.WriteLine("TMP+2+" + TRADE_CODE1 + ":FAH'");
                        }
                        count = count + 1;
                    }

                    // Detail rows are found by this container's CTN_ID. Each row adds 4 for EQD+CM
                    // and its MEA lines, one per FTX+01 line and one for RFF+HS, so a one-line
                    // description adds 6.
                    List<MsOpCtnDetail> ctndetaillist = GetOpCtnDetailList("[CTN_ID]='" + cntdata.CTN_ID.ToString().Replace("'", "''") + "'");
                    if (ctndetaillist.Count > 0)
                    {
                        foreach (MsOpCtnDetail ctndetail in ctndetaillist)
                        {
                            sw.WriteLine("EQD+CM+" + ctndetail.CNTRNO + "+" + GetCtnEDICode(ctndetail.CTNALL, "HANJIN") + "::'");
                            sw.WriteLine("MEA+AAE+G+KGS:" + ctndetail.KGS.ToString() + "'");
                            sw.WriteLine("MEA+AAE+PKG+" + GetPackageEDICode(ctndetail.KINDPKGS, "HANJIN").Trim() + ":" + ctndetail.PKGS.ToString() + "'");
                            sw.WriteLine("MEA+AAE+VOL+MTQ:" + ctndetail.CBM.ToString() + "'");
                            count = count + 4;
                            TRADE_CODE = formatEdiStr(ctndetail.DESCRIPTION);
                            TRADE_CODE = TRADE_CODE.Replace("\n", "\\");
                            TRADE_CODE = TRADE_CODE.Replace("\r", "");
                            string[] hsdescStr = TRADE_CODE.Split('\\');
                            if (hsdescStr.Length > 0)
                            {
                                for (int k = 0; k < hsdescStr.Length; k++)
                                {
                                    sw.WriteLine("FTX+01+++" + hsdescStr[k] + "'");
                                    count = count + 1;
                                }
                            }
                            sw.WriteLine("RFF+HS:" + ctndetail.HSCODE.ToString() + "'");
                            count = count + 1;
                        }
                    }
                }
                // Each message ends with its own UNT; the count covers UNH through UNT and the
                // reference repeats the one in UNH.
                sw.WriteLine("UNT+" + (count + 1).ToString() + "+" + UNHMBLNO + "'");
                // UNT carries count+1 because UNT itself has not yet been counted; for example, 37
                // segments from UNH onward give UNT+38. The reset makes the next booking's UNH
                // count from 1.
                count = 0;
            }
            // The UNZ count is the number of bookings, which matches the number of UNH segments
            // written, and the reference repeats the UNB's.
            sw.WriteLine("UNZ+" + headData.Count.ToString() + "+" + unbref + "'");
            // If headData is empty, no UNB is written and the null unbref joins as empty text, so
            // the file holds only "UNZ+0+'". Closing the writer flushes the buffered segments
            // before the stream closes.
            sw.Close();
            fs.Close();
            // The full path of the written file is returned to the caller.
            return filename;
        }
        #endregion
    }
}
