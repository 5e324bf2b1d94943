/*
 * Edits an existing attribute record or creates a new one in a popup form. On the first request,
 * Page_Load fills the type drop-down from all attribute types. When the query string carries an
 * id, Page_Load also refills the inputs from the stored record on every request and copies the id
 * into h_attrid. btn_enter_Click checks the posted fields in a fixed order and stops with an alert
 * at the first empty or non-numeric one. It then updates the record named by h_attrid, or inserts
 * a new one when h_attrid is empty. After a successful save it reloads the window that opened the
 * page.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;
using CalbeRo.Models;
using CalbeRo.EntityDA;
using System.Security.Cryptography;

namespace CalbeRo.Attributes
{
    public class AttributeEdit : System.Web.UI.Page
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected HtmlGenericControl dvName;
        protected HtmlInputText txt_name;
        protected HtmlGenericControl dvDescription;
        protected HtmlInputText txt_description;
        protected HtmlGenericControl dvType;
        protected HtmlSelect sel_type;
        protected HtmlGenericControl dvDefaultVal;
        protected HtmlInputText txt_defaultval;
        protected HtmlGenericControl dvSort;
        protected HtmlInputText txt_sort;
        protected HtmlGenericControl dvCreateUser;
        protected HtmlGenericControl txt_createuser;
        protected HtmlGenericControl dvCreateTime;
        protected HtmlGenericControl txt_createtime;
        protected Button btn_enter;
        protected HtmlInputHidden h_handle;
        /// <summary>
        /// Holds the GID of the record being edited, and empty means the next save inserts.
        /// Page_Load sets it from the query string, and a successful insert sets it to the new GID.
        /// A second click on the same page therefore updates that record instead of inserting
        /// another one.
        /// </summary>
        protected HtmlInputHidden h_attrid;
        protected HtmlInputHidden h_typeid;

        /// <summary>
        /// Set only when the query string has id. It stays null for a new record, which skips the
        /// reload block in Page_Load.
        /// </summary>
        string strAttriubteID;
        /// <summary>
        /// Session user id, written as CreateUser on insert and ModifiedUser on update. It stays
        /// null when the session has no USERID.
        /// </summary>
        string strUserID;
        /// <summary>
        /// Session display name, shown as the creator right after an insert without a user lookup.
        /// </summary>
        string strShowName;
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


            if (Request.QueryString["id"] != null)
            {
                strAttriubteID = Request.QueryString["id"].ToString();
                h_attrid.Value = strAttriubteID;
            }

            // The type list is built only on the first request and is not rebuilt on postbacks.
            if (!IsPostBack)
            {
                AttributeTypeDA _typeDA = new AttributeTypeDA();
                IList<AttributeTypeEntity> _list = new List<AttributeTypeEntity>();

                _list = _typeDA.GetAttributeTypeAll();
                // An empty type list leaves any existing items untouched. Otherwise they are
                // cleared so each type appears once, with its GID as the value and its Name as the
                // text.
                if (_list.Count > 0)
                {
                    if (this.sel_type.Items.Count > 0)
                    {
                        this.sel_type.Items.Clear();
                    }

                    foreach (AttributeTypeEntity _entity in _list)
                    {
                        this.sel_type.Items.Add(new ListItem(_entity.Name, _entity.GID));
                    }

                }
            }

            // This block also runs on postbacks, so the controls are refilled from the stored
            // record before btn_enter_Click runs. That handler therefore reads Request.Form, so
            // the values the user submitted are used instead of the reloaded ones.
            if (strAttriubteID != null)
            {
                AttributeEntity _attributeEntity = new AttributeEntity();
                AttributeDA _attributeDA = new AttributeDA();
                _attributeEntity = _attributeDA.GetAttributeByID(strAttriubteID);

                if (_attributeEntity != null)
                {
                    // A record with a null GID counts as not found, and the inputs stay as they
                    // are.
                    if (_attributeEntity.GID != null)
                    {
                        txt_name.Value = _attributeEntity.Name;
                        txt_description.Value = _attributeEntity.Description;
                        txt_sort.Value = _attributeEntity.Sort.ToString();
                        sel_type.Value = _attributeEntity.TypeID;
                       txt_defaultval.Value=_attributeEntity.DefaultValue;
                       // The creator name is looked up by CreateUser and HTML-encoded before going
                       // into InnerHtml. If no user with a GID is found, the creator cell is left
                       // unchanged.
                       UserEntity _userEntityTemp = new UserDA().GetUserSignByID(_attributeEntity.CreateUser);
                        if (_userEntityTemp != null)
                        {
                            if (_userEntityTemp.Gid != null)
                            {
                                txt_createuser.InnerHtml = HttpUtility.HtmlEncode(_userEntityTemp.ShowName);
                            }
                        }
                        // Formatted with zero-padded fields and a 24-hour clock.
                        txt_createtime.InnerHtml = _attributeEntity.CreateTime.ToString("yyyy-MM-dd HH:mm:ss");
                    }

                }
            }
            
        }

        /// <summary>
        /// 新增，保存参数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btn_enter_Click(object sender, EventArgs e)
        {
            // Only a value of exactly 1 from the insert or update counts as success. Any other
            // count, including 0, shows the failure alert.
            int result = 0;

            //参数名称
            string tempName = "";
            // Each field is trimmed and checked in form order. The first empty field registers an
            // alert and returns, so nothing is saved and later fields are not checked.
            if (!Request.Form["txt_name"].ToString().Trim().Equals(""))
            {
                tempName = Request.Form["txt_name"].ToString().Trim();
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>alert('参数不能为空');</script>");
                return;
            }

            //参数描述
            string tempDescription = "";
            if (!Request.Form["txt_description"].ToString().Trim().Equals(""))
            {
                tempDescription = Request.Form["txt_description"].ToString().Trim();
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "key2", "<script>alert('参数描述信息不能为空');</script>");
                return;
            }

            //参数排序
            int tempSort = 0;
            if (!Request.Form["txt_sort"].ToString().Trim().Equals(""))
            {
                // Sort must parse as an int. For example, ' 12 ' trims to 12 and passes, while
                // '1.5' or 'abc' fails TryParse and stops the save.
                if (!int.TryParse(Request.Form["txt_sort"].ToString().Trim(), out tempSort))
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "key3", "<script>alert('参数排序值必须为数字');</script>");
                    return;
                }
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "key3", "<script>alert('参数排序值不能为空');</script>");
                return;
            }

            //参数默认值
            string tempDefaultval = "";
            if (!Request.Form["txt_defaultval"].ToString().Trim().Equals(""))
            {
                tempDefaultval = Request.Form["txt_defaultval"].ToString().Trim();
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "key3", "<script>alert('参数默认值不能为空');</script>");
                return;
            }

            //参数类型
            string tempType = "";
            if (!Request.Form["sel_type"].ToString().Trim().Equals(""))
            {
                tempType = Request.Form["sel_type"].ToString().Trim();
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "key3", "<script>alert('参数类型不能为空');</script>");
                return;
            }
            //修改
            if (h_attrid.Value.Trim() != "")
            {
                string tempGID = h_attrid.Value.Trim();

                AttributeEntity _entity = new AttributeEntity();
                AttributeDA _DA = new AttributeDA();
                _entity = _DA.GetAttributeByID(tempGID);
                if (_entity != null)
                {
                    if (_entity.GID != null)
                    {
                        _entity.Name = tempName;
                        _entity.Description = tempDescription;
                        _entity.Sort = tempSort;
                        _entity.State = 1;
                        _entity.TypeID = tempType;
                        _entity.ModifiedUser = strUserID;
                        _entity.DefaultValue = tempDefaultval;

                        result = _DA.UpdateAttribute(_entity);
                        if (result == 1)
                        {
                            sel_type.Value = _entity.TypeID;
                            // On success the opener window reloads its own URL, so its list shows
                            // the saved values.
                            Page.ClientScript.RegisterStartupScript(this.GetType(), "key3", "<script>alert('保存成功');window.opener.location.href=window.opener.location.href;</script>");
                        }
                        else
                        {
                            Page.ClientScript.RegisterStartupScript(this.GetType(), "key4", "<script>alert('保存失败');</script>");
                        }
                    }

                }
            }
            else//新增
            {
                AttributeEntity _entity = new AttributeEntity();
                AttributeDA _DA = new AttributeDA();

                // A new GUID string becomes the key. The same value is written into h_attrid after
                // a successful insert.
                _entity.GID = Guid.NewGuid().ToString();
                _entity.Name = tempName;
                _entity.Description = tempDescription;
                _entity.Sort = tempSort;
                _entity.State = 1;
                _entity.CreateUser = strUserID;
                _entity.TypeID = sel_type.Value.Trim();
                _entity.DefaultValue = tempDefaultval;

                result = _DA.InsertAttribute(_entity);
                if (result == 1)
                {
                    h_attrid.Value = _entity.GID;
                    txt_createuser.InnerHtml = HttpUtility.HtmlEncode(strShowName);

                    // The record is read back to show CreateTime, because the entity built above
                    // never sets it before the insert.
                    _entity = _DA.GetAttributeByID(h_attrid.Value.Trim());
                    if (_entity != null)
                    {
                        if (_entity.GID != null)
                        {
                            txt_createtime.InnerHtml = _entity.CreateTime.ToString("yyyy-MM-dd HH:mm:ss");
                        }
                    }

                    Page.ClientScript.RegisterStartupScript(this.GetType(), "key5", "<script>alert('保存成功');window.opener.location.href=window.opener.location.href;</script>");
                }
                else
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "key6", "<script>alert('保存失败');</script>");
                }
            }
        }

    }
}
