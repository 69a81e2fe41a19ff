/*
 * libEASYB32E.so - stand-in for the Windows bus driver EASYB32E.dll and for the devices on the bus.
 *
 * The configurator reaches its EASYBUS devices through the native driver EASYB32E.dll (directly in
 * Form1.SystemInfoCloseAndAddress.cs, and through EASYBUSFunctions). Neither the driver nor the
 * devices can be had here, so this small library plays both: it holds the state of one simulated bus per port, read from a device file,
 * and answers every call from that state. Mono loads it for [DllImport("EASYB32E.dll")] when it lies
 * beside the assemblies as libEASYB32E.so. No timing, noise or faults are simulated.
 *
 * Entry points (cdecl, fixed-width types, one port open at a time, one lock around every call):
 *   EBOpenCom(port, baud, converterType)  1 ok, -2 a port is already open, -5 unknown port, -6 baud != 4800
 *   EBCloseCom()                          0
 *   EBTransmit(address, code, *priority, *value, *data)       status: >= 0 ok, < 0 error
 *   EBTransmitString(address, code, *priority, buffer, size)  name read (23) / write (103)
 *   EBSetAdditionalDelay(ms), EBGetAdditionalDelay()          the delay is kept, not applied
 *   EBEnumComPorts(ports, capacity)                           ports of the device file, returns the count
 * Status codes: -1 port not open, -23 no answer, -14 two devices on one address, -29 not an EBW64E,
 * -38 code not supported by the device, -44 value out of range (the stored value is handed back).
 * Codes and selectors are those of EASYBUSCommands.EBTransmitFunktion.
 * EB3000 code 208 also keeps the two virtual channels v = 0..1 (write selector = read selector + 0x10000):
 *   0x1700+v       function number: 0 none, 1 difference of two channels; any other is refused with -44
 *   0x1800+8v+p    parameter p = 0..7 of the function, 0..0xFFFFF (20 bits)
 *
 * Device file: $EASYBUS_SIM_CONFIG, else easybus-sim.conf in the working directory. It is read again at
 * EBOpenCom (no port open) or EBEnumComPorts when it has changed, which resets all device state.
 *   [port N]   converter = 1|6|7|0  power = on|off  master = none | EBUW232A <ver> | EBUW232 <ver> | EB2000 <ver>
 *              dip = <word> (EB2000)  control = <alarm module address>  count = <n>  inverted = 0|1
 *   [device]   kind = temp|rh|press|norm|imp|logger|gia20eb|gia20eb-pk|relay|eb3000 (first key; sets the defaults)
 *              id = <hex>  address = <n>  name = <text, up to 16> | none  version = <x.y>  behind = <node id>
 *              channels = <n> (container: ids id..id+n-1 at addresses address..address+n-1)
 *              value = <process value>  unit = <code>  units = <allowed codes, first = measuring unit>
 *              measuring = <code>  measurings = <allowed codes, first = measuring kind>
 *              display = <min> <max> <dp>  range = <min> <max> <dp>  alarm = <min> <max> <delay min>
 *              flags = <n>[:<0|1>] ...  fixdp = yes  pulses = <n>  formula = <x>  work = <offset> <scale>
 *              (formula: the pulse logger's time span; on any other module its offset, one value with work's)
 *              logger = idle|running|stopped <records>  relays = <n>  settings = <word>  state = <mask>
 *              p = <i>:<v> ... (GIA20EB)  table = <in>:<out> ... (GIA20EB-PK)
 *              slots = <a> ...  ports = <a> ...  chan = <a> ...  outputs = <ch> ... (EB3000)
 * Several "key = value" pairs may share a line; '#' starts a comment.
 *
 * Build: gcc -shared -fPIC -O2 -o libEASYB32E.so EASYB32E.c -lpthread -lm
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <ctype.h>
#include <math.h>
#include <limits.h>
#include <pthread.h>
#include <sys/stat.h>

#define EXPORT __attribute__((visibility("default")))

#define MAXPORTS 16
#define MAXDEVS 256
#define ADR_PARK_NODE 0x0FFC
#define VC_FUNCTIONS 1          /* highest virtual channel function number an EB3000 knows */

enum { K_TEMP, K_RH, K_PRESS, K_NORM, K_IMP, K_LOGGER, K_GIA, K_GIAPK, K_RELAY, K_EB3000 };
enum { M_NONE, M_EBUW232A, M_EBUW232, M_EB2000 };

/* defaults of each kind: allowed display units and measuring kinds (0 ends), measuring range, flags */
static const struct kinddef {
    const char *name; int units[10]; int meas[6]; double rmin, rmax; int rdp; int flags[4];
} KD[] = {
    { "temp",       { 1, 2, 3 },     { 1 },    -50,  150, 1, { 60, 61, 62 } },
    { "rh",         { 4 },           { 2, 3 },   0,  100, 1, { 60 } },
    { "press",      { 5, 8, 7 },     { 4, 5 },   0, 2000, 0, { 60 } },
    { "norm",       { 12, 9, 11 },   { 6, 7 },   0,  100, 1, { 0 } },
    { "imp",        { 13, 14 },      { 8, 9 },   0, 9999, 0, { 0 } },
    { "logger",     { 1, 2 },        { 1 },    -40,   85, 1, { 48 } },
    { "gia20eb",    { 1, 2, 3, 4, 5, 6, 9, 11, 12 }, { 1, 2, 4, 6, 7 }, -1999, 9999, 0, { 0 } },
    { "gia20eb-pk", { 1, 2, 3, 4, 5, 6, 9, 11, 12 }, { 1, 2, 4, 6, 7 }, -1999, 9999, 0, { 0 } },
    { "relay" },
    { "eb3000" },
};

