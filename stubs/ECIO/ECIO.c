/*
 * Stand-in for ECIO.dll, the vendor driver library through which IOdriverEC reads and writes the
 * embedded controller's RAM. It keeps a plain EC RAM of 256 pages of 256 bytes in memory, so what
 * is written to a page and address is read back from it. Build: gcc -shared -fPIC -o libECIO.so ECIO.c
 */
static unsigned char ec_ram[256][256];

/* The stand-in has no driver to load or unload. */
void LoadDriver(void)
{
}

void UnloadDriver(void)
{
}

int OemSetECRAMPage(unsigned char port, unsigned char page, unsigned char address, unsigned char data)
{
    (void)port;
    ec_ram[page][address] = data;
    return 1;
}

void OemGetECRAMPage(unsigned char port, unsigned char page, unsigned char address, unsigned char *data)
{
    (void)port;
    *data = ec_ram[page][address];
}
