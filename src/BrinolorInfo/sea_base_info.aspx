<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="sea_base_info.aspx.cs" Inherits="CalbeRo.BrinolorInfo.BrinolorInTradeList" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="cc1" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>sea_base_info</title>
</head>
<body>
    <form id="form1" runat="server">
        <label for="txt_allsearch">allsearch</label> <asp:TextBox ID="txt_allsearch" runat="server" />
        <label for="txt_endTime">endTime</label> <input type="text" id="txt_endTime" runat="server" />
        <label for="txt_enaTime">enaTime</label> <input type="text" id="txt_enaTime" runat="server" />
        <label for="txt_accdate">accdate</label> <asp:TextBox ID="txt_accdate" runat="server" />
        <asp:ImageButton ID="img_search" runat="server" OnClick="img_search_Click" AlternateText="search" />
        <asp:ImageButton ID="img_DeleteInfo" runat="server" OnClick="img_DeleteInfo_Click" AlternateText="DeleteInfo" />
        <asp:ImageButton ID="img_btnexcel" runat="server" OnClick="img_btnexcel_Click" AlternateText="btnexcel" />
        <a href="Opsean.aspx?handle=add" target="_blank">Add</a>
        <asp:Repeater ID="repeaterMess" runat="server">
            <HeaderTemplate><table id="grid" border="1"><tr><th></th><th>BSNO</th><th>CUSTOMERNAME</th><th>CUSTNO</th><th>MBLNO</th><th>VESSEL</th><th>VOYNO</th><th>ETD</th><th>PORTLOAD</th><th>PORTDISCHARGE</th><th>ACCDATE</th><th>FEESTATUS</th><th>OP</th><th>SALE</th><th>INPUTBY</th></tr></HeaderTemplate>
            <ItemTemplate><tr><td><input type="checkbox" name="chk_bsno" value="<%# Eval("BSNO") %>" onclick="pick()" /></td><td><a href="Opsean.aspx?handle=edit&amp;id=<%# Eval("BSNO") %>" target="_blank"><%# Eval("BSNO") %></a></td><td><%# Eval("CUSTOMERNAME") %></td><td><%# Eval("CUSTNO") %></td><td><%# Eval("MBLNO") %></td><td><%# Eval("VESSEL") %></td><td><%# Eval("VOYNO") %></td><td><%# ShowDateTime(Eval("ETD")) %></td><td><%# Eval("PORTLOAD") %></td><td><%# Eval("PORTDISCHARGE") %></td><td><%# Eval("ACCDATE") %></td><td><%# changeShow(Eval("FEESTATUS")) %></td><td><%# Eval("OP") %></td><td><%# Eval("SALE") %></td><td><%# Eval("INPUTBY") %></td></tr></ItemTemplate>
            <FooterTemplate></table></FooterTemplate>
        </asp:Repeater>
        <input type="hidden" id="hid_saveallinfo" runat="server" />
        <input type="hidden" id="hid_singlevalue" runat="server" />
        <cc1:AspNetPager ID="AspNetPager1" runat="server" OnPageChanged="AspNetPager1_PageChanged" />
    </form>
    <script type="text/javascript">
        // The ticked bills' numbers, comma-separated, for the delete button.
        function pick() {
            var boxes = document.getElementsByName("chk_bsno"), ids = [];
            for (var i = 0; i < boxes.length; i++) if (boxes[i].checked) ids.push(boxes[i].value);
            document.getElementById("hid_saveallinfo").value = ids.join(",");
        }
    </script>
</body>
</html>
