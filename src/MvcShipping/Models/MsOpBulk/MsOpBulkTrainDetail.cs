/*
 * Holds one railway line of a bulk operation as a bill-body model mapped to the
 * op_Bulk_railway_detail table. A row is identified by BSNO and SerialNo together, both marked as
 * primary for all operation types. The other properties are plain ModelDB columns with non-null
 * defaults: empty strings for text, 0 for decimals and false for ACCSTATUS.
 */
using System;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.MvcShipping.Models.MsOpBulk
{
  [JsonObject]
  public class MsOpBulkTrainDetail : ModelObjectBillBody
  {
    #region 实体数据项
    /// <summary>
    /// BSNO defaults to "*", not empty, so a row whose key has never been assigned still carries
    /// that value.
    /// </summary>
    string _BsNo = "*";
    [ModelDB(MDBType = ModelDBOprationType.All, IsPrimary = true)]
    public System.String BSNO
    {
      set { _BsNo = value; }		//自定义字段;
      get { return _BsNo; }
    }
    /// <summary>
    /// SerialNo is part of the composite key. Several rows can share one BSNO as long as each has
    /// its own SerialNo.
    /// </summary>
    decimal _serialNo = 0;
    [ModelDB(MDBType = ModelDBOprationType.All, IsPrimary = true)]
    public System.Decimal SerialNo
    {
      set { _serialNo = value; }		//自定义字段;
      get { return _serialNo; }
    }

    /// <summary>
    /// ACCSTATUS is a boolean column and starts as false on every new row.
    /// </summary>
    bool _accStatus = false;
    [ModelDB]
    public System.Boolean ACCSTATUS
    {
      set { _accStatus = value; }		//自定义字段;
      get { return _accStatus; }
    }
  
    string _TrainNo = string.Empty;
    [ModelDB]
    public System.String TRAINNO
    {
      get { return _TrainNo; }
      set { _TrainNo = value; }
    }
    string _TrainType = string.Empty;
    [ModelDB]
    public System.String TRAINTYPE
    {
      get { return _TrainType; }
      set { _TrainType = value; }
    }
    string _TrainCust = string.Empty;
    [ModelDB]
    public System.String TRAINCUST
    {
      get { return _TrainCust; }
      set { _TrainCust = value; }
    }
    string _InvNo = string.Empty;
    [ModelDB]
    public System.String INVNO
    {
      get { return _InvNo; }
      set { _InvNo = value; }
    }
    string _StationNo = string.Empty;
    [ModelDB]
    public System.String STATIONNO
    {
      get { return _StationNo; }
      set { _StationNo = value; }
    }
    string _arrivalStation  = string.Empty;
    [ModelDB]
    public System.String ARRIVALSTATION
    {
        get { return _arrivalStation; }
        set { _arrivalStation = value; }
    }
    /// <summary>
    /// EXPDATE is held as a string, so any date value is stored and compared in whatever text form
    /// the caller supplies.
    /// </summary>
    string _ExpDate = string.Empty;
    [ModelDB]
    public System.String EXPDATE
    {
      get { return _ExpDate; }
      set { _ExpDate = value; }
    }
    decimal _pkgs = 0;
    [ModelDB]
    public System.Decimal PKGS
    {
      get { return _pkgs; }
      set { _pkgs = value; }
    }
    decimal _kgs = 0;
    [ModelDB]
    public System.Decimal KGS
    {
      get { return _kgs; }
      set { _kgs = value; }
    }
    decimal _TRANSTOTAL = 0;
    [ModelDB]
    public System.Decimal TRANSTOTAL
    {
      get { return _TRANSTOTAL; }
      set { _TRANSTOTAL = value; }
    }
    decimal _TRANSOT = 0;
    [ModelDB]
    public System.Decimal TRANSOT
    {
      get { return _TRANSOT; }
      set { _TRANSOT = value; }
    }
    string _remark=string.Empty;
    [ModelDB]
    public System.String REMARK
    {
        get { return _remark; }
        set { _remark = value; }
    }
    #endregion
    #region 实体类

    /// <summary>
    /// The table name is set only in this constructor. An instance built any other way would not
    /// carry it.
    /// </summary>
    public MsOpBulkTrainDetail()
    {
      this.TableName = "op_Bulk_railway_detail";     //数据库中表名
    }

    #endregion
  }
}
