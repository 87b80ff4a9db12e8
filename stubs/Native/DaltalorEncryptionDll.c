/*
 * Stand-in for the native library "DaltalorEncryptionDll" (src/Network/Ninja.cs), whose original
 * cannot be had. It exports the five entry points that Ninja.cs imports, with its own simple
 * scheme for the network body:
 * - encrypt (f4cd...) and decrypt (f029...) take the data, its length, an AlgorithmResult and a key
 *   (its bytes up to a zero byte). They XOR the data with a keystream: the seed is the FNV-1a hash
 *   (32 bits) of the key bytes, each step state = state * 1664525 + 1013904223, and each byte is
 *   XORed with the top byte of the state. So both are the same operation and reverse each other.
 *   The result is a new buffer of the same length in m_data / m_size, m_resultCode 0 (success);
 *   the caller hands it back with df1a... (which frees it and resets the result).
 * - with a NULL key the library's own key is used: for encrypting the one set by fa73..., for
 *   decrypting the one set by b12a..., both DEFAULT_KEY until set.
 */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

#define EXPORT __attribute__((visibility("default")))

enum {
	E_ALGO_RESULT_SUCCESS,
	E_ALGO_RESULT_OUT_OF_MEMORY,
	E_ALGO_RESULT_ERROR,
	E_ALGO_RESULT_BROKEN,
	E_ALGO_RESULT_INVALID_VERSION,
	E_ALGO_RESULT_INVALID_ARGS,
	E_ALGO_RESULT_NOTSET,
};

typedef struct {
	void *m_data;
	int32_t m_size;
	int32_t m_resultCode;
} AlgorithmResult;

#define DEFAULT_KEY "stand-in body key"
#define KEY_MAX 256
static unsigned char s_encryptKey[KEY_MAX + 1] = DEFAULT_KEY;
static unsigned char s_decryptKey[KEY_MAX + 1] = DEFAULT_KEY;

static int cipher(const unsigned char *data, int size, AlgorithmResult *result, const unsigned char *key)
{
	if (result == NULL) return 0;
	if (size < 0 || (data == NULL && size > 0)) {
		result->m_resultCode = E_ALGO_RESULT_INVALID_ARGS;
		return 0;
	}
	unsigned char *out = malloc(size > 0 ? (size_t)size : 1);
	if (out == NULL) {
		result->m_resultCode = E_ALGO_RESULT_OUT_OF_MEMORY;
		return 0;
	}
	uint32_t state = 2166136261u;
	for (const unsigned char *k = key; *k != 0; k++) state = (state ^ *k) * 16777619u;
	for (int i = 0; i < size; i++) {
		state = state * 1664525u + 1013904223u;
		out[i] = data[i] ^ (unsigned char)(state >> 24);
	}
	result->m_data = out;
	result->m_size = size;
	result->m_resultCode = E_ALGO_RESULT_SUCCESS;
	return 1;
}

/* Encrypt. */
EXPORT int f4cd204eef21439eb29f99d340f98f23(const unsigned char *data, int size, AlgorithmResult *result, const unsigned char *key)
{
	return cipher(data, size, result, key != NULL ? key : s_encryptKey);
}

/* Decrypt. */
EXPORT int f0297468f8ed440f9c71a8e9df0fb8f3(const unsigned char *data, int size, AlgorithmResult *result, const unsigned char *key)
{
	return cipher(data, size, result, key != NULL ? key : s_decryptKey);
}

/* Frees a result's buffer and resets it. */
EXPORT void df1a49a412164376b7aec5d77026f248(AlgorithmResult *result)
{
	if (result == NULL) return;
	free(result->m_data);
	result->m_data = NULL;
	result->m_size = 0;
	result->m_resultCode = E_ALGO_RESULT_NOTSET;
}

static int setKey(unsigned char *slot, const unsigned char *key, int size)
{
	if (key == NULL || size <= 0 || size > KEY_MAX || memchr(key, 0, (size_t)size) != NULL) return 0;
	memcpy(slot, key, (size_t)size);
	slot[size] = 0;
	return 1;
}

/* Sets the key that encrypting uses when it is given none. */
EXPORT int fa73ea02277a473dae14ae9082e9bdeb(const unsigned char *key, int size) { return setKey(s_encryptKey, key, size); }

/* Sets the key that decrypting uses when it is given none. */
EXPORT int b12a389df57c4e3c9e72b3c807109847(const unsigned char *key, int size) { return setKey(s_decryptKey, key, size); }
