/*
 * Defines plain data holders in the CalbeRo.Models namespace that only store values and contain no
 * logic. OpSeaeHSEntity keeps private backing fields behind matching get/set properties: two
 * parallel groups of package, weight and measurement values suffixed 1 and 2, overall KGS and CBM
 * totals, and audit fields. JsonWmsInEntity exposes public underscore fields directly and adds
 * numbered WmsIn properties that alias eleven of those fields, and its region header says their
 * order must match the JS template. Each group class wraps a single list of element entities. No
 * member validates, computes or synchronises values, so KGS is not derived from CARGOGROSSWT1 and
 * CARGOGROSSWT2.
 */
using System;
using System.Collections.Generic;
using System.Web;

using System.ComponentModel.DataAnnotations;

namespace CalbeRo.Models
{
    /// <summary>
    /// SEA回传海关返回(单证管理)
    /// </summary>
    public class OpSeaeHSEntity
    {
        #region
        private string _GID;
        private string _BSNO;
        private string _CNTRNO;
        private string _CARGOCODE;
        private string _CARGOID;
        /// <summary>
        /// Begins the first cargo group; each field suffixed 1 has a counterpart suffixed 2
        /// starting at _PKGS2, and nothing keeps the two groups consistent.
        /// </summary>
        private int _PKGS1;
        private string _KINDPKGS1;
        private string _NOPKGS1;
        private decimal _CARGOGROSSWT1;
        private decimal _CARGOMEASUREMENT1;

        private int _PKGS2;
        private string _KINDPKGS2;
        private string _NOPKGS2;
        private decimal _CARGOGROSSWT2;
        private decimal _CARGOMEASUREMENT2;

        /// <summary>
        /// _KGS and _CBM are stored on their own; no code here sums the two weight or measurement
        /// groups into them, so callers must set them explicitly.
        /// </summary>
        private decimal _KGS;
        private decimal _CBM;

        private string _CONSIGNMENTNO;
        private string _COUNTRYCODE;
        private string _REMARK;

        private string _CREATEUSER;
        /// <summary>
        /// DateTime is a value type, so an unassigned time reads as DateTime.MinValue rather than
        /// null, and a missing time cannot be told apart from that value.
        /// </summary>
        private DateTime _CREATETIME;
        private string _MODIFIEDUSER;
        private DateTime _MODIFIEDTIME;
        #endregion Model

        #region Model
        /// <summary>
        /// Leaves every string null, every number zero and both times at DateTime.MinValue until
        /// properties are assigned.
        /// </summary>
        public OpSeaeHSEntity()
        { }

        public string GID
        {
            set { _GID = value; }
            get { return _GID; }
        }

        public string BSNO
        {
            set { _BSNO = value; }
            get { return _BSNO; }
        }

        public string CNTRNO
        {
            set { _CNTRNO = value; }
            get { return _CNTRNO; }
        }

        public string CARGOCODE
        {
            set { _CARGOCODE = value; }
            get { return _CARGOCODE; }
        }

        public string CARGOID
        {
            set { _CARGOID = value; }
            get { return _CARGOID; }
        }

        public int PKGS1
        {
            set { _PKGS1 = value; }
            get { return _PKGS1; }
        }

        public string KINDPKGS1
        {
            set { _KINDPKGS1 = value; }
            get { return _KINDPKGS1; }
        }

        public string NOPKGS1
        {
            set { _NOPKGS1 = value; }
            get { return _NOPKGS1; }
        }

        public decimal CARGOGROSSWT1
        {
            set { _CARGOGROSSWT1 = value; }
            get { return _CARGOGROSSWT1; }
        }

        public decimal CARGOMEASUREMENT1
        {
            set { _CARGOMEASUREMENT1 = value; }
            get { return _CARGOMEASUREMENT1; }
        }

        public int PKGS2
        {
            set { _PKGS2 = value; }
            get { return _PKGS2; }
        }

        public string KINDPKGS2
        {
            set { _KINDPKGS2 = value; }
            get { return _KINDPKGS2; }
        }

        public string NOPKGS2
        {
            set { _NOPKGS2 = value; }
            get { return _NOPKGS2; }
        }

        public decimal CARGOGROSSWT2
        {
            set { _CARGOGROSSWT2 = value; }
            get { return _CARGOGROSSWT2; }
        }

        public decimal CARGOMEASUREMENT2
        {
            set { _CARGOMEASUREMENT2 = value; }
            get { return _CARGOMEASUREMENT2; }
        }

        public decimal KGS
        {
            set { _KGS = value; }
            get { return _KGS; }
        }

        public decimal CBM
        {
            set { _CBM = value; }
            get { return _CBM; }
        }

        public string CONSIGNMENTNO
        {
            set { _CONSIGNMENTNO = value; }
            get { return _CONSIGNMENTNO; }
        }

        public string COUNTRYCODE
        {
            set { _COUNTRYCODE = value; }
            get { return _COUNTRYCODE; }
        }

        public string REMARK
        {
            set { _REMARK = value; }
            get { return _REMARK; }
        }

        public string CREATEUSER
        {
            set { _CREATEUSER = value; }
            get { return _CREATEUSER; }
        }

        public DateTime CREATETIME
        {
            set { _CREATETIME = value; }
            get { return _CREATETIME; }
        }

        public string MODIFIEDUSER
        {
            set { _MODIFIEDUSER = value; }
            get { return _MODIFIEDUSER; }
        }

