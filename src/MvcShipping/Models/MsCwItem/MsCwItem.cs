/*
 * Describes an item record tied to the cw_item table through the inherited TableName, which the
 * constructor sets. The ModelDB attributes tag the properties in three ways: GID as the primary
 * key with GETNEW; CORPID, CREATEUSER and CREATETIME with SAVE; and ITEMCODE, ITEMNAME,
 * FINANCESOFTCODE and the modification fields with the plain attribute. The deletion fields and
 * MODIFIEDUSERNAME carry no attribute. GetBillNoFieldName names GID as the identifying field.
 */
using System;
using System.Web;
using Newtonsoft.Json;
using HcUtility.Core;

namespace CalbeRo.MvcShipping.Models.MsCwItem
{
    [JsonObject]
    public class MsCwItem : HcUtility.Core.ModelObjectBillHead
    {
        public MsCwItem()
        {
            // TableName is set here, so every instance built through this constructor, including
            // one created by Json.NET deserialization, points at cw_item before any property is
            // assigned.
            this.TableName = "cw_item";
        }

        /// <summary>
        /// ID
        /// </summary>
        private string _gid = Guid.NewGuid().ToString();
        /// <summary>
        /// ID
        /// </summary>
        [ModelDB(IsPrimary = true, MDBType = HcUtility.Core.ModelDBOprationType.GETNEW)]
        public string GID
        {
            // A new GUID string in the 36-character hyphenated form is generated for each
            // instance, so a new item already has a key; deserializing a payload that contains GID
            // overwrites it.
            get { return _gid; }
            set { _gid = value; }
        }


        private string _itemcode = "";
        /// <summary>
        /// 科目编号
        /// </summary>
        [ModelDB()]
        public string ITEMCODE
        {
            get { return _itemcode; }
            set { _itemcode = value; }
        }



        private string _itemname = "";
        /// <summary>
        /// 科目名称
        /// </summary>
        [ModelDB()]
        public string ITEMNAME
        {
            get { return _itemname; }
            set { _itemname = value; }
        }



        private string _FINANCESOFTCODE = "";
        /// <summary>
        /// 科目abc代码
        /// </summary>
        [ModelDB()]
        public string FINANCESOFTCODE
        {
            get { return _FINANCESOFTCODE; }
            set { _FINANCESOFTCODE = value; }
        }

        private string _corpid = "";
        /// <summary>
        /// 公司ID,GID
        /// </summary>
        [ModelDB(MDBType = HcUtility.Core.ModelDBOprationType.SAVE)]
        public string CORPID
        {
            get { return _corpid; }
            set { _corpid = value; }
        }
        private bool _isdelete = false;
        /// <summary>
        /// 是否删除
        /// </summary>
        public bool ISDELETE
        {
            get { return _isdelete; }
            set { _isdelete = value; }
        }

        private string _deleteuser = "";
        /// <summary>
        /// 删除用户
        /// </summary>
        public string DELETEUSER
        {
            get { return _deleteuser; }
            set { _deleteuser = value; }
        }


        /// <summary>
        /// No initializer, so an unset deletion time is DateTime.MinValue, unlike CREATETIME and
        /// MODIFIEDTIME, which take the construction time.
        /// </summary>
        private DateTime _deletetime;
        /// <summary>
        /// 删除时间
        /// </summary>
        public DateTime DELETETIME
        {
            get { return _deletetime; }
            set { _deletetime = value; }
        }
        private string _createuser = "";
        /// <summary>
        /// 创建用户
        /// </summary>
        [ModelDB(MDBType = HcUtility.Core.ModelDBOprationType.SAVE)]
        public string CREATEUSER
        {
            get { return _createuser; }
            set { _createuser = value; }
        }

        /// <summary>
        /// Defaults to the local time when the object is built, and carries the SAVE type rather
        /// than the plain attribute used by MODIFIEDTIME.
        /// </summary>
        private DateTime _createtime = DateTime.Now;
        /// <summary>
        /// 创建时间
        /// </summary>
        [ModelDB(MDBType = HcUtility.Core.ModelDBOprationType.SAVE)]
        public DateTime CREATETIME
        {
            get { return _createtime; }
            set { _createtime = value; }
        }

        private string _modifieduser = "";
        /// <summary>
        /// 修改用户
        /// </summary>
        [ModelDB()]
        public string MODIFIEDUSER
        {
            get { return _modifieduser; }
            set { _modifieduser = value; }
        }

        private DateTime _modifiedtime = DateTime.Now;
        /// <summary>
        /// 修改时间
        /// </summary>
        [ModelDB()]
        public DateTime MODIFIEDTIME
        {
            get { return _modifiedtime; }
            set { _modifiedtime = value; }
        }

        /// <summary>
        /// Has no ModelDB attribute, and nothing in this class fills it from MODIFIEDUSER; it stays
        /// empty unless a caller sets it.
        /// </summary>
        private string _MODIFIEDUSERNAME = "";
        public string MODIFIEDUSERNAME
        {
            get { return _MODIFIEDUSERNAME; }
            set { _MODIFIEDUSERNAME = value; }
        }

        /// <summary>
        /// Returns the literal property name, so renaming GID means changing this string as well.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "GID";
        }



    }
}
