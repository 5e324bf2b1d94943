/*
 * Describes one column as data: an id, name, description, position, width and visibility state,
 * exposed under the positional names col1 to col6.
 */
namespace CalbeRo.Models
{ 
    /// <summary> 
    /// Description:JsonColumnEntity
    /// </summary> 
    public class JsonColumnEntity
    {
        #region fields

        private string _gid;
        private string _name;
        private string _description;
        private int _index;
        private int _width;
        private int _visible_state;

        #endregion

        #region construct functions

        public JsonColumnEntity()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// col1 to col6 follow field order: col1 is _gid, col2 is _name, col3 is _description, col4
        /// is _index, col5 is _width and col6 is _visible_state. Code that reads these by name
        /// depends on that pairing.
        /// </summary>
        public string col1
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

        public string col2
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

        public string col3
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

        /// <summary>
        /// col4 to col6 are ints that start at 0, and no range check stops a negative width or
        /// index.
        /// </summary>
        public int col4
        {
            get
            {
                return this._index;
            }
            set
            {
                this._index = value;
            }
        }

        public int col5
        {
            get
            {
                return this._width;
            }
            set
            {
                this._width = value;
            }
        }

        public int col6
        {
            get
            {
                return this._visible_state;
            }
            set
            {
                this._visible_state = value;
            }
        }

        #endregion
    }
}
