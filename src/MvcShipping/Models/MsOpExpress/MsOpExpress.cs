/*
 * Models one record of the op_express table for the shared bill-head base class; the constructor
 * names the table. Every property wraps a private field with a default set when the object is
 * built. Sender and receiver details come as parallel sets of customer, attention, city, name,
 * address, postcode and phone fields. Most properties carry a plain ModelDB attribute, but GID is
 * flagged SysFlag and primary, three creation fields use the Insert type, and CREATEUSERREF has
 * none. GetBillNoFieldName points the base class's bill-number hook at GID.
 */
using System;
using System.Data.SqlClient;
using HcUtility.Core;

namespace CalbeRo.MvcShipping.Models.MsOpExpress
{
    [Newtonsoft.Json.JsonObject]
    public class MsOpExpress : ModelObjectBillHead
    {
        public MsOpExpress()
        {
            this.TableName = "op_express";
        }

        /// <summary>
        /// GID starts as the literal "*", unlike the empty defaults of the other text fields. It is
        /// both the field marked primary and, through GetBillNoFieldName, the bill-number field.
        /// </summary>
        private string _gid = "*";
        [ModelDB(MDBType = ModelDBOprationType.SysFlag, IsPrimary = true)]
        public string GID
        {
            get { return _gid; }
            set { _gid = value; }
        }

        private string _EXNO = "";
        [ModelDB]
        public string EXNO
        {
            get { return _EXNO;}
            set { _EXNO = value; }
        }

        /// <summary>
        /// Captured once when the object is built, in fixed yyyy-MM-dd form with no time part. An
        /// instance created just before midnight therefore keeps the earlier day even if it is
        /// saved after midnight.
        /// </summary>
        private string _BILLDATE = DateTime.Now.ToString("yyyy-MM-dd");
        [ModelDB]
        public string BILLDATE
        {
            get { return _BILLDATE;}
            set { _BILLDATE = value; }
        }

        /// <summary>
        /// New instances start in the status 新建 rather than with an empty string.
        /// </summary>
        private string _BILLSTATUS = "新建";
        [ModelDB]
        public string BILLSTATUS
        {
            get { return _BILLSTATUS; }
            set { _BILLSTATUS = value; }
        }
        
        private string _BILLTYPE = "";
        [ModelDB]
        public string BILLTYPE
        {
            get { return _BILLTYPE; }
            set { _BILLTYPE = value; }
        }
        
        private string _EXPRESSCORP = "";
        [ModelDB]
        public string EXPRESSCORP
        {
            get { return _EXPRESSCORP; }
            set { _EXPRESSCORP = value; }
        }
        
        private string _SENDERCUST = "";
        [ModelDB]
        public string SENDERCUST
        {
            get { return _SENDERCUST; }
            set { _SENDERCUST = value; }
        }
        
        private string _SENDERATTN = "";
        [ModelDB]
        public string SENDERATTN
        {
            get { return _SENDERATTN; }
            set { _SENDERATTN = value; }
        }

        private string _SENDERCITY = "";
        [ModelDB]
        public string SENDERCITY
        {
            get { return _SENDERCITY; }
            set { _SENDERCITY = value; }
        }

        private string _SENDER = "";
        [ModelDB]
        public string SENDER
        {
            get { return _SENDER; }
            set { _SENDER = value; }
        }

        private string _SENDERADDR = "";
        [ModelDB]
        public string SENDERADDR
        {
            get { return _SENDERADDR; }
            set { _SENDERADDR = value; }
        }

        private string _SENDERPOST = "";
        [ModelDB]
        public string SENDERPOST
        {
            get { return _SENDERPOST; }
            set { _SENDERPOST = value; }
        }

        private string _SENDERTEL = "";
        [ModelDB]
        public string SENDERTEL
        {
            get { return _SENDERTEL; }
            set { _SENDERTEL = value; }
        }
        
        private string _RECEIVECUST = "";
        [ModelDB]
        public string RECEIVECUST
        {
            get { return _RECEIVECUST; }
            set { _RECEIVECUST = value; }
        }
        
        private string _RECEIVEATTN = "";
        [ModelDB]
        public string RECEIVEATTN
        {
            get { return _RECEIVEATTN; }
            set { _RECEIVEATTN = value; }
        }

        private string _RECEIVECITY = "";
        [ModelDB]
        public string RECEIVECITY
        {
            get { return _RECEIVECITY; }
            set { _RECEIVECITY = value; }
        }

        private string _RECEIVE = "";
        [ModelDB]
        public string RECEIVE
        {
            get { return _RECEIVE; }
            set { _RECEIVE = value; }
        }

        private string _RECEIVEADDR = "";
        [ModelDB]
        public string RECEIVEADDR
        {
            get { return _RECEIVEADDR; }
            set { _RECEIVEADDR = value; }
        }

        private string _RECEIVEPOST = "";
        [ModelDB]
        public string RECEIVEPOST
        {
            get { return _RECEIVEPOST; }
            set { _RECEIVEPOST = value; }
        }

        private string _RECEIVETEL = "";
        [ModelDB]
        public string RECEIVETEL
        {
            get { return _RECEIVETEL; }
            set { _RECEIVETEL = value; }
        }
        
        private string _GOODSNAME = "";
        [ModelDB]
        public string GOODSNAME
        {
            get { return _GOODSNAME; }
            set { _GOODSNAME = value; }
        }


        private string _REMARKS = "";
        [ModelDB]
        public string REMARKS
        {
            get { return _REMARKS; }
            set { _REMARKS = value; }
        }

        /// <summary>
        /// CORPID, CREATEUSER and CREATETIME share the Insert operation type in their ModelDB
        /// attribute, unlike the plain attribute on the fields above.
        /// </summary>
        private string _corpid = "";
        [ModelDB(MDBType = ModelDBOprationType.Insert)]
        public string CORPID
        {
            get { return _corpid; }
            set { _corpid = value; }
        }
        private string _createuser = "";
        [ModelDB(MDBType = ModelDBOprationType.Insert)]
        public string CREATEUSER
        {
            get { return _createuser; }
            set { _createuser = value; }
        }

        private string _createuserref = "";
        /// <summary>
        /// The only property in this class with no ModelDB attribute.
        /// </summary>
        public string CREATEUSERREF
        {
            get { return _createuserref; }
            set { _createuserref = value; }
        }

        /// <summary>
        /// Unlike BILLDATE, this calls DateTime.ToString() with no format, so the text follows the
        /// current culture's date and time pattern and includes the time.
        /// </summary>
        private string _createtime = DateTime.Now.ToString();
        [ModelDB(MDBType = ModelDBOprationType.Insert)]
        public string CREATETIME
        {
            get { return _createtime; }
            set { _createtime = value; }
        }

        /// <summary>
        /// Overrides the base-class hook to name GID, which is also the primary-flagged field, as
        /// the bill-number field.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "GID";
        }
    }
}
