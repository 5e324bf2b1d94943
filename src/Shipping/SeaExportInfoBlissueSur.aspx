<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SeaExportInfoBlissueSur.aspx.cs" Inherits="CalbeRo.Shipping.SeaExportInfoBlissueSur" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>SeaExportInfoBlissueSur</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <input type="button" id="imgPut" runat="server" value="Put" onclick="window.open('SeaExportInfoBlissueSurPutSingle.aspx?handle=add&bsno=' + encodeURIComponent(document.getElementById('hid_BSNO').value))" />
        <input type="button" id="imgApply" runat="server" value="Apply" onclick="document.getElementById('btSQDF').click()" />
        <input type="button" id="imgAdd" runat="server" value="Add" />
        <div id="divadd" runat="server"></div>
        <div id="divsave" runat="server"></div>
        <div id="divdel" runat="server"></div>
        <div id="mygrid_container_recv" runat="server"></div>
        <input type="hidden" id="dvOrderNumVal" runat="server" />
        <input type="hidden" id="payContainer" runat="server" />
        <input type="hidden" id="recvContainer" runat="server" />
        <input type="hidden" id="gainContainer" runat="server" />
        <input type="hidden" id="hdRangeV" runat="server" />
        <input type="hidden" id="hdRangeO" runat="server" />
        <input type="hidden" id="hdFEESTATUS" runat="server" />
        <input type="hidden" id="hdDisabled" runat="server" />
        <input type="hidden" id="hid_BSNO" runat="server" />
        <input type="hidden" id="hdqx" runat="server" />
        <input type="hidden" id="hdEnabled" runat="server" />
        <asp:Button ID="btSQDF" runat="server" OnClick="btSQDF_Click" Text="SQDF" />
        <table id="grid" border="1"><thead><tr><th>BLSTATUS</th><th>BLNO</th><th>OPNAME</th><th>ISADD</th><th>DElFLAG</th><th>OPTIME</th></tr></thead><tbody></tbody></table>
    </form>
    <script type="text/javascript">
        // the bill's issue records; Apply asks for its surrender (btSQDF), Put opens the release of the chosen record
        Grid.load("grid", "SeaExportInfoBlissueSurGridSource.aspx?read=view&BSNO=" + encodeURIComponent(document.getElementById("hid_BSNO").value));
    </script>
</body>
</html>
