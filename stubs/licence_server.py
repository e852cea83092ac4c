#!/usr/bin/env python3
"""Stand-in for the licence service (direktservice.svc), which can't be had here.

It answers on this machine in the XML forms that DALVEZA.GetLicenseBL parses, and it always
refuses: no product key is ever handed out, saved licences are refused and no days are granted.
Usage: python3 stubs/licence_server.py [port]   (default 8790, bound to localhost)
"""
import sys
import xml.etree.ElementTree as ET
from datetime import date
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from xml.sax.saxutils import escape

BASE = "/direktvd/direktservice.svc"
SERIALIZATION_NS = "http://schemas.microsoft.com/2003/10/Serialization/"
first_seen = {}  # serial key -> the first day this service saw it


def answer(kind, value):
    return '<%s xmlns="%s">%s</%s>' % (kind, SERIALIZATION_NS, escape(str(value)), kind)


def fields(body):
    """The members of a posted direktdata, by local name."""
    return {el.tag.split("}")[-1]: (el.text or "") for el in ET.fromstring(body)}


class Handler(BaseHTTPRequestHandler):
    def reply(self, text, status=200):
        data = text.encode("utf-8")
        self.send_response(status)
        self.send_header("Content-Type", "application/xml; charset=utf-8")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def do_GET(self):
        path = self.path.split("?")[0]
        if path in (BASE, BASE + "/"):
            return self.reply('<wsdl:definitions xmlns:wsdl="http://schemas.xmlsoap.org/wsdl/" '
                              'name="direktservice" targetNamespace="http://tempuri.org/"/>')
        parts = path[len(BASE) + 1:].split("/") if path.startswith(BASE + "/") else []
        if len(parts) != 2:
            return self.reply(answer("string", "Not found"), 404)
        call, serial = parts
        if call in ("gettotaldays", "getdaysleft", "export"):
            return self.reply(answer("int", 0))
        if call == "getminregdate":
            return self.reply(answer("string", first_seen.setdefault(serial, date.today().strftime("%d-%m-%Y"))))
        self.reply(answer("string", "Not found"), 404)

    def do_POST(self):
        body = self.rfile.read(int(self.headers.get("Content-Length", 0)))
        call = self.path.split("?")[0][len(BASE) + 1:]
        data = fields(body)
        if call in ("getauthcode", "getproductkey"):
            return self.reply(answer("string", "Licensnummer %s är inte registrerat för %s på denna dator."
                                     % (data.get("SerialKey", ""), data.get("ProductName", ""))))
        if call == "saveauthcode":
            return self.reply(answer("string", "false"))
        self.reply(answer("string", "Not found"), 404)

    def log_message(self, format, *args):
        sys.stderr.write("licence stand-in: %s\n" % (format % args))


if __name__ == "__main__":
    port = int(sys.argv[1]) if len(sys.argv) > 1 else 8790
    ThreadingHTTPServer(("localhost", port), Handler).serve_forever()