typedef struct {
    int number, converter, power, master, control, count, mode64, inverted, dip;
    double mversion;
} port_t;

typedef struct {
    int port, kind, addr, behind, nchan, chan, has_name;
    int32_t id, behind_id;
    char name[17];
    double version;
    /* measuring module */
    double value, dmin, dmax, rmin, rmax, amin, amax;
    int dp, rdp, fixdp, unit, meas, adelay, supervised;
    int units[10], meass[6], flagno[8], flagval[8], nflags;
    int has_pulse, pulses, has_work, is_logger, logstate, logcount;
    double formula, woffset, wscale;
    /* EBB-OUT */
    int relays, relstate, relsettings;
    /* GIA20EB */
    uint16_t p[25], table[60];
    /* EB3000 node */
    int repeater, supervision;
    int ch_addr[20], ch_led[22], ch_aux[22], ch_tmo[22], ch_disp[22], ch_serlo[20], ch_serhi[20];
    int rep[25], slot[26], out_ch[4], out_fn[4], sysparam[16], vc_fn[2], vc_par[16];
    double out_on[4], out_off[4], out_delay[4];
} easydev_t;

static pthread_mutex_t g_lock = PTHREAD_MUTEX_INITIALIZER;
static port_t g_ports[MAXPORTS];
static easydev_t g_devs[MAXDEVS];
static int g_nports, g_ndevs;
static int g_open = -1, g_opentype, g_delay;          /* index of the open port, converter type it was opened with */
static char g_cfgpath[PATH_MAX];
static struct stat g_cfgstat;

/* ------------------------------------------------------------------ device file */

static char *trim(char *s)
{
    char *e;
    while (isspace((unsigned char)*s)) s++;
    e = s + strlen(s);
    while (e > s && isspace((unsigned char)e[-1])) *--e = 0;
    return s;
}

static long num(const char *s)
{
    while (isspace((unsigned char)*s)) s++;
    return strtol(s, NULL, (s[0] == '0' && (s[1] == 'x' || s[1] == 'X')) ? 16 : 10);
}

/* reads up to max numbers ("a b c" or "a:b c:d"), returns the count */
static int nums(const char *s, double *out, int max)
{
    int n = 0;
    char *e;
    while (n < max) {
        while (isspace((unsigned char)*s) || *s == ':') s++;
        if (!*s) break;
        if (s[0] == '0' && (s[1] == 'x' || s[1] == 'X')) out[n] = (double)strtol(s, &e, 16);
        else out[n] = strtod(s, &e);
        if (e == s) break;
        s = e;
        n++;
    }
    return n;
}

static void intlist(const char *s, int *out, int max)
{
    double v[32];
    int i, n = nums(s, v, max < 32 ? max : 32);
    for (i = 0; i < n; i++) out[i] = (int)v[i];
}

static void set_name(easydev_t *x, const char *s)
{
    x->has_name = strcmp(s, "none") != 0;
    snprintf(x->name, sizeof x->name, "%s", x->has_name ? s : "");
}

static void kind_defaults(easydev_t *x, int kind, int port)
{
    const struct kinddef *k = &KD[kind];
    int i;
    memset(x, 0, sizeof *x);
    x->port = port;
    x->kind = kind;
    x->behind = -1;
    x->has_name = 1;
    x->version = 2.0;
    memcpy(x->units, k->units, sizeof x->units);
    memcpy(x->meass, k->meas, sizeof x->meass);
    x->unit = k->units[0];
    x->meas = k->meas[0];
    x->rmin = x->dmin = x->amin = k->rmin;
    x->rmax = x->dmax = x->amax = k->rmax;
    x->rdp = x->dp = k->rdp;
    for (i = 0; i < 4 && k->flags[i]; i++) x->flagno[x->nflags++] = k->flags[i];
    x->has_pulse = kind == K_IMP;
    x->pulses = 1;
    x->is_logger = kind == K_LOGGER;
    x->p[5] = (uint16_t)x->dp;
    x->p[9] = 100;
    x->relays = 4;
    x->repeater = x->supervision = 1;
    for (i = 0; i < 20; i++) { x->ch_addr[i] = 255; x->ch_serlo[i] = x->ch_serhi[i] = 0xFFFF; }
    for (i = 0; i < 22; i++) x->ch_tmo[i] = 0x4050;   /* 8 s, EASYBus integer with 1 decimal */
    for (i = 0; i < 25; i++) x->rep[i] = 255;
    for (i = 0; i < 26; i++) x->slot[i] = 255;
    for (i = 0; i < 4; i++) x->out_ch[i] = 255;
}

