/* Stand-in for the GME voice SDK's native library "gmesdk" (Tencent GME): a device/service stand-in.
 * Calls are accepted and answer success (0) or failure (1) from the state they keep: nothing is
 * captured, played, sent or recognised. Where the SDK reports through its event callback (enter or
 * leave a room, switch or share rooms, PTT record, upload, download, play, audio record), an event
 * with its JSON is queued on the context and delivered by Poll, as the SDK does. Speech-to-text,
 * streaming recognition, translation and text-to-speech need the voice service: they answer 1 (not
 * available). The device lists are empty until GMEStandIn_SetDevices sets them ("id$name~id$name"). */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define FAIL 1
typedef void (*event_cb)(void *ctx, int type, const char *data);
typedef struct ev { int type; char *data; struct ev *next; } ev;
typedef struct {
    event_cb cb; ev *head, *tail;
    int inited, entered, recording, room_type, flags[4], mic_vol, spk_vol, effect_rec;
    char room[256], rec[1024], effect_path[1024], log_path[1024], keys[16][64], vals[16][256], black[32][128];
    const char *mic, *spk;
} ctx_t;

static char g_lists[2][4096];

static void esc(char *out, size_t n, const char *s) {
    size_t j = 0;
    for (; s && *s && j + 2 < n; s++) {
        if (*s == '"' || *s == '\\') out[j++] = '\\';
        out[j++] = *s;
    }
    out[j] = 0;
}

static void push(ctx_t *c, int type, int result, const char *fmt, const char *a, const char *b) {
    char ea[1100], eb[1100], body[2400];
    ev *e = malloc(sizeof(ev));
    esc(ea, sizeof ea, a); esc(eb, sizeof eb, b);
    snprintf(body, sizeof body, fmt, result, ea, eb);
    e->type = type; e->data = strdup(body); e->next = NULL;
    if (c->tail) c->tail->next = e; else c->head = e;
    c->tail = e;
}
#define ROOM_EV "{\"result\":%d,\"error_info\":\"%s%s\"}"

void *GMEUnity_CreateContext(void) {
    ctx_t *c = calloc(1, sizeof(ctx_t));
    c->flags[2] = c->flags[3] = 1; c->mic_vol = c->spk_vol = 100; c->room_type = 1;
    return c;
}
void GMEUnity_DestroyContext(ctx_t *c) {
    if (!c) return;
    while (c->head) { ev *e = c->head; c->head = e->next; free(e->data); free(e); }
    free(c);
}
void GMEUnity_Log(int level, const char *msg) { (void)level; (void)msg; }
void GMEUnity_SetEventCallback(ctx_t *c, event_cb cb) { c->cb = cb; }
int GMEUnity_Init(ctx_t *c, const char *app, const char *user) { c->inited = app && *app && user && *user; return c->inited ? 0 : FAIL; }
int GMEUnity_Uninit(ctx_t *c) { c->inited = c->entered = c->recording = 0; return 0; }
int GMEUnity_Poll(ctx_t *c) {
    while (c->head) {
        ev *e = c->head;
        c->head = e->next;
        if (!c->head) c->tail = NULL;
        if (c->cb) c->cb(c, e->type, e->data);
        free(e->data); free(e);
    }
    return 0;
}
int GMEUnity_Pause(ctx_t *c) { return 0; }
int GMEUnity_Resume(ctx_t *c) { return 0; }
int GMEUnity_SetTestEnv(ctx_t *c, int test) { return 0; }
int GMEUnity_SetAppScene(ctx_t *c, int scene) { return 0; }
const char *GMEUnity_GetSDKVersion(ctx_t *c) { return "gmesdk stand-in"; }
void GMEUnity_SetAppVersion(ctx_t *c, const char *v) { }
void GMEUnity_SetRegion(ctx_t *c, const char *v) { }
int GMEUnity_SetLogLevel(ctx_t *c, int w, int p) { return 0; }
int GMEUnity_SetLogPath(ctx_t *c, const char *p) { snprintf(c->log_path, sizeof c->log_path, "%s", p ? p : ""); return 0; }
const char *GMEUnity_GetLogPath(ctx_t *c) { return c->log_path; }
int GMEUnity_SetAdvanceParams(ctx_t *c, const char *k, const char *v) {
    for (int i = 0; i < 16; i++)
        if (!c->keys[i][0] || !strcmp(c->keys[i], k)) {
            snprintf(c->keys[i], 64, "%s", k); snprintf(c->vals[i], 256, "%s", v ? v : "");
            return 0;
        }
    return FAIL;
}
const char *GMEUnity_GetAdvanceParams(ctx_t *c, const char *k) {
    for (int i = 0; i < 16; i++) if (c->keys[i][0] && !strcmp(c->keys[i], k)) return c->vals[i];
    return "";
}
int GMEUnity_SetAudioRole(ctx_t *c, int role) { return 0; }
int GMEUnity_EnterRoom(ctx_t *c, const char *room, int type, const char *auth) {
    if (!c->inited || c->entered || !room || !*room) return FAIL;
    c->entered = 1; c->room_type = type;
    snprintf(c->room, sizeof c->room, "%s", room);
    push(c, 1, 0, ROOM_EV, "", "");
    return 0;
}
int GMEUnity_ExitRoom(ctx_t *c) {
    if (!c->entered) return FAIL;
    c->entered = 0; c->room[0] = 0;
    push(c, 2, 0, ROOM_EV, "", "");
    return 0;
}
int GMEUnity_IsRoomEntered(ctx_t *c) { return c->entered; }
int GMEUnity_CheckMicPermission(ctx_t *c) { return 0; }
int GMEUnity_SetRangeAudioMode(ctx_t *c, int m) { return 0; }
int GMEUnity_SetRangeAudioTeamID(ctx_t *c, int t) { return 0; }

