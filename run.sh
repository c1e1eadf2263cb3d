#!/usr/bin/env bash
# Builds LiveEditor with its stand-ins, then `test` runs the tests or `start` starts the program.
# Both start what they need (a virtual display where there is none) and stop it afterwards.
set -euo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
out=src/bin/Debug/net48

dotnet build src/LiveEditor.csproj -nologo -v q

if [ -z "${DISPLAY:-}" ]; then
  exec 3< <(Xvfb -displayfd 1 -screen 0 1920x1080x24 -nolisten tcp 2>/dev/null)
  xvfb=$!
  trap 'kill $xvfb 2>/dev/null || true' EXIT
  read -r -u 3 display
  export DISPLAY=:$display
fi

case "${1:-test}" in
  test)  dotnet test tests/LiveEditor.Tests -nologo ;;
  start) cd "$out" && mono LiveEditor.exe ;;
  *)     echo "usage: run.sh [test|start]" >&2; exit 2 ;;
esac
