/*
 * Checks the Import/CargoName screen for one fixed client. A first save adds a factory number and
 * a cargo name, and the two list actions find each by its GID. A second save renames the cargo and
 * deletes the factory in one call. Rows are sent with an empty CLIENTGID and must be stored under
 * the client passed as its own field.
 */
using System;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>Import's cargo names and factories of a client.</summary>
    public class ImportTests
    {
        const string Client = "K0000000-0000-0000-0000-000000000001";

        [Fact]
        public void ClientsCargoNamesAndFactoriesAreAddedChangedAndDeleted()
        {
            var job = new MvcJob("Import/CargoName");
            string cargo = Guid.NewGuid().ToString(), factory = Guid.NewGuid().ToString();
            string saved = job.Call("Save", "CLIENTGID", Client,
                "FactoryNobody", "[{\"GID\":\"" + factory + "\",\"CLIENTGID\":\"\",\"FACTORYNO\":\"FAC-01\",\"REMARK\":\"一厂\"}]", "FactoryNoDelbody", "[]",
                "CargoNamebody", "[{\"GID\":\"" + cargo + "\",\"CLIENTGID\":\"\",\"ENNAME\":\"STEEL\",\"CNNAME\":\"钢材\"}]", "CargoNameDelbody", "[]");
            Assert.Contains("\"Success\": true", saved);

            string names = job.Call("GetCargoNameList", "start", "0", "limit", "20", "sort", "", "condition", "GID='" + cargo + "'");
            Assert.Contains("\"CLIENTGID\": \"" + Client + "\"", names);
            Assert.Contains("钢材", names);
            Assert.Contains("FAC-01", job.Call("GetFactoryNoList", "start", "0", "limit", "20", "sort", "", "condition", "GID='" + factory + "'"));

            // The factory appears only in the delete body and the cargo is resent with the same
            // GID, so the cargo row is updated rather than added: one row, now 钢板.
            job.Call("Save", "CLIENTGID", Client,
                "FactoryNobody", "[]", "FactoryNoDelbody", "[{\"GID\":\"" + factory + "\",\"CLIENTGID\":\"" + Client + "\"}]",
                "CargoNamebody", "[{\"GID\":\"" + cargo + "\",\"CLIENTGID\":\"" + Client + "\",\"ENNAME\":\"STEEL\",\"CNNAME\":\"钢板\"}]", "CargoNameDelbody", "[]");
            names = job.Call("GetCargoNameList", "start", "0", "limit", "20", "sort", "", "condition", "GID='" + cargo + "'");
            Assert.Contains("\"totalCount\": 1", names);
            Assert.Contains("钢板", names);
            Assert.Contains("\"totalCount\": 0", job.Call("GetFactoryNoList", "start", "0", "limit", "20", "sort", "", "condition", "GID='" + factory + "'"));
        }
    }
}
