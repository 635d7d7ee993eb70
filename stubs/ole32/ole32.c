/*
 * Stand-in for Windows' COM runtime (ole32) on Linux, loaded by Mono as libole32.so.
 *
 * Mono activates a [ComImport] class with CoCreateInstance; this answers it from a table
 * that managed stand-ins fill with CoRegisterClassObject (see ../ComRuntime.cs).
 * fwd_wrap returns a native forwarder around one of Mono's COM-callable wrappers, so that
 * managed code receiving it gets a real COM object instead of the unwrapped managed one.
 */
#include <pthread.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

typedef int32_t HRESULT;
typedef uint32_t DWORD;
typedef struct { uint32_t d1; uint16_t d2, d3; uint8_t d4[8]; } GUID;

typedef struct IUnknown IUnknown;
typedef struct {
	HRESULT (*QueryInterface)(IUnknown *self, const GUID *iid, void **ppv);
	uint32_t (*AddRef)(IUnknown *self);
	uint32_t (*Release)(IUnknown *self);
} IUnknownVtbl;
struct IUnknown { const IUnknownVtbl *vtbl; };

typedef struct IClassFactory IClassFactory;
struct IClassFactory {
	const struct {
		HRESULT (*QueryInterface)(IClassFactory *self, const GUID *iid, void **ppv);
		uint32_t (*AddRef)(IClassFactory *self);
		uint32_t (*Release)(IClassFactory *self);
		HRESULT (*CreateInstance)(IClassFactory *self, IUnknown *outer, const GUID *iid, void **ppv);
		HRESULT (*LockServer)(IClassFactory *self, int lock);
	} *vtbl;
};

#define S_OK                 ((HRESULT)0)
#define E_POINTER            ((HRESULT)0x80004003)
#define E_OUTOFMEMORY        ((HRESULT)0x8007000E)
#define REGDB_E_CLASSNOTREG  ((HRESULT)0x80040154)
#define CO_E_OBJNOTREG       ((HRESULT)0x800401FB)

static const GUID IID_IUnknown = { 0x00000000, 0x0000, 0x0000, { 0xC0, 0, 0, 0, 0, 0, 0, 0x46 } };
static const GUID IID_IClassFactory = { 0x00000001, 0x0000, 0x0000, { 0xC0, 0, 0, 0, 0, 0, 0, 0x46 } };

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;

/* Class objects registered with CoRegisterClassObject. */
struct reg { struct reg *next; GUID clsid; IUnknown *unk; DWORD cookie; };
static struct reg *regs;
static DWORD next_cookie;

HRESULT CoRegisterClassObject(const GUID *clsid, IUnknown *unk, DWORD ctx, DWORD flags, DWORD *cookie)
{
	struct reg *r = malloc(sizeof *r);
	if (!r)
		return E_OUTOFMEMORY;
	r->clsid = *clsid;
	r->unk = unk;
	unk->vtbl->AddRef(unk);
	pthread_mutex_lock(&lock);
	r->cookie = *cookie = ++next_cookie;
	r->next = regs;
	regs = r;
	pthread_mutex_unlock(&lock);
	return S_OK;
}

HRESULT CoRevokeClassObject(DWORD cookie)
{
	struct reg **p, *r = NULL;
	pthread_mutex_lock(&lock);
	for (p = &regs; *p; p = &(*p)->next)
		if ((*p)->cookie == cookie) {
			r = *p;
			*p = r->next;
			break;
		}
	pthread_mutex_unlock(&lock);
	if (!r)
		return CO_E_OBJNOTREG;
	r->unk->vtbl->Release(r->unk);
	free(r);
	return S_OK;
}

HRESULT CoCreateInstance(const GUID *clsid, IUnknown *outer, DWORD ctx, const GUID *iid, void **ppv)
{
	IUnknown *unk = NULL, *obj;
	IClassFactory *cf;
	struct reg *r;
	HRESULT hr;

	if (!ppv)
		return E_POINTER;
	*ppv = NULL;
	pthread_mutex_lock(&lock);
	for (r = regs; r; r = r->next)
		if (!memcmp(&r->clsid, clsid, sizeof *clsid)) {
			unk = r->unk;
			unk->vtbl->AddRef(unk);
			break;
		}
	pthread_mutex_unlock(&lock);
	if (!unk)
		return REGDB_E_CLASSNOTREG;
	hr = unk->vtbl->QueryInterface(unk, &IID_IClassFactory, (void **)&cf);
	unk->vtbl->Release(unk);
	if (hr < 0)
		return hr;
	/* The managed factory hands back an IUnknown; ask that for the interface wanted. */
	hr = cf->vtbl->CreateInstance(cf, outer, &IID_IUnknown, (void **)&obj);
	cf->vtbl->Release(cf);
	if (hr < 0)
		return hr;
	hr = obj->vtbl->QueryInterface(obj, iid, ppv);
	obj->vtbl->Release(obj);
	return hr;
}

