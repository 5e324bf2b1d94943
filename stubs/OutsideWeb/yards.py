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

  www.gfqd.com.cn     MJCZ: GET qdmj.asp?bl=<bill>: a <table> of one "<name>value" cell a row,
                      each container from 箱号 to 集港时间.
  www.qingdaoportec.net
                      XINBADA: POST spcll/spclltdList.action (tdh); MGDG: GET then POST
                      nqoct/qoctdList.action (tdh); the tables "集货动态" and "实际装货信息", a title
                      row, then the containers (XINBADA's number in a link). RUNHAI: GET
                      rhtdList.action?billNo=: the table whose heads name 船名, the packages,
                      weight and volume in cells 4-6.
  www.qqct.com.cn     QQCT: GET cn/yewuxinxi_02_02.aspx?Panel=13&paramstr=strMTJCKHW%3d<bill>: the
                      table "tableGrid" (number after a checkbox, type in cell 5, weight in cell 11).
  www.medlog.com.cn   GLCZ: GET querydata/billquerysearch.aspx (its __VIEWSTATE), POST the bill
                      (ctl00$Maincontent$txtBillNo): "实际装货信息" up to "合计", or "暂无相关数据".
  www.qdzh-logistics.com
                      ZHENGHUA: GET then POST search/searchBillCase!findByBillNo (tidan): the
                      table after the heads' last "特殊用箱要求", a 总计 row at its end.
  www.worldex.com.cn  YIHANG (also YZH, LUYI): GET glj/querydata/billquerysearch.aspx (its
                      __VIEWSTATE), POST the bill: "实际装货信息", its heads, then the containers
                      or '<b style="color:Red">暂无相关数据</b>', then 合计.
  www.ssqd.cn         SSCZ: GET agentui.aspx?bl=<bill>: a <table> of one <name>value</name> cell a
                      row, each container from 箱号 to 集港时间.
  www.sjhlco.com      JINHENG: GET InfoService, POST InfoService/blinfo (BL_NO): after
                      "集装箱信息" the containers' table and the loading table, plain <td> cells.
  www.ictsiyantai.com YANTAIYARD: POST search/index_common_ingate.asp, index_me_gate.asp and
                      index_gi_container.asp (bill_no), then index_common_ship.asp (container_no)
                      for each container: the table "dgdList6" of each.
  sd.sinotrans.com    WAIYUN: GET sdweb/HomePage/CntrYardQuery/QueryByBlno.aspx?Blno= (then
                      QueryByBlnoHistory.aspx): "装箱单信息", "箱动态信息", "重箱返场信息", each a table
                      or "No Record...". The code names the host www.sd.sinotrans.com, and so does
                      GANGWAN's query of www.penavicogw.com (提单查询-2/?billno=), which therefore
                      reaches this host: after "备注：" the tables of containers (C) and of
                      cargo (E).
  www.qdxdf.net       XDF: GET SystemQuery.aspx (its __VIEWSTATE), POST the bill
                      (ctl00$ContentPlaceHolder1$BillNoTextBox): the grid GridView4 as KEYUN's.
  www.szx.net.cn      SZX: POST Default.aspx (ctl00$Maincontent$txtBillNo): "实际装货信息".
  www.yydy.com        DAYA: GET dyxt/ (its hidden fields), POST them with tdh: the grid GridView8
                      (the number in a link in cell 2, packages as 0.000).
  www.jetty-b.example JIEFENG: GET Search/YD_BLQueryGrid.aspx?blno=: the grid id="Grid3".
  203.0.113.15:8086   LUHAI: POST root/jsp/mainframe.jsp (strlogname, strpwd: the login; a wrong
                      one is refused without a session), then search/search0402.jsp (BillNo) with
                      the session: the table "table5", each cell's value in a <font>.
  www.jetty-e.example ZHONGCHUANG: GET WebApp/LoginNew.aspx (the session), POST
                      zcxt/query/ExportUsual.aspx (_ctl0:ContentPlaceHolder1:TextBox1): the grids
                      gvExprestu (containers) and gvShiZhuang (their cargo), heads in <th>.
  222.173.95.226:8889 HANJIN: POST cntaoyd/renew/CheckBlNo.jsp (frm_bl_no): the containers after
                      "集装箱信息：" and the cargo table id="table1" with its 合计 row.

Answered from yards.json (each bill, the yard that holds it and its containers: number, size,
type, seal, tare, packages, weight, volume; the accounts a yard's login lets in); another bill
gives the page without its rows.
"""
import json
import os
import uuid
from urllib.parse import parse_qs

DATA = json.load(open(os.path.join(os.path.dirname(os.path.abspath(__file__)), "yards.json"), encoding="utf-8"))
SESSIONS = set()
HTML = "text/html; charset=utf-8"


def held(yard, bill):
    """The containers of a bill that the records give to this yard, None for any other bill."""
    b = DATA["bills"].get(bill)
    return b["containers"] if b and b["yard"] == yard else None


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
    ctns = held("qqctu", bill)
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
    ctns = held("stxkeyun", bill)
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


def not_found(path):
    return 404, "text/plain; charset=utf-8", ("not found: " + path).encode("utf-8"), []


def form_of(body, encoding="gbk"):
    return {k: v[0] for k, v in parse_qs(body.decode(encoding, "replace")).items()}


def gfqd(method, path, query, body, headers):
    if path != "/qdmj.asp":
        return not_found(path)
    ctns = held("mjcz", query.get("bl", [""])[0].strip()) or []
    lines = ["<table>"]
    for c in ctns:
        for name, value in [("箱号", c["cntrno"]), ("尺寸", c["size"]), ("箱型", c["type"]), ("皮重", c["tare"]), ("件数", c["pkgs"]),
                            ("重量", c["kgs"]), ("尺码", c["cbm"]), ("铅封号", c["seal"]), ("集港时间", "2026-02-05 09:00")]:
            lines.append("<tr><td><%s>%s</td></tr>" % (name, value))
    return gbk_page("集港查询", lines + ["</table>"])


def collected_and_loaded(ctns, first):
    """The two tables of the port's yard pages: containers in, then loaded; first wraps the number."""
    cell = '<td align="center">%s</td>'
    lines = ['<table class="list">', '<tr><td class="title" colspan="5">集货动态</td></tr>']
    lines += ["<tr>" + first(c["cntrno"]) + "".join(cell % c[k] for k in ("size", "type", "tare", "seal")) + "</tr>" for c in ctns]
    lines += ["</table>", '<table class="list">', '<tr><td class="title" colspan="5">实际装货信息</td></tr>']
    lines += ["<tr>" + first(c["cntrno"]) + "".join(cell % c[k] for k in ("seal", "pkgs", "kgs", "cbm")) + "</tr>" for c in ctns]
    return lines + ["</table>"]


def portec(method, path, query, body, headers):
    form = form_of(body) if method == "POST" else {}
    if path == "/spcll/spclltdList.action":   # XINBADA: the number in a link after a checkbox
        ctns = held("xinbada", form.get("tdh", "").strip())
        link = lambda n: '<td align="center"><input type="checkbox" name="ids"><a href="ctnDetail.action?xh=%s">%s</a></td>' % (n, n)
        return gbk_page("新霸达 提单查询", collected_and_loaded(ctns, link) if ctns else ["<div>暂无数据</div>"])
    if path == "/nqoct/qoctdList.action":     # MGDG: a session from the first GET, then the query
        if method != "POST":
            return gbk_page("提单查询", ['<form method="post" action="qoctdList.action"><input name="tdh"></form>'], new_session("JSESSIONID"))
        ctns = held("mgdg", form.get("tdh", "").strip())
        return gbk_page("提单查询", collected_and_loaded(ctns, lambda n: '<td align="center">%s</td>' % n) if ctns else ["<div>暂无数据</div>"])
    if path == "/rhtdList.action":             # RUNHAI: heads always, a row a container held
        ctns = held("runhai", query.get("billNo", [""])[0].strip()) or []
        lines = ['<table width="100%" border="0" cellpadding="0" cellspacing="1" class="list" style="border-collapse:collapse; font-size:12px; color:#333333">',
                 "<tr><td class=\"head\">提单号</td><td class=\"head\">箱号</td><td class=\"head\">船名</td><td class=\"head\">件数</td><td class=\"head\">重量</td><td class=\"head\">体积</td></tr>"]
        lines += ["<tr>" + "".join("<td>%s&nbsp;</td>" % v for v in (c["bill"], c["cntrno"], "RUNHAI", c["pkgs"], c["kgs"], c["cbm"])) + "</tr>"
                  for c in [dict(x, bill=query.get("billNo", [""])[0].strip()) for x in ctns]]
        return gbk_page("润海 提单查询", lines + ["</table>"])
    return not_found(path)


def qqct(method, path, query, body, headers):
    if path != "/cn/yewuxinxi_02_02.aspx":
        return not_found(path)
    bill = query.get("paramstr", [""])[0]
    bill = bill[len("strMTJCKHW="):] if bill.startswith("strMTJCKHW=") else ""
    lines = ['<table id="tableGrid" class="grid">',
             "<tr>" + "".join("<th>%s</th>" % h for h in ["箱号", "提单号", "铅封号", "尺寸", "箱型", "持箱人", "进场时间", "船名", "航次", "卸货港", "重量"]) + "</tr>"]
    for c in held("qqct", bill.strip()) or []:
        lines.append("<tr>" + '<td><input type="checkbox" name="sel">%s</td>' % c["cntrno"] + "".join("<td>%s</td>" % v for v in (
            bill, c["seal"], c["size"], c["size"] + c["type"], "QQCT", "2026-02-05 09:00", "COSCO ASIA", "V01", "HAMBURG", c["kgs"])) + "</tr>")
    return aspx_page("前湾集装箱码头", lines + ["</table>"])


def medlog(method, path, query, body, headers):
    if path != "/querydata/billquerysearch.aspx":
        return not_found(path)
    if method != "POST":
        return aspx_page("提单查询", ['<input name="ctl00$Maincontent$txtBillNo" type="text" />'], uuid.uuid4().hex)
    bill = form_of(body, "utf-8").get("ctl00$Maincontent$txtBillNo", "").strip()
    ctns = held("glcz", bill)
    # under its title row the containers straight away (序号, 箱号, 尺寸, 箱型, 铅封号, 件数, 包装), then 合计
    lines = ['<table class="grid">', '<tr><td colspan="7"><b>实际装货信息</b></td></tr>']
    if not ctns:
        lines.append('<tr><td><b style="color:Red">暂无相关数据</b></td></tr>')
    for i, c in enumerate(ctns or [], 1):
        lines.append("<tr><td><span>%d</span></td>" % i + "".join("<td>%s</td>" % v for v in (c["cntrno"], c["size"], c["type"], c["seal"], c["pkgs"], "CARTONS")) + "</tr>")
    lines += ['<tr><td><span>合计：</span></td><td colspan="6">%d</td></tr>' % len(ctns or []), "</table>"]
    return aspx_page("提单查询", lines)


def qdzh(method, path, query, body, headers):
    if path != "/search/searchBillCase!findByBillNo":
        return not_found(path)
    heads = ["序号", "提单号", "尺寸", "箱型", "箱号", "铅封号", "皮重", "件数", "重量", "体积", "特殊用箱要求"]
    lines = ['<table class="list">', "<tr>" + "".join("<th>%s</th>" % h for h in heads) + "</tr>"]
    if method == "POST":
        bill = form_of(body, "utf-8").get("tidan", "").strip()
        ctns = held("zhenghua", bill) or []
        for i, c in enumerate(ctns, 1):
            lines.append("<tr>" + "".join("<td>%s</td>" % v for v in (i, bill, c["size"], c["type"], c["cntrno"], c["seal"], c["tare"], c["pkgs"], c["kgs"], c["cbm"], "")) + "</tr>")
        lines.append("<tr><td></td><td>总计：</td><td></td><td></td><td>%d</td><td></td><td></td><td></td><td></td><td></td><td></td></tr>" % len(ctns))
    return aspx_page("正华物流 提单查询", lines + ["</table>"], None if method == "POST" else uuid.uuid4().hex)


def worldex(method, path, query, body, headers):
    if path != "/glj/querydata/billquerysearch.aspx":
        return not_found(path)
    if method != "POST":
        return aspx_page("提单查询", ['<input name="ctl00$Maincontent$txtBillNo" type="text" />'], uuid.uuid4().hex)
    bill = form_of(body, "utf-8").get("ctl00$Maincontent$txtBillNo", "").strip()
    ctns = held("yihang", bill)
    lines = ['<table id="tbZHXX" class="grid">', '<tr><td colspan="9"><b>实际装货信息</b></td></tr>',
             "<tr>" + "".join("<th>%s</th>" % h for h in ["序号", "箱号", "尺寸", "箱型", "铅封号", "件数", "包装", "重量", "体积"]) + "</tr>"]
    if not ctns:
        lines.append('<tr><td colspan="9"><b style="color:Red">暂无相关数据</b></td></tr>')
    for i, c in enumerate(ctns or [], 1):
        lines.append("<tr><td><span>%d</span></td>" % i + "".join("<td>%s</td>" % c[k] for k in ("cntrno", "size", "type", "seal", "pkgs")) +
                     "<td>CARTONS</td>" + "".join("<td>%s</td>" % c[k] for k in ("kgs", "cbm")) + "</tr>")
    lines += ['<tr><td>合计：</td><td colspan="8">%d</td></tr>' % len(ctns or []), "</table>"]
    return aspx_page("提单查询", lines)


def ssqd(method, path, query, body, headers):
    if path != "/agentui.aspx":
        return not_found(path)
    lines = ["<table>"]
    for c in held("sscz", query.get("bl", [""])[0].strip()) or []:
        for name, value in [("箱号", c["cntrno"]), ("尺寸", c["size"]), ("箱型", c["type"]), ("皮重", c["tare"]), ("总件数", c["pkgs"]),
                            ("重量", c["kgs"]), ("总尺码", c["cbm"]), ("铅封号", c["seal"]), ("集港时间", "2026-02-05 09:00")]:
            lines.append("<tr><td><%s>%s</%s></td></tr>" % (name, value, name))
    return aspx_page("集港查询", lines + ["</table>"])


def sjhl(method, path, query, body, headers):
    if path == "/InfoService":
        return 200, HTML, b"<html><body><form method=\"post\" action=\"InfoService/blinfo\"><input name=\"BL_NO\"></form></body></html>", \
            new_session("JSESSIONID")
    if path != "/InfoService/blinfo":
        return not_found(path)
    ctns = held("jinheng", form_of(body, "utf-8").get("BL_NO", "").strip()) or []
    lines = ["<h3>集装箱信息</h3>", "<table>",
             "<tr>" + "".join("<th>%s</th>" % h for h in ["序号", "箱号", "尺寸", "箱型", "持箱人", "空重", "铅封号", "进场时间", "出场时间", "堆位", "状态", "皮重"]) + "</tr>"]
    lines += ["<tr>" + "".join("<td>%s</td>" % v for v in (i, c["cntrno"], c["size"], c["type"], "SJHL", "E", c["seal"], "2026-02-03 08:00", "", "A01", "重", c["tare"])) + "</tr>"
              for i, c in enumerate(ctns, 1)]
    lines += ["</table>", "<h3>装箱信息</h3>", "<table>",
              "<tr>" + "".join("<th>%s</th>" % h for h in ["序号", "箱号", "尺寸", "箱型", "铅封号", "件数", "重量", "体积", "包装", "皮重"]) + "</tr>"]
    lines += ["<tr>" + "".join("<td>%s</td>" % v for v in (i, c["cntrno"], c["size"], c["type"], c["seal"], c["pkgs"], c["kgs"], c["cbm"], "CTNS", c["tare"])) + "</tr>"
              for i, c in enumerate(ctns, 1)]
    lines.append("</table>")
    return 200, HTML, "\r\n".join(["<html>", "<body>"] + lines + ["</body>", "</html>"]).encode("utf-8"), []


def ictsi(method, path, query, body, headers):
    form = form_of(body, "gb2312")
    kinds = {"普通箱": "GP", "超高箱": "HC"}
    name = {v: k for k, v in kinds.items()}
    cell = "<td>%s</td>"
    lines = ['<table id="dgdList6" class="list">']
    if path in ("/search/index_common_ingate.asp", "/search/index_me_gate.asp", "/search/index_gi_container.asp"):
        bill = form.get("bill_no", "").strip()
        b = DATA["bills"].get(bill) if held("yantaiyard", bill) else None
        lines.append("<tr>" + "".join("<th>%s</th>" % h for h in range(1, 20)) + "</tr>")
        for i, c in enumerate(b["containers"] if b else [], 1):
            if path.endswith("gi_container.asp"):   # the yard's containers: status in cell 12, seal in 19
                values = [i, c["cntrno"], c["size"], name[c["type"]], "", "", "", "", "", "", "", "重箱", "", "", "", "", "", "", c["seal"]]
            else:                                     # the gates: in or out, vessel, voyage, truck
                values = [i, c["cntrno"], c["size"], name[c["type"]], "", b["gate"], "", b["vessel"], b["voyage"], "", "", "", "", b["truck"], "集卡"]
            lines.append("<tr>" + "".join(cell % v for v in values) + "</tr>")
    elif path == "/search/index_common_ship.asp":   # a container's loading: its bill, on board and departure
        cntr = form.get("container_no", "").strip()
        lines.append("<tr>" + "".join("<th>%s</th>" % h for h in range(1, 10)) + "</tr>")
        for bill, b in DATA["bills"].items():
            for c in b["containers"] if b["yard"] == "yantaiyard" else []:
                if c["cntrno"] == cntr:
                    lines.append('<tr class="row">' + "".join(cell % v for v in (1, "", bill, cntr, "", "", "", b["onboard"], b["etd"])) + "</tr>")
    else:
        return not_found(path)
    return gbk_page("烟台港集装箱查询", lines + ["</table>"])


def grid4(bill, ctns):
    """The ASP.NET grid ctl00_ContentPlaceHolder1_GridView4 of KEYUN's and XDF's pages."""
    lines = ['<table cellspacing="0" rules="all" border="1" id="ctl00_ContentPlaceHolder1_GridView4">',
             "<tr><th>序号</th><th>提单号</th><th>箱号</th><th>铅封号</th><th>箱型</th><th>件数</th><th>重量</th><th>体积</th></tr>"]
    for i, c in enumerate(ctns, 1):
        lines.append("<tr>" + "".join("<td>%s</td>" % v for v in ['<span>%d</span>' % i, bill, c["cntrno"], c["seal"], c["size"] + "'" + c["type"],
                                                                  c["pkgs"], c["kgs"], c["cbm"]]) + "</tr>")
    return lines + ["</table>"]


def sinotrans(method, path, query, body, headers):
    none = '<table class="grid"><tr><td>No Record...</td></tr></table>'
    if path.endswith("/CntrYardQuery/QueryByBlno.aspx") or path.endswith("/CntrYardQuery/QueryByBlnoHistory.aspx"):
        bill = query.get("Blno", [""])[0].strip()
        ctns = held("waiyun", bill) if path.endswith("QueryByBlno.aspx") else None
        lines = ["<div>装箱单信息</div>"]
        if ctns:
            lines += ['<table class="grid">', "<tr>" + "".join("<th>%s</th>" % h for h in ["序号", "箱号", "铅封号", "尺寸", "箱型", "提单号", "件数", "重量", "体积"]) + "</tr>"]
            lines += ["<tr>" + "".join("<td>%s</td>" % v for v in (i, c["cntrno"], c["seal"], c["size"], c["type"], bill, c["pkgs"] + ".00", c["kgs"], c["cbm"])) + "</tr>"
                      for i, c in enumerate(ctns, 1)]
            lines.append("</table>")
        else:
            lines.append(none)
        lines += ["<div>箱动态信息</div>", none, "<div>重箱返场信息</div>", none]
        return gbk_page("外运 堆场查询", lines)
    if path == "/%E6%8F%90%E5%8D%95%E6%9F%A5%E8%AF%A2-2/" or path == "/提单查询-2/":   # GANGWAN (penavicogw.com)
        bill = query.get("billno", [""])[0].strip()
        ctns = held("gangwan", bill)
        if ctns is None:
            return 200, HTML, "<html><body><p>没有找到提单信息</p><form></form></body></html>".encode("utf-8"), []
        lines = ['<table class="bill"><tr><td>提单号</td><td>%s</td></tr><tr><td>备注：</td><td></td></tr></table>' % bill,
                 '<table class="c">', "<tr><th>序号</th><th>箱号</th><th>尺寸</th><th>箱型</th><th>皮重</th><th>铅封号</th></tr>"]
        lines += ["<tr>" + "".join("<td>%s</td>" % v for v in (i, c["cntrno"], c["size"], c["type"], c["tare"], c["seal"])) + "</tr>" for i, c in enumerate(ctns, 1)]
        lines += ["</table>", '<table class="e">', "<tr><th>箱号</th><th>提单号</th><th>件数</th><th>重量</th><th>体积</th></tr>"]
        lines += ["<tr>" + "".join("<td>%s</td>" % v for v in (c["cntrno"], bill, c["pkgs"], c["kgs"], c["cbm"])) + "</tr>" for c in ctns]
        lines += ["</table>", '<div class="foot">港湾物流</div>', '<form method="get"><input name="billno" value="%s"></form>' % bill]
        return 200, HTML, "\r\n".join(["<html>", "<body>"] + lines + ["</body>", "</html>"]).encode("utf-8"), []
    return not_found(path)


def qdxdf(method, path, query, body, headers):
    if path != "/SystemQuery.aspx":
        return not_found(path)
    if method != "POST":
        return aspx_page("现代物流 系统查询", ['<input name="ctl00$ContentPlaceHolder1$BillNoTextBox" type="text" />'], uuid.uuid4().hex)
    bill = form_of(body, "utf-8").get("ctl00$ContentPlaceHolder1$BillNoTextBox", "").strip()
    ctns = held("xdf", bill)
    return aspx_page("现代物流 系统查询", ["<h3>装箱信息</h3>"] + (grid4(bill, ctns) if ctns else ["<span>没有该提单的装箱信息</span>"]))


def szx(method, path, query, body, headers):
    if path != "/Default.aspx":
        return not_found(path)
    bill = form_of(body, "utf-8").get("ctl00$Maincontent$txtBillNo", "").strip() if method == "POST" else ""
    lines = ['<table class="GridView">', '<tr><td colspan="9"><b>实际装货信息</b></td></tr>']
    lines += ["<tr>" + "".join("<td>%s</td>" % v for v in ('<span>%d</span>' % i, c["cntrno"], c["size"], c["type"], c["seal"], c["pkgs"], "CTNS", c["kgs"], c["cbm"])) + "</tr>"
              for i, c in enumerate(held("szx", bill) or [], 1)]
    return aspx_page("四站 提单查询", lines + ["</table>"])


def yydy(method, path, query, body, headers):
    if path != "/dyxt/":
        return not_found(path)
    if method != "POST":
        return aspx_page("大亚 单据查询", ['<input type="text" name="tdh" />'], uuid.uuid4().hex)
    bill = form_of(body, "utf-8").get("tdh", "").strip()
    ctns = held("daya", bill)
    if not ctns:
        return aspx_page("大亚 单据查询", ["<span>没有找到该提单</span>"])
    lines = ['<table class="GridViewStyle" cellspacing="0" rules="all" border="1" id="GridView8">',
             "<tr>" + "".join("<th>%s</th>" % h for h in ["序号", "箱号", "提单号", "箱型", "持箱人", "皮重", "铅封号", "包装", "件数", "重量", "体积"]) + "</tr>"]
    lines += ["<tr>" + "".join("<td>%s</td>" % v for v in (i, '<a href="#">%s</a>' % c["cntrno"], bill, c["size"] + c["type"], "DAYA", c["tare"], c["seal"],
                                                           "CARTONS", c["pkgs"] + ".000", c["kgs"], c["cbm"])) + "</tr>" for i, c in enumerate(ctns, 1)]
    return aspx_page("大亚 单据查询", lines + ["</table>"])


def jettyb(method, path, query, body, headers):
    if path != "/Search/YD_BLQueryGrid.aspx":
        return not_found(path)
    ctns = held("jiefeng", query.get("blno", [""])[0].strip())
    lines = ['<table id="Grid3" class="grid">' if ctns else "<div>无数据</div>"]
    if ctns:
        lines.append("<tr>" + "".join("<th>%s</th>" % h for h in ["序号", "箱号", "箱型", "尺寸", "铅封号", "件数", "包装", "重量", "体积"]) + "</tr>")
        lines += ["<tr>" + "".join("<td>%s</td>" % v for v in ("<span>%d</span>" % i, c["cntrno"], c["type"], c["size"], c["seal"], c["pkgs"], "CTNS", c["kgs"], c["cbm"])) + "</tr>"
                  for i, c in enumerate(ctns, 1)]
        lines.append("</table>")
    return aspx_page("杰丰码头 提单查询", lines)


def luhai(method, path, query, body, headers):
    form = form_of(body, "gb2312")
    if path == "/root/jsp/mainframe.jsp":
        if method == "POST" and form.get("strlogname") and DATA["accounts"]["luhai"].get(form["strlogname"]) == form.get("strpwd"):
            return gbk_page("路海码头", ["<frameset><frame src=\"search/search0402.jsp\"></frameset>"], new_session("JSESSIONID"))
        return gbk_page("路海码头 登录", ['<font color="red">用户名或密码错误</font>', '<form method="post" action="mainframe.jsp">',
                                        '<input name="strlogname"><input name="strpwd" type="password"></form>'])
    if path != "/root/jsp/search/search0402.jsp":
        return not_found(path)
    if cookie(headers, "JSESSIONID") not in SESSIONS:   # not signed in: the login page
        return gbk_page("路海码头 登录", ['<form method="post" action="../mainframe.jsp"><input name="strlogname"><input name="strpwd" type="password"></form>'])
    bill = form.get("BillNo", "").strip()
    font = "<td><font>%s</font></td>"
    lines = ['<table id="table5" width="100%" border="1">',
             "<tr>" + "".join(font % h for h in ["序号", "箱号", "提单号", "尺寸", "箱型", "铅封号", "皮重", "船名", "航次", "件数", "重量", "体积"]) + "</tr>"]
    lines += ["<tr>" + "".join(font % v for v in (i, c["cntrno"], bill, c["size"], c["type"], c["seal"], c["tare"], "COSCO ASIA", "V01", c["pkgs"], c["kgs"], c["cbm"])) + "</tr>"
              for i, c in enumerate(held("luhai", bill) or [], 1)]
    return gbk_page("路海码头 提单查询", lines + ["</table>"])


def jettye(method, path, query, body, headers):
    if path == "/WebApp/LoginNew.aspx":
        return aspx_page("中创 登录", ['<input name="txtUser" type="text" />'], uuid.uuid4().hex)
    if path != "/zcxt/query/ExportUsual.aspx":
        return not_found(path)
    bill = form_of(body, "utf-8").get("_ctl0:ContentPlaceHolder1:TextBox1", "").strip()
    ctns = held("zhongchuang", bill) or []
    lines = ['<table id="_ctl0_ContentPlaceHolder1_gvExprestu" class="grid">',
             "<tr>" + "".join("<th>%s</th>" % h for h in ["序号", "箱号", "提单号", "箱型", "持箱人", "铅封号"]) + "</tr>"]
    lines += ["<tr>" + "".join("<td>%s</td>" % v for v in (i, c["cntrno"], bill, c["size"] + c["type"], "ZC", c["seal"])) + "</tr>" for i, c in enumerate(ctns, 1)]
    lines += ["</table>", '<table id="_ctl0_ContentPlaceHolder1_gvShiZhuang" class="grid">',
              "<tr>" + "".join("<th>%s</th>" % h for h in ["序号", "箱号", "提单号", "铅封号", "船名", "皮重", "航次", "卸货港", "包装", "件数", "重量", "体积"]) + "</tr>"]
    lines += ["<tr>" + "".join("<td>%s</td>" % v for v in (i, c["cntrno"], bill, c["seal"], "COSCO ASIA", c["tare"], "V01", "HAMBURG", "CTNS", c["pkgs"], c["kgs"], c["cbm"])) + "</tr>"
              for i, c in enumerate(ctns, 1)]
    return aspx_page("中创 出口查询", lines + ["</table>"])


def hanjin(method, path, query, body, headers):
    if path != "/cntaoyd/renew/CheckBlNo.jsp":
        return not_found(path)
    bill = form_of(body).get("frm_bl_no", "").strip()
    ctns = held("hanjin", bill)
    if not ctns:
        return gbk_page("提单查询", ["<p>提单号 %s 不存在</p>" % bill])
    pick = '<td><input type="radio" name="cntr">%s</td>'
    lines = ["<p>集装箱信息：</p>", '<table border="1">', "<tr><th>序号</th><th>箱号</th><th>铅封号</th><th>尺寸</th><th>箱型</th><th>皮重</th></tr>"]
    lines += ["<tr><td>%d</td>" % i + pick % c["cntrno"] + "".join("<td>%s</td>" % v for v in (c["seal"], c["size"], c["size"] + c["type"], c["tare"])) + "</tr>"
              for i, c in enumerate(ctns, 1)]
    lines += ["</table>", '<table id="table1" border="1">',
              "<tr><th>序号</th><th>提单号</th><th>船名</th><th>箱号</th><th>铅封号</th><th>包装</th><th>件数</th><th>重量</th><th>体积</th></tr>"]
    lines += ["<tr><td>%d</td>" % i + "".join("<td>%s</td>" % v for v in (bill, "HANJIN")) + pick % c["cntrno"] +
              "".join("<td>%s</td>" % v for v in (c["seal"], "CTNS", c["pkgs"], "{:,}".format(int(c["kgs"])), c["cbm"])) + "</tr>" for i, c in enumerate(ctns, 1)]
    lines += ["<tr><td><b>合计</b></td><td></td><td></td><td></td><td></td><td></td><td>%d</td><td></td><td></td></tr>" % sum(int(c["pkgs"]) for c in ctns), "</table>"]
    return gbk_page("提单查询", lines)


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
        ctns = held("keyun", bill)
        lines += grid4(bill, ctns) if ctns else ['<span id="ctl00_ContentPlaceHolder1_lblMsg">没有该提单的装箱信息</span>']
        return aspx_page("出口提单装箱信息", lines)
    return 404, "text/plain; charset=utf-8", ("not found: " + path).encode("utf-8"), []
