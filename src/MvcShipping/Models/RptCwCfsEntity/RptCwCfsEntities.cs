/*
 * Defines four table-backed records for a balance report and its templates. The first holds
 * balances for each template item and accounting month. The second holds its per-account detail
 * rows, the third the template itself, and the fourth the items within a template. Each class
 * extends ModelObjectBillHead, sets TableName in its constructor and reports GID as its bill
 * number field. In each class GID is the only property marked IsPrimary. The records refer to one
 * another only through GID strings such as MODELGID, ITEMGID and LINKGID, and nothing here checks
 * that those keys exist.
 */
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.MvcShipping.Models.RptCwCfsEntity {
  /// <summary>
  /// 试算表
  /// </summary>
  [JsonObject]
  public class RptCwCfsEntity : ModelObjectBillHead {

    #region Fields

    /// <summary>
    ///主键
    /// </summary>
    private string _gid = "";
    /// <summary>
    /// GID is the only IsPrimary property and starts as "", so a new instance has no key until one
    /// is assigned; nothing in this class generates it.
    /// </summary>
    [ModelDB(MDBType = ModelDBOprationType.SelectNeeded, IsPrimary = true)]
    public string GID { get { return _gid; } set { _gid = value; } }
    /// <summary>
    ///模板主键
    /// </summary>
    private string _modelgid = "";
    [ModelDB]
    public string MODELGID { get { return _modelgid; } set { _modelgid = value; } }
    /// <summary>
    ///模板类型主键
    /// </summary>
    private string _itemgid = "";
    [ModelDB]
    public string ITEMGID { get { return _itemgid; } set { _itemgid = value; } }
    /// <summary>
    ///会计年月
    /// </summary>
    private string _accdate = "";
    /// <summary>
    /// The accounting month is stored as a string, with no parsing or format check here.
    /// </summary>
    [ModelDB]
    public string ACCDATE { get { return _accdate; } set { _accdate = value; } }
    /// <summary>
    ///'上期余额(USD)'
    /// </summary>
    private decimal _qtylastblc = 0;
    /// <summary>
    /// Three last and current balance pairs follow, one pair per currency, all starting at 0. Each
    /// value is set on its own, so nothing here works out a current balance from the last one.
    /// </summary>
    [ModelDB]
    public decimal QTYLASTBLC { get { return _qtylastblc; } set { _qtylastblc = value; } }
    /// <summary>
    ///本期余额(USD)'
    /// </summary>
    private decimal _qtyblc = 0;
    [ModelDB]
    public decimal QTYBLC { get { return _qtyblc; } set { _qtyblc = value; } }
    /// <summary>
    ///'上期余额(RMB)'
    /// </summary>
    private decimal _qtylastblc_s = 0;
    [ModelDB]
    public decimal QTYLASTBLC_S { get { return _qtylastblc_s; } set { _qtylastblc_s = value; } }
    /// <summary>
    ///本期余额(RMB)
    /// </summary>
    private decimal _qtyblc_s = 0;
    [ModelDB]
    public decimal QTYBLC_S { get { return _qtyblc_s; } set { _qtyblc_s = value; } }
    /// <summary>
    ///'上期余额(港币)'
    /// </summary>
    private decimal _qtylastblc_h = 0;
    [ModelDB]
    public decimal QTYLASTBLC_H { get { return _qtylastblc_h; } set { _qtylastblc_h = value; } }
    /// <summary>
    ///本期余额(港币)
    /// </summary>
    private decimal _qtyblc_h = 0;
    [ModelDB]
    public decimal QTYBLC_H { get { return _qtyblc_h; } set { _qtyblc_h = value; } }
    /// <summary>
    ///大国版本
    /// </summary>
    private string _startgid = "";
    /// <summary>
    /// STARTGID and CORPID are tagged with the Operable operation type instead of the bare ModelDB
    /// attribute used by the other columns.
    /// </summary>
    [ModelDB(MDBType = ModelDBOprationType.Operable)]
    public string STARTGID { get { return _startgid; } set { _startgid = value; } }
    /// <summary>
    ///公司主键
    /// </summary>
    private string _corpid = "";
    [ModelDB(MDBType = ModelDBOprationType.Operable)]
    public string CORPID { get { return _corpid; } set { _corpid = value; } }
    /// <summary>
    ///修改人
    /// </summary>
    private string _modifieduser = "";
    [ModelDB]
    public string MODIFIEDUSER { get { return _modifieduser; } set { _modifieduser = value; } }
    /// <summary>
    ///修改时间
    /// </summary>
    private System.DateTime _modifiedtime = System.DateTime.Now;
    /// <summary>
    /// Set to the local DateTime.Now when the object is built. An object created at 10:00 and saved
    /// at 10:05 still holds 10:00 unless MODIFIEDTIME is assigned first.
    /// </summary>
    [ModelDB]
    public System.DateTime MODIFIEDTIME { get { return _modifiedtime; } set { _modifiedtime = value; } }

    #endregion
    
    /// <summary>
    /// Sets the inherited TableName so that the base class works against cw_cfs_template for this
    /// record type.
    /// </summary>
    public RptCwCfsEntity() {
      TableName = "cw_cfs_template";
    }
    public override string GetBillNoFieldName() {
      return "GID";
    }
  }

  /// <summary>
  /// 试算表明细
  /// </summary>
  [JsonObject]
  public class RptCwCfsDetailEntity : ModelObjectBillHead {

    #region Fields

    /// <summary>
    ///主键
    /// </summary>
    private string _gid = "";
    /// <summary>
    /// As in the head record, GID is the only IsPrimary property and starts empty until assigned.
    /// </summary>
    [ModelDB(MDBType = ModelDBOprationType.SelectNeeded, IsPrimary = true)]
    public string GID { get { return _gid; } set { _gid = value; } }
    /// <summary>
    ///明细主键
    /// </summary>
    private string _linkgid = "";
    /// <summary>
    /// LINKGID is the GID string that ties a detail row to another record; no link is checked here.
    /// </summary>
    [ModelDB]
    public string LINKGID { get { return _linkgid; } set { _linkgid = value; } }
    /// <summary>
    ///会计科目
    /// </summary>
    private string _accgid = "";
    [ModelDB]
    public string ACCGID { get { return _accgid; } set { _accgid = value; } }
    /// <summary>
    ///部门
    /// </summary>
    private string _operators = "";
    [ModelDB]
    public string OPERATORS { get { return _operators; } set { _operators = value; } }
    /// <summary>
    /// 业务来源
    /// </summary>
    private string _access = "";
    [ModelDB]
    public string ACCESS { get { return _access; } set { _access = value; } }
    /// <summary>
    ///上期余额
    /// </summary>
    private decimal _qtylastblc = 0;
    /// <summary>
    /// Unlike the head record's three currency pairs, a detail row keeps a single last and current
    /// balance pair, both starting at 0.
    /// </summary>
    [ModelDB]
    public decimal QTYLASTBLC { get { return _qtylastblc; } set { _qtylastblc = value; } }
    /// <summary>
    ///本期余额
    /// </summary>
    private decimal _qtyblc = 0;
    [ModelDB]
    public decimal QTYBLC { get { return _qtyblc; } set { _qtyblc = value; } }
    /// <summary>
    ///修改人
    /// </summary>
    private string _modifieduser = "";
    [ModelDB]
    public string MODIFIEDUSER { get { return _modifieduser; } set { _modifieduser = value; } }
    /// <summary>
    ///修改时间
    /// </summary>
    private System.DateTime _modifiedtime = System.DateTime.Now;
    [ModelDB]
    public System.DateTime MODIFIEDTIME { get { return _modifiedtime; } set { _modifiedtime = value; } }
    /// <summary>
    ///会计科目名称
    /// </summary>
    private string _ACCNAME = "";
    /// <summary>
    /// ACCNAME, ACCDATE and ACCIDNAME have no ModelDB attribute, unlike the columns above, so they
    /// are not part of the attributed column set and must be filled some other way.
    /// </summary>
    public string ACCNAME { get { return _ACCNAME; } set { _ACCNAME = value; } }
    /// <summary>
    ///会计年月
    /// </summary>
    private string _ACCDATE = "";
    public string ACCDATE { get { return _ACCDATE; } set { _ACCDATE = value; } }
    /// <summary>
    ///部门
    /// </summary>
    private string _ACCIDNAME = "";
    public string ACCIDNAME { get { return _ACCIDNAME; } set { _ACCIDNAME = value; } }

    #endregion
    
    /// <summary>
    /// Sets TableName to cw_cfs_template_detail, separate from the head record's table.
    /// </summary>
    public RptCwCfsDetailEntity() {
      TableName = "cw_cfs_template_detail";
    }
    public override string GetBillNoFieldName() {
      return "GID";
    }
  }

  /// <summary>
  /// 模板管理
  /// </summary>
  [JsonObject]
  public class RptCwCfsModelEntity : ModelObjectBillHead {

    #region Fields

    /// <summary>
    ///主键
    /// </summary>
    private string _gid = "";
    [ModelDB(MDBType = ModelDBOprationType.SelectNeeded, IsPrimary = true)]
    public string GID { get { return _gid; } set { _gid = value; } }
    /// <summary>
    ///模板名称
    /// </summary>
    private string _modelname = "";
    [ModelDB]
    public string MODELNAME { get { return _modelname; } set { _modelname = value; } }
    /// <summary>
    ///是否默认模板
    /// </summary>
    private bool _isdefault = false;
    /// <summary>
    /// ISDEFAULT starts false and is tagged Operable. This class does not itself ensure that only
    /// one template per company is marked as default.
    /// </summary>
    [ModelDB(MDBType = ModelDBOprationType.Operable)]
    public bool ISDEFAULT { get { return _isdefault; } set { _isdefault = value; } }
    /// <summary>
    ///大国版本
    /// </summary>
    private string _startgid = "";
    [ModelDB(MDBType = ModelDBOprationType.Operable)]
    public string STARTGID { get { return _startgid; } set { _startgid = value; } }
    /// <summary>
    ///公司主键
    /// </summary>
    private string _corpid = "";
    [ModelDB(MDBType = ModelDBOprationType.Operable)]
    public string CORPID { get { return _corpid; } set { _corpid = value; } }
    /// <summary>
    ///修改人
    /// </summary>
    private string _modifieduser = "";
    [ModelDB]
    public string MODIFIEDUSER { get { return _modifieduser; } set { _modifieduser = value; } }
    /// <summary>
    ///修改时间
    /// </summary>
    private System.DateTime _modifiedtime = System.DateTime.Now;
    [ModelDB]
    public System.DateTime MODIFIEDTIME { get { return _modifiedtime; } set { _modifiedtime = value; } }

    #endregion
    
    /// <summary>
    /// Sets TableName to cw_cfs_model; GID here is the value that MODELGID fields in the other
    /// records hold as text.
    /// </summary>
    public RptCwCfsModelEntity() {
      TableName = "cw_cfs_model";
    }
    public override string GetBillNoFieldName() {
      return "GID";
    }
  }

  /// <summary>
  /// 模板类型管理
  /// </summary>
  [JsonObject]
  public class RptCwCfsModelItemEntity : ModelObjectBillHead {

    #region Fields

    /// <summary>
    ///主键
    /// </summary>
    private string _gid = "";
    [ModelDB(MDBType = ModelDBOprationType.SelectNeeded, IsPrimary = true)]
    public string GID { get { return _gid; } set { _gid = value; } }
    /// <summary>
    ///模板主键
    /// </summary>
    private string _modelgid = "";
    [ModelDB]
    public string MODELGID { get { return _modelgid; } set { _modelgid = value; } }
    /// <summary>
    ///类型名称
    /// </summary>
    private string _itemname = "";
    [ModelDB]
    public string ITEMNAME { get { return _itemname; } set { _itemname = value; } }
    /// <summary>
    ///序号
    /// </summary>
    private int _linenum = 0;
    /// <summary>
    /// LINENUM starts at 0, so items that are never numbered all share the same value.
    /// </summary>
    [ModelDB]
    public int LINENUM { get { return _linenum; } set { _linenum = value; } }
    /// <summary>
    ///是否明细
    /// </summary>
    private bool _detailed = false;
    /// <summary>
    /// DETAILED and ISALTER are both plain flags that start false.
    /// </summary>
    [ModelDB]
    public bool DETAILED { get { return _detailed; } set { _detailed = value; } }
    /// <summary>
    ///操作类型
    /// </summary>
    private bool _ISALTER = false;
    [ModelDB]
    public bool ISALTER { get { return _ISALTER; } set { _ISALTER = value; } }
    /// <summary>
    ///上级会计科目
    /// </summary>
    private string _paccgid = "";
    /// <summary>
    /// PACCGID holds a parent account GID as text, and starts as "" when no parent is set.
    /// </summary>
    [ModelDB]
    public string PACCGID { get { return _paccgid; } set { _paccgid = value; } }
    /// <summary>
    ///类型
    /// </summary>
    private string _itemtype = "";
    [ModelDB]
    public string ITEMTYPE { get { return _itemtype; } set { _itemtype = value; } }
    /// <summary>
    ///修改人
    /// </summary>
    private string _modifieduser = "";
    [ModelDB]
    public string MODIFIEDUSER { get { return _modifieduser; } set { _modifieduser = value; } }
    /// <summary>
    ///修改时间
    /// </summary>
    private System.DateTime _modifiedtime = System.DateTime.Now;
    [ModelDB]
    public System.DateTime MODIFIEDTIME { get { return _modifiedtime; } set { _modifiedtime = value; } }

    #endregion
    
    /// <summary>
    /// Sets TableName to cw_cfs_model_item; like the other three records, it reports GID as its
    /// bill number field.
    /// </summary>
    public RptCwCfsModelItemEntity() {
      TableName = "cw_cfs_model_item";
    }
    public override string GetBillNoFieldName() {
      return "GID";
    }
  }
}
