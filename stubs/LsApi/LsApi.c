/*
 * Stand-in for LsApi.dll, the driver of the G400 cheque/slip scanner that 006
 * LsAPIWrapper/LsApiWrapper.cs calls. Not the vendor's library: it exports the entry points the
 * wrapper declares, with its signatures, and serves a simulated feeder so the reader library runs
 * on Linux (built as libLsApi.dll.so, the name the .NET runtime probes for DllImport("LsApi.dll")).
 *
 * - Feeder: the folder named by the environment variable LSAPI_FEEDER. Each regular file in it is
 *   one slip and holds the code line printed on the slip; the oldest file is the next slip. No
 *   folder or no file means an empty feeder (LS_FEEDER_EMPTY).
 * - LSAPI_NO_READER set to anything but "" or "0": no reader is attached, every call that needs
 *   the reader answers LS_PERIPHERAL_NOT_FOUND.
 * - LSPeripheralStatus: SensorStatus bit 0 is set while a slip lies in the feeder.
 * - LSDocHandle takes the oldest slip out of the feeder; LSReadImage returns a front image that
 *   carries its code line (drawn as one grey bar per character) and a blank back image.
 * - LSCodelineReadFromBitmap answers the code line type character followed by the code line, as
 *   the driver answers a leading character that the wrapper drops; without blanks when
 *   ReadOption.PutBlanks is 0.
 * - LSSaveDIB / LSSaveJPEG / LSSaveTIFF write the image as an 8-bit greyscale BMP, baseline JPEG
 *   (each 8x8 block at its mean grey) or uncompressed TIFF.
 * - LSUnitIdentify returns the fixed model text below with its serial number.
 */
#include <dirent.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>

#define LS_OKAY 0
#define LS_FEEDER_EMPTY 1
#define LS_NO_OTHER_DOCUMENT 10
#define LS_SYSTEM_ERROR (-1)
#define LS_PERIPHERAL_NOT_FOUND (-3)
#define LS_INVALID_COMMAND (-9)

#define IMAGE_WIDTH 480
#define IMAGE_HEIGHT 240
#define CODELINE_MAX 255

static const char *const MODEL = "LS40 USB (stand-in)";
static const char *const SERIAL = "SN40000001";

typedef struct {
    int PutBlanks;
    unsigned char TypeRead;
} ReadOption;

typedef struct {
    int width;
    int height;
    unsigned char *pixels;
    char codeline[CODELINE_MAX + 1];
} LsImage;

static short connectedHandle;
static int hasDocument;
static char documentCodeline[CODELINE_MAX + 1];

static int reader_missing(void)
{
    const char *v = getenv("LSAPI_NO_READER");
    return v != NULL && *v != '\0' && strcmp(v, "0") != 0;
}

static int check_connection(short hConnect)
{
    if (reader_missing() || connectedHandle == 0 || hConnect != connectedHandle) {
        return LS_PERIPHERAL_NOT_FOUND;
    }
    return LS_OKAY;
}

/* Finds the oldest slip file of the feeder; returns 0 when the feeder is empty. */
static int oldest_slip(char *path, size_t size)
{
    const char *folder = getenv("LSAPI_FEEDER");
    DIR *dir;
    struct dirent *entry;
    struct stat st, best = { 0 };
    char candidate[4096];
    int found = 0;

    if (folder == NULL || *folder == '\0' || (dir = opendir(folder)) == NULL) {
        return 0;
    }
    while ((entry = readdir(dir)) != NULL) {
        snprintf(candidate, sizeof candidate, "%s/%s", folder, entry->d_name);
        if (stat(candidate, &st) != 0 || !S_ISREG(st.st_mode)) {
            continue;
        }
        if (!found
            || st.st_mtim.tv_sec < best.st_mtim.tv_sec
            || (st.st_mtim.tv_sec == best.st_mtim.tv_sec && st.st_mtim.tv_nsec < best.st_mtim.tv_nsec)
            || (st.st_mtim.tv_sec == best.st_mtim.tv_sec && st.st_mtim.tv_nsec == best.st_mtim.tv_nsec
                && strcmp(candidate, path) < 0)) {
            best = st;
            snprintf(path, size, "%s", candidate);
            found = 1;
        }
    }
    closedir(dir);
    return found;
}

