<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CwVouchersAddingInvoice.aspx.cs" Inherits="CalbeRo.CW.CwVouchersAddingInvoice" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CwVouchersAddingInvoice</title>
    <script type="text/javascript">
        // The preparer combo (ddlPREPARED) offers the user the page names in hd_comboPREPARED, which the code-behind reads.
        function initcomboPREPARED() {
            var combo = document.getElementById("ddlPREPARED"), name = document.getElementById("hd_comboPREPARED").value;
            if (name !== "") combo.options.add(new Option(name, name));
            combo.onchange = function () { document.getElementById("hd_comboPREPARED").value = combo.value; };
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:Label ID="Label2" runat="server" />
        <label for="ddlPREPARED">PREPARED</label> <select id="ddlPREPARED" runat="server"></select>
        <asp:Label ID="Label1" runat="server" />
        <label for="tbVOUDATE">VOUDATE</label> <asp:TextBox ID="tbVOUDATE" runat="server" />
        <asp:Label ID="Label3" runat="server" />
        <label for="tbRATE">RATE</label> <asp:TextBox ID="tbRATE" runat="server" />
        <asp:CheckBox ID="cbISRATE" runat="server" Text="ISRATE (the rates entered with the fees)" />
        <asp:Button ID="btnEnter" runat="server" OnClick="btnEnter_Click" Text="Make the voucher" />
        <input type="hidden" id="hdUserID" runat="server" />
        <input type="hidden" id="hd_comboPREPARED" runat="server" />
    </form>
</body>
</html>
