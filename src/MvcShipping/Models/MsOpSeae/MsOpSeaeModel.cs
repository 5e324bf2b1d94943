/*
 * Describes container and cargo records: a container row with bill and cargo references, a
 * per-container cargo detail row, and a manifest row. MsOpCtnDetail and MsOpSeaeManifest set
 * base.TableName in their constructors and mark GID as the primary key with Equal comparison.
 * MsOpSeaeFenCtn sets no table and has neither attributes nor a JsonObject marker. Fields such as
 * CNTRNO, KINDPKGS, KGS and CBM recur across the three classes, but they are separate backing
 * fields with no code linking them, so values move between classes only when a caller copies them.
 * Every backing field has an initializer, so strings start empty and numbers start at zero.
 */
using System;
using System.Data.Common;
using System.Data.SqlClient;
using System.ComponentModel.DataAnnotations;
using HcUtility.Core;
using Newtonsoft.Json;
using CalbeRo.DataAccess;

namespace CalbeRo.MvcShipping.Models.MsOpSeae
{
    /// <summary>
    /// MsOpSeaeFenCtn属性实体类
    /// </summary>
    public class MsOpSeaeFenCtn : ModelObjectBillBody
    {
        /// <summary>
        /// No property in this class carries ModelDBAttribute and no constructor sets TableName, so
        /// the class holds data with no table binding of its own.
        /// </summary>
        private String _GID = "";
        private String _ctn_id = "";
        private String _BSNO = "";
        private String _MASTERNO = "";
        private String _ctncode = "";
        private String _size = "";
        private String _ctn = "";
        /// <summary>
        /// CTNNUM and TEU are whole numbers, while KGS and CBM are Decimal so weights and volumes
        /// keep their fractions.
        /// </summary>
        private Int32 _ctnnum = 0;
        private Int32 _teu = 0;
        private String _ctnall = "";
        private String _cntrno = "";
        private String _sealno = "";
        /// <summary>
        /// PKGS is Int32 here and in MsOpCtnDetail but Decimal in MsOpSeaeManifest. Copying a
        /// manifest count into this class therefore needs an explicit cast, which truncates, e.g.
        /// 12.5 becomes 12.
        /// </summary>
        private Int32 _pkgs = 0;
        private Decimal _kgs = 0;
        private Decimal _cbm = 0;
        private String _remark = "";
        private String _kindpkgs = "";
        private String _goodsname = "";
        /// <summary>
        /// MBLNO and HBLNO sit beside BSNO and MASTERNO as separate strings, and the class does not
        /// check that they agree.
        /// </summary>
        private String _MBLNO = "";
        private String _HBLNO = "";
        private String _description = "";
        /// <summary>
        /// CARGOID has no counterpart in the other two classes in this file.
        /// </summary>
        private String _cargoid = "";


