#!/bin/sh
# Installs what this machine lacks to build, run and test the site (Debian packages; the .NET SDK is on the machine).
set -e
PKGS="mono-devel mono-fastcgi-server4 nginx postgresql libgdiplus python3-aiosmtpd chromium chromium-driver"
missing=""
for p in $PKGS; do dpkg -s "$p" >/dev/null 2>&1 || missing="$missing $p"; done
if [ -n "$missing" ]; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $missing
fi
