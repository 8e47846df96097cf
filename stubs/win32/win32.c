/*
 * Stand-in for the kernel32/advapi32/user32 functions the product calls, doing the real work on Linux.
 *
 * Built as libhipwin32.so (see win32.targets) and reached through Mono <dllmap> entries for
 * kernel32.dll, kernel32, advapi32.dll and user32.dll.  Marshalling conventions:
 *   - declarations with CharSet.Unicode pass UTF-16 strings (uint16_t *);
 *   - parameters marked [MarshalAs(UnmanagedType.LPTStr)] are UTF-8 (char *) even under
 *     CharSet.Unicode, because on Unix Mono's TCHAR is char; this is the case for the SID/account
 *     names in SecurityUtils.cs (plain StringBuilder parameters there stay UTF-16);
 *   - GetVolumeInformation has no CharSet, so Mono passes UTF-8 (char *);
 *   - Win32 BOOL is a 4-byte int.
 * Errors: every function records a Win32 error code in a thread-local "last error" and also puts
 * it in errno, because Mono takes errno as the last error for SetLastError=true imports.
 *
 * Build: gcc -shared -fPIC -O2 -o libhipwin32.so stubs/win32/win32.c -lpthread
 */
#define _GNU_SOURCE
#include <errno.h>
#include <fcntl.h>
#include <pthread.h>
#include <pwd.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/file.h>
#include <sys/stat.h>
#include <sys/statvfs.h>
#include <time.h>
#include <unistd.h>

#include "winpath.h"

#define EXPORT __attribute__((visibility("default")))
typedef int BOOL;

enum { ERROR_SUCCESS = 0, ERROR_FILE_NOT_FOUND = 2, ERROR_PATH_NOT_FOUND = 3, ERROR_ACCESS_DENIED = 5,
       ERROR_INVALID_HANDLE = 6, ERROR_NOT_ENOUGH_MEMORY = 8, ERROR_GEN_FAILURE = 31,
       ERROR_INVALID_PARAMETER = 87, ERROR_INSUFFICIENT_BUFFER = 122, ERROR_ALREADY_EXISTS = 183,
       ERROR_NONE_MAPPED = 1332, ERROR_INVALID_SID = 1337 };

/* ---------------------------------------------------------------- last error */

static __thread uint32_t last_error;

static void set_err(uint32_t e) { last_error = e; errno = (int)e; }

/* Map a POSIX errno from a failed call to the nearest Win32 error code. */
static uint32_t win_err(int e)
{
    switch (e) {
    case ENOENT: return ERROR_FILE_NOT_FOUND;
    case ENOTDIR: return ERROR_PATH_NOT_FOUND;
    case EACCES: case EPERM: case EROFS: return ERROR_ACCESS_DENIED;
    case EEXIST: return ERROR_ALREADY_EXISTS;
    case ENOMEM: return ERROR_NOT_ENOUGH_MEMORY;
    case EINVAL: return ERROR_INVALID_PARAMETER;
    default: return ERROR_GEN_FAILURE;
    }
}

EXPORT uint32_t GetLastError(void) { return last_error; }

/* ---------------------------------------------------------------- events */

#define EVENT_MAGIC 0x45564E54u
#define WAIT_TIMEOUT 0x102u
#define WAIT_FAILED 0xFFFFFFFFu
#define INFINITE 0xFFFFFFFFu

typedef struct {
    uint32_t magic;
    int manual;           /* manual-reset: stays signalled until reset */
    int fd;               /* named event: state file, one byte 0/1, guarded by flock; -1 if unnamed */
    int state;            /* unnamed event: state, guarded by mu */
    pthread_mutex_t mu;
} event_t;

static event_t *as_event(void *h)
{
    event_t *e = h;
    if (!e || e->magic != EVENT_MAGIC) { set_err(ERROR_INVALID_HANDLE); return NULL; }
    return e;
}

