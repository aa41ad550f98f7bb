/* Stand-in for the telephony (TAPI) half of NodeTalk2's native code, which dialled modems through
 * Windows TAPI. This machine has no telephony lines: the line count is 0, no line has a name, no call
 * is made and there is no COM handle. Mapped by <dllmap dll="TAPI"> in NodeTalk2.dll.config. */
#include <stdint.h>

unsigned int TAPIGetAddressCount(void)
{
    return 0;
}

unsigned char TAPIGetAddressInfo(unsigned int address, uint16_t *name, unsigned int size, int *info)
{
    (void)address;
    (void)info;
    if (name && size)
        name[0] = 0;
    return 0;
}

int TAPICall(unsigned int address, const uint16_t *number, int length)
{
    (void)address;
    (void)number;
    (void)length;
    return 0;
}

unsigned int TAPIGetCOMHandle(void)
{
    return 0xFFFFFFFFu;
}

void TAPIGetConnectionInfo(unsigned int address, unsigned int *computerToModem, unsigned int *modemToModem)
{
    (void)address;
    *computerToModem = 0;
    *modemToModem = 0;
}

void TAPIDisconnect(void)
{
}

void TAPIStop(void)
{
}
