#!/bin/bash
# The server side the client calls, on 127.0.0.1 (run as root, after the build):
#   scripts/server.sh start   PostgreSQL (scripts/db.sh), the demo drawings (SGTSC.DAL/sql/files) into the file store
#                             .run/TzFiles, fastcgi-mono-server4 on 127.0.0.1:9001 serving SgtscWebService/,
#                             nginx (SgtscWebService/nginx.conf) on 127.0.0.1:8088; waits until SgtscWebService.asmx?wsdl answers
#   scripts/server.sh stop
set -e
cd "$(dirname "$0")/.."
root="$PWD"
run="$root/.run"
wsdl="http://127.0.0.1:8088/SgtscWebService.asmx?wsdl"
running() { [ -f "$1" ] && kill -0 "$(cat "$1")" 2>/dev/null; }

case "$1" in
start)
    scripts/db.sh start
    mkdir -p "$run/nginx" "$run/TzFiles" "$run/home"
    cp -rn SGTSC.DAL/sql/files/. "$run/TzFiles/"
    if ! running "$run/fastcgi.pid"; then
        HOME="$run/home" MONO_IOMAP=all setsid fastcgi-mono-server4 /applications=/:"$root/SgtscWebService" \
            /socket=tcp:127.0.0.1:9001 > "$run/fastcgi.log" 2>&1 < /dev/null &
        echo $! > "$run/fastcgi.pid"
    fi
    if ! running "$run/nginx/nginx.pid"; then
        nginx -p "$root/" -c SgtscWebService/nginx.conf
    fi
    for i in $(seq 120); do
        if python3 -c "import sys, urllib.request; sys.exit(0 if b'SgtscWebServiceSoap' in urllib.request.urlopen(sys.argv[1], timeout=30).read() else 1)" "$wsdl" 2>/dev/null; then
            echo "SgtscWebService on http://127.0.0.1:8088/SgtscWebService.asmx"
            exit 0
        fi
        sleep 1
    done
    echo "SgtscWebService did not answer; see .run/fastcgi.log and .run/nginx/error.log" >&2
    exit 1
    ;;
stop)
    if running "$run/nginx/nginx.pid"; then nginx -p "$root/" -c SgtscWebService/nginx.conf -s stop; fi
    if running "$run/fastcgi.pid"; then kill "$(cat "$run/fastcgi.pid")"; fi
    rm -f "$run/fastcgi.pid"
    scripts/db.sh stop
    ;;
*)
    echo "usage: $0 start|stop" >&2
    exit 2
    ;;
esac
