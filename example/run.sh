#!/usr/bin/env bash
# Starts the example host: bash example/run.sh [ItemId 1-4] [Qty]. Without RACKSTOCK_PG it runs on a
# throwaway PostgreSQL cluster loaded with db/ and masters.sql, stopped when the example ends.
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
dotnet build -nologo -v q "$here/Example.csproj" -o "$here/bin"
export MONO_IOMAP=all
if [ -z "${RACKSTOCK_PG:-}" ]; then
  exec bash "$here/../tools/with-postgres.sh" --sql "$here/masters.sql" mono "$here/bin/Example.exe" "$@"
fi
exec mono "$here/bin/Example.exe" "$@"
