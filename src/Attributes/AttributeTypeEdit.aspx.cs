/*
 * Creates a new attribute type record or edits an existing one. On every request Page_Load takes
 * the user id from session and an optional record id from the query string. It copies that id into
 * the hidden h_typeid field and fills the inputs and the creator and creation-time labels from the
 * stored record. When the save button posts back, btn_enter_Click checks the posted name,
 * description and sort value. It then updates the record named by h_typeid, or inserts a new one
 * under a fresh GUID when that field is blank, and reports the outcome through a startup alert
 * script.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using CalbeRo.Models;
using CalbeRo.EntityDA;
using CalbeRo.Authority;

namespace CalbeRo.Attributes
{
    public class TypeEdit : System.Web.UI.Page
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected HtmlGenericControl dvName;
        protected HtmlInputText txt_name;
        protected HtmlGenericControl dvDescription;
        protected HtmlInputText txt_description;
        protected HtmlGenericControl dvUrl;
        protected HtmlInputText txt_sort;
        protected HtmlGenericControl dvCreateUser;
        protected HtmlGenericControl txt_createuser;
        protected HtmlGenericControl dvCreateTime;
        protected HtmlGenericControl txt_createtime;
        protected Button btn_enter;
        /// <summary>
        /// Holds the record id across postbacks; a non-blank value here makes the save button
        /// update the existing record instead of inserting.
        /// </summary>
        protected HtmlInputHidden h_handle;
        /// <summary>
        /// Filled from the id query value in Page_Load and read back on the postback to choose
        /// between the update and insert paths.
        /// </summary>
        protected HtmlInputHidden h_typeid;

        private string strHandle;
        /// <summary>
        /// Record id from the query string; while it stays null Page_Load leaves every input blank,
        /// as for a new record.
        /// </summary>
        private string strAttributeTypeID;
        /// <summary>
        /// Session user id, written to CreateUser on insert and ModifiedUser on update; it stays
        /// null when the session has no USERID.
        /// </summary>
        private string strUserID;

        /// <summary>
        /// Runs on the first request and on every postback, always before btn_enter_Click, so
        /// anything set here is already in place when the click handler runs.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {

            #region 解析操作类型
            if (Session["USERID"] != null)
            {
                this.strUserID = Session["USERID"].ToString();
            }
            if (Request.QueryString["handle"] != null)
            {
                this.strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();
            }
            if (Request.QueryString["id"] != null)
            {
                this.strAttributeTypeID = Request.QueryString["id"].ToString();
                // Copying the id into the hidden field lets the postback carry it to
                // btn_enter_Click even though that handler never reads the query string.
                this.h_typeid.Value = this.strAttributeTypeID;
            }
            #endregion

            #region 回填数据
            // The refill is not limited to the first request, so on a postback the input controls
            // end up holding the stored values rather than what the user typed.
            if (this.strAttributeTypeID != null)
            {
                //创建Model
                AttributeTypeEntity attributeTypeEntity = new AttributeTypeEntity();
                AttributeTypeDA attributeTypeDA = new AttributeTypeDA();
                //获得操作Model
                attributeTypeEntity = attributeTypeDA.GetAttributeTypeByID(strAttributeTypeID);
                if (attributeTypeEntity != null)
                {
                    // A non-null GID is taken as proof that the lookup found a record; otherwise
                    // the form keeps its blank inputs.
                    if (attributeTypeEntity.GID != null)
                    {
                        this.txt_name.Value = attributeTypeEntity.Name;
                        this.txt_description.Value = attributeTypeEntity.Description;
                        this.txt_sort.Value = attributeTypeEntity.Sort.ToString();
                        UserDA userDA = new UserDA();
                        // The creator is looked up by the stored CreateUser id; when no user or no
                        // Gid comes back, the creator label keeps its markup content.
                        UserEntity createUser = userDA.GetUserSignByID(attributeTypeEntity.CreateUser);
                        if (createUser != null)
                        {
                            if (createUser.Gid != null)
                            {
                                // InnerHtml is inserted as markup, so the display name is encoded
                                // to show characters such as < literally.
                                this.txt_createuser.InnerHtml = HttpUtility.HtmlEncode(createUser.ShowName);
                            }
                        }
                        // Fixed 24-hour year-month-day pattern, so the label does not depend on
                        // the server culture.
                        this.txt_createtime.InnerHtml = attributeTypeEntity.CreateTime.ToString("yyyy-MM-dd HH:mm:ss");

                    }
                }

            }
            #endregion
        }


        /// <summary>
        /// Reads, checks and saves the posted values; each failed check registers one alert and
        /// returns before any data access.
        /// </summary>
        protected void btn_enter_Click(object sender, EventArgs e)
        {
            int insertRows = 0;

            #region 赋值
            string strName = "";
            // Values are read from Request.Form and not from the controls, because Page_Load has
            // already overwritten the controls with the stored record when an id is present. A
            // name of only spaces trims to empty and is rejected.
            if (!Request.Form["txt_name"].ToString().Trim().Equals(""))
            {
                strName = Request.Form["txt_name"].ToString().Trim();
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key1",
                        "<script>alert('参数类型不能为空');</script>");
                return;
            }

            string strDescription = "";
            if (!Request.Form["txt_description"].ToString().Trim().Equals(""))
            {
                strDescription = Request.Form["txt_description"].ToString().Trim();
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key2",
                    "<script>alert('参数类型描述信息不能为空');</script>");
                return;
            }

            int intSort = 0;
            if (!Request.Form["txt_sort"].ToString().Trim().Equals(""))
            {
                // TryParse accepts whole numbers only: "12" gives 12, while "1.5" or "abc" stops
                // the save with an alert.
                if (!int.TryParse(Request.Form["txt_sort"].ToString().Trim(), out intSort))
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key7",
                        "<script>alert('参数类型排序值必须为数字');</script>");
                    return;
                }
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key2",
                    "<script>alert('参数类型排序值不能为空');</script>");
            }

            #endregion

            #region 修改
            // A non-blank hidden id selects the update path; a blank one falls through to the
            // insert branch below.
            if (this.h_typeid.Value.Trim() != "")
            {
                //修改参数类型信息
                string _strTypeID = this.h_typeid.Value.Trim();
                //创建Model
                AttributeTypeEntity attributeTypeEntity = new AttributeTypeEntity();
                AttributeTypeDA attributeTypeDA = new AttributeTypeDA();
                //获得操作Model
                attributeTypeEntity = attributeTypeDA.GetAttributeTypeByID(_strTypeID);
                if (attributeTypeEntity != null)
                {
                    // When the lookup finds no record, nothing is saved and no alert is
                    // registered.
                    if (attributeTypeEntity.GID != null)
                    {
                        attributeTypeEntity.Name = strName;
                        attributeTypeEntity.Description = strDescription;
                        attributeTypeEntity.Sort = intSort;
                        attributeTypeEntity.ModifiedUser = this.strUserID;
                        // Success is reported only when exactly one row is affected; zero, or any
                        // other count, shows the failure alert.
                        insertRows = attributeTypeDA.UpdateAttributeType(attributeTypeEntity);
                        if (insertRows == 1)
                        {
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key3",
                                "<script>alert('保存成功');</script>");
                        }
                        else
                        {
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key4",
                                "<script>alert('保存失败');</script>");
                        }
                    }
                }

            }
            #endregion
            #region 保存

            else
            {
                //创建Model
                AttributeTypeEntity attributeTypeEntity = new AttributeTypeEntity();
                AttributeTypeDA attributeTypeDA = new AttributeTypeDA();
                //赋值
                attributeTypeEntity.GID = System.Guid.NewGuid().ToString();
                attributeTypeEntity.Name = strName;
                attributeTypeEntity.Description = strDescription;
                attributeTypeEntity.Sort = intSort;
                // Creator comes from the session user id read in Page_Load, not from anything the
                // form posts.
                attributeTypeEntity.CreateUser = this.strUserID;
                //保存
                insertRows = attributeTypeDA.InsertAttributeType(attributeTypeEntity);

                if (insertRows == 1)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key5",
                                "<script>alert('保存成功');</script>");
                }
                else
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key6",
                        "<script>alert('保存失败');</script>");
                }
            }
            #endregion
        }
    }
}
