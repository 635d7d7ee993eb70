/*
 * Stand-in for Windows' system libraries user32, kernel32, gdi32, uxtheme and oleaut32: one source
 * that builds libuser32.so, libkernel32.so, libgdi32.so, libuxtheme.so and liboleaut32.so (built
 * with -DLIB_user32 and so on). Each export forwards its arguments to a function pointer that the
 * managed stand-in (Stubs.Win32.Register, in the .cs files beside this one) hands in through Win32Register; the slot
 * numbers are the order of the entries below, which the managed side repeats. Strings and buffers
 * are passed through untouched (UTF-8 for the imports Mono binds as ANSI, UTF-16 for the W ones);
 * BOOL is a 4-byte int. An export whose slot is empty does nothing and answers 0.
 */
#include <stddef.h>
#include <stdint.h>
#include <sys/mman.h>

#define EXPORT __attribute__((visibility("default")))
#define SLOTS 40

static void *slots[SLOTS];

EXPORT void Win32Register(int index, void *fn)
{
	if (index >= 0 && index < SLOTS)
		slots[index] = fn;
}

#define FWD(i, ret, name, params, args) \
	EXPORT ret name params { return slots[i] ? ((ret (*) params) slots[i]) args : (ret) 0; }

#define USER32(X) \
	X(0, void *, GetDesktopWindow, (void), ()) \
	X(1, int, GetClassName, (void *h, char *buf, int n), (h, buf, n)) \
	X(2, int, GetWindowText, (void *h, char *buf, int n), (h, buf, n)) \
	X(3, unsigned, RegisterWindowMessageW, (const void *name), (name)) \
	X(4, unsigned, GetWindowThreadProcessId, (void *h, unsigned *pid), (h, pid)) \
	X(5, void *, SetWindowsHookEx, (int type, void *proc, void *module, int thread), (type, proc, module, thread)) \
	X(6, int, CallNextHookEx, (void *hook, int code, void *w, void *l), (hook, code, w, l)) \
	X(7, int, UnhookWindowsHookEx, (void *hook), (hook)) \
	X(8, void *, CallWindowProc, (void *proc, void *h, int msg, void *w, void *l), (proc, h, msg, w, l)) \
	X(9, void *, DefWindowProc, (void *h, int msg, void *w, void *l), (h, msg, w, l)) \
	X(10, int, IsWindowUnicode, (void *h), (h)) \
	X(11, void *, GetWindowLongPtrW, (void *h, int index), (h, index)) \
	X(12, void *, SetWindowLongPtrW, (void *h, int index, void *value), (h, index, value)) \
	X(13, void *, GetWindow, (void *h, int cmd), (h, cmd)) \
	X(14, void *, GetParent, (void *h), (h)) \
	X(15, void *, SetParent, (void *child, void *parent), (child, parent)) \
	X(16, int, IsWindow, (void *h), (h)) \
	X(17, int, IsWindowVisible, (void *h), (h)) \
	X(18, void *, GetFocus, (void), ()) \
	X(19, int, GetWindowRect, (void *h, void *rect), (h, rect)) \
	X(20, int, OffsetRect, (void *rect, int dx, int dy), (rect, dx, dy)) \
	X(21, int, ShowWindow, (void *h, int cmd), (h, cmd)) \
	X(22, int, SetWindowPos, (void *h, void *after, int x, int y, int cx, int cy, unsigned flags), (h, after, x, y, cx, cy, flags)) \
	X(23, int, LockWindowUpdate, (void *h), (h)) \
	X(24, int, InvalidateRect, (void *h, const void *rect, int erase), (h, rect, erase)) \
	X(25, void *, SendMessage, (void *h, int msg, void *w, void *l), (h, msg, w, l)) \
	X(26, int, PostMessage, (void *h, int msg, void *w, void *l), (h, msg, w, l)) \
	X(27, int, TranslateMessage, (const void *msg), (msg)) \
	X(28, int, ScreenToClient, (void *h, void *point), (h, point)) \
	X(29, short, GetKeyState, (int key), (key)) \
	X(30, void *, GetDC, (void *h), (h)) \
	X(31, void *, GetWindowDC, (void *h), (h)) \
	X(32, int, ReleaseDC, (void *h, void *dc), (h, dc)) \
	X(33, void *, SetActiveWindow, (void *h), (h)) \
	X(34, int, DestroyWindow, (void *h), (h))

