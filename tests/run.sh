#!/usr/bin/env bash
# Installs what is missing (Debian: Mono, Xvfb), builds nanoNavigator and its tests,
# and runs all tests under Mono and Xvfb. Exits non-zero on any failure.
set -euo pipefail
cd "$(dirname "$0")/.."
need=""
command -v mono >/dev/null || need="$need mono-complete"
command -v xvfb-run >/dev/null || need="$need xvfb xauth"
command -v gcc >/dev/null || need="$need gcc"
# A test clicks with the X server's pointer through XTest (libXtst).
ldconfig -p | grep libXtst.so.6 >/dev/null || need="$need libxtst6"
if [ -n "$need" ]; then
  apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $need >/dev/null
fi
bash stubs/build.sh
dotnet build tests/nanoNavigator.Tests/nanoNavigator.Tests.csproj -c Release -nologo -v q
# The runner sits beside the tests, so that the program finds its data files (Product.cfg,
# preferences, catalogue) in the executable's folder as it does when it runs.
out=tests/nanoNavigator.Tests/bin/Release/net48
cp ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/* "$out/"
export MONO_IOMAP=all
export XDG_CONFIG_HOME=$(mktemp -d)
# libptyserial lets Mono's SerialPort open the device stand-in's pty (stubs/ptyserial).
# A fresh HOME: Mono's file dialogs keep their last folder in ~/.mono and start in ~/Desktop.
home=$(mktemp -d); mkdir "$home/Desktop"
xvfb-run -a env HOME="$home" LD_PRELOAD="$PWD/stubs/ptyserial/libptyserial.so" mono "$out/xunit.console.exe" "$out/nanoNavigator.Tests.dll" -parallel none -noshadow
