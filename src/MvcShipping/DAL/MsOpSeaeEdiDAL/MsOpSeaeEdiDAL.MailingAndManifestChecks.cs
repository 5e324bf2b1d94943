/*
 * Turns shipping bills into EDI text files and checks bills before an export manifest is
 * generated. CreateCustomListBill stores a custom-list record for each bill, reads it back as an
 * EDI model and passes that model to CreateCustomEdiDS. CreateCustomEdiDS writes a colon-separated
 * record file and returns its path, which becomes a mail attachment. IsCreateExportManifest
 * gathers every validation message for a batch into one HTML string. CreateExportManifestList
 * picks a generator by the agent text in dcarrier. The two private helpers escape values placed
 * inside quoted SQL filter literals and keep generated file names under the target folder.
 */
using System;
using System.Collections.Generic;
using System.Text;
using CalbeRo.MvcShipping.DAL.DsSendmail;
using static CalbeRo.MvcShipping.DAL.MsOpSeaeDAL.MsOpSeaeDAL;
using HcUtility.Comm;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CalbeRo.MvcShipping.Models.MsOpSeae;
using CalbeRo.MvcShipping.DAL.MsOpSeaeDAL;
using CalbeRo.MvcShipping.Models.MsOpSeaeEdi;
using System.IO;
using CalbeRo.MvcShipping.Models.CompanyDef;
using CalbeRo.MvcShipping.Models.FtpSet;
using CalbeRo.MvcShipping.Models.MsOpSeaeBill;
using CalbeRo.MvcShipping.Models.UserBaseInfo;
using CalbeRo.MvcShipping.DAL.MsBaseInfoDAL;


