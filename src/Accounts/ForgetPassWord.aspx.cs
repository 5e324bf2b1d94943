/*
 * Emails a client its login details once the user enters the company's full name. Button1_Click
 * finds the active client row by that name and checks that it has a login name. It then looks the
 * row up again by GID and calls getXML with the row's corpid, which loads the mail settings into
 * the hidden fields and mailPassWord. getXML must run before SendMail is constructed, because the
 * sender, title, server and mail password all come from it. Each failed check instead writes an
 * alert script that goes back one page.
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
using System.Xml;

namespace CalbeRo.Accounts
{
    public partial class ForgetPassWord : System.Web.UI.Page
    {
        /// <summary>
        /// Mail account password, set by getXML from the matching company's PASSWORD element. It
        /// stays empty when the file or the company entry is not found.
        /// </summary>
        private String mailPassWord = "";
        protected void Page_Load(object sender, EventArgs e)
        {

        }
        protected void Button1_Click(object sender, EventArgs e)
        {
            if (tbDESCRIPTION.Text.Trim() == "")
            {
                Response.Write("<script>alert('请输入公司全称！');history.back();</script>");
            }
            else
            {
                T_ALL_DA allda = new T_ALL_DA();
                UserDA da = new UserDA();
                // Doubling single quotes keeps the typed name inside the SQL string literal. Only
                // rows with ISSTOP=0 are searched, and the first returned row is used from here
                // on.
                DataSet ds = allda.GetAllSQL("select * from [info_client] where 1=1 and DESCRIPTION='" + tbDESCRIPTION.Text.Trim().Replace("'", "''") + "' and ISSTOP=0");
                if (ds != null)
                {
                    // A row with a blank LOGINNAME has nothing to send, so the user is told to
                    // contact an administrator.
                    if (ds.Tables[0].Rows[0]["LOGINNAME"].ToString().Trim().Equals(""))
                    {
                        Response.Write("<script>alert('此用户无登陆系统的账号，请联系管理员！');history.back();</script>");
                    }
                    else
                    {
                        // Second lookup, through UserDA, by the first row's GID. A null result is
                        // reported as the client having no right to log in.
                        DataSet ds1 = da.GetExcuteSql("select * from info_client where GID='" + ds.Tables[0].Rows[0]["GID"].ToString().Trim().Replace("'", "''") + "' and ISSTOP=0");
                        if (ds1 == null)
                        {
                            Response.Write("<script>alert('此用户无登陆系统的权限，请联系管理员！');history.back();</script>");
                        }
                        else
                        {
                            try
                            {
                                // Fills hdSender, hdTitle, hdMailServe, lbREMARK and mailPassWord
                                // from the company entry whose companyid equals this corpid.
                                getXML(ds.Tables[0].Rows[0]["corpid"].ToString().Trim());
                                String strTo = ds.Tables[0].Rows[0]["EMAIL"].ToString().Trim();
                                // The body joins the row's LOGINNAME and LOGINPASSWORD values with
                                // fixed labels, and it is addressed to the row's EMAIL value.
                                String strCont = "客户登陆名称：" + ds.Tables[0].Rows[0]["LOGINNAME"].ToString().Trim() + "，密码：" + ds.Tables[0].Rows[0]["LOGINPASSWORD"].ToString().Trim();
                                SendMail email = new SendMail(strTo, hdSender.Value.Trim(), strCont, hdTitle.Value.Trim(), mailPassWord.Trim(), hdMailServe.Value.Trim());
                                email.Send();
                            }
                            catch (Exception)
                            {

                            }
                        }
                    }

                }
                else
                {
                    // Reached when GetAllSQL returns null, which the page reports as the account
                    // not existing.
                    Response.Write("<script>alert('账号不存在，请重新注册！');history.back();</script>");
                }
            }
        }


        /// <summary>
        /// 读取XML文件--获取邮件发送的基本信息
        /// </summary>
        protected void getXML(String strCompanyID)
        {
            // The settings are read from SendMail.xml in the folder that Server.MapPath resolves
            // for "xml". When that file does not exist, nothing here is changed.
            String path = "xml";

            String path1 = Server.MapPath(path);
            String path2 = "SendMail.xml";

            //声明XML的DOM文档对象，使用此方法必须导入命名空间“System.Xml;”
            if (System.IO.File.Exists(path1 + "//" + path2))
            {
                XmlDocument doc = new XmlDocument();
                // With no resolver, loading does not fetch external DTDs or entities that the file
                // refers to.
                doc.XmlResolver = null;
                //加载XML文件
                doc.Load(path1 + "//" + path2);

                //创建堆节点
                XmlNode Root = doc.SelectSingleNode("Data");
                foreach (XmlNode xn in Root)//根据节点元素向下循环
                {
                    XmlElement xe = (XmlElement)xn;//转化为元素名称   

                    // Both sides are trimmed before comparing. The first matching entry wins
                    // because of the break after its children are read.
                    if (xe.GetAttribute("companyid").ToString().Trim() == strCompanyID.Trim())
                    {

                        //把该子节点下的全部信息赋值给XmlNodeList节点列表
                        XmlNodeList list = xe.ChildNodes;

                        //遍历每一个子节点
                        foreach (XmlNode item in list)
                        {
                            //转换一下节点类型，转为XmlElement，里面好有很多成员 
                            XmlElement childElement = (XmlElement)item;

                            // Element names match exactly and case-sensitively. Unknown children
                            // are ignored, and a repeated element overwrites the earlier value.
                            if (childElement.Name == "MAILSERVE")
                            {
                                hdMailServe.Value = childElement.InnerText.Trim();
                            }
                            else if (childElement.Name == "SENDER")
                            {
                                hdSender.Value = childElement.InnerText.Trim();
                            }
                            else if (childElement.Name == "PASSWORD")
                            {
                                mailPassWord = childElement.InnerText.Trim();
                            }
                            else if (childElement.Name == "TITLE")
                            {
                                hdTitle.Value = childElement.InnerText.Trim();
                            }
                            else if (childElement.Name == "REMARK")
                            {
                                lbREMARK.Text = childElement.InnerText.Trim();
                            }
                        }

                        break;
                    }
                }
            }
        }


    }
}
