#!/usr/bin/env bash
# Builds ZalreNex and the WinINet stand-in, starts the stand-in service, and runs the program
# under Mono against it (through http_proxy, so config.cs stays as it is).
set -e
cd "$(dirname "$0")/.."
dotnet build src -v q -nologo
gcc -shared -fPIC -o src/bin/Debug/net48/libwininet.so stubs/wininet.c
python3 stubs/server.py &
server=$!
trap 'kill $server' EXIT
sleep 1
http_proxy=http://127.0.0.1:8765 mono src/bin/Debug/net48/ZalreNex.exe
