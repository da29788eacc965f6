/*
 * Stand-in for PlateCarreeForPC.dll, the camera maker's 360 renderer and movie editor, which
 * cannot be had. It is not a renderer: it draws nothing and plays by the clock. Each edit writes
 * the output file its caller names, as a copy of the movie it was given (the input argument, or
 * the file of the last PlayInit where the call takes none) and returns the code its caller checks
 * (RETURN_CODE_00.RETURN_CODE_SUCCEEDED = 0, RETURN_CODE_01.RETURN_CODE_TRUE = 1). Highlight tags
 * are kept inside the file as a trailer of this stand-in's own (an MP4 "free" box). Media facts come
 * from the file: movie or still by extension, size from the JPEG SOF, BMP header or MP4 "tkhd",
 * length from the MP4 "mvhd". Paths are opened exactly as given; the C# callers join them with "\\",
 * and so does this file. Exports are undecorated C functions matching the [DllImport] declarations.
 */
#include <errno.h>
#include <math.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <time.h>

#define PATH_LEN 4096
#define FPS 30.0                 /* the one frame rate of msec2Frame and frame2Msec */
#define MAX_TAGS 100             /* the caller's frameRec holds 100 (MainWindowView.EditFunctions) */
#define ERROR_DISK_FULL 112      /* the Windows code the caller compares */
#define TAG_MAGIC "TAGS"

struct PlayImageInfo
{
    int IsMovie;
    int IsOmnidirectional;
    int ImageSizeX;
    int ImageSizeY;
};

/* The view's centre in degrees (0-360 across, 0-180 down) and the host window's size. */
struct PlayViewInfo
{
    int viewX;
    int viewY;
    int windowWidth;
    int windowHeight;
};

struct media
{
    int movie, width, height;
    double msec;
};

static char g_temp[PATH_LEN], g_app[256], g_file[PATH_LEN];
static int g_effect, g_error, g_recording;
static volatile int g_cancel;
static int (*g_stop_cb)(void);
static double g_pos, g_t0, g_length, g_speed = 1;
static int g_playing;
static struct PlayViewInfo g_view;
static double g_vx = 180, g_vy = 90;

static uint32_t get_be(const unsigned char *p, int n)
{
    uint32_t v = 0;
    while (n--)
        v = v << 8 | *p++;
    return v;
}

static uint32_t get_le(const unsigned char *p, int n)
{
    uint32_t v = 0;
    while (n--)
        v = v << 8 | p[n];
    return v;
}

static void put_be(unsigned char *p, uint32_t v)
{
    p[0] = v >> 24; p[1] = v >> 16; p[2] = v >> 8; p[3] = v;
}

static void put_le(unsigned char *p, uint32_t v)
{
    p[0] = v; p[1] = v >> 8; p[2] = v >> 16; p[3] = v >> 24;
}

/* Keeps the reason of a failed file operation for getErrorCodeInCreateFile. */
static void set_error(void)
{
    g_error = errno == ENOSPC ? ERROR_DISK_FULL : errno;
}

static int is_movie(const char *path)
{
    const char *ext = strrchr(path, '.');
    return ext && (strcasecmp(ext, ".mp4") == 0 || strcasecmp(ext, ".mov") == 0);
}

