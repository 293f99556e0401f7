/* Stand-in for the native DalteTor engine and its camera, for the tests and the example; not the real SDK.
 * Built by DalteTorEngine.targets into a program's output as lib__Internal.so, with only the calls the library makes.
 * The camera is the file named by DALTETOR_CAMERA: raw frames back to back, each width * height * bytes per pixel
 * bytes in the format handed to Init, played in a loop at about 30 frames a second. No licence is modelled. */
#include <errno.h>
#include <fcntl.h>
#include <pthread.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <sys/file.h>
#include <sys/stat.h>
#include <time.h>
#include <unistd.h>

enum { OK, GENERIC, NO_CAMERA, CAMERA_BUSY, INVALID_LICENSE, NOT_INITIALIZED };
enum { WARNING_TOO_DARK, WARNING_TOO_BRIGHT };
enum { GESTURE_PREVIEW_IMAGE };
enum { MAX_CLIENTS = 8, QUEUE_DEPTH = 8, DARK_MEAN = 40, BRIGHT_MEAN = 215 };

typedef struct { int32_t imageSize, width, height, format, bitsPerPixel; } SImageInfo;
typedef void (*callback_t)(int32_t num);
typedef struct { int32_t frame, timestamp; } record_t;
typedef struct { int used, preview, head, count; callback_t callback; record_t queue[QUEUE_DEPTH]; } client_t;

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static pthread_t thread;
static int initialized, running, quit, fd = -1;
static uint8_t *file, *latest;
static size_t frameSize, frames, next;
static uint32_t frameNumber, timestamp;
static int32_t warnings[2], warningsCount;
static struct timespec started;
static client_t clients[MAX_CLIENTS];

static uint32_t elapsed_ms(void)
{
    struct timespec now;
    clock_gettime(CLOCK_MONOTONIC, &now);
    return (uint32_t)((now.tv_sec - started.tv_sec) * 1000 + (now.tv_nsec - started.tv_nsec) / 1000000);
}

static void next_frame(callback_t *callbacks, int32_t *ids)
{
    const uint8_t *frame = file + next * frameSize;
    uint64_t sum = 0;
    for (size_t i = 0; i < frameSize; i++) sum += frame[i];
    memcpy(latest, frame, frameSize);
    next = (next + 1) % frames;
    frameNumber++;
    timestamp = elapsed_ms();
    warningsCount = 0;
    if (sum / frameSize < DARK_MEAN) warnings[warningsCount++] = WARNING_TOO_DARK;
    if (sum / frameSize > BRIGHT_MEAN) warnings[warningsCount++] = WARNING_TOO_BRIGHT;
    for (int c = 0; c < MAX_CLIENTS; c++) {
        client_t *client = &clients[c];
        if (!client->used || !client->preview) continue;
        if (client->count == QUEUE_DEPTH) { client->head = (client->head + 1) % QUEUE_DEPTH; client->count--; }
        client->queue[(client->head + client->count++) % QUEUE_DEPTH] = (record_t){ (int32_t)frameNumber, (int32_t)timestamp };
        callbacks[c] = client->callback;
        ids[c] = (int32_t)frameNumber;
    }
}

static void *frame_thread(void *unused)
{
    (void)unused;
    for (;;) {
        struct timespec period = { 0, 33 * 1000 * 1000 };
        nanosleep(&period, NULL);
        callback_t callbacks[MAX_CLIENTS] = { 0 };
        int32_t ids[MAX_CLIENTS];
        pthread_mutex_lock(&lock);
        if (quit) { pthread_mutex_unlock(&lock); return NULL; }
        if (running) next_frame(callbacks, ids);
        pthread_mutex_unlock(&lock);
        for (int c = 0; c < MAX_CLIENTS; c++)
            if (callbacks[c]) callbacks[c](ids[c]);
    }
}

int DALTETOR_SDK_SERVICE_Init(uint32_t appId, int32_t range, const SImageInfo *info, const char *dataPath)
{
    (void)appId; (void)range; (void)dataPath;
    pthread_mutex_lock(&lock);
    int result = OK;
    const char *camera = getenv("DALTETOR_CAMERA");
    struct stat st;
    if (initialized) result = CAMERA_BUSY;
    else if (!camera || (fd = open(camera, O_RDONLY)) < 0) result = NO_CAMERA;
    else if (flock(fd, LOCK_EX | LOCK_NB) != 0) result = errno == EWOULDBLOCK ? CAMERA_BUSY : GENERIC;
    else if (fstat(fd, &st) != 0 || (frameSize = (size_t)info->width * info->height * (info->bitsPerPixel / 8)) == 0 ||
             (frames = (size_t)st.st_size / frameSize) == 0) result = GENERIC;
    else if (!(file = malloc(frames * frameSize)) || !(latest = malloc(frameSize)) ||
             pread(fd, file, frames * frameSize, 0) != (ssize_t)(frames * frameSize)) result = GENERIC;
    if (result == OK) {
        clock_gettime(CLOCK_MONOTONIC, &started);
        next = 0; frameNumber = 0; running = 1; quit = 0;
        if (pthread_create(&thread, NULL, frame_thread, NULL) != 0) result = GENERIC;
        else initialized = 1;
    }
    if (result != OK && !initialized) {
        free(file); free(latest); file = latest = NULL;
        if (fd >= 0) close(fd);
        fd = -1;
    }
    pthread_mutex_unlock(&lock);
    return result;
}

