# SQL Server stand-in: answers SqlClient's TDS and runs its statements on SQLite.
import re, socketserver, sqlite3, struct, sys

db = sqlite3.connect(':memory:', check_same_thread=False)
db.executescript(open(sys.argv[1]).read())
replies = {0x12: bytes.fromhex('0100060001ff02'),
           0x10: bytes.fromhex('e308000705 0904d00034 00 ad0a00017400000400 0b000000 fd') + bytes(12)}


def execute(body):
    at = body[0] + 18
    sql = body[at:at + int.from_bytes(body[at - 2:at], 'little')].decode('utf-16-le')
    args = {name.decode('utf-16-le'): struct.unpack('<i', value)[0]
            for name, value in re.findall(rb'@\0((?:\w\0)+)\0&\x04\x04(.{4})', body, re.S)}
    declare = re.match(r'DECLARE (@\w+) int = (@\w+); ', sql)
    if declare:
        sql = re.sub(declare[1] + r'\b', declare[2], sql[declare.end():])
    return db.execute(sql, args).rowcount


class Handler(socketserver.StreamRequestHandler):
    def handle(self):
        while head := self.rfile.read(8):
            body = self.rfile.read(int.from_bytes(head[2:4], 'big') - 8)
            reply = replies.get(head[0]) or bytes.fromhex('fd10000000') + execute(body).to_bytes(8, 'little')
            self.wfile.write(struct.pack('>BBH4x', 4, 1, len(reply) + 8) + reply)


socketserver.ThreadingTCPServer.allow_reuse_address = True
socketserver.ThreadingTCPServer(('127.0.0.1', 1433), Handler).serve_forever()
