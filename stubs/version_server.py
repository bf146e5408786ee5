"""Stand-in for GPX Explorer's version-check server (the page CheckNewVersionWindow reads).

Answers every GET on 127.0.0.1:PORT with the text the window parses, built from the arguments:
    LastVersion="<latest version>"
    Message:<version>="<text>"      one line per message

    python3 stubs/version_server.py PORT LATEST [VERSION=TEXT ...]

The program shows a message only to the version named (all four parts, as About shows it); a VERSION that is not a
version number, such as `all`, reaches every version. TEXT may hold {NewLine} and one colour: {Red}, {Green}, {Blue},
{Orange}, {Gold} or {Black}.
"""
import re
import sys
from http.server import BaseHTTPRequestHandler, HTTPServer


def build_answer(latest, messages):
    if not re.fullmatch(r"\d+(\.\d+){1,3}", latest):
        sys.exit("LATEST must be a version such as 1.2 or 1.2.3.4: " + latest)
    lines = ['LastVersion="%s"' % latest]
    for message in messages:
        version, sep, text = message.partition("=")
        if not sep or not re.fullmatch(r"[a-zA-Z0-9._]+", version) or '"' in text:
            sys.exit('a message must be VERSION=TEXT, VERSION of letters, digits, "." and "_", TEXT without \'"\': ' + message)
        lines.append('Message:%s="%s"' % (version, text))
    return ("\n".join(lines) + "\n").encode("utf-8")


def main():
    if len(sys.argv) < 3:
        sys.exit(__doc__)
    port = int(sys.argv[1])
    answer = build_answer(sys.argv[2], sys.argv[3:])

    class Handler(BaseHTTPRequestHandler):
        def do_GET(self):
            self.send_response(200)
            self.send_header("Content-Type", "text/plain; charset=utf-8")
            self.send_header("Content-Length", str(len(answer)))
            self.end_headers()
            self.wfile.write(answer)

    print("version server on http://127.0.0.1:%d/" % port)
    HTTPServer(("127.0.0.1", port), Handler).serve_forever()


if __name__ == "__main__":
    main()
