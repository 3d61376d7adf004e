/*
 * Stand-in for the photon-counting camera and its native library Hermes_SDK.dll.
 *
 * There is no camera here: this small library keeps the settings the program sends, makes
 * frames from them (a pattern of pixel, counter, frame index, binning and exposure) and writes
 * the files the program asks for. It exports only the functions that src/OKelly.cs calls, with
 * its signatures and its return codes (0, or the negative codes of the ErrorCode table).
 *
 * Faults for trying the error paths: HERMES_STUB_ERROR=<code> with
 * HERMES_STUB_ERROR_AT=<exported function name> makes that function return the code,
 * HermesConstr every time and any other function once.
 */
#include <math.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define OK 0
#define OUT_OF_BOUND (-6)
#define INVALID_OP (-11)
#define UNABLE_CREATE_FILE (-12)
#define TOO_MUCH_LIGHT (-16)
#define PERSISTING_TOO_MUCH_LIGHT (-19)

#define STUB_SERIAL "HSTUB-0001"
#define STUB_ID "STUB-UID-00000001"
#define STUB_FW_VERSION 2.10
#define STUB_SDK_VERSION 1.05
#define STUB_CUSTOM_VERSION 'S'
/* A trigger armed by a snap or a recording arrives on this many polls later (10 ms each). */
#define TRIGGER_POLLS 100

enum { TIFF_NO_COMPRESSION = 1 };

typedef struct {
    int exposure, nframes, ninteg, ncounters, force8bit, npixels, signed_data;
    int dead_time, dtc, advanced, bg_subt, sync_in, sync_frames, trigger_out;
    int gate_mode[4], gate_shift, gate_len, coarse_start[4], coarse_stop[4];
    int dual[5], triple[7];
    int flim, flim_steps, flim_shift, flim_start, flim_length;
} Settings;

typedef struct {
    Settings staged, applied;
    uint16_t background[2048];
    int live, prepared, acquired;  /* acquired: a buffer was set up by a prepare */
    long frame_no;              /* frames made so far: the pattern moves on with it */
    unsigned char *buffer;      /* the last acquisition, in the layout ProcessNSnaps reads */
    int buffer_frames, buffer_npixels, buffer_counters, buffer_depth;
    int trigger_armed, trigger_polls;
    FILE *rec;
    int light;                  /* light fault until HermesResetOverilluminationProtection */
} Camera;

/* The fault already given once, as "code@function": a new setting fires again. */
static char fault_fired[160];

/* The injected code for this function, or 0. */
static int injected(const char *fn)
{
    const char *at = getenv("HERMES_STUB_ERROR_AT"), *code = getenv("HERMES_STUB_ERROR");
    char key[160];
    if (!at || !code) {
        fault_fired[0] = 0;
        return 0;
    }
    if (strcmp(at, fn) != 0)
        return 0;
    if (strcmp(fn, "HermesConstr") != 0) {
        snprintf(key, sizeof(key), "%s@%s", code, fn);
        if (strcmp(key, fault_fired) == 0)
            return 0;
        strcpy(fault_fired, key);
    }
    return atoi(code);
}

#define ENTER(c)                                                              \
    Camera *cam = (Camera *)(c);                                              \
    int fault = injected(__func__);                                           \
    if (!cam) return INVALID_OP;                                              \
    if (fault == TOO_MUCH_LIGHT || fault == PERSISTING_TOO_MUCH_LIGHT)        \
        cam->light = fault;                                                   \
    if (fault) return fault

static int depth_of(const Settings *s)
{
    return (s->force8bit || s->ninteg == 1) ? 8 : 16;
}

/* Counts of one pixel of one counter in frame number frame, with the gate delay of a FLIM step. */
static int pixel_value(Camera *cam, int pix, int counter, long frame, int flim_step)
{
    const Settings *s = &cam->applied;
    int max = depth_of(s) == 16 ? 65535 : 255;
    double v = ((pix % 32) + (pix / 32) + 3 * frame + 17 * counter) % 64 + 1;
    v *= s->ninteg * (s->exposure / 1040.0);
    if (s->flim)
        v *= exp(-(s->flim_start + flim_step * s->flim_shift) / 300.0);
    if (s->bg_subt)
        v -= cam->background[pix];
    if (v < 0)
        v = 0;
    return v > max ? max : (int)v;
}

