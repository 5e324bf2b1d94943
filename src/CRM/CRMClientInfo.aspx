<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CRMClientInfo.aspx.cs" Inherits="CalbeRo.CRM.CRMClientInfo" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CRMClientInfo</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
    <script type="text/javascript">
        // the name, code and short name are required and no other client may have them
        function enter() {
            var fields = [["txtName", "hd_Name", "description", "客户全称"], ["txtCode", "hd_Code", "codename", "客户代码"], ["txtShortName", "hd_ShortName", "shortname", "客户简称"]];
            for (var i = 0; i < fields.length; i++) {
                var value = document.getElementById(fields[i][0]).value.replace(/^\s+|\s+$/g, "");
                if (value === "") { alert(fields[i][3] + "不能为空！"); return; }
                var who = Grid.text("../FeeCodes/CRMClientInfoAdapter.aspx?handle=" + fields[i][2] + "&" + fields[i][2] + "=" + encodeURIComponent(value) + "&gid=" + document.getElementById("hdGid").value);
                if (who) { alert(fields[i][3] + "已经由" + who + "录入，不能重复！"); return; }
                document.getElementById(fields[i][1]).value = value;
            }
            document.getElementById("btnEnter").click();
        }
        function del() {
            if (confirm("删除这个客户？")) document.getElementById("ibDel").click();
        }
        // after a save: the list that opened the form shows the client; a new client's frame opens it for editing
        function reloadParent(id) {
            var list = window.opener || (window.parent.opener);
            if (list && list.search) list.search();
            if (window.parent !== window && /handle=add/.test(window.parent.location.search)) window.parent.location.href = "CRMClientEdit.aspx?handle=edit&id=" + id;
        }
    </script>
