#!/usr/bin/env bash
# Serves the small test blog (tests/Blog: pages with posts and an RSS feed linked from the front page) on
# 127.0.0.1, port 47080 unless given: bash scripts/blog.sh [port]. Its URL to add to the crawler: http://127.0.0.1:PORT/
set -e
cd "$(dirname "$0")/.."
port=${1:-47080}
site=$(mktemp -d)
for f in tests/Blog/*; do sed "s|{base}|http://127.0.0.1:$port/|g" "$f" > "$site/$(basename "$f")"; done
cd "$site"
exec python3 -m http.server "$port" --bind 127.0.0.1
