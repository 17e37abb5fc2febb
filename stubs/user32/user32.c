/* Stand-in for the Windows user32 calls that the plug-in and Excel's stand-in make: a table of
   windows kept in memory, with parent, position, size and visibility, and nothing drawn. */
#include <stdint.h>

#define MAXWIN 256
#define FIRST_HWND 0x7E000001
#define WM_CLOSE 16
#define SWP_NOSIZE 0x1
#define SWP_NOMOVE 0x2
#define SWP_SHOWWINDOW 0x40
#define SWP_HIDEWINDOW 0x80

typedef struct { int used, visible, x, y, cx, cy; intptr_t parent; } WIN;
typedef struct { int left, top, right, bottom; } RECT;
static WIN wins[MAXWIN];

static WIN *win(intptr_t h)
{
	intptr_t i = h - FIRST_HWND;
	return (i >= 0 && i < MAXWIN && wins[i].used) ? &wins[i] : 0;
}

intptr_t CreateWindow(int x, int y, int cx, int cy)
{
	for (int i = 0; i < MAXWIN; i++)
		if (!wins[i].used) {
			WIN w = { 1, 0, x, y, cx, cy, 0 };
			wins[i] = w;
			return FIRST_HWND + i;
		}
	return 0;
}
int DestroyWindow(intptr_t h) { WIN *w = win(h); if (w) w->used = 0; return w != 0; }
int ShowWindow(intptr_t h, int show) { WIN *w = win(h); int was = w && w->visible; if (w) w->visible = show != 0; return was; }
int IsWindow(intptr_t h) { return win(h) != 0; }
int IsWindowVisible(intptr_t h) { WIN *w = win(h); return w && w->visible; }
intptr_t GetParent(intptr_t h) { WIN *w = win(h); return w ? w->parent : 0; }

intptr_t SetParent(intptr_t h, intptr_t parent)
{
	WIN *w = win(h);
	if (!w) return 0;
	intptr_t old = w->parent;
	w->parent = parent;
	return old;
}

int SetWindowPos(intptr_t h, intptr_t after, int x, int y, int cx, int cy, int flags)
{
	WIN *w = win(h);
	if (!w) return 0;
	if (!(flags & SWP_NOMOVE)) { w->x = x; w->y = y; }
	if (!(flags & SWP_NOSIZE)) { w->cx = cx; w->cy = cy; }
	if (flags & SWP_SHOWWINDOW) w->visible = 1;
	if (flags & SWP_HIDEWINDOW) w->visible = 0;
	return 1;
}

int GetWindowRect(intptr_t h, RECT *r)
{
	WIN *w = win(h);
	if (!w) return 0;
	r->left = w->x; r->top = w->y; r->right = w->x + w->cx; r->bottom = w->y + w->cy;
	return 1;
}

/* Only WM_CLOSE does anything: it closes the window. */
intptr_t PostMessage(intptr_t h, int msg, intptr_t wParam, intptr_t lParam)
{
	if (!win(h)) return 0;
	if (msg == WM_CLOSE) DestroyWindow(h);
	return 1;
}