namespace CalbeRo.MvcShipping.DAL.MsOpSeaeEdiDAL
{
    /// <summary>
    /// 自定义清单 EDI
    /// </summary>
    public partial class MsOpSeaeEdiDAL
    {
        /// <summary>
        /// Processes the bills in order and stops at the first one whose record cannot be created
        /// or read back, returning a failure result. Files and mail objects already prepared for
        /// earlier bills are left as they are. It reports success only after every bill has passed.
        /// </summary>
        public static DBResult CreateCustomListBill(List<MsOpSeaeBill> billList, string userid, string usercode, string companyid, string path, string companyname, string dcarrier, int iscvessel, CodeFtpSet ftpset,string remarks)
        {
            DBResult result = new DBResult();
            // The company definition is loaded once and shared by every bill in the batch.
            CompanyDef companyDef = MsOpSeaeDAL.MsOpSeaeDAL.GetCompanyDef(companyid);
            Database db = DatabaseFactory.CreateDatabase();
            using (var conn = db.CreateConnection())
            {
                conn.Open();
                // Commit is reached only after the whole loop finishes, and any exception rolls
                // back. The early returns inside the loop leave without calling either, and the
                // using block then disposes the connection.
                var tran = conn.BeginTransaction();
                try
                {
                    foreach (MsOpSeaeBill model in billList)
                    {
                        // The stored bill is re-read by BSNO and handed to CreateCustombilldb
                        // together with the posted model, which supplies the house bill fields.
                        MsOpSeae bill = MsOpSeaeDAL.MsOpSeaeDAL.GetData("BSNO='" + EscapeSqlValue(model.BSNO) + "'");

                        // On success r.Data carries the key of the new record, and the next step
                        // uses it as MFNO to load the EDI view.
                        DBResult r = MsOpSeaeDAL.MsOpSeaeDAL.CreateCustombilldb(bill, model, companyDef, usercode, companyid);
                        if (r.Success)
                        {

                            MsOpSeaeEdi ediModel = GetData("MFNO='" + EscapeSqlValue(Convert.ToString(r.Data)) + "'");
                            // An empty BSNO on the loaded model is treated as "not found", so the
                            // batch aborts with the generic error message.
                            if (ediModel.BSNO == "")
                            {
                                result.Success = false;
                                result.Message = "发送错误，请重试或联系系统管理员";
                                return result;
                            }
                            // The returned path is attached to the mail below, so the file must
                            // exist until the attachment is read.
                            string dsfile = CreateCustomEdiDS(ediModel, usercode, path, ftpset, dcarrier, companyname, model.HBLNO);

                            // When iscvessel is 1, the remarks variable gets the
                            // vessel/voyage/bill-change prefix before it goes into the mail body.
                            if (iscvessel == 1)
                                remarks = "更换船名航次或提单号  " + remarks;

                            var emailtitle = "申请发送 主提单号:" + model.MBLNO + " 分提单号：" + model.HBLNO + " "+dcarrier;
                            // If no user row matches, the phone and email stay empty strings and
                            // the mail body still gets built.
                            List<UserBaseInfoModel> infoList = MsBaseInfoDAL.MsBaseInfoDAL.GetUserBaseList("USERID='" + EscapeSqlValue(userid) + "'");
                            string officephone = "", email = "";
                            if (infoList.Count > 0)
                            {
                                UserBaseInfoModel info = infoList[0];
                                officephone = info.OFFICEPHONE;
                                email = info.EMAIL1;
                            }
                            // Fields are joined with CR LF. The remarks run straight into the
                            // master bill label with no separator between them.
                            var emailconent = "公司名称：" + companyname +"\r\n申请人："+ usercode + "\r\n邮箱："+ email + "\r\n电话："+ officephone+ "\r\n备注："+remarks+"主提单号：" + model.MBLNO;
                            SendEmail sm = new SendEmail("noreply@mailer.example", "support@mailer.example", "", "", emailtitle, emailconent, false);
                           
                            sm.Attachments(dsfile);
                            // The SMTP user name and password are read from the appSettings keys
                            // custombillmailuser and custombillmailpassword. Port 25 is used, and
                            // the false argument is passed as shown.
                            sm.SetSmtp(System.Configuration.ConfigurationManager.AppSettings["custombillmailuser"], System.Configuration.ConfigurationManager.AppSettings["custombillmailpassword"], "smtpcom.263xmail.com", 25, false, System.Net.Mail.MailPriority.Normal);
                        }
                        else
                        {
                            result.Success = false;
                            result.Message = "发送错误，请重试或联系系统管理员";
                            return result;
                        }

                    }

                    // A fresh result replaces whatever the loop left, so only the success text is
                    // returned.
                    result = new DBResult();
                    result.Success = true;
                    result.Message = "发送成功";
                    tran.Commit();
                }
                catch (Exception)
                {
                    // This also catches the ArgumentException from EnsureInsideFolder and any file
                    // or mail error, and turns each of them into the same generic failure message.
                    tran.Rollback();
                    result.Success = false;
                    result.Message = "发送错误，请重试或联系系统管理员";
                    return result;
                }
            }

            return result;
        }
        /// <summary>
        /// Writes one bill as a sequence of numbered records. Fields are separated by ':' and each
        /// record ends with an apostrophe. Empty fields are kept as consecutive colons, so every
        /// field keeps its position. The method returns the full path of the file it wrote.
        /// </summary>
        public static string CreateCustomEdiDS(MsOpSeaeEdi bill, string usercode, string path, CodeFtpSet ftpset,string dcarrier,string companyname,string billmblno)
        {       
            // For example, path D:\edi and billmblno HB001 give
            // D:\edi\HB001-yyyyMMddHHmmssfff.txt. The millisecond stamp separates files written
            // for the same bill.
            string filename = path + "\\" + billmblno + "-" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".txt";
            // billmblno comes from bill data, so a value containing path parts is rejected before
            // any file is touched.
            EnsureInsideFolder(path, filename);
            // Any file with the same name is removed first, so no earlier content survives.
            if (File.Exists(filename))
            {
                File.Delete(filename);
            }
            FileStream fs = new FileStream(filename, FileMode.Create);
            StreamWriter sw = new StreamWriter(fs, System.Text.Encoding.Default);
            // section accumulates the number written into the closing 99 record. It adds 10 for
            // the header block, 1 per container 42 record, 4 after the marks/description block and
            // 2 per container 51/52 pair.
            int section = 0;
            // Header record 00 carries the dcarrier text, the company name, the FTP receive code
            // and a timestamp with three literal zeros appended.
            sw.WriteLine("00:CN2101:" + dcarrier + ":9:"+companyname+":" + ftpset.RECEIVECODE+":"+ DateTime.Now.ToString("yyyyMMddHHmmss")+ "000:1.0'");
            sw.WriteLine("10:" + bill.SHIPIMO + ":" + bill.VESSEL + ":" + bill.CARRIER + ":" + bill.VOYNO + "::::" + GetDateStr(bill.ETD, "yyyyMMddHHmm") + ":" + bill.PORTLOADID + ":" + bill.PORTLOAD + "::::1'");
            sw.WriteLine("11:"+ bill.CARRIERID+"::"+companyname+":"+bill.YARD+":"+bill.PORTDISCHARGEID+":"+ GetDateStr(bill.ETA, "yyyyMMddHHmm") + "'");
            // Record 12 puts the trimmed master bill number first and the house bill number
            // further along. It also carries pieces, the package EDI code and weight, and ends
            // with the literal 001.
            sw.WriteLine("12:"+bill.MBLNO.Trim()+"::::"+bill.PLACEDELIVERYID+":"+bill.PLACEDELIVERY+":"+bill.PORTLOADID+":"+bill.PORTLOAD+":"+ bill.SERVICE + ":"+bill.BLFRT+":"+ GetDateStr(bill.ETD, "yyyyMMddHHmm") + ":::::"+bill.HBLNO+":"+bill.PKGS.ToString()+":"+GetPackageEDICode(bill.KINDPKGS).Trim()+":"+bill.KGS.ToString()+":::::::001'");
            sw.WriteLine("13:"+bill.PORTDISCHARGEID+":"+bill.PORTDISCHARGE+":"+ bill.DESTINATIONID+":"+bill.DESTINATION+":::CN:::"+GetDateStr(bill.ETA, "yyyyMMdd")+"::'");
            sw.WriteLine("16::"+ formatEdiStr(bill.SHIPPERNAME) + ":"+ formatEdiStr(bill.SHIPPERADDR1)+":"+formatEdiStr(bill.SHIPPERCITY) + "::"+ formatEdiStr(bill.SHIPPERPROVINCE)+":"+ formatEdiStr(bill.SHIPPERPOSTCODE)+":"+ formatEdiStr(bill.SHIPPERCOUNTRY)+":"+ formatEdiStr(bill.SHIPPERATTN)+":"+ formatEdiStr(bill.SHIPPERTEL)+":'");
            sw.WriteLine("17::" + formatEdiStr(bill.CONSIGNEENAME) + ":" + formatEdiStr(bill.CONSIGNEEADDR1) + ":" + formatEdiStr(bill.CONSIGNEECITY) + "::" + formatEdiStr(bill.CONSIGNEEPROVINCE) + ":" + formatEdiStr(bill.CONSIGNEEPOSTCODE) + ":" + formatEdiStr(bill.CONSIGNEECOUNTRY) + ":" + formatEdiStr(bill.CONSIGNEEATTN) + ":" + formatEdiStr(bill.CONSIGNEETEL) + ":::::'");
            // When ISSAMECONSIGNEE is true, the notify record 18 repeats the consignee fields
            // instead of the notify party fields.
            if (!bill.ISSAMECONSIGNEE)
            {
                sw.WriteLine("18::" + formatEdiStr(bill.NOTIFYPARTYNAME) + ":" + formatEdiStr(bill.NOTIFYPARTYADDR1) + ":" + formatEdiStr(bill.NOTIFYPARTYCITY) + "::" + formatEdiStr(bill.NOTIFYPARTYPROVINCE) + ":" + formatEdiStr(bill.NOTIFYPARTYPOSTCODE) + ":" + formatEdiStr(bill.NOTIFYPARTYCOUNTRY) + ":" + formatEdiStr(bill.NOTIFYPARTYATTN) + ":" + formatEdiStr(bill.NOTIFYPARTYTEL) + ":'");
            }
            else
            {
                sw.WriteLine("18::" + formatEdiStr(bill.CONSIGNEENAME) + ":" + formatEdiStr(bill.CONSIGNEEADDR1) + ":" + formatEdiStr(bill.CONSIGNEECITY) + "::" + formatEdiStr(bill.CONSIGNEEPROVINCE) + ":" + formatEdiStr(bill.CONSIGNEEPOSTCODE) + ":" + formatEdiStr(bill.CONSIGNEECOUNTRY) + ":" + formatEdiStr(bill.CONSIGNEEATTN) + ":" + formatEdiStr(bill.CONSIGNEETEL) + ":'");
            }
            // Record 41 writes KGS in two consecutive fields, followed by CBM.
            sw.WriteLine("41:1::" + bill.PKGS.ToString() + ":" + GetPackageEDICode(bill.KINDPKGS).Trim() + ":" + bill.KINDPKGS + ":" + bill.KGS.ToString() + ":" + bill.KGS.ToString() + ":" + bill.CBM.ToString() + ":::'");
            section += 10;
            // The container list is queried once by MFNO and iterated twice: first for the 42
            // number records, then for the 51/52 detail records after marks and description.
            List<MsOpSeaeEdiCtn> ctnList = GetBodyList("MFNO='" + EscapeSqlValue(bill.MFNO) + "'");
            foreach (MsOpSeaeEdiCtn ctnmodel in ctnList)
            {
                sw.WriteLine("42:" + ctnmodel.CNTRNO + "'");
                section += 1;
            }
            // Record 43 is written only when CARGOID is D (class and UN number) or R (temperature
            // setting). Any other value writes no 43 record.
            if (bill.CARGOID == "D")
            {
                sw.WriteLine("43:" + bill.DCLASS +":none:"+ bill.DUNNO + ":none::::::::::::'");
            }
            else if (bill.CARGOID == "R")
            {
                sw.WriteLine("43:::::::::C:" + bill.TEMPSET + "::::::'");
            }
            // Line breaks (CR LF or a bare LF) become spaces, so each record stays on one line.
            sw.WriteLine("44:" + formatEdiStr(bill.MARKS).Replace("\r\n", " ").Replace("\n", " ") + "'");
            // Description is flattened the same way as marks, so the record stays on one line.
            sw.WriteLine("47:" + formatEdiStr(bill.DESCRIPTION).Replace("\r\n", " ").Replace("\n", " ") + "'");
            section += 4;
            foreach (MsOpSeaeEdiCtn ctnmodel in ctnList)
            {
                // SIZE and CTN are concatenated with no separator: SIZE 40 and CTN HC give 40HC.
                sw.WriteLine("51:001:" + ctnmodel.CNTRNO + ":" + ctnmodel.SEALNO + ":" + ctnmodel.SIZE.ToString() + ctnmodel.CTN + ":8:" + ctnmodel.PKGS.ToString() + ":" + ctnmodel.KGS.ToString() + ":" + ctnmodel.KINDPKGS + ":" + ctnmodel.CBM + ":::::::2'"); 
                sw.WriteLine("52:" + ctnmodel.SEALNO + ":M:CA'");
                section += 2;
            }
            // The trailer is written with Write, not WriteLine, so the file ends without a line
            // break. With two containers, section is 10 + 2 + 4 + 4 = 20, giving 99:20'.
            sw.Write("99:" + section.ToString() + "'");
            // Closing the writer flushes buffered text to the stream before the stream is closed.
            sw.Close();
            fs.Close();
            return filename;
        }



