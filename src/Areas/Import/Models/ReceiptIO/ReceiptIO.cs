/*
 * Defines the header and line models for a receipt claim document, each tied to its own table by
 * the TableName set in its constructor and by the ModelDB attributes on its properties. The header
 * is keyed by GID. Each body row has its own GID key plus IO_GID, which holds the header's GID and
 * is reported as the bill-number field, so rows are grouped under their header. Properties without
 * ModelDB, such as reference names, customer and bill-of-lading fields, are plain carriers with no
 * column attribute. Both classes return an empty time-mark field name.
 */
using HcUtility.Core;
using Newtonsoft.Json;
using System.Web;

namespace CalbeRo.Areas.Import.Models.ReceiptIO
{
    /// <summary>
    /// 收款认领表头
    /// </summary>
    [JsonObject]
    public class ReceiptIOmb : ModelObjectBillHead
    {
        /// <summary>
        /// Every backing string starts as string.Empty rather than null, so an unset property reads
        /// back as an empty string.
        /// </summary>
        string _GID = string.Empty;

        /// <summary>
        /// GID is the only header property marked IsPrimary and InsertUpdate; it is the field
        /// GetBillNoFieldName names, and body rows refer to it through IO_GID.
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.InsertUpdate, IsPrimary = true)]
        public string GID
        {
            get { return _GID; }
            set { _GID = value; }
        }


        string _TRANCNO = string.Empty;

        [ModelDB]
        public string TRANCNO
        {
            get { return _TRANCNO; }
            set { _TRANCNO = value; }
        }

        string _CORPID = string.Empty;

        [ModelDB]
        public string CORPID
        {
            get { return _CORPID; }
            set { _CORPID = value; }
        }


        string _DEPTGID = string.Empty;

        [ModelDB]
        public string DEPTGID
        {
            get { return _DEPTGID; }
            set { _DEPTGID = value; }
        }

        string _OP = string.Empty;

        [ModelDB]
        public string OP
        {
            get { return _OP; }
            set { _OP = value; }
        }

        /// <summary>
        /// Creation time is held as a string, so this model does no date parsing or format check on
        /// it.
        /// </summary>
        string _CREATETIME = string.Empty;

        [ModelDB]
        public string CREATETIME
        {
            get { return _CREATETIME; }
            set { _CREATETIME = value; }
        }

        /// <summary>
        /// REMARK and the Remark property below differ only in case; only REMARK carries ModelDB.
        /// </summary>
        string _REMARK = string.Empty;

        [ModelDB]
        public string REMARK
        {
            get { return _REMARK; }
            set { _REMARK = value; }
        }



        string _IOTYPE = string.Empty;

        [ModelDB]
        public string IOTYPE
        {
            get { return _IOTYPE; }
            set { _IOTYPE = value; }
        }

        /// <summary>
        /// 认领类型
        /// </summary>
        string _IOTYPERef = string.Empty;

        /// <summary>
        /// Unlike IOTYPE, this property has no ModelDB attribute, so it sits beside the stored
        /// IOTYPE value without being marked as a column.
        /// </summary>
        public string IOTYPERef
        {
            get { return _IOTYPERef; }
            set { _IOTYPERef = value; }
        }

        /// <summary>
        /// 开票客户
        /// </summary>
        string _RecvCompany = string.Empty;

        [ModelDB]
        public string RecvCompany
        {
            get { return _RecvCompany; }
            set { _RecvCompany = value; }
        }

        /// <summary>
        /// 收款人
        /// </summary>
        string _RecvName = string.Empty;

        [ModelDB]
        public string RecvName
        {
            get { return _RecvName; }
            set { _RecvName = value; }
        }

        string _Remark = string.Empty;

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark
        {
            get { return _Remark; }
            set { _Remark = value; }
        }



        public ReceiptIOmb()
        {
            // Setting TableName here is what binds the header to OP_Receipt_IO; the body class
            // sets a separate table in its own constructor.
            this.TableName = "OP_Receipt_IO";
        }

        /// <summary>
        /// 获取单据编号的字段名。对于主表，返回主表编号；对于明细，返回其主表编号
        /// </summary>
        /// <returns></returns>
        public override string GetBillNoFieldName()
        {
            // This returns the primary key itself, so for a header the bill number and the row key
            // are the same GID value.
            return "GID";
        }

        /// <summary>
        /// 获取时间戳字段的名称，如果返回空，则不作更新时间戳
        /// </summary>
        /// <returns></returns>
        public override string GetTimeMarkFieldName()
        {
            return "";
        }


    }


    /// <summary>
    /// 收款认领表身
    /// </summary>
    [JsonObject]
    public class ReceiptIOBodymb : ModelObjectBillBody
    {

        /// <summary>
        /// Each body row has its own GID key, separate from IO_GID, so one header can own many
        /// rows.
        /// </summary>
        string _GID = string.Empty;

        [ModelDB(MDBType = ModelDBOprationType.InsertUpdate, IsPrimary = true)]
        public string GID
        {
            get { return _GID; }
            set { _GID = value; }
        }

        /// <summary>
        /// Holds the GID of the owning ReceiptIOmb header, which is why the body's
        /// GetBillNoFieldName returns this field.
        /// </summary>
        string _IO_GID = string.Empty;

        [ModelDB]
        public string IO_GID
        {
            get { return _IO_GID; }
            set { _IO_GID = value; }
        }

        /// <summary>
        /// 流水号
        /// </summary>
        string _BSNO = string.Empty;

        [ModelDB]
        public string BSNO
        {
            get { return _BSNO; }
            set { _BSNO = value; }
        }

        string _ReceiptName = string.Empty;

        [ModelDB]
        public string ReceiptName
        {
            get { return _ReceiptName; }
            set { _ReceiptName = value; }
        }

        /// <summary>
        /// Receipt_GID and ReceiptName are stored columns separate from IO_GID; IO_GID ties the row
        /// to this claim's header, while these hold another GID and a name.
        /// </summary>
        string _Receipt_GID = string.Empty;

        [ModelDB]
        public string Receipt_GID
        {
            get { return _Receipt_GID; }
            set { _Receipt_GID = value; }
        }

        string _NeedType = string.Empty;

        [ModelDB]
        public string NeedType
        {
            get { return _NeedType; }
            set { _NeedType = value; }
        }

        /// <summary>
        /// 客户管理编号
        /// </summary>
        string _CUSTNO = string.Empty;

        /// <summary>
        /// CUSTNO and the later MBLNO, OPLB, CUSTOMERNAME, PORTDISCHARGE, HBLNO, BillType,
        /// BillTypeREF, ArrivalDate and OP have no ModelDB attribute, so only the marked fields are
        /// tied to op_Receipt_IO_Body columns.
        /// </summary>
        public string CUSTNO
        {
            get { return _CUSTNO; }
            set { _CUSTNO = value; }
        }

        /// <summary>
        /// 提单号
        /// </summary>
        string _MBLNO = string.Empty;

        public string MBLNO
        {
            get { return _MBLNO; }
            set { _MBLNO = value; }
        }



        /// <summary>
        /// 附注
        /// </summary>
        string _Remark = string.Empty;

        /// <summary>
        /// 附注
        /// </summary>
        public string Remark
        {
            get { return _Remark; }
            set { _Remark = value; }
        }


        /// <summary>
        /// 业务类别
        /// </summary>
        string _OPLB = string.Empty;


        /// <summary>
        /// 业务类别
        /// </summary>
        public string OPLB
        {
            get { return _OPLB; }
            set { _OPLB = value; }
        }

        string _CUSTOMERNAME = string.Empty;


        public string CUSTOMERNAME
        {
            get { return _CUSTOMERNAME; }
            set { _CUSTOMERNAME = value; }
        }


        /// <summary>
        /// The sequence is a string, so if rows are sorted by it as text, "10" comes before "9"
        /// unless the values are padded.
        /// </summary>
        string _SEQUENCE = string.Empty;

        /// <summary>
        /// 序号
        /// </summary>
        [ModelDB]
        public string SEQUENCE
        {
            get { return _SEQUENCE; }
            set { _SEQUENCE = value; }
        }



        string _PORTDISCHARGE = string.Empty;


        public string PORTDISCHARGE
        {
            get { return _PORTDISCHARGE; }
            set { _PORTDISCHARGE = value; }
        }

        string _HBLNO = string.Empty;
        /// <summary>
        /// 提单号
        /// </summary>
        public string HBLNO
        {
            get { return _HBLNO; }
            set { _HBLNO = value; }
        }


        /// <summary>
        /// 账单类别
        /// </summary>
        string _BillType = string.Empty;


        /// <summary>
        /// 账单类别
        /// </summary>
        public string BillType
        {
            get { return _BillType; }
            set { _BillType = value; }
        }
        /// <summary>
        /// 账单类别名称
        /// </summary>
        string _BillTypeREF = string.Empty;

        /// <summary>
        /// 账单类别名称
        /// </summary>
        public string BillTypeREF
        {
            get { return _BillTypeREF; }
            set { _BillTypeREF = value; }
        }

        /// <summary>
        /// The arrival date is kept as a string with no format enforced in this model.
        /// </summary>
        string _ArrivalDate = string.Empty;

        public string ArrivalDate
        {
            get { return _ArrivalDate; }
            set { _ArrivalDate = value; }
        }
        string _OP = string.Empty;

        /// <summary>
        /// 操作员
        /// </summary>
        public string OP
        {
            get { return _OP; }
            set { _OP = value; }
        }



        public ReceiptIOBodymb()
        {
            // Binds body rows to op_Receipt_IO_Body, a table separate from the header's
            // OP_Receipt_IO.
            this.TableName = "op_Receipt_IO_Body";
        }



        /// <summary>
        /// 获取单据编号的字段名。对于主表，返回主表编号；对于明细，返回其主表编号
        /// </summary>
        /// <returns></returns>
        public override string GetBillNoFieldName()
        {
            // Returns IO_GID rather than GID, so a row reports its header's number: a row with GID
            // b1 and IO_GID h1 belongs to bill h1.
            return "IO_GID";
        }

        /// <summary>
        /// 获取时间戳字段的名称，如果返回空，则不作更新时间戳
        /// </summary>
        /// <returns></returns>
        public override string GetTimeMarkFieldName()
        {
            // Like the header, this returns an empty name, so body rows also skip time-mark
            // updates.
            return "";
        }


    }
}
