#!/usr/bin/env bash
# Starts the settings console on this machine from its folder, so that the relative paths of
# appsettings.json hold.
set -euo pipefail
src="$(cd "$(dirname "$0")/src" && pwd)"
cd "$src"

# --- PowerShell stand-in (stubs/PowerShell) ---
# ScriptRunner starts "C:\Windows\System32\WindowsPowerShell\v1.0\powershell.exe"; here that is
# a file name looked up on PATH, so a link of that name to the stand-in goes in a folder put on
# PATH. The stand-in keeps the FTP users and root folder of its host in App_Data/host.
host="$src/App_Data/host"
mkdir -p "$host/bin"
ln -sfn "$src/../../stubs/PowerShell/powershell.sh" "$host/bin/C:\Windows\System32\WindowsPowerShell\v1.0\powershell.exe"
export PATH="$host/bin:$PATH" POWERSHELL_HOST_DIR="$host"
# --- end of the PowerShell stand-in ---

exec dotnet run
