/* Stand-in for the Windows user32 library, which Linux lacks: the one window, the game's, and the
   caption it holds. Built as libuser32.so, which Mono loads for "user32.dll". Mono passes ANSI
   strings as UTF-8 and Unicode strings as UTF-16; the caption is kept in UTF-8. */

static char caption[1024];

static int same(const char *a, const char *b)
{
    while (*a && *a == *b) { a++; b++; }
    return *a == *b;
}

/* The window whose caption is windowName; with no name, the window. */
void *FindWindow(const char *className, const char *windowName)
{
    return windowName == 0 || same(windowName, caption) ? (void *)1 : 0;
}

/* Sets the caption (UTF-16, characters of the basic plane). */
int SetWindowText(void *window, const unsigned short *text)
{
    int n = 0;
    if (window != (void *)1) return 0;
    for (; *text && n < (int)sizeof caption - 3; text++)
    {
        unsigned c = *text;
        if (c < 0x80) caption[n++] = c;
        else if (c < 0x800) { caption[n++] = 0xC0 | c >> 6; caption[n++] = 0x80 | (c & 0x3F); }
        else { caption[n++] = 0xE0 | c >> 12; caption[n++] = 0x80 | (c >> 6 & 0x3F); caption[n++] = 0x80 | (c & 0x3F); }
    }
    caption[n] = 0;
    return 1;
}

/* Copies the caption (UTF-8) into text, at most max bytes with the ending 0. */
int GetWindowText(void *window, char *text, int max)
{
    int n = 0;
    if (window != (void *)1 || max <= 0) return 0;
    for (; caption[n] && n < max - 1; n++) text[n] = caption[n];
    text[n] = 0;
    return n;
}
