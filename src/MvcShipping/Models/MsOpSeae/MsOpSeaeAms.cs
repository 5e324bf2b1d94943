/*
 * Describes one AMS record tied to a bill as a model object bound to the op_seae_ams table, and
 * marks it for JSON serialization. Each new instance sets TableName in its constructor. The string
 * fields start empty, the weight starts at zero and the key starts as "*". ModelDB attributes mark
 * how each property takes part in database work: AMSNO is the primary key used for queries, BSNO
 * is written on insert and update, and the rest carry the attribute with no arguments.
 * GetBillNoFieldName gives the ModelObjectBillHead base the name of the bill-number field.
 */
using Newtonsoft.Json;
using HcUtility.Core;
using Newtonsoft.Json.Linq;
using System.Data.SqlClient;

namespace CalbeRo.MvcShipping.Models.MsOpSeae
{
    /// <summary>
    /// JsonObject with no arguments keeps Json.NET's opt-out mode, so every public property is
    /// serialized unless it is marked to be ignored.
    /// </summary>
    [JsonObjectAttribute]
    public class MsOpSeaeAms : ModelObjectBillHead
    {
        //构造方法 MsOpSeaeAms
        public MsOpSeaeAms()
        {
            // The table name is set in the constructor, so it is in place before any property is
            // read or the object is handed to database code.
            TableName = "op_seae_ams";
        }

