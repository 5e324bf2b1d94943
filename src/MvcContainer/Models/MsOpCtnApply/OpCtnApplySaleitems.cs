/*
 * Holds one named sale line for the table op_ctnapplysalesitems, deriving from
 * ModelObjectBillBody, with only an item name, remarks and input fields beside the GID, LINKGID
 * and ITEMSNO shared with the other item classes.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using HcUtility.Core;

namespace CalbeRo.MvcContainer.Models.MsOpCtnApply
{
    [JsonObject]
    public class OpCtnApplySaleitems : ModelObjectBillBody
    {
        #region 字段定义：
        /// <summary>
        /// Each new line gets its own GUID, LINKGID starts as "*" and ITEMSNO at 0, so several
        /// fresh lines all share ITEMSNO 0 until a caller numbers them.
        /// </summary>
        private string _GID = Guid.NewGuid().ToString();
        private string _LINKGID = "*";
        private int _ITEMSNO = 0;
        /// <summary>
        /// ITEMNAME defaults to an empty string, while REMARKS and the input fields start null.
        /// </summary>
        private string _ITEMNAME = "";
        private string _INPUTBY;
        private string _INPUTBYREF;
        private string _INPUTTIME;
        private string _REMARKS;
        #endregion

        #region 属性定义：

        [ModelDB(MDBType = ModelDBOprationType.All, IsPrimary = true)]
        public string GID
        {
            get { return _GID; }
            set { _GID = value; }
        }

        [ModelDB(MDBType = ModelDBOprationType.ForInput)]
        public string LINKGID
        {
            get { return _LINKGID; }
            set { _LINKGID = value; }
        }
        [ModelDB]
        public int ITEMSNO
        {
            get { return _ITEMSNO; }
            set { _ITEMSNO = value; }
        }


        [ModelDB]
        public string ITEMNAME
        {
            get { return _ITEMNAME; }
            set { _ITEMNAME = value; }
        }
        [ModelDB]
        public string REMARKS
        {
            get { return _REMARKS; }
            set { _REMARKS = value; }
        }
        [ModelDB(MDBType = ModelDBOprationType.ForInput)]
        public string INPUTBY
        {
            get { return _INPUTBY; }
            set { _INPUTBY = value; }
        }
        public string INPUTBYREF
        {
            get { return _INPUTBYREF; }
            set { _INPUTBYREF = value; }
        }

        [ModelDB(MDBType = ModelDBOprationType.ForInput)]
        public string INPUTTIME
        {
            get { return _INPUTTIME; }
            set { _INPUTTIME = value; }
        }

        #endregion

        /// <summary>
        /// 指定该类的数据库表名
        /// </summary>
        public OpCtnApplySaleitems()
        {
            // The table name spells "salesitems" while the class name uses "Saleitems", so a
            // search on one spelling will not find the other.
            this.TableName = "op_ctnapplysalesitems";
        }
    }
}
