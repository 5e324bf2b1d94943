"""The air cargo tracking site (www.cargotrack.example), for outsideweb.py. MvcShipping/MsOpSeae's
GetEFSTATUS gets /home/Review?MawbPrefix=<3 digits>&MawbSerial=<8 digits> and keeps the page from
its <div id="body"> on, under a head of its own. Answered from cargotrack.json: an air waybill's
events, or the site's notice that it knows no such waybill.
"""
import json
import os
from html import escape

DATA = json.load(open(os.path.join(os.path.dirname(os.path.abspath(__file__)), "cargotrack.json"), encoding="utf-8"))


def answer(method, path, query, body, headers):
    if path != "/home/Review":
        return 404, "text/plain; charset=utf-8", ("not found: " + path).encode("utf-8")
    awb = query.get("MawbPrefix", [""])[0].strip() + "-" + query.get("MawbSerial", [""])[0].strip()
    events = DATA["waybills"].get(awb)
    lines = ["<!DOCTYPE html>", "<html>", "<head>", '<meta charset="utf-8" />', "<title>主单货物状态及跟踪</title>",
             '<script src="/Scripts/wb.js" type="text/javascript"></script>', "</head>", "<body>",
             '<div id="header">货物状态查询</div>', '<div id="body">', "<h3>主单号 %s</h3>" % escape(awb)]
    if events is None:
        lines.append('<p class="empty">没有找到该主单的信息</p>')
    else:
        lines += ['<table class="table">', "<tr><th>时间</th><th>地点</th><th>状态</th><th>件数</th><th>重量</th></tr>"]
        lines += ["<tr><td>%s</td><td>%s</td><td>%s</td><td>%s</td><td>%s</td></tr>" % tuple(escape(e[k]) for k in ("time", "place", "status", "pcs", "kgs"))
                  for e in events]
        lines.append("</table>")
    lines += ["</div>", "</body>", "</html>"]
    return 200, "text/html; charset=utf-8", "\r\n".join(lines).encode("utf-8")
