# Removes a local user of the FTP site: RemoveFtpUser.ps1 <user>
param([string]$UserName)
$ErrorActionPreference = 'Stop'

Remove-LocalUser -Name $UserName