static LsImage *create_image(const char *codeline)
{
    LsImage *image = calloc(1, sizeof(LsImage));
    size_t i, n;
    int x, y;

    if (image == NULL) {
        return NULL;
    }
    image->width = IMAGE_WIDTH;
    image->height = IMAGE_HEIGHT;
    image->pixels = malloc((size_t)IMAGE_WIDTH * IMAGE_HEIGHT);
    if (image->pixels == NULL) {
        free(image);
        return NULL;
    }
    memset(image->pixels, 255, (size_t)IMAGE_WIDTH * IMAGE_HEIGHT);
    snprintf(image->codeline, sizeof image->codeline, "%s", codeline);

    /* The code line band near the bottom edge: one 8x16 bar per character. */
    n = strlen(image->codeline);
    for (i = 0; i < n && 8 + 8 * (i + 1) <= IMAGE_WIDTH; i++) {
        unsigned char grey = (unsigned char)((unsigned char)image->codeline[i] * 37 % 200);
        for (y = 200; y < 216; y++) {
            for (x = 8 + 8 * (int)i; x < 16 + 8 * (int)i; x++) {
                image->pixels[y * IMAGE_WIDTH + x] = grey;
            }
        }
    }
    return image;
}

/* ---- connection ---- */

int LSConnect(void *hwnd, int Hinst, short Peripheral, short *hConnect)
{
    if (reader_missing()) {
        return LS_PERIPHERAL_NOT_FOUND;
    }
    connectedHandle = 1;
    *hConnect = connectedHandle;
    return LS_OKAY;
}

int LSConnectWithIPAddress(void *hWnd, int hInst, short Peripheral, const char *IpAddress,
                           short NetPort, short *hConnect)
{
    if (IpAddress == NULL || *IpAddress == '\0') {
        return LS_INVALID_COMMAND;
    }
    return LSConnect(hWnd, hInst, Peripheral, hConnect);
}

int LSDisconnect(short hConnect, void *hwnd)
{
    int rc = check_connection(hConnect);
    if (rc == LS_OKAY) {
        connectedHandle = 0;
        hasDocument = 0;
    }
    return rc;
}

int LSPeripheralStatus(short hConnect, void *hWnd, unsigned char *SenseKey, unsigned char *SensorStatus)
{
    char path[4096] = "";
    int rc = check_connection(hConnect);
    if (rc != LS_OKAY) {
        return rc;
    }
    *SenseKey = 0;
    *SensorStatus = oldest_slip(path, sizeof path) ? 0x01 : 0x00;
    return LS_OKAY;
}

/* ---- document handling ---- */

int LSDocHandle(short hConnect, void *hWnd, short Stamp, short Validate, short CodeLine, char Side,
                short ScanMode, short Feeder, short Sorter, short WaitTimeout, short Beep, int *NrDoc,
                short Reserved1, int Reserved2)
{
    char path[4096] = "";
    FILE *f;
    size_t n;
    int rc = check_connection(hConnect);

    *NrDoc = 0;
    if (rc != LS_OKAY) {
        return rc;
    }
    if (!oldest_slip(path, sizeof path)) {
        return LS_FEEDER_EMPTY;
    }
    f = fopen(path, "rb");
    if (f == NULL) {
        return LS_SYSTEM_ERROR;
    }
    n = fread(documentCodeline, 1, CODELINE_MAX, f);
    fclose(f);
    documentCodeline[n] = '\0';
    while (n > 0 && (documentCodeline[n - 1] == '\n' || documentCodeline[n - 1] == '\r'
                     || documentCodeline[n - 1] == ' ' || documentCodeline[n - 1] == '\t')) {
        documentCodeline[--n] = '\0';
    }
    remove(path);
    hasDocument = 1;
    *NrDoc = 1;
    return LS_OKAY;
}

