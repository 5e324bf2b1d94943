<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CodeFeeTemplateSetEdit.aspx.cs" Inherits="CalbeRo.ParameterSet.CodeFeeTemplateSetEdit" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CodeFeeTemplateSetEdit</title>
</head>
<body>
    <form id="form1" runat="server">
        <div id="dvOptype" runat="server"></div>
        <label for="sel_optype">optype</label> <select id="sel_optype" runat="server"><option value="1" selected="selected">海运出口</option><option value="2">海运进口</option><option value="3">报关业务</option></select>
        <div id="dvDescription" runat="server"></div>
        <label for="sel_feetype">feetype</label> <select id="sel_feetype" runat="server"><option value="1" selected="selected">收</option><option value="2">付</option></select>
        <div id="dvType" runat="server"></div>
        <label for="txt_name">name</label> <input type="text" id="txt_name" runat="server" />
        <div id="dvImgUrl" runat="server"></div>
        <label for="txt_description">description</label> <input type="text" id="txt_description" runat="server" />
        <div id="dvCreateUser" runat="server"></div>
        <div id="txt_createuser" runat="server"></div>
        <div id="dvCreateTime" runat="server"></div>
        <div id="txt_createtime" runat="server"></div>
        <div id="dvRemark" runat="server"></div>
        <label for="txt_remark">remark</label> <input type="text" id="txt_remark" runat="server" />
        <input type="button" id="btn_update" runat="server" value="update" />
        <div id="dvAf" runat="server"></div>
        <div id="dvStl" runat="server"></div>
        <div id="dvDf" runat="server"></div>
        <div id="dvRfl" runat="server"></div>
        <div id="mygrid_container_fee" runat="server"></div>
        <input type="hidden" id="h_templateid" runat="server" />
        <input type="hidden" id="h_feecache" runat="server" />
        <input type="hidden" id="h_post" runat="server" />
        <input type="hidden" id="h_feenamecache" runat="server" />
        <input type="hidden" id="h_custcache" runat="server" />
    </form>
</body>
</html>
