/*
 * Defines the data shapes for service fee templates and the records that apply them: a template
 * head, its detail rows, two parallel sets of sixteen service flags, and a record that links a
 * template fee to a BSNO. Three of the four classes set base.TableName in their constructors and
 * override GetBillNoFieldName, which returns a property's name as a string. MsOpFeeService does
 * neither. ModelDBAttribute sits on some properties and not on others, and the choice is made
 * property by property rather than per class. Every member is a plain get/set over a backing field
 * with no checks, so the field initializers supply the only values an instance has before a caller
 * fills it.
 */
using System;
using System.Data.Common;
using System.Data.SqlClient;
using System.ComponentModel.DataAnnotations;
using HcUtility.Core;
using CalbeRo.DataAccess;
using Newtonsoft.Json;

namespace CalbeRo.MvcShipping.Models.MsCodeServiceFeeTemplate
{
    /// <summary>
    /// MsCodeServiceFeeTemplate属性实体类
    /// </summary>
    [JsonObject]
    public class MsCodeServiceFeeTemplate : ModelObjectBillHead
    {
        /// <summary>
        /// Starts as the literal "*", not an empty string, so a freshly built head carries that
        /// value in its primary key until a caller assigns one.
        /// </summary>
        private String _GID = "*";
        /// <summary>
        /// Defaults to "1". The setter takes any string, so no range is enforced here.
        /// </summary>
        private String _OPTYPE = "1";
        private String _OPTYPEREF = "";
        private String _CORPID = string.Empty;//企业ID
        /// <summary>
        /// Like the other string fields here, this starts as an empty string rather than null, so
        /// reading it before assignment never yields null.
        /// </summary>
        private String _CUSTOMERNAME = "";
        private String _SERVICENAME = "";
        /// <summary>
        /// Nothing in this class fills CREATEUSER automatically; it stays empty until a caller sets
        /// it.
        /// </summary>
        private String _CREATEUSER = "";
        private String _NAME = "";
        private String _DESCRIPTION = "";
        
        
        /// <summary>
        /// Sets the table name on the base object, so every instance is tied to the same table
        /// string, including instances Json.NET builds through this parameterless constructor.
        /// </summary>
        public MsCodeServiceFeeTemplate()
        {
            // The string is used exactly as written and must match the stored table name. The
            // detail class sets its own separate string and neither is derived from the other, so
            // a rename must touch each one.
            base.TableName = "code_servcie_fee_template";
        }

        /// <summary>
        /// The only property in this class flagged IsPrimary, with the Equal comparison type.
        /// GetBillNoFieldName below also names it.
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

