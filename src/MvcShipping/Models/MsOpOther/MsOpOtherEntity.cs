/*
 * Models one record of the op_other table as a bill head. The constructor sets the table name, and
 * GetBillNoFieldName reports BSNO. Most properties carry ModelDB tags, several with ReadOnly and
 * BSNO alone with IsPrimary. Every new instance gets a prefixed Guid in BSNO, fixed defaults in
 * OPLB and OPLBNAME, and the local clock in CREATETIME and MODIFIEDTIME. Properties without a
 * ModelDB tag, such as the two REF strings, SERVICE1 to SERVICE16 and the fee status texts, still
 * go into the JSON because the class is a Newtonsoft JsonObject.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using HcUtility.Core;

namespace CalbeRo.MvcShipping.Models.MsOpOther
{
    [Newtonsoft.Json.JsonObject]
    public class MsOpOtherEntity : ModelObjectBillHead
    {
        
        /// <summary>
        /// The default is "topother" followed by a fresh Guid in its 36-character hyphenated form,
        /// 44 characters in all, so every new instance carries a distinct BSNO before it is saved.
        /// BSNO is the only IsPrimary property here, and GetBillNoFieldName points at it too.
        /// </summary>
        private string _BSNO = string.Concat("topother", Guid.NewGuid().ToString());
        [ModelDB(MDBType = ModelDBOprationType.ReadOnly_Insert_Update, IsPrimary = true)]
        public string BSNO
        {
            get { return _BSNO; }
            set { _BSNO = value; }
        }


        /// <summary>
        /// Defaults to the same op_other text the constructor puts in TableName; the two are
        /// separate strings, so changing one leaves the other as it was.
        /// </summary>
        private string _oplb="op_other";
        [ModelDB(MDBType = ModelDBOprationType.ReadOnly)]
        public string OPLB
        {
            get { return _oplb; }
            set { _oplb = value; }
        }
        /// <summary>
        /// A fixed default label beside OPLB, also tagged ReadOnly; setting OPLB does not change
        /// it.
        /// </summary>
        private string _oplbname="散杂运输";
        [ModelDB(MDBType = ModelDBOprationType.ReadOnly)]
        public string OPLBNAME
        {
            get { return _oplbname; }
            set { _oplbname = value; }
        }

        /// <summary>
        /// BSSTATUS and FEESTATUS start false on every new instance and are tagged ReadOnly, unlike
        /// most fields here, which use the default ModelDB().
        /// </summary>
        private bool _bsstatus=false;
        [ModelDB(MDBType = ModelDBOprationType.ReadOnly)]
        public bool BSSTATUS
        {
            get { return _bsstatus; }
            set { _bsstatus = value; }
        }


        private bool _feestatus=false;
        [ModelDB(MDBType = ModelDBOprationType.ReadOnly)]
        public bool FEESTATUS
        {
            get { return _feestatus; }
            set { _feestatus = value; }
        }

        /// <summary>
        /// Both REF strings start empty here, whereas MsOpAmend starts its FEESTATUSREF with a
        /// not-locked text; no code in this class fills them from BSSTATUS or FEESTATUS.
        /// </summary>
        private string _BSSTATUSREF = "";
        /// <summary>
        /// 流程节点参照字段
        /// </summary>
        public string BSSTATUSREF
        {
            get { return _BSSTATUSREF; }
            set { _BSSTATUSREF = value; }
        }

        private string _FEESTATUSREF = "";
        /// <summary>
        /// 费用锁定参照字段
        /// </summary>
        public string FEESTATUSREF
        {
            get { return _FEESTATUSREF; }
            set { _FEESTATUSREF = value; }
        }

        /// <summary>
        /// The text fields from here on start as empty strings rather than null, so a fresh
        /// instance serializes them as "".
        /// </summary>
        private string _custno="";
        [ModelDB()]
        public string CUSTNO
        {
            get { return _custno; }
            set { _custno = value; }
        }

        /// <summary>
        /// MBLNO and HBLNO are separate strings with no link between them in this class, and either
        /// can stay empty.
        /// </summary>
        private string _mblno="";
        [ModelDB()]
        public string MBLNO
        {
            get { return _mblno; }
            set { _mblno = value; }
        }
        private string _hblno = "";
        [ModelDB()]
        public string HBLNO
        {
            get { return _hblno; }
            set { _hblno = value; }
        }

        private string _contractno="";
        [ModelDB()]
        public string CONTRACTNO
        {
            get { return _contractno; }
            set { _contractno = value; }
        }
        private string _customername="";
        [ModelDB()]
        public string CUSTOMERNAME
        {
            get { return _customername; }
            set { _customername = value; }
        }

        /// <summary>
        /// BSDATE and ACCDATE are plain strings, so this class checks no date format; CREATETIME
        /// and MODIFIEDTIME further down are DateTime instead.
        /// </summary>
        private string _bsdate="";
        [ModelDB()]
        public string BSDATE
        {
            get { return _bsdate; }
            set { _bsdate = value; }
        }

        private string _accdate="";
        [ModelDB()]
        public string ACCDATE
        {
            get { return _accdate; }
            set { _accdate = value; }
        }

       
        /// <summary>
        /// BSSOURCE and BSSOURCEDETAIL are independent strings; nothing here checks that the detail
        /// belongs to the source.
        /// </summary>
        private string _bssource="";
        [ModelDB()]
        public string BSSOURCE
        {
            get { return _bssource; }
            set { _bssource = value; }
        }

        private string _bssourcedetail="";
        [ModelDB()]
        public string BSSOURCEDETAIL
        {
            get { return _bssourcedetail; }
            set { _bssourcedetail = value; }
        }


        #region  非共用字段
        /// <summary>
        /// OP, CUSTSERVICE and SALE are plain strings that start empty and use the default ModelDB
        /// tag.
        /// </summary>
        private string _op="";
        [ModelDB()]
        public string OP
        {
            get { return _op; }
            set { _op = value; }
        }

        private string _custservice="";
        [ModelDB()]
        public string CUSTSERVICE
        {
            get { return _custservice; }
            set { _custservice = value; }
        }
        private string _sale="";
        [ModelDB()]
        public string SALE
        {
            get { return _sale; }
            set { _sale = value; }
        }

        /// <summary>
        /// CORPID is tagged ReadOnly, as are CREATEUSER, ISVOU and VOUNO further down, while the
        /// neighbouring text fields use the default tag.
        /// </summary>
        private string _corpid="";
        [ModelDB(MDBType = ModelDBOprationType.ReadOnly)]
        public string CORPID
        {
            get { return _corpid; }
            set { _corpid = value; }
        }

        private string _transtype="";
        [ModelDB()]
        public string TRANSTYPE
        {
            get { return _transtype; }
            set { _transtype = value; }
        }

        private string _vessel="";
        [ModelDB()]
        public string VESSEL
        {
            get { return _vessel; }
            set { _vessel = value; }
        }

        private string _voyno="";
        [ModelDB()]
        public string VOYNO
        {
            get { return _voyno; }
            set { _voyno = value; }
        }
        /// <summary>
        /// ETD is a string like the other dates here, so any text is accepted, including the empty
        /// default.
        /// </summary>
        private string _etd = "";
        [ModelDB()]
        public string ETD
        {
            get { return _etd; }
            set { _etd = value; }
        }
        private string _portload="";
        [ModelDB()]
        public string PORTLOAD
        {
            get { return _portload; }
            set { _portload = value; }
        }

        private string _portdischarge="";
        [ModelDB()]
        public string PORTDISCHARGE
        {
            get { return _portdischarge; }
            set { _portdischarge = value; }
        }

        private string _tradetype="";
        [ModelDB()]
        public string TRADETYPE
        {
            get { return _tradetype; }
            set { _tradetype = value; }
        }

        private string _goodsname="";
        [ModelDB()]
        public string GOODSNAME
        {
            get { return _goodsname; }
            set { _goodsname = value; }
        }

        /// <summary>
        /// KGS, NETWEIGHT and CBM are decimal, and PKGS and CTNNUM are int, all starting at 0; no
        /// rule here ties NETWEIGHT to KGS or CTNNUM to the CTNALL text.
        /// </summary>
        private decimal _kgs=0;
        [ModelDB()]
        public decimal KGS
        {
            get { return _kgs; }
            set { _kgs = value; }
        }

        private decimal _netweight=0;
        [ModelDB()]
        public decimal NETWEIGHT
        {
            get { return _netweight; }
            set { _netweight = value; }
        }

        private int _pkgs=0;
        [ModelDB()]
        public int PKGS
        {
            get { return _pkgs; }
            set { _pkgs = value; }
        }

        private string _kindpkgs="";
         [ModelDB()]
        public string KINDPKGS
        {
            get { return _kindpkgs; }
            set { _kindpkgs = value; }
        }

        private decimal _CBM=0;
        [ModelDB()]
        public decimal CBM
        {
            get { return _CBM; }
            set { _CBM = value; }
        }

        /// <summary>
        /// CTNALL is free text while CTNNUM is a separate count, so a caller that changes one must
        /// update the other itself.
        /// </summary>
        private string _ctnall="";
        [ModelDB()]
        public string CTNALL
        {
            get { return _ctnall; }
            set { _ctnall = value; }
        }


        private int _ctnnum=0;
        [ModelDB()]
        public int CTNNUM
        {
            get { return _ctnnum; }
            set { _ctnnum = value; }
        }

        /// <summary>
        /// Inside this class the simple name ENTERP resolves to this string property, not to the
        /// ENTERP class in the same namespace, so code added here must qualify the type to reach
        /// it.
        /// </summary>
        private string _ENTERP="";
        [ModelDB()]
        public string ENTERP
        {
            get { return _ENTERP; }
            set { _ENTERP = value; }
        }
        /// <summary>
        /// ISVOU and VOUNO are tagged ReadOnly and start as false and empty.
        /// </summary>
        private bool _isvou=false;
        [ModelDB(MDBType = ModelDBOprationType.ReadOnly)]
        public bool ISVOU
        {
            get { return _isvou; }
            set { _isvou = value; }
        }

        private string _vouno="";
        [ModelDB(MDBType = ModelDBOprationType.ReadOnly)]
        public string VOUNO
        {
            get { return _vouno; }
            set { _vouno = value; }
        }


        private string _stlname="";
        [ModelDB()]
        public string STLNAME
        {
            get { return _stlname; }
            set { _stlname = value; }
        }

        private string _stldate = "";
        [ModelDB()]
        public string STLDATE
        {
            get { return _stldate; }
            set { _stldate = value; }
        }
               
       
        private string _remark="";
        [ModelDB()]
        public string REMARK
        {
            get { return _remark; }
            set { _remark = value; }
        }

        /// <summary>
        /// CREATEUSER is tagged ReadOnly and starts empty; no code in this class fills it from the
        /// current user.
        /// </summary>
        private string _createuser="";
        [ModelDB(MDBType = ModelDBOprationType.ReadOnly)]
        public string CREATEUSER
        {
            get { return _createuser; }
            set { _createuser = value; }
        }

        /// <summary>
        /// CREATETIME and MODIFIEDTIME take the local clock when the object is built, so an
        /// instance made for a query or by JSON deserialization holds that construction time until
        /// a value is assigned. CREATETIME is tagged ReadOnly, and MODIFIEDTIME uses the default
        /// tag.
        /// </summary>
        private DateTime _createtime=System.DateTime.Now;
        [ModelDB(MDBType = ModelDBOprationType.ReadOnly)]
        public DateTime CREATETIME
        {
            get { return _createtime; }
            set { _createtime = value; }
        }
        /// <summary>
        /// Unlike CREATEUSER, MODIFIEDUSER uses the default ModelDB tag rather than ReadOnly.
        /// </summary>
        private string _modifieduser="";
         [ModelDB()]
        public string MODIFIEDUSER
        {
            get { return _modifieduser; }
            set { _modifieduser = value; }
        }
        private DateTime _modifiedtime=System.DateTime.Now;
         [ModelDB()]
        public DateTime MODIFIEDTIME
        {
            get { return _modifiedtime; }
            set { _modifiedtime = value; }
        }

        /// <summary>
        /// BOOKNO and ORDERNO, like the other text fields, default to empty strings and use the
        /// default tag.
        /// </summary>
        private string _BOOKNO = "";
        [ModelDB()]
        public string BOOKNO
        {
            get { return _BOOKNO; }
            set { _BOOKNO = value; }
        }

        private string _ORDERNO = "";
        [ModelDB()]
        public string ORDERNO
        {
            get { return _ORDERNO; }
            set { _ORDERNO = value; }
        }
        #endregion

        #region  选项服务
        /// <summary>
        /// Each IsSERVICE flag is a string defaulting to the text "0", not a bool or int, so any
        /// text a caller sets is kept as is; all sixteen carry the default ModelDB tag.
        /// </summary>
        private string _IsSERVICE1 = "0";
        [ModelDB()]
        public string IsSERVICE1
        {
            get { return _IsSERVICE1; }
            set { _IsSERVICE1 = value; }
        }

        private string _IsSERVICE2 = "0";
        [ModelDB()]
        public string IsSERVICE2
        {
            get { return _IsSERVICE2; }
            set { _IsSERVICE2 = value; }
        }

        private string _IsSERVICE3 = "0";
        [ModelDB()]
        public string IsSERVICE3
        {
            get { return _IsSERVICE3; }
            set { _IsSERVICE3 = value; }
        }

        private string _IsSERVICE4 = "0";
        [ModelDB()]
        public string IsSERVICE4
        {
            get { return _IsSERVICE4; }
            set { _IsSERVICE4 = value; }
        }

        private string _IsSERVICE5 = "0";
        [ModelDB()]
        public string IsSERVICE5
        {
            get { return _IsSERVICE5; }
            set { _IsSERVICE5 = value; }
        }

        private string _IsSERVICE6 = "0";
        [ModelDB()]
        public string IsSERVICE6
        {
            get { return _IsSERVICE6; }
            set { _IsSERVICE6 = value; }
        }

        private string _IsSERVICE7 = "0";
        [ModelDB()]
        public string IsSERVICE7
        {
            get { return _IsSERVICE7; }
            set { _IsSERVICE7 = value; }
        }

        private string _IsSERVICE8 = "0";
        [ModelDB()]
        public string IsSERVICE8
        {
            get { return _IsSERVICE8; }
            set { _IsSERVICE8 = value; }
        }

        private string _IsSERVICE9 = "0";
        [ModelDB()]
        public string IsSERVICE9
        {
            get { return _IsSERVICE9; }
            set { _IsSERVICE9 = value; }
        }

        private string _IsSERVICE10 = "0";
        [ModelDB()]
        public string IsSERVICE10
        {
            get { return _IsSERVICE10; }
            set { _IsSERVICE10 = value; }
        }

        private string _IsSERVICE11 = "0";
        [ModelDB()]
        public string IsSERVICE11
        {
            get { return _IsSERVICE11; }
            set { _IsSERVICE11 = value; }
        }

        private string _IsSERVICE12 = "0";
        [ModelDB()]
        public string IsSERVICE12
        {
            get { return _IsSERVICE12; }
            set { _IsSERVICE12 = value; }
        }

        private string _IsSERVICE13 = "0";
        [ModelDB()]
        public string IsSERVICE13
        {
            get { return _IsSERVICE13; }
            set { _IsSERVICE13 = value; }
        }

        private string _IsSERVICE14 = "0";
        [ModelDB()]
        public string IsSERVICE14
        {
            get { return _IsSERVICE14; }
            set { _IsSERVICE14 = value; }
        }

        private string _IsSERVICE15 = "0";
        [ModelDB()]
        public string IsSERVICE15
        {
            get { return _IsSERVICE15; }
            set { _IsSERVICE15 = value; }
        }

        private string _IsSERVICE16 = "0";
        [ModelDB()]
        public string IsSERVICE16
        {
            get { return _IsSERVICE16; }
            set { _IsSERVICE16 = value; }
        }
        #endregion

        #region   每单特殊服务
        /// <summary>
        /// SERVICE1 to SERVICE16 are strings starting empty with no ModelDB tag, so they appear in
        /// the JSON but not among the tagged properties. They share names with the int counters on
        /// MsOpApplySum.
        /// </summary>
        private string _SERVICE1="";
        public string SERVICE1
        {
            get { return _SERVICE1; }
            set { _SERVICE1 = value; }
        }

        private string _SERVICE2="";
        public string SERVICE2
        {
            get { return _SERVICE2; }
            set { _SERVICE2 = value; }
        }

        private string _SERVICE3="";
        public string SERVICE3
        {
            get { return _SERVICE3; }
            set { _SERVICE3 = value; }
        }

        private string _SERVICE4="";
        public string SERVICE4
        {
            get { return _SERVICE4; }
            set { _SERVICE4 = value; }
        }

        private string _SERVICE5="";
        public string SERVICE5
        {
            get { return _SERVICE5; }
            set { _SERVICE5 = value; }
        }

        private string _SERVICE6="";
        public string SERVICE6
        {
            get { return _SERVICE6; }
            set { _SERVICE6 = value; }
        }

        private string _SERVICE7="";
        public string SERVICE7
        {
            get { return _SERVICE7; }
            set { _SERVICE7 = value; }
        }

        private string _SERVICE8="";
        public string SERVICE8
        {
            get { return _SERVICE8; }
            set { _SERVICE8 = value; }
        }

        private string _SERVICE9="";
        public string SERVICE9
        {
            get { return _SERVICE9; }
            set { _SERVICE9 = value; }
        }

        private string _SERVICE10="";
        public string SERVICE10
        {
            get { return _SERVICE10; }
            set { _SERVICE10 = value; }
        }

        private string _SERVICE11="";
        public string SERVICE11
        {
            get { return _SERVICE11; }
            set { _SERVICE11 = value; }
        }

        private string _SERVICE12="";
        public string SERVICE12
        {
            get { return _SERVICE12; }
            set { _SERVICE12 = value; }
        }

        private string _SERVICE13="";
        public string SERVICE13
        {
            get { return _SERVICE13; }
            set { _SERVICE13 = value; }
        }

        private string _SERVICE14="";
        public string SERVICE14
        {
            get { return _SERVICE14; }
            set { _SERVICE14 = value; }
        }

        private string _SERVICE15="";
        public string SERVICE15
        {
            get { return _SERVICE15; }
            set { _SERVICE15 = value; }
        }

        private string _SERVICE16="";
        public string SERVICE16
        {
            get { return _SERVICE16; }
            set { _SERVICE16 = value; }
        }

       

        #endregion

        /// <summary>
        /// DRFEESTATUS, CRFEESTATUS and ISPRINTPR are untagged strings that start empty; nothing in
        /// this class derives them from FEESTATUS.
        /// </summary>
        private string _DRFEESTATUS = "";
        public string DRFEESTATUS
        {
            get { return _DRFEESTATUS; }
            set { _DRFEESTATUS = value; }
        }

        private string _CRFEESTATUS = "";
        public string CRFEESTATUS
        {
            get { return _CRFEESTATUS; }
            set { _CRFEESTATUS = value; }
        }
        private string _ISPRINTPR = "";
        public string ISPRINTPR
        {
            get { return _ISPRINTPR; }
            set { _ISPRINTPR = value; }
        }
        /// <summary>
        /// Sets the table name on each new instance. The field initializers above, including the
        /// Guid for BSNO and the two timestamps, have already run by the time this body starts.
        /// </summary>
        public MsOpOtherEntity()
        {
            this.TableName = "op_other";
        }

        /// <summary>
        /// Returns the literal text "BSNO", the same as the name of the IsPrimary property above,
        /// so renaming that property would leave this string out of step.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "BSNO";
        }
    }
}
