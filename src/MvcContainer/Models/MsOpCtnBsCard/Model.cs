/*
 * Holds four record types for container work: repair lines, repair photos, container condition
 * checks and clearing inspection sheets. Each sets its table name in its constructor and otherwise
 * only stores values through plain get/set pairs, with no validation or derived values. Every
 * record gets a fresh GUID in GID when it is built, and LINKGID starts as "*" until a caller
 * assigns the parent bill's id. The ModelDB attribute is applied one property at a time, so image,
 * reference-name and audit properties carry no ModelDB tag. Because each class is a [JsonObject]
 * with Json.NET's default opt-out member handling, every public property, tagged or not, is
 * written to JSON.
 */
using System;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using HcUtility.Core;
namespace CalbeRo.MvcContainer.Models.MsOpCtnBsCard
{
    /// <summary>
    /// 修箱明细
    /// </summary>
    [JsonObject]
    public class OpCtnRepair : ModelObjectBillBody
    {
        /// <summary>
        /// Field initializers run before this body, so GID and the other defaults are already set
        /// when TableName is assigned. Any code reading TableName from a new OpCtnRepair gets
        /// "op_ctnrepair".
        /// </summary>
        public OpCtnRepair()
        {
            base.TableName = "op_ctnrepair";//修箱信息表
        }
        /// <summary>
        /// Guid.NewGuid().ToString() gives the 36-character hyphenated form, so each instance
        /// starts with its own key. That includes instances Json.NET creates while deserializing,
        /// whose GID is replaced only when the incoming JSON contains a GID value.
        /// </summary>
        private string _GID = Guid.NewGuid().ToString();
        /// <summary>
        /// LINKGID stays "*" until the owning repair bill's id is assigned; nothing in this class
        /// checks that it was changed before the object is used.
        /// </summary>
        private string _LINKGID = "*";
        /// <summary>
        /// The descriptive text fields start as "" rather than null, so callers can compare or
        /// concatenate them directly. REMARKS and the INPUT and AUDIT fields below have no
        /// initializer and start as null.
        /// </summary>
        private string _REPAIRITEMS = "";
        /// <summary>
        /// REPAIRTIME is a string, so no date format is parsed or enforced here; whatever text is
        /// assigned is kept and serialized as is.
        /// </summary>
        private string _REPAIRTIME = "";
        private string _IMAGE_LINDADDR = "";
        private string _IMAGE_LINDADDR2 = "";
        private string _IMAGE1 = "";
        private string _IMAGE2 = "";
        private string _CURSTATOIN = "";
        private string _FEENAME = "";
        private string _CURRENCY = "";
        /// <summary>
        /// AMOUNT uses decimal, so a value such as 12.50 is held exactly rather than rounded as a
        /// binary float. It starts at 0, and no sign or range is checked, so a negative amount
        /// passes through unchanged.
        /// </summary>
        private decimal _AMOUNT = 0;
        private string _REMARKS;
        private string _INPUTBY;
        private string _INPUTBYREF;
        private string _INPUTTIME;
        /// <summary>
        /// A new repair line starts in the "录入状态" audit status, and no code in this class changes
        /// it; any later status comes from a caller assigning AUDITSTATUS.
        /// </summary>
        private string _AUDITSTATUS = "录入状态";
        private string _AUDITBY;
        private string _AUDITTIME;
        private string _AUDITRESULT;


