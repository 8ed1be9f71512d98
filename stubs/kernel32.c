/* Stand-in for the two Kernel32.dll calls of MainForm (OpenMutex, CreateMutex) under Mono on Linux.
   A named mutex is a lock file in $TMPDIR (or /tmp) held with flock while the creating process lives.
   Built next to HBClient.exe by src/HBClient.csproj; src/App.config maps Kernel32.dll to it. */
#include <fcntl.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <sys/file.h>
#include <unistd.h>

static int open_lock(const uint16_t *name)
{
    char path[512];
    const char *dir = getenv("TMPDIR");
    int n = snprintf(path, sizeof path, "%s/", dir && *dir ? dir : "/tmp");
    for (; *name && n < (int)sizeof path - 6; name++)
        path[n++] = (*name < 128 && *name != '/') ? (char)*name : '_';
    snprintf(path + n, sizeof path - n, ".lock");
    return open(path, O_RDWR | O_CREAT | O_CLOEXEC, 0666);
}

/* Non-zero only while another holder has the lock. */
void *OpenMutex(uint32_t access, int inherit, const uint16_t *name)
{
    int fd = open_lock(name);
    if (fd < 0)
        return NULL;
    int held = flock(fd, LOCK_EX | LOCK_NB) != 0;
    close(fd);
    return held ? (void *)(intptr_t)1 : NULL;
}

/* Takes the lock and keeps it until the process ends. */
void *CreateMutex(void *attributes, int initial_owner, const uint16_t *name)
{
    int fd = open_lock(name);
    if (fd < 0)
        return NULL;
    flock(fd, LOCK_EX | LOCK_NB);
    return (void *)(intptr_t)(fd + 1);
}
