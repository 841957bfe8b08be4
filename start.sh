#!/bin/bash
# Local test server for the UID02126A screen: Mono's fastcgi-mono-server4 runs
# web/ behind nginx on 127.0.0.1:PORT.  Usage: start.sh [PORT] (default 8080).
# Runs in the foreground; Ctrl-C / SIGTERM stops both servers.
PORT=${1:-8080}
HERE=$(cd "$(dirname "$0")" && pwd)
WEB=$HERE/web
DB=$WEB/App_Data/UID02126A.db
[ -f "$DB" ] || sqlite3 "$DB" < "$WEB/App_Data/UID02126A.sql" || { rm -f "$DB"; exit 1; }

TMP=$(mktemp -d)
SOCK=$TMP/mono.sock
cleanup() {
  trap - EXIT INT TERM
  kill $NGINX $MONO 2>/dev/null
  wait
  rm -rf "$TMP"
}
trap cleanup EXIT
trap 'exit 0' INT TERM

cat > "$TMP/nginx.conf" <<CONF
$([ "$(id -u)" = 0 ] && echo 'user root;')
worker_processes 1;
daemon off;
pid $TMP/nginx.pid;
error_log stderr;
events {}
http {
  access_log off;
  client_body_temp_path $TMP/body;
  fastcgi_temp_path $TMP/fastcgi;
  proxy_temp_path $TMP/proxy;
  uwsgi_temp_path $TMP/uwsgi;
  scgi_temp_path $TMP/scgi;
  server {
    listen 127.0.0.1:$PORT;
    root $WEB;
    location ~* ^/(bin|app_data)/ { return 404; }
    location / {
      include /etc/nginx/fastcgi_params;
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_param PATH_INFO "";
      fastcgi_pass unix:$SOCK;
    }
  }
}
CONF

fastcgi-mono-server4 --applications=/:"$WEB" --socket=unix --filename="$SOCK" &
MONO=$!
for i in $(seq 100); do [ -S "$SOCK" ] && break; sleep 0.1; done
nginx -p "$TMP" -e stderr -c "$TMP/nginx.conf" &
NGINX=$!
echo "Serving $WEB on http://127.0.0.1:$PORT/UID02126A.aspx"
wait -n
