"""The port's web site (www.qingdaoport.net), for outsideweb.py: the two pages that the program reads
and parses by their table cells line by line (gb2312, CRLF lines, one <td> a line).
FeeCodes/QQCTAdapter.aspx asks the terminal's cargo query of a bill
(/ywzx/qqct/dpcx/cargoDya.jsp?tdh=<bill>: the terminal's containers, then the export manifest) and
WebSearchEngine/SearchEngineAdapter.aspx the customs release query (/ywzx/qqct/dpcx/hgfx.jsp?val=).
MvcShipping/MsOpSeae shows four of the port's query pages whole, cut from the first "<table"
(the site's banner, closed by "</TBODY>\r\n</TABLE>") and its <form>: the terminals' bill queries
qqctDp.jsp (GET tdh, GetQQCTBILL) and qqctuDp.jsp (POST tdh, GetQQCTUBILL), the customs release
hgfx.jsp (POST val and s_type, GetQQCTQQCTUBILL) and the vessel schedule shipcx.jsp (POST
vessel_name and voyage_number, GetQDVESSEL).
MsOpSeaeDAL's yards MGCZ and GLR (GetyardidctnList) post tdh to cargoDyaMgcz.jsp and cargoDyaGlr.jsp
and read their "实际装货信息"
table by plain <td> cells (its title's row open, two rows of heads; type before size: it writes CTNALL as cell 5 + cell 4).
CHANGRONG posts tdh to crpcx.jsp: "装箱单信息" as that page (the number in a link after a checkbox).
They are answered from portsite.json, with "暂无数据" for a bill or a vessel it doesn't hold.
"""
import json
import os
from urllib.parse import parse_qs

DATA = json.load(open(os.path.join(os.path.dirname(os.path.abspath(__file__)), "portsite.json"), encoding="utf-8"))


def cells(values, head='<td align="center">'):
    return ["<tr>"] + [head + v + "</td>" for v in values] + ["</tr>"]


def page(title, body, form=None):
    head = ["<html>", "<head>", '<meta http-equiv="Content-Type" content="text/html; charset=gb2312">',
            "<title>" + title + "</title>",
            '<link href="/common/css/style2009.css" rel="stylesheet" type="text/css">',
            '<link href="/common/css/table.css" rel="stylesheet" type="text/css">',
            '<script src="/common/js/common.js" type="text/javascript"></script>', "</head>", "<body>"]
    if form:   # the site's banner and the query's form, which the program cuts off
        action, fields = form
        head += ['<table width="100%" border="0" cellspacing="0" cellpadding="0">', "<TBODY>",
                 '<tr><td class="banner">青岛港 业务中心</td></tr>', "</TBODY>", "</TABLE>",
                 '<form name="form1" method="post" action="%s">' % action]
        head += ['%s<input type="text" name="%s" value="">' % (label, name) for label, name in fields]
        head += ['<input type="submit" value="查询">', "</form>"]
    return head + body + ["</body>", "</html>"]


def none_found():
    return ["<table>", '<tr><td align="left">暂无数据</td></tr>', "</table>"]


def cargo(bill):
    b = DATA["cargo"].get(bill)
    if b is None:
        return page("货物动态", none_found())
    lines = ["<table>", '<tr><td class="title">码头信息</td></tr>']
    lines += cells(["序号", "船名", "航次", "提单号", "箱号", "尺寸", "箱型", "箱主", "铅封号", "箱皮重", "整箱重", "码头放行",
                    "类别", "卸货港", "当前位置", "入港类别", "入港时间", "出港类别", "装船时间", "堆存天"])
    for i, c in enumerate(b["containers"], 1):
        lines += cells([str(i), b["vessel"], b["voyage"], bill, c["cntrno"], c["size"], c["type"], c["owner"], c["seal"], c["tare"],
                        c["gross"], "已放行", "出口", "HAMBURG", "堆场", "进港", b["received"], "装船", b["departed"], "3"])
    lines += ['<tr><td colspan="20">合计：%d</td></tr>' % len(b["containers"]), "</table>"]
    lines += ["<table>", '<tr><td class="title">出口舱单</td></tr>']
    lines += cells(["序号", "接收时间", "船名", "航次", "提单号", "件数", "货重", "体积", "箱号", "尺寸", "箱型", "箱主", "铅封号", "整箱重", "离港时间"])
    for i, c in enumerate(b["containers"], 1):
        lines += cells([str(i), b["received"], b["vessel"], b["voyage"], bill, c["pkgs"], c["kgs"], c["cbm"], c["cntrno"], c["size"],
                        c["type"], c["owner"], c["seal"], c["gross"], b["departed"]])
    lines += ["</table>"]
    return page("货物动态", lines)


def customs(bill, form=None):
    rows = DATA["customs"].get(bill)
    if rows is None:
        return page("海关放行", none_found(), form)
    lines = ["<table>"] + cells(["提单号", "箱号", "船名", "航次", "放行件数", "毛重", "放行时间"], '<td align="center" bgcolor="#EFF2FF">')
    for r in rows:
        lines += cells([bill, r["cntrno"], r["vessel"], r["voyage"], r["pkgs"], r["kgs"], r["released"]], '<td height="24" align="center">')
    return page("海关放行", lines + ["</table>"], form)


