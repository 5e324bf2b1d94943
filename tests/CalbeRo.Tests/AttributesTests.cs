using System;
using Xunit;

namespace CalbeRo.Tests
{
    public class AttributesTests
    {
        private const string Company = "C0000000-0000-0000-0000-000000000001";

        private static string AddAttribute(string name)
        {
            string gid = Guid.NewGuid().ToString();
            WebSession.Execute("INSERT INTO attribute (GID, NAME, DESCRIPTION, DEFAULTVALUE, TYPEID, STATE, SORT) VALUES (@p0, @p1, N'测试属性', '0', '', 0, 1)", gid, name);
            return gid;
        }

        [Fact]
        public void AttributeScreenListsAndDeletesAnAttribute()
        {
            var web = WebSession.Admin();
            Assert.Contains("mygrid_container_attributelist", web.Get("Attributes/AttributeList.aspx"));
            string name = "attr" + Environment.TickCount;
            string gid = AddAttribute(name);

            Assert.Contains("{id:\"" + gid + "\",data:[\"0\",\"" + name + "\",\"测试属性\"", web.Data("Attributes/AttributeGridSource.aspx?handle=attrlist"));
            Assert.Equal("1", web.Data("Attributes/AttributeGridSource.aspx?handle=deleteattr&attrid=" + gid));
            Assert.DoesNotContain(gid, web.Data("Attributes/AttributeGridSource.aspx?handle=attrlist"));
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM attribute WHERE GID = @p0 AND ISDELETE = 1", gid)));
            Assert.Equal("2", web.Data("Attributes/AttributeGridSource.aspx?handle=deleteattr&attrid=" + Guid.NewGuid()));
        }

        [Fact]
        public void CompanyAttributeScreenListsTheCompanysValuesAndDeletesOne()
        {
            var web = WebSession.Admin();
            Assert.Contains("mygrid_container_attrlist", web.Get("Attributes/AttributeCompanyList.aspx"));
            string name = "cattr" + Environment.TickCount;
            string attr = AddAttribute(name), gid = Guid.NewGuid().ToString();
            WebSession.Execute("INSERT INTO company_attribute (GID, COMPANYID, ATTRIBUTEID, VALUE) VALUES (@p0, @p1, @p2, 'yes')", gid, Company, attr);

            string list = "Attributes/AttributeGridSource.aspx?handle=compattrlist&checkcompid=" + Company;
            Assert.Contains("{id:\"" + gid + "\",data:[\"0\",\"" + name + "\",\"测试属性\",\"yes\"", web.Data(list));
            Assert.DoesNotContain(gid, web.Data("Attributes/AttributeGridSource.aspx?handle=compattrlist&checkcompid=other"));

            Assert.Equal("1", web.Data("Attributes/AttributeGridSource.aspx?handle=deletecompattr&compattrid=" + gid));
            Assert.DoesNotContain(gid, web.Data(list));
        }
    }
}
