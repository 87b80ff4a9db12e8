/*
 * The build's table packer (Tables.targets): makes the table bundle from the plain CSVs beside it.
 *     TablePack OUT PREFIX FILE.csv...
 * Each file becomes one asset named PREFIX + its file name. A table that its reader reads as binary
 * (TableBase.Load) names typed columns in row 0 after the version, e.g.
 *     1.0.0,ID:u,Name:s32,Level:i,Rate:f,Items:u*10,[Goal:i,Rewards:u*10]*50
 * (u uint32, i int32, f float, sN UTF-8 text in N bytes padded with zeros; *K repeats a column, and
 * [ ... ]*K a run of columns, K times); it becomes PREFIX + <Name>.bytes: an int32 count of rows, then
 * each row's cells in those types, trailing cells left out read as 0 or empty text. Other files go in
 * as they are. Cells are split as Evlalin.CSV splits them.
 * The bundle: for each asset a line "LENGTH NAME\n", then LENGTH bytes (as the engine stand-in's
 * AssetBundle.LoadFromMemoryAsync reads it); it is written to OUT wrapped with the byte scheme of the
 * native stand-in ZendaroPlugin (its encrypt call, undone by AssetBundleManager through
 * Game.Utility.Plugin).
 */
#include "../../stubs/Native/ZendaroPlugin.c"
#include <stdarg.h>
#include <ctype.h>
#include <errno.h>

typedef struct { unsigned char *data; size_t len, cap; } Buf;

static const char *s_file;
static int s_line;

static void fail(const char *format, ...)
{
	va_list args;
	fprintf(stderr, "%s(%d): error TBL1: ", s_file, s_line);
	va_start(args, format);
	vfprintf(stderr, format, args);
	va_end(args);
	fputc('\n', stderr);
	exit(1);
}

static void put(Buf *b, const void *p, size_t n)
{
	if (b->len + n > b->cap) {
		b->cap = (b->len + n) * 2 + 256;
		b->data = realloc(b->data, b->cap);
		if (b->data == NULL) fail("out of memory");
	}
	memcpy(b->data + b->len, p, n);
	b->len += n;
}

static void put32(Buf *b, uint32_t v)
{
	unsigned char le[4] = { (unsigned char)v, (unsigned char)(v >> 8), (unsigned char)(v >> 16), (unsigned char)(v >> 24) };
	put(b, le, 4);
}

static Buf readFile(const char *path)
{
	Buf b = { 0 };
	unsigned char chunk[65536];
	size_t n;
	FILE *f = fopen(path, "rb");
	if (f == NULL) fail("cannot open: %s", strerror(errno));
	while ((n = fread(chunk, 1, sizeof chunk, f)) > 0) put(&b, chunk, n);
	fclose(f);
	put(&b, "", 1);
	b.len--;
	return b;
}

/* One row as Evlalin.CSV reads it: a line (joined with the next ones while a quote is open), cut
 * at the commas outside quotes; each cell trimmed, a quoted cell unquoted ("" is a quote), and the
 * text \n and \r turned into line breaks. The cells are written into *cells, NUL-terminated. */
typedef struct { char **cell; int count, cap; Buf text; } Row;

