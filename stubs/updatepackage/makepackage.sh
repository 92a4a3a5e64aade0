#!/bin/sh
# STAND-IN for the maker's firmware update package (a self-extracting Windows exe, not available here).
# Writes a self-extracting package that FlashUpdater runs as `<package> -d"<dir>"` through
# Process.Start: a shell script (named *.exe, as the updater accepts only that extension) followed by
# the firmware files as a base64 tar archive; run, it extracts them into <dir> and exits 0.
# The files must be named as FlashUpdater looks them up: nanoBase,<hwid>,<major>.<minor>.<ext>,
# nanoLCD,<hwid>,<major>.<minor>.<ext> and nanoPass,1,<major>.<minor>.<ext> (Intel HEX or S-record).
# Usage: makepackage.sh <package.exe> <firmware file>...
set -e
[ $# -ge 2 ] || { echo "usage: $0 <package.exe> <firmware file>..." >&2; exit 2; }
package=$1; shift
files=$(mktemp -d)
trap 'rm -rf "$files"' EXIT
cp "$@" "$files/"
{
  cat <<'HEADER'
#!/bin/sh
# Self-extracting nanoNavigator firmware update package (stand-in); run as: <package> -d<dir>
dir=
for arg in "$@"; do case "$arg" in -d*) dir=${arg#-d}; dir=${dir#\"}; dir=${dir%\"} ;; esac; done
[ -n "$dir" ] || { echo "usage: $0 -d<dir>" >&2; exit 2; }
mkdir -p "$dir" && sed '1,/^__FILES__$/d' "$0" | base64 -d | tar -x -C "$dir"
exit $?
__FILES__
HEADER
  tar -c -C "$files" . | base64
} > "$package"
chmod +x "$package"
