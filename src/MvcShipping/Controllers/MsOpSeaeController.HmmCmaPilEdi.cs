/*
 * Controller actions that turn one or more selected sea-export bookings into carrier EDI or VGM
 * files, then either return them for download or send them on. Every action follows the same path.
 * It turns the comma-separated booking numbers into a SQL IN list and loads those bookings for the
 * session's user and company. It then runs a DAL validation that returns an empty string on
 * success, reads the matching CodeFtpSet row by EDINAME, and writes the file under
 * EDIFiles/SeaeEdi. Save actions stop there and return the file's relative URL, while Create
 * actions send the file by FTP (or, for PIL, by e-mail) and write an EDI log row.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using CalbeRo.MvcShipping.DAL.MsCodeFtpSet;
using CalbeRo.MvcShipping.Models.FtpSet;
using CalbeRo.MvcShipping.DAL.MsOpSeaeDAL;
using CalbeRo.MvcShipping.Models.MsOpSeae;
using System.IO;
using CalbeRo.MvcShipping.Helper;

namespace CalbeRo.MvcShipping.Controllers
{
    public partial class MsOpSeaeController : Controller
    {
        #region 创建YTVGM,YTEDI
        /// <summary>创建YTVGM,YTEDI</summary>
        public ContentResult SaveYTList(string bsnos, string mblno, string filetype, string filerole, int isbill, string carrier)
        {
            // Doubles any single quote and turns each comma into a quote-comma-quote separator, so
            // that the string fits inside the quotes of the IN clause below. For example, "A1,B2"
            // becomes "A1','B2", which gives BSNO IN ('A1','B2').
            bsnos = bsnos.Replace("'", "''").Replace(",", "','");
            // Loads every booking named in the list, scoped by the session's user id, display name
            // and company id; the two trailing nulls are passed unchanged to the DAL.
            List<CalbeRo.MvcShipping.Models.MsOpSeae.MsOpSeae> mmis = MsOpSeaeDAL.GetDataList("BSNO IN ('" + bsnos + "')", Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), null, null);
            // MapPath resolves the folder relative to the current request path, and the same
            // relative prefix is reused below to build the download URL returned to the client.
            string serverpath = Server.MapPath("../../EDIFiles/SeaeEdi");
            if (!Directory.Exists(serverpath)) { Directory.CreateDirectory(serverpath); }
            // Collects the outcome of whichever branch runs; it is copied into the JSON response
            // at the end of the action.
            HcUtility.Comm.DBResult result = new HcUtility.Comm.DBResult();
            // A filetype of "V" produces a VGM file, and any other value falls through to the EDI
            // branch, where filetype is passed on to the DAL.
            if (filetype == "V")
            {
                // An empty return means the bookings passed validation; any other string is the
                // error text and is sent back as the message. The five empty strings fill the
                // weighing-party fields that only the CMAVGM actions supply.
                string isErr = MsOpSeaeDAL.IsCreateVGM(mmis, "YTVGM", filetype, filerole, "", "", "", "", "");
                if (isErr == "")
                {
                    // The YTVGM settings row is found only by EDINAME, with no carrier filter,
                    // unlike the YTEDI branch below.
                    CodeFtpSet fmodel = MsCodeFtpSetDAL.GetData("EDINAME='YTVGM'", Convert.ToString(Session["COMPANYID"]));
                    //FTP参数检查
                    if ((fmodel.SENDCODE == "") || (fmodel.RECEIVECODE == ""))
                    {
                        // No file is written when either the sender code or the receiver code is
                        // an empty string; the client gets the not-configured message instead.
                        result.Success = false;
                        result.Message = "EDI参数没有设置,请先设置EDI参数!";
                    }
                    else
                    {
                        string filename = "";
                        // Writes the VGM file and returns its path. The carrier is passed through
                        // here, and the zero and empty strings fill parameters this action does
                        // not use.
                        filename = MsOpSeaeDAL.CreateVGM(mmis, Convert.ToString(Session["USERCODE"]), serverpath, mblno, filerole, fmodel, "YTVGM", isbill, 0, carrier, "", "", filetype,"","","","","");
                        // Only the bare file name is kept, so the server's physical directory is
                        // never sent to the client.
                        filename = Path.GetFileName(filename);
                        // Data carries a URL relative to the page, for example
                        // ../../EDIFiles/SeaeEdi/ plus the name, and Message repeats the file
                        // name.
                        result.Data = "../../EDIFiles/SeaeEdi/" + filename;
                        result.Success = true;
                        result.Message = filename;
                    }
                }
                else { result.Success = false; result.Message = isErr; }
            }
            else
            {
                // The EDI validation receives the carrier, so the DAL can check bookings against
                // that carrier.
                string isErr = MsOpSeaeDAL.IsCreateEdi(mmis, "YTEDI", filetype, filerole, carrier);
                if (isErr == "")
                {
                    // The settings row is picked by both EDINAME and CARRIERID, with quotes
                    // doubled the same way as the booking list. A null carrier becomes an empty id
                    // rather than being left out of the filter.
                    CodeFtpSet fmodel = MsCodeFtpSetDAL.GetData("EDINAME='YTEDI' AND CARRIERID='" + (carrier ?? "").Replace("'", "''") + "'", Convert.ToString(Session["COMPANYID"]));
                    //FTP参数检查
                    if ((fmodel.SENDCODE == "") || (fmodel.RECEIVECODE == ""))
                    {
                        result.Success = false;
                        result.Message = "EDI参数没有设置,请先设置EDI参数!";
                    }
                    else
                    {
                        string filename = "";
                        // Writes the EDI file for the carrier; isbill and filetype are handed to
                        // the DAL to pick what the file contains.
                        filename = MsOpSeaeDAL.CreateEdi(mmis, Convert.ToString(Session["USERCODE"]), serverpath, mblno, filerole, fmodel, "YTEDI", isbill, 0, carrier, "", "", filetype);
                        filename = Path.GetFileName(filename);
                        result.Data = "../../EDIFiles/SeaeEdi/" + filename;
                        result.Success = true;
                        result.Message = filename;
                    }
                }
                else { result.Success = false; result.Message = isErr; }
            }

            // Message and Data are copied straight from the result, so on failure Data stays at
            // whatever DBResult holds by default.
            JsonResponse json = new JsonResponse();
            json.Success = result.Success;
            json.Message = result.Message;
            json.Data = result.Data;

            ContentResult cr = new ContentResult();
            // The serialized JSON becomes the raw body of a ContentResult; no content type is set
            // here.
            cr.Content = JsonConvert.Serialize(json);
            return cr;
        }
        #endregion
        #region 创建HMMVGM,HMMEDI
        /// <summary>创建HMMVGM,HMMEDI</summary>
        public ContentResult CreateHMMList(string bsnos, string mblno, string filetype, string filerole, int isbill)
        {
            // Same quoting as in the other actions. The rewritten string is also what later goes
            // into the EDI log as the booking reference.
            bsnos = bsnos.Replace("'", "''").Replace(",", "','");
            List<CalbeRo.MvcShipping.Models.MsOpSeae.MsOpSeae> mmis = MsOpSeaeDAL.GetDataList("BSNO IN ('" + bsnos + "')", Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), null, null);
            string serverpath = Server.MapPath("../../EDIFiles/SeaeEdi");
            if (!Directory.Exists(serverpath)) { Directory.CreateDirectory(serverpath); }
            HcUtility.Comm.DBResult result = new HcUtility.Comm.DBResult();
            // For "V" the HMMVGM settings and VGM writer are used; otherwise the HMMEDI path runs.
            if (filetype == "V")
            {
                string isErr = MsOpSeaeDAL.IsCreateVGM(mmis, "HMMVGM", filetype, filerole, "", "", "", "", "");
                if (isErr == "")
                {
                    // The HMMVGM row supplies both the file-building parameters and the FTP
                    // target.
                    CodeFtpSet fmodel = MsCodeFtpSetDAL.GetData("EDINAME='HMMVGM'", Convert.ToString(Session["COMPANYID"]));
                    string filename = "";
                    // The file is written before the FTP settings are checked, so a missing server
                    // address still leaves a generated file on disk.
                    filename = MsOpSeaeDAL.CreateVGM(mmis, Convert.ToString(Session["USERCODE"]), serverpath, mblno, filerole, fmodel, "HMMVGM", isbill, 0, "", "", "", filetype,"","","","","");
                    //FTP参数检查
                    if ((fmodel.SERVERIP != "") && (fmodel.SERVERIP != null))
                    {
                        // The FTP call's DBResult replaces the local result entirely, so its
                        // Success and Message are what the client sees.
                        result = MsOpSeaeDAL.FtpFile(filename, fmodel);
                        string file = Path.GetFileName(filename);
                        // The log row uses the full path only to derive the file name, and it
                        // records the FTP server address as the destination.
                        MsOpSeaeDAL.InsertEdiLog(bsnos, "HMMVGM", filetype, "", fmodel.SERVERIP, file, "../../EDIFiles/SeaeEdi/" + file, Convert.ToString(Session["SHOWNAME"]));
                    }
                    else
                    {
                        // Reached when SERVERIP is empty or null; nothing is uploaded and no log
                        // row is written.
                        result.Success = false;
                        result.Message = "FTP参数没有设置,请先设置FTP参数!";
                    }
                }
                else { result.Success = false; result.Message = isErr; }
            }
            else
            {
                // The HMM EDI validation is not carrier-specific, so an empty carrier is passed.
                string isErr = MsOpSeaeDAL.IsCreateEdi(mmis, "HMMEDI", filetype, filerole, "");
                if (isErr == "")
                {
                    // Loads the HMMEDI settings first; for filetype "E" they are replaced just
                    // below.
                    CodeFtpSet fmodel = MsCodeFtpSetDAL.GetData("EDINAME='HMMEDI'", Convert.ToString(Session["COMPANYID"]));
                    string filename = "";
                    // For "E" the HMMESI settings row and the SI writer are used, so the FTP
                    // server checked afterwards comes from HMMESI. Every other filetype keeps
                    // HMMEDI and its writer.
                    if (filetype == "E") { fmodel = MsCodeFtpSetDAL.GetData("EDINAME='HMMESI'", Convert.ToString(Session["COMPANYID"]));
                        filename = MsOpSeaeDAL.CreateEdiHMMSI(mmis, Convert.ToString(Session["USERCODE"]), serverpath, mblno, filetype, filerole, fmodel, "HMMEDI", isbill);
                    }
                    else { filename = MsOpSeaeDAL.CreateEdiHMM(mmis, Convert.ToString(Session["USERCODE"]), serverpath, mblno, filetype, filerole, fmodel, "HMMEDI", isbill); }
                    //FTP参数检查
                    if ((fmodel.SERVERIP != "") && (fmodel.SERVERIP != null))
                    {
                        // Both writers feed the same FTP step, using whichever settings row was
                        // selected above.
                        result = MsOpSeaeDAL.FtpFile(filename, fmodel);
                        string file = Path.GetFileName(filename);
                        // The log entry is written as HMMEDI even when the HMMESI settings and
                        // writer were used, so filetype is what tells the two apart.
                        MsOpSeaeDAL.InsertEdiLog(bsnos, "HMMEDI", filetype, "", fmodel.SERVERIP, file, "../../EDIFiles/SeaeEdi/" + file, Convert.ToString(Session["SHOWNAME"]));
                    }
                    else
                    {
                        result.Success = false;
                        result.Message = "FTP参数没有设置,请先设置FTP参数!";
                    }
                }
                else { result.Success = false; result.Message = isErr; }
            }

            // Create actions return only Success and Message; no download URL is included.
            JsonResponse json = new JsonResponse();
            json.Success = result.Success;
            json.Message = result.Message;

            ContentResult cr = new ContentResult();
            cr.Content = JsonConvert.Serialize(json);
            return cr;
        }
        #endregion
        #region 保存HMM
        /// <summary>保存HMM</summary>
        public ContentResult SaveHMMList(string bsnos, string mblno, string filetype, string filerole, int isbill)
        {
            // Builds the same quoted IN list as the other actions.
            bsnos = bsnos.Replace("'", "''").Replace(",", "','");
            List<CalbeRo.MvcShipping.Models.MsOpSeae.MsOpSeae> mmis = MsOpSeaeDAL.GetDataList("BSNO IN ('" + bsnos + "')", Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), null, null);
            string serverpath = Server.MapPath("../../EDIFiles/SeaeEdi");
            if (!Directory.Exists(serverpath)) { Directory.CreateDirectory(serverpath); }
            HcUtility.Comm.DBResult result = new HcUtility.Comm.DBResult();
            // Mirrors CreateHMMList but only writes the file. Here the sender and receiver codes
            // are checked before the file is generated, instead of checking the FTP server
            // afterwards.
            if (filetype == "V")
            {
                string isErr = MsOpSeaeDAL.IsCreateVGM(mmis, "HMMVGM", filetype, filerole, "", "", "", "", "");
                if (isErr == "")
                {
                    // The HMMVGM settings row feeds both the code check and the VGM writer.
                    CodeFtpSet fmodel = MsCodeFtpSetDAL.GetData("EDINAME='HMMVGM'", Convert.ToString(Session["COMPANYID"]));
                    //FTP参数检查
                    if ((fmodel.SENDCODE == "") || (fmodel.RECEIVECODE == ""))
                    {
                        result.Success = false;
                        result.Message = "EDI参数没有设置,请先设置EDI参数!";
                    }
                    else
                    {
                        string filename = "";
                        // Same VGM call as the create action. The carrier slot is left empty for
                        // HMM.
                        filename = MsOpSeaeDAL.CreateVGM(mmis, Convert.ToString(Session["USERCODE"]), serverpath, mblno, filerole, fmodel, "HMMVGM", isbill, 0, "", "", "", filetype, "", "", "", "", "");
                        filename = Path.GetFileName(filename);
                        result.Data = "../../EDIFiles/SeaeEdi/" + filename;
                        result.Success = true;
                        result.Message = filename;
                    }
                }
                else { result.Success = false; result.Message = isErr; }
            }
            else
            {
                // The validation is the same one CreateHMMList runs before writing any HMM EDI
                // file.
                string isErr = MsOpSeaeDAL.IsCreateEdi(mmis, "HMMEDI", filetype, filerole, "");
                if (isErr == "")
                {
            
                    // Stays empty whenever a settings check fails, because each branch fills it
                    // only in its success path.
                    string filename = "";
                    // For "E" the HMMESI row must have both codes before the SI writer runs.
                    if (filetype == "E") {
                        // Each branch declares its own settings variable, so the code check and
                        // the writer always use the same row.
                        CodeFtpSet fmodel = MsCodeFtpSetDAL.GetData("EDINAME='HMMESI'", Convert.ToString(Session["COMPANYID"]));
                        //FTP参数检查
                        if ((fmodel.SENDCODE == "") || (fmodel.RECEIVECODE == ""))
                        {
                            result.Success = false;
                            result.Message = "EDI参数没有设置,请先设置EDI参数!";
                        }
                        else
                        {
                            // The log name argument stays HMMEDI, matching what the create action
                            // passes to the writer.
                            filename = MsOpSeaeDAL.CreateEdiHMMSI(mmis, Convert.ToString(Session["USERCODE"]), serverpath, mblno, filetype, filerole, fmodel, "HMMEDI", isbill);
                            filename = Path.GetFileName(filename);
                            result.Data = "../../EDIFiles/SeaeEdi/" + filename;
                            result.Success = true;
                            result.Message = filename;
                        }
                    }
                    else {
                        // Any filetype other than "E" uses the HMMEDI row and the regular HMM
                        // writer.
                        CodeFtpSet fmodel = MsCodeFtpSetDAL.GetData("EDINAME='HMMEDI'", Convert.ToString(Session["COMPANYID"]));
                        //FTP参数检查
                        if ((fmodel.SENDCODE == "") || (fmodel.RECEIVECODE == ""))
                        {
                            result.Success = false;
                            result.Message = "EDI参数没有设置,请先设置EDI参数!";
                        }
                        else
                        {
                            // Shares the result handling of the SI branch: bare name in Message,
                            // relative URL in Data.
                            filename = MsOpSeaeDAL.CreateEdiHMM(mmis, Convert.ToString(Session["USERCODE"]), serverpath, mblno, filetype, filerole, fmodel, "HMMEDI", isbill);
                            filename = Path.GetFileName(filename);
                            result.Data = "../../EDIFiles/SeaeEdi/" + filename;
                            result.Success = true;
                            result.Message = filename;
                        }
                    }
                }
                else { result.Success = false; result.Message = isErr; }
            }
            // Data is included, so the client can offer the generated file for download.
            JsonResponse json = new JsonResponse();
            json.Success = result.Success;
            json.Message = result.Message;
            json.Data = result.Data;

            ContentResult cr = new ContentResult();
            cr.Content = JsonConvert.Serialize(json);
            return cr;
        }
        #endregion
        #region 创建CMAVGM
        /// <summary>创建CMAVGM</summary>
        public ContentResult CreateCMAVGMList(string bsnos, string mblno, string filetype, string filerole,
            string tbWEIGHCompany, string tbWEIGHATTN, string tbWEIGHAddr, string tbWEIGHTE, string tbWEIGHEM)
        {
            // Quotes the booking numbers for the IN list, exactly as the other actions do.
            bsnos = bsnos.Replace("'", "''").Replace(",", "','");
            List<CalbeRo.MvcShipping.Models.MsOpSeae.MsOpSeae> mmis = MsOpSeaeDAL.GetDataList("BSNO IN ('" + bsnos + "')", Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), null, null);
            string serverpath = Server.MapPath("../../EDIFiles/SeaeEdi");
            if (!Directory.Exists(serverpath)) { Directory.CreateDirectory(serverpath); }
            HcUtility.Comm.DBResult result = new HcUtility.Comm.DBResult();
            // CMAVGM validation is the only call that receives the five weighing-party fields from
            // the form: company, attention, address, phone and e-mail.
            string isErr = MsOpSeaeDAL.IsCreateVGM(mmis, "CMAVGM", filetype, filerole, tbWEIGHCompany, tbWEIGHATTN, tbWEIGHAddr, tbWEIGHTE, tbWEIGHEM);
            if (isErr == "")
            {
                // The CMAVGM settings row is chosen by EDINAME alone.
                CodeFtpSet fmodel = MsCodeFtpSetDAL.GetData("EDINAME='CMAVGM'", Convert.ToString(Session["COMPANYID"]));
                string filename = "";
                // isbill is not a parameter of this action, so zero is passed. The weighing-party
                // fields follow filetype, in the same order as in the validation call.
                filename = MsOpSeaeDAL.CreateVGM(mmis, Convert.ToString(Session["USERCODE"]), serverpath, mblno, filerole, fmodel, "CMAVGM", 0, 0, "", "", "", filetype, tbWEIGHCompany,
            tbWEIGHATTN, tbWEIGHAddr, tbWEIGHTE, tbWEIGHEM);
                //FTP参数检查
                if ((fmodel.SERVERIP != "") && (fmodel.SERVERIP != null))
                {
                    // The upload result becomes the action's result, as in the HMM create action.
                    result = MsOpSeaeDAL.FtpFile(filename, fmodel);
                    string file = Path.GetFileName(filename);
                    // Logs the send with no carrier and with the FTP server as the destination.
                    MsOpSeaeDAL.InsertEdiLog(bsnos, "CMAVGM", filetype, "", fmodel.SERVERIP, file, "../../EDIFiles/SeaeEdi/" + file, Convert.ToString(Session["SHOWNAME"]));
                }
                else
                {
                    // The file has already been written by this point, but it is neither uploaded
                    // nor logged.
                    result.Success = false;
                    result.Message = "FTP参数没有设置,请先设置FTP参数!";
                }
            }
            else { result.Success = false; result.Message = isErr; }

            // Only Success and Message reach the client for this create action.
            JsonResponse json = new JsonResponse();
            json.Success = result.Success;
            json.Message = result.Message;

            ContentResult cr = new ContentResult();
            cr.Content = JsonConvert.Serialize(json);
            return cr;
        }

        /// <summary>保存CMAVGM</summary>
        public ContentResult SaveCMAVGMList(string bsnos, string mblno, string filetype, string filerole,
            string tbWEIGHCompany, string tbWEIGHATTN, string tbWEIGHAddr, string tbWEIGHTE, string tbWEIGHEM)
        {
            // Builds the same booking list as CreateCMAVGMList.
            bsnos = bsnos.Replace("'", "''").Replace(",", "','");
            List<CalbeRo.MvcShipping.Models.MsOpSeae.MsOpSeae> mmis = MsOpSeaeDAL.GetDataList("BSNO IN ('" + bsnos + "')", Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), null, null);
            string serverpath = Server.MapPath("../../EDIFiles/SeaeEdi");
            if (!Directory.Exists(serverpath)) { Directory.CreateDirectory(serverpath); }
            HcUtility.Comm.DBResult result = new HcUtility.Comm.DBResult();
            // Same validation as the create action, so a booking that can be saved can also be
            // sent.
            string isErr = MsOpSeaeDAL.IsCreateVGM(mmis, "CMAVGM", filetype, filerole, tbWEIGHCompany, tbWEIGHATTN, tbWEIGHAddr, tbWEIGHTE, tbWEIGHEM);
            if (isErr == "")
            {
                // The sender and receiver codes are required before any CMAVGM file is written.
                CodeFtpSet fmodel = MsCodeFtpSetDAL.GetData("EDINAME='CMAVGM'", Convert.ToString(Session["COMPANYID"]));
                //FTP参数检查
                if ((fmodel.SENDCODE == "") || (fmodel.RECEIVECODE == ""))
                {
                    result.Success = false;
                    result.Message = "EDI参数没有设置,请先设置EDI参数!";
                }
                else
                {
                    string filename = "";
                    // Identical generation call to the create action, including the fixed zero for
                    // isbill.
                    filename = MsOpSeaeDAL.CreateVGM(mmis, Convert.ToString(Session["USERCODE"]), serverpath, mblno, filerole, fmodel, "CMAVGM", 0, 0, "", "", "", filetype, tbWEIGHCompany,
                tbWEIGHATTN, tbWEIGHAddr, tbWEIGHTE, tbWEIGHEM);
                    // Reduces the path to its name before building the download URL.
                    filename = Path.GetFileName(filename);
                    result.Data = "../../EDIFiles/SeaeEdi/" + filename;
                    result.Success = true;
                    result.Message = filename;
                }
            }
            else { result.Success = false; result.Message = isErr; }

            JsonResponse json = new JsonResponse();
            json.Success = result.Success;
            json.Message = result.Message;
            // Unlike the create action, this save action returns the download URL in Data.
            json.Data = result.Data;

            ContentResult cr = new ContentResult();
            cr.Content = JsonConvert.Serialize(json);
            return cr;
        }
        #endregion
        #region 创建IFTMBF
        /// <summary>创建IFTMBF</summary>
        public ContentResult CreateIFTMBFList(string bsnos, string mblno, string filetype, string filerole, int isbill, string carrier)
        {
            // Same quoted booking list used in every action.
            bsnos = bsnos.Replace("'", "''").Replace(",", "','");
            List<CalbeRo.MvcShipping.Models.MsOpSeae.MsOpSeae> mmis = MsOpSeaeDAL.GetDataList("BSNO IN ('" + bsnos + "')", Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), null, null);
            string serverpath = Server.MapPath("../../EDIFiles/SeaeEdi");
            if (!Directory.Exists(serverpath)) { Directory.CreateDirectory(serverpath); }
            HcUtility.Comm.DBResult result = new HcUtility.Comm.DBResult();
            // The IFTMBF validation gets an empty carrier, even though the settings lookup below
            // does filter by carrier.
            string isErr = MsOpSeaeDAL.IsCreateEdi(mmis, "IFTMBF", filetype, filerole, "");
            if (isErr == "")
            {
                // Selects the IFTMBF settings row for the given carrier, with quotes doubled and
                // null treated as an empty id.
                CodeFtpSet fmodel = MsCodeFtpSetDAL.GetData("EDINAME='IFTMBF'AND CARRIERID='" + (carrier ?? "").Replace("'", "''") + "'", Convert.ToString(Session["COMPANYID"]));
                string filename = "";
                // The carrier is passed to the writer, and filetype goes in the last position.
                filename = MsOpSeaeDAL.CreateEdi(mmis, Convert.ToString(Session["USERCODE"]), serverpath, mblno, filerole, fmodel, "IFTMBF", isbill, 0, carrier, "", "", filetype);
                //FTP参数检查
                if ((fmodel.SERVERIP != "") && (fmodel.SERVERIP != null))
                {
                    // The upload outcome is returned as is, whether or not it succeeded.
                    result = MsOpSeaeDAL.FtpFile(filename, fmodel);
                    string file = Path.GetFileName(filename);
                    // This is the only FTP log call that records the carrier; the HMM and CMA logs
                    // pass an empty string.
                    MsOpSeaeDAL.InsertEdiLog(bsnos, "IFTMBF", filetype, carrier, fmodel.SERVERIP, file, "../../EDIFiles/SeaeEdi/" + file, Convert.ToString(Session["SHOWNAME"]));
                }
                else
                {
                    // The generated file stays on disk without being sent when the carrier's row
                    // has no server address.
                    result.Success = false;
                    result.Message = "FTP参数没有设置,请先设置FTP参数!";
                }
            }
            else { result.Success = false; result.Message = isErr; }

            // Returns Success and Message only, like the other create actions.
            JsonResponse json = new JsonResponse();
            json.Success = result.Success;
            json.Message = result.Message;

            ContentResult cr = new ContentResult();
            cr.Content = JsonConvert.Serialize(json);
            return cr;
        }

        /// <summary>保存IFTMBF</summary>
        public ContentResult SaveIFTMBFList(string bsnos, string mblno, string filetype, string filerole, int isbill, string carrier)
        {
            // Quotes and joins the booking numbers for the IN clause.
            bsnos = bsnos.Replace("'", "''").Replace(",", "','");
            List<CalbeRo.MvcShipping.Models.MsOpSeae.MsOpSeae> mmis = MsOpSeaeDAL.GetDataList("BSNO IN ('" + bsnos + "')", Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), null, null);
            string serverpath = Server.MapPath("../../EDIFiles/SeaeEdi");
            if (!Directory.Exists(serverpath)) { Directory.CreateDirectory(serverpath); }
            HcUtility.Comm.DBResult result = new HcUtility.Comm.DBResult();
            // Same carrier-less validation as CreateIFTMBFList.
            string isErr = MsOpSeaeDAL.IsCreateEdi(mmis, "IFTMBF", filetype, filerole, "");
            if (isErr == "")
            {
                // The same per-carrier settings row as the create action, here checked for its
                // sender and receiver codes.
                CodeFtpSet fmodel = MsCodeFtpSetDAL.GetData("EDINAME='IFTMBF' AND CARRIERID='" + (carrier ?? "").Replace("'", "''") + "'", Convert.ToString(Session["COMPANYID"]));
                //FTP参数检查
                if ((fmodel.SENDCODE == "") || (fmodel.RECEIVECODE == ""))
                {
                    result.Success = false;
                    result.Message = "EDI参数没有设置,请先设置EDI参数!";
                }
                else
                {
                    string filename = "";
                    // Writes the IFTMBF file only; nothing is sent and no log row is written.
                    filename = MsOpSeaeDAL.CreateEdi(mmis, Convert.ToString(Session["USERCODE"]), serverpath, mblno, filerole, fmodel, "IFTMBF", isbill, 0, carrier, "", "", filetype);
                    filename = Path.GetFileName(filename);
                    result.Data = "../../EDIFiles/SeaeEdi/" + filename;
                    result.Success = true;
                    result.Message = filename;
                }
            }
            else { result.Success = false; result.Message = isErr; }

            JsonResponse json = new JsonResponse();
            json.Success = result.Success;
            json.Message = result.Message;
            // Data holds the relative download URL on success.
            json.Data = result.Data;

            ContentResult cr = new ContentResult();
            cr.Content = JsonConvert.Serialize(json);
            return cr;
        }
        #endregion
        #region 创建PIL
        /// <summary>创建PIL</summary>
        public ContentResult CreatePILList(string bsnos, string mblno, string filetype, string portload, string agent, string cagent, string forward)
        {
            // Same booking list preparation as the other actions.
            bsnos = bsnos.Replace("'", "''").Replace(",", "','");
            List<CalbeRo.MvcShipping.Models.MsOpSeae.MsOpSeae> mmis = MsOpSeaeDAL.GetDataList("BSNO IN ('" + bsnos + "')", Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), null, null);
            string serverpath = Server.MapPath("../../EDIFiles/SeaeEdi");
            if (!Directory.Exists(serverpath)) { Directory.CreateDirectory(serverpath); }
            HcUtility.Comm.DBResult result = new HcUtility.Comm.DBResult();
            // PIL validation takes the port of loading rather than filetype or filerole.
            string isErr = MsOpSeaeDAL.IsCreateEdiPIL(mmis, "PIL", portload);
            if (isErr == "")
            {
                // The PIL settings row supplies the e-mail addresses used below, not an FTP
                // server.
                CodeFtpSet fmodel = MsCodeFtpSetDAL.GetData("EDINAME='PIL'", Convert.ToString(Session["COMPANYID"]));
                string filename = "";
                // Writes the file first, passing the port and the three party arguments straight
                // to the DAL.
                filename = MsOpSeaeDAL.CreateEdiPIL(mmis, Convert.ToString(Session["USERCODE"]), serverpath, mblno, filetype, fmodel, portload, agent, cagent, forward);
                // Mail is attempted only when both the receiving and sending addresses are
                // non-empty and non-null.
                if ((fmodel.RECEIVEEMAIL != "") && (fmodel.RECEIVEEMAIL != null) && (fmodel.SENDEMAIL != "") && (fmodel.SENDEMAIL != null))
                {
                    // Everything from building the message through writing the log runs inside
                    // this try, so a failure at any step reports the mail-failure message.
                    try
                    {
                        string Type = "";
                        // "E" marks the file as ESI in the subject, and any other filetype marks
                        // it as EDI.
                        if (filetype == "E")
                            Type = "ESI";
                        else
                            Type = "EDI";
                        // The subject is the MBL number followed by the type; for example mblno
                        // "ABC123" with filetype "E" gives "ABC123ESI".
                        string subjects = mblno + Type; 
                        string subject = subjects; ;//邮件标题
                        // The same text is passed in both the fifth and sixth constructor slots,
                        // and the two empty strings fill the arguments between the addresses and
                        // the subject.
                        CalbeRo.MvcShipping.DAL.DsSendmail.SendEmail email = new CalbeRo.MvcShipping.DAL.DsSendmail.SendEmail(fmodel.RECEIVEEMAIL, fmodel.SENDEMAIL, ""
                               , "", subjects, subject, false);
                        string attachment = filename;
                        // The full server path is attached, not just the file name.
                        email.Attachments(attachment);
                        // The SMTP account and password come from application settings, with port
                        // 25 and normal priority. The action is marked as sent only if this call
                        // does not throw.
                        email.SetSmtp(System.Configuration.ConfigurationManager.AppSettings["pilmailuser"], System.Configuration.ConfigurationManager.AppSettings["pilmailpassword"],
                           "smtpcom.263xmail.com", 25, false, System.Net.Mail.MailPriority.Normal);
                        result.Success = true;
                        result.Message = "已发送!";
                        string file = Path.GetFileName(filename);
                        // The receiving e-mail address is logged where the FTP actions record the
                        // server address.
                        MsOpSeaeDAL.InsertEdiLog(bsnos, "PIL", filetype, "", fmodel.RECEIVEEMAIL, file, "../../EDIFiles/SeaeEdi/" + file, Convert.ToString(Session["SHOWNAME"]));
                    }
                    catch
                    {
                        // Any exception, from the e-mail, SMTP or logging step, ends up here with
                        // a generic failure message; the exception itself is discarded.
                        result.Success = false;
                        result.Message = "发送邮件失败,请联系系统管理员!";
                    }
                }
                else
                {
                    // Reached when either address is missing. The file has already been generated,
                    // but it is not mailed.
                    result.Success = false;
                    result.Message = "FTP参数没有设置,接收方邮箱不能为空请先设置FTP参数!";
                }
            }
            else { result.Success = false; result.Message = isErr; }

            JsonResponse json = new JsonResponse();
            json.Success = result.Success;
            json.Message = result.Message;

            ContentResult cr = new ContentResult();
            cr.Content = JsonConvert.Serialize(json);
            return cr;
        }

        /// <summary>保存PIL</summary>
        public ContentResult SavePILList(string bsnos, string mblno, string filetype, string portload, string agent, string cagent, string forward)
        {
            // Quotes the booking numbers exactly as CreatePILList does.
            bsnos = bsnos.Replace("'", "''").Replace(",", "','");
            List<CalbeRo.MvcShipping.Models.MsOpSeae.MsOpSeae> mmis = MsOpSeaeDAL.GetDataList("BSNO IN ('" + bsnos + "')", Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), null, null);
            string serverpath = Server.MapPath("../../EDIFiles/SeaeEdi");
            if (!Directory.Exists(serverpath)) { Directory.CreateDirectory(serverpath); }
            HcUtility.Comm.DBResult result = new HcUtility.Comm.DBResult();
            // Runs the same PIL validation as the create action.
            string isErr = MsOpSeaeDAL.IsCreateEdiPIL(mmis, "PIL", portload);
            if (isErr == "")
            {
                // PIL save checks the sender and receiver codes, while the create action checks
                // the e-mail addresses instead.
                CodeFtpSet fmodel = MsCodeFtpSetDAL.GetData("EDINAME='PIL'", Convert.ToString(Session["COMPANYID"]));
                //FTP参数检查
                if ((fmodel.SENDCODE == "") || (fmodel.RECEIVECODE == ""))
                {
                    result.Success = false;
                    result.Message = "EDI参数没有设置,请先设置EDI参数!";
                }
                else
                {
                    string filename = "";
                    // Generates the PIL file with the same arguments as the create action but does
                    // not mail it.
                    filename = MsOpSeaeDAL.CreateEdiPIL(mmis, Convert.ToString(Session["USERCODE"]), serverpath, mblno, filetype, fmodel, portload, agent, cagent, forward);
                    filename = Path.GetFileName(filename);
                    result.Data = "../../EDIFiles/SeaeEdi/" + filename;
                    result.Success = true;
                    result.Message = filename;
                }
            }
            else { result.Success = false; result.Message = isErr; }

            JsonResponse json = new JsonResponse();
            json.Success = result.Success;
            json.Message = result.Message;
            // Returns the relative URL so the client can download the saved file.
            json.Data = result.Data;

            ContentResult cr = new ContentResult();
            cr.Content = JsonConvert.Serialize(json);
            return cr;
        }
        #endregion
    }
}
