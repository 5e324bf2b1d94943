/*
 * Holds two plain data classes with no behavior. One records a status, operator, time and remark
 * against a BSNO; the other carries an account code and name, a D/C value, remarks and six flags.
 * Each property only reads or writes one private field and nothing is validated, so unset strings
 * are null, unset flags false and an unset time DateTime.MinValue.
 */
using System;

namespace CalbeRo.Models
        {
            
            //--------------------    Entity class        ---------------------
            /// <summary>
            //读写操作日志表： ATCwOpblissue
            /// </summary>
            public class JsonOpBlissueEntity
            {
                /// <summary>
                /// Property numbers don't follow this field order: _ID is OpBlissue1, _BLSTATUS 2,
                /// _OPTIME 3, _OPNAME 4, _REMARK 7 and _BSNO 8, with no 5 or 6.
                /// </summary>
                private string _ID;
                private string _BSNO;
                private string _BLSTATUS;
                private string _OPNAME;
                /// <summary>
                /// Stays DateTime.MinValue until set, since DateTime is a value type.
                /// </summary>
                private DateTime _OPTIME;
                private string _REMARK;

                /// <summary>
                /// Default constructor
                /// </summary>
                public JsonOpBlissueEntity()
                { }
                /// <summary>
                /// 流水号
                /// </summary>
                public string OpBlissue1
                {
                    // Returns null until a value is assigned; no ID is generated here.
                    get { return _ID; }
                    set { _ID = value; }
                }
                /// <summary>
                ///  审核状态
                /// </summary>
                public string OpBlissue2
                {
                    // Status text is stored as given; no set of allowed values is checked.
                    get { return _BLSTATUS; }
                    set { _BLSTATUS = value; }
                }
                /// <summary>
                ///  审核时间
                /// </summary>
                public DateTime OpBlissue3
                {
                    get { return _OPTIME; }
                    set { _OPTIME = value; }
                }
                /// <summary>
                /// 审核人
                /// </summary>
                public string OpBlissue4
                {
                    get { return _OPNAME; }
                    set { _OPNAME = value; }
                }
                /// <summary>
                /// 备注信息
                /// </summary>
                public string OpBlissue7
                {
                    get { return _REMARK; }
                    set { _REMARK = value; }
                }
                /// <summary>
                /// 单据solid
                /// </summary>
                public string OpBlissue8
                {
                    // BSNO is reachable only through this property, numbered 8 though it is the
                    // second field.
                    get { return _BSNO; }
                    set { _BSNO = value; }
                }
            }

            //--------------------    Entity class        -------------------
            /// <summary>
            //科目定制表： wfc_accitems_set
            /// </summary>
            public class JsonATCwAccitemsSetEntity
            {
                /// <summary>
                /// Properties are numbered in field order, from _gid as ATCwAccitemsSet1 to
                /// _detailed as ATCwAccitemsSet11.
                /// </summary>
                private string _gid;
                private string _accid;
                private string _accname;
                /// <summary>
                /// Kept as free text; nothing limits it to D or C.
                /// </summary>
                private string _dc;
                /// <summary>
                /// The bool flags default to false and are independent; setting one changes no
                /// other.
                /// </summary>
                private bool _isfcy;
                private bool _isdeptacc;
                private bool _isemplacc;
                private bool _iscorpacc;
                private bool _isitemacc;
                private string _remarks;
                private bool _detailed;
                /// <summary>
                /// Default constructor
                /// </summary>
                public JsonATCwAccitemsSetEntity()
                { }
                /// <summary>
                /// 主键流水号
                /// </summary>
                public string ATCwAccitemsSet1
                {
                    // Null until set; this class never creates a key.
                    get { return _gid; }
                    set { _gid = value; }
                }
                /// <summary>
                /// 科目代码 
                /// </summary>
                public string ATCwAccitemsSet2
                {
                    // Code and name are independent strings; nothing keeps them consistent with
                    // each other.
                    get { return _accid; }
                    set { _accid = value; }
                }
                /// <summary>
                ///  科目名称 
                /// </summary>
                public string ATCwAccitemsSet3
                {
                    get { return _accname; }
                    set { _accname = value; }
                }
                /// <summary>
                ///  D/C 
                /// </summary>
                public string ATCwAccitemsSet4
                {
                    get { return _dc; }
                    set { _dc = value; }
                }
                /// <summary>
                /// ISFCY 
                /// </summary>
                public bool ATCwAccitemsSet5
                {
                    get { return _isfcy; }
                    set { _isfcy = value; }
                }
                /// <summary>
                /// ISDEPTACC 
                /// </summary>
                public bool ATCwAccitemsSet6
                {
                    get { return _isdeptacc; }
                    set { _isdeptacc = value; }
                }
                /// <summary>
                /// ISEMPLACC 
                /// </summary>
                public bool ATCwAccitemsSet7
                {
                    get { return _isemplacc; }
                    set { _isemplacc = value; }
                }
                /// <summary>
                /// ISCORPACC 
                /// </summary>
                public bool ATCwAccitemsSet8
                {
                    get { return _iscorpacc; }
                    set { _iscorpacc = value; }
                }
                /// <summary>
                /// ISITEMACC 
                /// </summary>
                public bool ATCwAccitemsSet9
                {
                    get { return _isitemacc; }
                    set { _isitemacc = value; }
                }
                /// <summary>
                /// REMARKS 
                /// </summary>
                public string ATCwAccitemsSet10
                {
                    // Read and written as ATCwAccitemsSet10, the only string among the last six
                    // properties.
                    get { return _remarks; }
                    set { _remarks = value; }
                }
                /// <summary>
                /// DETAILED 
                /// </summary>
                public bool ATCwAccitemsSet11
                {
                    get { return _detailed; }
                    set { _detailed = value; }
                }
            }
        }
