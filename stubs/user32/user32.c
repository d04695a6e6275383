/* Stand-in for Windows' hot-key registration (user32.dll: RegisterHotKey, UnregisterHotKey) on X11,
 * for the hot-key kit (003) under Mono. A hot key is a key grab on the root window of a display
 * connection of its own; a thread waits for the grabbed presses and posts WM_HOTKEY to the window
 * that registered it, as a ClientMessage that Mono's X11 driver takes as a posted message. The thread
 * runs until the process ends, so the library is linked to stay loaded (-z nodelete) when Mono closes it. */
#include <X11/Xlib.h>
#include <X11/keysym.h>
#include <poll.h>
#include <pthread.h>
#include <stdint.h>

#define MOD_ALT 0x1
#define MOD_CONTROL 0x2
#define MOD_SHIFT 0x4
#define WM_HOTKEY 0x0312
#define MAX_HOTKEYS 64

typedef struct { intptr_t hwnd; int id, fsModifiers, vk, keycode; unsigned int mask; } HotKey;

static Display *display;
static Atom postAtom;
static HotKey hotKeys[MAX_HOTKEYS];
static int count;
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static int refused;
static XErrorHandler previous;
/* NumLock (Mod2) and CapsLock don't stop a hot key: each is also grabbed with them. */
static const unsigned int ignored[] = { 0, LockMask, Mod2Mask, LockMask | Mod2Mask };

static int OnError(Display *d, XErrorEvent *e)
{
	if (d != display)
		return previous ? previous(d, e) : 0;
	if (e->error_code == BadAccess)
		refused = 1;
	return 0;
}

static void Post(XKeyEvent *key)
{
	unsigned int mask = key->state & (ShiftMask | ControlMask | Mod1Mask | Mod4Mask);
	for (int i = 0; i < count; i++) {
		HotKey *h = &hotKeys[i];
		if (h->keycode != (int)key->keycode || h->mask != mask)
			continue;
		XEvent m = { 0 };
		m.xclient.type = ClientMessage;
		m.xclient.window = (Window)h->hwnd;
		m.xclient.message_type = postAtom;
		m.xclient.format = 32;
		m.xclient.data.l[0] = h->hwnd;
		m.xclient.data.l[1] = WM_HOTKEY;
		m.xclient.data.l[2] = h->id;
		m.xclient.data.l[3] = h->fsModifiers | (h->vk << 16);
		XSendEvent(display, (Window)h->hwnd, False, NoEventMask, &m);
		XFlush(display);
	}
}

/* Reads the connection only under the lock, so that a grab's error reaches the handler around it. */
static void *Listen(void *unused)
{
	struct pollfd input = { ConnectionNumber(display), POLLIN, 0 };
	for (;;) {
		pthread_mutex_lock(&lock);
		while (XPending(display)) {
			XEvent e;
			XNextEvent(display, &e);
			if (e.type == KeyPress)
				Post(&e.xkey);
		}
		pthread_mutex_unlock(&lock);
		poll(&input, 1, 100);
	}
	return NULL;
}

static KeySym ToKeySym(int vk)
{
	if (vk >= 'A' && vk <= 'Z')
		return XK_a + (vk - 'A');
	if (vk >= '0' && vk <= '9')
		return XK_0 + (vk - '0');
	if (vk >= 0x70 && vk <= 0x87)
		return XK_F1 + (vk - 0x70);
	return NoSymbol;
}

static void Grab(HotKey *h, int grab)
{
	Window root = DefaultRootWindow(display);
	for (int i = 0; i < 4; i++) {
		if (grab)
			XGrabKey(display, h->keycode, h->mask | ignored[i], root, False, GrabModeAsync, GrabModeAsync);
		else
			XUngrabKey(display, h->keycode, h->mask | ignored[i], root);
	}
}

int RegisterHotKey(intptr_t hWnd, int id, int fsModifiers, int vk)
{
	int ok = 0;
	pthread_mutex_lock(&lock);
	if (!display) {
		pthread_t listener;
		display = XOpenDisplay(NULL);
		if (display) {
			postAtom = XInternAtom(display, "_SWF_PostMessageAtom", False);
			pthread_create(&listener, NULL, Listen, NULL);
		}
	}
	KeySym sym = ToKeySym(vk);
	HotKey h = { hWnd, id, fsModifiers, vk, 0, 0 };
	if (display && sym != NoSymbol && count < MAX_HOTKEYS)
		h.keycode = XKeysymToKeycode(display, sym);
	if (fsModifiers & MOD_ALT) h.mask |= Mod1Mask;
	if (fsModifiers & MOD_CONTROL) h.mask |= ControlMask;
	if (fsModifiers & MOD_SHIFT) h.mask |= ShiftMask;
	/* keycode 0: no display, a key that can't be mapped, no room, or a combination registered already */
	for (int i = 0; i < count; i++)
		if (hotKeys[i].keycode == h.keycode && hotKeys[i].mask == h.mask)
			h.keycode = 0;
	if (h.keycode != 0) {
		refused = 0;
		previous = XSetErrorHandler(OnError);
		Grab(&h, 1);
		XSync(display, False);
		XSetErrorHandler(previous);
		if (refused) {
			Grab(&h, 0);
			XSync(display, False);
		} else {
			hotKeys[count++] = h;
			ok = 1;
		}
	}
	pthread_mutex_unlock(&lock);
	return ok;
}

int UnregisterHotKey(intptr_t hWnd, int id)
{
	int ok = 0;
	pthread_mutex_lock(&lock);
	for (int i = 0; i < count && !ok; i++) {
		if (hotKeys[i].hwnd != hWnd || hotKeys[i].id != id)
			continue;
		Grab(&hotKeys[i], 0);
		XSync(display, False);
		hotKeys[i] = hotKeys[--count];
		ok = 1;
	}
	pthread_mutex_unlock(&lock);
	return ok;
}
