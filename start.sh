#!/bin/bash
# Builds ClassLibrary, creates the databases when missing, and serves the site on
# http://127.0.0.1:8080/ until Ctrl-C. SITE_ROOT (a folder holding web/ and nginx.conf) and
# FCGI_PORT let test.sh serve a copy elsewhere.
set -e
cd "$(dirname "$0")"
dotnet build ClassLibrary -nologo -v q
[ -d node_modules/kindeditor ] || npm install --no-audit --no-fund
ROOT=$(realpath "${SITE_ROOT:-.}")
FCGI_PORT=${FCGI_PORT:-9000}
for db in site.db aspnetdb.sqlite; do
    [ -f "$ROOT/web/App_Data/$db" ] || sqlite3 "$ROOT/web/App_Data/$db" < "$ROOT/web/App_Data/${db%.*}.sql"
done
mkdir -p "$ROOT/.run"
fastcgi-mono-server4 /applications=/:"$ROOT/web/" /socket=tcp:127.0.0.1:$FCGI_PORT &
MONO=$!
nginx -p "$ROOT/" -c nginx.conf &
NGINX=$!
trap 'kill $MONO $NGINX 2>/dev/null' EXIT
trap 'exit 130' INT TERM
wait $NGINX
