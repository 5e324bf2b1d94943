
/*
 * Describes one attachment link: its own GID, the GID and table name of the record it belongs to,
 * and the file's name, URL and size. All six values are plain strings stored and returned
 * unchanged, so the LINKGID and TABLENAME pair is the only tie to the owning record.
 */
namespace CalbeRo.Models
{
    /// <summary>
    /// 附件链接表。
    /// </summary>
    public class OpSailingDateUrlEntity
    {
        private string _GID;
        private string _LINKGID;
        private string _AFFIXNAME;
        private string _AFFIXURL;
        private string _AFFIXSIZE;
        private string _TABLENAME;

        /// <summary>
        /// 附件链接表。
        /// </summary>
        public OpSailingDateUrlEntity()
        {
        }

        /// <summary>
        /// GID
        /// </summary>
        public string GID
        {
            set { _GID = value; }
            get { return _GID; }
        }

        /// <summary>
        /// 对应业务GID
        /// </summary>
        public string LINKGID
        {
            set { _LINKGID = value; }
            get { return _LINKGID; }
        }

        /// <summary>
        /// 附件名称
        /// </summary>
        public string AFFIXNAME
        {
            set { _AFFIXNAME = value; }
            get { return _AFFIXNAME; }
        }

        /// <summary>
        /// 附件URL
        /// </summary>
        public string AFFIXURL
        {
            set { _AFFIXURL = value; }
            get { return _AFFIXURL; }
        }

        /// <summary>
        /// 附件大小
        /// </summary>
        public string AFFIXSIZE
        {
            // AFFIXSIZE is text, so any unit or formatting travels inside the string, and nothing
            // here can sum or compare sizes numerically.
            set { _AFFIXSIZE = value; }
            get { return _AFFIXSIZE; }
        }

        /// <summary>
        /// 业务表名
        /// </summary>
        public string TABLENAME
        {
            set { _TABLENAME = value; }
            get { return _TABLENAME; }
        }
    }
}