        /// <summary>
        /// Validates every bill and returns all problems joined as "&lt;br /&gt;"-prefixed HTML
        /// fragments. An empty string means no problem was found, which includes an empty headData
        /// list. Checks never stop early, so one call reports every missing field at once.
        /// </summary>
        public static string IsCreateExportManifest(List<MsOpSeae> headData, CodeFtpSet ftpset, bool isETA)
        {
            var reInfo = "";
            foreach (var head in headData)
            {

                // The AMS record is loaded per bill. Its BYCOUNTRY value decides below whether the
                // AMS party fields or the plain party fields are validated.
                var headAms = MsOpSeaeDAL.MsOpSeaeDAL.GetAmsData("BSNO='" + EscapeSqlValue(head.BSNO) + "'");


                // The FTP setting checks sit inside the loop, so a bad setting is reported once
                // per bill. With three bills and an empty sender code, the message appears three
                // times.
                if (ftpset.SENDCOMPANYCODE == "")
                {
                    reInfo = reInfo + "<br />EDI参数设置中的“导出船代舱单”：发送方公司代码不能为空";
                }
                else
                {
                    if (MsOpSeaeDAL.MsOpSeaeDAL.StringIsChinese(ftpset.SENDCOMPANYCODE))
                    {
                        reInfo = reInfo + "<br />EDI参数设置中的“导出船代舱单”：发送方公司代码含有中文或双字节字符";
                    }
                }
                if (ftpset.RECEIVECODE == "")
                {
                    reInfo = reInfo + "<br />EDI参数设置中的“导出船代舱单”：接收方代码不能为空";
                }
                else
                {
                    if (MsOpSeaeDAL.MsOpSeaeDAL.StringIsChinese(ftpset.RECEIVECODE))
                    {
                        reInfo = reInfo + "<br />EDI参数设置中的“导出船代舱单”：接收方代码含有中文或双字节字符";
                    }
                }

                if (ftpset.SENDNAME == "")
                {
                    reInfo = reInfo + "<br />EDI参数设置中的“导出船代舱单”：发送方名称不能为空";
                }
                else
                {
                    if (MsOpSeaeDAL.MsOpSeaeDAL.StringIsChinese(ftpset.SENDNAME))
                    {
                        reInfo = reInfo + "<br />EDI参数设置中的“导出船代舱单”：发送方名称含有中文或双字节字符";
                    }
                }
                if (ftpset.SENDATTN == "")
                {
                    reInfo = reInfo + "<br />EDI参数设置中的“导出船代舱单”：发送方联系人不能为空";
                }
                else
                {
                    if (MsOpSeaeDAL.MsOpSeaeDAL.StringIsChinese(ftpset.SENDATTN))
                    {
                        reInfo = reInfo + "<br />EDI参数设置中的“导出船代舱单”：发送方联系人含有中文或双字节字符";
                    }
                }
                if (ftpset.SENDTEL == "")
                {
                    reInfo = reInfo + "<br />EDI参数设置中的“导出船代舱单”：发送方电话不能为空";
                }
                else
                {
                    if (MsOpSeaeDAL.MsOpSeaeDAL.StringIsChinese(ftpset.SENDTEL))
                    {
                        reInfo = reInfo + "<br />EDI参数设置中的“导出船代舱单”：发送方电话含有中文或双字节字符";
                    }
                }
                if (ftpset.SENDEMAIL == "")
                {
                    reInfo = reInfo + "<br />EDI参数设置中的“导出船代舱单”：发送方邮箱不能为空";
                }
                else
                {
                    if (MsOpSeaeDAL.MsOpSeaeDAL.StringIsChinese(ftpset.SENDEMAIL))
                    {
                        reInfo = reInfo + "<br />EDI参数设置中的“导出船代舱单”：发送方邮箱含有中文或双字节字符";
                    }
                }
               


                // Most head fields are tested for both null and empty. Later text checks such as
                // DESCRIPTION and MARKS compare only with "".
                if (head.MBLNO == null || head.MBLNO == "")
                {
                    reInfo = reInfo + "<br />主提单号不能为空";
                }
                if (head.SHIPAGENCY == null || head.SHIPAGENCY == "")
                {
                    reInfo = reInfo + "<br />提单号：" + head.MBLNO + " 船代不能为空";
                }
                // A carrier that is present must also resolve to a carrier EDI code through
                // GetCustEdi.
                if (head.CARRIER == null || head.CARRIER == "")
                {
                    reInfo = reInfo + "<br />提单号：" + head.MBLNO + " 船公司不能为空";
                }
                else
                {
                    if (MsOpSeaeDAL.MsOpSeaeDAL.GetCustEdi(head.CARRIER) == "")
                    {
                        reInfo = reInfo + "<br />提单号：" + head.MBLNO + " 船公司EDI代码不能为空";
                    }
                }
                if (head.BLFRT == null || head.BLFRT == "")
                {
                    reInfo = reInfo + "<br />提单号：" + head.MBLNO + " 付费方式不能为空";
                }

                if (head.VESSEL == null || head.VESSEL == "")
                {
                    reInfo = reInfo + "<br />提单号：" + head.MBLNO + " 船名不能为空";
                }
                if (head.VOYNO == null || head.VOYNO == "")
                {
                    reInfo = reInfo + "<br />提单号：" + head.MBLNO + " 航次不能为空";
                }
                if (head.PORTLOADID == null || head.PORTLOADID == "")
                {
                    reInfo = reInfo + "<br />提单号：" + head.MBLNO + " 装货港代码不能为空";
                }
                if (head.PORTLOAD == null || head.PORTLOAD == "")
                {
                    reInfo = reInfo + "<br />提单号：" + head.MBLNO + " 装货港不能为空";
                }
                if (head.ETD == null || head.ETD == "")
                {
                    reInfo = reInfo + "<br />提单号：" + head.MBLNO + " 开船日期不能为空";
                }
                // ETA is required only when the caller passes isETA true.
                if (isETA)
                {
                    if (head.ETA == null || head.ETA == "")
                    {
                        reInfo = reInfo + "<br />提单号：" + head.MBLNO + " 预抵日期不能为空";
                    }
                }
                if (head.PORTDISCHARGEID == null || head.PORTDISCHARGEID == "")
                {
                    reInfo = reInfo + "<br />提单号：" + head.MBLNO + " 卸货港代码不能为空";
                }
                if (head.PORTDISCHARGE == null || head.PORTDISCHARGE == "")
                {
                    reInfo = reInfo + "<br />提单号：" + head.MBLNO + " 卸货港不能为空";
                }
               
                // A bill with no freight term was already reported above and skips this check.
                if (head.BLFRT != null && head.BLFRT.IndexOf("PREPAID") >= 0)
                {
                    if (head.PREPARDAT == "" || MsOpSeaeDAL.MsOpSeaeDAL.GetPortEDICode(head.PREPARDAT, "") == "")
                    {
                        reInfo = reInfo + "<br />提单号：" + head.MBLNO + " 预付地点或预付地点EDI代码不能为空";
                    }
                }

                // The issue place is always required and must map to a port EDI code.
                if (head.ISSUEPLACE == "" || MsOpSeaeDAL.MsOpSeaeDAL.GetPortEDICode(head.ISSUEPLACE, "") == "")
                {
                    reInfo = reInfo + "<br />提单号：" + head.MBLNO + " 签单地点或到签单地点EDI代码不能为空";
                }
                // The package kind must map to a package EDI code, whatever its own text is.
                if (MsOpSeaeDAL.MsOpSeaeDAL.GetPackageEDICode(head.KINDPKGS, "") == "")
                {
                    reInfo = reInfo + "<br />提单号：" + head.MBLNO + " 包装EDI代码不能为空";
                }

                // Zero counts as missing for pieces, weight and volume. Negative values pass these
                // checks.
                if (head.PKGS == 0)
                {
                    reInfo = reInfo + "<br />提单号：" + head.MBLNO + " 货物件数不能为空";
                }
                if (head.KGS == 0)
                {
                    reInfo = reInfo + "<br />提单号：" + head.MBLNO + " 货物重量不能为空";
                }
                if (head.CBM == 0)
                {
                    reInfo = reInfo + "<br />提单号：" + head.MBLNO + " 货物尺码不能为空";
                }

                if (head.DESCRIPTION == "")
                {
                    reInfo = reInfo + "<br />提单号：" + head.MBLNO + " 货物描述不能为空";
                }
                else
                {
                    if (StringIsChinese(head.DESCRIPTION))
                    {
                        reInfo = reInfo + "<br />提单号：" + head.MBLNO + " 货物描述含有中文或双字节字符";
                    }
                    else
                    {
                        // Text without double-byte characters gets its length checked against 70
                        // for the description. Whatever formatlengthError returns is appended as
                        // is.
                        reInfo += MsOpSeaeDAL.MsOpSeaeDAL.formatlengthError(head.DESCRIPTION, 70, head.MBLNO, "货物描述", 0, "");
                    }
                }
                if (head.MARKS == "")
                {
                    reInfo = reInfo + "<br />提单号：" + head.MBLNO + " 唛头不能为空";
                }
                else
                {
                    if (StringIsChinese(head.MARKS))
                    {
                        reInfo = reInfo + "<br />提单号：" + head.MBLNO + " 唛头含有中文或双字节字符";
                    }
                    else
                    {
                        // Marks use a limit of 35 instead of the description's 70.
                        reInfo += MsOpSeaeDAL.MsOpSeaeDAL.formatlengthError(head.MARKS, 35, head.MBLNO, "唛头", 0, "");
                    }
                }

                // An empty CARGOID is reported, and only the values D and R add their own required
                // fields.
                if (head.CARGOID == null || head.CARGOID == "")
                {
                    reInfo = reInfo + "<br />提单号：" + head.MBLNO + " 货物标示不能为空";
                }
                if (head.CARGOID == "D")
                {
                    if (head.DCLASS == null || head.DCLASS == "")
                    {
                        reInfo = reInfo + "<br />提单号：" + head.MBLNO + " 危险品分类不能为空";
                    }
                    if (head.DUNNO == null || head.DUNNO == "")
                    {
                        reInfo = reInfo + "<br />提单号：" + head.MBLNO + " 危险品编号不能为空";
                    }
                }
                if (head.CARGOID == "R")
                {
                    if (head.TEMPSET == null || head.TEMPSET == "")
                    {
                        reInfo = reInfo + "<br />提单号：" + head.MBLNO + " 设置温度不能为空";
                    }
                }

                // A non-empty BYCOUNTRY on the AMS record switches the shipper check to
                // AMSSHIPPER. The consignee and notify blocks below follow the same rule.
                if (headAms.BYCOUNTRY != "")
                {
                    if (headAms.AMSSHIPPER == "")
                    {
                        reInfo = reInfo + "<br />提单号：" + head.MBLNO + " AMS发货人不能为空";
                    }
                    else
                    {
                        if (MsOpSeaeDAL.MsOpSeaeDAL.StringIsChinese(headAms.AMSSHIPPER))
                        {
                            reInfo = reInfo + "<br />提单号：" + head.MBLNO + " AMS发货人含有中文或双字节字符";
                        }
                        else
                        {
                            // The AMS and plain shipper checks call formatlengthError with
                            // identical limit and trailing arguments, so they differ only in the
                            // text checked and its label.
                            reInfo += MsOpSeaeDAL.MsOpSeaeDAL.formatlengthError(headAms.AMSSHIPPER, 35, head.MBLNO, "AMS发货人", 5, "*");
                        }
                    }
                }
                else
                {
                    if (head.SHIPPER == "")
                    {
                        reInfo = reInfo + "<br />提单号：" + head.MBLNO + " 发货人不能为空";
                    }
                    else
                    {
                        if (MsOpSeaeDAL.MsOpSeaeDAL.StringIsChinese(head.SHIPPER))
                        {
                            reInfo = reInfo + "<br />提单号：" + head.MBLNO + " 发货人含有中文或双字节字符";
                        }
                        else
                        {
                            reInfo += MsOpSeaeDAL.MsOpSeaeDAL.formatlengthError(head.SHIPPER, 35, head.MBLNO, "发货人", 5, "*");
                        }
                    }
                }

                

                // The consignee uses the same AMS/plain switch, passing "**" where the shipper
                // passes "*".
                if (headAms.BYCOUNTRY != "")
                {
                    if (headAms.AMSCONSIGNEE == "")
                    {
                        reInfo = reInfo + "<br />提单号：" + head.MBLNO + " AMS收货人不能为空";
                    }
                    else
                    {
                        if (MsOpSeaeDAL.MsOpSeaeDAL.StringIsChinese(headAms.AMSCONSIGNEE))
                        {
                            reInfo = reInfo + "<br />提单号：" + head.MBLNO + " AMS收货人含有中文或双字节字符";
                        }
                        else
                        {
                            reInfo += MsOpSeaeDAL.MsOpSeaeDAL.formatlengthError(headAms.AMSCONSIGNEE, 35, head.MBLNO, "AMS收货人", 5, "**");
           
                        }
                    }
                }
                else
                {
                    if (head.CONSIGNEE == "")
                    {
                        reInfo = reInfo + "<br />提单号：" + head.MBLNO + " 收货人不能为空";
                    }
                    else
                    {
                        if (MsOpSeaeDAL.MsOpSeaeDAL.StringIsChinese(head.CONSIGNEE))
                        {
                            reInfo = reInfo + "<br />提单号：" + head.MBLNO + " 收货人含有中文或双字节字符";
                        }
                        else
                        {
                            reInfo += MsOpSeaeDAL.MsOpSeaeDAL.formatlengthError(head.CONSIGNEE, 35, head.MBLNO, "收货人", 5, "**");
                        }
                    }
                }
                // The notify party uses the same switch, passing "***".
                if (headAms.BYCOUNTRY != "")
                {
                    if (headAms.AMSNOTIFYPARTY == "")
                    {
                        reInfo = reInfo + "<br />提单号：" + head.MBLNO + " AMS通知人不能为空";
                    }
                    else
                    {
                        if (MsOpSeaeDAL.MsOpSeaeDAL.StringIsChinese(headAms.AMSNOTIFYPARTY))
                        {
                            reInfo = reInfo + "<br />提单号：" + head.MBLNO + " AMS通知人含有中文或双字节字符";
                        }
                        else
                        {
                            reInfo += MsOpSeaeDAL.MsOpSeaeDAL.formatlengthError(headAms.AMSNOTIFYPARTY, 35, head.MBLNO, "AMS通知人", 5, "***");
                        }
                    }
                }
                else
                {
                    if (head.NOTIFYPARTY == "")
                    {
                        reInfo = reInfo + "<br />提单号：" + head.MBLNO + " 通知人不能为空";
                    }
                    else
                    {
                        if (MsOpSeaeDAL.MsOpSeaeDAL.StringIsChinese(head.NOTIFYPARTY))
                        {
                            reInfo = reInfo + "<br />提单号：" + head.MBLNO + " 通知人含有中文或双字节字符";
                        }
                        else
                        {
                            reInfo += MsOpSeaeDAL.MsOpSeaeDAL.formatlengthError(head.NOTIFYPARTY, 35, head.MBLNO, "通知人", 5, "***");
                        }
                    }
                }
                

                if (head.SERVICE == null || head.SERVICE == "")
                {
                    reInfo = reInfo + "<br />提单号：" + head.MBLNO + " 运输条款不能为空";
                }

                // Containers are read from MsOpSeaeDAL by BSNO. This differs from the class's own
                // GetBodyList, which CreateCustomEdiDS calls by MFNO.
                var bodyLIst = MsOpSeaeDAL.MsOpSeaeDAL.GetBodyList("BSNO='" + EscapeSqlValue(head.BSNO) + "'");
                if (bodyLIst.Count == 0)
                {
                    reInfo = reInfo + "<br />提单号：" + head.MBLNO + " 集装箱信息不能为空";
                }
                // Each container without a number adds its own message, so two blank containers
                // give two lines.
                foreach (var body in bodyLIst)
                {
                    if (body.CNTRNO == null || body.CNTRNO == "")
                    {
                        reInfo = reInfo + "<br />提单号：" + head.MBLNO + " 箱号不能为空";
                    }

                }
            }
            // The caller can treat a non-empty result as a reason to stop generating the manifest.
            return reInfo;
        }


