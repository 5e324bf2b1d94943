/*
 * Declares the record models that the shared persistence bases read and write: a bill header
 * mapped to tValreRelPcHead, cargo and cargo-do line models whose bill-number field is PC_BILLNO,
 * master records for cargo info, lines, points and line details, and two report rows that extend
 * the line models. Each constructor sets TableName, each GID is marked as the primary key for
 * Update, and the overrides of GetBillNoFieldName and GetTimeMarkFieldName hand the base a
 * property name as a string rather than a value. Properties without [ModelDB] hold joined or
 * display values. Every backing field starts empty or zero except the header's ExpDate.
 */
using CalbeRo.Areas.TruckMng.Models;

using HcUtility.Core;

using Newtonsoft.Json;

using System.Data.SqlClient;
using System.Web;



namespace CalbeRo.Areas.TruckMng.Models.ValreRelPc
{
    /// <summary>
    /// Newtonsoft's [JsonObject] defaults to opt-out member serialisation, so every public property
    /// here is written to JSON, whether or not it carries [ModelDB].
    /// </summary>
    [JsonObject]
    public class ValreRel_LKPCHead : ValreRelPcHead
    {


        /// <summary>
        /// GID is the column the Update operation is keyed on; its backing field starts as an empty
        /// string, so a newly built header has no key until one is set.
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.Update, IsPrimary = true)]
        public string GID
        {
            get { return _GID; }
            set { _GID = value; }
        }

        /// <summary>
        /// The BillNo property below reads and writes _BillNo, not this lower-case field, so this
        /// "*" value never shows up as BillNo's default.
        /// </summary>
        string _billNo = "*";

        [ModelDB]
        public string BillNo
        {
            get { return _BillNo; }
            set { _BillNo = value; }
        }
        [ModelDB]
        public string OrgCode
        {
            get { return _OrgCode; }
            set { _OrgCode = value; }
        }

        [ModelDB]
        public string OrgName
        {
            get { return _OrgName; }
            set { _OrgName = value; }
        }
        [ModelDB]
        public string DdCode
        {
            get { return _DdCode; }
            set { _DdCode = value; }
        }

        [ModelDB]
        public string DrvCode
        {
            get { return _DrvCode; }
            set { _DrvCode = value; }
        }

        [ModelDB]
        public string DdName
        {
            get { return _DdName; }
            set { _DdName = value; }
        }



        [ModelDB]
        public string TruckNo
        {
            get { return _TruckNo; }
            set { _TruckNo = value; }
        }

        [ModelDB]
        public string DrvName
        {
            get { return _DrvName; }
            set { _DrvName = value; }
        }

        [ModelDB]
        public string Mobile
        {
            get { return _Mobile; }
            set { _Mobile = value; }
        }
        /// <summary>
        /// ExpDate is the only header string whose backing field starts as null rather than empty,
        /// so a header that was never given a date returns null here; code that formats, compares
        /// or concatenates it must allow for null.
        /// </summary>
        [ModelDB]
        public string ExpDate
        {
            get { return _ExpDate; }
            set { _ExpDate = value; }
        }
        [ModelDB]
        public string BillStatus
        {
            get { return _BillStatus; }
            set { _BillStatus = value; }
        }
        [ModelDB]
        public string RefBillNo
        {
            get { return _RefBillNo; }
            set { _RefBillNo = value; }
        }



        [ModelDB]
        public string PcBillType
        {
            get { return _PcBillType; }
            set { _PcBillType = value; }
        }

        [ModelDB]
        public string RefBillNoSe
        {
            get { return _RefBillNoSe; }
            set { _RefBillNoSe = value; }
        }

        [ModelDB]
        public string DstArea
        {
            get { return _DstArea; }
            set { _DstArea = value; }
        }
        /// <summary>
        /// The mileage and tonnage values on the header are decimals that default to 0, whereas
        /// ValreRel_LK_Linemb stores NoLoadMil and OverLoadMil as strings, so copying them from a
        /// line record into a header needs a parse, and an empty string there has no direct decimal
        /// equivalent.
        /// </summary>
        [ModelDB]
        public decimal NoLoadMil
        {
            get { return _NoLoadMil; }
            set { _NoLoadMil = value; }
        }
        [ModelDB]
        public decimal OverLoadMil
        {
            get { return _OverLoadMil; }
            set { _OverLoadMil = value; }
        }
        [ModelDB]
        public decimal Ton
        {
            get { return _Ton; }
            set { _Ton = value; }
        }
        [ModelDB]
        public decimal TotalMil
        {
            get { return _TotalMil; }
            set { _TotalMil = value; }
        }

        /// <summary>
        /// The _Ref properties carry no [ModelDB] attribute, so they are filled for display and
        /// serialised to JSON but never written back to tValreRelPcHead.
        /// </summary>
        public string DdCode_Ref { get => _DdCode_Ref; set => _DdCode_Ref = value; }

        [ModelDB]
        public string Remark { get => _Remark; set => _Remark = value; }
        public string BillStatus_Ref { get => _BillStatus_Ref; set => _BillStatus_Ref = value; }
        public string PcBillType_Ref { get => _PcBillType_Ref; set => _PcBillType_Ref = value; }
        /// <summary>
        /// TimeMark has no [ModelDB], yet GetTimeMarkFieldName below returns "TimeMark" as the
        /// time-mark field; the base receives only that literal, so renaming this property means
        /// changing the returned string as well.
        /// </summary>
        public decimal TimeMark { get => _TimeMark; set => _TimeMark = value; }
        [ModelDB]
        public decimal LoadCount { get => _LoadCount; set => _LoadCount = value; }
        [ModelDB]
        public decimal AroundTon { get => _AroundTon; set => _AroundTon = value; }
        [ModelDB]
        public decimal ISPC { get => _ISPC; set => _ISPC = value; }
        [ModelDB]
        public decimal ISBACK { get => _ISBACK; set => _ISBACK = value; }
        [ModelDB]
        public decimal RatedFuel { get => _RatedFuel; set => _RatedFuel = value; }
        /// <summary>
        /// ACCDATE is kept as a string, like ExpDate, but its backing field starts empty rather
        /// than null.
        /// </summary>
        [ModelDB]
        public string ACCDATE { get => _ACCDATE; set => _ACCDATE = value; }

        /// <summary>
        /// Backing fields: strings start empty and decimals start at 0, so a fresh header
        /// serialises with blanks and zeros rather than nulls, apart from _ExpDate.
        /// </summary>
        string _GID = string.Empty;
        string _BillNo = string.Empty;
        string _OrgCode = string.Empty;
        string _OrgName = string.Empty;
        string _DdCode = string.Empty;
        string _DdName = string.Empty;
        string _TruckNo = string.Empty;
        string _DrvCode = string.Empty;
        string _DrvName = string.Empty;
        string _Mobile = string.Empty;
        string _ExpDate = null;
        string _BillStatus = string.Empty;
        string _RefBillNo = string.Empty;
        string _PcBillType = string.Empty;
        string _RefBillNoSe = string.Empty;
        string _DstArea = string.Empty;
        decimal _NoLoadMil = 0;

        decimal _OverLoadMil = 0;
        decimal _TotalMil = 0;
        decimal _Ton = 0;
        string _Remark = string.Empty;
        string _DdCode_Ref = string.Empty;
        string _BillStatus_Ref = string.Empty;
        string _FeeStatus_Ref = string.Empty;
        string _PcBillType_Ref = string.Empty;
        decimal _TimeMark = 0;
        decimal _LoadCount = 0;
        decimal _AroundTon = 0;
        decimal _ISPC = 0;
        decimal _ISBACK = 0;
        decimal _RatedFuel = 0;
        string _ACCDATE = string.Empty;
        /// <summary>
        /// Points the shared persistence base at tValreRelPcHead; every [ModelDB] property name must
        /// match a column in that table.
        /// </summary>
        public ValreRel_LKPCHead()
        {
            TableName = "tValreRelPcHead";
        }
        /// <summary>
        /// 获取时间标记字段
        /// </summary>
        /// <returns></returns>
        public override string GetTimeMarkFieldName()
        {
            // The value returned is a property name, not a time mark; it must match the TimeMark
            // property exactly, character for character.
            return "TimeMark";
        }
    }
    /// <summary>
    /// 货物模板明细
    /// </summary>
    [JsonObject]
    public class ValreRel_LK_Cargomb : ModelObjectBillBody
    {


        /// <summary>
        /// As on the header, GID is the primary key for Update; the other persisted columns of a
        /// cargo line are the references, quantities and notes marked [ModelDB] below.
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.Update, IsPrimary = true)]
        public string GID
        {
            get { return _GID; }
            set { _GID = value; }
        }
        /// <summary>
        /// SEQUENCE is a string on every model in this file, so sorting by it as text puts "10"
        /// before "9" unless it is converted to a number first.
        /// </summary>
        [ModelDB]
        public string SEQUENCE
        {
            get { return _SEQUENCE; }
            set { _SEQUENCE = value; }
        }
        [ModelDB]
        public string PC_BILLNO
        {
            get { return _PC_BILLNO; }
            set { _PC_BILLNO = value; }
        }
        /// <summary>
        /// CARGOINFO_GID is a persisted reference, while CARGO_NAME and CargoType just below carry
        /// no [ModelDB] and travel with the line only as display values.
        /// </summary>
        [ModelDB]
        public string CARGOINFO_GID
        {
            get { return _CARGOINFO_GID; }
            set { _CARGOINFO_GID = value; }
        }

        public string CARGO_NAME { get => _CARGO_NAME; set => _CARGO_NAME = value; }
        public string CargoType { get => _CargoType; set => _CargoType = value; }

        /// <summary>
        /// PalletCount, CargoCount and WEIGHT are strings, so any total over several lines needs
        /// parsing, and an empty default means no value was set rather than zero.
        /// </summary>
        [ModelDB]
        public string PalletCount
        {
            get { return _PalletCount; }
            set { _PalletCount = value; }
        }
        [ModelDB]
        public string CargoCount
        {
            get { return _CargoCount; }
            set { _CargoCount = value; }
        }
        [ModelDB]
        public string WEIGHT
        {
            get { return _WEIGHT; }
            set { _WEIGHT = value; }
        }
        /// <summary>
        /// POINT_GID is persisted; NAME, ADDRESS, CONTACTER and TEL below share their names with
        /// persisted ValreRel_LK_Pointmb properties but are not marked here, so they travel with
        /// the line only for display.
        /// </summary>
        [ModelDB]
        public string POINT_GID
        {
            get { return _POINT_GID; }
            set { _POINT_GID = value; }
        }

        public string NAME { get => _NAME; set => _NAME = value; }
     
        public string ADDRESS { get => _ADDRESS; set => _ADDRESS = value; }

        public string CONTACTER { get => _CONTACTER; set => _CONTACTER = value; }
        public string TEL { get => _TEL; set => _TEL = value; }

        [ModelDB]
        public string Remark { get => _Remark; set => _Remark = value; }
        /// <summary>
        /// BOXCOUNT and BOXWEIGHT are stored on the cargo master record (ValreRel_LK_CargoInfomb), not
        /// on this line, so here they are display-only.
        /// </summary>
        public string BOXCOUNT { get => _BOXCOUNT; set => _BOXCOUNT = value; }
        public string BOXWEIGHT { get => _BOXWEIGHT; set => _BOXWEIGHT = value; }

        /// <summary>
        /// AREA is persisted on this line as well as on the cargo-info, line and point models.
        /// </summary>
        [ModelDB]
        public string AREA { get => _AREA; set => _AREA = value; }

        string _GID = string.Empty;
        string _SEQUENCE = string.Empty;
        string _PC_BILLNO = string.Empty;
        string _CARGOINFO_GID = string.Empty;
        string _CARGO_NAME = string.Empty;
        string _CargoType = string.Empty;
        string _PalletCount = string.Empty;
        string _CargoCount = string.Empty;
        string _WEIGHT = string.Empty;
        string _POINT_GID = string.Empty;
        string _NAME = string.Empty;
        string _ADDRESS = string.Empty;
        string _CONTACTER = string.Empty;
        string _TEL = string.Empty;
        string _Remark = string.Empty;
        string _BOXCOUNT = string.Empty;
        string _BOXWEIGHT = string.Empty;
        string _AREA = string.Empty;
        public ValreRel_LK_Cargomb()
        {
            TableName = "tValreRel_LK_Cargo";
        }
        /// <summary>
        /// Names PC_BILLNO as the bill-number field for cargo lines; the base gets only this
        /// string, so it has to stay in step with the PC_BILLNO property name.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "PC_BILLNO";
        }
    }
    /// <summary>
    /// Report row: it adds header fields to the cargo line for display. None of these extra fields
    /// is [ModelDB], and no table name is set, so it keeps the inherited tValreRel_LK_Cargo.
    /// </summary>
    [JsonObject]
    public class ValreRel_LK_CargoRPTmb:ValreRel_LK_Cargomb
    {
        /// <summary>
        /// These mirror same-named header properties (DdName, ExpDate, TruckNo, DrvName,
        /// PcBillType_Ref), but ExpDate here starts empty, whereas the header's starts null, so an
        /// unset date reads differently on the two types.
        /// </summary>
        public string DdName { get => _DdName; set => _DdName = value; }
         public string ExpDate { get => _ExpDate; set => _ExpDate = value; }
        public string TruckNo { get => _TruckNo; set => _TruckNo = value; }
        public string DrvName { get => _DrvName; set => _DrvName = value; }
        public string PcBillType_Ref { get => _PcBillType_Ref; set => _PcBillType_Ref = value; }

        string _DdName = string.Empty;
        string _ExpDate = string.Empty;
        string _TruckNo = string.Empty;
        string _DrvName = string.Empty;
        string _PcBillType_Ref = string.Empty;
        public ValreRel_LK_CargoRPTmb()
        {
            
        }
    }
    /// <summary>
    /// 货物资料明细
    /// </summary>
    [JsonObject]
    public class ValreRel_LK_CargoInfomb : ModelObjectBillBody
    {
        [ModelDB(MDBType = ModelDBOprationType.Update, IsPrimary = true)]
        public string GID
        {
            get { return _GID; }
            set { _GID = value; }
        }
        /// <summary>
        /// Two parent references are persisted, PARENT_GID and PARENT_GID2, each paired with a name
        /// property (PARENT_NAME, PARENT_NAME2) that has no [ModelDB] and is filled only for
        /// display.
        /// </summary>
        [ModelDB]
        public string PARENT_GID
        {
            get { return _PARENT_GID; }
            set { _PARENT_GID = value; }
        }

        public string PARENT_NAME { get => _PARENT_NAME; set => _PARENT_NAME = value; }
        [ModelDB]
        public string PARENT_GID2
        {
            get { return _PARENT_GID2; }
            set { _PARENT_GID2 = value; }
        }

        public string PARENT_NAME2 { get => _PARENT_NAME2; set => _PARENT_NAME2 = value; }
        [ModelDB]
        public string CARGOTYPE
        {
            get { return _CARGOTYPE; }
            set { _CARGOTYPE = value; }
        }
        [ModelDB]
        public string CARGONAME
        {
            get { return _CARGONAME; }
            set { _CARGONAME = value; }
        }
        [ModelDB]
        public string SPECIFICATION
        {
            get { return _SPECIFICATION; }
            set { _SPECIFICATION = value; }
        }
        [ModelDB]
        public string WEIGHT
        {
            get { return _WEIGHT; }
            set { _WEIGHT = value; }
        }
        /// <summary>
        /// BOXCOUNT and BOXWEIGHT are persisted on this model, unlike the same-named display copies
        /// on ValreRel_LK_Cargomb.
        /// </summary>
        [ModelDB]
        public string BOXCOUNT
        {
            get { return _BOXCOUNT; }
            set { _BOXCOUNT = value; }
        }
        [ModelDB]
        public string BOXWEIGHT
        {
            get { return _BOXWEIGHT; }
            set { _BOXWEIGHT = value; }
        }
        [ModelDB]
        public string STARTDATE
        {
            get { return _STARTDATE; }
            set { _STARTDATE = value; }
        }
        [ModelDB]
        public string STARTNUM
        {
            get { return _STARTNUM; }
            set { _STARTNUM = value; }
        }
        [ModelDB]
        public string Remark
        {
            get { return _Remark; }
            set { _Remark = value; }
        }
        /// <summary>
        /// INSERTED has no [ModelDB] attribute; GetBillNoFieldName below returns its name to the
        /// base as the bill-number field.
        /// </summary>
        public string INSERTED
        {
            get { return _INSERTED; }
            set { _INSERTED = value; }
        }

        /// <summary>
        /// Remain has no [ModelDB] and no other reference in this model, so it is carried only as a
        /// JSON member.
        /// </summary>
        public string Remain { get => _Remain; set => _Remain = value; }

        [ModelDB]
        public string AREA { get => _AREA; set => _AREA = value; }

         string _GID = string.Empty;
       string _PARENT_GID = string.Empty;

        string _PARENT_NAME = string.Empty;
        string _PARENT_GID2 = string.Empty;
        string _PARENT_NAME2 = string.Empty;
       string _CARGOTYPE = string.Empty;
        string _CARGONAME = string.Empty;
        string _SPECIFICATION = string.Empty;
        string _WEIGHT = string.Empty;
        string _BOXCOUNT = string.Empty;
        string _BOXWEIGHT = string.Empty;
        string _STARTDATE = string.Empty;
        string _STARTNUM = string.Empty;
        string _Remark = string.Empty;
        string _INSERTED = string.Empty;
        string _Remain = string.Empty;
        string _AREA = string.Empty;
        public ValreRel_LK_CargoInfomb()
        {
            TableName = "tValreRel_LK_CargoInfo";
        }

        /// <summary>
        /// Returns INSERTED as the bill-number field, as the line, point and line-detail models
        /// also do, so these four master models share the same name-based hook.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "INSERTED";
        }
    }
    /// <summary>
    /// 线路资料
    /// </summary>
    [JsonObject]
    public class ValreRel_LK_Linemb : ModelObjectBillBody
    {
        [ModelDB(MDBType = ModelDBOprationType.Update, IsPrimary = true)]
        public string GID
        {
            get { return _GID; }
            set { _GID = value; }
        }
        [ModelDB]
        public string NAME
        {
            get { return _NAME; }
            set { _NAME = value; }
        }
        [ModelDB]
        public string LINETYPE
        {
            get { return _LINETYPE; }
            set { _LINETYPE = value; }
        }
        /// <summary>
        /// NoLoadMil and OverLoadMil are persisted as strings on this model, so an empty default is
        /// not the same as 0, and numeric use needs a parse.
        /// </summary>
        [ModelDB]
        public string NoLoadMil
        {
            get { return _NoLoadMil; }
            set { _NoLoadMil = value; }
        }
        [ModelDB]
        public string  OverLoadMil
        {
            get { return _OverLoadMil; }
            set { _OverLoadMil = value; }
        }
        [ModelDB]
        public string Remark
        {
            get { return _Remark; }
            set { _Remark = value; }
        }
        /// <summary>
        /// As on the cargo-info model, INSERTED is not marked [ModelDB] but is the name
        /// GetBillNoFieldName returns.
        /// </summary>
        public string INSERTED
        {
            get { return _INSERTED; }
            set { _INSERTED = value; }
        }
        [ModelDB]
        public string SEQUENCE
        {
            get { return _SEQUENCE; }
            set { _SEQUENCE = value; }
        }
        [ModelDB]
        public string AREA { get => _AREA; set => _AREA = value; }

        string _GID = string.Empty;
        string _NAME = string.Empty;
        string _LINETYPE = string.Empty;
        string _NoLoadMil = string.Empty;
        string _OverLoadMil = string.Empty;
        string _Remark = string.Empty;
        string _INSERTED = string.Empty;
        string _SEQUENCE = string.Empty;
        string _AREA = string.Empty;
        

        /// <summary>
        /// 初始化
        /// </summary>
        public ValreRel_LK_Linemb()
        {
            // Every [ModelDB] property name on this model must correspond to a column of
            // tValreRel_LK_Line.
            TableName = "tValreRel_LK_Line";
        }
        /// <summary>
        /// 获取单号字段
        /// </summary>
        /// <returns></returns>
        public override string GetBillNoFieldName()
        {
            return "INSERTED";
        }
    }
    /// <summary>
    /// 点资料
    /// </summary>
    [JsonObject]
    public class ValreRel_LK_Pointmb : ModelObjectBillBody
    {
        [ModelDB(MDBType = ModelDBOprationType.Update, IsPrimary = true)]
        public string GID
        {
            get { return _GID; }
            set { _GID = value; }
        }
        /// <summary>
        /// Unlike the display copies on ValreRel_LK_Cargomb and ValreRel_LK_LineDetailmb, NAME,
        /// ADDRESS, CONTACTER and TEL are persisted columns on this model.
        /// </summary>
        [ModelDB]
        public string NAME
        {
            get { return _NAME; }
            set { _NAME = value; }
        }
        [ModelDB]
        public string POINTTYPE
        {
            get { return _POINTTYPE; }
            set { _POINTTYPE = value; }
        }
        [ModelDB]
        public string DESCRIPTION
        {
            get { return _DESCRIPTION; }
            set { _DESCRIPTION = value; }
        }
        [ModelDB]
        public string ADDRESS
        {
            get { return _ADDRESS; }
            set { _ADDRESS = value; }
        }
        [ModelDB]
        public string CONTACTER
        {
            get { return _CONTACTER; }
            set { _CONTACTER = value; }
        }
        [ModelDB]
        public string TEL
        {
            get { return _TEL; }
            set { _TEL = value; }
        }
        [ModelDB]
        public string Remark
        {
            get { return _Remark; }
            set { _Remark = value; }
        }
        public string INSERTED
        {
            get { return _INSERTED; }
            set { _INSERTED = value; }
        }
        [ModelDB]
        public string SEQUENCE
        {
            get { return _SEQUENCE; }
            set { _SEQUENCE = value; }
        }
        /// <summary>
        /// 区域
        /// </summary>
        [ModelDB]
        public string AREA { get => _AREA; set => _AREA = value; }

        /// <summary>
        /// 托盘费
        /// </summary>
        public string 托盘
        {
            // Neither this property nor 围架 carries [ModelDB], so both are JSON members only, and
            // their serialised keys are these Chinese identifiers exactly as written.
            get
            {
                return _托盘;
            }
            set
            {
                _托盘 = value;
            }
        }
        /// <summary>
        /// 围架费
        /// </summary>
        public string 围架
        {
            get
            {
                return _围架;
            }
            set
            {
                _围架 = value;
            }
        }
        string _GID = string.Empty;
        string _NAME = string.Empty;
        string _POINTTYPE = string.Empty;
        string _DESCRIPTION = string.Empty;
        string _ADDRESS = string.Empty;
        string _CONTACTER = string.Empty;
        string _TEL = string.Empty;
        string _Remark = string.Empty;
        string _INSERTED = string.Empty;
        string _SEQUENCE = string.Empty;
        string _AREA = string.Empty;
        string _托盘 = string.Empty;
        string _围架 = string.Empty;
        /// <summary>
        /// 初始化
        /// </summary>
        public ValreRel_LK_Pointmb()
        {
            // Every [ModelDB] property on this model, including AREA and SEQUENCE, must correspond
            // to a column of tValreRel_LK_Point.
            TableName = "tValreRel_LK_Point";
        }
        /// <summary>
        /// 获取单号字段
        /// </summary>
        /// <returns></returns>
        public override string GetBillNoFieldName()
        {
            return "INSERTED";
        }
    }

    /// <summary>
    /// 线路明细资料
    /// </summary>
    [JsonObject]
    public class ValreRel_LK_LineDetailmb : ModelObjectBillBody
    {
        [ModelDB(MDBType = ModelDBOprationType.Update, IsPrimary = true)]
        public string GID
        {
            get { return _GID; }
            set { _GID = value; }
        }
        /// <summary>
        /// LINE_GID and POINT_GID carry no [ModelDB]; of this model's own properties only GID,
        /// REMARK and SEQUENCE are marked.
        /// </summary>
        public string LINE_GID
        {
            get { return _LINE_GID; }
            set { _LINE_GID = value; }
        }
        public string POINT_GID
        {
            get { return _POINT_GID; }
            set { _POINT_GID = value; }
        }
        /// <summary>
        /// The column is spelled REMARK here but Remark on the other models, so code that looks
        /// properties up by name must use the exact casing for each type.
        /// </summary>
        [ModelDB]
        public string REMARK
        {
            get { return _REMARK; }
            set { _REMARK = value; }
        }
        public string INSERTED
        {
            get { return _INSERTED; }
            set { _INSERTED = value; }
        }
        [ModelDB]
        public string SEQUENCE
        {
            get { return _SEQUENCE; }
            set { _SEQUENCE = value; }
        }


        /// <summary>
        /// These share names with persisted ValreRel_LK_Pointmb properties but are plain members
        /// here, filled for display next to POINT_GID.
        /// </summary>
        public string NAME { get => _NAME; set => _NAME = value; }
        public string ADDRESS { get => _ADDRESS; set => _ADDRESS = value; }
        public string CONTACTER { get => _CONTACTER; set => _CONTACTER = value; }
        public string TEL { get => _TEL; set => _TEL = value; }

        string _GID = string.Empty;
        string _LINE_GID = string.Empty;
        string _POINT_GID = string.Empty;
        string _REMARK = string.Empty;
        string _INSERTED = string.Empty;
        string _SEQUENCE = string.Empty;

        string _NAME = string.Empty;
        string _ADDRESS = string.Empty;
        string _CONTACTER = string.Empty;
        string _TEL = string.Empty;
        /// <summary>
        /// 初始化
        /// </summary>
        public ValreRel_LK_LineDetailmb()
        {
            TableName = "tValreRel_LK_LineDetail";
        }
        /// <summary>
        /// 获取单号字段
        /// </summary>
        /// <returns></returns>
        public override string GetBillNoFieldName()
        {
            // Returns INSERTED, which is not marked [ModelDB] on this model either.
            return "INSERTED";
        }
    }
    /// <summary>
    /// 业务货物明细模版
    /// </summary>
    [JsonObject]
    public class ValreRel_LK_CargoDomb : ModelObjectBillBody
    {
        [ModelDB(MDBType = ModelDBOprationType.Update, IsPrimary = true)]
        public string GID
        {
            get { return _GID; }
            set { _GID = value; }
        }
        [ModelDB]
        public string PC_BILLNO
        {
            get { return _PC_BILLNO; }
            set { _PC_BILLNO = value; }
        }
        /// <summary>
        /// Both CARGO_GID and CARGOINFO_GID are persisted, while CARGO_NAME and CargoType between
        /// them are not.
        /// </summary>
        [ModelDB]
        public string CARGO_GID
        {
            get { return _CARGO_GID; }
            set { _CARGO_GID = value; }
        }

        public string CARGO_NAME { get => _CARGO_NAME; set => _CARGO_NAME = value; }
        public string CargoType { get => _CargoType; set => _CargoType = value; }

        [ModelDB]
        public string CARGOINFO_GID
        {
            get { return _CARGOINFO_GID; }
            set { _CARGOINFO_GID = value; }
        }
        /// <summary>
        /// INNUM and OUTNUM are strings that default to empty, so a missing quantity reads as ""
        /// rather than 0, and any in-minus-out arithmetic has to parse both first.
        /// </summary>
        [ModelDB]
        public string INNUM
        {
            get { return _INNUM; }
            set { _INNUM = value; }
        }
        [ModelDB]
        public string OUTNUM
        {
            get { return _OUTNUM; }
            set { _OUTNUM = value; }
        }

        /// <summary>
        /// DODATE is held as a string, like the other date fields in this file, so date checks and
        /// sorting depend on the text format of the stored value.
        /// </summary>
        [ModelDB]
        public string DODATE
        {
            get { return _DODATE; }
            set { _DODATE = value; }
        }
        [ModelDB]
        public string Remark
        {
            get { return _Remark; }
            set { _Remark = value; }
        }
        [ModelDB]
        public string SEQUENCE
        {
            get { return _SEQUENCE; }
            set { _SEQUENCE = value; }
        }
        /// <summary>
        /// POINT_GID is persisted; POINT_NAME just below has no [ModelDB] and is only a display
        /// value for it.
        /// </summary>
        [ModelDB]
        public string POINT_GID
        {
            get { return _POINT_GID; }
            set { _POINT_GID = value; }
        }

        public string POINT_NAME { get => _POINT_NAME; set => _POINT_NAME = value; }
        string _GID = string.Empty;
        string _PC_BILLNO = string.Empty;
        string _CARGO_GID = string.Empty;
        string _CARGO_NAME = string.Empty;
        string _CargoType = string.Empty;
        string _CARGOINFO_GID = string.Empty;
        string _INNUM= string.Empty;
        string _OUTNUM = string.Empty;
        string _DODATE = string.Empty;
        string _Remark = string.Empty;
        string _SEQUENCE = string.Empty;
        string _POINT_GID = string.Empty;
        string _POINT_NAME = string.Empty;
        public ValreRel_LK_CargoDomb()
        {
            // Every [ModelDB] property on this model must correspond to a column of
            // tValreRel_LK_CargoDo.
            TableName = "tValreRel_LK_CargoDo";

        }
        /// <summary>
        /// 获取单号字段
        /// </summary>
        /// <returns></returns>
        public override string GetBillNoFieldName()
        {
            // Reports PC_BILLNO, the same name ValreRel_LK_Cargomb reports, so both line models
            // expose their bill number through a property of that name.
            return "PC_BILLNO";
        }

    }
    /// <summary>
    /// 业务报表模版
    /// </summary>
    [JsonObject]
    public class ValreRel_LK_CargoDoRPTmb : ValreRel_LK_CargoDomb
    {
        /// <summary>
        /// The five header values added here have no [ModelDB], so only the inherited cargo-do
        /// columns stay persisted; ExpDate starts empty, not null as on the header.
        /// </summary>
        public string DdName
        {
            get { return _DdName; }
            set { _DdName = value; }
        }
        public string ExpDate
        {
            get { return _ExpDate; }
            set { _ExpDate = value; }
        }
        public string TruckNo
        {
            get { return _TruckNo; }
            set { _TruckNo = value; }
        }
        public string DrvName
        {
            get { return _DrvName; }
            set { _DrvName = value; }
        }
        public string PcBillType_Ref
        {
            get { return _PcBillType_Ref; }
            set { _PcBillType_Ref = value; }
        }
        string _DdName = string.Empty;
        string _ExpDate = string.Empty;
        string _TruckNo = string.Empty;
        string _DrvName = string.Empty;
        string _PcBillType_Ref = string.Empty;
        /// <summary>
        /// The empty body still runs the base constructor first, so TableName is
        /// tValreRel_LK_CargoDo and GetBillNoFieldName still returns PC_BILLNO.
        /// </summary>
        public ValreRel_LK_CargoDoRPTmb()
        { }
    }
}
