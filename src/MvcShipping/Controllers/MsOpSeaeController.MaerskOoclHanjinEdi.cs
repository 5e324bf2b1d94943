/*
 * Builds carrier EDI files for a set of sea-export bookings, with one Create and one Save action
 * per carrier section (the YT section has only Create). Each action turns a comma-separated
 * booking-number list into a SQL IN filter and loads those bookings. It then runs a DAL check that
 * returns an empty string when the file may be built, reads the FTP/EDI setting row for an EDI
 * name, and has a DAL builder write the file under EDIFiles/SeaeEdi. Create actions then pass the
 * file to FtpFile and write a send log. Save actions skip the upload and log, and return the
 * file's web-relative link instead. Filetype "V" sends every action through the shared CreateVGM
 * builder; otherwise "E" selects an SI builder where one exists.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.Mvc;
using CalbeRo.MvcShipping.DAL.MsOpSeaeDAL;
using CalbeRo.MvcShipping.Models.MsOpSeae;
using CalbeRo.MvcShipping.Helper;
using System.Web.UI;
using HcUtility.Comm;
using CalbeRo.MvcShipping.DAL.MsCodeFtpSet;
using CalbeRo.MvcShipping.Models.FtpSet;
using System.IO;

namespace CalbeRo.MvcShipping.Controllers
{
    public partial class MsOpSeaeController : Controller
    {

        #region EDI创建功能
        #region Maersk EDI
        #region 创建Maersk文件
        /// <summary>
        /// 创建Maersk...EDI文件
        /// </summary>
        /// <param name="bsnos">单号</param>
        /// <param name="mblno">M单号</param>
        /// <param name="filetype">EDI类型(E/报关、B/订舱、N/载货清单、V/VGM)</param>
        /// <param name="filerole">生成文件类型(预制文件、实际文件)</param>
        /// <param name="isbill">是否发送HBL</param>
        /// <param name="carrier">船公司</param>
        /// <returns></returns>
        public ContentResult CreateMAERSKList(string bsnos, string mblno, string filetype, string filerole, int isbill, string carrier)
        {
            // Turns the comma-separated booking numbers into the body of a SQL IN list. Single
            // quotes are doubled first, so a quote inside a number stays part of the literal. Then
            // each comma becomes ','. For example, A1,B2 becomes A1','B2, and with the wrapping
            // quotes below the filter reads BSNO IN ('A1','B2'). The escaped form is also what
            // InsertEdiLog later receives.
            bsnos = bsnos.Replace("'", "''").Replace(",", "','");
            // Loads the bookings in the scope of the current session's user, display name and
            // company. Convert.ToString turns a missing session entry into an empty string rather
            // than null.
            List<MsOpSeae> mlist = MsOpSeaeDAL.GetDataList("BSNO IN ('" + bsnos + "')",
                            Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]),null,null);
            // MapPath resolves this path relative to the request URL. The same relative prefix is
            // later used to build the link stored in the log and returned to the client, so the
            // two must keep pointing at the same folder.
            string path = Server.MapPath("../../EDIFiles/SeaeEdi");
            // The builders write into this folder, so it is created before any of them runs; an
            // existing folder is left as is.
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            // Starts as an empty result that each branch fills in. On the upload path it is
            // replaced by the object FtpFile returns.
            HcUtility.Comm.DBResult db = new HcUtility.Comm.DBResult();
            string result;
            // "V" routes VGM data through the shared CreateVGM builder under the MAERSKVGM EDI
            // name. Every other filetype goes to the MAERSK-specific check and builders.
            if (filetype == "V")
            {
                // An empty return means the bookings passed the VGM check. Any other text is the
                // reason and becomes the error message sent back to the client.
                result = MsOpSeaeDAL.IsCreateVGM(mlist, "MAERSKVGM", filetype, filerole, "", "", "", "", "");
                if (result == "")
                {
                    // The setting row is chosen by EDI name and carrier code. A null carrier is
                    // turned into an empty string, so the filter then reads CARRIERID=''. Quotes
                    // in the carrier are doubled as they are for the booking numbers.
                    CodeFtpSet ftp = MsCodeFtpSetDAL.GetData("EDINAME='MAERSKVGM' and CARRIERID='" + (carrier ?? "").Replace("'", "''") + "'", Convert.ToString(Session["COMPANYID"]));
                    string path2 = "";
                    // The file is written before the server setting is checked. So when no server
                    // is configured, the file still lands on disk, but nothing is uploaded or
                    // logged. The 0 and empty strings fill builder options this call does not use.
                    path2 = MsOpSeaeDAL.CreateVGM(mlist, Convert.ToString(Session["USERCODE"]), path, mblno, filerole, ftp,
                        "MAERSKVGM", isbill, 0, carrier, "", "", filetype, "", "", "", "", "");
                    // A null or empty server address both count as no FTP setting.
                    if (ftp.SERVERIP != "" && ftp.SERVERIP != null)
                    {
                        // The upload's result, whether success or failure, becomes the response as
                        // it is.
                        db = MsOpSeaeDAL.FtpFile(path2, ftp);
                        string fname = System.IO.Path.GetFileName(path2);
                        // The log row is written whether or not the upload succeeded. It holds the
                        // escaped booking list, the bare file name and a link built from the same
                        // folder prefix that MapPath resolved.
                        MsOpSeaeDAL.InsertEdiLog(bsnos, "MAERSKVGM", filetype, carrier, ftp.SERVERIP, fname, "../../EDIFiles/SeaeEdi/" + fname, Convert.ToString(Session["SHOWNAME"]));
                    }
                    else
                    {
                        // Reached only when the file was built but no server address is set; the
                        // message asks the user to configure the FTP parameters first.
                        db.Success = false;
                        db.Message = "FTP参数没有设置,请先设置FTP参数!";
                    }
                }
                else
                {
                    // Passes the check's reason text straight back to the client.
                    db.Success = false;
                    db.Message = result;
                }
            }
            else
            {
                // Unlike the VGM check, the MAERSK check also receives isbill and carrier.
                result = MsOpSeaeDAL.IsCreateMAERSK(mlist, filetype, filerole, isbill,carrier);
                if (result == "")
                {
                    // Uses the same carrier-scoped lookup as the VGM branch, but under the EDI
                    // name MAERSK.
                    CodeFtpSet ftp = MsCodeFtpSetDAL.GetData("EDINAME='MAERSK' and CARRIERID='" + (carrier ?? "").Replace("'", "''") + "'", Convert.ToString(Session["COMPANYID"]));
                    string path2 = "";
                    // "E" selects the SI builder. Every other non-VGM filetype, such as B or N,
                    // uses the general builder with the same arguments.
                    if (filetype == "E")
                        path2 = MsOpSeaeDAL.CreateEdiMAERSKSI(mlist, Convert.ToString(Session["USERCODE"]), path, mblno, filerole, ftp, isbill, carrier, filetype);
                    else
                        path2 = MsOpSeaeDAL.CreateEdiMAERSK(mlist, Convert.ToString(Session["USERCODE"]), path, mblno, filerole, ftp, isbill, carrier, filetype);

                    if (ftp.SERVERIP != "" && ftp.SERVERIP != null)
                    {
                        db = MsOpSeaeDAL.FtpFile(path2, ftp);
                        string fname = System.IO.Path.GetFileName(path2);
                        MsOpSeaeDAL.InsertEdiLog(bsnos, "MAERSK", filetype, carrier, ftp.SERVERIP, fname, "../../EDIFiles/SeaeEdi/" + fname, Convert.ToString(Session["SHOWNAME"]));
                    }
                    else
                    {
                        db.Success = false;
                        db.Message = "FTP参数没有设置,请先设置FTP参数!";
                    }
                }
                else
                {
                    db.Success = false;
                    db.Message = result;
                }
            }
            // Create actions return only Success and Message and never set Data.
            JsonResponse response = new JsonResponse
            {
                Success = db.Success,
                Message = db.Message
            };
            // The serialized JSON text is returned as raw content, and no content type is set
            // here.
            return new ContentResult { Content = JsonConvert.Serialize(response)}; 
        }
        #endregion
        #region 保存Maersk文件
        /// <summary>
        /// 保存Maersk...EDI文件
        /// </summary>
        /// <param name="bsnos">单号</param>
        /// <param name="mblno">M单号</param>
        /// <param name="filetype">EDI类型(E/报关、B/订舱、N/载货清单、V/VGM)</param>
        /// <param name="filerole">生成文件类型(预制文件、实际文件)</param>
        /// <param name="isbill">是否发送HBL</param>
        /// <param name="carrier">船公司</param>
        /// <returns></returns>
        public ContentResult SaveMAERSKList(string bsnos, string mblno, string filetype, string filerole, int isbill, string carrier)
        {
            // Same IN-list preparation as in the Create action. Nothing is logged here, so the
            // escaped list is used only to load the bookings.
            bsnos = bsnos.Replace("'", "''").Replace(",", "','");
            List<MsOpSeae> mlist = MsOpSeaeDAL.GetDataList("BSNO IN ('" + bsnos + "')",
                            Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), null, null);
            string path = Server.MapPath("../../EDIFiles/SeaeEdi");
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            HcUtility.Comm.DBResult db = new HcUtility.Comm.DBResult();
            string result;
            if (filetype == "V")
            {
                // Same VGM check as the Create action. On failure, its reason is returned and no
                // file is built.
                result = MsOpSeaeDAL.IsCreateVGM(mlist, "MAERSKVGM", filetype, filerole, "", "", "", "", "");
                if (result == "")
                {
                    CodeFtpSet ftp = MsCodeFtpSetDAL.GetData("EDINAME='MAERSKVGM' and CARRIERID='" + (carrier ?? "").Replace("'", "''") + "'", Convert.ToString(Session["COMPANYID"]));
                    // On the Save VGM path, both the sender and receiver codes must be non-empty
                    // before building. Only an empty string stops the build; a null code goes on
                    // to the builder.
                    if (ftp.SENDCODE == "" || ftp.RECEIVECODE == "")
                    {
                        db.Success = false;
                        db.Message = "EDI参数没有设置,请先设置EDI参数!";
                    }
                    else
                    {
                        string path2 = "";
                        // Same VGM build call as the Create action. No server address is required,
                        // because the file is only offered for download.
                        path2 = MsOpSeaeDAL.CreateVGM(mlist, Convert.ToString(Session["USERCODE"]), path, mblno, filerole, ftp,
                          "MAERSKVGM", isbill, 0, carrier, "", "", filetype, "", "", "", "", "");
                        // Only the file name is kept. For a built path ending in X.txt, Data
                        // becomes ../../EDIFiles/SeaeEdi/X.txt and Message becomes X.txt.
                        path2 = System.IO.Path.GetFileName(path2);
                        db.Data = "../../EDIFiles/SeaeEdi/" + path2;
                        db.Success = true;
                        db.Message = path2;
                    }
                }
                else
                {
                    db.Success = false;
                    db.Message = result;
                }
            }
            else
            {
                // The non-VGM Save path checks neither the sender/receiver codes nor the server
                // address. The setting row is still loaded because the builders take it as an
                // argument.
                result = MsOpSeaeDAL.IsCreateMAERSK(mlist, filetype, filerole, isbill, carrier);
                if (result == "")
                {
                    CodeFtpSet ftp = MsCodeFtpSetDAL.GetData("EDINAME='MAERSK' and CARRIERID='" + (carrier ?? "").Replace("'", "''") + "'", Convert.ToString(Session["COMPANYID"]));
                    string path2 = "";
                    if (filetype == "E")
                        path2 = MsOpSeaeDAL.CreateEdiMAERSKSI(mlist, Convert.ToString(Session["USERCODE"]), path, mblno, filerole, ftp, isbill, carrier, filetype);
                    else
                        path2 = MsOpSeaeDAL.CreateEdiMAERSK(mlist, Convert.ToString(Session["USERCODE"]), path, mblno, filerole, ftp, isbill, carrier, filetype);
                    
                    // Success is set without inspecting what the builder returned.
                    path2 = System.IO.Path.GetFileName(path2);
                    db.Data = "../../EDIFiles/SeaeEdi/" + path2;
                    db.Success = true;
                    db.Message = path2;
                }
                else
                {
                    db.Success = false;
                    db.Message = result;
                }
            }
            // Save actions add Data, so the client gets the download link along with the file name
            // in Message.
            JsonResponse response = new JsonResponse
            {
                Success = db.Success,
                Message = db.Message,
                Data = db.Data
            };
            return new ContentResult { Content = JsonConvert.Serialize(response) };
        }
        #endregion
        #endregion
        #region OOCL EDI
        #region 创建OOCL文件
        /// <summary>
        /// 创建OOCL...EDI文件
        /// </summary>
        /// <param name="bsnos">单号</param>
        /// <param name="mblno">M单号</param>
        /// <param name="filetype">EDI类型(E/报关、B/订舱、N/载货清单、V/VGM)</param>
        /// <param name="filerole">生成文件类型(预制文件、实际文件)</param>
        /// <param name="isbill">是否发送HBL</param>
        /// <param name="carrier">船公司</param>
        /// <returns></returns>
        public ContentResult CreateOOCLList(string bsnos, string mblno, string filetype, string filerole, int isbill, string carrier)
        {
            bsnos = bsnos.Replace("'", "''").Replace(",", "','");
            List<MsOpSeae> mlist = MsOpSeaeDAL.GetDataList("BSNO IN ('" + bsnos + "')",
                            Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), null, null);
            string path = Server.MapPath("../../EDIFiles/SeaeEdi");
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            HcUtility.Comm.DBResult db = new HcUtility.Comm.DBResult();
            string result;
            if (filetype == "V")
            {
                // The VGM EDI name for this section is OOCLAVGM. The same name is used for the
                // check, the setting lookup, the builder and the log row.
                result = MsOpSeaeDAL.IsCreateVGM(mlist, "OOCLAVGM", filetype, filerole, "", "", "", "", "");
                if (result == "")
                {
                    // Unlike the MAERSK actions, the setting row here is chosen by EDI name only,
                    // with no carrier filter. Carrier still reaches CreateVGM and the log.
                    CodeFtpSet ftp = MsCodeFtpSetDAL.GetData("EDINAME='OOCLAVGM'", Convert.ToString(Session["COMPANYID"]));
                    string path2 = "";
                    path2 = MsOpSeaeDAL.CreateVGM(mlist, Convert.ToString(Session["USERCODE"]), path, mblno, filerole, ftp,
                        "OOCLAVGM", isbill, 0,carrier, "", "", filetype, "", "", "", "", "");
                    if (ftp.SERVERIP != "" && ftp.SERVERIP != null)
                    {
                        db = MsOpSeaeDAL.FtpFile(path2, ftp);
                        string fname = System.IO.Path.GetFileName(path2);
                        MsOpSeaeDAL.InsertEdiLog(bsnos, "OOCLAVGM", filetype, carrier, ftp.SERVERIP, fname, "../../EDIFiles/SeaeEdi/" + fname, Convert.ToString(Session["SHOWNAME"]));
                    }
                    else
                    {
                        db.Success = false;
                        db.Message = "FTP参数没有设置,请先设置FTP参数!";
                    }
                }
                else
                {
                    db.Success = false;
                    db.Message = result;
                }
            }
            else
            {
                // The OOCL check takes only the bookings, filetype, role and isbill. Carrier plays
                // no part in it.
                result = MsOpSeaeDAL.IsCreateOOCL(mlist, filetype, filerole, isbill);
                if (result == "")
                {
                    // Again there is no carrier filter, so the single OOCL row is used whatever
                    // carrier was posted.
                    CodeFtpSet ftp = MsCodeFtpSetDAL.GetData("EDINAME='OOCL'", Convert.ToString(Session["COMPANYID"]));
                    string path2="";
                    // "E" selects the SI builder; other filetypes use the general one. Neither
                    // OOCL builder takes a carrier argument.
                    if(filetype=="E")
                        path2 = MsOpSeaeDAL.CreateEdiOOCLSI(mlist, Convert.ToString(Session["USERCODE"]), path, mblno, filerole, ftp, isbill, filetype);
                    else
                        path2 = MsOpSeaeDAL.CreateEdiOOCL(mlist, Convert.ToString(Session["USERCODE"]), path, mblno, filerole, ftp, isbill, filetype);
                    
                    if (ftp.SERVERIP != "" && ftp.SERVERIP != null)
                    {
                        db = MsOpSeaeDAL.FtpFile(path2, ftp);
                        string fname = System.IO.Path.GetFileName(path2);
                        // Carrier is recorded in the log even though it did not select the setting
                        // row and did not reach the non-VGM builder.
                        MsOpSeaeDAL.InsertEdiLog(bsnos, "OOCL", filetype, carrier, ftp.SERVERIP, fname, "../../EDIFiles/SeaeEdi/" + fname, Convert.ToString(Session["SHOWNAME"]));
                    }
                    else
                    {
                        db.Success = false;
                        db.Message = "FTP参数没有设置,请先设置FTP参数!";
                    }
                }
                else
                {
                    db.Success = false;
                    db.Message = result;
                }
            }
            JsonResponse response = new JsonResponse
            {
                Success = db.Success,
                Message = db.Message
            };
            return new ContentResult { Content = JsonConvert.Serialize(response) }; 
        }
        #endregion
        #region 保存OOCL文件
        /// <summary>
        /// 保存OOCL...EDI文件
        /// </summary>
        /// <param name="bsnos">单号</param>
        /// <param name="mblno">M单号</param>
        /// <param name="filetype">EDI类型(E/报关、B/订舱、N/载货清单、V/VGM)</param>
        /// <param name="filerole">生成文件类型(预制文件、实际文件)</param>
        /// <param name="isbill">是否发送HBL</param>
        /// <param name="carrier">船公司</param>
        /// <returns></returns>
        public ContentResult SaveOOCLList(string bsnos, string mblno, string filetype, string filerole, int isbill, string carrier)
        {
            bsnos = bsnos.Replace("'", "''").Replace(",", "','");
            List<MsOpSeae> mlist = MsOpSeaeDAL.GetDataList("BSNO IN ('" + bsnos + "')",
                            Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), null, null);
            string path = Server.MapPath("../../EDIFiles/SeaeEdi");
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            HcUtility.Comm.DBResult db = new HcUtility.Comm.DBResult();
            string result;
            if (filetype == "V")
            {
                result = MsOpSeaeDAL.IsCreateVGM(mlist, "OOCLAVGM", filetype, filerole, "", "", "", "", "");
                if (result == "")
                {
                    // The setting is looked up by EDI name alone, as in the OOCL Create action. It
                    // is used here only for the code check and as a builder argument.
                    CodeFtpSet ftp = MsCodeFtpSetDAL.GetData("EDINAME='OOCLAVGM'", Convert.ToString(Session["COMPANYID"]));
                    if (ftp.SENDCODE == "" || ftp.RECEIVECODE == "")
                    {
                        db.Success = false;
                        db.Message = "EDI参数没有设置,请先设置EDI参数!";
                    }
                    else
                    {
                        string path2 = "";
                        path2 = MsOpSeaeDAL.CreateVGM(mlist, Convert.ToString(Session["USERCODE"]), path, mblno, filerole, ftp, "OOCLAVGM", isbill, 0, carrier, "", "", filetype, "", "", "", "", "");
                        path2 = System.IO.Path.GetFileName(path2);
                        db.Data = "../../EDIFiles/SeaeEdi/" + path2;
                        db.Success = true;
                        db.Message = path2;
                    }
                }
                else
                {
                    db.Success = false;
                    db.Message = result;
                }
            }
            else
            {
                // The non-VGM Save path has no code or server check. Only the OOCL check result
                // decides whether the file is built.
                result = MsOpSeaeDAL.IsCreateOOCL(mlist, filetype, filerole, isbill);
                if (result == "")
                {
                    CodeFtpSet ftp = MsCodeFtpSetDAL.GetData("EDINAME='OOCL'", Convert.ToString(Session["COMPANYID"]));
                    string path2 = "";
                    if (filetype == "E")
                        path2 = MsOpSeaeDAL.CreateEdiOOCLSI(mlist, Convert.ToString(Session["USERCODE"]), path, mblno, filerole, ftp, isbill, filetype);
                    else
                        path2 = MsOpSeaeDAL.CreateEdiOOCL(mlist, Convert.ToString(Session["USERCODE"]), path, mblno, filerole, ftp, isbill, filetype);

                    // Builds the download link from the bare file name, the same way as the VGM
                    // branch.
                    path2 = System.IO.Path.GetFileName(path2);
                    db.Data = "../../EDIFiles/SeaeEdi/" + path2;
                    db.Success = true;
                    db.Message = path2;
                }
                else
                {
                    db.Success = false;
                    db.Message = result;
                }
            }
            JsonResponse response = new JsonResponse
            {
                Success = db.Success,
                Message = db.Message,
                Data = db.Data
            };
            return new ContentResult { Content = JsonConvert.Serialize(response) }; 
        }
        #endregion
        #endregion
        #region HANJIN EDI
        #region 创建HANJIN文件
        /// <summary>
        /// 创建HANJIN...EDI文件
        /// </summary>
        /// <param name="bsnos">单号</param>
        /// <param name="mblno">M单号</param>
        /// <param name="filetype">EDI类型(E/报关、B/订舱、N/载货清单、V/VGM)</param>
        /// <param name="filerole">生成文件类型(预制文件、实际文件)</param>
        /// <param name="isbill">是否发送HBL</param>
        /// <returns></returns>
        public ContentResult CreateHANJINList(string bsnos, string mblno, string filetype, string filerole, int isbill)
        {
            // This section's actions take no carrier parameter, so every carrier-related argument
            // below is an empty string.
            bsnos = bsnos.Replace("'", "''").Replace(",", "','");
            List<MsOpSeae> mlist = MsOpSeaeDAL.GetDataList("BSNO IN ('" + bsnos + "')",
                            Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), null, null);
            string path = Server.MapPath("../../EDIFiles/SeaeEdi");
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            HcUtility.Comm.DBResult db = new HcUtility.Comm.DBResult();
            string result;
            if (filetype == "V")
            {
                // HANJINVGM names this VGM flow in the check, the lookup, the builder and the log.
                result = MsOpSeaeDAL.IsCreateVGM(mlist, "HANJINVGM", filetype, filerole, "", "", "", "", "");
                if (result == "")
                {
                    CodeFtpSet ftp = MsCodeFtpSetDAL.GetData("EDINAME='HANJINVGM'", Convert.ToString(Session["COMPANYID"]));
                    string path2 = "";
                    // Here CreateVGM always gets 0 in the isbill position and an empty carrier,
                    // whatever isbill the client sent. In this section, isbill reaches only the
                    // non-VGM check and builders.
                    path2 = MsOpSeaeDAL.CreateVGM(mlist, Convert.ToString(Session["USERCODE"]), path, mblno, filerole, ftp,
                        "HANJINVGM", 0, 0, "", "", "", filetype, "", "", "", "", "");
                    if (ftp.SERVERIP != "" && ftp.SERVERIP != null)
                    {
                        db = MsOpSeaeDAL.FtpFile(path2, ftp);
                        string fname = System.IO.Path.GetFileName(path2);
                        // An empty carrier is logged because this action has none to record.
                        MsOpSeaeDAL.InsertEdiLog(bsnos, "HANJINVGM", filetype, "", ftp.SERVERIP, fname, "../../EDIFiles/SeaeEdi/" + fname, Convert.ToString(Session["SHOWNAME"]));
                    }
                    else
                    {
                        db.Success = false;
                        db.Message = "FTP参数没有设置,请先设置FTP参数!";
                    }
                }
                else
                {
                    db.Success = false;
                    db.Message = result;
                }
            }
            else
            {
                // The HANJIN check receives isbill but no carrier.
                result = MsOpSeaeDAL.IsCreateHANJIN(mlist, filetype, filerole, isbill);
                if (result == "")
                {
                    // The setting row is chosen by EDI name only; the carrier filter used by the
                    // MAERSK actions has no counterpart here.
                    CodeFtpSet ftp = MsCodeFtpSetDAL.GetData("EDINAME='HANJIN'", Convert.ToString(Session["COMPANYID"]));
                    string path2 = "";
                    // "E" selects the SI builder; every other non-VGM filetype uses the general
                    // builder.
                    if (filetype == "E")
                    {
                        path2 = MsOpSeaeDAL.CreateEdiHANJINSI(mlist, Convert.ToString(Session["USERCODE"]), path, mblno, filerole, ftp, isbill, filetype);
                    } else {
                        path2 = MsOpSeaeDAL.CreateEdiHANJIN(mlist, Convert.ToString(Session["USERCODE"]), path, mblno, filerole, ftp, isbill, filetype);
                    }
                    if (ftp.SERVERIP != "" && ftp.SERVERIP != null)
                    {
                        db = MsOpSeaeDAL.FtpFile(path2, ftp);
                        string fname = System.IO.Path.GetFileName(path2);
                        // As in the other sections, the log row is written after FtpFile returns,
                        // regardless of its Success value.
                        MsOpSeaeDAL.InsertEdiLog(bsnos, "HANJIN", filetype, "", ftp.SERVERIP, fname, "../../EDIFiles/SeaeEdi/" + fname, Convert.ToString(Session["SHOWNAME"]));
                    }
                    else
                    {
                        db.Success = false;
                        db.Message = "FTP参数没有设置,请先设置FTP参数!";
                    }
                }
                else
                {
                    db.Success = false;
                    db.Message = result;
                }
            }
            JsonResponse response = new JsonResponse
            {
                Success = db.Success,
                Message = db.Message
            };
            return new ContentResult { Content = JsonConvert.Serialize(response) }; 
        }
        #endregion
        #region 保存HANJIN文件
        /// <summary>
        /// 保存HANJIN...EDI文件
        /// </summary>
        /// <param name="bsnos">单号</param>
        /// <param name="mblno">M单号</param>
        /// <param name="filetype">EDI类型(E/报关、B/订舱、N/载货清单、V/VGM)</param>
        /// <param name="filerole">生成文件类型(预制文件、实际文件)</param>
        /// <param name="isbill">是否发送HBL</param>
        /// <returns></returns>
        public ContentResult SaveHANJINList(string bsnos, string mblno, string filetype, string filerole, int isbill)
        {
            bsnos = bsnos.Replace("'", "''").Replace(",", "','");
            List<MsOpSeae> mlist = MsOpSeaeDAL.GetDataList("BSNO IN ('" + bsnos + "')",
                            Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), null, null);
            string path = Server.MapPath("../../EDIFiles/SeaeEdi");
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            HcUtility.Comm.DBResult db = new HcUtility.Comm.DBResult();
            string result;
            if (filetype == "V")
            {
                result = MsOpSeaeDAL.IsCreateVGM(mlist, "HANJINVGM", filetype, filerole, "", "", "", "", "");
                if (result == "")
                {
                    CodeFtpSet ftp = MsCodeFtpSetDAL.GetData("EDINAME='HANJINVGM'", Convert.ToString(Session["COMPANYID"]));
                    // Requires non-empty sender and receiver codes before building, the same rule
                    // as the other Save VGM paths.
                    if (ftp.SENDCODE == "" || ftp.RECEIVECODE == "")
                    {
                        db.Success = false;
                        db.Message = "EDI参数没有设置,请先设置EDI参数!";
                    }
                    else
                    {
                        string path2 = "";
                        // Same argument layout as the HANJIN Create VGM call, with 0 for isbill
                        // and an empty carrier.
                        path2 = MsOpSeaeDAL.CreateVGM(mlist, Convert.ToString(Session["USERCODE"]), path, mblno, filerole, ftp, "HANJINVGM", 0, 0, "", "", "", filetype, "", "", "", "", "");
                        path2 = System.IO.Path.GetFileName(path2);
                        db.Data = "../../EDIFiles/SeaeEdi/" + path2;
                        db.Success = true;
                        db.Message = path2;
                    }
                }
                else
                {
                    db.Success = false;
                    db.Message = result;
                }
            }
            else
            {
                // On the non-VGM Save path, a passed check always leads to a build and a success
                // response.
                result = MsOpSeaeDAL.IsCreateHANJIN(mlist, filetype, filerole, isbill);
                if (result == "")
                {
                    CodeFtpSet ftp = MsCodeFtpSetDAL.GetData("EDINAME='HANJIN'", Convert.ToString(Session["COMPANYID"]));
                    string path2 = "";
                    if (filetype == "E")
                    {
                        path2 = MsOpSeaeDAL.CreateEdiHANJINSI(mlist, Convert.ToString(Session["USERCODE"]), path, mblno, filerole, ftp, isbill, filetype);
                    } else {
                        path2 = MsOpSeaeDAL.CreateEdiHANJIN(mlist, Convert.ToString(Session["USERCODE"]), path, mblno, filerole, ftp, isbill, filetype);
                    }
                    // Keeps only the file name, so Message shows the name and Data holds the
                    // web-relative download link.
                    path2 = System.IO.Path.GetFileName(path2);
                    db.Data = "../../EDIFiles/SeaeEdi/" + path2;
                    db.Success = true;
                    db.Message = path2;
                }
                else
                {
                    db.Success = false;
                    db.Message = result;
                }
            }
            JsonResponse response = new JsonResponse
            {
                Success = db.Success,
                Message = db.Message,
                Data = db.Data
            };
            return new ContentResult { Content = JsonConvert.Serialize(response) }; 
        }
        #endregion
        #endregion

        #region YT EDI
        #region 创建YT文件
        /// <summary>
        /// 创建YT...EDI文件
        /// </summary>
        /// <param name="bsnos">单号</param>
        /// <param name="mblno">M单号</param>
        /// <param name="filetype">EDI类型(E/报关、B/订舱、N/载货清单、V/VGM)</param>
        /// <param name="filerole">生成文件类型(预制文件、实际文件)</param>
        /// <param name="isbill">是否发送HBL</param>
        /// <param name="carrier">船公司</param>
        /// <returns></returns>
        public ContentResult CreateYTList(string bsnos, string mblno, string filetype, string filerole, int isbill, string carrier)
        {
            bsnos = bsnos.Replace("'", "''").Replace(",", "','");
            List<MsOpSeae> mlist = MsOpSeaeDAL.GetDataList("BSNO IN ('" + bsnos + "')",
                            Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), null, null);
            string path = Server.MapPath("../../EDIFiles/SeaeEdi");
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            HcUtility.Comm.DBResult db = new HcUtility.Comm.DBResult();
            string result;
            if (filetype == "V")
            {
                // YTVGM names the VGM flow. Unlike the YT non-VGM flow below, it is not scoped by
                // carrier when the setting row is read.
                result = MsOpSeaeDAL.IsCreateVGM(mlist, "YTVGM", filetype, filerole, "", "", "", "", "");
                if (result == "")
                {
                    // The VGM setting row is looked up by EDI name only, while the non-VGM lookup
                    // below also filters on carrier.
                    CodeFtpSet ftp = MsCodeFtpSetDAL.GetData("EDINAME='YTVGM'", Convert.ToString(Session["COMPANYID"]));
                    string path2 = "";
                    // Posted isbill and carrier both reach the builder here, unlike in the HANJIN
                    // section.
                    path2 = MsOpSeaeDAL.CreateVGM(mlist, Convert.ToString(Session["USERCODE"]), path, mblno, filerole, ftp,
                        "YTVGM", isbill, 0, carrier, "", "", filetype, "", "", "", "", "");
                    if (ftp.SERVERIP != "" && ftp.SERVERIP != null)
                    {
                        db = MsOpSeaeDAL.FtpFile(path2, ftp);
                        string fname = System.IO.Path.GetFileName(path2);
                        MsOpSeaeDAL.InsertEdiLog(bsnos, "YTVGM", filetype, carrier, ftp.SERVERIP, fname, "../../EDIFiles/SeaeEdi/" + fname, Convert.ToString(Session["SHOWNAME"]));
                    }
                    else
                    {
                        db.Success = false;
                        db.Message = "FTP参数没有设置,请先设置FTP参数!";
                    }
                }
                else
                {
                    db.Success = false;
                    db.Message = result;
                }
            }
            else
            {


                // Non-VGM files for this section go through the generic IsCreateEdi/CreateEdi
                // pair, keyed by the EDI name YTEDI. There is no separate SI builder, so filetype
                // "E" is also handled by CreateEdi.
                result = MsOpSeaeDAL.IsCreateEdi(mlist, "YTEDI", filetype, filerole, carrier);
                if (result == "")
                {
                    // The carrier is escaped and defaulted to an empty string the same way as in
                    // the MAERSK lookups.
                    CodeFtpSet ftp = MsCodeFtpSetDAL.GetData("EDINAME='YTEDI' AND CARRIERID='" + (carrier ?? "").Replace("'", "''") + "'", Convert.ToString(Session["COMPANYID"]));
                    string path2 = "";

                    // The argument order matches the leading arguments of CreateVGM. The 0 and the
                    // two empty strings fill builder options this call does not use.
                    path2 = MsOpSeaeDAL.CreateEdi(mlist, Convert.ToString(Session["USERCODE"]), path, mblno, filerole, ftp, "YTEDI", isbill, 0, carrier, "", "", filetype);

                    if (ftp.SERVERIP != "" && ftp.SERVERIP != null)
                    {
                        db = MsOpSeaeDAL.FtpFile(path2, ftp);
                        string fname = System.IO.Path.GetFileName(path2);
                        // The log row uses the EDI name YTEDI and the posted carrier, and is
                        // written after FtpFile returns, whatever its result.
                        MsOpSeaeDAL.InsertEdiLog(bsnos, "YTEDI", filetype, carrier, ftp.SERVERIP, fname, "../../EDIFiles/SeaeEdi/" + fname, Convert.ToString(Session["SHOWNAME"]));
                    }
                    else
                    {
                        db.Success = false;
                        db.Message = "FTP参数没有设置,请先设置FTP参数!";
                    }
                }
                else
                {
                    db.Success = false;
                    db.Message = result;
                }
            }
            // Like the other Create actions, the response carries only Success and Message.
            JsonResponse response = new JsonResponse
            {
                Success = db.Success,
                Message = db.Message
            };
            return new ContentResult { Content = JsonConvert.Serialize(response) }; 
        }
        #endregion
        
        #endregion
        #endregion

    }
}
