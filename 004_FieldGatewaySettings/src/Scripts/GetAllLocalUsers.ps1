# Lists the names of the local users, one to a line: GetAllLocalUsers.ps1
$ErrorActionPreference = 'Stop'

Get-LocalUser | ForEach-Object { $_.Name }
