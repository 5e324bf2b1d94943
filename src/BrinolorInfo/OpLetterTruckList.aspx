<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="OpLetterTruckList.aspx.cs" Inherits="CalbeRo.BrinolorInfo.OpLetterTruckList" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="cc1" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>OpLetterTruckList</title>
</head>
<body>
    <form id="form1" runat="server">
        <label for="txt_startime">startime</label> <input type="text" id="txt_startime" runat="server" />
        <label for="txt_endtime">endtime</label> <input type="text" id="txt_endtime" runat="server" />
        <asp:CheckBox ID="check_load" runat="server" Text="check_load" />
        <asp:CheckBox ID="check_send" runat="server" Text="check_send" />
        <label for="txtmoresearch">moresearch</label> <asp:TextBox ID="txtmoresearch" runat="server" />
        <asp:ImageButton ID="img_btnsearch" runat="server" OnClick="img_btnsearch_Click" AlternateText="btnsearch" />
        <asp:ImageButton ID="img_DeleteInfo" runat="server" OnClick="img_DeleteInfo_Click" AlternateText="DeleteInfo" />
        <a href="BrinolorCtnList.aspx?handdle=addItem" target="_blank" rel="opener">Add</a>
        <asp:Repeater ID="rep_letterTruck" runat="server" OnItemCommand="rep_letterTruck_ItemCommand">
            <HeaderTemplate><table id="grid" border="1"><tr><th></th><th>LE_ID</th><th>BSNO</th><th>TRUCK</th><th>CTNS</th><th>TRUCKDATE</th><th>TEAMTYPE</th><th>ISTEAMSTATUS</th><th>FACTRYNAME</th><th>FACTRYADDR</th><th>INPUTBY</th><th></th></tr></HeaderTemplate>
            <ItemTemplate><tr><td><input type="checkbox" name="chk_leid" value="<%# Eval("LE_ID") %>" onclick="pick()" /></td><td><a href="BrinolorCtnList.aspx?handdle=oneEdit&amp;id=<%# Eval("LE_ID") %>" target="_blank"><%# Eval("LE_ID") %></a></td><td><%# Eval("BSNO") %></td><td><%# Eval("TRUCK") %></td><td><%# Eval("CTNS") %></td><td><%# Eval("TRUCKDATE", "{0:yyyy-MM-dd}") %></td><td><%# changeTruckType(Eval("TEAMTYPE")) %></td><td><%# changeIsTeamStatus(Eval("ISTEAMSTATUS")) %></td><td><%# Eval("FACTRYNAME") %></td><td><%# Eval("FACTRYADDR") %></td><td><%# Eval("INPUTBY") %></td><td><asp:LinkButton ID="lbDone" runat="server" CommandName="isTeamStatus" CommandArgument='<%# Eval("LE_ID") %>' Text="Done" /></td></tr></ItemTemplate>
            <FooterTemplate></table></FooterTemplate>
        </asp:Repeater>
        <input type="hidden" id="hid_savedeleteinfo" runat="server" />
        <cc1:AspNetPager ID="AspNetPager1" runat="server" OnPageChanged="AspNetPager1_PageChanged" />
    </form>
    <script type="text/javascript">
        // The ticked truck letters' ids, comma-separated, for the delete button.
        function pick() {
            var boxes = document.getElementsByName("chk_leid"), ids = [];
            for (var i = 0; i < boxes.length; i++) if (boxes[i].checked) ids.push(boxes[i].value);
            document.getElementById("hid_savedeleteinfo").value = ids.join(",");
        }
    </script>
</body>
</html>