static void port_key(port_t *pt, const char *k, char *v)
{
    double d[2];
    if (!strcmp(k, "converter")) pt->converter = (int)num(v);
    else if (!strcmp(k, "power")) pt->power = strcmp(v, "off") != 0;
    else if (!strcmp(k, "control")) pt->control = (int)num(v);
    else if (!strcmp(k, "count")) pt->count = (int)num(v);
    else if (!strcmp(k, "inverted")) pt->inverted = (int)num(v);
    else if (!strcmp(k, "dip")) pt->dip = (int)num(v);
    else if (!strcmp(k, "master")) {
        char *ver = v + strcspn(v, " \t");
        pt->mversion = nums(ver, d, 1) ? d[0] : 1.0;
        *ver = 0;
        pt->master = !strcmp(v, "EBUW232A") ? M_EBUW232A : !strcmp(v, "EBUW232") ? M_EBUW232
                   : !strcmp(v, "EB2000") ? M_EB2000 : M_NONE;
    }
}

static void device_key(easydev_t *x, const char *k, char *v)
{
    double d[60];
    int i, n;
    if (!strcmp(k, "id")) x->id = (int32_t)strtoul(v, NULL, 16);
    else if (!strcmp(k, "address")) x->addr = (int)num(v);
    else if (!strcmp(k, "name")) set_name(x, v);
    else if (!strcmp(k, "version")) x->version = atof(v);
    else if (!strcmp(k, "behind")) x->behind_id = (int32_t)strtoul(v, NULL, 16);
    else if (!strcmp(k, "channels")) x->nchan = (int)num(v);
    else if (!strcmp(k, "value")) x->value = atof(v);
    else if (!strcmp(k, "unit")) x->unit = (int)num(v);
    else if (!strcmp(k, "units")) { memset(x->units, 0, sizeof x->units); intlist(v, x->units, 9); }
    else if (!strcmp(k, "measuring")) x->meas = (int)num(v);
    else if (!strcmp(k, "measurings")) { memset(x->meass, 0, sizeof x->meass); intlist(v, x->meass, 5); x->meas = x->meass[0]; }
    else if (!strcmp(k, "display") && nums(v, d, 3) == 3) { x->dmin = d[0]; x->dmax = d[1]; x->dp = (int)d[2]; x->p[5] = (uint16_t)x->dp; }
    else if (!strcmp(k, "range") && nums(v, d, 3) == 3) { x->rmin = d[0]; x->rmax = d[1]; x->rdp = (int)d[2]; }
    else if (!strcmp(k, "alarm") && nums(v, d, 3) == 3) { x->amin = d[0]; x->amax = d[1]; x->adelay = (int)d[2]; }
    else if (!strcmp(k, "fixdp")) x->fixdp = !strcmp(v, "yes");
    else if (!strcmp(k, "pulses")) { x->has_pulse = 1; x->pulses = (int)num(v); }
    else if (!strcmp(k, "formula")) { x->has_pulse = 1; x->formula = atof(v); }
    else if (!strcmp(k, "work") && nums(v, d, 2) == 2) { x->has_work = 1; *(x->kind == K_IMP ? &x->woffset : &x->formula) = d[0]; x->wscale = d[1]; }
    else if (!strcmp(k, "relays")) x->relays = (int)num(v);
    else if (!strcmp(k, "settings")) x->relsettings = (int)num(v);
    else if (!strcmp(k, "state")) x->relstate = (int)num(v);
    else if (!strcmp(k, "flags")) {
        /* "n" or "n:v": "60:1 61" gives flag 60 = 1, flag 61 = 0 */
        char *t;
        x->nflags = 0;
        for (t = strtok(v, " \t"); t && x->nflags < 8; t = strtok(NULL, " \t")) {
            x->flagno[x->nflags] = (int)num(t);
            x->flagval[x->nflags++] = strchr(t, ':') ? (int)num(strchr(t, ':') + 1) : 0;
        }
    } else if (!strcmp(k, "logger")) {
        x->is_logger = 1;
        x->logstate = !strncmp(v, "running", 7) ? 1 : !strncmp(v, "stopped", 7) ? 7 : 0;
        x->logcount = (int)num(v + strcspn(v, " \t"));
    } else if (!strcmp(k, "p")) {
        n = nums(v, d, 50);
        for (i = 0; i + 1 < n; i += 2)
            if (d[i] >= 0 && d[i] < 25) x->p[(int)d[i]] = (uint16_t)(int)d[i + 1];
        x->dp = x->p[5];
    } else if (!strcmp(k, "table")) {
        n = nums(v, d, 60);
        for (i = 0; i < n; i++) x->table[i] = (uint16_t)(int)d[i];
    }
    else if (!strcmp(k, "slots")) intlist(v, x->slot, 26);
    else if (!strcmp(k, "ports")) intlist(v, x->rep, 25);
    else if (!strcmp(k, "chan")) intlist(v, x->ch_addr, 20);
    else if (!strcmp(k, "outputs")) intlist(v, x->out_ch, 4);
}

