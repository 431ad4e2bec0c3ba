/* Stand-in for Windows itself, the host of Form1's P/Invokes into advapi32, kernel32 and user32.
   Under Mono the app's ResourceLibTest.exe.config maps those DLL names to this library. Every
   call refuses, as Windows does without the privilege or the module, so Form1's own failure
   branches run: SetPrivilege returns quietly and the picture branches are skipped. */
#include <stddef.h>

int OpenProcessToken(void *process, int access, void **token) { return 0; }
int LookupPrivilegeValue(const char *system, const char *name, long long *luid) { return 0; }
int AdjustTokenPrivileges(void *token, int disableAll, void *state, int length, void *previous, void *returned) { return 0; }
void *LoadLibraryEx(const char *file, void *reserved, int flags) { return NULL; }
int FreeLibrary(void *module) { return 0; }
void *LoadBitmapA(void *module, void *name) { return NULL; }
void *LoadIconA(void *module, void *name) { return NULL; }
void *LoadCursorA(void *module, void *name) { return NULL; }
