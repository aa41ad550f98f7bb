/* Stand-in for the Windows advapi32.dll CryptoAPI functions the suite calls (mapped by <dllmap> in the
 * calling assembly's .dll.config; DBConnFileLib's Crypt encrypts the server connection file with them).
 * There is no key container here: every context has its signature and exchange key pairs, so
 * CryptGetUserKey and CryptGenKey hand out a placeholder key. The session keys are real, as on
 * Windows' default PROV_RSA_FULL provider (Microsoft Strong Cryptographic Provider): an MD5 hash
 * (CALG_MD5) and an RC4 key (CALG_RC4) derived from it with the default 128-bit length and no salt,
 * so a file written here reads back the same way. */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <errno.h>

#define CALG_MD5 0x8003u
#define CALG_RC4 0x6801u
#define NTE_BAD_ALGID ((int)0x80090008u)
#define NTE_BAD_HASH ((int)0x80090002u)

typedef struct { uint32_t a, b, c, d; uint64_t len; unsigned char buf[64]; } md5_ctx;
typedef struct { md5_ctx md5; } hash_obj;
typedef struct { unsigned char key[16]; unsigned char s[256]; int i, j; } key_obj;

static int provider_token;
static key_obj user_key;

/* ---- MD5 (RFC 1321) ---- */
static const uint32_t md5_k[64] = {
    0xd76aa478,0xe8c7b756,0x242070db,0xc1bdceee,0xf57c0faf,0x4787c62a,0xa8304613,0xfd469501,
    0x698098d8,0x8b44f7af,0xffff5bb1,0x895cd7be,0x6b901122,0xfd987193,0xa679438e,0x49b40821,
    0xf61e2562,0xc040b340,0x265e5a51,0xe9b6c7aa,0xd62f105d,0x02441453,0xd8a1e681,0xe7d3fbc8,
    0x21e1cde6,0xc33707d6,0xf4d50d87,0x455a14ed,0xa9e3e905,0xfcefa3f8,0x676f02d9,0x8d2a4c8a,
    0xfffa3942,0x8771f681,0x6d9d6122,0xfde5380c,0xa4beea44,0x4bdecfa9,0xf6bb4b60,0xbebfbc70,
    0x289b7ec6,0xeaa127fa,0xd4ef3085,0x04881d05,0xd9d4d039,0xe6db99e5,0x1fa27cf8,0xc4ac5665,
    0xf4292244,0x432aff97,0xab9423a7,0xfc93a039,0x655b59c3,0x8f0ccc92,0xffeff47d,0x85845dd1,
    0x6fa87e4f,0xfe2ce6e0,0xa3014314,0x4e0811a1,0xf7537e82,0xbd3af235,0x2ad7d2bb,0xeb86d391 };
static const int md5_r[64] = {
    7,12,17,22,7,12,17,22,7,12,17,22,7,12,17,22, 5,9,14,20,5,9,14,20,5,9,14,20,5,9,14,20,
    4,11,16,23,4,11,16,23,4,11,16,23,4,11,16,23, 6,10,15,21,6,10,15,21,6,10,15,21,6,10,15,21 };

static void md5_block(md5_ctx *c, const unsigned char *p)
{
    uint32_t w[16], a = c->a, b = c->b, cc = c->c, d = c->d, f, t;
    int i, g;
    for (i = 0; i < 16; i++)
        w[i] = p[i*4] | (p[i*4+1] << 8) | (p[i*4+2] << 16) | ((uint32_t)p[i*4+3] << 24);
    for (i = 0; i < 64; i++) {
        if (i < 16)      { f = (b & cc) | (~b & d); g = i; }
        else if (i < 32) { f = (d & b) | (~d & cc); g = (5*i + 1) % 16; }
        else if (i < 48) { f = b ^ cc ^ d;          g = (3*i + 5) % 16; }
        else             { f = cc ^ (b | ~d);       g = (7*i) % 16; }
        t = d; d = cc; cc = b;
        f += a + md5_k[i] + w[g];
        b += (f << md5_r[i]) | (f >> (32 - md5_r[i]));
        a = t;
    }
    c->a += a; c->b += b; c->c += cc; c->d += d;
}

static void md5_update(md5_ctx *c, const unsigned char *p, size_t n)
{
    while (n--) {
        c->buf[c->len++ % 64] = *p++;
        if (c->len % 64 == 0) md5_block(c, c->buf);
    }
}