/* room */
static int room_event(ctx_t *c, int type) { if (!c->entered) return FAIL; push(c, type, 0, ROOM_EV, "", ""); return 0; }
int GMEUnity_StartRoomSharing(ctx_t *c, const char *r, const char *o) { return room_event(c, 23); }
int GMEUnity_StopRoomSharing(ctx_t *c) { return room_event(c, 24); }
int GMEUnity_SwitchRoom(ctx_t *c, const char *r, const char *a) {
    if (c->entered && r && *r) snprintf(c->room, sizeof c->room, "%s", r);
    return room_event(c, 13);
}
int GMEUnity_SendCustomData(ctx_t *c, const unsigned char *d, int n, int t) { return c->entered ? 0 : FAIL; }
int GMEUnity_StopSendCustomData(ctx_t *c) { return 0; }
int GMEUnity_UpdateAudioRecvRange(ctx_t *c, float r) { return 0; }
int GMEUnity_UpdateSpatializerRecvRange(ctx_t *c, float r) { return 0; }
int GMEUnity_UpdateSelfPosition(ctx_t *c, float *f, float *r, float *u, float *p, int n) { return 0; }
int GMEUnity_UpdateOtherPosition(ctx_t *c, const char *id, float *p, int n) { return 0; }
int GMEUnity_SendSEIMsg(ctx_t *c, const char *s, int n) { return c->entered ? 0 : FAIL; }
const char *GMEUnity_GetRoomID(ctx_t *c) { return c->room; }
int GMEUnity_ChangeRoomType(ctx_t *c, int t) { if (!c->entered) return FAIL; c->room_type = t; return 0; }
int GMEUnity_GetRoomType(ctx_t *c) { return c->room_type; }

/* PTT: record, upload, download, play; the recognition and speech services are not there */
#define PTT_EV "{\"result\":%d,\"file_path\":\"%s\",\"file_id\":\"%s\"}"
int GMEUnity_ApplyPTTAuthbuffer(ctx_t *c, const char *a) { return 0; }
int GMEUnity_SetMaxMessageLength(ctx_t *c, int n) { return 0; }
int GMEUnity_StartRecording(ctx_t *c, const char *f) {
    if (c->recording || !f || !*f) return FAIL;
    c->recording = 1; snprintf(c->rec, sizeof c->rec, "%s", f);
    return 0;
}
int GMEUnity_StopRecording(ctx_t *c) {
    if (!c->recording) return FAIL;
    c->recording = 0; push(c, 5001, 0, PTT_EV, c->rec, "");
    return 0;
}
int GMEUnity_CancelRecording(ctx_t *c) { if (!c->recording) return FAIL; c->recording = 0; return 0; }
int GMEUnity_UploadRecordedFile(ctx_t *c, const char *f) { if (!f || !*f) return FAIL; push(c, 5002, 0, PTT_EV, f, f); return 0; }
int GMEUnity_DownloadRecordedFile(ctx_t *c, const char *id, const char *f) {
    if (!id || !*id || !f || !*f) return FAIL;
    push(c, 5003, 0, PTT_EV, f, id);
    return 0;
}
int GMEUnity_StartPlayFile(ctx_t *c, const char *f, int voice) { if (!f || !*f) return FAIL; push(c, 5004, 0, PTT_EV, f, ""); return 0; }
int GMEUnity_StopPlayFile(ctx_t *c) { return 0; }
int GMEUnity_SpeechToText(ctx_t *c, const char *id, const char *l, const char *p) { return FAIL; }
int GMEUnity_GetFileSize(ctx_t *c, const char *f) { return 0; }
int GMEUnity_GetVoiceFileDuration(ctx_t *c, const char *f) { return 0; }
int GMEUnity_SetPTTSourceLanguage(ctx_t *c, const char *l) { return 0; }
int GMEUnity_StartRecordingWithStreamingRecognition(ctx_t *c, const char *f, const char *l, const char *p) { return FAIL; }
int GMEUnity_TranslateText(ctx_t *c, const char *t, const char *s, const char *d) { return FAIL; }
int GMEUnity_TextToSpeech(ctx_t *c, int n, const char *t, const char *v, const char *f, float s) { return FAIL; }
int QAVSDK_AuthBuffer_GenAuthBuffer(int app, const char *room, const char *user, const char *key, char *buf, int n) {
    if (n > 0) buf[0] = 0;
    return 0;
}

