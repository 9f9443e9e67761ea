#!/bin/sh
# Stand-in for the electronic scale by the cash desk (BaseLine.Classes.CantarElectronic reads it): puts a weight, in kg,
# on the scale by writing it into the file the BaseLine setting CantarFisier names (default /tmp/marketline-cantar.txt).
# Usage: cantar.sh 1.250 [file]     cantar.sh off [file]  (no scale: the sales screens hide the scale panel)
FILE="${2:-/tmp/marketline-cantar.txt}"
if [ "$1" = off ]; then rm -f "$FILE"; else printf '%s\n' "${1:-0}" > "$FILE"; fi
