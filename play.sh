#!/usr/bin/env bash
# Starts the server stand-in, waits for it, then the host on the login scene.
set -euo pipefail
cd "$(dirname "$0")"
unset BUILD_SLOT # the paths below are the default build folders
port="${GAME_SERVER_PORT:-5080}"
dotnet build host/Host.csproj -v q -nologo >/dev/null
dotnet build stubs/GameServer/GameServer.csproj -v q -nologo >/dev/null
log="$(mktemp /tmp/gameserver.XXXXXX)" # this run's own, empty
GAME_SERVER_PORT="$port" dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll >"$log" 2>&1 &
server=$!
trap 'kill $server 2>/dev/null; rm -f "$log"' EXIT
for _ in $(seq 1 100); do
  grep -q "listening" "$log" && break
  sleep 0.1
done
local="http://127.0.0.1:$port/"
export UNITY_URL_MAP="https://api.game-service.example/=$local;https://cps.game-service.example/=$local;https://analytics.example/=$local"
export UNITY_DATA="${UNITY_DATA:-$PWD/.unitydata}"
dotnet host/bin/Debug/net10.0/Host.dll "${1:-Login}"
