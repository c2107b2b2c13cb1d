#!/usr/bin/env bash
# The web front-end (BELROREN.CrawlerWeb2) on http://127.0.0.1:${BELROREN_WEB_PORT:-8080}/ : builds it, starts the database
# (scripts/db.sh), the crawler console (its service on http://127.0.0.1:47004/CrawlerSystem), Debian's
# mono-fastcgi-server4 running the site and nginx-light in front of it, all on 127.0.0.1.
#   bash scripts/web.sh start   install what is missing, build, start (the seeded admin: see README)
#   bash scripts/web.sh stop    stop nginx, fastcgi and the crawler console (the database keeps running: scripts/db.sh stop)
set -e
cd "$(dirname "$0")/.."
PORT=${BELROREN_WEB_PORT:-8080}
FCGI=${BELROREN_FASTCGI_PORT:-9008}
RUN=${BELROREN_WEB_RUN:-/tmp/belroren-web}
SITE=$PWD/BELROREN.CrawlerWeb2

CRAWLER=$PWD/BELROREN.CrawlerSystem.ConsoleApp/bin/Release/net48/BELROREN.CrawlerSystem.ConsoleApp.exe

stop() {
  [ -f "$RUN/nginx.pid" ] && nginx -p "$RUN" -c "$RUN/nginx.conf" -s stop 2>/dev/null || true
  for p in fastcgi crawler; do
    if [ -f "$RUN/$p.pid" ]; then kill "$(cat "$RUN/$p.pid")" 2>/dev/null || true; rm -f "$RUN/$p.pid"; fi
  done
}

case "$1" in
  start)
    need=()
    command -v fastcgi-mono-server4 >/dev/null || need+=(mono-fastcgi-server4)
    command -v nginx >/dev/null || need+=(nginx-light)
    if [ ${#need[@]} -gt 0 ]; then
      apt-get update -q
      DEBIAN_FRONTEND=noninteractive apt-get install -y -q "${need[@]}"
    fi
    bash scripts/install.sh
    dotnet build BELROREN.slnx -c Release --no-restore -v q -nologo
    bash scripts/db.sh start
    stop
    mkdir -p "$RUN/logs" "$RUN/crawler/EventLog/BF/CrawlerSystem"
    # The crawler console in a folder of its own (its storage, indexes and METS transform), its commands on a pipe
    # that stays open, Mono's local event log with the source it writes to, and the screenshot tool it starts by name.
    cp -r BELROREN.Crawler.Library/src/Transforms "$RUN/crawler/"
    cp "$(dirname "$CRAWLER")/SiteShoter.exe" "$RUN/crawler/"
    [ -p "$RUN/crawler/commands" ] || mkfifo "$RUN/crawler/commands"
    cd "$RUN/crawler"
    MONO_EVENTLOG_TYPE=local:$RUN/crawler/EventLog nohup mono "$CRAWLER" <>commands >"$RUN/logs/crawler.log" 2>&1 &
    echo $! >"$RUN/crawler.pid"
    cd "$OLDPWD"
    cat >"$RUN/nginx.conf" <<CONF
pid $RUN/nginx.pid;
error_log $RUN/logs/error.log;
events { }
http {
  access_log $RUN/logs/access.log;
  client_max_body_size 10m;
  server {
    listen 127.0.0.1:$PORT;
    root $SITE;
    location / {
      fastcgi_pass 127.0.0.1:$FCGI;
      include /etc/nginx/fastcgi_params;
      fastcgi_param PATH_INFO "";
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
    }
  }
}
CONF
    nohup fastcgi-mono-server4 --applications=/:"$SITE" --socket=tcp:127.0.0.1:$FCGI \
      --logfile="$RUN/logs/fastcgi.log" --printlog </dev/null >"$RUN/logs/fastcgi.out" 2>&1 &
    echo $! >"$RUN/fastcgi.pid"
    nginx -p "$RUN" -c "$RUN/nginx.conf"
    for i in $(seq 60); do
      code=$(curl -s -m 120 -o /dev/null -w '%{http_code}' "http://127.0.0.1:$PORT/Info/LoginInfo" || true)
      [ "$code" = 200 ] && break
      sleep 2
    done
    echo "web: http://127.0.0.1:$PORT/ (Info/LoginInfo answered $code)"
    ;;
  stop) stop ;;
  *) echo "usage: bash scripts/web.sh start|stop" >&2; exit 2 ;;
esac