        /// <summary>
        /// Generates one manifest file per bill, using the first agent substring found in dcarrier.
        /// The tests run in the order shown, so text containing two of them takes the earlier
        /// branch. Because filename is overwritten on every pass, the method returns only the last
        /// bill's path: three bills write three files and return the third.
        /// </summary>
        public static string CreateExportManifestList(List<MsOpSeae> billList, string userid, string usercode, string companyid, string path, string companyname, string dcarrier, int FILEROLE, CodeFtpSet ftpset)
        {
            var filename = "";
            foreach (var head in billList)
            {
                if (dcarrier.IndexOf("外代")>-1)
                {
                    filename = CreateExportManifestWaiDai(head, usercode, path, ftpset, dcarrier, companyname, head.MBLNO, FILEROLE);
                }
                else if (dcarrier.IndexOf("联代") > -1)
                {
                    filename = CreateExportManifestLianDai(head, usercode, path, ftpset, dcarrier, companyname, head.MBLNO, FILEROLE);
                }
                else if (dcarrier.IndexOf("外运") > -1)
                {
                    filename = CreateExportManifestWaiYun(head, usercode, path, ftpset, dcarrier, companyname, head.MBLNO, FILEROLE);
                }
                else if (dcarrier.IndexOf("振华") > -1)
                {
                    filename = CreateExportManifestZhenHua(head, usercode, path, ftpset, dcarrier, companyname, head.MBLNO, FILEROLE);
                }
                else if (dcarrier.IndexOf("中创") > -1)
                {
                    filename = CreateExportManifestzhongchuang(head, usercode, path, ftpset, dcarrier, companyname, head.MBLNO, FILEROLE);
                }
                else
                {
                    // When dcarrier matches none of the substrings, no file is written and the
                    // result is the empty string.
                    filename = "";
                }
            }
            return filename;
        }

        /// <summary>
        /// Doubles single quotes so the value can sit inside a '...' literal in the filter strings
        /// above. For example, O'Neil becomes O''Neil. A null value becomes an empty literal.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// Throws ArgumentException unless filename resolves to a location inside folder. Both
        /// paths are normalised first, so ".." segments in a bill number are resolved before the
        /// comparison.
        /// </summary>
        private static void EnsureInsideFolder(string folder, string filename)
        {
            // The added separator makes a sibling such as D:\edi2 fail the prefix test for D:\edi.
            // Without it, D:\edi would be a prefix of D:\edi2\x.
            string baseDir = Path.GetFullPath(folder + "\\");
            string fullName = Path.GetFullPath(filename);
            // The comparison ignores case, matching how Windows file paths are compared.
            if (!fullName.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("Invalid file name.", "filename");
            }
        }
    }
}
