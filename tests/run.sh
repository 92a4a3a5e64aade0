#!/usr/bin/env bash
# Installs what is missing (Debian: Mono, Xvfb), builds nanoNavigator and its tests,
# and runs all tests under Mono and Xvfb. Exits non-zero on any failure.
set -euo pipefail
cd "$(dirname "$0")/.."
need=""
command -v mono >/dev/null || need="$need mono-complete"
command -v xvfb-run >/dev/null || need="$need xvfb xauth"
command -v gcc >/dev/null || need="$need gcc"
if [ -n "$need" ]; then
  apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $need >/dev/null
fi
bash stubs/build.sh
dotnet build tests/nanoNavigator.Tests/nanoNavigator.Tests.csproj -c Release -nologo -v q
runner=$(ls ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
export MONO_IOMAP=all
xvfb-run -a mono "$runner" tests/nanoNavigator.Tests/bin/Release/net48/nanoNavigator.Tests.dll -parallel none -noshadow
