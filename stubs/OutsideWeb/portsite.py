"""The port's web site (www.qingdaoport.net), for outsideweb.py: the two pages that the program reads
and parses by their table cells line by line (gb2312, CRLF lines, one <td> a line).
FeeCodes/QQCTAdapter.aspx asks the terminal's cargo query of a bill
(/ywzx/qqct/dpcx/cargoDya.jsp?tdh=<bill>: the terminal's containers, then the export manifest) and
WebSearchEngine/SearchEngineAdapter.aspx the customs release query (/ywzx/qqct/dpcx/hgfx.jsp?val=).
They are answered from portsite.json, with "暂无数据" for a bill it doesn't hold.
"""
import json
import os

DATA = json.load(open(os.path.join(os.path.dirname(os.path.abspath(__file__)), "portsite.json"), encoding="utf-8"))


def cells(values, head='<td align="center">'):
    return ["<tr>"] + [head + v + "</td>" for v in values] + ["</tr>"]


def page(title, body):
    return ["<html>", "<head>", '<meta http-equiv="Content-Type" content="text/html; charset=gb2312">',
            "<title>" + title + "</title>", "</head>", "<body>"] + body + ["</body>", "</html>"]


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


def customs(bill):
    rows = DATA["customs"].get(bill)
    if rows is None:
        return page("海关放行", none_found())
    lines = ["<table>"] + cells(["提单号", "箱号", "船名", "航次", "放行件数", "毛重", "放行时间"], '<td align="center" bgcolor="#EFF2FF">')
    for r in rows:
        lines += cells([bill, r["cntrno"], r["vessel"], r["voyage"], r["pkgs"], r["kgs"], r["released"]], '<td height="24" align="center">')
    return page("海关放行", lines + ["</table>"])


def answer(method, path, query, body, headers):
    if path == "/ywzx/qqct/dpcx/cargoDya.jsp":
        lines = cargo(query.get("tdh", [""])[0].strip())
    elif path == "/ywzx/qqct/dpcx/hgfx.jsp":
        lines = customs(query.get("val", [""])[0].strip())
    else:
        return 404, "text/plain; charset=utf-8", ("not found: " + path).encode("utf-8")
    return 200, "text/html; charset=gb2312", "\r\n".join(lines).encode("gb2312")
