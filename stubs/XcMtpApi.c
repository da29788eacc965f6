/*
 * Stand-in for XcMtpApi.dll, the camera's USB MTP/PTP access library, which cannot be had.
 * It is a plain stand-in camera: the folder named by XCMTP_CAMERA_DIR is its card (files and
 * folders become objects with handles that stay the same for a path), XCMTP_CAMERA_NAME is its
 * device name. With the folder unset or missing, no device is attached.
 * Datasets are the standard PTP ones without the container header, little-endian. Device
 * property values are kept in memory. Callbacks are stored and never called.
 * Built by stubs/Makefile into out/libXcMtpApi.so; written from the callers in src/.
 */
#define _XOPEN_SOURCE 700
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <dirent.h>
#include <ftw.h>
#include <limits.h>
#include <pthread.h>
#include <string.h>
#include <strings.h>
#include <time.h>
#include <sys/stat.h>

/* Response codes (src/Constants.cs MTP_RESPONSECODE) */
#define RC_OK 0x2001
#define RC_GENERALERROR 0x2002
#define RC_OPNOTSUPPORTED 0x2005
#define RC_PARAMNOTSUPPORTED 0x2006
#define RC_INVALIDHANDLE 0x2009
#define RC_PARTIALDELETION 0x2012

/* MTP_DIRECTION (src/MtpDefinitions.cs): RI is device to host, IR host to device */
#define DIRECT_RI 1
#define DIRECT_IR 2

/* Windows' VARENUM values used by the callers */
#define VT_BSTR 8
#define VT_UI1 17
#define VT_UI2 18
#define VT_UI4 19

/* Buffer size the callers pass (GlobelDefine.MAX_LEN) */
#define MAX_LEN 0x10000
#define PROP_DATETIME 0x5011
#define MAX_PROPS 128

typedef void (*CallBackPtr)(uint32_t callType, int32_t eventNum);

typedef struct
{
    uint16_t code;
    uint32_t value;
    int len;              /* string length in UTF-16 units */
    uint16_t str[255];
} Prop;

static pthread_mutex_t g_lock = PTHREAD_MUTEX_INITIALIZER;
static CallBackPtr g_callback;
static char **g_paths;    /* handle h is the object at g_paths[h - 1] */
static uint32_t g_count;
static Prop g_props[MAX_PROPS];
static int g_propCount;

/* Resolves the card folder into buf; returns 0 when no card is attached. */
static int card_dir(char *buf)
{
    const char *dir = getenv("XCMTP_CAMERA_DIR");
    struct stat st;

    return dir != NULL && realpath(dir, buf) != NULL && stat(buf, &st) == 0 && S_ISDIR(st.st_mode);
}

/* Returns the handle of a path, giving it the next one the first time it is seen. */
static uint32_t handle_of(const char *path)
{
    uint32_t i;

    for (i = 0; i < g_count; i++)
    {
        if (strcmp(g_paths[i], path) == 0)
        {
            return i + 1;
        }
    }
    g_paths = realloc(g_paths, (g_count + 1) * sizeof(char *));
    g_paths[g_count] = strdup(path);
    return ++g_count;
}

/* Returns the path of a handle on the current card that still exists, or NULL. */
static const char *path_of(uint32_t h, const char *card, struct stat *st)
{
    size_t n = strlen(card);
    const char *p;

    if (h == 0 || h > g_count)
    {
        return NULL;
    }
    p = g_paths[h - 1];
    return (strncmp(p, card, n) == 0 && p[n] == '/' && lstat(p, st) == 0) ? p : NULL;
}

static uint8_t *put16(uint8_t *p, uint16_t v)
{
    p[0] = (uint8_t)v;
    p[1] = (uint8_t)(v >> 8);
    return p + 2;
}

static uint8_t *put32(uint8_t *p, uint32_t v)
{
    p = put16(p, (uint16_t)v);
    return put16(p, (uint16_t)(v >> 16));
}

