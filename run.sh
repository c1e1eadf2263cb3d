#!/usr/bin/env bash
# Builds LiveEditor with its stand-ins, then `test` runs the tests or `start` starts the program.
# Both start what they need (the SQL Server stand-in on 127.0.0.1:14330, and a virtual display
# where there is none) and stop it afterwards. `test` gives the stand-in a new, empty database;
# `start` keeps its database in src/bin/Debug/net48/LiveEditor.db.
set -euo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
out=src/bin/Debug/net48

dotnet build src/LiveEditor.csproj -nologo -v q
dotnet build stubs/SqlServer/SqlServer.csproj -c Release -nologo -v q

pids=()
trap 'kill "${pids[@]}" 2>/dev/null || true' EXIT
db=""
[ "${1:-test}" = start ] && db="$out/LiveEditor.db"
dotnet stubs/SqlServer/bin/Release/net10.0/SqlServer.dll 14330 db/schema.sql $db &
pids+=($!)
for _ in $(seq 50); do (exec 3<>/dev/tcp/127.0.0.1/14330) 2>/dev/null && break; sleep 0.2; done

if [ -z "${DISPLAY:-}" ]; then
  exec 3< <(Xvfb -displayfd 1 -screen 0 1920x1080x24 -nolisten tcp 2>/dev/null)
  pids+=($!)
  read -r -u 3 display
  export DISPLAY=:$display
fi

case "${1:-test}" in
  test)  dotnet test tests/LiveEditor.Tests -nologo ;;
  start) cd "$out" && mono LiveEditor.exe ;;
  *)     echo "usage: run.sh [test|start]" >&2; exit 2 ;;
esac
