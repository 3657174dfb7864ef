#!/usr/bin/env bash
# ./site.sh start | stop | test
# start: builds src/ and serves it at http://127.0.0.1:$PORT/ (8080 unless PORT says otherwise) through
# nginx and fastcgi-mono-server4 (on $FASTCGI_PORT, PORT+1 unless set); pid, logs and temp files go to
# .run/$PORT. stop: stops what start started on $PORT. test: builds, starts the site on $TEST_PORT
# (8090 unless set), runs the tests in tests/ against it and stops it again.
set -eu
cd "$(dirname "$0")"
top=$PWD
PORT=${PORT:-8080}

build() {
    dotnet build src -nologo -v q
}

start() {
    local fastcgi_port=${FASTCGI_PORT:-$((PORT + 1))} run=$top/.run/$PORT
    mkdir -p "$run"
    sed -e "s|@RUN@|$run|g" -e "s|@ROOT@|$top/src|g" -e "s|@PORT@|$PORT|g" -e "s|@FASTCGI_PORT@|$fastcgi_port|g" \
        nginx.conf > "$run/nginx.conf"
    fastcgi-mono-server4 --applications=/:"$top/src" --socket=tcp:127.0.0.1:"$fastcgi_port" \
        > "$run/fastcgi.log" 2>&1 &
    echo $! > "$run/fastcgi.pid"
    nginx -p "$run" -e "$run/error.log" -c "$run/nginx.conf"
    # The first request compiles the views, so wait for the site to answer.
    for _ in $(seq 120); do
        if curl -sf -o /dev/null "http://127.0.0.1:$PORT/"; then
            echo "Site running at http://127.0.0.1:$PORT/"
            return 0
        fi
        sleep 1
    done
    echo "The site did not answer at http://127.0.0.1:$PORT/; see $run" >&2
    stop
    return 1
}

stop() {
    local run=$top/.run/$PORT
    [ -f "$run/nginx.pid" ] && kill "$(cat "$run/nginx.pid")" 2>/dev/null || true
    [ -f "$run/fastcgi.pid" ] && kill "$(cat "$run/fastcgi.pid")" 2>/dev/null || true
    rm -f "$run/nginx.pid" "$run/fastcgi.pid"
}

case "${1:-}" in
    start) build && start ;;
    stop) stop ;;
    test)
        PORT=${TEST_PORT:-8090}
        build
        start
        trap stop EXIT
        SITE_URL="http://127.0.0.1:$PORT" dotnet test tests -nologo
        ;;
    *) echo "usage: $0 start|stop|test" >&2; exit 2 ;;
esac
