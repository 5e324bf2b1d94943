/*
 * Checks that one month's handling fees can be copied into another month. A September 2024 fee is
 * saved by posting the fee screen with its JSON container and the year and month dropdowns. The
 * grid source's setcopy request then copies September into October. A unique client name lets the
 * October copy be found on its own.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>The handling fees (PRITEVIK/PriteVikFee): a month's fees copied to another.</summary>
    public class HandlingFeeCopyTests
    {
        [Fact]
        public void HandlingFeesOfAMonthAreCopiedToAnother()
        {
            // a fee of September 2024 saved on the handling fee screen
            var web = WebSession.Admin();
            string gid = Guid.NewGuid().ToString(), client = WebSession.Unique("复制客户");
            string json = "{\"$type\":\"CalbeRo.Models.JsonPriteVikFeeGroupEntity, CalbeRo\",\"JsonPriteVikFeeEntities\":[{\"$type\":\"CalbeRo.Models.JsonPriteVikFeeEntity, CalbeRo\","
                + "\"PriteVikFee1\":\"" + gid + "\",\"PriteVikFee2\":\"" + client + "\",\"PriteVikFee3\":\"一号仓\",\"PriteVikFee4\":\"A区\",\"PriteVikFee5\":\"2.5\",\"PriteVikFee6\":\"100\","
                + "\"PriteVikFee7\":\"250\",\"PriteVikFee8\":\"面积\",\"PriteVikFee9\":\"月租\"}]}";
            web.PostBack("PRITEVIK/PriteVikFee.aspx", web.Get("PRITEVIK/PriteVikFee.aspx"), "", new Dictionary<string, string> { { "recvContainer", json }, { "ddlFEEYEAR", "2024" }, { "ddlFEEMONTH", "09" } });

            // the copy enters it again for October, unlocked
            Assert.Equal("True", web.Data("PRITEVIK/PriteVikFeeGridSource.aspx?read=setcopy&year1=2024&month1=09&year2=2024&month2=10"));
            // Two things must hold for October: the copy must come in unlocked (ISLOCK 0), and it
            // must keep the ARFEE of 250 that was saved.
            Assert.Equal(250m, Convert.ToDecimal(WebSession.Scalar("SELECT ARFEE FROM wms_fee WHERE CLIENTNAME = @p0 AND FEEYEAR = 2024 AND FEEMONTH = 10 AND ISLOCK = 0", client)));
        }
    }
}
