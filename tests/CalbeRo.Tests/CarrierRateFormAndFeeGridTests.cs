/*
 * Tests the carrier rate edit form and the sea export fee grid through an admin WebSession.
 * AddRate seeds an unlocked FCL rate straight into crm_price_carrier, and Locked reads its
 * LOCKFLAG back, so each test can post the form and then check the stored result. The fee grid
 * tests seed ch_fee, or nothing at all, and read FeeGridSource's XML and status codes for a unique
 * bsno.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>The carrier rate form (PriceCarrier/CrmPriceCarrierInfo) with its lock, and a sea export bill's fee grid (Shipping/FeeGridSource).</summary>
    public class CarrierRateFormAndFeeGridTests
    {
        /// <summary>
        /// The rate's id is appended; isenabled=1 opens the form in edit mode.
        /// </summary>
        private const string RateInfo = "PriceCarrier/CrmPriceCarrierInfo.aspx?handle=edit&isenabled=1&id=";
        private const string FeeGrid = "Shipping/FeeGridSource.ashx?showcount=0&bsno=";

        /// <summary>
        /// The seeded rate has 20GP0 1200, 40GP0 2300 and LOCKFLAG 0, the values the tests compare
        /// against.
        /// </summary>
        private static string AddRate(string carrier)
        {
            string gid = Guid.NewGuid().ToString();
            WebSession.Execute("INSERT INTO crm_price_carrier (GID, TYPE, CARRIER, PODLOAD, PORTDISCHARGE, DESTINATION, LANE, [20GP0], [40GP0], LOCKFLAG, ISISSUE, CORPID, COMMODITY) "
                + "VALUES (@p0, 'FCL', @p1, 'QINGDAO', 'HAMBURG', 'HAMBURG', N'欧洲线', 1200, 2300, 0, 0, 'C0000000-0000-0000-0000-000000000001', N'普货')", gid, carrier);
            return gid;
        }

        private static bool Locked(string gid)
        {
            return Convert.ToBoolean(WebSession.Scalar("SELECT LOCKFLAG FROM crm_price_carrier WHERE GID = @p0", gid));
        }

        [Fact]
        public void CarrierRateEditShowsTheRateAndLocksIt()
        {
            var web = WebSession.Admin();
            string carrier = WebSession.Unique("J5"), gid = AddRate(carrier);

            string page = web.Get(RateInfo + gid);
            Assert.Contains("id=\"hd_comboCARRIER\" type=\"hidden\" value=\"" + carrier + "\"", page);
            Assert.Contains("value=\"2300.0000\" name=\"tb40GP0\"", page);
            Assert.Contains("name=\"btSubmit\" value=\"锁定\"", page);

            // Posting the lock button flips its text to the unlock one and sets LOCKFLAG.
            string locked = web.PostBack(RateInfo + gid, page, "", new Dictionary<string, string> { { "btSubmit", "锁定" } });
            Assert.Contains("name=\"btSubmit\" value=\"解锁\"", locked);
            Assert.True(Locked(gid));
        }

        [Fact]
        public void ALockedCarrierRateCannotBeDeletedUntilUnlocked()
        {
            var web = WebSession.Admin();
            string gid = AddRate(WebSession.Unique("J5"));
            WebSession.Execute("UPDATE crm_price_carrier SET LOCKFLAG = 1 WHERE GID = @p0", gid);
            var delete = new Dictionary<string, string> { { "ibDel.x", "1" }, { "ibDel.y", "1" } };

            string page = web.Get(RateInfo + gid);
            // While the rate is locked the delete image renders disabled, and posting its click
            // anyway still leaves the row.
            Assert.Contains("name=\"ibDel\" disabled=\"disabled\"", page);
            web.PostBack(RateInfo + gid, page, "", delete);
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM crm_price_carrier WHERE GID = @p0", gid)));

            // Unlocking is posted from the same earlier page, and the delete then goes through the
            // page that unlock returns.
            string unlocked = web.PostBack(RateInfo + gid, page, "", new Dictionary<string, string> { { "btSubmit", "解锁" } });
            Assert.False(Locked(gid));
            Assert.DoesNotContain("name=\"ibDel\" disabled", unlocked);
            web.PostBack(RateInfo + gid, unlocked, "", delete);
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM crm_price_carrier WHERE GID = @p0", gid)));
        }

        [Fact]
        public void ARateFormSavesItsOwnRateAfterAnotherRateIsOpened()
        {
            var web = WebSession.Admin();
            string first = AddRate(WebSession.Unique("J5")), second = AddRate(WebSession.Unique("J5"));
            Func<string, decimal> price = gid => Convert.ToDecimal(WebSession.Scalar("SELECT [20GP0] FROM crm_price_carrier WHERE GID = @p0", gid));

            // The first form is opened, then the second in the same session, before the first page
            // is posted. Both saves must land on the first rate (1200 to 1250 to 1260) and leave
            // the second at 1200.
            string page = web.Get(RateInfo + first);
            web.Get(RateInfo + second);
            string saved = web.PostBack(RateInfo + first, page, "", new Dictionary<string, string> { { "hdEnter", "1" }, { "tb20GP0", "1250" } });
            // Posts back the page returned by the first save.
            web.PostBack(RateInfo + first, saved, "", new Dictionary<string, string> { { "hdEnter", "1" }, { "tb20GP0", "1260" } });
            Assert.Equal(1260m, price(first));
            Assert.Equal(1200m, price(second));
        }

        [Fact]
        public void SeaExportFeeGridListsTheReceivableFeesOfABusiness()
        {
            var web = WebSession.Admin();
            Assert.Contains("Shipping/SeaExportInfo.aspx", web.Get("Default.aspx"));
            Assert.Contains("ibDel", web.Get("Shipping/SeaExportInfo.aspx?handle=add"));
            string bsno = WebSession.Unique("J5"), fee = Guid.NewGuid().ToString();
            WebSession.Execute("INSERT INTO ch_fee (GID, BSNO, FEETYPE, FEENAME, CUSTOMERNAME, UNIT, UNITPRICE, QUANTITY, AMOUNT, CURRENCY, EXCHANGERATE, FEEFRT, FEESTATUS, REMARK, ISADVANCEDPAY, SETTLEMENT, INVOICE, LINENUM) "
                + "VALUES (@p0, @p1, 1, N'海运费', N'青岛客户', N'票', 300, 1, 300, 'RMB', 1, 'PP', 0, N'首程', 0, 0, 0, 1)", fee, bsno);

            string rows = web.Data(FeeGrid + bsno + "&type=1&read=view");
            // The fee with FEESTATUS 0 shows its status text in the second cell, and unit price,
            // quantity and amount are shown with four decimals.
            Assert.StartsWith("<?xml version=\"1.0\" encoding=\"UTF-8\"?><rows><row id=\"" + fee + "\"><cell>0</cell><cell>审核通过</cell><cell xmlcontent=\"1\">海运费", rows);
            Assert.Contains("<cell>300.0000</cell><cell>1.0000</cell><cell></cell><cell>300.0000</cell><cell xmlcontent=\"1\">RMB", rows);
            Assert.Contains("<cell>首程</cell>", rows);
            // read=exist answers 1 when the business has fees of the asked type.
            Assert.Equal("1", web.Data(FeeGrid + bsno + "&type=1&read=exist"));
        }

        [Fact]
        public void AFeeGridWithoutPayablesAnswersMinusThreeAndOffersAnEmptyRowToAdd()
        {
            var web = WebSession.Admin();
            string bsno = WebSession.Unique("J5");
            // With no payable fees, the exist read answers -3, the add read still gives an empty
            // row in entry status, and a view without a type answers -2.
            Assert.Equal("-3", web.Data(FeeGrid + bsno + "&type=2&read=exist"));
            Assert.Contains("<cell>录入状态</cell>", web.Data(FeeGrid + bsno + "&type=2&read=add"));
            Assert.Equal("-2", web.Data(FeeGrid + bsno + "&read=view"));
        }
    }
}