/* Read the state and, if `consume` and it is set on an auto-reset event, clear it - atomically,
 * across threads (mutex) and processes (flock on the shared state file). */
static int event_test(event_t *e, int consume)
{
    int s;
    if (e->fd < 0) {
        pthread_mutex_lock(&e->mu);
        s = e->state;
        if (s && consume && !e->manual) e->state = 0;
        pthread_mutex_unlock(&e->mu);
        return s;
    }
    unsigned char b = 0;
    flock(e->fd, LOCK_EX);
    s = pread(e->fd, &b, 1, 0) == 1 && b;
    if (s && consume && !e->manual) { b = 0; if (pwrite(e->fd, &b, 1, 0) != 1) s = 0; }
    flock(e->fd, LOCK_UN);
    return s;
}

static int event_set(event_t *e)
{
    if (e->fd < 0) {
        pthread_mutex_lock(&e->mu);
        e->state = 1;
        pthread_mutex_unlock(&e->mu);
        return 1;
    }
    unsigned char b = 1;
    flock(e->fd, LOCK_EX);
    int ok = pwrite(e->fd, &b, 1, 0) == 1;
    flock(e->fd, LOCK_UN);
    return ok;
}

/* Named events live in /dev/shm (or /tmp) as hipwin32-event-<name>, with every character
 * outside [A-Za-z0-9._-] replaced by '_'.  The security attributes are not mapped; the file is
 * made world read/write, matching the NULL DACL the product asks for. */
EXPORT void *CreateEvent(void *security, BOOL manualReset, BOOL initialState, const uint16_t *name)
{
    (void)security;
    event_t *e = calloc(1, sizeof *e);
    if (!e) { set_err(ERROR_NOT_ENOUGH_MEMORY); return NULL; }
    e->magic = EVENT_MAGIC;
    e->manual = manualReset != 0;
    e->fd = -1;
    pthread_mutex_init(&e->mu, NULL);
    uint32_t err = ERROR_SUCCESS;

    if (name && name[0]) {
        char path[320];
        int o = snprintf(path, 64, "%s/hipwin32-event-", access("/dev/shm", W_OK) == 0 ? "/dev/shm" : "/tmp");
        for (const uint16_t *c = name; *c && o < (int)sizeof path - 1; c++) {
            uint16_t ch = *c;
            int ok = (ch >= 'a' && ch <= 'z') || (ch >= 'A' && ch <= 'Z') || (ch >= '0' && ch <= '9') ||
                     ch == '.' || ch == '_' || ch == '-';
            path[o++] = ok ? (char)ch : '_';
        }
        path[o] = 0;

        int created = 1;
        int fd = open(path, O_RDWR | O_CREAT | O_EXCL | O_CLOEXEC, 0666);
        if (fd < 0 && errno == EEXIST) { created = 0; fd = open(path, O_RDWR | O_CLOEXEC); }
        if (fd < 0) {
            err = win_err(errno);
            pthread_mutex_destroy(&e->mu);
            free(e);
            set_err(err);
            return NULL;
        }
        if (created) fchmod(fd, 0666); /* not limited by umask: other users must open it too */
        e->fd = fd;
        /* Only the creator applies the initial state, and only if nobody set it meanwhile;
         * opening an existing event keeps its state, as on Windows. */
        flock(fd, LOCK_EX);
        struct stat st;
        if (created && fstat(fd, &st) == 0 && st.st_size == 0) {
            unsigned char b = initialState ? 1 : 0;
            if (pwrite(fd, &b, 1, 0) != 1) err = win_err(errno);
        }
        flock(fd, LOCK_UN);
        if (!created) err = ERROR_ALREADY_EXISTS; /* the handle is still valid, as on Windows */
    } else {
        e->state = initialState != 0;
    }
    set_err(err);
    return e;
}

EXPORT BOOL SetEvent(void *h)
{
    event_t *e = as_event(h);
    if (!e) return 0;
    if (!event_set(e)) { set_err(win_err(errno)); return 0; }
    set_err(ERROR_SUCCESS);
    return 1;
}