/* Writes frame number frame, every counter in turn, into dst (1 or 2 bytes a value). */
static void make_frame(Camera *cam, unsigned char *dst, int flim_step, int wide)
{
    const Settings *s = &cam->applied;
    for (int c = 0; c < s->ncounters; c++)
        for (int i = 0; i < s->npixels; i++) {
            int v = pixel_value(cam, i, c, cam->frame_no, flim_step), k = c * s->npixels + i;
            if (wide)
                ((uint16_t *)dst)[k] = (uint16_t)v;
            else
                dst[k] = (unsigned char)v;
        }
    /* The steps of one FLIM frame share its pattern, so only their gate delays differ. */
    if (!s->flim || flim_step == s->flim_steps - 1)
        cam->frame_no++;
}

static int frame_bytes(Camera *cam)
{
    return cam->applied.ncounters * cam->applied.npixels * depth_of(&cam->applied) / 8;
}

/* ------------------------------------------------------------------ handle and settings */

int HermesConstr(void **hermes, int mode, const char *device_id)
{
    int fault = injected("HermesConstr");
    (void)mode; (void)device_id;
    if (fault && fault != TOO_MUCH_LIGHT)
        return fault;
    Camera *cam = calloc(1, sizeof(Camera));
    Settings d = { .exposure = 1040, .nframes = 1000, .ninteg = 1, .ncounters = 1, .npixels = 2048,
                   .dead_time = 60, .flim_steps = 1, .flim_shift = 1, .flim_length = 50 };
    cam->staged = cam->applied = d;
    cam->light = fault;
    *hermes = cam;
    return fault;
}

int HermesDestr(void *h)
{
    ENTER(h);
    if (cam->rec)
        fclose(cam->rec);
    free(cam->buffer);
    free(cam);
    return OK;
}

int HermesSetCameraPar(void *h, uint16_t exposure, uint32_t nframes, uint16_t ninteg, uint16_t ncounters,
                       int force8bit, int half_array, int signed_data)
{
    ENTER(h);
    if (ncounters < 1 || ncounters > 3 || ninteg < 1 || nframes < 1)
        return OUT_OF_BOUND;
    Settings *s = &cam->staged;
    s->exposure = exposure; s->nframes = nframes; s->ninteg = ninteg; s->ncounters = ncounters;
    s->force8bit = force8bit; s->npixels = half_array ? 1024 : 2048; s->signed_data = signed_data;
    return OK;
}

int HermesSetCameraParSubArray(void *h, uint16_t exposure, uint32_t nframes, uint16_t ninteg, int force8bit,
                               uint16_t npixels)
{
    ENTER(h);
    if (npixels < 32 || npixels > 2048 || ninteg < 1 || nframes < 1)
        return OUT_OF_BOUND;
    Settings *s = &cam->staged;
    s->exposure = exposure; s->nframes = nframes; s->ninteg = ninteg; s->ncounters = 1;
    s->force8bit = force8bit; s->npixels = npixels;
    return OK;
}

int HermesSetDeadTime(void *h, uint16_t val) { ENTER(h); cam->staged.dead_time = val; return OK; }
int HermesSetDeadTimeCorrection(void *h, int s) { ENTER(h); cam->staged.dtc = s; return OK; }
int HermesSetAdvancedMode(void *h, int s) { ENTER(h); cam->staged.advanced = s; return OK; }
int HermesSetBackgroundSubtraction(void *h, int s) { ENTER(h); cam->staged.bg_subt = s; return OK; }
int HermesSetTriggerOutState(void *h, int mode) { ENTER(h); cam->staged.trigger_out = mode; return OK; }
int HermesSetFlimState(void *h, int s) { ENTER(h); cam->staged.flim = s; return OK; }

