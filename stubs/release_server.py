#!/usr/bin/env python3
"""Stand-in for PelveRa's release server, which cannot be had here: not the real service.

Serves, on 127.0.0.1 and the port given on the command line, from a folder of installers named
PelveRa-<version>-setup.exe:
  /manifest.json        {"version": "<highest version found>", "url": "<its file name>"}
  /PelveRa-…-setup.exe  the installer itself

Usage: python3 stubs/release_server.py PORT [FOLDER]   (FOLDER: the current folder by default)
then PELVERA_UPDATE_URL=http://127.0.0.1:PORT/manifest.json for the program.
"""
import functools
import http.server
import json
import os
import re
import sys

INSTALLATEUR = re.compile(r"^PelveRa-(\d+(?:\.\d+){0,3})-setup\.exe$")


class Versions(http.server.SimpleHTTPRequestHandler):
    def do_GET(self):
        chemin = self.path.split("?", 1)[0].lstrip("/")
        if chemin == "manifest.json":
            trouves = [(tuple(map(int, m.group(1).split("."))), m.group(1), nom)
                       for nom in os.listdir(self.directory) if (m := INSTALLATEUR.match(nom))]
            if not trouves:
                self.send_error(404, "no installer in the folder")
                return
            _, version, nom = max(trouves)
            corps = json.dumps({"version": version, "url": nom}).encode()
            self.send_response(200)
            self.send_header("Content-Type", "application/json")
            self.send_header("Content-Length", str(len(corps)))
            self.end_headers()
            self.wfile.write(corps)
        elif INSTALLATEUR.match(chemin):
            super().do_GET()
        else:
            self.send_error(404)


if __name__ == "__main__":
    port = int(sys.argv[1])
    dossier = os.path.abspath(sys.argv[2] if len(sys.argv) > 2 else ".")
    serveur = http.server.ThreadingHTTPServer(("127.0.0.1", port), functools.partial(Versions, directory=dossier))
    print(f"release server stand-in on http://127.0.0.1:{port}/manifest.json, serving {dossier}")
    serveur.serve_forever()
