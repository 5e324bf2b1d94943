/*
 * Drives the warehouse fee screen and its grid source as the admin user. A month's fee row is
 * posted through the screen's postback, then listed, locked and unlocked. The test checks that
 * locking writes a matching charge into ch_fee and unlocking deletes it again, unless that charge
 * has meanwhile been billed. The grid source is called with a read parameter choosing the action
 * and gids naming the fee rows.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace CalbeRo.Tests
{
    public class PRITEVIKTests
    {
        private const string Grid = "PRITEVIK/PriteVikFeeGridSource.aspx";
        /// <summary>
        /// The whole refusal text the grid source returns, compared exactly, so any change to the
        /// message fails the second test.
        /// </summary>
        private const string Refused = "有“未申请开票、未开发票或未对帐”的入账数据，不允许取消入账，请重新操作！";

        [Fact]
        public void WarehouseFeeScreenSavesListsLocksAndUnlocksAMonthsFee()
        {
            var web = WebSession.Admin();
            Assert.Contains("PRITEVIK/PriteVikFee.aspx", web.Get("Default.aspx"));
            string gid = Guid.NewGuid().ToString(), client = WebSession.Unique("仓储客户");
            string page = web.Get("PRITEVIK/PriteVikFee.aspx");
            // The screen takes its rows as JSON with $type names, posted in the recvContainer
            // field; the first field is the row's GID, and the fifth to seventh come back below as
            // 2.5000, 100.0000 and 250.0000, where 2.5 × 100 = 250.
            string json = "{\"$type\":\"CalbeRo.Models.JsonPriteVikFeeGroupEntity, CalbeRo\",\"JsonPriteVikFeeEntities\":[{\"$type\":\"CalbeRo.Models.JsonPriteVikFeeEntity, CalbeRo\","
                + "\"PriteVikFee1\":\"" + gid + "\",\"PriteVikFee2\":\"" + client + "\",\"PriteVikFee3\":\"一号仓\",\"PriteVikFee4\":\"A区\",\"PriteVikFee5\":\"2.5\",\"PriteVikFee6\":\"100\","
                + "\"PriteVikFee7\":\"250\",\"PriteVikFee8\":\"面积\",\"PriteVikFee9\":\"月租\"}]}";
            // The year and month come from the dropdowns and decide which month the row belongs
            // to, which is why listing month 04 must not show it.
            web.PostBack("PRITEVIK/PriteVikFee.aspx", page, "", new Dictionary<string, string> { { "recvContainer", json }, { "ddlFEEYEAR", "2024" }, { "ddlFEEMONTH", "03" } });

            string list = web.Data(Grid + "?read=list&showcount=30&year=2024&month=03");
            // the client cell offers the warehouse clients after the row's own
            Assert.Matches("<row id=\"" + gid + "\"><cell>0</cell><cell[^>]*>" + client + "(<option[^<]*</option>)*</cell><cell>一号仓</cell>", list);
            Assert.Contains("<cell>2.5000</cell><cell>100.0000</cell><cell>250.0000</cell>", list);
            Assert.DoesNotContain(gid, web.Data(Grid + "?read=list&showcount=30&year=2024&month=04"));

            // Locking answers with an empty string on success, and getislock then reports 1.
            Assert.Equal("", web.Data(Grid + "?read=islock&gids=" + gid));
            Assert.Equal("1", web.Data(Grid + "?read=getislock&gids=" + gid));
            // Locking writes the fee's 250 as a charge of FEETYPE 1, tied to the fee through
            // WMSOUTBSNO and to its client by name.
            Assert.Equal(250m, Convert.ToDecimal(WebSession.Scalar("SELECT AMOUNT FROM ch_fee WHERE WMSOUTBSNO = @p0 AND CUSTOMERNAME = @p1 AND FEETYPE = 1", gid, client)));

            Assert.Equal("", web.Data(Grid + "?read=notlock&gids=" + gid));
            Assert.Equal("0", web.Data(Grid + "?read=getislock&gids=" + gid));
            // Unlocking leaves no charge at all for the fee row.
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM ch_fee WHERE WMSOUTBSNO = @p0", gid)));
        }

        [Fact]
        public void ALockedFeeWhoseChargeIsBilledIsNotUnlocked()
        {
            var web = WebSession.Admin();
            string gid = Guid.NewGuid().ToString();
            WebSession.Execute("INSERT INTO wms_fee (GID, FEEYEAR, FEEMONTH, CLIENTNAME, STORAGENAME, AREANAME, UNITPRICE, ACREAGE, ARFEE, UNIT, ISLOCK) VALUES (@p0, 2024, 5, N'青岛客户', N'一号仓', N'A区', 2, 50, 100, N'面积', 0)", gid);
            // The fee is seeded unlocked, and locking it through the grid source creates its
            // charge, whose status is then set to 2.
            web.Data(Grid + "?read=islock&gids=" + gid);
            WebSession.Execute("UPDATE ch_fee SET FEESTATUS = 2 WHERE WMSOUTBSNO = @p0", gid);

            // Once the charge's FEESTATUS is 2, unlocking is refused with the exact text and the
            // fee stays locked.
            Assert.Equal(Refused, web.Data(Grid + "?read=notlock&gids=" + gid));
            Assert.Equal("1", web.Data(Grid + "?read=getislock&gids=" + gid));
        }
    }
}
