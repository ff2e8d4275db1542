#!/usr/bin/env python3
"""Stand-in for the SMS gateway that ControlFunctions.SendSMS calls, which can't be had here.

Usage: sms_gateway.py PORT RECORD_FILE. GET /http/sendmsg with `to` and `text` appends the message to
RECORD_FILE as a JSON line and answers "ID: " and a new id; without them it answers an error.
"""
import json
import sys
import uuid
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, urlsplit


class Gateway(BaseHTTPRequestHandler):
    def do_GET(self):
        url = urlsplit(self.path)
        query = {k: v[0] for k, v in parse_qs(url.query).items()}
        if url.path != "/http/sendmsg":
            status, answer = 404, "ERR: 404, Not found"
        elif query.get("to") and query.get("text"):
            message_id = uuid.uuid4().hex
            with open(sys.argv[2], "a", encoding="utf-8") as record:
                record.write(json.dumps({"id": message_id, "to": query["to"], "text": query["text"]}) + "\n")
            status, answer = 200, "ID: " + message_id
        else:
            status, answer = 400, "ERR: 105, Invalid destination address or text"
        body = answer.encode("utf-8")
        self.send_response(status)
        self.send_header("Content-Type", "text/plain")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)


if __name__ == "__main__":
    ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1])), Gateway).serve_forever()
