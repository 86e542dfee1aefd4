// Shared by the stand-ins in this folder: the engine receives strings as UTF-16 (CharSet.Unicode
// on the imports, 2 bytes a character), while Linux opens paths and .NET reads ANSI strings in
// UTF-8.
#include <stdint.h>
#include <stddef.h>
#include <stdio.h>

// Writes src as UTF-8 into dst, cut at a whole character so that it ends with a 0 within cap
// bytes. A NULL src gives an empty string.
static void utf8_from_utf16(const uint16_t *src, char *dst, size_t cap)
{
    size_t n = 0;
    while (src != NULL && *src != 0)
    {
        uint32_t c = *src++;
        if (c >= 0xD800 && c < 0xDC00 && *src >= 0xDC00 && *src < 0xE000)
        {
            c = 0x10000 + ((c - 0xD800) << 10) + (*src++ - 0xDC00);
        }
        size_t len = c < 0x80 ? 1 : c < 0x800 ? 2 : c < 0x10000 ? 3 : 4;
        if (n + len >= cap)
        {
            break;
        }
        if (len == 1)
        {
            dst[n++] = (char)c;
            continue;
        }
        dst[n++] = (char)((len == 2 ? 0xC0 : len == 3 ? 0xE0 : 0xF0) | (c >> (6 * (len - 1))));
        for (size_t k = len - 1; k > 0; k--)
        {
            dst[n++] = (char)(0x80 | ((c >> (6 * (k - 1))) & 0x3F));
        }
    }
    dst[n] = 0;
}

// 1 when the file at the UTF-8 path opens for reading, else 0.
static int file_opens(const char *path)
{
    FILE *file = fopen(path, "rb");
    if (file == NULL)
    {
        return 0;
    }
    fclose(file);
    return 1;
}
