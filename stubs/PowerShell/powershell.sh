#!/usr/bin/env bash
# Stand-in for Windows PowerShell (powershell.exe) and the parts of its host that the settings
# console's scripts change: the local user accounts and the FTP site. ScriptRunner starts it as
#   powershell.exe -ExecutionPolicy RemoteSigned -File .\<script>.ps1 <arguments>
# in the console's Scripts folder, and it does to this stand-in host what each script does:
#   AddFtpUser.ps1 <user> <password>  makes an FTP user; refused when the name is taken
#   RemoveFtpUser.ps1 <user>          removes an FTP user
#   GetAllLocalUsers.ps1              lists this machine's accounts (/etc/passwd) and the FTP
#                                     users, one name to a line
#   ChangeRootDirectory.ps1 <folder>  records the FTP site's root folder
# The FTP users ("name<TAB>password" lines in ftp-users) and the root folder (ftp-root) are kept
# in the folder that POWERSHELL_HOST_DIR names, by default $TMPDIR/powershell-host. Failures go
# to stderr, where PowerShell writes its errors.
set -u

script=""
while [ $# -gt 0 ]; do
  case "$1" in
    -File) script="${2:-}"; shift 2 || shift; break ;;
    *) shift ;;
  esac
done
script="${script##*\\}"
if [ ! -f "$script" ]; then
  echo "The argument '$script' to the -File parameter does not exist." >&2
  exit 1
fi

dir="${POWERSHELL_HOST_DIR:-${TMPDIR:-/tmp}/powershell-host}"
users="$dir/ftp-users"
mkdir -p "$dir" && touch "$users"

# grep reads all names (no -q), so that cut does not write into a closed pipe.
ftp_user() { cut -f1 "$users" | grep -xF -- "$1" >/dev/null; }

case "$script" in
  AddFtpUser.ps1)
    if [ -z "${1:-}" ] || [ -z "${2:-}" ]; then
      echo "New-LocalUser: a user name and a password are needed." >&2; exit 1
    fi
    if cut -d: -f1 /etc/passwd | grep -xF -- "$1" >/dev/null || ftp_user "$1"; then
      echo "New-LocalUser: User $1 already exists." >&2; exit 1
    fi
    printf '%s\t%s\n' "$1" "$2" >> "$users" ;;
  RemoveFtpUser.ps1)
    if [ -z "${1:-}" ] || ! ftp_user "$1"; then
      echo "Remove-LocalUser: User ${1:-} was not found." >&2; exit 1
    fi
    awk -F '\t' -v name="$1" '$1 != name' "$users" > "$users.new" && mv "$users.new" "$users" ;;
  GetAllLocalUsers.ps1)
    cut -d: -f1 /etc/passwd
    cut -f1 "$users" ;;
  ChangeRootDirectory.ps1)
    if [ -z "${1:-}" ]; then
      echo "Set-ItemProperty: a root folder is needed." >&2; exit 1
    fi
    printf '%s\n' "$1" > "$dir/ftp-root" ;;
  *)
    echo "$script: this host has only the settings console's FTP scripts." >&2; exit 1 ;;
esac