/* Decodes UTF-8 into at most max UTF-16 units; returns the count. */
static int utf8_to_utf16(const char *s, uint16_t *u, int max)
{
    const unsigned char *p = (const unsigned char *)s;
    int n = 0;

    while (*p != 0 && n < max)
    {
        uint32_t c = *p++;
        int more = c >= 0xF0 ? 3 : c >= 0xE0 ? 2 : c >= 0xC0 ? 1 : 0;

        c &= more == 3 ? 0x07 : more == 2 ? 0x0F : more == 1 ? 0x1F : 0x7F;
        while (more-- > 0 && (*p & 0xC0) == 0x80)
        {
            c = (c << 6) | (*p++ & 0x3F);
        }
        if (c >= 0x10000 && n + 1 < max)
        {
            u[n++] = (uint16_t)(0xD800 + ((c - 0x10000) >> 10));
            u[n++] = (uint16_t)(0xDC00 + (c & 0x3FF));
        }
        else if (c < 0x10000)
        {
            u[n++] = (uint16_t)c;
        }
        else
        {
            break;
        }
    }
    return n;
}

/* Writes n UTF-16 units as a PTP string: a count byte (NUL included), the units and a NUL. */
static uint8_t *put_units(uint8_t *p, const uint16_t *u, int n)
{
    int i;

    if (n == 0)
    {
        *p = 0;
        return p + 1;
    }
    *p++ = (uint8_t)(n + 1);
    for (i = 0; i < n; i++)
    {
        p = put16(p, u[i]);
    }
    return put16(p, 0);
}

static uint8_t *put_str(uint8_t *p, const char *s)
{
    uint16_t u[254];

    return put_units(p, u, utf8_to_utf16(s, u, 254));
}

/* Writes a PTP array of 16-bit codes. */
static uint8_t *put_codes(uint8_t *p, const uint16_t *c, int n)
{
    int i;

    p = put32(p, (uint32_t)n);
    for (i = 0; i < n; i++)
    {
        p = put16(p, c[i]);
    }
    return p;
}

/* GetDeviceInfo: the serial number is made from the card folder, so it stays for the same card. */
static int get_device_info(uint8_t *p, const char *card)
{
    static const uint16_t ops[] = { 0x1001, 0x1007, 0x1008, 0x100B, 0x100F, 0x1015, 0x1016, 0x101B };
    static const uint16_t formats[] = { 0x3001, 0x3801, 0xB982 };
    const char *name = getenv("XCMTP_CAMERA_NAME");
    uint16_t props[MAX_PROPS];
    uint32_t hash = 2166136261u;
    char serial[16];
    const char *c;
    int i;

    for (c = card; *c != 0; c++)
    {
        hash = (hash ^ (unsigned char)*c) * 16777619u;
    }
    snprintf(serial, sizeof serial, "%08X", hash);
    for (i = 0; i < g_propCount; i++)
    {
        props[i] = g_props[i].code;
    }
    p = put16(p, 100);
    p = put32(p, 6);
    p = put16(p, 100);
    p = put_str(p, "microsoft.com: 1.0;");
    p = put16(p, 0);
    p = put_codes(p, ops, sizeof ops / sizeof ops[0]);
    p = put_codes(p, NULL, 0);
    p = put_codes(p, props, g_propCount);
    p = put_codes(p, NULL, 0);
    p = put_codes(p, formats, sizeof formats / sizeof formats[0]);
    p = put_str(p, "XcMtpApi stand-in");
    p = put_str(p, name != NULL ? name : "");
    p = put_str(p, "1.0");
    put_str(p, serial);
    return RC_OK;
}

/* GetObjectHandles: a count, then the handles of the parent's children (0xFFFFFFFF = root). */
static int get_object_handles(uint8_t *p, uint32_t parent, const char *card)
{
    char path[PATH_MAX + 256];
    const char *dir = card;
    struct dirent **list;
    struct stat st;
    uint32_t n = 0;
    int i, count;

    put32(p, 0);
    if (parent != 0xFFFFFFFF && (dir = path_of(parent, card, &st)) == NULL)
    {
        return RC_INVALIDHANDLE;
    }
    count = scandir(dir, &list, NULL, alphasort);
    for (i = 0; i < count; i++)
    {
        if (list[i]->d_name[0] != '.' && n < (MAX_LEN - 4) / 4)
        {
            snprintf(path, sizeof path, "%s/%s", dir, list[i]->d_name);
            put32(p + 4 + 4 * n++, handle_of(path));
        }
        free(list[i]);
    }
    if (count >= 0)
    {
        free(list);
    }
    put32(p, n);
    return RC_OK;
}

static uint16_t format_of(const char *path, const struct stat *st)
{
    const char *ext = strrchr(path, '.');

    if (S_ISDIR(st->st_mode))
    {
        return 0x3001;
    }
    if (ext != NULL && strcasecmp(ext, ".jpg") == 0)
    {
        return 0x3801;
    }
    return (ext != NULL && strcasecmp(ext, ".mp4") == 0) ? 0xB982 : 0x3000;
}