/* audio control: switches and volumes are kept; devices come from GMEStandIn_SetDevices */
void GMEStandIn_SetDevices(int speakers, const char *list) { snprintf(g_lists[speakers != 0], sizeof g_lists[0], "%s", list ? list : ""); }
static int count(const char *l) { int n = *l ? 1 : 0; for (; *l; l++) n += *l == '~'; return n; }
static int list(char *buf, int want, unsigned size, const char *l) {
    int i = 0; size_t j = 0;
    if (!*l || want <= 0 || size == 0) return FAIL;
    for (; *l && j + 1 < size; l++) { if (*l == '~' && ++i == want) break; buf[j++] = *l; }
    buf[j] = 0;
    return 0;
}
static const char *find(const char *l, const char *id) {
    size_t n = id ? strlen(id) : 0;
    for (const char *p = l; n && *p; p = strchr(p, '~') ? strchr(p, '~') + 1 : p + strlen(p))
        if (!strncmp(p, id, n) && p[n] == '$') return p;
    return NULL;
}
static int current(char *buf, unsigned size, const char *sel, const char *l) {
    const char *p = sel ? sel : (*l ? l : NULL);
    if (!p || size == 0) return FAIL;
    size_t j = 0;
    for (; *p && *p != '~' && j + 1 < size; p++) buf[j++] = *p;
    buf[j] = 0;
    return 0;
}
int GMEUnity_EnableAudioCaptureDevice(ctx_t *c, int e) { c->flags[0] = e; return 0; }
int GMEUnity_EnableAudioPlayDevice(ctx_t *c, int e) { c->flags[1] = e; return 0; }
int GMEUnity_IsAudioCaptureDeviceEnabled(ctx_t *c) { return c->flags[0]; }
int GMEUnity_IsAudioPlayDeviceEnabled(ctx_t *c) { return c->flags[1]; }
int GMEUnity_EnableAudioSend(ctx_t *c, int e) { c->flags[2] = e; return 0; }
int GMEUnity_EnableAudioRecv(ctx_t *c, int e) { c->flags[3] = e; return 0; }
int GMEUnity_IsAudioSendEnabled(ctx_t *c) { return c->flags[2]; }
int GMEUnity_IsAudioRecvEnabled(ctx_t *c) { return c->flags[3]; }
int GMEUnity_SetMicVolume(ctx_t *c, int v) { c->mic_vol = v; return 0; }
int GMEUnity_GetMicVolume(ctx_t *c) { return c->mic_vol; }
int GMEUnity_SetSpeakerVolume(ctx_t *c, int v) { c->spk_vol = v; return 0; }
int GMEUnity_GetSpeakerVolume(ctx_t *c) { return c->spk_vol; }
int GMEUnity_SetSpeakerVolumeByOpenID(ctx_t *c, const char *id, int v) { return 0; }
int GMEUnity_GetSpeakerVolumeByOpenID(ctx_t *c, const char *id) { return c->spk_vol; }
int GMEUnity_EnableLoopBack(ctx_t *c, int e) { return 0; }
static int black(ctx_t *c, const char *id) { for (int i = 0; i < 32; i++) if (c->black[i][0] && !strcmp(c->black[i], id)) return i; return -1; }
int GMEUnity_AddAudioBlackList(ctx_t *c, const char *id) {
    if (!id || !*id) return FAIL;
    if (black(c, id) >= 0) return 0;
    for (int i = 0; i < 32; i++) if (!c->black[i][0]) { snprintf(c->black[i], 128, "%s", id); return 0; }
    return FAIL;
}
int GMEUnity_RemoveAudioBlackList(ctx_t *c, const char *id) { int i = id ? black(c, id) : -1; if (i < 0) return FAIL; c->black[i][0] = 0; return 0; }
int GMEUnity_IsOpenIdInAudioBlackList(ctx_t *c, const char *id) { return id && black(c, id) >= 0; }
int GMEUnity_GetMicListCount(ctx_t *c) { return count(g_lists[0]); }
int GMEUnity_GetMicList(ctx_t *c, char *buf, int n, unsigned size) { return list(buf, n, size, g_lists[0]); }
int GMEUnity_SelectMic(ctx_t *c, const char *id) { const char *p = find(g_lists[0], id); if (!p) return FAIL; c->mic = p; return 0; }
int GMEUnity_GetCurrentMic(ctx_t *c, char *buf, unsigned size) { return current(buf, size, c->mic, g_lists[0]); }
int GMEUnity_GetSpeakerListCount(ctx_t *c) { return count(g_lists[1]); }
int GMEUnity_GetSpeakerList(ctx_t *c, char *buf, int n, unsigned size) { return list(buf, n, size, g_lists[1]); }
int GMEUnity_SelectSpeaker(ctx_t *c, const char *id) { const char *p = find(g_lists[1], id); if (!p) return FAIL; c->spk = p; return 0; }
int GMEUnity_GetCurrentSpeaker(ctx_t *c, char *buf, unsigned size) { return current(buf, size, c->spk, g_lists[1]); }
int GMEUnity_SetAudioRoute(ctx_t *c, int r) { return 0; }
void GMEUnity_SetAudioFrameCallbacks(ctx_t *c, void *a, void *b, void *e, void *d, void *f) { }
#define ZERO0(n) int GMEUnity_AudioCall_##n(ctx_t *c) { return 0; }
#define ZERO1(n, t) int GMEUnity_AudioCall_##n(ctx_t *c, t v) { return 0; }
ZERO1(KLA, float) ZERO0(lLA) ZERO0(LLA) ZERO0(mLA) ZERO0(MLA) ZERO1(nLA, const char *) ZERO1(NLA, int) ZERO0(oLA)
ZERO1(OLA, const char *) ZERO0(pLA) ZERO1(FLA, int) ZERO0(gLA) ZERO1(PLA, int) ZERO1(QLA, void *) ZERO1(rLA, int) ZERO1(RLA, void *)

