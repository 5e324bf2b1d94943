<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CRMClientSaleIndex.Aspx.cs" Inherits="CalbeRo.CRM.CRMClientSaleIndex" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CRMClientSaleIndex</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <input type="hidden" id="hdUserID" runat="server" />
        <label for="ddltime">time</label> <select id="ddltime" onchange="plans()"><option value="本周">本周</option><option value="最近两周">最近两周</option><option value="本月">本月</option></select>
        <input type="button" value="Edit" onclick="open1('grid', 'CRMClientVisitInfo.aspx')" />
        <table id="grid" border="1"><thead><tr><th>SHORTNAME</th><th>SALE</th><th>VISITDATE</th><th>VISITWAY</th><th>NEXTDATE</th><th>NEXTACTION</th></tr></thead><tbody></tbody></table>
        <input type="button" value="Edit" onclick="open1('contacts', 'CRMClientContactInfo.aspx')" />
        <table id="contacts" border="1"><thead><tr><th>SHORTNAME</th><th>SHOWNAME</th><th>TEL</th><th>MOBILE</th><th>EMAIL</th><th>JOB</th><th>SEX</th><th>AGE</th><th>MARRY</th><th>CHILDREN</th><th>HOBBIES</th></tr></thead><tbody></tbody></table>
    </form>
    <script type="text/javascript">
        // the salesman's next visits in the chosen time, and the clients' contacts
        function plans() {
            Grid.load("grid", "CRMClientVisitPlanListGridSource.aspx?handle=list&cur_page=1&show_page=100&ddltime=" + encodeURIComponent(document.getElementById("ddltime").value));
        }
        function open1(table, page) {
            var id = Grid.selected(table)[0];
            if (id) window.open(page + "?handle=edit&id=" + id);
        }
        plans();
        Grid.load("contacts", "CRMClientContactAllListGridSource.aspx?handle=list&cur_page=1&show_page=100");
    </script>
</body>
</html>