/* one line: "[port N]", "[device]" or "key = value key = value ..." */
static void parse_line(char *line, port_t **pt, easydev_t **x)
{
    char *eq[32], *ks[32], *ke[32], key[32], val[256];
    int i, n = 0;
    line[strcspn(line, "#\r\n")] = 0;
    line = trim(line);
    if (!strncmp(line, "[port", 5)) {
        *x = NULL;
        *pt = g_nports < MAXPORTS ? &g_ports[g_nports++] : NULL;
        if (*pt) { memset(*pt, 0, sizeof **pt); (*pt)->number = (int)num(line + 5); (*pt)->power = 1; (*pt)->converter = 6; }
        return;
    }
    if (!strcmp(line, "[device]")) { *x = NULL; return; }
    for (char *p = line; (p = strchr(p, '=')) && n < 32; p++) eq[n++] = p;
    for (i = 0; i < n; i++) {
        char *q = eq[i];
        while (q > line && isspace((unsigned char)q[-1])) q--;
        ke[i] = q;
        while (q > line && !isspace((unsigned char)q[-1])) q--;
        ks[i] = q;
    }
    for (i = 0; i < n; i++) {
        char *vs = eq[i] + 1, *vend = i + 1 < n ? ks[i + 1] : line + strlen(line);
        snprintf(key, sizeof key, "%.*s", (int)(ke[i] - ks[i]), ks[i]);
        snprintf(val, sizeof val, "%.*s", (int)(vend - vs), vs);
        char *v = trim(val);
        if (!*pt) continue;
        if (!strcmp(key, "kind")) {
            int k;
            for (k = 0; k <= K_EB3000 && strcmp(KD[k].name, v); k++) ;
            *x = (k <= K_EB3000 && g_ndevs < MAXDEVS) ? &g_devs[g_ndevs++] : NULL;
            if (*x) kind_defaults(*x, k, (int)(*pt - g_ports));
        } else if (*x) device_key(*x, key, v);
        else port_key(*pt, key, v);
    }
}

static double clampd(double v, double lo, double hi) { return v < lo ? lo : v > hi ? hi : v; }

static void load_config(void)
{
    const char *path = getenv("EASYBUS_SIM_CONFIG");
    char full[PATH_MAX] = "", line[1024];
    struct stat st;
    port_t *pt = NULL;
    easydev_t *x = NULL;
    FILE *f;
    int i, j, n;

    if (!path || !*path) path = "easybus-sim.conf";
    if (stat(path, &st) != 0 || !realpath(path, full)) memset(&st, 0, sizeof st);
    if (!strcmp(full, g_cfgpath) && st.st_mtim.tv_sec == g_cfgstat.st_mtim.tv_sec
        && st.st_mtim.tv_nsec == g_cfgstat.st_mtim.tv_nsec && st.st_size == g_cfgstat.st_size && g_cfgpath[0])
        return;
    strcpy(g_cfgpath, full[0] ? full : "-");
    g_cfgstat = st;
    g_nports = g_ndevs = 0;
    if (!full[0] || !(f = fopen(full, "r"))) return;
    while (fgets(line, sizeof line, f)) parse_line(line, &pt, &x);
    fclose(f);

    /* containers: the head gets its members with the following IDs and addresses */
    n = g_ndevs;
    for (i = 0; i < n; i++) {
        easydev_t *h = &g_devs[i];
        for (j = 1; j < h->nchan && g_ndevs < MAXDEVS; j++) {
            easydev_t *m = &g_devs[g_ndevs++];
            *m = *h;
            m->id = h->id + j;
            m->addr = h->addr + j;
            m->chan = j;
        }
    }
    for (i = 0; i < g_ndevs; i++) {
        easydev_t *d = &g_devs[i];
        d->amin = clampd(d->amin, d->dmin, d->dmax);
        d->amax = clampd(d->amax, d->dmin, d->dmax);
        for (j = 0; d->behind_id && j < g_ndevs; j++)
            if (g_devs[j].kind == K_EB3000 && g_devs[j].id == d->behind_id && g_devs[j].port == d->port) d->behind = j;
    }
}

/* ------------------------------------------------------------------ bus */

static port_t *openport(void) { return &g_ports[g_open]; }

/* nodes can be talked to only through a TP converter opened as type 1 */
static int node_talk(void) { return g_opentype == 1 && openport()->converter == 1; }

static int reachable(const easydev_t *x)
{
    if (x->port != g_open) return 0;
    if (x->kind == K_EB3000) return node_talk();
    if (x->behind >= 0) return g_devs[x->behind].repeater;
    return 1;
}

static int is_module(const easydev_t *x) { return x->kind != K_EB3000; }

static int cmp_id(const void *a, const void *b)
{
    int32_t ia = g_devs[*(const int *)a].id, ib = g_devs[*(const int *)b].id;
    return ia < ib ? -1 : ia > ib;
}

