#!/usr/bin/env python3
"""Stand-in for EF's web interface, where the sea export EDI screen posts its AFR and AMS filings
(MsOpSeaeEdiDAL.EFWEBPOST: a form of username, key and data, the XML message, posted to
Web.config's appSetting efwebposturl). The receiving system can't be had here: this server takes
each post on 127.0.0.1, keeps the message it received as a file in EF_DIR (<n>-<username>.xml),
and answers "OK <file>", so that a test finds what was sent.

    python3 efpost.py [port] [folder]    (default: EF_POST_PORT, else 2180; EF_DIR, else .run/efpost)
"""
import os
import sys
import threading
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs

PORT = int(sys.argv[1] if len(sys.argv) > 1 else os.environ.get("EF_POST_PORT", "2180"))
FOLDER = sys.argv[2] if len(sys.argv) > 2 else os.environ.get("EF_DIR", os.path.join(".run", "efpost"))
LOCK = threading.Lock()


class Handler(BaseHTTPRequestHandler):
    def do_POST(self):
        length = int(self.headers.get("Content-Length", "0"))
        form = parse_qs(self.rfile.read(length).decode("utf-8"), keep_blank_values=True)
        user = "".join(c for c in form.get("username", [""])[0] if c.isalnum() or c in "-_") or "anonymous"
        data = form.get("data", [""])[0]
        if not data:
            return self.answer(400, "ERROR no data")
        with LOCK:
            n = len(os.listdir(FOLDER)) + 1
            name = "%d-%s.xml" % (n, user)
            with open(os.path.join(FOLDER, name), "w", encoding="utf-8") as f:
                f.write(data)
        self.answer(200, "OK " + name)

    def answer(self, status, text):
        body = text.encode("utf-8")
        self.send_response(status)
        self.send_header("Content-Type", "text/plain; charset=utf-8")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)


if __name__ == "__main__":
    os.makedirs(FOLDER, exist_ok=True)
    ThreadingHTTPServer(("127.0.0.1", PORT), Handler).serve_forever()
