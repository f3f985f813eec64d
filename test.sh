#!/bin/bash
# Builds the program, the stand-ins and the tests, and runs the tests under Xvfb.
set -e
here="$(cd "$(dirname "$0")" && pwd)"
source "$here/stubs/sdk/registry.sh"
xvfb-run -a dotnet test "$here/tests/ILIDE.Tests.csproj" --blame-hang-timeout 5m "$@"
