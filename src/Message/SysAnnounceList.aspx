<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SysAnnounceList.aspx.cs" Inherits="CalbeRo.Message.SysAnnounceList" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>SysAnnounceList</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <label for="ddlISISSUE">ISISSUE</label> <asp:DropDownList ID="ddlISISSUE" runat="server"><asp:ListItem Value=""></asp:ListItem><asp:ListItem Value="1">是</asp:ListItem><asp:ListItem Value="0">否</asp:ListItem></asp:DropDownList>
        <label for="ddlTYPE">TYPE</label> <asp:DropDownList ID="ddlTYPE" runat="server"><asp:ListItem Value=""></asp:ListItem><asp:ListItem Value="1">内部公告</asp:ListItem><asp:ListItem Value="2">外部公告</asp:ListItem></asp:DropDownList>
        <label for="tbBEGINTIME">BEGINTIME</label> <asp:TextBox ID="tbBEGINTIME" runat="server" />
        <label for="tbBEGINTIME2">BEGINTIME2</label> <asp:TextBox ID="tbBEGINTIME2" runat="server" />
        <label for="tbDESCRIPTION">DESCRIPTION</label> <asp:TextBox ID="tbDESCRIPTION" runat="server" />
        <label for="tbENDTIME">ENDTIME</label> <asp:TextBox ID="tbENDTIME" runat="server" />
        <label for="tbENDTIME2">ENDTIME2</label> <asp:TextBox ID="tbENDTIME2" runat="server" />
        <input type="button" value="Search" onclick="search()" />
        <img id="imgAdd" runat="server" alt="Add" onclick="window.open('SysAnnounceInfo.aspx?handle=add')" />
        <img id="imgEdit" runat="server" alt="Edit" onclick="window.open('SysAnnounceInfo.aspx?handle=edit&id=' + document.getElementById('hid_id').value)" />
        <img id="imgDel" runat="server" alt="Del" onclick="document.getElementById('btDel').click()" />
        <img id="imgFresh" runat="server" alt="Fresh" onclick="search()" />
        <div id="mygrid_container_log" runat="server"></div>
        <table id="grid" border="1"><thead><tr><th></th><th>ISISSUE</th><th>TYPE</th><th>DESCRIPTION</th><th>BEGINTIME</th><th>ENDTIME</th><th>CREATEUSER</th><th>CREATETIME</th></tr></thead><tbody></tbody></table>
        <input type="hidden" id="hid_setting" runat="server" />
        <input type="hidden" id="hid_header" runat="server" />
        <input type="hidden" id="hid_id" runat="server" />
        <asp:Button ID="btDel" runat="server" UseSubmitBehavior="false" OnClick="btDel_Click" Text="Del" />
        <div id="dvSaveState" runat="server"></div>
        <input type="hidden" id="hdRangeV" runat="server" />
        <input type="hidden" id="hdRangeO" runat="server" />
        <input type="hidden" id="hdRange" runat="server" />
        <input type="hidden" id="hd_comboCARRIE" runat="server" />
        <input type="hidden" id="hd_comboPODLOAD" runat="server" />
        <input type="hidden" id="hd_comboPORTDISCHARGE" runat="server" />
        <input type="hidden" id="hd_comboLANE" runat="server" />
        <input type="hidden" id="hdISISSUEGID" runat="server" />
        <input type="hidden" id="isISISSUEGID" runat="server" />
        <input type="hidden" id="hdISSUEGID" runat="server" />
        <input type="hidden" id="isISSUE" runat="server" />
        <input type="hidden" id="hdSQL" runat="server" />
        <input type="hidden" id="hdNAMES" runat="server" />
        <asp:Button ID="btSubmit" runat="server" UseSubmitBehavior="false" OnClick="btSubmit_Click" Text="Submit" />
        <input type="button" value="Publish" onclick="publish('1')" />
        <input type="button" value="Withdraw" onclick="publish('0')" />
        <asp:Button ID="btExcel1" runat="server" UseSubmitBehavior="false" OnClick="btExcel1_Click" Text="Excel1" />
    </form>
    <script type="text/javascript">
        function search() {
            var url = "SysAnnounceListGridSource.aspx?handle=list&cur_page=1&show_page=30", names = ["ddltype", "description", "begintime", "begintime2", "endtime", "endtime2", "isissue"];
            var ids = ["ddlTYPE", "tbDESCRIPTION", "tbBEGINTIME", "tbBEGINTIME2", "tbENDTIME", "tbENDTIME2", "ddlISISSUE"];
            for (var i = 0; i < ids.length; i++) url += "&" + names[i] + "=" + escape(document.getElementById(ids[i]).value);
            Grid.load("grid", url, "hid_id");
            var sql = new XMLHttpRequest(); sql.open("GET", url.replace("handle=list", "handle=excel"), true); // the grid source keeps the export's query for this session, which btExcel1 runs; hdSQL tells that a search has run
            sql.onreadystatechange = function () { if (sql.readyState === 4) document.getElementById("hdSQL").value = sql.responseText.split("<!DOCTYPE")[0].replace(/^\s+|\s+$/g, ""); }; sql.send(null);
        }
        // the selected rows are the ones a publish (1) or a withdrawal (0) acts on
        function publish(issue) {
            document.getElementById("hdISISSUEGID").value = document.getElementById("hid_id").value;
            document.getElementById("isISISSUEGID").value = issue;
            document.getElementById("btSubmit").click();
        }
        search();
    </script>
</body>
</html>
