using System;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>A cargo code entered on 客户品名 is what MsOpAirn_Freight's upload finds.</summary>
    public class CargoCodeRateUploadTests
    {
        // CargoName's Save, with a new row as the Edit's 添加行 now posts it (CODENAME typed, no CLIENTGID), stores the code
        // under the client; a rate sheet uploaded with the client's CODENAME as AIRLINES is then stored on the plan.
        [Fact]
        public void ACargoCodeSavedOnTheClientsNamesLetsItsRateUpload()
        {
            string client = Guid.NewGuid().ToString(), airline = WebSession.Unique("AL"), code = WebSession.Unique("CG"), cargo = Guid.NewGuid().ToString(), plan = Guid.NewGuid().ToString();
            string pol = WebSession.Unique("P", 5), pod = WebSession.Unique("Q", 5);
            WebSession.Execute("INSERT INTO info_client (GId, CODENAME, SHORTNAME) VALUES (@p0, @p1, @p1)", client, airline);
            WebSession.Execute("INSERT INTO code_air_port (GID, PORTID, PORTENAME) VALUES (@p0, @p1, 'QINGDAO'), (@p2, @p3, 'FRANKFURT')", Guid.NewGuid().ToString(), pol, Guid.NewGuid().ToString(), pod);
            var job = new MvcJob("Import/CargoName");
            Assert.Contains("\"Success\": true", job.Call("Save", "CLIENTGID", client, "FactoryNobody", "[]", "FactoryNoDelbody", "[]",
                "CargoNamebody", "[{\"ENNAME\":\"PHONE\",\"CNNAME\":\"手机\",\"CODENAME\":\"" + code + "\",\"GID\":\"" + cargo + "\"}]", "CargoNameDelbody", "[]"));

            IWorkbook book = new HSSFWorkbook();
            ISheet sheet = book.CreateSheet("运价表");
            sheet.CreateRow(0).CreateCell(0).SetCellValue("运价表");   // the upload reads A2:AA, A2 its header
            sheet.CreateRow(1).CreateCell(0).SetCellValue("序号");
            for (int r = 2; r < 4; r++)
            {
                IRow row = sheet.CreateRow(r);
                object[] cells = { r - 1, pol, pod, null, null, "CA93" + r, code, null, null, "备注2", "备注3", 300, 50, 45, 40, 35, 30, 28, 26, 24, null, null, null, 45 };
                for (int c = 0; c < cells.Length; c++)
                    if (cells[c] is int) row.CreateCell(c).SetCellValue((int)cells[c]); else if (cells[c] != null) row.CreateCell(c).SetCellValue("" + cells[c]);
            }
            var ms = new MemoryStream();
            book.Write(ms);
            string answer = job.Web.Upload("MvcShipping/MsOpAirn_Freight/File", null, "file", "rates.xls", ms.ToArray(), "GID", plan, "AIRLINES", airline);
            Assert.Contains("新增2个", answer);
            Assert.DoesNotContain("不存在", answer);
            Assert.Equal(2, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM OpAirn_Freight_Detail WHERE PLAN_GID = @p0 AND CARGOGID = @p1", plan, cargo)));
        }
    }
}