/* modules (nodes = 0) or nodes (nodes = 1) that answer get addresses in ID order; returns their count */
static int sysinit(int nodes)
{
    int idx[MAXDEVS], i, n = 0;
    for (i = 0; i < g_ndevs; i++)
        if (reachable(&g_devs[i]) && is_module(&g_devs[i]) != nodes) idx[n++] = i;
    qsort(idx, n, sizeof idx[0], cmp_id);
    for (i = 0; i < n; i++) g_devs[idx[i]].addr = nodes ? ((i + 1) << 8) | 252 : i + 1;
    return n;
}

static easydev_t *find_id(int32_t id)
{
    int i;
    for (i = 0; i < g_ndevs; i++)
        if (reachable(&g_devs[i]) && g_devs[i].id == id) return &g_devs[i];
    return NULL;
}

static void reset_device(easydev_t *x)
{
    if (x->kind == K_EB3000) x->repeater = x->supervision = 1;
    else x->supervised = 0;
}

/* the one device that answers at this address, or -23 / -14 */
static int unicast(int addr, easydev_t **out)
{
    int i, n = 0;
    for (i = 0; i < g_ndevs; i++)
        if (reachable(&g_devs[i]) && g_devs[i].addr == addr) { *out = &g_devs[i]; n++; }
    return n == 0 ? -23 : n > 1 ? -14 : 0;
}

static int broadcast(int code, double *v, int32_t *d)
{
    int i, n = 0;
    easydev_t *x;
    switch (code) {
    case 10:
        for (i = 0; i < g_ndevs; i++)
            if (reachable(&g_devs[i]) && is_module(&g_devs[i])) reset_device(&g_devs[i]);
        return 0;
    case 11: *d = sysinit(0); return 0;
    case 14:
        if (*d == -1) return (openport()->converter == 7 && g_opentype == 7) ? 0 : -29;   /* EBW64E probe */
        if (!(x = find_id(*d))) return -23;
        *d = x->addr;
        return 0;
    case 15: return find_id(*d) ? 0 : -23;
    case 16:
        for (i = 0; i < g_ndevs; i++) n += reachable(&g_devs[i]);
        *d = n;
        return 0;
    }
    (void)v;
    return -38;
}

static int node_broadcast(int code, double *v, int32_t *d)
{
    int i, n = 0;
    switch (code) {
    case 10:
        for (i = 0; i < g_ndevs; i++)
            if (reachable(&g_devs[i]) && !is_module(&g_devs[i])) reset_device(&g_devs[i]);
        return 0;
    case 12: *d = sysinit(1); return 0;
    case 70:   /* test master search: the nodes behind a TP converter answer it whatever the open type */
        if (openport()->converter != 1) return -23;
        for (i = 0; i < g_ndevs; i++) n += g_devs[i].port == g_open && !is_module(&g_devs[i]);
        if (!n) return -23;
        *d = n;
        *v = 0;
        return 0;
    }
    return -38;
}

static int set_address(int addr, int32_t id)
{
    easydev_t *x = find_id(id);
    if (!x) return -23;
    if (is_module(x) ? (addr < 1 || addr > 251) : ((addr & 0xFF) != 252 || (addr >> 8) < 1 || (addr >> 8) > 15))
        return -44;
    x->addr = addr;
    return 0;
}

static int master(int code, double *v, int32_t *d)
{
    port_t *pt = openport();
    int sel = (int)*v, i, n = 0;
    if (pt->master == M_NONE) return -23;
    if (code == 10) return 0;
    if (code == 254) { *v = round(pt->mversion * 10); return 0; }
    if (pt->master == M_EB2000) {
        switch (code) {
        case 212: if (sel != 0) return -38; *d = 176; *v = round(pt->mversion * 10); return 0;
        case 50: *d = pt->dip; return 0;
        case 51:
            for (i = 0; i < g_ndevs; i++) n += reachable(&g_devs[i]) && is_module(&g_devs[i]);
            *d = n;
            return 0;
        }
        return -38;
    }
    switch (code) {
    case 208: *d = pt->count; *v = pt->mode64; return 0;
    case 209: pt->count = *d; pt->mode64 = *v != 0; return 0;
    case 212:
        if (sel == 0) { *d = 52; *v = round(pt->mversion * 10); return pt->master == M_EBUW232A ? 0 : -38; }
        if (pt->master != M_EBUW232A) return -38;
        if (sel == 1) { *d = pt->control; return 0; }
        if (sel == 4) { *d = pt->inverted; return 0; }
        return -38;
    case 213:
        if (pt->master != M_EBUW232A) return -38;
        if (sel == 1) {
            if (*d < 0 || *d > 251) { *d = pt->control; return -44; }
            pt->control = *d;
            return 0;
        }
        if (sel == 4) {
            if (*d != 0 && *d != 1) { *d = pt->inverted; return -44; }
            pt->inverted = *d;
            return 0;
        }
        return -38;
    }
    return -38;
}

/* ------------------------------------------------------------------ devices */

static int inlist(const int *list, int max, int v)
{
    int i;
    for (i = 0; i < max && list[i]; i++)
        if (list[i] == v) return 1;
    return 0;
}

