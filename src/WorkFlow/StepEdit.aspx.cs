using CalbeRo.EntityDA;
using CalbeRo.Log;
using CalbeRo.Models;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Text;
using System.Text.RegularExpressions;
namespace CalbeRo.WorkFlow
{
    public partial class StepEdit : System.Web.UI.Page
    {
        /// <summary>
        /// Set from the flowid query value and copied to every saved step, so a post without flowid
        /// saves steps with a null WorkFlowID.
        /// </summary>
        private string strWorkFlowID;
        private string strHandle;
        private string strUserID;
        private string strShowName;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString();
            }
            if (Session["SHOWNAME"] != null)
            {
                strShowName = Session["SHOWNAME"].ToString();
            }
            if (Request.QueryString["handle"] != null)
            {
                strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();
            }
            if (Request.QueryString["flowid"] != null)
            {
                strWorkFlowID = Request.QueryString["flowid"].ToString().Trim();
                h_workflowid.Value = strWorkFlowID;
            }
            // Both h_post equal to "1" and a non-empty h_cache are needed before anything is
            // saved.
            if (h_post.Value.Trim() != "")
            {
                if (h_post.Value.Trim().Equals("1"))
                {
                    if (h_cache.Value.Trim() != "")
                    { 
                        saveWorkFlowStep(h_cache.Value.Trim());
                    }
                }
            }
        }
        private void saveWorkFlowStep(string tempStepCache)
        { 
        
            // Requires a '[' and a later-positioned ']' somewhere; text without them is ignored
            // and nothing is saved.
            if(tempStepCache.IndexOf("[") >= 0 && tempStepCache.IndexOf("]") >0)
            {
                // Only the text between the first '[' and the first ']' is kept, so a ']' inside a
                // value cuts the list short there.
                string temp_Json = tempStepCache.Substring(tempStepCache.IndexOf("[") + 1, tempStepCache.IndexOf("]") - tempStepCache.IndexOf("[") - 1);
                IList<WorkFlowStepEntity> tempentities = new List<WorkFlowStepEntity>();

                // Objects are separated on the exact text "},{", so `[{"id":"a"},{"id":"b"}]`
                // yields the two pieces {"id":"a" and "id":"b"} after the outer brackets are cut
                // off.
                string[] tempstrarr =  temp_Json.Split(new string[]{"},{"}, System.StringSplitOptions.RemoveEmptyEntries);
                if (tempstrarr.Length > 0)
                {
                    for (int i = 0; i < tempstrarr.Length; i++)
                    {
                        // Every brace is removed, including any inside quoted values.
                        tempstrarr[i] = tempstrarr[i].ToString().Replace("{", "");
                        tempstrarr[i] = tempstrarr[i].ToString().Replace("}", "");
                        // Splits on commas followed by an even number of quotes, which means
                        // commas outside quoted strings, so "name":"a,b" stays one piece.
                        string[] tempvalue = Regex.Split(tempstrarr[i], ",(?=(?:[^\"]*\"[^\"]*\")*[^\"]*$)"); 
                        if (tempvalue.Length > 0)
                        {
                            WorkFlowStepEntity tempentity = new WorkFlowStepEntity();

                            string tempstring = "";
                            for (int j = 0; j < tempvalue.Length; j++)
                            {

                                // Splitting at the first colon only keeps colons inside the value
                                // intact.
                                string[] temparr1 = tempvalue[j].Split(new char[] { ':' }, 2);

                                // Keys are matched with quotes removed and case-sensitively; keys
                                // not listed are ignored.
                                switch (temparr1[0].Replace("\"",""))
                                { 
                                    case "id":
                                       
                                        tempentity.GID = temparr1[1].ToString().Replace("\"", "").Trim();
                                        break;

                                    case "no":
                                        // int.Parse throws on a step number that is not an
                                        // integer, which aborts the save of the whole list.
                                        tempentity.StepNO = int.Parse(temparr1[1].ToString().Replace("\"", "").Trim());
                                        break;

                                    case "name":

                                        // Quotes are removed before unescaping, so a value's quote
                                        // characters are lost.
                                        tempentity.Name = UnicodeToGB(temparr1[1].ToString().Replace("\"", "").Trim());
                                        break;

                                    case "desp":

                                        tempentity.Description = UnicodeToGB(temparr1[1].ToString().Replace("\"", "").Trim());
                                        break;

                                    case "must":

                                        // Only the text "1" means true; any other value means
                                        // false.
                                        tempentity.IsMust = temparr1[1].ToString().Replace("\"", "").Trim().Equals("1") ? true : false;

                                        break;

                                    case "last":

                                        tempentity.IsLast = temparr1[1].ToString().Replace("\"", "").Trim().Equals("1") ? true : false;

                                        break;

                                    case "parallel":

                                        tempentity.IsParallel = temparr1[1].ToString().Replace("\"", "").Trim().Equals("1") ? true : false;

                                        break;

                                    case "dept":

                                        tempentity.IsDepartment = temparr1[1].ToString().Replace("\"", "").Trim().Equals("1") ? true : false;

                                        break;

                                    case "remark":

                                        tempentity.Remark = temparr1[1].ToString().Replace("\"", "").Trim();
                                        break;




                                }

                            }

                            // Auditor and department fields are always saved empty from this page.
                            tempentity.CreateUser = strUserID;
                            tempentity.ModifiedUser = strUserID;
                            tempentity.WorkFlowID = strWorkFlowID;
                            tempentity.DefaultAuditor = "";
                            tempentity.Auditor = "";
                            tempentity.DepartmentID = "";

                            tempentities.Add(tempentity);
                        }
                    
                    }
                
                }
                // Steps go to the data layer as one list, and only when at least one step was
                // parsed.
                if (tempentities.Count > 0)
                {
                    WorkFlowStepDA tempworkflowstepda = new WorkFlowStepDA();
                    tempworkflowstepda.SaveWorkFlowStep(tempentities);

                }
                
            }

            
        }
        /// <summary>
        /// Unicode转GB2312
        /// </summary>
        /// <param name="text">要转换的字符串</param>
        /// <returns></returns>
        public string UnicodeToGB(string text)
        {
            MatchCollection mc = Regex.Matches(text, @"(\\u([\w]{4}))|([^\\]+)|(\\\\?)");
            if (mc != null && mc.Count > 0)
            {
                StringBuilder sb = new StringBuilder();
               
                foreach (Match me in mc)
                {
                    string v = me.Value;
                    if (v.Length == 6 && v.StartsWith("\\u"))
                    {
                        string word = v.Substring(2);
                        byte[] codes = new byte[2];
                        // The first two hex digits are the high byte and the last two the low
                        // byte; both must be hex or Convert.ToInt32 throws.
                        int code = Convert.ToInt32(word.Substring(0, 2), 16);
                        int code2 = Convert.ToInt32(word.Substring(2), 16);
                        codes[0] = (byte)code2;
                        codes[1] = (byte)code;
                        sb.Append(Encoding.Unicode.GetString(codes));
                    }
                    else {
                        // A doubled backslash collapses to one.
                        sb.Append(v == "\\\\" ? "\\" : v);
                    }
                   
                }
                   
                return sb.ToString();
            }
            // Reached only for input with no matches, such as the empty string, which is returned
            // as it is.
            return text;
        }
    }
}