/* The state file of a named event is left in place when its last handle closes: there is no
 * cheap cross-process reference count, and a leftover file only holds one byte of state.
 * A closed handle is no longer accepted, but the event itself stays allocated: a thread may
 * still be waiting on it (the product closes its events while its listener finishes). */
EXPORT BOOL CloseHandle(void *h)
{
    event_t *e = as_event(h);
    if (!e) return 0;
    e->magic = 0;
    set_err(ERROR_SUCCESS);
    return 1;
}

static uint64_t now_ms(void)
{
    struct timespec ts;
    clock_gettime(CLOCK_MONOTONIC, &ts);
    return (uint64_t)ts.tv_sec * 1000u + (uint64_t)ts.tv_nsec / 1000000u;
}

/* Polls the handles in order every 10 ms.  waitAll succeeds when all are signalled at the same
 * check; the auto-reset ones are then consumed (not atomically across processes). */
EXPORT uint32_t WaitForMultipleObjects(uint32_t n, void **handles, BOOL waitAll, uint32_t ms)
{
    if (n == 0 || n > 64 || !handles) { set_err(ERROR_INVALID_PARAMETER); return WAIT_FAILED; }
    for (uint32_t i = 0; i < n; i++)
        if (!as_event(handles[i])) return WAIT_FAILED;
    uint64_t deadline = now_ms() + ms;
    for (;;) {
        if (waitAll) {
            uint32_t i = 0;
            while (i < n && event_test(handles[i], 0)) i++;
            if (i == n) {
                for (i = 0; i < n; i++) event_test(handles[i], 1);
                set_err(ERROR_SUCCESS);
                return 0;
            }
        } else {
            for (uint32_t i = 0; i < n; i++)
                if (event_test(handles[i], 1)) { set_err(ERROR_SUCCESS); return i; }
        }
        if (ms != INFINITE && now_ms() >= deadline) { set_err(ERROR_SUCCESS); return WAIT_TIMEOUT; }
        struct timespec ts = { 0, 10 * 1000000L };
        nanosleep(&ts, NULL);
    }
}

/* ---------------------------------------------------------------- processes */

EXPORT uint32_t GetCurrentProcessId(void) { return (uint32_t)getpid(); }

/* The session is the kernel audit login session (/proc/<pid>/sessionid); processes outside
 * any login session (file missing or "unset" 4294967295) are in session 0. */
EXPORT BOOL ProcessIdToSessionId(uint32_t pid, uint32_t *session)
{
    char path[64];
    struct stat st;
    snprintf(path, sizeof path, "/proc/%u", pid);
    if (!session || stat(path, &st) != 0) { set_err(ERROR_INVALID_PARAMETER); return 0; }
    unsigned long long id = 4294967295ULL;
    snprintf(path, sizeof path, "/proc/%u/sessionid", pid);
    FILE *f = fopen(path, "r");
    if (f) { if (fscanf(f, "%llu", &id) != 1) id = 4294967295ULL; fclose(f); }
    *session = id >= 4294967295ULL ? 0 : (uint32_t)id;
    set_err(ERROR_SUCCESS);
    return 1;
}

/* ---------------------------------------------------------------- SIDs and accounts */

/* Binary SID: revision 1, sub-authority count, 6-byte big-endian identifier authority,
 * then the sub-authorities as native 32-bit values.  Size 8 + 4 * count. */
typedef struct { uint8_t rev, count, auth[6]; uint32_t sub[15]; } sid_t;

#define SID_SIZE(s) (8u + 4u * (s)->count)

