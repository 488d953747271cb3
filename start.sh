#!/usr/bin/env bash
# Starts the desktop program (Release build) on the stand-ins: the phone folder
# SMARTDEVICE_ROOT (default ~/.local/share/phone) and the catalog stand-in, which serves the
# entries in CATALOG_DIR (default ~/.local/share/phone-catalog) on 127.0.0.1:CATALOG_PORT.
# Under Xvfb when there is no display.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build PhoneTools.slnx -c Release -nologo -v q
port="${CATALOG_PORT:-8642}"
catalog="${CATALOG_DIR:-$HOME/.local/share/phone-catalog}"
mkdir -p "$catalog"
mono stubs/MarketplaceServer/bin/Release/MarketplaceServer.exe "$port" "$catalog" &
server=$!
trap 'kill $server' EXIT
export MONO_IOMAP=all http_proxy="http://127.0.0.1:$port"
if [ -n "${DISPLAY:-}" ]; then
  mono wFormPowerTools/bin/Release/wFormPowerTools.exe
else
  xvfb-run -a mono wFormPowerTools/bin/Release/wFormPowerTools.exe
fi
