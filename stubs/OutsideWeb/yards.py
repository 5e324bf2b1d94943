"""The yards' own query sites, for outsideweb.py: MvcShipping/MsOpSeae's GetyardidctnList (and
GetyardctnList, through the yard's code set on MsCodeYardDataSet) enter the containers that a
yard's page lists for a bill.

  203.0.113.67:8088   KEYUN: GET Login.aspx gives the session (cookie) and the form's __VIEWSTATE
                      and __EVENTVALIDATION; QD_CfsExportUsualTDHInfo.aspx (POST
                      ctl00$ContentPlaceHolder1$txtTDH, with that session) lists the bill's
                      containers in the table ctl00_ContentPlaceHolder1_GridView4, read by cell
                      position (a first cell of &nbsp; is a blank row); without the session it
                      sends the login page.

  www.qqctu.cc        QQCTU: GET findTdh.action gives the session; POST billNo to it answers the
                      tables "集货动态" (containers in: number, size, type, tare, seal) and
                      "实际装货信息" (loaded: number, seal, packages, weight, volume), each a title
                      row and rows of cells that end in "&nbsp;".
  www.stx-keyun.com   STXKEYUN: GET query/search_bl_no.asp?BL_NO1=<bill> (after a first GET of
                      the page): the table after "装箱信息</font><br>", cells <TD ...>...</td>.

Answered from yards.json (a yard's bills and their containers: number, size, type, seal, tare,
packages, weight, volume); a bill it doesn't hold gives the page without its tables.
"""
import json
import os
import uuid
from urllib.parse import parse_qs

DATA = json.load(open(os.path.join(os.path.dirname(os.path.abspath(__file__)), "yards.json"), encoding="utf-8"))
SESSIONS = set()
HTML = "text/html; charset=utf-8"


def aspx_page(title, body, sid=None):
    lines = ["<html>", "<head>", "<title>" + title + "</title>",
             '<link href="/App_Themes/Default/css/main.css" type="text/css" rel="stylesheet" />', "</head>", "<body>",
             '<form name="aspnetForm" method="post" id="aspnetForm">',
             '<input type="hidden" name="__VIEWSTATE" id="__VIEWSTATE" value="/wEPDwUKMTY1NDU2MTA1MmRk" />',
             '<input type="hidden" name="__EVENTVALIDATION" id="__EVENTVALIDATION" value="/wEWAgLV2Y2BDAKM54rGBg==" />']
    lines += body + ["</form>", "</body>", "</html>"]
    headers = [("Set-Cookie", "ASP.NET_SessionId=%s; path=/; HttpOnly" % sid)] if sid else []
    return 200, HTML, "\r\n".join(lines).encode("utf-8"), headers


def cookie(headers, name):
    return dict(p.strip().partition("=")[::2] for p in (headers.get("Cookie") or "").split(";") if "=" in p).get(name)


def new_session(name):
    sid = uuid.uuid4().hex
    SESSIONS.add(sid)
    return [("Set-Cookie", "%s=%s; Path=/" % (name, sid))]


def gbk_page(title, body, headers=()):
    lines = ["<html>", "<head>", '<meta http-equiv="Content-Type" content="text/html; charset=gbk">', "<title>" + title + "</title>",
             '<link href="../common/css/style.css" rel="stylesheet" type="text/css">', "</head>", "<body>"] + body + ["</body>", "</html>"]
    return 200, "text/html; charset=gbk", "\r\n".join(lines).encode("gbk"), list(headers)


def qqctu(method, path, query, body, headers):
    if path != "/findTdh.action":
        return 404, "text/plain; charset=utf-8", ("not found: " + path).encode("utf-8"), []
    form = ['<form name="form1" method="post" action="findTdh.action">', '提单号<input type="text" name="billNo" value="">',
            '<input type="submit" name="btnQueryBill" value=" 查询 ">', "</form>"]
    if method != "POST" or cookie(headers, "JSESSIONID") not in SESSIONS:   # the first visit: the form and a session
        return gbk_page("提单查询", form, new_session("JSESSIONID"))
    bill = parse_qs(body.decode("gbk", "replace")).get("billNo", [""])[0].strip()
    ctns = DATA["qqctu"].get(bill)
    if ctns is None:
        return gbk_page("提单查询", form + ['<div class="msg">没有查询到该提单的信息</div>'])
    cell = '<td align="center">%s&nbsp;</td>'
    lines = form + ['<table class="list">', '<tr><td class="title" colspan="5">集货动态</td></tr>']
    lines += ["<tr>" + "".join(cell % c[k] for k in ("cntrno", "size", "type", "tare", "seal")) + "</tr>" for c in ctns]
    lines += ["</table>", '<table class="list">', '<tr><td class="title" colspan="5">实际装货信息</td></tr>']
    lines += ["<tr>" + "".join(cell % c[k] for k in ("cntrno", "seal", "pkgs", "kgs", "cbm")) + "</tr>" for c in ctns]
    return gbk_page("提单查询", lines + ["</table>"])


