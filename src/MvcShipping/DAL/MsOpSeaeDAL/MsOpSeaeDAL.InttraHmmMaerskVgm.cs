/*
 * Checks shipment bills for the data that a verified gross mass (VGM) submission needs, and writes
 * that submission as a text file in one of three carrier layouts: two EDIFACT VERMAS variants
 * (INTTRA and Maersk) and a colon-delimited record format for HMM. Each layout has a pair of
 * methods: an IsCreate… method that returns an HTML error string, empty when the bills pass, and a
 * Create… method that writes the file and returns its path. Both halves read container rows per
 * bill through GetBodyList, keyed on the bill's BSNO, and resolve port and container-type codes
 * through GetPortEDICode and GetCtnEDICode under a code-set name. Sender codes, names and contacts
 * come from the CodeFtpSet passed in, and each file's timestamps come from the clock at write
 * time.
 */
using System;
using System.Collections.Generic;
using System.Text;
using CalbeRo.MvcShipping.Models.MsOpSeae;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using CalbeRo.MvcShipping.Models.FtpSet;
using System.IO;

namespace CalbeRo.MvcShipping.DAL.MsOpSeaeDAL
{
    public partial class MsOpSeaeDAL
    {


        /// <summary>
        /// 是否创建INTTRA VGM类型文件
        /// </summary>
        public static string IsCreateINTTRAVGM(List<MsOpSeae> headData, string type,string filetype,string filerole)
        {
            // Errors accumulate in Msg as "<br />"-prefixed Chinese messages, one per missing
            // field, so every problem found on every bill is reported together; an empty return
            // means the bills passed.
            string Msg = "";
            foreach (MsOpSeae tm in headData)
            {
            
                // A missing master bill number is reported without a bill number, since there is
                // none to show; the later messages then carry an empty number for this bill.
                if ((tm.MBLNO == null) || (tm.MBLNO == ""))
                {
                    Msg += "<br />主提单号不能为空";
                }
                if ((tm.VESSEL == null) || (tm.VESSEL == ""))
                {
                    Msg += "<br />提单号：" + tm.MBLNO + "船名不能为空";
                }
                if ((tm.VOYNO == null) || (tm.VOYNO == ""))
                {
                    Msg += "<br />提单号：" + tm.MBLNO + "航次不能为空";
                }
                // The port code is looked up through the code set named by type, and an empty
                // result counts as missing, so a port that is filled in but has no mapping in that
                // code set still fails here.
                if (GetPortEDICode(tm.PORTLOADID,type) == "")
                {
                    Msg += "<br />提单号：" + tm.MBLNO + "装货港代码不能为空";
                }
                if ((tm.PORTLOAD == null) || (tm.PORTLOAD == ""))
                {
                    Msg += "<br />提单号：" + tm.MBLNO + "装货港不能为空";
                }
                if ((tm.ETD == null) || (tm.ETD == ""))
                {
                    Msg += "<br />提单号：" + tm.MBLNO + "开船日期不能为空";
                    // A missing sailing date ends validation at once: the remaining checks for
                    // this bill and all later bills are skipped, so the caller sees only the
                    // errors collected up to this point.
                    return Msg;
                }
                if (GetPortEDICode(tm.PORTDISCHARGEID, type) == "")
                {
                    Msg += "<br />提单号：" + tm.MBLNO + "卸货港代码不能为空";
                }
                // The destination check is skipped when type is "YTEDI"; for every other code set
                // the destination name must be filled in.
                if (type != "YTEDI")
                {
                    if ((tm.DESTINATION == null) || (tm.DESTINATION == ""))
                    {
                        Msg += "<br />提单号：" + tm.MBLNO + "目的港代码不能为空";
                    }
                }
                // Bills of type 拼箱分票 take their container rows from GetFenCtnList with an
                // "f."-qualified filter and are reported by house bill number; all other bills use
                // GetBodyList and the master bill number.
                if (tm.BLTYPE == "拼箱分票")
                {
                    // Single quotes in BSNO are doubled before being placed in the SQL filter
                    // text, and a null BSNO becomes an empty string.
                    List<MsOpSeaeDetail> fctnlt = MsOpSeaeDAL.GetFenCtnList(" f.BSNO='" + (tm.BSNO ?? "").Replace("'", "''") + "'");
                    if (fctnlt.Count == 0)
                    {
                        Msg += "<br />提单号：" + tm.HBLNO + "拼箱没有配箱信息";
                    }
                    foreach (MsOpSeaeDetail fctnlm in fctnlt)
                    {
                        if ((fctnlm.CNTRNO == null) || (fctnlm.CNTRNO == ""))
                        {
                            Msg += "<br />提单号：" + tm.HBLNO + "箱号不能为空";
                        }
                    }
                }
                else
                {
                    List<MsOpSeaeDetail> ctnlt = MsOpSeaeDAL.GetBodyList("BSNO='" + (tm.BSNO ?? "").Replace("'", "''") + "'");
                    if (ctnlt.Count == 0)
                    {
                        Msg += "<br />提单号：" + tm.MBLNO + "集装箱信息不能为空";
                    }
                    foreach (MsOpSeaeDetail ctnlm in ctnlt)
                    {
                        // The weighing fields are checked only for rows that have a container
                        // number, so a row without one yields just the one "箱号不能为空" message.
                        if ((ctnlm.CNTRNO == null) || (ctnlm.CNTRNO == ""))
                        {
                            Msg += "<br />提单号：" + tm.MBLNO + "箱号不能为空";
                        }
                        else
                        {
                            if ((ctnlm.WEIGHTYPE == null) || (ctnlm.WEIGHTYPE == ""))
                            {
                                Msg += "<br />提单号：" + tm.MBLNO + "箱号：" + ctnlm.CNTRNO + "称重方式不能为空";
                            }
                            if ((ctnlm.WEIGHATTN == null) || (ctnlm.WEIGHATTN == ""))
                            {
                                Msg += "<br />提单号：" + tm.MBLNO + "箱号：" + ctnlm.CNTRNO + "Shipper VGM 联系人不能为空";
                            }

                            if ((ctnlm.WEIGHTEL == null) || (ctnlm.WEIGHTEL == ""))
                            {
                                Msg += "<br />提单号：" + tm.MBLNO + "箱号：" + ctnlm.CNTRNO + "VGM联系人的联系方式不能为空";
                            }

                            if ((ctnlm.WEIGHSIGN == null) || (ctnlm.WEIGHSIGN == ""))
                            {
                                Msg += "<br />提单号：" + tm.MBLNO + "箱号：" + ctnlm.CNTRNO + "VGM负责人签名不能为空";
                            }
                        }
                    }
                }
            }
            return Msg;
        }
        /// <summary>
        /// INTTRA 运宝VGM生成文件
        /// </summary>
        public static string CreateINTTRAVGM(List<MsOpSeae> headData, string usercode, string path, string mblno, string filetype, string filerole, CodeFtpSet ftpset, string type, int isbill,string carrier)
        {
            // The file name is the bill number followed by the current time to the millisecond.
            // Two calls for the same bill in the same millisecond produce the same path, and any
            // file already there is replaced.
            string txtpath = path + "\\" + mblno + System.DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".txt";
            if (File.Exists(txtpath))
            {
                File.Delete(txtpath);
            }
            FileStream myFs = new FileStream(txtpath, FileMode.Create);
            // Encoding.Default writes the text in the machine's default code page, so non-ASCII
            // text in names or contacts depends on the server's settings.
            StreamWriter mySw = new StreamWriter(myFs, Encoding.Default);
            #region
            // The interchange header takes the sender and receiver codes from ftpset with
            // qualifier ZZZ. The interchange reference is the first bill's CUSTNO, which UNZ
            // repeats, so headData must hold at least one bill or the indexer throws.
            mySw.WriteLine("UNB+UNOC:3+" + ftpset.SENDCODE + ":ZZZ+" + ftpset.RECEIVECODE + ":ZZZ+" + System.DateTime.Now.ToString("yyMMdd:HHmm") + "+" + headData[0].CUSTNO + "'");

            foreach (MsOpSeae tm in headData)
            {
                // Counts the segments written for this message, from UNH through the last
                // container segment. The UNT line itself is added just before it is written.
                int iend = 0;
                // Each bill becomes one VERMAS message whose reference is the bill's CUSTNO. The
                // UNT for that message repeats the same value.
                mySw.WriteLine("UNH+" + tm.CUSTNO + "+VERMAS:D:16A:UN:1.0'");
                iend++;
                // filerole is placed in the message function position of BGM, and the bill number
                // serves as the document number.
                mySw.WriteLine("BGM+VGM+" + tm.MBLNO + "++" + filerole + "'");
                iend++;
                mySw.WriteLine("DTM+137:" + System.DateTime.Now.ToString("yyyyMMddHHmm") + ":203'");
                iend++;
                mySw.WriteLine("NAD+TB+" + ftpset.SENDCOMPANYCODE + "::192++" + ftpset.SENDNAME + "'");
                iend++;
                mySw.WriteLine("CTA+IC+:" + ftpset.SENDATTN + "'");
                iend++;
                mySw.WriteLine("COM+" + ftpset.SENDTEL + ":TE'");
                iend++;
                // Container rows always come from GetBodyList here, whatever the bill type. This
                // matches the non-LCL branch of the validation.
                List<MsOpSeaeDetail> ctnlt = MsOpSeaeDAL.GetBodyList("BSNO='" + (tm.BSNO ?? "").Replace("'", "''") + "'");
                foreach (MsOpSeaeDetail ctnlm in ctnlt)
                {
                    // Rows with an empty container number or weighing method are left out of the
                    // message entirely. The comparison is against the empty string only.
                    if ((ctnlm.CNTRNO != "") && (ctnlm.WEIGHTYPE != ""))
                    {
                        // The container type is mapped through the "INTTR" code set. The bill
                        // number is then written as both the booking reference (BN) and the AOW
                        // reference.
                        mySw.WriteLine("EQD+CN+" + ctnlm.CNTRNO + ":6346:5+" + GetCtnEDICode(ctnlm.CTNALL,"INTTR") + ":6346:5'");
                        iend++;
                        mySw.WriteLine("RFF+BN:" + tm.MBLNO + "'");
                        iend++;
                        mySw.WriteLine("RFF+AOW:" + tm.MBLNO + "'");
                        iend++;
                        mySw.WriteLine("SEL+" + ctnlm.SEALNO + "+SH'");
                        iend++;
                        // WEIGHKGS is written as the verified gross mass in kilograms, using the
                        // default ToString format of its type.
                        mySw.WriteLine("MEA+AAE+VGM+KGM:" + ctnlm.WEIGHKGS.ToString() + "'");
                        iend++;
                        mySw.WriteLine("DTM+798:" + System.DateTime.Now.ToString("yyyyMMddHHmm") + ":203'");
                        iend++;
                        mySw.WriteLine("DOC+SHP:" + "VGM:306'");
                        iend++;
                        mySw.WriteLine("DTM+225:" + System.DateTime.Now.ToString("yyyyMMddHHmm") + ":203'");
                        iend++;
                        mySw.WriteLine("NAD+SPC+" + ftpset.SENDCOMPANYCODE + "::192++" + ftpset.SENDNAME + "'");
                        iend++;
                        mySw.WriteLine("NAD+CA+" + carrier + "::192++" + carrier + "'");
                        iend++;
                        mySw.WriteLine("NAD+CZ+" + ftpset.SENDCOMPANYCODE + "::192++" + ftpset.SENDNAME + "'");
                        iend++;
                        // 累加 maps to SM2 and 总重 to SM1. Any other value leaves the code empty,
                        // producing "DOC+:VGM:306'".
                        string weighttype = "";
                        if (ctnlm.WEIGHTYPE == "累加")
                        {
                            weighttype = "SM2";
                        }
                        else if (ctnlm.WEIGHTYPE == "总重")
                        {
                            weighttype = "SM1";
                        }
                        mySw.WriteLine("DOC+" + weighttype + ":VGM:306'");
                        iend++;
                        mySw.WriteLine("NAD+WPA+" + ftpset.SENDCOMPANYCODE + "::192++" + ftpset.SENDNAME + "'");
                        iend++;
                    }
                }

                // With one qualifying container the count is 6 header segments, plus 13 for the
                // container, plus 1 for UNT, giving "UNT+20+…". Each further container adds 13.
                iend++;
                mySw.WriteLine("UNT+" + iend + "+" + tm.CUSTNO + "'");
            }
            // UNZ carries the number of bills, which equals the number of UNH messages written,
            // plus the same reference as UNB.
            mySw.WriteLine("UNZ+" + headData.Count + "+" + headData[0].CUSTNO + "'");
            // The writer is closed before the stream so its buffered text is flushed to the file.
            // An exception earlier in the method leaves both open.
            mySw.Close();
            myFs.Close();
            #endregion
            return txtpath;
        }
        /// <summary>
        /// 是否创建HMM VGM类型文件
        /// </summary>
        public static string IsCreateHMMVGM(List<MsOpSeae> headData, string type,string filetype,string filerole)
        {
            // Runs the same checks as the INTTRA validation, plus the fields that the HMM records
            // in CreateHMMVGM also need: container EDI codes under "HMMEDI", the weighing date,
            // and the shipper text.
            string Msg = "";
            foreach (MsOpSeae tm in headData)
            {
                
                if ((tm.MBLNO == null) || (tm.MBLNO == ""))
                {
                    Msg += "<br />主提单号不能为空";
                }
                if ((tm.VESSEL == null) || (tm.VESSEL == ""))
                {
                    Msg += "<br />提单号：" + tm.MBLNO + "船名不能为空";
                }
                if ((tm.VOYNO == null) || (tm.VOYNO == ""))
                {
                    Msg += "<br />提单号：" + tm.MBLNO + "航次不能为空";
                }
                if (GetPortEDICode(tm.PORTLOADID, type) == "")
                {
                    Msg += "<br />提单号：" + tm.MBLNO + "装货港代码不能为空";
                }
                if ((tm.PORTLOAD == null) || (tm.PORTLOAD == ""))
                {
                    Msg += "<br />提单号：" + tm.MBLNO + "装货港不能为空";
                }
                if ((tm.ETD == null) || (tm.ETD == ""))
                {
                    Msg += "<br />提单号：" + tm.MBLNO + "开船日期不能为空";
                    return Msg;
                }
                if (GetPortEDICode(tm.PORTDISCHARGEID, type) == "")
                {
                    Msg += "<br />提单号：" + tm.MBLNO + "卸货港代码不能为空";
                }
                if (type != "YTEDI")
                {
                    if ((tm.DESTINATION == null) || (tm.DESTINATION == ""))
                    {
                        Msg += "<br />提单号：" + tm.MBLNO + "目的港代码不能为空";
                    }
                }
                if (tm.BLTYPE == "拼箱分票")
                {
                    List<MsOpSeaeDetail> fctnlt = MsOpSeaeDAL.GetFenCtnList(" f.BSNO='" + (tm.BSNO ?? "").Replace("'", "''") + "'");
                    if (fctnlt.Count == 0)
                    {
                        Msg += "<br />提单号：" + tm.HBLNO + "拼箱没有配箱信息";
                    }
                    foreach (MsOpSeaeDetail fctnlm in fctnlt)
                    {
                        if ((fctnlm.CNTRNO == null) || (fctnlm.CNTRNO == ""))
                        {
                            Msg += "<br />提单号：" + tm.HBLNO + "箱号不能为空";
                        }
                        // For LCL rows the type-code check runs even when the container number is
                        // empty. A row can therefore report both errors.
                        if (GetCtnEDICode(fctnlm.CTNALL, "HMMEDI") == "")
                        {
                            Msg += "<br />提单号：" + tm.MBLNO + "箱号：" + fctnlm.CNTRNO + "箱型EDI代码不能为空";
                        }
                    }
                }
                else
                {
                    List<MsOpSeaeDetail> ctnlt = MsOpSeaeDAL.GetBodyList("BSNO='" + (tm.BSNO ?? "").Replace("'", "''") + "'");
                    if (ctnlt.Count == 0)
                    {
                        Msg += "<br />提单号：" + tm.MBLNO + "集装箱信息不能为空";
                    }
                    foreach (MsOpSeaeDetail ctnlm in ctnlt)
                    {
                        if ((ctnlm.CNTRNO == null) || (ctnlm.CNTRNO == ""))
                        {
                            Msg += "<br />提单号：" + tm.MBLNO + "箱号不能为空";
                        }
                        else
                        { 
                            if (GetCtnEDICode(ctnlm.CTNALL, "HMMEDI") == "")
                            {
                                Msg += "<br />提单号：" + tm.MBLNO + "箱号：" + ctnlm.CNTRNO + "箱型EDI代码不能为空";
                            }
                            if ((ctnlm.WEIGHTYPE == null) || (ctnlm.WEIGHTYPE == ""))
                            {
                                Msg += "<br />提单号：" + tm.MBLNO + "箱号：" + ctnlm.CNTRNO + "称重方式不能为空";
                            }
                            if ((ctnlm.WEIGHATTN == null) || (ctnlm.WEIGHATTN == ""))
                            {
                                Msg += "<br />提单号：" + tm.MBLNO + "箱号：" + ctnlm.CNTRNO + "Shipper VGM 联系人不能为空";
                            }

                            if ((ctnlm.WEIGHTEL == null) || (ctnlm.WEIGHTEL == ""))
                            {
                                Msg += "<br />提单号：" + tm.MBLNO + "箱号：" + ctnlm.CNTRNO + "VGM联系人的联系方式不能为空";
                            }
                            // The weighing date is required here because CreateHMMVGM converts it
                            // to a date for record 51.
                            if ((ctnlm.WEIGHDATE == null) || (ctnlm.WEIGHDATE == ""))
                            {
                                Msg += "<br />提单号：" + tm.MBLNO + "箱号：" + ctnlm.CNTRNO + "VGM称重日期不能为空";
                            }
                            if ((ctnlm.WEIGHSIGN == null) || (ctnlm.WEIGHSIGN == ""))
                            {
                                Msg += "<br />提单号：" + tm.MBLNO + "箱号：" + ctnlm.CNTRNO + "VGM负责人签名不能为空";
                            }
                        }
                    }
                }
                // Shipper text containing Chinese or other double-byte characters is rejected. The
                // HMM file carries the shipper name only in the Latin-only records written by
                // CreateHMMVGM.
                if (StringIsChinese(tm.SHIPPER))
                {
                    Msg += "<br />提单号：" + tm.MBLNO + "发货人含有中文或双字节字符";
                }
                // Whatever formatlengthError returns for the shipper is appended, checked against
                // the same 35-character width that CreateHMMVGM uses when it splits the shipper
                // into record 58.
                Msg += formatlengthError(tm.SHIPPER, 35, tm.MBLNO, "发货人", 5, "*");
            }
            return Msg;
        }
        /// <summary>
        /// HMM VGM生成文件
        /// </summary>
        public static string CreateHMMVGM(List<MsOpSeae> headData, string usercode, string path, string mblno, string filetype, string filerole, CodeFtpSet ftpset, string type,int isbill,string carrier)
        {
            // The file is named and replaced the same way as in the INTTRA method: bill number
            // plus a millisecond timestamp.
            string txtpath = path + "\\" + mblno + System.DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".txt";
            if (File.Exists(txtpath))
            {
                File.Delete(txtpath);
            }
            FileStream myFs = new FileStream(txtpath, FileMode.Create);
            StreamWriter mySw = new StreamWriter(myFs, Encoding.Default);
            // Unlike the EDIFACT methods, one counter runs across the whole file. It counts every
            // record, including the 00 header and the 99 trailer.
            int iend = 0;
            // Record 00 carries the fixed IFTVGM and BOOKING tags, filerole, the sender and
            // receiver codes from ftpset, and the write time.
            mySw.WriteLine("00:IFTVGM:BOOKING:" + filerole + ":" + ftpset.SENDCODE + ":" + ftpset.RECEIVECODE + ":" + System.DateTime.Now.ToString("yyyyMMddHHmm") + "'");
            iend++;
            foreach (MsOpSeae tm in headData)
            {
                // Record 02 holds the trimmed bill number and CUSTNO. Trim is called on both, so a
                // null in either throws before anything else is written for this bill.
                mySw.WriteLine("02:" + tm.MBLNO.Trim() + ":" + tm.CUSTNO.Trim() + "'");
                iend++;
                // Record 11 is the vessel code, vessel name and voyage, written as stored.
                mySw.WriteLine("11:" + tm.VESSELID + ":" + tm.VESSEL + ":" + tm.VOYNO + "'");
                iend++;
                // Record 12 pairs each place's EDI code, looked up under type, with its name:
                // receipt, loading, discharge, then two empty fields, then delivery and
                // destination.
                mySw.WriteLine("12:" + GetPortEDICode(tm.PLACERECEIPTID, type) + ":" + tm.PLACERECEIPT + ":" + GetPortEDICode(tm.PORTLOADID, type) + ":" + tm.PORTLOAD + ":" + GetPortEDICode(tm.PORTDISCHARGEID, type) + ":" + tm.PORTDISCHARGE + ":::" + GetPortEDICode(tm.PLACEDELIVERYID, type) + ":" + tm.PLACEDELIVERY + ":" + GetPortEDICode(tm.DESTINATIONID, type) + ":" + tm.DESTINATION + "'");
                iend++;
                List<MsOpSeaeDetail> ctnlt = MsOpSeaeDAL.GetBodyList("BSNO='" + (tm.BSNO ?? "").Replace("'", "''") + "'");

                foreach (MsOpSeaeDetail ctnlm in ctnlt)
                {
                    // The same filter as in the EDIFACT methods: containers with an empty number
                    // or weighing method get no 51 or 58 record.
                    if ((ctnlm.CNTRNO != "") && (ctnlm.WEIGHTYPE != ""))
                    {
                        string weighttype = "";
                        if (ctnlm.WEIGHTYPE == "累加")
                        {
                            weighttype = "SM2";
                        }
                        else if (ctnlm.WEIGHTYPE == "总重")
                        {
                            weighttype = "SM1";
                        }
                        string weightdate = "";
                        // A non-empty weighing date is parsed with Convert.ToDateTime and written
                        // as yyyyMMdd followed by "0000", so any time of day is dropped. Text that
                        // cannot be parsed throws.
                        if (ctnlm.WEIGHDATE != "")
                            weightdate = Convert.ToDateTime(ctnlm.WEIGHDATE).ToString("yyyyMMdd") + "0000";
                        // Record 51 holds the container number, the "HMMEDI" type code, seal,
                        // packages, gross kilograms, tare, and volume. Six empty fields follow,
                        // then the VGM weight, the weighing date and the SM1 or SM2 method.
                        mySw.WriteLine("51:" + ctnlm.CNTRNO + ":" + GetCtnEDICode(ctnlm.CTNALL,"HMMEDI") + ":" + ctnlm.SEALNO + ":" + ctnlm.PKGS.ToString() + ":" + ctnlm.KGS.ToString() + ":"
                            + ctnlm.TAREWEIGHT.ToString() + ":" + ctnlm.CBM.ToString() + ":::::::" + ctnlm.WEIGHKGS + ":" + weightdate + ":" + weighttype + "'");
                        iend++;
                        // The shipper is passed through formatEdiStr and then split into
                        // 35-character pieces; record 58 uses the first two pieces followed by the
                        // VGM contact, phone and signatory.
                        string std_shipper = formatEdiStr(tm.SHIPPER);
                        List<string> shipperslt = formatlengthStr(std_shipper, 35);
                        // Record 58 is written, and counted, only when the split yields at least
                        // one piece. A container can therefore add one record or two.
                        if (shipperslt.Count != 0)
                        {
                            mySw.WriteLine("58:" + shipperslt[0].ToString() + ":" + shipperslt[1].ToString()
                            + ":" + ctnlm.WEIGHATTN + "::" + ctnlm.WEIGHTEL + "::" + ctnlm.WEIGHSIGN + ":'");
                            iend++;
                        }
                    }
                }
            }
            // One bill with one container that gets both records counts 1 (00) + 3 (02, 11, 12) +
            // 2 (51, 58) + 1 (99), giving "99:7'".
            iend++;
            mySw.WriteLine("99:" + iend.ToString() + "'");
            mySw.Close();
            myFs.Close();
            return txtpath;
        }
        /// <summary>
        /// 是否创建Maersk VGM类型文件
        /// </summary>
        public static string IsCreateMAERSKVGM(List<MsOpSeae> headData, string type,string filetype,string filerole)
        {
            // Performs the same checks as the INTTRA validation. No container-type code is
            // checked, even though CreateMAERSKVGM looks one up under "MAERSK".
            string Msg = "";
            foreach (MsOpSeae tm in headData)
            {
                
                if ((tm.MBLNO == null) || (tm.MBLNO == ""))
                {
                    Msg += "<br />主提单号不能为空";
                }
                if ((tm.VESSEL == null) || (tm.VESSEL == ""))
                {
                    Msg += "<br />提单号：" + tm.MBLNO + "船名不能为空";
                }
                if ((tm.VOYNO == null) || (tm.VOYNO == ""))
                {
                    Msg += "<br />提单号：" + tm.MBLNO + "航次不能为空";
                }
                if (GetPortEDICode(tm.PORTLOADID, type) == "")
                {
                    Msg += "<br />提单号：" + tm.MBLNO + "装货港代码不能为空";
                }
                if ((tm.PORTLOAD == null) || (tm.PORTLOAD == ""))
                {
                    Msg += "<br />提单号：" + tm.MBLNO + "装货港不能为空";
                }
                if ((tm.ETD == null) || (tm.ETD == ""))
                {
                    Msg += "<br />提单号：" + tm.MBLNO + "开船日期不能为空";
                    return Msg;
                }
                if (GetPortEDICode(tm.PORTDISCHARGEID, type) == "")
                {
                    Msg += "<br />提单号：" + tm.MBLNO + "卸货港代码不能为空";
                }
                if (type != "YTEDI")
                {
                    if ((tm.DESTINATION == null) || (tm.DESTINATION == ""))
                    {
                        Msg += "<br />提单号：" + tm.MBLNO + "目的港代码不能为空";
                    }
                }
                if (tm.BLTYPE == "拼箱分票")
                {
                    List<MsOpSeaeDetail> fctnlt = MsOpSeaeDAL.GetFenCtnList(" f.BSNO='" + (tm.BSNO ?? "").Replace("'", "''") + "'");
                    if (fctnlt.Count == 0)
                    {
                        Msg += "<br />提单号：" + tm.HBLNO + "拼箱没有配箱信息";
                    }
                    foreach (MsOpSeaeDetail fctnlm in fctnlt)
                    {
                        if ((fctnlm.CNTRNO == null) || (fctnlm.CNTRNO == ""))
                        {
                            Msg += "<br />提单号：" + tm.HBLNO + "箱号不能为空";
                        }
                    }
                }
                else
                {
                    List<MsOpSeaeDetail> ctnlt = MsOpSeaeDAL.GetBodyList("BSNO='" + (tm.BSNO ?? "").Replace("'", "''") + "'");
                    if (ctnlt.Count == 0)
                    {
                        Msg += "<br />提单号：" + tm.MBLNO + "集装箱信息不能为空";
                    }
                    foreach (MsOpSeaeDetail ctnlm in ctnlt)
                    {
                        if ((ctnlm.CNTRNO == null) || (ctnlm.CNTRNO == ""))
                        {
                            Msg += "<br />提单号：" + tm.MBLNO + "箱号不能为空";
                        }
                        else
                        { 
                            if ((ctnlm.WEIGHTYPE == null) || (ctnlm.WEIGHTYPE == ""))
                            {
                                Msg += "<br />提单号：" + tm.MBLNO + "箱号：" + ctnlm.CNTRNO + "称重方式不能为空";
                            }
                            if ((ctnlm.WEIGHATTN == null) || (ctnlm.WEIGHATTN == ""))
                            {
                                Msg += "<br />提单号：" + tm.MBLNO + "箱号：" + ctnlm.CNTRNO + "Shipper VGM 联系人不能为空";
                            }

                            if ((ctnlm.WEIGHTEL == null) || (ctnlm.WEIGHTEL == ""))
                            {
                                Msg += "<br />提单号：" + tm.MBLNO + "箱号：" + ctnlm.CNTRNO + "VGM联系人的联系方式不能为空";
                            }

                            if ((ctnlm.WEIGHSIGN == null) || (ctnlm.WEIGHSIGN == ""))
                            {
                                Msg += "<br />提单号：" + tm.MBLNO + "箱号：" + ctnlm.CNTRNO + "VGM负责人签名不能为空";
                            }
                        }
                    }
                }
            }
            return Msg;
        }

