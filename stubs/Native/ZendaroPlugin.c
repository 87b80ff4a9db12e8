/*
 * Stand-in for the native library "ZendaroPlugin" (src/Game/Utility/Plugin.cs), whose original
 * cannot be had. It exports the entry points that Plugin.cs imports, with its own simple scheme:
 * - values (int, uint, long, ulong, float): the bits are multiplied by an odd constant and rotated;
 *   decrypting rotates back and multiplies by the inverse. Zero stays zero, so a default(ValueInt)
 *   field reads as 0.
 * - byte buffers: XOR with a keystream (one key for the plain pair, another for the Alt pair). The
 *   result has the input's length and lies in a buffer that the library owns from the Prepare call
 *   to the Release call of the same kind; the caller copies it out before the Release call.
 * - the file loader reads the named file as it is.
 */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <stdio.h>

#define EXPORT __attribute__((visibility("default")))

static const uint32_t MUL32 = 0x9E3779B1u;
static const uint64_t MUL64 = 0x9E3779B97F4A7C15ull;

static uint32_t inverse32(uint32_t a) { uint32_t x = a; for (int i = 0; i < 5; i++) x *= 2u - a * x; return x; }
static uint64_t inverse64(uint64_t a) { uint64_t x = a; for (int i = 0; i < 6; i++) x *= 2u - a * x; return x; }

static uint32_t enc32(uint32_t v) { v *= MUL32; return (v << 13) | (v >> 19); }
static uint32_t dec32(uint32_t v) { v = (v >> 13) | (v << 19); return v * inverse32(MUL32); }
static uint64_t enc64(uint64_t v) { v *= MUL64; return (v << 29) | (v >> 35); }
static uint64_t dec64(uint64_t v) { v = (v >> 29) | (v << 35); return v * inverse64(MUL64); }

/* NativeGetStatus: 0, the library is loaded and ready. */
EXPORT int y7q0qKKLoMDspVhcQ2GuKONQJn9v4gl6(void) { return 0; }

/* NativeLoadFile: reads len bytes of the named file (zero-filled past its end, with one more zero
 * byte after them). The buffer is the library's until the next call; NULL when the file cannot be
 * opened. */
static unsigned char *s_loaded = NULL;
EXPORT unsigned char *JIGj2hqYZ69oVHkPAJYBtxUoDcioAJsf(const char *filename, int len)
{
	free(s_loaded);
	s_loaded = NULL;
	FILE *f = fopen(filename, "rb");
	if (f == NULL || len < 0) { if (f) fclose(f); return NULL; }
	s_loaded = calloc((size_t)len + 1, 1);
	if (s_loaded != NULL) fread(s_loaded, 1, (size_t)len, f);
	fclose(f);
	return s_loaded;
}

EXPORT int32_t jtohMGqvbqzts7TBXrbWtOXPtJsh2LDY(int32_t value) { return (int32_t)enc32((uint32_t)value); }
EXPORT int32_t FcAJquq7wfLawT2TfSUxRSkhUuj3go28(int32_t crypt) { return (int32_t)dec32((uint32_t)crypt); }
EXPORT uint32_t kRHB8p9PldPVylcwLYOBFznVrjXCZKun(uint32_t value) { return enc32(value); }
EXPORT uint32_t e21guBbCzrQUFxUVDk8FxJPxnfYFKaZY(uint32_t crypt) { return dec32(crypt); }
EXPORT int64_t ByjdW1nwq5cKVxbLRsbCQ2RC2HURNP96(int64_t value) { return (int64_t)enc64((uint64_t)value); }
EXPORT int64_t fqnTxA61xmblkTBJ6jH11x3UHBIsYEbJ(int64_t crypt) { return (int64_t)dec64((uint64_t)crypt); }
EXPORT uint64_t ppyQCsZJsCXH2Lz7T6J7gJ5lID6pBWVJ(uint64_t value) { return enc64(value); }
EXPORT uint64_t I0hlyQgdG8sEooowGFVnvSr12GBKo9io(uint64_t crypt) { return dec64(crypt); }

