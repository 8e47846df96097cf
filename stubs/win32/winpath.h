/* Shared by the native stand-ins (stubs/win32, stubs/installer): the string and path conversions
 * between the Windows side (UTF-16, "C:\\..." paths) and Linux (UTF-8, drive C: is "/"). */
#ifndef HIP_WINPATH_H
#define HIP_WINPATH_H

#include <stdint.h>
#include <stdlib.h>
#include <string.h>

/* Convert a NUL-terminated UTF-16 string to a malloc'd UTF-8 string (NULL in, NULL out). */
static inline char *u16_to_utf8(const uint16_t *s)
{
    size_t n = 0, o = 0;
    if (!s) return NULL;
    while (s[n]) n++;
    char *r = malloc(n * 3 + 1);
    if (!r) return NULL;
    for (size_t i = 0; i < n; i++) {
        uint32_t c = s[i];
        if (c >= 0xD800 && c < 0xDC00 && s[i + 1] >= 0xDC00 && s[i + 1] < 0xE000)
            c = 0x10000 + ((c - 0xD800) << 10) + (s[++i] - 0xDC00);
        if (c < 0x80) r[o++] = (char)c;
        else if (c < 0x800) { r[o++] = (char)(0xC0 | c >> 6); r[o++] = (char)(0x80 | (c & 0x3F)); }
        else if (c < 0x10000) { r[o++] = (char)(0xE0 | c >> 12); r[o++] = (char)(0x80 | ((c >> 6) & 0x3F));
                                r[o++] = (char)(0x80 | (c & 0x3F)); }
        else { r[o++] = (char)(0xF0 | c >> 18); r[o++] = (char)(0x80 | ((c >> 12) & 0x3F));
               r[o++] = (char)(0x80 | ((c >> 6) & 0x3F)); r[o++] = (char)(0x80 | (c & 0x3F)); }
    }
    r[o] = 0;
    return r;
}

/* Windows path to Linux path: "C:" prefix dropped, backslashes become '/'. Malloc'd. */
static inline char *linux_path(const uint16_t *p)
{
    char *s = u16_to_utf8(p);
    if (!s) return NULL;
    if ((s[0] == 'C' || s[0] == 'c') && s[1] == ':') memmove(s, s + 2, strlen(s + 2) + 1);
    for (char *c = s; *c; c++) if (*c == '\\') *c = '/';
    return s;
}

#endif
