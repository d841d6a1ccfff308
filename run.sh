#!/usr/bin/env bash
# The start: builds the game, starts the server stand-in on 127.0.0.1 at $PORT (default 8765),
# points http_proxy at it and runs the game, which takes its commands on standard input.
set -e
cd "$(dirname "$0")"
PORT=${PORT:-8765}
for project in example/Example.csproj stubs/Server/Server.csproj; do
    built=$(dotnet build "$project" -nologo -v q 2>&1) || { echo "$built" >&2; exit 1; }
done
dotnet stubs/Server/bin/Debug/net10.0/Server.dll "$PORT" &
server=$!
trap 'kill $server' EXIT
for i in $(seq 100); do (exec 3<>"/dev/tcp/127.0.0.1/$PORT") 2>/dev/null && break; sleep 0.1; done
http_proxy=http://127.0.0.1:$PORT dotnet example/bin/Debug/net10.0/Example.dll
