#!/usr/bin/env bash
# Starts the accounting program (BELROREN.WinUI): database, Mono, Xvfb and the CJK font, build, then the program under Mono
# (on a virtual display where there is none).
set -e
cd "$(dirname "$0")/.."
bash scripts/install.sh
bash scripts/db.sh start
dotnet build BELROREN.WinUI/BELROREN.WinUI.csproj -c Release --no-restore -v q -nologo
if [ -z "$DISPLAY" ]; then
  Xvfb :77 -screen 0 1280x1024x24 -nolisten tcp >/dev/null 2>&1 &
  export DISPLAY=:77
  sleep 1
fi
exec mono BELROREN.WinUI/bin/Release/net48/BELROREN.WinUI.exe