static int nextRow(const char **pp, const char *end, Row *row)
{
	const char *p = *pp;
	if (p >= end) return 0;
	row->count = 0;
	row->text.len = 0;
	size_t *starts = NULL;
	int quoted = 0;
	for (;;) {
		size_t start = row->text.len;
		int wasQuoted = 0;
		while (p < end && (*p == ' ' || *p == '\t')) p++;
		for (; p < end; p++) {
			if (*p == '"') { quoted = !quoted; wasQuoted = 1; }
			else if (!quoted && (*p == ',' || *p == '\n')) break;
			put(&row->text, p, 1);
		}
		/* trim, unquote, unescape */
		while (row->text.len > start && isspace(row->text.data[row->text.len - 1])) row->text.len--;
		put(&row->text, "", 1);
		char *c = (char *)row->text.data + start, *w = c;
		size_t n = strlen(c);
		int unquote = wasQuoted && n >= 2 && c[0] == '"' && c[n - 1] == '"';
		for (size_t i = unquote ? 1 : 0; i < (unquote ? n - 1 : n); i++) {
			if (unquote && c[i] == '"' && c[i + 1] == '"') { *w++ = '"'; i++; }
			else if (c[i] == '\\' && (c[i + 1] == 'n' || c[i + 1] == 'r')) { *w++ = c[i + 1] == 'n' ? '\n' : '\r'; i++; }
			else *w++ = c[i];
		}
		*w = '\0';
		row->text.len = (size_t)((unsigned char *)w - row->text.data) + 1;
		starts = realloc(starts, sizeof(size_t) * (row->count + 1));
		starts[row->count++] = start;
		if (p >= end || *p == '\n') { if (p < end) p++; break; }
		p++;
	}
	if (row->count > row->cap) {
		row->cap = row->count;
		row->cell = realloc(row->cell, sizeof(char *) * row->cap);
	}
	for (int i = 0; i < row->count; i++) row->cell[i] = (char *)row->text.data + starts[i];
	free(starts);
	*pp = p;
	return 1;
}

/* The typed columns of row 0, runs and repeats spelled out. */
typedef struct { char type; int size; } Column;

static int parseColumns(Row *row, Column **out)
{
	int count = 0, cap = 0, runStart = -1;
	Column *cols = NULL;
	for (int i = 1; i < row->count; i++) {
		char *cell = row->cell[i];
		if (cell[0] == '[') { if (runStart >= 0) fail("column runs do not nest"); runStart = count; cell++; }
		int runTimes = 0;
		char *close = strchr(cell, ']');
		if (close != NULL) {
			if (runStart < 0 || close[1] != '*' || (runTimes = atoi(close + 2)) <= 0) fail("bad column run end: %s", row->cell[i]);
			*close = '\0';
		}
		char *colon = strchr(cell, ':');
		if (colon == NULL) fail("column without a type: %s", row->cell[i]);
		char *t = colon + 1, *star;
		Column c = { *t, 4 };
		if (c.type == 's') c.size = atoi(t + 1);
		else if ((c.type != 'u' && c.type != 'i' && c.type != 'f') || (t[1] != '\0' && t[1] != '*')) c.size = 0;
		if (c.size <= 0) fail("bad column type: %s", row->cell[i]);
		int times = (star = strchr(t, '*')) != NULL ? atoi(star + 1) : 1;
		if (times <= 0) fail("bad column repeat: %s", row->cell[i]);
		for (int k = 0; k < times; k++) {
			if (count == cap) cols = realloc(cols, sizeof(Column) * (cap = cap * 2 + 16));
			cols[count++] = c;
		}
		if (runTimes > 0) {
			int runLen = count - runStart;
			for (int k = 1; k < runTimes; k++)
				for (int j = 0; j < runLen; j++) {
					if (count == cap) cols = realloc(cols, sizeof(Column) * (cap = cap * 2 + 16));
					cols[count++] = cols[runStart + j];
				}
			runStart = -1;
		}
	}
	if (runStart >= 0) fail("column run without an end");
	*out = cols;
	return count;
}

static void putCell(Buf *b, Column c, const char *cell, int column)
{
	char *end;
	errno = 0;
	if (c.type == 's') {
		size_t n = strlen(cell);
		if (n > (size_t)c.size) fail("column %d: text longer than %d bytes", column + 1, c.size);
		put(b, cell, n);
		for (; n < (size_t)c.size; n++) put(b, "", 1);
		return;
	}
	if (*cell == '\0') { put32(b, 0); return; }
	if (c.type == 'u') {
		unsigned long v = strtoul(cell, &end, 10);
		if (*end != '\0' || errno != 0 || v > 0xFFFFFFFFul || strchr(cell, '-') != NULL) fail("column %d: not a uint: %s", column + 1, cell);
		put32(b, (uint32_t)v);
	} else if (c.type == 'i') {
		long v = strtol(cell, &end, 10);
		if (*end != '\0' || errno != 0 || v < INT32_MIN || v > INT32_MAX) fail("column %d: not an int: %s", column + 1, cell);
		put32(b, (uint32_t)(int32_t)v);
	} else {
		float v = strtof(cell, &end);
		uint32_t bits;
		if (*end != '\0' || errno != 0) fail("column %d: not a float: %s", column + 1, cell);
		memcpy(&bits, &v, 4);
		put32(b, bits);
	}
}

