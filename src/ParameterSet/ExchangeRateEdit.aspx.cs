/*
 * Serves an add/edit popup for one exchange rate. Page_Load reads the session user info and copies
 * the id query parameter into h_exchangeid. On first load, GetExchangeRateInfo fills the currency
 * and type lists, then either shows an existing rate with its company, creator and dates, or
 * defaults the company to the session's. btn_enter_Click reads the posted form values and inserts
 * a rate when h_exchangeid is empty, or updates the stored rate otherwise. On success it alerts
 * and reloads the opener window. After an insert, h_exchangeid holds the new GID, so a second
 * click updates that row instead of inserting another.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;


using CalbeRo.EntityDA;
using CalbeRo.Models;

namespace CalbeRo.ParameterSet
{
    /// <summary>
    /// 修改汇率价格
    /// </summary>
    public partial class ExchangeRateEdit : System.Web.UI.Page
    {
        private string strUserID;
        private string strCompanyID;
        private string strShowName;
        private string strDeptName;
        private string strHandle;
        private string strExchangeID;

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
            if (Session["COMPANYID"] != null)
            {
                strCompanyID = Session["COMPANYID"].ToString();
            }
            if (Session["DEPTNAME"] != null)
            {
                strDeptName = Session["DEPTNAME"].ToString();
            }

            if (Request.QueryString["handle"] != null)
            {
                strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();
            }
            if (Request.QueryString["id"] != null)
            {
                strExchangeID = Request.QueryString["id"].ToString();
                // The hidden field, not the query string, decides between insert and update in
                // btn_enter_Click.
                h_exchangeid.Value = strExchangeID;
            }

            if (!IsPostBack)
            {
                // Runs only on first load. sel_type gets its three items without being cleared, so
                // calling this again on a postback would duplicate them.
                GetExchangeRateInfo();
            }
        }

        private void GetExchangeRateInfo()
        {
            //1.获取币别信息绑定到下拉列表
            CurrencyDA tempCurrencyDA = new CurrencyDA();
            IList<CurrencyEntity> tempList = new List<CurrencyEntity>();

            tempList = tempCurrencyDA.GetAllCurrency();
            //先清空程序中自定义加的币别
            if (tempList.Count > 0)
            {
                // Items from the markup are cleared only when the database returns at least one
                // currency. Otherwise they stay as the only choices.
                sel_currency.Items.Clear();
                foreach (CurrencyEntity tempEntity in tempList)
                {
                    sel_currency.Items.Add(new System.Web.UI.WebControls.ListItem(tempEntity.CodeName, tempEntity.GID));
                }
            }

            //2.设置汇率类型固定值
            sel_type.Items.Add(new System.Web.UI.WebControls.ListItem("common", "common"));              //系统汇率
            sel_type.Items.Add(new System.Web.UI.WebControls.ListItem("shipping", "shipping"));          //国际运输提单费用汇率
            sel_type.Items.Add(new System.Web.UI.WebControls.ListItem("account", "account"));            //账目汇率

            // This local shadows the field and reads the hidden value set in Page_Load.
            string strExchangeID = h_exchangeid.Value.Trim();

            //3.通过传递过来的汇率ID检索信息
            if (!strExchangeID.Equals(""))
            {
                ExchangeRateDA tempExchangeRateDA = new ExchangeRateDA();
                ExchangeRateEntity tempExchangeRateEntity = new ExchangeRateEntity();

                tempExchangeRateEntity = tempExchangeRateDA.GetExchangeRateByID(strExchangeID);
                if (tempExchangeRateEntity != null)
                {
                    // A null GID means no rate with that id was found, and the form is left empty.
                    if (tempExchangeRateEntity.GID != null)
                    {
                        if (sel_currency.Items.Count > 0)
                        {
                            sel_currency.Value = tempExchangeRateEntity.CurrencyID;
                        }
                        sel_type.Value = tempExchangeRateEntity.Type;
                        txt_rateval.Value = tempExchangeRateEntity.Value.ToString();

                        CompanyDA tempCompanyDA = new CompanyDA();
                        CompanyEntity tempCompanyEntity = new CompanyEntity();
                        tempCompanyEntity = tempCompanyDA.GetCompanyByID(tempExchangeRateEntity.CompanyID);
                        if (tempCompanyEntity != null)
                        {
                            if (tempCompanyEntity.GID != null)
                            {
                                txt_company.Value = tempCompanyEntity.NAME;
                                h_checkcompid.Value = tempCompanyEntity.GID;
                            }
                        }

                        //20180515添加汇率失效时间查询显示------------------------------
                        if (tempExchangeRateEntity.StartTime != DateTime.MinValue)
                        {
                            txt_begintime.Value = tempExchangeRateEntity.StartTime.ToString("yyyy-MM-dd");
                        }
                        if (tempExchangeRateEntity.EndTime != DateTime.MinValue)
                        {
                            txt_endtime.Value = tempExchangeRateEntity.EndTime.ToString("yyyy-MM-dd");
                        }

                        if (tempExchangeRateEntity.CreateUserID != null)
                        {
                            UserDA tempUserDA = new UserDA();
                            UserEntity tempUserEntity = new UserEntity();

                            tempUserEntity = tempUserDA.GetUserSignByID(tempExchangeRateEntity.CreateUserID);
                            if (tempUserEntity != null)
                            {
                                if (tempUserEntity.Gid != null)
                                {
                                    txt_createuser.InnerHtml = tempUserEntity.ShowName;
                                }
                            }
                        }
                        txt_createtime.InnerHtml = tempExchangeRateEntity.CreateTime.ToString();
                    }
                }
            }
            else      //添加没有值则传过来公司ID
            {
                // For a new rate, the company defaults to the session company, but only when no
                // company has been chosen yet.
                if (h_checkcompid.Value.Trim() == "")
                    h_checkcompid.Value = strCompanyID;

                CompanyDA tempCompanyDA = new CompanyDA();
                CompanyEntity tempCompanyEntity = new CompanyEntity();
                tempCompanyEntity = tempCompanyDA.GetCompanyByID(strCompanyID);
                if (tempCompanyEntity != null)
                {
                    if (tempCompanyEntity.GID != null)
                    {
                        txt_company.Value = tempCompanyEntity.NAME;
                    }
                }
            }
        }

        protected void btn_enter_Click(object sender, EventArgs e)
        {
            string strCurrencyID = "";
            string strType = "";
            string strCompanyID = "";
            // MinValue stands for a date left empty. An empty text box is parsed from
            // MinValue.ToString(), which gives MinValue back under the same culture. Non-empty
            // text must be a valid date, or DateTime.Parse throws.
            DateTime dtStartTime = DateTime.MinValue;
            DateTime dtEndTime = DateTime.MinValue;
            decimal dValue = 0;
            int intCount = 0;

            if (Request.Form["sel_currency"] != null)
            {
                strCurrencyID = Request.Form["sel_currency"].ToString();
            }
            if (Request.Form["txt_rateval"] != null)
            {
                // An invalid rate stops the save with an alert. If the field is missing from the
                // form, the rate stays 0.
                if (!decimal.TryParse(Request.Form["txt_rateval"].ToString().Trim(), out dValue))
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>alert('汇率值格式不正确');</script>");
                    return;
                }
            }
            if (Request.Form["sel_type"] != null)
            {
                strType = Request.Form["sel_type"].ToString().Trim();
            }

            if (Request.Form["txt_begintime"] != null)
            {
                dtStartTime = DateTime.Parse(Request.Form["txt_begintime"].ToString().Trim().Equals("") ? DateTime.MinValue.ToString() : Request.Form["txt_begintime"].ToString().Trim());
            }
            if (Request.Form["txt_endtime"] != null)
            {
                dtEndTime = DateTime.Parse(Request.Form["txt_endtime"].ToString().Trim().Equals("") ? DateTime.MinValue.ToString() : Request.Form["txt_endtime"].ToString().Trim());
            }

            // An empty company hidden field leaves this local company ID as an empty string, which
            // is then saved.
            if (h_checkcompid.Value.Trim() != "")
            {
                strCompanyID = h_checkcompid.Value.Trim();
            }

            ExchangeRateDA tempExchangeRateDA = new ExchangeRateDA();
            ExchangeRateEntity tempExchangeRateEntity = new ExchangeRateEntity();

            if (h_exchangeid.Value.Trim().Equals(""))
            {
                tempExchangeRateEntity.GID = System.Guid.NewGuid().ToString();
                tempExchangeRateEntity.CurrencyID = strCurrencyID;
                tempExchangeRateEntity.Type = strType;
                tempExchangeRateEntity.Value = dValue;
                tempExchangeRateEntity.StartTime = dtStartTime;
                tempExchangeRateEntity.EndTime = dtEndTime;
                tempExchangeRateEntity.CompanyID = strCompanyID;
                tempExchangeRateEntity.CreateUserID = strUserID;

                // Only a count of exactly 1 counts as success.
                intCount = tempExchangeRateDA.InsertExchangeRate(tempExchangeRateEntity);

                if (intCount == 1)
                {
                    // Storing the new GID makes later clicks on this page update the row instead
                    // of inserting a duplicate.
                    h_exchangeid.Value = tempExchangeRateEntity.GID;
                    txt_createuser.InnerHtml = strShowName;

                    // CreateTime is never assigned to the entity here, so the row is read back to
                    // show the stored creation time.
                    tempExchangeRateEntity = tempExchangeRateDA.GetExchangeRateByID(h_exchangeid.Value);
                    if (tempExchangeRateEntity != null)
                    {
                        if (tempExchangeRateEntity.GID != null)
                        {
                            txt_createtime.InnerHtml = tempExchangeRateEntity.CreateTime.ToString("yyyy-MM-dd HH:mm:ss");
                        }
                    }
					
                    txt_createuser.InnerHtml = strShowName;

                    // On success the opener window is reloaded at its current address so its list
                    // shows the change.
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>alert('保存成功');window.opener.location.href=window.opener.location.href;</script>");
                }
                else
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>alert('保存失败');</script>");
                }
            }
            else
            {
                // The update starts from the stored row, so fields not set below, such as the
                // creator and creation time, keep their stored values.
                tempExchangeRateEntity = tempExchangeRateDA.GetExchangeRateByID(h_exchangeid.Value.Trim());
                if (tempExchangeRateEntity != null)
                {
                    if (tempExchangeRateEntity.GID != null)
                    {
                        tempExchangeRateEntity.CurrencyID = strCurrencyID;
                        tempExchangeRateEntity.Type = strType;
                        tempExchangeRateEntity.Value = dValue;
                        tempExchangeRateEntity.StartTime = dtStartTime;
                        tempExchangeRateEntity.EndTime = dtEndTime;
                        tempExchangeRateEntity.CompanyID = strCompanyID;
                        tempExchangeRateEntity.ModifiedUserID = strUserID;
                        intCount = tempExchangeRateDA.UpdateExchangeRate(tempExchangeRateEntity);

                        if (intCount == 1)
                        {
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>alert('保存成功');window.opener.location.href=window.opener.location.href;</script>");
                        }
                        else
                        {
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>alert('保存失败');</script>");
                        }
                    }
                    else
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>alert('要操作的汇率信息不存在');</script>");
                    }
                }
                else
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>alert('要操作的汇率信息不存在');</script>");
                }
            }

        }
    }
}
