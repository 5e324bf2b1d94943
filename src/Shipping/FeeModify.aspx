<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="FeeModify.aspx.cs" Inherits="CalbeRo.Shipping.FeeModify" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>FeeModify</title>
</head>
<body>
    <form id="form1" runat="server">
        <label for="sel_check">check</label> <select id="sel_check" runat="server"></select>
        <div id="mygrid_container_old" runat="server"></div>
        <div id="mygrid_container_new" runat="server"></div>
        <label for="txt_reason">reason</label> <textarea id="txt_reason" runat="server"></textarea>
        <div id="dvPostModify" runat="server"></div>
        <input type="button" id="btn_save" runat="server" value="save" />
        <input type="button" id="btn_cancel" runat="server" value="cancel" />
        <div id="dvAudit" runat="server"></div>
        <input type="button" id="btn_auditpass" runat="server" value="auditpass" />
        <input type="button" id="btn_auditreject" runat="server" value="auditreject" />
        <input type="button" id="btn_exit" runat="server" value="exit" />
        <div id="dvPrint" runat="server"></div>
        <input type="button" id="btn_print" runat="server" value="print" />
        <input type="hidden" id="h_fee" runat="server" />
        <input type="hidden" id="h_type" runat="server" />
        <input type="hidden" id="h_oplb" runat="server" />
        <input type="hidden" id="h_bsno" runat="server" />
        <input type="hidden" id="h_old" runat="server" />
        <input type="hidden" id="h_new" runat="server" />
        <input type="hidden" id="h_readonly" runat="server" />
        <input type="hidden" id="h_reason" runat="server" />
        <input type="hidden" id="h_do" runat="server" />
        <input type="hidden" id="h_loadtype" runat="server" />
        <input type="hidden" id="h_handle" runat="server" />
        <input type="hidden" id="h_applystate" runat="server" />
    </form>
</body>
</html>
