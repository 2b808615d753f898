#!/usr/bin/env python3
"""Stand-in for the proxy service's client API (../shared/protocol.md), and a plain stand-in for
its sign-in and billing. Users, notices and proxy lists come from data.json beside this file;
sessions and reports are kept in memory, and reports are printed to the log (stdout).
Every contract answer is unpaid (CODE 0 or 2): only a test's own GET /stub/set_paid marks a user paid.

python3 stubs/server.py [--port N]     (default 8765, on 127.0.0.1)
"""
import argparse, datetime, hashlib, json, os, secrets
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, urlsplit

with open(os.path.join(os.path.dirname(os.path.abspath(__file__)), 'data.json'), encoding='utf-8') as f:
    DATA = json.load(f)
SESSIONS = {}   # id -> key
REPORTS = []

NOT_LOGGED_IN = '로그인 정보가 유효하지 않습니다. 다시 로그인해주세요.'


def contract(user):
    until = user['paid_until']
    if not until:
        return 'PAID#-#2'
    return 'PAID#%s#%s' % (until, '1' if datetime.date.fromisoformat(until) >= datetime.date.today() else '0')


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        url = urlsplit(self.path)   # a full URL when the client comes through http_proxy
        q = {k: v[0] for k, v in parse_qs(url.query).items()}
        name = url.path.rsplit('/', 1)[-1]
        uid, ip = q.get('id', ''), self.client_address[0]
        live = uid in SESSIONS and SESSIONS[uid] == q.get('auth_flag')
        if name == 'banner_proxy.html':
            return self.answer('<html><body>배너</body></html>', 'text/html')
        if name == 'api_login.php':
            user = DATA['users'].get(uid)
            if not user or user['pw_md5'] != q.get('pw'):
                return self.answer('FALSE\n아이디 또는 비밀번호가 일치하지 않습니다.')
            SESSIONS[uid] = secrets.token_hex(16)
            return self.answer('TRUE\n%s#%s' % (SESSIONS[uid], ip))
        if name == 'api_my_ip.php':
            return self.answer('TRUE\n' + ip)
        if name == 'api_notice_list.php':
            return self.answer('\n'.join(['TRUE'] + ['#'.join(n) for n in DATA['notices']]))
        if name == 'set_paid':
            DATA['users'][uid]['paid_until'] = q.get('until')   # no until: never paid again
            return self.answer('TRUE')
        if name not in ('api_user_check.php', 'api_contract_proxy.php', 'api_proxy_list.php',
                        'api_black_ip.php', 'api_logout.php'):
            return self.send_error(404)
        if not live:
            return self.answer('FALSE\n' + NOT_LOGGED_IN)
        if name == 'api_contract_proxy.php':
            return self.answer('TRUE\n' + contract(DATA['users'][uid]))
        if name == 'api_proxy_list.php':
            return self.answer('\n'.join(['TRUE'] + ['#'.join(p) for p in DATA.get(q.get('type'), [])]))
        if name == 'api_black_ip.php':
            REPORTS.append((uid, q.get('black_ip'), q.get('content')))
            print('REPORT id=%s black_ip=%s content=%s' % REPORTS[-1], flush=True)
        if name == 'api_logout.php':
            del SESSIONS[uid]
        return self.answer('TRUE')

    def answer(self, text, kind='text/plain'):
        body = (text + '\n').encode('utf-8')
        self.send_response(200)
        self.send_header('Content-Type', kind + '; charset=utf-8')
        self.send_header('Content-Length', str(len(body)))
        self.end_headers()
        self.wfile.write(body)


if __name__ == '__main__':
    parser = argparse.ArgumentParser()
    parser.add_argument('--port', type=int, default=8765)
    server = ThreadingHTTPServer(('127.0.0.1', parser.parse_args().port), Handler)
    print('stand-in service on http://127.0.0.1:%d/client/' % server.server_port, flush=True)
    server.serve_forever()
