/* Stand-in for the Windows CE coredll.dll functions MiviLor calls by DllImport
   (ShowWindow, SetWindowPos, keybd_event, GetDeviceUniqueID). Mono loads it as libcoredll.so. */
#include <stdio.h>
#include <stdint.h>
#include <string.h>
#include <unistd.h>

#define VK_END 115
#define KEYEVENTF_KEYUP 2

static void (*end_key_handler)(void);

void StubSetEndKeyHandler(void (*cb)(void))
{
	end_key_handler = cb;
}

int ShowWindow(void *hwnd, int cmd)
{
	fprintf(stderr, "coredll: ShowWindow(%p, %d)\n", hwnd, cmd);
	return 1;
}

int SetWindowPos(void *hwnd, int after, int x, int y, int cx, int cy, unsigned flags)
{
	fprintf(stderr, "coredll: SetWindowPos(%p, %d, %d, %d, %d, %d, 0x%x)\n", hwnd, after, x, y, cx, cy, flags);
	return 1;
}

void keybd_event(unsigned char vk, unsigned char scan, int flags, int extra)
{
	fprintf(stderr, "coredll: keybd_event(%d, %d, %d, %d)\n", vk, scan, flags, extra);
	if (vk == VK_END && !(flags & KEYEVENTF_KEYUP) && end_key_handler)
		end_key_handler();
}

static void mix(uint32_t h[5], const unsigned char *p, size_t n)
{
	for (size_t i = 0; i < n; i++)
		for (int k = 0; k < 5; k++)
		{
			h[k] = (h[k] ^ p[i]) * 0x01000193u;
			h[k] ^= h[(k + 1) % 5] >> 13;
		}
}

/* A stable 20-byte ID from this machine's identity and the caller's application data. */
int GetDeviceUniqueID(const unsigned char *appdata, int cbAppData, int version, unsigned char *out, uint32_t *outlen)
{
	char machine[256] = "";
	FILE *f = fopen("/etc/machine-id", "r");
	if (!f || !fgets(machine, sizeof machine, f))
		gethostname(machine, sizeof machine - 1);
	if (f)
		fclose(f);
	uint32_t h[5] = { 0x811c9dc5u, 0x67452301u, 0xefcdab89u, 0x98badcfeu, 0x10325476u };
	mix(h, (const unsigned char *)machine, strlen(machine));
	if (appdata && cbAppData > 0)
		mix(h, appdata, (size_t)cbAppData);
	for (int r = 0; r < 4; r++)
		for (int k = 0; k < 5; k++)
		{
			h[k] ^= h[(k + 4) % 5] + 0x9e3779b9u + (h[k] << 6) + (h[k] >> 2);
			h[k] *= 0x85ebca6bu;
			h[k] ^= h[k] >> 16;
		}
	if (!out || !outlen || *outlen < 20)
	{
		if (outlen)
			*outlen = 20;
		return 0x8007007A; /* ERROR_INSUFFICIENT_BUFFER as HRESULT */
	}
	for (int k = 0; k < 5; k++)
		for (int b = 0; b < 4; b++)
			out[k * 4 + b] = (unsigned char)(h[k] >> (24 - 8 * b));
	*outlen = 20;
	fprintf(stderr, "coredll: GetDeviceUniqueID(%d bytes of app data, version %d)\n", cbAppData, version);
	return 0;
}
