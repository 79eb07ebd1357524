#!/usr/bin/env bash
# Installs what the build, the tests and the programs need on a Debian machine, where missing.
set -euo pipefail
need=()
command -v mono >/dev/null || need+=(mono-complete)
command -v xvfb-run >/dev/null || need+=(xvfb)
command -v xauth >/dev/null || need+=(xauth)
command -v gcc >/dev/null || need+=(gcc)
ls /usr/lib/*/libsqlite3.so.0 >/dev/null 2>&1 || need+=(libsqlite3-0)
[ -d /usr/share/i18n/locales ] || need+=(locales)
if [ ${#need[@]} -gt 0 ]; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq "${need[@]}" >/dev/null
fi
# The start commands run the programs in German (de_DE.UTF-8): without that locale Mono writes text
# files in ASCII.
locale -a | grep -qix 'de_DE.utf8' || localedef -i de_DE -f UTF-8 de_DE.UTF-8