/* GetObjectInfo: the standard ObjectInfo dataset; format at 4, size at 8, parent at 38. */
static int get_object_info(uint8_t *p, uint32_t h, const char *card)
{
    char parent[PATH_MAX + 256];
    char date[20];
    struct stat st;
    const char *path = path_of(h, card, &st);
    uint16_t format;
    uint32_t size;

    if (path == NULL)
    {
        return RC_INVALIDHANDLE;
    }
    format = format_of(path, &st);
    size = st.st_size > 0xFFFFFFFF ? 0xFFFFFFFF : (uint32_t)st.st_size;
    strcpy(parent, path);
    *strrchr(parent, '/') = 0;
    strftime(date, sizeof date, "%Y%m%dT%H%M%S", localtime(&st.st_mtime));
    memset(p, 0, 52);
    put32(p, 0x00010001);
    put16(p + 4, format);
    put32(p + 8, S_ISDIR(st.st_mode) ? 0 : size);
    if (format == 0x3801)
    {
        put16(p + 12, 0x3801);
        put32(p + 14, size);
    }
    put32(p + 38, strcmp(parent, card) == 0 ? 0 : handle_of(parent));
    put16(p + 42, S_ISDIR(st.st_mode) ? 1 : 0);
    p = put_str(p + 52, strrchr(path, '/') + 1);
    p = put_str(p, date);
    p = put_str(p, date);
    put_str(p, "");
    return RC_OK;
}

/* Copies up to len bytes of a file from offset into p (GetPartialObject). */
static int read_object(uint8_t *p, uint32_t h, uint32_t offset, uint32_t len, const char *card)
{
    struct stat st;
    const char *path = path_of(h, card, &st);
    FILE *f;

    if (path == NULL)
    {
        return RC_INVALIDHANDLE;
    }
    if (!S_ISREG(st.st_mode) || (f = fopen(path, "rb")) == NULL)
    {
        return RC_GENERALERROR;
    }
    if (fseeko(f, offset, SEEK_SET) == 0)
    {
        fread(p, 1, len, f);
    }
    fclose(f);
    return RC_OK;
}

static int remove_entry(const char *path, const struct stat *st, int flag, struct FTW *ftw)
{
    return ftw->level > 0 ? remove(path) : 0;
}

static Prop *find_prop(uint16_t code)
{
    int i;

    for (i = 0; i < g_propCount; i++)
    {
        if (g_props[i].code == code)
        {
            return &g_props[i];
        }
    }
    return NULL;
}

static int vt_width(int vt)
{
    return vt == VT_UI1 ? 1 : vt == VT_UI2 ? 2 : vt == VT_UI4 ? 4 : 0;
}

/* SetDevicePropValue: UI1/UI2/UI4 read at their width, BSTR as a PTP string body. */
static int set_prop(uint16_t code, const uint8_t *data, int vt)
{
    Prop *prop = find_prop(code);
    int i, width = vt_width(vt);

    if ((width == 0 && vt != VT_BSTR) || (prop == NULL && g_propCount == MAX_PROPS))
    {
        return RC_PARAMNOTSUPPORTED;
    }
    if (prop == NULL)
    {
        prop = &g_props[g_propCount++];
        prop->code = code;
    }
    prop->value = 0;
    prop->len = 0;
    for (i = 0; i < width; i++)
    {
        prop->value |= (uint32_t)data[i] << (8 * i);
    }
    while (vt == VT_BSTR && data != NULL && prop->len < 254 && (data[2 * prop->len] | data[2 * prop->len + 1]) != 0)
    {
        prop->str[prop->len] = (uint16_t)(data[2 * prop->len] | data[2 * prop->len + 1] << 8);
        prop->len++;
    }
    return RC_OK;
}

