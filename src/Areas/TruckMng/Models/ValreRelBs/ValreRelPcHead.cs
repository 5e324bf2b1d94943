/*
 * Holds the header of a three-party transfer bill as a flat set of properties: outbound truck,
 * driver, container, voyage and yard data, a return-trip block whose members repeat the outbound
 * ones with an Se suffix, mileage and fuel figures, change records and fee fields. Some properties
 * carry a ModelDB attribute. Others carry none, such as the _Ref companions, FEESTATUS and the
 * payable fields, yet Newtonsoft still serializes them because they are public. Each instance
 * generates its own GId. GetBillNoFieldName names GId rather than the IsPrimary BillNo, so a
 * maintainer must keep the two identifiers apart when loading or saving.
 */
using System;
using HcUtility.Core;
using Newtonsoft.Json;
using System.Data.SqlClient;

// 三方转船单

namespace CalbeRo.Areas.TruckMng.Models.ValreRelBs {
    /// <summary>
    /// 三方转船单抬头
    /// </summary>
    [JsonObject]
    public class ValreRelPcHead : ModelObjectBillHead {
        /// <summary>
        /// Every new instance starts with TableName "tValreRelPcHead" and a fresh GId, so a record
        /// loaded from the table must have its GId overwritten, or it keeps an unrelated generated
        /// value.
        /// </summary>
        public ValreRelPcHead() {
            // This assignment is the only place the class names its table. ValreRelPcHead_ZALDEREN
            // declares no constructor of its own, so it runs this one and inherits the same table
            // name.
            TableName = "tValreRelPcHead";

            // Property initializers run before this constructor body, so the String.Empty default
            // declared on GId is replaced here. Guid format "N" gives 32 hex digits without
            // hyphens, which are then upper-cased, so a GId is TMSPC followed by 32 characters, 37
            // in all.
            GId = "TMSPC" + Guid.NewGuid().ToString("N").ToUpper();
        }
        /// <summary>
        /// BillNo is the only property flagged IsPrimary. It starts as "*" rather than empty and
        /// keeps that text until a caller assigns another number.
        /// </summary>
        [ModelDB(IsPrimary = true, MDBType = ModelDBOprationType.OModified)]
        public String BillNo { get; set; } = "*";
        /// <summary>
        /// LrDate, UserCode, UserName, OrgCode and OrgName use MDBType Modified, as do EtDate,
        /// YardName, RtnYardName, RtnYardNameSe, BillStatus and FeeStatus. BillNo alone uses
        /// OModified, and every other marked property uses the attribute's default.
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.Modified)]
        public DateTime? LrDate { get; set; }
        /// <summary>
        /// JzDate has no ModelDB attribute, unlike LrDate beside it, so it is not among the marked
        /// members even though it is public and serialized.
        /// </summary>
        public DateTime? JzDate { get; set; }
        [ModelDB(MDBType = ModelDBOprationType.Modified)]
        public String UserCode { get; set; } = String.Empty;
        [ModelDB(MDBType = ModelDBOprationType.Modified)]
        public String UserName { get; set; } = String.Empty;
        [ModelDB(MDBType = ModelDBOprationType.Modified)]
        public String OrgCode { get; set; } = String.Empty;
        [ModelDB(MDBType = ModelDBOprationType.Modified)]
        public String OrgName { get; set; } = String.Empty;
        /// <summary>
        /// 车牌号
        /// </summary>
        [ModelDB]
        public String TruckNo { get; set; } = String.Empty;
        /// <summary>
        /// The _Ref companions here and beside the other coded fields carry no ModelDB attribute
        /// and mostly default to empty. Nothing in this class derives them from the code they
        /// accompany, so a caller has to fill them.
        /// </summary>
        public String TruckNo_Ref { get; set; } = String.Empty;
        /// <summary>
        /// 司机代码
        /// </summary>
        [ModelDB]
        public String DrvCode { get; set; } = String.Empty;
        /// <summary>
        /// 司机姓名
        /// </summary>
        [ModelDB]
        public String DrvName { get; set; } = String.Empty;
        public String DrvCode_Ref { set; get; } = String.Empty;
        /// <summary>
        /// 手机号
        /// </summary>
        [ModelDB]
        public String Mobile { get; set; } = String.Empty;
        /// <summary>
        /// 登记日期
        /// </summary>
        [ModelDB]
        public String ExpDate { get; set; } = String.Empty;
        /// <summary>
        /// 提柜箱型
        /// </summary>
        [ModelDB]
        public String ContainerType { set; get; } = String.Empty;
        public String ContainerType_Ref { set; get; } = String.Empty;
        /// <summary>
        /// 提柜数量
        /// </summary>
        [ModelDB]
        public Decimal ContainerQty { get; set; }
        /// <summary>
        /// 航次代码
        /// </summary>
        [ModelDB]
        public String VoyVeg { get; set; } = String.Empty;
        public String VoyVeg_Ref { get; set; } = String.Empty;
        /// <summary>
        /// 航次名称
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.Modified)]
        public String EtDate { get; set; } = String.Empty;
        /// <summary>
        /// 通关结束时间
        /// </summary>
        [ModelDB]
        public String EndPortDate { set; get; } = String.Empty;
        /// <summary>
        /// 提柜MBL号码
        /// </summary>
        [ModelDB]
        public String MblNo { get; set; } = String.Empty;
        /// <summary>
        /// 堆场代码
        /// </summary>
        [ModelDB]
        public String YardCode { get; set; } = String.Empty;
        /// <summary>
        /// 堆场代码_Ref
        /// </summary>
        public String YardCode_Ref { get; set; } = String.Empty;
        /// <summary>
        /// 堆场名称
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.Modified)]
        public String YardName { get; set; } = String.Empty;
        /// <summary>
        /// 目的地
        /// </summary>
        [ModelDB]
        public String DstArea { get; set; } = String.Empty;

        /// <summary>
        /// 目的地详细地址
        /// </summary>
        [ModelDB]
        public String DetiNation { get; set; } = String.Empty;
        /// <summary>
        /// 装货地
        /// </summary>
        [ModelDB]
        public String FactoryAddr { get; set; } = String.Empty;
        /// <summary>
        /// 联系电话
        /// </summary>
        [ModelDB]
        public String LinkTel { get; set; } = String.Empty;
        /// <summary>
        /// 联系人
        /// </summary>
        [ModelDB]
        public String LinkMan { get; set; } = String.Empty;
        /// <summary>
        /// 计费里程
        /// </summary>
        [ModelDB]
        public Decimal RatedMil { set; get; }
        /// <summary>
        /// 计费油耗
        /// </summary>
        [ModelDB]
        public Decimal RatedFuel { set; get; }
        /// <summary>
        /// 加油量
        /// </summary>
        public Decimal FuelQty { get; set; }

        /// <summary>
        /// 实际里程
        /// </summary>
        [ModelDB]
        public Decimal RealMil { get; set; }
        /// <summary>
        /// 实际油耗
        /// </summary>
        [ModelDB]
        public Decimal RealFuel { get; set; }
        /// <summary>
        /// 空载里程
        /// </summary>
        [ModelDB]
        public Decimal NoLoadMil { get; set; }
        /// <summary>
        /// 超载里程
        /// </summary>
        [ModelDB]
        public Decimal OverLoadMil { get; set; }
        /// <summary>
        /// 吨数
        /// </summary>
        [ModelDB]
        public Decimal Ton { get; set; }
        /// <summary>
        /// 实际重量
        /// </summary>
        [ModelDB]
        public Decimal ActualWeight { get; set; }
        /// <summary>
        /// 打环吨数
        /// </summary>
        [ModelDB]
        public Decimal AroundTon { get; set; }
        /// <summary>
        /// 装柜数
        /// </summary>
        [ModelDB]
        public Decimal LoadCount { set; get; }
        /// <summary>
        /// 到达提货地日期
        /// </summary>
        [ModelDB]
        public String ArriveDate { set; get; } = String.Empty;

        /// <summary>
        /// DdCode is marked, but its DdCode_Ref and DdName partners below are not, so only the code
        /// itself is among the ModelDB members.
        /// </summary>
        [ModelDB]
        public String DdCode { get; set; } = String.Empty;
        public String DdCode_Ref { get; set; } = String.Empty;
        public String DdName { get; set; } = String.Empty;
        /// <summary>
        /// 返回还柜日期
        /// </summary>
        [ModelDB]
        public String ReturnDate { get; set; } = String.Empty;
        /// <summary>
        /// 主托运单
        /// </summary>
        [ModelDB]
        public String RefBillNo { get; set; } = String.Empty;
        /// <summary>
        /// 备注
        /// </summary>
        [ModelDB]
        public String Remark { get; set; } = String.Empty;
        /// <summary>
        /// 有无回程单
        /// </summary>
        [ModelDB]
        public String IsDouble { get; set; } = "0";

        #region 回程信息

        /// <summary>
        /// 回程托运单号
        /// </summary>
        [ModelDB]
        public String RefBillNoSe { set; get; } = String.Empty;
        /// <summary>
        /// 提货箱型
        /// </summary>
        [ModelDB]
        public String ContainerTypeSe { set; get; } = String.Empty;
        /// <summary>
        /// The return-trip _Ref companions follow the outbound pattern: they are unmarked, start
        /// empty and are set only by callers.
        /// </summary>
        public String ContainerTypeSe_Ref { set; get; } = String.Empty;
        /// <summary>
        /// 提货柜重
        /// </summary>
        [ModelDB]
        public Decimal ContainerQtySe { set; get; }
        /// <summary>
        /// 回程提柜MBL号码
        /// </summary>
        [ModelDB]
        public String MblNoSe { get; set; } = String.Empty;

        /// <summary>
        /// 回程航次代码
        /// </summary>
        [ModelDB]
        public String VoyVegSe { get; set; } = String.Empty;
        public String VoyVegSe_Ref { get; set; } = String.Empty;

        /// <summary>
        /// 回程航次名称
        /// </summary>
        [ModelDB]
        public String EtDateSe { set; get; } = String.Empty;
        /// <summary>
        /// 回程通关结束时间
        /// </summary>
        [ModelDB]
        public String EndPortDateSe { set; get; } = String.Empty;
        /// <summary>
        /// 回程堆场代码
        /// </summary>
        [ModelDB]
        public String YardCodeSe { get; set; } = String.Empty;
        public String YardCodeSe_Ref { get; set; } = String.Empty;
        /// <summary>
        /// 回程堆场名称
        /// </summary>
        [ModelDB]
        public String YardNameSe { get; set; } = String.Empty;
        /// <summary>
        /// 回程目的地
        /// </summary>
        [ModelDB]
        public String DstAreaSe { get; set; } = String.Empty;
        /// <summary>
        /// 回程装货地
        /// </summary>
        [ModelDB]
        public String FactoryAddrSe { get; set; } = String.Empty;
        /// <summary>
        /// 回程目的地详细地址
        /// </summary>
        [ModelDB]
        public String DetiNationSe { set; get; } = String.Empty;
        /// <summary>
        /// 回重联系人
        /// </summary>
        [ModelDB]
        public String LinkManSe { set; get; } = String.Empty;
        /// <summary>
        /// 回重联系电话
        /// </summary>
        [ModelDB]
        public String LinkTelSe { set; get; } = String.Empty;
        /// <summary>
        /// 还柜地
        /// </summary>
        [ModelDB]
        public String RtnYardCode { set; get; } = String.Empty;
        public String RtnYardCode_Ref { get; set; } = String.Empty;
        /// <summary>
        /// 还柜地名称
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.Modified)]
        public String RtnYardName { set; get; } = String.Empty;
        /// <summary>
        /// 回重还柜地
        /// </summary>
        [ModelDB]
        public String RtnYardCodeSe { set; get; } = String.Empty;
        public String RtnYardCodeSe_Ref { get; set; } = String.Empty;
        /// <summary>
        /// 回重还柜地名称
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.Modified)]
        public String RtnYardNameSe { get; set; } = String.Empty;

        #endregion 回程信息


        /// <summary>
        /// 单据状态
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.Modified)]
        public String BillStatus { get; set; } = "0";
        /// <summary>
        /// BillStatus_Ref and FeeStatus_Ref start as "0", the same text as their status codes,
        /// unlike most _Ref companions, which start empty.
        /// </summary>
        public String BillStatus_Ref { get; set; } = "0";
        /// <summary>
        /// 费用状态
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.Modified)]
        public String FeeStatus { get; set; } = "0";
        /// <summary>
        /// FEESTATUS has no storage of its own and forwards to FeeStatus, so setting either one
        /// changes both. Newtonsoft writes both names with the same value. When incoming JSON
        /// carries both, the one that comes later in the input is the value kept.
        /// </summary>
        public String FEESTATUS { get { return FeeStatus; } set { FeeStatus = value; } }
        public String FeeStatus_Ref { get; set; } = "0";
        /// <summary>
        /// 时间戳号码
        /// </summary>
        [ModelDB]
        public String GId { get; set; } = String.Empty;
        public String RefCustomerName{ get; set; } = String.Empty;

        /// <summary>
        /// 总里程
        /// </summary>
        [ModelDB]
        public Decimal TotalMil { get; set; }
        /// <summary>
        /// TimeMark is an unmarked Decimal and so starts at 0. Nothing in this class sets it.
        /// </summary>
        public Decimal TimeMark { get; set; }

        /// <summary>
        /// 装柜的地方
        /// </summary>
        [ModelDB]
        public String LoadPlace { set; get; } = String.Empty;

        /// <summary>
        /// 装柜的时候的油，里重柜
        /// </summary>
        [ModelDB]
        public Decimal LoadFuel { get; set; }
        /// <summary>
        /// 空柜的油(回程柜)
        /// </summary>
        [ModelDB]
        public Decimal NoLoadFuel { get; set; }

        /// <summary>
        /// 单据类别
        /// </summary>
        [ModelDB]
        public String BsType { get; set; } = "0";
        /// <summary>
        /// BsType defaults to "0" while BsType_Ref starts empty, and this class does not keep the
        /// two in step.
        /// </summary>
        public String BsType_Ref { get; set; } = String.Empty;

        #region 变更记录

        /// <summary>
        /// BillRises1 opens the change-record block together with ChangedMil, ChangedFuel and
        /// ChangedReson. All four are ModelDB-marked and default to empty or 0.
        /// </summary>
        [ModelDB]
        public String BillRises1 { get; set; } = String.Empty;

        /// <summary>
        /// 变更后里程
        /// </summary>
        [ModelDB]
        public Decimal ChangedMil { get; set; }
        /// <summary>
        /// 变更后油耗
        /// </summary>
        [ModelDB]
        public Decimal ChangedFuel { get; set; }
        /// <summary>
        /// 变更的原因
        /// </summary>
        [ModelDB]
        public String ChangedReson { set; get; } = String.Empty;

        #endregion 变更记录

        /// <summary>
        /// 业务类型
        /// </summary>
        public String YwType { get; set; } = "0111";
        /// <summary>
        /// FeeOpStatus and FeeOpStatus_Ref are unmarked. A new header pairs "0" with the text
        /// "未提交", and changing one of them does not update the other.
        /// </summary>
        public String FeeOpStatus { get; set; } = "0";
        public String FeeOpStatus_Ref { get; set; } = "未提交";

        /// <summary>
        /// 卸柜的时间
        /// </summary>
        [ModelDB]
        public Decimal RunTimes { set; get; } = 1;
        /// <summary>
        /// 收货人员代码
        /// </summary>
        [ModelDB]
        public String CustLikeManCode { get; set; } = String.Empty;
        /// <summary>
        /// 收货人
        /// </summary>
        [ModelDB]
        public String CustLikeManName { set; get; } = String.Empty;
        /// <summary>
        /// 联系电话
        /// </summary>
        [ModelDB]
        public String CustTel { get; set; } = String.Empty;
        /// <summary>
        /// 到还柜地点时间
        /// </summary>
        [ModelDB]
        public String ArriveTime { set; get; } = String.Empty;
        /// <summary>
        /// 还柜提送
        /// </summary>
        [ModelDB]
        public String ReturnTime { set; get; } = String.Empty;
        /// <summary>
        /// 磅单日期
        /// </summary>
        [ModelDB]
        public String ACCDATE { get; set; } = String.Empty;

        /// <summary>
        /// Container and seal numbers come in outbound pairs and Se-suffixed return pairs, matching
        /// the return-trip block above.
        /// </summary>
        [ModelDB]
        public String ContainerNo { get; set; } = String.Empty;
        [ModelDB]
        public String SealNo { get; set; } = String.Empty;
        [ModelDB]
        public String ContainerNoSe { get; set; } = String.Empty;
        [ModelDB]
        public String SealNoSe { get; set; } = String.Empty;
        [ModelDB]
        public String CustCode { get; set; } = String.Empty;
        [ModelDB]
        public String CustName { get; set; } = String.Empty;
        [ModelDB]
        public String CustomerName { get; set; } = String.Empty;
        /// <summary>
        /// CustomerNameFull sits between two marked name fields but carries no ModelDB attribute
        /// itself.
        /// </summary>
        public String CustomerNameFull { get; set; } = String.Empty;
        [ModelDB]
        public String F_CustomerName { get; set; } = String.Empty;
        [ModelDB]
        public String CutoffTime { get; set; } = String.Empty;
        [ModelDB]
        public String isEnd { get; set; } = String.Empty;
        /// <summary>
        /// FuelPrice and RoadFee hold amounts as text defaulting to "0", while the mileage and fuel
        /// figures above are Decimal. Any arithmetic on these two needs parsing first.
        /// </summary>
        [ModelDB]
        public String FuelPrice { set; get; } = "0";
        [ModelDB]
        public String RoadFee { get; set; } = "0";

        #region 应付和收费

        /// <summary>
        /// FuelAmount, ZSLQF, KSLQF and LQF carry no ModelDB attribute and start empty. They travel
        /// only with the object and its JSON.
        /// </summary>
        public String FuelAmount { get; set; } = String.Empty;
        public String ZSLQF { get; set; } = String.Empty;
        public String KSLQF { get; set; } = String.Empty;
        public String LQF { get; set; } = String.Empty;

        #endregion 应付和收费

        /// <summary>
        /// Returns "GId" rather than "BillNo", so code that asks this header for its bill-number
        /// field gets the identifier generated in the constructor, while BillNo remains the
        /// IsPrimary member. Renaming GId means changing this string as well, because nothing ties
        /// the two together at compile time.
        /// </summary>
        public override string GetBillNoFieldName() {
            return "GId";
        }
    }
}
