/*
 * Stand-in for the part of GDI+ that Mono's libgdiplus lacks: adding frames to a multi-frame
 * TIFF file (Image.SaveAdd), which libgdiplus answers with NotImplemented. A Mono config made by
 * the build (bin/mono.config, used through MONO_CONFIG) maps System.Drawing's gdiplus to this
 * library, which is linked with libgdiplus: libgdiplus answers every call but these three.
 *   GdipSaveImageToFile  saves through libgdiplus and, for EncoderValue.MultiFrame, remembers
 *                        the file of the image;
 *   GdipSaveAddImage     appends the frame to that file as an uncompressed RGB TIFF page;
 *   GdipSaveAdd          with EncoderValue.Flush ends the file.
 */
#include <dlfcn.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

enum { Ok = 0, GenericError = 1, InvalidParameter = 2, Win32Error = 7 };
enum { MultiFrame = 18, Flush = 20 };
enum { ImageLockModeRead = 1, PixelFormat24bppRGB = 0x21808 };

/* libgdiplus fills more than the BitmapData of GDI+ (its ActiveBitmapData), hence the room. */
typedef struct { uint32_t width, height; int32_t stride; int32_t format; void *scan0; uintptr_t reserved; char more[512]; } BitmapData;
typedef struct { int32_t x, y, width, height; } Rect;

/* The Encoder.SaveFlag GUID 292266fc-ac40-47bf-8cfc-a85b89a655de in memory order. */
static const unsigned char SaveFlagGuid[16] = { 0xfc, 0x66, 0x22, 0x29, 0x40, 0xac, 0xbf, 0x47,
                                                0x8c, 0xfc, 0xa8, 0x5b, 0x89, 0xa6, 0x55, 0xde };

static struct { void *image; char path[4096]; } files[16];

int GdipGetImageWidth(void *image, uint32_t *width);
int GdipGetImageHeight(void *image, uint32_t *height);
int GdipBitmapLockBits(void *bitmap, const Rect *rect, int flags, int format, BitmapData *data);
int GdipBitmapUnlockBits(void *bitmap, BitmapData *data);

/* libgdiplus's own GdipSaveImageToFile, which this library's definition hides. */
static int save_image(void *image, const uint16_t *filename, const void *clsid, const unsigned char *params)
{
    static int (*save)(void *, const uint16_t *, const void *, const unsigned char *);
    if (!save) save = dlsym(dlopen("libgdiplus.so.0", RTLD_LAZY), "GdipSaveImageToFile");
    return save(image, filename, clsid, params);
}

/* The value of the SaveFlag parameter as System.Drawing passes the parameters (a count in a
   pointer-sized field, then entries of GUID, int32 count, int32 type and a value pointer), or -1. */
static int save_flag(const unsigned char *params)
{
    uint32_t count;
    if (!params) return -1;
    memcpy(&count, params, 4);
    for (uint32_t i = 0; i < count; i++) {
        const unsigned char *entry = params + sizeof(void *) + i * (24 + sizeof(void *));
        uint32_t *value;
        if (memcmp(entry, SaveFlagGuid, 16) != 0) continue;
        memcpy(&value, entry + 24, sizeof(value));
        return value ? (int)*value : -1;
    }
    return -1;
}

static char *file_of(void *image)
{
    for (int i = 0; i < 16; i++) if (files[i].image == image) return files[i].path;
    return NULL;
}

int GdipSaveImageToFile(void *image, const uint16_t *filename, const void *clsid, const unsigned char *params)
{
    int status = save_image(image, filename, clsid, params);
    if (status == Ok && save_flag(params) == MultiFrame) {
        char *path = file_of(image);
        for (int i = 0; !path && i < 16; i++) if (!files[i].image) { files[i].image = image; path = files[i].path; }
        if (!path) return GenericError;
        size_t n = 0;
        for (; filename[n] && n < 4095; n++) path[n] = filename[n] < 128 ? (char)filename[n] : '?';
        path[n] = 0;
    }
    return status;
}

static void put16(unsigned char *p, uint16_t v) { p[0] = v & 0xff; p[1] = v >> 8; }
static void put32(unsigned char *p, uint32_t v) { for (int i = 0; i < 4; i++) p[i] = (v >> (8 * i)) & 0xff; }
static uint32_t get32(const unsigned char *p) { return p[0] | p[1] << 8 | p[2] << 16 | (uint32_t)p[3] << 24; }

