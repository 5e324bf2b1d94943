/*
 * Shows a read-only summary of one client record, chosen by the id query value. Page_Load requires
 * a logged-in user in session and reads the user's visible and operate range codes for the client
 * module. Depending on those codes it may lock the page through getEnabled, and on first load it
 * calls getdl. getdl binds the client header to DLClient and the five newest contacts, visits,
 * problem entries and quotations to four grids, and filters each list by that module's own visible
 * range. The row-bound handlers hide the key column and wire a double-click that passes the key to
 * a client-side open function, while ViewState["GID"], hdGid and hdEnabled carry the id and edit
 * state across requests.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using CalbeRo.EntityDA;
using CalbeRo.Models;

namespace CalbeRo.CRM
{
    public partial class CRMClientOverview : System.Web.UI.Page
    {
        /// <summary>
        /// Data-access helpers are created with each page instance. getdl runs every query string
        /// through T_ALL_DA.GetAllSQL, and both Page_Load and getdl ask RangeDA for range codes and
        /// for id lists.
        /// </summary>
        CalbeRo.EntityDA.MoneyConvert MoneyConvert = new CalbeRo.EntityDA.MoneyConvert();
        CalbeRo.Models.TopSeaeEntity TopSeaeEntity = new CalbeRo.Models.TopSeaeEntity();
        CalbeRo.EntityDA.SeaExportInfoDA SeaExportInfoDA = new CalbeRo.EntityDA.SeaExportInfoDA();
        CalbeRo.EntityDA.RangeDA RangeDA = new CalbeRo.EntityDA.RangeDA();
        CalbeRo.EntityDA.T_ALL_DA T_ALL_DA = new CalbeRo.EntityDA.T_ALL_DA();
        /// <summary>
        /// Set from the handle query value only on first load, so it stays empty on postbacks; the
        /// value is also kept in ViewState and hdhandle.
        /// </summary>
        public string strHandleType = string.Empty;
        /// <summary>
        /// Reused by getdl for all five queries and overwritten before each one, so after getdl it
        /// holds only the quotation query.
        /// </summary>
        public string sSQL = string.Empty;
        public string gvid= string.Empty;

        /// <summary>
        /// Filled from session in Page_Load; each stays null when its session key is missing.
        /// </summary>
        public string strCompanyID;
        public string strUserID = string.Empty;
        public string strShowName;
        public string strDeptName;
        public int isOpenAnnounce;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Checked first because every permission lookup below uses hdUserID, which is filled
            // here.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
                hdUserID.Value = strUserID.Trim();
            }
            else
            {
                // Hands the request to the error page; the return keeps the rest of Page_Load from
                // running if control ever comes back.
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }
            if (Session["SHOWNAME"] != null)
            {
                strShowName = Session["SHOWNAME"].ToString();
            }

            if (Session["COMPANYID"] != null)
            {
                strCompanyID = Session["COMPANYID"].ToString();
            }
             

            if (Session["DEPTNAME"] != null)
            {
                strDeptName = Session["DEPTNAME"].ToString();
            }

            // Copied to ViewState because getdl and the permission branches read ViewState["GID"].
            // When id is absent the key stays null, and the operate-4 branches treat that as
            // creating a new client.
            if (Request.QueryString["id"] != null)
            {
                ViewState["GID"] = Request.QueryString["id"].ToString();
                hdGid.Value = ViewState["GID"].ToString().Trim();
            }
            // A value of "false" ends up in hdEnabled, and the check before the IsPostBack block
            // then locks the page whatever the range codes allow.
            if (Request.QueryString["isenabled"] != null)
            {
                ViewState["isenabled"] = Request.QueryString["isenabled"].ToString();
                hdEnabled.Value = ViewState["isenabled"].ToString().Trim();
            }
            ////设定权限
            string VISIBLERANGE = RangeDA.GetVISIBLERANGE(hdUserID.Value.Trim(), "modCRMClientList");
            // VISIBLERANGE picks the outer branch and OPERATERANGE decides inside it. For operate
            // 1 or 3 with an id, the page stays editable only when the company or person lookup
            // returns a non-empty string. For example, visible 1, operate 3 and a person lookup
            // that returns "" lead to getEnabled, which disables imgAdd1 and sets hdEnabled to
            // "false".
            string OPERATERANGE = RangeDA.GetOPERATERANGE(hdUserID.Value.Trim(), "modCRMClientList");
            string finalRange = "";
            // Visible code 4 refuses the page: the script shows an alert and closes the window,
            // and Response.End stops the response.
            if (VISIBLERANGE.Trim().Equals("4"))
            {
                Response.Write("<script>alert('无权限打开往来单位信息！');window.parent.close();window.close();</script>"); Response.End();
            }
            else if (VISIBLERANGE.Trim().Equals("0"))
            {
                // Under visible 0 an operate code equal to it leaves the page editable; only a
                // differing operate code is examined.
                if (VISIBLERANGE.Trim() != OPERATERANGE.Trim())
                {
                    if (OPERATERANGE.Trim().Equals("1"))
                    {
                        // Without an id there is nothing to match, so operate 1 leaves the page
                        // editable for a new record.
                        if (ViewState["GID"] != null)
                        {
                            finalRange = RangeDA.GetCRMClientListCompany(hdUserID.Value.Trim(), ViewState["GID"].ToString().Trim());
                            // An empty string means the company lookup found no link between the
                            // user and this client, so editing is switched off.
                            if (finalRange == "")
                            {
                                getEnabled();
                            }
                        }
                    }
                    else if (OPERATERANGE.Trim().Equals("2"))
                    {

                    }
                    else if (OPERATERANGE.Trim().Equals("3"))
                    {

                        if (ViewState["GID"] != null)
                        {
                            finalRange = RangeDA.GetCRMClientListPerson(hdUserID.Value.Trim(), ViewState["GID"].ToString().Trim());
                            if (finalRange == "")
                            {
                                getEnabled();
                            }
                        }
                    }
                    else if (OPERATERANGE.Trim().Equals("4"))
                    {
                        // Operate 4 never allows editing: a missing id (a new record) is refused
                        // with an alert, and an existing record is locked.
                        if (ViewState["GID"] == null)
                        {
                            Response.Write("<script>alert('无权限新建往来单位信息！');</script>"); Response.End();
                            return;
                        }
                        getEnabled();
                    }
                }
            }
            else if (VISIBLERANGE.Trim().Equals("1"))
            {
        
                // Same checks as under visible 0, but they run even when both codes are equal.
                if (OPERATERANGE.Trim().Equals("1"))
                {
                    if (ViewState["GID"] != null)
                    {
                        finalRange = RangeDA.GetCRMClientListCompany(hdUserID.Value.Trim(), ViewState["GID"].ToString().Trim());
                        if (finalRange == "")
                        {
                            getEnabled();
                        }
                    }
                }
                if (OPERATERANGE.Trim().Equals("2"))
                {
                }
                else if (OPERATERANGE.Trim().Equals("3"))
                {

                    if (ViewState["GID"] != null)
                    {
                        finalRange = RangeDA.GetCRMClientListPerson(hdUserID.Value.Trim(), ViewState["GID"].ToString().Trim());
                        if (finalRange == "")
                        {
                            getEnabled();
                        }
                    }
                }
                else if (OPERATERANGE.Trim().Equals("4"))
                {
                    if (ViewState["GID"] == null)
                    {
                        Response.Write("<script>alert('无权限打开往来单位信息！');</script>"); Response.End();
                        return;
                    }
                    getEnabled();
                }
            }

            else if (VISIBLERANGE.Trim().Equals("2"))
            {
               
                // Under visible 2 only operate codes 3 and 4 change anything.
                if (OPERATERANGE.Trim().Equals("2"))
                {
                }
                else if (OPERATERANGE.Trim().Equals("3"))
                {

                    if (ViewState["GID"] != null)
                    {
                        finalRange = RangeDA.GetCRMClientListPerson(hdUserID.Value.Trim(), ViewState["GID"].ToString().Trim());
                        if (finalRange == "")
                        {
                            getEnabled();
                        }
                    }
                }
                else if (OPERATERANGE.Trim().Equals("4"))
                {
                    if (ViewState["GID"] == null)
                    {
                        Response.Write("<script>alert('无权限打开往来单位信息！');</script>"); Response.End();
                        return;
                    }
                    getEnabled();
                }
            }

            else if (VISIBLERANGE.Trim().Equals("3"))
            {
                // Under visible 3 only operate codes 3 and 4 are checked, and a missing id under
                // code 4 also closes the window.
                if (OPERATERANGE.Trim().Equals("3"))
                {

                    if (ViewState["GID"] != null)
                    {
                        finalRange = RangeDA.GetCRMClientListPerson(hdUserID.Value.Trim(), ViewState["GID"].ToString().Trim());
                        if (finalRange == "")
                        {
                            getEnabled();
                        }
                    }
                }
                else if (OPERATERANGE.Trim().Equals("4"))
                {
                    if (ViewState["GID"] == null)
                    {
                        Response.Write("<script>alert('无权限打开往来单位信息！');window.parent.close();window.close();</script>"); Response.End();
                        return;
                    }
                    getEnabled();
                }
            }
            // Re-applies the lock on every request when hdEnabled says "false", whether that came
            // from the isenabled query value or from an earlier getEnabled call.
            if (hdEnabled.Value.ToString() == "false")
            {
                getEnabled();
            }
            ////设定权限
            if (!IsPostBack)
            {
                // The handle value is read only on first load; hdhandle keeps a copy on the page.
                if (Request.QueryString["handle"] != null)
                {
                    ViewState["strHandleType"] = Request.QueryString["handle"].ToString();
                    strHandleType = ViewState["strHandleType"].ToString().Trim();
                    hdhandle.Value = Request.QueryString["handle"].ToString();
                }

                // Data is queried only on first load, so postbacks do not run the five queries
                // again.
                getdl();
                
            }
        }
        //获取各个详细数据
        protected void getdl()
        {
            // The CASE expressions blank TEL and FAX when they hold only placeholder patterns such
            // as '86--', and they show STLNAME '0' as RMB and any other value as USD. Single
            // quotes in the id are doubled to keep the SQL literal intact, and top 1 binds at most
            // one row to DLClient.
            sSQL = "select top 1 GID,CODENAME,SHORTNAME,DESCRIPTION,EnFullName,CHIEF,(case TEL when '86-0-0' then '' when '86--' then '' when '86' then '' else TEL end) as TEL,(case FAX when '86-0-0' then '' when '86--' then '' when '86' then '' else FAX end) as FAX,(case STLNAME when '0' then 'RMB' else 'USD' end) as STLNAME,SALE,OPNAME,OPTIME,ADDR,EMAIL,WEB,AREA,PRODUCT,CTNNUM,IMAGEURL,IMAGEURL2,LANE,ISLANE1,ISLANE2,ISLANE3,ISLANE4,ISLANE5,ISLANE6,ISLANE7,ISLANE8,ISLANE9,ISLANE10,ISLANE11,ISLANE12,ISLANE13,ENFULLNAME2,ENFULLNAME3,REMARK from crm_info_client where gid='" + Convert.ToString(ViewState["GID"]).Trim().Replace("'", "''") + "' ";
            DataSet ds = T_ALL_DA.GetAllSQL(sSQL);           
            DLClient.DataSource = ds;
            DLClient.DataBind();

            //往来单位联系人
            #region 往来单位打开范围
            string VISIBLERANGE = RangeDA.GetVISIBLERANGE(strUserID.Trim(), "modCRMClientList");
            // Turns the contact module's visible code into an extra WHERE fragment. Code 0 adds
            // nothing; 1 and 3 limit LINKID to the list from the company or person lookup, which
            // must therefore be a list usable inside IN(...). Code 4 and any unknown code add "
            // and 1<0", which matches no row.
            if (VISIBLERANGE.Trim().Equals("0"))
            {
                VISIBLERANGE = "";
            }
            else if (VISIBLERANGE.Trim().Equals("1"))
            {
                VISIBLERANGE = " and LINKID in(" + RangeDA.GetCRMClientListCompany(strUserID.Trim()) + ")";
            }
            else if (VISIBLERANGE.Trim().Equals("2"))
            {

            }
            else if (VISIBLERANGE.Trim().Equals("3"))
            {
                VISIBLERANGE = " and LINKID in(" + RangeDA.GetCRMClientListPerson(strUserID.Trim()) + ")";
            }
            else if (VISIBLERANGE.Trim().Equals("4"))
            {
                VISIBLERANGE = " and 1<0";
            }
            else
            {
                VISIBLERANGE = " and 1<0";
            }
            #endregion 用户往来单位联系人列表数据范围


            sSQL = "select top 5 GID,SHOWNAME 姓名,TEL 电话,MOBILE 手机,EMAIL 邮箱,JOB 职务 from info_client_contact where ISDELETED=0 ";
            // With no client id the condition 1<0 makes the grid bind an empty result instead of
            // every contact.
            if (Convert.ToString(ViewState["GID"]).Trim() == "")
            {
                sSQL += " and 1<0";
            }
            else
            {
                // Only non-deleted contacts linked to this client are listed, newest CREATETIME
                // first, at most five.
                sSQL += " and LINKID='" + Convert.ToString(ViewState["GID"]).Trim().Replace("'", "''") + "' " + VISIBLERANGE + " order by CREATETIME desc";
            }
            ds = T_ALL_DA.GetAllSQL(sSQL); 
            gvContact.DataSource = ds;
            gvContact.DataBind();

            //往来单位拜访
            #region 往来单位打开范围
            VISIBLERANGE = RangeDA.GetVISIBLERANGE(strUserID.Trim(), "modCRMClientVisitList");
            // Same code-to-filter mapping, here for the visit module, restricting the visit rows'
            // own GID.
            if (VISIBLERANGE.Trim().Equals("0"))
            {
                VISIBLERANGE = "";
            }
            else if (VISIBLERANGE.Trim().Equals("1"))
            {
                VISIBLERANGE = " and GID in(" + RangeDA.GetCRMClientVisitListCompany(strUserID.Trim()) + ")";
            }
            else if (VISIBLERANGE.Trim().Equals("2"))
            {

            }
            else if (VISIBLERANGE.Trim().Equals("3"))
            {
                VISIBLERANGE = " and GID in(" + RangeDA.GetCRMClientVisitListPerson(strUserID.Trim()) + ")";
            }
            else if (VISIBLERANGE.Trim().Equals("4"))
            {
                VISIBLERANGE = " and 1<0";
            }
            else
            {
                VISIBLERANGE = " and 1<0";
            }
            #endregion 用户往来单位数据拜访列表数据范围

            // Dates are converted with style 20 into char(10), which keeps only the yyyy-mm-dd
            // part.
            sSQL = "select top 5 GID,CONTACTNAME 联系人,SALE 销售,VISITWAY 拜访方式,convert(char(10),VISITDATE,20) 拜访时间,NEXTACTION 下次行动,convert(char(10),NEXTDATE,20)下次回访时间 from crm_info_client_visit where 1=1 ";
            if (Convert.ToString(ViewState["GID"]).Trim() == "")
            {
                sSQL += " and 1<0";
            }
            else
            {
                // Visits are matched by CLIENTGID and listed newest VISITDATE first.
                sSQL += " and CLIENTGID='" + Convert.ToString(ViewState["GID"]).Trim().Replace("'", "''") + "' " + VISIBLERANGE + " order by VISITDATE desc";
            }
            ds = T_ALL_DA.GetAllSQL(sSQL); 
            gvVisit.DataSource = ds;
            gvVisit.DataBind();
            //往来单位问题回答
            #region 往来单位打开范围
            VISIBLERANGE = RangeDA.GetVISIBLERANGE(strUserID.Trim(), "modCRMInfoFaqList");
            // Same mapping for the FAQ module, restricting the FAQ rows' GID.
            if (VISIBLERANGE.Trim().Equals("0"))
            {
                VISIBLERANGE = "";
            }
            else if (VISIBLERANGE.Trim().Equals("1"))
            {
                VISIBLERANGE = " and GID in(" + RangeDA.GetCRMInfoFaqListCompany(strUserID.Trim()) + ")";
            }
            else if (VISIBLERANGE.Trim().Equals("2"))
            {

            }
            else if (VISIBLERANGE.Trim().Equals("3"))
            {
                VISIBLERANGE = " and GID in(" + RangeDA.GetCRMInfoFaqListPerson(strUserID.Trim()) + ")";
            }
            else if (VISIBLERANGE.Trim().Equals("4"))
            {
                VISIBLERANGE = " and 1<0";
            }
            else
            {
                VISIBLERANGE = " and 1<0";
            }
            #endregion 用户往来单位问题回答列表数据范围


            // ISTYPE 0 gets one status label and every other value the other. substring with start
            // 0 and length 25 returns only the first 24 characters, and '...' is appended even to
            // short titles. The creator's name comes from a correlated lookup in [user].
            sSQL = "select top 5 GID,(case ISTYPE when 0 then '待解决' else '已解决' end) as 解决状态,PROBLEMTYPE 问题类型,substring(PROBLEMTITLE,0,25)+'...' 标题,(select SHOWNAME from [user] where gid=crm_info_faq.CREATEUSER) as 创建人,CREATETIME 创建时间 from crm_info_faq where 1=1 ";
            if (Convert.ToString(ViewState["GID"]).Trim() == "")
            {
                sSQL += " and 1<0";
            }
            else
            {
                // Only rows with ISPROBLEM=1 and PROBLEMGID equal to '#' are listed, newest first.
                sSQL += " and CLIENTGID='" + Convert.ToString(ViewState["GID"]).Trim().Replace("'", "''") + "' " + VISIBLERANGE + " and ISPROBLEM=1 and PROBLEMGID='#' order by CREATETIME desc";
            }
            ds = T_ALL_DA.GetAllSQL(sSQL); 
            gvFaq.DataSource = ds;
            gvFaq.DataBind();


            //往来单位报价
            #region 往来单位打开范围
            VISIBLERANGE = RangeDA.GetVISIBLERANGE(strUserID.Trim(), "modCRMClientQuotationList");
            // Same mapping for the quotation module, restricting the quotation rows' GID.
            if (VISIBLERANGE.Trim().Equals("0"))
            {
                VISIBLERANGE = "";
            }
            else if (VISIBLERANGE.Trim().Equals("1"))
            {
                VISIBLERANGE = " and GID in(" + RangeDA.GetCRMClientQuotationListCompany(strUserID.Trim()) + ")";
            }
            else if (VISIBLERANGE.Trim().Equals("2"))
            {

            }
            else if (VISIBLERANGE.Trim().Equals("3"))
            {
                VISIBLERANGE = " and GID in(" + RangeDA.GetCRMClientQuotationListPerson(strUserID.Trim()) + ")";
            }
            else if (VISIBLERANGE.Trim().Equals("4"))
            {
                VISIBLERANGE = " and 1<0";
            }
            else
            {
                VISIBLERANGE = " and 1<0";
            }
            #endregion 往来单位打开范围

            sSQL = "select top 5 GID,SALE 销售,convert(char(10),QUOTATIONDATE,20) 报价日期,PORTDISCHARGE 目的港,LANE 航线,CARRIER 船公司 from crm_quotation where 1=1 ";
            if (Convert.ToString(ViewState["GID"]).Trim() == "")
            {
                sSQL += " and 1<0";
            }
            else
            {
                // Quotations for this client, newest QUOTATIONDATE first, at most five.
                sSQL += " and CLIENTGID='" + Convert.ToString(ViewState["GID"]).Trim().Replace("'", "''") + "' " + VISIBLERANGE + " order by QUOTATIONDATE desc";
            }
            ds = T_ALL_DA.GetAllSQL(sSQL);
            gvQuotation.DataSource = ds;
            gvQuotation.DataBind();

        }
        
        //获取不可编辑
        protected void getEnabled()
        {
            // Locks editing by disabling the first add image and records "false" in hdEnabled,
            // which Page_Load reads again on later requests.
            imgAdd1.Disabled = true;
            hdEnabled.Value = "false";
        }
        //获取编辑
        protected void getEnabledTrue()
        {
            // Reverses getEnabled by enabling imgAdd1 and storing "true".
            imgAdd1.Disabled = false; 
            hdEnabled.Value = "true";
        }
        //获取附件上传标识
        protected string getBSNO()
        {
            // A GUID without hyphens is 32 hex characters, so the result is a new 42-character
            // identifier starting with InfoClient on every call.
            string BSNO = System.Guid.NewGuid().ToString();
            BSNO = BSNO.Replace("-", "");
            string bsnostr = "InfoClient" +BSNO;
            return bsnostr;
        }
        //判断是否是数字
        public bool IsNumeric(string s)
        {
            bool result = true;
            // int.Parse throws for null, non-digit text or values outside Int32, and any exception
            // gives false: "12" gives true, while "1.5" and "3000000000" give false.
            try { int i = int.Parse(s); }
            catch { result = false; }
            return result;
        }
        //截取字符串
        public string GetTitle(string o,int num)
        {
            // Longer strings keep their first num characters plus "...": "abcdef" with num 3
            // becomes "abc...". A null string throws.
            if (o.Length > num)
            {
                o = o.Substring(0, num) + "...";
            }
            return o;
        }
        //截取字符串
        public string GetTitle(object o, int num)
        {
            // Calls ToString on the object first, so a null argument throws before any length
            // check.
            string s = o.ToString();
            if (s.Length > num)
            {
                s = s.Substring(0, num) + "...";
            }
            return s;
        }

        //往来单位报价
        protected void gvQuotation_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // Cell 0 holds GID, the first selected column. Hiding it still leaves its Text
            // readable here for the key. The handler runs for every row type, so header and footer
            // rows get these attributes too, with the cell text as key.
            e.Row.Cells[0].Visible = false;
            // mouseover saves the row's background in the global currentcolor, and mouseout
            // restores it. onclick clears the style of the row stored in window.oldtr before
            // marking this row and storing it.
            e.Row.Attributes.Add("onmouseover", "currentcolor=this.style.backgroundColor;this.style.backgroundColor='#6B696B';");
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=currentcolor,this.style.fontWeight='';");
            e.Row.Attributes.Add("onclick ", "if(window.oldtr!=null){window.oldtr.runtimeStyle.cssText='';}this.runtimeStyle.cssText='background-color:#6B696B';window.oldtr=this;");
            //取得主键
            string gid = e.Row.Cells[0].Text;

            // Double-clicking a row calls the page script openQuotation with that row's GID.
            e.Row.Attributes.Add("OnDblClick", "return openQuotation('" + gid + "')");
            e.Row.ToolTip = "双击该行，显示更详细的信息。";
        }
        //往来单位问题
        protected void gvFaq_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // Same row setup as the quotation grid; the key column is the FAQ GID.
            e.Row.Cells[0].Visible = false;
            e.Row.Attributes.Add("onmouseover", "currentcolor=this.style.backgroundColor;this.style.backgroundColor='#6B696B';");
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=currentcolor,this.style.fontWeight='';");
            e.Row.Attributes.Add("onclick ", "if(window.oldtr!=null){window.oldtr.runtimeStyle.cssText='';}this.runtimeStyle.cssText='background-color:#6B696B';window.oldtr=this;");
            //取得主键
            string gid = e.Row.Cells[0].Text;

            // Double-click opens the problem entry through openFaq with that row's GID.
            e.Row.Attributes.Add("OnDblClick", "return openFaq('" + gid + "')");
            e.Row.ToolTip = "双击该行，显示更详细的信息。";
        }
        //往来单位拜访
        protected void gvVisit_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // Same row setup for visits; cell 0 is the visit GID.
            e.Row.Cells[0].Visible = false;
            e.Row.Attributes.Add("onmouseover", "currentcolor=this.style.backgroundColor;this.style.backgroundColor='#6B696B';");
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=currentcolor,this.style.fontWeight='';");
            e.Row.Attributes.Add("onclick ", "if(window.oldtr!=null){window.oldtr.runtimeStyle.cssText='';}this.runtimeStyle.cssText='background-color:#6B696B';window.oldtr=this;");
            //取得主键
            string gid = e.Row.Cells[0].Text;

            e.Row.Attributes.Add("OnDblClick", "return openVisit('" + gid + "')");
            e.Row.ToolTip = "双击该行，显示更详细的信息。";

            // Fixed widths for the six visit columns; the hidden key column gets zero width.
            e.Row.Cells[0].Width = 0;
            e.Row.Cells[1].Width = 100;
            e.Row.Cells[2].Width = 100;
            e.Row.Cells[3].Width = 100;
            e.Row.Cells[4].Width = 120;
            e.Row.Cells[5].Width = 100;
            
        }
        //往来单位联系人
        protected void gvContact_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // Same row setup for contacts; cell 0 is the contact GID.
            e.Row.Cells[0].Visible = false;
            e.Row.Attributes.Add("onmouseover", "currentcolor=this.style.backgroundColor;this.style.backgroundColor='#6B696B';");
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=currentcolor,this.style.fontWeight='';");
            e.Row.Attributes.Add("onclick ", "if(window.oldtr!=null){window.oldtr.runtimeStyle.cssText='';}this.runtimeStyle.cssText='background-color:#6B696B';window.oldtr=this;");
            //取得主键
            string gid = e.Row.Cells[0].Text;

            // Double-click opens the contact through openContact with that row's GID.
            e.Row.Attributes.Add("OnDblClick", "return openContact('" + gid + "')");
            e.Row.ToolTip = "双击该行，显示更详细的信息。";
        }
    }
}
