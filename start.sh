#!/usr/bin/env bash
# Builds the screen, creates web/App_Data/ixlelin.db from the SQL when it is missing, and serves
# UID02809A.aspx with fastcgi-mono-server4 behind nginx on 127.0.0.1 until Ctrl-C.
# Settings: PORT (8080), FCGI_PORT (9000).
set -euo pipefail
cd "$(dirname "$0")"
PORT="${PORT:-8080}"
FCGI_PORT="${FCGI_PORT:-9000}"
dotnet build src/UID02809A.csproj -nologo -v q
mkdir -p web/App_Data
[ -f web/App_Data/ixlelin.db ] || cat stubs/framework.sql db/ixlelin.sql | sqlite3 web/App_Data/ixlelin.db
run=$(mktemp -d)
chmod 755 "$run"
sed -e "s#@PORT@#$PORT#; s#@FCGI_PORT@#$FCGI_PORT#; s#@ROOT@#$PWD/web#; s#@RUN@#$run#g" nginx.conf > "$run/nginx.conf"
fastcgi-mono-server4 /applications=/:"$PWD/web" /socket=tcp:127.0.0.1:"$FCGI_PORT" &
fcgi=$!
nginx -c "$run/nginx.conf" -g 'daemon off;' &
ngx=$!
trap 'kill $fcgi $ngx 2>/dev/null; wait; rm -rf "$run"' EXIT
echo "http://127.0.0.1:$PORT/UID02809A.aspx?ZZLiveBlock=DEMO"
wait
