/*
 * Tests the module management screen through ModuleGridSource.aspx with the admin session. A
 * module inserted under a seeded parent shows in the grid list and the tree and then deletes. The
 * list pages in the same order as the unpaged list and searches by name. A module with sub-modules
 * refuses deletion.
 */
using System;
using Xunit;

namespace CalbeRo.Tests
{
    public class ModulesTests
    {
        /// <summary>
        /// Inserts a module straight into sys_module with a fixed URL, sort, state and type, under
        /// the given parent, and returns its new GID.
        /// </summary>
        private static string AddModule(string name, string parent)
        {
            string gid = Guid.NewGuid().ToString();
            WebSession.Execute("INSERT INTO sys_module (GID, NAME, DESCRIPTION, MODULEURL, SORT, STATE, PARENTID, TYPE) VALUES (@p0, @p1, @p2, '~/x.aspx', 9, 0, @p3, 0)",
                gid, name, name + " module", parent);
            return gid;
        }

        [Fact]
        public void ModuleScreenListsTreesAndDeletesALeafModule()
        {
            var web = WebSession.Admin();
            Assert.Contains("sel_module", web.Get("Modules/ModuleManagement.aspx"));
            string leaf = AddModule(WebSession.Unique("ModLeaf"), "M0000000-0000-0000-0000-000000000001");

            Assert.Contains("{id:\"" + leaf + "\",data:[\"0\",\"ModLeaf", web.Data("Modules/ModuleGridSource.aspx?handle=list"));
            Assert.Contains("{id:\"" + leaf + "\",text:\"ModLeaf", web.Data("Modules/ModuleGridSource.aspx?handle=modtree"));

            Assert.Equal("1", web.Data("Modules/ModuleGridSource.aspx?handle=delete&id=" + leaf));
            Assert.DoesNotContain(leaf, web.Data("Modules/ModuleGridSource.aspx?handle=list"));
        }

        [Fact]
        public void ListPagesInNameOrderAndSearchesByName()
        {
            var web = WebSession.Admin();
            var ids = System.Text.RegularExpressions.Regex.Matches(web.Data("Modules/ModuleGridSource.aspx?handle=list"), "\\{id:\"([^\"]*)\"");
            string page2 = web.Data("Modules/ModuleGridSource.aspx?handle=list&cur_page=2&show_page=1");
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(page2, "\\{id:"));
            // Page 2 at one row a page must be the second id of the unpaged list, so paging
            // follows the list's order.
            Assert.StartsWith("{rows:[{id:\"" + ids[1].Groups[1].Value + "\"", page2);

            string found = web.Data("Modules/ModuleGridSource.aspx?handle=list&search=" + Uri.EscapeDataString("{\"name\":\"UserManage\"}"));
            Assert.Contains("M0000000-0000-0000-0000-000000000003", found);
            Assert.DoesNotContain("M0000000-0000-0000-0000-000000000002", found);
        }

        [Fact]
        public void ModuleWithSubModulesIsNotDeleted()
        {
            var web = WebSession.Admin();
            string parent = AddModule(WebSession.Unique("ModParent"), "0");
            AddModule(WebSession.Unique("ModChild"), parent);
            // -2 answers a delete of a module that still has children, and the row stays. Neither
            // module is removed afterwards.
            Assert.Equal("-2", web.Data("Modules/ModuleGridSource.aspx?handle=delete&id=" + parent));
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM sys_module WHERE GID = @p0", parent)));
        }
    }
}
