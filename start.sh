#!/usr/bin/env bash
# Builds the program and starts it: the stand-in browser with the add-on (--example: the example module),
# showing the page given (a path or URL; default about:blank); --unregister unregisters both and ends.
# The update check reads the stand-in feed in stubs/updates.
set -e
cd "$(dirname "$0")"
dotnet build example/IEHost -nologo -v q
export MONO_IOMAP=all
feed="file://$(pwd)/stubs/updates/feed.xml"
csharp -e "Microsoft.Win32.Registry.SetValue(@\"HKEY_CURRENT_USER\\Software\\AppDataLow\\Software\\TorbeTra Software\\IxneTra\\Updates\", \"FeedUrl\", \"$feed\");" > /dev/null
args=()
for a in "$@"; do
  [ -e "$a" ] && a="$(cd "$(dirname "$a")" && pwd)/$(basename "$a")"
  args+=("$a")
done
run=(mono example/IEHost/bin/Debug/net48/IEHost.exe "${args[@]}")
if [ -n "${DISPLAY:-}" ]; then "${run[@]}"; else xvfb-run -a -s "-screen 0 1280x1024x24" "${run[@]}"; fi
