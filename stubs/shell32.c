/* Stand-in for Windows' shell32.dll, for Mono on Linux: the one call the project makes,
   SHFileOperation, as Welmeren.Tools.DeleteWithRecycleBin uses it. Built as libshell32.so
   beside Welmeren.dll. FO_DELETE with FOF_ALLOWUNDO moves each file into the folder .Trash
   beside it; without that flag the file is removed. Returns 0 when every name was handled. */
#include <errno.h>
#include <stdio.h>
#include <string.h>
#include <sys/stat.h>
#include <unistd.h>

#define FO_DELETE 0x0003
#define FOF_ALLOWUNDO 0x0040

typedef struct
{
    void *hwnd;
    unsigned int wFunc;
    const char *pFrom;
    const char *pTo;
    unsigned short fFlags;
    int fAnyOperationsAborted;
    void *hNameMappings;
    const char *lpszProgressTitle;
} SHFILEOPSTRUCT;

static int to_trash(const char *name)
{
    char trash[4096];
    const char *slash = strrchr(name, '/');
    int dir_len = slash ? (int)(slash - name + 1) : 0;

    snprintf(trash, sizeof trash, "%.*s.Trash", dir_len, name);
    if (mkdir(trash, 0700) != 0 && errno != EEXIST)
        return errno;
    snprintf(trash, sizeof trash, "%.*s.Trash/%s", dir_len, name, name + dir_len);
    return rename(name, trash) == 0 ? 0 : errno;
}

int SHFileOperation(SHFILEOPSTRUCT *op)
{
    const char *name;
    int result = 0;

    if (op->wFunc != FO_DELETE)
        return EINVAL;

    /* pFrom is a list of names ended by an empty one. */
    for (name = op->pFrom; *name; name += strlen(name) + 1)
    {
        int error = (op->fFlags & FOF_ALLOWUNDO) ? to_trash(name) : (unlink(name) == 0 ? 0 : errno);
        if (error)
            result = error;
    }
    return result;
}
