using System;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>The LTL lines' pick-up points (TruckMng/ValreRel_LK_Line): one saved again is changed.</summary>
    public class PickUpPointTests
    {
        [Fact]
        public void ASavedPickUpPointIsChangedWhenSavedAgain()
        {
            var job = new MvcJob("TruckMng/ValreRel_LK_Line");
            string gid = Guid.NewGuid().ToString(), name = WebSession.Unique("PT");
            Assert.Contains("\"Success\": true", job.Call("SavePoint", "Body", "[{\"GID\":\"" + gid + "\",\"NAME\":\"" + name + "\"}]", "DelBody", "[]"));
            string listed = job.Call("GetPointList", "start", "0", "limit", "10", "sort", "", "condition", "P.GID='" + gid + "'");
            Assert.Contains("\"INSERTED\": \"1\"", listed);
            // the listed row, saved again as the list sends it, is updated (not inserted twice)
            Assert.Contains("\"Success\": true", job.Call("SavePoint", "Body", "[{\"GID\":\"" + gid + "\",\"NAME\":\"" + name + "X\",\"INSERTED\":\"1\"}]", "DelBody", "[]"));
            Assert.Contains(name + "X", job.Call("GetPointList", "start", "0", "limit", "10", "sort", "", "condition", "P.GID='" + gid + "'"));
        }
    }
}
