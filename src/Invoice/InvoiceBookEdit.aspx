<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="InvoiceBookEdit.aspx.cs" Inherits="CalbeRo.Invoice.InvoiceBookEdit" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>InvoiceBookEdit</title>
</head>
<body>
    <form id="form1" runat="server">
        <div id="dvName" runat="server"></div>
        <label for="txt_name">name</label> <input type="text" id="txt_name" runat="server" />
        <div id="dvDescription" runat="server"></div>
        <label for="txt_description">description</label> <input type="text" id="txt_description" runat="server" />
        <div id="dvType" runat="server"></div>
        <label for="sel_type">type</label> <select id="sel_type" runat="server"></select>
        <div id="dvImgUrl" runat="server"></div>
        <label for="txt_code">code</label> <input type="text" id="txt_code" runat="server" />
        <div id="dvParent" runat="server"></div>
        <label for="txt_startnum">startnum</label> <input type="text" id="txt_startnum" runat="server" />
        <div id="dvSort" runat="server"></div>
        <label for="txt_endnum">endnum</label> <input type="text" id="txt_endnum" runat="server" />
        <div id="dvState" runat="server"></div>
        <label for="sel_company">company</label> <select id="sel_company" runat="server"></select>
        <div id="dvTotal" runat="server"></div>
        <label for="txt_total">total</label> <input type="text" id="txt_total" runat="server" />
        <div id="dvLock" runat="server"></div>
        <label for="ck_lock">lock</label> <input type="checkbox" id="ck_lock" runat="server" />
        <div id="dvDelete" runat="server"></div>
        <label for="ck_delete">delete</label> <input type="checkbox" id="ck_delete" runat="server" />
        <div id="dvCreateUser" runat="server"></div>
        <div id="txt_createuser" runat="server"></div>
        <div id="dvCreateTime" runat="server"></div>
        <div id="txt_createtime" runat="server"></div>
        <input type="button" id="btn_create" runat="server" value="create" />
        <input type="button" id="btn_update" runat="server" value="update" />
        <input type="button" id="btn_cancel" runat="server" value="cancel" />
        <div id="mygrid_container_invoiceitem" runat="server"></div>
        <input type="hidden" id="h_userid" runat="server" />
        <input type="hidden" id="h_bookid" runat="server" />
    </form>
</body>
</html>
