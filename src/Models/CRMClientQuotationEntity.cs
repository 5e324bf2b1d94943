/*
 * Holds one carrier quotation record for a client as a plain data object. Every field has a
 * matching property that stores and returns the value unchanged, with no validation, defaults or
 * links between members. The client, carrier, route (load port, discharge port, lane, ENTREPORT),
 * timing (quotation date, ETD, TT, week, valid date) and audit stamps are all independent. Any
 * consistency between them, such as ETD falling before VALIDDATE, has to be kept by whoever fills
 * the object. Only the parameterless constructor exists, so instances start empty and are filled
 * property by property.
 */
using System;

namespace CalbeRo.Models
{
    /// <summary>
    /// 客户船公司报价信息表，暂时未作实际用处
    ///
    /// </summary>
    public class CRMClientQuotationEntity
    {
        /// <summary>
        /// String fields start as null until set, and nothing here replaces null with an empty
        /// string, so readers must handle null for any column that was not loaded.
        /// </summary>
        private string _gid;
        private string _clientgid;
        private string _shortname;
        private string _description;
        private string _sale;
        /// <summary>
        /// DateTime fields start at DateTime.MinValue when never assigned, because DateTime is a
        /// value type; code that needs to tell "not set" from a real date has to test for that
        /// value.
        /// </summary>
        private DateTime _quotationdate;
        private string _corpid;
        private string _portload;
        private string _portdischarge;
        private string _lane;
        private string _carrier;
        /// <summary>
        /// _etd is a DateTime while _tt and _week are strings, so departure date and transit time
        /// cannot be combined arithmetically without the caller parsing those strings first.
        /// </summary>
        private DateTime _etd;
        private string _entreport;
        private string _tt;
        private string _goodsname;
        private string _remark;
        private string _createuser;
        private DateTime _createtime;
        private string _modifieduser;
        private DateTime _modifiedtime;
        private string _contactname;
        private DateTime _validdate;
        private string _week;

        /// <summary>
        /// 客户船公司报价信息表，暂时未作实际用处
        ///
        /// </summary>
        public CRMClientQuotationEntity()
        {
        }

        /// <summary>
        /// Identifier of this quotation object, separate from CLIENTGID, which points at the owning
        /// client, so the same client GID can appear on many quotation objects.
        /// </summary>
        public string GID
        {
            set
            {
                _gid = value;
            }
            get
            {
                return _gid;
            }
        }

        /// <summary>
        /// 所属客户GID(INFO_CLIENT)
        /// </summary>
        public string CLIENTGID
        {
            set
            {
                _clientgid = value;
            }
            get
            {
                return _clientgid;
            }
        }

        /// <summary>
        /// 船公司
        /// </summary>
        public string SHORTNAME
        {
            set
            {
                _shortname = value;
            }
            get
            {
                return _shortname;
            }
        }

        /// <summary>
        /// 船公司描述
        /// </summary>
        public string DESCRIPTION
        {
            set
            {
                _description = value;
            }
            get
            {
                return _description;
            }
        }

        /// <summary>
        /// 船公司营业负责人
        /// </summary>
        public string SALE
        {
            set
            {
                _sale = value;
            }
            get
            {
                return _sale;
            }
        }

        /// <summary>
        /// 船公司报价日期
        /// </summary>
        public DateTime QUOTATIONDATE
        {
            set
            {
                _quotationdate = value;
            }
            get
            {
                return _quotationdate;
            }
        }

        /// <summary>
        /// CORPORATION
        /// </summary>
        public string CORPID
        {
            set
            {
                _corpid = value;
            }
            get
            {
                return _corpid;
            }
        }

        /// <summary>
        /// 起始港PORT
        /// </summary>
        public string PORTLOAD
        {
            set
            {
                _portload = value;
            }
            get
            {
                return _portload;
            }
        }

        /// <summary>
        /// 卸货港PORT
        /// </summary>
        public string PORTDISCHARGE
        {
            set
            {
                _portdischarge = value;
            }
            get
            {
                return _portdischarge;
            }
        }

        /// <summary>
        /// 航线INFO_LANEINFO
        /// </summary>
        public string LANE
        {
            set
            {
                _lane = value;
            }
            get
            {
                return _lane;
            }
        }

        /// <summary>
        /// 船期
        /// </summary>
        public string CARRIER
        {
            set
            {
                _carrier = value;
            }
            get
            {
                return _carrier;
            }
        }

        /// <summary>
        /// ETD
        /// </summary>
        public DateTime ETD
        {
            // ETD is a non-nullable DateTime, so an unknown departure cannot be stored as null; an
            // unset value reads back as DateTime.MinValue.
            set
            {
                _etd = value;
            }
            get
            {
                return _etd;
            }
        }

        /// <summary>
        /// ENTREPORT
        /// </summary>
        public string ENTREPORT
        {
            set
            {
                _entreport = value;
            }
            get
            {
                return _entreport;
            }
        }

        /// <summary>
        /// TRANSIT TIME（航程）
        /// </summary>
        public string TT
        {
            // TT is free text, so values such as "25" or "25-28" are both accepted as given;
            // nothing parses or normalises it.
            set
            {
                _tt = value;
            }
            get
            {
                return _tt;
            }
        }

        /// <summary>
        /// GOODSNAME
        /// </summary>
        public string GOODSNAME
        {
            set
            {
                _goodsname = value;
            }
            get
            {
                return _goodsname;
            }
        }

        /// <summary>
        /// REMARK
        /// </summary>
        public string REMARK
        {
            set
            {
                _remark = value;
            }
            get
            {
                return _remark;
            }
        }

        /// <summary>
        /// CREATEUSER
        /// </summary>
        public string CREATEUSER
        {
            set
            {
                _createuser = value;
            }
            get
            {
                return _createuser;
            }
        }

        /// <summary>
        /// CREATETIME
        /// </summary>
        public DateTime CREATETIME
        {
            // CREATETIME and MODIFIEDTIME are not stamped on construction or by any setter; the
            // caller sets both, and changing another property does not update MODIFIEDTIME.
            set
            {
                _createtime = value;
            }
            get
            {
                return _createtime;
            }
        }

        /// <summary>
        /// MODIFIEDUSER
        /// </summary>
        public string MODIFIEDUSER
        {
            set
            {
                _modifieduser = value;
            }
            get
            {
                return _modifieduser;
            }
        }

        /// <summary>
        /// MODIFIEDTIME
        /// </summary>
        public DateTime MODIFIEDTIME
        {
            set
            {
                _modifiedtime = value;
            }
            get
            {
                return _modifiedtime;
            }
        }

        /// <summary>
        /// 没有的话储存联系人
        /// </summary>
        public string CONTACTNAME
        {
            set
            {
                _contactname = value;
            }
            get
            {
                return _contactname;
            }
        }

        /// <summary>
        /// 到期日
        /// </summary>
        public DateTime VALIDDATE
        {
            // VALIDDATE is independent of QUOTATIONDATE and nothing requires it to come later, so
            // an expired or inverted validity range can be stored.
            set
            {
                _validdate = value;
            }
            get
            {
                return _validdate;
            }
        }

        /// <summary>
        /// 航程周
        /// </summary>
        public string WEEK
        {
            set
            {
                _week = value;
            }
            get
            {
                return _week;
            }
        }
    }
}
