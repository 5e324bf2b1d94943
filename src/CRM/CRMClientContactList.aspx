<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CRMClientContactList.aspx.cs" Inherits="CalbeRo.CRM.CRMClientContactList" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CRMClientContactList</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <img id="imgAdd" runat="server" alt="Add" onclick="window.open('CRMClientContactInfo.aspx?handle=add&LINKID=' + document.getElementById('hd_LINKID').value)" />
        <img id="imgEdit" runat="server" alt="Edit" onclick="edit()" />
        <img id="imgDel" runat="server" alt="Del" onclick="if (Grid.selected('grid').length && confirm('删除选中的联系人？')) document.getElementById('btDel').click()" />
        <img id="imgFresh" runat="server" alt="Fresh" onclick="search()" />
        <table id="grid" border="1"><thead><tr><th>SHOWNAME</th><th>TEL</th><th>MOBILE</th><th>EMAIL</th><th>JOB</th><th>SEX</th><th>AGE</th><th>MARRY</th><th>CHILDREN</th><th>HOBBIES</th></tr></thead><tbody></tbody></table>
        <div id="mygrid_container_log" runat="server"></div>
        <input type="hidden" id="hid_setting" runat="server" />
        <input type="hidden" id="hid_header" runat="server" />
        <input type="hidden" id="hid_id" runat="server" />
        <asp:Button ID="btDel" runat="server" UseSubmitBehavior="false" OnClick="btDel_Click" Text="Del" style="display:none" />
        <div id="dvSaveState" runat="server"></div>
        <input type="hidden" id="hd_LINKID" runat="server" />
        <input type="hidden" id="hdRangeV" runat="server" />
        <input type="hidden" id="hdRangeO" runat="server" />
        <input type="hidden" id="hdEnabled" runat="server" />
    </form>
    <script type="text/javascript">
        function search() {
            Grid.load("grid", "CRMClientContactListGridSource.aspx?handle=list&cur_page=1&show_page=100&LINKID=" + document.getElementById("hd_LINKID").value, "hid_id");
        }
        function edit() {
            var id = Grid.selected("grid")[0];
            if (id) window.open("CRMClientContactInfo.aspx?handle=edit&id=" + id + "&LINKID=" + document.getElementById("hd_LINKID").value);
        }
        search();
    </script>
</body>
</html>
