/*
 * Stand-in for the analog-output module's native driver pac_i8028U_UWP_x64.dll and for the
 * modules it drives, so that pac8028U runs without the hardware. It is not the real driver.
 * Slots 0 to 7 each hold an 8-channel module (channels 0 to 7). Range codes: 0 = -10 V to +10 V,
 * 1 = 0 V to +10 V, 2 = 0 mA to +20 mA, 3 = +4 mA to +20 mA. Hex code = round(value * 32767 /
 * full scale), full scale being 10 V or 20 mA.
 * Status codes:
 *    0  OK
 *   -1  no module in the slot, or the slot has not been through Init
 *   -2  channel outside 0 to 7
 *   -3  range code outside 0 to 3
 *   -4  value (or the value of a hex code) outside the range
 *   -5  live output refused: the watchdog has timed out and overwrite is not 1
 *   -6  FRAM block outside 0 to 3 or address outside 0 to 255
 * GetModuleWDTStatus returns 1 when timed out, 0 when not, -1 for a slot that is not ready.
 */
#include <math.h>
#include <stdint.h>
#include <string.h>
#include <time.h>

#define OK 0
#define ERR_SLOT -1
#define ERR_CHANNEL -2
#define ERR_RANGE -3
#define ERR_VALUE -4
#define ERR_WDT -5
#define ERR_FRAM -6

static const double range_low[4] = { -10.0, 0.0, 0.0, 4.0 };
static const double range_high[4] = { 10.0, 10.0, 20.0, 20.0 };

typedef struct { int16_t range; float value; } store_t;

typedef struct {
    int ready;
    store_t live[8], power_on[8], safe[8];
    int16_t last_output_status, power_on_enable, wdt_enable, wdt_timed_out;
    uint32_t wdt_timeout;
    int32_t wdt_overwrite;
    double wdt_started;
    uint8_t fram[4][256];
} module_t;

static module_t modules[8];

static double now_ms(void)
{
    struct timespec t;
    clock_gettime(CLOCK_MONOTONIC, &t);
    return t.tv_sec * 1000.0 + t.tv_nsec / 1e6;
}

/* The ready module of a slot, its watchdog checked first; NULL when there is none. */
static module_t *ready(int slot)
{
    module_t *m;
    if (slot < 0 || slot > 7 || !modules[slot].ready)
        return NULL;
    m = &modules[slot];
    if (m->wdt_enable && !m->wdt_timed_out && now_ms() - m->wdt_started > m->wdt_timeout) {
        m->wdt_timed_out = 1;
        memcpy(m->live, m->safe, sizeof m->live);
    }
    return m;
}

/* While the watchdog has timed out, live output writes are refused unless overwrite is 1. */
static int live_refused(const module_t *m) { return m->wdt_timed_out && m->wdt_overwrite != 1; }

static int16_t put(store_t *store, int ch, int16_t range, double value)
{
    if (ch < 0 || ch > 7)
        return ERR_CHANNEL;
    if (range < 0 || range > 3)
        return ERR_RANGE;
    if (!(value >= range_low[range] && value <= range_high[range]))
        return ERR_VALUE;
    store[ch].range = range;
    store[ch].value = (float)value;
    return OK;
}

static int16_t put_hex(store_t *store, int ch, int16_t range, int16_t code)
{
    if (range < 0 || range > 3)
        return ERR_RANGE;
    return put(store, ch, range, code * range_high[range] / 32767.0);
}

static void get(store_t *store, int ch, int16_t *range, float *value)
{
    if (ch < 0 || ch > 7)
        return;
    *range = store[ch].range;
    *value = store[ch].value;
}

static void get_hex(store_t *store, int ch, int16_t *range, int16_t *code)
{
    if (ch < 0 || ch > 7)
        return;
    *range = store[ch].range;
    *code = (int16_t)lround(store[ch].value * 32767.0 / range_high[store[ch].range]);
}

int16_t pac_i8028U_GetLibVersion(void) { return 0x0100; }

void pac_i8028U_GetLibDate(uint8_t *libDate) { strcpy((char *)libDate, __DATE__); }

int16_t pac_i8028U_Init(int32_t slot)
{
    if (slot < 0 || slot > 7)
        return ERR_SLOT;
    modules[slot].ready = 1;
    return OK;
}

int16_t pac_i8028U_GetFirmwareVersion(int32_t slot, int16_t *ver)
{
    if (!ready(slot))
        return ERR_SLOT;
    *ver = 0x0101;
    return OK;
}

int16_t pac_i8028U_GetModuleLastOutputStatus(int32_t slot)
{
    module_t *m = ready(slot);
    return m ? m->last_output_status : ERR_SLOT;
}

int16_t pac_i8028U_SetPowerOnEnStatus(int32_t slot, int16_t status)
{
    module_t *m = ready(slot);
    if (!m)
        return ERR_SLOT;
    m->power_on_enable = status;
    return OK;
}

int16_t pac_i8028U_GetPowerOnEnStatus(int32_t slot, int16_t *status)
{
    module_t *m = ready(slot);
    if (!m)
        return ERR_SLOT;
    *status = m->power_on_enable;
    return OK;
}

int16_t pac_i8028U_WriteAO(int32_t slot, int32_t ch, int16_t gain, float aoData)
{
    module_t *m = ready(slot);
    if (!m)
        return ERR_SLOT;
    return m->last_output_status = live_refused(m) ? ERR_WDT : put(m->live, ch, gain, aoData);
}

