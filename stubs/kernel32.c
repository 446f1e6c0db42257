/*
 * Stand-in for the parts of Windows' kernel32.dll that PMCommandTool calls
 * (Win32.cs): the INI file functions, the console functions and FormatMessage.
 * Built to bin/libkernel32.so; Mono is sent here by bin/mono-config (see run).
 * Strings are UTF-16, as Mono passes them with CharSet.Unicode; the INI file is
 * UTF-16 little-endian with a byte-order mark, as MainController writes it.
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef uint16_t wchar16;

static size_t wlen(const wchar16 *s)
{
    size_t n = 0;
    while (s[n])
        n++;
    return n;
}

static wchar16 lower(wchar16 c)
{
    return (c >= 'A' && c <= 'Z') ? (wchar16)(c + 32) : c;
}

static int is_space(wchar16 c)
{
    return c == ' ' || c == '\t';
}

/* Compares s[0..n) with the terminated string t, ignoring case and the blanks around s. */
static int same_name(const wchar16 *s, size_t n, const wchar16 *t)
{
    while (n > 0 && is_space(*s))
        s++, n--;
    while (n > 0 && is_space(s[n - 1]))
        n--;
    if (n != wlen(t))
        return 0;
    for (size_t i = 0; i < n; i++)
        if (lower(s[i]) != lower(t[i]))
            return 0;
    return 1;
}

/* The file's text, without its byte-order mark; *length is its count of UTF-16 units. */
static wchar16 *read_file(const char *path, size_t *length)
{
    FILE *f = fopen(path, "rb");
    wchar16 *text;
    long size = 0;
    if (f != NULL && fseek(f, 0, SEEK_END) == 0) {
        size = ftell(f);
        rewind(f);
    }
    text = calloc((size_t)(size > 0 ? size : 0) / 2 + 1, sizeof(wchar16));
    *length = (f != NULL && size > 0) ? fread(text, sizeof(wchar16), (size_t)size / 2, f) : 0;
    if (f != NULL)
        fclose(f);
    if (*length > 0 && text[0] == 0xFEFF) {
        memmove(text, text + 1, (*length - 1) * sizeof(wchar16));
        (*length)--;
    }
    return text;
}

/* UTF-16 to UTF-8, for file names. */
static char *narrow(const wchar16 *s)
{
    size_t n = wlen(s);
    char *out = malloc(n * 3 + 1), *p = out;
    for (size_t i = 0; i < n; i++) {
        uint32_t c = s[i];
        if (c >= 0xD800 && c < 0xDC00 && i + 1 < n)
            c = 0x10000 + ((c - 0xD800) << 10) + (s[++i] - 0xDC00);
        if (c < 0x80)
            *p++ = (char)c;
        else if (c < 0x800)
            *p++ = (char)(0xC0 | c >> 6), *p++ = (char)(0x80 | (c & 0x3F));
        else if (c < 0x10000)
            *p++ = (char)(0xE0 | c >> 12), *p++ = (char)(0x80 | ((c >> 6) & 0x3F)), *p++ = (char)(0x80 | (c & 0x3F));
        else
            *p++ = (char)(0xF0 | c >> 18), *p++ = (char)(0x80 | ((c >> 12) & 0x3F)),
            *p++ = (char)(0x80 | ((c >> 6) & 0x3F)), *p++ = (char)(0x80 | (c & 0x3F));
    }
    *p = 0;
    return out;
}

struct line {
    size_t start, end, next; /* the line is text[start..end); the next one starts at next */
};

static struct line line_at(const wchar16 *text, size_t length, size_t start)
{
    struct line l = { start, start, start };
    while (l.end < length && text[l.end] != '\n' && text[l.end] != '\r')
        l.end++;
    l.next = l.end;
    if (l.next < length && text[l.next] == '\r')
        l.next++;
    if (l.next < length && text[l.next] == '\n')
        l.next++;
    return l;
}

/* Is the line "[section]"? Sets *header when it is a section header at all. */
static int is_section(const wchar16 *text, struct line l, const wchar16 *section, int *header)
{
    size_t s = l.start, e = l.end;
    while (s < e && is_space(text[s]))
        s++;
    while (e > s && is_space(text[e - 1]))
        e--;
    *header = (e - s >= 2 && text[s] == '[' && text[e - 1] == ']');
    return *header && same_name(text + s + 1, e - s - 2, section);
}

