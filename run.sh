#!/usr/bin/env bash
# The program's commands:
#   ./run.sh start   build, start PostgreSQL and the SQL Server stand-in, load db/ into a new
#                    database, then serve the site with xsp4 on http://127.0.0.1:8080 (Ctrl-C stops)
#   ./run.sh test    build, start the same in the background, run the tests, stop everything
#   ./run.sh stop    stop what a start left running
# Beside them, the local servers that stand for the outside hosts (README "Local servers"): an SMTP
# server that keeps each mail in a maildir, an FTP server that keeps the uploaded EDI files, the
# outside web hosts (stubs/OutsideWeb: the port's site and the trading system's web service, as
# the HTTP proxy that Web.config's defaultProxy names) and EF's web interface (stubs/EfWebPost,
# keeping each posted EDI message in EF_DIR).
set -euo pipefail
cd "$(dirname "$0")"
top=$(pwd)
export MONO_IOMAP=all
port="${WEB_PORT:-8080}"
mkdir -p .run
smtp_port="${SMTP_PORT:-2525}"
mail_dir="${MAIL_DIR:-$top/.run/mail}"
ftp_port="${FTP_PORT:-2121}"
ftp_dir="${FTP_DIR:-$top/.run/ftp}"
ftp_user="${FTP_USER:-edi}"
ftp_pass="${FTP_PASS:-edi}"
outside_web_port="${OUTSIDE_WEB_PORT:-8181}"
ef_post_port="${EF_POST_PORT:-2180}"
ef_dir="${EF_DIR:-$top/.run/efpost}"
export SMTP_PORT="$smtp_port" MAIL_DIR="$mail_dir" FTP_PORT="$ftp_port" FTP_DIR="$ftp_dir" FTP_USER="$ftp_user" FTP_PASS="$ftp_pass" EF_DIR="$ef_dir"

build() {
    dotnet build src/CalbeRo.csproj -nologo -v q -clp:NoSummary
}

start_db() {
    bash stubs/SqlServer/db.sh start
    bash stubs/SqlServer/db.sh load
    # the branch company's own database (Web.config's SHIPPINGBRANCH, db/308), of the same schema
    STANDIN_DATABASE=shippingbranch bash stubs/SqlServer/db.sh load > .run/sqlserver-load-branch.log
}

wait_port() {
    for _ in $(seq 1 30); do
        (exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null && return 0
        sleep 0.5
    done
    echo "$2 did not start:"; cat "$3"; return 1
}

# The local mail and FTP servers (Debian's python3-aiosmtpd and python3-pyftpdlib, run by Debian's
# python3, whatever python3 comes first on the PATH) on 127.0.0.1.
start_hosts() {
    mkdir -p "$mail_dir/new" "$mail_dir/cur" "$mail_dir/tmp" "$ftp_dir"   # a maildir: new, cur and tmp
    nohup /usr/bin/python3 -m aiosmtpd -n -l "127.0.0.1:$smtp_port" -c aiosmtpd.handlers.Mailbox "$mail_dir" > .run/smtp.log 2>&1 &
    echo $! > .run/smtp.pid
    nohup /usr/bin/python3 -m pyftpdlib -i 127.0.0.1 -p "$ftp_port" -w -d "$ftp_dir" -u "$ftp_user" -P "$ftp_pass" > .run/ftp.log 2>&1 &
    echo $! > .run/ftp.pid
    nohup /usr/bin/python3 stubs/OutsideWeb/outsideweb.py "$outside_web_port" .run/outsideweb-requests.log > .run/outsideweb.log 2>&1 &
    echo $! > .run/outsideweb.pid
    nohup /usr/bin/python3 stubs/EfWebPost/efpost.py "$ef_post_port" "$ef_dir" > .run/efpost.log 2>&1 &
    echo $! > .run/efpost.pid
    wait_port "$smtp_port" "the SMTP server" .run/smtp.log
    wait_port "$ftp_port" "the FTP server" .run/ftp.log
    wait_port "$outside_web_port" "the outside web hosts" .run/outsideweb.log
    wait_port "$ef_post_port" "EF's web interface" .run/efpost.log
}

# Debian's xsp4 can't start on Mono 6.8 (stubs/xsp4 says why): serve with the copy it writes.
xsp4_exe() {
    if [ ! -f src/bin/xsp4.exe ] || [ ! -f src/bin/XspPathCase.dll ] || [ /usr/lib/mono/4.5/xsp4.exe -nt src/bin/xsp4.exe ]; then
        { dotnet build stubs/xsp4/PathCase -nologo -v q -o src/bin && dotnet run --project stubs/xsp4 -v q -- /usr/lib/mono/4.5/xsp4.exe src/bin/xsp4.exe; } > .run/xsp4-patch.log 2>&1 \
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
    for s in smtp ftp outsideweb efpost; do
        if [ -f ".run/$s.pid" ]; then kill "$(cat ".run/$s.pid")" 2>/dev/null || true; rm -f ".run/$s.pid"; fi
    done
    bash stubs/SqlServer/db.sh stop || true
}

case "${1:-}" in
    start)
        build; start_db; start_hosts; start_web
        echo "serving http://127.0.0.1:$port/Login.aspx (Ctrl-C stops)"
        trap stop EXIT INT TERM
        tail -f .run/xsp4.log
        ;;
    test)
        build
        dotnet build tests/CalbeRo.Tests/CalbeRo.Tests.csproj -nologo -v q -clp:NoSummary
        trap stop EXIT
        start_db; start_hosts; start_web
        runner=$(ls "${NUGET_PACKAGES:-$HOME/.nuget/packages}"/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe)
        # a test still running at 60 s is named (tests/CalbeRo.Tests/xunit.runner.json); a run past 30 minutes prints every
        # thread's stack, the tests' and the site's (mono prints them on SIGQUIT), the database's unfinished statements, and fails
        timeout -s QUIT -k 60 1800 mono "$runner" tests/CalbeRo.Tests/bin/CalbeRo.Tests.dll -noshadow -parallel none || {
            rc=$?
            if [ "$rc" -ge 124 ]; then
                kill -QUIT "$(cat .run/xsp4.pid)" || true; sleep 5; tail -n 4000 .run/xsp4.log
                bash stubs/SqlServer/db.sh exec "SELECT pid, state, wait_event_type, wait_event, LEFT(query, 300) AS q FROM pg_stat_activity WHERE state <> 'idle'" || true
            fi
            exit "$rc"; }
        ;;
    stop) stop ;;
    *) echo "usage: ./run.sh start|test|stop"; exit 2 ;;
esac
