<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="EDIList.aspx.cs" Inherits="CalbeRo.Shipping.EDIList" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>EDIList</title>
</head>
<body>
    <form id="form1" runat="server" enctype="multipart/form-data">
        <label for="FileUpload1">FileUpload1</label> <asp:FileUpload ID="FileUpload1" runat="server" />
        <asp:Button ID="btEDI" runat="server" OnClick="btEDI_Click" Text="EDI" />
        <div id="mygrid_container_EDI" runat="server"></div>
        <input type="hidden" id="hid_setting" runat="server" />
        <input type="hidden" id="hid_header" runat="server" />
        <input type="hidden" id="hid_id" runat="server" />
        <div id="dvSaveState" runat="server"></div>
        <input type="hidden" id="hdDOCGID" runat="server" />
    </form>
</body>
</html>
