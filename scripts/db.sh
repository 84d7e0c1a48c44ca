#!/bin/bash
# PostgreSQL in place of SQL Server, for the tests, CI and the server start (run as root):
#   scripts/db.sh start   starts it on 127.0.0.1:54330 (data in .run/pgdata) and, when the database is new or
#                         one of the SQL files below has changed, (re)creates database sgtsc (login sgtsc,
#                         password sgtsc) from stubs/sqlserver-functions.sql, SGTSC.DAL/sql/schema.sql
#                         and SGTSC.DAL/sql/data.sql
#   scripts/db.sh stop
set -e
cd "$(dirname "$0")/.."
root="$PWD"
bin=/usr/lib/postgresql/15/bin
mkdir -p "$root/.run"
base="$root/.run"
# a checkout that user postgres cannot enter keeps the server's files in /tmp instead
if ! runuser -u postgres -- test -x "$base"; then base="/tmp/sgtsc-pg-$(echo "$root" | sha1sum | cut -c1-8)"; fi
data="$base/pgdata"
sock="$base/pgsock"
port=54330
files="stubs/sqlserver-functions.sql SGTSC.DAL/sql/schema.sql SGTSC.DAL/sql/data.sql"
as_postgres() { runuser -u postgres -- "$@"; }
psql_as() { as_postgres env PGOPTIONS="-c client_min_messages=warning" "$bin/psql" -X -q -v ON_ERROR_STOP=1 -h "$sock" -p "$port" "$@"; }

case "$1" in
start)
    install -d -o postgres -m 700 "$data"
    install -d -o postgres -m 755 "$sock"
    if [ ! -f "$data/PG_VERSION" ]; then
        as_postgres "$bin/initdb" -D "$data" -U postgres -E UTF8 --locale=C.UTF-8 \
            --auth-local=trust --auth-host=scram-sha-256 >/dev/null
    fi
    if ! as_postgres "$bin/pg_ctl" -D "$data" status >/dev/null 2>&1; then
        as_postgres "$bin/pg_ctl" -D "$data" -w -l "$data/server.log" \
            -o "-p $port -k $sock -c listen_addresses=127.0.0.1 -c max_prepared_transactions=20" start >/dev/null
    fi
    stamp=$(cat $files 2>/dev/null | sha1sum | cut -d' ' -f1)
    exists=$(psql_as -U postgres -d postgres -tAc "select 1 from pg_database where datname = 'sgtsc'")
    if [ "$exists" != 1 ] || [ "$(cat "$base/pgdata.loaded" 2>/dev/null)" != "$stamp" ]; then
        psql_as -U postgres -d postgres <<'SQL'
DROP DATABASE IF EXISTS sgtsc WITH (FORCE);
DO $$ BEGIN
    IF NOT EXISTS (SELECT 1 FROM pg_roles WHERE rolname = 'sgtsc') THEN CREATE ROLE sgtsc LOGIN PASSWORD 'sgtsc'; END IF;
END $$;
CREATE DATABASE sgtsc OWNER sgtsc;
ALTER ROLE sgtsc IN DATABASE sgtsc SET search_path = dbo, public;
-- no JIT: the planner's estimates for the larger list queries would start a compile of a minute
ALTER DATABASE sgtsc SET jit = off;
SQL
        psql_as -U sgtsc -d sgtsc -c "CREATE SCHEMA dbo"
        for f in $files; do
            if [ -f "$f" ]; then psql_as -U sgtsc -d sgtsc -f "$f"; fi
        done
        echo "$stamp" > "$base/pgdata.loaded"
    fi
    echo "PostgreSQL on 127.0.0.1:$port, database sgtsc"
    ;;
stop)
    if [ -f "$data/PG_VERSION" ] && as_postgres "$bin/pg_ctl" -D "$data" status >/dev/null 2>&1; then
        as_postgres "$bin/pg_ctl" -D "$data" -w -m fast stop >/dev/null
    fi
    ;;
*)
    echo "usage: $0 start|stop" >&2
    exit 2
    ;;
esac