#define KERNEL32(X) \
	X(0, unsigned, GetCurrentThreadId, (void), ()) \
	X(1, unsigned short, GlobalAddAtom, (const char *name), (name)) \
	X(2, unsigned short, GlobalFindAtom, (const char *name), (name)) \
	X(3, unsigned short, GlobalDeleteAtom, (unsigned short atom), (atom)) \
	X(4, int, GetVersionEx, (void *info), (info)) \
	X(5, void *, OpenProcess, (unsigned access, int inherit, unsigned pid), (access, inherit, pid)) \
	X(6, int, CloseHandle, (void *h), (h)) \
	X(7, void *, VirtualAllocEx, (void *process, void *address, unsigned size, unsigned type, unsigned protect), (process, address, size, type, protect)) \
	X(8, int, WriteProcessMemory, (void *process, void *address, const void *buf, size_t size, size_t *written), (process, address, buf, size, written)) \
	X(9, int, ReadProcessMemory, (void *process, const void *address, void *buf, unsigned size, size_t *read), (process, address, buf, size, read)) \
	X(10, int, VirtualFreeEx, (void *process, void *address, size_t size, unsigned type), (process, address, size, type))

#define GDI32(X) \
	X(0, int, GetDeviceCaps, (void *dc, int index), (dc, index)) \
	X(1, void *, GetStockObject, (int object), (object)) \
	X(2, void *, CreatePen, (int style, int width, unsigned color), (style, width, color)) \
	X(3, void *, SelectObject, (void *dc, void *object), (dc, object)) \
	X(4, int, DeleteObject, (void *object), (object)) \
	X(5, int, Rectangle, (void *dc, int left, int top, int right, int bottom), (dc, left, top, right, bottom))

#define UXTHEME(X) \
	X(0, int, OpenThemeData, (int h, const void *classes), (h, classes)) \
	X(1, int, IsAppThemed, (void), ())

#define OLEAUT32(X) \
	X(0, int, OleCreatePictureIndirect, (const void *desc, const void *iid, int own, void **picture), (desc, iid, own, picture))

#if defined(LIB_user32)
USER32(FWD)

/*
 * Memory below 2 GiB, for what 001 reads back through a 32-bit pointer (the WINDOWPOS of a
 * WM_WINDOWPOSCHANGING that a WH_CALLWNDPROC hook sees): a low address asked for as a hint, else,
 * on x86_64, anywhere MAP_32BIT finds room. NULL when neither gives low memory.
 */
EXPORT void *Win32LowAlloc(size_t size)
{
	void *p = mmap((void *) 0x10000000, size, PROT_READ | PROT_WRITE, MAP_PRIVATE | MAP_ANONYMOUS, -1, 0);
#if defined(__x86_64__)
	if (p != MAP_FAILED && (uintptr_t) p + size > 0x80000000u) {
		munmap(p, size);
		p = mmap(NULL, size, PROT_READ | PROT_WRITE, MAP_PRIVATE | MAP_ANONYMOUS | MAP_32BIT, -1, 0);
	}
#endif
	return p == MAP_FAILED || (uintptr_t) p + size > 0x80000000u ? NULL : p;
}
#elif defined(LIB_kernel32)
KERNEL32(FWD)
#elif defined(LIB_gdi32)
GDI32(FWD)
#elif defined(LIB_uxtheme)
UXTHEME(FWD)
#elif defined(LIB_oleaut32)
OLEAUT32(FWD)
#endif
