// Stand-in for the Windows library flashplayer.dll, the engine's player of Flash files. It
// decodes, renders and encodes nothing: it only checks that the file it is given opens.
#include "utf16.h"

// FilePath is the caller's UTF-16 path. 0 when the file opens, else -1. No message is ever sent
// to hwndMessage.
int32_t flushplayer_init(const uint16_t *FilePath, int32_t with, int32_t heigh, intptr_t hwndMessage)
{
    char path[4096];
    utf8_from_utf16(FilePath, path, sizeof(path));
    return file_opens(path) ? 0 : -1;
}