/*
 * Forwarders: { vtable, inner, refcount }, one per inner pointer. Slot 0 wraps what the
 * inner QueryInterface returns, slots 1 and 2 count the forwarder's own references, and
 * slots 3..127 are thunks that put inner in place of this and jump to the same slot of
 * inner's vtable.
 */
struct fwd { const void *const *vtbl; IUnknown *inner; uint32_t refs; struct fwd *next; };
static struct fwd *fwds;

void *fwd_wrap(void *inner);

static HRESULT fwd_query(struct fwd *f, const GUID *iid, void **ppv)
{
	void *p;
	HRESULT hr = f->inner->vtbl->QueryInterface(f->inner, iid, &p);
	if (hr < 0) {
		*ppv = NULL;
		return hr;
	}
	*ppv = fwd_wrap(p);
	((IUnknown *)p)->vtbl->Release(p);
	return *ppv ? S_OK : E_OUTOFMEMORY;
}

static uint32_t fwd_addref(struct fwd *f)
{
	uint32_t n;
	pthread_mutex_lock(&lock);
	n = ++f->refs;
	pthread_mutex_unlock(&lock);
	return n;
}

static uint32_t fwd_release(struct fwd *f)
{
	struct fwd **p;
	uint32_t n;
	pthread_mutex_lock(&lock);
	n = --f->refs;
	if (!n)
		for (p = &fwds; *p; p = &(*p)->next)
			if (*p == f) {
				*p = f->next;
				break;
			}
	pthread_mutex_unlock(&lock);
	if (!n) {
		f->inner->vtbl->Release(f->inner);
		free(f);
	}
	return n;
}

/* SLOTS(X) expands X(i) for i = 3..127. */
#define SLOTS_ROW(X, t) X(t##0) X(t##1) X(t##2) X(t##3) X(t##4) X(t##5) X(t##6) X(t##7) X(t##8) X(t##9)
#define SLOTS(X) X(3) X(4) X(5) X(6) X(7) X(8) X(9) \
	SLOTS_ROW(X, 1) SLOTS_ROW(X, 2) SLOTS_ROW(X, 3) SLOTS_ROW(X, 4) SLOTS_ROW(X, 5) SLOTS_ROW(X, 6) \
	SLOTS_ROW(X, 7) SLOTS_ROW(X, 8) SLOTS_ROW(X, 9) SLOTS_ROW(X, 10) SLOTS_ROW(X, 11) \
	X(120) X(121) X(122) X(123) X(124) X(125) X(126) X(127)

#if defined(__aarch64__)
#define THUNK_BODY(i) "ldr x0, [x0, #8]\n\tldr x16, [x0]\n\tldr x16, [x16, #8*" #i "]\n\tbr x16\n"
#define THUNK_TYPE "%function"
#elif defined(__x86_64__)
#define THUNK_BODY(i) "mov 8(%rdi), %rdi\n\tmov (%rdi), %rax\n\tjmp *8*" #i "(%rax)\n"
#define THUNK_TYPE "@function"
#else
#error "fwd_wrap thunks exist for aarch64 and x86_64 only"
#endif

#define THUNK_ASM(i) __asm__(".text\n.p2align 4\n.globl fwd_thunk_" #i "\n.hidden fwd_thunk_" #i \
	"\n.type fwd_thunk_" #i ", " THUNK_TYPE "\nfwd_thunk_" #i ":\n\t" THUNK_BODY(i) \
	".size fwd_thunk_" #i ", .-fwd_thunk_" #i "\n");
#define THUNK_DECL(i) extern const char fwd_thunk_##i[] __attribute__((visibility("hidden")));
#define THUNK_SLOT(i) fwd_thunk_##i,

SLOTS(THUNK_ASM)
SLOTS(THUNK_DECL)

static const void *const fwd_vtbl[128] = {
	(const void *)fwd_query, (const void *)fwd_addref, (const void *)fwd_release,
	SLOTS(THUNK_SLOT)
};

void *fwd_wrap(void *inner)
{
	struct fwd *f;
	if (!inner)
		return NULL;
	pthread_mutex_lock(&lock);
	for (f = fwds; f; f = f->next)
		if (f->inner == inner) {
			f->refs++;
			break;
		}
	if (!f && (f = malloc(sizeof *f))) {
		f->vtbl = fwd_vtbl;
		f->inner = inner;
		f->refs = 1;
		f->next = fwds;
		fwds = f;
		((IUnknown *)inner)->vtbl->AddRef(inner);
	}
	pthread_mutex_unlock(&lock);
	return f;
}
