/* Stand-in for the Windows kernel (kernel32.dll) on Linux: GetCompressedFileSizeW gives the
   bytes a file takes on disk, its allocated blocks, so a sparse file counts only what is written. */
#include <stdint.h>
#include <sys/stat.h>

#define INVALID_FILE_SIZE 0xFFFFFFFFu

uint32_t GetCompressedFileSizeW(const uint16_t *name, uint32_t *high)
{
    char path[4096];
    struct stat info;
    int n = 0;

    /* UTF-16 to UTF-8, for the characters of the Basic Multilingual Plane. */
    for (; *name && n < (int)sizeof path - 4; name++)
    {
        uint16_t c = *name;
        if (c < 0x80)
            path[n++] = (char)c;
        else if (c < 0x800)
        {
            path[n++] = (char)(0xC0 | (c >> 6));
            path[n++] = (char)(0x80 | (c & 0x3F));
        }
        else
        {
            path[n++] = (char)(0xE0 | (c >> 12));
            path[n++] = (char)(0x80 | ((c >> 6) & 0x3F));
            path[n++] = (char)(0x80 | (c & 0x3F));
        }
    }
    path[n] = 0;

    if (stat(path, &info) != 0)
    {
        *high = 0;
        return INVALID_FILE_SIZE;
    }
    uint64_t size = (uint64_t)info.st_blocks * 512u;
    *high = (uint32_t)(size >> 32);
    return (uint32_t)size;
}
