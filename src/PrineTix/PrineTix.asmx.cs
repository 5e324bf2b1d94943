/*
 * A SOAP web service that stores and records shipping manifests keyed by Mblno.
 * UpdateCustomMainfast saves the submitted XML under d:\Manifest\Sendmain and deserializes it into
 * Manifest. It can also save a second "after" document under Sendafter, then passes the manifest,
 * sender details and a flag saying whether that second file was written to PrineTixDAL.AddBill.
 * PathInFolder builds both file paths. LoadCustomMainfastStatus hands Mblno to the DAL status
 * lookup.
 */
using System.Web.Services;
using System;
using System.Xml;
using System.ComponentModel;
using System.IO;
using System.Data.OleDb;
using CalbeRo.PrineTix.XmlManifest;
using CalbeRo.PrineTix.DAL.PrineTix;
namespace PrineTix
{
    [WebService(Namespace = "PrineTix")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    public class PrineTix : System.Web.Services.WebService
    {

        [WebMethod]
        public string HelloWorld()
        {
            return "Hello World";
        }

        [WebMethod]
        public string UpdateCustomMainfast(string Xdoc, string XdocAfter, string Corpid
,string SenderOp, string SenderHandphone, string SenderEmail, string SenderFax, string Mblno)
        {


            try
            {
                bool iflag = false;
                string SrlNos = Mblno;
                string SrlNos2 = SrlNos + "_";



                // Mblno becomes the file name, so a value that leaves the folder makes
                // PathInFolder throw; the catch below returns that error as text.
                string strfilename = PathInFolder("d:\\Manifest\\Sendmain\\", SrlNos + ".xml");

                string strfilenameafter = PathInFolder("d:\\Manifest\\Sendafter\\", SrlNos2 + ".xml");

                XmlDocument doc = new XmlDocument();
                // With no resolver, external DTDs and entities are not fetched while loading.
                doc.XmlResolver = null;

                doc.LoadXml(Xdoc);
                // The raw file is written before deserialization, so it stays on disk even if
                // Deserialize or AddBill fails later.
                doc.Save(strfilename);


                StringReader strReader = new StringReader(Xdoc);
                //创建序列化的实例
                System.Xml.Serialization.XmlSerializer xmlSerializer =
                    new System.Xml.Serialization.XmlSerializer(typeof(Manifest));

                Manifest objXmlManifesh = (Manifest)xmlSerializer.Deserialize(strReader);


                // "1" asks for the after document to be built from Xdoc: FunctionCode 9 becomes 0
                // and MessageID M1 becomes AM1; only exact tag text is replaced.
                if (XdocAfter == "1")
                {
                    XdocAfter = Xdoc.Replace("<FunctionCode>9</FunctionCode>", "<FunctionCode>0</FunctionCode>");
                    XdocAfter = XdocAfter.Replace("<MessageID>" + objXmlManifesh.Head.MessageID + "</MessageID>", "<MessageID>A" + objXmlManifesh.Head.MessageID + "</MessageID>");
                  
                }

                // An empty string means no after file, and iflag stays false; a null value also
                // enters this branch.
                if (XdocAfter != "")
                {

                    doc.LoadXml(XdocAfter);
                    doc.Save(strfilenameafter);
                    iflag = true;


                }
                 

                PrineTixDAL.AddBill(objXmlManifesh, SenderOp, Corpid
                            , SenderHandphone, SenderEmail, SenderFax, SrlNos, iflag);

              
             

                return "成功";
            }
            catch (Exception ex)
            {
                // Any failure returns the full exception text as a normal result, and files
                // already saved are not removed.
                return ex.ToString();
            }
            finally
            {

            }


        }


        /// <summary>
        /// The trailing separator makes the prefix check reject sibling folders such as Sendmain2.
        /// GetFullPath resolves ".." before the check, so "..\x" ends up outside the folder and
        /// throws.
        /// </summary>
        private static string PathInFolder(string folder, string fileName)
        {
            string root = Path.GetFullPath(folder.Replace('\\', Path.DirectorySeparatorChar));
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
                root += Path.DirectorySeparatorChar;
            Directory.CreateDirectory(root);
            string full = Path.GetFullPath(Path.Combine(root, fileName));
            if (!full.StartsWith(root, StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("Invalid Mblno", "Mblno");
            return full;
        }

        [WebMethod]
        public string LoadCustomMainfastStatus(string Mblno)
        {
            // An empty Mblno returns an empty string without calling the DAL.
            if (Mblno == "")
                return "";

            else
                return PrineTixDAL.LoadBillStatus(Mblno);
             
        }
    }
}
