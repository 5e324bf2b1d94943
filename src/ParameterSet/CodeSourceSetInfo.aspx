<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CodeSourceSetInfo.aspx.cs" Inherits="CalbeRo.ParameterSet.CodeSourceSetInfo" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CodeSourceSetInfo</title>
    <script type="text/javascript">
        function enter() {
            document.getElementById("hdEnter").value = "1";
            document.getElementById("form1").submit();
        }
        // the list that opened this form shows the saved or deleted row
        function reloadParent(id, handle) {
            if (window.opener && window.opener.search) window.opener.search();
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <input type="hidden" id="hdGid" runat="server" />
        <input type="hidden" id="hdHandleType" runat="server" />
        <input type="hidden" id="hdUserID" runat="server" />
        <input type="hidden" id="hdEnter" runat="server" />
        <label for="tbSOURCENAME">SOURCENAME</label> <asp:TextBox ID="tbSOURCENAME" runat="server" />
        <input type="button" value="Enter" onclick="enter()" />
        <asp:ImageButton ID="ibAdd" runat="server" OnClick="ibAdd_Click" AlternateText="Add" />
        <asp:ImageButton ID="ibDel" runat="server" OnClick="ibDel_Click" AlternateText="Del" />
    </form>
</body>
</html>
