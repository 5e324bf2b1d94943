/*
 * Holds a single department name string, which stays null until set.
 */
namespace CalbeRo.Areas.TruckMng.Models.RPT_zb_lrbb
{
    public class MsCorpDept
    {

        private string deptname;
        public string DeptName
        {
            get { return this.deptname; }
            set { this.deptname = value; }
        }
    }
}
