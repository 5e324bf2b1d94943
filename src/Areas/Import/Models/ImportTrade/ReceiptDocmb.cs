/*
 * Describes one document record linked to a receipt approval entry and stored in the Receipt_Doc
 * table, with its type, business number, two paths, and modifying user and time as strings. It
 * fits the ModelObjectBillBody base by setting TableName in the constructor and naming BSNO as its
 * bill number field; unlike the two sales classes it does not override GetTimeMarkFieldName.
 */
using HcUtility;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.Areas.Import.Models.ImportTrade
{
    [JsonObjectAttribute]
    public class ReceiptDocmb : ModelObjectBillBody
    {
        private string _GID = string.Empty;

        /// <summary>
        /// GID
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.AllOprationType, IsPrimary = true)]
        public string GID
        {
            get { return _GID; }
            set { _GID = value; }
        }

        private string _RECEIPTTYPE = string.Empty;
        /// <summary>
        /// Holds the GID of the related approval record as a plain string; nothing here checks that
        /// it refers to an existing row.
        /// </summary>
        private string _R_GID = string.Empty;
        /// <summary>
        /// 收汇审批表GID
        /// </summary>
        [ModelDBAttribute]
        public string R_GID
        {
            get { return _R_GID; }
            set { _R_GID = value; }
        }
        /// <summary>
        /// 收汇类型
        /// </summary>
        [ModelDBAttribute]
        public string RECEIPTTYPE
        {
            get { return _RECEIPTTYPE; }
            set { _RECEIPTTYPE = value; }
        }
        
        private string _BSNO = string.Empty;
        /// <summary>
        /// 业务编码
        /// </summary>
        [ModelDBAttribute]
        public string BSNO
        {
            get { return _BSNO; }
            set { _BSNO = value; }
        }
        
        private string _URL = string.Empty;
        /// <summary>
        /// 单据路径
        /// </summary>
        [ModelDBAttribute]
        public string URL
        {
            get { return _URL; }
            set { _URL = value; }
        }
        
        /// <summary>
        /// URL and Driect_URL are both tagged strings; neither is derived from the other here.
        /// </summary>
        private string _Driect_URL = string.Empty;
        /// <summary>
        /// 下载路径
        /// </summary>
        [ModelDBAttribute]
        public string Driect_URL
        {
            get { return _Driect_URL; }
            set { _Driect_URL = value; }
        }

        private string _MODIFIEDUSER = string.Empty;
        /// <summary>
        /// UPLOADUSER
        /// </summary>
        [ModelDBAttribute]
        public string MODIFIEDUSER
        {
            get { return _MODIFIEDUSER; }
            set { _MODIFIEDUSER = value; }
        }

        /// <summary>
        /// Untagged companion of MODIFIEDUSER, set only by callers; MODIFIEDTIME below is a string,
        /// not a DateTime.
        /// </summary>
        private string _MODIFIEDUSERef = string.Empty;
        public string MODIFIEDUSERRef
        {
            get { return _MODIFIEDUSERef; }
            set { _MODIFIEDUSERef = value; }
        }
        private string _MODIFIEDTIME = string.Empty;
        /// <summary>
        /// 上传时间
        /// </summary>
        [ModelDBAttribute]
        public string MODIFIEDTIME
        {
            get { return _MODIFIEDTIME; }
            set { _MODIFIEDTIME = value; }
        }

        public ReceiptDocmb()
        {
            this.TableName = "Receipt_Doc";
        }

        /// <summary>
        /// Uses BSNO as the bill number field, not a separate receipt number, so this literal must
        /// change with that property's name.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "BSNO";
        }
    }
}
