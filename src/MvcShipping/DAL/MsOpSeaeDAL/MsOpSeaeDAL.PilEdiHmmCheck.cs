/*
 * Writes a fixed-width PIL bill-of-lading EDI file and checks bills before an EDI export.
 * CreateEdiPIL loops over the given bills and writes each record as one line padded to 250
 * characters. Each bill gets this sequence: header 00, vessel 11, bill 12, routing 13, parties
 * 16/17/18/21/26, then per container group 41, marks 44, description 47, containers 51 and reefer
 * 54, and closing 73B. A single 99 trailer ends the file. IsCreateEdiHMM reads the same bill
 * fields and appends an error line for each missing or unusable value; an empty result means every
 * check passed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.IO;
using System.Text;
using CalbeRo.MvcShipping.Models.MsOpSeae;
using CalbeRo.MvcShipping.Models.MsOpSeaeBill;
using CalbeRo.MvcShipping.Models.FtpSet;
namespace CalbeRo.MvcShipping.DAL.MsOpSeaeDAL
{
    public partial class MsOpSeaeDAL
    {
        #region PIL提单EDI
        /// <summary>
        /// 创建PIL提单EDI
        /// </summary>
        /// <param name="headData">提单</param>
        /// <param name="path">路径</param>
        /// <param name="mblno">主提单号</param>
        /// <param name="filetype">文件类型</param>
        /// <param name="portload">装货港</param>
        /// <param name="agent">目的港代理</param>
        /// <param name="cagent">中国代理</param>
        /// <param name="forward">目的港传真</param>
        /// <returns>文件路径</returns>
        public static string CreateEdiPIL(List<MsOpSeae> headData, string usercode, string path, string mblno, string filetype, CodeFtpSet ftpset, string portload, string agent, string cagent, string forward)
        {
            // File-name suffix: "E" files are named ESI and all others EDI, so both kinds for one
            // bill can sit in the same folder.
            string mmhead = "";
            if (filetype == "E")
                mmhead = "ESI";
            else
                mmhead = "EDI";
            string ssiauth = "";
            #region 编辑PIL格式装载文件
            // The sender code in the 00 header comes from the FTP settings: the sub-company code
            // for "E" files and the main send code otherwise.
            if (filetype == "E")
                ssiauth = ftpset.SENDSUBCOMPANYCODE;
            else
                ssiauth = ftpset.SENDCODE;


            // For example, mblno "ABC123" with filetype "E" gives path\ABC123ESI.pms.
            string strDir = path + "\\" + mblno + mmhead + ".pms";
            // Any earlier file for the same bill and kind is removed, so each run starts from an
            // empty file.
            if (File.Exists(strDir))
            {
                File.Delete(strDir);
            }
            FileStream aa;
            StreamWriter bb;
            aa = new FileStream(strDir, FileMode.Create);
            // Encoding.Default uses the system's default code page, so non-ASCII text is written
            // in that code page and not as UTF-8.
            bb = new StreamWriter(aa, Encoding.Default);
            // shcount counts the bills written and feeds the 99 trailer record.
            int shcount = 0;
            MsOpSeaeAms msopams = new MsOpSeaeAms();
            string whform = "";
            foreach (MsOpSeae shhead in headData)
            {
                // Every record built in this loop is prefixed by a two-digit record type and
                // padded to 250 characters before writing.
                shcount++;
                // The 00 header is written once per bill, not once per file. It holds the sender
                // code, the current time as yyyyMMddHHmm and the load port twice, then a version
                // tag.
                whform = "00DOC" + GetSpaceStr("", 22, " ") + GetSpaceStr(ssiauth, 8, " ") + GetSpaceStr("", 6, " ")
                    + System.DateTime.Now.ToString("yyyyMMddHHmm") + GetSpaceStr("", 1, " ") + portload + portload;
                if (filetype == "E")
                    whform = whform + "4.01";
                else
                    whform = whform + "PBK";
                bb.WriteLine(GetSpaceStr(whform, 250, " "));

                string eta = "";
                // A missing ETA falls back to today's date as yyyyMMdd. A given ETA only has its
                // dashes removed, so "yyyy-MM-dd" becomes the eight digits the record expects.
                if (shhead.ETA == "" || shhead.ETA == null)
                {
                    eta = System.DateTime.Now.ToString("yyyyMMdd");
                }
                else
                    eta = shhead.ETA.Replace("-", "");
                string etd = "";
                // A missing ETD is written as eight spaces instead of a date, so the fields after
                // it keep their positions.
                if (shhead.ETD == "" || shhead.ETD == null)
                {
                    etd = GetSpaceStr("", 8, " ");
                }
                else
                    etd = shhead.ETD.Replace("-", "");
                // Vessel record 11 holds the call sign, vessel name and voyage, then ETA and ETD.
                // It also holds a 12-character key made from call sign plus voyage, and ends with
                // the ETA repeated.
                whform = "11" + GetSpaceStr("", 1, " ") + GetSpaceStr(shhead.VESSELID, 10, " ") + GetSpaceStr(shhead.VESSEL, 20, " ")
                    + GetSpaceStr(shhead.VOYNO, 8, " ") + eta + etd + GetSpaceStr(shhead.VESSELID + shhead.VOYNO, 12, " ") + eta;
                bb.WriteLine(GetSpaceStr(whform, 250, " "));

                msopams = GetAmsData("BSNO='" + (shhead.BSNO ?? "").Replace("'", "''") + "'");
                string feetype = "P";
                // Freight term flag: "C" when BLFRT contains "FREIGHT COLLECT" anywhere, otherwise
                // "P".
                if (shhead.BLFRT.IndexOf("FREIGHT COLLECT") >= 0)
                    feetype = "C";
                // The first 20-character field of record 12 holds the order number for "E" files
                // and a lone "+" for others.
                if (filetype == "E")
                    whform = GetSpaceStr(shhead.ORDERNO, 20, " ");
                else
                    whform = GetSpaceStr("+", 20, " ");
                whform = "12" + whform + GetSpaceStr(shhead.MBLNO, 20, " ");
                // Only loads from CNTAO repeat the master bill number in the second 20-character
                // field; other ports leave it blank.
                if (portload == "CNTAO")
                    whform = whform + GetSpaceStr(shhead.MBLNO, 20, " ");
                else
                    whform = whform + GetSpaceStr("", 20, " ");
                // Record 12 lists the discharge port code before the load port code, both looked
                // up with the "PIL" mapping. The service term maps through GetPILServiceStr, and
                // the freight flag is followed by two fixed "N" flags.
                whform = whform + GetSpaceStr("", 5, " ") + GetSpaceStr(GetPortEDICode(shhead.PORTDISCHARGEID, "PIL"), 5, " ") + GetSpaceStr(GetPortEDICode(shhead.PORTLOADID, "PIL"), 5, " ")
                    + "FFPP" + GetSpaceStr(GetPILServiceStr(shhead.SERVICE), 2, " ") + GetSpaceStr("", 3, " ") + feetype + "NN";
                // An empty closing date leaves eight spaces. Any other value is parsed with
                // Convert.ToDateTime and reformatted as yyyyMMdd.
                if (shhead.CLOSINGDATE == "")
                {
                    whform = whform + GetSpaceStr("", 8, " ");
                }
                else
                    whform = whform + Convert.ToDateTime(shhead.CLOSINGDATE).ToString("yyyyMMdd");
                // For CNSHA loads of non-"E" files this bill-number field is blank; every other
                // combination repeats MBLNO.
                if (portload == "CNSHA"&&filetype!="E")
                {
                    whform = whform + GetSpaceStr("", 20, " ");
                }
                else
                    whform = whform + GetSpaceStr(shhead.MBLNO, 20, " ");
                whform = whform + GetSpaceStr("", 20, " ") + "F" + GetSpaceStr("", 20, " ") + GetSpaceStr("", 20, " ") + GetSpaceStr("", 12, " ");
                // Here ETD is parsed as a date and reformatted, unlike record 11, where only its
                // dashes were stripped.
                if (shhead.ETD == "")
                {
                    whform = whform + GetSpaceStr("", 8, " ");
                }
                else
                    whform = whform + Convert.ToDateTime(shhead.ETD).ToString("yyyyMMdd");
                whform = whform + GetSpaceStr("PI", 3, " ") + GetSpaceStr("PI", 3, " ");
                bb.WriteLine(GetSpaceStr(whform, 250, " "));

                // Routing record 13 orders the codes as load port, discharge port, then place of
                // delivery, with blank fillers between them.
                whform = "13" + GetSpaceStr("", 3, " ") + GetSpaceStr(GetPortEDICode(shhead.PORTLOADID, "PIL"), 5, " ") + GetSpaceStr(GetPortEDICode(shhead.PORTDISCHARGEID, "PIL"), 5, " ")
                    + GetSpaceStr("", 5, " ") + GetSpaceStr(GetPortEDICode(shhead.PLACEDELIVERYID, "PIL"), 5, " ") + GetSpaceStr("", 20, " ") + GetSpaceStr("", 10, " ") + GetSpaceStr("", 45, " ") + GetSpaceStr("", 15, " ");
                // The trailing flag depends on characters 3–5 of the discharge port's PIL code, so
                // that code must be at least five characters long. A code ending in one of the
                // listed three letters gets "U"; all others get "N".
                string einland = GetPortEDICode(shhead.PORTDISCHARGEID, "PIL").Substring(2, 3);
                if (einland == "SSZ" || einland == "BUE" || einland == "MVD" || einland == "PNG" || einland == "NVT" || einland == "RIO")
                    whform = whform + "U";
                else
                    whform = whform + "N";
                bb.WriteLine(GetSpaceStr(whform, 250, " "));

                // Shipper record 16. The party text is cut into 35-character lines by
                // formatlengthStr and appended after the blank prefix fields.
                whform = "16" + GetSpaceStr("", 3, " ") + GetSpaceStr("", 10, " ") + GetSpaceStr("", 3, " ") + GetSpaceStr("", 4, " ");

                string str = "";
                str = shhead.SHIPPER;
                List<string> liststr = formatlengthStr(str, 35);
                for (int zj = 0; zj < liststr.Count; zj++)
                {
                    // At most seven 35-character lines are kept (indexes 0–6); any further lines
                    // are dropped.
                    if (zj > 6)
                    {
                        break;
                    }
                    whform = whform + GetSpaceStr(liststr[zj], 35, " ");
                }
                bb.WriteLine(GetSpaceStr(whform, 250, " "));

                whform = "17" + GetSpaceStr("", 3, " ");
                string einfreitype = shhead.BLFRT;
                // Record 17 uses the destination agent only when BLFRT is exactly "FREIGHT
                // PREPAID". Any other value, including an empty one, selects the China agent.
                if (einfreitype == "FREIGHT PREPAID")
                    whform = whform + GetSpaceStr(agent, 10, " ");
                else
                    whform = whform + GetSpaceStr(cagent, 10, " ");
                // CNTAO loads of non-"E" files leave the three-character branch field blank; all
                // others send "001".
                if (portload == "CNTAO" && filetype != "E")
                {
                    whform = whform + GetSpaceStr("", 3, " ");
                }
                else
                    whform = whform + GetSpaceStr("001", 3, " ");
                whform = whform + GetSpaceStr("", 4, " ") + GetSpaceStr(forward, 35, " ");
                bb.WriteLine(GetSpaceStr(whform, 250, " "));

                whform = "18" + GetSpaceStr("", 3, " ");
                // Record 18 sends the contract number when one is set. Without one it falls back
                // to the same prepaid/collect agent choice as record 17.
                if (shhead.CONTRACTNO == "")
                {
                    einfreitype = shhead.BLFRT;
                    if (einfreitype == "FREIGHT PREPAID")
                        whform = whform + GetSpaceStr(agent, 10, " ");
                    else
                        whform = whform + GetSpaceStr(cagent, 10, " ");
                }
                else
                    whform = whform + GetSpaceStr(shhead.CONTRACTNO, 10, " ");
                if (portload == "CNTAO" && filetype != "E")
                {
                    whform = whform + GetSpaceStr("", 3, " ");
                }
                else
                    whform = whform + GetSpaceStr("001", 3, " ");
                whform = whform + GetSpaceStr("", 4, " ");
                str = "";
                einfreitype = shhead.BLFRT;
                // Prepaid bills put the shipper's text into record 18 and all other bills put the
                // consignee's.
                if (einfreitype == "FREIGHT PREPAID")
                    str = shhead.SHIPPER;
                else
                    str = shhead.CONSIGNEE;
                liststr = formatlengthStr(str, 35);
                for (int zj = 0; zj < liststr.Count; zj++)
                {
                    if (zj > 6)
                    {
                        break;
                    }
                    whform = whform + GetSpaceStr(liststr[zj], 35, " ");
                }
                bb.WriteLine(GetSpaceStr(whform, 250, " "));

                // Consignee record 21 uses the same seven-line, 35-character layout as record 16.
                whform = "21" + GetSpaceStr("", 3, " ") + GetSpaceStr("", 10, " ") + GetSpaceStr("", 3, " ") + GetSpaceStr("", 4, " ");

                str = "";
                str = shhead.CONSIGNEE;
                liststr = formatlengthStr(str, 35);
                for (int zj = 0; zj < liststr.Count; zj++)
                {
                    if (zj > 6)
                    {
                        break;
                    }
                    whform = whform + GetSpaceStr(liststr[zj], 35, " ");
                }
                bb.WriteLine(GetSpaceStr(whform, 250, " "));

                // Notify-party record 26 differs from records 16 and 21 only by the "1" after the
                // record type.
                whform = "26" + GetSpaceStr("", 2, " ") + "1" + GetSpaceStr("", 10, " ") + GetSpaceStr("", 3, " ") + GetSpaceStr("", 4, " ");

                str = "";
                str = shhead.NOTIFYPARTY;
                liststr = formatlengthStr(str, 35);
                for (int zj = 0; zj < liststr.Count; zj++)
                {
                    if (zj > 6)
                    {
                        break;
                    }
                    whform = whform + GetSpaceStr(liststr[zj], 35, " ");
                }
                bb.WriteLine(GetSpaceStr(whform, 250, " "));

                // The container flag closing each 41 record is "S" for shipper-owned containers
                // and "Y" otherwise.
                string ctnf = "Y";
                if (shhead.ISCONTAINERSOC)
                    ctnf = "S";
                List<MsOpSeaeDetail> bodylistsum;
                // The bill number is put inside a SQL string literal with single quotes doubled.
                // Each row returned becomes one container group, numbered from 1 by ctnnum.
                bodylistsum = GetBodyListSum("BSNO='" + (shhead.BSNO ?? "").Replace("'", "''") + "'");
                int ctnnum = 1;
                foreach (MsOpSeaeDetail bodyh in bodylistsum)
                {
                    // "E" and other files share records 41 and 44. They differ in the 47
                    // description layout, and in reefer 54 records (one per group versus one per
                    // container).
                    if (filetype == "E")
                    {
                        // Group record 41: the group number is padded with "0" to 3 places,
                        // container count to 6 and TEU to 4. Weight and volume are multiplied by
                        // 1000 and padded to 11 and 10 places. The goods code, container type and
                        // fixed units "KGMMTQ" follow.
                        whform = "41" + GetSpaceStr("", 3, " ") + GetSpaceStr(ctnnum.ToString(), 3, "0") + GetSpaceStr(GetGOODEDICode(shhead.GOODSNAME), 9, " ")
                            + "Y" + GetSpaceStr(bodyh.CTNNUM.ToString(), 6, "0") + GetSpaceStr(bodyh.TEU.ToString(), 4, "0") + GetSpaceStr((bodyh.KGS * 1000).ToString(), 11, "0")
                            + GetSpaceStr("", 11, "0") + GetSpaceStr((bodyh.CBM * 1000).ToString(), 10, "0") + GetSpaceStr("", 10, "0")
                            + GetSpaceStr("", 48, " ") + GetSpaceStr(GetGOODEDICode(shhead.GOODSNAME), 4, " ") + GetSpaceStr(bodyh.CTNALL, 4, " ") + "KGMMTQ" + ctnf;
                        bb.WriteLine(GetSpaceStr(whform, 250, " "));

                        str = shhead.MARKS;
                        liststr = formatlengthStr(str, 20);
                        // Marks go out as 20-character lines, twelve per 44 record, with Count/12
                        // + 1 records. For example, 13 lines give two records holding 12 and 1
                        // lines. Exactly 12 lines also give two records, the second carrying only
                        // its prefix.
                        for (int zj = 0; zj <= liststr.Count / 12; zj++)
                        {
                            whform = "44" + GetSpaceStr("", 3, " ") + GetSpaceStr(ctnnum.ToString(), 3, "0");
                            for (int zj2 = 0; zj2 < 12; zj2++)
                            {
                                if (zj * 12 + zj2 < liststr.Count)
                                    whform = whform + GetSpaceStr(liststr[zj * 12 + zj2], 20, " ");
                            }
                            bb.WriteLine(GetSpaceStr(whform, 250, " "));
                        }
                        str = shhead.DESCRIPTION;
                        liststr = formatlengthStr(str, 30);
                        // Description lines are 30 characters, eight per 47 record. For example,
                        // 17 lines give 17/8 + 1 = 3 records holding 8, 8 and 1 lines.
                        for (int zj = 0; zj <= liststr.Count / 8; zj++)
                        {
                            whform = "47" + GetSpaceStr("", 3, " ") + GetSpaceStr(ctnnum.ToString(), 3, "0");
                            for (int zj2 = 0; zj2 < 8; zj2++)
                            {
                                if (zj * 8 + zj2 < liststr.Count)
                                    whform = whform + GetSpaceStr(liststr[zj * 8 + zj2], 30, " ");
                            }
                            bb.WriteLine(GetSpaceStr(whform, 250, " "));
                        }
                        List<MsOpSeaeDetail> cntr;
                        // The container rows are reloaded for this bill and this group's container
                        // type, so each 51 record falls under the 41 group with the same CTNALL.
                        cntr = GetBodyList("BSNO='" + (shhead.BSNO ?? "").Replace("'", "''") + "' and CTNALL='" + (bodyh.CTNALL ?? "").Replace("'", "''") + "'");
                        int subcountlist = 1;
                        foreach (MsOpSeaeDetail cntrdetail in cntr)
                        {
                            // An empty container status defaults to "F" and is written back onto
                            // the detail object before use.
                            if (cntrdetail.CTNSTATUS == "")
                                cntrdetail.CTNSTATUS = "F";
                            // Rows without a container number write no 51 record, but subcountlist
                            // still advances. The sequence numbers therefore follow row positions,
                            // not the records written.
                            if (cntrdetail.CNTRNO != "")
                            {
                                // Container record 51: group and row numbers are padded to 3
                                // places, then come the container number, type code and status.
                                // Packages are padded to 6 places, and weight and volume (times
                                // 1000) to 9. The package code and seal number come last.
                                whform = "51" + GetSpaceStr("", 3, " ") + GetSpaceStr(ctnnum.ToString(), 3, "0") + GetSpaceStr(subcountlist.ToString(), 3, "0")
                                   + GetSpaceStr(cntrdetail.CNTRNO, 11, " ") + "Y" + GetCtnEDICode(bodyh.CTNALL, "PIL") + cntrdetail.CTNSTATUS + GetSpaceStr("", 3, " ") + GetSpaceStr("", 3, " ") + GetSpaceStr("", 3, " ")
                                   + GetSpaceStr("", 9, " ") + GetSpaceStr(cntrdetail.PKGS.ToString(), 6, "0") + GetSpaceStr(cntrdetail.KINDPKGS, 8, " ")
                                   + GetSpaceStr((cntrdetail.KGS * 1000).ToString(), 9, "0") + GetSpaceStr("", 9, "0") + GetSpaceStr((cntrdetail.CBM * 1000).ToString(), 9, "0")
                                   + GetSpaceStr("", 9, "0") + GetSpaceStr(GetPackageEDICode(cntrdetail.KINDPKGS, "PIL"), 5, " ") + GetSpaceStr("", 20, " ")
                                   + GetSpaceStr(cntrdetail.SEALNO, 20, " ")
                                   + GetSpaceStr("", 20, " ") + GetSpaceStr("", 20, " ") + GetSpaceStr("", 1, " ");
                                bb.WriteLine(GetSpaceStr(whform, 250, " "));
                            }
                            subcountlist++;
                        }
                        // For "E" files, reefer bills get one 54 record per group, with container
                        // sequence "000".
                        if (shhead.CARGOID == "R")
                        {
                            string first = "";
                            // Sign handling for the set temperature: for example, "-18" gives
                            // first "-" and stripped "18". 18 × 100 = 1800 is padded to four
                            // places, so the field reads "-1800"; "+5" reads "0" followed by the
                            // padded 500.
                            if (shhead.TEMPSET.IndexOf("-") >= 0)
                                first = "-";
                            else
                                first = "0";
                            // TEMPSET on the bill object itself is overwritten with the
                            // sign-stripped value, so later reads in this method see the stripped
                            // text.
                            shhead.TEMPSET = shhead.TEMPSET.Replace("+", "").Replace("-", "");
                            whform = "54" + GetSpaceStr("", 3, " ") + GetSpaceStr(ctnnum.ToString(), 3, "0") + GetSpaceStr("0", 3, "0")
                               + "C" + GetSpaceStr("", 5, " ") + GetSpaceStr("", 5, " ") + first + GetSpaceStr((Convert.ToDecimal(shhead.TEMPSET) * 100).ToString(), 4, "0") + "N";
                            // Ventilation is REEFERF × 100 padded to five places, for example "25"
                            // gives 2500. Without it the field is five spaces.
                            if (shhead.REEFERF != "")
                                whform = whform + GetSpaceStr((Convert.ToDecimal(shhead.REEFERF) * 100).ToString(), 5, "0");
                            else
                                whform = whform + GetSpaceStr("", 5, " ");
                            whform = whform + "Y" + first + GetSpaceStr((Convert.ToDecimal(shhead.TEMPSET) * 100).ToString(), 4, "0");
                            // The last flag is "H" when a ventilation value is present and "C"
                            // when it is not.
                            if (shhead.REEFERF != "")
                                whform = whform + "H";
                            else
                                whform = whform + "C";
                            bb.WriteLine(GetSpaceStr(whform, 250, " "));
                        }
                    }
                    else
                    {
                        // Non-"E" files write the same 41 group record as the "E" branch.
                        whform = "41" + GetSpaceStr("", 3, " ") + GetSpaceStr(ctnnum.ToString(), 3, "0") + GetSpaceStr(GetGOODEDICode(shhead.GOODSNAME), 9, " ")
                            + "Y" + GetSpaceStr(bodyh.CTNNUM.ToString(), 6, "0") + GetSpaceStr(bodyh.TEU.ToString(), 4, "0") + GetSpaceStr((bodyh.KGS * 1000).ToString(), 11, "0")
                            + GetSpaceStr("", 11, "0") + GetSpaceStr((bodyh.CBM * 1000).ToString(), 10, "0") + GetSpaceStr("", 10, "0")
                            + GetSpaceStr("", 48, " ") + GetSpaceStr(GetGOODEDICode(shhead.GOODSNAME), 4, " ") + GetSpaceStr(bodyh.CTNALL, 4, " ") + "KGMMTQ" + ctnf;
                        bb.WriteLine(GetSpaceStr(whform, 250, " "));
                        str = shhead.MARKS;
                        liststr = formatlengthStr(str, 20);
                        for (int zj = 0; zj <= liststr.Count / 12; zj++)
                        {
                            whform = "44" + GetSpaceStr("", 3, " ") + GetSpaceStr(ctnnum.ToString(), 3, "0");
                            for (int zj2 = 0; zj2 < 12; zj2++)
                            {
                                if (zj * 12 + zj2 < liststr.Count)
                                    whform = whform + GetSpaceStr(liststr[zj * 12 + zj2], 20, " ");
                            }
                            bb.WriteLine(GetSpaceStr(whform, 250, " "));
                        }
                        // Only the first group of a non-"E" bill gets this extra 47 line: "001"
                        // followed by the raw package count and kind, with no padding between
                        // them.
                        if (ctnnum == 1)
                        {
                            whform = "47" + GetSpaceStr("", 3, " ") + "001" + shhead.PKGS.ToString() + shhead.KINDPKGS;
                            bb.WriteLine(GetSpaceStr(whform, 250, " "));
                        }
                        str = shhead.DESCRIPTION;
                        liststr = formatlengthStr(str, 30);
                        for (int zj = 0; zj <= liststr.Count / 8; zj++)
                        {
                            whform = "47" + GetSpaceStr("", 3, " ") + GetSpaceStr(ctnnum.ToString(), 3, "0");
                            for (int zj2 = 0; zj2 < 8; zj2++)
                            {
                                if (zj * 8 + zj2 < liststr.Count)
                                    whform = whform + GetSpaceStr(liststr[zj * 8 + zj2], 30, " ");
                            }
                            bb.WriteLine(GetSpaceStr(whform, 250, " "));
                        }
                        if (shhead.CARGOID == "R")
                        {
                            // For non-"E" files, reefer bills write one 54 record per container in
                            // the group, numbered 1 to CTNNUM in the three-digit sequence field.
                            for (int zj = 1; zj <= bodyh.CTNNUM; zj++)
                            {
                                string first = "";
                                if (shhead.TEMPSET.IndexOf("-") >= 0)
                                    first = "-";
                                else
                                    first = "0";
                                shhead.TEMPSET = shhead.TEMPSET.Replace("+", "").Replace("-", "");
                                whform = "54" + GetSpaceStr("", 3, " ") + GetSpaceStr(ctnnum.ToString(), 3, "0") + GetSpaceStr(zj.ToString(), 3, "0")
                                   + "C" + GetSpaceStr("", 5, " ") + GetSpaceStr("", 5, " ") + first + GetSpaceStr((Convert.ToDecimal(shhead.TEMPSET) * 100).ToString(), 4, "0") + "N";
                                if (shhead.REEFERF != "")
                                    whform = whform + GetSpaceStr((Convert.ToDecimal(shhead.REEFERF) * 100).ToString(), 5, "0");
                                else
                                    whform = whform + GetSpaceStr("", 5, " ");
                                whform = whform + "Y" + first + GetSpaceStr((Convert.ToDecimal(shhead.TEMPSET) * 100).ToString(), 4, "0");
                                if (shhead.REEFERF != "")
                                    whform = whform + "H";
                                else
                                    whform = whform + "C";
                                bb.WriteLine(GetSpaceStr(whform, 250, " "));
                            }
                        }
                    }
                    // The group number advances only after all records for the current group are
                    // written, so 44, 47, 51 and 54 records share their 41 group's number.
                    ctnnum++;
                }
                // Closing record 73B for each bill carries the code that GetCustEdi returns for
                // the bill's yard.
                whform = "73B" + GetCustEdi(shhead.YARD);
                bb.WriteLine(GetSpaceStr(whform, 250, " "));
            }
            // Trailer 99 holds the number of bills written, padded with "0" to six places; for
            // example, three bills give a count of 3.
            whform = "99" + GetSpaceStr("", 3, " ") + GetSpaceStr(shcount.ToString(), 6, "0");
            bb.WriteLine(GetSpaceStr(whform, 250, " "));

            // The writer is closed before the underlying stream so that buffered lines are flushed
            // to the file.
            bb.Close();
            aa.Close();
            // The caller receives the full path of the written file.
            return strDir;
            #endregion
        }
        #endregion

        #region 检查HMM提单EDI
        /// <summary>
        /// Returns all validation messages for the bills, each prefixed with "&lt;br /&gt;", or an
        /// empty string when no check fails. filetype "B" skips the bill-number, vessel, call-sign
        /// and container-number/status checks. type changes which port, place, package and issue
        /// checks apply.
        /// </summary>
        public static string IsCreateEdiHMM(List<MsOpSeae> headData, string type, string filetype, string filerole)
        {
            string strmsg = "";
            foreach (MsOpSeae head in headData)
            {
                // Except for filetype "B", a missing master bill number is reported without naming
                // the bill, since the number itself is what is missing.
                if(filetype!="B")
                    if (head.MBLNO == null || head.MBLNO == "")
                    {
                        strmsg += "<br />主提单号不能为空";
                    }
                if (head.BLFRT == null || head.BLFRT == "")
                {
                    strmsg += "<br />提单号：" + head.MBLNO + "付费方式不能为空";
                }
                if (filetype != "B")
                {
                    // YML exports skip the vessel-name and voyage checks, while the call sign is
                    // still required for every non-"B" file.
                    if (type != "YML")
                    {
                        if (head.VESSEL == null || head.VESSEL == "")
                        {
                            strmsg += "<br />提单号：" + head.MBLNO + "船名不能为空";
                        }
                        if (head.VOYNO == null || head.VOYNO == "")
                        {
                            strmsg += "<br />提单号：" + head.MBLNO + "航次不能为空";
                        }
                    }
                    if (head.VESSELID == null || head.VESSELID == "")
                    {
                        strmsg += "<br />提单号：" + head.MBLNO + "船舶呼号不能为空";
                    }
                }
                // ETD is required unless filetype is "B" with a non-YML type. A missing ETD
                // returns at once, so later checks and later bills are not examined.
                if(filetype!="B"||type=="YML")
                if (head.ETD == null || head.ETD == "")
                {
                    strmsg += "<br />提单号：" + head.MBLNO + "开船日期不能为空";
                    return strmsg;
                }
                // Each place check works on the EDI code looked up for the given type, so a place
                // that has a name but no mapping for that type still fails.
                if (GetPortEDICode(head.PLACERECEIPTID, type) == "")
                {
                    strmsg += "<br />提单号：" + head.MBLNO + "收货地代码不能为空";
                }
                if (head.PLACERECEIPT == null || head.PLACERECEIPT == "")
                {
                    strmsg += "<br />提单号：" + head.MBLNO + "收货地不能为空";
                }
                if (GetPortEDICode(head.PORTLOADID, type) == "")
                {
                    strmsg += "<br />提单号：" + head.MBLNO + "装货港代码不能为空";
                }
                if (head.PORTLOAD == null || head.PORTLOAD == "")
                {
                    strmsg += "<br />提单号：" + head.MBLNO + "装货港不能为空";
                }
                if (head.PORTDISCHARGE == null || head.PORTDISCHARGE == "")
                {
                    strmsg += "<br />提单号：" + head.MBLNO + "卸货港不能为空";
                }
                if (GetPortEDICode(head.PORTDISCHARGEID, type) == "")
                {
                    strmsg += "<br />提单号：" + head.MBLNO + "卸货港代码不能为空";
                }
                if (head.PLACEDELIVERY == null || head.PLACEDELIVERY == "")
                {
                    strmsg += "<br />提单号：" + head.MBLNO + "交货地不能为空";
                }
                if (GetPortEDICode(head.PLACEDELIVERYID, type) == "")
                {
                    strmsg += "<br />提单号：" + head.MBLNO + "交货地代码不能为空";
                }

                // YTEDI exports skip both destination checks; all other types need the destination
                // name and its EDI code.
                if (type != "YTEDI")
                {
                   
                    if (head.DESTINATION == null || head.DESTINATION == "")
                    {
                        strmsg += "<br />提单号：" + head.MBLNO + "目的港不能为空";
                    }
                    if (GetPortEDICode(head.DESTINATIONID, type) == "")
                    {
                        strmsg += "<br />提单号：" + head.MBLNO + "目的港代码不能为空";
                    }
                }
                // The package code is checked with the default mapping and not with type, and
                // SJJEDI exports skip this check.
                if (GetPackageEDICode(head.KINDPKGS) == "" && type != "SJJEDI")
                {
                    strmsg += "<br />提单号：" + head.MBLNO + "包装EDI代码不能为空";
                }
                if (head.DESCRIPTION == null || head.DESCRIPTION == "")
                {
                    strmsg += "<br />提单号：" + head.MBLNO + "货物描述不能为空";
                }
                if (head.MARKS == null || head.MARKS == "")
                {
                    strmsg += "<br />提单号：" + head.MBLNO + "货物唛头不能为空";
                }
                // Package count and gross weight fail only at exactly zero; other values,
                // including negative ones, pass these checks.
                if (head.PKGS == 0)
                {
                    strmsg += "<br />提单号：" + head.MBLNO + "货物件数不能为空";
                }
                if (head.KGS == 0)
                {
                    strmsg += "<br />提单号：" + head.MBLNO + "货物毛重不能为空";
                }
                if (head.CARGOID == null || head.CARGOID == "")
                {
                    strmsg += "<br />提单号：" + head.MBLNO + "货物标示不能为空";
                }
                // Only YTEDI exports require an issue place name here.
                if (type == "YTEDI")
                    if (head.ISSUEPLACE == null || head.ISSUEPLACE == "")
                {
                    strmsg += "<br />提单号：" + head.MBLNO + "签单地点不能为空";
                }
                // Dangerous cargo ("D") also needs a class and a UN number.
                if (head.CARGOID == "D")
                {
                    if (head.DCLASS == null || head.DCLASS == "")
                    {
                        strmsg += "<br />提单号：" + head.MBLNO + "危险品分类不能为空";
                    }
                    if (head.DUNNO == null || head.DUNNO == "")
                    {
                        strmsg += "<br />提单号：" + head.MBLNO + "危险品编号不能为空";
                    }
                }
                // Reefer cargo ("R") needs a set temperature. A ventilation value, if given, must
                // be at most three characters and pass StringIsNum; for example, "25" passes and
                // "1000" fails.
                if (head.CARGOID == "R")
                {
                    if (head.TEMPSET == null || head.TEMPSET == "")
                    {
                        strmsg += "<br />提单号：" + head.MBLNO + "设置温度不能为空";
                    }
                    if (head.REEFERF != null && head.REEFERF != "")
                    {
                        if (head.REEFERF.Length > 3)
                        {
                            strmsg += "<br />提单号：" + head.MBLNO + "冷藏通风度必须是不能大于3位数字！";
                        }
                        else
                        {
                            if (!StringIsNum(head.REEFERF))
                            {
                                strmsg += "<br />提单号：" + head.MBLNO + "冷藏通风度必须是不能大于3位数字！";
                            }
                        }

                    }
                }
                List<MsOpSeaeDetail> cntrlist;
                // Split LCL bills read their containers from GetFenCtnList with the "f." column
                // alias and report by house bill number. All other bills read from GetBodyList and
                // report by master bill number.
                if (head.BLTYPE == "拼箱分票")
                {
                    cntrlist = GetFenCtnList(" f.BSNO='" + (head.BSNO ?? "").Replace("'", "''") + "'");
                    // A bill with no container rows gets one message; the per-container checks
                    // then have nothing to loop over.
                    if (cntrlist.Count == 0)
                    {
                        strmsg += "<br />提单号：" + head.HBLNO + "拼箱没有配箱信息";
                    }
                    foreach (var cntrdetail in cntrlist)
                    {
                        if (filetype != "B")
                        {
                            if (cntrdetail.CNTRNO == null || cntrdetail.CNTRNO == "")
                            {
                                strmsg += "<br />提单号：" + head.HBLNO + "箱号不能为空";
                            }
                            if (cntrdetail.CTNSTATUS == null || cntrdetail.CTNSTATUS == "")
                            {
                                strmsg += "<br />提单号：" + head.HBLNO + "箱状态不能为空";
                            }
                        }
                    }
                }
                else
                {
                    cntrlist = GetBodyList("BSNO='" + (head.BSNO ?? "").Replace("'", "''") + "'");
                    if (cntrlist.Count == 0)
                    {
                        strmsg += "<br />提单号：" + head.MBLNO + "集装箱信息不能为空";
                    }
                    foreach (var cntrdetail in cntrlist)
                    {
                    if (filetype != "B")
                        {
                            if (cntrdetail.CNTRNO == null || cntrdetail.CNTRNO == "")
                            {
                                strmsg += "<br />提单号：" + head.MBLNO + "箱号不能为空";
                            }
                            if (cntrdetail.CTNSTATUS == null || cntrdetail.CTNSTATUS == "")
                            {
                                strmsg += "<br />提单号：" + head.MBLNO + "箱状态不能为空";
                            }
                        }
                    }
                }

                // Shipper, consignee, notify party, marks and description are each rejected when
                // StringIsChinese reports Chinese or double-byte characters.
                if (StringIsChinese(head.SHIPPER))
                {
                    strmsg += "<br />提单号：" + head.MBLNO + "发货人含有中文或双字节字符";
                }
                if (StringIsChinese(head.CONSIGNEE))
                {
                    strmsg += "<br />提单号：" + head.MBLNO + "收货人含有中文或双字节字符";
                }
                if (StringIsChinese(head.NOTIFYPARTY))
                {
                    strmsg += "<br />提单号：" + head.MBLNO + "通知人含有中文或双字节字符";
                }
                if (StringIsChinese(head.MARKS))
                {
                    strmsg += "<br />提单号：" + head.MBLNO + "唛头含有中文或双字节字符";
                }
                if (StringIsChinese(head.DESCRIPTION))
                {
                    strmsg += "<br />提单号：" + head.MBLNO + "货物描述含有中文或双字节字符";
                }
                // YTEDI, YTEDISF and HMMEDI exports also need an issue-place EDI code and a
                // service term.
                if (type == "YTEDI"||type == "YTEDISF" || type == "HMMEDI")
                {
                    if (GetPortEDICode(head.ISSUEPLACEID, type) == "")
                    {
                        strmsg += "<br />提单号：" + head.MBLNO + "签单地点EDI代码不能为空";
                    }
                    if (head.SERVICE == "" || head.SERVICE == null)
                    {
                        strmsg += "<br />提单号：" + head.MBLNO + "运输条款不能为空";
                    }
                }

            }
            // The messages are collected from every bill in the list, unless an earlier missing
            // ETD ended the checks.
            return strmsg;
        }
        #endregion
    }
}