static int sid_parse(const char *s, sid_t *sid)
{
    char *end;
    memset(sid, 0, sizeof *sid);
    if (strncasecmp(s, "S-1-", 4) != 0) return 0;
    s += 4;
    unsigned long long auth = strtoull(s, &end, 0); /* decimal, or 0x... for large authorities */
    if (end == s || auth >> 48) return 0;
    sid->rev = 1;
    for (int i = 0; i < 6; i++) sid->auth[i] = (uint8_t)(auth >> (8 * (5 - i)));
    for (s = end; *s; s = end) {
        if (*s != '-' || sid->count == 15) return 0;
        unsigned long long v = strtoull(++s, &end, 10);
        if (end == s || v > 0xFFFFFFFFULL) return 0;
        sid->sub[sid->count++] = (uint32_t)v;
    }
    return 1;
}

static void sid_format(const sid_t *sid, char *out, size_t cap)
{
    unsigned long long auth = 0;
    for (int i = 0; i < 6; i++) auth = (auth << 8) | sid->auth[i];
    int o = snprintf(out, cap, auth >> 32 ? "S-%u-0x%llX" : "S-%u-%llu", sid->rev, auth);
    for (int i = 0; i < sid->count && o < (int)cap; i++)
        o += snprintf(out + o, cap - o, "-%u", sid->sub[i]);
}

static int sid_from_ptr(const void *p, sid_t *sid)
{
    const uint8_t *b = p;
    if (!b || b[0] != 1 || b[1] > 15) return 0;
    memcpy(sid, b, 8u + 4u * b[1]);
    return 1;
}

/* Well-known accounts; `use` is SID_NAME_USE (4 alias, 5 well-known group). */
static const struct { const char *sid, *name, *domain; int use; } wellknown[] = {
    { "S-1-1-0", "Everyone", "", 5 },
    { "S-1-5-18", "SYSTEM", "NT AUTHORITY", 5 },
    { "S-1-5-19", "LOCAL SERVICE", "NT AUTHORITY", 5 },
    { "S-1-5-20", "NETWORK SERVICE", "NT AUTHORITY", 5 },
    { "S-1-5-32-544", "Administrators", "BUILTIN", 4 },
    { "S-1-5-32-545", "Users", "BUILTIN", 4 },
};
#define NWELLKNOWN (sizeof wellknown / sizeof wellknown[0])

static void host_name(char *buf, size_t cap)
{
    if (gethostname(buf, cap) != 0) snprintf(buf, cap, "localhost");
    buf[cap - 1] = 0;
    char *dot = strchr(buf, '.');
    if (dot) *dot = 0;
}

/* SecurityUtils.cs marshals the string as LPTStr: UTF-8 under Mono. */
EXPORT BOOL ConvertStringSidToSid(const char *str, void **out)
{
    sid_t sid;
    if (!str || !out || !sid_parse(str, &sid)) { set_err(ERROR_INVALID_SID); return 0; }
    if (!(*out = malloc(SID_SIZE(&sid)))) { set_err(ERROR_NOT_ENOUGH_MEMORY); return 0; }
    memcpy(*out, &sid, SID_SIZE(&sid));
    set_err(ERROR_SUCCESS);
    return 1;
}

/* Windows two-call protocol: if either buffer is too small, report the sizes needed (incl. the
 * terminator) and fail with ERROR_INSUFFICIENT_BUFFER; on success report the lengths copied.
 * `a` goes to a UTF-8 buffer (sized in bytes), `b` to a UTF-16 one. */
static BOOL give_two(const char *a, char *abuf, int *acch, const char *b, uint16_t *bbuf, int *bcch)
{
    int na = (int)strlen(a), nb = (int)utf8_to_u16(b, NULL, 0);
    if (!acch || !bcch) { set_err(ERROR_INVALID_PARAMETER); return 0; }
    if (*acch <= na || *bcch <= nb || !abuf || !bbuf) {
        *acch = na + 1;
        *bcch = nb + 1;
        set_err(ERROR_INSUFFICIENT_BUFFER);
        return 0;
    }
    memcpy(abuf, a, (size_t)na + 1);
    utf8_to_u16(b, bbuf, (uint32_t)*bcch);
    *acch = na;
    *bcch = nb;
    set_err(ERROR_SUCCESS);
    return 1;
}

