<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CRMClientOverview.aspx.cs" Inherits="CalbeRo.CRM.CRMClientOverview" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CRMClientOverview</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
    <script type="text/javascript">
        // the client's contacts, visits, questions and quotations: a double click opens one, Add a new one for this client
        function client() { return document.getElementById("hdGid").value; }
        function openContact(id) { window.open("CRMClientContactInfo.aspx?handle=edit&id=" + id + "&LINKID=" + client()); return false; }
        function openVisit(id) { window.open("CRMClientVisitInfo.aspx?handle=edit&id=" + id + "&LINKID=" + client()); return false; }
        function openFaq(id) { window.open("CRMInfoFaqInfo.aspx?handle=edit&id=" + id + "&LINKID=" + client()); return false; }
        function openQuotation(id) { window.open("CRMClientQuotationInfo.aspx?handle=edit&id=" + id); return false; }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:DataList ID="DLClient" runat="server">
            <ItemTemplate><%# Eval("CODENAME") %> | <%# Eval("SHORTNAME") %> | <%# Eval("DESCRIPTION") %> | <%# Eval("EnFullName") %> | <%# Eval("CHIEF") %> | <%# Eval("TEL") %> | <%# Eval("FAX") %> | <%# Eval("STLNAME") %> | <%# Eval("SALE") %> | <%# Eval("ADDR") %> | <%# Eval("EMAIL") %> | <%# Eval("WEB") %> | <%# Eval("REMARK") %></ItemTemplate>
        </asp:DataList>
        <img id="imgAdd1" runat="server" alt="Add1" onclick="window.open('CRMClientContactInfo.aspx?handle=add&LINKID=' + client())" />
        <asp:GridView ID="gvContact" runat="server" AutoGenerateColumns="true" OnRowDataBound="gvContact_RowDataBound" />
        <img id="imgAdd2" runat="server" alt="Add2" onclick="window.open('CRMClientVisitInfo.aspx?handle=add&LINKID=' + client())" />
        <asp:GridView ID="gvVisit" runat="server" AutoGenerateColumns="true" OnRowDataBound="gvVisit_RowDataBound" />
        <img id="imgAdd3" runat="server" alt="Add3" onclick="window.open('CRMInfoFaqInfo.aspx?handle=add&LINKID=' + client())" />
        <asp:GridView ID="gvFaq" runat="server" AutoGenerateColumns="true" OnRowDataBound="gvFaq_RowDataBound" />
        <img id="imgAdd4" runat="server" alt="Add4" onclick="window.open('CRMClientQuotationInfo.aspx?handle=add&clientgid=' + client())" />
        <asp:GridView ID="gvQuotation" runat="server" AutoGenerateColumns="true" OnRowDataBound="gvQuotation_RowDataBound" />
        <input type="hidden" id="hd_Name" runat="server" />
        <input type="hidden" id="hd_ShortName" runat="server" />
        <input type="hidden" id="hd_Code" runat="server" />
        <input type="hidden" id="hd_comboLANE" runat="server" />
        <input type="hidden" id="hdGid" runat="server" />
        <input type="hidden" id="hdUserID" runat="server" />
        <input type="hidden" id="hdhandle" runat="server" />
        <input type="hidden" id="hdEnabled" runat="server" />
    </form>
</body>
</html>
