<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CodeVesselSet.aspx.cs" Inherits="CalbeRo.ParameterSet.CodeVesselSet" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CodeVesselSet</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <label for="ddlVESSEL">VESSEL</label> <select id="ddlVESSEL" runat="server"></select>
        <label for="ddlVOYNO">VOYNO</label> <select id="ddlVOYNO" runat="server"></select>
        <img id="imgAdd" runat="server" alt="Add" onclick="window.open('CodeVesselSetInfo.aspx?handle=add')" />
        <img id="imgDel" runat="server" alt="Del" onclick="document.getElementById('btDel').click()" />
        <input type="button" value="Search" onclick="search()" />
        <input type="button" value="Edit" onclick="edit()" />
        <table id="grid" border="1"><thead><tr><th>VESSEL</th><th>CNAME</th><th>CARRIER</th><th>EDICODE</th></tr></thead><tbody></tbody></table>
        <div id="mygrid_container_log" runat="server"></div>
        <input type="hidden" id="hid_setting" runat="server" />
        <input type="hidden" id="hid_header" runat="server" />
        <input type="hidden" id="hid_id" runat="server" />
        <input type="hidden" id="hid_sel" runat="server" />
        <input type="hidden" id="hd_comboVESSEL" runat="server" />
        <input type="hidden" id="hd_comboVOYNO" runat="server" />
        <asp:Button ID="btDel" runat="server" UseSubmitBehavior="false" OnClick="btDel_Click" Text="Del" />
        <div id="dvSaveState" runat="server"></div>
        <img id="imgAdd2" runat="server" alt="Add detail" onclick="addDetail()" />
        <img id="imgDel2" runat="server" alt="Del detail" onclick="document.getElementById('btDel2').click()" />
        <input type="button" value="Details" onclick="details()" />
        <table id="grid2" border="1"><thead><tr><th></th><th>VESSEL</th><th>VOYNO</th><th>PORTLOAD</th><th>ENTREPORT</th><th>PORTDISCHARGE</th><th>ETD</th><th>CLOSINGDATE</th><th>ETA</th><th>YARDID</th></tr></thead><tbody></tbody></table>
        <div id="mygrid_container_log2" runat="server"></div>
        <input type="hidden" id="hid_setting2" runat="server" />
        <input type="hidden" id="hid_header2" runat="server" />
        <input type="hidden" id="hid_userid" runat="server" />
        <input type="hidden" id="hid_VSID" runat="server" />
        <input type="hidden" id="hid_handle" runat="server" />
        <input type="hidden" id="hid_strSel" runat="server" />
        <input type="hidden" id="hid_id2" runat="server" />
        <asp:Button ID="btBLORDERNO" runat="server" UseSubmitBehavior="false" OnClick="btBLORDERNO_Click" Text="BLORDERNO" />
        <asp:Button ID="btISSUETYPE" runat="server" UseSubmitBehavior="false" OnClick="btISSUETYPE_Click" Text="ISSUETYPE" />
        <asp:Button ID="btREMARK" runat="server" UseSubmitBehavior="false" OnClick="btREMARK_Click" Text="REMARK" />
        <asp:Button ID="btAdd" runat="server" UseSubmitBehavior="false" OnClick="btAdd_Click" Text="Add" />
        <asp:Button ID="btDel2" runat="server" UseSubmitBehavior="false" OnClick="btDel2_Click" Text="Del2" />
        <div id="dvSaveState2" runat="server"></div>
        <input type="hidden" id="hdRangeV" runat="server" />
        <input type="hidden" id="hdRangeO" runat="server" />
        <input type="hidden" id="hdRange" runat="server" />
        <input type="hidden" id="hdVSID" runat="server" />
        <input type="hidden" id="hdVESSEL" runat="server" />
    </form>
    <script type="text/javascript">
        function search() {
            Grid.load("grid", "CodeVesselSetGridSource.aspx?handle=list&cur_page=1&show_page=100&strSel=", "hid_id");
        }
        function selected() {
            return document.getElementById("hid_id").value.split(",")[0];
        }
        function edit() {
            if (selected()) window.open("CodeVesselSetInfo.aspx?handle=edit&id=" + selected());
        }
        // the selected row's VSID, and its details below
        function details() {
            document.getElementById("hid_VSID").value = selected();
            document.getElementById("hid_strSel").value = " and VSID='" + selected() + "'";
            Grid.load("grid2", "CodeVesselSetGridSource_2.aspx?handle=list&cur_page=1&show_page=100&hid_strSel=" + escape(document.getElementById("hid_strSel").value), "hid_id2");
        }
        function addDetail() {
            if (selected()) window.open("CodeVoynoSet.aspx?handle=add&vsid=" + selected());
        }
        search();
    </script>
</body>
</html>
