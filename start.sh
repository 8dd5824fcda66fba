#!/usr/bin/env bash
# Builds the program and its stand-ins, starts the stand-ins for the web service and for the tag
# reader on ./COM3 (its tag holding the EPC given as argument, else one that is not in the data),
# runs "Encodage Tags" here, and ends the stand-ins when the window closes.
set -e
cd "$(dirname "$0")"
dotnet build stubs/ReaderStandIn -v q -nologo
dotnet build stubs/ServiceStandIn -v q -nologo
dotnet build src -v q -nologo
url=$(sed -n 's/.*key="baseurlApi" value="\([^"]*\)".*/\1/p' src/App.config)
mono stubs/ServiceStandIn/bin/Debug/net48/ServiceStandIn.exe "$url" &
service=$!
socat PTY,link=COM3,raw,echo=0 EXEC:"mono stubs/ReaderStandIn/bin/Debug/net48/ReaderStandIn.exe ${1:-E20000000000000000000099}" &
reader=$!
trap 'kill $service $reader' EXIT
mono src/bin/Debug/net48/EncodingTags.exe