        public DateTime MODIFIEDTIME
        {
            set { _MODIFIEDTIME = value; }
            get { return _MODIFIEDTIME; }
        }
        #endregion Model
    }
    /// <summary>
    /// 提货工单读取导入模板
    /// </summary>
    public class JsonWmsInEntity
    {
        #region Model
        /// <summary>
        /// These fields are public, so code can read or write them directly as well as through the
        /// WmsIn aliases below; both routes use the same storage.
        /// </summary>
        public string _GID;
        public string _ASSOCIATEDNO;
        public string _BLNO;
        public string _CONTRACTNO;
        public string _CNTRNO;
        public string _SEALNO;
        public string _BSNO;
        public string _CLIENTCODE;
        public string _CLIENTNAME;
        public string _CLIENTCODEOLD;
        public string _CLIENTNAMEOLD;
        public DateTime _DODATE;
        public string _STORAGECODE;
        public string _STORAGENAME;
        public string _AREACODE;
        public string _AREANAME;
        public string _GOODSCODE;
        public string _GOODSNAME;
        public string _GOODSTYPE;
        public string _GOODSMODEL;
        public string _GOODSSTANDARD;
        public decimal _GOODSPACK;
        public decimal _GOODSPACKSTOCK;
        public string _CHARGEUNIT;
        public decimal _GOODSSTOCK;
        /// <summary>
        /// Flags default to false and times to DateTime.MinValue when a row never sets them.
        /// </summary>
        public Boolean _ISLOCK;
        public DateTime _LOCKTIME;
        public string _LOCKUSER;
        public Boolean _ISDELETE;
        public DateTime _DELETETIME;
        public string _DELETEUSER;
        public string _CREATEUSER;
        public DateTime _CREATETIME;
        public string _MODIFIEDUSER;
        public DateTime _MODIFIEDTIME;
        public string _REMARK;
        public int _FREESTORAGEPERIOD;
        public decimal _GOODSKGS;
        public string _KINDPKGS;
        public decimal _ARFEE;
        public decimal _APFEE;
        public decimal _GOODSRKSL;
        #endregion Model

        #region 重写(顺序必须与JS模板对应)
        /// <summary>
        /// WmsIn1 to WmsIn11 map positional template columns onto named fields: 1 GID, 2
        /// STORAGENAME, 3 AREANAME, 4 GOODSNAME, 5 GOODSMODEL, 6 CHARGEUNIT, 7 GOODSPACK, 8
        /// GOODSRKSL, 9 ARFEE, 10 APFEE, 11 REMARK. For example, setting WmsIn8 to 5 stores 5 in
        /// _GOODSRKSL, which then reads as 5 through either name. Fields without an alias, such as
        /// _BLNO or _CNTRNO, are reachable only directly.
        /// </summary>
        public string WmsIn1
        {
            set { _GID = value; }
            get { return _GID; }
        }
        public string WmsIn2
        {
            set { _STORAGENAME = value; }
            get { return _STORAGENAME; }
        }
        public string WmsIn3
        {
            set { _AREANAME = value; }
            get { return _AREANAME; }
        }
        public string WmsIn4
        {
            set { _GOODSNAME = value; }
            get { return _GOODSNAME; }
        }
        public string WmsIn5
        {
            set { _GOODSMODEL = value; }
            get { return _GOODSMODEL; }
        }
        public string WmsIn6
        {
            set { _CHARGEUNIT = value; }
            get { return _CHARGEUNIT; }
        }
        /// <summary>
        /// WmsIn7 to WmsIn10 are decimal, so values placed at those template positions must convert
        /// to decimal, while the other positions stay strings.
        /// </summary>
        public decimal WmsIn7
        {
            set { _GOODSPACK = value; }
            get { return _GOODSPACK; }
        }
        public decimal WmsIn8
        {
            set { _GOODSRKSL = value; }
            get { return _GOODSRKSL; }
        }
        public decimal WmsIn9
        {
            set { _ARFEE = value; }
            get { return _ARFEE; }
        }
        public decimal WmsIn10
        {
            set { _APFEE = value; }
            get { return _APFEE; }
        }
        public string WmsIn11
        {
            set { _REMARK = value; }
            get { return _REMARK; }
        }
        #endregion   
    }

    /// <summary>
    /// 集装箱查询最新状态通用实体
    /// </summary>
    public class JsonOpStatusListGroupEntity
    {
        /// <summary>
        /// Starts as null because the constructor does not create a list, so callers must assign
        /// one before adding items.
        /// </summary>
        private List<JsonOpStatusListEntity> _json_OpStatusList_entities;
        //构造函数
        public JsonOpStatusListGroupEntity()
        { }

        //构成集合实体
        public List<JsonOpStatusListEntity> JsonOpStatusListEntities
        {
            // Stores the reference passed in, so later changes made through the caller's list are
            // visible here too.
            set { _json_OpStatusList_entities = value; }
            get { return _json_OpStatusList_entities; }
        }
    }


    /// <summary>
    /// JsonATCwAccitemsSetGroupEntity 账单打印实体
    /// </summary>
    public class JsonATCwAccitemsSetGroupEntity
    {
        /// <summary>
        /// Also starts as null; the constructor creates no list, so a list must be assigned before
        /// items are added.
        /// </summary>
        private List<JsonATCwAccitemsSetEntity> _json_ATCwAccitemsSet_entities;
        //构造函数
        public JsonATCwAccitemsSetGroupEntity()
        { }

        //构成集合实体
        public List<JsonATCwAccitemsSetEntity> JsonATCwAccitemsSetEntities
        {
            // Keeps the caller's list reference instead of copying its items.
            set { _json_ATCwAccitemsSet_entities = value; }
            get { return _json_ATCwAccitemsSet_entities; }
        }
    }
}
