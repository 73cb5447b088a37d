#!/bin/bash
# The test command: installs what is missing, builds, starts the site's services, runs the tests, stops the services.
set -e
cd "$(dirname "$0")"
./install.sh
./build.sh
if [ -x ./run.sh ]; then ./run.sh; trap ./stop.sh EXIT; fi
RUNNER="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
set +e
mono "$RUNNER" tests/bin/Debug/net48/SollaDor.Tests.dll -parallel none -noshadow | tee .test.log
rc=${PIPESTATUS[0]}
set -e
sed -n 's/.*Total: \([0-9]*\), Errors: \([0-9]*\), Failed: \([0-9]*\), Skipped: \([0-9]*\).*/\1 \2 \3 \4/p' .test.log |
  { read t e f s && echo "$((t-e-f-s)) passed, $((f+e)) failed, $s skipped"; }
rm -f .test.log
exit $rc
