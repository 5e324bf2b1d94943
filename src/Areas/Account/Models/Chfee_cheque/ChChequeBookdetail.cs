/*
 * Holds one cheque item row for the ch_fee_chequeitems table, which the constructor assigns as
 * TableName on the ModelObjectBillHead base. GID is marked as the primary key. Only GID, BOOKID,
 * CHEQUENUM, CREATEUSER and CREATETIME carry the ModelDB attribute; the reference-name, delete,
 * lock and make-out properties are plain values without it. The [JsonObject] attribute lets
 * Newtonsoft.Json serialize the public properties.
 */
using Newtonsoft.Json;
using HcUtility.Core;

namespace CalbeRo.Areas.Account.Models.Chfee_cheque
{
    [JsonObject]
    public class ChChequeBookdetail : ModelObjectBillHead
    {
        public ChChequeBookdetail()
        {
            // Set in the constructor, so every new instance is bound to this table before any
            // other use.
            this.TableName = "ch_fee_chequeitems";
        }

        /// <summary>
        /// Starts as an empty string rather than null, so GID on a new instance reads as empty.
        /// </summary>
        private string _gid = string.Empty;
        [ModelDB(MDBType = ModelDBOprationType.PrimaryOper, IsPrimary = true)]
        public string GID
        {
            get {
                return _gid;
            }
            set
            {
                _gid = value;
            }
        }

        private string _BOOKID;
        [ModelDB]
        public string BOOKID
        {
            get { return _BOOKID; }
            set { _BOOKID = value; }
        }

        private string _CHEQUENUM;
        [ModelDB]
        public string CHEQUENUM
        {
            get { return _CHEQUENUM; }
            set { _CHEQUENUM = value; }
        }

        private string _CREATEUSER;
        [ModelDB]
        public string CREATEUSER
        {
            get { return _CREATEUSER; }
            set { _CREATEUSER = value; }
        }

        private string _CREATEUSERREF;
        public string CREATEUSERREF
        {
            get { return _CREATEUSERREF; }
            set { _CREATEUSERREF = value; }
        }

        private string _CREATETIME;
        [ModelDB]
        public string CREATETIME
        {
            get { return _CREATETIME; }
            set { _CREATETIME = value; }
        }

        private string _isdelete;
        public string ISDELETE
        {
            get { return _isdelete; }
            set { _isdelete = value; }
        }

        private string _deleteoperator;
        public string DELETEUSER
        {
            get { return _deleteoperator; }
            set { _deleteoperator = value; }
        }

        private string _deloperatorname;
        public string DELETEUSERREF
        {
            get { return _deloperatorname; }
            set { _deloperatorname = value; }
        }

        /// <summary>
        /// Like MAKEOUTTIME, this starts as an empty string, while the other unset text fields stay
        /// null.
        /// </summary>
        private string _deletetime = "";
        public string DELETETIME
        {
            get { return _deletetime; }
            set { _deletetime = value; }
        }

        private string _ISLOCK;
        public string ISLOCK
        {
            get { return _ISLOCK; }
            set { _ISLOCK = value; }
        }

        private string _ISMAKEOUT;
        public string ISMAKEOUT
        {
            get { return _ISMAKEOUT; }
            set { _ISMAKEOUT = value; }
        }

        private string _MAKEOUTUSER;
        public string MAKEOUTUSER
        {
            get { return _MAKEOUTUSER; }
            set { _MAKEOUTUSER = value; }
        }

        private string _MAKEOUTUSERREF;
        public string MAKEOUTUSERREF
        {
            get { return _MAKEOUTUSERREF; }
            set { _MAKEOUTUSERREF = value; }
        }
        private string _MAKEOUTTIME = "";
        public string MAKEOUTTIME
        {
            get { return _MAKEOUTTIME; }
            set { _MAKEOUTTIME = value; }
        }



    }
}