def terminal(title, action, bill):
    """A terminal's bill query: the bill's containers in the terminal (from the cargo records)."""
    form = (action, [("提单号", "tdh")])
    b = DATA["cargo"].get(bill)
    if b is None:
        return page(title, none_found(), form)
    lines = ["<table>"] + cells(["提单号", "船名", "航次", "箱号", "尺寸", "箱型", "铅封号", "整箱重", "进港时间"])
    for c in b["containers"]:
        lines += cells([bill, b["vessel"], b["voyage"], c["cntrno"], c["size"], c["type"], c["seal"], c["gross"], b["received"]])
    return page(title, lines + ["</table>"], form)


def loaded(bill):
    """The yard MGCZ's page: the containers loaded for the bill."""
    b = DATA["cargo"].get(bill)
    if b is None:
        return page("货物动态", none_found())
    # the title's row is left open (the program's first row is the heads after it), two rows of heads
    lines = ["<table>", '<tr><td class="title" colspan="10"><b>实际装货信息</b></td>',
             "<tr>" + "".join("<td>%s</td>" % h for h in ["序号", "提单号", "箱号", "箱型", "尺寸", "铅封号", "件数", "包装", "重量", "体积"]) + "</tr>",
             "<tr>" + "".join("<td>%s</td>" % h for h in ["NO.", "B/L NO.", "CNTR NO.", "TYPE", "SIZE", "SEAL NO.", "PKGS", "KIND", "KGS", "CBM"]) + "</tr>"]
    for i, c in enumerate(b["containers"], 1):
        lines.append("<tr>" + "".join("<td>%s</td>" % v for v in [str(i), bill, c["cntrno"], c["type"], c["size"], c["seal"], c["pkgs"], "CARTONS", c["kgs"], c["cbm"]]) + "</tr>")
    return page("货物动态", lines + ["</table>"])


def packed(bill):
    """The yard CHANGRONG's packing list of the bill."""
    b = DATA["cargo"].get(bill)
    if b is None:
        return page("装箱单", none_found())
    # as the loading page: the title's row open, two rows of heads
    lines = ["<table>", '<tr><td class="title" colspan="13"><b>装箱单信息</b></td>',
             "<tr>" + "".join("<td>%s</td>" % h for h in ["箱号", "提单号", "船名", "航次", "尺寸", "箱型", "箱主", "皮重", "包装", "件数", "重量", "体积", "铅封号"]) + "</tr>",
             "<tr>" + "".join("<td>%s</td>" % h for h in ["CNTR NO.", "B/L NO.", "VESSEL", "VOYAGE", "SIZE", "TYPE", "OWNER", "TARE", "KIND", "PKGS", "KGS", "CBM", "SEAL NO."]) + "</tr>"]
    for c in b["containers"]:
        lines.append("<tr>" + '<td><input type="checkbox" name="xh"><a href="#">%s</a></td>' % c["cntrno"] + "".join("<td>%s</td>" % v for v in (
            bill, b["vessel"], b["voyage"], c["size"], c["type"], c["owner"], c["tare"], "CARTONS", c["pkgs"], c["kgs"], c["cbm"], c["seal"])) + "</tr>")
    return page("装箱单", lines + ["</table>"])


def schedule(vessel, voyage):
    """The vessel schedule: the calls of a vessel (and voyage, when given) that the records hold."""
    form = ("shipcx.jsp", [("船名", "vessel_name"), ("航次", "voyage_number")])
    calls = [v for v in DATA["vessels"] if v["vessel"] == vessel.upper() and (voyage == "" or v["voyage"] == voyage.upper())]
    if not vessel or not calls:
        return page("船期查询", none_found(), form)
    lines = ["<table>"] + cells(["船名", "航次", "码头", "泊位", "预计抵港", "预计离港", "截港时间", "实际离港"])
    for v in calls:
        lines += cells([v["vessel"], v["voyage"], v["terminal"], v["berth"], v["eta"], v["etd"], v["closing"], v["departed"]])
    return page("船期查询", lines + ["</table>"], form)


def answer(method, path, query, body, headers):
    if method == "POST":   # the form's fields, as the program posts them (gb2312, not escaped)
        query = dict(query, **parse_qs(body.decode("gb2312", "replace")))
    one = lambda name: query.get(name, [""])[0].strip()
    if path == "/ywzx/qqct/dpcx/hgfx.jsp" and "s_type" in query:
        lines = customs(one("val"), ("hgfx.jsp", [("提单号", "val")]))
    elif path == "/ywzx/qqct/dpcx/qqctDp.jsp":
        lines = terminal("前湾集装箱码头 提单查询", "qqctDp.jsp", one("tdh"))
    elif path == "/ywzx/qqctu/qqctuDp.jsp":
        lines = terminal("前湾联合集装箱码头 提单查询", "qqctuDp.jsp", one("tdh"))
    elif path in ("/ywzx/qqct/dpcx/cargoDyaMgcz.jsp", "/ywzx/qqct/dpcx/cargoDyaGlr.jsp"):
        lines = loaded(one("tdh"))
    elif path == "/ywzx/qqct/dpcx/crpcx.jsp":
        lines = packed(one("tdh"))
    elif path == "/ywzx/ship/shipcx.jsp":
        lines = schedule(one("vessel_name"), one("voyage_number"))
    elif path == "/ywzx/qqct/dpcx/cargoDya.jsp":
        lines = cargo(query.get("tdh", [""])[0].strip())
    elif path == "/ywzx/qqct/dpcx/hgfx.jsp":
        lines = customs(query.get("val", [""])[0].strip())
    else:
        return 404, "text/plain; charset=utf-8", ("not found: " + path).encode("utf-8")
    return 200, "text/html; charset=gb2312", "\r\n".join(lines).encode("gb2312")
