#!/usr/bin/env bash
# Installs, as root, what the FTP stand-in needs (Debian's python3-pyftpdlib) and points the FTP host names the
# app uses at this machine.
set -e
if ! /usr/bin/python3 -c "import pyftpdlib" 2>/dev/null; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq python3-pyftpdlib >/dev/null
fi
grep -q "ftp.sports-federation.example" /etc/hosts ||
  echo "127.0.0.1 ftp.federation.example ftp.sports-federation.example" >> /etc/hosts
