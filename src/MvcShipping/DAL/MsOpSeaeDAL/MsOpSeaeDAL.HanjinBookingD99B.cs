/*
 * Builds an EDIFACT IFTMBF D:99B booking file for HANJIN and returns the path of the .txt file it
 * creates under the given folder. One interchange is written: a UNB header, then one UNH…UNT
 * message for each booking in headData, then a UNZ trailer. For each booking it looks up the
 * operator's contact details and the AMS record, and also the bill record when isbill is 1. Most
 * cargo, party and reference fields then come from the bill instead of the booking. Port, service,
 * package and container values are turned into HANJIN codes by the Get…EDICode helpers. A running
 * segment counter is shared by all writes in a message and reset after each UNT.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CalbeRo.MvcShipping.Models.MsOpSeae;
using CalbeRo.MvcShipping.Models.MsOpSeaeBill;
using System.Data;
using System.Data.SqlClient;
using CalbeRo.EntityDA;
using CalbeRo.MvcShipping.Models.FtpSet;
using System.IO;
using System.Xml.Serialization;
using CalbeRo.MvcShipping.Controllers;
using CalbeRo.MvcShipping.Models.MsOpSeaeEdi;
using CalbeRo.MvcShipping.DAL;

namespace CalbeRo.MvcShipping.DAL.MsOpSeaeDAL
{
    public partial class MsOpSeaeDAL
    {

        /// <summary>
        /// filerole is written as the last element of BGM. ftpset supplies the UNB sender and
        /// receiver codes. isbill equal to 1 switches parties, description, reference, cargo
        /// figures and container lookup to the bill record. usercode and filetype are not read
        /// here.
        /// </summary>
        public static string CreateEdiHANJIN_2(List<MsOpSeae> headData, string usercode, string path, string mblno, string filerole, CodeFtpSet ftpset, int isbill, string filetype)
        { 
            // The name is the MBL number followed by a 17-digit timestamp down to milliseconds, so
            // two calls in the same millisecond with the same mblno would target the same file.
            var filename = path + "\\" + mblno + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".txt";
                       
            // Any file already at that name is removed first, so the new file starts empty.
            if (System.IO.File.Exists(filename))
            {
                System.IO.File.Delete(filename);
            }

            FileStream fs = new FileStream(filename, FileMode.Create);
            // Encoding.Default is the system's default encoding, so non-ASCII text in names or
            // remarks is written in whatever code page the server uses.
            StreamWriter w = new StreamWriter(fs, System.Text.Encoding.Default);

            T_ALL_DA ada = new T_ALL_DA();
            String custno = "";
            int count = 0;
            // unbdone and unbref carry state across loop iterations: the UNB header is written
            // once, and its reference is kept for the UNZ trailer at the end.
            bool unbdone = false;
            String unbref = "";

            // billdata keeps the previous item's bill when isbill is 1, because it is only
            // reassigned inside that branch.
            CalbeRo.MvcShipping.Models.MsOpSeaeBill.MsOpSeaeBill billdata = new CalbeRo.MvcShipping.Models.MsOpSeaeBill.MsOpSeaeBill();
            foreach (var item in headData)
            {
                // The operator is matched by display name, and the first joined user row supplies
                // the CTA and COM contact values below. Rows[0] is read without a check, so the OP
                // must match a user or the loop throws before this message is finished.
                DataSet ds = ada.GetAllSQL("select top 1 * from [user] as u INNER JOIN user_baseinfo as b on u.GID=b.USERID where [SHOWNAME]='" + item.OP.ToString().Replace("'", "''") + "'");

                custno = item.CUSTNO;
               

                if (isbill == 1)
                {
                    billdata = GetBillData("BSNO='" + item.BSNO.Replace("'", "''") + "'");
                }
                // The AMS record is loaded for every booking. Outside bill mode, a non-empty
                // BYCOUNTRY makes shipper, consignee and notify party use its names instead of the
                // booking's.
                MsOpSeaeAms AMSdata = GetAmsData("BSNO='" + item.BSNO.Replace("'", "''") + "'");

                // The interchange header is written once, with the first item, and one UNZ
                // trailer ends the file.
                if (!unbdone)
                {
                    w.WriteLine("UNB+UNOC:1+" + ftpset.SENDCODE + ":ZZ+" + ftpset.RECEIVECODE + ":ZZ+" + DateTime.Now.ToString("yyMMdd:HHmm") + "+" + item.CUSTNO + "'");
                    unbref = item.CUSTNO;
                    unbdone = true;
                }
                if (isbill != 1)
                {
                    // The UNH reference must match the one repeated in UNT, so both take CUSTNO
                    // from the same source: the booking, or the bill when isbill is 1.
                    w.WriteLine("UNH+" + item.CUSTNO + "+IFTMBF:D:99B:UN'");
                }
                else
                {
                    w.WriteLine("UNH+" + billdata.CUSTNO + "+IFTMBF:D:99B:UN'");
                }
                // count starts at 0 for each message and is bumped after every segment from UNH
                // on, including UNH itself. The UNB header is not counted.
                count++;
                if (isbill != 1)
                {
                    w.WriteLine("BGM+335+" + item.MBLNO + "+" + filerole + "'");
                }
                else
                {
                    w.WriteLine("BGM+335+" + billdata.MBLNO + "+" + filerole + "'");
                }

                count++;
                w.WriteLine("CTA+IC+:" + ds.Tables[0].Rows[0]["USERNAME"].ToString().Trim() + "'");
                count++;
                w.WriteLine("COM+" + ds.Tables[0].Rows[0]["EMAIL1"].ToString().Trim() + ":EM'");
                w.WriteLine("COM+" + ds.Tables[0].Rows[0]["FAX"].ToString().Trim() + ":FX'");
                w.WriteLine("COM+" + ds.Tables[0].Rows[0]["OFFICEPHONE"].ToString().Trim() + ":TE'");
                // The three COM segments are counted together here.
                count = count + 3;

                w.WriteLine("DTM+137:" + DateTime.Now.ToString("yyyyMMddHHmm") + ":203'");
                count++;
                w.WriteLine("TSR+" + GetSERVICEEDICode(item.SERVICE.ToUpper(), "HANJIN") + "'");
                count++;

                string comm = "";

                if (isbill != 1)
                {
                    comm = formatEdiStr(item.DESCRIPTION);
                }
                else
                {
                    comm = formatEdiStr(billdata.DESCRIPTION);
                }

                // Line feeds become backslashes and carriage returns are dropped, so each text
                // line becomes one piece after the split. For example "A\r\nB" becomes "A\B" and
                // is written as FTX+AAA+++A:B'. A backslash already in the text also starts a new
                // piece.
                comm = comm.Replace("\n", "\\");
                comm = comm.Replace("\r", "");

                string[] commstr = comm.Split('\\');
                // Split always returns at least one element, so this FTX segment is written and
                // counted even when the description is empty.
                if (commstr.Length > 0)
                {
                    string commname = "";
                    for (int i = 0; i < commstr.Length; i++)
                    {
                        if (i == 0)
                        {
                            commname += commstr[i];
                        }
                        else
                        {
                            commname = commname + ":" + commstr[i];
                        }
                    }
                    w.WriteLine("FTX+AAA+++" + commname + "'");
                    count++;
                }


                // The remark is split into lines and a single quote closes the segment.
                comm = formatEdiStr(item.EDIREMARK);
                comm = comm.Replace("\n", "\\");
                comm = comm.Replace("\r", "");

                string[] bookingmemo = comm.Split('\\');

                // As with the description, Split always yields at least one element, so the remark
                // FTX is always written.
                if (bookingmemo.Length > 0)
                {
                    string bookingmemoname = "";
                    for (int i = 0; i < bookingmemo.Length; i++)
                    {
                        if (i == 0)
                        {
                            bookingmemoname += bookingmemo[i];
                        }
                        else
                        {
                            bookingmemoname = bookingmemoname + ":" + bookingmemo[i];
                        }
                    }
                    w.WriteLine("FTX+AAI+++" + bookingmemoname + "'");
                    count++;
                }

                // Only the text after the first dot is kept. For example, VOYNO "V.012E" gives
                // "012E", and a value with no dot is used whole.
                string voyno = "";
                if (item.VOYNO.IndexOf(".") > -1)
                {
                    voyno = item.VOYNO.Substring((item.VOYNO.IndexOf(".") + 1), (item.VOYNO.Length - item.VOYNO.IndexOf(".") - 1));
                }
                else
                {
                    voyno = item.VOYNO;
                }
                w.WriteLine("TDT+20+" + voyno + "+1++HJSC:172:182+++:::" + item.VESSEL + "'");
                count++;

                // The port of loading is sent twice, under qualifiers 9 and 88. The four LOC lines
                // are counted together below.
                w.WriteLine("LOC+7+" + GetPortEDICode(item.DESTINATIONID, "HANJIN") + ":139:6:" + item.DESTINATION + "'");
                w.WriteLine("LOC+9+" + GetPortEDICode(item.PORTLOADID, "HANJIN") + ":139:6:" + item.PORTLOAD + "'");
                w.WriteLine("LOC+11+" + GetPortEDICode(item.PORTDISCHARGEID, "HANJIN") + ":139:6:" + item.PORTDISCHARGE + "'");
                w.WriteLine("LOC+88+" + GetPortEDICode(item.PORTLOADID, "HANJIN") + ":139:6:" + item.PORTLOAD + "'");
                count = count + 4;

                w.WriteLine("DTM+133:" + GetDateStr(item.ETD, "yyyyMMdd") + ":102'");
                count++;


                // The party id is only set when the name comes from the booking or the bill. When
                // the AMS name is used, shipperid stays empty and nothing follows the name.
                string shipperid = "";
                if (isbill != 1)
                {

                    if (AMSdata.BYCOUNTRY != "")
                    {
                        comm = formatEdiStr(AMSdata.AMSSHIPPER);
                    }
                    else
                    {
                        comm = formatEdiStr(item.SHIPPER);
                        shipperid = item.SHIPPERID;
                    }
                }
                else
                {
                    comm = formatEdiStr(billdata.SHIPPER);
                    shipperid = billdata.SHIPPERID;
                }

                // The pieces returned for the name are joined with colons. The id is appended
                // straight after the last piece with no separator, and the segment is skipped when
                // no pieces come back.
                List<string> shippername = formatlengthStr(comm, 35);
                if (shippername.Count > 0)
                {
                    comm = "NAD+CZ++";
                    for (int i = 0; i < shippername.Count; i++)
                    {
                        if (i == 0)
                        {
                            comm += shippername[i];
                        }
                        else
                        {
                            comm = comm + ":" + shippername[i];
                        }
                    }
                    w.WriteLine(comm + shipperid + "'");
                    count++;
                }


                string consigneeid = "";
                if (isbill != 1)
                {
                    if (AMSdata.BYCOUNTRY != "")
                    {
                        comm = formatEdiStr(AMSdata.AMSCONSIGNEE);
                    }
                    else
                    {
                        comm = formatEdiStr(item.CONSIGNEE);
                        consigneeid = item.CONSIGNEEID;
                    }
                }
                else
                {
                    comm = formatEdiStr(billdata.CONSIGNEE);
                    consigneeid = billdata.CONSIGNEEID;
                }
                List<string> consigneename = formatlengthStr(comm, 35);
                if (consigneename.Count > 0)
                {
                    comm = "NAD+CN++";
                    for (int i = 0; i < consigneename.Count; i++)
                    {
                        if (i == 0)
                        {
                            comm += consigneename[i];
                        }
                        else
                        {
                            comm = comm + ":" + consigneename[i];
                        }
                    }
                    w.WriteLine(comm + consigneeid + "'");
                    count++;
                }

                // The forwarder party never uses AMS data; it comes from the booking or the bill
                // only.
                string agentid = "";
                if (isbill != 1)
                {
                    comm = formatEdiStr(item.AGENT);
                    agentid = item.AGENTID;
                }
                else
                {
                    comm = formatEdiStr(billdata.AGENT);
                    agentid = billdata.AGENTID;
                }
                List<string> agentname = formatlengthStr(comm, 35);
                if (agentname.Count > 0)
                {
                    comm = "NAD+FW++";
                    for (int i = 0; i < agentname.Count; i++)
                    {
                        if (i == 0)
                        {
                            comm += agentname[i];
                        }
                        else
                        {
                            comm = comm + ":" + agentname[i];
                        }
                    }
                    w.WriteLine(comm + agentid + "'");
                    count++;
                }
                string notify = "";
                if (isbill != 1)
                {

                    if (AMSdata.BYCOUNTRY != "")
                    {
                        comm = formatEdiStr(AMSdata.AMSNOTIFYPARTY);
                    }
                    else
                    {
                        comm = formatEdiStr(item.NOTIFYPARTY);
                        notify = item.NOTIFYPARTYID;
                    }
                }
                else
                {
                    comm = formatEdiStr(billdata.NOTIFYPARTY);
                    notify = billdata.NOTIFYPARTYID;
                }
                List<string> notifystrname = formatlengthStr(comm, 35);
                if (notifystrname.Count > 0)
                {
                    comm = "NAD+P1++";
                    for (int i = 0; i < notifystrname.Count; i++)
                    {
                        if (i == 0)
                        {
                            comm += notifystrname[i];
                        }
                        else
                        {
                            comm = comm + ":" + notifystrname[i];
                        }
                    }
                    w.WriteLine(comm + notify + "'");
                    count++;
                }

                // COLLECT is tested first, so a BLFRT containing both words is treated as collect.
                // Any value with neither word writes code O with the prepaid-at place. In every
                // branch two segments are written, hence the single count + 2.
                if (item.BLFRT.IndexOf("COLLECT") >= 0)
                {
                    w.WriteLine("CPI+4++C'");
                    w.WriteLine("LOC+C+" + GetPortEDICodeByEname(item.PAYABLEAT, "HANJIN") + ":139:6:" + item.PAYABLEAT + "'");
                }
                else if (item.BLFRT.IndexOf("PREPAID") >= 0)
                {
                    w.WriteLine("CPI+4++P'");
                    w.WriteLine("LOC+P+" + GetPortEDICodeByEname(item.PREPARDAT, "HANJIN") + ":139:6:" + item.PREPARDAT + "'");
                }
                else
                {
                    w.WriteLine("CPI+4++O'");
                    w.WriteLine("LOC+O+" + GetPortEDICodeByEname(item.PREPARDAT, "HANJIN") + ":139:6:" + item.PREPARDAT + "'");
                }
                count = count + 2;
                if (isbill != 1)
                {
                    w.WriteLine("GID+1+" + item.PKGS.ToString() + ":" + GetPackageEDICode(item.KINDPKGS, "HANJIN").Trim() + "'");
                }
                else
                {
                    w.WriteLine("GID+1+" + billdata.PKGS.ToString() + ":" + GetPackageEDICode(billdata.KINDPKGS, "HANJIN").Trim() + "'");
                }
                count++;

                // The MEA lines append CBM and KGS through their default string conversion.
                if (isbill != 1)
                {
                    w.WriteLine("MEA+AAE+AAW+CBM:" + item.CBM + "'");
                    w.WriteLine("MEA+AAE+G+KGM:" + item.KGS + "'");
                }
                else
                {
                    w.WriteLine("MEA+AAE+AAW+CBM:" + billdata.CBM + "'");
                    w.WriteLine("MEA+AAE+G+KGM:" + billdata.KGS + "'");
                }
                count = count + 2;

                // tempcy is the temperature text shared by the DGS segment for dangerous cargo and
                // the TMP segment for reefer cargo.
                string tempcy = item.TEMPSET.ToString();
                if (tempcy.Length < 3)
                {
                    for (int i = 0; i < 3 - tempcy.Length; i++)
                    {
                        tempcy = "0" + tempcy;
                    }
                }


                // Dangerous-goods lines are written only for CARGOID "D", together with a contact
                // segment naming LINKMAN.
                if (item.CARGOID == "D")
                {
                    w.WriteLine("DGS+IMD+" + item.DLABEL + ":" + item.DPAGE + "+" + item.DUNNO + "+" + tempcy + ":" + item.TEMPID + "+" + item.DCLASS + "'");
                    w.WriteLine("CTA+HG+:" + item.LINKMAN + "'");
                    count = count + 2;
                }



                string sql = "";
                // In bill mode the container summary is looked up by the bill's AS_ID placed in
                // the BSNO filter, rather than by the booking's BSNO. A null key becomes an empty
                // string.
                if (isbill != 1)
                {
                    sql = item.BSNO;
                }
                else
                    sql = billdata.AS_ID;

                List<MsOpSeaeDetail> data = GetCtnSum("BSNO='" + (sql ?? "").Replace("'", "''") + "'");

                // Each summary row gives one EQD/EQN pair: the HANJIN container code and the
                // number of containers of that kind.
                foreach (MsOpSeaeDetail tem in data)
                {
                    w.WriteLine("EQD+CN++" + GetCtnEDICode(tem.CTNALL, "HANJIN") + "::'");
                    w.WriteLine("EQN+" + tem.CTNNUM.ToString() + "'");
                    count = count + 2;
                }

                if (item.CARGOID == "R")
                {
                    if (item.REEFERF != "")
                    {
                        // This MEA line is written and counted only when REEFERF is set.
                        w.WriteLine("MEA+AAE+AAS+CBM:" + item.REEFERF + "'");
                        count++;
                    }

                    string CM = "";
                    // TEMPID "C" maps to CEL and any other value, including empty, to FAH.
                    if (item.TEMPID == "C")
                    {
                        CM = "CEL";
                    }
                    else
                    {
                        CM = "FAH";
                    }

                    w.WriteLine("TMP+2+" + tempcy + ":" + CM + "'");
                    count++;
                }

                // Each message ends with its own trailer; the count covers UNH through UNT and
                // the reference repeats the one in UNH.
                w.WriteLine("UNT+" + (count + 1) + "+" + (isbill != 1 ? item.CUSTNO : billdata.CUSTNO) + "'");
                // Resetting here lets the next booking's message count start again from its own
                // UNH.
                count = 0;
            }

            // UNZ reports the number of bookings as the message count and repeats the UNB
            // reference; with an empty list it writes "UNZ+0+" with no messages at all.
            w.WriteLine("UNZ+" + headData.Count + "+" + unbref + "'");
            // The writer is closed before the stream it wraps. This is what flushes the buffered
            // text to the file before the path is returned.
            w.Close();
            fs.Close();

            // The returned path points to the complete file.
            return filename;
        }

        
    }
}