static double rnd(double v, int dp) { double f = pow(10, dp); return round(v * f) / f; }

/* stores a clamped double; -44 with the stored value when it had to change */
static int store(double *cell, double *v, double lo, double hi)
{
    double n = clampd(*v, lo, hi);
    int r = n != *v ? -44 : 0;
    *cell = *v = n;
    return r;
}

static int store_int(int *cell, int32_t *d, int ok)
{
    if (!ok) { *d = *cell; return -44; }
    *cell = *d;
    return 0;
}

static int measuring(easydev_t *x, int code, double *v, int32_t *d)
{
    int i, r;
    double n, *o;
    switch (code) {
    case 20: case 21:
        *v = rnd(clampd(x->value, x->dmin, x->dmax), x->dp);
        *d = code == 20 ? x->dp : (x->value < x->amin) | (x->value > x->amax) << 1;
        return 0;
    case 22: *d = x->dp; return 0;
    case 102:
        if (x->fixdp) return -38;
        r = store_int(&x->dp, d, *d >= 0 && *d <= 3);
        x->p[5] = (uint16_t)x->dp;
        return r;
    case 24: *d = x->unit; return 0;
    case 104: return store_int(&x->unit, d, inlist(x->units, 10, *d));
    case 25: *d = x->meas; return 0;
    case 105: return store_int(&x->meas, d, inlist(x->meass, 6, *d));
    case 26: *v = x->dmin; *d = x->dp; return 0;
    case 27: *v = x->dmax; *d = x->dp; return 0;
    case 106: case 107:
        /* inside the measuring range and min < max, else the stored value stays */
        n = clampd(*v, x->rmin, x->rmax);
        if (code == 106 ? n >= x->dmax : n <= x->dmin) n = code == 106 ? x->dmin : x->dmax;
        r = n != *v ? -44 : 0;
        *(code == 106 ? &x->dmin : &x->dmax) = *v = n;
        *d = x->dp;
        x->amin = clampd(x->amin, x->dmin, x->dmax);   /* the alarm limits stay inside the display range */
        x->amax = clampd(x->amax, x->dmin, x->dmax);
        return r;
    case 28: *v = x->rmin; *d = x->rdp; return 0;
    case 29: *v = x->rmax; *d = x->rdp; return 0;
    case 30: *d = x->units[0]; return 0;
    case 31: *d = x->meas; return 0;
    case 32: *d = x->rdp; return 0;
    case 33: *v = x->amin; *d = x->dp; return 0;
    case 34: *v = x->amax; *d = x->dp; return 0;
    case 113: return store(&x->amin, v, x->dmin, x->dmax);
    case 114: return store(&x->amax, v, x->dmin, x->dmax);
    case 35: *d = x->adelay; return 0;
    case 115: return store_int(&x->adelay, d, *d >= 0 && *d <= 9999);
    case 36: case 116:
        for (i = 0; i < x->nflags && x->flagno[i] != (int)*v; i++) ;
        if (i == x->nflags) return -38;
        if (code == 36) { *d = x->flagval[i]; return 0; }
        return store_int(&x->flagval[i], d, *d == 0 || *d == 1);
    case 37: case 117: case 38: case 118:
        if (!x->is_logger) return -38;
        if (code == 37) *d = x->logstate;
        else if (code == 38) *d = x->logcount;
        else if (code == 118) x->logcount = 0;
        else {
            if (*d != 0 && *d != 1 && *d != 7) { *d = x->logstate; return -44; }
            if (*d == 1 && (int)*v == 0) x->logcount = 0;   /* start "Alles": records erased */
            x->logstate = *d;
        }
        return 0;
    case 39: case 119: case 40: case 120:
        if (!x->has_pulse && (code == 39 || code == 119 || !x->has_work)) return -38;
        if (code == 39) *d = x->pulses;
        else if (code == 119) return store_int(&x->pulses, d, *d >= 1 && *d <= 65535);
        else if (code == 40) { *v = x->formula; *d = x->dp; }
        else x->formula = *v;
        return 0;
    case 41: case 121: case 42: case 122:
        if (!x->has_work) return -38;
        o = x->kind == K_IMP ? &x->woffset : &x->formula;   /* a measuring module's one offset, that of 40/120 */
        if (code == 41 || code == 42) { *v = code == 41 ? *o : x->wscale; *d = x->dp; }
        else *(code == 121 ? o : &x->wscale) = *v;
        return 0;
    }
    return -38;
}

static int relay(easydev_t *x, int code, double *v, int32_t *d)
{
    /* in alarm mode (settings bit 0 clear) one relay is kept for the alarm */
    int n = x->relays - ((x->relsettings & 1) ? 0 : 1), mask = n > 0 ? (1 << n) - 1 : 0, s;
    switch (code) {
    case 45: *v = mask; return 0;
    case 46: *v = x->relstate; return 0;
    case 126:
        s = (int)*v;
        x->relstate = s & mask;
        *v = x->relstate;
        return (s & ~mask) ? -44 : 0;
    case 47: *d = x->relsettings; return 0;
    case 127:
        if (*d & ~3) { *d = x->relsettings; return -44; }
        x->relsettings = *d;
        n = x->relays - ((x->relsettings & 1) ? 0 : 1);
        x->relstate &= n > 0 ? (1 << n) - 1 : 0;
        return 0;
    }
    return -38;
}

