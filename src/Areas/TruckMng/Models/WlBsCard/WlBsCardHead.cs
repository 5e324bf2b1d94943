namespace CalbeRo.Areas.TruckMng.Models.WlBsCard {
    using HcUtility.Core;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Order header record stored in tWlBsCardHead. Only properties marked ModelDB are mapped to
    /// table columns; unmarked ones, such as the dates, times and display names, stay on the object
    /// and are not saved by the ModelDB mapping.
    /// </summary>
    public class WlBsCardHead : ModelObjectBillHead {

        /// <summary>
        /// Defaults to an empty string rather than null, so string operations on an unset header do
        /// not throw.
        /// </summary>
        private string _billNo = string.Empty;   //物流委托书作业单编号

        /// <summary>
        /// BillNo is the only primary key and is used for both save and query, so two headers with
        /// the same BillNo address the same row.
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.SaveAndQuery, IsPrimary = true)]
        public string BillNo
        {   //【作业单】【单据编号】
            //addon begin [20201207 22:36:25] AutoCodeMaker HC.ChnCharInfo 2.0.0:作业单单据编号
            get { return _billNo;}
            set {_billNo = value;}
            //addon end [20201207 22:36:25] AutoCodeMaker HC.ChnCharInfo 2.0.0:作业单单据编号
        } // BillNo

        /// <summary>
        /// LrDate and LrTime carry no ModelDB attribute, so values set here are not written to the
        /// table.
        /// </summary>
        private string _lrDate = string.Empty;   //物流委托书作业单报表日期

        public string LrDate
        {   //【作业单】【报表日期】
            //addon begin [20201207 23:28:12] AutoCodeMaker HC.ChnCharInfo 2.0.0:作业单报表日期
            get { return _lrDate;}
            set {_lrDate = value;}
            //addon end [20201207 23:28:12] AutoCodeMaker HC.ChnCharInfo 2.0.0:作业单报表日期
        } // LrDate

        private string _lrTime = string.Empty;   //物流委托书作业单报表时间

        public string LrTime
        {   //【作业单】【报表时间】
            //addon begin [20201207 22:36:25] AutoCodeMaker HC.ChnCharInfo 2.0.0:作业单报表时间
            get { return _lrTime;}
            set {_lrTime = value;}
            //addon end [20201207 22:36:25] AutoCodeMaker HC.ChnCharInfo 2.0.0:作业单报表时间
        } // LrTime

        /// <summary>
        /// RzDate and RzTime are unmapped, like LrDate, and are kept only on the object.
        /// </summary>
        private string _rzDate = string.Empty;   //物流委托书作业单制单日期

        public string RzDate
        {   //【作业单】【录入日期】
            get { return _rzDate;}
            set {_rzDate = value;}
        } // RzDate

        private string _rzTime = string.Empty;   //物流委托书作业单制单时间

        public string RzTime
        {   //【作业单】【录入时间】
            get { return _rzTime;}
            set {_rzTime = value;}
        } // RzTime

        /// <summary>
        /// JzDate is unmapped, so the order's accept date is not persisted through this model.
        /// </summary>
        private string _jzDate = string.Empty;   //物流委托书作业单接单日期

        public string JzDate
        {   //【作业单】【接单日期】
            //addon begin [20201208 15:04:02] AutoCodeMaker HC.ChnCharInfo 2.0.0:作业单接单日期
            get { return _jzDate;}
            set {_jzDate = value;}
            //addon end [20201208 15:04:02] AutoCodeMaker HC.ChnCharInfo 2.0.0:作业单接单日期
        } // JzDate

        private string _userCode = string.Empty;   //物流委托书作业单操作员

        /// <summary>
        /// Plain ModelDB with no arguments maps the column with the attribute's default operation
        /// type.
        /// </summary>
        [ModelDB]
        public string UserCode
        {   //【作业单】【操作员】
            //addon begin [20201208 15:04:02] AutoCodeMaker HC.ChnCharInfo 2.0.0:作业单操作员
            get { return _userCode;}
            set {_userCode = value;}
            //addon end [20201208 15:04:02] AutoCodeMaker HC.ChnCharInfo 2.0.0:作业单操作员
        } // UserCode

        /// <summary>
        /// Display name for UserCode. It is unmapped and has to be filled separately from the code
        /// it describes.
        /// </summary>
        private string _userName = string.Empty;   //物流委托书作业单操作员名称

        public string UserName
        {   //【作业单】【操作员】【设置放大器地址时显示值】
            //addon begin [20201208 15:04:02] AutoCodeMaker HC.ChnCharInfo 2.0.0:作业单操作员名称
            get { return _userName;}
            set {_userName = value;}
            //addon end [20201208 15:04:02] AutoCodeMaker HC.ChnCharInfo 2.0.0:作业单操作员名称
        } // UserName

        private string _orgCode = string.Empty;   //物流委托书作业单录入部门

        [ModelDB]
        public string OrgCode
        {   //【作业单】【录入部门】
            //addon begin [20201208 15:04:02] AutoCodeMaker HC.ChnCharInfo 2.0.0:作业单录入部门
            get { return _orgCode;}
            set {_orgCode = value;}
            //addon end [20201208 15:04:02] AutoCodeMaker HC.ChnCharInfo 2.0.0:作业单录入部门
        } // OrgCode

        /// <summary>
        /// The _Ref properties hold display text for the coded field beside them. They are never
        /// mapped, so changing one does not change the stored code.
        /// </summary>
        private string _orgCode_Ref = string.Empty;   //物流委托书作业单录入部门

        public string OrgCode_Ref
        {   //【作业单】【录入部门】【设置放大器地址时显示值】
            //addon begin [20201208 15:04:02] AutoCodeMaker HC.ChnCharInfo 2.0.0:作业单录入部门对应名称参照
            get { return _orgCode_Ref;}
            set {_orgCode_Ref = value;}
            //addon end [20201208 15:04:02] AutoCodeMaker HC.ChnCharInfo 2.0.0:作业单录入部门对应名称参照
        } // OrgCode_Ref

        private string _orgName = string.Empty;   //物流委托书作业单录入部门名称

        public string OrgName
        {   //【作业单】【录入部门】【设置放大器地址时显示值】
            //addon begin [20201208 15:04:02] AutoCodeMaker HC.ChnCharInfo 2.0.0:作业单录入部门名称
            get { return _orgName;}
            set {_orgName = value;}
            //addon end [20201208 15:04:02] AutoCodeMaker HC.ChnCharInfo 2.0.0:作业单录入部门名称
        } // OrgName

        private string _logisticsNo = string.Empty;   //物流委托书作业单客户订单号

        [ModelDB]
        public string LogisticsNo
        {   //【作业单】【客户订单号】
            //addon begin [20201208 15:04:02] AutoCodeMaker HC.ChnCharInfo 2.0.0:作业单客户订单号
            get { return _logisticsNo;}
            set {_logisticsNo = value;}
            //addon end [20201208 15:04:02] AutoCodeMaker HC.ChnCharInfo 2.0.0:作业单客户订单号
        } // LogisticsNo

        /// <summary>
        /// Kept as a string, so no date format is enforced here. Callers must agree on one format
        /// for sorting and comparing.
        /// </summary>
        private string _custDate = string.Empty;   //物流委托书作业单制单日期

        [ModelDB]
        public string CustDate
        {   //【作业单】【制单日期】
            //addon begin [20201208 15:04:02] AutoCodeMaker HC.ChnCharInfo 2.0.0:作业单制单日期
            get { return _custDate;}
            set {_custDate = value;}
            //addon end [20201208 15:04:02] AutoCodeMaker HC.ChnCharInfo 2.0.0:作业单制单日期
        } // CustDate

        private string _custName = string.Empty;   //物流委托书作业单委托单位

        [ModelDB]
        public string CustName
        {   //【作业单】【委托单位】
            //addon begin [20201208 15:04:02] AutoCodeMaker HC.ChnCharInfo 2.0.0:作业单委托单位
            get { return _custName;}
            set {_custName = value;}
            //addon end [20201208 15:04:02] AutoCodeMaker HC.ChnCharInfo 2.0.0:作业单委托单位
        } // CustName

        private string _custName_Ref = string.Empty;   //物流委托书作业单委托单位

        public string CustName_Ref
        {   //【作业单】【委托单位】【设置放大器地址时显示值】
            //addon begin [20201208 15:04:02] AutoCodeMaker HC.ChnCharInfo 2.0.0:作业单委托单位对应名称参照
            get { return _custName_Ref;}
            set {_custName_Ref = value;}
            //addon end [20201208 15:04:02] AutoCodeMaker HC.ChnCharInfo 2.0.0:作业单委托单位对应名称参照
        } // CustName_Ref

        private string _sales = string.Empty;   //物流委托书作业单销售员

        [ModelDB]
        public string Sales
        {   //【作业单】【销售员】
            //addon begin [20201208 15:04:02] AutoCodeMaker HC.ChnCharInfo 2.0.0:作业单销售员
            get { return _sales;}
            set {_sales = value;}
            //addon end [20201208 15:04:02] AutoCodeMaker HC.ChnCharInfo 2.0.0:作业单销售员
        } // Sales

        private string _sales_Ref = string.Empty;   //物流委托书作业单销售员

        public string Sales_Ref
        {   //【作业单】【销售员】【设置放大器地址时显示值】
            //addon begin [20201208 15:04:02] AutoCodeMaker HC.ChnCharInfo 2.0.0:作业单销售员对应名称参照
            get { return _sales_Ref;}
            set {_sales_Ref = value;}
            //addon end [20201208 15:04:02] AutoCodeMaker HC.ChnCharInfo 2.0.0:作业单销售员对应名称参照
        } // Sales_Ref

        private string _containerInfo = string.Empty;   //物流委托书作业单集装箱尺寸

        [ModelDB]
        public string ContainerInfo
        {   //【作业单】【集装箱尺寸】
            //addon begin [20201208 16:33:38] AutoCodeMaker HC.ChnCharInfo 2.0.0:作业单集装箱尺寸
            get { return _containerInfo;}
            set {_containerInfo = value;}
            //addon end [20201208 16:33:38] AutoCodeMaker HC.ChnCharInfo 2.0.0:作业单集装箱尺寸
        } // ContainerInfo

        /// <summary>
        /// The container count is stored as a string, so any arithmetic on it needs parsing first
        /// and must handle empty or non-numeric values.
        /// </summary>
        private string _containerNa = string.Empty;   //物流委托书作业单集装箱个数

        [ModelDB]
        public string ContainerNa
        {   //【作业单】【集装箱个数】
            get { return _containerNa;}
            set {_containerNa = value;}
        } // ContainerNa

        private string _voyVeg = string.Empty;   //物流委托书作业单船名

        [ModelDB]
        public string VoyVeg
        {   //【作业单】【船名】
            //addon begin [20201208 16:33:38] AutoCodeMaker HC.ChnCharInfo 2.0.0:作业单船名
            get { return _voyVeg;}
            set {_voyVeg = value;}
            //addon end [20201208 16:33:38] AutoCodeMaker HC.ChnCharInfo 2.0.0:作业单船名
        } // VoyVeg

        /// <summary>
        /// Display text shown for VoyVeg. Its shape matches the VESSELVOYNO field on
        /// WlBsCardHeadRefTruckVoyInfo below.
        /// </summary>
        private string _voyVeg_Ref = string.Empty;   //物流委托书作业单船名

        public string VoyVeg_Ref
        {   //【作业单】【船名】【设置放大器地址时显示值】
            //addon begin [20201208 16:33:38] AutoCodeMaker HC.ChnCharInfo 2.0.0:作业单船名对应航次参照
            get { return _voyVeg_Ref;}
            set {_voyVeg_Ref = value;}
            //addon end [20201208 16:33:38] AutoCodeMaker HC.ChnCharInfo 2.0.0:作业单船名对应航次参照
        } // VoyVeg_Ref

        private string _etDate = string.Empty;   //物流委托书作业单开航日期

        [ModelDB]
        public string EtDate
        {   //【作业单】【开航日期】
            //addon begin [20201208 15:04:02] AutoCodeMaker HC.ChnCharInfo 2.0.0:作业单开航日期
            get { return _etDate;}
            set {_etDate = value;}
            //addon end [20201208 15:04:02] AutoCodeMaker HC.ChnCharInfo 2.0.0:作业单开航日期
        } // EtDate

        /// <summary>
        /// Stored as a string like the other dates. An empty value means no cut-off date has been
        /// entered.
        /// </summary>
        private string _endPortDate = string.Empty;   //物流委托书作业单截重柜日期

        [ModelDB]
        public string EndPortDate
        {   //【作业单】【截重柜日期】
            //addon begin [20201208 15:04:02] AutoCodeMaker HC.ChnCharInfo 2.0.0:作业单截重柜日期
            get { return _endPortDate;}
            set {_endPortDate = value;}
            //addon end [20201208 15:04:02] AutoCodeMaker HC.ChnCharInfo 2.0.0:作业单截重柜日期
        } // EndPortDate

        private string _mblNo = string.Empty;   //物流委托书作业单提单号

        [ModelDB]
        public string MblNo
        {   //【作业单】【提单号】
            get { return _mblNo;}
            set {_mblNo = value;}
        } // MblNo

        private string _sendYard = string.Empty;   //物流委托书作业单发柜堆场

        [ModelDB]
        public string SendYard
        {   //【作业单】【发柜堆场】
            //addon begin [20201208 15:04:02] AutoCodeMaker HC.ChnCharInfo 2.0.0:作业单发柜堆场
            get { return _sendYard;}
            set {_sendYard = value;}
            //addon end [20201208 15:04:02] AutoCodeMaker HC.ChnCharInfo 2.0.0:作业单发柜堆场
        } // SendYard

        private string _sendYard_Ref = string.Empty;   //物流委托书作业单发柜堆场

        public string SendYard_Ref
        {   //【作业单】【发柜堆场】【设置放大器地址时显示值】
            //addon begin [20201208 15:04:02] AutoCodeMaker HC.ChnCharInfo 2.0.0:作业单发柜堆场对应名称参照
            get { return _sendYard_Ref;}
            set {_sendYard_Ref = value;}
            //addon end [20201208 15:04:02] AutoCodeMaker HC.ChnCharInfo 2.0.0:作业单发柜堆场对应名称参照
        } // SendYard_Ref

        private string _rtnYard = string.Empty;   //物流委托书作业单送回堆场

        [ModelDB]
        public string RtnYard
        {   //【作业单】【送回堆场】
            //addon begin [20201208 15:04:02] AutoCodeMaker HC.ChnCharInfo 2.0.0:作业单送回堆场
            get { return _rtnYard;}
            set {_rtnYard = value;}
            //addon end [20201208 15:04:02] AutoCodeMaker HC.ChnCharInfo 2.0.0:作业单送回堆场
        } // RtnYard

        private string _rtnYard_Ref = string.Empty;   //物流委托书作业单送回堆场

        public string RtnYard_Ref
        {   //【作业单】【送回堆场】【设置放大器地址时显示值】
            //addon begin [20201208 15:04:02] AutoCodeMaker HC.ChnCharInfo 2.0.0:作业单送回堆场对应名称参照
            get { return _rtnYard_Ref;}
            set {_rtnYard_Ref = value;}
            //addon end [20201208 15:04:02] AutoCodeMaker HC.ChnCharInfo 2.0.0:作业单送回堆场对应名称参照
        } // RtnYard_Ref

        private string _dstArea = string.Empty;   //物流委托书作业单目的区域

        [ModelDB]
        public string DstArea
        {   //【作业单】【目的区域】
            //addon begin [20201208 15:04:02] AutoCodeMaker HC.ChnCharInfo 2.0.0:作业单目的区域
            get { return _dstArea;}
            set {_dstArea = value;}
            //addon end [20201208 15:04:02] AutoCodeMaker HC.ChnCharInfo 2.0.0:作业单目的区域
        } // DstArea

        private string _detiNation = string.Empty;   //物流委托书作业单目的地

        [ModelDB]
        public string DetiNation
        {   //【作业单】【目的地】
            //addon begin [20201208 15:04:02] AutoCodeMaker HC.ChnCharInfo 2.0.0:作业单目的地
            get { return _detiNation;}
            set {_detiNation = value;}
            //addon end [20201208 15:04:02] AutoCodeMaker HC.ChnCharInfo 2.0.0:作业单目的地
        } // DetiNation

        private string _factoryAddr = string.Empty;   //物流委托书作业单工厂地址

        [ModelDB]
        public string FactoryAddr
        {   //【作业单】【工厂地址】
            //addon begin [20201208 15:04:02] AutoCodeMaker HC.ChnCharInfo 2.0.0:作业单工厂地址
            get { return _factoryAddr;}
            set {_factoryAddr = value;}
            //addon end [20201208 15:04:02] AutoCodeMaker HC.ChnCharInfo 2.0.0:作业单工厂地址
        } // FactoryAddr

        private string _linkTel = string.Empty;   //物流委托书作业单联系电话

        [ModelDB]
        public string LinkTel
        {   //【作业单】【联系电话】
            //addon begin [20201208 15:04:02] AutoCodeMaker HC.ChnCharInfo 2.0.0:作业单联系电话
            get { return _linkTel;}
            set {_linkTel = value;}
            //addon end [20201208 15:04:02] AutoCodeMaker HC.ChnCharInfo 2.0.0:作业单联系电话
        } // LinkTel

        private string _linkMan = string.Empty;   //物流委托书作业单联系人

        [ModelDB]
        public string LinkMan
        {   //【作业单】【联系人】
            //addon begin [20201208 15:04:02] AutoCodeMaker HC.ChnCharInfo 2.0.0:作业单联系人
            get { return _linkMan;}
            set {_linkMan = value;}
            //addon end [20201208 15:04:02] AutoCodeMaker HC.ChnCharInfo 2.0.0:作业单联系人
        } // LinkMan

        private string _remark = string.Empty;   //物流委托书作业单备注

        [ModelDB]
        public string Remark
        {   //【作业单】【备注】
            get { return _remark;}
            set {_remark = value;}
        } // Remark

        /// <summary>
        /// The table name is set in the constructor, so every new instance already points at
        /// tWlBsCardHead before it is saved or queried.
        /// </summary>
        public WlBsCardHead()
        {
            this.TableName = "tWlBsCardHead";  //指定物流委托书作业单业务对象数据库保存表名
        } // WlBsCardHead

    }//class WlBsCardHead

    /// <summary>
    /// Lookup row for the department reference. OrgCode and OrgName pair with the header's OrgCode
    /// and OrgName.
    /// </summary>
    public class WlBsCardHeadRefBmOrg
    {
        private string _orgCode;
        private string _orgName;
        public string OrgCode
        {
            get { return _orgCode; }
            set { _orgCode = value; }
        }
        public string OrgName
        {
            get { return _orgName; }
            set { _orgName = value; }
        }
    }
    /// <summary>
    /// Lookup row for client references. The upper-case property names keep the source column
    /// spelling, so renaming them would break binding by name.
    /// </summary>
    public class WlBsCardHeadRefTruckClient
    {
        private string _codeName;
        private string _shortName;
        public string CODENAME
        {
            get { return _codeName; }
            set { _codeName = value; }
        }
        public string SHORTNAME
        {
            get { return _shortName; }
            set { _shortName = value; }
        }
    }
    /// <summary>
    /// Lookup row for user references such as the operator and salesperson, which pair with
    /// UserCode and Sales.
    /// </summary>
    public class WlBsCardHeadRefTruckUser
    {
        private string _codeName;
        private string _showName;
        public string CODENAME
        {
            get { return _codeName; }
            set { _codeName = value; }
        }
        public string SHOWNAME
        {
            get { return _showName; }
            set { _showName = value; }
        }
    }
    /// <summary>
    /// Lookup row for vessel and voyage references. VOID is the code and VESSELVOYNO the display
    /// text.
    /// </summary>
    public class WlBsCardHeadRefTruckVoyInfo
    {
        private string _voId;
        private string _vesselVoyNo;
        public string VOID
        {
            get { return _voId; }
            set { _voId = value; }
        }
        public string VESSELVOYNO
        {
            get { return _vesselVoyNo; }
            set { _vesselVoyNo = value; }
        }
    }
} // CalbeRo.Areas.TruckMng.Models.WlBsCard
