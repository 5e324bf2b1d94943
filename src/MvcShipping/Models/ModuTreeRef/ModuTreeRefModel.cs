/*
 * Describes one row of the sys_module table as a node in a module tree. The constructor binds the
 * table name, and most properties carry a ModelDB tag, with NAME the one marked IsPrimary. The
 * leaf and expanded flags have no ModelDB tag, but they still go into the JSON because the class
 * is a Newtonsoft JsonObject.
 */
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using HcUtility.Core;
using System.Xml.Serialization;

namespace CalbeRo.MvcShipping.Models.ModuTreeRef
{
    [Newtonsoft.Json.JsonObject]
    public class ModuTreeRefModel : ModelObjectBase
    {

        public ModuTreeRefModel()
        {
            this.TableName = "sys_module";
        }

        /// <summary>
        /// Backs the lowercase id property despite its _gid name, and starts as an empty string
        /// rather than null until a caller sets it.
        /// </summary>
        private string _gid=string.Empty;
        [ModelDB()]
        public string id
        {
            get { return _gid; }
            set { _gid = value; }
        }
        private string _name = string.Empty;
         /// <summary>
         /// NAME, not id, is the one property this class marks IsPrimary, and it alone uses
         /// ReadOnly_Insert_Update instead of the default ModelDB tag.
         /// </summary>
         [ModelDB(MDBType = ModelDBOprationType.ReadOnly_Insert_Update, IsPrimary = true)]
        public string NAME
        {
            get { return _name; }
            set { _name = value; }
        }

         private string _description = string.Empty;
         [ModelDB()]
         public string DESCRIPTION
         {
             get { return _description; }
             set { _description = value; }
         }
         private string _moduleurl = string.Empty;
         [ModelDB()]
         public string MODULEURL
         {
             get { return _moduleurl; }
             set { _moduleurl = value; }
         }

         private string _parentid = string.Empty;
         [ModelDB()]
         public string PARENTID
         {
             get { return _parentid; }
             set { _parentid = value; }
         }
         private string _parentname= string.Empty;
         [ModelDB()]
         public string PARENTNAME
         {
             get { return _parentname; }
             set { _parentname = value; }
         }
         private decimal _sort = 0;
         [ModelDB()]
         public decimal SORT
         {
             get { return _sort; }
             set { _sort = value; }
         }

         private decimal _type = 0;
         [ModelDB()]
         public decimal TYPE
         {
             get { return _type; }
             set { _type = value; }
         }

         /// <summary>
         /// Both leaf and expanded default to true, so a node built without setting them serializes
         /// as an expanded leaf.
         /// </summary>
         private bool _leaf=true;
         public bool leaf
         {
             get { return _leaf; }
             set { _leaf = value; }
         }

         private bool _expanded = true;
         public bool expanded
         {
             get { return _expanded; }
             set { _expanded = value; }
         }
       
    }
}
