/*
 * Carries message counts for one receiver: read, unread and total. The three counts are
 * independent ints with no derived values, so Total is never computed from the other two.
 */
namespace CalbeRo.Models 
{
    public class MessageTotalEntity
    {
        #region 变量
        private string _gid;
        private int _read_total;
        private int _unread_total;
        /// <summary>
        /// For example, with ReadTotal 3 and UnreadTotal 2, Total reads 5 only if a caller assigns
        /// 5. Otherwise it stays at its default of 0.
        /// </summary>
        private int _total;
        private string _receiver;
        #endregion

        #region 属性
        /// <summary>
        /// GID
        /// </summary>
        public string GID
        {
            get { return _gid; }
            set { _gid = value; }
        }
        /// <summary>
        /// 读取数量
        /// </summary>
        public int ReadTotal
        {
            get { return _read_total; }
            set { _read_total = value; }
        }
        /// <summary>
        /// 未读取
        /// </summary>
        public int UnreadTotal
        {
            get { return _unread_total; }
            set { _unread_total = value; }
        }
        /// <summary>
        /// 总数
        /// </summary>
        public int Total
        {
            get { return _total; }
            set { _total = value; }
        }
        /// <summary>
        /// 消息接收者
        /// </summary>
        public string Receiver
        {
            get { return _receiver; }
            set { _receiver = value; }
        }
        #endregion
    }
}