/* Local users are S-1-5-21-0-0-0-<uid>: any S-1-5-21-x-y-z-<rid> SID maps rid to a uid.
 * systemName and name are LPTStr (UTF-8 under Mono); the domain StringBuilder is UTF-16. */
EXPORT BOOL LookupAccountSid(const char *system, const void *p, char *name, int *cchName,
                             uint16_t *domain, int *cchDomain, int *use)
{
    (void)system;
    sid_t sid;
    char str[256], host[256];
    if (!sid_from_ptr(p, &sid)) { set_err(ERROR_INVALID_SID); return 0; }
    sid_format(&sid, str, sizeof str);
    for (size_t i = 0; i < NWELLKNOWN; i++)
        if (strcmp(str, wellknown[i].sid) == 0) {
            if (use) *use = wellknown[i].use;
            return give_two(wellknown[i].name, name, cchName, wellknown[i].domain, domain, cchDomain);
        }
    if (sid.count == 5 && sid.auth[5] == 5 && sid.sub[0] == 21) {
        struct passwd *pw = getpwuid((uid_t)sid.sub[4]);
        if (pw) {
            host_name(host, sizeof host);
            if (use) *use = 1; /* SidTypeUser */
            return give_two(pw->pw_name, name, cchName, host, domain, cchDomain);
        }
    }
    set_err(ERROR_NONE_MAPPED);
    return 0;
}

/* ---------------------------------------------------------------- volumes and drives */

/* Drive C: is the root file system; there are no other drives. */
static int is_drive_c(const char *p, int allow_root_sep)
{
    if (!p || (p[0] != 'C' && p[0] != 'c') || p[1] != ':') return 0;
    if (!p[2]) return 1;
    return allow_root_sep && (p[2] == '\\' || p[2] == '/') && !p[3];
}

/* The file system type of the mount that is visible at "/" (the last one listed). */
static void root_fs_type(char *out, size_t cap)
{
    char line[1024], dev[256], mnt[256], type[64];
    snprintf(out, cap, "unknown");
    FILE *f = fopen("/proc/mounts", "r");
    if (!f) return;
    while (fgets(line, sizeof line, f))
        if (sscanf(line, "%255s %255s %63s", dev, mnt, type) == 3 && strcmp(mnt, "/") == 0)
            snprintf(out, cap, "%s", type);
    fclose(f);
}

/* C# declares the result as `long`, so it is returned as a 64-bit value. */
EXPORT int64_t GetVolumeInformation(const char *root, char *volName, uint32_t volSize, uint32_t *serial,
                                    uint32_t *maxComponent, uint32_t *fsFlags, char *fsName, uint32_t fsSize)
{
    struct statvfs sv;
    char type[64];
    if (root && !is_drive_c(root, 1)) { set_err(ERROR_PATH_NOT_FOUND); return 0; }
    if (statvfs("/", &sv) != 0) { set_err(win_err(errno)); return 0; }
    root_fs_type(type, sizeof type);
    if ((volName && volSize < 1) || (fsName && fsSize <= strlen(type))) { set_err(ERROR_INSUFFICIENT_BUFFER); return 0; }
    if (volName) volName[0] = 0; /* Linux root file systems carry no volume label here */
    if (fsName) strcpy(fsName, type);
    if (serial) {
        uint32_t s = (uint32_t)sv.f_fsid;
        struct stat st;
        if (s == 0 && stat("/", &st) == 0) s = (uint32_t)st.st_dev; /* some file systems report no fsid */
        *serial = s;
    }
    if (maxComponent) *maxComponent = (uint32_t)sv.f_namemax;
    /* FILE_CASE_SENSITIVE_SEARCH | FILE_CASE_PRESERVED_NAMES | FILE_UNICODE_ON_DISK, plus
     * FILE_READ_ONLY_VOLUME for a read-only mount. */
    if (fsFlags) *fsFlags = 0x7u | ((sv.f_flag & ST_RDONLY) ? 0x80000u : 0u);
    set_err(ERROR_SUCCESS);
    return 1;
}

