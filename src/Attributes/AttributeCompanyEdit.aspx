<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="AttributeCompanyEdit.aspx.cs" Inherits="CalbeRo.Attributes.AttributeCompanyEdit" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>AttributeCompanyEdit</title>
</head>
<body>
    <form id="form1" runat="server">
        <div id="dvCompany" runat="server"></div>
        <label for="txt_company">company</label> <input type="text" id="txt_company" runat="server" />
        <div id="dvName" runat="server"></div>
        <label for="sel_attribute">attribute</label> <select id="sel_attribute" runat="server"></select>
        <div id="dvDescription" runat="server"></div>
        <label for="txt_description">description</label> <input type="text" id="txt_description" runat="server" />
        <div id="dvType" runat="server"></div>
        <label for="sel_type">type</label> <select id="sel_type" runat="server"></select>
        <div id="dvAttrVal" runat="server"></div>
        <div id="txt_attrval" runat="server"></div>
        <div id="dvCreateUser" runat="server"></div>
        <div id="txt_createuser" runat="server"></div>
        <div id="dvCreateTime" runat="server"></div>
        <div id="txt_createtime" runat="server"></div>
        <asp:Button ID="btn_enter" runat="server" OnClick="btn_enter_Click" Text="enter" />
        <input type="hidden" id="h_handle" runat="server" />
        <input type="hidden" id="h_attrid" runat="server" />
        <input type="hidden" id="h_attrname" runat="server" />
        <input type="hidden" id="h_typeid" runat="server" />
        <input type="hidden" id="h_compattrid" runat="server" />
        <input type="hidden" id="h_compid" runat="server" />
        <input type="hidden" id="h_type" runat="server" />
        <input type="hidden" id="h_attrval" runat="server" />
    </form>
</body>
</html>
