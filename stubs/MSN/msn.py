# Stand-in for the MSN Messenger sign-in/notification service, for this project's development and tests.
# Answers the MSNP8 commands SollaDor.Common.MSNConnection sends (VER, CVR, USR TWN, SYN, OUT) on 127.0.0.1:1863;
# accounts, passwords and contacts come from accounts.json beside this file. USR TWN S carries the password itself.
import json
import os
import socketserver
from urllib.parse import quote

ACCOUNTS = json.load(open(os.path.join(os.path.dirname(os.path.abspath(__file__)), "accounts.json"), encoding="utf-8"))


class Handler(socketserver.StreamRequestHandler):
    def send(self, line):
        self.wfile.write((line + "\r\n").encode("utf-8"))

    def handle(self):
        name = None
        signed_in = False
        for raw in self.rfile:
            parts = raw.decode("utf-8").strip().split(" ")
            cmd, trid = parts[0], parts[1] if len(parts) > 1 else "0"
            if cmd == "VER":
                self.send("VER %s %s" % (trid, "MSNP8" if "MSNP8" in parts[2:] else "0"))
            elif cmd == "CVR":
                self.send("CVR %s 6.0.0602 6.0.0602 1.0.0000 http://127.0.0.1/ http://127.0.0.1/" % trid)
            elif cmd == "USR" and parts[2:4] == ["TWN", "I"]:
                name = parts[4]
                self.send("USR %s TWN S lc=1033,id=507,tw=40,ct=0" % trid)
            elif cmd == "USR" and parts[2:4] == ["TWN", "S"]:
                account = ACCOUNTS.get(name)
                if account is None or account["password"] != parts[4]:
                    self.send("911 %s" % trid)
                    return
                signed_in = True
                self.send("USR %s OK %s %s 1 0" % (trid, name, quote(account["name"])))
            elif cmd == "SYN" and signed_in:
                contacts = ACCOUNTS[name]["contacts"]
                self.send("SYN %s 1 %d 1" % (trid, len(contacts)))
                self.send("GTC A")
                self.send("BLP AL")
                self.send("LSG 0 %s 0" % quote("Other Contacts"))
                for email, friendly in contacts.items():
                    self.send("LST %s %s 11 0" % (email, quote(friendly)))
            elif cmd == "OUT":
                return
            else:
                self.send("200 %s" % trid)


class Server(socketserver.ThreadingTCPServer):
    allow_reuse_address = True
    daemon_threads = True


Server(("127.0.0.1", 1863), Handler).serve_forever()
