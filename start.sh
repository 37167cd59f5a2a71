#!/bin/sh
# Starts the stream server stand-in (provider 47, 127.0.0.1:2001, as TorleTor.exe.config names it)
# and then the program under Mono; without a display, under xvfb-run. The server stops with the
# program. Builds both first when they are not built yet.
set -e
cd "$(dirname "$0")"
SERVER=stubs/servers/StreamServer/bin/Debug/net48/StreamServer.exe
PROGRAM=035_TorleTor/bin/Debug/net48/TorleTor.exe
[ -f "$SERVER" ] || dotnet build stubs/servers/StreamServer/StreamServer.csproj
PROVIDERS=stubs/servers/ProviderServers/bin/Debug/net48/ProviderServers.exe
[ -f "$PROVIDERS" ] || dotnet build stubs/servers/ProviderServers/ProviderServers.csproj
[ -f "$PROGRAM" ] || dotnet build 035_TorleTor/TorleTor.csproj
mono "$SERVER" --port 2001 &
SERVER_PID=$!
# The stand-ins of providers 68, 67 and 76 (ports 2031-2033, push 4401, as App.config names them).
mono "$PROVIDERS" &
PROVIDERS_PID=$!
trap 'kill $SERVER_PID $PROVIDERS_PID 2>/dev/null' EXIT INT TERM
sleep 1
cd "$(dirname "$PROGRAM")"
if [ -n "$DISPLAY" ]; then
    MONO_IOMAP=all mono TorleTor.exe
else
    MONO_IOMAP=all xvfb-run -a -s "-screen 0 1600x1000x24" mono TorleTor.exe
fi