/* audio effects: accepted; an audio record ends with its RECORD_COMPLETED event */
#define EFF1(n, t) int GMEUnity_EffectCall_##n(ctx_t *c, t v) { return 0; }
#define EFF2(n, t) int GMEUnity_EffectCall_##n(ctx_t *c, int id, t v) { return 0; }
EFF2(XLA, float) EFF2(VLA, int) EFF1(wLA, int) EFF2(WLA, int) EFF1(xLA, int) EFF1(yLA, int) EFF1(YLA, int) EFF1(vLA, int)
EFF1(TLA, int) EFF1(uLA, int) EFF1(tLA, int) EFF2(zLA, int) EFF2(ZLA, int) EFF2(amA, int) EFF1(ULA, int)
EFF1(CmA, const char *) EFF1(DmA, int)
int GMEUnity_EffectCall_dmA(ctx_t *c) { return 0; }
int GMEUnity_PlayEffect(ctx_t *c, int id, const char *f, int loop) { return f && *f ? 0 : FAIL; }
int GMEUnity_SetVoiceType(ctx_t *c, int t) { return 0; }
int GMEUnity_SetKaraokeType(ctx_t *c, int t) { return 0; }
int GMEUnity_StartRecord(ctx_t *c, const char *f, int content) {
    if (c->effect_rec || !f || !*f) return FAIL;
    c->effect_rec = 1; snprintf(c->effect_path, sizeof c->effect_path, "%s", f);
    return 0;
}
int GMEUnity_StopRecord(ctx_t *c) {
    if (!c->effect_rec) return FAIL;
    c->effect_rec = 0;
    push(c, 30, 0, "{\"event_id\":0,\"result\":%d,\"file_path\":\"%s%s\"}", c->effect_path, "");
    return 0;
}
