#!/usr/bin/env bash
# Starts the crawler console program (BELROREN.CrawlerSystem.ConsoleApp) in the foreground, with its commands: builds it, starts the database,
# sets Mono's local event log with the CrawlerSystem source created as an installer would, and runs the program in
# its own folder (its Storage/, history.log and environment file live there). Type help for the commands, q to quit.
set -e
cd "$(dirname "$0")/.."
bash scripts/install.sh >/dev/null
dotnet build BELROREN.CrawlerSystem.ConsoleApp -c Release --no-restore -v q -nologo >/dev/null
bash scripts/db.sh start >/dev/null
cd BELROREN.CrawlerSystem.ConsoleApp/bin/Release/net48
export MONO_EVENTLOG_TYPE=local:$PWD/EventLog
mkdir -p EventLog/BF/CrawlerSystem
exec mono BELROREN.CrawlerSystem.ConsoleApp.exe "$@"
