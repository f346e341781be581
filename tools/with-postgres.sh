#!/usr/bin/env bash
# Runs a command against a throwaway PostgreSQL cluster: initdb in a temporary folder as user
# postgres, a free port on 127.0.0.1, db/rackstock.sql (and any --sql FILE) loaded into a fresh
# database, the connection string handed on in RACKSTOCK_PG; the cluster is stopped afterwards.
# Usage: tools/with-postgres.sh [--sql FILE]... COMMAND [ARGS]...
set -euo pipefail
top=$(cd "$(dirname "$0")/.." && pwd)
pgbin=${PGBIN:-$(ls -d /usr/lib/postgresql/*/bin | sort -V | tail -n 1)}
extra=()
while [ "${1:-}" = "--sql" ]; do extra+=("$(cd "$(dirname "$2")" && pwd)/$(basename "$2")"); shift 2; done

dir=$(mktemp -d)
chmod 755 "$dir"
chown postgres "$dir"
port=$(python3 -c 'import socket; s=socket.socket(); s.bind(("127.0.0.1", 0)); print(s.getsockname()[1])')
as_pg() { su postgres -s /bin/sh -c "$1"; }
stop() { as_pg "'$pgbin/pg_ctl' -D '$dir/data' -m fast stop" >/dev/null 2>&1 || true; rm -rf "$dir"; }
trap stop EXIT

as_pg "'$pgbin/initdb' -D '$dir/data' -A trust -U postgres" >/dev/null
as_pg "'$pgbin/pg_ctl' -D '$dir/data' -l '$dir/log' -w -o \"-p $port -k '$dir' -h 127.0.0.1 -c max_connections=300\" start" >/dev/null
psql() { command psql -X -q -v ON_ERROR_STOP=1 -h 127.0.0.1 -p "$port" -U postgres "$@"; }
psql -d postgres -c "CREATE DATABASE rackstock"
for f in "$top/db/rackstock.sql" "${extra[@]}"; do psql -d rackstock -f "$f" >/dev/null; done

export RACKSTOCK_PG="Host=127.0.0.1;Port=$port;User Id=postgres;Password=;Database=rackstock"
"$@"
