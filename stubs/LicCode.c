/*
 * LicCode.c - stand-in for the Windows DLL "LicCode.dll" (the product's
 * native licence library), written for running the program on Linux under
 * Mono.  Built as libLicCode.so, Mono loads it for [DllImport("LicCode.dll")].
 *
 * What it does: computes real machine data from Linux sources (MAC addresses
 * from /sys/class/net, disk serial/model from /sys/block or /etc/machine-id),
 * builds and parses licence request codes, builds a deterministic telephone
 * request code, and reports the product type from LICCODE_PRODUCT_TYPE.
 *
 * What it does NOT do: it never validates a licence.  Every licence check
 * refuses, the local machine is always reported as not licensed (status 3),
 * and there is no key, secret or other way for a code or answer to pass.
 */
#define _POSIX_C_SOURCE 200809L
#include <ctype.h>
#include <dirent.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

#define REQ_LEN 79
#define SN_LEN 23
#define MAX_MACS 33

/* Read the first line of a file, trimmed of surrounding whitespace. */
static int read_trimmed(const char *path, char *out, size_t n)
{
    FILE *f = fopen(path, "r");
    size_t len, start = 0;
    out[0] = '\0';
    if (!f) return -1;
    if (!fgets(out, (int)n, f)) out[0] = '\0';
    fclose(f);
    len = strlen(out);
    while (len > 0 && isspace((unsigned char)out[len - 1])) out[--len] = '\0';
    while (isspace((unsigned char)out[start])) start++;
    memmove(out, out + start, len - start + 1);
    return out[0] ? 0 : -1;
}

static int not_hidden(const struct dirent *d) { return d->d_name[0] != '.'; }

/* Collect up to max valid 6-byte MACs, in sorted interface-name order. */
static int collect_macs(unsigned char macs[][6], int max)
{
    struct dirent **names;
    int n = scandir("/sys/class/net", &names, not_hidden, alphasort), i, count = 0;
    if (n < 0) return 0;
    for (i = 0; i < n; i++) {
        char path[512], line[128];
        unsigned int b[6];
        int k, nonzero = 0;
        if (count < max && strcmp(names[i]->d_name, "lo") != 0) {
            snprintf(path, sizeof path, "/sys/class/net/%s/address", names[i]->d_name);
            if (read_trimmed(path, line, sizeof line) == 0 && strlen(line) == 17 &&
                sscanf(line, "%2x:%2x:%2x:%2x:%2x:%2x", &b[0], &b[1], &b[2], &b[3], &b[4], &b[5]) == 6) {
                for (k = 0; k < 6; k++) { macs[count][k] = (unsigned char)b[k]; nonzero |= b[k]; }
                if (nonzero) count++;
            }
        }
        free(names[i]);
    }
    free(names);
    return count;
}

/* Fill MAC (6), disk serial (16) and disk type (16) from this machine. */
static void machine_data(unsigned char mac[6], unsigned char serial[16], unsigned char model[16])
{
    unsigned char macs[1][6];
    struct dirent **names;
    char text[256] = "", modeltext[256] = "unknown";
    int n, i, found = 0;

    memset(mac, 0, 6); memset(serial, 0, 16); memset(model, 0, 16);
    if (collect_macs(macs, 1) == 1) memcpy(mac, macs[0], 6);

    n = scandir("/sys/block", &names, not_hidden, alphasort);
    for (i = 0; i < n; i++) {
        char path[512];
        if (!found) {
            snprintf(path, sizeof path, "/sys/block/%s/device/serial", names[i]->d_name);
            if (read_trimmed(path, text, sizeof text) == 0) {
                found = 1;
                snprintf(path, sizeof path, "/sys/block/%s/device/model", names[i]->d_name);
                if (read_trimmed(path, modeltext, sizeof modeltext) != 0) strcpy(modeltext, "unknown");
            }
        }
        free(names[i]);
    }
    if (n >= 0) free(names);
    if (!found) read_trimmed("/etc/machine-id", text, sizeof text);
    memcpy(serial, text, strlen(text) < 16 ? strlen(text) : 16);
    memcpy(model, modeltext, strlen(modeltext) < 16 ? strlen(modeltext) : 16);
}

static uint32_t checksum(const unsigned char *d)
{
    uint32_t s = 0;
    int i;
    for (i = 0; i < 75; i++) s += d[i];
    return s;
}

int GetProductType(void)
{
    const char *v = getenv("LICCODE_PRODUCT_TYPE");
    return (v && *v) ? atoi(v) : 0;
}

