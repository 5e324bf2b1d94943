/*
 * Tests the attribute screens: the attribute list with its delete handle and pager, the add and
 * edit form with its validation, and the per-company attribute values. Attributes are mostly
 * planted straight into the database by AddAttribute, then read back through AttributeGridSource
 * with its handle parameter choosing the list, the count or the delete.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

namespace CalbeRo.Tests
{
    public class AttributesTests
    {
        /// <summary>
        /// Company whose attribute values are listed by checkcompid.
        /// </summary>
        private const string Company = "C0000000-0000-0000-0000-000000000001";

        /// <summary>
        /// Inserts an attribute with description 测试属性, default value 0, an empty TYPEID, STATE 0
        /// and sort 1. The new GID is returned for later lookup and deletion.
        /// </summary>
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
            string name = WebSession.Unique("attr");
            string gid = AddAttribute(name);

            Assert.Contains("{id:\"" + gid + "\",data:[\"0\",\"" + name + "\",\"测试属性\"", web.Data("Attributes/AttributeGridSource.aspx?handle=attrlist"));
            // Deleting an existing attribute answers "1". The row is kept with ISDELETE 1, not
            // removed, yet it leaves the list.
            Assert.Equal("1", web.Data("Attributes/AttributeGridSource.aspx?handle=deleteattr&attrid=" + gid));
            Assert.DoesNotContain(gid, web.Data("Attributes/AttributeGridSource.aspx?handle=attrlist"));
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM attribute WHERE GID = @p0 AND ISDELETE = 1", gid)));
            // An id that matches no attribute answers "2".
            Assert.Equal("2", web.Data("Attributes/AttributeGridSource.aspx?handle=deleteattr&attrid=" + Guid.NewGuid()));
        }

        [Fact]
        public void AttributeFormAddsAnAttributeAndSavesItsEdit()
        {
            var web = WebSession.Admin();
            // The type id the form's select offers as 系统参数.
            string name = WebSession.Unique("form"), type = "Y0000000-0000-0000-0000-000000000001";
            string form = web.Get("Attributes/AttributeEdit.aspx");
            Assert.Contains("<option value=\"" + type + "\">系统参数</option>", form);
            Assert.Contains("保存成功", web.PostBack("Attributes/AttributeEdit.aspx", form, "", new Dictionary<string, string> {
                { "btn_enter", "save" }, { "txt_name", name }, { "txt_description", "新属性" }, { "txt_sort", "3" }, { "txt_defaultval", "1" }, { "sel_type", type } }));
            // The new GID is found by name, type and sort, all of which the form sent.
            string gid = Convert.ToString(WebSession.Scalar("SELECT GID FROM attribute WHERE NAME = @p0 AND TYPEID = @p1 AND SORT = 3", name, type));
            Assert.Contains("{id:\"" + gid + "\",data:[\"0\",\"" + name + "\",\"新属性\"", web.Data("Attributes/AttributeGridSource.aspx?handle=attrlist"));

            string edit = "Attributes/AttributeEdit.aspx?id=" + gid;
            form = web.Get(edit);
            // The edit form comes back filled with the stored name.
            Assert.Contains("value=\"" + name + "\"", form);
            web.PostBack(edit, form, "", new Dictionary<string, string> {
                { "btn_enter", "save" }, { "txt_name", name }, { "txt_description", "改过的属性" }, { "txt_sort", "4" }, { "txt_defaultval", "0" }, { "sel_type", type } });
            Assert.Equal("改过的属性", WebSession.Scalar("SELECT DESCRIPTION FROM attribute WHERE GID = @p0", gid));
        }

        [Fact]
        public void AttributeFormSavesNothingWithoutADescriptionOrWithAWordForSort()
        {
            var web = WebSession.Admin();
            string name = WebSession.Unique("form"), form = web.Get("Attributes/AttributeEdit.aspx");
            // A save with an empty description is refused. The same fields with a word for sort
            // are refused too, and no attribute by that name is written.
            var fields = new Dictionary<string, string> { { "btn_enter", "save" }, { "txt_name", name }, { "txt_description", "" }, { "txt_sort", "3" }, { "txt_defaultval", "1" }, { "sel_type", "Y0000000-0000-0000-0000-000000000001" } };
            Assert.Contains("参数描述信息不能为空", web.PostBack("Attributes/AttributeEdit.aspx", form, "", fields));
            fields["txt_description"] = "新属性";
            fields["txt_sort"] = "three";
            Assert.Contains("参数排序值必须为数字", web.PostBack("Attributes/AttributeEdit.aspx", form, "", fields));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM attribute WHERE NAME = @p0", name)));
        }

        [Fact]
        public void AttributePagerCountsOnlyListedAttributesAndAQuoteKeepsTheListWhole()
        {
            var web = WebSession.Admin();
            // A deleted attribute now exists, which the pager must leave out of its count.
            Assert.Equal("1", web.Data("Attributes/AttributeGridSource.aspx?handle=deleteattr&attrid=" + AddAttribute(WebSession.Unique("attr"))));
            // The name ends in a quote, a 5 and a backslash, to check that the list escapes them.
            string name = WebSession.Unique("attr") + "\"5\\", gid = AddAttribute(name);
            string list = web.Data("Attributes/AttributeGridSource.aspx?handle=attrlist");
            // Backslashes are escaped before quotes, so the backslash added for a quote is not
            // doubled: the suffix "5\ appears as \"5\\ in the list.
            Assert.Contains("{id:\"" + gid + "\",data:[\"0\",\"" + name.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\",", list);
            // The pager's count must equal the rows actually listed, deleted attributes excluded.
            Assert.Equal(Regex.Matches(list, "\\{id:").Count.ToString(), web.Data("Attributes/AttributeGridSource.aspx?handle=attrlistpage"));
            Assert.Equal("1", web.Data("Attributes/AttributeGridSource.aspx?handle=deleteattr&attrid=" + gid));
        }

        [Fact]
        public void CompanyAttributeScreenListsTheCompanysValuesAndDeletesOne()
        {
            var web = WebSession.Admin();
            Assert.Contains("mygrid_container_attrlist", web.Get("Attributes/AttributeCompanyList.aspx"));
            string name = WebSession.Unique("cattr");
            string attr = AddAttribute(name), gid = Guid.NewGuid().ToString();
            // Links the new attribute to the company with the value yes.
            WebSession.Execute("INSERT INTO company_attribute (GID, COMPANYID, ATTRIBUTEID, VALUE) VALUES (@p0, @p1, @p2, 'yes')", gid, Company, attr);

            string list = "Attributes/AttributeGridSource.aspx?handle=compattrlist&checkcompid=" + Company;
            Assert.Contains("{id:\"" + gid + "\",data:[\"0\",\"" + name + "\",\"测试属性\",\"yes\"", web.Data(list));
            // A different company id lists nothing of it.
            Assert.DoesNotContain(gid, web.Data("Attributes/AttributeGridSource.aspx?handle=compattrlist&checkcompid=other"));

            Assert.Equal("1", web.Data("Attributes/AttributeGridSource.aspx?handle=deletecompattr&compattrid=" + gid));
            Assert.DoesNotContain(gid, web.Data(list));
        }
    }
}