/* Walks the MP4/MOV boxes between pos and end for the length (mvhd) and the first sized track (tkhd). */
static void walk_boxes(FILE *f, long pos, long end, struct media *m)
{
    unsigned char b[96];
    long size, head;

    while (pos + 8 <= end && fseek(f, pos, SEEK_SET) == 0 && fread(b, 1, 8, f) == 8)
    {
        size = get_be(b, 4);
        head = 8;
        if (size == 1 && fread(b + 8, 1, 8, f) == 8)
        {
            size = (long)get_be(b + 8, 4) << 32 | get_be(b + 12, 4);
            head = 16;
        }
        if (size < head || pos + size > end)
            break;
        if (memcmp(b + 4, "moov", 4) == 0 || memcmp(b + 4, "trak", 4) == 0)
            walk_boxes(f, pos + head, pos + size, m);
        else if (memcmp(b + 4, "mvhd", 4) == 0 && fread(b, 1, 32, f) == 32)
        {
            double scale = get_be(b + (b[0] ? 20 : 12), 4);
            double length = b[0] ? 4294967296.0 * get_be(b + 24, 4) + get_be(b + 28, 4) : get_be(b + 16, 4);
            m->msec = scale > 0 ? length * 1000 / scale : 0;
        }
        else if (memcmp(b + 4, "tkhd", 4) == 0 && m->width == 0 && fread(b, 1, 96, f) == 96)
        {
            m->width = get_be(b + (b[0] ? 88 : 76), 2);
            m->height = get_be(b + (b[0] ? 92 : 80), 2);
        }
        pos += size;
    }
}

/* Reads the size of a still from its BMP header or its JPEG SOF marker. */
static void image_size(FILE *f, struct media *m)
{
    unsigned char b[26] = { 0 };

    if (fread(b, 1, 26, f) == 26 && b[0] == 'B' && b[1] == 'M')
    {
        m->width = (int)get_le(b + 18, 4);
        m->height = abs((int)get_le(b + 22, 4));
        return;
    }
    if (b[0] != 0xFF || b[1] != 0xD8)
        return;
    fseek(f, 2, SEEK_SET);
    while (fread(b, 1, 4, f) == 4 && b[0] == 0xFF)
    {
        if (b[1] >= 0xC0 && b[1] <= 0xCF && b[1] != 0xC4 && b[1] != 0xC8 && b[1] != 0xCC)
        {
            if (fread(b, 1, 5, f) == 5)
            {
                m->height = get_be(b + 1, 2);
                m->width = get_be(b + 3, 2);
            }
            return;
        }
        fseek(f, (long)get_be(b + 2, 2) - 2, SEEK_CUR);
    }
}

/* Fills m from the file; returns 0 when it cannot be opened. */
static int read_media(const char *path, struct media *m)
{
    FILE *f = fopen(path, "rb");

    memset(m, 0, sizeof *m);
    m->movie = is_movie(path);
    if (!f)
        return 0;
    if (m->movie && fseek(f, 0, SEEK_END) == 0)
        walk_boxes(f, 0, ftell(f), m);
    else
        image_size(f, m);
    fclose(f);
    return 1;
}

/* Reads the trailer that AddHighlightTags wrote: at most max tags into tags. Returns the count of
   tags in the file (0 without a trailer, -1 when it cannot be read); *body gets the length before it. */
static int read_tags(const char *path, uint32_t *tags, int max, long *body)
{
    unsigned char b[8];
    long size, n = 0;
    int i;
    FILE *f = fopen(path, "rb");

    if (!f)
        return -1;
    fseek(f, 0, SEEK_END);
    *body = size = ftell(f);
    if (size >= 16 && fseek(f, size - 8, SEEK_SET) == 0 && fread(b, 1, 8, f) == 8
        && memcmp(b + 4, TAG_MAGIC, 4) == 0 && (n = get_be(b, 4)) <= (size - 16) / 4
        && fseek(f, size - 12 - 4 * n, SEEK_SET) == 0 && fread(b, 1, 4, f) == 4 && memcmp(b, "free", 4) == 0)
    {
        *body = size - 16 - 4 * n;
        for (i = 0; i < n && i < max && fread(b, 1, 4, f) == 4; i++)
            tags[i] = get_be(b, 4);
    }
    else
    {
        n = 0;
    }
    fclose(f);
    return (int)n;
}

/* Copies the first len bytes of src (all of it when len < 0) to dst, then n tags as the trailer
   (an MP4 "free" box: size, "free", the tags, n, TAG_MAGIC). Returns 0, or -1 with the error kept;
   setEditCancel stops it, and a stopped or failed copy removes dst. */