static int gia(easydev_t *x, int code, double *v, int32_t *d)
{
    int sel = (int)*v, pk = x->kind == K_GIAPK, i;
    uint16_t u = (uint16_t)*d;
    if (code == 221) { *d = x->p[5]; return 0; }
    if (sel >= 0 && sel < 25) { *d = x->p[sel]; return 0; }
    if (sel >= 0x100 && sel < 0x100 + 25) {
        i = sel - 0x100;
        if ((i == 5 && u > 3) || (i == 9 && u == 0) || (i == 11 && u > 5) || ((i == 18 || i == 23) && u > 2)) {
            *d = x->p[i];
            return -44;
        }
        x->p[i] = u;
        if (i == 5) x->dp = u;
        return 0;
    }
    if (!pk && sel != 0x17A) return -38;
    if (sel >= 130 && sel < 190) { *d = x->table[sel - 130]; return 0; }
    if (sel >= 256 + 130 && sel < 256 + 190) { x->table[sel - 256 - 130] = u; return 0; }
    if (sel == 0x1F0) { if (*d != 253) return -44; memset(x->table, 0, sizeof x->table); return 0; }   /* delete table */
    if (sel == 0x1BE) return *d == 39585 ? 0 : -44;                                                 /* activate table */
    if (sel == 0x17A) return *d == 253 ? 0 : -44;                                                   /* store settings */
    return -38;
}

/* EB3000 code 208: selector in value (+0x10000 = write), value in data */
static int node_param(easydev_t *x, double *v, int32_t *d)
{
    int sel = (int)*v, w = sel >= 0x10000, i, *cell = NULL, ok;
    if (w) sel -= 0x10000;
    i = sel & 0xFF;
    switch (sel & 0xFF00) {
    case 0x0000: if (sel == 0 && !w) { *d = 0; return 0; } return -38;
    case 0x1000: if (i < 20) cell = &x->ch_addr[i]; break;
    case 0x1100: if (i < 22) cell = &x->ch_led[i]; break;
    case 0x1200: if (i < 22) cell = &x->ch_aux[i]; break;
    case 0x1300: if (i < 22) cell = &x->ch_tmo[i]; break;
    case 0x1400: if (i < 22) cell = &x->ch_disp[i]; break;
    case 0x1500: if (i < 20) cell = &x->ch_serlo[i]; break;
    case 0x1600: if (i < 20) cell = &x->ch_serhi[i]; break;
    case 0x1700: if (i < 2) cell = &x->vc_fn[i]; break;
    case 0x1800: if (i < 16) cell = &x->vc_par[i]; break;
    case 0x2000: if (i < 25) cell = &x->rep[i]; break;
    case 0x2400: if (i >= 1 && i <= 26) cell = &x->slot[i - 1]; break;
    case 0x3000: if (i < 4) cell = &x->out_ch[i]; break;
    }
    if (!cell) return -38;
    if (!w) { *d = *cell; return 0; }
    switch (sel & 0xFF00) {
    case 0x1000: case 0x2000: case 0x2400: ok = (*d >= 1 && *d <= 251) || *d == 255; break;
    case 0x3000: ok = (*d >= 0 && *d <= 22) || *d == 255; break;
    case 0x1700: ok = *d >= 0 && *d <= VC_FUNCTIONS; break;
    case 0x1800: ok = *d >= 0 && *d <= 0xFFFFF; break;
    default: ok = *d >= 0 && *d <= 0xFFFF;
    }
    return store_int(cell, d, ok);
}

static int node(easydev_t *x, int code, double *v, int32_t *d)
{
    int o, sel;
    double *cell;
    switch (code) {
    case 208: return node_param(x, v, d);
    case 160:
        sel = (int)*v;
        if (sel != 0x100 && sel != 0x101) return -38;
        if (*d != 0 && *d != 1) return -44;
        *(sel == 0x100 ? &x->repeater : &x->supervision) = *d == 0;
        return 0;
    case 60: case 61: case 62: case 140: case 141: case 142:
        o = *d;
        if (o < 0 || o > 3) return -38;
        cell = (code % 80 == 60) ? &x->out_on[o] : (code % 80 == 61) ? &x->out_off[o] : &x->out_delay[o];
        if (code < 100) { *v = *cell; *d = 1; return 0; }   /* the node shows its points with one decimal */
        return code % 80 == 62 ? store(cell, v, 0, 9999) : store(cell, v, -19999, 99999);
    case 63: case 143:
        o = (int)*v;
        if (o < 0 || o > 3) return -38;
        if (code == 63) { *d = x->out_fn[o]; return 0; }
        return store_int(&x->out_fn[o], d, *d >= 0 && *d <= 255);
    case 256:
        sel = (int)*v - 256;
        if (sel < 0 || sel >= 16) return -38;
        x->sysparam[sel] = *d;
        return 0;
    }
    return -38;
}