int HermesSetBackgroundImg(void *h, const uint16_t *img)
{
    ENTER(h);
    memcpy(cam->background, img, sizeof(cam->background));
    return OK;
}

int HermesSetGateValues(void *h, int16_t shift, uint16_t length)
{
    ENTER(h);
    cam->staged.gate_shift = shift;
    cam->staged.gate_len = length;
    return OK;
}

int HermesSetGateMode(void *h, uint16_t counter, int mode)
{
    ENTER(h);
    if (counter < 1 || counter > 3)
        return OUT_OF_BOUND;
    cam->staged.gate_mode[counter] = mode;
    return OK;
}

int HermesSetCoarseGateValues(void *h, uint16_t counter, uint16_t start, uint16_t stop)
{
    ENTER(h);
    if (counter < 1 || counter > 3 || start >= stop)
        return OUT_OF_BOUND;
    cam->staged.coarse_start[counter] = start;
    cam->staged.coarse_stop[counter] = stop;
    return OK;
}

int HermesSetDualGate(void *h, int state, int start, int first, int second, int gap)
{
    ENTER(h);
    int v[5] = { state, start, first, second, gap };
    memcpy(cam->staged.dual, v, sizeof(v));
    return OK;
}

int HermesSetTripleGate(void *h, int state, int start, int first, int second, int third, int gap1, int gap2)
{
    ENTER(h);
    int v[7] = { state, start, first, second, third, gap1, gap2 };
    memcpy(cam->staged.triple, v, sizeof(v));
    return OK;
}

int HermesSetSyncInState(void *h, int s, int frames)
{
    ENTER(h);
    cam->staged.sync_in = s;
    cam->staged.sync_frames = frames;
    return OK;
}

/* The FLIM frame time, in the exposure's units: one frame of the settings for every step. */
int HermesSetFlimPar(void *h, uint16_t steps, uint16_t shift, int16_t start, int16_t length, int32_t *frame_time)
{
    ENTER(h);
    if (steps < 1)
        return OUT_OF_BOUND;
    Settings *s = &cam->staged;
    s->flim_steps = steps; s->flim_shift = shift; s->flim_start = start; s->flim_length = length;
    *frame_time = (int32_t)steps * s->exposure * s->ninteg;
    return OK;
}

int HermesApplySettings(void *h)
{
    ENTER(h);
    cam->applied = cam->staged;
    return OK;
}

int HermesIs16Bit(void *h, int *is16bit)
{
    ENTER(h);
    *is16bit = depth_of(&cam->applied) == 16;
    return OK;
}

/* ------------------------------------------------------------------ live and snap */

int HermesLiveSetModeON(void *h) { ENTER(h); cam->live = 1; return OK; }
int HermesLiveSetModeOFF(void *h) { ENTER(h); cam->live = 0; return OK; }

int HermesLiveGetImg(void *h, uint16_t *img)
{
    ENTER(h);
    if (cam->light)
        return cam->light;
    make_frame(cam, (unsigned char *)img, 0, 1);
    return OK;
}

/* Arming sets up the buffer of the coming acquisition, blank until it is filled. */
int HermesSnapPrepare(void *h)
{
    ENTER(h);
    const Settings *s = &cam->applied;
    free(cam->buffer);
    cam->buffer_frames = s->nframes * (s->flim ? s->flim_steps : 1);
    cam->buffer = calloc(cam->buffer_frames, frame_bytes(cam));
    cam->buffer_npixels = s->npixels;
    cam->buffer_counters = s->ncounters;
    cam->buffer_depth = depth_of(s);
    cam->acquired = 1;
    cam->prepared = 1;
    cam->trigger_armed = cam->applied.sync_in;
    cam->trigger_polls = 0;
    return OK;
}

int HermesSnapAcquire(void *h)
{
    ENTER(h);
    if (!cam->prepared)
        return INVALID_OP;
    if (cam->light)
        return cam->light;
    const Settings *s = &cam->applied;
    int steps = s->flim ? s->flim_steps : 1, bytes = frame_bytes(cam);
    for (int f = 0; f < cam->buffer_frames; f++)
        make_frame(cam, cam->buffer + (size_t)f * bytes, f % steps, depth_of(s) == 16);
    cam->prepared = 0;
    return OK;
}

