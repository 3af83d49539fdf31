/*
 * Stand-in for the keyboard input of user32.dll (SendInput), as 006 OutputToCursor calls it on
 * Windows. Not the Windows library: on Linux it is built as libuser32.dll.so, the name the .NET
 * runtime probes for DllImport("user32.dll"). Each key pressed is appended to the file named by
 * the environment variable USER32_KEYLOG: a typed character as its UTF-8 text, VK_RETURN as a line
 * break, VK_TAB as a tab, VK_SPACE as a space, any other virtual key as {VK:0xNN}.
 * Without USER32_KEYLOG no desktop takes the input and SendInput returns 0.
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>

#define INPUT_KEYBOARD 1
#define KEYEVENTF_KEYUP 0x0002
#define KEYEVENTF_UNICODE 0x0004

typedef struct {
    uint16_t wVk;
    uint16_t wScan;
    uint32_t dwFlags;
    uint32_t time;
    uintptr_t dwExtraInfo;
} KEYBDINPUT;

typedef struct {
    int32_t dx;
    int32_t dy;
    uint32_t mouseData;
    uint32_t dwFlags;
    uint32_t time;
    uintptr_t dwExtraInfo;
} MOUSEINPUT;

typedef struct {
    uint32_t type;
    union {
        MOUSEINPUT mi;
        KEYBDINPUT ki;
    } u;
} INPUT;

static uint16_t pendingHighSurrogate;

static void put_utf8(FILE *f, uint32_t c)
{
    if (c < 0x80) {
        fputc((int)c, f);
    } else if (c < 0x800) {
        fputc(0xC0 | (c >> 6), f);
        fputc(0x80 | (c & 0x3F), f);
    } else if (c < 0x10000) {
        fputc(0xE0 | (c >> 12), f);
        fputc(0x80 | ((c >> 6) & 0x3F), f);
        fputc(0x80 | (c & 0x3F), f);
    } else {
        fputc(0xF0 | (c >> 18), f);
        fputc(0x80 | ((c >> 12) & 0x3F), f);
        fputc(0x80 | ((c >> 6) & 0x3F), f);
        fputc(0x80 | (c & 0x3F), f);
    }
}

static void put_key(FILE *f, const KEYBDINPUT *ki)
{
    if (ki->dwFlags & KEYEVENTF_UNICODE) {
        uint32_t c = ki->wScan;
        if (c >= 0xD800 && c < 0xDC00) {
            pendingHighSurrogate = (uint16_t)c;
            return;
        }
        if (c >= 0xDC00 && c < 0xE000 && pendingHighSurrogate) {
            c = 0x10000 + ((uint32_t)(pendingHighSurrogate - 0xD800) << 10) + (c - 0xDC00);
        }
        pendingHighSurrogate = 0;
        put_utf8(f, c);
        return;
    }

    switch (ki->wVk) {
    case 0x0D: fputc('\n', f); break;  /* VK_RETURN */
    case 0x09: fputc('\t', f); break;  /* VK_TAB */
    case 0x20: fputc(' ', f); break;   /* VK_SPACE */
    default: fprintf(f, "{VK:0x%02X}", ki->wVk); break;
    }
}

uint32_t SendInput(uint32_t nInputs, const INPUT *pInputs, int cbSize)
{
    const char *path = getenv("USER32_KEYLOG");
    uint32_t sent = 0;
    FILE *f;

    if (path == NULL || *path == '\0' || pInputs == NULL || cbSize != (int)sizeof(INPUT)) {
        return 0;
    }

    f = fopen(path, "ab");
    if (f == NULL) {
        return 0;
    }

    for (; sent < nInputs; sent++) {
        const INPUT *input = &pInputs[sent];
        if (input->type == INPUT_KEYBOARD && !(input->u.ki.dwFlags & KEYEVENTF_KEYUP)) {
            put_key(f, &input->u.ki);
        }
    }

    fclose(f);
    return sent;
}
