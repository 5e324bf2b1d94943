/*
 * Holds one sea booking order as a flat set of private fields. Each field is exposed through a
 * get/set property that stores and returns the value with no checks, conversion or side effects.
 * Nothing in the class loads, saves or links the values, so any rule between them is up to the
 * code that fills it, such as an ID matching its text or a count matching its figure. Unset
 * strings read as null, numbers as 0, flags as false and dates as DateTime.MinValue.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;


namespace CalbeRo.Models
{
    public class CrmSeaeorderEntity
    {
        /// <summary>
        /// The empty constructor leaves every field at its type's default, so callers set
        /// properties one at a time, for example with an object initializer.
        /// </summary>
        public CrmSeaeorderEntity() { }

        /// <summary>
        /// _ORDNO and _BSNO are separate string keys; the class never derives one from the other or
        /// requires either to be set.
        /// </summary>
        private string _ORDNO;
        private string _BSNO;
        /// <summary>
        /// The status is held as text, so comparisons against status codes are string comparisons,
        /// and any other text, including null, is stored as given.
        /// </summary>
        private string _ORSTATUS;
        private string _ORREASON;
        /// <summary>
        /// _BSDATE is a non-nullable DateTime, so an order whose date was never set reports
        /// DateTime.MinValue instead of null; callers needing "no date" must test for that value.
        /// </summary>
        private DateTime _BSDATE;
        private string _MBLNO;
        private string _CUSTOMERNAME;
        private string _ORDTYPE;
        /// <summary>
        /// _SHIPPERID, _CONSIGNEEID and _NOTIFYPARTYID sit beside the text fields _SHIPPER,
        /// _CONSIGNEE and _NOTIFYPARTY; each pair is stored independently, so changing one never
        /// updates the other.
        /// </summary>
        private string _SHIPPERID;
        private string _CONSIGNEEID;
        private string _NOTIFYPARTYID;
        private string _SHIPPER;
        private string _CONSIGNEE;
        private string _NOTIFYPARTY;
        private string _VESSEL;
        private string _VOYNO;
        /// <summary>
        /// Like the other DateTime fields here, _ETD cannot be null and defaults to
        /// DateTime.MinValue.
        /// </summary>
        private DateTime _ETD;
        private string _PlACERECEIPT;
        /// <summary>
        /// The port and destination places each come as an ID plus a text field, while
        /// _PlACERECEIPT has only the text field.
        /// </summary>
        private string _PORTLOADID;
        private string _PORTLOAD;
        private string _PORTDISCHARGEID;
        private string _PORTDISCHARGE;
        private string _PLACEDELIVERYID;
        private string _PLACEDELIVERY;
        private string _DESTINATIONID;
        private string _DESTINATION;
        private string _NOBILL;
        private string _ISSUETYPE;
        /// <summary>
        /// _ISSUEDATE reads DateTime.MinValue when the issue date was never assigned.
        /// </summary>
        private DateTime _ISSUEDATE;
        private string _ISSUEPLACE;
        private string _BLFRT;
        private string _PREPARDAT;
        private string _PAYABLEAT;
        private string _SERVICE;
        private string _MARKS;
        /// <summary>
        /// _NOPKGS, _GROSSWEIGHT and _MEASUREMENT are strings, while _PKGS, _KGS and _CBM hold
        /// numbers; the class keeps text and numeric fields apart and never converts between them.
        /// </summary>
        private string _NOPKGS;
        private string _DESCRIPTION;
        private string _GOODSNAME;
        private string _GROSSWEIGHT;
        private string _MEASUREMENT;
        /// <summary>
        /// _PKGS is an int and _KGS and _CBM are decimals, so an unset value reads 0 and cannot be
        /// told from an explicit zero; negative values are accepted as well.
        /// </summary>
        private int _PKGS;
        private string _KINDPKGS;
        private decimal _KGS;
        private decimal _CBM;
        /// <summary>
        /// _TOTALNO and _CNTRTOTAL hold totals as text; nothing in this class sums other fields
        /// into them.
        /// </summary>
        private string _TOTALNO;
        private string _CNTRTOTAL;
        private string _INPUTBY;
        private string _INVNO;
        private string _CARGOID;
        /// <summary>
        /// The goods-class, number and temperature fields from _DCLASS to _TEMPMIN are free text,
        /// so no limit is parsed and TEMPMAX is never checked against TEMPMIN.
        /// </summary>
        private string _DCLASS;
        private string _DUNNO;
        private string _REEFERF;
        private string _TEMPID;
        private string _TEMPSET;
        private string _TEMPMAX;
        private string _TEMPMIN;
        /// <summary>
        /// _CUSTOMSNUM is an int that reads 0 until set.
        /// </summary>
        private int _CUSTOMSNUM;
        private string _REMARK;
        /// <summary>
        /// The bool flags from _STATUS1 through _SERVICE10 are independent; none sets or clears
        /// another, and each reads false until assigned.
        /// </summary>
        private bool _STATUS1;
        private bool _STATUS2;
        private bool _STATUS3;
        private bool _STATUS4;
        private bool _STATUS5;
        private bool _ISFUMIGATION;
        private bool _ISSTORAGE;
        private bool _ISLAND;
        private bool _ISCUSTOMS;
        private bool _ISINSPECTION;
        private bool _ISBOOKING;
        private bool _ISAGENT;
        private bool _ISHBLNO;
        private bool _SERVICE9;
        private bool _SERVICE10;
        private string _STLNAME;
        private DateTime _STLDATE;
        /// <summary>
        /// _OCEANFEE stores an amount with no currency of its own, so a reader has to pair it with
        /// _ISUSD.
        /// </summary>
        private decimal _OCEANFEE;
        private bool _ISUSD;
        private bool _ISCOMMISSIONBACK;
        /// <summary>
        /// The carrier and forwarder contact fields are plain strings, and no phone or email format
        /// is checked on assignment.
        /// </summary>
        private string _CARRIER;
        private string _CARRIERATTN;
        private string _CARRIERTEL;
        private string _CARRIEREMAIL;
        private string _FORWARDER;
        private string _FORWARDERATTN;
        private string _FORWARDERTEL;
        private string _FORWARDEREMAIL;
        /// <summary>
        /// _SALE, _OP, _DOC and _AUDITOPERATOR are stored exactly as given, with no lookup or
        /// trimming.
        /// </summary>
        private string _SALE;
        private string _BLTYPE;
        private string _OP;
        private string _DOC;
        private string _AUDITOPERATOR;
        /// <summary>
        /// _AUDITDATE reads DateTime.MinValue for an order that has not been given an audit date.
        /// </summary>
        private DateTime _AUDITDATE;

        #region   公共属性
        /// <summary>
        /// 订舱编号
        /// </summary>
        public string ORDNO
        {
            // Returns whatever was last assigned, which is null for a new instance.
            get { return _ORDNO; }
            set { _ORDNO = value; }
        }
        /// <summary>
        /// 业务编号
        /// </summary>
        public string BSNO
        {
            get { return _BSNO; }
            set { _BSNO = value; }
        }
        /// <summary>
        /// 订舱状态   订舱申请(1)、修改申请(2)、订舱确认(3)、修改确认(4)、取消申请(5)、订舱释放(7)
        /// </summary>
        public string ORSTATUS
        {
            // The setter accepts any text, so a value outside the listed codes, or null, is stored
            // and returned unchanged.
            get { return _ORSTATUS; }
            set { _ORSTATUS = value; }
        }
        /// <summary>
        /// 订舱原因代码
        /// </summary>
        public string ORREASON
        {
            get { return _ORREASON; }
            set { _ORREASON = value; }
        }
        /// <summary>
        /// 订舱日期
        /// </summary>
        public DateTime BSDATE
        {
            // Returns DateTime.MinValue when BSDATE was never set.
            get { return _BSDATE; }
            set { _BSDATE = value; }
        }
        /// <summary>
        /// 分单号
        /// </summary>
        public string MBLNO
        {
            get { return _MBLNO; }
            set { _MBLNO = value; }
        }
        /// <summary>
        /// 客户
        /// </summary>
        public string CUSTOMERNAME
        {
            get { return _CUSTOMERNAME; }
            set { _CUSTOMERNAME = value; }
        }
        /// <summary>
        /// 货主代码--名称
        /// </summary>
        public string SHIPPERID
        {
            // Stored separately from SHIPPER, so setting one leaves the other as it was.
            get { return _SHIPPERID; }
            set { _SHIPPERID = value; }
        }
        /// <summary>
        /// 收货人代码--名称
        /// </summary>
        public string CONSIGNEEID
        {
            get { return _CONSIGNEEID; }
            set { _CONSIGNEEID = value; }
        }
        /// <summary>
        /// 通知人代码--名称
        /// </summary>
        public string NOTIFYPARTYID
        {
            get { return _NOTIFYPARTYID; }
            set { _NOTIFYPARTYID = value; }
        }
        /// <summary>
        /// 托运人
        /// </summary>
        public string SHIPPER
        {
            get { return _SHIPPER; }
            set { _SHIPPER = value; }
        }
        /// <summary>
        /// 收货人
        /// </summary>
        public string CONSIGNEE
        {
            get { return _CONSIGNEE; }
            set { _CONSIGNEE = value; }
        }
        /// <summary>
        /// 通知人
        /// </summary>
        public string NOTIFYPARTY
        {
            get { return _NOTIFYPARTY; }
            set { _NOTIFYPARTY = value; }
        }
        /// <summary>
        /// 船名
        /// </summary>
        public string VESSEL
        {
            get { return _VESSEL; }
            set { _VESSEL = value; }
        }
        /// <summary>
        /// 航次
        /// </summary>
        public string VOYNO
        {
            get { return _VOYNO; }
            set { _VOYNO = value; }
        }
        /// <summary>
        /// 预计开船日期
        /// </summary>
        public DateTime ETD
        {
            get { return _ETD; }
            set { _ETD = value; }
        }
        /// <summary>
        /// 收货地
        /// </summary>
        public string PlACERECEIPT
        {
            // The name keeps the lowercase l of its field, and since C# names are case-sensitive,
            // callers must spell it PlACERECEIPT exactly.
            get { return _PlACERECEIPT; }
            set { _PlACERECEIPT = value; }
        }
        /// <summary>
        /// Stored independently of PORTLOAD; neither is filled from the other.
        /// </summary>
        public string PORTLOADID
        {
            get { return _PORTLOADID; }
            set { _PORTLOADID = value; }
        }
        /// <summary>
        /// 装货港中文
        /// </summary>
        public string PORTLOAD
        {
            get { return _PORTLOAD; }
            set { _PORTLOAD = value; }
        }
        /// <summary>
        /// Stored independently of PORTDISCHARGE; assigning one leaves the other unchanged.
        /// </summary>
        public string PORTDISCHARGEID
        {
            get { return _PORTDISCHARGEID; }
            set { _PORTDISCHARGEID = value; }
        }
        /// <summary>
        /// 卸货港
        /// </summary>
        public string PORTDISCHARGE
        {
            get { return _PORTDISCHARGE; }
            set { _PORTDISCHARGE = value; }
        }
        /// <summary>
        /// Stored independently of PLACEDELIVERY; assigning one leaves the other unchanged.
        /// </summary>
        public string PLACEDELIVERYID
        {
            get { return _PLACEDELIVERYID; }
            set { _PLACEDELIVERYID = value; }
        }
        /// <summary>
        /// 交货地
        /// </summary>
        public string PLACEDELIVERY
        {
            get { return _PLACEDELIVERY; }
            set { _PLACEDELIVERY = value; }
        }
        /// <summary>
        /// Stored independently of DESTINATION; assigning one leaves the other unchanged.
        /// </summary>
        public string DESTINATIONID
        {
            get { return _DESTINATIONID; }
            set { _DESTINATIONID = value; }
        }
        /// <summary>
        /// 目的地
        /// </summary>
        public string DESTINATION
        {
            get { return _DESTINATION; }
            set { _DESTINATION = value; }
        }
        /// <summary>
        /// 提单份数/正本份数
        /// </summary>
        public string NOBILL
        {
            get { return _NOBILL; }
            set { _NOBILL = value; }
        }
        /// <summary>
        /// 签单类型
        /// </summary>
        public string ISSUETYPE
        {
            get { return _ISSUETYPE; }
            set { _ISSUETYPE = value; }
        }
        /// <summary>
        /// 签单日期
        /// </summary>
        public DateTime ISSUEDATE
        {
            get { return _ISSUEDATE; }
            set { _ISSUEDATE = value; }
        }
        /// <summary>
        /// 签单地点
        /// </summary>
        public string ISSUEPLACE
        {
            get { return _ISSUEPLACE; }
            set { _ISSUEPLACE = value; }
        }
        /// <summary>
        /// 运费支付
        /// </summary>
        public string BLFRT
        {
            get { return _BLFRT; }
            set { _BLFRT = value; }
        }
        /// <summary>
        /// 预付地点
        /// </summary>
        public string PREPARDAT
        {
            get { return _PREPARDAT; }
            set { _PREPARDAT = value; }
        }
        /// <summary>
        /// 到付地点
        /// </summary>
        public string PAYABLEAT
        {
            get { return _PAYABLEAT; }
            set { _PAYABLEAT = value; }
        }
        /// <summary>
        /// 服务类型
        /// </summary>
        public string SERVICE
        {
            get { return _SERVICE; }
            set { _SERVICE = value; }
        }
        /// <summary>
        /// 唛头
        /// </summary>
        public string MARKS
        {
            get { return _MARKS; }
            set { _MARKS = value; }
        }
        /// <summary>
        /// 订舱件数 /总件数
        /// </summary>
        public string NOPKGS
        {
            get { return _NOPKGS; }
            set { _NOPKGS = value; }
        }
        /// <summary>
        /// 包装描述
        /// </summary>
        public string DESCRIPTION
        {
            get { return _DESCRIPTION; }
            set { _DESCRIPTION = value; }
        }
        /// <summary>
        /// 货描
        /// </summary>
        public string GOODSNAME
        {
            get { return _GOODSNAME; }
            set { _GOODSNAME = value; }
        }
        /// <summary>
        /// 毛重计量单位
        /// </summary>
        public string GROSSWEIGHT
        {
            get { return _GROSSWEIGHT; }
            set { _GROSSWEIGHT = value; }
        }
        /// <summary>
        /// 体积计量单位
        /// </summary>
        public string MEASUREMENT
        {
            get { return _MEASUREMENT; }
            set { _MEASUREMENT = value; }
        }
        /// <summary>
        /// 订舱件数
        /// </summary>
        public int PKGS
        {
            // PKGS is numeric while NOPKGS is text; assigning one never updates the other.
            get { return _PKGS; }
            set { _PKGS = value; }
        }
        /// <summary>
        /// 订舱包装种类
        /// </summary>
        public string KINDPKGS
        {
            get { return _KINDPKGS; }
            set { _KINDPKGS = value; }
        }
        /// <summary>
        /// 订舱毛重
        /// </summary>
        public decimal KGS
        {
            // Any decimal is accepted here, including zero and negative values, and the same holds
            // for CBM.
            get { return _KGS; }
            set { _KGS = value; }
        }
        /// <summary>
        /// 订舱体积
        /// </summary>
        public decimal CBM
        {
            get { return _CBM; }
            set { _CBM = value; }
        }
        /// <summary>
        /// 总件数
        /// </summary>
        public string TOTALNO
        {
            get { return _TOTALNO; }
            set { _TOTALNO = value; }
        }
        /// <summary>
        /// 总箱数
        /// </summary>
        public string CNTRTOTAL
        {
            get { return _CNTRTOTAL; }
            set { _CNTRTOTAL = value; }
        }
        /// <summary>
        /// 制单人员
        /// </summary>
        public string INPUTBY
        {
            get { return _INPUTBY; }
            set { _INPUTBY = value; }
        }
        /// <summary>
        /// 发票号
        /// </summary>
        public string INVNO
        {
            get { return _INVNO; }
            set { _INVNO = value; }
        }
        /// <summary>
        /// CARGOID is held as given and returned unchanged; no other field depends on it.
        /// </summary>
        public string CARGOID
        {
            get { return _CARGOID; }
            set { _CARGOID = value; }
        }
        /// <summary>
        /// 危险品等级
        /// </summary>
        public string DCLASS
        {
            get { return _DCLASS; }
            set { _DCLASS = value; }
        }
        /// <summary>
        /// 危险品编号
        /// </summary>
        public string DUNNO
        {
            get { return _DUNNO; }
            set { _DUNNO = value; }
        }
        /// <summary>
        /// 冷藏类型
        /// </summary>
        public string REEFERF
        {
            get { return _REEFERF; }
            set { _REEFERF = value; }
        }
        /// <summary>
        /// 温度 单位
        /// </summary>
        public string TEMPID
        {
            get { return _TEMPID; }
            set { _TEMPID = value; }
        }
        /// <summary>
        /// 温度设定值
        /// </summary>
        public string TEMPSET
        {
            get { return _TEMPSET; }
            set { _TEMPSET = value; }
        }
        /// <summary>
        /// 可走最高温度 
        /// </summary>
        public string TEMPMAX
        {
            get { return _TEMPMAX; }
            set { _TEMPMAX = value; }
        }
        /// <summary>
        /// 可走最低温度
        /// </summary>
        public string TEMPMIN
        {
            get { return _TEMPMIN; }
            set { _TEMPMIN = value; }
        }
        /// <summary>
        /// 重点关注箱数
        /// </summary>
        public int CUSTOMSNUM
        {
            // Returns 0 when unset, the same as an explicit zero.
            get { return _CUSTOMSNUM; }
            set { _CUSTOMSNUM = value; }
        }
        /// <summary>
        /// 订舱类型
        /// </summary>
        public string ORDTYPE
        {
            get { return _ORDTYPE; }
            set { _ORDTYPE = value; }
        }
        /// <summary>
        /// 备注
        /// </summary>
        public string REMARK
        {
            get { return _REMARK; }
            set { _REMARK = value; }
        }
        /// <summary>
        /// 空放
        /// </summary>
        public bool STATUS1
        {
            // Each status flag defaults to false, and setting STATUS1 has no effect on STATUS2
            // through STATUS5.
            get { return _STATUS1; }
            set { _STATUS1 = value; }
        }
        /// <summary>
        /// 重柜
        /// </summary>
        public bool STATUS2
        {
            get { return _STATUS2; }
            set { _STATUS2 = value; }
        }
        /// <summary>
        /// 拆单
        /// </summary>
        public bool STATUS3
        {
            get { return _STATUS3; }
            set { _STATUS3 = value; }
        }
        /// <summary>
        /// 拼箱
        /// </summary>
        public bool STATUS4
        {
            get { return _STATUS4; }
            set { _STATUS4 = value; }
        }
        /// <summary>
        /// 通返
        /// </summary>
        public bool STATUS5
        {
            get { return _STATUS5; }
            set { _STATUS5 = value; }
        }
        /// <summary>
        /// 要求提供熏蒙证明
        /// </summary>
        public bool ISFUMIGATION
        {
            get { return _ISFUMIGATION; }
            set { _ISFUMIGATION = value; }
        }
        /// <summary>
        /// 存仓单
        /// </summary>
        public bool ISSTORAGE
        {
            get { return _ISSTORAGE; }
            set { _ISSTORAGE = value; }
        }
        /// <summary>
        /// 起重服务号
        /// </summary>
        public bool ISLAND
        {
            get { return _ISLAND; }
            set { _ISLAND = value; }
        }
        /// <summary>
        /// 报关证明
        /// </summary>
        public bool ISCUSTOMS
        {
            get { return _ISCUSTOMS; }
            set { _ISCUSTOMS = value; }
        }
        /// <summary>
        /// 出口检验证书
        /// </summary>
        public bool ISINSPECTION
        {
            get { return _ISINSPECTION; }
            set { _ISINSPECTION = value; }
        }
        /// <summary>
        /// CSO确认号
        /// </summary>
        public bool ISBOOKING
        {
            get { return _ISBOOKING; }
            set { _ISBOOKING = value; }
        }
        /// <summary>
        /// 代理提单
        /// </summary>
        public bool ISAGENT
        {
            get { return _ISAGENT; }
            set { _ISAGENT = value; }
        }
        /// <summary>
        /// 带提单号
        /// </summary>
        public bool ISHBLNO
        {
            get { return _ISHBLNO; }
            set { _ISHBLNO = value; }
        }
        /// <summary>
        /// 需要货代签收文件
        /// </summary>
        public bool SERVICE9
        {
            get { return _SERVICE9; }
            set { _SERVICE9 = value; }
        }
        /// <summary>
        /// 满性能货物集装箱证书
        /// </summary>
        public bool SERVICE10
        {
            get { return _SERVICE10; }
            set { _SERVICE10 = value; }
        }
        /// <summary>
        /// STLNAME and STLDATE are set independently, so STLDATE can read DateTime.MinValue while
        /// STLNAME already holds a value.
        /// </summary>
        public string STLNAME
        {
            get { return _STLNAME; }
            set { _STLNAME = value; }
        }
        public DateTime STLDATE
        {
            get { return _STLDATE; }
            set { _STLDATE = value; }
        }
        /// <summary>
        /// OCEANFEE
        /// </summary>
        public decimal OCEANFEE
        {
            // The amount does not carry its currency; read ISUSD alongside it.
            get { return _OCEANFEE; }
            set { _OCEANFEE = value; }
        }
        /// <summary>
        /// 订舱费美元 ,1美元 0人民币
        /// </summary>
        public bool ISUSD
        {
            // An instance that never sets ISUSD reads false, the same as one explicitly marked
            // that way.
            get { return _ISUSD; }
            set { _ISUSD = value; }
        }
        /// <summary>
        /// ISCOMMISSIONBACK reads false until assigned.
        /// </summary>
        public bool ISCOMMISSIONBACK
        {
            get { return _ISCOMMISSIONBACK; }
            set { _ISCOMMISSIONBACK = value; }
        }
        #region 订舱工作单
        /// <summary>
        /// 货运联系人员
        /// </summary>
        public string CARRIER
        {
            get { return _CARRIER; }
            set { _CARRIER = value; }
        }
        /// <summary>
        /// 货运联系人
        /// </summary>
        public string CARRIERATTN
        {
            get { return _CARRIERATTN; }
            set { _CARRIERATTN = value; }
        }
        /// <summary>
        /// 货运人员联系电话
        /// </summary>
        public string CARRIERTEL
        {
            get { return _CARRIERTEL; }
            set { _CARRIERTEL = value; }
        }
        /// <summary>
        /// 货运人员联系邮箱
        /// </summary>
        public string CARRIEREMAIL
        {
            get { return _CARRIEREMAIL; }
            set { _CARRIEREMAIL = value; }
        }
        /// <summary>
        /// 货代联系人员
        /// </summary>
        public string FORWARDER
        {
            get { return _FORWARDER; }
            set { _FORWARDER = value; }
        }
        /// <summary>
        /// 货代联系人
        /// </summary>
        public string FORWARDERATTN
        {
            get { return _FORWARDERATTN; }
            set { _FORWARDERATTN = value; }
        }
        /// <summary>
        /// 货代联系电话
        /// </summary>
        public string FORWARDERTEL
        {
            get { return _FORWARDERTEL; }
            set { _FORWARDERTEL = value; }
        }
        /// <summary>
        /// 货代联系邮箱
        /// </summary>
        public string FORWARDEREMAIL
        {
            get { return _FORWARDEREMAIL; }
            set { _FORWARDEREMAIL = value; }
        }
        /// <summary>
        /// 业务
        /// </summary>
        public string SALE
        {
            get { return _SALE; }
            set { _SALE = value; }
        }
        /// <summary>
        /// 配载编号
        /// </summary>
        public string BLTYPE
        {
            get { return _BLTYPE; }
            set { _BLTYPE = value; }
        }
        /// <summary>
        /// 操作
        /// </summary>
        public string OP
        {
            get { return _OP; }
            set { _OP = value; }
        }
        /// <summary>
        /// 单证
        /// </summary>
        public string DOC
        {
            get { return _DOC; }
            set { _DOC = value; }
        }
        /// <summary>
        /// 审核人
        /// </summary>
        public string AUDITOPERATOR
        {
            get { return _AUDITOPERATOR; }
            set { _AUDITOPERATOR = value; }
        }
        /// <summary>
        /// 审核日期
        /// </summary>
        public DateTime AUDITDATE
        {
            // Reads DateTime.MinValue until an audit date is assigned.
            get { return _AUDITDATE; }
            set { _AUDITDATE = value; }
        }
        #endregion

        #endregion
    }
}
