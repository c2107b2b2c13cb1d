#!/usr/bin/env bash
# Installs what a fresh Debian machine lacks to build and run the project, then restores NuGet packages.
set -e
cd "$(dirname "$0")/.."
need=()
command -v mono >/dev/null || need+=(mono-complete)
command -v dotnet >/dev/null || need+=(dotnet-sdk-8.0)
# The accounting program (WinForms) runs and is tested under Xvfb; its Chinese text needs a CJK font.
command -v Xvfb >/dev/null || need+=(xvfb)
[ -f /usr/share/fonts/truetype/wqy/wqy-zenhei.ttc ] || need+=(fonts-wqy-zenhei)
if [ ${#need[@]} -gt 0 ]; then
  apt-get update -q
  DEBIAN_FRONTEND=noninteractive apt-get install -y -q "${need[@]}"
fi
dotnet restore BELROREN.slnx -v q