int16_t pac_i8028U_WriteAOHex(int32_t slot, int32_t ch, int16_t gain, int16_t aoHex)
{
    module_t *m = ready(slot);
    if (!m)
        return ERR_SLOT;
    return m->last_output_status = live_refused(m) ? ERR_WDT : put_hex(m->live, ch, gain, aoHex);
}

void pac_i8028U_ReadAO(int32_t slot, int32_t ch, int16_t *gain, float *aoData)
{
    module_t *m = ready(slot);
    if (m)
        get(m->live, ch, gain, aoData);
}

void pac_i8028U_ReadAOHex(int32_t slot, int32_t ch, int16_t *gain, int16_t *aoHex)
{
    module_t *m = ready(slot);
    if (m)
        get_hex(m->live, ch, gain, aoHex);
}

int16_t pac_i8028U_WritePowerOn_AO(int32_t slot, int32_t ch, int16_t gain, float aoData)
{
    module_t *m = ready(slot);
    return m ? put(m->power_on, ch, gain, aoData) : ERR_SLOT;
}

int16_t pac_i8028U_WritePowerOnHex_AO(int32_t slot, int32_t ch, int16_t gain, int16_t aoHex)
{
    module_t *m = ready(slot);
    return m ? put_hex(m->power_on, ch, gain, aoHex) : ERR_SLOT;
}

void pac_i8028U_ReadPowerOn_AO(int32_t slot, int32_t ch, int16_t *gain, float *aoData)
{
    module_t *m = ready(slot);
    if (m)
        get(m->power_on, ch, gain, aoData);
}

void pac_i8028U_ReadPowerOnHex_AO(int32_t slot, int32_t ch, int16_t *gain, int16_t *aoHex)
{
    module_t *m = ready(slot);
    if (m)
        get_hex(m->power_on, ch, gain, aoHex);
}

int16_t pac_i8028U_WriteSafe_AO(int32_t slot, int32_t ch, int16_t gain, float aoData)
{
    module_t *m = ready(slot);
    return m ? put(m->safe, ch, gain, aoData) : ERR_SLOT;
}

int16_t pac_i8028U_WriteSafeHex_AO(int32_t slot, int32_t ch, int16_t gain, int16_t aoHex)
{
    module_t *m = ready(slot);
    return m ? put_hex(m->safe, ch, gain, aoHex) : ERR_SLOT;
}

void pac_i8028U_ReadSafe_AO(int32_t slot, int32_t ch, int16_t *gain, float *aoData)
{
    module_t *m = ready(slot);
    if (m)
        get(m->safe, ch, gain, aoData);
}

void pac_i8028U_ReadSafeHex_AO(int32_t slot, int32_t ch, int16_t *gain, int16_t *aoHex)
{
    module_t *m = ready(slot);
    if (m)
        get_hex(m->safe, ch, gain, aoHex);
}

int16_t pac_i8028U_SetModuleWDTConfig(int32_t slot, int16_t enStatus, uint32_t wdtTimeout, int32_t ifWDT_Overwrite)
{
    module_t *m = ready(slot);
    if (!m)
        return ERR_SLOT;
    m->wdt_enable = enStatus;
    m->wdt_timeout = wdtTimeout;
    m->wdt_overwrite = ifWDT_Overwrite;
    m->wdt_started = now_ms();
    return OK;
}

int16_t pac_i8028U_GetModuleWDTConfig(int32_t slot, int16_t *enStatus, uint32_t *wdtTimeout, int32_t *ifWDT_Overwrite)
{
    module_t *m = ready(slot);
    if (!m)
        return ERR_SLOT;
    *enStatus = m->wdt_enable;
    *wdtTimeout = m->wdt_timeout;
    *ifWDT_Overwrite = m->wdt_overwrite;
    return OK;
}

int16_t pac_i8028U_GetModuleWDTStatus(int32_t slot)
{
    module_t *m = ready(slot);
    return m ? m->wdt_timed_out : ERR_SLOT;
}

void pac_i8028U_RefreshModuleWDT(int32_t slot)
{
    module_t *m = ready(slot);
    if (m)
        m->wdt_started = now_ms();
}

void pac_i8028U_ResetModuleWDT(int32_t slot)
{
    module_t *m = ready(slot);
    if (m) {
        m->wdt_timed_out = 0;
        m->wdt_started = now_ms();
    }
}

void pac_i8028U_ReadAO_GainOffset(int32_t slot, int32_t ch, int16_t gain, uint16_t *gVal, int16_t *oVal)
{
    if (!ready(slot) || ch < 0 || ch > 7 || gain < 0 || gain > 3)
        return;
    *gVal = 32768;
    *oVal = 0;
}

int16_t pac_i8028U_FRAM_WriteByte(int32_t slot, int32_t block, int32_t address, uint8_t data)
{
    module_t *m = ready(slot);
    if (!m)
        return ERR_SLOT;
    if (block < 0 || block > 3 || address < 0 || address > 255)
        return ERR_FRAM;
    m->fram[block][address] = data;
    return OK;
}

int16_t pac_i8028U_FRAM_ReadByte(int32_t slot, int32_t block, int32_t address, uint8_t *data)
{
    module_t *m = ready(slot);
    if (!m)
        return ERR_SLOT;
    if (block < 0 || block > 3 || address < 0 || address > 255)
        return ERR_FRAM;
    *data = m->fram[block][address];
    return OK;
}