/* The asset made from one CSV file: its name and bytes. */
static Buf makeAsset(const char *path, const char *prefix, Buf *name)
{
	Buf text = readFile(path);
	const char *p = (const char *)text.data, *end = p + text.len;
	const char *base = strrchr(path, '/') != NULL ? strrchr(path, '/') + 1 : path;
	Row row = { 0 };
	Column *cols = NULL;
	int colCount = 0;
	s_file = path;
	s_line = 1;
	if (text.len >= 3 && memcmp(p, "\xEF\xBB\xBF", 3) == 0) p += 3;
	while (p < end && (*p == '\r' || *p == '\n')) { if (*p == '\n') s_line++; p++; }
	while (end > p && (end[-1] == '\r' || end[-1] == '\n')) end--;
	name->len = 0;
	put(name, prefix, strlen(prefix));
	if (nextRow(&p, end, &row) && row.count > 1 && strchr(row.cell[1], ':') != NULL) colCount = parseColumns(&row, &cols);
	if (colCount == 0) {
		put(name, base, strlen(base));
		free(row.cell);
		free(row.text.data);
		return text;
	}
	size_t stem = strlen(base) > 4 && strcmp(base + strlen(base) - 4, ".csv") == 0 ? strlen(base) - 4 : strlen(base);
	put(name, base, stem);
	put(name, ".bytes", 6);
	Buf out = { 0 };
	uint32_t records = 0;
	put32(&out, 0);
	while (nextRow(&p, end, &row)) {
		s_line++;
		if (row.count == 1 && row.cell[0][0] == '\0') continue;
		if (row.count > colCount) fail("%d cells, but row 0 names %d columns", row.count, colCount);
		for (int i = 0; i < colCount; i++) putCell(&out, cols[i], i < row.count ? row.cell[i] : "", i);
		records++;
	}
	for (int i = 0; i < 4; i++) out.data[i] = (unsigned char)(records >> (8 * i));
	free(cols);
	free(row.cell);
	free(row.text.data);
	free(text.data);
	return out;
}

int main(int argc, char **argv)
{
	Buf bundle = { 0 }, name = { 0 };
	char head[64];
	s_file = "TablePack";
	if (argc < 3) fail("usage: TablePack OUT PREFIX FILE.csv...");
	for (int i = 3; i < argc; i++) {
		Buf asset = makeAsset(argv[i], argv[2], &name);
		snprintf(head, sizeof head, "%zu ", asset.len);
		put(&bundle, head, strlen(head));
		put(&bundle, name.data, name.len);
		put(&bundle, "\n", 1);
		put(&bundle, asset.data, asset.len);
		free(asset.data);
	}

	/* The wrapper: the bundle through the library's byte encryption. */
	unsigned char *wrapped = NULL;
	int size = (int)bundle.len;
	AVu6LlfDM5VGE9FySqt0bKEe09kDBAaC(size);
	QMvi4C3EiBycQXHDt0MQdlBKi3Dlu5AJ(bundle.data != NULL ? bundle.data : (unsigned char *)"", size, &wrapped);

	s_file = argv[1];
	s_line = 0;
	size_t pathLen = strlen(argv[1]);
	char *temp = malloc(pathLen + 5);
	memcpy(temp, argv[1], pathLen);
	memcpy(temp + pathLen, ".tmp", 5);
	FILE *f = fopen(temp, "wb");
	if (f == NULL || fwrite(wrapped, 1, (size_t)size, f) != (size_t)size || fclose(f) != 0) fail("cannot write: %s", strerror(errno));
	if (rename(temp, argv[1]) != 0) fail("cannot write: %s", strerror(errno));
	rEcHr4nXEQ7clsmorFWc7upUVzNn0D3g();
	return 0;
}