int HermesSnapGetImageBuffer(void *h, void **buffer, int *depth)
{
    ENTER(h);
    if (!cam->acquired)
        return INVALID_OP;
    *buffer = cam->buffer;
    *depth = cam->buffer_depth;
    return OK;
}

int HermesIsTriggered(void *h, int *triggered)
{
    ENTER(h);
    *triggered = cam->trigger_armed && ++cam->trigger_polls >= TRIGGER_POLLS;
    if (*triggered)
        cam->trigger_armed = 0;
    return OK;
}

/* ------------------------------------------------------------------ files */

static FILE *open_with(const char *base, const char *ext)
{
    char name[4096];
    snprintf(name, sizeof(name), "%s%s", base, ext);
    return fopen(name, "wb");
}

/* .hrm and .hrmf: "HRM1", pixels, counters, bits per value, frame count, then the raw frames. */
static void write_header(FILE *f, int npixels, int counters, int depth, int frames)
{
    int32_t head[4] = { npixels, counters, depth, frames };
    fwrite("HRM1", 1, 4, f);
    fwrite(head, sizeof(head), 1, f);
}

static void put16(FILE *f, int v) { fputc(v & 0xff, f); fputc(v >> 8, f); }
static void put32(FILE *f, long v) { put16(f, v & 0xffff); put16(f, (v >> 16) & 0xffff); }

static void put_entry(FILE *f, int tag, int type, long count, long value)
{
    put16(f, tag); put16(f, type); put32(f, count);
    if (type == 3 && count == 1) { put16(f, value); put16(f, 0); }
    else put32(f, value);
}

/* One uncompressed grayscale page a frame and counter, 32 pixels wide. */
static void write_tiff(FILE *f, Camera *cam, int first, int last)
{
    int counters = cam->buffer_counters, npix = cam->buffer_npixels, bps = cam->buffer_depth / 8;
    int pages = (last - first + 1) * counters;
    long page_bytes = (long)npix * bps, ifd_bytes = 2 + 9 * 12 + 4, pos = 8;
    fwrite("II*\0", 1, 4, f);
    put32(f, pos);
    for (int p = 0; p < pages; p++) {
        long data = pos + ifd_bytes, next = p + 1 < pages ? data + page_bytes : 0;
        put16(f, 9);
        put_entry(f, 256, 3, 1, 32);
        put_entry(f, 257, 3, 1, npix / 32);
        put_entry(f, 258, 3, 1, bps * 8);
        put_entry(f, 259, 3, 1, 1);
        put_entry(f, 262, 3, 1, 1);
        put_entry(f, 273, 4, 1, data);
        put_entry(f, 277, 3, 1, 1);
        put_entry(f, 278, 3, 1, npix / 32);
        put_entry(f, 279, 4, 1, page_bytes);
        put32(f, next);
        int frame = first + p / counters, counter = p % counters;
        fwrite(cam->buffer + ((size_t)frame * counters + counter) * page_bytes, page_bytes, 1, f);
        pos = next;
    }
}

static int save_frames(Camera *cam, int first, int last, const char *base, int mode, int flim)
{
    if (!cam->acquired)
        return INVALID_OP;
    if (first < 0 || last >= cam->buffer_frames || first > last)
        return OUT_OF_BOUND;
    FILE *f = open_with(base, mode == TIFF_NO_COMPRESSION ? ".ome.tiff" : flim ? ".hrmf" : ".hrm");
    if (!f)
        return UNABLE_CREATE_FILE;
    if (mode == TIFF_NO_COMPRESSION)
        write_tiff(f, cam, first, last);
    else {
        long bytes = (long)cam->buffer_counters * cam->buffer_npixels * cam->buffer_depth / 8;
        write_header(f, cam->buffer_npixels, cam->buffer_counters, cam->buffer_depth, last - first + 1);
        fwrite(cam->buffer + first * bytes, bytes, last - first + 1, f);
    }
    fclose(f);
    return OK;
}

