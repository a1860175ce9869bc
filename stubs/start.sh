#!/usr/bin/env bash
# Starts what the program talks to: PostgreSQL with the project's database loaded afresh from
# src/Database, the SQL Server stand-in (127.0.0.1:1433) and the config server stand-in
# (127.0.0.1:7010), both in the background with their output in stubs/*.log.
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
root=$(dirname "$here")

version=$(ls /etc/postgresql | sort -n | tail -n 1)
pg_ctlcluster "$version" main start 2>/dev/null || true
for i in $(seq 1 30); do pg_isready -q -h 127.0.0.1 && break; sleep 1; done

as_postgres() { runuser -u postgres -- psql -v ON_ERROR_STOP=1 -qtA "$@"; }
[ "$(as_postgres -c "SELECT 1 FROM pg_roles WHERE rolname = 'riskmgmt'")" = 1 ] \
    || as_postgres -c "CREATE ROLE riskmgmt LOGIN PASSWORD 'riskmgmt'"
[ "$(as_postgres -c "SELECT 1 FROM pg_database WHERE datname = 'riskmgmt'")" = 1 ] \
    || as_postgres -c "CREATE DATABASE riskmgmt OWNER riskmgmt"
as_postgres -d riskmgmt -c "ALTER SCHEMA public OWNER TO riskmgmt"
for f in "$root"/src/Database/*.sql; do
    PGOPTIONS="-c client_min_messages=warning" PGPASSWORD=riskmgmt psql -v ON_ERROR_STOP=1 -q -h 127.0.0.1 -U riskmgmt -d riskmgmt -f "$f" >/dev/null
done

start() { # name port
    if ! (exec 3<>"/dev/tcp/127.0.0.1/$2") 2>/dev/null; then
        dotnet build -v q -nologo -o "$here/$1/bin/out" "$here/$1" >/dev/null
        nohup dotnet "$here/$1/bin/out/$1.dll" >"$here/$1.log" 2>&1 &
    fi
}
start SqlServer 1433
start ConfigServer 7010
for port in 1433 7010; do
    for i in $(seq 1 60); do (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null && break; sleep 1; done
    (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null || { echo "nothing listens on $port" >&2; exit 1; }
done
echo "database and stand-ins are up"