static void md5_final(md5_ctx c, unsigned char out[16])
{
    uint64_t bits = c.len * 8;
    unsigned char pad = 0x80, zero = 0, lb[8];
    int i;
    md5_update(&c, &pad, 1);
    while (c.len % 64 != 56) md5_update(&c, &zero, 1);
    for (i = 0; i < 8; i++) lb[i] = (unsigned char)(bits >> (8*i));
    md5_update(&c, lb, 8);
    for (i = 0; i < 4; i++) {
        out[i] = (unsigned char)(c.a >> (8*i)); out[4+i] = (unsigned char)(c.b >> (8*i));
        out[8+i] = (unsigned char)(c.c >> (8*i)); out[12+i] = (unsigned char)(c.d >> (8*i));
    }
}

/* ---- RC4 ---- */
static void rc4_reset(key_obj *k)
{
    int i, j = 0;
    unsigned char t;
    for (i = 0; i < 256; i++) k->s[i] = (unsigned char)i;
    for (i = 0; i < 256; i++) {
        j = (j + k->s[i] + k->key[i % 16]) & 255;
        t = k->s[i]; k->s[i] = k->s[j]; k->s[j] = t;
    }
    k->i = k->j = 0;
}

static void rc4_crypt(key_obj *k, unsigned char *data, uint32_t n, int final)
{
    unsigned char t;
    while (n--) {
        k->i = (k->i + 1) & 255;
        k->j = (k->j + k->s[k->i]) & 255;
        t = k->s[k->i]; k->s[k->i] = k->s[k->j]; k->s[k->j] = t;
        *data++ ^= k->s[(k->s[k->i] + k->s[k->j]) & 255];
    }
    if (final) rc4_reset(k);   /* a stream key starts over after the final block */
}

/* ---- the called functions ---- */
int CryptAcquireContextA(void **phProv, const char *container, const char *provider,
                         uint32_t provType, uint32_t flags)
{
    (void)container; (void)provider; (void)provType; (void)flags;
    *phProv = &provider_token;
    return 1;
}

int CryptReleaseContext(void *hProv, uint32_t flags) { (void)hProv; (void)flags; return 1; }

int CryptGetUserKey(void *hProv, uint32_t keySpec, void **phUserKey)
{
    (void)hProv; (void)keySpec;
    *phUserKey = &user_key;
    return 1;
}

int CryptGenKey(void *hProv, uint32_t algid, uint32_t flags, void **phKey)
{
    (void)hProv; (void)algid; (void)flags;
    *phKey = &user_key;
    return 1;
}

int CryptDestroyKey(void *hKey)
{
    if (hKey != &user_key) free(hKey);
    return 1;
}

int CryptCreateHash(void *hProv, uint32_t algid, void *hKey, uint32_t flags, void **phHash)
{
    hash_obj *h;
    (void)hProv; (void)hKey; (void)flags;
    if (algid != CALG_MD5) { errno = NTE_BAD_ALGID; return 0; }
    h = calloc(1, sizeof(hash_obj));
    h->md5.a = 0x67452301; h->md5.b = 0xefcdab89; h->md5.c = 0x98badcfe; h->md5.d = 0x10325476;
    *phHash = h;
    return 1;
}

int CryptHashData(void *hHash, const unsigned char *data, uint32_t len, uint32_t flags)
{
    (void)flags;
    md5_update(&((hash_obj *)hHash)->md5, data, len);
    return 1;
}

int CryptDestroyHash(void *hHash) { free(hHash); return 1; }

int CryptDeriveKey(void *hProv, uint32_t algid, void *hBaseData, uint32_t flags, void **phKey)
{
    key_obj *k;
    (void)hProv; (void)flags;
    if (algid != CALG_RC4) { errno = NTE_BAD_ALGID; return 0; }
    if (hBaseData == NULL) { errno = NTE_BAD_HASH; return 0; }
    k = calloc(1, sizeof(key_obj));
    md5_final(((hash_obj *)hBaseData)->md5, k->key);
    rc4_reset(k);
    *phKey = k;
    return 1;
}

int CryptEncrypt(void *hKey, void *hHash, int final, uint32_t flags, unsigned char *data,
                 uint32_t *dataLen, uint32_t bufLen)
{
    (void)hHash; (void)flags; (void)bufLen;
    rc4_crypt((key_obj *)hKey, data, *dataLen, final);
    return 1;
}

int CryptDecrypt(void *hKey, void *hHash, int final, uint32_t flags, unsigned char *data,
                 uint32_t *dataLen)
{
    (void)hHash; (void)flags;
    rc4_crypt((key_obj *)hKey, data, *dataLen, final);
    return 1;
}
