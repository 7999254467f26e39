#!/usr/bin/env python3
"""Stand-in for the registration web service (SoftRegister.asmx), a licence server.

Written so that Activate.exe can be run and tested on a machine without that server. It answers
the SOAP 1.1 calls of the client proxy Activate.WS3SoftRegister.SoftRegister (OnlineActivate,
RegisterUser, LoginUser, ActivateUser) on 127.0.0.1 and ALWAYS REFUSES: every enrolment, login
and activation gets a failure code, and a message made from the request that names the serial
or the e-mail. Nothing ever answers success, and it hands out no licence response.

    python3 stubs/SoftRegisterService.py [port]      (default 18080, as in App.config)
"""
import sys
import xml.etree.ElementTree as ET
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from xml.sax.saxutils import escape

NS = "http://tempuri.org/"
SOAP = "http://schemas.xmlsoap.org/soap/envelope/"

# operation -> (failure code, names of the out values after the result, message for the refusal)
REFUSALS = {
    "OnlineActivate": (1, ["response", "message"], "Serial number {sn} was not activated: this server activates no serial."),
    "ActivateUser": (1, ["response", "message"], "Serial number {sn} was not activated for this user: this server activates no serial."),
    "RegisterUser": (-1, ["info"], "Enrolment of {email} for serial number {sn} refused."),
    "LoginUser": (-1, ["info"], "Login of {email} for serial number {sn} refused."),
}


class Handler(BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"

    def do_POST(self):
        body = self.rfile.read(int(self.headers.get("Content-Length", 0)))
        try:
            call = ET.fromstring(body).find("{%s}Body" % SOAP)[0]
            operation = call.tag.split("}")[-1]
            args = {child.tag.split("}")[-1]: child.text or "" for child in call}
            code, outs, text = REFUSALS[operation]
        except (ET.ParseError, TypeError, IndexError, KeyError):
            return self.reply(500, "<soap:Fault><faultcode>soap:Client</faultcode>"
                                   "<faultstring>Unknown request</faultstring></soap:Fault>")
        message = text.format(sn=args.get("sn", ""), email=args.get("email", ""))
        sys.stderr.write("%s: %s\n" % (operation, message))
        values = {"message": message}
        fields = "".join("<%s>%s</%s>" % (name, escape(values.get(name, "")), name) for name in outs)
        self.reply(200, '<%sResponse xmlns="%s"><%sResult>%d</%sResult>%s</%sResponse>'
                   % (operation, NS, operation, code, operation, fields, operation))

    def reply(self, status, inner):
        data = ('<?xml version="1.0" encoding="utf-8"?><soap:Envelope xmlns:soap="%s"><soap:Body>%s'
                '</soap:Body></soap:Envelope>' % (SOAP, inner)).encode("utf-8")
        self.send_response(status)
        self.send_header("Content-Type", "text/xml; charset=utf-8")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)


if __name__ == "__main__":
    port = int(sys.argv[1]) if len(sys.argv) > 1 else 18080
    ThreadingHTTPServer(("127.0.0.1", port), Handler).serve_forever()
