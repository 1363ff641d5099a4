/* Stand-in for the device SDK's native library (native-lib) that MetaSDKUtil calls: the SDK's cache
   files are plain files at the path given, read back into a buffer that the caller frees; a message
   for C# goes to the delegate C# handed over. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef void (*ReadByteDelegate)(const void *message, int size);
static ReadByteDelegate s_delegate;

void InitCSharpDelegate(ReadByteDelegate func) { s_delegate = func; }

void HelloCppToCs(const char *message)
{
    if (s_delegate && message)
        s_delegate(message, (int)strlen(message));
}

void SendBytesToNative(const unsigned char *buffer, int size, const char *name, int loginType)
{
    FILE *f = name ? fopen(name, "wb") : NULL;
    if (!f)
        return;
    if (size > 0)
        fwrite(buffer, 1, (size_t)size, f);
    fclose(f);
}

/* The file's bytes in a new buffer; 0 (and no buffer) when it cannot be read or is empty. */
int ReadBytesFromNative(const char *path, unsigned char **out)
{
    *out = NULL;
    FILE *f = path ? fopen(path, "rb") : NULL;
    if (!f)
        return 0;
    long size = fseek(f, 0, SEEK_END) == 0 ? ftell(f) : -1;
    if (size > 0 && size < 0x7fffffff && fseek(f, 0, SEEK_SET) == 0 && (*out = malloc((size_t)size))
        && fread(*out, 1, (size_t)size, f) != (size_t)size)
    {
        free(*out);
        *out = NULL;
    }
    fclose(f);
    return *out ? (int)size : 0;
}

void FreeNativeMemory(void *buffer) { free(buffer); }

/* There is no application package here: an asset path is read as a file. */
int NativeReadReadAssetsBytes(const char *apkPath, unsigned char **out) { return ReadBytesFromNative(apkPath, out); }

void NativeReadReleaseBytes(void *buffer) { free(buffer); }
