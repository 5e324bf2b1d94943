/*
 * Holds one price-query record as plain fields, with a public get/set property for each and no
 * checks or conversions. The rate fields are decimal, the three date-and-time values are DateTime,
 * and everything else, including fee and ETD text, is a string. Backing fields whose names begin
 * with a digit are exposed as properties with a D_ prefix, because a C# identifier cannot start
 * with a digit, although the underscore keeps the fields themselves legal. Callers copy values in
 * and out through the properties one at a time.
 */
using System;
namespace CalbeRo.Models{
		  /// <summary>
		  /// EBPricequeryEntity:实体类
		  /// </summary>
		  public class EBPricequeryEntity
		  {
			   /// <summary>
			   /// Leaves every field at its default: strings null, decimals 0 and dates
			   /// DateTime.MinValue, so an unset rate cannot be told apart from a zero rate.
			   /// </summary>
			   public EBPricequeryEntity()
			   {}
			   #region Model
			   private string _GID;
			   private string _PODLOAD;
			   private string _PORTDISCHARGE;
			   private string _DESTINATION;
			   private string _CARRIER;
			   private string _FORWARDER;
			   /// <summary>
			   /// Kept as text rather than as DateTime, so no date parsing or range checking
			   /// happens in this class.
			   /// </summary>
			   private string _ETD;
			   private string _TT;
			   private string _VIA;
			   private string _PIRICEVIAPORT;
			   private string _POC;
			   private string _SVC;
			   private string _LANE;
			   private string _CARRIERLANE;
			   private string _OWS;
			   /// <summary>
			   /// DateTime fields are not nullable, so a missing date reads back as
			   /// DateTime.MinValue, not null.
			   /// </summary>
			   private DateTime _VALIDDATE;
			   private DateTime _EFFECTIVEDATE;
			   private string _INPUTBY;
			   private DateTime _INPUTTIME;
			   private string _COMMODITY;
			   private string _SC;
			   private string _NAMEAC;
			   private string _SICUT;
			   private string _CUSCLSG;
			   private string _CYCLSG;
			   /// <summary>
			   /// The leading underscore is what makes a digit-first name legal for these fields;
			   /// the matching properties are D_20GP through D_45HQ.
			   /// </summary>
			   private decimal _20GP;
			   private decimal _40GP;
			   private decimal _40HQ;
			   private decimal _40RH;
			   private decimal _45HQ;
			   private string _LEVEL;
			   private string _MODIFIEDUSER;
			   private DateTime _MODIFYTIME;
			   private string _LINKGID;
			   private string _REMARK;
			   private string _CARRIERCN;
			   /// <summary>
			   /// Fee amounts are strings, so any sum or comparison needs the caller to parse them
			   /// first.
			   /// </summary>
			   private string _BOOKINGFEE;
			   private string _CTNFEE;
			   private string _THCFEE;
			   private string _FILEFEE;
			   private string _LCLPRICE;
			   private string _CISF;
			   private string _REMARK2;
			   private string _TYPE;
               private string _CORPID;
               /// <summary>
               /// These two fields are lower-case, unlike the rest, and their properties D_20RS and
               /// D_40NOR sit after the Model region, but they work the same way.
               /// </summary>
               private decimal _20rs;
               private decimal _40nor;