static int device(easydev_t *x, int code, double *v, int32_t *d)
{
    switch (code) {
    case 1: *d = x->id; return 0;
    case 10: reset_device(x); return 0;
    case 254: *v = round(x->version * 10); return 0;
    }
    if (x->kind == K_EB3000) return node(x, code, v, d);
    switch (code) {
    case 43: *v = x->chan == 0 && x->nchan > 1; *d = x->chan ? -1 : x->nchan > 1 ? x->nchan : 1; return 0;
    case 44: *v = 1; *d = x->chan ? -x->chan : x->nchan > 1 ? x->nchan : 1; return 0;
    case 208: *d = x->chan ? -x->chan : x->nchan > 1 ? x->nchan : 0; return 0;
    case 241: x->supervised = *d; return 0;
    }
    if (x->kind == K_RELAY) return relay(x, code, v, d);
    if ((x->kind == K_GIA || x->kind == K_GIAPK) && (code == 220 || code == 221)) return gia(x, code, v, d);
    return measuring(x, code, v, d);
}

/* ------------------------------------------------------------------ entry points */

EXPORT int16_t EBOpenCom(int16_t comPort, int16_t baud, int16_t converterType)
{
    int i, r = -5;
    pthread_mutex_lock(&g_lock);
    if (g_open >= 0) r = -2;
    else {
        load_config();
        for (i = 0; i < g_nports; i++)
            if (g_ports[i].number == comPort) {
                if (baud != 4800) { r = -6; break; }
                g_open = i;
                g_opentype = converterType;
                r = 1;
                break;
            }
    }
    pthread_mutex_unlock(&g_lock);
    return (int16_t)r;
}

EXPORT int16_t EBCloseCom(void)
{
    pthread_mutex_lock(&g_lock);
    g_open = -1;
    pthread_mutex_unlock(&g_lock);
    return 0;
}

EXPORT int16_t EBTransmit(int16_t address, int16_t code, int16_t *priority, double *value, int32_t *data)
{
    int addr = (uint16_t)address, r;
    easydev_t *x;
    (void)priority;
    pthread_mutex_lock(&g_lock);
    if (g_open < 0) r = -1;
    else if (!openport()->power) r = -23;
    else if (addr == 255) r = broadcast(code, value, data);
    else if (addr == ADR_PARK_NODE && (code == 10 || code == 12 || code == 70)) r = node_broadcast(code, value, data);
    else if (code == 13) r = set_address(addr, *data);
    else if (addr == 254) r = master(code, value, data);
    else if ((r = unicast(addr, &x)) == 0) r = device(x, code, value, data);
    pthread_mutex_unlock(&g_lock);
    return (int16_t)r;
}

EXPORT int16_t EBTransmitString(int16_t address, int16_t code, int16_t *priority, uint8_t *buffer, int16_t bufferSize)
{
    int addr = (uint16_t)address, r, i, n = 0;
    char name[17];
    easydev_t *x;
    (void)priority;
    pthread_mutex_lock(&g_lock);
    if (g_open < 0) r = -1;
    else if (!openport()->power) r = -23;
    else if (addr == 255 || addr == 254) r = (addr == 254 && openport()->master == M_NONE) ? -23 : -38;
    else if ((r = unicast(addr, &x)) == 0) {
        if (!x->has_name || (code != 23 && code != 103)) r = -38;
        else {
            if (code == 103) {
                /* up to 16 printable characters are kept; anything else is dropped and answered with -44 */
                for (i = 0; i < bufferSize && buffer[i]; i++) {
                    uint8_t c = buffer[i];
                    if (n < 16 && c >= 0x20 && c != 0x7F && (c < 0x80 || c >= 0xA0)) name[n++] = (char)c;
                    else r = -44;
                }
                name[n] = 0;
                strcpy(x->name, name);
            }
            if ((code == 23 || r == -44) && bufferSize > 0) {
                memset(buffer, 0, bufferSize);
                memcpy(buffer, x->name, strlen(x->name) < (size_t)bufferSize ? strlen(x->name) : (size_t)bufferSize - 1);
            }
        }
    }
    pthread_mutex_unlock(&g_lock);
    return (int16_t)r;
}

EXPORT int16_t EBSetAdditionalDelay(int32_t ms)
{
    pthread_mutex_lock(&g_lock);
    g_delay = ms;
    pthread_mutex_unlock(&g_lock);
    return 0;
}

EXPORT int32_t EBGetAdditionalDelay(void)
{
    int32_t r;
    pthread_mutex_lock(&g_lock);
    r = g_delay;
    pthread_mutex_unlock(&g_lock);
    return r;
}

EXPORT int16_t EBEnumComPorts(int16_t *ports, int16_t capacity)
{
    int i, n;
    pthread_mutex_lock(&g_lock);
    if (g_open < 0) load_config();
    n = g_nports;
    for (i = 0; i < n && i < capacity; i++) ports[i] = (int16_t)g_ports[i].number;
    pthread_mutex_unlock(&g_lock);
    return (int16_t)n;
}
