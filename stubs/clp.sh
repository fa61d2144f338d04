#!/usr/bin/env bash
# Stand-in (device): builds the LD_PRELOAD library that lets Mono open a pty (ptyioctl.so), then starts the
# stand-in PLC (clp.py; with --modem, the modem in front of it) on COM<n> in the program's folder.
# Usage: stubs/clp.sh [clp.py options, e.g. --porta 1 --modem --dump /tmp/clp.mem]
set -e
aqui=$(cd "$(dirname "$0")" && pwd)
gcc -shared -fPIC -o "$aqui/ptyioctl.so" "$aqui/ptyioctl.c" -ldl
exec python3 "$aqui/clp.py" --dir "$aqui/../GaltaNex/bin/Debug/net48" "$@"
