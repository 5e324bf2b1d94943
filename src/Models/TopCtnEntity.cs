/*
 * Holds one container line as private fields exposed through plain get/set properties with no
 * checks or derived values. Text fields read null and numeric fields read 0 until set, so a CTNNUM
 * or TEU of 0 cannot be told from one that was never assigned.
 */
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
    public class TopCtnEntity
    {
        /// <summary>
        /// The empty constructor leaves every field at its default; callers fill the properties
        /// afterwards.
        /// </summary>
        public TopCtnEntity() { }

        private string _CTN_ID;
        private string _BSNO;
        private string _CTNCODE;
        private string _SIZE;
        private string _CTN;
        /// <summary>
        /// _CTNNUM and _TEU are ints stored as given; this class does not compute TEU from _SIZE or
        /// the count.
        /// </summary>
        private int _CTNNUM;
        private int _TEU;
        /// <summary>
        /// _CTNALL is independent text; it is never built from _CTN, _SIZE or _CTNNUM here.
        /// </summary>
        private string _CTNALL;
        private string _CNTRNO;
        private string _SEALNO;
        private int _PKGS;
        /// <summary>
        /// _BSNO, _PKGS, _KGS, _CBM, _REMARK and _KINDPKGS share their names and types with
        /// CrmSeaeorderEntity, but neither class copies or checks values against the other.
        /// </summary>
        private decimal _KGS;
        private decimal _CBM;
        private string _REMARK;
        /// <summary>
        /// _TAREWEIGHT is a decimal kept apart from _KGS; neither is added to or subtracted from
        /// the other here.
        /// </summary>
        private decimal _TAREWEIGHT;
        private string _KINDPKGS;

        #region   公共属性
        public string CTN_ID
        {
            get { return _CTN_ID; }
            set { _CTN_ID = value; }
        }
        /// <summary>
        /// 业务编号
        /// </summary>
        public string BSNO
        {
            get { return _BSNO; }
            set { _BSNO = value; }
        }

        public string CTNCODE
        {
            get { return _CTNCODE; }
            set { _CTNCODE = value; }
        }

        public string SIZE
        {
            get { return _SIZE; }
            set { _SIZE = value; }
        }

        public string CTN
        {
            get { return _CTN; }
            set { _CTN = value; }
        }

        public int CTNNUM
        {
            get { return _CTNNUM; }
            set { _CTNNUM = value; }
        }

        public int TEU
        {
            get { return _TEU; }
            set { _TEU = value; }
        }

        public string CTNALL
        {
            get { return _CTNALL; }
            set { _CTNALL = value; }
        }

        public string CNTRNO
        {
            get { return _CNTRNO; }
            set { _CNTRNO = value; }
        }

        public string SEALNO
        {
            get { return _SEALNO; }
            set { _SEALNO = value; }
        }

        public int PKGS
        {
            get { return _PKGS; }
            set { _PKGS = value; }
        }

        public decimal KGS
        {
            get { return _KGS; }
            set { _KGS = value; }
        }

        public decimal CBM
        {
            get { return _CBM; }
            set { _CBM = value; }
        }

        public string REMARK
        {
            get { return _REMARK; }
            set { _REMARK = value; }
        }

        public string KINDPKGS
        {
            get { return _KINDPKGS; }
            set { _KINDPKGS = value; }
        }

        public decimal TAREWEIGHT
        {
            get { return _TAREWEIGHT; }
            set { _TAREWEIGHT = value; }
        }
        #endregion
    }
}