        /// <summary>
        /// Carries a bare ModelDBAttribute with no comparison type or primary flag, as do CORPID,
        /// CUSTOMERNAME, CREATEUSER, NAME and DESCRIPTION.
        /// </summary>
        [ModelDBAttribute()]
        public String OPTYPE
        {
            get
            {
                return _OPTYPE;
            }
            set
            {
                _OPTYPE = value;
            }
        }
        /// <summary>
        /// Has no ModelDBAttribute, unlike OPTYPE beside it, so any logic that selects properties
        /// by that attribute passes over this one.
        /// </summary>
        public String OPTYPEREF
        {
            get
            {
                return _OPTYPEREF;
            }
            set
            {
                _OPTYPEREF = value;
            }
        }
        [ModelDBAttribute()]
        public String CORPID
        {
            get
            {
                return _CORPID;
            }
            set
            {
                _CORPID = value;
            }
        }
        [ModelDBAttribute()]
        public String CUSTOMERNAME
        {
            get
            {
                return _CUSTOMERNAME;
            }
            set
            {
                _CUSTOMERNAME = value;
            }
        }
        /// <summary>
        /// SERVICENAME, like OPTYPEREF, has no ModelDBAttribute. The detail class has a property of
        /// the same name, also without the attribute.
        /// </summary>
        public String SERVICENAME
        {
            get
            {
                return _SERVICENAME;
            }
            set
            {
                _SERVICENAME = value;
            }
        }
        [ModelDBAttribute()]
        public String CREATEUSER
        {
            get
            {
                return _CREATEUSER;
            }
            set
            {
                _CREATEUSER = value;
            }
        }
        [ModelDBAttribute()]
        public String NAME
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
        [ModelDBAttribute()]
        public String DESCRIPTION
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
        /// <summary>
        /// Returns the property name, not its value. For the head this is the primary key GID, so
        /// renaming GID means changing this literal too.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "GID";
        }
    }
    /// <summary>
    /// MsCodeServiceFeeTemplateDetail属性实体类
    /// </summary>
    [JsonObject]
    public class MsCodeServiceFeeTemplateDetail : ModelObjectBillBody
    {
        /// <summary>
        /// None of these backing fields has an initializer, unlike those on the head, so string
        /// properties read as null and numeric ones as zero until they are set.
        /// </summary>
        private String _gid;  //序号
        private String _template_id; //模板编号
        private String _fee_name; //费用名
        private String _customer_name; //客户名
        private String _customer_type; //公司分类
        private String _unit; //单位
        private String _currency; //币种
        private decimal _unit_price; //单价
        private String _remark; //备注
        private int _sort; //排序
        private String _create_user; //创建人
        private String _modified_user; //修改人
        private int _fee_type; //费用类型
        /// <summary>
        /// Reads 0 when unset, not 1, so a caller that scales UnitPrice by it without setting it
        /// first gets zero, e.g. 10 × 0 = 0.
        /// </summary>
        private decimal _exchange_rate;

        /// <summary>
        /// 初始化表名
        /// </summary>
        public MsCodeServiceFeeTemplateDetail()
        {
            // A different table string from the head's, so the head and its detail rows are bound
            // to separate tables.
            base.TableName = "code_service_fee_templatedetail";
        }

        /// <summary>
        /// GID here has no ModelDBAttribute and no IsPrimary flag, unlike GID on the head.
        /// GetBillNoFieldName in this class names TemplateID instead.
        /// </summary>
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
        /// <summary>
        /// A plain string with no attribute. This class's GetBillNoFieldName returns this
        /// property's name.
        /// </summary>
        public String TemplateID
        {
            get
            {
                return _template_id;
            }
            set
            {
                _template_id = value;
            }
        }
        public String FeeName
        {
            get
            {
                return _fee_name;
            }
            set
            {
                _fee_name = value;
            }
        }
        /// <summary>
        /// Declared beside its property rather than with the fields at the top, and starts as ""
        /// where the other string fields here start as null.
        /// </summary>
        private string _OPField = "";
        /// <summary>
        /// One of only two properties in this class with ModelDBAttribute. CustomerType is the
        /// other.
        /// </summary>
        [ModelDBAttribute()]
        public string OPField
        {
            get
            {
                return _OPField;
            }
            set
            {
                _OPField = value;
            }
        }
        public String CustomerName
        {
            get
            {
                return _customer_name;
            }
            set
            {
                _customer_name = value;
            }
        }
         /// <summary>
         /// Starts as null, whereas the head's SERVICENAME starts as an empty string, so code that
         /// handles both must allow for null here.
         /// </summary>
         private String _servicename;
        public String SERVICENAME
        {
            get
            {
                return _servicename;
            }
            set
            {
                _servicename = value;
            }
        }
        /// <summary>
        /// An int that defaults to 0. The class places no limit on its range.
        /// </summary>
        private int _client;
        public int Client
        {
             get
            {
                return _client;
            }
            set
            {
                _client = value;
            } 
        }
        /// <summary>
        /// Bears ModelDBAttribute, while the neighbouring CustomerName, Unit and Currency do not.
        /// </summary>
        [ModelDBAttribute()]
        public String CustomerType
        {
            get
            {
                return _customer_type;
            }
            set
            {
                _customer_type = value;
            }
        }
        public String Unit
        {
            get
            {
                return _unit;
            }
            set
            {
                _unit = value;
            }
        }
        public String Currency
        {
            get
            {
                return _currency;
            }
            set
            {
                _currency = value;
            }
        }
        /// <summary>
        /// A decimal, so prices keep exact base-ten digits. For example, 0.1 + 0.2 is exactly 0.3,
        /// which a double would not give.
        /// </summary>
        public Decimal UnitPrice
        {
            get
            {
                return _unit_price;
            }
            set
            {
                _unit_price = value;
            }
        }
        /// <summary>
        /// Explicitly set to 0, which is also decimal's default value. The other decimal fields
        /// reach 0 without an initializer, so the two forms behave the same.
        /// </summary>
        private decimal _taxrate = 0;
        public decimal TAXRATE
        {
            get
            {
                return _taxrate;
            }
            set
            {
                _taxrate = value;
            }
        }
        public String Remark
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
        public int Sort
        {
            get
            {
                return _sort;
            }
            set
            {
                _sort = value;
            }
        }
        public String CreateUser
        {
            get
            {
                return _create_user;
            }
            set
            {
                _create_user = value;
            }
        }
        public String ModifiedUser
        {
            get
            {
                return _modified_user;
            }
            set
            {
                _modified_user = value;
            }
        }
        /// <summary>
        /// An int kept apart from the string fields. The class accepts any int value here, so no
        /// set of fee types is enforced.
        /// </summary>
        public int FeeType
        {
            get
            {
                return _fee_type;
            }
            set
            {
                _fee_type = value;
            }
        }
        public decimal ExchangeRate
        {
            get
            {
                return _exchange_rate;
            }
            set
            {
                _exchange_rate = value;
            }
        }       
        /// <summary>
        /// Returns "TemplateID", the name of the property that holds the template reference, rather
        /// than this row's own GID, so renaming TemplateID means changing this literal.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "TemplateID";
        }
    }
    /// <summary>
    /// Holds two parallel sets of sixteen string flags, IsSERVICEFEE1 to 16 and IsSERVICE1 to 16,
    /// each defaulting to "0". Unlike the other classes here, it sets no TableName, overrides no
    /// GetBillNoFieldName, and carries no ModelDBAttribute or JsonObject marker.
    /// </summary>
    public class MsOpFeeService : ModelObjectBillBody
    {
        /// <summary>
        /// Every flag is a string, not a bool, so values other than "0" are not limited, and code
        /// that tests a flag must match its exact text.
        /// </summary>
        private String _IsSERVICEFEE1 = "0";
        private String _IsSERVICEFEE2 = "0";
        private String _IsSERVICEFEE3 = "0";
        private String _IsSERVICEFEE4 = "0";
        private String _IsSERVICEFEE5 = "0";
        private String _IsSERVICEFEE6 = "0";
        private String _IsSERVICEFEE7 = "0";
        private String _IsSERVICEFEE8 = "0";
        private String _IsSERVICEFEE9 = "0";
        private String _IsSERVICEFEE10 = "0";
        private String _IsSERVICEFEE11 = "0";
        private String _IsSERVICEFEE12 = "0";
        private String _IsSERVICEFEE13 = "0";
        private String _IsSERVICEFEE14 = "0";
        private String _IsSERVICEFEE15 = "0";
        private String _IsSERVICEFEE16 = "0";

        /// <summary>
        /// The second set mirrors the first index for index. IsSERVICE5 and IsSERVICEFEE5 are
        /// separate fields, so setting one leaves the other at "0".
        /// </summary>
        private String _IsSERVICE1 = "0";
        private String _IsSERVICE2 = "0";
        private String _IsSERVICE3 = "0";
        private String _IsSERVICE4 = "0";
        private String _IsSERVICE5 = "0";
        private String _IsSERVICE6 = "0";
        private String _IsSERVICE7 = "0";
        private String _IsSERVICE8 = "0";
        private String _IsSERVICE9 = "0";
        private String _IsSERVICE10 = "0";
        private String _IsSERVICE11 = "0";
        private String _IsSERVICE12 = "0";
        private String _IsSERVICE13 = "0";
        private String _IsSERVICE14 = "0";
        private String _IsSERVICE15 = "0";
        private String _IsSERVICE16 = "0";

        /// <summary>
        /// Each property passes straight through to its field. Keeping the two sets parallel means
        /// adding a field and a property to both sets whenever a flag is added.
        /// </summary>
        public String IsSERVICEFEE1
        {
            get
            {
                return _IsSERVICEFEE1;
            }
            set
            {
                _IsSERVICEFEE1 = value;
            }
        }
        public String IsSERVICEFEE2
        {
            get
            {
                return _IsSERVICEFEE2;
            }
            set
            {
                _IsSERVICEFEE2 = value;
            }
        }
        public String IsSERVICEFEE3
        {
            get
            {
                return _IsSERVICEFEE3;
            }
            set
            {
                _IsSERVICEFEE3 = value;
            }
        }
        public String IsSERVICEFEE4
        {
            get
            {
                return _IsSERVICEFEE4;
            }
            set
            {
                _IsSERVICEFEE4 = value;
            }
        }
        public String IsSERVICEFEE5
        {
            get
            {
                return _IsSERVICEFEE5;
            }
            set
            {
                _IsSERVICEFEE5 = value;
            }
        }
        public String IsSERVICEFEE6
        {
            get
            {
                return _IsSERVICEFEE6;
            }
            set
            {
                _IsSERVICEFEE6 = value;
            }
        }
        public String IsSERVICEFEE7
        {
            get
            {
                return _IsSERVICEFEE7;
            }
            set
            {
                _IsSERVICEFEE7 = value;
            }
        }
        public String IsSERVICEFEE8
        {
            get
            {
                return _IsSERVICEFEE8;
            }
            set
            {
                _IsSERVICEFEE8 = value;
            }
        }
        public String IsSERVICEFEE9
        {
            get
            {
                return _IsSERVICEFEE9;
            }
            set
            {
                _IsSERVICEFEE9 = value;
            }
        }
        public String IsSERVICEFEE10
        {
            get
            {
                return _IsSERVICEFEE10;
            }
            set
            {
                _IsSERVICEFEE10 = value;
            }
        }
        public String IsSERVICEFEE11
        {
            get
            {
                return _IsSERVICEFEE11;
            }
            set
            {
                _IsSERVICEFEE11 = value;
            }
        }
        public String IsSERVICEFEE12
        {
            get
            {
                return _IsSERVICEFEE12;
            }
            set
            {
                _IsSERVICEFEE12 = value;
            }
        }
        public String IsSERVICEFEE13
        {
            get
            {
                return _IsSERVICEFEE13;
            }
            set
            {
                _IsSERVICEFEE13 = value;
            }
        }
        public String IsSERVICEFEE14
        {
            get
            {
                return _IsSERVICEFEE14;
            }
            set
            {
                _IsSERVICEFEE14 = value;
            }
        }
        public String IsSERVICEFEE15
        {
            get
            {
                return _IsSERVICEFEE15;
            }
            set
            {
                _IsSERVICEFEE15 = value;
            }
        }
        public String IsSERVICEFEE16
        {
            get
            {
                return _IsSERVICEFEE16;
            }
            set
            {
                _IsSERVICEFEE16 = value;
            }
        }
        public String IsSERVICE1
        {
            get
            {
                return _IsSERVICE1;
            }
            set
            {
                _IsSERVICE1 = value;
            }
        }
        public String IsSERVICE2
        {
            get
            {
                return _IsSERVICE2;
            }
            set
            {
                _IsSERVICE2 = value;
            }
        }
        public String IsSERVICE3
        {
            get
            {
                return _IsSERVICE3;
            }
            set
            {
                _IsSERVICE3 = value;
            }
        }
        public String IsSERVICE4
        {
            get
            {
                return _IsSERVICE4;
            }
            set
            {
                _IsSERVICE4 = value;
            }
        }
        public String IsSERVICE5
        {
            get
            {
                return _IsSERVICE5;
            }
            set
            {
                _IsSERVICE5 = value;
            }
        }
        public String IsSERVICE6
        {
            get
            {
                return _IsSERVICE6;
            }
            set
            {
                _IsSERVICE6 = value;
            }
        }
        public String IsSERVICE7
        {
            get
            {
                return _IsSERVICE7;
            }
            set
            {
                _IsSERVICE7 = value;
            }
        }
        public String IsSERVICE8
        {
            get
            {
                return _IsSERVICE8;
            }
            set
            {
                _IsSERVICE8 = value;
            }
        }
        public String IsSERVICE9
        {
            get
            {
                return _IsSERVICE9;
            }
            set
            {
                _IsSERVICE9 = value;
            }
        }
        public String IsSERVICE10
        {
            get
            {
                return _IsSERVICE10;
            }
            set
            {
                _IsSERVICE10 = value;
            }
        }
        public String IsSERVICE11
        {
            get
            {
                return _IsSERVICE11;
            }
            set
            {
                _IsSERVICE11 = value;
            }
        }
        public String IsSERVICE12
        {
            get
            {
                return _IsSERVICE12;
            }
            set
            {
                _IsSERVICE12 = value;
            }
        }
        public String IsSERVICE13
        {
            get
            {
                return _IsSERVICE13;
            }
            set
            {
                _IsSERVICE13 = value;
            }
        }
        public String IsSERVICE14
        {
            get
            {
                return _IsSERVICE14;
            }
            set
            {
                _IsSERVICE14 = value;
            }
        }
        public String IsSERVICE15
        {
            get
            {
                return _IsSERVICE15;
            }
            set
            {
                _IsSERVICE15 = value;
            }
        }
        public String IsSERVICE16
        {
            get
            {
                return _IsSERVICE16;
            }
            set
            {
                _IsSERVICE16 = value;
            }
        }
}
    /// <summary>
    /// MsChFeeDoService属性实体类
    /// </summary>
    [JsonObject]
    public class MsChFeeDoService : ModelObjectBillHead
    {
        /// <summary>
        /// GID starts as "*", as it does on the template head.
        /// </summary>
        private String _GID = "*";
        private String _TEMPLATEID = "";
        private String _TEMPLATEFEEID = "";
        private String _BSNO = "";
        private String _FEEID = "";

        public MsChFeeDoService()
        {
            // Bound to its own table, separate from both template tables above.
            base.TableName = "ch_fee_do_service";
        }

        /// <summary>
        /// Primary key with Equal comparison. GetBillNoFieldName below returns this name.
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
        /// <summary>
        /// TEMPLATEID, TEMPLATEFEEID and BSNO each carry a bare ModelDBAttribute.
        /// </summary>
        [ModelDBAttribute()]
        public String TEMPLATEID
        {
            get
            {
                return _TEMPLATEID;
            }
            set
            {
                _TEMPLATEID = value;
            }
        }
        [ModelDBAttribute()]
        public String TEMPLATEFEEID
        {
            get
            {
                return _TEMPLATEFEEID;
            }
            set
            {
                _TEMPLATEFEEID = value;
            }
        }
        [ModelDBAttribute()]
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
       
        /// <summary>
        /// FEEID is the only property in this class without ModelDBAttribute.
        /// </summary>
        public String FEEID
        {
            get
            {
                return _FEEID;
            }
            set
            {
                _FEEID = value;
            }
        }

        /// <summary>
        /// Returns "GID", as the head class does, rather than a reference field as the detail class
        /// does.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "GID";
        }
    }
}
