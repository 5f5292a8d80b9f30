#!/usr/bin/env bash
# Installs, from Debian's packages, only what this machine lacks to build, test and run the project:
# Mono (runs the net48 build), Xvfb (a display for Windows Forms), PostgreSQL (the host database stand-in),
# xdg-utils (opens pages and files from the program).
set -e
need=()
command -v mono >/dev/null 2>&1 || need+=(mono-complete)
command -v xvfb-run >/dev/null 2>&1 || need+=(xvfb xauth)
ls /usr/lib/postgresql/*/bin/initdb >/dev/null 2>&1 || need+=(postgresql)
command -v xdg-open >/dev/null 2>&1 || need+=(xdg-utils)
if [ ${#need[@]} -gt 0 ]; then
    echo "install.sh: installing ${need[*]}"
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq "${need[@]}" >/dev/null
fi
command -v dotnet >/dev/null 2>&1 || { echo "install.sh: the .NET SDK (dotnet) is missing" >&2; exit 1; }
