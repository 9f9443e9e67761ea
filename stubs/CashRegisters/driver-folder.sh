#!/bin/bash
# Stand-in for the vendor driver that watches a register's folder (FiscalNet, Incotex SuccesM7): not rebuilt.
# Usage: driver-folder.sh <folder>. It answers the files the program waits on and leaves the others as they are:
#  - FiscalNet card amount pos_<time>.txt ("POS^<cents>"): writes <folder>/../Raspuns/pos_<time>.txt with
#    BONOK=1 when the amount is a positive whole number of cents, else BONOK=0;
#  - Incotex SuccesM7 online_<time>.txt: writes ERROR_<time>.txt, "ERROR linia <n>" for the first sale line
#    (1;name;um;vat;price;qty;...) whose price or quantity is not positive, else "OK".
dir="$1"
while true; do
  for f in "$dir"/pos_*.txt; do
    [ -f "$f" ] || continue
    r="$dir/../Raspuns/$(basename "$f")"
    [ -f "$r" ] && continue
    mkdir -p "$dir/../Raspuns"
    if grep -qE '^POS\^[0-9]*[1-9][0-9]*$' "$f"; then echo "BONOK=1" > "$r"; else echo "BONOK=0" > "$r"; fi
  done
  for f in "$dir"/online_*.txt; do
    [ -f "$f" ] || continue
    n=$(basename "$f" .txt); r="$dir/ERROR${n#online}.txt"
    [ -f "$r" ] && continue
    awk -F';' '$1=="1" && !($5+0>0 && $6+0>0) { print "ERROR linia " NR; bad=1; exit } END { if (!bad) print "OK" }' "$f" > "$r"
  done
  sleep 0.05
done
