# Makes a local user that the FTP site lets in: AddFtpUser.ps1 <user> <password>
param([string]$UserName, [string]$Password)
$ErrorActionPreference = 'Stop'

$secure = ConvertTo-SecureString $Password -AsPlainText -Force
New-LocalUser -Name $UserName -Password $secure -PasswordNeverExpires | Out-Null
