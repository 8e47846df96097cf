/*
 * Stand-in for HipDesktopInstallerHelper.dll, the native helper that the installer custom action
 * (023, HipDesktopInstallerWrapper) calls to register and remove the logon monitor, the NT service,
 * the driver and the session analyser.
 *
 * On Linux there is nothing to register, so each component installed is recorded as one line
 * "<component>\t<install folder>" in a state file ($HIP_INSTALLER_STATE, default
 * /var/tmp/hipdesktopinstaller.state; read, changed and rewritten under flock).  A component
 * already recorded is refused a second install, one not recorded is refused removal; the refusal
 * text goes into pszError, as the real helper's did, for the wrapper to report.  Each action is
 * listed on stdout and, with bLogEnabled, appended to pszLogFileName.
 *
 * Built as libhipinstallerhelper.so (see installerhelper.targets) and reached through the
 * <dllmap dll="HipDesktopInstallerHelper.dll"> of InstallerHelper.dll.config.  Marshalling: the
 * imports use CharSet.Unicode, so strings and the StringBuilder are UTF-16 (uint16_t *), Windows
 * paths ("C:\...\") are read as Linux paths (drive dropped, '\' -> '/'); bool is a 4-byte int.
 *
 * Build: gcc -shared -fPIC -O2 -o libhipinstallerhelper.so stubs/installer/installerhelper.c
 */
#define _GNU_SOURCE
#include <errno.h>
#include <fcntl.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/file.h>
#include <time.h>
#include <unistd.h>

#include "../win32/winpath.h"

#define EXPORT __attribute__((visibility("default")))
typedef int BOOL;

/* ---------------------------------------------------------------- log */

static void log_line(BOOL enabled, const uint16_t *logFile, const char *text)
{
    printf("HipDesktopInstallerHelper (stand-in): %s\n", text);
    fflush(stdout);
    if (!enabled || !logFile) return;
    char *path = linux_path(logFile);
    FILE *f = path && *path ? fopen(path, "a") : NULL;
    if (f) {
        char stamp[32];
        time_t now = time(NULL);
        strftime(stamp, sizeof stamp, "%Y-%m-%d %H:%M:%S", localtime(&now));
        fprintf(f, "%s %s\n", stamp, text);
        fclose(f);
    }
    free(path);
}

/* ---------------------------------------------------------------- state file */

static const char *state_path(void)
{
    const char *p = getenv("HIP_INSTALLER_STATE");
    return p && *p ? p : "/var/tmp/hipdesktopinstaller.state";
}

/* Read the whole (locked) file into a malloc'd NUL-terminated buffer. */
static char *read_all(int fd)
{
    size_t cap = 4096, len = 0;
    char *buf = malloc(cap);
    ssize_t r;
    if (!buf) return NULL;
    lseek(fd, 0, SEEK_SET);
    while ((r = read(fd, buf + len, cap - len - 1)) > 0) {
        len += (size_t)r;
        if (cap - len < 2) {
            char *b = realloc(buf, cap *= 2);
            if (!b) { free(buf); return NULL; }
            buf = b;
        }
    }
    if (r < 0) { free(buf); return NULL; }
    buf[len] = 0;
    return buf;
}

/* The line recording `key` ("<key>\t..."), or NULL. */
static char *find_line(char *all, const char *key)
{
    size_t k = strlen(key);
    for (char *l = all; *l; ) {
        if (strncmp(l, key, k) == 0 && l[k] == '\t') return l;
        char *nl = strchr(l, '\n');
        if (!nl) break;
        l = nl + 1;
    }
    return NULL;
}

static int rewrite(int fd, const char *text)
{
    size_t n = strlen(text);
    if (ftruncate(fd, 0) != 0 || lseek(fd, 0, SEEK_SET) < 0) return -1;
    return write(fd, text, n) == (ssize_t)n ? 0 : -1;
}

/* Record (install) or drop (uninstall) one component.  Returns TRUE on success; on failure the
 * text in pszError says why. */
