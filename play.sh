#!/usr/bin/env bash
# Starts the server stand-in, waits for it, then the host on the login scene. The server keeps its
# players in players.json in the data folder, so each UNITY_DATA keeps its own player.
set -euo pipefail
cd "$(dirname "$0")"
unset BUILD_SLOT # the paths below are the default build folders
port="${GAME_SERVER_PORT:-5080}"
for project in host/Host.csproj stubs/GameServer/GameServer.csproj; do
  out="$(dotnet build "$project" -v q -nologo 2>&1)" || { echo "$out" >&2; exit 1; }
done
export UNITY_DATA="${UNITY_DATA:-$PWD/.unitydata}"
mkdir -p "$UNITY_DATA"
log="$(mktemp /tmp/gameserver.XXXXXX)" # this run's own, empty
GAME_SERVER_PORT="$port" GAME_SERVER_SAVE="$UNITY_DATA/players.json" dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll >"$log" 2>&1 &
server=$!
trap 'kill $server 2>/dev/null; rm -f "$log"' EXIT
for _ in $(seq 1 100); do
  grep -q "listening" "$log" && break
  sleep 0.1
done
local="http://127.0.0.1:$port/"
export UNITY_URL_MAP="https://api.game-service.example/=$local;https://cps.game-service.example/=$local;https://analytics.example/=$local"
dotnet host/bin/Debug/net10.0/Host.dll "${1:-Login}"
