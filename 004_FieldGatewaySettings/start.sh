#!/usr/bin/env bash
# Starts the settings console on this machine from its folder, so that the relative paths of
# appsettings.json hold.
set -euo pipefail
src="$(cd "$(dirname "$0")/src" && pwd)"
cd "$src"
exec dotnet run
