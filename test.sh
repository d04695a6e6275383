#!/usr/bin/env bash
# Builds every part, then runs each test assembly with Mono and the xunit console runner under Xvfb,
# each run with a HOME and a Mono registry of its own. Exits non-zero when the build or a test fails.
set -u
cd "$(dirname "$0")"
export MONO_IOMAP=all
dotnet build TorbeTra.sln -nologo -v q || exit 1
packages=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
runner="$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
status=0 passed=0 failed=0
for dll in tests/*/bin/Debug/net48/*.Tests.dll; do
	home=$(mktemp -d)
	log="$home/xunit.log"
	HOME="$home" MONO_REGISTRY_PATH="$home/registry" xvfb-run -a -s "-screen 0 1280x1024x24" mono "$runner" "$dll" -noshadow 2>&1 | tee "$log"
	[ "${PIPESTATUS[0]}" -eq 0 ] || status=1
	line=$(grep -E "Total: [0-9]+" "$log" | tail -1)
	total=$(echo "$line" | sed -E 's/.*Total: ([0-9]+).*/\1/')
	bad=$(echo "$line" | sed -E 's/.*Failed: ([0-9]+).*/\1/')
	errors=$(echo "$line" | sed -E 's/.*Errors: ([0-9]+).*/\1/')
	skipped=$(echo "$line" | sed -E 's/.*Skipped: ([0-9]+).*/\1/')
	[ -n "$line" ] || { total=0; bad=1; status=1; }
	passed=$((passed + total - bad - skipped))
	failed=$((failed + bad + errors))
	rm -rf "$home"
done
echo "$passed passed, $failed failed"
[ "$failed" -eq 0 ] || status=1
exit $status
