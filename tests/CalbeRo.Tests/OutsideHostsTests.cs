/*
 * Runs the program's jobs that reach outside hosts from their own screens and MVC actions, then
 * checks what arrived at the local servers: mail files in the maildir, EDI files in a fresh FTP
 * folder, XML posts in the EF folder, workbooks written under src/, and the outside web service's
 * request log. The static paths and credentials are built once, from environment variables or from
 * defaults under the repository's .run folder, and every test shares them. Mail checks go FindMail
 * → ReadMail → DecodeWords and DecodeBody, and Parts splits a multipart mail's base64 pieces. Each
 * test makes its own keys with WebSession.Unique so rows, files and mails left by earlier runs
 * don't match, and it deletes settings of one-a-company kinds before saving its own.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>
    /// The jobs that talk to outside hosts, run from their screens against the local
    /// servers that run.sh starts (README "Local servers"): the mail is found in the SMTP server's
    /// maildir (MAIL_DIR), the EDI file in the FTP server's folder (FTP_DIR, on FTP_PORT).
    /// </summary>
    public class OutsideHostsTests
    {
        /// <summary>
        /// The replies are checked by substring. The space after the colon has to match how the
        /// JSON replies are written, or every Contains(Ok, …) check fails.
        /// </summary>
        const string Ok = "\"Success\": true";
        /// <summary>
        /// Rows that the tests insert straight into the database, and the settings they delete, use
        /// this company id. The jobs run as the logged-in company find those rows only while this
        /// stays that company's id.
        /// </summary>
        const string Company = "C0000000-0000-0000-0000-000000000001";

        /// <summary>
        /// Three levels above the folder that holds the test assembly. src/ and .run/ are resolved
        /// from here, so building to a folder of a different depth moves every default path.
        /// </summary>
        static readonly string Top = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(OutsideHostsTests).Assembly.Location), "..", "..", ".."));
        /// <summary>
        /// Each of these settings is taken from its environment variable when that is set, and
        /// otherwise from a folder under Top/.run. MAIL_DIR must be the maildir root that holds the
        /// new and cur folders FindMail scans.
        /// </summary>
        static readonly string MailDir = Environment.GetEnvironmentVariable("MAIL_DIR") ?? Path.Combine(Top, ".run", "mail");
        static readonly string FtpDir = Environment.GetEnvironmentVariable("FTP_DIR") ?? Path.Combine(Top, ".run", "ftp");
        internal static readonly string FtpPort = Environment.GetEnvironmentVariable("FTP_PORT") ?? "2121";
        static readonly string FtpUser = Environment.GetEnvironmentVariable("FTP_USER") ?? "edi";
        static readonly string FtpPass = Environment.GetEnvironmentVariable("FTP_PASS") ?? "edi";
        /// <summary>
        /// One line per request that the outside web service got. The import test filters these
        /// lines by its own condition to see which methods were asked.
        /// </summary>
        static readonly string OutsideWebLog = Path.Combine(Top, ".run", "outsideweb-requests.log");
        /// <summary>
        /// The EF interface keeps each message posted to it here, in a file whose name ends with
        /// "-" and the upper-cased user name of the settings.
        /// </summary>
        static readonly string EfDir = Environment.GetEnvironmentVariable("EF_DIR") ?? Path.Combine(Top, ".run", "efpost");

        /// <summary>
        /// Saves an EDI kind's settings on MsCodeFtpSet (the company's earlier rows of that kind go first):
        /// the local FTP server, and a new folder of their own, whose path it returns.
        /// </summary>
        internal static string LocalFtpSetting(MvcJob ftp, string gid, string ediName, string carrier, string more = "")
        {
            // Each call gets a fresh folder, so any file found there later came from this test.
            // Only the folder's last segment is saved as FOLDERNAME, so the upload lands here only
            // while the FTP server's root is FtpDir.
            string folder = Path.Combine(FtpDir, WebSession.Unique("ftp"));
            Directory.CreateDirectory(folder);
            // The company's earlier rows of this EDI kind are removed first, so the job finds the
            // row saved below and its folder, not one left by an earlier run.
            WebSession.Execute("DELETE FROM code_ftpset WHERE EDINAME=@p0 AND CORPID=@p1", ediName, Company);
            // The JSON is built by concatenation, with nothing escaped, so the values passed in
            // must hold no quotes or backslashes. more is appended after RECEIVECODE as it stands,
            // so it must start with a comma, e.g. ",\"X\":\"1\"".
            Assert.Contains(Ok, ftp.Call("Save", "opstatus", "add", "data", "{\"GID\":\"" + gid + "\",\"EDINAME\":\"" + ediName + "\",\"CARRIERID\":\"" + carrier
                + "\",\"SERVERIP\":\"127.0.0.1:" + FtpPort + "\",\"FOLDERNAME\":\"" + Path.GetFileName(folder) + "\",\"USERNAME\":\"" + FtpUser + "\",\"PASSWORD\":\"" + FtpPass
                + "\",\"SENDCODE\":\"SNDCODE\",\"RECEIVECODE\":\"RCVCODE\"" + more + "}"));
            // The full path is returned so the caller can list exactly what was uploaded.
            return folder;
        }

        /// <summary>The first sheet of a workbook that the program wrote under src/.</summary>
        private static NPOI.SS.UserModel.ISheet FirstSheet(params string[] path)
        {
            // The path parts are joined under Top/src, e.g. ("ExcelExp", name) gives
            // Top/src/ExcelExp/name, and only sheet 0 of the workbook is returned.
            using (var fs = File.OpenRead(Path.Combine(Top, "src", Path.Combine(path))))
                return NPOI.SS.UserModel.WorkbookFactory.Create(fs).GetSheetAt(0);
        }

        /// <summary>
        /// Reads the arguments as key, value, key, value, e.g. ("a","1","b","2") gives {a:1, b:2}.
        /// A last key with no value is dropped, because the loop needs i + 1 &lt; Length, and a
        /// repeated key keeps its later value.
        /// </summary>
        private static Dictionary<string, string> Fields(params string[] pairs)
        {
            var d = new Dictionary<string, string>();
            for (int i = 0; i + 1 < pairs.Length; i += 2) d[pairs[i]] = pairs[i + 1];
            return d;
        }

        /// <summary>A mail in the local server's maildir: its headers (unfolded, encoded words decoded) and body.</summary>
        public class Mail
        {
            /// <summary>
            /// The names are compared case-insensitively, so "X-RcptTo" or
            /// "Content-Transfer-Encoding" is found however the file capitalizes it. A header given
            /// twice keeps its last value.
            /// </summary>
            public Dictionary<string, string> Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            /// <summary>
            /// Body is decoded by the mail's top-level transfer encoding. Text is the raw file,
            /// which Parts and the attachment-name search read, because Body stays undecoded for
            /// multipart mails.
            /// </summary>
            public string Body = "";
            public string Text = "";
        }

        /// <summary>
        /// Replaces each =?charset?B|Q?text?= with its text decoded in that charset. The trailing
        /// \s* also swallows the whitespace after a word, so two adjacent encoded words join with
        /// no space between them, as a subject split into several words needs.
        /// </summary>
        private static string DecodeWords(string value)
        {
            return Regex.Replace(value, @"=\?([^?]+)\?([BbQq])\?([^?]*)\?=\s*", m =>
            {
                // The charset is looked up by the name in the word. A name the runtime doesn't
                // know throws, which fails the whole ReadMail.
                Encoding enc = Encoding.GetEncoding(m.Groups[1].Value);
                // B words are plain base64 of the text's bytes.
                if (m.Groups[2].Value.ToUpperInvariant() == "B")
                    return enc.GetString(Convert.FromBase64String(m.Groups[3].Value));
                // In Q words, "_" stands for a space and =XX for one byte, and every other
                // character is its own byte. For example "caf=C3=A9_x" gives the bytes c a f C3 A9
                // space x, which decode in UTF-8 to "café x".
                string q = m.Groups[3].Value.Replace('_', ' ');
                var bytes = new List<byte>();
                for (int i = 0; i < q.Length; i++)
                {
                    // i + 2 < q.Length makes sure both hex digits exist, so an "=" too near the
                    // end is kept as a literal byte. i += 2, plus the loop's own step, skips both
                    // digits.
                    if (q[i] == '=' && i + 2 < q.Length) { bytes.Add(Convert.ToByte(q.Substring(i + 1, 2), 16)); i += 2; }
                    else bytes.Add((byte)q[i]);
                }
                return enc.GetString(bytes.ToArray());
            });
        }

        /// <summary>
        /// Only base64 and quoted-printable are decoded, both as UTF-8. Any other encoding, or a
        /// missing header, returns the body unchanged.
        /// </summary>
        private static string DecodeBody(Dictionary<string, string> headers, string body)
        {
            string cte;
            headers.TryGetValue("Content-Transfer-Encoding", out cte);
            cte = (cte ?? "").Trim().ToLowerInvariant();
            if (cte == "base64")
                return Encoding.UTF8.GetString(Convert.FromBase64String(Regex.Replace(body, @"\s", "")));
            if (cte == "quoted-printable")
            {
                // Soft line breaks (an "=" ending a line) are removed before decoding, so a byte
                // sequence split across two lines joins up again.
                string s = Regex.Replace(body, "=\r?\n", "");
                var bytes = new List<byte>();
                for (int i = 0; i < s.Length; i++)
                {
                    // An "=" followed by two hex digits is one byte. Any other character,
                    // including an "=" not followed by hex, is added as its own UTF-8 bytes, so
                    // raw non-ASCII text survives. Example: "caf=C3=A9" gives 63 61 66 C3 A9,
                    // which is "café".
                    if (s[i] == '=' && i + 2 < s.Length && Uri.IsHexDigit(s[i + 1]) && Uri.IsHexDigit(s[i + 2])) { bytes.Add(Convert.ToByte(s.Substring(i + 1, 2), 16)); i += 2; }
                    else bytes.AddRange(Encoding.UTF8.GetBytes(s[i].ToString()));
                }
                return Encoding.UTF8.GetString(bytes.ToArray());
            }
            return body;
        }

        private static Mail ReadMail(string file)
        {
            // The whole file is read at once, since FindMail rereads every file on each pass
            // anyway.
            string text = File.ReadAllText(file);
            var mail = new Mail { Text = text };
            // The header ends at the first "\n\n". When there is none, the whole file counts as
            // header and the body is empty.
            int split = text.IndexOf("\n\n", StringComparison.Ordinal);
            string head = split >= 0 ? text.Substring(0, split) : text;
            string body = split >= 0 ? text.Substring(split + 2) : "";
            // Folded headers are unfolded: a line break followed by spaces or tabs joins the next
            // line with one space, so a long Subject is compared as one line.
            head = Regex.Replace(head, @"\r?\n[ \t]+", " ");
            foreach (string line in head.Split('\n'))
            {
                int colon = line.IndexOf(':');
                // colon > 0 skips lines with no colon or one that starts with a colon. Trimming
                // also drops the "\r" of CRLF lines, and the value is then decoded.
                if (colon > 0) mail.Headers[line.Substring(0, colon).Trim()] = DecodeWords(line.Substring(colon + 1).Trim());
            }
            // The body is decoded only after every header has been read, because its decoding
            // depends on Content-Transfer-Encoding.
            mail.Body = DecodeBody(mail.Headers, body);
            return mail;
        }

        /// <summary>The base64 parts of a multipart mail (its text, then its attachments), decoded as UTF-8.</summary>
        private static List<string> Parts(Mail mail)
        {
            // Finds each part whose header block says content-transfer-encoding: base64 (in any
            // case), skips that block's remaining header lines up to the blank line, and takes the
            // run of base64 characters and line breaks, which ends at the first other character,
            // such as a boundary's "-". Parts come back in file order, so the tests read [0] as
            // the text and [1] as the attachment. Parts in other encodings aren't listed.
            return Regex.Matches(mail.Text, "content-transfer-encoding: base64\r?\n(?:[^\r\n]+\r?\n)*\r?\n([A-Za-z0-9+/=\r\n]+)", RegexOptions.IgnoreCase)
                .Cast<Match>().Select(m => Encoding.UTF8.GetString(Convert.FromBase64String(Regex.Replace(m.Groups[1].Value, "\\s", "")))).ToList();
        }

        /// <summary>Waits (up to 20 s) for the mail to the recipient with the subject given, in the local SMTP server's maildir.</summary>
        private static Mail FindMail(string to, string subject)
        {
            // 40 passes with 500 ms between them give about 20 s. Delivery reaches the maildir
            // after the job's reply, so the first passes may find nothing.
            for (int i = 0; i < 40; i++)
            {
                // Both folders are scanned, so the mail is still found after something moves it
                // from new to cur.
                foreach (string dir in new[] { "new", "cur" })
                {
                    string folder = Path.Combine(MailDir, dir);
                    if (!Directory.Exists(folder)) continue;
                    foreach (string file in Directory.GetFiles(folder))
                    {
                        // Mails from earlier runs stay in the maildir, so the unique recipient or
                        // subject each test uses is what picks out its own mail.
                        Mail mail = ReadMail(file);
                        string rcpt, subj;
                        mail.Headers.TryGetValue("X-RcptTo", out rcpt);
                        mail.Headers.TryGetValue("Subject", out subj);
                        // The recipient is matched as a case-insensitive substring of X-RcptTo, so
                        // it is found within a list of recipients. The subject must match exactly
                        // after decoding, which is why some expected subjects keep a leading
                        // space.
                        if ((rcpt ?? "").IndexOf(to, StringComparison.OrdinalIgnoreCase) >= 0 && subj == subject)
                            return mail;
                    }
                }
                Thread.Sleep(500);
            }
            // The message names the recipient, the subject and the folder, so a failed wait shows
            // where the mail was looked for.
            throw new Exception("no mail to " + to + " with the subject " + subject + " in " + MailDir);
        }

        /// <summary>Saves the company's mail settings (SendMail.xml) through their screen: the local SMTP server.</summary>
        private static void SaveMailSettings(WebSession web, string sender, string title, string remark, string titleAudit, string remarkAudit)
        {
            const string url = "Accounts/SendMailXML.aspx";
            // The page is fetched first, because PostBack posts back that page's own form with the
            // given fields set.
            string page = web.Get(url);
            web.PostBack(url, page, "", Fields("hdExport", "1", "hdPASSWORD", "secret", "tbMAILSERVE", "127.0.0.1", "tbSENDER", sender, "tbPASSWORD", "secret",
                "tbTITLE", title, "tbREMARK", remark, "tbTITLEAUDIT", titleAudit, "tbREMARKAUDIT", remarkAudit));
        }

        [Fact]
        public void MailSettingsAreSavedForTheCompanyAndShownAgain()
        {
            var web = new WebSession();
            // Logging in returns the main page, whose links show which screens the admin can
            // reach.
            string main = web.LogIn("DEMO", "admin", "123456");
            Assert.Contains("Accounts/SendMailXML.aspx", main);
            Assert.Contains("Accounts/ClientSignInAudit.aspx", main);
            // The titles are unique, so values shown afterwards can only come from this save.
            string title = WebSession.Unique("T"), audit = WebSession.Unique("A");
            SaveMailSettings(web, "office@calbero.test", title, "r", audit, "ra");
            string page = web.Get("Accounts/SendMailXML.aspx");
            // The screen shows the saved settings back as its inputs' values.
            Assert.Contains("value=\"127.0.0.1\"", page);
            Assert.Contains("value=\"" + title + "\"", page);
            Assert.Contains("value=\"" + audit + "\"", page);
            Assert.Contains("value=\"office@calbero.test\"", page);
        }

        [Fact]
        public void ForgottenPasswordIsMailedToTheClientThroughTheLocalServer()
        {
            // The title mixes Chinese text with a unique part. That makes the subject travel as an
            // encoded word, so DecodeWords is exercised, and it lets FindMail pick this run's
            // mail.
            var admin = WebSession.Admin();
            string title = "密码 " + WebSession.Unique("PW");
            SaveMailSettings(admin, "office@calbero.test", title, "r", "audit", "ra");

            string name = WebSession.Unique("客户"), login = WebSession.Unique("L"), email = WebSession.Unique("c").ToLowerInvariant() + "@client.test";
            // The client is inserted directly, with a known password and a DESCRIPTION equal to
            // the name the form is given. @p1 fills CODENAME, SHORTNAME and LOGINNAME.
            WebSession.Execute("INSERT INTO info_client (GID, CODENAME, SHORTNAME, DESCRIPTION, EMAIL, LOGINNAME, LOGINPASSWORD, CORPID, ISSTOP) VALUES (@p0, @p1, @p1, @p2, @p3, @p4, 'pw123', @p5, 0)",
                Guid.NewGuid().ToString(), login, name, email, login, Company);

            // A fresh session that never logs in, since the forgotten-password page is used before
            // logging in.
            var web = new WebSession();
            const string url = "Accounts/ForgetPassWord.aspx";
            string page = web.Get(url);
            // "Button1" is sent as both name and value, as a browser posts a clicked submit
            // button.
            web.PostBack(url, page, "", Fields("tbDESCRIPTION", name, "Button1", "Button1"));

            Mail mail = FindMail(email, title);
            Assert.Contains("office@calbero.test", mail.Headers["X-MailFrom"]);
            // The body must carry both the login name and the stored password, in the program's
            // own wording.
            Assert.Contains("客户登陆名称：" + login + "，密码：pw123", mail.Body);
        }

        [Fact]
        public void AuditedRegistrationMakesTheClientAndMailsIt()
        {
            var admin = WebSession.Admin();
            // The audit title and remark saved here become the subject and text of the mail sent
            // on approval.
            string audit = "审核 " + WebSession.Unique("AU"), remark = WebSession.Unique("欢迎");
            SaveMailSettings(admin, "office@calbero.test", "t", "r", audit, remark);

            string gid = Guid.NewGuid().ToString(), login = WebSession.Unique("R"), email = WebSession.Unique("r").ToLowerInvariant() + "@client.test";
            string code = WebSession.Unique("CR", 8);
            // An unaudited registration (ISAUDIT 0) whose SALE value the audit page must show.
            WebSession.Execute("INSERT INTO eb_custreg (Gid, LOGINNAME, LOGINPASSWORD, DESCRIPTION, EMAIL, TEL, ADDR, MSN, QQ, SALE, ISAUDIT) VALUES (@p0, @p1, 'pw', @p2, @p3, '1', 'addr', '', '', N'销售', 0)",
                gid, login, WebSession.Unique("注册公司"), email);

            string url = "Accounts/ClientSignInAuditing.aspx?uid=" + gid;
            string page = admin.Get(url);
            Assert.Contains("value=\"销售\"", page);
            // Posting btLogin with the new code approves the registration. The code is unique, so
            // the client it makes can be found by CODENAME.
            admin.PostBack(url, page, "btLogin", Fields("tbCODENAME", code, "tbSHORTNAME", code));

            Mail mail = FindMail(email, audit);
            Assert.Contains(remark, mail.Body);
            // The client must take the registration's login name, and the registration must be
            // marked audited.
            Assert.Equal(login, Convert.ToString(WebSession.Scalar("SELECT LOGINNAME FROM info_client WHERE CODENAME=@p0", code)));
            Assert.Equal(true, Convert.ToBoolean(WebSession.Scalar("SELECT ISAUDIT FROM eb_custreg WHERE Gid=@p0", gid)));
        }
        /// <summary>A sea export booking saved through its screen, with what an IFTMBF booking needs: ports, cargo, a container.</summary>
        private static void SaveSeaExportBooking(MvcJob seae, string bsno, string mblno, string carrier)
        {
            // Unique container, package and goods codes, each with its own EDI code, are inserted
            // so the booking's EDI can look them up without clashing with earlier runs.
            string pkg = WebSession.Unique("CTN", 8), goods = WebSession.Unique("GOODS"), ctn = WebSession.Unique("20G", 8);
            WebSession.Execute("INSERT INTO code_ctn (CTN, CTNALL, CTNSIZE, EDICODE) VALUES (@p0, @p0, '20', '22G1')", ctn);
            WebSession.Execute("INSERT INTO code_package (GID, PKGS, EDICODE) VALUES (@p0, @p1, 'CT')", Guid.NewGuid().ToString(), pkg);
            WebSession.Execute("INSERT INTO code_goods (GID, GOODNAME, GOODCODE) VALUES (@p0, @p1, '9503')", Guid.NewGuid().ToString(), goods);
            // The booking goes up in four JSON parts: the head (data), the voyage and ports
            // (data2), the cargo (data3), and the container rows (body). CARRIER is what the EDI
            // jobs match their carrier settings on.
            string saved = seae.Call("Save", "opstatus", "add",
                "data", "{\"BSNO\":\"" + bsno + "\",\"CUSTNO\":\"\",\"MBLNO\":\"" + mblno + "\",\"BLTYPE\":\"整箱\",\"CUSTOMERNAME\":\"测试客户\",\"BSDATE\":\"2026-02-03\",\"ETD\":\"2026-02-10\",\"ETA\":\"2026-03-20\",\"ORDERNO\":\"ORD1\",\"ACCDATE\":\"2026-02\",\"OP\":\"管理员\",\"CARRIER\":\"" + carrier + "\"}",
                "data2", "{\"VESSEL\":\"COSCO ASIA\",\"VESSELID\":\"UN9\",\"VOYNO\":\"V01\",\"PLACERECEIPT\":\"QINGDAO\",\"PLACERECEIPTID\":\"CNTAO\",\"PORTLOAD\":\"QINGDAO\",\"PORTLOADID\":\"CNTAO\","
                    + "\"PORTDISCHARGE\":\"HAMBURG\",\"PORTDISCHARGEID\":\"DEHAM\",\"PLACEDELIVERY\":\"HAMBURG\",\"PLACEDELIVERYID\":\"DEHAM\",\"DESTINATION\":\"HAMBURG\",\"DESTINATIONID\":\"DEHAM\","
                    + "\"BLFRT\":\"FREIGHT PREPAID\",\"SERVICE\":\"CY-CY\",\"ISSUEPLACE\":\"QINGDAO\",\"ISSUEPLACEID\":\"CNTAO\",\"CONTRACTNO\":\"SC1\"}",
                "data3", "{\"CARGOID\":\"S\",\"SHIPPER\":\"SHIPPER CO\",\"CONSIGNEE\":\"CONSIGNEE CO\",\"NOTIFYPARTY\":\"NOTIFY CO\",\"DESCRIPTION\":\"TOYS\",\"GOODSNAME\":\"" + goods + "\",\"MARKS\":\"N/M\",\"KINDPKGS\":\"" + pkg + "\",\"PKGS\":10,\"KGS\":1000,\"CBM\":5}",
                "body", "[{\"CTN_ID\":\"" + bsno + "-1\",\"BSNO\":\"*\",\"CTNALL\":\"" + ctn + "\",\"CTNNUM\":1,\"CNTRNO\":\"TGHU1234567\",\"SEALNO\":\"S1\",\"CTNSTATUS\":\"F\",\"KINDPKGS\":\"" + pkg + "\",\"PKGS\":10,\"KGS\":1000,\"CBM\":5}]");
            Assert.Contains(Ok, saved);
        }

        [Fact]
        public void BookingEdiIsUploadedToTheFtpServerOfItsSettings()
        {
            // the carrier's IFTMBF settings, saved through their screen: the local FTP server
            var ftp = new MvcJob("MvcShipping/MsCodeFtpSet");
            // A unique carrier, so the job can only find the setting saved here and upload to its
            // fresh folder.
            string carrier = WebSession.Unique("CR", 8), folder = LocalFtpSetting(ftp, Guid.NewGuid().ToString(), "IFTMBF", carrier);

            // a sea export booking, made on its screen, then its IFTMBF sent from there
            var seae = new MvcJob("MvcShipping/MsOpSeae");
            string bsno = WebSession.Unique("FT"), mblno = WebSession.Unique("MB");
            SaveSeaExportBooking(seae, bsno, mblno, carrier);
            // filetype, filerole and isbill are passed as the screen sends them, together with the
            // booking number and the carrier whose settings apply.
            string sent = seae.Call("CreateIFTMBFList", "bsnos", bsno, "mblno", mblno, "filetype", "B", "filerole", "9", "isbill", "0", "carrier", carrier);
            Assert.Contains(Ok, sent);

            // The folder is new to this test, so Single proves exactly one upload, and its name
            // starts with the master bill number.
            string[] files = Directory.GetFiles(folder);
            Assert.Single(files);
            Assert.StartsWith(mblno, Path.GetFileName(files[0]));
            string edi = File.ReadAllText(files[0]);
            // The first segment carries the SENDCODE and RECEIVECODE saved in the settings, which
            // shows the settings were used.
            Assert.StartsWith("00:IFTMBF:BOOKING:9:SNDCODE:RCVCODE:", edi);
            // The bill segment carries the sender code, the file type "B" given to the job, and
            // the master bill number.
            Assert.Contains("14:SNDCODE::B:" + mblno + ":", edi);
            Assert.Contains("COSCO ASIA", edi);
            // the send is logged with the server it went to
            Assert.Equal("127.0.0.1:" + FtpPort, Convert.ToString(WebSession.Scalar("SELECT TOP 1 EDISERVICE FROM op_edi_log WHERE BSNO=@p0 AND EDITYPE='IFTMBF'", bsno)));
        }
        [Fact]
        public void PilBookingIsMailedWithItsFileThroughTheLocalServer()
        {
            // the PIL settings (one a company), saved through their screen: who sends and who receives the mail
            var ftp = new MvcJob("MvcShipping/MsCodeFtpSet");
            // PIL settings are one a company, so the company's rows are deleted first. This row
            // holds no FTP fields, only the mail's sender and receiver.
            WebSession.Execute("DELETE FROM code_ftpset WHERE EDINAME='PIL' AND CORPID=@p0", Company);
            // A unique recipient, so FindMail can only match this run's mail.
            string gid = Guid.NewGuid().ToString(), to = WebSession.Unique("pil").ToLowerInvariant() + "@carrier.test";
            Assert.Contains(Ok, ftp.Call("Save", "opstatus", "add", "data", "{\"GID\":\"" + gid + "\",\"EDINAME\":\"PIL\",\"SENDEMAIL\":\"booking@calbero.test\",\"RECEIVEEMAIL\":\"" + to
                + "\",\"SENDCODE\":\"SNDCODE\",\"RECEIVECODE\":\"PIL\"}"));

            var seae = new MvcJob("MvcShipping/MsOpSeae");
            string bsno = WebSession.Unique("PL"), mblno = WebSession.Unique("PM");
            SaveSeaExportBooking(seae, bsno, mblno, "PIL");
            string sent = seae.Call("CreatePILList", "bsnos", bsno, "mblno", mblno, "filetype", "E", "portload", "CNSHA", "agent", "AGT", "cagent", "CAG", "forward", "FWD");
            // The reply is passed as the failure message, so a refusal shows why.
            Assert.True(sent.Contains(Ok), sent);

            // the server that the code names reaches the local one through Web.config's setting
            Mail mail = FindMail(to, mblno + "ESI");
            Assert.Contains("booking@calbero.test", mail.Headers["X-MailFrom"]);
            // the PIL file that the booking made is attached, with the bill number in it
            Match file = Regex.Match(mail.Text, "filename=\"?([^\"\r\n]+?)\"?\r?\n", RegexOptions.IgnoreCase);
            // The attachment's file name is read with or without quotes; the lazy match and the
            // optional quote keep the closing quote out of the name.
            Assert.True(file.Success, mail.Text);
            // The attachment is named after the subject, the master bill number plus "ESI", with a
            // .pms extension.
            Assert.EndsWith(mblno + "ESI.pms", file.Groups[1].Value);
            List<string> parts = Parts(mail);
            // Two base64 parts: the mail's text, then the attached PIL file.
            Assert.Equal(2, parts.Count);
            string pil = parts[1];
            Assert.Contains("COSCO ASIA", pil);
            Assert.Contains(mblno, pil);
            // For a mailed file, the log records the recipient as the service it went to.
            Assert.Equal(to, Convert.ToString(WebSession.Scalar("SELECT TOP 1 EDISERVICE FROM op_edi_log WHERE BSNO=@p0 AND EDITYPE='PIL'", bsno)));
            // The settings are removed at the end, and the test also deletes them first, so a
            // failed run leaves nothing in the way.
            Assert.Contains(Ok, ftp.Call("Delete", "data", "{\"GID\":\"" + gid + "\"}"));
        }
        [Fact]
        public void CustomsManifestRequestIsMailedWithItsFileThroughTheLocalServer()
        {
            var seae = new MvcJob("MvcShipping/MsOpSeae");
            string bsno = WebSession.Unique("CU"), mblno = WebSession.Unique("CM"), remark = WebSession.Unique("RM");
            // The carrier given to the booking is also passed as dcarrier to the mail job.
            SaveSeaExportBooking(seae, bsno, mblno, "COSCO");

            var edi = new MvcJob("MvcShipping/MsOpSeaeEdi");
            // remarks is given a unique value so it can be found in the mail's text.
            string sent = edi.Call("CustomEdiMail", "bsnos", bsno, "dcarrier", "COSCO", "iscvessel", "0", "remarks", remark);
            Assert.True(sent.Contains(Ok), sent);

            // This test saves no mail settings. The recipient and sender checked here are fixed
            // ones, and the subject names the master bill and the carrier.
            Mail mail = FindMail("service@mailhost.example", "申请发送 主提单号:" + mblno + " COSCO");
            Assert.Contains("admin@mailhost.example", mail.Headers["X-MailFrom"]);
            List<string> parts = Parts(mail);
            Assert.Equal(2, parts.Count);
            // The text lists the remark and the master bill; the attached customs file must carry
            // the bill number too.
            Assert.Contains("备注：" + remark, parts[0]);
            Assert.Contains("主提单号：" + mblno, parts[0]);
            // the customs file of the booking is attached
            Assert.Contains(mblno, parts[1]);
        }
        [Fact]
        public void CustomsManifestRequestOfABillIsMailedThroughTheLocalServer()
        {
            var seae = new MvcJob("MvcShipping/MsOpSeae");
            // A unique house bill number, so the attached file can be checked for it.
            string bsno = WebSession.Unique("CB"), mblno = WebSession.Unique("CM"), hblno = WebSession.Unique("HB"), remark = WebSession.Unique("RM");
            SaveSeaExportBooking(seae, bsno, mblno, "COSCO");
            // a bill of the booking, saved on the booking's screen
            string bill = seae.Call("BillSave", "opstatus", "add", "data", "{\"AS_ID\":\"\",\"BSNO\":\"" + bsno + "\",\"MBLNO\":\"" + mblno + "\",\"HBLNO\":\"" + hblno
                + "\",\"SHIPPER\":\"SHIPPER CO\",\"CONSIGNEE\":\"CONSIGNEE CO\",\"DESCRIPTION\":\"TOYS\",\"MARKS\":\"N/M\",\"PKGS\":10,\"KGS\":1000,\"CBM\":5}", "body", "[]");
            // The reply is passed as the failure message, so a refused bill shows why.
            Assert.True(bill.Contains(Ok), bill);
            // The booking is new and has one bill, so its AS_ID is read back by BSNO. That id, not
            // the booking number, is what CustomBillEdiMail takes under "bsnos".
            string id = Convert.ToString(WebSession.Scalar("SELECT AS_ID FROM op_seae_billmanage WHERE BSNO=@p0", bsno));

            var edi = new MvcJob("MvcShipping/MsOpSeaeEdi");
            string sent = edi.Call("CustomBillEdiMail", "bsnos", id, "dcarrier", "COSCO", "iscvessel", "0", "remarks", remark);
            Assert.True(sent.Contains(Ok), sent);

            // The subject names both the master and the house bill, and the attached file must
            // hold the house bill.
            Mail mail = FindMail("noreply@mailer.example", "申请发送 主提单号:" + mblno + " 分提单号：" + hblno + " COSCO");
            Assert.Contains("support@mailer.example", mail.Headers["X-MailFrom"]);
            List<string> parts = Parts(mail);
            Assert.Equal(2, parts.Count);
            Assert.Contains("备注：" + remark, parts[0]);
            Assert.Contains(hblno, parts[1]);
        }
        /// <summary>
        /// Part 5: the inquiry's workbook (getXJ) made by the Excel stand-in from the XJ.xls template:
        /// a row a detail line of the quotation, with the head's agent, carrier, sailing day and transit time.
        /// </summary>
        [Fact]
        public void QuotationInquiryIsWrittenToAWorkbookFromItsTemplate()
        {
            var job = new MvcJob("MvcShipping/CRM_QUOTATION_CUST");
            string name = WebSession.Unique("询价表"), remark = WebSession.Unique("R");
            // One detail line with a unique remark, and BLSTATUS 0.
            string saved = job.Call("Save", "opstatus", "add", "data", "{\"GID\":\"\",\"BLTYPE\":\"整箱\",\"BLSTATUS\":\"0\",\"SHORTNAME\":\"" + name + "\",\"PORTLOAD\":\"CNTAO\",\"PORTDISCHARGE\":\"USLAX\",\"ETD\":\"\",\"ETA\":\"\",\"REMARK\":\"\","
                + "\"_20GP\":\"0\",\"_40GP\":\"0\",\"_40HC\":\"1\",\"_45\":\"0\",\"CTNNUM\":\"0\",\"CTNNUM2\":\"0\"}",
                "DetailDelBody", "[]", "CARRIERBody", "[]",
                "DetailBody", "[{\"GID\":\"" + Guid.NewGuid() + "\",\"LINKGID\":\"*\",\"CARRIER\":\"COSCO\",\"FEENAME\":\"海运费\",\"CTN\":\"40HC\",\"REMARK\":\"" + remark + "\"}]");
            Assert.Contains(Ok, saved);
            // The new GID is read from the reply as "QC" and ten digits. With no match it is
            // empty, and the checks after it fail.
            string gid = Regex.Match(saved, "\"GID\": \"(QC\\d{10})\"").Groups[1].Value;

            // The head's agent, carrier, sailing day and transit time are passed in, but the
            // detail line isn't, so its remark in column 9 proves the job read the saved lines by
            // GID.
            string path = job.Call("getXJ", "head.GID", gid, "head.SHORTNAME", name, "head.CARRIER", "COSCO", "head.ETD", "2026-12-20 00:00:00", "head.TT", "25", "head2.GID", gid);
            // The reply is the path of the output file named after the GID, which is then opened
            // under src.
            Assert.EndsWith("/CRM_QUOTATION_EXCEL/output/" + gid + ".xls", path);
            NPOI.SS.UserModel.ISheet sheet = FirstSheet("CRM_QUOTATION_EXCEL", "output", gid + ".xls");
            // Row 0 is the template's heading. Row 1 holds the name, the carrier, the sailing day
            // as a date only, the transit time, and the container type.
            Assert.Equal("代理", sheet.GetRow(0).GetCell(0).StringCellValue);
            Assert.Equal(new[] { name, "COSCO", "2026-12-20", "25", "40HC" }, Enumerable.Range(0, 5).Select(c => sheet.GetRow(1).GetCell(c).StringCellValue));
            Assert.Equal(remark, sheet.GetRow(1).GetCell(9).StringCellValue);
            // No row 2: one detail line gives one row.
            Assert.Null(sheet.GetRow(2));
        }

        /// <summary>
        /// Part 5: a sea export master bill written to the carrier's workbook (SaveCoscoExcel) from the
        /// COSCO.xls template: the parties split into name and address, a row a container share.
        /// </summary>
        [Fact]
        public void SeaExportMasterBillIsWrittenToTheCarriersWorkbookFromItsTemplate()
        {
            var job = new MvcJob("MvcShipping/MsOpSeae");
            // The master and house booking numbers are unique and 30 long. cntr is shaped like an
            // 11-character container number, and ctn is the id of the container row the share
            // below refers to.
            string master = WebSession.Unique("SC", 30), house = WebSession.Unique("SD", 30), cntr = WebSession.Unique("CSNU", 11), ctn = Guid.NewGuid().ToString();
            // Saves a booking with MBLNO "M"+bsno and HBLNO "H"+bsno. parties is appended after
            // CARRIER, so it must start with a comma.
            Func<string, string, string, string> bill = (bsno, parties, body) => job.Call("Save", "opstatus", "add",
                "data", "{\"BSNO\":\"" + bsno + "\",\"CUSTNO\":\"\",\"MBLNO\":\"M" + bsno + "\",\"HBLNO\":\"H" + bsno + "\",\"CUSTOMERNAME\":\"测试客户\",\"ETD\":\"2024-06-10\",\"ACCDATE\":\"2024-06\",\"CARRIER\":\"COSCO\"" + parties + "}",
                "data2", "{\"VESSEL\":\"COSCO\"}", "data3", "{\"PKGS\":1,\"DESCRIPTION\":\"CHAIRS\"}", "body", body);
            // The C# "\\n" becomes a JSON \n, so each party is saved on several lines: a name,
            // then address lines.
            Assert.Contains(Ok, bill(master, ",\"SHIPPER\":\"QINGDAO TRADING CO\\nNO.1 HAIER ROAD\\nQINGDAO\",\"CONSIGNEE\":\"LA IMPORTS INC\\n1 OCEAN BLVD\",\"NOTIFYPARTY\":\"SAME AS CONSIGNEE\"",
                "[{\"CTN_ID\":\"" + ctn + "\",\"BSNO\":\"*\",\"CTNALL\":\"20GP\",\"CTNNUM\":1,\"CNTRNO\":\"" + cntr + "\",\"SEALNO\":\"S1\"}]"));
            // The house booking carries no parties and no containers of its own.
            Assert.Contains(Ok, bill(house, "", "[]"));
            // Gives the house booking a share of the master's container ctn: 3 packages, 30 kg, 1
            // cbm.
            Assert.Contains(Ok, job.Call("AddFenAdd", "bsno", master, "ctnid", ctn, "data", "[{\"BSNO\":\"" + house + "\",\"PKGS\":3,\"KGS\":30,\"CBM\":1,\"KINDPKGS\":\"CTNS\"}]"));

            string saved = job.Call("SaveCoscoExcel", "mbill", master, "fenbody", "");
            // The reply's Data is ../../ExcelExp/ followed by "M"+master, 17 digits and .xls. An
            // empty match fails with the reply shown.
            string file = Regex.Match(saved, "\"Data\": \"\\.\\./\\.\\./ExcelExp/(M" + master + "\\d{17}\\.xls)\"").Groups[1].Value;
            Assert.True(file != "", saved);
            NPOI.SS.UserModel.ISheet sheet = FirstSheet("ExcelExp", file);
            // Rows and columns are counted from 1, as the sheet shows them, e.g. cell(4, 2) reads
            // GetRow(3).GetCell(1). ToString gives any cell's text.
            Func<int, int, string> cell = (r, c) => sheet.GetRow(r - 1).GetCell(c - 1).ToString();
            Assert.Equal("MB/L No.", cell(3, 1));
            // Row 4 holds the master bill, then each party split into a name (its first line) and
            // an address (the rest joined by spaces): "QINGDAO TRADING CO\nNO.1 HAIER
            // ROAD\nQINGDAO" gives "QINGDAO TRADING CO" and "NO.1 HAIER ROAD QINGDAO". The
            // one-line notify party fills one cell.
            Assert.Equal(new[] { "M" + master, "QINGDAO TRADING CO", "NO.1 HAIER ROAD QINGDAO", "LA IMPORTS INC", "1 OCEAN BLVD", "SAME AS CONSIGNEE" }, Enumerable.Range(1, 6).Select(c => cell(4, c)));
            // Row 6 holds the house booking's bills, and the container and seal of the master's
            // container it shares.
            Assert.Equal(new[] { "M" + house, "H" + house, cntr, "S1" }, Enumerable.Range(1, 4).Select(c => cell(6, c)));
            // Columns 6–8 of row 6 (GetRow(5), since NPOI counts from 0) hold the share's 3
            // packages, 30 kg and 1 cbm as numbers.
            Assert.Equal(new[] { 3.0, 30.0, 1.0 }, Enumerable.Range(6, 3).Select(c => sheet.GetRow(5).GetCell(c - 1).NumericCellValue));
            Assert.Equal(new[] { "GC-General", "CTNS" }, new[] { cell(6, 11), cell(6, 12) });
            // No row 7: one share gives one row.
            Assert.Null(sheet.GetRow(6));
        }

        /// <summary>A customer with a contact who has a mail address (the quotation mails go to it).</summary>
        private static string ClientWithContact(string name, string contact, string email)
        {
            // The name fills CODENAME, SHORTNAME and DESCRIPTION. The contact is linked by LINKID
            // to the client's GID, and the quotation mails are sent to that contact's address.
            string gid = Guid.NewGuid().ToString();
            WebSession.Execute("INSERT INTO info_client (GID, CODENAME, SHORTNAME, DESCRIPTION, CORPID, ISSTOP) VALUES (@p0, @p1, @p1, @p1, @p2, 0)", gid, name, Company);
            WebSession.Execute("INSERT INTO info_client_contact (GID, LINKID, SHOWNAME, EMAIL) VALUES (@p0, @p1, @p2, @p3)", Guid.NewGuid().ToString(), gid, contact, email);
            return gid;
        }

        [Fact]
        public void QuotationInquiryAndOfferAreMailedToTheCustomersContactThroughTheLocalServer()
        {
            var job = new MvcJob("MvcShipping/CRM_QUOTATION_CUST");
            string name = WebSession.Unique("询价客户"), email = WebSession.Unique("q").ToLowerInvariant() + "@client.test";
            string client = ClientWithContact(name, "赵六", email);
            // The head is kept without braces, so each call can put its own GID in front. _20GP 1
            // is the container count the offer multiplies the fee by.
            string head = "\"BLTYPE\":\"整箱\",\"BLSTATUS\":\"0\",\"CLIENTGID\":\"" + client + "\",\"SHORTNAME\":\"" + name + "\",\"CONTACTNAME\":\"赵六\",\"PORTLOAD\":\"CNTAO\",\"PORTDISCHARGE\":\"USLAX\",\"ETD\":\"\",\"ETA\":\"\",\"REMARK\":\"\","
                + "\"_20GP\":\"1\",\"_40GP\":\"0\",\"_40HC\":\"0\",\"_45\":\"0\",\"CTNNUM\":\"0\",\"CTNNUM2\":\"0\"";
            // One sea-freight fee of 120 USD for one carrier, and the same carrier in CARRIERBody.
            string saved = job.Call("Save", "opstatus", "add", "data", "{\"GID\":\"\"," + head + "}", "DetailDelBody", "[]",
                "DetailBody", "[{\"GID\":\"" + Guid.NewGuid() + "\",\"LINKGID\":\"*\",\"CARRIER\":\"COSCO\",\"FEENAME\":\"海运费\",\"CURRENCY\":\"USD\",\"UNITPRICE\":120}]",
                "CARRIERBody", "[{\"GID\":\"" + Guid.NewGuid() + "\",\"LINKGID\":\"*\",\"CARRIER\":\"COSCO\"}]");
            Assert.Contains(Ok, saved);
            string gid = Regex.Match(saved, "\"GID\": \"(QC\\d{10})\"").Groups[1].Value;

            // the inquiry: the form's head as entered, and as the list shows it (the ports' names)
            string sent = job.Call("SendMailXJ", "data", "{\"GID\":\"" + gid + "\"," + head + "}", "data2", "{\"GID\":\"" + gid + "\"," + head.Replace("\"PORTLOAD\":\"CNTAO\"", "\"PORTLOAD_REF\":\"QINGDAO\"").Replace("\"PORTDISCHARGE\":\"USLAX\"", "\"PORTDISCHARGE_REF\":\"LOS ANGELES\"") + "}", "URLID", gid);
            // data2 swaps the port codes for their names (the _REF fields), which is where the
            // inquiry's subject takes the port names from.
            Assert.True(sent.Contains(Ok), sent);
            // The subject, leading space included, names the sending company and the two ports by
            // name.
            Mail inquiry = FindMail(email, " 询价:From 演示公司 装货港QINGDAO 卸货港LOS ANGELES");
            Assert.Contains("admin@demo.example", inquiry.Headers["X-MailFrom"]);
            // The body links to the quotation's page by its GID.
            Assert.Contains("index.aspx?" + gid, inquiry.Body);
            // Sending the inquiry moves BLSTATUS from 0 to 1.
            Assert.Equal("1", Convert.ToString(WebSession.Scalar("SELECT BLSTATUS FROM CRM_QUOTATION WHERE GID=@p0", gid)));

            // the offer: the saved quotation, each carrier with its fees
            sent = job.Call("SendMailBJ", "data", "{\"GID\":\"" + gid + "\"}");
            Assert.True(sent.Contains(Ok), sent);
            // The offer reads the saved quotation, so its subject shows the port codes rather than
            // names.
            Mail offer = FindMail(email, " 报价:From 演示公司 装货港CNTAO 卸货港USLAX");
            Assert.Contains("船公司:COSCO", offer.Body);
            // Unit price 120 times 1 container makes 120, shown with the dollar sign of USD and
            // with &nbsp; because the body is HTML.
            Assert.Contains("海运费:120*1&nbsp;=&nbsp;＄120", offer.Body);
            Assert.Contains("20GP*1", offer.Body);

            // a quotation of no contact is not sent
            Assert.Contains("没有设定联系人", job.Call("SendMailXJ", "data", "{\"GID\":\"" + gid + "\",\"CONTACTNAME\":\"\"}", "data2", "{\"GID\":\"" + gid + "\"}", "URLID", gid));
        }

        [Fact]
        public void RefusedWebBookingIsMailedBackToWhoEnteredItThroughTheLocalServer()
        {
            // a booking entered on the web booking site by a customer's user, for the forwarder's auditor
            // (no customer company: this database's company table has no companyID, and can't have one,
            // since the program's own subqueries on company read an outer COMPANYID; so the mail's
            // company lookup would match every company)
            string user = Guid.NewGuid().ToString(), auditor = Guid.NewGuid().ToString(), bsno = WebSession.Unique("WB", 20);
            string email = WebSession.Unique("w").ToLowerInvariant() + "@client.test";
            // One insert makes two users: the one who entered the booking, with the test's unique
            // address, and the auditor, whose address the refusal is sent from.
            WebSession.Execute("INSERT INTO userinfo (userid, username, email, Mobile) VALUES (@p0, N'订舱人', @p1, '139'), (@p2, N'审核人', 'audit@calbero.test', '138')", user, email, auditor);
            // The booking starts in the status the refusal expects. companyID is NULL for the
            // reason given above.
            WebSession.Execute("INSERT INTO BookingCargoSpace (BSNO, INPUTBY, AUDITOR, companyID, FORWARDER, BSSTATUS) VALUES (@p0, @p1, @p2, NULL, 'FWD', 'CI20150711000002')", bsno, user, auditor);

            var job = new MvcJob("MvcShipping/MsSeaeOrder");
            string reason = WebSession.Unique("舱位已满");
            // The booking's ETD, container total and destination are passed as the screen's row,
            // and they go into the mail's subject.
            string refused = job.Call("AuditBackWebOrder", "data", "{\"BSNO\":\"" + bsno + "\",\"ETD\":\"2026-03-01\",\"CNTRTOTAL\":\"2*40HQ\",\"DESTINATION\":\"HAMBURG\",\"REMARK\":\"\"}", "orreason", reason);
            Assert.True(refused.Contains(Ok), refused);
            // Refusing moves the booking to another status and keeps the reason in the status
            // table.
            Assert.Equal("CI20150711000005", Convert.ToString(WebSession.Scalar("SELECT BSSTATUS FROM BookingCargoSpace WHERE BSNO=@p0", bsno)));
            Assert.Equal(reason, Convert.ToString(WebSession.Scalar("SELECT Remark FROM BookingCargoSpaceStatus WHERE bsno=@p0", bsno)));

            // The subject has nothing between "From" and the two spaces, since the booking has no
            // company; then come the sailing day, the container total and the destination.
            Mail mail = FindMail(email, " 拒绝订舱提醒:From  船期2026-03-01 箱型箱量2*40HQ 目的地HAMBURG");
            Assert.Contains("audit@calbero.test", mail.Headers["X-MailFrom"]);
            // The body gives the reason after an HTML line break, and the auditor's name as the
            // operator.
            Assert.Contains("理由如下：<br />" + reason, mail.Body);
            Assert.Contains("操作人：审核人", mail.Body);
        }
        [Fact]
        public void TerminalCargoQueryEntersTheContainersThatThePortSiteHoldsForTheBill()
        {
            // the port's site (stubs/PortSite) holds bill QDPORT0001: two containers and their manifest
            var web = WebSession.Admin();
            // One booking carries the bill the port site holds, and the other a unique bill it
            // doesn't.
            string bsno = WebSession.Unique("QC"), other = WebSession.Unique("QN");
            WebSession.Execute("INSERT INTO op_seae (BSNO, MBLNO) VALUES (@p0, 'QDPORT0001'), (@p1, @p2)", bsno, other, WebSession.Unique("NB"));
            // An empty reply means the containers were entered.
            Assert.Equal("", web.Data("FeeCodes/QQCTAdapter.aspx?BSNO=" + bsno));
            // One container's type, seal, packages, weight, volume, tare and TEU, read back as one
            // joined string.
            Assert.Equal("40HC|S1001|500|18000.0000|60.5000|3900.0000|2", Convert.ToString(WebSession.Scalar(
                "SELECT CTNALL + '|' + SEALNO + '|' + CONVERT(varchar, PKGS) + '|' + CONVERT(varchar, KGS) + '|' + CONVERT(varchar, CBM) + '|' + CONVERT(varchar, TAREWEIGHT) + '|' + CONVERT(varchar, TEU) FROM op_ctn WHERE BSNO=@p0 AND CNTRNO='TGHU1234567'", bsno)));
            Assert.Equal(2, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_ctn WHERE BSNO=@p0", bsno)));
            // The booking's summary and TEU are recomputed from its containers: the 40HC counts 2
            // TEU and the 20GP 1, so the total is 3.
            Assert.Equal("40HC*1 / 20GP*1", Convert.ToString(WebSession.Scalar("SELECT CNTRTOTAL FROM op_seae WHERE BSNO=@p0", bsno)));
            Assert.Equal(3, Convert.ToInt32(WebSession.Scalar("SELECT TEU FROM op_seae WHERE BSNO=@p0", bsno)));

            // a bill that the site doesn't hold: nothing is entered
            Assert.Equal("此单暂无数据！", web.Data("FeeCodes/QQCTAdapter.aspx?BSNO=" + other));
            // The refusal leaves the other booking with no containers.
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_ctn WHERE BSNO=@p0", other)));
        }

        [Fact]
        public void CustomsReleaseQueryShowsTheReleaseThatThePortSiteHolds()
        {
            var web = new WebSession();
            // The main page must link the search screen before the screen is opened.
            Assert.Contains("WebSearchEngine/SearchEngineAdapter.aspx", web.LogIn("DEMO", "admin", "123456"));
            // The page is HTML-decoded, so entities in the textarea compare as plain text.
            string page = System.Net.WebUtility.HtmlDecode(web.Get("WebSearchEngine/SearchEngineAdapter.aspx"));
            // The textarea lists the column names, then one release record, one value per
            // CRLF-separated line.
            Assert.Contains("提单号\r\n箱号\r\n船名\r\n航次\r\n放行件数\r\n毛重\r\n放行时间\r\nCOSU6066673580\r\nCBHU1111111\r\nCOSCO ASIA\r\nV01\r\n300\r\n9000\r\n2026-02-08 10:00\r\n</textarea>", page);
        }
        [Fact]
        public void AfrFilingIsPostedToTheEfInterfaceOfTheSettings()
        {
            // the company's EFAFR settings, saved through their screen (one a company)
            var ftp = new MvcJob("MvcShipping/MsCodeFtpSet");
            // EFAFR settings are one a company, so the company's rows are deleted first. The
            // unique lower-case user name later names the EF file, upper-cased.
            WebSession.Execute("DELETE FROM code_ftpset WHERE EDINAME='EFAFR' AND CORPID=@p0", Company);
            string gid = Guid.NewGuid().ToString(), user = WebSession.Unique("ef").ToLowerInvariant();
            Assert.Contains(Ok, ftp.Call("Save", "opstatus", "add", "data", "{\"GID\":\"" + gid + "\",\"EDINAME\":\"EFAFR\",\"USERNAME\":\"" + user
                + "\",\"SENDCODE\":\"SNDCODE\",\"SENDCOMPANYCODE\":\"CALB\",\"SENDSUBCOMPANYCODE\":\"QD\",\"RECEIVECODE\":\"EFJP\"}"));

            // a manifest of a sea export bill, entered on the EDI screen
            var edi = new MvcJob("MvcShipping/MsOpSeaeEdi");
            string bsno = WebSession.Unique("AF", 20), mfno = WebSession.Unique("MF", 20), mblno = WebSession.Unique("AM"), ctn = WebSession.Unique("40", 8);
            // A unique 40-foot container code with its own EDI code, for the manifest's container
            // row.
            WebSession.Execute("INSERT INTO code_ctn (CTN, CTNALL, CTNSIZE, EDICODE) VALUES (@p0, @p0, '40', '45G1')", ctn);
            // The bill is saved by posting straight to the booking screen's action through the EDI
            // job's own session, so it uses the same login.
            string bill = edi.Web.Post("MvcShipping/MsOpSeae/Save", new Dictionary<string, string> { { "opstatus", "add" },
                { "data", "{\"BSNO\":\"" + bsno + "\",\"CUSTNO\":\"\",\"MBLNO\":\"" + mblno + "\",\"CUSTOMERNAME\":\"测试客户\",\"ETD\":\"2026-06-10\",\"ACCDATE\":\"2026-06\"}" },
                { "data2", "{\"VESSEL\":\"EVER GIVEN\"}" }, { "data3", "{\"PKGS\":1}" }, { "body", "[]" } });
            Assert.True(bill.Contains(Ok), bill);
            // The manifest is tied to the bill by BSNO and MBLNO. data2 holds the voyage, ports,
            // parties and cargo, and body holds the one container.
            string saved = edi.Call("Save", "opstatus", "add",
                "data", "{\"MFNO\":\"" + mfno + "\",\"BSNO\":\"" + bsno + "\",\"MBLNO\":\"" + mblno + "\",\"HBLNO\":\"\",\"PACKINGTYPE\":\"\",\"ETD\":\"2026-06-10\"}",
                "data2", "{\"VESSEL\":\"EVER GIVEN\",\"VOYNO\":\"E01\",\"PORTLOADID\":\"CNTAO\",\"PORTLOAD\":\"QINGDAO\",\"PORTDISCHARGEID\":\"JPTYO\",\"PORTDISCHARGE\":\"TOKYO\","
                    + "\"SHIPPERNAME\":\"SHIPPER CO\",\"SHIPPERCOUNTRY\":\"CN\",\"CONSIGNEENAME\":\"CONSIGNEE KK\",\"CONSIGNEECOUNTRY\":\"JP\",\"CONSIGNEECITY\":\"TOKYO\",\"NOTIFYPARTYNAME\":\"SAME AS CONSIGNEE\","
                    + "\"MARKS\":\"N/M\",\"DESCRIPTION\":\"TOYS\",\"PKGS\":10,\"KINDPKGS\":\"CARTONS\",\"KGS\":1000,\"CBM\":5}",
                "body", "[{\"CTN_ID\":\"" + Guid.NewGuid() + "\",\"MFNO\":\"*\",\"CTNALL\":\"" + ctn + "\",\"CTNNUM\":1,\"CNTRNO\":\"EGHU1234567\",\"SEALNO\":\"EF1\",\"PKGS\":10,\"KGS\":1000,\"CBM\":5,\"GOODVALUE\":0,\"MARKS\":\"N/M\",\"DESCRIPTION\":\"TOYS\"}]", "cargobody", "[]");
            Assert.True(saved.Contains(Ok), saved);

            // sent from the screen with the manifest as its list gives it
            string row = saved.Substring(saved.IndexOf("\"Data\": ") + 8);
            // Cuts the reply's first row out of the text after "Data": (8 characters are skipped):
            // depth rises at each "{" and falls at each "}", and the text is cut where it first
            // returns to 0. E.g. {"a":{"b":1}},… gives depths 1, 2, 1, 0 and keeps {"a":{"b":1}}.
            for (int depth = 0, i = 0; i < row.Length; i++)
            {
                depth += row[i] == '{' ? 1 : row[i] == '}' ? -1 : 0;
                if (depth == 0) { row = row.Substring(0, i + 1); break; }
            }
            // The row is sent as a one-row list, as the screen's list gives it.
            string sent = edi.Call("AFREFWEBSend", "headData", "[" + row + "]", "mblno", mblno);
            Assert.True(sent.Contains(Ok), sent);

            // the EF interface kept the message it was posted, under the settings' user
            string file = Directory.GetFiles(EfDir, "*-" + user.ToUpperInvariant() + ".xml").Single();
            string xml = File.ReadAllText(file);
            // The posted XML carries the message type, the company code from the settings, the
            // master bill and the container.
            Assert.Contains("<MessageType>EFAFR</MessageType>", xml);
            Assert.Contains("<SenderCompanyCode>CALB</SenderCompanyCode>", xml);
            Assert.Contains("<MasterBillNo>" + mblno + "</MasterBillNo>", xml);
            Assert.Contains("EGHU1234567", xml);
            // A successful post marks the manifest as sent.
            Assert.Equal("已发送", Convert.ToString(WebSession.Scalar("SELECT EDISTATUS FROM op_seae_edi WHERE MFNO=@p0", mfno)));

            // a filing without the consignee's city is refused before it is posted
            string refused = edi.Call("AFREFWEBSend", "headData", "[" + row.Replace("\"CONSIGNEECITY\": \"TOKYO\"", "\"CONSIGNEECITY\": \"\"") + "]", "mblno", mblno);
            // Replace matches the reply's ": " spacing. Blanking the consignee's city makes the
            // job refuse the filing with its message.
            Assert.Contains("收货人城市不能为空", refused);
            // Still one file: the refused filing was never posted.
            Assert.Single(Directory.GetFiles(EfDir, "*-" + user.ToUpperInvariant() + ".xml"));
            // The settings are removed afterwards; the test deletes them first too.
            Assert.Contains(Ok, ftp.Call("Delete", "data", "{\"GID\":\"" + gid + "\"}"));
        }
        [Fact]
        public void ImportDocumentsAndFeesAreTakenFromTheTradingSystemsWebService()
        {
            // the trading system's web service (stubs/OutsideWeb's PrineTix.asmx) holds a document and a fee for the company
            var job = new MvcJob("Import/GARTADOR");
            // The service returns rows with these fixed GIDs, so old copies are deleted so that
            // the checks see what this call wrote.
            WebSession.Execute("DELETE FROM Receipt_Doc_public WHERE GID='PT-DOC-0001'");
            WebSession.Execute("DELETE FROM ch_fee_public WHERE GID='PT-FEE-0001'");
            // A unique value in the condition lets this run's requests be picked out of the shared
            // request log.
            string mark = WebSession.Unique("2026-"), condition = "ETD>='" + mark + "'";
            Assert.Contains("\"success\": true", job.Call("SendXML", "condition", condition));

            // The document's type, contract number and link, as the service gave them.
            Assert.Equal("提单|PTC20260001|/doc/PTC20260001/bl.pdf", Convert.ToString(WebSession.Scalar("SELECT RECEIPTTYPE + '|' + BSNO + '|' + URL FROM Receipt_Doc_public WHERE GID='PT-DOC-0001'")));
            // The fee's customer, name and currency, found only if its amount and unit price match
            // too.
            Assert.Equal("青岛贸易有限公司|代理费|RMB", Convert.ToString(WebSession.Scalar("SELECT CUSTOMERNAME + '|' + FEENAME + '|' + CURRENCY FROM ch_fee_public WHERE GID='PT-FEE-0001' AND AMOUNT=1000 AND UNITPRICE=500")));
            // each method was asked with the company's name and the screen's condition
            string[] asked = File.ReadAllLines(OutsideWebLog).Where(l => l.Contains("<condition>ETD&gt;='" + mark + "'</condition>")).ToArray();
            // The log holds the SOAP bodies XML-escaped, so ">" appears as &gt;. Each of the four
            // methods must have been asked with the company's name.
            foreach (string method in new[] { "ReceiveDoc_direct", "ReceiveFee_direct", "ReceiveCargo_direct", "ReceiveImportInfo_direct" })
                Assert.Contains(asked, l => l.Contains("<" + method + " ") && l.Contains("<companyname>演示公司</companyname>"));
        }

        [Fact]
        public void ImportOrdersAndTheirCargoAreTakenFromTheTradingSystemsWebServiceWithTheirTaxes()
        {
            // the trading system's web service (stubs/OutsideWeb's PrineTix.asmx) holds contract PTC20260001 and its cargo for the company
            var job = new MvcJob("Import/GARTADOR");
            // The cargo and the order are deleted, so the first take inserts them anew.
            WebSession.Execute("DELETE FROM import_cargo_public WHERE GID='PT-CARGO-0001'");
            WebSession.Execute("DELETE FROM Import_main_public WHERE ContractNo='PTC20260001'");
            string condition = "ETD>='" + WebSession.Unique("2026-") + "'";
            // The condition is unique so this call's request can be told apart from earlier runs'.
            Assert.Contains("\"success\": true", job.Call("SendXML", "condition", condition));

            // the cargo with its duties and taxes (the second pair is saved from the first, as the code does)
            Assert.Equal("PTC20260001|冷冻牛肉|88200.0000|107016.0000|88300.0000|107100.0000|88300.0000|107100.0000|12", Convert.ToString(WebSession.Scalar(
                "SELECT ContractNo + '|' + Name + '|' + CONVERT(varchar, tax) + '|' + CONVERT(varchar, tax_zz) + '|' + CONVERT(varchar, tax_1) + '|' + CONVERT(varchar, tax_zz_1)"
                + " + '|' + CONVERT(varchar, tax_2) + '|' + CONVERT(varchar, tax_zz_2) + '|' + CONVERT(varchar, tariff) FROM import_cargo_public WHERE GID='PT-CARGO-0001'")));
            // the import order, new here, so not yet marked as received
            Assert.Equal("HT-PT-0001|青岛贸易有限公司|PTBL0001|MAERSK ESSEN|0", Convert.ToString(WebSession.Scalar(
                "SELECT HTH + '|' + buyer + '|' + BillNo + '|' + Vessel + '|' + CONVERT(varchar, CONVERT(int, received)) FROM Import_main_public WHERE ContractNo='PTC20260001'")));

            // taken again: the same rows, changed where the trading system changed them, and the order marked as received
            WebSession.Execute("UPDATE import_cargo_public SET tax_1=0 WHERE GID='PT-CARGO-0001'");
            // The same condition is taken a second time, after tax_1 was set to 0.
            Assert.Contains("\"success\": true", job.Call("SendXML", "condition", condition));
            // tax_1 is back to 88300, so the second take updated the existing row from the
            // service.
            Assert.Equal(88300m, Convert.ToDecimal(WebSession.Scalar("SELECT tax_1 FROM import_cargo_public WHERE GID='PT-CARGO-0001'")));
            // Still one row: the cargo was updated, not inserted again.
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM import_cargo_public WHERE GID='PT-CARGO-0001'")));
            // On the second take the existing order is marked as received.
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT received FROM Import_main_public WHERE ContractNo='PTC20260001'")));
        }
    }
}
