<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CRMClientList.aspx.cs" Inherits="CalbeRo.CRM.CRMClientList" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CRMClientList</title>
</head>
<body>
    <form id="form1" runat="server">
        <label for="ddlISJHCU">ISJHCU</label> <asp:DropDownList ID="ddlISJHCU" runat="server" />
        <label for="tbname">name</label> <asp:TextBox ID="tbname" runat="server" />
        <img id="imgAdd" runat="server" alt="Add" />
        <img id="imgEdit" runat="server" alt="Edit" />
        <img id="imgDel" runat="server" alt="Del" />
        <img id="imgFresh" runat="server" alt="Fresh" />
        <input type="button" id="btISJHCU" runat="server" value="ISJHCU" />
        <div id="mygrid_log" runat="server"></div>
        <input type="hidden" id="hid_setting" runat="server" />
        <input type="hidden" id="hid_header" runat="server" />
        <input type="hidden" id="hid_associatedno" runat="server" />
        <div id="dvSaveState" runat="server"></div>
        <input type="hidden" id="hdRangeV" runat="server" />
        <input type="hidden" id="hdRangeO" runat="server" />
        <input type="hidden" id="hdRange" runat="server" />
        <input type="hidden" id="hd_exceltitle" runat="server" />
    </form>
</body>
</html>
