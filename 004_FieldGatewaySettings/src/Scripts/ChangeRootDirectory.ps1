# Sets the root folder of the FTP site: ChangeRootDirectory.ps1 <folder>
param([string]$Path, [string]$SiteName = 'Default FTP Site')
$ErrorActionPreference = 'Stop'

Import-Module WebAdministration
Set-ItemProperty "IIS:\Sites\$SiteName" -Name physicalPath -Value $Path
