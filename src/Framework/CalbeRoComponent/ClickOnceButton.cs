using System;
using System.Web.UI.WebControls;

namespace CalbeRoComponent
{
    /// <summary>
    /// A button that can be pressed once per page: it disables itself in the browser as soon as
    /// it posts back, so a slow save is not sent twice.
    /// </summary>
    public class ClickOnceButton : Button
    {
        public ClickOnceButton()
        {
            UseSubmitBehavior = false;
        }

        /// <summary>The caption shown while the page posts back; the button keeps its text when empty.</summary>
        public string DisabledText
        {
            get { return (string)ViewState["DisabledText"] ?? string.Empty; }
            set { ViewState["DisabledText"] = value; }
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            string disable = "this.disabled=true;";
            if (DisabledText.Length > 0)
                disable += "this.value='" + DisabledText.Replace("\\", "\\\\").Replace("'", "\\'") + "';";
            string given = OnClientClick ?? string.Empty;
            if (given.Length > 0 && !given.TrimEnd().EndsWith(";"))
                given += ";";
            OnClientClick = given + disable;
        }
    }
}
