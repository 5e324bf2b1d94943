/*
 * Maps one row of the op_receipt table, tied to a business number through BSNO. GID is the only
 * primary key, and GetBillNoFieldName reports BSNO as the bill-number field. The other columns
 * hold send, receive, repeat and return details as plain strings, plus two flags. The three
 * creation columns are tagged T_Add, unlike the rest.
 */
using System;
using System.Web;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.MvcShipping.Models.MsOpReceipt
{
    [JsonObjectAttribute]
    public class MsOpReceiptEntity: ModelObjectBillBody
    {
        /// <summary>
        /// The key starts empty, so a new record has no GID until the caller assigns one.
        /// </summary>
        private string _gid = "";
        [ModelDBAttribute(MDBType = ModelDBOprationType.T_Primary, IsPrimary=true)]
        public string GID { get { return _gid; } 
            set { _gid = value; } }

        private string _bsno = "";
        [ModelDBAttribute]
        public string BSNO { get { return _bsno; } 
            set { _bsno = value; } }

        private string _receiptno = "";
        [ModelDBAttribute]
        public string RECEIPTNO { get { return _receiptno; } 
            set { _receiptno = value; } }

        private string _receipttype = "";
        [ModelDBAttribute]
        public string RECEIPTTYPE { get { return _receipttype; } 
            set { _receipttype = value; } }

        private string _receive_man = "";
        [ModelDBAttribute]
        public string RECEIVE_MAN { get { return _receive_man; } 
            set { _receive_man = value; } }

        /// <summary>
        /// Dates in this class are held as strings, so any format check or parsing has to happen
        /// before values are set or after they are read.
        /// </summary>
        private string _receive_date = "";
        [ModelDBAttribute]
        public string RECEIVE_DATE { get { return _receive_date; } 
            set { _receive_date = value; } }

        private string _send_man = "";
        [ModelDBAttribute]
        public string SEND_MAN { get { return _send_man; } 
            set { _send_man = value; } }

        private string _send_date = "";
        [ModelDBAttribute]
        public string SEND_DATE { get { return _send_date; } 
            set { _send_date = value; } }

        private string _trancer = "";
        [ModelDBAttribute]
        public string TRANCER { get { return _trancer; } 
            set { _trancer = value; } }

        private string _trancno = "";
        [ModelDBAttribute]
        public string TRANCNO { get { return _trancno; } 
            set { _trancno = value; } }

        /// <summary>
        /// Both flags, ISREPEAT and ISRECEIVE, default to false for a new record.
        /// </summary>
        private bool _isrepeat = false;
        [ModelDBAttribute]
        public bool ISREPEAT { get { return _isrepeat; } 
            set { _isrepeat = value; } }

        private string _repeat_man = "";
        [ModelDBAttribute]
        public string REPEAT_MAN { get { return _repeat_man; } 
            set { _repeat_man = value; } }

        private string _repeat_date = "";
        [ModelDBAttribute]
        public string REPEAT_DATE { get { return _repeat_date; } 
            set { _repeat_date = value; } }

        private bool _isreceive = false;
        [ModelDBAttribute]
        public bool ISRECEIVE { get { return _isreceive; } 
            set { _isreceive = value; } }

        private string _return_man = "";
        [ModelDBAttribute]
        public string RETURN_MAN { get { return _return_man; } 
            set { _return_man = value; } }

        private string _return_date = "";
        [ModelDBAttribute]
        public string RETURN_DATE { get { return _return_date; } 
            set { _return_date = value; } }

        private string _return_trancer = "";
        [ModelDBAttribute]
        public string RETURN_TRANCER { get { return _return_trancer; } 
            set { _return_trancer = value; } }

        private string _return_trancno = "";
        [ModelDBAttribute]
        public string RETURN_TRANCNO { get { return _return_trancno; } 
            set { _return_trancno = value; } }

        private string _remark = "";
        [ModelDBAttribute]
        public string REMARK { get { return _remark; } 
            set { _remark = value; } }


        /// <summary>
        /// This column and the two after it carry T_Add instead of the default attribute, which
        /// sets them apart from every other column here.
        /// </summary>
        private string _corpid = "";
        [ModelDBAttribute(MDBType = ModelDBOprationType.T_Add)]
        public string CORPID { get { return _corpid; } 
            set { _corpid = value; } }

        private string _createuser = "";
        [ModelDBAttribute(MDBType = ModelDBOprationType.T_Add)]
        public string CREATEUSER { get { return _createuser; } 
            set { _createuser = value; } }

        /// <summary>
        /// Filled with the construction time in the current culture's text format. The value
        /// therefore depends on the server's culture settings and on when the object was built, not
        /// when it is saved.
        /// </summary>
        private string _createtime = DateTime.Now.ToString();
        [ModelDBAttribute(MDBType = ModelDBOprationType.T_Add)]
        public string CREATETIME { get { return _createtime; } 
            set { _createtime = value; } }

        private string _modifieduser = "";
        [ModelDBAttribute]
        public string MODIFIEDUSER { get { return _modifieduser; } 
            set { _modifieduser = value; } }

        /// <summary>
        /// Same default as CREATETIME. This class never refreshes it, so code that updates a record
        /// must set it itself.
        /// </summary>
        private string _modifiedtime = DateTime.Now.ToString();
        [ModelDBAttribute]
        public string MODIFIEDTIME { get { return _modifiedtime; } 
            set { _modifiedtime = value; } }

        private string _receive_trancno = "";
        [ModelDBAttribute]
        public string RECEIVE_TRANCNO
        {
            get { return _receive_trancno; }
            set { _receive_trancno = value; }
        }

        private string _repeat_trancno = "";
        [ModelDBAttribute]
        public string REPEAT_TRANCNO
        {
            get { return _repeat_trancno; }
            set { _repeat_trancno = value; }
        }


        public MsOpReceiptEntity()
        {
            // Every instance targets the same table.
            this.TableName = "op_receipt";
        }

        /// <summary>
        /// 获取单号字段名称,没有单号的情况下返回NULL
        /// </summary>
        /// <returns></returns>
        public override String GetBillNoFieldName()
        {
            // Always returns "BSNO", matching the BSNO property, so this entity never returns the
            // null that marks a record without a bill number.
            return "BSNO";
        }


    }
}
