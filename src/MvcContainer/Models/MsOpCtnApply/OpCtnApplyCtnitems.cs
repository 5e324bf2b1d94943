/*
 * Holds one container line for the table op_ctnapplyctnitems, deriving from ModelObjectBillBody,
 * with a container number, CTNPROP, remarks, input and audit fields and a group of container
 * details such as expiry dates, current port and tank volume. Every field apart from ITEMSNO is a
 * string, and each property only stores its value.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using HcUtility.Core;

namespace CalbeRo.MvcContainer.Models.MsOpCtnApply
{
    [JsonObject]
    public class OpCtnApplyCtnitems : ModelObjectBillBody
    {
        #region 字段定义：
        private string _GID = Guid.NewGuid().ToString();
        /// <summary>
        /// LINKGID defaults to "*" and ITEMSNO to 0, the same starting values as in the cost and
        /// sale item classes.
        /// </summary>
        private string _LINKGID = "*";
        private int _ITEMSNO = 0;
        private string _CTNNO = "";
        private string _CTNPROP = "";
        private string _INPUTBY;
        private string _INPUTBYREF;
        private string _INPUTTIME;
        private string _REMARKS;
        /// <summary>
        /// AUDITSTATUS starts as "录入", a different literal from the "未提交" used on the head, so a
        /// status check must use the literal that matches the class it reads.
        /// </summary>
        private string _AUDITSTATUS = "录入";
        private string _AUDITBY;
        private string _AUDITTIME;
        private string _AUDITRESULT;
        /// <summary>
        /// The expiry dates, TANKVOLUMN and the other details from here down are strings, so no
        /// date or numeric format is checked, and none of them carry ModelDB.
        /// </summary>
        private string _INSPECTION_EXPIRE_DATE;
        private string _INSURANCE_EXPIRE_DATE;
        private string _OWNERCTN;
        private string _CURPORT;
        private string _CURSTATOIN;
        private string _TANKVOLUMN;
        private string _PREGOODNAME;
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


        /// <summary>
        /// CTNNO has ModelDB but CTNPROP right after does not; neither is checked for format, and
        /// duplicate container numbers are accepted.
        /// </summary>
        [ModelDB]
        public string CTNNO
        {
            get { return _CTNNO; }
            set { _CTNNO = value; }
        }
        public string CTNPROP
        {
            get { return _CTNPROP; }
            set { _CTNPROP = value; }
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
        /// <summary>
        /// None of the four audit properties carry ModelDB, although they are still serialized to
        /// JSON.
        /// </summary>
        public string AUDITSTATUS
        {
            get { return _AUDITSTATUS; }
            set { _AUDITSTATUS = value; }
        }
        public string AUDITBY
        {
            get { return _AUDITBY; }
            set { _AUDITBY = value; }
        }
        public string AUDITTIME
        {
            get { return _AUDITTIME; }
            set { _AUDITTIME = value; }
        }

        public string AUDITRESULT
        {
            get { return _AUDITRESULT; }
            set { _AUDITRESULT = value; }
        }
        public string INSPECTION_EXPIRE_DATE
        {
            get { return _INSPECTION_EXPIRE_DATE; }
            set { _INSPECTION_EXPIRE_DATE = value; }
        }
        public string INSURANCE_EXPIRE_DATE
        {
            get { return _INSURANCE_EXPIRE_DATE; }
            set { _INSURANCE_EXPIRE_DATE = value; }
        }
        public string OWNERCTN
        {
            get { return _OWNERCTN; }
            set { _OWNERCTN = value; }
        }
        public string CURPORT
        {
            get { return _CURPORT; }
            set { _CURPORT = value; }
        }
        /// <summary>
        /// CURSTATOIN keeps the spelling of its backing field, so a JSON payload must use that
        /// exact spelling to fill it.
        /// </summary>
        public string CURSTATOIN
        {
            get { return _CURSTATOIN; }
            set { _CURSTATOIN = value; }
        }
        public string TANKVOLUMN
        {
            get { return _TANKVOLUMN; }
            set { _TANKVOLUMN = value; }
        }
        public string PREGOODNAME
        {
            get { return _PREGOODNAME; }
            set { _PREGOODNAME = value; }
        }
        #endregion

        /// <summary>
        /// 指定该类的数据库表名
        /// </summary>
        public OpCtnApplyCtnitems()
        {
            this.TableName = "op_ctnapplyctnitems";
        }
    }
}
