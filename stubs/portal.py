"""Stand-in for the company's web portal API (appSetting LiveURL), which can't be reached here.

It serves the six routes that CalmevanAPICalls posts to and keeps each document, as the portal does, in its table of the
service's database, with its approval document number, pending-at and status; UpdateMainDoc then updates those rows.
Each answer is a ResponseModel: status "1", or status "0" with a message when the body can't be read.
Usage: python3 stubs/portal.py PORT "<libpq connection string>"
"""
import json
import sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

import psycopg2

TABLES = {
    "/api/MeetingPlan/Post": "TRNSMEETINGPLAN",
    "/api/RoutePlanWeeklyAPI/Post": "TRNSROUTEPLANWEEKLY",
    "/api/EIVisitPlan/Post": "TRNSEIVISITPLAN",
    "/api/Demo/PostDemo": "TRNSDEMO",
    "/api/AttendanceAPI/Post": "ATTANDENCE",
    "/api/LeavesAPI/PostLeaveRequest": "TRANSLEAVE",
}


def first(doc, *names):
    return next((doc[n] for n in names if doc.get(n) is not None), None)


def keep(cursor, table, doc):
    columns = {
        "APPROVALDOCNUM": first(doc, "ApprovalDocNum", "ANDROIDREF"),
        "CREATEDBY": first(doc, "CreatedBy", "CREATEDBY"),
        "PENDINGATID": doc.get("Pendingatid"),
        "PENDINGATNAME": doc.get("Pendingatname"),
        "STATUS": first(doc, "Status", "STATUS"),
        "DOCJSON": json.dumps(doc),
    }
    if table == "TRANSLEAVE":
        columns.update(EMPID=doc.get("empId"), APPLYDATE=doc.get("applydate"), STARTDATE=doc.get("startdate"))
    names = ", ".join('"%s"' % c for c in columns)
    cursor.execute('INSERT INTO "%s" (%s) VALUES (%s)' % (table, names, ", ".join(["%s"] * len(columns))), list(columns.values()))


class Handler(BaseHTTPRequestHandler):
    def reply(self, status, message):
        data = json.dumps({"data": None, "listdata": None, "status": status, "message": message}).encode()
        self.send_response(200)
        self.send_header("Content-Type", "application/json")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def do_POST(self):
        table = TABLES.get(self.path)
        if table is None:
            self.send_error(404)
            return
        try:
            body = json.loads(self.rfile.read(int(self.headers.get("Content-Length", 0))))
            docs = body if isinstance(body, list) else [body]
            if not docs or not all(isinstance(d, dict) for d in docs):
                raise ValueError("no document")
        except ValueError as e:
            return self.reply("0", "The document could not be read: %s" % e)
        with psycopg2.connect(sys.argv[2]) as db, db.cursor() as cursor:
            for doc in docs:
                keep(cursor, table, doc)
        self.reply("1", "Saved")

    def log_message(self, *args):
        pass


ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1])), Handler).serve_forever()