        public static string CreateMAERSKVGM(List<MsOpSeae> headData, string usercode, string path, string mblno, string filetype, string filerole, CodeFtpSet ftpset, string type, int isbill,string carrier)
        {
            // The file is named and replaced the same way as in the other two generators.
            string txtpath = path + "\\" + mblno + System.DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".txt";
            if (File.Exists(txtpath))
            {
                File.Delete(txtpath);
            }
            FileStream myFs = new FileStream(txtpath, FileMode.Create);
            StreamWriter mySw = new StreamWriter(myFs, Encoding.Default);
            #region
            // UNA declares the component and data separators, decimal mark, release character and
            // terminator. It sits outside both counters, as does UNB.
            mySw.WriteLine("UNA:+.? '");
            // The interchange header is built as in the INTTRA file, with the first bill's CUSTNO
            // as reference, so headData must not be empty.
            mySw.WriteLine("UNB+UNOC:3+" + ftpset.SENDCODE + ":ZZZ+" + ftpset.RECEIVECODE + ":ZZZ+" + System.DateTime.Now.ToString("yyMMdd:HHmm") + "+" + headData[0].CUSTNO + "'");

            foreach (MsOpSeae tm in headData)
            {
                // The counter starts again for each message. It counts UNH through the last NAD
                // and the UNT line itself.
                int iend = 0;
                // The message identifier here stops at "UN", without the ":1.0" that the INTTRA
                // variant adds.
                mySw.WriteLine("UNH+" + tm.CUSTNO + "+VERMAS:D:16A:UN'");
                
                iend++;
                // BGM uses the literal "XXX" as the document code, the bill number as document
                // number, and filerole as the function.
                mySw.WriteLine("BGM+XXX+" + tm.MBLNO + "+" + filerole + "'");
                iend++;
                mySw.WriteLine("DTM+137:" + System.DateTime.Now.ToString("yyyyMMddHHmm") + ":203'");

                iend++;
                List<MsOpSeaeDetail> ctnlt = MsOpSeaeDAL.GetBodyList("BSNO='" + (tm.BSNO ?? "").Replace("'", "''") + "'");
                foreach (MsOpSeaeDetail ctnlm in ctnlt)
                {
                    if ((ctnlm.CNTRNO != "") && (ctnlm.WEIGHTYPE != ""))
                    {
                        // The container type is mapped through the "MAERSK" code set, and the
                        // segment ends with a fixed "+2".
                        mySw.WriteLine("EQD+CN+" + ctnlm.CNTRNO + "+" + GetCtnEDICode(ctnlm.CTNALL,"MAERSK") + "+2'");
                        iend++;
                        mySw.WriteLine("RFF+BN:" + tm.MBLNO + "'");
                        iend++;

                        mySw.WriteLine("MEA+AAE+VGM+KGM:" + ctnlm.WEIGHKGS.ToString() + "'");
                        iend++;

                        string weighttype = "";
                        if (ctnlm.WEIGHTYPE == "累加")
                        {
                            weighttype = "SM2";
                        }
                        else if (ctnlm.WEIGHTYPE == "总重")
                        {
                            weighttype = "SM1";
                        }
                        // Uses the same 累加 → SM2, 总重 → SM1 mapping as the INTTRA file. Any other
                        // value leaves the code empty.
                        mySw.WriteLine("DOC+" + weighttype + ":VGM:306'");
                        iend++;
                        // The responsible party is named only by ftpset.SENDNAME, with no party
                        // code, unlike the coded NAD segments in the INTTRA file.
                        mySw.WriteLine("NAD+SPC+++" + ftpset.SENDNAME + "'");
                        iend++;
                    }
                }

                // With two qualifying containers the count is 3 (UNH, BGM, DTM) + 2 × 5 + 1 for
                // UNT, giving "UNT+14+…".
                iend++;
                mySw.WriteLine("UNT+" + iend + "+" + tm.CUSTNO + "'");
            }
            // UNZ reports one message per bill and reuses the first bill's CUSTNO so it matches
            // the reference in UNB.
            mySw.WriteLine("UNZ+" + headData.Count + "+" + headData[0].CUSTNO + "'");
            mySw.Close();
            myFs.Close();
            #endregion
            return txtpath;
        }
    }
}
