#!/bin/sh
# Builds the program (making its database from src/schema.sql when there is none) and starts it;
# where there is no display it runs on a virtual one.
set -e
cd "$(dirname "$0")"
dotnet build src/UWWTD2008.csproj
cd src/bin/Debug/net48
if [ -n "$DISPLAY" ]; then exec mono UWWTD2008.exe; else exec xvfb-run -a -s "-screen 0 1280x1024x24" mono UWWTD2008.exe; fi
