#!/bin/sh
# STAND-IN for a printer (run as root): installs the CUPS server, the backend "marketline" beside this script and
# a print queue "MarketLine", the machine's default printer, whose jobs land as files in the folder given
# (default /tmp/MarketLinePrinter). The program prints to it through System.Drawing.Printing (Mono uses CUPS).
set -e
cd "$(dirname "$0")"
folder="${1:-/tmp/MarketLinePrinter}"
dpkg -s cups-daemon cups-client >/dev/null 2>&1 || DEBIAN_FRONTEND=noninteractive apt-get install -y -qq --no-install-recommends cups-daemon cups-client >/dev/null
install -m 0700 marketline /usr/lib/cups/backend/marketline
lpstat -r 2>/dev/null | grep -q "is running" || /etc/init.d/cups start >/dev/null
mkdir -p "$folder"
lpadmin -p MarketLine -E -v "marketline:$folder"
lpadmin -d MarketLine
