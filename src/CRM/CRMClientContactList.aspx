<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CRMClientContactList.aspx.cs" Inherits="CalbeRo.CRM.CRMClientContactList" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CRMClientContactList</title>
</head>
<body>
    <form id="form1" runat="server">
        <img id="imgAdd" runat="server" alt="Add" />
        <img id="imgEdit" runat="server" alt="Edit" />
        <img id="imgDel" runat="server" alt="Del" />
        <img id="imgFresh" runat="server" alt="Fresh" />
        <div id="mygrid_container_log" runat="server"></div>
        <input type="hidden" id="hid_setting" runat="server" />
        <input type="hidden" id="hid_header" runat="server" />
        <input type="hidden" id="hid_id" runat="server" />
        <asp:Button ID="btDel" runat="server" OnClick="btDel_Click" Text="Del" />
        <div id="dvSaveState" runat="server"></div>
        <input type="hidden" id="hd_LINKID" runat="server" />
        <input type="hidden" id="hdRangeV" runat="server" />
        <input type="hidden" id="hdRangeO" runat="server" />
        <input type="hidden" id="hdEnabled" runat="server" />
    </form>
</body>
</html>
