#!/usr/bin/env bash
# Starts the server stand-ins (API and storage on 127.0.0.1:5080, FTP on 127.0.0.1:21), then the app in the console
# host pointed at them; the stand-ins stop when the host ends.
set -e
cd "$(dirname "$0")/.."
bash stubs/preparar.sh
dotnet build MELROREX.sln -v q -nologo
dotnet stubs/Servidor/bin/Debug/net10.0/Servidor.dll --urls http://127.0.0.1:5080 --Logging:LogLevel:Default=Warning &
api=$!
/usr/bin/python3 stubs/ftp.py /tmp/melrorex-ftp 2>/dev/null &
ftp=$!
trap 'kill $api $ftp' EXIT
until (exec 3<>/dev/tcp/127.0.0.1/5080) 2>/dev/null; do sleep 0.2; done
MELROREX_API=http://127.0.0.1:5080/ dotnet host/bin/Debug/net10.0/MELROREX.Host.dll
