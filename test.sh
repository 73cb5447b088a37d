#!/bin/bash
# The test command: installs what is missing, builds, starts the site's services, runs the tests, stops the services.
set -e
cd "$(dirname "$0")"
./install.sh
./build.sh
if [ -x ./run.sh ]; then ./run.sh; trap ./stop.sh EXIT; fi
# The runner runs in the tests' own folder, in one AppDomain, with the tests' settings (connection string) as its config.
BIN=tests/bin/Debug/net48
cp "${NUGET_PACKAGES:-$HOME/.nuget/packages}"/xunit.runner.console/2.9.3/tools/net48/xunit.* "$BIN/"
cp "$BIN/SollaDor.Tests.dll.config" "$BIN/xunit.console.exe.config"
set +e
timeout 1800 mono "$BIN/xunit.console.exe" "$BIN/SollaDor.Tests.dll" -noappdomain -parallel none | tee .test.log
rc=${PIPESTATUS[0]}
set -e
sed -n 's/.*Total: \([0-9]*\), Errors: \([0-9]*\), Failed: \([0-9]*\), Skipped: \([0-9]*\).*/\1 \2 \3 \4/p' .test.log |
  { read t e f s && echo "$((t-e-f-s)) passed, $((f+e)) failed, $s skipped"; }
rm -f .test.log
exit $rc