            public string GID
			{
			  set{ _GID=value;}
			  get{return _GID;}
			}
			public string PODLOAD
			{
			  set{ _PODLOAD=value;}
			  get{return _PODLOAD;}
			}
			public string PORTDISCHARGE
			{
			  set{ _PORTDISCHARGE=value;}
			  get{return _PORTDISCHARGE;}
			}
			public string DESTINATION
			{
			  set{ _DESTINATION=value;}
			  get{return _DESTINATION;}
			}
			public string CARRIER
			{
			  set{ _CARRIER=value;}
			  get{return _CARRIER;}
			}
			public string FORWARDER
			{
			  set{ _FORWARDER=value;}
			  get{return _FORWARDER;}
			}
			public string ETD
			{
			  set{ _ETD=value;}
			  get{return _ETD;}
			}
			public string TT
			{
			  set{ _TT=value;}
			  get{return _TT;}
			}
			public string VIA
			{
			  set{ _VIA=value;}
			  get{return _VIA;}
			}
			public string PIRICEVIAPORT
			{
			  set{ _PIRICEVIAPORT=value;}
			  get{return _PIRICEVIAPORT;}
			}
			public string POC
			{
			  set{ _POC=value;}
			  get{return _POC;}
			}
			public string SVC
			{
			  set{ _SVC=value;}
			  get{return _SVC;}
			}
			public string LANE
			{
			  set{ _LANE=value;}
			  get{return _LANE;}
			}
			public string CARRIERLANE
			{
			  set{ _CARRIERLANE=value;}
			  get{return _CARRIERLANE;}
			}
			public string OWS
			{
			  set{ _OWS=value;}
			  get{return _OWS;}
			}
			public DateTime VALIDDATE
			{
			  set{ _VALIDDATE=value;}
			  get{return _VALIDDATE;}
			}
			public DateTime EFFECTIVEDATE
			{
			  set{ _EFFECTIVEDATE=value;}
			  get{return _EFFECTIVEDATE;}
			}
			public string INPUTBY
			{
			  set{ _INPUTBY=value;}
			  get{return _INPUTBY;}
			}
			public DateTime INPUTTIME
			{
			  set{ _INPUTTIME=value;}
			  get{return _INPUTTIME;}
			}
			public string COMMODITY
			{
			  set{ _COMMODITY=value;}
			  get{return _COMMODITY;}
			}
			public string SC
			{
			  set{ _SC=value;}
			  get{return _SC;}
			}
			public string NAMEAC
			{
			  set{ _NAMEAC=value;}
			  get{return _NAMEAC;}
			}
			public string SICUT
			{
			  set{ _SICUT=value;}
			  get{return _SICUT;}
			}
			public string CUSCLSG
			{
			  set{ _CUSCLSG=value;}
			  get{return _CUSCLSG;}
			}
			public string CYCLSG
			{
			  set{ _CYCLSG=value;}
			  get{return _CYCLSG;}
			}
			/// <summary>
			/// Exposes _20GP under a name that can start with a letter; the getter and setter read
			/// and write the field directly.
			/// </summary>
			public decimal D_20GP
			{
			  set{ _20GP=value;}
			  get{return _20GP;}
			}
			public decimal D_40GP
			{
			  set{ _40GP=value;}
			  get{return _40GP;}
			}
			public decimal D_40HQ
			{
			  set{ _40HQ=value;}
			  get{return _40HQ;}
			}
			public decimal D_40RH
			{
			  set{ _40RH=value;}
			  get{return _40RH;}
			}
			public decimal D_45HQ
			{
			  set{ _45HQ=value;}
			  get{return _45HQ;}
			}
			public string LEVEL
			{
			  set{ _LEVEL=value;}
			  get{return _LEVEL;}
			}
			public string MODIFIEDUSER
			{
			  set{ _MODIFIEDUSER=value;}
			  get{return _MODIFIEDUSER;}
			}
			public DateTime MODIFYTIME
			{
			  set{ _MODIFYTIME=value;}
			  get{return _MODIFYTIME;}
			}
			public string LINKGID
			{
			  set{ _LINKGID=value;}
			  get{return _LINKGID;}
			}
			public string REMARK
			{
			  set{ _REMARK=value;}
			  get{return _REMARK;}
			}
			public string CARRIERCN
			{
			  set{ _CARRIERCN=value;}
			  get{return _CARRIERCN;}
			}
			public string BOOKINGFEE
			{
			  set{ _BOOKINGFEE=value;}
			  get{return _BOOKINGFEE;}
			}
			public string CTNFEE
			{
			  set{ _CTNFEE=value;}
			  get{return _CTNFEE;}
			}
			public string THCFEE
			{
			  set{ _THCFEE=value;}
			  get{return _THCFEE;}
			}
			public string FILEFEE
			{
			  set{ _FILEFEE=value;}
			  get{return _FILEFEE;}
			}
			public string LCLPRICE
			{
			  set{ _LCLPRICE=value;}
			  get{return _LCLPRICE;}
			}
			public string CISF
			{
			  set{ _CISF=value;}
			  get{return _CISF;}
			}
			public string REMARK2
			{
			  set{ _REMARK2=value;}
			  get{return _REMARK2;}
			}
			public string TYPE
			{
			  set{ _TYPE=value;}
			  get{return _TYPE;}
			}
			public string CORPID
			{
			  set{ _CORPID=value;}
			  get{return _CORPID;}
			}
			#endregion Model
            /// <summary>
            /// It lies outside the Model region, yet it is an ordinary property over _20rs with the
            /// same default of 0.
            /// </summary>
            public decimal D_20RS
            {
                set { _20rs = value; }
                get { return _20rs; }
            }
            public decimal D_40NOR
            {
                set { _40nor = value; }
                get { return _40nor; }
            }
      }
}
