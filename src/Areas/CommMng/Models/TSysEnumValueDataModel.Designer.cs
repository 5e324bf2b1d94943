using Newtonsoft.Json;
using System;
using System.Web;

namespace CalbeRo.Areas.CommMng.Models
{
    // 系统枚举值数据模型
    [JsonObject]
    public class TSysEnumValueDataModel
    {
        // 语言ID
        public decimal LangID
        {
            get
            {
                return _langid;
            }

            set
            {
                _langid = value;
            }
        }

        // 枚举类别
        public decimal EnumTypeID
        {
            get
            {
                return _enumtypeid;
            }

            set
            {
                _enumtypeid = value;
            }
        }

        // 枚举值ID
        public String EnumValueID
        {
            get
            {
                return _enumvalueid;
            }

            set
            {
                _enumvalueid = value;
            }
        }

        // 枚举值名称
        public String EnumValueName
        {
            get
            {
                return _enumvaluename;
            }

            set
            {
                _enumvaluename = value;
            }
        }

        // 是否默认值
        public String IsDefault
        {
            get
            {
                return _isdefault;
            }

            set
            {
                _isdefault = value;
            }
        }

        // 显示索引
        public decimal DispIndex
        {
            get
            {
                return _dispindex;
            }

            set
            {
                _dispindex = value;
            }
        }

        // 版本号
        public String VerNo
        {
            get
            {
                return _verno;
            }

            set
            {
                _verno = value;
            }
        }

        // 语言ID
        private decimal _langid = 0;

        // 枚举类别
        private decimal _enumtypeid = 0;

        // 枚举值ID
        private String _enumvalueid = "";

        // 枚举值名称
        private String _enumvaluename = "";

        // 是否默认值
        private String _isdefault = "";

        // 显示索引
        private decimal _dispindex = 0;

        // 版本号
        private String _verno = "";
    }
}
