#!/usr/bin/env bash
# Starts the settings console on this machine from its folder, so that the relative paths of
# appsettings.json hold, with the stand-ins of stubs/ for the programs it starts.
set -euo pipefail
src="$(cd "$(dirname "$0")/src" && pwd)"
cd "$src"
stubs="$(cd "$src/../../stubs" && pwd)"

# ScriptRunner starts "C:\Windows\System32\WindowsPowerShell\v1.0\powershell.exe"; here that is
# a file name looked up on PATH, so a link of that name to the stand-in goes in a folder put on
# PATH. The stand-in keeps the FTP users and root folder of its host in App_Data/host.
host="$src/App_Data/host"
mkdir -p "$host/bin"
ln -sfn "$stubs/PowerShell/powershell.sh" "$host/bin/C:\Windows\System32\WindowsPowerShell\v1.0\powershell.exe"
export PATH="$host/bin:$PATH" POWERSHELL_HOST_DIR="$host"

# The console starts the stand-in gateway, which inherits the database and request folder from
# this environment (absolute, as its working folder is its own); taskkill.exe is found on PATH.
dotnet build "$stubs/FieldGateway" -nologo -v quiet
export PATH="$stubs/taskkill:$PATH"
export AppConfiguration__GatewayPath="$stubs/FieldGateway/bin/Debug/net10.0/FieldGateway"
export ConnectionStrings__DefaultConnection="Data Source=$src/FieldGatewaySettings.db"
export AppConfiguration__RequestDirectory="$src/App_Data/request"

exec dotnet run