static int write_copy(const char *src, const char *dst, long len, const uint32_t *tags, int n)
{
    char buf[1 << 14];
    unsigned char b[4];
    unsigned long left = len < 0 ? (unsigned long)-1 : (unsigned long)len;
    size_t r;
    int i, ok = 1;
    FILE *in = fopen(src, "rb"), *out = in ? fopen(dst, "wb") : NULL;

    g_error = 0;
    g_cancel = 0;
    if (!out)
    {
        set_error();
        if (in)
            fclose(in);
        return -1;
    }
    while (ok && left > 0 && !g_cancel && (r = fread(buf, 1, left < sizeof buf ? left : sizeof buf, in)) > 0)
    {
        ok = fwrite(buf, 1, r, out) == r;
        left -= r;
    }
    if (n > 0)
    {
        put_be(b, 16 + 4 * n);
        ok = ok && fwrite(b, 1, 4, out) == 4 && fwrite("free", 1, 4, out) == 4;
        for (i = 0; i < n; i++)
        {
            put_be(b, tags[i]);
            ok = ok && fwrite(b, 1, 4, out) == 4;
        }
        put_be(b, n);
        ok = ok && fwrite(b, 1, 4, out) == 4 && fwrite(TAG_MAGIC, 1, 4, out) == 4;
    }
    if (!ok || ferror(in))
    {
        ok = 0;
        set_error();
    }
    fclose(in);
    if (fclose(out) != 0 && ok)
    {
        ok = 0;
        set_error();
    }
    if (!ok || g_cancel)
    {
        remove(dst);
        return -1;
    }
    return 0;
}

/* Writes a blank 64 x 32 24-bit BMP (the stand-in draws nothing). Returns 0, or -1 with the error kept. */
static int write_blank_bmp(const char *path)
{
    enum { W = 64, H = 32, PIXELS = W * H * 3 };
    static const unsigned char pixels[PIXELS];
    unsigned char h[54] = { 'B', 'M' };
    FILE *f = fopen(path, "wb");
    int ok;

    g_error = 0;
    put_le(h + 2, 54 + PIXELS);
    put_le(h + 10, 54);
    put_le(h + 14, 40);
    put_le(h + 18, W);
    put_le(h + 22, H);
    h[26] = 1;
    h[28] = 24;
    put_le(h + 34, PIXELS);
    if (!f)
    {
        set_error();
        return -1;
    }
    ok = fwrite(h, 1, 54, f) == 54 && fwrite(pixels, 1, PIXELS, f) == PIXELS;
    if (!ok)
        set_error();
    if (fclose(f) != 0 && ok)
    {
        ok = 0;
        set_error();
    }
    return ok ? 0 : -1;
}

/* A still cut: a copy of a still, or a blank still from a movie. Returns 0 or -1. */
static int clip_still(const char *org, const char *out)
{
    return is_movie(org) ? write_blank_bmp(out) : write_copy(org, out, -1, NULL, 0);
}

static double now_ms(void)
{
    struct timespec t;
    clock_gettime(CLOCK_MONOTONIC, &t);
    return t.tv_sec * 1000.0 + t.tv_nsec / 1e6;
}

/* Moves the play position on by the time since the last call, while playing. */
static void advance(void)
{
    double t = now_ms();
    if (g_playing)
        g_pos += (t - g_t0) * g_speed;
    g_t0 = t;
}

/* Session and view */

int init(int argc, char **argv, int x, int y, const char *recTempFolderPath)
{
    return 0;
}

void setAppName(const char *strAppName)
{
    snprintf(g_app, sizeof g_app, "%s", strAppName);
}

void setTemporaryPath(const char *tempFolderPath)
{
    snprintf(g_temp, sizeof g_temp, "%s", tempFolderPath);
}

/* Recording keeps nothing in between: RecClipStop writes its file at once. */
void setRecTemporaryPath(const char *recTempFolderPath) {}

