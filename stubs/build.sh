#!/usr/bin/env bash
# Builds the native stand-in helpers in stubs/ with gcc (see each source file's header).
set -euo pipefail
cd "$(dirname "$0")"
gcc -shared -fPIC -O2 -o ptyserial/libptyserial.so ptyserial/ptyserial.c -ldl
gcc -shared -fPIC -O2 -o flashmagic/libflashmagic.so flashmagic/flashmagic.c
