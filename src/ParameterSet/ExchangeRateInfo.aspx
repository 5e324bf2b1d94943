<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ExchangeRateInfo.aspx.cs" Inherits="CalbeRo.ParameterSet.ExchangeRateInfo" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>ExchangeRateInfo</title>
    <script type="text/javascript">
        function enter() {
            document.getElementById("hd_comboCURRENCY").value = document.getElementById("comboCURRENCY").value;
            document.getElementById("hd_comboCURRENCYID").value = document.getElementById("comboCURRENCYID").value;
            return true;
        }
        function initComboCURRENCY() {
            document.getElementById("comboCURRENCY").value = document.getElementById("hd_comboCURRENCY").value;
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
        <asp:ImageButton ID="ibFullAdd" runat="server" OnClick="ibFullAdd_Click" AlternateText="FullAdd" />
        <asp:ImageButton ID="ibEnter" runat="server" OnClientClick="return enter();" OnClick="ibEnter_Click" AlternateText="Enter" />
        <asp:ImageButton ID="ibDel" runat="server" OnClick="ibDel_Click" AlternateText="Del" />
        <asp:Label ID="Label1" runat="server" />
        <label for="ddlCURRENCY">CURRENCY</label> <select id="ddlCURRENCY" runat="server"></select>
        <asp:Label ID="Label2" runat="server" />
        <label for="tbVALUE">VALUE</label> <asp:TextBox ID="tbVALUE" runat="server" />
        <asp:Label ID="Label3" runat="server" />
        <label for="ddlTYPE">TYPE</label> <asp:DropDownList ID="ddlTYPE" runat="server"><asp:ListItem Value="common" Selected="True">common</asp:ListItem><asp:ListItem Value="shipping">shipping</asp:ListItem><asp:ListItem Value="account">account</asp:ListItem></asp:DropDownList>
        <asp:Label ID="Label4" runat="server" />
        <label for="tbSTARTTIME">STARTTIME</label> <asp:TextBox ID="tbSTARTTIME" runat="server" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="tbSTARTTIME" ErrorMessage="*" Display="Dynamic" ValidationExpression="\d{4}-\d{1,2}-\d{1,2}( \d{1,2}:\d{1,2}(:\d{1,2})?)?" />
        <asp:Label ID="Label5" runat="server" />
        <label for="tbENDTIME">ENDTIME</label> <asp:TextBox ID="tbENDTIME" runat="server" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidator2" runat="server" ControlToValidate="tbENDTIME" ErrorMessage="*" Display="Dynamic" ValidationExpression="\d{4}-\d{1,2}-\d{1,2}( \d{1,2}:\d{1,2}(:\d{1,2})?)?" />
        <input type="hidden" id="hdGid" runat="server" />
        <input type="hidden" id="hdUserID" runat="server" />
        <input type="hidden" id="hdCOMPANYID" runat="server" />
        <input type="hidden" id="hdHandleType" runat="server" />
        <label for="comboCURRENCY">CURRENCY</label> <input type="text" id="comboCURRENCY" />
        <input type="hidden" id="hd_comboCURRENCY" runat="server" />
        <label for="comboCURRENCYID">CURRENCYID</label> <input type="text" id="comboCURRENCYID" />
        <input type="hidden" id="hd_comboCURRENCYID" runat="server" />
    </form>
</body>
</html>
