/* Stand-in for the NEI cash register's vendor library Online.dll (not rebuilt: the real one drives the
   register over a serial port). NeiPrinter reaches it through the dllmap in CashRegisters.dll.config.
   It keeps the receipt's state, refuses calls out of order or with bad values, and records every call,
   one a line, in $NEI_ONLINE_LOG (default Online.log in the working directory). */
#include <stdio.h>
#include <stdlib.h>
#include <stdarg.h>

static int opened, started;
static double total;

static void rec(const char *fmt, ...)
{
    const char *path = getenv("NEI_ONLINE_LOG");
    FILE *f = fopen(path ? path : "Online.log", "a");
    va_list ap;
    if (!f) return;
    va_start(ap, fmt);
    vfprintf(f, fmt, ap);
    va_end(ap);
    fputc('\n', f);
    fclose(f);
}

void __Config(int dp, int dq, int dd, int ecr, void *cb) { rec("Config %d %d %d %d", dp, dq, dd, ecr); }
void __open(const char *port, int baud) { opened = port && *port && baud > 0; rec("open %s %d", port, baud); }
void __close(void) { opened = started = 0; rec("close"); }
int __start(int country) { started = opened; total = 0; rec("start %d", country); return started; }
int __sale(const char *name, double qty, double price, int tax)
{
    int ok = started && name && *name && qty > 0 && price >= 0;
    if (ok) total += qty * price;
    rec("sale %s %.3f %.2f %d", name, qty, price, tax);
    return ok;
}
int __Discount(double pct) { rec("discount %.2f", pct); if (!started || pct < 0 || pct > 100) return 0; total -= total * pct / 100; return 1; }
int __Payment(int id, const char *name, double value) { rec("payment %d %s %.2f", id, name, value); return started && value > 0; }
int __stop(void) { rec("stop total %.2f", total); started = 0; return 1; }
int __ZReport(void) { rec("zreport"); return opened && !started; }
int __Advancingpaper(unsigned char lines) { rec("advance %d", lines); return opened; }