def stxkeyun(method, path, query, body, headers):
    if path != "/query/search_bl_no.asp":
        return 404, "text/plain; charset=utf-8", ("not found: " + path).encode("utf-8"), []
    form = ['<form name="form1" method="get" action="search_bl_no.asp">', '<input type="text" name="BL_NO1">',
            '<input type="submit" name="submit1" value="查询">', "</form>"]
    bill = query.get("BL_NO1", [""])[0].strip()
    ctns = DATA["stxkeyun"].get(bill)
    if not bill:
        return gbk_page("提单查询", form, new_session("ASPSESSIONIDQQ"))
    if ctns is None:
        return gbk_page("提单查询", form + ['<font color="red">无此提单信息</font>'])
    lines = form + ['<font color="#003399">提单 %s 装箱信息</font><br>' % bill, '<table width="100%" border="1">',
                    "<tr>" + "".join("<td>%s</td>" % h for h in ["序号", "箱号", "箱型", "铅封号", "持箱人", "件数", "包装", "重量", "单位", "体积", "皮重"]) + "</tr>"]
    for i, c in enumerate(ctns, 1):
        values = [str(i), c["cntrno"], c["size"] + c["type"], c["seal"], "STX", c["pkgs"], "CTNS", c["kgs"], "KGS", c["cbm"], c["tare"]]
        lines.append("<tr>" + "".join('<TD align="center">%s</td>' % v for v in values) + "</tr>")
    return gbk_page("提单查询", lines + ["</table>"])


def keyun(method, path, query, body, headers):
    if path == "/Login.aspx":
        sid = None
        if not any(p.strip().startswith("ASP.NET_SessionId=") and p.strip()[18:] in SESSIONS for p in (headers.get("Cookie") or "").split(";")):
            sid = uuid.uuid4().hex   # a new visitor: a session of its own
            SESSIONS.add(sid)
        return aspx_page("科运 登录", ['<a id="LBUserPublicLogin" href="javascript:__doPostBack(\'LBUserPublicLogin\',\'\')">公共查询</a>',
                                     '<input name="Login1$UserName" type="text" />', '<input name="Login1$Password" type="password" />'], sid)
    if path == "/QD_CfsExportUsualTDHInfo.aspx":
        cookie = dict(p.strip().partition("=")[::2] for p in (headers.get("Cookie") or "").split(";") if "=" in p)
        if cookie.get("ASP.NET_SessionId") not in SESSIONS:   # no session from the login page: back to it
            return 302, HTML, b"", [("Location", "/Login.aspx")]
        form = {k: v[0] for k, v in parse_qs(body.decode("utf-8", "replace")).items()}
        bill = form.get("ctl00$ContentPlaceHolder1$txtTDH", "").strip()
        lines = ['<input name="ctl00$ContentPlaceHolder1$txtTDH" type="text" value="%s" />' % bill, "<h3>装箱信息</h3>"]
        ctns = DATA["keyun"].get(bill)
        if ctns is None:
            lines.append('<span id="ctl00_ContentPlaceHolder1_lblMsg">没有该提单的装箱信息</span>')
        else:
            lines += ['<table cellspacing="0" rules="all" border="1" id="ctl00_ContentPlaceHolder1_GridView4">',
                      "<tr><th>序号</th><th>提单号</th><th>箱号</th><th>铅封号</th><th>箱型</th><th>件数</th><th>重量</th><th>体积</th></tr>"]
            for i, c in enumerate(ctns, 1):
                lines.append("<tr>" + "".join("<td>%s</td>" % v for v in ['<span>%d</span>' % i, bill, c["cntrno"], c["seal"], c["size"] + "'" + c["type"],
                                                                          c["pkgs"], c["kgs"], c["cbm"]]) + "</tr>")
            lines.append("</table>")
        return aspx_page("出口提单装箱信息", lines)
    return 404, "text/plain; charset=utf-8", ("not found: " + path).encode("utf-8"), []
