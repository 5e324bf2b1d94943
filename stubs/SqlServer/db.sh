#!/usr/bin/env bash
# Stand-in for SQL Server: starts PostgreSQL (data in .pgdata/ at the repo top) and the TDS
# stand-in on 127.0.0.1:1433; loads db/*.sql through it; stops both. Logs go to .run/.
#   stubs/SqlServer/db.sh start | load | stop | status
set -euo pipefail
HERE="$(cd "$(dirname "${BASH_SOURCE[0]}")" && pwd)"
TOP="$(cd "$HERE/../.." && pwd)"
PGDATA="$TOP/.pgdata"
RUN="$TOP/.run"
PGPORT="${PGPORT_STANDIN:-5433}"
TDSPORT="${TDS_PORT:-1433}"
OUT="$RUN/sqlserver-bin"
PGLOG="$RUN/postgres.log"
export PGPORT_STANDIN="$PGPORT"
mkdir -p "$RUN"

pgbin() {
  local d
  d="$(ls -d /usr/lib/postgresql/*/bin 2>/dev/null | sort -V | tail -1 || true)"
  echo "$d"
}

install_pg() {
  if [ -z "$(pgbin)" ] || [ ! -e "$(ls -d /usr/share/postgresql/*/extension/citext.control 2>/dev/null | head -1)" ]; then
    apt-get update -qq >/dev/null
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq postgresql postgresql-contrib >/dev/null
  fi
}

as_pg() { if [ "$(id -u)" = 0 ]; then su postgres -s /bin/bash -c "$*"; else bash -c "$*"; fi; }

port_open() { (exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null && exec 3>&- 3<&-; }

start_pg() {
  install_pg
  local bin; bin="$(pgbin)"
  if [ "$(id -u)" = 0 ] && ! su postgres -s /bin/bash -c "test -x '$TOP'" 2>/dev/null; then
    # the postgres user cannot reach the work tree: keep the data folder where it can
    PGDATA="/var/tmp/standin-pgdata-$(echo "$TOP" | md5sum | cut -c1-8)"
    PGLOG="$PGDATA.log"
  fi
  if [ ! -s "$PGDATA/PG_VERSION" ]; then
    mkdir -p "$PGDATA"
    [ "$(id -u)" = 0 ] && chown postgres:postgres "$PGDATA"
    chmod 700 "$PGDATA"
    as_pg "'$bin/initdb' -D '$PGDATA' -U postgres --auth=trust -E UTF8 --locale=C.UTF-8" > "$RUN/initdb.log" 2>&1
  fi
  [ "$(id -u)" = 0 ] && chown -R postgres:postgres "$PGDATA"
  touch "$PGLOG"; [ "$(id -u)" = 0 ] && chown postgres "$PGLOG"; chmod 666 "$PGLOG" 2>/dev/null || true
  if ! as_pg "'$bin/pg_ctl' -D '$PGDATA' status" >/dev/null 2>&1; then
    as_pg "'$bin/pg_ctl' -D '$PGDATA' -l '$PGLOG' -w -t 60 -o \"-c listen_addresses=127.0.0.1 -p $PGPORT -k /tmp -c fsync=off -c synchronous_commit=off -c full_page_writes=off\" start" >/dev/null
  fi
}

build() {
  dotnet build "$HERE/SqlServer.csproj" -c Release -o "$OUT" -v q -clp:NoSummary -nologo > "$RUN/sqlserver-build.log" 2>&1 \
    || { cat "$RUN/sqlserver-build.log"; exit 1; }
}

start_tds() {
  if port_open "$TDSPORT"; then return 0; fi
  build
  nohup dotnet "$OUT/SqlServerStandIn.dll" serve "$TDSPORT" >> "$RUN/sqlserver.log" 2>&1 &
  echo $! > "$RUN/sqlserver.pid"
  for _ in $(seq 1 120); do
    port_open "$TDSPORT" && return 0
    kill -0 "$(cat "$RUN/sqlserver.pid")" 2>/dev/null || { tail -20 "$RUN/sqlserver.log"; exit 1; }
    sleep 0.5
  done
  echo "SQL Server stand-in did not start; see $RUN/sqlserver.log"; exit 1
}

case "${1:-}" in
  start)
    start_pg
    start_tds
    echo "PostgreSQL on 127.0.0.1:$PGPORT, SQL Server stand-in on 127.0.0.1:$TDSPORT"
    ;;
  load)
    start_pg
    [ -f "$OUT/SqlServerStandIn.dll" ] || build
    shopt -s nullglob
    files=("$TOP"/db/*.sql)
    IFS=$'\n' files=($(printf '%s\n' "${files[@]}" | LC_ALL=C sort)); unset IFS
    dotnet "$OUT/SqlServerStandIn.dll" load "${files[@]}" 2>&1 | tee "$RUN/sqlserver-load.log"
    exit "${PIPESTATUS[0]}"
    ;;
  exec)
    [ -f "$OUT/SqlServerStandIn.dll" ] || build
    dotnet "$OUT/SqlServerStandIn.dll" exec "$2"
    ;;
  stop)
    if [ -f "$RUN/sqlserver.pid" ]; then kill "$(cat "$RUN/sqlserver.pid")" 2>/dev/null || true; rm -f "$RUN/sqlserver.pid"; fi
    for d in "$PGDATA" "/var/tmp/standin-pgdata-$(echo "$TOP" | md5sum | cut -c1-8)"; do
      if [ -n "$(pgbin)" ] && [ -s "$d/PG_VERSION" ]; then
        as_pg "'$(pgbin)/pg_ctl' -D '$d' -m fast stop" >/dev/null 2>&1 || true
      fi
    done
    ;;
  status)
    port_open "$PGPORT" && echo "postgres: up" || echo "postgres: down"
    port_open "$TDSPORT" && echo "stand-in: up" || echo "stand-in: down"
    ;;
  *) echo "usage: $0 start|load|stop|status|exec 'T-SQL'"; exit 2 ;;
esac
