<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ExchangesUnitContract.aspx.cs" Inherits="CalbeRo.Shipping.ExchangesUnitContract" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>ExchangesUnitContract</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
    <script type="text/javascript">
        // the contract's company and department, by name (Enter looks their ids up from the names)
        function initComboSubcompany() { Combo.name("Subcompany", "../FeeCodes/CompanysAdapter.aspx", "hd_comboSubcompany"); }
        function initComboDept() { Combo.name("Dept", "../FeeCodes/SALEDEPTAdapter.aspx?userID=" + encodeURIComponent(document.getElementById("hdUserID").value), "hd_comboDept"); }
        // after a save: the contract list that opened this form shows it, and the form reopens it for editing
        function reloadParent(id, handle) {
            if (window.opener && window.opener.search) window.opener.search();
            location = "ExchangesUnitContract.aspx?handle=edit&id=" + encodeURIComponent(id) + "&LINKID=" + encodeURIComponent(new URLSearchParams(location.search).get("LINKID") || "");
        }
    </script>
</head>
<body>
    <form id="form1" runat="server" enctype="multipart/form-data">
        <label for="FileUpload1">FileUpload1</label> <asp:FileUpload ID="FileUpload1" runat="server" />
        <input type="button" id="btFU1" runat="server" value="Upload" onclick="post('0')" />
        <div id="divEnter" runat="server"><input type="button" value="Enter" onclick="post('0')" /></div>
        <img id="iDel" runat="server" alt="Del" onclick="post('1')" />
        <img id="imgDel" runat="server" alt="" />
        <div id="mygrid_container_log" runat="server"></div>
        <input type="hidden" id="hdEnabled" runat="server" />
        <input type="hidden" id="hdEnter" runat="server" />
        <input type="hidden" id="hdGid" runat="server" />
        <input type="hidden" id="hdUserID" runat="server" />
        <input type="hidden" id="hd_comboDept" runat="server" />
        <input type="hidden" id="hd_comboSubcompany" runat="server" />
        <asp:ImageButton ID="ibAdd" runat="server" OnClick="btnAdd_Click" AlternateText="Add" />
        <label for="tbCONTRACTNO">CONTRACTNO</label> <input type="text" id="tbCONTRACTNO" runat="server" />
        <label for="tbCHIEF">CHIEF</label> <input type="text" id="tbCHIEF" runat="server" />
        <label for="tbSIGNINGDATE">SIGNINGDATE</label> <input type="text" id="tbSIGNINGDATE" runat="server" />
        <label for="tbSTARTDATE">STARTDATE</label> <input type="text" id="tbSTARTDATE" runat="server" />
        <label for="tbCANCELDATE">CANCELDATE</label> <input type="text" id="tbCANCELDATE" runat="server" />
        <label for="tbREMARK">REMARK</label> <textarea id="tbREMARK" runat="server"></textarea>
    </form>
    <script type="text/javascript">
        // Enter saves (hdEnter 0), Del deletes (1)
        function post(todo) {
            document.getElementById("hdEnter").value = todo;
            document.getElementById("form1").submit();
        }
    </script>
</body>
</html>
