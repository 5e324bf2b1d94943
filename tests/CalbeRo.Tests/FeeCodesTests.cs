/*
 * Exercises the currency and exchange rate screens: rows are seeded into code_currency and
 * currency_exchange, then the rate grid source, the rate edit form and the currency combo adapters
 * are read back as text and matched against exact fragments. Grid rows come back as
 * {id:"...",data:[...]} literals and the adapters as XML <complete> option lists. The tests check
 * filtering by the session's company, paging, deletion answers, adding and editing a rate through
 * the form, and the options each adapter offers.
 */
using System;
using System.Collections.Generic;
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
            // The currency's default rate is 7.8, while the rate row's own value is 7.85; the list
            // below shows 7.8500, so it reads the rate row's value to four places and not the
            // default.
            WebSession.Execute("INSERT INTO code_currency (GID, CODENAME, NAME, DESCRIPTION, DEFAULTRATE) VALUES (@p0, 'EUR', N'欧元', 'Euro', 7.8)", currency);
            // This rate belongs to the seeded company and creator GIDs, which the list shows by
            // name as 演示公司 and 管理员.
            WebSession.Execute("INSERT INTO currency_exchange (GID, CURRENCYID, VALUE, TYPE, STARTTIME, ENDTIME, COMPANYID, CREATEUSER, CREATETIME, ISDELETE) VALUES (@p0, @p1, '7.85', '1', '2026-01-01', '2026-12-31', @p2, @p3, GETDATE(), 0)",
                rate, currency, "C0000000-0000-0000-0000-000000000001", "U0000000-0000-0000-0000-000000000001");
            // The same currency under another COMPANYID must stay out of the list, proving the
            // list is filtered to the session's company.
            WebSession.Execute("INSERT INTO currency_exchange (GID, CURRENCYID, VALUE, TYPE, COMPANYID, CREATETIME, ISDELETE) VALUES (@p0, @p1, '7.9', '1', 'another company', GETDATE(), 0)", other, currency);

            string list = web.Data("FeeCodes/ExchangeRateListGridSource.aspx?handle=ratelist");
            // Expected row: a "0" check cell, code, description, value to four places, type, start
            // and end dates each followed by a space, company name and creator name.
            Assert.Contains("{id:\"" + rate + "\",data:[\"0\",\"EUR\",\"Euro\",\"7.8500\",\"1\",\"2026-01-01 \",\"2026-12-31 \",\"演示公司\",\"管理员\"", list);
            Assert.DoesNotContain(other, list);
            // the page count counts the company's rates, as the list holds them
            Assert.Equal(Convert.ToString(WebSession.Scalar("SELECT COUNT(*) FROM currency_exchange WHERE ISNULL(ISDELETE,0) <> 1 AND COMPANYID = @p0", "C0000000-0000-0000-0000-000000000001")),
                web.Data("FeeCodes/ExchangeRateListGridSource.aspx?handle=ratelistpage"));

            // deleterate answers "1" for an existing rate, after which the rate leaves the list,
            // and "-2" for a GID that matches no rate.
            Assert.Equal("1", web.Data("FeeCodes/ExchangeRateListGridSource.aspx?handle=deleterate&exchangeid=" + rate));
            Assert.DoesNotContain(rate, web.Data("FeeCodes/ExchangeRateListGridSource.aspx?handle=ratelist"));
            Assert.Equal("-2", web.Data("FeeCodes/ExchangeRateListGridSource.aspx?handle=deleterate&exchangeid=" + Guid.NewGuid()));
        }

        [Fact]
        public void ExchangeRateFormAddsARateAndSavesItsEdit()
        {
            var web = WebSession.Admin();
            string currency = Guid.NewGuid().ToString(), code = WebSession.Unique("Y", 6);
            WebSession.Execute("INSERT INTO code_currency (GID, CODENAME, NAME, DESCRIPTION, DEFAULTRATE) VALUES (@p0, @p1, N'日元', 'Yen', 0.05)", currency, code);
            const string page = "ParameterSet/ExchangeRateEdit.aspx";
            string form = web.Get(page);
            // The currency select offers the new currency by GID with its code as the visible
            // text.
            Assert.Contains("<option value=\"" + currency + "\">" + code + "</option>", form);

            // Field names are the form's input names; h_checkcompid gives the company, and posting
            // through btn_enter is what saves.
            var fields = new Dictionary<string, string> { { "sel_currency", currency }, { "txt_rateval", "0.0512" }, { "sel_type", "common" },
                { "txt_begintime", "2026-01-01" }, { "txt_endtime", "2026-06-30" }, { "h_checkcompid", "C0000000-0000-0000-0000-000000000001" } };
            Assert.Contains("保存成功", web.PostBack(page, form, "btn_enter", fields));
            // The new currency has exactly one rate, so it finds the row the form just saved.
            string rate = Convert.ToString(WebSession.Scalar("SELECT GID FROM currency_exchange WHERE CURRENCYID = @p0", currency));
            // The list shows the type as given ("common") and the value as entered, 0.0512, with
            // no padding added.
            Assert.Contains("{id:\"" + rate + "\",data:[\"0\",\"" + code + "\",\"Yen\",\"0.0512\",\"common\",\"2026-01-01 \",\"2026-06-30 \",\"演示公司\",\"管理员\"",
                web.Data("FeeCodes/ExchangeRateListGridSource.aspx?handle=ratelist"));

            // Opening the form with id loads the saved rate, and posting the same fields with a
            // new value must update that row instead of adding one.
            string edit = page + "?id=" + rate;
            form = web.Get(edit);
            Assert.Contains("value=\"0.0512\"", form);
            fields["txt_rateval"] = "0.0498";
            Assert.Contains("保存成功", web.PostBack(edit, form, "btn_enter", fields));
            // The stored value changes from 0.0512 to 0.0498.
            Assert.Equal(0.0498m, Convert.ToDecimal(WebSession.Scalar("SELECT VALUE FROM currency_exchange WHERE GID = @p0", rate)));
        }

        [Fact]
        public void CurrencyAdaptersOfferTheCurrenciesAndTheirRates()
        {
            var web = WebSession.Admin();
            string gid = Guid.NewGuid().ToString(), code = WebSession.Unique("X", 6);
            WebSession.Execute("INSERT INTO code_currency (GID, CODENAME, NAME, DESCRIPTION, DEFAULTRATE) VALUES (@p0, @p1, N'测试币', 'Test money', 1.25)", gid, code);

            // The code is made by Unique with the prefix X, which the mask=X query is expected to
            // match; pos=0 asks for the first page of options.
            string options = web.Data("FeeCodes/CurrencyAdapter.aspx?mask=X&pos=0");
            Assert.StartsWith("<?xml version=\"1.0\"?><complete>", options);
            Assert.Contains("<option value=\"" + gid + "\">" + code + "</option>", options);
            // The answer is one whole XML document that ends with an empty option after the
            // currencies.
            Assert.EndsWith("<option value=\"\"></option></complete>", options);
            // handle=drate answers one entry per currency with its default rate to four places, so
            // 1.25 reads "1.2500".
            Assert.Contains("{id:\"" + gid + "\",\"code\":\"" + code + "\",\"name\":\"测试币\",\"desc\":\"Test money\",\"drate\":\"1.2500\"}", web.Data("FeeCodes/CurrencyAdapter.aspx?handle=drate"));
            // a second combo on the page (pos > 0) adds to its options; the code is both value and text
            Assert.Contains("<complete add=\"true\"><option value=\"", web.Data("FeeCodes/CURRENCYIDAdapter.aspx?mask=X&pos=1"));
            // CURRENCYIDAdapter offers the code as both value and text, unlike CurrencyAdapter,
            // which uses the GID as value.
            Assert.Contains("<option value=\"" + code + "\">" + code + "</option>", web.Data("FeeCodes/CURRENCYIDAdapter.aspx?mask=X&pos=1"));
        }

        [Fact]
        public void CountryAndLaneAdaptersOfferPortCountriesAndLanes()
        {
            var web = WebSession.Admin();
            string country = WebSession.Unique("Q", 5), lane = Guid.NewGuid().ToString(), laneName = WebSession.Unique("航线");
            // Port row whose COUNTRYID is the unique code; type=countryid offers country ids from
            // ports with the id as both value and text.
            WebSession.Execute("INSERT INTO code_disport (PORTID, PORT, CNAME, COUNTRY, COUNTRYID) VALUES (@p0, 'PORTX', N'某港', 'SOMELAND', @p1)", Guid.NewGuid().ToString(), country);
            // The lane is offered under type=lanegid by its GID with its name as text, queried
            // with the same mask as the countries.
            WebSession.Execute("INSERT INTO code_lanes (GID, LANE) VALUES (@p0, @p1)", lane, laneName);

            Assert.Contains("<option value=\"" + country + "\">" + country + "</option>", web.Data("FeeCodes/COUNTRYIDAdapter.aspx?mask=Q&pos=0&type=countryid"));
            Assert.Contains("<option value=\"" + lane + "\">" + laneName + "</option>", web.Data("FeeCodes/COUNTRYIDAdapter.aspx?mask=Q&pos=0&type=lanegid"));
        }
    }
}
