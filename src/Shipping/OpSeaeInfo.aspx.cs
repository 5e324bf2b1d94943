/*
 * Declares the server controls of a large entry page, mostly text inputs and select lists plus a
 * generic container and a set of hidden inputs, which ASP.NET binds to these protected fields by
 * control ID. Page_Load does nothing, so on each request the controls carry only their markup
 * values and any posted values. No data is loaded or saved by this class.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using CalbeRo.EntityDA;
using CalbeRo.Models;


namespace CalbeRo.Shipping
{
    public partial class OpSeaeInfo : System.Web.UI.Page
    {
        protected HtmlForm form1;
        protected HtmlInputText Text1;
        protected HtmlInputText txt_account;
        protected HtmlSelect sel_bltype;
        protected HtmlSelect sel_customer;
        protected HtmlSelect sel_codesource;
        protected HtmlSelect Select1;
        protected HtmlSelect sel_dept;
        protected HtmlSelect sel_operator;
        protected HtmlSelect sel_sale;
        protected HtmlSelect sel_doc;
        protected HtmlSelect sel_custservice;
        protected HtmlSelect sel_stlname;
        protected HtmlInputText txt_stldate;
        protected HtmlInputText txt_orderno;
        protected HtmlInputText txt_bsno;
        protected HtmlInputText txt_mblno;
        protected HtmlInputText txt_hblno;
        protected HtmlSelect sel_custoperator;
        protected HtmlInputText txt_custopcall;
        protected HtmlInputText txt_custopfax;
        protected HtmlInputText txt_custopemail;
        protected HtmlSelect sel_custfinancial;
        protected HtmlInputText txt_custfinacall;
        protected HtmlInputText txt_custfinafax;
        protected HtmlInputText txt_custfinaemail;
        /// <summary>
        /// Unlike sel_customer through sel_custfinancial, these three select lists have no h_ field
        /// with a matching name.
        /// </summary>
        protected HtmlSelect sel_shipper;
        protected HtmlSelect sel_consignee;
        protected HtmlSelect sel_notifyparty;
        protected HtmlGenericControl mygrid_container_recv;
        protected HtmlSelect sel_yard;
        protected HtmlSelect sel_carrier;
        protected HtmlSelect sel_forwarder;
        protected HtmlSelect sel_customes;
        protected HtmlSelect sel_packingtype;
        protected HtmlSelect sel_warehouse;
        protected HtmlSelect sel_lane;
        protected HtmlSelect sel_trucker;
        protected HtmlSelect Select6;
        protected HtmlInputText Text2;
        protected HtmlInputText Text3;
        protected HtmlInputText Text4;
        protected HtmlSelect Select7;
        protected HtmlInputText Text5;
        protected HtmlInputText Text6;
        protected HtmlInputText Text7;
        protected HtmlSelect Select8;
        protected HtmlSelect Select10;
        protected HtmlInputText Text8;
        protected HtmlSelect Select9;
        protected HtmlInputText Text9;
        protected HtmlInputText Text10;
        protected HtmlSelect Select11;
        protected HtmlInputText Text11;
        protected HtmlInputText Text12;
        protected HtmlInputText Text13;
        protected HtmlSelect Select12;
        protected HtmlInputText Text14;
        protected HtmlInputText Text15;
        /// <summary>
        /// Hidden inputs whose names match the select lists above. This class neither reads nor
        /// writes them, so any value they carry comes from the markup or the posted form.
        /// </summary>
        protected HtmlInputHidden h_opseaeid;
        protected HtmlInputHidden h_customer;
        protected HtmlInputHidden h_codesource;
        protected HtmlInputHidden h_deptinfo;
        protected HtmlInputHidden h_operator;
        protected HtmlInputHidden h_sale;
        protected HtmlInputHidden h_doc;
        protected HtmlInputHidden h_custservice;
        protected HtmlInputHidden h_custoperator;
        protected HtmlInputHidden h_custfinancial;
        /// <summary>
        /// Empty handler: it neither reads the query string nor touches any control, so IsPostBack
        /// makes no difference to what this page does on the server.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {           
           
        }
    }
}
