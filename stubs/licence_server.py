#!/usr/bin/env python3
"""Stand-in for the vendor's activation service, on 127.0.0.1 only.

It takes the dialog's select, update and insert requests and always refuses: no row for any
serial key and never "Updated", so nothing is ever activated.
Usage: licence_server.py [port]   (default 8765)"""
import sys
from http.server import BaseHTTPRequestHandler, HTTPServer
from urllib.parse import unquote


class Refuse(BaseHTTPRequestHandler):
    def do_GET(self):
        print("refused:", unquote(self.path), flush=True)
        self.send_response(200)
        self.send_header("Content-Length", "0")
        self.end_headers()


port = int(sys.argv[1]) if len(sys.argv) > 1 else 8765
print("listening on 127.0.0.1:%d" % port, flush=True)
HTTPServer(("127.0.0.1", port), Refuse).serve_forever()