/* Appends one page to a little-endian TIFF file and links it after the last page. */
static int append_page(const char *path, uint32_t width, uint32_t height, const BitmapData *data)
{
    FILE *file = fopen(path, "r+b");
    unsigned char header[8], buffer[12];
    if (!file) return Win32Error;
    if (fread(header, 1, 8, file) != 8 || header[0] != 'I' || header[1] != 'I') { fclose(file); return GenericError; }

    /* The place that holds the offset of the next page: the header, then each page's end. */
    long link = 4;
    uint32_t ifd = get32(header + 4);
    while (ifd) {
        if (fseek(file, ifd, SEEK_SET) || fread(buffer, 1, 2, file) != 2) { fclose(file); return GenericError; }
        link = ifd + 2 + 12L * (buffer[0] | buffer[1] << 8);
        if (fseek(file, link, SEEK_SET) || fread(buffer, 1, 4, file) != 4) { fclose(file); return GenericError; }
        ifd = get32(buffer);
    }

    fseek(file, 0, SEEK_END);
    long strip = (ftell(file) + 1) & ~1L;
    uint32_t size = width * height * 3;
    unsigned char *pixels = malloc(size ? size : 1);
    for (uint32_t y = 0; y < height; y++) {
        const unsigned char *row = (const unsigned char *)data->scan0 + (long)y * data->stride;
        for (uint32_t x = 0; x < width; x++) {
            pixels[(y * width + x) * 3] = row[x * 3 + 2];
            pixels[(y * width + x) * 3 + 1] = row[x * 3 + 1];
            pixels[(y * width + x) * 3 + 2] = row[x * 3];
        }
    }
    fseek(file, strip, SEEK_SET);
    fwrite(pixels, 1, size, file);
    free(pixels);

    /* Bits per sample (3 shorts) and the page's directory of 10 entries follow the pixels. */
    uint32_t bits = strip + size + (size & 1), directory = bits + 6;
    unsigned char page[6 + 2 + 10 * 12 + 4];
    static const uint16_t tags[10] = { 256, 257, 258, 259, 262, 273, 277, 278, 279, 284 };
    static const uint16_t types[10] = { 4, 4, 3, 3, 3, 4, 3, 4, 4, 3 };
    uint32_t counts[10] = { 1, 1, 3, 1, 1, 1, 1, 1, 1, 1 };
    uint32_t values[10] = { width, height, bits, 1, 2, strip, 3, height, size, 1 };
    memset(page, 0, sizeof(page));
    put16(page, 8); put16(page + 2, 8); put16(page + 4, 8);
    put16(page + 6, 10);
    for (int i = 0; i < 10; i++) {
        unsigned char *entry = page + 8 + i * 12;
        put16(entry, tags[i]); put16(entry + 2, types[i]); put32(entry + 4, counts[i]);
        if (types[i] == 3 && counts[i] == 1) put16(entry + 8, (uint16_t)values[i]); else put32(entry + 8, values[i]);
    }
    fseek(file, bits, SEEK_SET);
    fwrite(page, 1, sizeof(page), file);
    put32(buffer, directory);
    fseek(file, link, SEEK_SET);
    fwrite(buffer, 1, 4, file);
    return fclose(file) == 0 ? Ok : Win32Error;
}

int GdipSaveAddImage(void *image, void *frame, const unsigned char *params)
{
    char *path = file_of(image);
    uint32_t width, height;
    BitmapData data = { 0 };
    if (!path || !frame) return InvalidParameter;
    if (GdipGetImageWidth(frame, &width) || GdipGetImageHeight(frame, &height)) return InvalidParameter;
    Rect rect = { 0, 0, (int32_t)width, (int32_t)height };
    int status = GdipBitmapLockBits(frame, &rect, ImageLockModeRead, PixelFormat24bppRGB, &data);
    if (status != Ok) return status;
    status = append_page(path, width, height, &data);
    GdipBitmapUnlockBits(frame, &data);
    return status;
}

int GdipSaveAdd(void *image, const unsigned char *params)
{
    char *path = file_of(image);
    if (!path) return InvalidParameter;
    if (save_flag(params) == Flush) {
        for (int i = 0; i < 16; i++) if (files[i].image == image) files[i].image = NULL;
    }
    return Ok;
}
