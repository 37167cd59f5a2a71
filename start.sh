#!/bin/sh
# Starts the stream server stand-in (provider 47, 127.0.0.1:2001, as TorleTor.exe.config names it),
# the TWS stand-in (provider 4, 127.0.0.1:7496), the other stand-in servers and then the program under
# Mono; without a display, under xvfb-run. The servers stop with the program. Builds them first when they
# are not built yet.
set -e
cd "$(dirname "$0")"
SERVER=stubs/servers/StreamServer/bin/Debug/net48/StreamServer.exe
PROGRAM=035_TorleTor/bin/Debug/net48/TorleTor.exe
TWS=stubs/servers/TWS/bin/Debug/net48/TwsServer.exe
[ -f "$SERVER" ] || dotnet build stubs/servers/StreamServer/StreamServer.csproj
[ -f "$TWS" ] || dotnet build stubs/servers/TWS/TwsServer.csproj
PROVIDERS=stubs/servers/ProviderServers/bin/Debug/net48/ProviderServers.exe
[ -f "$PROVIDERS" ] || dotnet build stubs/servers/ProviderServers/ProviderServers.csproj
[ -f "$PROGRAM" ] || dotnet build 035_TorleTor/TorleTor.csproj
mono "$SERVER" --port 2001 &
SERVER_PID=$!
mono "$TWS" --port 7496 &
TWS_PID=$!
# The Kraken (127.0.0.1:2070) and DriveWealth (127.0.0.1:2081) stand-ins, where providers 70 and 81
# connect (their saved settings, Setup/AppData/providers).
for STANDIN in Kraken/bin/Debug/net48/KrakenServer.exe DriveWealth/bin/Debug/net48/DriveWealthServer.exe; do
    [ -f "stubs/servers/$STANDIN" ] || dotnet build "stubs/servers/${STANDIN%%/*}/${STANDIN%%/*}.csproj"
    mono "stubs/servers/$STANDIN" &
    STANDIN_PIDS="$STANDIN_PIDS $!"
done
# The stand-ins of providers 68, 67 and 76 (ports 2031-2033, push 4401, as App.config names them).
mono "$PROVIDERS" &
PROVIDERS_PID=$!
trap 'kill $SERVER_PID $TWS_PID $STANDIN_PIDS $PROVIDERS_PID 2>/dev/null' EXIT INT TERM
sleep 1
cd "$(dirname "$PROGRAM")"
if [ -n "$DISPLAY" ]; then
    MONO_IOMAP=all mono TorleTor.exe
else
    MONO_IOMAP=all xvfb-run -a -s "-screen 0 1600x1000x24" mono TorleTor.exe
fi
