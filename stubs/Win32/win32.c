/*
 * Stand-in for the Windows API entries the code imports from ole32 (Ole32.dll) and user32 (user32.dll),
 * which Mono on Linux does not have. The build compiles this file with gcc as libOle32.so and libuser32.so
 * (the file names Mono looks for) beside OfficeHost, the programs and the tests; see README, "Stand-ins".
 * Office is an in-process stand-in here, so no call crosses apartments: a message filter registers and
 * is never called. There are no other windows to find: enumerations find none, hooks are kept and never
 * fire, and reparenting and focus calls succeed and do nothing.
 */
#include <stddef.h>
#include <stdint.h>

typedef int BOOL;
typedef void *HWND;

/* ole32: the new filter is registered (S_OK); no earlier filter is handed back. */
int CoRegisterMessageFilter(void *newFilter, void **oldFilter)
{
    if (oldFilter) *oldFilter = NULL;
    return 0;
}

/* user32: enumerations find no windows and end at once. */
BOOL EnumWindows(void *proc, intptr_t lParam) { return 1; }
BOOL EnumChildWindows(HWND parent, void *proc, intptr_t lParam) { return 1; }

HWND GetActiveWindow(void) { return NULL; }
HWND GetForegroundWindow(void) { return NULL; }
HWND FindWindow(const char *className, const char *windowName) { return NULL; }

/* No such window: an empty class name and an empty client area. */
int GetClassName(HWND hWnd, char *className, int maxCount)
{
    if (className && maxCount > 0) className[0] = 0;
    return 0;
}

BOOL GetClientRect(HWND hWnd, int32_t *rect)
{
    rect[0] = rect[1] = rect[2] = rect[3] = 0;
    return 0;
}

/* No window handles a message. */
intptr_t SendMessage(HWND hWnd, int msg, intptr_t wParam, intptr_t lParam) { return 0; }

BOOL SetForegroundWindow(HWND hWnd) { return 1; }
BOOL BringWindowToTop(HWND hWnd) { return 1; }
HWND SetParent(HWND child, HWND newParent) { return NULL; }

/* Hooks are kept until unhooked; no event reaches them. A hook's handle is its slot number plus one. */
#define HOOKS 64
static void *hooks[HOOKS];

void *SetWinEventHook(unsigned eventMin, unsigned eventMax, void *module, void *proc,
                      unsigned idProcess, unsigned idThread, unsigned flags)
{
    if (!proc) return NULL;
    for (intptr_t i = 0; i < HOOKS; i++)
        if (!hooks[i]) { hooks[i] = proc; return (void *)(i + 1); }
    return NULL;
}

BOOL UnhookWinEvent(void *hook)
{
    intptr_t i = (intptr_t)hook - 1;
    if (i < 0 || i >= HOOKS || !hooks[i]) return 0;
    hooks[i] = NULL;
    return 1;
}
