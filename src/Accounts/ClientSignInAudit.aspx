<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ClientSignInAudit.aspx.cs" Inherits="CalbeRo.Accounts.ClientSignInAudit" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>ClientSignInAudit</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <label for="ddlISAUDIT">ISAUDIT</label> <asp:DropDownList ID="ddlISAUDIT" runat="server"><asp:ListItem Value="0" Text="未审核" /><asp:ListItem Value="1" Text="已审核" /><asp:ListItem Value="2" Text="全部" /></asp:DropDownList>
        <input type="button" id="imgApply" runat="server" value="Apply" onclick="search()" />
        <input type="button" value="Audit" onclick="audit()" />
        <div id="mygrid_container_log" runat="server"></div>
        <table id="grid" border="1"><thead><tr><th>LOGINNAME</th><th>DESCRIPTION</th><th>EMAIL</th><th>TEL</th><th>ADDR</th><th>QQ</th><th>MSN</th><th>SALE</th><th>CREATETIME</th></tr></thead><tbody></tbody></table>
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
    <script type="text/javascript">
        function search() {
            Grid.load("grid", "ClientSignInAuditGridSource.aspx?handle=list&cur_page=1&show_page=30&ISAUDIT=" + document.getElementById("ddlISAUDIT").value, "hid_id");
        }
        function audit() {
            window.open("ClientSignInAuditing.aspx?uid=" + document.getElementById("hid_id").value.split(",")[0]);
        }
        search();
    </script>
</body>
</html>
