#!/usr/bin/python3
"""Stand-in for the vending machines (DA), which are host programs that can't be had here.

Plays one or more machines, each on its own loopback address: a UDP socket on port 51240 that
answers RECFINGER, and an FTP server (pyftpdlib, port 21) on its own root folder. A discovery
socket on 127.0.0.1:51240 takes AMDISCOVER and every machine answers the sender from its own socket.

    distributore.py --root DIR MATRICOLA,ADDRESS,windows|android ...
"""
import argparse
import hashlib
import os
import socket
import select
import threading

from pyftpdlib.authorizers import DummyAuthorizer
from pyftpdlib.handlers import FTPHandler
from pyftpdlib.servers import FTPServer

PORT = 51240
VERSIONE = "6.0"
# TGUtils' FTP user and password, and the image the program uploads.
FTP_USER, FTP_PASSWORD = "distributore", "impronte"
IMAGE = "FingerDesk.bmp"
# UF_RET_CODE values of the reader.
SCAN_FAIL, EXIST_FINGER = -101, -115


class Distributore:
    def __init__(self, matricola, address, kind, root):
        self.matricola, self.android = matricola, kind == "android"
        self.root = os.path.join(root, matricola)
        os.makedirs(self.root, exist_ok=True)
        self.sock = socket.socket(socket.AF_INET, socket.SOCK_DGRAM)
        self.sock.bind((address, PORT))
        self.images, self.codes, self.next_id = set(), set(), 1
        authorizer = DummyAuthorizer()
        authorizer.add_user(FTP_USER, FTP_PASSWORD, self.root, perm="elradfmw")
        handler = type("Handler", (FTPHandler,), {"authorizer": authorizer})
        self.ftp = FTPServer((address, 21), handler)

    def discovery_reply(self):
        if self.android:
            return "AndAMDISCOVER;" + self.matricola
        return "AMDISCOVER;%s;%s" % (self.matricola, VERSIONE)

    def enrol(self, code, wallet):
        """Enrols the image in the FTP root: (ret, id, quality, repeat)."""
        try:
            with open(os.path.join(self.root, IMAGE), "rb") as f:
                data = f.read()
        except OSError:
            data = b""
        digest = hashlib.sha256(data).digest()
        if not data:
            result = (SCAN_FAIL, -1, 0, 0)
        elif digest in self.images:
            result = (EXIST_FINGER, -1, 0, 0)
        else:
            # Quality: how many of the 256 byte values the image uses.
            result = (0, self.next_id, len(set(data)) * 100 // 256, int(code in self.codes))
            self.images.add(digest)
            self.codes.add(code)
            self.next_id += 1
        print("DA %s: RECFINGER codice %s borsellino %s -> %d" % (self.matricola, code, wallet, result[0]), flush=True)
        return "RECFINGER;" + ";".join(str(v) for v in result[:3 if self.android else 4])


def serve_udp(discovery, machines):
    by_sock = {m.sock: m for m in machines}
    while True:
        ready, _, _ = select.select([discovery] + list(by_sock), [], [])
        for sock in ready:
            text, sender = sock.recvfrom(1024)
            fields = text.decode("ascii", "replace").split(";")
            if sock is discovery and fields[0] == "AMDISCOVER":
                for m in machines:
                    m.sock.sendto(m.discovery_reply().encode("ascii"), sender)
            elif sock in by_sock and fields[0] == "RECFINGER" and len(fields) >= 3:
                sock.sendto(by_sock[sock].enrol(fields[1], fields[2]).encode("ascii"), sender)


def main():
    parser = argparse.ArgumentParser(description=__doc__.splitlines()[0])
    parser.add_argument("--root", default="distributori", help="a folder for each machine's FTP root")
    parser.add_argument("machines", nargs="+", help="MATRICOLA,ADDRESS,windows|android")
    args = parser.parse_args()
    machines = [Distributore(*spec.split(","), root=args.root) for spec in args.machines]
    discovery = socket.socket(socket.AF_INET, socket.SOCK_DGRAM)
    discovery.bind(("127.0.0.1", PORT))
    threading.Thread(target=serve_udp, args=(discovery, machines), daemon=True).start()
    print("Distributori pronti: " + ", ".join(m.matricola for m in machines), flush=True)
    # Every FTP server shares pyftpdlib's one loop.
    machines[-1].ftp.serve_forever()


if __name__ == "__main__":
    main()
