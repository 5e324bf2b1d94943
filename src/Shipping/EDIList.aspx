<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="EDIList.aspx.cs" Inherits="CalbeRo.Shipping.EDIList" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>EDIList</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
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
        <table id="grid" border="1"><thead><tr><th>ISOK</th><th>MBLNO</th><th>VESSEL</th><th>VOYNO</th><th>PORTLOAD</th><th>PORTDISCHARGE</th><th>PKGS</th><th>CARRIER</th><th>KGS</th><th>CBM</th></tr></thead><tbody></tbody></table>
    <script type="text/javascript">
        // the bills of the EDI file just imported (hdDOCGID: its document id), each done or with its error (the code-behind calls ShowDetailFresh)
        function ShowDetailFresh() {
            Grid.load("grid", "EDIListGridSource.aspx?handle=list&cur_page=1&show_page=100&DOCGID=" + encodeURIComponent(document.getElementById("hdDOCGID").value), "hid_id");
        }
    </script>
    </form>
</body>
</html>