int GenLicenseRequestCode(const char *sn, char *code)
{
    unsigned char d[REQ_LEN];
    struct tm tm;
    time_t now = time(NULL);
    uint32_t sum;
    FILE *f;
    int i;

    if (code) code[0] = '\0';
    if (!sn || !code || strlen(sn) != SN_LEN) return 1;
    memset(d, 0, sizeof d);
    memcpy(d, sn, SN_LEN);
    machine_data(d + 24, d + 30, d + 46);
    f = fopen("/dev/urandom", "rb");
    if (!f || fread(d + 62, 1, 8, f) != 8) {
        for (i = 0; i < 8; i++) d[62 + i] = (unsigned char)(rand() ^ (now >> (i * 4)));
    }
    if (f) fclose(f);
    localtime_r(&now, &tm);
    d[70] = (unsigned char)((tm.tm_year + 1900) & 0xFF);
    d[71] = (unsigned char)((tm.tm_year + 1900) >> 8);
    d[72] = (unsigned char)(tm.tm_mon + 1);
    d[73] = (unsigned char)tm.tm_mday;
    d[74] = 0;
    sum = checksum(d);
    for (i = 0; i < 4; i++) d[75 + i] = (unsigned char)(sum >> (8 * i));
    for (i = 0; i < REQ_LEN; i++) sprintf(code + 2 * i, "%02X", d[i]);
    return 0;
}

static int hexval(char c)
{
    if (c >= '0' && c <= '9') return c - '0';
    if (c >= 'A' && c <= 'F') return c - 'A' + 10;
    if (c >= 'a' && c <= 'f') return c - 'a' + 10;
    return -1;
}

int ParseLicenseRequestCode(const char *code, unsigned char *data)
{
    unsigned char d[REQ_LEN];
    uint32_t stored = 0;
    int i;

    if (!code || !data || strlen(code) != 2 * REQ_LEN) return 1;
    for (i = 0; i < REQ_LEN; i++) {
        int hi = hexval(code[2 * i]), lo = hexval(code[2 * i + 1]);
        if (hi < 0 || lo < 0) return 1;
        d[i] = (unsigned char)(hi * 16 + lo);
    }
    for (i = 0; i < 4; i++) stored |= (uint32_t)d[75 + i] << (8 * i);
    if (stored != checksum(d)) return 1;
    memcpy(data, d, REQ_LEN);
    return 0;
}

int GenLicenseRequestCode_Telephone(char *code)
{
    static const char alphabet[] = "0123456789ABCDEFGHJKLMNPQRSTUVWXYZ";
    unsigned char m[38];
    uint32_t h = 2166136261u;
    int i, k, pos = 0;

    if (!code) return 1;
    machine_data(m, m + 6, m + 22);
    for (i = 0; i < 22; i++) { h ^= m[i]; h *= 16777619u; }   /* MAC + disk serial */
    for (i = 0; i < 40; i++) {
        for (k = 0; k < 4; k++) { h ^= (uint32_t)((i + 1) >> (8 * k)) & 0xFF; h *= 16777619u; }
        h ^= h >> 13;
        if (i > 0 && i % 5 == 0) code[pos++] = '-';
        code[pos++] = alphabet[h % 34];
    }
    code[pos] = '\0';
    return 0;
}

int GetALLValidMACAddr(char *buf, int *count)
{
    unsigned char macs[MAX_MACS][6];
    int n = collect_macs(macs, MAX_MACS), i, k;

    if (buf) {
        buf[0] = '\0';
        for (i = 0; i < n; i++)
            for (k = 0; k < 6; k++) sprintf(buf + i * 12 + k * 2, "%02X", macs[i][k]);
    }
    if (count) *count = n;
    return 0;
}

/* Licence checks: always refuse, write nothing. */
int CheckLicense(unsigned char *data, const char *response)
{ (void)data; (void)response; return 1; }

int CheckLicenseEx(const unsigned char *req, unsigned char *data, const char *response)
{ (void)req; (void)data; (void)response; return 1; }

int CheckLicense_Telephone(const char *sn, const char *snInstall, const char *req,
                           unsigned int mustZero, const char *response)
{ (void)sn; (void)snInstall; (void)req; (void)mustZero; (void)response; return 1; }

/* Local machine licence: always "not licensed" (status 3). */
int ReadLocalMachineLicense(unsigned int *status, unsigned short *components, unsigned short *daysLeft)
{
    if (status) *status = 3;
    if (components) *components = 0;
    if (daysLeft) *daysLeft = 0;
    return 0;
}

int CheckLocalMachineLicense(unsigned int *status, unsigned short *components, unsigned short *daysLeft)
{ return ReadLocalMachineLicense(status, components, daysLeft); }

int SetRegistryStartDate(void) { return 1; }

int StartLicenseControl(void) { return 1; }