/* The stand-in draws nothing, so these view calls have nothing to change. */
void StartOpenGL(void) {}
void ClearGLWindow(void) {}
void Change_Swstatus(int sw) {}
void PlayChangeZoom(int nAngle) {}
void PlayChangeSphere(int fSphere) {}
void PlayChangeViewSplit(int nViewNum) {}
void setEffectInfo(int etnum, int64_t llEffectStartTime, int64_t llEffectEndTime, int64_t llVideoTimePos) {}

void onSize(int width, int height)
{
    g_view.windowWidth = width;
    g_view.windowHeight = height;
}

/* Turns the view to a point given in degrees; across wraps round, down stops at the poles. */
static void turn_view(double x, double y)
{
    g_vx = fmod(fmod(x, 360) + 360, 360);
    g_vy = y < 0 ? 0 : y > 180 ? 180 : y;
}

void PlayChangeView(int iX, int iY)
{
    turn_view(iX, iY);
}

/* A drag from (oX, oY) to (iX, iY) in window pixels; the window spans 90 degrees across. */
void PlayMoveView(int oX, int oY, int iX, int iY)
{
    double degrees = 90.0 / (g_view.windowWidth > 0 ? g_view.windowWidth : 360);
    turn_view(g_vx + (iX - oX) * degrees, g_vy + (iY - oY) * degrees);
}

void PlaySetDefaultView(void)
{
    turn_view(180, 90);
}

void GetPlayViewInfo(struct PlayViewInfo *info)
{
    g_view.viewX = (int)g_vx;
    g_view.viewY = (int)g_vy;
    *info = g_view;
}

int PlayChangeSize(int size)
{
    return 0;
}

/* The view fills the host window while a file is loaded. */
int IsIncludePlayView(int x, int y)
{
    return g_file[0] != 0;
}

/* Stored; called only from GetPlayTime, on the thread that asks for the time, when playback ends. */
int StopCallBack(int (*cbFunc)(void))
{
    g_stop_cb = cbFunc;
    return 1;
}

void PlayStop(void)
{
    g_playing = 0;
    g_pos = 0;
}

int64_t PlayInit(const char *strFileName, int bSphereImage, int x, int y)
{
    struct media m;

    PlayStop();
    g_file[0] = 0;
    if (!read_media(strFileName, &m))
        return -1;
    snprintf(g_file, sizeof g_file, "%s", strFileName);
    g_length = m.msec;
    return 0;
}

void PlayStart(int64_t llStartTime, int ivoice)
{
    g_pos = llStartTime;
    g_t0 = now_ms();
    g_playing = 1;
}

int64_t PlayPause(void)
{
    advance();
    g_playing = 0;
    return (int64_t)g_pos;
}

/* Speed codes 0 to 3: half, normal, twice and five times. */
void PlayChangeSpeed(int ePlaySpeed)
{
    static const double speeds[] = { 0.5, 1, 2, 5 };

    advance();
    if (ePlaySpeed >= 0 && ePlaySpeed < 4)
        g_speed = speeds[ePlaySpeed];
}

void setNowTime(int64_t llVideoTimePos)
{
    advance();
    g_pos = llVideoTimePos;
}

double frame2Msec(int64_t frameIndex)
{
    return frameIndex * 1000.0 / FPS;
}

int64_t msec2Frame(double msec)
{
    return (int64_t)(msec * FPS / 1000.0);
}

void DispNextFrame(void)
{
    advance();
    g_pos += frame2Msec(1);
}

/* The position in milliseconds; at the end of the movie playback stops and the stop callback runs. */
int64_t GetPlayTime(void)
{
    advance();
    if (g_playing && g_length > 0 && g_pos >= g_length)
    {
        g_pos = g_length;
        g_playing = 0;
        if (g_stop_cb)
            g_stop_cb();
    }
    return (int64_t)g_pos;
}

int GetImageInfoFromUrl(const char *Url, struct PlayImageInfo *info)
{
    struct media m;
    int ok = read_media(Url, &m);

    info->IsMovie = m.movie;
    info->IsOmnidirectional = m.height > 0 && m.width == 2 * m.height;
    info->ImageSizeX = m.width;
    info->ImageSizeY = m.height;
    return ok;
}

