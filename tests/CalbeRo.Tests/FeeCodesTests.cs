using System;
using Xunit;

namespace CalbeRo.Tests
{
    public class FeeCodesTests
    {
        [Fact]
        public void ExchangeRatesListForTheCompanyAndDelete()
        {
            var web = WebSession.Admin();
            Assert.Contains("mygrid_container_ratelist", web.Get("FeeCodes/ExchangeRateList.aspx"));
            string currency = Guid.NewGuid().ToString(), rate = Guid.NewGuid().ToString(), other = Guid.NewGuid().ToString();
            WebSession.Execute("INSERT INTO code_currency (GID, CODENAME, NAME, DESCRIPTION, DEFAULTRATE) VALUES (@p0, 'EUR', N'欧元', 'Euro', 7.8)", currency);
            WebSession.Execute("INSERT INTO currency_exchange (GID, CURRENCYID, VALUE, TYPE, STARTTIME, ENDTIME, COMPANYID, CREATEUSER, CREATETIME, ISDELETE) VALUES (@p0, @p1, '7.85', '1', '2026-01-01', '2026-12-31', @p2, @p3, GETDATE(), 0)",
                rate, currency, "C0000000-0000-0000-0000-000000000001", "U0000000-0000-0000-0000-000000000001");
            WebSession.Execute("INSERT INTO currency_exchange (GID, CURRENCYID, VALUE, TYPE, COMPANYID, CREATETIME, ISDELETE) VALUES (@p0, @p1, '7.9', '1', 'another company', GETDATE(), 0)", other, currency);

            string list = web.Data("FeeCodes/ExchangeRateListGridSource.aspx?handle=ratelist");
            Assert.Contains("{id:\"" + rate + "\",data:[\"0\",\"EUR\",\"Euro\",\"7.8500\",\"1\",\"2026-01-01 \",\"2026-12-31 \",\"演示公司\",\"管理员\"", list);
            Assert.DoesNotContain(other, list);

            Assert.Equal("1", web.Data("FeeCodes/ExchangeRateListGridSource.aspx?handle=deleterate&exchangeid=" + rate));
            Assert.DoesNotContain(rate, web.Data("FeeCodes/ExchangeRateListGridSource.aspx?handle=ratelist"));
            Assert.Equal("-2", web.Data("FeeCodes/ExchangeRateListGridSource.aspx?handle=deleterate&exchangeid=" + Guid.NewGuid()));
        }
    }
}
