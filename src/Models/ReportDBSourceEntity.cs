/*
 * Holds one report-source record as a set of mutable properties, each a plain get/set pass-through
 * to its own private field with no validation, conversion or side effects. Nothing ties the fields
 * together: setting one property never changes another, so callers must keep related values, such
 * as the deletion flag and its time, consistent themselves. No call order is required. An instance
 * built with the parameterless constructor starts with every string null, every DateTime at
 * DateTime.MinValue and the flag false.
 */
namespace CalbeRo.Models
{
    using System;

    /// <summary>
    /// No Equals or GetHashCode override exists, so two instances holding identical values still
    /// compare unequal by reference.
    /// </summary>
    public class ReportDBSourceEntity
    {
        /// <summary>
        /// Each backing field is read and written only through its matching property below, and
        /// unassigned strings stay null.
        /// </summary>
        private string _gid;
        private string _report_id;
        private string _name;
        private string _description;
        private string _create_user;
        /// <summary>
        /// The time fields are value types, so an unset time reads as DateTime.MinValue rather than
        /// null, and callers needing "no time" must test against that value.
        /// </summary>
        private DateTime _create_time;
        private string _modified_user;
        private DateTime _modified_time;
        private bool _is_delete;
        private DateTime _delete_time;
        private string _type;
        private string _user_id;
        /// <summary>
        /// The eight SQL text slots are separate fields with no array or count; nothing here joins
        /// them or records which are filled, so an unused slot is simply null.
        /// </summary>
        private string _sql_string_1;
        private string _sql_string_2;
        private string _sql_string_3;
        private string _sql_string_4;
        private string _sql_string_5;
        private string _sql_string_6;
        private string _sql_string_7;
        private string _sql_string_8;

        /// <summary>
        /// The constructor sets nothing, so all state comes from the property setters after
        /// construction.
        /// </summary>
        public ReportDBSourceEntity()
        {
        }

        public string GID
        {
            get
            {
                return this._gid;
            }
            set
            {
                this._gid = value;
            }
        }

        public string ReportID
        {
            get
            {
                return this._report_id;
            }
            set
            {
                this._report_id = value;
            }
        }

        public string Name
        {
            get
            {
                return this._name;
            }
            set
            {
                this._name = value;
            }
        }

        public string Description
        {
            get
            {
                return this._description;
            }
            set
            {
                this._description = value;
            }
        }

        public string CreateUser
        {
            get
            {
                return this._create_user;
            }
            set
            {
                this._create_user = value;
            }
        }

        /// <summary>
        /// The DateTime is stored exactly as given, including its Kind; no conversion to local or
        /// UTC time happens here.
        /// </summary>
        public DateTime CreateTime
        {
            get
            {
                return this._create_time;
            }
            set
            {
                this._create_time = value;
            }
        }

        public string ModifiedUser
        {
            get
            {
                return this._modified_user;
            }
            set
            {
                this._modified_user = value;
            }
        }

        public DateTime ModifiedTime
        {
            get
            {
                return this._modified_time;
            }
            set
            {
                this._modified_time = value;
            }
        }

        /// <summary>
        /// This only stores the flag. Setting it to true does not stamp DeleteTime, and setting it
        /// to false does not reset DeleteTime.
        /// </summary>
        public bool IsDelete
        {
            get
            {
                return this._is_delete;
            }
            set
            {
                this._is_delete = value;
            }
        }

        public DateTime DeleteTime
        {
            get
            {
                return this._delete_time;
            }
            set
            {
                this._delete_time = value;
            }
        }

        public string Type
        {
            get
            {
                return this._type;
            }
            set
            {
                this._type = value;
            }
        }

        public string UserID
        {
            get
            {
                return this._user_id;
            }
            set
            {
                this._user_id = value;
            }
        }

        /// <summary>
        /// SqlString_1 through SqlString_8 follow the same pass-through pattern. With no indexed
        /// access, a ninth slot would need its own new field and property.
        /// </summary>
        public string SqlString_1
        {
            get
            {
                return this._sql_string_1;
            }
            set
            {
                this._sql_string_1 = value;
            }
        }

        public string SqlString_2
        {
            get
            {
                return this._sql_string_2;
            }
            set
            {
                this._sql_string_2 = value;
            }
        }

        public string SqlString_3
        {
            get
            {
                return this._sql_string_3;
            }
            set
            {
                this._sql_string_3 = value;
            }
        }

        public string SqlString_4
        {
            get
            {
                return this._sql_string_4;
            }
            set
            {
                this._sql_string_4 = value;
            }
        }

        public string SqlString_5
        {
            get
            {
                return this._sql_string_5;
            }
            set
            {
                this._sql_string_5 = value;
            }
        }

        public string SqlString_6
        {
            get
            {
                return this._sql_string_6;
            }
            set
            {
                this._sql_string_6 = value;
            }
        }

        public string SqlString_7
        {
            get
            {
                return this._sql_string_7;
            }
            set
            {
                this._sql_string_7 = value;
            }
        }

        /// <summary>
        /// The setter applies no length or content check, so any string, including an empty one, is
        /// kept as given.
        /// </summary>
        public string SqlString_8
        {
            get
            {
                return this._sql_string_8;
            }
            set
            {
                this._sql_string_8 = value;
            }
        }
    }
}
