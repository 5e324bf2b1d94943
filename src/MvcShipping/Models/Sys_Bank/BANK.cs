/*
 * Provides a plain JSON-serializable shape for bank lookup results. Unlike the other models it has
 * no base class, no ModelDB attributes and no table name, so it holds values only. Each property
 * is a string backed by a field that starts as string.Empty, so a bank with missing data
 * serializes with empty text rather than null.
 */
using System;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.MvcShipping.Models.Sys_Bank
{
    /// <summary>
    /// tbComm 定义银行检索数据模型
    /// </summary>
    [JsonObject]
    public class BANK
    {
        /// <summary>
        /// The identifier is held as a string, so any comparison or lookup on it is a text
        /// comparison.
        /// </summary>
        string _GID = string.Empty;
        /// <summary>
        /// 唯一标识
        /// </summary>
        public System.String GID
        {
            set { _GID = value; }		//自定义字段;
            get { return _GID; }
        }
        string _CODENAME = string.Empty;
        /// <summary>
        /// 简码
        /// </summary>
        public System.String CODENAME
        {
            set { _CODENAME = value; }		//自定义字段;
            get { return _CODENAME; }
        }
        string _CURRENCY = string.Empty;
        /// <summary>
        /// 币种
        /// </summary>
        public System.String CURRENCY
        {
            set { _CURRENCY = value; }		//自定义字段;
            get { return _CURRENCY; }
        }
        string _BANKNAME = string.Empty;
        /// <summary>
        /// 银行名称
        /// </summary>
        public System.String BANKNAME
        {
            set { _BANKNAME = value; }		//自定义字段;
            get { return _BANKNAME; }
        }
        string _ACCOUNT = string.Empty;
        /// <summary>
        /// 帐户
        /// </summary>
        public System.String ACCOUNT
        {
            set { _ACCOUNT = value; }		//自定义字段;
            get { return _ACCOUNT; }
        }
        string _ACCOUNTNAME = string.Empty;
        /// <summary>
        /// 账户名
        /// </summary>
        public System.String ACCOUNTNAME
        {
            set { _ACCOUNTNAME = value; }		//自定义字段;
            get { return _ACCOUNTNAME; }
        }
        string _ACCBANKNAME = string.Empty;
        /// <summary>
        /// 记账银行名称
        /// </summary>
        public System.String ACCBANKNAME
        {
            set { _ACCBANKNAME = value; }		//自定义字段;
            get { return _ACCBANKNAME; }
        }
        /// <summary>
        /// ISSTOP is text rather than a number or bool. Code that checks it must compare against
        /// the strings "0" and "1", and a new instance holds empty text, which matches neither.
        /// </summary>
        string _ISSTOP = string.Empty;
        /// <summary>
        /// 是否停用：0+运用 1+停用
        /// </summary>
        public System.String ISSTOP
        {
            set { _ISSTOP = value; }		//自定义字段;
            get { return _ISSTOP; }
        }
        /// <summary>
        /// BANKNAME2 and BANKACCOUNT form a second bank and account pair alongside ACCBANKNAME and
        /// ACCOUNT. Both start as empty text when no second account is given.
        /// </summary>
        string _BANKNAME2 = string.Empty;
        /// <summary>
        /// 记账银行名称二
        /// </summary>
        public System.String BANKNAME2
        {
            set { _BANKNAME2 = value; }		//自定义字段;
            get { return _BANKNAME2; }
        }
        string _BANKACCOUNT = string.Empty;
        /// <summary>
        /// 帐户二
        /// </summary>
        public System.String BANKACCOUNT
        {
            set { _BANKACCOUNT = value; }		//自定义字段;
            get { return _BANKACCOUNT; }
        }        
    }
}