int LSReadImage(short hConnect, void *hWnd, short ClearBlack, char Side, short ReadMode,
                unsigned int NrDoc, void **FrontImage, void **BackImage, void **Reserved1,
                void **Reserved2)
{
    int rc = check_connection(hConnect);
    if (rc != LS_OKAY) {
        return rc;
    }
    if (!hasDocument) {
        return LS_NO_OTHER_DOCUMENT;
    }
    if (Side != 'B') {
        *FrontImage = create_image(documentCodeline);
    }
    if (Side != 'F') {
        *BackImage = create_image("");
    }
    hasDocument = 0;
    return LS_OKAY;
}

/* ---- code line ---- */

int LSCodelineReadFromBitmap(void *hWnd, void *hImage, const char *CodelineType, short UnitMeasure,
                             float x, float y, float sizeW, float sizeH, ReadOption *Option,
                             char *Codeline, int *Length)
{
    const LsImage *image = hImage;
    const char *c;
    int n = 0;

    if (image == NULL || Codeline == NULL) {
        return LS_INVALID_COMMAND;
    }
    if (image->codeline[0] != '\0') {
        Codeline[n++] = (CodelineType != NULL && CodelineType[0] != '\0') ? CodelineType[0] : ' ';
        for (c = image->codeline; *c != '\0' && n < CODELINE_MAX; c++) {
            if (*c != ' ' || (Option != NULL && Option->PutBlanks)) {
                Codeline[n++] = *c;
            }
        }
    }
    Codeline[n] = '\0';
    *Length = n;
    return LS_OKAY;
}

int LSFreeImage(void *hWnd, void **hImage)
{
    LsImage *image = *hImage;
    if (image != NULL) {
        free(image->pixels);
        free(image);
        *hImage = NULL;
    }
    return LS_OKAY;
}

/* ---- saving images ---- */

static void put16(FILE *f, unsigned v) { fputc(v & 0xFF, f); fputc((v >> 8) & 0xFF, f); }
static void put32(FILE *f, uint32_t v) { put16(f, v & 0xFFFF); put16(f, v >> 16); }
static void put16be(FILE *f, unsigned v) { fputc((v >> 8) & 0xFF, f); fputc(v & 0xFF, f); }

int LSSaveDIB(void *hWnd, void *hImage, const char *filename)
{
    const LsImage *image = hImage;
    uint32_t stride, dataOffset = 14 + 40 + 256 * 4;
    int x, y, i;
    FILE *f;

    if (image == NULL || filename == NULL || (f = fopen(filename, "wb")) == NULL) {
        return image == NULL ? LS_INVALID_COMMAND : LS_SYSTEM_ERROR;
    }
    stride = (uint32_t)(image->width + 3) & ~3u;
    fputs("BM", f);
    put32(f, dataOffset + stride * image->height);
    put32(f, 0);
    put32(f, dataOffset);
    put32(f, 40);
    put32(f, (uint32_t)image->width);
    put32(f, (uint32_t)image->height);
    put16(f, 1);
    put16(f, 8);
    put32(f, 0);
    put32(f, stride * image->height);
    put32(f, 7874);  /* 200 dpi */
    put32(f, 7874);
    put32(f, 256);
    put32(f, 0);
    for (i = 0; i < 256; i++) {
        fputc(i, f); fputc(i, f); fputc(i, f); fputc(0, f);
    }
    for (y = image->height - 1; y >= 0; y--) {
        for (x = 0; x < (int)stride; x++) {
            fputc(x < image->width ? image->pixels[y * image->width + x] : 0, f);
        }
    }
    fclose(f);
    return LS_OKAY;
}

