/* Stand-in for the one call of Windows' user32.dll that the program makes, GetWindow, over Mono's X11
 * windows: built into libuser32.so, which Mono loads for [DllImport("user32.dll")]. See README.md.
 * A control's handle is its X client window; its parent is the frame window, whose parent is the
 * MdiClient's client window. GetWindow walks the mapped frames there, top first. */
#include <X11/Xlib.h>

#define GW_HWNDFIRST 0
#define GW_HWNDLAST 1
#define GW_HWNDNEXT 2
#define GW_HWNDPREV 3

static Display *display;

static Window parent_of(Window w)
{
	Window root, parent, *children;
	unsigned int n;
	if (!XQueryTree(display, w, &root, &parent, &children, &n))
		return 0;
	if (children)
		XFree(children);
	return parent;
}

/* The first child of a frame is its client window, the handle Mono knows. */
static Window client_of(Window frame)
{
	Window root, parent, *children, client = 0;
	unsigned int n;
	if (XQueryTree(display, frame, &root, &parent, &children, &n) && n > 0)
		client = children[0];
	if (children)
		XFree(children);
	return client;
}

unsigned long GetWindow(unsigned long hwnd, unsigned int cmd)
{
	Window root, parent, *children, frame, result = 0;
	unsigned int n, i, count = 0, at = 0;
	if (!display && !(display = XOpenDisplay(NULL)))
		return 0;
	frame = parent_of(hwnd);
	if (!frame || !XQueryTree(display, parent_of(frame), &root, &parent, &children, &n))
		return 0;
	/* XQueryTree lists bottom to top: keep the mapped chart frames, top first. Each frame carries
	 * its caption as its name; the MdiClient's scroll bars and size grip carry an empty one. */
	Window frames[n ? n : 1];
	for (i = n; i-- > 0;) {
		XWindowAttributes a;
		char *name = NULL;
		int named = XFetchName(display, children[i], &name) && name && *name;
		if (name)
			XFree(name);
		if (named && XGetWindowAttributes(display, children[i], &a) && a.map_state != IsUnmapped) {
			if (children[i] == frame)
				at = count;
			frames[count++] = children[i];
		}
	}
	if (children)
		XFree(children);
	if (count > 0) {
		if (cmd == GW_HWNDFIRST)
			result = frames[0];
		else if (cmd == GW_HWNDLAST)
			result = frames[count - 1];
		else if (cmd == GW_HWNDNEXT && at + 1 < count)
			result = frames[at + 1];
		else if (cmd == GW_HWNDPREV && at > 0)
			result = frames[at - 1];
	}
	return result ? client_of(result) : 0;
}
