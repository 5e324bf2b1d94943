<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ClientSignInAudit.aspx.cs" Inherits="CalbeRo.Accounts.ClientSignInAudit" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>ClientSignInAudit</title>
</head>
<body>
    <form id="form1" runat="server">
        <label for="ddlISAUDIT">ISAUDIT</label> <asp:DropDownList ID="ddlISAUDIT" runat="server" />
        <input type="button" id="imgApply" runat="server" value="Apply" />
        <div id="mygrid_container_log" runat="server"></div>
        <input type="hidden" id="hid_setting" runat="server" />
        <input type="hidden" id="hid_header" runat="server" />
        <input type="hidden" id="hid_id" runat="server" />
        <input type="hidden" id="hid_BSNO" runat="server" />
        <div id="dvSaveState" runat="server"></div>
        <input type="hidden" id="hdRangeV" runat="server" />
        <input type="hidden" id="hdRangeO" runat="server" />
        <input type="hidden" id="hdFEESTATUS" runat="server" />
        <input type="hidden" id="hdDisabled" runat="server" />
        <input type="hidden" id="hdqx" runat="server" />
        <asp:Button ID="btSQDF" runat="server" OnClick="btSQDF_Click" Text="SQDF" />
    </form>
</body>
</html>
