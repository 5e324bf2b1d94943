#!/usr/bin/env bash
# The program's commands:
#   ./run.sh start   build, start PostgreSQL and the SQL Server stand-in, load db/ into a new
#                    database, then serve the site with xsp4 on http://127.0.0.1:8080 (Ctrl-C stops)
#   ./run.sh test    build, start the same in the background, run the tests, stop everything
#   ./run.sh stop    stop what a start left running
set -euo pipefail
cd "$(dirname "$0")"
top=$(pwd)
export MONO_IOMAP=all
port="${WEB_PORT:-8080}"
mkdir -p .run

build() {
    dotnet build src/CalbeRo.csproj -nologo -v q -clp:NoSummary
}

start_db() {
    bash stubs/SqlServer/db.sh start
    bash stubs/SqlServer/db.sh load
}

# Debian's xsp4 can't start on Mono 6.8 (stubs/xsp4 says why): serve with the copy it writes.
xsp4_exe() {
    if [ ! -f src/bin/xsp4.exe ] || [ /usr/lib/mono/4.5/xsp4.exe -nt src/bin/xsp4.exe ]; then
        dotnet run --project stubs/xsp4 -v q -- /usr/lib/mono/4.5/xsp4.exe src/bin/xsp4.exe > .run/xsp4-patch.log 2>&1 \
            || { cat .run/xsp4-patch.log; return 1; }
    fi
}

start_web() {
    xsp4_exe
    (cd src && exec nohup mono bin/xsp4.exe --address 127.0.0.1 --port "$port" --root . --nonstop > "$top/.run/xsp4.log" 2>&1 & echo $! > "$top/.run/xsp4.pid")
    for _ in $(seq 1 60); do
        curl -s -o /dev/null "http://127.0.0.1:$port/Login.aspx" && return 0
        sleep 1
    done
    echo "xsp4 did not start:"; cat .run/xsp4.log; return 1
}

stop() {
    if [ -f .run/xsp4.pid ]; then kill "$(cat .run/xsp4.pid)" 2>/dev/null || true; rm -f .run/xsp4.pid; fi
    bash stubs/SqlServer/db.sh stop || true
}

case "${1:-}" in
    start)
        build; start_db; start_web
        echo "serving http://127.0.0.1:$port/Login.aspx (Ctrl-C stops)"
        trap stop EXIT INT TERM
        tail -f .run/xsp4.log
        ;;
    test)
        build
        dotnet build tests/CalbeRo.Tests/CalbeRo.Tests.csproj -nologo -v q -clp:NoSummary
        trap stop EXIT
        start_db; start_web
        runner=$(ls "${NUGET_PACKAGES:-$HOME/.nuget/packages}"/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe)
        mono "$runner" tests/CalbeRo.Tests/bin/CalbeRo.Tests.dll -noshadow -parallel none
        ;;
    stop) stop ;;
    *) echo "usage: ./run.sh start|test|stop"; exit 2 ;;
esac