void ExitDll(void)
{
    g_stop_cb = NULL;
    PlayStop();
    g_file[0] = 0;
}

/* Edit: 0 (SUCCEEDED) or -1 for the int calls below, 1 (TRUE) or 0 where the caller checks TRUE */

int TrimMovie(const char *FileName, const char *OutFileName, int64_t llStartTime, int64_t llEndTime)
{
    return write_copy(FileName, OutFileName, -1, NULL, 0);
}

int AddSound(int sptnum, int64_t llStartTime, int64_t llEndTime, const char *strFileName, const char *strOutFileName)
{
    return write_copy(g_file, strOutFileName, -1, NULL, 0);
}

int AddEffectSetting(const char *strOutFileName, int etnum, int64_t llStartTime, int64_t llEndTime)
{
    return write_copy(g_file, strOutFileName, -1, NULL, 0);
}

int AddEffectSettingFinout(const char *strOutFileName, int etnum, int64_t llStartTime, int64_t llEndTime)
{
    return write_copy(g_file, strOutFileName, -1, NULL, 0);
}

int GenerateHighlightTagVideo(const char *trFileName, const char *outFileName, int marginMinute)
{
    return write_copy(trFileName, outFileName, -1, NULL, 0);
}

int SaveYouTubeTag(const char *srcFileName, const char *outFileName, const char *strFolderName)
{
    return write_copy(srcFileName, outFileName, -1, NULL, 0) == 0;
}

int ImageClipWithExif(const char *orgFileName, const char *outFileName, const char *titleFileName)
{
    return clip_still(orgFileName, outFileName) == 0;
}

int ImageClipRectWithExif(int x, int y, int dstwidth, int dstheight, const char *orgFileName,
    const char *outFileName, const char *titleFileName)
{
    return clip_still(orgFileName, outFileName) == 0;
}

void RecClipStart(void)
{
    g_recording = 1;
}

/* An empty path stops without keeping the clip; a clip is the movie played while recording. */
int RecClipStop(const char *outfilepath)
{
    int recording = g_recording;

    g_recording = 0;
    if (!outfilepath[0])
        return 0;
    if (!recording)
    {
        g_error = 0;
        return -1;
    }
    return write_copy(g_file, outfilepath, -1, NULL, 0);
}

void setEditCancel(void)
{
    g_cancel = 1;
}

int getErrorCodeInCreateFile(void)
{
    return g_error;
}

/* Writes filePath to CreateFilePath with these tags in place of any it had. */
uint16_t AddHighlightTags(const char *filePath, const char *CreateFilePath, int tagsSize, const uint32_t *tags)
{
    long body = -1;

    read_tags(filePath, NULL, 0, &body);
    return write_copy(filePath, CreateFilePath, body, tags, tagsSize) == 0;
}

/* The tag count (at most MAX_TAGS into frameRec); *frameMax gets the movie's frame count. */
int GetHighLightsFromMedia(const char *filePath, uint32_t *frameRec, uint32_t *frameMax)
{
    struct media m;
    long body;
    int n = read_tags(filePath, frameRec, MAX_TAGS, &body);

    read_media(filePath, &m);
    *frameMax = (uint32_t)msec2Frame(m.msec);
    return n > MAX_TAGS ? MAX_TAGS : n;
}

/* 0 when the file holds highlight tags. */
int isExistHighlightTag(const char *fileName)
{
    long body;
    return read_tags(fileName, NULL, 0, &body) > 0 ? 0 : -1;
}

void setEffectType(int etnum)
{
    g_effect = etnum;
}

/* The preview of the effect set by setEffectType, at the path its caller opens. */
int AddEffectImage(void)
{
    char path[PATH_LEN + 32];

    snprintf(path, sizeof path, "%s\\tmp_%d.bmp", g_temp, g_effect);
    return write_blank_bmp(path);
}
