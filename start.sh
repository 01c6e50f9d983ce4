#!/usr/bin/env bash
# Starts the game: the local web server from stubs/WebServer on port $PORT (default 8765), pointed at
# by http_proxy, then the example host, which reads commands from standard input.
cd "$(dirname "$0")"
PORT=${PORT:-8765}
for p in stubs/WebServer/WebServer.csproj example/Example.csproj; do
    dotnet build "$p" -v q -nologo >/dev/null || { echo "build of $p failed: dotnet build $p" >&2; exit 1; }
done
dotnet stubs/WebServer/bin/Debug/net10.0/WebServer.dll "$PORT" >/dev/null &
server=$!
trap 'kill $server' EXIT
sleep 1
http_proxy=http://127.0.0.1:$PORT dotnet example/bin/Debug/net10.0/Example.dll
