#!/bin/bash
# Starts Quarovel Charts as its users do: builds what changed, starts the registration-server
# stand-in on this machine, runs the program from its output folder, stops the stand-in after.
set -e
cd "$(dirname "$0")"
dotnet build SolnoRex.sln -v q -nologo
PORT=${AUTH_PORT:-8642}
mono stubs/AuthServer/bin/Debug/net48/AuthServer.exe "$PORT" &
AUTH=$!
trap 'kill $AUTH' EXIT
cd src/bin/Debug/net48
MONO_IOMAP=all MONO_MANAGED_WATCHER=1 http_proxy=http://127.0.0.1:$PORT mono SolnoRex.exe