        //主键
        string _AMSNO = "*";
        /// <summary>
        /// This is the only property tagged as primary and the only one limited to QUERY. It starts
        /// as "*" rather than empty, so a fresh object's key is not an empty string until something
        /// assigns it.
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.QUERY, IsPrimary = true)]
        public string AMSNO
        {
            get { return _AMSNO; }
            // The setter does no check, so a null value is stored as is and replaces the "*"
            // default.
            set { _AMSNO = value; }
        }

        // 提单号
        string _bsno = "";
        /// <summary>
        /// BSNO, the bill the AMS belongs to, is written when the AMS is added and when it is
        /// changed. It is also the bill-number field named by GetBillNoFieldName, so renaming the
        /// property means changing that method too.
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.INSERT | ModelDBOprationType.UPDATE)]
        public string BSNO
        {
            get { return _bsno; }
            set { _bsno = value; }
        }

        //发货人
        string _amsshipper = "";
        /// <summary>
        /// This field and every later field use ModelDB with no arguments, so they take whatever
        /// operation type and key setting the attribute defaults to, unlike the explicit settings
        /// on AMSNO and BSNO.
        /// </summary>
        [ModelDB()]
        public string AMSSHIPPER
        {
            get { return _amsshipper; }
            set { _amsshipper = value; }
        }

        //收货人
        string _amsconsignee = "";
        [ModelDB()]
        public string AMSCONSIGNEE
        {
            get { return _amsconsignee; }
            set { _amsconsignee = value; }
        }

        //通知方
        string _amsnotifyparty = "";
        [ModelDB()]
        public string AMSNOTIFYPARTY
        {
            get { return _amsnotifyparty; }
            set { _amsnotifyparty = value; }
        }

        //地址
        string _dooraddr = "";
        [ModelDB()]
        public string DOORADDR
        {
            get { return _dooraddr; }
            set { _dooraddr = value; }
        }

        //提单列表
        string _BSNOLIST = "";
        /// <summary>
        /// This is kept as one string beside the single BSNO, and nothing here splits or checks it.
        /// </summary>
        [ModelDB()]
        public string BSNOLIST
        {
            get { return _BSNOLIST; }
            set { _BSNOLIST = value; }
        }

        //代码
        string _amscode = "";
        [ModelDB()]
        public string AMSCODE
        {
            get { return _amscode; }
            set { _amscode = value; }
        }

        //备注order
        string _ORDERREMARK = "";
        [ModelDB()]
        public string ORDERREMARK
        {
            get { return _ORDERREMARK; }
            set { _ORDERREMARK = value; }
        }

        //备註 si
        string _SIREMARK = "";
        [ModelDB()]
        public string SIREMARK
        {
            get { return _SIREMARK; }
            set { _SIREMARK = value; }
        }

        //美国TRUE
        string _USAAMS = "";
        /// <summary>
        /// The flag is stored as text rather than bool, so it holds whatever string is saved and
        /// starts empty, not false. CANADAAMS below works the same way.
        /// </summary>
        [ModelDB()]
        public string USAAMS
        {
            get { return _USAAMS; }
            set { _USAAMS = value; }
        }

        //加拿大TRUE
        string _CANADAAMS = "";
        [ModelDB()]
        public string CANADAAMS
        {
            get { return _CANADAAMS; }
            set { _CANADAAMS = value; }
        }

        //三方代码
        string _CONTRACTORCODE = "";
        [ModelDB()]
        public string CONTRACTORCODE
        {
            get { return _CONTRACTORCODE; }
            set { _CONTRACTORCODE = value; }
        }
        //编号
        string _ORDERNO = "";
        [ModelDB()]
        public string ORDERNO
        {
            get { return _ORDERNO; }
            set { _ORDERNO = value; }
        }

        //生产国家
        string _BYCOUNTRY = "";
        [ModelDB()]
        public string BYCOUNTRY
        {
            get { return _BYCOUNTRY; }
            set { _BYCOUNTRY = value; }
        }

        //报关人备案号
        string _DECLARER = "";
        [ModelDB()]
        public string DECLARER
        {
            get { return _DECLARER; }
            set { _DECLARER = value; }
        }

        //承运人代码
        string _SCACCODE = "";
        [ModelDB()]
        public string SCACCODE
        {
            get { return _SCACCODE; }
            set { _SCACCODE = value; }
        }

        //海关商品编码
        string _GOODSNCM = "";
        [ModelDB()]
        public string GOODSNCM
        {
            get { return _GOODSNCM; }
            set { _GOODSNCM = value; }
        }

        //     ITN编码
        string _ITNCODE = "";
        [ModelDB()]
        public string ITNCODE
        {
            get { return _ITNCODE; }
            set { _ITNCODE = value; }
        }

        //     收货人邮编POST CODE
        string _CONSIGNEEPOSTCODE = "";
        [ModelDB()]
        public string CONSIGNEEPOSTCODE
        {
            get { return _CONSIGNEEPOSTCODE; }
            set { _CONSIGNEEPOSTCODE = value; }
        }

        //     通知人邮编POST CODE
        string _NOTIFYPARTYPOSTCODE = "";
        [ModelDB()]
        public string NOTIFYPARTYPOSTCODE
        {
            get { return _NOTIFYPARTYPOSTCODE; }
            set { _NOTIFYPARTYPOSTCODE = value; }
        }

        //     收货人税号TAX NO
        string _CONSIGNEETAXNO = "";
        [ModelDB()]
        public string CONSIGNEETAXNO
        {
            get { return _CONSIGNEETAXNO; }
            set { _CONSIGNEETAXNO = value; }
        }

        //     通知人税号TAX NO
        string _NOTIFYPARTYTAXNO = "";
        [ModelDB()]
        public string NOTIFYPARTYTAXNO
        {
            get { return _NOTIFYPARTYTAXNO; }
            set { _NOTIFYPARTYTAXNO = value; }
        }

        //     收货国家
        string _CONSIGNEECOUNTRY = "";
        [ModelDB()]
        public string CONSIGNEECOUNTRY
        {
            get { return _CONSIGNEECOUNTRY; }
            set { _CONSIGNEECOUNTRY = value; }
        }

        //     通知方国家
        string _NOTIFYPARTYCOUNTRY = "";
        [ModelDB()]
        public string NOTIFYPARTYCOUNTRY
        {
            get { return _NOTIFYPARTYCOUNTRY; }
            set { _NOTIFYPARTYCOUNTRY = value; }
        }

        //     ATTN联系人
        string _ATTN = "";
        [ModelDB()]
        public string ATTN
        {
            get { return _ATTN; }
            set { _ATTN = value; }
        }

        //     ATTN电话
        string _ATTNTEL = "";
        [ModelDB()]
        public string ATTNTEL
        {
            get { return _ATTNTEL; }
            set { _ATTNTEL = value; }
        }

        //     ATTN邮箱
        string _ATTNEMAIL = "";
        [ModelDB()]
        public string ATTNEMAIL
        {
            get { return _ATTNEMAIL; }
            set { _ATTNEMAIL = value; }
        }

        //     ATTN地址
        string _ATTNADDR = "";
        [ModelDB()]
        public string ATTNADDR
        {
            get { return _ATTNADDR; }
            set { _ATTNADDR = value; }
        }

        //单证毛重
        decimal _KINGTAREWEIGHT = 0;
        [ModelDB()]
        public decimal KINGTAREWEIGHT
        {
            get { return _KINGTAREWEIGHT; }
            set { _KINGTAREWEIGHT = value; }
        }

        //获取提单号主键
        public override string GetBillNoFieldName()
        {
            // The name is a plain string literal, not derived from the property, so the compiler
            // won't catch a mismatch. The field's name is returned, not its value.
            return "BSNO";
        }
    }
}
