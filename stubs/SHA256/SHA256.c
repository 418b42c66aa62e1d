/*
 * Stand-in for SHA256.dll, the native library that MainViewModel.ClientRun calls for the
 * launcher token. It exports SHA256(data, outdata): outdata receives the 64 lower-case hex
 * characters of the SHA-256 digest of the NUL-terminated string data, and a NUL.
 * The hashing itself is OpenSSL's libcrypto. Build commands: see README.md.
 */
#include <stdio.h>
#include <string.h>
#include <openssl/evp.h>

#ifdef _WIN32
#define SHA256_EXPORT __declspec(dllexport)
#else
#define SHA256_EXPORT
#endif

SHA256_EXPORT void SHA256(const char *data, char *outdata)
{
    unsigned char digest[EVP_MAX_MD_SIZE];
    unsigned int length = 0;
    unsigned int i;

    EVP_Digest(data, strlen(data), digest, &length, EVP_sha256(), NULL);
    for (i = 0; i < length; i++)
    {
        sprintf(outdata + i * 2, "%02x", digest[i]);
    }
    outdata[length * 2] = '\0';
}