        /// <summary>
        /// GID
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.将字段作为Primary的Key, IsPrimary = true)]
        public string GID
        {
            // GID is the only property tagged with the "将字段作为Primary的Key" type and IsPrimary true.
            // Because the setter is public, assigning an existing id makes a new object carry that
            // existing key instead of its generated one.
            get { return _GID; }
            set { _GID = value; }
        }
        /// <summary>
        /// 修箱单ID
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.在添加时使用)]
        public string LINKGID
        {
            // LINKGID, INPUTBY and INPUTTIME use the "在添加时使用" ModelDB type, unlike plain [ModelDB]
            // properties such as REPAIRITEMS. Keep that distinction if a property is added or
            // retagged.
            get { return _LINKGID; }
            set { _LINKGID = value; }
        }
        /// <summary>
        /// 修箱部位
        /// </summary>
        [ModelDB]
        public string REPAIRITEMS
        {
            get { return _REPAIRITEMS; }
            set { _REPAIRITEMS = value; }
        }
        /// <summary>
        /// 修箱时间
        /// </summary>
        [ModelDB]
        public string REPAIRTIME
        {
            get { return _REPAIRTIME; }
            set { _REPAIRTIME = value; }
        }
        /// <summary>
        /// 图片-修前物理地址
        /// </summary>
        public string IMAGE_LINDADDR
        {
            // The before-repair and after-repair path and image properties (IMAGE_LINDADDR,
            // IMAGE_LINDADDR2, IMAGE1, IMAGE2) have no ModelDB attribute, but they are still
            // serialized with the object.
            get { return _IMAGE_LINDADDR; }
            set { _IMAGE_LINDADDR = value; }
        }
        /// <summary>
        /// 图片-修后物理地址
        /// </summary>
        public string IMAGE_LINDADDR2
        {
            get { return _IMAGE_LINDADDR2; }
            set { _IMAGE_LINDADDR2 = value; }
        }
        /// <summary>
        /// 图片-修前    base辩论
        /// </summary>
        public string IMAGE1
        {
            get { return _IMAGE1; }
            set { _IMAGE1 = value; }
        }
        /// <summary>
        /// 图片-修后 base辩论
        /// </summary>
        public string IMAGE2
        {
            get { return _IMAGE2; }
            set { _IMAGE2 = value; }
        }
        /// <summary>
        /// 附属设备状况
        /// </summary>
        [ModelDB]
        public string CURSTATOIN
        {
            // Json.NET uses the property name as the key by default, so this value travels as
            // "CURSTATOIN"; renaming the property changes the JSON key that callers send and read.
            get { return _CURSTATOIN; }
            set { _CURSTATOIN = value; }
        }
        /// <summary>
        /// 费用
        /// </summary>
        [ModelDB]
        public string FEENAME
        {
            // FEENAME, AMOUNT and CURRENCY are independent values; nothing here ties a currency to
            // an amount or requires one when the other is set.
            get { return _FEENAME; }
            set { _FEENAME = value; }
        }
        /// <summary>
        /// 金额
        /// </summary>
        [ModelDB]
        public decimal AMOUNT
        {
            get { return _AMOUNT; }
            set { _AMOUNT = value; }
        }
        /// <summary>
        /// 币别
        /// </summary>
        [ModelDB]
        public string CURRENCY
        {
            get { return _CURRENCY; }
            set { _CURRENCY = value; }
        }
        /// <summary>
        /// 备注
        /// </summary>
        [ModelDB]
        public string REMARKS
        {
            get { return _REMARKS; }
            set { _REMARKS = value; }
        }
        /// <summary>
        /// 经办人
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.在添加时使用)]
        public string INPUTBY
        {
            get { return _INPUTBY; }
            set { _INPUTBY = value; }
        }
        /// <summary>
        /// 经办人参照姓名
        /// </summary>
        public string INPUTBYREF
        {
            // INPUTBYREF has no ModelDB attribute and sits beside INPUTBY as a separate value; no
            // code here keeps the two in step.
            get { return _INPUTBYREF; }
            set { _INPUTBYREF = value; }
        }
        /// <summary>
        /// 经办时间
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.在添加时使用)]
        public string INPUTTIME
        {
            get { return _INPUTTIME; }
            set { _INPUTTIME = value; }
        }
        /// <summary>
        /// 审核状态
        /// </summary>
        public string AUDITSTATUS
        {
            // AUDITSTATUS, AUDITBY, AUDITTIME and AUDITRESULT are all untagged. Only AUDITSTATUS
            // has a starting value; the other three begin as null.
            get { return _AUDITSTATUS; }
            set { _AUDITSTATUS = value; }
        }
        /// <summary>
        /// 审核人
        /// </summary>
        public string AUDITBY
        {
            get { return _AUDITBY; }
            set { _AUDITBY = value; }
        }
        /// <summary>
        /// 审核时间
        /// </summary>
        public string AUDITTIME
        {
            get { return _AUDITTIME; }
            set { _AUDITTIME = value; }
        }
        /// <summary>
        /// 审核意见
        /// </summary>
        public string AUDITRESULT
        {
            get { return _AUDITRESULT; }
            set { _AUDITRESULT = value; }
        }
    }

    /// <summary>
    /// 修箱照片
    /// </summary>
    [JsonObject]
    public class OpCtnRepairImg : ModelObjectBillBody
    {
        /// <summary>
        /// The photo table is named "op_ctnbscard_img", not built from "op_ctnrepair", so repair
        /// photos are addressed through that table name.
        /// </summary>
        public OpCtnRepairImg()
        {
            base.TableName = "op_ctnbscard_img";//修箱照片表
        }
        /// <summary>
        /// As in OpCtnRepair, each new photo record gets its own GUID string, which a caller or
        /// deserialized JSON can overwrite through the setter.
        /// </summary>
        private string _GID = Guid.NewGuid().ToString();
        /// <summary>
        /// LINKGID starts as "*" and must be assigned to tie the photo row to its repair bill.
        /// </summary>
        private string _LINKGID = "*";
        private string _IMAGEDESC = "";
        /// <summary>
        /// The path properties here are IMAGE_LINDADDR1 and IMAGE_LINDADDR2, while OpCtnRepair uses
        /// IMAGE_LINDADDR and IMAGE_LINDADDR2. JSON keys therefore do not line up one-to-one
        /// between the two classes.
        /// </summary>
        private string _IMAGE_LINDADDR1 = "";
        private string _IMAGE_LINDADDR2 = "";
        private string _IMAGE1 = "";
        private string _IMAGE2 = "";
        /// <summary>
        /// This class has no INPUTBYREF, fee or audit properties. REMARKS, INPUTBY and INPUTTIME
        /// start as null.
        /// </summary>
        private string _REMARKS;
        private string _INPUTBY;
        private string _INPUTTIME;
        /// <summary>
        /// GID
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.将字段作为Primary的Key, IsPrimary = true)]
        public string GID
        {
            get { return _GID; }
            set { _GID = value; }
        }
        /// <summary>
        /// 修箱单ID
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.在添加时使用)]
        public string LINKGID
        {
            get { return _LINKGID; }
            set { _LINKGID = value; }
        }

        /// <summary>
        /// 照片说明
        /// </summary>
        [ModelDB]
        public string IMAGEDESC
        {
            // IMAGEDESC is the only descriptive column here carrying a plain [ModelDB] tag besides
            // REMARKS; the image properties around it are untagged.
            get { return _IMAGEDESC; }
            set { _IMAGEDESC = value; }
        }

        /// <summary>
        /// 图片-修前物理地址
        /// </summary>
        public string IMAGE_LINDADDR1
        {
            get { return _IMAGE_LINDADDR1; }
            set { _IMAGE_LINDADDR1 = value; }
        }
        /// <summary>
        /// 图片-修后物理地址
        /// </summary>
        public string IMAGE_LINDADDR2
        {
            get { return _IMAGE_LINDADDR2; }
            set { _IMAGE_LINDADDR2 = value; }
        }

        /// <summary>
        /// 图片-修前    base辩论
        /// </summary>
        public string IMAGE1
        {
            get { return _IMAGE1; }
            set { _IMAGE1 = value; }
        }
        /// <summary>
        /// 图片-修后 base辩论
        /// </summary>
        public string IMAGE2
        {
            get { return _IMAGE2; }
            set { _IMAGE2 = value; }
        }
        /// <summary>
        /// 备注
        /// </summary>
        [ModelDB]
        public string REMARKS
        {
            get { return _REMARKS; }
            set { _REMARKS = value; }
        }
        /// <summary>
        /// INPUTBY and INPUTTIME carry the same "在添加时使用" tag as in the other classes, without a
        /// summary.
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.在添加时使用)]
        public string INPUTBY
        {
            get { return _INPUTBY; }
            set { _INPUTBY = value; }
        }
        [ModelDB(MDBType = ModelDBOprationType.在添加时使用)]
        public string INPUTTIME
        {
            get { return _INPUTTIME; }
            set { _INPUTTIME = value; }
        }
    }
    /// <summary>
    /// 箱状检查
    /// </summary>
    [JsonObject]
    public class OpCtnDelivery : ModelObjectBillBody
    {
        /// <summary>
        /// Sets "op_ctndelivery" as the table for condition-check rows; like the other
        /// constructors, it runs after GID and LINKGID have their defaults.
        /// </summary>
        public OpCtnDelivery()
        {
            base.TableName = "op_ctndelivery";//箱状检查
        }
        private string _GID = Guid.NewGuid().ToString();
        private string _LINKGID = "*";
        /// <summary>
        /// CHECKITEMS is a single string, so any list of checked items must be packed into it by
        /// the caller; no separator or format is enforced here.
        /// </summary>
        private string _CHECKITEMS = "";
        private string _REMARKS;
        private string _INPUTBY;
        private string _INPUTBYREF;
        /// <summary>
        /// INPUTTIME is a string like the other time fields, so the stored text is whatever the
        /// caller assigned, with no parsing.
        /// </summary>
        private string _INPUTTIME;
        /// <summary>
        /// GID
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.将字段作为Primary的Key, IsPrimary = true)]
        public string GID
        {
            get { return _GID; }
            set { _GID = value; }
        }
        /// <summary>
        /// 关连ID
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.在添加时使用)]
        public string LINKGID
        {
            get { return _LINKGID; }
            set { _LINKGID = value; }
        }
        /// <summary>
        /// 检查项
        /// </summary>
        [ModelDB]
        public string CHECKITEMS
        {
            get { return _CHECKITEMS; }
            set { _CHECKITEMS = value; }
        }

        /// <summary>
        /// 备注
        /// </summary>
        [ModelDB]
        public string REMARKS
        {
            get { return _REMARKS; }
            set { _REMARKS = value; }
        }
        /// <summary>
        /// 经办人
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.在添加时使用)]
        public string INPUTBY
        {
            get { return _INPUTBY; }
            set { _INPUTBY = value; }
        }
        /// <summary>
        /// 经办人参照姓名
        /// </summary>
        public string INPUTBYREF
        {
            get { return _INPUTBYREF; }
            set { _INPUTBYREF = value; }
        }
        /// <summary>
        /// 经办时间
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.在添加时使用)]
        public string INPUTTIME
        {
            get { return _INPUTTIME; }
            set { _INPUTTIME = value; }
        }
    }
    /// <summary>
    /// 过海检查单
    /// </summary>
    [JsonObject]
    public class OpCtnClearing : ModelObjectBillBody
    {
        /// <summary>
        /// Sets "op_ctnclearing" as the table; this is the largest record and mixes text, money,
        /// flag and image properties.
        /// </summary>
        public OpCtnClearing()
        {
            base.TableName = "op_ctnclearing";//过海检查单
        }
        private string _GID = Guid.NewGuid().ToString();
        private string _LINKGID = "*";
        /// <summary>
        /// INSTATOINTIME starts as "" while CLEARTIME starts as null, so code that tests these two
        /// for "no value" needs to handle both empty and null.
        /// </summary>
        private string _INSTATOINTIME = "";
        private string _IMAGE1;
        private string _IMAGE_LINDADDR;
        /// <summary>
        /// _EIR, _EIRPATH, _PREGOODSNAME and _CHECKGOV are set to null explicitly, which matches
        /// leaving them uninitialized. They differ from FEENAME and CURRENCY, which start as "".
        /// </summary>
        private string _EIR = null;
        private string _EIRPATH = null;
        private string _CLEARINGMODE;
        private string _FEENAME = "";
        private string _CURRENCY = "";
        /// <summary>
        /// AMOUNT starts at 0m, the decimal zero, and as in OpCtnRepair no sign or range is
        /// checked.
        /// </summary>
        private decimal _AMOUNT = 0m;
        private string _PREGOODSNAME = null;
        /// <summary>
        /// ISCLEAR_CERT, ISCLEAR_PLAN and ISCOMPLETE are plain bools starting false, so an unset
        /// flag cannot be told apart from an explicit "no" once serialized.
        /// </summary>
        private bool _ISCLEAR_CERT = false;
        private string _CHECKGOV = null;
        private bool _ISCLEAR_PLAN = false;
        private string _CLEARTIME;
        private string _IMAGE_CLEAR;
        private string _IMAGE_CHECKGOV;
        private string _IMAGE_CLEARPATH;
        private string _IMAGE_CHECKGOVPATH;
        private bool _ISCOMPLETE = false;
        private string _REMARKS;
        private string _INPUTBY;
        private string _INPUTBYREF;
        private string _INPUTTIME;
        /// <summary>
        /// A new clearing sheet starts in the "录入状态" audit status, the same starting value as
        /// OpCtnRepair.
        /// </summary>
        private string _AUDITSTATUS = "录入状态";
        private string _AUDITBY;
        private string _AUDITTIME;
        private string _AUDITRESULT;


        /// <summary>
        /// GID
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.将字段作为Primary的Key, IsPrimary = true)]
        public string GID
        {
            get { return _GID; }
            set { _GID = value; }
        }
        /// <summary>
        /// 关连ID
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.在添加时使用)]
        public string LINKGID
        {
            get { return _LINKGID; }
            set { _LINKGID = value; }
        }
        /// <summary>
        /// 入库时间
        /// </summary>
        [ModelDB]
        public string INSTATOINTIME
        {
            get { return _INSTATOINTIME; }
            set { _INSTATOINTIME = value; }
        }
        /// <summary>
        /// 图片地址
        /// </summary>
        public string IMAGE_LINDADDR
        {
            // IMAGE_LINDADDR and IMAGE1 have no ModelDB attribute and start as null here, unlike
            // the "" defaults of the image fields in OpCtnRepair.
            get { return _IMAGE_LINDADDR; }
            set { _IMAGE_LINDADDR = value; }
        }
        /// <summary>
        ///  图片
        /// </summary>
        public string IMAGE1
        {
            get { return _IMAGE1; }
            set { _IMAGE1 = value; }
        }
        /// <summary>
        /// EIR物理地址
        /// </summary>
        public string EIR
        {
            // EIR and EIRPATH are untagged, start as null and are serialized like any other public
            // property.
            get { return _EIR; }
            set { _EIR = value; }
        }
        /// <summary>
        /// EIR单图片
        /// </summary>
        public string EIRPATH
        {
            get { return _EIRPATH; }
            set { _EIRPATH = value; }
        }
        /// <summary>
        /// 通关方式
        /// </summary>
        [ModelDB]
        public string CLEARINGMODE
        {
            // CLEARINGMODE is free text with no list of allowed values checked here; it starts as
            // null.
            get { return _CLEARINGMODE; }
            set { _CLEARINGMODE = value; }
        }
        /// <summary>
        /// 散货名称
        /// </summary>
        [ModelDB]
        public string PREGOODSNAME
        {
            get { return _PREGOODSNAME; }
            set { _PREGOODSNAME = value; }
        }
        /// <summary>
        /// 是否清货，清拆，校秤证明
        /// </summary>
        [ModelDB]
        public bool ISCLEAR_CERT
        {
            // ISCLEAR_CERT and ISCLEAR_PLAN are tagged [ModelDB], so these flags are marked
            // alongside the text columns even though the related images are not.
            get { return _ISCLEAR_CERT; }
            set { _ISCLEAR_CERT = value; }
        }
        /// <summary>
        /// 查验部门
        /// </summary>
        [ModelDB]
        public string CHECKGOV
        {
            get { return _CHECKGOV; }
            set { _CHECKGOV = value; }
        }
        /// <summary>
        /// 是否清查验计划
        /// </summary>
        [ModelDB]
        public bool ISCLEAR_PLAN
        {
            get { return _ISCLEAR_PLAN; }
            set { _ISCLEAR_PLAN = value; }
        }
        /// <summary>
        /// 清拆时间
        /// </summary>
        [ModelDB]
        public string CLEARTIME
        {
            get { return _CLEARTIME; }
            set { _CLEARTIME = value; }
        }
        /// <summary>
        /// 清拆原物图片
        /// </summary>
        public string IMAGE_CLEAR
        {
            // IMAGE_CLEAR, IMAGE_CHECKGOV, IMAGE_CLEARPATH and IMAGE_CHECKGOVPATH form two image
            // and path pairs. None is tagged, and all start as null.
            get { return _IMAGE_CLEAR; }
            set { _IMAGE_CLEAR = value; }
        }
        /// <summary>
        /// 海关源物单图片
        /// </summary>
        public string IMAGE_CHECKGOV
        {
            get { return _IMAGE_CHECKGOV; }
            set { _IMAGE_CHECKGOV = value; }
        }
        /// <summary>
        /// 清拆原图片物理地址
        /// </summary>
        public string IMAGE_CLEARPATH
        {
            get { return _IMAGE_CLEARPATH; }
            set { _IMAGE_CLEARPATH = value; }
        }
        /// <summary>
        /// 海关原物单图片物理地址
        /// </summary>
        public string IMAGE_CHECKGOVPATH
        {
            get { return _IMAGE_CHECKGOVPATH; }
            set { _IMAGE_CHECKGOVPATH = value; }
        }
        /// <summary>
        /// 进口/出口单据完整性
        /// </summary>
        [ModelDB]
        public bool ISCOMPLETE
        {
            // ISCOMPLETE is tagged [ModelDB] and defaults to false until a caller sets it.
            get { return _ISCOMPLETE; }
            set { _ISCOMPLETE = value; }
        }
        /// <summary>
        /// 费用
        /// </summary>
        [ModelDB]
        public string FEENAME
        {
            // The fee properties repeat the OpCtnRepair pattern: FEENAME and CURRENCY start as ""
            // and AMOUNT as 0.
            get { return _FEENAME; }
            set { _FEENAME = value; }
        }
        /// <summary>
        /// 金额
        /// </summary>
        [ModelDB]
        public decimal AMOUNT
        {
            get { return _AMOUNT; }
            set { _AMOUNT = value; }
        }
        /// <summary>
        /// 币别
        /// </summary>
        [ModelDB]
        public string CURRENCY
        {
            get { return _CURRENCY; }
            set { _CURRENCY = value; }
        }
        /// <summary>
        /// 备注
        /// </summary>
        [ModelDB]
        public string REMARKS
        {
            get { return _REMARKS; }
            set { _REMARKS = value; }
        }
        /// <summary>
        /// 经办人
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.在添加时使用)]
        public string INPUTBY
        {
            get { return _INPUTBY; }
            set { _INPUTBY = value; }
        }
        /// <summary>
        /// 经办人参照姓名
        /// </summary>
        public string INPUTBYREF
        {
            // INPUTBYREF is untagged and separate from INPUTBY, with nothing here keeping the two
            // consistent.
            get { return _INPUTBYREF; }
            set { _INPUTBYREF = value; }
        }
        /// <summary>
        /// 经办时间
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.在添加时使用)]
        public string INPUTTIME
        {
            get { return _INPUTTIME; }
            set { _INPUTTIME = value; }
        }
        /// <summary>
        /// 审核状态
        /// </summary>
        public string AUDITSTATUS
        {
            // AUDITSTATUS and the other audit properties are untagged; only AUDITSTATUS has a
            // default, "录入状态".
            get { return _AUDITSTATUS; }
            set { _AUDITSTATUS = value; }
        }
        /// <summary>
        /// 审核人
        /// </summary>
        public string AUDITBY
        {
            get { return _AUDITBY; }
            set { _AUDITBY = value; }
        }
        /// <summary>
        /// 审核时间
        /// </summary>
        public string AUDITTIME
        {
            get { return _AUDITTIME; }
            set { _AUDITTIME = value; }
        }
        /// <summary>
        /// 审核意见
        /// </summary>
        public string AUDITRESULT
        {
            get { return _AUDITRESULT; }
            set { _AUDITRESULT = value; }
        }
    }

}
