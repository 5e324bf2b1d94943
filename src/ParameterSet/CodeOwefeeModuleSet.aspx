<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CodeOwefeeModuleSet.aspx.cs" Inherits="CalbeRo.ParameterSet.CodeOwefeeModuleSet" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CodeOwefeeModuleSet</title>
</head>
<body>
    <form id="formCodeOwefeeModuleSet" runat="server">
        <asp:ImageButton ID="imgadd" runat="server" OnClick="imgadd_Click" AlternateText="新增模块" />
        <asp:Button ID="btCreate" runat="server" OnClick="btCreate_Click" Text="生成表" />
        <asp:GridView ID="gvModule" runat="server" AutoGenerateColumns="false" OnRowCommand="gvModule_RowCommand" OnRowDataBound="gvModule_RowDataBound">
            <Columns>
                <asp:TemplateField><ItemTemplate><asp:RadioButton ID="rbtSelect" runat="server" Text="选择" /></ItemTemplate></asp:TemplateField>
                <asp:TemplateField HeaderText="MODULENAME"><ItemTemplate><label for="txt_MODULENAME">MODULENAME</label> <asp:TextBox ID="txt_MODULENAME" runat="server" Text='<%# Eval("MODULENAME") %>' /></ItemTemplate></asp:TemplateField>
                <asp:TemplateField><ItemTemplate>
                    <asp:LinkButton ID="lbSave" runat="server" CommandName="saveCon" CommandArgument='<%# Eval("GID") %>' Text="保存" />
                    <asp:LinkButton ID="lbDelete" runat="server" CommandName="deleteCon" CommandArgument='<%# Eval("GID") %>' Text="删除" />
                </ItemTemplate></asp:TemplateField>
            </Columns>
        </asp:GridView>
        <label for="ListBox2">模块栏位</label> <asp:ListBox ID="ListBox2" runat="server" />
        <asp:Button ID="Button1" runat="server" OnClick="Button1_Click" Text="全部栏位" />
        <asp:Button ID="Button2" runat="server" OnClick="Button2_Click" Text="加入栏位" />
        <asp:Button ID="Button3" runat="server" OnClick="Button3_Click" Text="清空栏位" />
        <asp:Button ID="Button4" runat="server" OnClick="Button4_Click" Text="移除栏位" />
        <asp:Button ID="Button5" runat="server" OnClick="Button5_Click" Text="保存栏位" />
        <label for="ListBox1">业务栏位</label> <asp:ListBox ID="ListBox1" runat="server" />
        <asp:ImageButton ID="imgaddfee" runat="server" OnClick="imgaddfee_Click" AlternateText="新增费用栏位" />
        <asp:GridView ID="gvFee" runat="server" AutoGenerateColumns="false" OnRowCommand="gvFee_RowCommand" OnRowDataBound="gvFee_RowDataBound">
            <Columns>
                <asp:TemplateField><ItemTemplate><asp:RadioButton ID="rbtSelect" runat="server" Text="选择" /></ItemTemplate></asp:TemplateField>
                <asp:TemplateField HeaderText="FIELDNAME"><ItemTemplate><label for="txt_FIELDNAME">FIELDNAME</label> <asp:TextBox ID="txt_FIELDNAME" runat="server" Text='<%# Eval("FIELDNAME") %>' /></ItemTemplate></asp:TemplateField>
                <asp:TemplateField><ItemTemplate>
                    <asp:LinkButton ID="lbSave" runat="server" CommandName="saveCon" CommandArgument='<%# Eval("GID") %>' Text="保存" />
                    <asp:LinkButton ID="lbDelete" runat="server" CommandName="deleteCon" CommandArgument='<%# Eval("GID") %>' Text="删除" />
                </ItemTemplate></asp:TemplateField>
            </Columns>
        </asp:GridView>
        <label for="ListBox4">栏位费用</label> <asp:ListBox ID="ListBox4" runat="server" />
        <asp:Button ID="Button6" runat="server" OnClick="Button6_Click" Text="全部费用" />
        <asp:Button ID="Button7" runat="server" OnClick="Button7_Click" Text="加入费用" />
        <asp:Button ID="Button8" runat="server" OnClick="Button8_Click" Text="清空费用" />
        <asp:Button ID="Button9" runat="server" OnClick="Button9_Click" Text="移除费用" />
        <asp:Button ID="Button10" runat="server" OnClick="Button10_Click" Text="保存费用" />
        <label for="ListBox3">费用名称</label> <asp:ListBox ID="ListBox3" runat="server" />
        <input type="hidden" id="gv_gid" runat="server" />
        <input type="hidden" id="gv_gidfee" runat="server" />
        <asp:LinkButton ID="btgvfee" runat="server" OnClick="btgvfee_Click" Text="载入模块栏位" />
        <asp:LinkButton ID="btgvDetailFee" runat="server" OnClick="btgvDetailFee_Click" Text="载入栏位费用" />
        <input type="hidden" id="Hidden0" runat="server" />
        <input type="hidden" id="Hidden1" runat="server" />
    </form>
    <script type="text/javascript">
        // a row's radio button chooses that module (or that fee column) and loads its fields
        function pick(grid, id) {
            var r = document.getElementById(grid).getElementsByTagName('input');
            for (var i = 0; i < r.length; i++) if (r[i].type == 'radio') r[i].checked = r[i].id == id;
        }
        function onClientClick0(id) { pick('gvModule', id); }
        function onClientClick1(id) { pick('gvFee', id); }
        function getgvFee(gid) { document.getElementById('gv_gid').value = gid; __doPostBack('btgvfee', ''); }
        function getgvDetailFee(gid) { document.getElementById('gv_gidfee').value = gid; __doPostBack('btgvDetailFee', ''); }
    </script>
</body>
</html>
