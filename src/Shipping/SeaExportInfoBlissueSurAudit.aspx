<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SeaExportInfoBlissueSurAudit.aspx.cs" Inherits="CalbeRo.Shipping.SeaExportInfoBlissueSurAudit" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>SeaExportInfoBlissueSurAudit</title>
</head>
<body>
    <form id="form1" runat="server">
        <label for="ddlBLSTATUS">BLSTATUS</label> <asp:DropDownList ID="ddlBLSTATUS" runat="server" />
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
        <input type="hidden" id="hdPut" runat="server" />
        <input type="hidden" id="hdSur" runat="server" />
        <asp:Button ID="btSQDF" runat="server" OnClick="btSQDF_Click" Text="SQDF" />
    </form>
</body>
</html>
