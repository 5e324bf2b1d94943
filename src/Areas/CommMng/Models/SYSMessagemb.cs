/*
 * Holds one system message as a bill head whose constructor points TableName at sys_message. GID
 * is both the primary key and the value returned as the bill-number field name. Every field is
 * text that starts as an empty string, including times, counts and flags. Nothing is parsed or
 * validated here, so READCOUNT or ISREAD accept any text. NUMBER is the only member flagged
 * ReadOnly. GetTimeMarkFieldName is declared virtual with an empty result, so subclasses can
 * supply their own field name.
 */
using HcUtility.Core;
using Newtonsoft.Json;
using System;


namespace CalbeRo.Areas.CommMng.Models
{
    [JsonObject]
    [Serializable]
    public class SYSMessagemb : ModelObjectBillHead
    {
        /// <summary>
        /// Every field starts as string.Empty, so unset values serialize as empty strings rather
        /// than null.
        /// </summary>
        private string _GID = string.Empty;                             
        private string _NAME = string.Empty;                            
        private string _DESCRIPTION = string.Empty;                            
        /// <summary>
        /// Times are kept as text, so any date format passes through unchanged.
        /// </summary>
        private string _CREATETIME = string.Empty;                                  
        private string _ISREAD = string.Empty;                                  
        private string _READCOUNT = string.Empty;                                  
        private string _MESSAGECONTENT = string.Empty;                                  
        private string _LASTREADTIME = string.Empty;                                  
        private string _RECEIVER = string.Empty;                                  
        private string _TYPE = string.Empty;                                  
        private string _TASKURL = string.Empty;                                  
        private string _TASKID = string.Empty;                                  
        private string _ISDELETE = string.Empty;                                  
        private string _DELETEUSER = string.Empty;                                  
        private string _DELETETIME = string.Empty;                                  
        private string _NUMBER = string.Empty;                                  
        private string _RECVTYPE = string.Empty;       
        /// <summary>
        /// The constructor only assigns TableName. Every value starts empty.
        /// </summary>
        public SYSMessagemb()
        {
            this.TableName = "sys_message";
        }
        /// <summary>
        /// Names GID as the bill-number field, the same property that carries the primary-key
        /// marking.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "GID";
        }
        /// <summary>
        /// Introduced here as virtual rather than overriding, and returns an empty string.
        /// </summary>
        public virtual string GetTimeMarkFieldName()
        {
            return "";
        }
        /// <summary>
        /// The primary-key marking with IsPrimary set makes GID the key member.
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.PrimaryKey, IsPrimary = true)]
        public string GID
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
        //消息主题                             
        [ModelDB]
        public string NAME
        {
            get
            {
                return _NAME;
            }
            set
            {
                _NAME = value;
            }
        }
        //消息描述                   
        [ModelDB]
        public string DESCRIPTION
        {
            get
            {
                return _DESCRIPTION;
            }
            set
            {
                _DESCRIPTION = value;
            }
        }
        //消息发布时间
        [ModelDB]
        public string CREATETIME
        {
            get
            {
                return _CREATETIME;
            }
            set
            {
                _CREATETIME = value;
            }
        }
        //已读/未读标识
        [ModelDB]
        public string ISREAD
        {
            get
            {
                return _ISREAD;
            }
            set
            {
                _ISREAD = value;
            }
        }
        //已阅读次数
        [ModelDB]
        public string READCOUNT
        {
            get
            {
                return _READCOUNT;
            }
            set
            {
                _READCOUNT = value;
            }
        }
        // 消息内容
        [ModelDB]
        public string MESSAGECONTENT
        {
            get
            {
                return _MESSAGECONTENT;
            }
            set
            {
                _MESSAGECONTENT = value;
            }
        }
        //最后阅读时间
        [ModelDB]
        public string LASTREADTIME
        {
            get
            {
                return _LASTREADTIME;
            }
            set
            {
                _LASTREADTIME = value;
            }
        }
        //接收者代码
        [ModelDB]
        public string RECEIVER
        {
            get
            {
                return _RECEIVER;
            }
            set
            {
                _RECEIVER = value;
            }
        }
        //该消息关联的事件 用户通知
        [ModelDB]
        public string TYPE
        {
            get
            {
                return _TYPE;
            }
            set
            {
                _TYPE = value;
            }
        }
        // 当前消息页面跳转的页面路径 例如单据资料页面
        [ModelDB]
        public string TASKURL
        {
            get
            {
                return _TASKURL;
            }
            set
            {
                _TASKURL = value;
            }
        }
        //当前消息页面跳转时 要拼接的参数ID
        [ModelDB]
        public string TASKID
        {
            get
            {
                return _TASKID;
            }
            set
            {
                _TASKID = value;
            }
        }
        //系统消息删除标识
        [ModelDB]
        public string ISDELETE
        {
            get
            {
                return _ISDELETE;
            }
            set
            {
                _ISDELETE = value;
            }
        }
        //系统消息删除人
        [ModelDB]
        public string DELETEUSER
        {
            get
            {
                return _DELETEUSER;
            }
            set
            {
                _DELETEUSER = value;
            }
        }
        //系统消息删除时间
        [ModelDB]
        public string DELETETIME
        {
            get
            {
                return _DELETETIME;
            }
            set
            {
                _DELETETIME = value;
            }
        }
        //最大已读条数
        [ModelDB(MDBType = ModelDBOprationType.ReadOnly)]
        public string NUMBER
        {
            get
            {
                return _NUMBER;
            }
            set
            {
                _NUMBER = value;
            }
        }
        //是否弹窗标记(0 弹窗提示 1 任务类型不弹窗提示)
        [ModelDB]
        public string RECVTYPE
        {
            get
            {
                return _RECVTYPE;
            }
            set
            {
                _RECVTYPE = value;
            }
        }

    }  
}
