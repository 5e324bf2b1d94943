/*
 * Writes an HMM shipping-request EDI text file and routes VGM checks and VGM file creation by
 * carrier type. CreateEdiHMMSI writes a header record and then, for each booking, a fixed sequence
 * of colon-separated records ending in an apostrophe, from 02 through 90. When isbill is 1 it
 * reads the bill data, and it always reads the AMS data. It counts every line it writes so that
 * the closing 99 record carries the file's total. IsCreateVGM and CreateVGM compare the type
 * string against six carrier codes and call the matching routine, and IsCreateYTVGM gathers one
 * message for each missing or invalid field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using CalbeRo.MvcShipping.Models.MsOpSeaeBill;
using CalbeRo.EntityDA;
using CalbeRo.MvcShipping.Models.MsOpSeae;
using System.Data;
using System.IO;
using CalbeRo.MvcShipping.Models.FtpSet;
using NPOI.SS.UserModel;
using WebSqlHelper;

namespace CalbeRo.MvcShipping.DAL.MsOpSeaeDAL
{
    /// <summary>
    /// 易通VGM/ CMA VGM / /HANJIN VGM/ INTTRA VGM / HMM EDI/ HMM VGM MAERSK VGM
    /// </summary>
    public partial class MsOpSeaeDAL
    {
        //edi文件生成
        public static string CreateEdiHMMSI(List<MsOpSeae> headData, string usercode, string path, string mblno, string filetype, string filerole, CodeFtpSet ftpset, string type, int isbill)
        {
            // The name is the path, a backslash, the MBL number and a 17-digit timestamp down to
            // milliseconds, with ".txt" added, so two calls for the same MBL get different names
            // unless they fall in the same millisecond.
            string flieName = path + @"\" + mblno + System.DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".txt";
            // Any file already at that exact name is removed before it is opened again with
            // FileMode.Create.
            if (File.Exists(flieName))
            {
                File.Delete(flieName);
            }
            FileStream FileStream = new FileStream(flieName, FileMode.Create);
            // Encoding.Default writes the text in the system's default code page, so any Chinese
            // text left in the fields is encoded that way.
            StreamWriter sw = new StreamWriter(FileStream, System.Text.Encoding.Default);
            int rowcount = 0;
            // Both objects are reused across bookings: data is only refreshed when isbill is 1 and
            // otherwise stays an empty MsOpSeaeBill, while msamsData is reloaded for every
            // booking.
            MsOpSeaeBill data = new MsOpSeaeBill();
            MsOpSeaeAms msamsData = new MsOpSeaeAms();
            // The 00 header record carries the file role, the sender and receiver codes and a
            // minute-precision timestamp, and it counts as the first row.
            sw.WriteLine("00:IFTMIN:Shipping Request:" + filerole + ":" + ftpset.SENDCODE + ":" + ftpset.RECEIVECODE + ":" + System.DateTime.Now.ToString("yyyyMMddHHmm") + "'");

            rowcount++;

            foreach (MsOpSeae skey in headData)
            {
                if (isbill == 1)
                {
                    // Single quotes in BSNO are doubled for the SQL filter, and a null BSNO
                    // becomes an empty string.
                    data = GetBillData("BSNO='" + (skey.BSNO ?? "").Replace("'", "''") + "'");
                }
                msamsData = GetAmsData("BSNO='" + (skey.BSNO ?? "").Replace("'", "''") + "'");

                // CUSTNO and MBLNO are trimmed here, so both must be non-null. Line breaks in the
                // order remark become spaces so the 02 record stays on one physical line, and the
                // carrier field is always "HMM".
                sw.WriteLine("02:" + skey.CUSTNO.Trim() + ":" + skey.MBLNO.Trim() + ":" + skey.SERVICE + ":" + formatEdiStr(msamsData.ORDERREMARK.Replace("\r\n", " ").Replace("\n", " ").Replace("\r", " ")) + ":HMM::::::::::" + skey.CONTRACTNO + "::'");

                rowcount++;
                string PHead = "";
                string PValue = "0";
                // An issue type of "正本" gives ORI with a bill count from GetBillNum2. Any other
                // value gives EXP with a count of "0".
                if (skey.ISSUETYPE == "正本")
                {
                    PHead = "ORI";
                    PValue = GetBillNum2(skey.NOBILL);
                }
                else
                {
                    PHead = "EXP";
                    PValue = "0";
                }

                // The 03 record carries the issue place id and name, the issue date as yyyyMMdd,
                // the bill count, the raw load port id and the prepaid and payable places.
                // ISSUEPLACEID and ISSUEPLACE must be non-null because they are trimmed.
                sw.WriteLine("03:" + PHead + ":" + skey.ISSUEPLACEID.Trim() + ":" + skey.ISSUEPLACE.Trim() + ":" + GetDateStr(skey.ISSUEDATE, "yyyyMMdd") + ":" + PValue + ":" + skey.PORTLOADID + ":" + skey.PREPARDAT + ":" + skey.PAYABLEAT + "::'");

                rowcount++;
                // The 11 record looks up the vessel's EDI code under "HMMEDI" and puts the
                // receiver code in its carrier slot.
                sw.WriteLine("11:" + GetVesselEDICode(skey.VESSEL, "HMMEDI") + ":" + skey.VESSEL + ":" + skey.VOYNO + ":::" + ftpset.RECEIVECODE + ":::::::'");
                rowcount++;
                // The 12 routing record takes receipt, load, discharge, delivery and destination
                // from the bill when isbill is 1 and from the booking otherwise. Each id is mapped
                // through GetPortEDICode with the caller's type.
                if (isbill == 1)
                {
                    sw.WriteLine("12:" + GetPortEDICode(data.PLACERECEIPTID, type) + ":" + data.PLACERECEIPT + ":" + GetPortEDICode(data.PORTLOADID, type) + ":" + data.PORTLOAD + ":" + GetPortEDICode(data.PORTDISCHARGEID, type) + ":" + data.PORTDISCHARGE + ":::" + GetPortEDICode(data.PLACEDELIVERYID, type) + ":" + data.PLACEDELIVERY + ":" + GetPortEDICode(data.DESTINATIONID, type) + ":" + data.DESTINATION + "'");
                }
                else
                {
                    sw.WriteLine("12:" + GetPortEDICode(skey.PLACERECEIPTID, type) + ":" + skey.PLACERECEIPT + ":" + GetPortEDICode(skey.PORTLOADID, type) + ":" + skey.PORTLOAD + ":" + GetPortEDICode(skey.PORTDISCHARGEID, type) + ":" + skey.PORTDISCHARGE + ":::" + GetPortEDICode(skey.PLACEDELIVERYID, type) + ":" + skey.PLACEDELIVERY + ":" + GetPortEDICode(skey.DESTINATIONID, type) + ":" + skey.DESTINATION + "'");
                }
                rowcount++;

                // If GetFrtEDICode finds no code for the freight term, it defaults to "P". Both
                // the 14 and 15 records are always written, which is why the count rises by 2.
                string code = GetFrtEDICode(skey.BLFRT);
                if (code != "")
                {
                    sw.WriteLine("14:" + code + ":" + skey.BLFRT + "'");
                    sw.WriteLine("15:::" + code + ":::::::'");
                }
                else
                {
                    sw.WriteLine("14:P:" + skey.BLFRT + "'");
                    sw.WriteLine("15:::P:::::::'");
                }
                rowcount += 2;
                string m = "";
                List<string> mlist = null;
                // The 17 remark record is written only for a non-blank EDIREMARK. It is cut into
                // 70-character pieces and joined into at most five fields by formatListStr.
                if (skey.EDIREMARK.Trim() != "")
                {
                    m = formatEdiStr(skey.EDIREMARK);
                    mlist = formatlengthStr(m, 70);
                    if (m != "")
                    {
                        sw.WriteLine("17:" + formatListStr(mlist, 5) + "'");
                        rowcount++;
                    }
                }

                if (isbill == 1)
                    m = formatEdiStr(data.SHIPPER);
                else
                    m = formatEdiStr(skey.SHIPPER);
                // Shipper, consignee and notify party are cut into 35-character pieces and written
                // as records 20, 21 and 22 with up to six fields each. An empty party produces no
                // record.
                mlist = formatlengthStr(m, 35);

                if (mlist.Count != 0)
                {
                    sw.WriteLine("20::" + formatListStr(mlist, 6) + "'");
                    rowcount++;
                }
                if (isbill == 1)
                    m = formatEdiStr(data.CONSIGNEE);
                else
                    m = formatEdiStr(skey.CONSIGNEE);
                mlist = formatlengthStr(m, 35);
                if (mlist.Count != 0)
                {
                    sw.WriteLine("21::" + formatListStr(mlist, 6) + "'");
                    rowcount++;
                }
                if (isbill == 1)
                    m = formatEdiStr(data.NOTIFYPARTY);
                else
                    m = formatEdiStr(skey.NOTIFYPARTY);
                mlist = formatlengthStr(m, 35);

                if (mlist.Count != 0)
                {
                    sw.WriteLine("22::" + formatListStr(mlist, 6) + "'");
                    rowcount++;
                }

                // The AMS notify party always comes from the AMS data, whatever isbill is.
                m = formatEdiStr(msamsData.AMSNOTIFYPARTY);
                mlist = formatlengthStr(m, 35);

                if (mlist.Count != 0)
                {
                    sw.WriteLine("23::" + formatListStr(mlist, 6) + "'");

                    rowcount++;
                }
                // The order remark is written as a second 23 record with up to five 35-character
                // fields, so a booking can carry two 23 lines.
                if (msamsData.ORDERREMARK.Trim() != "")
                {
                    m = formatEdiStr(msamsData.ORDERREMARK);
                    mlist = formatlengthStr(m, 35);

                    if (mlist.Count != 0)
                    {
                        sw.WriteLine("23::" + formatListStr(mlist, 5) + "'");
                        rowcount++;
                    }
                }
                // A blank or single-space cargo id is treated as "S", and this value also decides
                // whether the 43 record is written below.
                string cargoid = skey.CARGOID;
                if (cargoid == "" || cargoid == " ")
                    cargoid = "S";
                // A zero KINGTAREWEIGHT from the AMS data is written as 100 in the 41 record.
                decimal kingtareweight = msamsData.KINGTAREWEIGHT;
                if (kingtareweight == 0)
                    kingtareweight = 100;

                // The 41 record carries the package count, the package EDI code looked up under
                // "HMMESI", the package kind, the AMS weight value, the volume and the gross KGS.
                sw.WriteLine("41:1::" + cargoid + ":" + skey.PKGS.ToString() + ":" + GetPackageEDICode(skey.KINDPKGS, "HMMESI") + ":" + skey.KINDPKGS + ":" + kingtareweight + ":" + skey.CBM.ToString() + "::::::" + skey.KGS.ToString() + ":::'");
                rowcount++;
                // Cargo "R" writes a reefer 43 record with the setting in degrees C and the
                // minimum and maximum, and cargo "D" writes a 43 record with class, page, UN
                // number and label.
                if (cargoid == "R")
                {
                    //冷藏箱
                    sw.WriteLine("43::::::::::" + skey.REEFERF + ":C:" + skey.TEMPSET + ":" + skey.TEMPMIN + ":" + skey.TEMPMAX + ":::::'");
                    rowcount++;
                }
                else if (cargoid == "D")
                {
                    //危险品
                    sw.WriteLine("43:" + skey.DCLASS + ":" + skey.DPAGE + ":" + skey.DUNNO + ":" + skey.DLABEL + ":::::::::::::::'");
                    rowcount++;
                }
                // The count is raised only when a 43 line was written (cargo R or D), so plain
                // cargo adds nothing to the 99 count.
                if (isbill == 1)
                    m = formatEdiStr(data.MARKS);
                else
                    m = formatEdiStr(skey.MARKS);
                // Marks are cut into 35-character pieces, and nine pieces go on each 44 record.
                // The loop runs Count/9 + 1 times, so 10 pieces give one full line and one line
                // with a single piece.
                mlist = formatlengthStr(m, 35);
                for (int i = 0; i <= mlist.Count / 9; i++)
                {
                    string strcount = "44:";
                    for (int j = 0; j < 9; j++)
                    {
                        if (i * 9 + j < mlist.Count)
                            strcount += mlist[i * 9 + j];
                        if (j < 8)
                            strcount += ":";
                    }
                    // With an exact multiple of nine pieces, or no marks at all, the last pass
                    // builds "44:" plus eight empty fields. That matches this literal and is not
                    // written.
                    if (strcount != "44:::::::::")
                    {
                        sw.WriteLine(strcount + "'");
                        rowcount++;
                    }
                }

                if (isbill == 1)
                    m = formatEdiStr(data.DESCRIPTION);
                else
                    m = formatEdiStr(skey.DESCRIPTION);
                // The description is cut into 70-character pieces, and five pieces go on each 47
                // record.
                mlist = formatlengthStr(m, 70);

                // nrow is the slot within the current 47 line. Slot 1 starts a new line, slots 2–4
                // append a piece and a colon, and slot 5 appends without a colon.
                int nrow = 1;
                string str = "";
                if (mlist.Count != 0)
                {
                    for (int i = 0; i < mlist.Count; i++)
                    {
                        if (nrow <= 5)
                        {
                            if (nrow == 1)
                                str = "47:" + mlist[i] + ":";
                            else
                            {
                                if (nrow == 5)
                                    str += mlist[i];
                                else
                                    str += mlist[i] + ":";
                            }

                        }
                        else
                        {
                            // A sixth piece flushes the full line and starts a new one with itself
                            // in slot 1. nrow is reset to 1 and then raised to 2 below, so the
                            // next piece lands in slot 2. With seven pieces, the result is
                            // "47:a:b:c:d:e" and then "47:f:g:".
                            nrow = 1;
                            sw.WriteLine(str + "'");
                            str = "47:" + mlist[i] + ":";
                            rowcount++;

                        }
                        nrow++;
                    }
                }
                // This writes the last, partial group, which ends in a colon when it has fewer
                // than five pieces. An empty description leaves str blank and writes no 47 record.
                if (str != "")
                {
                    sw.WriteLine(str + "'");
                    rowcount++;
                }

                // Container records are only written for "整箱" and "拼箱主票" bills. Every other bill
                // type gets the single fixed line "48:::L:::::N".
                if (skey.BLTYPE == "整箱" || skey.BLTYPE == "拼箱主票")
                {
                    // There is one 48 record per container summary row, with type code, count,
                    // status and MASTERNO. An empty status is written as "F".
                    List<MsOpSeaeDetail> cquery = GetCtnSum("BSNO='" + (skey.BSNO ?? "").Replace("'", "''") + "'");
                    foreach (MsOpSeaeDetail sde3 in cquery)
                    {
                        MsOpSeaeDetail skey2 = sde3;
                        string ctnstatus3 = skey2.CTNSTATUS;
                        if (ctnstatus3 == "")
                            ctnstatus3 = "F";
                        sw.WriteLine("48:" + GetCtnEDICode(skey2.CTNALL, "HMMEDI") + ":" + skey2.CTNNUM + ":" + ctnstatus3 + ":" + skey2.MASTERNO + "::::N'");
                        rowcount++;
                    }
                    // Each container row with a non-empty number gets a 51 record, its
                    // cargo-detail 53 records and one 58 record, in that order.
                    List<MsOpSeaeDetail> bquery2 = GetBodyList("BSNO='" + (skey.BSNO ?? "").Replace("'", "''") + "'");
                    foreach (MsOpSeaeDetail sde2 in bquery2)
                    {
                        MsOpSeaeDetail skey2 = sde2;
                        if (skey2.CNTRNO != "")
                        {
                            string mcal = "";
                            // A weigh type of "累加" maps to SM2 and "总重" maps to SM1. Any other
                            // value leaves the method field empty.
                            if (skey2.WEIGHTYPE == "累加")
                            {
                                mcal = "SM2";
                            }
                            else if (skey2.WEIGHTYPE == "总重")
                            {
                                mcal = "SM1";
                            }
                            string mdate = "";
                            // The weigh date is reformatted as yyyyMMdd with "0000" added for the
                            // time. An empty date leaves the field blank.
                            if (skey2.WEIGHDATE != "")
                                mdate = Convert.ToDateTime(skey2.WEIGHDATE).ToString("yyyyMMdd") + "0000";
                            sw.WriteLine("51:" + skey2.CNTRNO + ":" + GetCtnEDICode(skey2.CTNALL, "HMMEDI") + ":" + skey2.SEALNO + ":" + skey2.PKGS + ":" + skey2.KGS + ":" + skey2.TAREWEIGHT + ":" + skey2.CBM + ":::::::" + skey2.WEIGHKGS + ":" + mdate + ":" + mcal + "'");
                            rowcount++;

                            T_ALL_DA T_ALL_DA = new T_ALL_DA();
                            // This reads the cargo detail lines for this booking's container from
                            // op_ctn_detail through op_ctn. Quotes in BSNO and the container
                            // number are doubled, and the rows are sorted by HS code, package
                            // kind, count, weight and description.
                            string sql = "SELECT HSCODE,KINDPKGS,DESCRIPTION,PKGS,KGS,CBM from op_ctn_detail where CTN_ID in (select CTN_ID from op_ctn where bsno='" + skey.BSNO.ToString().Replace("'", "''") + "' and CNTRNO='" + (skey2.CNTRNO ?? "").Replace("'", "''") + "') ORDER BY HSCODE,KINDPKGS,PKGS,KGS,DESCRIPTION";
                            DataSet daDataset = T_ALL_DA.GetAllSQL(sql);
                            if (daDataset != null)
                            {
                                if (daDataset.Tables[0].Rows.Count > 0)
                                {
                                    for (int i = 0; i < daDataset.Tables[0].Rows.Count; i++)
                                    {
                                        // In each 53 description, line feeds become backslashes
                                        // and carriage returns become spaces. The package code
                                        // uses the one-argument GetPackageEDICode, and KGS is
                                        // parsed as a decimal and rounded to 3 places.
                                        m = formatEdiStr(daDataset.Tables[0].Rows[i]["DESCRIPTION"].ToString());
                                        m = m.Replace("\n", "\\");
                                        m = m.Replace("\r", " ");
                                        sw.WriteLine("53:" + skey2.CNTRNO + ":" + daDataset.Tables[0].Rows[i]["HSCODE"].ToString() + ":" + m + ":" + GetPackageEDICode(daDataset.Tables[0].Rows[i]["KINDPKGS"].ToString()) + ":" + daDataset.Tables[0].Rows[i]["PKGS"].ToString() + ":" + Math.Round(decimal.Parse(daDataset.Tables[0].Rows[i]["KGS"].ToString()), 3) + "'");
                                        rowcount++;

                                    }
                                }
                            }
                            // The 58 record always uses the booking's shipper, not the bill's,
                            // even when isbill is 1. Only the first two 35-character pieces are
                            // used, and an empty second slot is written when there is only one
                            // piece. The weigh contact, telephone and signature follow.
                            m = formatEdiStr(skey.SHIPPER);
                            mlist = formatlengthStr(m, 35);

                            if (mlist.Count != 0)
                            {
                                string mtextss = "58:" + mlist[0].ToString();
                                if (mlist.Count >= 2)
                                    mtextss += ":" + mlist[1].ToString();
                                else
                                    mtextss += ":";
                                mtextss += ":" + skey2.WEIGHATTN + "::" + skey2.WEIGHTEL + "::" + skey2.WEIGHSIGN + ":'";
                                sw.WriteLine(mtextss);
                                rowcount++;
                            }

                        }
                    }
                }
                else
                {
                    sw.WriteLine("48:::L:::::N'");
                    rowcount++;
                }
                // The 90 record closes each booking with the sender's code, name, company code,
                // contact, telephone and email from ftpset.
                sw.WriteLine("90:" + ftpset.SENDCODE + ":" + ftpset.SENDNAME + ":" + ftpset.SENDCOMPANYCODE + ":" + ftpset.SENDATTN + ":" + ftpset.SENDTEL + ":" + ftpset.SENDTEL + ":" + ftpset.SENDEMAIL + "'");
                rowcount++;



            }

            // This increment counts the 99 trailer itself, so the number it carries equals every
            // line in the file, header included.
            rowcount++;
            sw.WriteLine("99:" + (rowcount).ToString() + "'");
            // Closing the writer flushes the buffered text before the stream is closed, and the
            // full file path is returned to the caller.
            sw.Close();
            FileStream.Close();
            return flieName;
        }


        //判断、创建VGM
        public static string IsCreateVGM(List<MsOpSeae> headData, string type, string filetype, string filerole, string tbWEIGHCompany = "", string tbWEIGHATTN = "", string tbWEIGHAddr = "", string tbWEIGHTE = "", string tbWEIGHEM = "")
        {
            // Each check runs on its own, and a given type can match at most one of them. An
            // unknown type returns an empty string, which is the same result as passing every
            // check.
            string mreturn = "";
            #region //YTVGM文件生成
            if (type == "YTVGM")
            {
                mreturn = IsCreateYTVGM(headData, type, filetype, filerole);
            }
            #endregion
            #region //CMAVGM文件生成
            if (type == "CMAVGM")
            {
                mreturn = IsCreateCMAVGM(headData, type, filetype, filerole, tbWEIGHCompany, tbWEIGHATTN, tbWEIGHAddr, tbWEIGHTE, tbWEIGHEM);
            }
            #endregion
            #region //HANJINVGM文件生成
            if (type == "HANJINVGM")
            {
                mreturn = IsCreateHANJINVGM(headData, type, filetype, filerole);
            }
            #endregion
            #region //INTTRAVGM文件生成
            if (type == "INTTRAVGM")
            {
                mreturn = IsCreateINTTRAVGM(headData, type, filetype, filerole);
            }
            #endregion
            #region //HMMVGM文件生成
            if (type == "HMMVGM")
            {
                mreturn = IsCreateHMMVGM(headData, type, filetype, filerole);
            }
            #endregion
            #region //MAERSKVGM文件生成
            if (type == "MAERSKVGM")
            {
                mreturn = IsCreateMAERSKVGM(headData, type, filetype, filerole);
            }
            #endregion


            return mreturn;
        }
        //生成VGM
        public static string CreateVGM(List<MsOpSeae> headData, string usercode, string path, string mblno, string filerole, CodeFtpSet ftpset, string type, int isbill, int isnotctn, string portload, string portdischarge, string recerverop, string filetype, string tbWEIGHCompany, string tbWEIGHATTN, string tbWEIGHAddr, string tbWEIGHTE, string tbWEIGHEM)
        {
            // The weigh company and contact fields only reach the CMA routine, and portload only
            // reaches the YT, INTTRA, HMM and MAERSK routines. An unknown type returns an empty
            // string.
            string mreturn = "";

            #region //YTVGM文件生成
            if (type == "YTVGM")
            {
                mreturn = CreateYTVGM(headData, usercode, path, mblno, filetype, filerole, ftpset, type, isbill, portload);
            }
            #endregion
            #region //CMAVGM文件生成
            if (type == "CMAVGM")
            {
                mreturn = CreateCMAVGM(headData, usercode, path, mblno, filetype, filerole, ftpset, type, tbWEIGHCompany, tbWEIGHATTN, tbWEIGHAddr, tbWEIGHTE, tbWEIGHEM);
            }
            #endregion
            #region //HANJINVGM文件生成
            if (type == "HANJINVGM")
            {
                mreturn = CreateHANJINVGM(headData, usercode, path, mblno, filetype, filerole, ftpset, type);
            }
            #endregion
            #region //INTTRAVGM文件生成
            if (type == "INTTRAVGM")
            {
                mreturn = CreateINTTRAVGM(headData, usercode, path, mblno, filetype, filerole, ftpset, type, isbill, portload);
            }
            #endregion
            #region //HMMVGM文件生成
            if (type == "HMMVGM")
            {
                mreturn = CreateHMMVGM(headData, usercode, path, mblno, filetype, filerole, ftpset, type, isbill, portload);
            }
            #endregion
            #region //MAERSKVGM文件生成
            if (type == "MAERSKVGM")
            {
                mreturn = CreateMAERSKVGM(headData, usercode, path, mblno, filetype, filerole, ftpset, type, isbill, portload);
            }
            #endregion

            return mreturn;
        }

        //判断YTVGM
        public static string IsCreateYTVGM(List<MsOpSeae> headData, string type, string filetype, string filerole)
        {
            // Every problem is appended as a message with a "<br />" prefix for HTML display, so
            // an empty result means no check failed.
            string mreturn = "";
            List<MsOpSeaeDetail> ctnList;
            foreach (MsOpSeae skey in headData)
            {
                if (skey.MBLNO == null || skey.MBLNO == "")
                    mreturn += "<br />主提单号不能为空";
                if (skey.VESSEL == null || skey.VESSEL == "")
                    mreturn += "<br />提单号：" + skey.MBLNO + "船名不能为空";
                if (skey.VOYNO == null || skey.VOYNO == "")
                    mreturn += "<br />提单号：" + skey.MBLNO + "航次不能为空";
                // Port codes are looked up with the caller's type. Through IsCreateVGM that type
                // is "YTVGM".
                if (GetPortEDICode(skey.PORTLOADID, type) == "")
                    mreturn += "<br />提单号：" + skey.MBLNO + "装货港代码不能为空";
                if (skey.PORTLOAD == null || skey.PORTLOAD == "")
                    mreturn += "<br />提单号：" + skey.MBLNO + "装货港不能为空";
                // A missing ETD stops the whole check at once. The messages gathered so far are
                // returned, and later bookings and the remaining checks for this one are skipped.
                if (skey.ETD == null || skey.ETD == "")
                {
                    mreturn += "<br />提单号：" + skey.MBLNO + "开船日期不能为空";
                    return mreturn;
                }
                if (GetPortEDICode(skey.PORTDISCHARGEID, type) == "")
                    mreturn += "<br />提单号：" + skey.MBLNO + "卸货港代码不能为空";
                // Through IsCreateVGM the type is "YTVGM", never "YTEDI", so the destination is
                // always required on that path.
                if (type != "YTEDI")
                {
                    if (skey.DESTINATION == null || skey.DESTINATION == "")
                        mreturn += "<br />提单号：" + skey.MBLNO + "目的港代码不能为空";
                }

                // For "拼箱分票" bills, the containers come from GetFenCtnList with an alias-qualified
                // filter, and the messages cite the house bill number.
                if (skey.BLTYPE == "拼箱分票")
                {
                    ctnList = GetFenCtnList(" f.BSNO='" + (skey.BSNO ?? "").Replace("'", "''") + "'");
                    if (ctnList.Count == 0)
                        mreturn += "<br />提单号：" + skey.HBLNO + "拼箱没有配箱信息";
                    foreach (MsOpSeaeDetail skey2 in ctnList)
                    {
                        if (skey2.CNTRNO == null || skey2.CNTRNO == "")
                            mreturn += "<br />提单号：" + skey.HBLNO + "箱号不能为空";
                        // Container type codes are always checked under "YTEDI", whatever type was
                        // passed in.
                        if (GetCtnEDICode(skey2.CTNALL, "YTEDI") == "")
                            mreturn += "<br />提单号：" + skey.MBLNO + " 集装箱箱型EDI代码不能为空";
                    }
                }
                else
                {
                    ctnList = GetBodyList("BSNO='" + (skey.BSNO ?? "").Replace("'", "''") + "'");
                    if (ctnList.Count == 0)
                        mreturn += "<br />提单号：" + skey.MBLNO + "集装箱信息不能为空";
                    foreach (MsOpSeaeDetail skey2 in ctnList)
                    {
                        // A row with no container number gets one message, and its type and weigh
                        // fields are not checked.
                        if (skey2.CNTRNO == null || skey2.CNTRNO == "")
                        {
                            mreturn += "<br />提单号：" + skey.MBLNO + "箱号不能为空";
                        }
                        else
                        {
                            if (GetCtnEDICode(skey2.CTNALL, "YTEDI") == "")
                                mreturn += "<br />提单号：" + skey.MBLNO + "箱号：" + skey2.CNTRNO + "箱型EDI代码不能为空";
                            // Weigh type, VGM contact, contact telephone and signature are
                            // required for every numbered container on non-split bills.
                            if (skey2.WEIGHTYPE == null || skey2.WEIGHTYPE == "")
                                mreturn += "<br />提单号：" + skey.MBLNO + "箱号：" + skey2.CNTRNO + "称重方式不能为空";
                            if (skey2.WEIGHATTN == null || skey2.WEIGHATTN == "")
                                mreturn += "<br />提单号：" + skey.MBLNO + "箱号：" + skey2.CNTRNO + "Shipper VGM 联系人不能为空";
                            if (skey2.WEIGHTEL == null || skey2.WEIGHTEL == "")
                                mreturn += "<br />提单号：" + skey.MBLNO + "箱号：" + skey2.CNTRNO + "VGM联系人的联系方式不能为空";
                            if (skey2.WEIGHSIGN == null || skey2.WEIGHSIGN == "")
                                mreturn += "<br />提单号：" + skey.MBLNO + "箱号：" + skey2.CNTRNO + "VGM负责人签名不能为空";
                        }
                    }
                }
                // The shipper must not contain Chinese or other double-byte characters. After
                // that, formatlengthError checks the shipper against 35 and 5 and returns any
                // message to append.
                if (StringIsChinese(skey.SHIPPER))
                    mreturn += "<br />提单号：" + skey.MBLNO + "发货人含有中文或双字节字符";
                mreturn += formatlengthError(skey.SHIPPER, 35, skey.MBLNO, "发货人", 5, "*");
            }
            return mreturn;
        }
    }
}