/* Start and end are counted from 1. */
int HermesSaveImgDisk(void *h, int32_t start, int32_t end, const char *filename, int mode)
{
    ENTER(h);
    return save_frames(cam, start - 1, end - 1, filename, mode, 0);
}

int HermesSaveFlimDisk(void *h, const char *filename, int mode)
{
    ENTER(h);
    return save_frames(cam, 0, cam->buffer_frames - 1, filename, mode, 1);
}

int HermesContAcqToFileStart(void *h, const char *filename)
{
    ENTER(h);
    if (cam->rec)
        fclose(cam->rec);
    cam->rec = open_with(filename, cam->applied.flim ? ".hrmf" : ".hrm");
    if (!cam->rec)
        return UNABLE_CREATE_FILE;
    write_header(cam->rec, cam->applied.npixels, cam->applied.ncounters, depth_of(&cam->applied), 0);
    cam->trigger_armed = cam->applied.sync_in;
    cam->trigger_polls = 0;
    return OK;
}

/* Appends the next frames and gives the bytes written since the last call. */
int HermesContAcqToFileGetMemory(void *h, double *total_bytes)
{
    ENTER(h);
    if (!cam->rec)
        return INVALID_OP;
    if (cam->light)
        return cam->light;
    const Settings *s = &cam->applied;
    int steps = s->flim ? s->flim_steps : 1, bytes = frame_bytes(cam);
    unsigned char *frame = malloc(bytes);
    for (int f = 0; f < steps; f++) {
        make_frame(cam, frame, f, depth_of(s) == 16);
        fwrite(frame, bytes, 1, cam->rec);
    }
    free(frame);
    fflush(cam->rec);
    *total_bytes = (double)steps * bytes;
    return OK;
}

int HermesContAcqToFileStop(void *h)
{
    ENTER(h);
    if (!cam->rec)
        return INVALID_OP;
    fclose(cam->rec);
    cam->rec = NULL;
    return OK;
}

/* ------------------------------------------------------------------ readouts */

/* The hold-off in ns for a setting of the hold-off slider. */
int HermesGetDeadTime(void *h, uint16_t val, uint16_t *ns)
{
    ENTER(h);
    *ns = val * 5;
    return OK;
}

/* A gate length as a percent of the 20 ns gate bin. */
int HermesGetGateWidth(void *h, uint16_t counter, int16_t val, double *percent)
{
    ENTER(h);
    if (counter < 1 || counter > 3)
        return OUT_OF_BOUND;
    *percent = val < 0 ? 0 : val > 100 ? 100 : val;
    return OK;
}

int HermesGetVersion(void *h, double *fw, double *sw, char *custom)
{
    ENTER(h);
    *fw = STUB_FW_VERSION;
    *sw = STUB_SDK_VERSION;
    *custom = STUB_CUSTOM_VERSION;
    return OK;
}

int HermesGetSerial(void *h, char *camera_id, char *camera_serial)
{
    ENTER(h);
    strcpy(camera_id, STUB_ID);
    strcpy(camera_serial, STUB_SERIAL);
    return OK;
}

int HermesDeviceInfo(char *device_id, char *camera_serial, double *fw, double *sw, char *fw_custom, char *sw_custom)
{
    int fault = injected(__func__);
    if (fault)
        return fault;
    strcpy(device_id, STUB_ID);
    strcpy(camera_serial, STUB_SERIAL);
    *fw = STUB_FW_VERSION;
    *sw = STUB_SDK_VERSION;
    *fw_custom = *sw_custom = STUB_CUSTOM_VERSION;
    return OK;
}

/* Clears a light fault; a persisting one stays until the camera is powered off. */
int HermesResetOverilluminationProtection(void *h)
{
    ENTER(h);
    if (cam->light == PERSISTING_TOO_MUCH_LIGHT)
        return PERSISTING_TOO_MUCH_LIGHT;
    cam->light = 0;
    return OK;
}
