/*
 * Holds one department record as plain properties with no validation. Every identifier, including
 * GID and LINKID, is a string, and LINKID is only stored, so this class forms no parent link
 * itself. String fields start as null and the two DateTime fields as DateTime.MinValue until set.
 */
using System;

namespace CalbeRo.Models
{
    /// <summary>
    /// 部门实体逻辑
    /// </summary>
    public class SysDeptEntity
    {
        private string _GID;
        private string _LINKID;
        private string _DEPTNO;
        private string _DEPTNAME;
        private string _MANAGE1;
        private string _MANAGE2;
        private string _REMARK;
        private string _CREATEUSER;
        private DateTime _CREATETIME;
        private string _MODIFIEDUSER;
        private DateTime _MODIFIEDTIME;
        private string _FINANCESOFTCODE;

        /// <summary>
        /// The empty constructor leaves every field at its default, so callers fill the entity
        /// through the setters.
        /// </summary>
        public SysDeptEntity()
        {
        }
        //Gid
        public string GID
        { 
           set{_GID = value;}
           get{return _GID;}
        }
        //父ID
        public string LINKID
        { 
           // Stored as given; nothing stops LINKID from equalling GID.
           set{_LINKID = value;}
           get{return _LINKID;}
        }
        //部门代码
        public string DEPTNO
        { 
           set{_DEPTNO = value;}
           get{return _DEPTNO;}
        }
        //部门名称
        public string DEPTNAME
        { 
           set{_DEPTNAME = value;}
           get{return _DEPTNAME;}
        }
        //管理人1
        public string MANAGE1
        { 
           // MANAGE1 and MANAGE2 are independent strings; either may be set without the other.
           set{_MANAGE1 = value;}
           get{return _MANAGE1;}
        }
        //管理人2
        public string MANAGE2
        { 
           set{_MANAGE2 = value;}
           get{return _MANAGE2;}
        }
        //备注
        public string REMARK
        { 
           set{_REMARK = value;}
           get{return _REMARK;}
        }
        //创建者
        public string CREATEUSER
        { 
           set{_CREATEUSER = value;}
           get{return _CREATEUSER;}
        }
        //创建时间
        public DateTime CREATETIME
        { 
           // Creation and modification times are separate, and neither setter updates the other.
           set{_CREATETIME = value;}
           get{return _CREATETIME;}
        }
        //修改者
        public string MODIFIEDUSER
        { 
           set{_MODIFIEDUSER = value;}
           get{return _MODIFIEDUSER;}
        }
        //修改时间
        public DateTime MODIFIEDTIME
        { 
           set{_MODIFIEDTIME = value;}
           get{return _MODIFIEDTIME;}
        }
        //金蝶代码
        public string FINANCESOFTCODE
        {
            // Like the other fields, this value is set and returned unchanged.
            set { _FINANCESOFTCODE = value; }
            get { return _FINANCESOFTCODE; }
        }

    }
}
