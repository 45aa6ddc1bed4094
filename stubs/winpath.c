/* Stand-in for the Windows path separator under Mono, which the MONO_IOMAP of older Mono gave:
   preloaded into the program (LD_PRELOAD=libwinpath.so), it turns each '\' of a path into '/'
   before the C library's file calls, and a folder made through such a path gets its missing
   parents, as the code's Directory.CreateDirectory calls expect. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <fcntl.h>
#include <stdarg.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <dirent.h>
#include <sys/stat.h>
#include <unistd.h>

#define REAL(name) static __typeof__(name) *real; if (!real) real = dlsym(RTLD_NEXT, #name)

/* The path with '/' for '\', in buf; the path itself when it has no '\'. */
static const char *map(const char *path, char *buf)
{
    if (path == NULL || strchr(path, '\\') == NULL || strlen(path) >= 4096)
        return path;
    char *p;
    strcpy(buf, path);
    for (p = buf; *p; p++)
        if (*p == '\\')
            *p = '/';
    return buf;
}

int open(const char *path, int flags, ...)
{
    char buf[4096];
    mode_t mode = 0;
    REAL(open);
    if (flags & (O_CREAT | O_TMPFILE))
    {
        va_list args;
        va_start(args, flags);
        mode = va_arg(args, mode_t);
        va_end(args);
    }
    return real(map(path, buf), flags, mode);
}

int mkdir(const char *path, mode_t mode)
{
    char buf[4096];
    const char *mapped = map(path, buf);
    REAL(mkdir);
    if (mapped == buf)
    {
        char *p;
        for (p = buf + 1; *p; p++)
            if (*p == '/')
            {
                *p = '\0';
                if (real(buf, mode) != 0 && errno != EEXIST)
                    return -1;
                *p = '/';
            }
    }
    return real(mapped, mode);
}

#define ONE_PATH(type, name, params, args) \
    type name params { char buf[4096]; REAL(name); path = map(path, buf); return real args; }

ONE_PATH(int, stat, (const char *path, struct stat *st), (path, st))
ONE_PATH(int, lstat, (const char *path, struct stat *st), (path, st))
ONE_PATH(int, access, (const char *path, int mode), (path, mode))
ONE_PATH(int, rmdir, (const char *path), (path))
ONE_PATH(int, unlink, (const char *path), (path))
ONE_PATH(int, chmod, (const char *path, mode_t mode), (path, mode))
ONE_PATH(DIR *, opendir, (const char *path), (path))
ONE_PATH(FILE *, fopen, (const char *path, const char *mode), (path, mode))
ONE_PATH(char *, realpath, (const char *path, char *resolved), (path, resolved))

#define TWO_PATHS(name) \
    int name(const char *from, const char *to) { char buf1[4096], buf2[4096]; REAL(name); return real(map(from, buf1), map(to, buf2)); }

TWO_PATHS(rename)
TWO_PATHS(link)
