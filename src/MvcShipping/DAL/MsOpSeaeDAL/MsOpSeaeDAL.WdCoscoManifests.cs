/*
 * Writes shipping-manifest EDI messages as colon-separated text files, one file per call, and
 * returns the file's path. Each method opens a new timestamped file under path, writes a 00
 * header, then walks headData writing vessel, bill, party, cargo, marks, description and container
 * lines for each record, and for most formats ends with a 99 trailer carrying the running counter
 * k. When isbill is 1, bill fields come from GetBillData for the record's BSNO rather than from
 * the record itself. Container lines come from GetBodyList unless isnotctn is 1. CreateEdiWD uses
 * one fixed layout; CreateEdiCOSCO changes its header, vessel, bill and marks lines by type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;

using CalbeRo.MvcShipping.Models.MsOpSeae;

using System.IO;
using CalbeRo.MvcShipping.Models.FtpSet;

using ICSharpCode.SharpZipLib.Zip;

using CalbeRo.MvcShipping.Models.MsOpSeaeBill;

namespace CalbeRo.MvcShipping.DAL.MsOpSeaeDAL
{
    public partial class MsOpSeaeDAL
    {
        /// <summary>
        /// Builds a manifest file in one fixed layout, with no type-specific branches. Every record
        /// in headData gets its own 10 and 11 vessel lines, then 12/13 bill lines, 16 to 19 party
        /// lines, 41/43 cargo lines, 44 marks, 47 description and 51 container lines. type is used
        /// only to pass on to GetPortEDICode. usercode is not read here.
        /// </summary>
        public static string CreateEdiWD(List<MsOpSeae> headData, string usercode, string path, string mblno, string filerole, 
            CodeFtpSet ftpset, string type,int isbill,int isnotctn)
        {
            // The name is the MBL number followed by a timestamp down to milliseconds, so repeated
            // calls for the same bill usually get distinct files. Any file that already has the
            // same name is deleted first.
            string filename = path + "\\" + mblno + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".txt";
            if (File.Exists(filename))
            {
                File.Delete(filename);
            }

            FileStream fs = new FileStream(filename, FileMode.Create);
            // Encoding.Default is the machine's default code page on .NET Framework, so non-ASCII
            // text in party or description fields is written in that code page.
            StreamWriter m_streamWriter = new StreamWriter(fs, Encoding.Default);

            // Counter written into the 99 trailer. Here it starts at 0, and the header, 10, 11,
            // 12, 13 and party lines do not add to it.
            int k = 0;

            // Replaced for each record by GetBillData when isbill is 1. Otherwise it stays as this
            // empty instance and is never read.
            MsOpSeaeBill n = new MsOpSeaeBill();

            // The role written into the 00 header is always 9C here, whatever value the caller
            // passes in.
            filerole = "9C";
            m_streamWriter.WriteLine("00:IFCSUM:MANIFEST:" + filerole + ":" + ftpset.SENDCODE + ":" + ftpset.RECEIVECODE + ":" + DateTime.Now.ToString("yyMMddHHmm"));
            foreach (MsOpSeae o in headData)
            {
                // BSNO is placed inside a quoted filter string. Single quotes are doubled so the
                // value stays inside the literal, and a null BSNO becomes an empty string.
                if (isbill == 1) n = GetBillData("BSNO='" + (o.BSNO ?? "").Replace("'", "''") + "'");

                m_streamWriter.WriteLine("10::" + o.VESSEL + "::" + o.VOYNO + "::" + o.LANE + ":" 
                    + GetDateStr(o.ETA, "yyyyMMdd") + ":" + GetDateStr(o.ETD, "yyyyMMdd") + ":::::" + o.TEU.ToString()  + ":'");

                m_streamWriter.WriteLine("11:" + ftpset.SENDCODE + ":" + o.CARRIER + "'");

                // Freight term flag: it becomes C when the freight text contains FREIGHT COLLECT,
                // and stays P otherwise. The text is read from the bill when isbill is 1, and from
                // the record otherwise.
                string bk = "P";
                if (isbill == 1)
                {
                    if (n.BLFRT.IndexOf("FREIGHT COLLECT") >= 0) bk = "C";
                }
                else
                {
                    if (o.BLFRT.IndexOf("FREIGHT COLLECT") >= 0) bk = "C";
                }

                if (isbill == 1)
                {
                    m_streamWriter.WriteLine("12:" + n.MBLNO.Trim() + "::::::" + GetPortEDICode(n.PORTLOADID, type) + ":"
                                                  + n.PORTLOAD + ":" + n.SERVICE + ":" + bk + "::::::'");
                    m_streamWriter.WriteLine("13:" + GetPortEDICode(n.PORTDISCHARGEID, type) + ":" + n.PORTDISCHARGE + ":"
                                                  + GetPortEDICode(n.DESTINATIONID, type) + ":" + n.DESTINATION + "::::" + n.ISSUEPLACE + "::'");
                }
                else
                {
                    m_streamWriter.WriteLine("12:" + o.MBLNO.Trim() + "::::::" + GetPortEDICode(o.PORTLOADID, type) + ":"
                                                  + o.PORTLOAD + ":" + o.SERVICE + ":" + bk + "::::::'");
                    m_streamWriter.WriteLine("13:" + GetPortEDICode(o.PORTDISCHARGEID, type) + ":" + o.PORTDISCHARGE + ":"
                                                  + GetPortEDICode(o.DESTINATIONID, type) + ":" + o.DESTINATION + "::::" + o.ISSUEPLACE + "::'");
                    
                }
                string ss = "";
                if(isbill == 1) ss = formatEdiStr(n.SHIPPER); else ss = formatEdiStr(o.SHIPPER);
                // Party text is cleaned by formatEdiStr and then cut into 35-character pieces.
                // formatListStr is asked for up to 6 of them on one line.
                List<string> list = formatlengthStr(ss, 35);
                if (list.Count > 0)
                {
                    m_streamWriter.WriteLine("16::" + formatListStr(list, 6) + "'");
                }
                if (isbill == 1) ss = formatEdiStr(n.CONSIGNEE); else ss = formatEdiStr(o.CONSIGNEE); 
                list = formatlengthStr(ss, 35);
                if (list.Count > 0)
                {
                    m_streamWriter.WriteLine("17::" + formatListStr(list, 6) + "'");
                }
                if (isbill == 1) ss = formatEdiStr(n.NOTIFYPARTY); else ss = formatEdiStr(o.NOTIFYPARTY); 
                list = formatlengthStr(ss, 35);
                if (list.Count > 0)
                {
                    m_streamWriter.WriteLine("18::" + formatListStr(list, 6) + "'");
                }
                // The agent goes on a 19 line. This layout has four party lines, from 16 to 19.
                if (isbill == 1) ss = formatEdiStr(n.AGENT); else ss = formatEdiStr(o.AGENT); 
                list = formatlengthStr(ss, 35);
                if (list.Count > 0)
                {
                    m_streamWriter.WriteLine("19::" + formatListStr(list, 6) + "'");
                }
                string s = o.CARGOID; if (s == "") s = "S";
                // The 41 cargo line carries the package count, package kind, weight and volume,
                // with the literal 1 and 0 in its first two fields.
                m_streamWriter.WriteLine("41:1:0:" + o.PKGS.ToString() + "::" + o.KINDPKGS + ":" + o.KGS.ToString() + "::" + o.CBM.ToString() + "'");
                // The 41 line adds 10 to k and the 43 line adds 1. Each 44, 47 and 51 line after
                // them adds 1.
                k = k + 10;
                m_streamWriter.WriteLine("43::" + o.DCLASS +":none:" 
                                     + o.DUNNO + ":none:::::::::'");
                k = k + 1;
                if (isbill == 1) ss = formatEdiStr(n.MARKS); else ss = formatEdiStr(o.MARKS); 
                // Marks are cut into 300-character pieces. A single 44 line is written from them
                // through formatListStr with 5.
                list = formatlengthStr(ss, 300);
                if (list.Count > 0)
                {
                    m_streamWriter.WriteLine("44:" + formatListStr(list, 5) + "'");
                    k = k + 1;
                }
                if (isbill == 1) ss = formatEdiStr(n.DESCRIPTION); else ss = formatEdiStr(o.DESCRIPTION); 
                list = formatlengthStr(ss, 300);
                // Pieces are packed five to a 47 line. With 7 pieces, the first five build
                // "47:p0:p1:p2:p3:p4". At the sixth piece count is 6, so that line is written, and
                // "47:p5:" starts with count reset. The seventh piece makes "47:p5:p6:", which is
                // written after the loop.
                int count = 1;
                string str = "";
                if (list.Count > 0)
                {
                    for (int i = 0; i < list.Count; i++)
                    {
                        if (count <= 5)
                        {
                            // The fifth piece gets no trailing colon, so a full line has exactly
                            // four separators after the prefix.
                            if (count == 1) str = "47:" + list[i] + ":";
                            else if (count == 5) str = str + list[i];
                            else str = str + list[i] + ":";
                        }
                        else
                        {
                            count = 1;
                            m_streamWriter.WriteLine(str + "'");
                            str = "47:" + list[i] + ":";
                            k = k + 1;
                        }

                        count = count + 1;
                    }
                }

                // Writes the last, partly filled 47 line. str stays empty only when the
                // description gave no pieces.
                if (str != "")
                {
                    m_streamWriter.WriteLine(str + "'");
                    k = k + 1;
                }
                // With isnotctn set, one placeholder 51 line with empty fields stands in for the
                // container list.
                if (isnotctn == 1)
                {
                    m_streamWriter.WriteLine("51:001:::::::::::::::'");
                    k = k + 1;
                }
                else
                {
                    List<MsOpSeaeDetail> body = GetBodyList("BSNO='" + (o.BSNO ?? "").Replace("'", "''") + "'");
                    foreach (MsOpSeaeDetail l in body)
                    {
                        // SIZE and CTN are joined with no separator between them, and F is written
                        // as a literal in the next field.
                        m_streamWriter.WriteLine("51:001:" + l.CNTRNO + ":" + l.SEALNO + ":"
                                             + l.SIZE.ToString()
                                             + l.CTN + ":F:" + l.PKGS.ToString() + ":"
                                             + l.KGS.ToString() + ":'");
                        k = k + 1;
                    }
                }

            }

            // Example for one record with one marks line, one description line and two containers:
            // the 41 line gives 10, the 43 line gives 11, 44 gives 12, 47 gives 13, the two 51
            // lines give 15, and this step gives 16, so the trailer reads "99:16'".
            k = k + 1;
            m_streamWriter.WriteLine("99:" + k.ToString() + "'");

            // The writer is closed before the stream it wraps. The caller gets the path of the
            // finished file.
            m_streamWriter.Close();
            fs.Close();
            return filename;
        }

        /// <summary>
        /// Builds a manifest whose layout depends on type. COSCOEDIKR uses its own CN1101 header,
        /// and COSCOEDIJP, COSCOEDIKR and YDEDISF each change some lines. sportload, sportdischarge
        /// and srecerverop are caller-supplied values; only the first two are read here, as
        /// port-code overrides.
        /// </summary>
        public static string CreateEdiCOSCO(List<MsOpSeae> headData, string usercode, string path, string mblno,string filerole,
            CodeFtpSet ftpset, string type,int isbill,int isnotctn,string sportload,string sportdischarge,string srecerverop)
        {
            string filename = path + "\\" + mblno + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".txt";
            if (File.Exists(filename))
            {
                File.Delete(filename);
            }

            FileStream fs = new FileStream(filename, FileMode.Create);
            StreamWriter m_streamWriter = new StreamWriter(fs, Encoding.Default);

            // Unlike CreateEdiWD, k counts the header, the vessel lines and the 99 trailer itself,
            // so it tracks the number of lines written.
            int k = 0;

            MsOpSeaeBill n = new MsOpSeaeBill();

            // The 10 and 11 vessel lines are written only once, from the first record, so all
            // records in the file share that vessel and voyage.
            bool firstset = true;

            if (type == "COSCOEDIKR")
            {
                // The Korean format uses a CN1101 header with the literal 1.0 appended after the
                // timestamp. Every other type uses the IFCSUM manifest header with a ten-digit
                // timestamp.
                m_streamWriter.WriteLine("00:CN1101::" + filerole + ":" + ftpset.SENDCODE + ":" + ftpset.RECEIVECODE + ":"
                    + DateTime.Now.ToString("yyyyMMddHHmmsss") 
                    + "1.0'");
            }
            else
            {
                m_streamWriter.WriteLine("00:IFCSUM:MANIFEST:" + filerole + ":" + ftpset.SENDCODE + ":" + ftpset.RECEIVECODE + ":" 
                    + DateTime.Now.ToString("yyMMddHHmm") 
                    + "'");
            }
            k = k + 1;

            foreach (MsOpSeae o in headData)
            {
                if (isbill == 1) n = GetBillData("BSNO='" + (o.BSNO ?? "").Replace("'", "''") + "'");
                filerole = "9";

                if (firstset)
                {
                    if (type == "COSCOEDIJP")
                    {
                        // The loading port name is cut at its first comma, so "A, B" becomes "A".
                        string lionltt = o.PORTLOAD;
                        if (lionltt.IndexOf(",") != -1) lionltt = lionltt.Substring(0,lionltt.IndexOf(","));
                        string lionlot = "";
                        // A non-empty sportload is used as the loading port code. Otherwise the
                        // code is looked up from the record's PORTLOADID.
                        if (sportload != "") lionlot = sportload; else lionlot = GetPortEDICode(o.PORTLOADID, type);
                        m_streamWriter.WriteLine("10::" + o.VESSEL + "::" + o.VOYNO + "::::"
                                                 + GetDateStr(o.ETD, "yyyyMMdd") + "2000:" +
                                                 lionlot + ":" + lionltt + ":::'");
                        // For JP and KR, the 11 line carries the carrier code from GetCustEdi and
                        // the ETA with 2000 appended. Other types write a fixed 11 line.
                        m_streamWriter.WriteLine("11:" + GetCustEdi(o.CARRIER) + ":" + GetDateStr(o.ETA, "yyyyMMdd") + "2000'");
                    }
                    else if (type == "COSCOEDIKR")
                    {
                        string lionlot = "";
                        if (sportload != "") lionlot = sportload; else lionlot = GetPortEDICode(o.PORTLOADID, type);
                        m_streamWriter.WriteLine("10:a:" + o.VESSEL + "::" + o.VOYNO + "::::"
                                                 + GetDateStr(o.ETD, "yyyyMMdd") + ":" +
                                                 lionlot + ":" + o.PORTLOAD + "::::1'");
                        m_streamWriter.WriteLine("11:" + GetCustEdi(o.CARRIER) + ":" + GetDateStr(o.ETA, "yyyyMMdd") + "2000'");
                    }
                    else
                    {
                        string lionlot = "";
                        if (sportload != "") lionlot = sportload; else lionlot = GetPortEDICode(o.PORTLOADID, type);
                        m_streamWriter.WriteLine("10::" + o.VESSEL + ":" + o.VOYNO + "::::"
                                                 + GetDateStr(o.ETD, "yyyyMMdd") + ":" +
                                                 lionlot + ":" + o.PORTLOAD + "'");
                        m_streamWriter.WriteLine("11:00036:'");
                    }
                    firstset = false;
                    // These 2 count the 10 and 11 lines. This happens once, inside the
                    // first-record block.
                    k = k + 2;
                }

                

                string bk = "P";
                if (isbill == 1)
                {
                    // The freight flag is taken from GetFrtEDICode applied to the bill's or the
                    // record's freight text, so the P set just above is always overwritten.
                    bk = GetFrtEDICode(n.BLFRT);

                }
                else
                        bk = GetFrtEDICode(o.BLFRT);

                if (isbill == 1)
                {
                    string lionltt = "";
                    // Both overrides are taken together when sportload is non-empty. Otherwise
                    // both codes are looked up from the record's port ids, even in the bill
                    // branch, where port names still come from the bill.
                    if (sportload != "") lionltt = sportload; else lionltt = GetPortEDICode(o.PORTLOADID, type);
                    string lionlot = "";
                    if (sportload != "") lionlot = sportdischarge; else lionlot = GetPortEDICode(o.PORTDISCHARGEID, type);
                    m_streamWriter.WriteLine("12:" + n.MBLNO.Trim() + "::::::" + lionltt + ":"
                                                  + n.PORTLOAD + ":" + n.SERVICE + ":" + bk + ":" + GetDateStr(o.ETD, "yyyyMMdd") + "'");
                    m_streamWriter.WriteLine("13:" + lionlot + ":" + n.PORTDISCHARGE + ":"
                                                  + GetPortEDICode(n.PLACEDELIVERYID, type) + ":" + n.PLACEDELIVERY + "'");
                    
                }
                else
                {
                    string lionltt = "";
                    if (sportload != "") lionltt = sportload; else lionltt = GetPortEDICode(o.PORTLOADID, type);
                    string lionlot = "";
                    if (sportload != "") lionlot = sportdischarge; else lionlot = GetPortEDICode(o.PORTDISCHARGEID, type);
                    if (type == "COSCOEDIJP")
                    {
                        // JP and KR repeat the loading code and name twice in the 12 line. KR also
                        // appends package count, kind, weight and volume.
                        m_streamWriter.WriteLine("12:" + o.MBLNO.Trim() + "::::" + lionltt + ":"
                                                  + o.PORTLOAD + ":" + lionltt + ":" + o.PORTLOAD + ":" + o.SERVICE + ":" + bk + ":"
                                                  + GetDateStr(o.ETD, "yyyyMMdd") + "2000::::'");
                    }
                    else if (type == "COSCOEDIKR")
                        m_streamWriter.WriteLine("12:" + o.MBLNO.Trim() + "::::" + lionltt + ":"
                                                  + o.PORTLOAD + ":" + lionltt + ":" + o.PORTLOAD + ":" + o.SERVICE + ":" + bk + ":"
                                                  + GetDateStr(o.ETD, "yyyyMMdd") + "::::::" + o.PKGS.ToString() + ":" + o.KINDPKGS + ":" + o.KGS.ToString()
                                                  + ":" + o.CBM + "::::::'");
                    else
                    {
                            m_streamWriter.WriteLine("12:" + o.MBLNO.Trim() + "::::::" + lionltt + ":"
                                                  + o.PORTLOAD + ":" + o.SERVICE + ":" + bk + ":"
                                                  + GetDateStr(o.ETD, "yyyyMMdd") + "'");
                    }
                    if (type == "COSCOEDIKR")
                    {
                        m_streamWriter.WriteLine("13:" + lionlot + ":" + o.PORTDISCHARGE + ":"
                                                  + lionlot + ":" + o.PLACEDELIVERY + "::::::::'");
                    }
                    else
                    {
                        m_streamWriter.WriteLine("13:" + lionlot + ":" + o.PORTDISCHARGE + ":"
                                                  + lionlot + ":" + o.PLACEDELIVERY + ":::::'");
                    }
                }
                // Counts the 12 and 13 lines, which are written on every path above.
                k = k + 2;
                string ss = "";
                List<string> list = formatlengthStr(ss, 35);
                // For KR and YDEDISF, the 16 line is a fixed name, and the agent text fills both
                // the 17 and 18 lines. Other types write shipper, consignee and notify party.
                if (type == "COSCOEDIKR" || type == "YDEDISF")
                {
                    m_streamWriter.WriteLine("16::NORTHWIND FREIGHT COMPANY::::::::::" + "'");
                    ss = formatEdiStr(o.AGENT);

                    list = formatlengthStr(ss, 35);
                    if (list.Count > 0)
                    {
                        m_streamWriter.WriteLine("17::" + formatListStr(list, 6) + "'");
                    }
                    if (list.Count > 0)
                    {
                        m_streamWriter.WriteLine("18::" + formatListStr(list, 6) + "'");
                    }
                }
                else
                {
                    if (isbill == 1) ss = formatEdiStr(n.SHIPPER); else ss = formatEdiStr(o.SHIPPER);
                    list = formatlengthStr(ss, 35);
                    if (list.Count > 0)
                    {
                        m_streamWriter.WriteLine("16::" + formatListStr(list, 6) + "'");
                    }
                    if (isbill == 1) ss = formatEdiStr(n.CONSIGNEE); else ss = formatEdiStr(o.CONSIGNEE);
                    list = formatlengthStr(ss, 35);
                    if (list.Count > 0)
                    {
                        m_streamWriter.WriteLine("17::" + formatListStr(list, 6) + "'");
                    }
                    if (isbill == 1) ss = formatEdiStr(n.NOTIFYPARTY); else ss = formatEdiStr(o.NOTIFYPARTY);
                    list = formatlengthStr(ss, 35);
                    if (list.Count > 0)
                    {
                        m_streamWriter.WriteLine("18::" + formatListStr(list, 6) + "'");
                    }
                }

                // An empty cargo id defaults to S. The id goes into the 41 line and also chooses
                // the 43 line below.
                string s = o.CARGOID; if (s == "") s = "S";
                // Weight is written with two decimals and volume with three, so 1234.5 kg becomes
                // 1234.50.
                m_streamWriter.WriteLine("41:001:" + s + ":" 
                    + o.PKGS.ToString() + "::" + o.KINDPKGS + ":" + string.Format("{0:0.00}",o.KGS) + "::" + string.Format("{0:0.000}",o.CBM) + "'");

                // k is raised by 4 for the three party lines and the 41 line; a party line is
                // always written, as formatlengthStr gives at least one piece even for empty text.
                k = k + 4;

                // Cargo id D adds a 43 line with the dangerous-goods class and UN number.
                if (s == "D")
                {
                    m_streamWriter.WriteLine("43:"+o.DCLASS+":" 
                                     + o.DUNNO  + ":::'");
                    k = k + 1;
                }

                // Cargo id R adds a 43 line with the temperature id, set point, minimum and
                // maximum.
                if (s == "R")
                {
                    m_streamWriter.WriteLine("43:" + o.TEMPID + ":"
                                        + o.TEMPSET + ":" + o.TEMPMIN + ":" + o.TEMPMAX + "'");
                    k = k + 1;
                }

                if (isbill == 1) ss = formatEdiStr(n.MARKS); else ss = formatEdiStr(o.MARKS);
                // Marks are cut into 35-character pieces, with up to five pieces on each 44 line.
                list = formatlengthStr(ss, 35);
                // The loop runs list.Count / 5 + 1 times. With 7 pieces it runs twice: the second
                // line holds pieces 5 and 6 followed by empty fields. With exactly 5 pieces, the
                // second pass holds no text and is dropped by the check below.
                for (int i = 0; i <= list.Count / 5; i++)
                {
                    string q = "44:";
                    // JP and KR put 001 straight after the 44 prefix, before the first piece.
                    if (type == "COSCOEDIJP" || type == "COSCOEDIKR") q = "44:001";
                    for (int j = 0; j < 5; j++)
                    {
                        if (i*5+j < list.Count) q = q + list[i*5+j];
                        if (j < 4) q = q + ":";
                    }
                    // A line holding only its prefix and four colons, for example "44:::::", is
                    // not written.
                    if (q != "44:::::" && q != "44:001::::")
                    {
                        m_streamWriter.WriteLine(q + "'");
                        k = k + 1;
                    }
                }

                if (isbill == 1) ss = formatEdiStr(n.DESCRIPTION); else ss = formatEdiStr(o.DESCRIPTION); 
                // Description pieces are 70 characters here, packed five to a 47 line in the same
                // way as in CreateEdiWD.
                list = formatlengthStr(ss, 70);
                int count = 1;
                string str = "";
                if (list.Count > 0)
                {
                    for (int i = 0; i < list.Count; i++)
                    {
                        if (count <= 5)
                        {
                            if (count == 1)
                            {
                                // JP and KR start each 47 line with 47:001, both for the first
                                // line and for every line started after a full one.
                                if (type == "COSCOEDIJP" || type == "COSCOEDIKR") str = "47:001:" + list[i] + ":";
                                else str = "47:" + list[i] + ":";
                            }
                            else if (count == 5) str = str + list[i];
                            else str = str + list[i] + ":";
                        }
                        else
                        {
                            count = 1;
                            m_streamWriter.WriteLine(str + "'");
                            if (type == "COSCOEDIJP" || type == "COSCOEDIKR")
                                str = "47:001:" + list[i] + ":";
                            else str = "47:" + list[i] + ":";
                            k = k + 1;
                        }

                        count = count + 1;
                    }
                }

                if (str != "" )
                {
                    m_streamWriter.WriteLine(str + "'");
                    k = k + 1;
                }
                if (isnotctn == 1)
                {
                    m_streamWriter.WriteLine("51:001:::::::::::::::'");
                    k = k + 1;
                }
                else
                {
                    // Each record's containers are fetched by the record's BSNO, using the same
                    // quote-doubled filter as the bill lookup.
                    List<MsOpSeaeDetail> body = GetBodyList("BSNO='" + (o.BSNO ?? "").Replace("'", "''") + "'");
                    foreach (MsOpSeaeDetail l in body)
                    {
                        m_streamWriter.WriteLine("51:001:" + l.CNTRNO + ":" + l.SEALNO + ":"
                                             + l.SIZE.ToString()
                                             + l.CTN + ":F:" + l.PKGS.ToString() + ":"
                                             + l.KGS.ToString() + ":'");
                        k = k + 1;
                    }
                }

            }

            // JP files end without a 99 trailer. For the other types, k is raised once more so the
            // count includes the trailer line itself.
            if (type != "COSCOEDIJP")
            {
                k = k + 1;
                m_streamWriter.WriteLine("99:" + k.ToString() + "'");
            }

            m_streamWriter.Close();
            fs.Close();
            return filename;
        }        
    }
}
