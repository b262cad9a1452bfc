#!/usr/bin/env bash
# The start command: builds, starts the API stand-in (stubs/Server) on a free loopback port (5080 when it is
# free, so the links a reused app folder keeps still answer), runs the device (stubs/Device) pointed at it, and
# stops the server when the device quits.
# Usage: ./start.sh [app folder] [--network-off]   (commands on standard input, e.g. printf 'tap 1\nquit\n' | ./start.sh)
set -euo pipefail
cd "$(dirname "$0")"
dotnet build -v q -nologo -clp:"ErrorsOnly;NoSummary" stubs/Server/Server.csproj >&2
dotnet build -v q -nologo -clp:"ErrorsOnly;NoSummary" stubs/Device/Device.csproj >&2
port=5080
(exec 3<>/dev/tcp/127.0.0.1/$port) 2>/dev/null && port=0
coproc SERVER { exec dotnet stubs/Server/bin/Debug/net10.0/ZenreNex.Server.dll $port </dev/null; }
read -r _ url <&"${SERVER[0]}"
export ZENRENEX_BASE_URL="${url}api/v1/GetInformation/"
status=0
dotnet stubs/Device/bin/Debug/net10.0/ZenreNex.Device.dll "$@" || status=$?
kill "$SERVER_PID" 2>/dev/null || true
exit $status
