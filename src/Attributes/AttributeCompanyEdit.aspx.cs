/*
 * Code-behind for a page that shows and saves one attribute value for one customer company. On
 * every request Page_Load copies the session user and the checkcompid and id query values into
 * fields and hidden inputs. Only on the first load does it call GetCheckCompanyInfo, which walks
 * company, company attribute, creator, attribute and attribute type to fill the display and the
 * hidden fields. On postback btn_enter_Click reads those hidden fields back and turns the posted
 * controls into a text value according to the attribute type. It then inserts a new company
 * attribute when no id was given, or updates the existing one, and reports the result in a browser
 * alert.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using CalbeRo.EntityDA;
using CalbeRo.Models;

using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace CalbeRo.Attributes
{
    public partial class AttributeCompanyEdit : System.Web.UI.Page
    {
        private string strHandle = null;
        private string strCheckCompanyID = null;//现在进行操作的客户ID

        /// <summary>
        /// Session USERID of the current user; it stays null when the session has none, and is
        /// written unchanged as CreateUser or ModifiedUser.
        /// </summary>
        private string strUserID = null;
        /// <summary>
        /// GID of the company attribute being edited, taken from the id query value; null means the
        /// page is adding a new attribute.
        /// </summary>
        private string strCompanyAttributeID = null;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString();
            }
            if (Request.QueryString["handle"] != null)
            {
                strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();
            }
            if (Request.QueryString["checkcompid"] != null)
            {
                strCheckCompanyID = Request.QueryString["checkcompid"].ToString().Trim();
                // The hidden input carries the company ID through to the postback, where
                // btn_enter_Click reads it back.
                h_compid.Value = strCheckCompanyID;  //表单存储当前的客户ID
            }
            if (Request.QueryString["id"] != null)
            {
                strCompanyAttributeID = Request.QueryString["id"].ToString().Trim();
                // This runs on every request, postbacks included, so h_compattrid always mirrors
                // the id query value. Its being empty is what selects the insert path in
                // btn_enter_Click.
                h_compattrid.Value = strCompanyAttributeID;
            }

            // The lookups run only on the first request; on postback the hidden inputs hold the
            // values posted back with the form.
            if (!IsPostBack)
            {
                if (strCheckCompanyID != null)
                {
                    GetCheckCompanyInfo(strCheckCompanyID);
                }
            }
        }

        //得到客户属性显示
        private void GetCheckCompanyInfo(string tempCheckCompanyID)
        {
            // Each lookup below continues only when the previous entity is non-null and has a
            // non-null GID. Any miss ends the chain without a message and leaves the remaining
            // controls as they were.
            CompanyEntity CompanyEntity = new CompanyEntity();
            CompanyDA CompanyDA = new CompanyDA();
            CompanyEntity = CompanyDA.GetCompanyByID(tempCheckCompanyID);
            if (CompanyEntity != null)
            {
                if (CompanyEntity.GID != null)
                {
                    txt_company.Value = CompanyEntity.NAME;
                    // Without an attribute id only the company name is shown, which is the add
                    // case.
                    if (strCompanyAttributeID != null)
                    {
                        AttributeCompanyDA AttributeCompanyDA = new AttributeCompanyDA(); //当前客户的某个属性
                        AttributeCompanyEntity AttributeCompanyEntity = new AttributeCompanyEntity();
                        AttributeCompanyEntity = AttributeCompanyDA.GetCompanyAttributeByID(strCompanyAttributeID);//客户属性
                        if (AttributeCompanyEntity != null)
                        {
                            if (AttributeCompanyEntity.GID != null)
                            {
                                h_attrval.Value = AttributeCompanyEntity.AttributeValue;
                                txt_createtime.InnerHtml = AttributeCompanyEntity.CreateTime.ToString("yyyy-MM-dd HH:mm:ss");

                                UserDA UserDA = new UserDA();
                                UserEntity UserEntity = new UserEntity();
                                // The creator is resolved separately. If that user is missing, the
                                // creator label stays blank, but the attribute and type lookups
                                // still run.
                                UserEntity = UserDA.GetUserSignByID(AttributeCompanyEntity.CreateUser);
                                if (UserEntity != null)
                                {
                                    if (UserEntity.Gid != null)
                                    {
                                        txt_createuser.InnerHtml = UserEntity.ShowName;
                                    }
                                }
                                AttributeDA AttributeDA = new AttributeDA();//属性类
                                AttributeEntity AttributeEntity = new AttributeEntity();
                                AttributeEntity = AttributeDA.GetAttributeByID(AttributeCompanyEntity.AttributeID);//客户属性
                                if (AttributeEntity != null)
                                {
                                    if (AttributeEntity.GID != null)
                                    {
                                        h_attrid.Value = AttributeEntity.GID;
                                        h_attrname.Value = AttributeEntity.Description;
                                        // TypeID is copied so it travels with the form. The type's
                                        // Name, stored in h_type below, is what btn_enter_Click
                                        // switches on.
                                        h_typeid.Value = AttributeEntity.TypeID;
                                        
                                        AttributeTypeDA AttributeTypeDA = new AttributeTypeDA();
                                        AttributeTypeEntity AttributeTypeEntity = new AttributeTypeEntity();
                                        AttributeTypeEntity = AttributeTypeDA.GetAttributeTypeByID(AttributeEntity.TypeID);
                                        if (AttributeTypeEntity != null)
                                        {
                                            if (AttributeTypeEntity.GID != null)
                                            {
                                                h_type.Value = AttributeTypeEntity.Name;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        protected void btn_enter_Click(object sender, EventArgs e)
        {
            int iresult = 0;
            AttributeCompanyDA attributecompanyDA = new AttributeCompanyDA();
            AttributeCompanyEntity attributecompanyEntity = new AttributeCompanyEntity();

            string cbusiness = "";


            // This is the type name GetCheckCompanyInfo stored. If it is neither bool nor string,
            // no case matches, inputvalue stays empty, and the empty string is what gets saved.
            cbusiness = h_type.Value.Trim();

            string txtvalText = txt_attrval.InnerHtml;

            string inputvalue = "";//接受的值
            switch (cbusiness)
            {
                // Two checkboxes feed one boolean. When ck_true is posted it decides: "on" gives
                // true and anything else gives false. Only when ck_true is absent is ck_false
                // read, with the reverse meaning. Browsers post a checkbox only when it is ticked,
                // so ticking neither leaves the value empty.
                case "bool":
                    if (Request.Form["ck_true"] != null)
                    {
                        if (Request.Form["ck_true"].ToString().Trim().ToLower().Equals("on"))
                        {
                            inputvalue = "true";
                        }
                        else
                        {
                            inputvalue = "false";
                        }
                    }
                    else
                    {
                        if (Request.Form["ck_false"] != null)
                        {
                            if (Request.Form["ck_false"].ToString().Trim().ToLower().Equals("on"))
                            {
                                inputvalue = "false";
                            }
                            else
                            {
                                inputvalue = "true";
                            }
                        }
                    }
                    break;
                case "string":
                    if (Request.Form["txt_val"] != null)
                    {
                        inputvalue = Request.Form["txt_val"].ToString().Trim();
                    }
                    break;
            }

            // An empty h_compattrid means no attribute id came in the query string, so a new row
            // is created.
            if (h_compattrid.Value.Trim().Equals(""))
            {
               #region

                // The GID is a fresh Guid. IsSameAttribute receives it together with the attribute
                // and company IDs, and a true result blocks the insert with a duplicate message.
                attributecompanyEntity.GID = Guid.NewGuid().ToString();
                attributecompanyEntity.AttributeID = h_attrid.Value.Trim();
                attributecompanyEntity.CompanyID = h_compid.Value.Trim();
                attributecompanyEntity.AttributeValue = inputvalue;
                attributecompanyEntity.CreateUser = strUserID;

                if (!attributecompanyDA.IsSameAttribute(attributecompanyEntity.GID, attributecompanyEntity.AttributeID, attributecompanyEntity.CompanyID))
                {
                    iresult = attributecompanyDA.InsertCompanyAttribute(attributecompanyEntity);
                    // Only a return of exactly 1 from the insert counts as success; any other
                    // number is reported as failure.
                    if (iresult == 1)
                    {
                        // h_attrval is refreshed to show the saved value. h_compattrid is not
                        // given the new GID, and Page_Load resets it from the query string on each
                        // request, so another submit takes this insert branch again and meets the
                        // IsSameAttribute check.
                        h_attrval.Value = inputvalue;
                        Page.ClientScript.RegisterStartupScript(GetType(), "key1", "<script>alert('保存成功');</script>");
                    }
                    else
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "key1", "<script>alert('保存失败');</script>");
                    }
                }
                else
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "key1", "<script>alert('保存失败 已经指定了此参数,不能重复添加');</script>");
                }
                #endregion
            }
            else
            {
                #region
                // The stored row is reloaded by id, and only the attribute, company, value and
                // modifier are overwritten; other columns keep what the lookup returned. If the
                // row is not found, the method ends with no alert.
                attributecompanyEntity = attributecompanyDA.GetCompanyAttributeByID(h_compattrid.Value.Trim());
                if (attributecompanyEntity != null)
                {
                    if (attributecompanyEntity.GID != null)
                    {
                        attributecompanyEntity.AttributeID = h_attrid.Value.Trim();
                        attributecompanyEntity.CompanyID = h_compid.Value.Trim();
                        attributecompanyEntity.AttributeValue = inputvalue;
                        attributecompanyEntity.ModifiedUser = strUserID;

                        iresult = attributecompanyDA.UpdateCompanyAttribute(attributecompanyEntity);
                        if (iresult == 1)
                        {
                            h_attrval.Value = inputvalue;
                            Page.ClientScript.RegisterStartupScript(GetType(), "key2", "<script>alert('保存成功');</script>");
                        }
                        else
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "key2", "<script>alert('保存失败');</script>");
                        }
                    }
                }
                #endregion
            }
        }
    }
}