/* Returns the length of "C:\<NUL>" (4), i.e. the characters written without the final NUL,
 * which is what Windows returns and what the caller's parsing loop relies on. When the buffer
 * is too small it returns the size needed including the final NUL. */
EXPORT uint32_t GetLogicalDriveStrings(uint32_t len, uint16_t *buf)
{
    static const uint16_t drives[] = { 'C', ':', '\\', 0, 0 };
    uint32_t need = sizeof drives / sizeof drives[0];
    if (!buf || len < need) { set_err(ERROR_SUCCESS); return need; }
    memcpy(buf, drives, sizeof drives);
    set_err(ERROR_SUCCESS);
    return need - 1;
}

/* The root file system is presented as the one volume device.  A NULL name lists the DOS
 * device names (just "C:").  Returns the characters written including both terminating NULs. */
EXPORT uint32_t QueryDosDevice(const uint16_t *device, uint16_t *target, uint32_t max)
{
    char *d = u16_to_utf8(device);
    const char *result;
    if (!device) result = "C:";
    else if (is_drive_c(d, 0)) result = "\\Device\\HarddiskVolume1";
    else { free(d); set_err(ERROR_FILE_NOT_FOUND); return 0; }
    free(d);
    uint32_t n = utf8_to_u16(result, NULL, 0);
    if (!target || max < n + 2) { set_err(ERROR_INSUFFICIENT_BUFFER); return 0; }
    utf8_to_u16(result, target, n + 1);
    target[n + 1] = 0;
    set_err(ERROR_SUCCESS);
    return n + 2;
}

/* ---------------------------------------------------------------- user32 */

/* There is no window system object behind this: the value is only a fixed, non-zero pseudo
 * handle (the usual desktop HWND on Windows) for code that needs an owner window handle. */
EXPORT void *GetDesktopWindow(void) { return (void *)(uintptr_t)0x10010; }

/* ---------------------------------------------------------------- files */

#define MOVEFILE_DELAY_UNTIL_REBOOT 0x4u

/* With MOVEFILE_DELAY_UNTIL_REBOOT, the one way the product moves files (other calls are refused),
 * the operation is appended as "<existing>\t<new or empty>\n" (Linux paths, UTF-8) to
 * $HIP_PENDING_FILE_RENAMES, default /var/tmp/hipwin32-pending-file-renames, for whatever runs at
 * the next boot to carry out. */
EXPORT BOOL MoveFileEx(const uint16_t *existing, const uint16_t *newName, uint32_t flags)
{
    char *from = linux_path(existing), *to = linux_path(newName);
    int ok = 0;
    uint32_t err = ERROR_SUCCESS;
    if (!from || !*from) { err = ERROR_INVALID_PARAMETER; goto done; }
    if (flags & MOVEFILE_DELAY_UNTIL_REBOOT) {
        const char *list = getenv("HIP_PENDING_FILE_RENAMES");
        if (!list || !*list) list = "/var/tmp/hipwin32-pending-file-renames";
        size_t n = strlen(from) + (to ? strlen(to) : 0) + 3;
        char *line = malloc(n);
        int fd = open(list, O_WRONLY | O_APPEND | O_CREAT | O_CLOEXEC, 0644);
        if (line && fd >= 0) {
            snprintf(line, n, "%s\t%s\n", from, to ? to : "");
            ok = write(fd, line, n - 1) == (ssize_t)(n - 1); /* one write: lines never interleave */
        }
        if (!ok) err = line ? win_err(errno) : ERROR_NOT_ENOUGH_MEMORY;
        if (fd >= 0) close(fd);
        free(line);
        goto done;
    }
    err = ERROR_INVALID_PARAMETER;
done:
    free(from);
    free(to);
    set_err(err);
    return ok;
}
