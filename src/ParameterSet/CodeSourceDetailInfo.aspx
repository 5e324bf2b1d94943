<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CodeSourceDetailInfo.aspx.cs" Inherits="CalbeRo.ParameterSet.CodeSourceDetailInfo" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CodeSourceDetailInfo</title>
    <script type="text/javascript">
        function enter() {
            document.getElementById("hdEnter").value = "1";
            return true;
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
        <asp:ImageButton ID="ibDel" runat="server" OnClick="ibDel_Click" AlternateText="Del" />
        <asp:Label ID="Label6" runat="server" />
        <label for="tbSOURCENAME">SOURCENAME</label> <asp:TextBox ID="tbSOURCENAME" runat="server" />
        <asp:Label ID="Label7" runat="server" />
        <label for="tbSOURCEDETAIL">SOURCEDETAIL</label> <asp:TextBox ID="tbSOURCEDETAIL" runat="server" />
        <input type="hidden" id="hdGid" runat="server" />
        <input type="hidden" id="hdUserID" runat="server" />
        <input type="hidden" id="hdHandleType" runat="server" />
        <input type="hidden" id="hdEnter" runat="server" />
        <input type="hidden" id="hdSOURCEID" runat="server" />
        <asp:ImageButton ID="ibEnter" runat="server" OnClientClick="return enter();" AlternateText="Enter" />
    </form>
</body>
</html>