static BOOL change(int install, const char *key, const char *what, BOOL bLog, const uint16_t *logFile,
                   const uint16_t *folder, uint16_t *pszError, int size)
{
    char msg[4096];
    BOOL ok = 0;
    const char *state = state_path();
    char *dir = install ? linux_path(folder) : NULL, *all = NULL;
    int fd = open(state, O_RDWR | O_CREAT | O_CLOEXEC, 0644);

    if (fd < 0 || flock(fd, LOCK_EX) != 0 || !(all = read_all(fd))) {
        snprintf(msg, sizeof msg, "Cannot %s the %s: the installer state file %s cannot be used (%s).",
                 install ? "install" : "uninstall", what, state, strerror(errno));
        goto done;
    }
    char *line = find_line(all, key);
    if (install) {
        if (line) {
            char *tab = strchr(line, '\t'), *end = strchr(line, '\n');
            int n = end ? (int)(end - tab - 1) : (int)strlen(tab + 1);
            snprintf(msg, sizeof msg, "Cannot install the %s: it is already installed (in %.*s). Uninstall it first.",
                     what, n, tab + 1);
            goto done;
        }
        size_t len = strlen(all);
        int bad = len && all[len - 1] != '\n';
        if (lseek(fd, 0, SEEK_END) < 0 || (bad && write(fd, "\n", 1) != 1) ||
            dprintf(fd, "%s\t%s\n", key, dir ? dir : "") < 0) {
            snprintf(msg, sizeof msg, "Cannot install the %s: writing %s failed (%s).", what, state, strerror(errno));
            goto done;
        }
        snprintf(msg, sizeof msg, "installed the %s (%s) in %s", what, key, dir ? dir : "");
    } else {
        if (!line) {
            snprintf(msg, sizeof msg, "Cannot uninstall the %s: it is not installed.", what);
            goto done;
        }
        char *end = strchr(line, '\n');
        memmove(line, end ? end + 1 : line + strlen(line), strlen(end ? end + 1 : line + strlen(line)) + 1);
        if (rewrite(fd, all) != 0) {
            snprintf(msg, sizeof msg, "Cannot uninstall the %s: writing %s failed (%s).", what, state, strerror(errno));
            goto done;
        }
        snprintf(msg, sizeof msg, "uninstalled the %s (%s)", what, key);
    }
    ok = 1;
done:
    if (fd >= 0) close(fd); /* also releases the lock */
    free(all);
    free(dir);
    log_line(bLog, logFile, msg);
    if (pszError && size > 0) utf8_to_u16(ok ? "" : msg, pszError, (uint32_t)size);
    return ok;
}

/* ---------------------------------------------------------------- exports */

#define COMPONENT(Name, key, what)                                                                   \
    EXPORT BOOL Install##Name(BOOL bLogEnabled, const uint16_t *pszLogFileName,                      \
                              const uint16_t *pszInstallFolder, uint16_t *pszError, int dwSizeInWords) \
    { return change(1, key, what, bLogEnabled, pszLogFileName, pszInstallFolder, pszError, dwSizeInWords); } \
    EXPORT BOOL Uninstall##Name(BOOL bLogEnabled, const uint16_t *pszLogFileName,                    \
                                uint16_t *pszError, int dwSizeInWords)                               \
    { return change(0, key, what, bLogEnabled, pszLogFileName, NULL, pszError, dwSizeInWords); }

COMPONENT(LogonMonitor, "LogonMonitor", "logon monitor")
COMPONENT(NTService, "NTService", "NT service")
COMPONENT(Driver, "Driver", "driver")
COMPONENT(SessionAnalyser, "SessionAnalyser", "session analyser")

/* The real helper checked for membership of the local Administrators group: here, root. */
EXPORT BOOL IsRunningAsAdministrator(void) { return geteuid() == 0; }

/* Linux is the platform this port supports. */
EXPORT BOOL IsRunningOsSupported(void) { return 1; }