        /// <summary>
        /// GID starts as "" here, not "*" as on the fee template head classes.
        /// </summary>
        public String GID
        {
            get
            {
                return _GID;
            }
            set
            {
                _GID = value;
            }
        }
        public String CTN_ID
        {
            get
            {
                return _ctn_id;
            }
            set
            {
                _ctn_id = value;
            }
        }
        public String BSNO
        {
            get
            {
                return _BSNO;
            }
            set
            {
                _BSNO = value;
            }
        }
        public String MASTERNO
        {
            get
            {
                return _MASTERNO;
            }
            set
            {
                _MASTERNO = value;
            }
        }
        public String CTNCODE
        {
            get
            {
                return _ctncode;
            }
            set
            {
                _ctncode = value;
            }
        }
        public String SIZE
        {
            get
            {
                return _size;
            }
            set
            {
                _size = value;
            }
        }
        public String CTN
        {
            get
            {
                return _ctn;
            }
            set
            {
                _ctn = value;
            }
        }
        public Int32 CTNNUM
        {
            get
            {
                return _ctnnum;
            }
            set
            {
                _ctnnum = value;
            }
        }
        public Int32 TEU
        {
            get
            {
                return _teu;
            }
            set
            {
                _teu = value;
            }
        }
        public String CTNALL
        {
            get
            {
                return _ctnall;
            }
            set
            {
                _ctnall = value;
            }
        }
        /// <summary>
        /// CNTRNO and SEALNO are free text, and no format check is made on them.
        /// </summary>
        public String CNTRNO
        {
            get
            {
                return _cntrno;
            }
            set
            {
                _cntrno = value;
            }
        }
        public String SEALNO
        {
            get
            {
                return _sealno;
            }
            set
            {
                _sealno = value;
            }
        }
        public Int32 PKGS
        {
            get
            {
                return _pkgs;
            }
            set
            {
                _pkgs = value;
            }
        }
        public Decimal KGS
        {
            get
            {
                return _kgs;
            }
            set
            {
                _kgs = value;
            }
        }
        public Decimal CBM
        {
            get
            {
                return _cbm;
            }
            set
            {
                _cbm = value;
            }
        }
        public String REMARK
        {
            get
            {
                return _remark;
            }
            set
            {
                _remark = value;
            }
        }
        public String KINDPKGS
        {
            get
            {
                return _kindpkgs;
            }
            set
            {
                _kindpkgs = value;
            }
        }
        public String GOODSNAME
        {
            get
            {
                return _goodsname;
            }
            set
            {
                _goodsname = value;
            }
        }
        public String MBLNO
        {
            get
            {
                return _MBLNO;
            }
            set
            {
                _MBLNO = value;
            }
        }
        public String HBLNO
        {
            get
            {
                return _HBLNO;
            }
            set
            {
                _HBLNO = value;
            }
        }
        public String DESCRIPTION
        {
            get
            {
                return _description;
            }
            set
            {
                _description = value;
            }
        }
        public String CARGOID
        {
            get
            {
                return _cargoid;
            }
            set
            {
                _cargoid = value;
            }
        }
    }
    /// <summary>
    /// MsOpCtnDetail属性实体类
    /// </summary>
    [JsonObject]
    public class MsOpCtnDetail : ModelObjectBillBody
    {
        /// <summary>
        /// Every field has an initializer, so a new row serialises with empty strings and zeros
        /// rather than nulls.
        /// </summary>
        private String _gid = "";
        private String _ctn_id = "";
        private Int32 _pkgs = 0;
        private String _kindpkgs = "";
        private Decimal _kgs = 0;
        private Decimal _cbm = 0;
        private String _hscode = "";
        private String _description = "";
        private String _marks = "";
        private String _remark = "";
        private String _CNTRNO = "";
        private String _CTNALL = "";

