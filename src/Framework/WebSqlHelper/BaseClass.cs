using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace WebSqlHelper
{
    /// <summary>
    /// Short forms over SqlHelper for the pages: db runs a statement with its parameters on the
    /// default database and gives back a table, a row, a single value or the rows touched.
    /// </summary>
    public class BaseClass
    {
        /// <summary>
        /// Shows the row on the form of the given control: each input whose ID is a column of the
        /// row (case aside) takes that column's value.
        /// </summary>
        public static void InitValue(Control control, DataRow dr)
        {
            foreach (Control input in Inputs(control))
            {
                DataColumn column = dr.Table.Columns[input.ID];
                if (column == null)
                    continue;
                string value = dr[column] == DBNull.Value ? string.Empty : dr[column].ToString();
                SetText(input, value);
            }
        }

        /// <summary>
        /// Builds a statement's parts from the inputs on the control's form whose IDs are columns
        /// of the table: the column list (f1, "a,b,"), the parameter list (f2, "@a,@b,"), the
        /// update assignments (f3, "a=@a,b=@b,") and a parameter with each input's value.
        /// </summary>
        public static void CreateSql(Control control, DataTable dt, ref string f1, ref string f2, ref string f3, ref List<DbParameter> pers)
        {
            foreach (Control input in Inputs(control))
            {
                DataColumn column = dt.Columns[input.ID];
                if (column == null)
                    continue;
                string name = column.ColumnName;
                f1 += name + ",";
                f2 += "@" + name + ",";
                f3 += name + "=@" + name + ",";
                string text = GetText(input);
                object value = text;
                if (column.DataType != typeof(string) && string.IsNullOrEmpty(text))
                    value = DBNull.Value;
                pers.Add(db.GetParameter(name, value));
            }
        }

        /// <summary>The inputs of the form that holds the control (its naming container), in page order.</summary>
        private static IEnumerable<Control> Inputs(Control control)
        {
            Control root = control.NamingContainer ?? control.Page ?? control;
            Stack<Control> stack = new Stack<Control>();
            stack.Push(root);
            List<Control> found = new List<Control>();
            while (stack.Count > 0)
            {
                Control c = stack.Pop();
                if (!string.IsNullOrEmpty(c.ID) && (c is ITextControl || c is ICheckBoxControl || c is HiddenField))
                    found.Add(c);
                for (int i = c.Controls.Count - 1; i >= 0; i--)
                    stack.Push(c.Controls[i]);
            }
            return found;
        }

        private static string GetText(Control input)
        {
            ListControl list = input as ListControl;
            if (list != null)
                return list.SelectedValue;
            ICheckBoxControl check = input as ICheckBoxControl;
            if (check != null)
                return check.Checked ? "1" : "0";
            HiddenField hidden = input as HiddenField;
            if (hidden != null)
                return hidden.Value;
            return ((ITextControl)input).Text.Trim();
        }

        private static void SetText(Control input, string value)
        {
            ListControl list = input as ListControl;
            if (list != null)
            {
                ListItem item = list.Items.FindByValue(value);
                if (item != null)
                    list.SelectedValue = value;
                return;
            }
            ICheckBoxControl check = input as ICheckBoxControl;
            if (check != null)
            {
                check.Checked = value == "1" || value.Equals("true", StringComparison.OrdinalIgnoreCase);
                return;
            }
            HiddenField hidden = input as HiddenField;
            if (hidden != null)
            {
                hidden.Value = value;
                return;
            }
            ((ITextControl)input).Text = value;
        }

        private static readonly DbHelper _db = new DbHelper();

        /// <summary>The helper that runs the pages' statements on the default database.</summary>
        public static DbHelper db
        {
            get { return _db; }
        }
    }

    /// <summary>
    /// Runs a statement with its parameters on the default database and gives back a table, a row,
    /// a single value or the rows touched.
    /// </summary>
    public class DbHelper
    {
        /// <summary>A SqlClient parameter; the name gets its '@' when it has none.</summary>
        public DbParameter GetParameter(string name, object value)
        {
            return new SqlParameter(name.StartsWith("@") ? name : "@" + name, value ?? DBNull.Value);
        }

        public DataTable GetSqlStrTable(string sql, params DbParameter[] parameters)
        {
            DataSet ds = SqlHelper.ExecuteDataset(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, sql, ToSql(parameters));
            return ds.Tables.Count > 0 ? ds.Tables[0] : new DataTable();
        }

        /// <summary>The first row, null when there is none.</summary>
        public DataRow GetSqlStrRow(string sql, params DbParameter[] parameters)
        {
            DataTable dt = GetSqlStrTable(sql, parameters);
            return dt.Rows.Count > 0 ? dt.Rows[0] : null;
        }

        public object GetSqlStrScalar(string sql, params DbParameter[] parameters)
        {
            return SqlHelper.ExecuteScalar(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, sql, ToSql(parameters));
        }

        public int SetSqlStrNonQuery(string sql, params DbParameter[] parameters)
        {
            return SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, sql, ToSql(parameters));
        }

        private static SqlParameter[] ToSql(DbParameter[] parameters)
        {
            if (parameters == null)
                return null;
            SqlParameter[] result = new SqlParameter[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
                result[i] = (SqlParameter)parameters[i];
            return result;
        }
    }
}
