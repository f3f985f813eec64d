#!/bin/bash
# Builds and starts ILIDE#; an optional .il or .ilproj file is opened at start.
set -e
here="$(cd "$(dirname "$0")" && pwd)"
source "$here/stubs/sdk/registry.sh"
dotnet build "$here/ILIDE.csproj" -nologo -v q > /dev/null
exec mono "$here/bin/Debug/net48/ILIDE.exe" "$@"