</head>
<body>
    <form id="form1" runat="server" enctype="multipart/form-data">
        <asp:ImageButton ID="ibAdd" runat="server" OnClick="btnAdd_Click" AlternateText="Add" />
        <img id="ibEnter" runat="server" alt="Enter" onclick="enter()" />
        <img id="imgDel" runat="server" alt="Del" onclick="del()" />
        <label for="txtName">Name</label> <asp:TextBox ID="txtName" runat="server" />
        <label for="txtCode">Code</label> <asp:TextBox ID="txtCode" runat="server" />
        <label for="txtShortName">ShortName</label> <asp:TextBox ID="txtShortName" runat="server" />
        <label for="txtEnShortName">EnShortName</label> <asp:TextBox ID="txtEnShortName" runat="server" />
        <label for="txtEnName">EnName</label> <asp:TextBox ID="txtEnName" runat="server" />
        <label for="txtENFULLNAME2">ENFULLNAME2</label> <asp:TextBox ID="txtENFULLNAME2" runat="server" />
        <label for="txtENFULLNAME3">ENFULLNAME3</label> <asp:TextBox ID="txtENFULLNAME3" runat="server" />
        <label for="txtAddress">Address</label> <asp:TextBox ID="txtAddress" runat="server" />
        <label for="txtPrincipal">Principal</label> <asp:TextBox ID="txtPrincipal" runat="server" />
        <label for="txtPhone1">Phone1</label> <asp:TextBox ID="txtPhone1" runat="server" />
        <label for="txtPhone2">Phone2</label> <asp:TextBox ID="txtPhone2" runat="server" />
        <label for="txtPhone3">Phone3</label> <asp:TextBox ID="txtPhone3" runat="server" />
        <label for="txtEmail">Email</label> <asp:TextBox ID="txtEmail" runat="server" />
        <label for="txtFax1">Fax1</label> <asp:TextBox ID="txtFax1" runat="server" />
        <label for="txtFax2">Fax2</label> <asp:TextBox ID="txtFax2" runat="server" />
        <label for="txtFax3">Fax3</label> <asp:TextBox ID="txtFax3" runat="server" />
        <label for="txtWeb">Web</label> <asp:TextBox ID="txtWeb" runat="server" />
        <label for="txtAREA">AREA</label> <asp:TextBox ID="txtAREA" runat="server" />
        <label for="txtPRODUCT">PRODUCT</label> <asp:TextBox ID="txtPRODUCT" runat="server" />
        <label for="txtCTNNUM">CTNNUM</label> <asp:TextBox ID="txtCTNNUM" runat="server" />
        <asp:CheckBox ID="cbISLANE1" runat="server" Text="ISLANE1" />
        <asp:CheckBox ID="cbISLANE2" runat="server" Text="ISLANE2" />
        <asp:CheckBox ID="cbISLANE3" runat="server" Text="ISLANE3" />
        <asp:CheckBox ID="cbISLANE4" runat="server" Text="ISLANE4" />
        <asp:CheckBox ID="cbISLANE5" runat="server" Text="ISLANE5" />
        <asp:CheckBox ID="cbISLANE6" runat="server" Text="ISLANE6" />
        <asp:CheckBox ID="cbISLANE7" runat="server" Text="ISLANE7" />
        <asp:CheckBox ID="cbISLANE8" runat="server" Text="ISLANE8" />
        <asp:CheckBox ID="cbISLANE9" runat="server" Text="ISLANE9" />
        <asp:CheckBox ID="cbISLANE10" runat="server" Text="ISLANE10" />
        <asp:CheckBox ID="cbISLANE11" runat="server" Text="ISLANE11" />
        <asp:CheckBox ID="cbISLANE12" runat="server" Text="ISLANE12" />
        <asp:CheckBox ID="cbISLANE13" runat="server" Text="ISLANE13" />
        <label for="txtREMARK">REMARK</label> <asp:TextBox ID="txtREMARK" runat="server" />
        <asp:Image ID="Image1" runat="server" />
        <asp:Image ID="Image2" runat="server" />
        <label for="FileUpload1">FileUpload1</label> <asp:FileUpload ID="FileUpload1" runat="server" />
        <label for="FileUpload2">FileUpload2</label> <asp:FileUpload ID="FileUpload2" runat="server" />
        <label for="txtFPTT1">FPTT1</label> <asp:TextBox ID="txtFPTT1" runat="server" />
        <label for="txtFPTT2">FPTT2</label> <asp:TextBox ID="txtFPTT2" runat="server" />
        <label for="txtRMBZPTT">RMBZPTT</label> <asp:TextBox ID="txtRMBZPTT" runat="server" />
        <label for="txtRMBBank">RMBBank</label> <asp:TextBox ID="txtRMBBank" runat="server" />
        <label for="txtRMBCode">RMBCode</label> <asp:TextBox ID="txtRMBCode" runat="server" />
        <label for="txtRMBNum">RMBNum</label> <asp:TextBox ID="txtRMBNum" runat="server" />
        <label for="txtUSDZPTT">USDZPTT</label> <asp:TextBox ID="txtUSDZPTT" runat="server" />
        <label for="txtUSDBank">USDBank</label> <asp:TextBox ID="txtUSDBank" runat="server" />
        <label for="txtUSDCode">USDCode</label> <asp:TextBox ID="txtUSDCode" runat="server" />
        <label for="txtUSDNum">USDNum</label> <asp:TextBox ID="txtUSDNum" runat="server" />
        <label for="ddlJSFS">JSFS</label> <asp:DropDownList ID="ddlJSFS" runat="server"><asp:ListItem Value="" Selected="True"></asp:ListItem><asp:ListItem Value="月结">月结</asp:ListItem></asp:DropDownList>
        <label for="txtUSDHL">USDHL</label> <asp:TextBox ID="txtUSDHL" runat="server" />
        <input type="hidden" id="hd_Name" runat="server" />
        <input type="hidden" id="hd_ShortName" runat="server" />
        <input type="hidden" id="hd_Code" runat="server" />
        <input type="hidden" id="hdGid" runat="server" />
        <input type="hidden" id="hdUserID" runat="server" />
        <input type="hidden" id="hdhandle" runat="server" />
        <input type="hidden" id="hdEnabled" runat="server" />
        <input type="hidden" id="hdIMAGEURL" runat="server" />
        <input type="hidden" id="hdIMAGEURL2" runat="server" />
        <asp:Button ID="btnEnter" runat="server" UseSubmitBehavior="false" OnClick="btnEnter_Click" Text="Enter" />
        <asp:ImageButton ID="ibDel" runat="server" OnClick="btnDel_Click" AlternateText="Del" />
    </form>
</body>
</html>