int DALTETOR_SDK_SERVICE_Close(void)
{
    pthread_mutex_lock(&lock);
    int wasInitialized = initialized;
    initialized = 0;
    quit = 1;
    pthread_mutex_unlock(&lock);
    if (!wasInitialized) return OK;
    pthread_join(thread, NULL);
    pthread_mutex_lock(&lock);
    free(file); free(latest); file = latest = NULL;
    close(fd);
    fd = -1;
    memset(clients, 0, sizeof clients);
    pthread_mutex_unlock(&lock);
    return OK;
}

/* Sets the running flag (1 or 0), or the next frame to the file's first (-1). */
static int control(int command)
{
    pthread_mutex_lock(&lock);
    int result = initialized ? OK : NOT_INITIALIZED;
    if (initialized && command >= 0) running = command;
    if (initialized && command < 0) next = 0;
    pthread_mutex_unlock(&lock);
    return result;
}

int DALTETOR_SDK_SERVICE_Start(void) { return control(1); }
int DALTETOR_SDK_SERVICE_Stop(void) { return control(0); }
int DALTETOR_SDK_SERVICE_Reset(void) { return control(-1); }

int DALTETOR_SDK_SERVICE_CLIENT_RegisterManaged(callback_t callback, int32_t *clientId)
{
    pthread_mutex_lock(&lock);
    int result = initialized ? GENERIC : NOT_INITIALIZED;
    for (int c = 0; initialized && c < MAX_CLIENTS && result != OK; c++)
        if (!clients[c].used) {
            clients[c] = (client_t){ .used = 1, .callback = callback };
            *clientId = c + 1;
            result = OK;
        }
    pthread_mutex_unlock(&lock);
    return result;
}

/* The registered client of the id, or NULL; call under the lock. */
static client_t *client_of(int32_t clientId)
{
    return clientId >= 1 && clientId <= MAX_CLIENTS && clients[clientId - 1].used ? &clients[clientId - 1] : NULL;
}

int DALTETOR_SDK_SERVICE_CLIENT_UnRegister(int32_t clientId)
{
    pthread_mutex_lock(&lock);
    client_t *client = client_of(clientId);
    if (client) memset(client, 0, sizeof *client);
    pthread_mutex_unlock(&lock);
    return client ? OK : GENERIC;
}

static int set_preview(int32_t clientId, int32_t count, const int32_t *gestures, int enable)
{
    pthread_mutex_lock(&lock);
    client_t *client = client_of(clientId);
    int result = !initialized ? NOT_INITIALIZED : client ? OK : GENERIC;
    for (int32_t i = 0; client && i < count; i++)
        if (gestures[i] == GESTURE_PREVIEW_IMAGE) {
            client->preview = enable;
            client->count = 0;
        }
    pthread_mutex_unlock(&lock);
    return result;
}

int DALTETOR_SDK_SERVICE_CLIENT_AddGestures(int32_t clientId, int32_t count, const int32_t *gestures)
{
    return set_preview(clientId, count, gestures, 1);
}

int DALTETOR_SDK_SERVICE_CLIENT_RemoveGestures(int32_t clientId, int32_t count, const int32_t *gestures)
{
    return set_preview(clientId, count, gestures, 0);
}

/* Copies the client's oldest queued record (frame number, timestamp, gesture count, gestures) and dequeues it;
 * *remaining gets how many records were queued, this one included: 0 when none was copied. */
int DALTETOR_SDK_SERVICE_CLIENT_GetMetadata(int32_t clientId, uint8_t *metadata, int32_t *remaining)
{
    pthread_mutex_lock(&lock);
    client_t *client = client_of(clientId);
    int result = !initialized ? NOT_INITIALIZED : client ? OK : GENERIC;
    *remaining = client ? client->count : 0;
    if (client && client->count > 0) {
        record_t record = client->queue[client->head];
        int32_t fields[4] = { record.frame, record.timestamp, 1, GESTURE_PREVIEW_IMAGE };
        memcpy(metadata, fields, sizeof fields);
        client->head = (client->head + 1) % QUEUE_DEPTH;
        client->count--;
    }
    pthread_mutex_unlock(&lock);
    return result;
}

int DALTETOR_SDK_SERVICE_CLIENT_GetLastImageEx(uint8_t *image, uint32_t *frameId, uint32_t *frameTimestamp)
{
    pthread_mutex_lock(&lock);
    int result = !initialized ? NOT_INITIALIZED : frameNumber == 0 ? GENERIC : OK;
    if (result == OK) {
        memcpy(image, latest, frameSize);
        *frameId = frameNumber;
        *frameTimestamp = timestamp;
    }
    pthread_mutex_unlock(&lock);
    return result;
}

/* *count gives the room in warnings and gets the number of the newest frame's warnings. */
int DALTETOR_SDK_SERVICE_CLIENT_GetLatestWarnings(int32_t *frameWarnings, int32_t *count)
{
    pthread_mutex_lock(&lock);
    int result = initialized ? OK : NOT_INITIALIZED;
    if (result == OK) {
        if (*count > warningsCount) *count = warningsCount;
        memcpy(frameWarnings, warnings, sizeof(int32_t) * (size_t)*count);
    }
    pthread_mutex_unlock(&lock);
    return result;
}
