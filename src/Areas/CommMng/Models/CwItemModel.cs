/*
 * A serializable data holder for one item record: code, name, accounting subject code, company,
 * soft-delete markers and audit stamps. Every property is a plain get/set over a private field,
 * with no validation or logic. Defaults are set when the object is constructed, and
 * deserialization or callers may overwrite them afterwards.
 */
using System;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace CalbeRo.Areas.CommMng.Models
{
    /// <summary>
    /// With no MemberSerialization argument, Newtonsoft keeps its default opt-out mode, so every
    /// public property is written under its own name.
    /// </summary>
    [JsonObjectAttribute]
    public class CwItemModel
    {
        /// <summary>
        /// Each new instance gets a fresh GUID string, which is replaced whenever GID is assigned,
        /// including during deserialization.
        /// </summary>
        private string _gid = System.Guid.NewGuid().ToString();
        public string GID
        {
            get
            {
                return _gid;
            }
            set { _gid = value; }
        }

        /// <summary>
        /// String fields start as empty strings rather than null, so a newly built object reads ""
        /// until a value is assigned.
        /// </summary>
        private string _itemcode = "";
        public string ITEMCODE
        {
            get
            {
                return _itemcode;
            }
            set { _itemcode = value; }
        }

        private string _itemname = "";
        public string ITEMNAME
        {
            get
            {
                return _itemname;
            }
            set { _itemname = value; }
        }

        private string _FINANCESOFTCODE = "";
        /// <summary>
        /// 核算科目代码
        /// </summary>
        public string FINANCESOFTCODE
        {
            get
            {
                return _FINANCESOFTCODE;
            }
            set { _FINANCESOFTCODE = value; }
        }

        private string _corpid = "";
        /// <summary>
        /// 公司编号
        /// </summary>
        public string CORPID
        {
            get
            {
                return _corpid;
            }
            set { _corpid = value; }
        }

        /// <summary>
        /// Deletion is held as this flag plus DELETEUSER and DELETETIME, but the three setters are
        /// independent, so nothing here keeps them consistent.
        /// </summary>
        private bool _isdelete = false;
        /// <summary>
        /// 是否删除
        /// </summary>
        public bool ISDELETE
        {
            get
            {
                return _isdelete;
            }
            set { _isdelete = value; }
        }

        private string _deleteuser = "";
        /// <summary>
        /// 删除人
        /// </summary>
        public string DELETEUSER
        {
            get
            {
                return _deleteuser;
            }
            set { _deleteuser = value; }
        }

        /// <summary>
        /// Without an initializer this stays DateTime.MinValue until set, unlike the creation and
        /// modification times.
        /// </summary>
        private DateTime _deletetime;
        /// <summary>
        /// 删除时间
        /// </summary>
        public DateTime DELETETIME
        {
            get
            {
                return _deletetime;
            }
            set { _deletetime = value; }
        }

        private string _createuser = "";
        /// <summary>
        /// 创建人
        /// </summary>
        public string CREATEUSER
        {
            get
            {
                return _createuser;
            }
            set { _createuser = value; }
        }

        /// <summary>
        /// Uses local DateTime.Now at construction, so a new instance reports nearly the same
        /// CREATETIME and MODIFIEDTIME.
        /// </summary>
        private DateTime _createtime = DateTime.Now;
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CREATETIME
        {
            get
            {
                return _createtime;
            }
            set { _createtime = value; }
        }

        private string _modifieduser = "";
        /// <summary>
        /// 最后修改人
        /// </summary>
        public string MODIFIEDUSER
        {
            get
            {
                return _modifieduser;
            }
            set { _modifieduser = value; }
        }

        private DateTime _modifiedtime = DateTime.Now;
        /// <summary>
        /// 最后修改时间
        /// </summary>
        public DateTime MODIFIEDTIME
        {
            get
            {
                return _modifiedtime;
            }
            set { _modifiedtime = value; }
        }

        /// <summary>
        /// Stored separately from MODIFIEDUSER, and nothing here derives one from the other.
        /// </summary>
        private string _MODIFIEDUSERNAME = "";
        public string MODIFIEDUSERNAME
        {
            get
            {
                return _MODIFIEDUSERNAME;
            }
            set { _MODIFIEDUSERNAME = value; }
        }

        /// <summary>
        /// This is a stored value, not computed from ITEMCODE and ITEMNAME, so changing those
        /// leaves it unchanged.
        /// </summary>
        private string _CodeAndName = "";
        public string CodeAndName
        {
            get
            {
                return _CodeAndName;
            }
            set { _CodeAndName = value; }
        }
    }   
}
