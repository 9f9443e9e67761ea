#!/bin/sh
# Stand-in for a cash register vendor's driver program (fprwin/start.bat, CHD, SDRV, Datecs, DatRec, Elka,
# Euro COMM2A/ELCOMM, Optima OPTIKEY, Optimus TDRV_RO, ACLAS, Partner): not rebuilt. Copy it to the path set as
# the register's Cale. Each run appends to "<its path>.log" its working directory, its arguments and the
# content of every file it was handed (an argument, or the part after ':' or '=' in one, naming a file;
# backslashes read as slashes, as the Windows program reads them).
log="$0.log"
{
  printf 'cwd %s\nargs %s\n' "$(pwd)" "$*"
  for a in "$@"; do
    for f in "$a" "${a#*:}" "${a#*=}"; do
      f=$(printf '%s' "$f" | tr -d '"' | tr '\\' '/')
      if [ -f "$f" ]; then printf 'file %s\n' "$f"; cat "$f"; echo; break; fi
    done
  done
  echo "end"
} >> "$log"
