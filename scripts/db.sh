#!/usr/bin/env bash
# Starts the host-database stand-in: PostgreSQL from Debian on 127.0.0.1:55432, data in .work/pgdata,
# database "sylenor" made from the scripts stubs/db/*.sql, in the order of their names, when it is missing.
# With --reset the database is made anew from the seed (the tests use this).
set -e
cd "$(dirname "$0")/.."
bash scripts/install.sh
bin=$(ls -d /usr/lib/postgresql/*/bin | sort -V | tail -1)
data="$PWD/.work/pgdata"
port=55432
pg() { runuser -u postgres -- "$@"; }
if [ ! -f "$data/PG_VERSION" ]; then
    mkdir -p "$data"
    chown postgres "$data"
    pg "$bin/initdb" -D "$data" -A trust -U postgres -E UTF8 >/dev/null
fi
if ! pg "$bin/pg_ctl" -D "$data" status >/dev/null 2>&1; then
    pg "$bin/pg_ctl" -D "$data" -o "-h 127.0.0.1 -p $port -k /tmp" -l "$data/server.log" -w start >/dev/null
fi
psql="psql -h 127.0.0.1 -p $port -U postgres -q -v ON_ERROR_STOP=1"
if [ "$1" = "--reset" ]; then
    $psql -d postgres -c "DROP DATABASE IF EXISTS sylenor" >/dev/null
fi
if [ -z "$($psql -d postgres -tAc "SELECT 1 FROM pg_database WHERE datname = 'sylenor'")" ]; then
    $psql -d postgres -c "CREATE DATABASE sylenor"
    for f in stubs/db/*.sql; do $psql -d sylenor -f "$f" >/dev/null; done
fi
