#!/bin/bash
# Builds the solution and runs the tests under Mono and Xvfb; ends with the line "N passed, N failed".
set -e
cd "$(dirname "$0")"
dotnet build SGTSC.sln -nologo -v q -clp:ErrorsOnly
scripts/server.sh start || echo "the service (scripts/server.sh) did not start; its tests will fail" >&2
packages=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
runner="$packages/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe"
mkdir -p .run/home
export MONO_IOMAP=all HOME="$PWD/.run/home"
rm -f .run/results.xml
set +e
xvfb-run -a mono "$runner" tests/bin/Debug/net48/SGTSC.Tests.dll -noshadow -xml .run/results.xml "$@"
set -e
python3 - <<'PY'
import sys, xml.etree.ElementTree as ET
try:
    tests = ET.parse(".run/results.xml").getroot().iter("test")
    results = [t.get("result") for t in tests]
except Exception:
    results = ["Fail"]
passed, failed = results.count("Pass"), results.count("Fail")
print(f"{passed} passed, {failed} failed")
sys.exit(1 if failed or not passed else 0)
PY