int LSSaveTIFF(void *hWnd, void *hImage, const char *filename, int Type, int SaveMode, int PageNumber)
{
    static const uint16_t tags[] = { 256, 257, 258, 259, 262, 273, 277, 278, 279, 282, 283, 296 };
    const LsImage *image = hImage;
    const uint32_t entries = 12, rationalOffset = 8 + 2 + 12 * 12 + 4, dataOffset = rationalOffset + 16;
    uint32_t size, i, values[12];
    FILE *f;

    if (image == NULL || filename == NULL || (f = fopen(filename, "wb")) == NULL) {
        return image == NULL ? LS_INVALID_COMMAND : LS_SYSTEM_ERROR;
    }
    size = (uint32_t)image->width * image->height;
    values[0] = image->width; values[1] = image->height; values[2] = 8; values[3] = 1;
    values[4] = 1; values[5] = dataOffset; values[6] = 1; values[7] = image->height;
    values[8] = size; values[9] = rationalOffset; values[10] = rationalOffset + 8; values[11] = 2;

    fputs("II", f);
    put16(f, 42);
    put32(f, 8);
    put16(f, entries);
    for (i = 0; i < entries; i++) {
        put16(f, tags[i]);
        /* LONG for sizes and offsets, RATIONAL for the resolutions, SHORT otherwise */
        if (i == 9 || i == 10) {
            put16(f, 5); put32(f, 1); put32(f, values[i]);
        } else if (i <= 1 || i == 5 || i == 7 || i == 8) {
            put16(f, 4); put32(f, 1); put32(f, values[i]);
        } else {
            put16(f, 3); put32(f, 1); put16(f, values[i]); put16(f, 0);
        }
    }
    put32(f, 0);
    put32(f, 200); put32(f, 1);
    put32(f, 200); put32(f, 1);
    fwrite(image->pixels, 1, size, f);
    fclose(f);
    return LS_OKAY;
}

/* Baseline greyscale JPEG; every 8x8 block is coded by its DC coefficient only. */
typedef struct {
    FILE *f;
    uint32_t bits;
    int count;
} BitWriter;

static void put_bits(BitWriter *w, uint32_t code, int length)
{
    while (length-- > 0) {
        w->bits = (w->bits << 1) | ((code >> length) & 1);
        if (++w->count == 8) {
            fputc((int)w->bits, w->f);
            if (w->bits == 0xFF) {
                fputc(0, w->f);
            }
            w->bits = 0;
            w->count = 0;
        }
    }
}

