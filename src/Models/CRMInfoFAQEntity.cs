/*
 * Holds one feedback or FAQ record as a plain property bag. Each public property reads and writes
 * its own private backing field with no checks, conversion or side effects, so a value is returned
 * exactly as it was stored. The class carries the question fields and also shipment details:
 * ports, sailing date, container summary, goods, weight and freight. One instance can therefore
 * describe a question together with the shipment it is about. There are no methods and no state
 * shared between instances, and the properties can be set in any order.
 */
using System;

namespace CalbeRo.Models
{
    /// <summary>
    /// CRM_INFOFAQ:实体类(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    public class CRMInfoFAQEntity
    {
        #region Model
        /// <summary>
        /// Until a setter runs, each backing field holds its language default. Strings read null,
        /// bools false, decimals 0, and each DateTime reads DateTime.MinValue.
        /// </summary>
        private string _gid;
        private string _problemgid;
        private string _problemtype;
        private string _problemtitle;
        private string _problemcontent;
        /// <summary>
        /// Because the default is false, an instance whose ISPROBLEM was never set reads as a
        /// topic, not a reply.
        /// </summary>
        private bool _isproblem;
        /// <summary>
        /// Likewise, an unset ISTYPE reads false, which marks a single question rather than a
        /// batch.
        /// </summary>
        private bool _istype;
        private string _createuser;
        /// <summary>
        /// A DateTime cannot be null, so an unset creation time reads 0001-01-01 rather than as
        /// missing. Code that needs to detect "not set" has to compare against DateTime.MinValue.
        /// </summary>
        private DateTime _createtime;
        private string _portload;
        private string _portdischarge;
        /// <summary>
        /// ETD has the same behaviour: a sailing date that was never assigned reads
        /// DateTime.MinValue, not null.
        /// </summary>
        private DateTime _etd;
        /// <summary>
        /// The container summary is free text. Nothing here parses it or checks its format against
        /// any container code list.
        /// </summary>
        private string _cntrtotal;
        /// <summary>
        /// An unset ISTHROUGH reads false, which marks the shipment as transshipment rather than
        /// direct.
        /// </summary>
        private bool _isthrough;
        private string _goodsname;
        /// <summary>
        /// Weight and freight are decimals, so a value such as 1250.5 keeps its exact base-10
        /// digits. When unset they read 0, which cannot be told apart from a real zero.
        /// </summary>
        private decimal _kgs;
        private decimal _price;
        private string _shortname;
        /// <summary>
        /// These two fields are the only ones named in upper case. Their CLIENTGID and FAQREPLYMAN
        /// properties still pass values straight through.
        /// </summary>
        private string _CLIENTGID;
        private string _FAQREPLYMAN;
        /// <summary>
        /// GID
        /// </summary>
        public string GID
        {
            set { _gid = value; }
            get { return _gid; }
        }
        /// <summary>
        /// 问题反馈
        /// </summary>
        public string PROBLEMGID
        {
            set { _problemgid = value; }
            get { return _problemgid; }
        }
        /// <summary>
        /// 问题类型
        /// </summary>
        public string PROBLEMTYPE
        {
            set { _problemtype = value; }
            get { return _problemtype; }
        }
        /// <summary>
        /// 问题标题
        /// </summary>
        public string PROBLEMTITLE
        {
            set { _problemtitle = value; }
            get { return _problemtitle; }
        }
        /// <summary>
        /// 问题内容
        /// </summary>
        public string PROBLEMCONTENT
        {
            set { _problemcontent = value; }
            get { return _problemcontent; }
        }
        /// <summary>
        /// false-主题 true-回复
        /// </summary>
        public bool ISPROBLEM
        {
            set { _isproblem = value; }
            get { return _isproblem; }
        }
        /// <summary>
        /// false-单个问题，true-批量问题
        /// </summary>
        public bool ISTYPE
        {
            set { _istype = value; }
            get { return _istype; }
        }
        /// <summary>
        /// 提交人
        /// </summary>
        public string CREATEUSER
        {
            set { _createuser = value; }
            get { return _createuser; }
        }
        /// <summary>
        /// 提交日期
        /// </summary>
        public DateTime CREATETIME
        {
            set { _createtime = value; }
            get { return _createtime; }
        }
        /// <summary>
        /// 装货港
        /// </summary>
        public string PORTLOAD
        {
            set { _portload = value; }
            get { return _portload; }
        }
        /// <summary>
        /// 卸货港
        /// </summary>
        public string PORTDISCHARGE
        {
            set { _portdischarge = value; }
            get { return _portdischarge; }
        }
        /// <summary>
        /// ETD
        /// </summary>
        public DateTime ETD
        {
            set { _etd = value; }
            get { return _etd; }
        }
        /// <summary>
        /// 柜型
        /// </summary>
        public string CNTRTOTAL
        {
            set { _cntrtotal = value; }
            get { return _cntrtotal; }
        }
        /// <summary>
        /// true-直达 false-中转
        /// </summary>
        public bool ISTHROUGH
        {
            set { _isthrough = value; }
            get { return _isthrough; }
        }
        /// <summary>
        /// 品名
        /// </summary>
        public string GOODSNAME
        {
            set { _goodsname = value; }
            get { return _goodsname; }
        }
        /// <summary>
        /// 毛重
        /// </summary>
        public decimal KGS
        {
            set { _kgs = value; }
            get { return _kgs; }
        }
        /// <summary>
        /// 运费
        /// </summary>
        public decimal PRICE
        {
            set { _price = value; }
            get { return _price; }
        }
        /// <summary>
        /// shortname
        /// </summary>
        public string SHORTNAME
        {
            set { _shortname = value; }
            get { return _shortname; }
        }
        public string CLIENTGID
        {
            set { _CLIENTGID = value; }
            get { return _CLIENTGID; }
        }
        public string FAQREPLYMAN
        {
            set { _FAQREPLYMAN = value; }
            get { return _FAQREPLYMAN; }
        }
        #endregion Model

    }
}
