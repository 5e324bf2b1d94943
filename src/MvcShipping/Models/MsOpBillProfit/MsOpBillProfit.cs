/*
 * Holds one row of a per-bill profit summary. Each row carries the bill's identifying and shipping
 * details (numbers, vessel, ports, parties, staff) and debit, credit, settled, unsettled and
 * profit amounts for the RMB, USD, OT and TTL groups. Every property is a plain get/set over a
 * private field, so this class computes, checks and links none of the amounts; whatever fills the
 * object must keep the groups consistent. The constructor sets the inherited TableName to op_bill,
 * and the GetBillNoFieldName override supplies the bill number name that ModelObjectBillBody can
 * read.
 */
using HcUtility.Core;
using Newtonsoft.Json;
namespace CalbeRo.MvcShipping.Models.MsOpBillProfit {
  /// <summary>
  /// With Newtonsoft's JsonObject attribute in its default opt-out mode, every public property
  /// below is serialized by name, and properties still null are written as null rather than left
  /// out.
  /// </summary>
  [JsonObject]
  public class MsOpBillProfit : ModelObjectBillBody {

    #region Fields
    /// <summary>
    /// BSNO is the property GetBillNoFieldName points at. Unlike the entities in the report models,
    /// no property in this class carries a ModelDB attribute.
    /// </summary>
    private string _BSNO = "";
    public string BSNO { get { return _BSNO; } set { _BSNO = value; } }
    /// <summary>
    /// Both flags start false, so a freshly built row reads as not set until something assigns
    /// them.
    /// </summary>
    private bool _BSSTATUS;
    public bool BSSTATUS { get { return _BSSTATUS; } set { _BSSTATUS = value; } }
    private bool _FEESTATUS;
    public bool FEESTATUS { get { return _FEESTATUS; } set { _FEESTATUS = value; } }
    /// <summary>
    /// These two reference strings have no initializer and start as null, unlike most strings here
    /// that start as "", so callers must check for null before calling string methods on them.
    /// </summary>
    private string _BSSTATUSREF;
    public string BSSTATUSREF { get { return _BSSTATUSREF; } set { _BSSTATUSREF = value; } }
    private string _FEESTATUSREF;
    public string FEESTATUSREF { get { return _FEESTATUSREF; } set { _FEESTATUSREF = value; } }
    /// <summary>
    /// Starts as a fixed non-empty status label rather than "", so an object that is never assigned
    /// still reports that label.
    /// </summary>
    private string _ISSALEFEE = "未发放";
    public string ISSALEFEE { get { return _ISSALEFEE; } set { _ISSALEFEE = value; } }
    /// <summary>
    /// The accounting date is kept as text; nothing here parses or validates it, so any format
    /// given is stored as is.
    /// </summary>
    private string _ACCDATE = "";
    public string ACCDATE { get { return _ACCDATE; } set { _ACCDATE = value; } }
    private string _OPTYPE = "";
    public string OPTYPE { get { return _OPTYPE; } set { _OPTYPE = value; } }
    private string _OPLB = "";
    public string OPLB { get { return _OPLB; } set { _OPLB = value; } }
    private string _OPLBNAME = "";
    public string OPLBNAME { get { return _OPLBNAME; } set { _OPLBNAME = value; } }
    private string _MBLNO = "";
    public string MBLNO { get { return _MBLNO; } set { _MBLNO = value; } }
    private string _HBLNO = "";
    public string HBLNO { get { return _HBLNO; } set { _HBLNO = value; } }
    private string _CUSTNO = "";
    public string CUSTNO { get { return _CUSTNO; } set { _CUSTNO = value; } }
    private string _CUSTOMNO = "";
    public string CUSTOMNO { get { return _CUSTOMNO; } set { _CUSTOMNO = value; } }
    private string _CUSTOMERNAME = "";
    public string CUSTOMERNAME { get { return _CUSTOMERNAME; } set { _CUSTOMERNAME = value; } }
    private string _VESSEL = "";
    public string VESSEL { get { return _VESSEL; } set { _VESSEL = value; } }
    private string _VOYNO = "";
    public string VOYNO { get { return _VOYNO; } set { _VOYNO = value; } }
    private string _CARRIER = "";
    public string CARRIER { get { return _CARRIER; } set { _CARRIER = value; } }
    private string _FORWARDER = "";
    public string FORWARDER { get { return _FORWARDER; } set { _FORWARDER = value; } }
    /// <summary>
    /// ETD, OPDATE and CUSTOMDATE are strings with no initializer, so they start as null and are
    /// never parsed as dates here.
    /// </summary>
    private string _ETD;
    public string ETD { get { return _ETD; } set { _ETD = value; } }
    private string _OPDATE;
    public string OPDATE { get { return _OPDATE; } set { _OPDATE = value; } }
    private string _CUSTOMDATE;
    public string CUSTOMDATE { get { return _CUSTOMDATE; } set { _CUSTOMDATE = value; } }
    private string _PORTLOAD = "";
    public string PORTLOAD { get { return _PORTLOAD; } set { _PORTLOAD = value; } }
    private string _PORTDISCHARGE = "";
    public string PORTDISCHARGE { get { return _PORTDISCHARGE; } set { _PORTDISCHARGE = value; } }
    private string _LANE = "";
    public string LANE { get { return _LANE; } set { _LANE = value; } }
    /// <summary>
    /// Defaults to "FREIGHT PREPAID", so a row whose freight terms are never assigned still reports
    /// prepaid.
    /// </summary>
    private string _blfrt = "FREIGHT PREPAID";
    public string BLFRT { get { return _blfrt; } set { _blfrt = value; } }
    /// <summary>
    /// Weight and volume are decimal while the package count is int; all three start at zero.
    /// </summary>
    private decimal _kgs;
    public decimal KGS { get { return _kgs; } set { _kgs = value; } }
    private int _pkgs;
    public int PKGS { get { return _pkgs; } set { _pkgs = value; } }
    private decimal _cbm;
    public decimal CBM { get { return _cbm; } set { _cbm = value; } }
    private string _CNTRTOTAL = "";
    public string CNTRTOTAL { get { return _CNTRTOTAL; } set { _CNTRTOTAL = value; } }
    private string _INPUTBY = "";
    public string INPUTBY { get { return _INPUTBY; } set { _INPUTBY = value; } }
    private string _OP = "";
    public string OP { get { return _OP; } set { _OP = value; } }
    private string _CUSTSERVICE = "";
    public string CUSTSERVICE { get { return _CUSTSERVICE; } set { _CUSTSERVICE = value; } }
    private string _DOC = "";
    public string DOC { get { return _DOC; } set { _DOC = value; } }
    private string _SALE = "";
    public string SALE { get { return _SALE; } set { _SALE = value; } }
    private string _BSSOURCE = "";
    public string BSSOURCE { get { return _BSSOURCE; } set { _BSSOURCE = value; } }
    private string _BSSOURCEDETAIL = "";
    public string BSSOURCEDETAIL { get { return _BSSOURCEDETAIL; } set { _BSSOURCEDETAIL = value; } }
    private string _CORPID = "";
    public string CORPID { get { return _CORPID; } set { _CORPID = value; } }
    /// <summary>
    /// RMB group of seven amounts: DR, CR, settled DR and CR, NODR, NOCR and PROFIT. USD, OT and
    /// TTL repeat the same pattern. Each setter only stores its value, so setting RMBDR to 100
    /// leaves RMBPROFIT at whatever it already held.
    /// </summary>
    private decimal _RMBDR;
    public decimal RMBDR { get { return _RMBDR; } set { _RMBDR = value; } }
    private decimal _RMBCR;
    public decimal RMBCR { get { return _RMBCR; } set { _RMBCR = value; } }
    private decimal _STLRMBDR;
    public decimal STLRMBDR { get { return _STLRMBDR; } set { _STLRMBDR = value; } }
    private decimal _STLRMBCR;
    public decimal STLRMBCR { get { return _STLRMBCR; } set { _STLRMBCR = value; } }
    private decimal _RMBNODR;
    public decimal RMBNODR { get { return _RMBNODR; } set { _RMBNODR = value; } }
    private decimal _RMBNOCR;
    public decimal RMBNOCR { get { return _RMBNOCR; } set { _RMBNOCR = value; } }
    private decimal _RMBPROFIT;
    public decimal RMBPROFIT { get { return _RMBPROFIT; } set { _RMBPROFIT = value; } }
    private decimal _USDDR;
    public decimal USDDR { get { return _USDDR; } set { _USDDR = value; } }
    private decimal _USDCR;
    public decimal USDCR { get { return _USDCR; } set { _USDCR = value; } }
    private decimal _STLUSDDR;
    public decimal STLUSDDR { get { return _STLUSDDR; } set { _STLUSDDR = value; } }
    private decimal _STLUSDCR;
    public decimal STLUSDCR { get { return _STLUSDCR; } set { _STLUSDCR = value; } }
    private decimal _USDNODR;
    public decimal USDNODR { get { return _USDNODR; } set { _USDNODR = value; } }
    private decimal _USDNOCR;
    public decimal USDNOCR { get { return _USDNOCR; } set { _USDNOCR = value; } }
    private decimal _USDPROFIT;
    public decimal USDPROFIT { get { return _USDPROFIT; } set { _USDPROFIT = value; } }
    private decimal _OTDR;
    public decimal OTDR { get { return _OTDR; } set { _OTDR = value; } }
    private decimal _OTCR;
    public decimal OTCR { get { return _OTCR; } set { _OTCR = value; } }
    private decimal _STLOTDR;
    public decimal STLOTDR { get { return _STLOTDR; } set { _STLOTDR = value; } }
    private decimal _STLOTCR;
    public decimal STLOTCR { get { return _STLOTCR; } set { _STLOTCR = value; } }
    private decimal _OTNODR;
    public decimal OTNODR { get { return _OTNODR; } set { _OTNODR = value; } }
    private decimal _OTNOCR;
    public decimal OTNOCR { get { return _OTNOCR; } set { _OTNOCR = value; } }
    private decimal _OTPROFIT;
    public decimal OTPROFIT { get { return _OTPROFIT; } set { _OTPROFIT = value; } }
    /// <summary>
    /// The TTL amounts are stored on their own; nothing here adds up the RMB, USD and OT groups to
    /// produce them.
    /// </summary>
    private decimal _TTLDR;
    public decimal TTLDR { get { return _TTLDR; } set { _TTLDR = value; } }
    private decimal _TTLCR;
    public decimal TTLCR { get { return _TTLCR; } set { _TTLCR = value; } }
    private decimal _STLTTLDR;
    public decimal STLTTLDR { get { return _STLTTLDR; } set { _STLTTLDR = value; } }
    private decimal _STLTTLCR;
    public decimal STLTTLCR { get { return _STLTTLCR; } set { _STLTTLCR = value; } }
    private decimal _TTLNODR;
    public decimal TTLNODR { get { return _TTLNODR; } set { _TTLNODR = value; } }
    private decimal _TTLNOCR;
    public decimal TTLNOCR { get { return _TTLNOCR; } set { _TTLNOCR = value; } }
    private decimal _TTLPROFIT;
    public decimal TTLPROFIT { get { return _TTLPROFIT; } set { _TTLPROFIT = value; } }
    /// <summary>
    /// Interest and profit share are plain decimals that start at zero; neither is derived from the
    /// profit fields.
    /// </summary>
    private decimal _INTEREST;
    public decimal INTEREST { get { return _INTEREST; } set { _INTEREST = value; } }
    private decimal _PROFITSHARE;
    public decimal PROFITSHARE { get { return _PROFITSHARE; } set { _PROFITSHARE = value; } }
    /// <summary>
    /// PROFITRATE is text rather than a decimal, so any formatting it arrives with, such as a
    /// percent sign, is kept exactly as given.
    /// </summary>
    private string _PROFITRATE = "";
    public string PROFITRATE { get { return _PROFITRATE; } set { _PROFITRATE = value; } }
    private string _SETTLETIME = "";
    public string SETTLETIME { get { return _SETTLETIME; } set { _SETTLETIME = value; } }

    #endregion
    
    /// <summary>
    /// Sets the inherited TableName to op_bill when the object is built, so every instance names
    /// the same table before any other member is used.
    /// </summary>
    public MsOpBillProfit() {
      TableName = "op_bill";
    }
    /// <summary>
    /// Returns the name of the bill number field, BsNo, for the base class to use; this class does
    /// not read the value itself.
    /// </summary>
    public override string GetBillNoFieldName() {
      return "BsNo";
    }
  }

}