EXPORT float mye9ttlA8FkuqaPxnRaryK6bmMfPNx2P(float value)
{
	uint32_t bits; float ret;
	memcpy(&bits, &value, 4); bits = enc32(bits); memcpy(&ret, &bits, 4);
	return ret;
}
EXPORT float kvWyIQ020esPp2ijX4iAZNU57hgOkFUf(float crypt)
{
	uint32_t bits; float ret;
	memcpy(&bits, &crypt, 4); bits = dec32(bits); memcpy(&ret, &bits, 4);
	return ret;
}

/* Byte buffers: one buffer for each of the four kinds, sized by its Prepare call. */
typedef struct { unsigned char *data; size_t size; } Buffer;
static Buffer s_enc, s_dec, s_encAlt, s_decAlt;

static void prepare(Buffer *b, int size)
{
	free(b->data);
	b->size = size > 0 ? (size_t)size : 0;
	b->data = malloc(b->size + 1);
}

static void release(Buffer *b)
{
	free(b->data);
	b->data = NULL;
	b->size = 0;
}

/* XOR with a keystream from a linear congruential generator seeded with the key; the same call
 * encrypts and decrypts. */
static int transform(Buffer *b, uint32_t key, const unsigned char *src, int size, unsigned char **ret)
{
	if (size < 0) size = 0;
	if (b->data == NULL || b->size < (size_t)size) prepare(b, size);
	uint32_t state = key;
	for (int i = 0; i < size; i++) {
		state = state * 1664525u + 1013904223u;
		b->data[i] = src[i] ^ (unsigned char)(state >> 24);
	}
	*ret = b->data;
	return size;
}

#define KEY_BYTES 0x5A3C96E1u
#define KEY_BYTES_ALT 0xC70F1B2Du

EXPORT void AVu6LlfDM5VGE9FySqt0bKEe09kDBAaC(int size) { prepare(&s_enc, size); }
EXPORT void rEcHr4nXEQ7clsmorFWc7upUVzNn0D3g(void) { release(&s_enc); }
EXPORT void zeAhyVyOiWmARd1Nf4MptXUNXNfuLaMF(int size) { prepare(&s_dec, size); }
EXPORT void W1XztMxh4iZzJKpiRtDU4xbKoeLY9MOj(void) { release(&s_dec); }
EXPORT int QMvi4C3EiBycQXHDt0MQdlBKi3Dlu5AJ(const unsigned char *values, int size, unsigned char **retCrypt) { return transform(&s_enc, KEY_BYTES, values, size, retCrypt); }
EXPORT int wsecWZ8YpG4Er4DliR4BQF51Xf2qSnjC(const unsigned char *crypt, int size, unsigned char **retData) { return transform(&s_dec, KEY_BYTES, crypt, size, retData); }

EXPORT void GoyDly6AHyerHsrihop5SenqUjhoLfq7(int size) { prepare(&s_encAlt, size); }
EXPORT void lqaPJBf9Ef79fY4h5xskznuylBtK8Ro8(void) { release(&s_encAlt); }
EXPORT void adsUipZqGTqaJ7gWOX0SztrDXDC3srqT(int size) { prepare(&s_decAlt, size); }
EXPORT void SN0MsPtRxAt1TKk4P9srg8oS0vGZudnl(void) { release(&s_decAlt); }
EXPORT int sgmbwpScLZU1tRFHbCGSogb4um9QV6m9(const unsigned char *values, int size, unsigned char **retCrypt) { return transform(&s_encAlt, KEY_BYTES_ALT, values, size, retCrypt); }
EXPORT int O8M6khHWJZWrYv7Xwp5Hfvy1XDz2LOQX(const unsigned char *crypt, int size, unsigned char **retData) { return transform(&s_decAlt, KEY_BYTES_ALT, crypt, size, retData); }