/* GetDevicePropValue: the stored value at the asked width; an unset clock answers the time. */
static int get_prop(uint16_t code, uint8_t *data, int vt)
{
    Prop *prop = find_prop(code);
    uint16_t now[16];
    const uint16_t *str = prop != NULL ? prop->str : NULL;
    int i, len = prop != NULL ? prop->len : 0, width = vt_width(vt);
    char date[20];
    time_t t;

    if (width == 0 && vt != VT_BSTR)
    {
        return RC_PARAMNOTSUPPORTED;
    }
    for (i = 0; i < width; i++)
    {
        data[i] = (uint8_t)((prop != NULL ? prop->value : 0) >> (8 * i));
    }
    if (vt == VT_BSTR)
    {
        if (prop == NULL && code == PROP_DATETIME)
        {
            t = time(NULL);
            strftime(date, sizeof date, "%Y%m%dT%H%M%S", localtime(&t));
            len = utf8_to_utf16(date, now, 16);
            str = now;
        }
        for (i = 0; i < len; i++)
        {
            data = put16(data, str[i]);
        }
        put16(data, 0);
    }
    return RC_OK;
}

/*
 * Called as (0xFFFFFFFF, &count) for the number of devices, then as (count, buffer of count * 512
 * bytes) for their names, NUL-terminated at a 512-byte stride. Names are UTF-8, which is what
 * Marshal.PtrToStringAuto reads on Mono/Linux.
 */
int XcEnumerateAllDevices(uint32_t id, void *desc)
{
    char card[PATH_MAX];
    const char *name = getenv("XCMTP_CAMERA_NAME");
    uint32_t count = (uint32_t)card_dir(card);

    if (id == 0xFFFFFFFF)
    {
        *(uint32_t *)desc = count;
    }
    else if (id > 0 && count > 0)
    {
        snprintf((char *)desc, 256, "%s", name != NULL ? name : "");
    }
    return 0;
}

int XcChooseDevice(uint32_t sel)
{
    char card[PATH_MAX];

    return sel == 0 && card_dir(card) ? 0 : -1;
}

int XcReleaseDevice(void)
{
    return 0;
}

int XcRegisterForEventNotifications(void)
{
    return 0;
}

int XcUnregisterForEventNotifications(void)
{
    return 0;
}

int XcRegisterForCallback(CallBackPtr fn, uint32_t callType)
{
    g_callback = fn;
    return 0;
}

int XcUnRegisterForCallback(void)
{
    g_callback = NULL;
    return 0;
}

/*
 * Carries out one operation on the attached camera. Without a card nothing answers: the response
 * is 0 and -1 is returned. Data goes into lpData only when the direction is RI, out of it only for IR.
 */
int XcSendOperation(uint16_t op, const int32_t *param, int32_t count, void *data, int32_t vt, int32_t dir, uint32_t *resp)
{
    char card[PATH_MAX];
    uint32_t p[3] = { 0, 0, 0 };
    struct stat st;
    const char *path;
    int i, rc;

    for (i = 0; i < count && i < 3; i++)
    {
        p[i] = (uint32_t)param[i];
    }
    pthread_mutex_lock(&g_lock);
    if (!card_dir(card))
    {
        pthread_mutex_unlock(&g_lock);
        *resp = 0;
        return -1;
    }
    switch (op)
    {
    case 0x1001:
        rc = dir == DIRECT_RI ? get_device_info(data, card) : RC_GENERALERROR;
        break;
    case 0x1007:
        rc = dir == DIRECT_RI ? get_object_handles(data, p[2], card) : RC_GENERALERROR;
        break;
    case 0x1008:
        rc = dir == DIRECT_RI ? get_object_info(data, p[0], card) : RC_GENERALERROR;
        break;
    case 0x101B:
        rc = dir == DIRECT_RI ? read_object(data, p[0], p[1], p[2], card) : RC_GENERALERROR;
        break;
    case 0x100B:
        path = path_of(p[0], card, &st);
        rc = path == NULL ? RC_INVALIDHANDLE
             : nftw(path, remove_entry, 16, FTW_DEPTH | FTW_PHYS) == 0 && remove(path) == 0 ? RC_OK : RC_PARTIALDELETION;
        break;
    case 0x100F:
        rc = nftw(card, remove_entry, 16, FTW_DEPTH | FTW_PHYS) == 0 ? RC_OK : RC_PARTIALDELETION;
        break;
    case 0x1015:
        rc = dir == DIRECT_RI ? get_prop((uint16_t)p[0], data, vt) : RC_GENERALERROR;
        break;
    case 0x1016:
        rc = dir == DIRECT_IR ? set_prop((uint16_t)p[0], data, vt) : RC_GENERALERROR;
        break;
    default:
        rc = RC_OPNOTSUPPORTED;
        break;
    }
    pthread_mutex_unlock(&g_lock);
    *resp = (uint32_t)rc;
    return 0;
}
