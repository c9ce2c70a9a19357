#!/usr/bin/env bash
# start.sh: builds the service and starts it at http://127.0.0.1:8080/StockInfo.asmx, hosted by
# fastcgi-mono-server4 behind nginx; it stays running. Stop it with: bash start.sh stop
set -euo pipefail
cd "$(dirname "$0")"
mkdir -p .run

if [ "${1:-}" = stop ]
then
    nginx -p "$PWD" -c nginx.conf -s stop || true
    kill "$(cat .run/fastcgi.pid)" || true
    exit 0
fi

dotnet build StockForecasterService
nohup fastcgi-mono-server4 /applications=/:"$PWD/StockForecasterService" /socket=tcp:127.0.0.1:9000 \
    >.run/fastcgi.log 2>&1 &
echo $! >.run/fastcgi.pid
nginx -p "$PWD" -c nginx.conf
echo "StockInfo: http://127.0.0.1:8080/StockInfo.asmx"
