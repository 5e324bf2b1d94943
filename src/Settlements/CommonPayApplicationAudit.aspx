<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CommonPayApplicationAudit.aspx.cs" Inherits="CalbeRo.Settlements.CommonPayApplicationAudit" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CommonPayApplicationAudit</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <div id="Div1" runat="server"></div>
        <div id="btn_accept" runat="server"><input type="button" value="Pass the audit" onclick="passAudit()" /></div>
        <div id="btn_reject" runat="server"></div>
        <div id="dvCustomer" runat="server"></div>
        <label for="sel_customer">customer</label> <select id="sel_customer" runat="server"></select>
        <div id="dvBillNO" runat="server"></div>
        <div id="dvSettleTime" runat="server"></div>
        <div id="dvVessel" runat="server"></div>
        <label for="sel_vessel">vessel</label> <select id="sel_vessel" runat="server"></select>
        <div id="dvVoyno" runat="server"></div>
        <label for="sel_voyno">voyno</label> <select id="sel_voyno" runat="server"></select>
        <div id="dvFeeName" runat="server"></div>
        <label for="sel_feename">feename</label> <select id="sel_feename" runat="server"></select>
        <div id="dvBSType" runat="server"></div>
        <label for="sel_bstype">bstype</label> <select id="sel_bstype" runat="server"></select>
        <div id="dvFeeType" runat="server"></div>
        <label for="sel_feetype">feetype</label> <select id="sel_feetype" runat="server"></select>
        <label for="sel_currency">currency</label> <select id="sel_currency" runat="server"></select>
        <div id="divCHEQUENUMREMARK" runat="server"></div>
        <label for="txt_CHEQUENUMREMARK">CHEQUENUMREMARK</label> <input type="text" id="txt_CHEQUENUMREMARK" runat="server" />
        <div id="mygrid_container_total" runat="server"></div>
        <table id="total" border="1"><thead><tr><th>RMB</th><th>USD</th><th>RMB unsettled</th><th>USD unsettled</th></tr></thead><tbody></tbody></table>
        <label for="txt_remark">remark</label> <textarea id="txt_remark" runat="server"></textarea>
        <div id="mygrid_container_order" runat="server"></div>
        <div id="mygrid_container_fee" runat="server"></div>
        <table id="bills" border="1"><thead><tr><th></th><th>CUSTOMERNAME</th><th>CUSTNO</th><th>MBLNO</th><th>HBLNO</th></tr></thead><tbody></tbody></table>
        <table id="fees" border="1"><thead><tr><th></th><th>FEETYPE</th><th>CUSTOMERNAME</th><th>FEENAME</th><th>CURRENCY</th><th>AMOUNT</th><th>DOAMOUNT</th><th>DOAMOUNT</th><th>BSNO</th><th>REMARK</th></tr></thead><tbody></tbody></table>
        <input type="hidden" id="hid_bsno" />
        <input type="hidden" id="h_bsno" runat="server" />
        <input type="hidden" id="h_customer" runat="server" />
        <input type="hidden" id="h_vessel" runat="server" />
        <input type="hidden" id="h_voyno" runat="server" />
        <input type="hidden" id="h_feename" runat="server" />
        <input type="hidden" id="h_feecache" runat="server" />
        <input type="hidden" id="h_sessionid" runat="server" />
        <input type="hidden" id="h_exrmbtousd" runat="server" />
        <input type="hidden" id="h_exusdtormb" runat="server" />
        <input type="hidden" id="h_mod" runat="server" />
        <input type="hidden" id="h_total" runat="server" />
        <input type="hidden" id="h_id" runat="server" />
        <input type="hidden" id="h_billno" runat="server" />
        <input type="hidden" id="h_user" runat="server" />
        <input type="hidden" id="h_audit" runat="server" />
        <input type="hidden" id="h_settlecustomer" runat="server" />
    </form>
    <script type="text/javascript">
        // Passes this user's audit step of the application: the code-behind does it when h_audit is 1.
        // The application's totals, its bills, and the fees of the bill clicked that the application holds.
        showApplication(true, document.getElementById("h_id").value, document.getElementById("h_billno").value);
        function passAudit() {
            document.getElementById("h_audit").value = "1";
            document.getElementById("form1").submit();
        }
    </script>
</body>
</html>