int LSSaveJPEG(void *hWnd, void *hImage, int quality, const char *filename)
{
    static const unsigned char dcBits[16] = { 0, 1, 5, 1, 1, 1, 1, 1, 1, 0, 0, 0, 0, 0, 0, 0 };
    const LsImage *image = hImage;
    uint32_t dcCode[12];
    int dcLength[12];
    int i, k, code = 0, bx, by, x, y, previous = 0;
    BitWriter w = { 0 };
    FILE *f;

    if (image == NULL || filename == NULL || (f = fopen(filename, "wb")) == NULL) {
        return image == NULL ? LS_INVALID_COMMAND : LS_SYSTEM_ERROR;
    }
    /* canonical Huffman codes of the DC table */
    for (i = 0, k = 0; i < 16; i++, code <<= 1) {
        int j;
        for (j = 0; j < dcBits[i]; j++, k++, code++) {
            dcCode[k] = (uint32_t)code;
            dcLength[k] = i + 1;
        }
    }

    put16be(f, 0xFFD8);
    put16be(f, 0xFFE0); put16be(f, 16); fwrite("JFIF", 1, 5, f);
    put16be(f, 0x0101); fputc(1, f); put16be(f, 200); put16be(f, 200); put16be(f, 0);
    put16be(f, 0xFFDB); put16be(f, 67); fputc(0, f);
    for (i = 0; i < 64; i++) {
        fputc(1, f);
    }
    put16be(f, 0xFFC0); put16be(f, 11); fputc(8, f);
    put16be(f, (unsigned)image->height); put16be(f, (unsigned)image->width);
    fputc(1, f); fputc(1, f); fputc(0x11, f); fputc(0, f);
    put16be(f, 0xFFC4); put16be(f, 31); fputc(0x00, f);
    fwrite(dcBits, 1, 16, f);
    for (i = 0; i < 12; i++) {
        fputc(i, f);
    }
    /* AC table with the end-of-block symbol only, code "0" */
    put16be(f, 0xFFC4); put16be(f, 20); fputc(0x10, f);
    fputc(1, f);
    for (i = 1; i < 16; i++) {
        fputc(0, f);
    }
    fputc(0x00, f);
    put16be(f, 0xFFDA); put16be(f, 8); fputc(1, f); fputc(1, f); fputc(0x00, f);
    fputc(0, f); fputc(63, f); fputc(0, f);

    w.f = f;
    for (by = 0; by < (image->height + 7) / 8; by++) {
        for (bx = 0; bx < (image->width + 7) / 8; bx++) {
            int sum = 0, dc, diff, magnitude, category = 0;
            for (y = 0; y < 8; y++) {
                for (x = 0; x < 8; x++) {
                    int px = bx * 8 + x < image->width ? bx * 8 + x : image->width - 1;
                    int py = by * 8 + y < image->height ? by * 8 + y : image->height - 1;
                    sum += image->pixels[py * image->width + px];
                }
            }
            /* DC coefficient of a block of mean m: 8 * (m - 128), quantised by 1 */
            dc = (sum - 64 * 128) / 8;
            diff = dc - previous;
            previous = dc;
            magnitude = diff < 0 ? -diff : diff;
            while (magnitude >> category) {
                category++;
            }
            put_bits(&w, dcCode[category], dcLength[category]);
            put_bits(&w, (uint32_t)(diff < 0 ? diff + (1 << category) - 1 : diff), category);
            put_bits(&w, 0, 1);
        }
    }
    if (w.count > 0) {
        put_bits(&w, 0x7F, 8 - w.count);
    }
    put16be(f, 0xFFD9);
    fclose(f);
    return LS_OKAY;
}

/* ---- identification and signals ---- */

static void copy_text(char *target, const char *text)
{
    if (target != NULL) {
        strcpy(target, text);
    }
}

int LSUnitIdentify(short hConnect, void *hWnd, unsigned char *pLsCfg, char *LsModel,
                   char *Fw_Version, char *Fw_Date, char *PeripheralID, char *BoardVersion,
                   char *DecoderExpVersion, char *InkJetVersion, char *FeederVersion,
                   char *SorterVersion, char *MotorVersion, char *Reserved1, char *Reserved2)
{
    int rc = check_connection(hConnect);
    if (rc != LS_OKAY) {
        return rc;
    }
    if (pLsCfg != NULL) {
        memset(pLsCfg, 0, 5);
    }
    copy_text(LsModel, MODEL);
    copy_text(Fw_Version, "1.00");
    copy_text(Fw_Date, " 2026-01-01");
    copy_text(PeripheralID, SERIAL);
    copy_text(BoardVersion, "1.0");
    copy_text(DecoderExpVersion, "-");
    copy_text(InkJetVersion, "-");
    copy_text(FeederVersion, "1.0");
    copy_text(SorterVersion, "-");
    copy_text(MotorVersion, "1.0");
    return LS_OKAY;
}

int LSLED(short hConnect, void *Handle, short LEDColor, unsigned short TimeOn, unsigned short TimeOff)
{
    return check_connection(hConnect);
}

int LSSetLightIntensity(short hConnect, void *Handle, short Intensity)
{
    return check_connection(hConnect);
}

int LSBeep(short hConnect, void *Handle, short NrBeep, unsigned short TimeOn, unsigned short TimeOff)
{
    return check_connection(hConnect);
}
