#!/usr/bin/env python3
"""Stand-in for the outside web hosts that the program names at fixed addresses, which these
machines can't reach. The program reaches this server as its HTTP proxy (Web.config's
system.net/defaultProxy, 127.0.0.1:OUTSIDE_WEB_PORT; this machine's own servers are reached
directly), and it answers for the hosts it stands in for, each from its own module and small data:

  www.qingdaoport.net      the port's site: its cargo and customs release queries (portsite.py)
  203.0.113.10:54972       the trading system's web service PrineTix.asmx, its WSDL and its SOAP
                           methods ReceiveDoc_direct, ReceiveFee_direct, ReceiveCargo_direct and
                           ReceiveImportInfo_direct (prinetix.py)
  cdp.qdcdc.com, 56.qdcdc.com, bizweb.qdcdc.com
                           the port data centre: its login, the export bill manifest query and the
                           check word picture (qdcdc.py)
  www.cargotrack.example   the air cargo tracking page (cargotrack.py)
  203.0.113.67:8088, www.qqctu.cc, www.stx-keyun.com, www.gfqd.com.cn, www.qingdaoportec.net,
  www.qqct.com.cn, www.medlog.com.cn, www.qdzh-logistics.com, www.worldex.com.cn, www.ssqd.cn,
  www.sjhlco.com, www.ictsiyantai.com, sd.sinotrans.com, www.penavicogw.com, www.qdxdf.net,
  www.szx.net.cn, www.yydy.com, www.jetty-b.example, 203.0.113.15:8086, www.jetty-e.example,
  222.173.95.226:8889
                           the yards' bill queries (yards.py)

Any other host answers 502. Each request that it answers is logged in OUTSIDE_WEB_LOG (a line of
JSON: host, path, and what was sent), so that a test can read back what the program sent.

    python3 outsideweb.py [port] [log]   (default: OUTSIDE_WEB_PORT, else 8181; OUTSIDE_WEB_LOG,
                                          else .run/outsideweb-requests.log)
"""
import json
import os
import sys
import threading
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import urlsplit, parse_qs

sys.path.insert(0, os.path.dirname(os.path.abspath(__file__)))
import portsite   # noqa: E402
import prinetix   # noqa: E402
import qdcdc      # noqa: E402
import cargotrack # noqa: E402
import yards      # noqa: E402

HOSTS = {"www.qingdaoport.net": portsite.answer, "203.0.113.10:54972": prinetix.answer,
         "cdp.qdcdc.com": qdcdc.answer, "56.qdcdc.com": qdcdc.answer, "bizweb.qdcdc.com": qdcdc.answer,
         "www.cargotrack.example": cargotrack.answer, "203.0.113.67:8088": yards.keyun,
         "www.qqctu.cc": yards.qqctu, "www.stx-keyun.com": yards.stxkeyun, "www.gfqd.com.cn": yards.gfqd,
         "www.qingdaoportec.net": yards.portec, "www.qqct.com.cn": yards.qqct, "www.medlog.com.cn": yards.medlog,
         "www.qdzh-logistics.com": yards.qdzh, "www.worldex.com.cn": yards.worldex, "www.ssqd.cn": yards.ssqd,
         "www.sjhlco.com": yards.sjhl, "www.ictsiyantai.com": yards.ictsi, "sd.sinotrans.com": yards.sinotrans,
         "www.sd.sinotrans.com": yards.sinotrans, "www.penavicogw.com": yards.sinotrans, "www.qdxdf.net": yards.qdxdf,
         "www.szx.net.cn": yards.szx, "www.yydy.com": yards.yydy, "www.jetty-b.example": yards.jettyb,
         "203.0.113.15:8086": yards.luhai, "www.jetty-e.example": yards.jettye, "222.173.95.226:8889": yards.hanjin}
PORT = int(sys.argv[1] if len(sys.argv) > 1 else os.environ.get("OUTSIDE_WEB_PORT", "8181"))
LOG = sys.argv[2] if len(sys.argv) > 2 else os.environ.get("OUTSIDE_WEB_LOG", os.path.join(".run", "outsideweb-requests.log"))
LOCK = threading.Lock()


class Handler(BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.0"

    def do_GET(self):
        self.serve(b"")

    def do_POST(self):
        self.serve(self.rfile.read(int(self.headers.get("Content-Length", "0"))))

    def serve(self, body):
        url = urlsplit(self.path)   # a proxy's request names the whole address
        host = (url.netloc or self.headers.get("Host", "")).lower()
        if host.endswith(":80"):
            host = host[:-3]
        handler = HOSTS.get(host)
        if handler is None:
            return self.reply(502, "text/plain; charset=utf-8", ("no such host here: " + host).encode("utf-8"))
        with LOCK:
            with open(LOG, "a", encoding="utf-8") as f:
                f.write(json.dumps({"host": host, "method": self.command, "path": url.path, "query": url.query,
                                    "body": body.decode("utf-8", "replace")}, ensure_ascii=False) + "\n")
        answer = handler(self.command, url.path, parse_qs(url.query), body, self.headers)
        self.reply(*answer)   # status, type, data and, from some hosts, more headers

    def reply(self, status, ctype, data, headers=()):
        self.send_response(status)
        for name, value in headers:
            self.send_header(name, value)
        self.send_header("Content-Type", ctype)
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)


if __name__ == "__main__":
    os.makedirs(os.path.dirname(os.path.abspath(LOG)), exist_ok=True)
    ThreadingHTTPServer(("127.0.0.1", PORT), Handler).serve_forever()
