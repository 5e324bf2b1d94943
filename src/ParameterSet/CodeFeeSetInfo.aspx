<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CodeFeeSetInfo.aspx.cs" Inherits="CalbeRo.ParameterSet.CodeFeeSetInfo" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CodeFeeSetInfo</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
    <script type="text/javascript">
        function enter() {
            document.getElementById("hdNAME").value = document.getElementById("tbNAME").value;
            document.getElementById("hd_comboDEFAULTCURR").value = document.getElementById("comboDEFAULTCURR").value;
            document.getElementById("hd_comboFEEGROUP").value = document.getElementById("comboFEEGROUP").value;
            document.getElementById("hdEnter").value = "1";
            return true;
        }
        function initComboDEFAULTCURR() {
            document.getElementById("comboDEFAULTCURR").value = document.getElementById("hd_comboDEFAULTCURR").value;
            Combo.offer("comboDEFAULTCURR", "../FeeCodes/CURRENCYIDAdapter.aspx");
        }
        function initComboFEEGROUP() {
            document.getElementById("comboFEEGROUP").value = document.getElementById("hd_comboFEEGROUP").value;
            Combo.offer("comboFEEGROUP", "../FeeCodes/FeeGroupAdapter.aspx");
        }
        // the list that opened this form shows the saved or deleted row
        function reloadParent(id, handle) {
            if (window.opener && window.opener.search) window.opener.search();
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ImageButton ID="ibAdd" runat="server" OnClick="ibAdd_Click" AlternateText="Add" />
        <div id="divibEnter" runat="server"></div>
        <asp:Label ID="Label6" runat="server" />
        <label for="tbFEECODE">FEECODE</label> <asp:TextBox ID="tbFEECODE" runat="server" />
        <asp:Label ID="Label7" runat="server" />
        <label for="tbNAME">NAME</label> <asp:TextBox ID="tbNAME" runat="server" />
        <asp:Label ID="Label8" runat="server" />
        <label for="tbDESCRIPTION">DESCRIPTION</label> <asp:TextBox ID="tbDESCRIPTION" runat="server" />
        <asp:Label ID="Label2" runat="server" />
        <label for="ddlFEETYPE">FEETYPE</label> <asp:DropDownList ID="ddlFEETYPE" runat="server" />
        <asp:Label ID="Label1" runat="server" />
        <label for="ddlDEFAULTCURR">DEFAULTCURR</label> <select id="ddlDEFAULTCURR" runat="server"></select>
        <asp:Label ID="Label9" runat="server" />
        <label for="ddlDEFAULTUNIT">DEFAULTUNIT</label> <asp:DropDownList ID="ddlDEFAULTUNIT" runat="server"><asp:ListItem Value=""></asp:ListItem><asp:ListItem Value="1">单票</asp:ListItem><asp:ListItem Value="2">重量</asp:ListItem><asp:ListItem Value="3">尺码</asp:ListItem><asp:ListItem Value="4">计费吨</asp:ListItem><asp:ListItem Value="5">TEU</asp:ListItem><asp:ListItem Value="6">净重</asp:ListItem><asp:ListItem Value="7">总价</asp:ListItem><asp:ListItem Value="8">计价重量</asp:ListItem><asp:ListItem Value="9">箱型</asp:ListItem><asp:ListItem Value="10">CBM</asp:ListItem><asp:ListItem Value="11">BILL</asp:ListItem></asp:DropDownList>
        <asp:Label ID="Label10" runat="server" />
        <label for="ddlDEFAULTDEBIT">DEFAULTDEBIT</label> <asp:DropDownList ID="ddlDEFAULTDEBIT" runat="server"><asp:ListItem Value=""></asp:ListItem><asp:ListItem Value="1">船公司</asp:ListItem><asp:ListItem Value="2">订舱代理</asp:ListItem><asp:ListItem Value="3">场站</asp:ListItem><asp:ListItem Value="4">车队</asp:ListItem><asp:ListItem Value="5">委托单位</asp:ListItem><asp:ListItem Value="6">报关行</asp:ListItem><asp:ListItem Value="7">代理</asp:ListItem><asp:ListItem Value="8">航空公司</asp:ListItem><asp:ListItem Value="9">发货人</asp:ListItem><asp:ListItem Value="10">收货人</asp:ListItem><asp:ListItem Value="11">通知人</asp:ListItem></asp:DropDownList>
        <asp:Label ID="Label11" runat="server" />
        <label for="ddlDEFAULTCREDIT">DEFAULTCREDIT</label> <asp:DropDownList ID="ddlDEFAULTCREDIT" runat="server"><asp:ListItem Value=""></asp:ListItem><asp:ListItem Value="1">船公司</asp:ListItem><asp:ListItem Value="2">订舱代理</asp:ListItem><asp:ListItem Value="3">场站</asp:ListItem><asp:ListItem Value="4">车队</asp:ListItem><asp:ListItem Value="5">委托单位</asp:ListItem><asp:ListItem Value="6">报关行</asp:ListItem><asp:ListItem Value="7">代理</asp:ListItem><asp:ListItem Value="8">航空公司</asp:ListItem><asp:ListItem Value="9">发货人</asp:ListItem><asp:ListItem Value="10">收货人</asp:ListItem><asp:ListItem Value="11">通知人</asp:ListItem><asp:ListItem Value="12">船代</asp:ListItem><asp:ListItem Value="13">码头</asp:ListItem></asp:DropDownList>
        <asp:Label ID="Label3" runat="server" />
        <label for="ddlFEEGROUP">FEEGROUP</label> <select id="ddlFEEGROUP" runat="server"></select>
        <asp:CheckBox ID="cbISSEA" runat="server" Text="ISSEA" />
        <asp:CheckBox ID="cbISAIR" runat="server" Text="ISAIR" />
        <asp:CheckBox ID="cbISTRUCKING" runat="server" Text="ISTRUCKING" />
        <asp:CheckBox ID="cbISTRUCKINGFIXED" runat="server" Text="ISTRUCKINGFIXED" />
        <asp:CheckBox ID="cbISWMS" runat="server" Text="ISWMS" />
        <input type="hidden" id="hdGid" runat="server" />
        <input type="hidden" id="hdHandleType" runat="server" />
        <input type="hidden" id="hdEnter" runat="server" />
        <input type="hidden" id="hdNAME" runat="server" />
        <label for="comboDEFAULTCURR">DEFAULTCURR</label> <input type="text" id="comboDEFAULTCURR" />
        <input type="hidden" id="hd_comboDEFAULTCURR" runat="server" />
        <label for="comboFEEGROUP">FEEGROUP</label> <input type="text" id="comboFEEGROUP" />
        <input type="hidden" id="hd_comboFEEGROUP" runat="server" />
        <asp:ImageButton ID="ibEnter" runat="server" OnClientClick="return enter();" AlternateText="Enter" />
        <asp:ImageButton ID="ibDel" runat="server" OnClick="ibDel_Click" AlternateText="Del" />
    </form>
</body>
</html>
