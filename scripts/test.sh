#!/usr/bin/env bash
# Installs what is missing, builds the solution and runs every test under Mono.
# Ends with the line "N passed, N failed".
set -e
cd "$(dirname "$0")/.."
bash scripts/install.sh
dotnet build BELROREN.slnx -c Release --no-restore -v q -nologo
bash scripts/db.sh reset
# Mono's local event log, with the CrawlerSystem source that the crawler's service wrapper writes to.
export MONO_EVENTLOG_TYPE=local:$PWD/tests/bin/EventLog
mkdir -p tests/bin/EventLog/BF/CrawlerSystem
# The runner runs the tests in its own application domain, with the tests' configuration as its own: under Mono,
# HttpUtility in any other domain swaps the configuration system for ASP.NET's and the connection strings are lost.
out=tests/bin/Release/net48
cp ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/{xunit.console.exe,*.dll} $out/
cp $out/BELROREN.Tests.dll.config $out/xunit.console.exe.config
# The WinForms tests need a display: a virtual one where there is none.
if [ -z "$DISPLAY" ]; then
  Xvfb :47 -screen 0 1280x1024x24 -nolisten tcp >/dev/null 2>&1 &
  xvfb=$!
  trap 'kill $xvfb' EXIT
  export DISPLAY=:47
  sleep 1
fi
set +e
mono $out/xunit.console.exe $out/BELROREN.Tests.dll -noappdomain -parallel none -xml tests/results.xml "$@"
rc=$?
set -e
python3 - tests/results.xml <<'PY'
import sys, xml.etree.ElementTree as ET
a = ET.parse(sys.argv[1]).getroot().find('assembly')
t, f, e = int(a.get('total')), int(a.get('failed')), int(a.get('errors'))
s = int(a.get('skipped'))
print(f"{t - f - s} passed, {f + e} failed")
PY
exit $rc
