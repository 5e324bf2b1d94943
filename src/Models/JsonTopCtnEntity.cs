/*
 * Carries one container row under short positional property names, TopCtn1 to TopCtn12, each of
 * which reads and writes one private field. The number in a property name does not follow the
 * field order: TopCtn2 maps to _CTNALL, TopCtn4 to _CNTRNO and TopCtn12 to _BSNO. The XML comment
 * on each property, not its position, tells which value it holds.
 */
using System;
using System.Web;
using System.Data;                     //DataSet在此空间中
using System.ComponentModel;           //AddIndex 在此空间中
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;

namespace CalbeRo.Models
{
    public class JsonTopCtnEntity
    {
        #region Model
        private string _CTN_ID;
        private string _BSNO;
        private string _CTNALL;
        /// <summary>
        /// _CTNNUM and _PKGS are integers while the weight and volume fields are decimal. A piece
        /// count therefore stays whole, but a weight such as 12.5 can be stored.
        /// </summary>
        private Int32 _CTNNUM;
        private string _REMARK;
        private string _CNTRNO;
        private string _SEALNO;
        private int _PKGS;
        private decimal _KGS;
        private decimal _CBM;
        private decimal _TAREWEIGHT;
        private string _KINDPKGS;

        /// <summary>
        /// ID
        /// </summary>
        public string TopCtn1
        {
            set { _CTN_ID = value; }
            get { return _CTN_ID; }
        }
        /// <summary>
        /// 货箱代理账号
        /// </summary>
        public string TopCtn2
        {
            set { _CTNALL = value; }
            get { return _CTNALL; }
        }
        /// <summary>
        /// 货箱个数
        /// </summary>
        public Int32 TopCtn3
        {
            set { _CTNNUM = value; }
            get { return _CTNNUM; }
        }
        /// <summary>
        /// 箱号
        /// </summary>
        public string TopCtn4
        {
            set { _CNTRNO = value; }
            get { return _CNTRNO; }
        }
        /// <summary>
        /// 封号
        /// </summary>
        public string TopCtn5
        {
            set { _SEALNO = value; }
            get { return _SEALNO; }
        }
        /// <summary>
        /// 总件数
        /// </summary>
        public int  TopCtn6
        {
            set { _PKGS = value; }
            get { return _PKGS; }
        }
        /// <summary>
        /// 包装类型
        /// </summary>
        public string  TopCtn7
        {
            set { _KINDPKGS = value; }
            get { return _KINDPKGS; }
        }
        /// <summary>
        /// 毛重
        /// </summary>
        public decimal TopCtn8
        {
            // TopCtn8, TopCtn9 and TopCtn10 map to _KGS, _TAREWEIGHT and _CBM, which is not the
            // order the fields are declared in. A caller mapping values by position must follow
            // the property numbers.
            set { _KGS = value; }
            get { return _KGS; }
        }

        /// <summary>
        /// 皮重
        /// </summary>
        public decimal  TopCtn9
        {
            set { _TAREWEIGHT = value; }
            get { return _TAREWEIGHT; }
        }
        /// <summary>
        /// 体积
        /// </summary>
        public decimal TopCtn10
        {
            set { _CBM = value; }
            get { return _CBM; }
        }
        /// <summary>
        /// 备注
        /// </summary>
        public string TopCtn11
        {
            set { _REMARK = value; }
            get { return _REMARK; }
        }

        /// <summary>
        /// 报送单号
        /// </summary>
        public string TopCtn12
        {
            // TopCtn12 reaches back to _BSNO, the second field declared. Renumbering the existing
            // properties would change which value each name carries, so a new property takes the
            // next free number.
            set { _BSNO = value; }
            get { return _BSNO; }
        }
     
        #endregion Model

    }
}
