/*
 * Carries one port lookup row for table code_disport: an ID, a code, a Chinese name and a combined
 * display text, each a string that starts empty. The constructor runs the base constructor and
 * then sets TableName. Only PORTID and CNAME carry the ModelDB attribute; PORT and PORTANDNAME do
 * not.
 */
using System;
using Newtonsoft.Json;

using HcUtility;
using HcUtility.Core;

namespace CalbeRo.MvcShipping.Models.PortRef
{
    /// <summary>
    /// 主要用于数据行性的检索与后台传递参数使用
    /// </summary>
    [JsonObject]
    public class PortRefModel : ModelObjectBase
    {
        #region Public Properties

        ///<summary>
        /// 港口ID
        ///</summary>
        [ModelDB]
        public string PORTID
        {
            get { return _PORTID; }
            set { _PORTID = value; }
        }

        ///<summary>
        /// 港口代码
        ///</summary>
        public string PORT
        {
            get { return _PORT; }
            set { _PORT = value; }
        }

        ///<summary>
        /// 中文名称
        ///</summary>
        [ModelDB]
        public string CNAME
        {
            get { return _CNAME; }
            set { _CNAME = value; }
        }

        ///<summary>
        /// 港口名称+港代码
        ///</summary>
        public string PORTANDNAME 
        {
            // PORTANDNAME is stored, not built from PORT and CNAME. It holds whatever a caller
            // assigned and stays empty otherwise.
            get { return _PORTANDNAME; }
            set { _PORTANDNAME = value; } 
        }
        #endregion variable

        #region Memory Variable
        ///<summary>
        /// 港口ID
        ///</summary>
        private string _PORTID = string.Empty;
        ///<summary>
        /// 港口代码
        ///</summary>
        private string _PORT= string.Empty;
        ///<summary>
        /// 中文名称
        ///</summary>
        private string _CNAME = string.Empty;
        ///<summary>
        /// 港口名称+港代码
        ///</summary>
        private string _PORTANDNAME = string.Empty;
        #endregion variables
        public PortRefModel():base()
        {
            TableName = "code_disport";
        }

    }//end class
}
