#!/bin/sh
# Builds the program and its tests, then runs all tests under Mono on a virtual display.
set -e
cd "$(dirname "$0")"
dotnet build tests/Tests.csproj
cd tests/bin/Debug/net48
runner="$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
MONO_IOMAP=all xvfb-run -a -s "-screen 0 1280x1024x24" mono "$runner" Tests.dll -noshadow -parallel none -xml TestResults.xml "$@"
