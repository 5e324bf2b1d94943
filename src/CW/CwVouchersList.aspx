<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CwVouchersList.aspx.cs" Inherits="CalbeRo.CW.CwVouchersList" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>CwVouchersList</title></head>
<body>
    <form id="form1" runat="server">
        <input type="hidden" id="hdUserID" runat="server" />
        <input type="hidden" id="hdGid" runat="server" />
        <input type="hidden" id="hid_setting" runat="server" />
        <input type="hidden" id="hid_header" runat="server" />
        <input type="hidden" id="hid_setting2" runat="server" />
        <input type="hidden" id="hid_header2" runat="server" />
        <div id="dvSaveState" runat="server"></div>
    </form>
</body>
</html>
