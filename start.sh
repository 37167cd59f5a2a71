#!/bin/sh
# Starts the stream server stand-in (provider 47, 127.0.0.1:2001, as TorleTor.exe.config names it),
# the TWS stand-in (provider 4, 127.0.0.1:7496) and then the program under Mono; without a display,
# under xvfb-run. The servers stop with the program. Builds them first when they are not built yet.
set -e
cd "$(dirname "$0")"
SERVER=stubs/servers/StreamServer/bin/Debug/net48/StreamServer.exe
PROGRAM=035_TorleTor/bin/Debug/net48/TorleTor.exe
TWS=stubs/servers/TWS/bin/Debug/net48/TwsServer.exe
[ -f "$SERVER" ] || dotnet build stubs/servers/StreamServer/StreamServer.csproj
[ -f "$TWS" ] || dotnet build stubs/servers/TWS/TwsServer.csproj
[ -f "$PROGRAM" ] || dotnet build 035_TorleTor/TorleTor.csproj
mono "$SERVER" --port 2001 &
SERVER_PID=$!
mono "$TWS" --port 7496 &
TWS_PID=$!
trap 'kill $SERVER_PID $TWS_PID 2>/dev/null' EXIT INT TERM
sleep 1
cd "$(dirname "$PROGRAM")"
if [ -n "$DISPLAY" ]; then
    MONO_IOMAP=all mono TorleTor.exe
else
    MONO_IOMAP=all xvfb-run -a -s "-screen 0 1600x1000x24" mono TorleTor.exe
fi
