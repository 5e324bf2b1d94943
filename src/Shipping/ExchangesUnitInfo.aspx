<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ExchangesUnitInfo.aspx.cs" Inherits="CalbeRo.Shipping.ExchangesUnitInfo" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>ExchangesUnitInfo</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
    <script type="text/javascript">
        // the salesman, operator and document clerk, by name, from the company's users
        function user(name, field) { Combo.name(name, "../FeeCodes/" + (name == "SALE" ? "SALEAdapter" : "OPAdapter") + ".aspx?rName=&userID=" + encodeURIComponent(document.getElementById("hdUserID").value), field); }
        function initComboOP() { user("OP", "hd_comboOP"); }
        function initComboSALE() { user("SALE", "hd_comboSALE"); }
        function initComboDOC() { user("DOC", "hd_comboDOC"); }
        // Enter: the code-behind saves the code, short name and title from hdCODENAME, hdSHORTNAME and hdDESCRIPTION
        function enter() {
            var names = ["CODENAME", "SHORTNAME", "DESCRIPTION"];
            for (var i = 0; i < names.length; i++) document.getElementById("hd" + names[i]).value = document.getElementById("tb" + names[i]).value;
            document.getElementById("btnEnter").click();
        }
        // after a save: the tab frame (ExchangesUnitEdit.aspx) opens the saved record in all its tabs; alone, the form reopens it
        function reloadParent(id) {
            if (window.opener && window.opener.search) window.opener.search();
            if (parent !== window) parent.location = "ExchangesUnitEdit.aspx?handle=edit&id=" + encodeURIComponent(id);
            else location = "ExchangesUnitInfo.aspx?handle=edit&id=" + encodeURIComponent(id);
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ImageButton ID="ibAdd" runat="server" OnClick="btnAdd_Click" AlternateText="Add" />
        <img id="ibEnter" runat="server" alt="Enter" onclick="enter();" />
        <img id="imgDel" runat="server" alt="Del" onclick="if (confirm('Delete?')) document.getElementById('ibDel').click();" />
        <asp:CheckBox ID="cbISSTOP" runat="server" Text="ISSTOP" />
        <label for="ddlSALE">SALE</label> <select id="ddlSALE" runat="server"></select>
        <label for="ddlOP">OP</label> <select id="ddlOP" runat="server"></select>
        <label for="ddlDOC">DOC</label> <select id="ddlDOC" runat="server"></select>
        <label for="tbORDERNO">ORDERNO</label> <asp:TextBox ID="tbORDERNO" runat="server" />
        <label for="tbCHIEF">CHIEF</label> <asp:TextBox ID="tbCHIEF" runat="server" />
        <label for="tbDESCRIPTION">DESCRIPTION</label> <asp:TextBox ID="tbDESCRIPTION" runat="server" />
        <label for="tbCODENAME">CODENAME</label> <asp:TextBox ID="tbCODENAME" runat="server" />
        <label for="tbSHORTNAME">SHORTNAME</label> <asp:TextBox ID="tbSHORTNAME" runat="server" />
        <label for="tbNAME">NAME</label> <asp:TextBox ID="tbNAME" runat="server" />
        <label for="tbEnFullName">EnFullName</label> <asp:TextBox ID="tbEnFullName" runat="server" />
        <label for="tbTEL1">TEL1</label> <asp:TextBox ID="tbTEL1" runat="server" />
        <label for="tbTEL2">TEL2</label> <asp:TextBox ID="tbTEL2" runat="server" />
        <label for="tbTEL">TEL</label> <asp:TextBox ID="tbTEL" runat="server" />
        <label for="tbFAX1">FAX1</label> <asp:TextBox ID="tbFAX1" runat="server" />
        <label for="tbFAX2">FAX2</label> <asp:TextBox ID="tbFAX2" runat="server" />
        <label for="tbFAX">FAX</label> <asp:TextBox ID="tbFAX" runat="server" />
        <label for="tbADDR">ADDR</label> <asp:TextBox ID="tbADDR" runat="server" />
        <label for="tbEMAIL">EMAIL</label> <asp:TextBox ID="tbEMAIL" runat="server" />
        <label for="tbWEB">WEB</label> <asp:TextBox ID="tbWEB" runat="server" />
        <label for="tbQQ">QQ</label> <asp:TextBox ID="tbQQ" runat="server" />
        <label for="tbMSN">MSN</label> <asp:TextBox ID="tbMSN" runat="server" />
        <label for="tbREGISTRATIONNO">REGISTRATIONNO</label> <asp:TextBox ID="tbREGISTRATIONNO" runat="server" />
        <label for="tbUNITPRICE">UNITPRICE</label> <asp:TextBox ID="tbUNITPRICE" runat="server" />
        <label for="tbEDICODE">EDICODE</label> <asp:TextBox ID="tbEDICODE" runat="server" />
        <label for="ddlCustomAttributes1">CustomAttributes1</label> <select id="ddlCustomAttributes1" runat="server"></select>
        <label for="ddlCustomAttributes2">CustomAttributes2</label> <select id="ddlCustomAttributes2" runat="server"></select>
        <asp:CheckBox ID="cbISCARRIER" runat="server" Text="ISCARRIER" />
        <asp:CheckBox ID="cbISCONTROLLER" runat="server" Text="ISCONTROLLER" />
        <asp:CheckBox ID="cbISYARD" runat="server" Text="ISYARD" />
        <asp:CheckBox ID="cbISCUSTOM" runat="server" Text="ISCUSTOM" />
        <asp:CheckBox ID="cbISSHIPPER" runat="server" Text="ISSHIPPER" />
        <asp:CheckBox ID="cbISCONSIGNEE" runat="server" Text="ISCONSIGNEE" />
        <asp:CheckBox ID="cbISBOOKING" runat="server" Text="ISBOOKING" />
        <asp:CheckBox ID="cbISAIRLINES" runat="server" Text="ISAIRLINES" />
        <asp:CheckBox ID="cbISWAREHOUSE" runat="server" Text="ISWAREHOUSE" />
        <asp:CheckBox ID="cbISEXPRESS" runat="server" Text="ISEXPRESS" />
        <asp:CheckBox ID="cbISAGENTCN" runat="server" Text="ISAGENTCN" />
        <asp:CheckBox ID="cbISAGENT" runat="server" Text="ISAGENT" />
        <asp:CheckBox ID="cbISTRUCK" runat="server" Text="ISTRUCK" />
        <asp:CheckBox ID="cbISWHARF" runat="server" Text="ISWHARF" />
        <asp:CheckBox ID="cbISSHIPPINGAGENT" runat="server" Text="ISSHIPPINGAGENT" />
        <asp:CheckBox ID="cbISINSURE" runat="server" Text="ISINSURE" />
        <asp:CheckBox ID="cbISLEASING" runat="server" Text="ISLEASING" />
        <asp:CheckBox ID="cbISTradingAgency" runat="server" Text="ISTradingAgency" />
        <asp:CheckBox ID="cbISENTERP" runat="server" Text="ISENTERP" />
        <asp:CheckBox ID="cbISOTHER" runat="server" Text="ISOTHER" />
        <label for="tbOTHERS">OTHERS</label> <asp:TextBox ID="tbOTHERS" runat="server" />
        <label for="tbREMARK">REMARK</label> <asp:TextBox ID="tbREMARK" runat="server" />
        <asp:Label ID="Label1" runat="server" />
        <label for="rblLEVEL">LEVEL</label> <asp:RadioButtonList ID="rblLEVEL" runat="server" />
        <asp:Label ID="Label2" runat="server" />
        <label for="tbLOGINNAME">LOGINNAME</label> <asp:TextBox ID="tbLOGINNAME" runat="server" />
        <asp:Label ID="Label3" runat="server" />
        <label for="tbLOGINPASSWORD">LOGINPASSWORD</label> <asp:TextBox ID="tbLOGINPASSWORD" runat="server" />
        <input type="hidden" id="hdGid" runat="server" />
        <input type="hidden" id="hdUserID" runat="server" />
        <input type="hidden" id="hd_comboOP" runat="server" />
        <input type="hidden" id="hd_comboSALE" runat="server" />
        <input type="hidden" id="hd_comboDOC" runat="server" />
        <input type="hidden" id="hdDESCRIPTION" runat="server" />
        <input type="hidden" id="hdSHORTNAME" runat="server" />
        <input type="hidden" id="hdCODENAME" runat="server" />
        <input type="hidden" id="hdLOGINNAME" runat="server" />
        <input type="hidden" id="hdhandle" runat="server" />
        <input type="hidden" id="hdRises" runat="server" />
        <input type="hidden" id="hdEnabled" runat="server" />
        <asp:Button ID="btnEnter" runat="server" UseSubmitBehavior="false" OnClick="btnEnter_Click" Text="Enter" style="display:none" />
        <asp:ImageButton ID="ibDel" runat="server" OnClick="btnDel_Click" AlternateText="Del" style="display:none" />
    </form>
    <script type="text/javascript">
        // the code, short name and description are saved from the hidden fields that the code-behind reads
        document.getElementById("form1").onsubmit = function () {
            var names = ["CODENAME", "SHORTNAME", "DESCRIPTION"];
            for (var i = 0; i < names.length; i++) document.getElementById("hd" + names[i]).value = document.getElementById("tb" + names[i]).value;
        };
    </script>
</body>
</html>
