/*
 * Carries one department record's eight string fields under the numbered names SysDept1 to
 * SysDept8, as a serializable object. The numbering does not follow the order in which the fields
 * are declared, so callers must rely on each property's mapping.
 */
using System;
namespace CalbeRo.Models
{
    [Serializable]
    public class JsonSysDeptEntity
    {
        private string _GID;
        private string _LINKID;
        private string _DEPTNO;
        private string _DEPTNAME;
        private string _MANAGE1;
        private string _MANAGE2;
        private string _FINANCESOFTCODE;
        private string _REMARK;

     

        public JsonSysDeptEntity()
        {
           
        }


        public string SysDept1
        {
            get { return _GID; }
            set { _GID = value; }
        }

        public string SysDept2
        {
            get { return _DEPTNO; }
            set { _DEPTNO = value; }
        }

        public string SysDept3
        {
            get { return _DEPTNAME; }
            set { _DEPTNAME = value; }
        }

        public string SysDept4
        {
            get { return _MANAGE1; }
            set { _MANAGE1 = value; }
        }

        public string SysDept5
        {
            get { return _MANAGE2; }
            set { _MANAGE2 = value; }

        }

        public string SysDept6
        {
            get { return _FINANCESOFTCODE; }
            set { _FINANCESOFTCODE = value; }
        }

        public string SysDept7
        {
            get { return _REMARK; }
            set { _REMARK = value; }

        }


        /// <summary>
        /// SysDept8 exposes _LINKID, which is declared second. SysDept2 through SysDept7 expose
        /// _DEPTNO through _REMARK in declaration order.
        /// </summary>
        public string SysDept8
        {
            get { return _LINKID; }
            set { _LINKID = value; }
        }
    }

}
