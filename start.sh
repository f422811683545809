#!/usr/bin/env bash
# Builds, starts the stand-in game server (HTTP) and room server (ProudNet) on 127.0.0.1, runs the player pointed at
# them and stops the servers when it exits. Extra arguments go to the player: bash start.sh --frames 600 --fast
# Ports: GAME_PORT (default 5080), ROOM_PORT (default 24241).
set -euo pipefail
cd "$(dirname "$0")"
GAME_PORT=${GAME_PORT:-5080}
ROOM_PORT=${ROOM_PORT:-24241}
LOGS=$(mktemp -d)

for p in player stubs/GameServer stubs/RoomServer; do
    dotnet build "$p" -nologo -v q > "$LOGS/build.log" || { cat "$LOGS/build.log"; exit 1; }
done

dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll --port "$GAME_PORT" --room "127.0.0.1:$ROOM_PORT" > "$LOGS/game.log" 2>&1 &
GAME_PID=$!
dotnet stubs/RoomServer/bin/Debug/net10.0/RoomServer.dll "$ROOM_PORT" > "$LOGS/room.log" 2>&1 &
ROOM_PID=$!
trap 'kill $GAME_PID $ROOM_PID 2>/dev/null; wait 2>/dev/null; echo "servers stopped (logs in $LOGS)"' EXIT

# Wait until both servers say they listen.
for i in $(seq 100); do
    grep -q listening "$LOGS/game.log" && grep -q listening "$LOGS/room.log" && break
    kill -0 $GAME_PID $ROOM_PID 2>/dev/null || { cat "$LOGS"/*.log; exit 1; }
    sleep 0.1
done
cat "$LOGS/game.log" "$LOGS/room.log"

dotnet player/bin/Debug/net10.0/Player.dll --server "http://127.0.0.1:$GAME_PORT" "$@"
