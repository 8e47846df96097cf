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

/* Encode UTF-8 `s` as UTF-16 into dst (if not NULL and cap > 0), at most cap units including the
 * NUL that always ends it; a longer string is cut, never inside a surrogate pair.
 * Returns the whole length in UTF-16 units, without the terminator. */
static inline uint32_t utf8_to_u16(const char *s, uint16_t *dst, uint32_t cap)
{
    const unsigned char *p = (const unsigned char *)s;
    uint32_t n = 0, w = 0;
    while (*p) {
        uint32_t c = *p++;
        int extra = c >= 0xF0 ? 3 : c >= 0xE0 ? 2 : c >= 0xC0 ? 1 : 0;
        if (extra) c &= 0x3F >> extra;
        while (extra-- > 0 && (*p & 0xC0) == 0x80) c = (c << 6) | (*p++ & 0x3F);
        uint32_t k = c >= 0x10000 ? 2 : 1;
        if (dst && w == n && n + k < cap) {
            if (k == 2) { c -= 0x10000; dst[w++] = (uint16_t)(0xD800 + (c >> 10)); c = 0xDC00 + (c & 0x3FF); }
            dst[w++] = (uint16_t)c;
        }
        n += k;
    }
    if (dst && cap > 0) dst[w] = 0;
    return n;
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
