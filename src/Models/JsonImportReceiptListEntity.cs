/*
 * Holds one receipt list row behind positional properties ImportReceiptList1 to
 * ImportReceiptList11, each backed by one private field in declaration order. The order is:
 * integer _id, _receipttype, _receiptno, _receiptstate, _send_date, _receive_date, _trancer,
 * _trancno, _remark, _modifieduser and _modifiedtime. Every string starts empty and the id starts
 * at zero. The numbered property names decide the keys any serialiser emits.
 */
using System.Data.SqlClient;
using System.Security.Cryptography;
using CalbeRo;
namespace CalbeRo.Models
{
    public class JsonImportReceiptListEntity
    {
        private int _id;
		public int ImportReceiptList1
        {
            set { _id=value; }
		    get{return _id;}
        }
        private string _receipttype = "";
        public string ImportReceiptList2
        {
            set { _receipttype=value; }
		    get{return _receipttype;}
        }
        private string _receiptno = "";
        public string ImportReceiptList3
        {
            set { _receiptno=value; }
		    get{return _receiptno;}
        }
        private string _receiptstate = "";
        public string ImportReceiptList4
        {
            set { _receiptstate=value; }
		    get{return _receiptstate;}
        }
        /// <summary>
        /// The send, receive and modified dates are plain strings, so no parsing or format check
        /// happens here. Whatever text a caller sets is returned unchanged.
        /// </summary>
        private string _send_date = "";
        public string ImportReceiptList5
        {
            set { _send_date=value; }
		    get{return _send_date;}
        }
        private string _receive_date = "";
        public string ImportReceiptList6
        {
            set { _receive_date=value; }
		    get{return _receive_date;}
        }
        private string _trancer = "";
        public string ImportReceiptList7
        {
            set { _trancer=value; }
		    get{return _trancer;}
        }
        private string _trancno = "";
        public string ImportReceiptList8
        {
            set { _trancno=value; }
		    get{return _trancno;}
        }
        private string _remark = "";
        public string ImportReceiptList9
        {
            set { _remark=value; }
		    get{return _remark;}
        }
        private string _modifieduser = "";
        public string ImportReceiptList10
        {
            set { _modifieduser=value; }
		    get{return _modifieduser;}
        }
        private string _modifiedtime = "";
        public string ImportReceiptList11
        {
            set { _modifiedtime=value; }
            get { return _modifiedtime; }
        }

		
    }

}
