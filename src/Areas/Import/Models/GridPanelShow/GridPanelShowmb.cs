/*
 * Describes one saved grid-column setting and binds it to the IMPORT_TableCustomize table through
 * the ModelObjectBillBody base. The constructor sets the table name, ModelDBAttribute marks the
 * column properties with id flagged as the primary key, and GetBillNoFieldName reports id as the
 * bill-number field. All values are held as strings that start empty. Width, hidden and sortable
 * are therefore stored as text, and any parsing into numbers or booleans is left to the code that
 * reads them.
 */
using HcUtility.Core;
using System.Data.Common;
using Newtonsoft.Json;

namespace CalbeRo.Areas.Import.Models.GridPanelShow
{
    [JsonObject]
    public class GridPanelShowmb : ModelObjectBillBody
    {
        private string _id = string.Empty;
        private string _USERID = string.Empty;
        private string _FORMNAME = string.Empty;
        private string _DATAORDER = string.Empty;
        private string _dataIndex = string.Empty;
        private string _header = string.Empty;
        private string _width = string.Empty;
        private string _hidden = string.Empty;
        private string _sortable = string.Empty;
        private string _editor = string.Empty;
        private string _renderer = string.Empty;

        /// <summary>
        /// This is the only property tagged DB_PrimaryKey with IsPrimary set, and
        /// GetBillNoFieldName returns its name as well.
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.DB_PrimaryKey, IsPrimary = true)]
        public string id
        {
            get { return _id; }
            set { _id = value; }
        }
        [ModelDBAttribute()]
        public string USERID
        {
            get { return _USERID; }
            set { _USERID = value; }
        }
        [ModelDBAttribute()]
        public string FORMNAME
        {
            get { return _FORMNAME; }
            set { _FORMNAME = value; }
        }
        [ModelDBAttribute()]
        public string DATAORDER
        {
            get { return _DATAORDER; }
            set { _DATAORDER = value; }
        }
        [ModelDBAttribute()]
        public string dataIndex
        {
            get { return _dataIndex; }
            set { _dataIndex = value; }
        }
        [ModelDBAttribute()]
        public string header
        {
            get { return _header; }
            set { _header = value; }
        }
        [ModelDBAttribute()]
        public string width
        {
            get { return _width; }
            set { _width = value; }
        }
        [ModelDBAttribute()]
        public string hidden
        {
            get { return _hidden; }
            set { _hidden = value; }
        }
        [ModelDBAttribute()]
        public string sortable
        {
            get { return _sortable; }
            set { _sortable = value; }
        }
        public GridPanelShowmb()
        {
            // The table name is set in the constructor, so every instance carries it before any
            // property is used. That includes instances Json.NET builds through this parameterless
            // constructor.
            this.TableName = "IMPORT_TableCustomize";
        }
        public override string GetBillNoFieldName()
        {
            return "id";
        }
    }
}
