/*
 * Stand-in for the native library "IdzPlugin" (src/Network/KeyConvert.cs), whose original cannot be
 * had. It exports the four entry points that KeyConvert.cs imports, with its own simple scheme:
 * - GetKeyInfoNative writes the library's key, KEY_LEN ASCII characters and a zero byte.
 * - DecryptNative works in place: each character of the Base64 alphabet (A-Z a-z 0-9 + / =, 65
 *   characters, in that order) at position i is moved back in that alphabet by
 *   key[i % KEY_LEN] % 65 places; other bytes stay. The key is KEY_LEN bytes (KeyConvert passes
 *   the key's characters without a zero byte).
 * - TransformNative, with the same arguments, moves forward by the same amount: it is the exact
 *   reverse of DecryptNative (the sending side, e.g. a server).
 * - HashNative XORs the hash buffer with a keystream seeded by both arrays, so applying it twice
 *   with the same arrays gives the buffer back: the sender masks with the same call.
 * A string that KeyConvert decodes to text T (n bytes, n <= 255) is made so: the bytes
 * hr[5] (random), L = {n}, lr[2] (random), D = T, dr[2n] (random), after Hash(hr, lr, L) and
 * Hash(hr, dr, D); then Base64; then TransformNative with the key from GetKeyInfoNative.
 */
#include <stdint.h>
#include <string.h>

#define EXPORT __attribute__((visibility("default")))

#define KEY_LEN 64
static const char KEY[KEY_LEN + 1] = "7f3c9a1e5b2d8046c1e9a7f35d0b4c286e1a9f7c3b5d2e8041c6a9f7e3d5b1c0";
static const char ALPHABET[] = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789+/=";

/* GetKeyInfoNative: false when the buffer cannot hold the key and its zero byte. */
EXPORT int PMPrOJxUBiOG5igp5hT5SJcmUfvIlUFb(char *info, int size)
{
	if (info == NULL || size <= KEY_LEN) return 0;
	memcpy(info, KEY, KEY_LEN + 1);
	return 1;
}

/* HashNative: hash ^= keystream (FNV-1a of array1 then array2 as the seed of a linear congruential
 * generator; each byte is the top byte of the next state). */
EXPORT void gniWaSHRAwb3rpC54bOaKrUroGDILeVY(const unsigned char *array1, int array1Length,
		const unsigned char *array2, int array2Length, unsigned char *hash, int hashSize)
{
	uint32_t state = 2166136261u;
	for (int i = 0; i < array1Length; i++) state = (state ^ array1[i]) * 16777619u;
	for (int i = 0; i < array2Length; i++) state = (state ^ array2[i]) * 16777619u;
	for (int i = 0; i < hashSize; i++) {
		state = state * 1664525u + 1013904223u;
		hash[i] ^= (unsigned char)(state >> 24);
	}
}

static int shift(unsigned char *array, int length, const unsigned char *key, int direction)
{
	if (array == NULL || key == NULL || length < 0) return 0;
	for (int i = 0; i < length; i++) {
		const char *p = array[i] != 0 ? strchr(ALPHABET, array[i]) : NULL;
		if (p == NULL) continue;
		int index = (int)(p - ALPHABET) + direction * (key[i % KEY_LEN] % 65);
		array[i] = (unsigned char)ALPHABET[(index % 65 + 65) % 65];
	}
	return 1;
}

/* TransformNative: the forward step, in place. */
EXPORT int lfqg8xJWcj1A3rPhBYvcmfFmWybnrxuJ(unsigned char *array1, int array1Length, const unsigned char *array2)
{
	return shift(array1, array1Length, array2, 1);
}

/* DecryptNative: the reverse step, in place. */
EXPORT int kwPKyIb31tQ2qBcXrqtbCt8oaAzrfoZk(unsigned char *srcArray, int srcArrayLength, const unsigned char *key)
{
	return shift(srcArray, srcArrayLength, key, -1);
}