        /// <summary>
        /// 初始化表名
        /// </summary>
        public MsOpCtnDetail()
        {
            // Bound to op_ctn_detail, a different table from the op_ctn used by
            // MsOpZenmerioDetail.
            base.TableName = "op_ctn_detail";
        }
        /// <summary>
        /// GID alone is marked IsPrimary here. CTN_ID carries only a bare attribute, whereas in
        /// MsOpZenmerioDetail it forms part of the primary key.
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.Equal, IsPrimary = true)]
        public String GID
        {
            get
            {
                return _gid;
            }
            set
            {
                _gid = value;
            }
        }
        [ModelDBAttribute]
        public String CTN_ID
        {
            get
            {
                return _ctn_id;
            }
            set
            {
                _ctn_id = value;
            }
        }
        [ModelDBAttribute]
        public Int32 PKGS
        {
            get
            {
                return _pkgs;
            }
            set
            {
                _pkgs = value;
            }
        }
        [ModelDBAttribute]
        public String KINDPKGS
        {
            get
            {
                return _kindpkgs;
            }
            set
            {
                _kindpkgs = value;
            }
        }
        [ModelDBAttribute]
        public Decimal KGS
        {
            get
            {
                return _kgs;
            }
            set
            {
                _kgs = value;
            }
        }
        [ModelDBAttribute]
        public Decimal CBM
        {
            get
            {
                return _cbm;
            }
            set
            {
                _cbm = value;
            }
        }
        [ModelDBAttribute]
        public String HSCODE
        {
            get
            {
                return _hscode;
            }
            set
            {
                _hscode = value;
            }
        }
        [ModelDBAttribute]
        public String DESCRIPTION
        {
            get
            {
                return _description;
            }
            set
            {
                _description = value;
            }
        }
        [ModelDBAttribute]
        public String MARKS
        {
            get
            {
                return _marks;
            }
            set
            {
                _marks = value;
            }
        }
        [ModelDBAttribute]
        public String REMARK
        {
            get
            {
                return _remark;
            }
            set
            {
                _remark = value;
            }
        }
        /// <summary>
        /// CNTRNO and CTNALL have no ModelDBAttribute, unlike every other property in this class.
        /// </summary>
        public String CNTRNO
        {
            get
            {
                return _CNTRNO;
            }
            set
            {
                _CNTRNO = value;
            }
        }
        public String CTNALL
        {
            get
            {
                return _CTNALL;
            }
            set
            {
                _CTNALL = value;
            }
        }
    }
    /// <summary>
    /// MsOpSeaeManifest属性实体类
    /// </summary>
    [JsonObject]
    public class MsOpSeaeManifest : ModelObjectBillBody
    {
        /// <summary>
        /// All eleven fields start as empty strings or zero.
        /// </summary>
        private String _GID = "";
        private String _BSNO = "";//订舱号
        private String _MBLNO = "";//提单号
        private String _cntrno = "";//柜号
        private String _sealno = "";//车封号
        /// <summary>
        /// Decimal here, although the other classes hold PKGS as Int32, so a value such as 3.5 is
        /// accepted here but has no exact Int32 form.
        /// </summary>
        private Decimal _pkgs = 0;//件数
        private Decimal _kgs = 0;
        private Decimal _cbm = 0;
        private String _remark = "";
        private String _kindpkgs = "";
        private String _description = "";

        /// <summary>
        /// 初始化表名
        /// </summary>
        public MsOpSeaeManifest()
        {
            // Sets op_manifest as the table when the instance is constructed, before any property
            // is assigned.
            base.TableName = "op_manifest";
        }
        /// <summary>
        /// Only GID is primary. Every other property here carries a bare ModelDBAttribute, so
        /// unlike MsOpCtnDetail this class leaves no property without one.
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.Equal, IsPrimary = true)]
        public String GID
        {
            get
            {
                return _GID;
            }
            set
            {
                _GID = value;
            }
        }
        [ModelDBAttribute]
        public String BSNO
        {
            get
            {
                return _BSNO;
            }
            set
            {
                _BSNO = value;
            }
        }
        [ModelDBAttribute]
        public String MBLNO
        {
            get
            {
                return _MBLNO;
            }
            set
            {
                _MBLNO = value;
            }
        }
        [ModelDBAttribute]
        public String CNTRNO
        {
            get
            {
                return _cntrno;
            }
            set
            {
                _cntrno = value;
            }
        }
        [ModelDBAttribute]
        public String SEALNO
        {
            get
            {
                return _sealno;
            }
            set
            {
                _sealno = value;
            }
        }
        [ModelDBAttribute]
        public Decimal PKGS
        {
            get
            {
                return _pkgs;
            }
            set
            {
                _pkgs = value;
            }
        }
        [ModelDBAttribute]
        public Decimal KGS
        {
            get
            {
                return _kgs;
            }
            set
            {
                _kgs = value;
            }
        }
        [ModelDBAttribute]
        public Decimal CBM
        {
            get
            {
                return _cbm;
            }
            set
            {
                _cbm = value;
            }
        }
        [ModelDBAttribute]
        public String REMARK
        {
            get
            {
                return _remark;
            }
            set
            {
                _remark = value;
            }
        }
        [ModelDBAttribute]
        public String KINDPKGS
        {
            get
            {
                return _kindpkgs;
            }
            set
            {
                _kindpkgs = value;
            }
        }
        [ModelDBAttribute]
        public String DESCRIPTION
        {
            get
            {
                return _description;
            }
            set
            {
                _description = value;
            }
        }
    }
}
