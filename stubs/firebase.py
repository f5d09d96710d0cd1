"""Stand-in for Firebase Cloud Messaging's legacy send endpoint (POST /fcm/send), which can't be reached here.

It takes the service's push (JSON with "to" and "notification" {body, title, id}), keeps it, and answers as FCM does.
GET /pushes lists the pushes kept so far, oldest first. Usage: python3 stubs/firebase.py PORT
"""
import json
import sys
import uuid
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

pushes = []


class Handler(BaseHTTPRequestHandler):
    def reply(self, code, body):
        data = json.dumps(body).encode()
        self.send_response(code)
        self.send_header("Content-Type", "application/json")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def do_POST(self):
        try:
            push = json.loads(self.rfile.read(int(self.headers.get("Content-Length", 0))))
            note = push["notification"]
            pushes.append({"to": push["to"], "title": note.get("title"), "body": note.get("body"), "id": note.get("id")})
        except (ValueError, KeyError, TypeError):
            return self.reply(400, {"error": "InvalidJson"})
        self.reply(200, {"multicast_id": uuid.uuid4().int >> 80, "success": 1, "failure": 0,
                         "results": [{"message_id": "0:" + uuid.uuid4().hex}]})

    def do_GET(self):
        self.reply(200, pushes)

    def log_message(self, *args):
        pass


ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1])), Handler).serve_forever()