/* Is the line "key=value"? Sets *value to where the value starts. */
static int is_key(const wchar16 *text, struct line l, const wchar16 *key, size_t *value)
{
    for (size_t i = l.start; i < l.end; i++)
        if (text[i] == '=') {
            *value = i + 1;
            return same_name(text + l.start, i - l.start, key);
        }
    return 0;
}

uint32_t GetPrivateProfileStringW(const wchar16 *section, const wchar16 *key, const wchar16 *def,
    wchar16 *buffer, uint32_t size, const wchar16 *file)
{
    char *path = narrow(file);
    size_t length, pos = 0, value = 0, n;
    wchar16 *text = read_file(path, &length);
    const wchar16 *found = def != NULL ? def : (const wchar16 *)u"";
    int in_section = 0, header;
    n = wlen(found);
    while (pos < length) {
        struct line l = line_at(text, length, pos);
        int here = is_section(text, l, section, &header);
        if (header)
            in_section = here;
        else if (in_section && is_key(text, l, key, &value)) {
            size_t e = l.end;
            while (value < e && is_space(text[value]))
                value++;
            while (e > value && is_space(text[e - 1]))
                e--;
            found = text + value;
            n = e - value;
            break;
        }
        pos = l.next;
    }
    if (size == 0)
        n = 0;
    else {
        if (n > size - 1)
            n = size - 1;
        memcpy(buffer, found, n * sizeof(wchar16));
        buffer[n] = 0;
    }
    free(text);
    free(path);
    return (uint32_t)n;
}

int WritePrivateProfileStringW(const wchar16 *section, const wchar16 *key, const wchar16 *value, const wchar16 *file)
{
    static const wchar16 bom = 0xFEFF, newline[] = { '\r', '\n' }, open = '[', close = ']', equals = '=';
    char *path = narrow(file);
    size_t length, pos = 0, cut = 0, resume = 0, v;
    wchar16 *text = read_file(path, &length);
    int in_section = 0, seen = 0, header;
    FILE *f;
    /* Find the key's line (cut..resume), or where the section ends (cut = resume). */
    while (pos < length) {
        struct line l = line_at(text, length, pos);
        int here = is_section(text, l, section, &header);
        if (header) {
            if (in_section)
                break;
            in_section = seen = here;
        } else if (in_section && is_key(text, l, key, &v)) {
            cut = l.start;
            resume = l.next;
            break;
        }
        pos = l.next;
        if (in_section && l.end > l.start)
            cut = resume = pos;
    }
    if (!seen)
        cut = resume = length;
    f = fopen(path, "wb");
    if (f == NULL) {
        free(text);
        free(path);
        return 0;
    }
    fwrite(&bom, sizeof bom, 1, f);
    fwrite(text, sizeof(wchar16), cut, f);
    if (cut > 0 && text[cut - 1] != '\n' && value != NULL)
        fwrite(newline, sizeof(wchar16), 2, f);
    if (!seen && value != NULL) {
        fwrite(&open, sizeof open, 1, f);
        fwrite(section, sizeof(wchar16), wlen(section), f);
        fwrite(&close, sizeof close, 1, f);
        fwrite(newline, sizeof(wchar16), 2, f);
    }
    if (value != NULL) {
        fwrite(key, sizeof(wchar16), wlen(key), f);
        fwrite(&equals, sizeof equals, 1, f);
        fwrite(value, sizeof(wchar16), wlen(value), f);
        fwrite(newline, sizeof(wchar16), 2, f);
    }
    fwrite(text + resume, sizeof(wchar16), length - resume, f);
    fclose(f);
    free(text);
    free(path);
    return 1;
}

/* Standard output already is the caller's terminal. */
int AttachConsole(uint32_t process)
{
    (void)process;
    return 1;
}

int FreeConsole(void)
{
    return 1;
}

uint32_t FormatMessageW(uint32_t flags, const void *source, uint32_t code, uint32_t language,
    wchar16 *buffer, uint32_t size, void *arguments)
{
    const char *message = strerror((int)code);
    uint32_t n = 0;
    (void)flags, (void)source, (void)language, (void)arguments;
    for (; size > 0 && n < size - 1 && message[n]; n++)
        buffer[n] = (wchar16)(unsigned char)message[n];
    if (size > 0)
        buffer[n] = 0;
    return n;
}
