#!/bin/bash
# Serves a copy of web/ with fresh databases on http://127.0.0.1:8081/ (FastCGI on 9001), runs the
# tests in tests/ against it over HTTP, stops both servers and prints "N passed, N failed".
cd "$(dirname "$0")"
dotnet build ClassLibrary -nologo -v q || exit 1
TMP=$(mktemp -d)
cp -r web nginx.conf "$TMP/"
ln -s "$PWD/node_modules" "$TMP/node_modules"
rm -rf "$TMP"/web/App_Data/*.db "$TMP"/web/App_Data/*.sqlite "$TMP/web/upfile"
sed -i 's/127.0.0.1:8080/127.0.0.1:8081/; s/127.0.0.1:9000/127.0.0.1:9001/' "$TMP/nginx.conf"
SITE_ROOT=$TMP FCGI_PORT=9001 ./start.sh > "$TMP/server.log" 2>&1 &
SERVER=$!
for i in $(seq 120); do
    curl -sf -o /dev/null http://127.0.0.1:8081/admin/login.aspx && break
    sleep 1
done
SITE_URL=http://127.0.0.1:8081/ SITE_DATA=$TMP/web/App_Data dotnet test tests 2>&1 | tee "$TMP/test.log"
kill $SERVER
wait $SERVER
summary=$(grep -oE 'Failed: +[0-9]+, Passed: +[0-9]+' "$TMP/test.log" | tail -1)
failed=$(echo "$summary" | sed -E 's/Failed: +([0-9]+).*/\1/')
passed=$(echo "$summary" | sed -E 's/.*Passed: +([0-9]+)/\1/')
[ -n "$summary" ] || { passed=0; failed=1; cat "$TMP/server.log"; }
echo "$passed passed, $failed failed"
[ "$failed" = 0 ]
