"""The port data centre's sites, for outsideweb.py. MvcShipping's manifest status lookups
(MsOpApply's Get56CDCSTATUSList, and Refresh56CDCSTATUSList of MsOpSeae and MsOpApply) log in at
cdp.qdcdc.com/CDP/Login.aspx (POST user_name and password; the session cookie of the answer goes
with the query), then post the export bill query BillExportQuery.aspx (txtBillNo). They read the
table id="tbData" by position: its first row's end and the rest of its tag cut off, the first two
rows skipped (heads), each other row's cells 11-20 the manifest's stages, a first cell "合计："
or '<b style="color:Red">暂无相关数据</b>' dropped. 56.qdcdc.com/cnm serves the same pages.
MsOpSeae's Get56CDCSTATUSList only fetches the check word picture of bizweb.qdcdc.com.
Answered from qdcdc.json: the accounts it lets in, the bills' stages.
"""
import json
import os
import uuid
from urllib.parse import parse_qs

DATA = json.load(open(os.path.join(os.path.dirname(os.path.abspath(__file__)), "qdcdc.json"), encoding="utf-8"))
SESSIONS = set()
HTML = "text/html; charset=utf-8"
# a 1x1 GIF: the check word picture
GIF = (b"GIF89a\x01\x00\x01\x00\x80\x00\x00\xff\xff\xff\x00\x00\x00!\xf9\x04\x01\x00\x00\x00\x00"
       b",\x00\x00\x00\x00\x01\x00\x01\x00\x00\x02\x02D\x01\x00;")
HEADS = ["选择", "序号", "出口提单号", "IMO", "船名", "航次", "总单/分单", "件数", "毛重", "申报单位",
         "预配舱单", "预配状态", "出口运抵报告", "运抵状态", "出口报关状态", "提单放行", "放行状态", "落货改配", "出口装载", "装载状态"]


def page(title, body):
    return "\r\n".join(["<html>", "<head>", '<meta http-equiv="Content-Type" content="text/html; charset=utf-8">',
                        "<title>" + title + "</title>", '<link href="../Css/NewMftQueryStyle.css" rel="stylesheet" type="text/css" />',
                        "</head>", "<body>"] + body + ["</body>", "</html>"]).encode("utf-8")


def login_form(message=""):
    return page("登录", ['<form method="post" action="Login.aspx">', '<span id="lblMsg" style="color:Red">%s</span>' % message,
                       '<input name="user_name" type="text" />', '<input name="password" type="password" />',
                       '<input type="submit" value="登录" />', "</form>"])


def session(headers):
    for part in (headers.get("Cookie") or "").split(";"):
        name, _, value = part.strip().partition("=")
        if name == "ASP.NET_SessionId" and value in SESSIONS:
            return value
    return None


def bill_table(bill):
    rows = ['<table id="tbData" class="grid" cellspacing="0">',
            '<tr><th colspan="10">提单信息</th><th colspan="10">舱单状态</th></tr>',
            "<tr>" + "".join("<th>%s</th>" % h for h in HEADS) + "</tr>",
            '<tr class="tip"><td colspan="20">点击提单号查看明细</td></tr>']
    b = DATA["bills"].get(bill)
    if b is None:
        rows.append('<tr><td colspan="20"><div class="empty"><b style="color:Red">暂无相关数据</b></div></td></tr>')
    else:
        cells = ['<input type="checkbox" name="chkRow" />', "1", bill, b["imo"], b["vessel"], b["voyage"], "总单", b["pkgs"], b["kgs"], b["declarer"],
                 b["prepared"], b["preparedstatus"], b["arrival"], b["arrivalstatus"], b["customs"], b["billclear"], b["billclearstatus"],
                 "", b["load"], b["loadstatus"]]
        rows.append('<tr class="row">' + "".join('<td align="center">%s</td>' % c for c in cells) + "</tr>")
        rows.append('<tr class="total"><td>合计：</td><td colspan="19">1</td></tr>')
    return rows + ["</table>"]


def answer(method, path, query, body, headers):
    if path.startswith("/slip/") and path.endswith("/CheckWord.aspx"):
        return 200, "image/gif", GIF
    area = "/CDP" if path.startswith("/CDP/") else "/cnm"
    form = {k: v[0] for k, v in parse_qs(body.decode("utf-8", "replace")).items()} if method == "POST" else {}
    if path == area + "/Login.aspx":
        if method != "POST":
            return 200, HTML, login_form()
        if DATA["accounts"].get(form.get("user_name")) != form.get("password") or not form.get("password"):
            return 200, HTML, login_form("用户名或密码错误")
        sid = uuid.uuid4().hex
        SESSIONS.add(sid)
        return 200, HTML, page("欢迎", ["<div>登录成功</div>"]), [("Set-Cookie", "ASP.NET_SessionId=%s; path=/; HttpOnly" % sid)]
    if path == area + "/MftQuery/BillExportQuery.aspx":
        if session(headers) is None:   # not signed in: the site sends its login page
            return 200, HTML, login_form()
        bill = form.get("txtBillNo", "").strip()
        return 200, HTML, page("出口提单查询", ['<form method="post" action="BillExportQuery.aspx">',
                                            '<input name="txtBillNo" type="text" value="%s" />' % bill, "</form>"] + bill_table(bill))
    return 404, "text/plain; charset=utf-8", ("not found: " + path).encode("utf-8")
