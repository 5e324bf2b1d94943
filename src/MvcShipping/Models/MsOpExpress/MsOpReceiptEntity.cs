/*
 * Models one row of op_receipt as a bill-body record; the constructor names the table, and every
 * property wraps a private field initialised in place. The SEND, REPEAT, RECEIVE and RETURN stages
 * each have their own _MAN and _DATE fields. Each stage also has a field ending in TRANCNO, with
 * the send stage using the unprefixed TRANCER and TRANCNO. These sit beside document, customer and
 * business references. Apart from REPEAT_TRANCNO, no property carries a ModelDB attribute.
 * GetBillNoFieldName names BSNO, not GID, as the bill-number field.
 */
using System;
using System.Data.SqlClient;
using HcUtility.Core;

namespace CalbeRo.MvcShipping.Models.MsOpExpress
{
    [Newtonsoft.Json.JsonObject]
    public class MsOpReceiptEntity : ModelObjectBillBody
    {
        public MsOpReceiptEntity()
        {
            this.TableName = "op_receipt";
        }

        /// <summary>
        /// GID defaults to an empty string, unlike the "*" default on MsOpExpress.GID.
        /// </summary>
        private string _gid = "";
        public string GID
        {
            get { return _gid; }
            set { _gid = value; }
        }

        private string _expid = "";
        public string EXPID
        {
            get { return _expid; }
            set { _expid = value; }
        }

        private string _docid = "";
        public string DOCID
        {
            get { return _docid; }
            set { _docid = value; }
        }

        private string _doctype = "";
        public string DOCTYPE
        {
            get { return _doctype; }
            set { _doctype = value; }
        }

        private string _mblno = "";
        public string MBLNO
        {
            get { return _mblno; }
            set { _mblno = value; }
        }

        private string _custno = "";
        public string CUSTNO
        {
            get { return _custno; }
            set { _custno = value; }
        }
        private string _customername = "";
        public string CUSTOMERNAME
        {
            get { return _customername; }
            set { _customername = value; }
        }
        private string _oplbname = "";
        public string OPLBNAME
        {
            get { return _oplbname; }
            set { _oplbname = value; }
        }

        private string _bsno = "";
        public string BSNO
        {
            get { return _bsno; }
            set { _bsno = value; }
        }

        private string _receiptno = "";
        public string RECEIPTNO
        {
            get { return _receiptno;}
            set { _receiptno = value; }
        }

        private string _receipttype = "";
        public string RECEIPTTYPE
        {
            get { return _receipttype;}
            set { _receipttype = value; }
        }

        private string _receipttypeno = "";
        public string RECEIPTTYPENO
        {
            get { return _receipttypeno;}
            set { _receipttypeno = value; }
        }
        
        private string _receive_man = "";
        public string RECEIVE_MAN
        {
            get { return _receive_man; }
            set { _receive_man = value; }
        }

        /// <summary>
        /// Dates on this class are plain strings that stay empty until assigned, and no format is
        /// enforced here.
        /// </summary>
        private string _receive_date = "";
        public string RECEIVE_DATE
        {
            get { return _receive_date; }
            set { _receive_date = value; }
        }

        private string _send_man = "";
        public string SEND_MAN
        {
            get { return _send_man; }
            set { _send_man = value; }
        }

        private string _send_date = "";
        public string SEND_DATE
        {
            get { return _send_date; }
            set { _send_date = value; }
        }

        private string _trancer = "";
        public string TRANCER
        {
            get { return _trancer; }
            set { _trancer = value; }
        }

        private string _trancno = "";
        public string TRANCNO
        {
            get { return _trancno; }
            set { _trancno = value; }
        }

        /// <summary>
        /// ISREPEAT and ISRECEIVE are non-nullable, so a record that never had them set reads as
        /// false rather than unknown.
        /// </summary>
        private bool _isrepeat = false;
        public bool ISREPEAT
        {
            get { return _isrepeat; }
            set { _isrepeat = value; }
        }

        private string _repeat_man = "";
        public string REPEAT_MAN
        {
            get { return _repeat_man; }
            set { _repeat_man = value; }
        }

        private string _repeat_date = "";
        public string REPEAT_DATE
        {
            get { return _repeat_date; }
            set { _repeat_date = value; }
        }

        private bool _isreceive = false;
        public bool ISRECEIVE
        {
            get { return _isreceive; }
            set { _isreceive = value; }
        }

        private string _return_man = "";
        public string RETURN_MAN
        {
            get { return _return_man; }
            set { _return_man = value; }
        }

        private string _return_date = "";
        public string RETURN_DATE
        {
            get { return _return_date; }
            set { _return_date = value; }
        }

        /// <summary>
        /// The return stage has its own TRANCER-style field, mirroring the unprefixed TRANCER that
        /// pairs with TRANCNO.
        /// </summary>
        private string _return_trancer = "";
        public string RETURN_TRANCER
        {
            get { return _return_trancer; }
            set { _return_trancer = value; }
        }

        private string _return_trancno = "";
        public string RETURN_TRANCNO
        {
            get { return _return_trancno; }
            set { _return_trancno = value; }
        }

        private string _remark = "";
        public string REMARK
        {
            get { return _remark; }
            set { _remark = value; }
        }

        private string _corpid = "";
        public string CORPID
        {
            get { return _corpid; }
            set { _corpid = value; }
        }
        private string _createuser = "";
        public string CREATEUSER
        {
            get { return _createuser; }
            set { _createuser = value; }
        }
        /// <summary>
        /// CREATETIME and MODIFIEDTIME both default to construction time in the current culture's
        /// format. Nothing in the class refreshes MODIFIEDTIME when other properties change.
        /// </summary>
        private string _createtime = DateTime.Now.ToString();
        public string CREATETIME
        {
            get { return _createtime; }
            set { _createtime = value; }
        }

        private string _modifieduser = "";
        public string MODIFIEDUSER
        {
            get { return _modifieduser; }
            set { _modifieduser = value; }
        }
        private string _modifiedtime = DateTime.Now.ToString();
        public string MODIFIEDTIME
        {
            get { return _modifiedtime; }
            set { _modifiedtime = value; }
        }
  
        private string _receive_trancno = "";
        public string RECEIVE_TRANCNO
        {
            get { return _receive_trancno; }
            set { _receive_trancno = value; }
        }

        /// <summary>
        /// The only property in this class with a ModelDB attribute.
        /// </summary>
        private string _repeat_trancno = "";
        [ModelDB]
        public string REPEAT_TRANCNO
        {
            get { return _repeat_trancno; }
            set { _repeat_trancno = value; }
        }

        /// <summary>
        /// Overrides the base-class hook with BSNO rather than GID, even though BSNO itself carries
        /// no attribute.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "BSNO";
        }

    }
}
