#!/usr/bin/env python3
"""Stand-in for the port's web site (www.qingdaoport.net), which these machines can't reach.

The program reads two pages of it and parses their table cells line by line (gb2312, CRLF lines,
one <td> a line): FeeCodes/QQCTAdapter.aspx the terminal's cargo query of a bill
(/ywzx/qqct/dpcx/cargoDya.jsp?tdh=<bill>: the terminal's containers, then the export manifest) and
WebSearchEngine/SearchEngineAdapter.aspx the customs release query (/ywzx/qqct/dpcx/hgfx.jsp?val=).
This server answers them from its own small data (data.json beside it) in that form, and "暂无数据"
for a bill it doesn't hold. The code names the site's address itself: it reaches this server as
its HTTP proxy, through Web.config's system.net/defaultProxy (127.0.0.1:PORT_SITE_PORT).

    python3 portsite.py [port]      (default: PORT_SITE_PORT, else 8181; listens on 127.0.0.1)
"""
import json
import os
import sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import urlsplit, parse_qs

HOST = "www.qingdaoport.net"
DATA = json.load(open(os.path.join(os.path.dirname(os.path.abspath(__file__)), "data.json"), encoding="utf-8"))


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


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        url = urlsplit(self.path)   # a proxy's request names the whole address
        host = (url.hostname or self.headers.get("Host", "").split(":")[0]).lower()
        query = parse_qs(url.query)
        if host != HOST:
            return self.answer(502, ["no such host here: " + host])
        if url.path == "/ywzx/qqct/dpcx/cargoDya.jsp":
            return self.answer(200, cargo(query.get("tdh", [""])[0].strip()))
        if url.path == "/ywzx/qqct/dpcx/hgfx.jsp":
            return self.answer(200, customs(query.get("val", [""])[0].strip()))
        return self.answer(404, ["not found: " + url.path])

    def answer(self, status, lines):
        body = "\r\n".join(lines).encode("gb2312")
        self.send_response(status)
        self.send_header("Content-Type", "text/html; charset=gb2312")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)


if __name__ == "__main__":
    port = int(sys.argv[1] if len(sys.argv) > 1 else os.environ.get("PORT_SITE_PORT", "8181"))
    ThreadingHTTPServer(("127.0.0.1", port), Handler).serve_forever()
