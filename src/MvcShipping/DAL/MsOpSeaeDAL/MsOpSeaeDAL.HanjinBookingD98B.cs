/*
 * Builds a Hanjin booking request file in UN/EDIFACT IFTMBF D.98B syntax from one or more
 * shipments and returns the path of the written text file. Each shipment becomes one message. The
 * message takes its data from the shipment record, from an AMS record, and, when isbill is 1, from
 * a bill record. Port, package, container and service codes are translated through the lookup
 * helpers with the "HANJIN" key. The whole interchange is built in memory as one string and
 * written to a new file in a single call.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data.Common;
using CalbeRo.EntityDA;

using CalbeRo.MvcShipping.Models.MsOpSeae;
using CalbeRo.MvcShipping.Models.FtpSet;
using Newtonsoft.Json;
using System.Text;
using System.Security.Cryptography;
using CalbeRo.MvcShipping.Models.MsOpSeaeBill;

namespace CalbeRo.MvcShipping.DAL.MsOpSeaeDAL
{
    public partial class MsOpSeaeDAL
    {
        #region 建立edi檔案(hanjin)
        /// <summary>
        /// 建立檔案方法(hanjin)
        /// </summary>
        public static string CreateEdiHANJIN(List<MsOpSeae> headData, string usercode, string path, string mblno, string filerole, CodeFtpSet ftpset, int isbill, string filetype)
        {
            // The name is the MBL number followed by a 17-digit timestamp down to milliseconds, so
            // two calls in the same millisecond for the same MBL would get the same name.
            string file = path + "\\" + mblno + System.DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".txt";
            // An existing file of that name is removed first, so the new file never holds content
            // from an earlier run.
            if (System.IO.File.Exists(file))
            {
                System.IO.File.Delete(file);
            }
            //创建文件流
            System.IO.FileStream dwg = new System.IO.FileStream(file, System.IO.FileMode.Create);
            //创建写入流
            System.IO.StreamWriter wwg = new System.IO.StreamWriter(dwg, System.Text.Encoding.Default);

            // All shipments in headData are written into one string: one UNB, a UNH and UNT per
            // shipment, and one UNZ after the loop.
            T_ALL_DA da = new T_ALL_DA();
            // Segments are joined only by their closing apostrophe, with no line breaks between
            // them.
            string EdiString = "";
            string custno = "";
            // The first shipment's customer number, the interchange reference in UNB and UNZ.
            string unbref = null;
            // This counts the segments of the current message, starting at UNH. For example,
            // general cargo with no matching user, all three parties present and one container
            // group gives 23 segments before UNT, so UNT reports 24.
            int indexnum = 0;
            // Bill data replaces this object on each pass only when isbill is 1; otherwise it is
            // not read.
            MsOpSeaeBill AsModel = new MsOpSeaeBill();
            foreach (MsOpSeae headModel in headData)
            {
                // The clerk's contact details come from the first user whose display name equals
                // the shipment's OP value; if no user matches, the contact segments are left out.
                DataSet dsCreator = da.GetAllSQL("select top 1 * from [user] as u INNER JOIN user_baseinfo as b on u.GID=b.USERID where [SHOWNAME]='" + headModel.OP.ToString().Replace("'", "''") + "'");
                string strRemark = "";

                custno = headModel.CUSTNO;

                if (isbill == 1)
                {
                    // In bill mode the bill record supplies the UNH and BGM references, the
                    // description, the three parties, the package, volume, weight and the
                    // container key. Vessel, ports, dates, freight terms and cargo type still come
                    // from the shipment.
                    AsModel = GetBillData("BSNO='" + headModel.BSNO.Replace("'", "''") + "'");
                }
                // The AMS record is read for every shipment but only matters outside bill mode.
                // There, a non-empty BYCOUNTRY switches the shipper, consignee and notify texts to
                // the AMS ones and leaves their party codes empty.
                MsOpSeaeAms AmsModel = GetAmsData("BSNO='" + headModel.BSNO.Replace("'", "''") + "'");

                // The UNB header is written once, with the first shipment, and it is not added to
                // indexnum.
                if (unbref == null)
                {
                    unbref = headModel.CUSTNO;
                    // The interchange header carries the configured sender and receiver codes,
                    // both with qualifier ZZ, plus the current date and time as yyMMdd:HHmm.
                    EdiString += "UNB+UNOA:1+" + ftpset.SENDCODE + ":ZZ+" + ftpset.RECEIVECODE + ":ZZ+" + System.DateTime.Now.ToString("yyMMdd:HHmm") + "+" + headModel.CUSTNO + "'";
                }
                if (isbill != 1)
                    EdiString += "UNH+" + headModel.CUSTNO + "+IFTMBF:D:98B:UN'";
                else
                    EdiString += "UNH+" + AsModel.CUSTNO + "+IFTMBF:D:98B:UN'";

                // This counts UNH, which belongs to the message, unlike UNB.
                indexnum++;
                if (isbill != 1)
                    EdiString += "BGM+335+" + headModel.MBLNO + "+" + filerole + "'";
                else
                    EdiString += "BGM+335+" + AsModel.MBLNO + "+" + filerole + "'";
                indexnum++;

                // CTA adds one to the count and the three COM segments add three more. All four
                // are skipped together when no user row was found.
                if (dsCreator.Tables[0].Rows.Count > 0)
                {
                    EdiString += "CTA+IC+:" + dsCreator.Tables[0].Rows[0]["USERNAME"].ToString().Trim() + "'";
                    indexnum++;

                    EdiString += "COM+" + dsCreator.Tables[0].Rows[0]["EMAIL1"].ToString().Trim() + ":EM'";
                    EdiString += "COM+" + dsCreator.Tables[0].Rows[0]["FAX"].ToString().Trim() + ":FX'";
                    EdiString += "COM+" + dsCreator.Tables[0].Rows[0]["OFFICEPHONE"].ToString().Trim() + ":TE'";


                    indexnum += 3;
                }

                // Document date and time as 12 digits, yyyyMMddHHmm, which matches format
                // qualifier 203.
                EdiString += "DTM+137:" + System.DateTime.Now.ToString("yyyyMMddHHmm") + ":203'";
                indexnum++;

                // The service value is upper-cased before the lookup.
                EdiString += "TSR+" + GetSERVICEEDICode(headModel.SERVICE.ToUpper(), "HANJIN") + "'";
                indexnum++;

                //备注
                if (isbill != 1)
                    strRemark = formatEdiStr(headModel.DESCRIPTION);
                else
                    strRemark = formatEdiStr(AsModel.DESCRIPTION);
                // Line breaks become backslashes and carriage returns are removed. The text is
                // then split on backslashes, so any backslash already in the text also starts a
                // new piece. For example, "A\r\nB" becomes "A\B", then the pieces A and B, joined
                // as "FTX+AAA+++A:B'".
                strRemark = strRemark.Replace("\n", "\\");
                strRemark = strRemark.Replace("\r", "");
                string[] Dessplit = strRemark.Split('\\');
                // Split always returns at least one element, so this segment is written and
                // counted even when the description is empty.
                if (Dessplit.Length > 0)
                {
                    string strDes = "";
                    for (int i = 0; i < Dessplit.Length; i++)
                    {
                        if (i == 0)
                            strDes += Dessplit[i];
                        else
                            strDes += ":" + Dessplit[i];
                    }
                    EdiString += "FTX+AAA+++" + strDes + "'";
                    indexnum++;
                }

                // The remark is split into lines and a single quote closes the segment.
                strRemark = formatEdiStr(headModel.EDIREMARK);
                strRemark = strRemark.Replace("\n", "\\");
                strRemark = strRemark.Replace("\r", "");
                string[] onHAJSplit = strRemark.Split('\\');
                if (onHAJSplit.Length > 0)
                {
                    string strDes = "";
                    for (int i = 0; i < onHAJSplit.Length; i++)
                    {
                        if (i == 0)
                            strDes += onHAJSplit[i];
                        else
                            strDes += ":" + onHAJSplit[i];
                    }
                    EdiString += "FTX+AAI+++" + strDes + "'";
                    indexnum++;
                }

                //TDT，航次和船
                string vesle;
                // When the voyage field holds a dot, only the text after the first dot is used.
                // For example, "ABC.123W" gives "123W"; without a dot the whole field is used.
                if (headModel.VOYNO.IndexOf(".") > -1)
                {
                    vesle = headModel.VOYNO.Substring(headModel.VOYNO.IndexOf(".") + 1, headModel.VOYNO.Length - headModel.VOYNO.IndexOf(".") - 1);
                }
                else
                {
                    vesle = headModel.VOYNO;
                }
                // The value from the voyage field goes into the conveyance reference element, and
                // the vessel name goes into the last element.
                EdiString += "TDT+20+" + vesle + "+1++HJSC:172:182+++:::" + headModel.VESSEL + "'";
                indexnum++;

                //LOC  DEST，以下四个
                EdiString += "LOC+7+" + GetPortEDICode(headModel.DESTINATIONID, "HANJIN") + ":139:6:" + headModel.DESTINATION + "'";
                EdiString += "LOC+9+" + GetPortEDICode(headModel.PORTLOADID, "HANJIN") + ":139:6:" + headModel.PORTLOAD + "'";
                EdiString += "LOC+11+" + GetPortEDICode(headModel.PORTDISCHARGEID, "HANJIN") + ":139:6:" + headModel.PORTDISCHARGE + "'";
                // Qualifier 88 repeats the port of loading. All four LOC segments are always
                // written, so the count rises by four.
                EdiString += "LOC+88+" + GetPortEDICode(headModel.PORTLOADID, "HANJIN") + ":139:6:" + headModel.PORTLOAD + "'";
                indexnum += 4;


                // ETD is written as an eight-digit date, which matches format qualifier 102.
                EdiString += "DTM+133:" + GetDateStr(headModel.ETD, "yyyyMMdd") + ":102'";//时间
                indexnum++;

                //NAD+CZ++：托运人代码
                string SCode = "";//托运人代码
                // The party text source follows this order: bill record in bill mode, otherwise
                // AMS text when BYCOUNTRY is set, otherwise the shipment. A party code is appended
                // only for the bill and shipment cases.
                if (isbill != 1)
                {
                    if (AmsModel.BYCOUNTRY != "")
                    {
                        strRemark = formatEdiStr(AmsModel.AMSSHIPPER);
                    }
                    else
                    {
                        strRemark = formatEdiStr(headModel.SHIPPER);
                        SCode = headModel.SHIPPERID;
                    }
                }
                else
                {
                    strRemark = formatEdiStr(AsModel.SHIPPER);
                    SCode = AsModel.SHIPPERID;
                }

                // The pieces returned for a limit of 35 become colon-separated components. If no
                // pieces come back, the NAD is omitted and not counted.
                List<string> strSL = formatlengthStr(strRemark, 35);
                if (strSL.Count > 0)
                {
                    strRemark = "NAD+CZ++";
                    for (int i = 0; i < strSL.Count; i++)
                    {
                        if (i == 0)
                            strRemark += strSL[i];
                        else
                            strRemark += ":" + strSL[i];
                    }

                    EdiString += strRemark + SCode + "'";
                    indexnum++;
                }
                //CN++：收货人代码
                string CCode = "";//收货人代码
                if (isbill != 1)
                {
                    if (AmsModel.BYCOUNTRY != "")
                    {
                        strRemark = formatEdiStr(AmsModel.AMSCONSIGNEE);
                    }
                    else
                    {
                        strRemark = formatEdiStr(headModel.CONSIGNEE);
                        CCode = headModel.CONSIGNEEID;
                    }
                }
                else
                {
                    strRemark = formatEdiStr(AsModel.CONSIGNEE);
                    CCode = AsModel.CONSIGNEEID;
                }


                List<string> strCL = formatlengthStr(strRemark, 35);
                if (strCL.Count > 0)
                {
                    strRemark = "NAD+CN++";
                    for (int i = 0; i < strCL.Count; i++)
                    {
                        if (i == 0)
                            strRemark += strCL[i];
                        else
                            strRemark += ":" + strCL[i];
                    }
                    EdiString += strRemark + CCode + "'";
                    indexnum++;
                }


                // A forwarder name longer than 35 characters is cut once. For example, a
                // 50-character name is written as 35 characters, a plus, then the remaining 15;
                // the remainder is not cut further.
                if (ftpset.SENDNAME.Length > 35)
                {
                    EdiString += "NAD+FW+" + ftpset.SENDCOMPANYCODE + ":160:86++" + ftpset.SENDNAME.Substring(0, 35) + "+" + ftpset.SENDNAME.Substring(35) + "'";
                }
                else
                {
                    EdiString += "NAD+FW+" + ftpset.SENDCOMPANYCODE + ":160:86++" + ftpset.SENDNAME + "'";
                }
                indexnum++;

                //NAD+P1++
                string ICode = "";
                if (isbill != 1)
                {
                    if (AmsModel.BYCOUNTRY != "")
                    {
                        strRemark = formatEdiStr(AmsModel.AMSNOTIFYPARTY);
                    }
                    else
                    {
                        strRemark = formatEdiStr(headModel.NOTIFYPARTY);
                        ICode = headModel.NOTIFYPARTYID;
                    }
                }
                else
                {
                    strRemark = formatEdiStr(AsModel.NOTIFYPARTY);
                    ICode = AsModel.NOTIFYPARTYID;
                }

                List<string> strNL = formatlengthStr(strRemark, 35);
                if (strNL.Count > 0)
                {
                    strRemark = "NAD+P1++";
                    for (int i = 0; i < strNL.Count; i++)
                    {
                        if (i == 0)
                            strRemark += strNL[i];
                        else
                            strRemark += ":" + strNL[i];
                    }
                    EdiString += strRemark + ICode + "'";
                    indexnum++;
                }


                // COLLECT is tested before PREPAID, so a value containing both is treated as
                // collect. The place is looked up by its English name. Every other value gives
                // code O with the prepaid-at place.
                if (headModel.BLFRT.IndexOf("COLLECT") >= 0)
                {
                    EdiString += "CPI+4++C'";
                    EdiString += "LOC+C+" + GetPortEDICodeByEname(headModel.PAYABLEAT, "HANJIN") + ":139:6:" + headModel.PAYABLEAT + "'";
                }
                else if (headModel.BLFRT.IndexOf("PREPAID") >= 0)
                {
                    EdiString += "CPI+4++P'";
                    EdiString += "LOC+P+" + GetPortEDICodeByEname(headModel.PREPARDAT, "HANJIN") + ":139:6:" + headModel.PREPARDAT + "'";
                }
                else
                {
                    EdiString += "CPI+4++O'";
                    EdiString += "LOC+O+" + GetPortEDICodeByEname(headModel.PREPARDAT, "HANJIN") + ":139:6:" + headModel.PREPARDAT + "'";
                }
                // CPI and its LOC are always written as a pair, so two are always added.
                indexnum += 2;


                if (isbill != 1)
                    EdiString += "GID+1+" + headModel.PKGS + ":" + GetPackageEDICode(headModel.KINDPKGS, "HANJIN").Trim() + "'";
                else
                    EdiString += "GID+1+" + AsModel.PKGS + ":" + GetPackageEDICode(AsModel.KINDPKGS, "HANJIN").Trim() + "'";
                indexnum++;


                if (isbill != 1)
                {
                    EdiString += "MEA+AAE+AAW+CBM:" + headModel.CBM + "'";
                    EdiString += "MEA+AAE+G+KGS:" + headModel.KGS + "'";
                }
                else
                {
                    EdiString += "MEA+AAE+AAW+CBM:" + AsModel.CBM + "'";
                    EdiString += "MEA+AAE+G+KGS:" + AsModel.KGS + "'";
                }
                indexnum += 2;


                // Values shorter than three characters are left-padded with zeros; for example,
                // "5" becomes "005". Longer values pass unchanged. The result is shared by the DGS
                // and TMP segments.
                string tempstr = headModel.TEMPSET.ToString();
                if (tempstr.Length < 3)
                {
                    tempstr = tempstr.PadLeft(3, '0');
                }

                // Only cargo type "D" gets the dangerous goods segment and its contact. The DGS
                // holds label and page, UN number, temperature with its unit, and class.
                if (headModel.CARGOID == "D")
                {
                    EdiString += "DGS+IMD+" + headModel.DLABEL + ":" + headModel.DPAGE + "+" + headModel.DUNNO + "+" + tempstr + ":" + headModel.TEMPID + "+" + headModel.DCLASS + "'";
                    EdiString += "CTA+HG+:" + headModel.LINKMAN + "'";
                    indexnum += 2;
                }


                //-----------------------------箱子------------
                string strbsno;
                // Containers are read by BSNO, or by the bill's AS_ID in bill mode.
                if (isbill != 1)
                    strbsno = headModel.BSNO;
                else
                    strbsno = AsModel.AS_ID;

                List<MsOpSeaeDetail> CtnModelList = GetCtnSum("BSNO='" + strbsno.Replace("'", "''") + "'");
                // Each row returned by the container summary adds an EQD with the mapped container
                // type and an EQN with the quantity, so each row adds two to the count.
                foreach (MsOpSeaeDetail CtnModel in CtnModelList)
                {
                    EdiString += "EQD+CN++" + GetCtnEDICode(CtnModel.CTNALL, "HANJIN") + "::'";
                    EdiString += "EQN+" + CtnModel.CTNNUM + "'";
                    indexnum += 2;
                }

                // Only cargo type "R" gets reefer segments. TMP uses CEL when TEMPID is "C" and
                // FAH for any other value, including empty.
                if (headModel.CARGOID == "R")
                {
                    // The ventilation MEA is optional, and it is counted only when it is written.
                    if (headModel.REEFERF != "")
                    {
                        EdiString += "MEA+AAE+AAS+CBM:" + headModel.REEFERF + "'";//通风量
                        indexnum++;
                    }
                    string TemSign = "";
                    if (headModel.TEMPID == "C")
                    {
                        TemSign = "CEL";
                    }
                    else
                        TemSign = "FAH";
                    EdiString += "TMP+2+" + tempstr + ":" + TemSign + "'";
                    indexnum++;
                }

                // Each message ends with its own UNT; the count covers UNH through UNT and the
                // reference repeats the one in UNH.
                EdiString += "UNT+" + (indexnum + 1) + "+" + (isbill != 1 ? headModel.CUSTNO : AsModel.CUSTNO) + "'";
                // The counter is reset so the next shipment's UNT counts only its own segments.
                indexnum = 0;
            }

            //end
            // UNZ reports the number of shipments, one UNH/UNT pair each, and repeats the UNB
            // reference.
            EdiString += "UNZ+" + headData.Count + "+" + unbref + "'";

            // The whole interchange is written in one call, and WriteLine adds a single line
            // terminator after the final UNZ. With an empty list the loop never runs, so only
            // "UNZ+0+'" is written, with no UNB.
            wwg.WriteLine(EdiString);
            //关闭流
            wwg.Close();
            // The writer is closed before the stream it wraps, and the full file path is returned
            // to the caller.
            dwg.Close();

            return file;
        }
        #endregion
    }
}
