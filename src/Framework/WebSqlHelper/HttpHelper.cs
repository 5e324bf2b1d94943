using System.Data;
using System.Web.UI.WebControls;

namespace WebSqlHelper
{
    public class HttpHelper
    {
        /// <summary>
        /// Fills the list from the table's text and value columns; with blankItems 1 or more an
        /// empty choice comes first.
        /// </summary>
        public static void BindDropDownList(DropDownList list, DataTable table, string textField, string valueField, int blankItems)
        {
            list.Items.Clear();
            if (blankItems > 0)
                list.Items.Add(new ListItem(string.Empty, string.Empty));
            foreach (DataRow row in table.Rows)
                list.Items.Add(new ListItem(row[textField].ToString(), row[valueField].ToString()));
        }
    }
}
