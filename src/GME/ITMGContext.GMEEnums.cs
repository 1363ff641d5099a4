/*
 * Enums for a voice chat service: room types and scenes, member roles, recording content, audio
 * routes, event ids, voice effects, network quality, PCM formats and range-audio modes. Every
 * member carries an explicit number, and many enums start at 1 or -1 or leave gaps. Members
 * therefore keep their values whatever their order, and a raw number may match no member at all.
 */
namespace GME
{
    public enum ITMGRoomType
    {
        /// <summary>
        /// Room types start at 1, so the default enum value 0 matches none of them.
        /// </summary>
        ITMG_ROOM_TYPE_FLUENCY = 1,
        ITMG_ROOM_TYPE_STANDARD = 2,
        ITMG_ROOM_TYPE_HIGHQUALITY = 3,
    }

    public enum ITMG_APP_SCENE
    {
        /// <summary>
        /// Only 2 and 3 are defined, so 0 and 1 match no scene.
        /// </summary>
        ITMG_APP_SCENE_RTC = 2,
        ITMG_APP_SCENE_LIVE = 3,
    }

    public enum ITMG_AUDIO_MEMBER_ROLE
    {
        /// <summary>
        /// ANCHOR is 0, so a role field that was never set reads as ANCHOR.
        /// </summary>
        ITMG_AUDIO_MEMBER_ROLE_ANCHOR = 0,
        ITMG_AUDIO_MEMBER_ROLE_AUDIENCE = 1,
    }

    public enum ITMG_AUDIO_RECORDING_CONTENT
    {
        /// <summary>
        /// ALL is 0, so it is the default recording content.
        /// </summary>
        ITMG_AUDIO_RECORDING_CONTENT_ALL = 0,
        ITMG_AUDIO_RECORDING_CONTENT_LOCAL = 1,
        ITMG_AUDIO_RECORDING_CONTENT_REMOTE = 2,
    }

    public enum ITMG_AUDIO_ROUTE
    {
        /// <summary>
        /// UNKNOWN is -1, below the real routes. A default 0 therefore reads as SPEAKER, not as
        /// UNKNOWN.
        /// </summary>
        ITMG_AUDIO_ROUTE_UNKNOWN = -1,
        ITMG_AUDIO_ROUTE_SPEAKER = 0,
        ITMG_AUDIO_ROUTE_EARPIECE = 1,
    }

    public enum ITMG_CUSTOMDATA_SUB_EVENT
    {
        ITMG_CUSTOMDATA_AV_SUB_EVENT_UPDATE = 0,
        ITMG_CUSTOMDATA_AV_SUB_EVENT_AI_CONVERSATION = 1,
    }

    public enum ITMG_EVENT_ID_USER_UPDATE
    {
        /// <summary>
        /// User update events run from 1 to 6 in pairs: enter and exit, mic opened and closed,
        /// audio present and absent.
        /// </summary>
        ITMG_EVENT_ID_USER_ENTER = 1,
        ITMG_EVENT_ID_USER_EXIT = 2,
        ITMG_EVENT_ID_USER_MIC_OPENED = 3,
        ITMG_EVENT_ID_USER_MIC_CLOSED = 4,
        ITMG_EVENT_ID_USER_HAS_AUDIO = 5,
        ITMG_EVENT_ID_USER_NO_AUDIO = 6,
    }

    public enum ITMG_KARAOKE_TYPE
    {
        /// <summary>
        /// The twelve karaoke types are numbered 0 to 11 with no gaps, and each name's suffix
        /// equals its value.
        /// </summary>
        ITMG_KARAOKE_TYPE_0 = 0,
        ITMG_KARAOKE_TYPE_1 = 1,
        ITMG_KARAOKE_TYPE_2 = 2,
        ITMG_KARAOKE_TYPE_3 = 3,
        ITMG_KARAOKE_TYPE_4 = 4,
        ITMG_KARAOKE_TYPE_5 = 5,
        ITMG_KARAOKE_TYPE_6 = 6,
        ITMG_KARAOKE_TYPE_7 = 7,
        ITMG_KARAOKE_TYPE_8 = 8,
        ITMG_KARAOKE_TYPE_9 = 9,
        ITMG_KARAOKE_TYPE_10 = 10,
        ITMG_KARAOKE_TYPE_11 = 11,
    }

    public enum ITMG_LOG_LEVEL
    {
        /// <summary>
        /// NONE is -1 and no member is 0. Levels then rise from ERROR at 1 to VERBOSE at 4, so a
        /// default 0 matches no level.
        /// </summary>
        ITMG_LOG_LEVEL_NONE = -1,
        ITMG_LOG_LEVEL_ERROR = 1,
        ITMG_LOG_LEVEL_INFO = 2,
        ITMG_LOG_LEVEL_DEBUG = 3,
        ITMG_LOG_LEVEL_VERBOSE = 4,
    }

    public enum ITMG_MAIN_EVENT_TYPE
    {
        /// <summary>
        /// Event ids fall into bands with gaps between them: room and session events 1 to 30,
        /// devices 1008 to 1013, volumes, quality, spectrum and VAD 1020 to 1024, tests 1030 to
        /// 1031, music, custom data and SEI 1087 to 1093, recording and speech 5000 to 5009, and
        /// room management 6000.
        /// </summary>
        ITMG_MAIN_EVENT_TYPE_ENTER_ROOM = 1,
        ITMG_MAIN_EVENT_TYPE_EXIT_ROOM = 2,
        ITMG_MAIN_EVENT_TYPE_ROOM_DISCONNECT = 3,
        ITMG_MAIN_EVENT_TYPE_USER_UPDATE = 4,
        /// <summary>
        /// Numbers 5 and 6 are skipped here, as are 9, 10 and 14 to 22 below, so a switch over
        /// these ids can receive values that match no member.
        /// </summary>
        ITMG_MAIN_EVENT_TYPE_NUMBER_OF_USERS_UPDATE = 7,
        ITMG_MAIN_EVENT_TYPE_NUMBER_OF_AUDIOSTREAMS_UPDATE = 8,
        ITMG_MAIN_EVENT_TYPE_RECONNECT_START = 11,
        ITMG_MAIN_EVENT_TYPE_RECONNECT_SUCCESS = 12,
        ITMG_MAIN_EVENT_TYPE_SWITCH_ROOM = 13,
        ITMG_MAIN_EVENT_TYPE_ROOM_SHARING_START = 23,
        ITMG_MAIN_EVENT_TYPE_ROOM_SHARING_STOP = 24,
        ITMG_MAIN_EVENT_TYPE_RECORD_COMPLETED = 30,
        /// <summary>
        /// Device events run from 1008 to 1013, with speaker events first and mic events after.
        /// </summary>
        ITMG_MAIN_EVENT_TYPE_SPEAKER_DEFAULT_DEVICE_CHANGED = 1008,
        ITMG_MAIN_EVENT_TYPE_SPEAKER_NEW_DEVICE = 1009,
        ITMG_MAIN_EVENT_TYPE_SPEAKER_LOST_DEVICE = 1010,
        ITMG_MAIN_EVENT_TYPE_MIC_NEW_DEVICE = 1011,
        ITMG_MAIN_EVENT_TYPE_MIC_LOST_DEVICE = 1012,
        ITMG_MAIN_EVENT_TYPE_MIC_DEFAULT_DEVICE_CHANGED = 1013,
        ITMG_MAIN_EVENT_TYPE_USER_VOLUMES = 1020,
        ITMG_MAIN_EVENT_TYPE_NETWORK_QUALITY = 1021,
        ITMG_MAIN_EVENT_TYPE_CHANGE_ROOM_QUALITY = 1022,
        ITMG_MAIN_EVENT_TYPE_USER_SPECTRUMS = 1023,
        ITMG_MAIN_EVENT_TYPE_USER_VAD = 1024,
        ITMG_MAIN_EVENT_TYPE_TEST_MIC_VOLUME = 1030,
        ITMG_MAIN_EVENT_TYPE_TEST_SPEAKER_VOLUME = 1031,
        /// <summary>
        /// Music playback events follow the play order in their numbers: start 1087, progress,
        /// pause, resume, then finish 1091.
        /// </summary>
        ITMG_MAIN_EVENT_TYPE_MUSIC_PLAY_START = 1087,
        ITMG_MAIN_EVENT_TYPE_MUSIC_PLAY_PROGRESS = 1088,
        ITMG_MAIN_EVENT_TYPE_MUSIC_PLAY_PAUSE = 1089,
        ITMG_MAIN_EVENT_TYPE_MUSIC_PLAY_RESUME = 1090,
        ITMG_MAIN_EVENT_TYPE_MUSIC_PLAY_FINISH = 1091,
        ITMG_MAIN_EVENT_TYPE_CUSTOMDATA_UPDATE = 1092,
        ITMG_MAIN_EVENT_TYPE_RECV_SEI_MSG = 1093,
        /// <summary>
        /// Recording and speech events run without gaps from 5000 to 5009.
        /// </summary>
        ITMG_MAIN_EVENT_TYPE_PTT_RECORD_FIRST_FRAME = 5000,
        ITMG_MAIN_EVENT_TYPE_PTT_RECORD_COMPLETE = 5001,
        ITMG_MAIN_EVENT_TYPE_PTT_UPLOAD_COMPLETE = 5002,
        ITMG_MAIN_EVENT_TYPE_PTT_DOWNLOAD_COMPLETE = 5003,
        ITMG_MAIN_EVENT_TYPE_PTT_PLAY_COMPLETE = 5004,
        ITMG_MAIN_EVENT_TYPE_PTT_SPEECH2TEXT_COMPLETE = 5005,
        ITMG_MAIN_EVENT_TYPE_PTT_STREAMINGRECOGNITION_COMPLETE = 5006,
        ITMG_MAIN_EVENT_TYPE_PTT_STREAMINGRECOGNITION_IS_RUNNING = 5007,
        ITMG_MAIN_EVENT_TYPE_PTT_TEXT2SPEECH_COMPLETE = 5008,
        ITMG_MAIN_EVENT_TYPE_PTT_TRANSLATE_TEXT_COMPLETE = 5009,
        ITMG_MAIN_EVENT_TYPE_ROOM_MANAGEMENT_OPERATOR = 6000,
    }

    public enum ITMG_MIC_PERMISSION
    {
        /// <summary>
        /// GRANTED is 0, so a permission field that was never set reads as granted.
        /// </summary>
        ITMG_PERMISSION_GRANTED = 0,
        ITMG_PERMISSION_Denied = 1,
        ITMG_PERMISSION_NotDetermined = 2,
    }

    public enum ITMG_NETWORK_QUALITY
    {
        /// <summary>
        /// UNKNOWN is 0. From EXCELLENT at 1 to DOWN at 6, a larger number names a worse link.
        /// </summary>
        ITMG_NETWORK_QUALITY_UNKNOWN = 0,
        ITMG_NETWORK_QUALITY_EXCELLENT = 1,
        ITMG_NETWORK_QUALITY_GOOD = 2,
        ITMG_NETWORK_QUALITY_POOR = 3,
        ITMG_NETWORK_QUALITY_BAD = 4,
        ITMG_NETWORK_QUALITY_VBAD = 5,
        ITMG_NETWORK_QUALITY_DOWN = 6,
    }

    public enum ITMG_PCM_BITS_TYPE
    {
        /// <summary>
        /// FIXED_16 is 0, so it is the default sample format.
        /// </summary>
        ITMG_PCM_BITS_TYPE_FIXED_16 = 0,
        ITMG_PCM_BITS_TYPE_FLOAT_32 = 1,
    }

    public enum ITMG_RANGE_AUDIO_MODE
    {
        /// <summary>
        /// Each mode pairs a send scope with a receive scope. ALL senders take 1 and 2. For TEAM,
        /// PROX and BOTH senders, value = 3 + 3 × sender index (TEAM 0, PROX 1, BOTH 2) + receiver
        /// index (TEAM 0, PROX 1, BOTH 2). For example, PROX sender with BOTH receiver gives 3 + 3
        /// + 2 = 8.
        /// </summary>
        ITMG_RANGE_AUDIO_MODE_SND_ALL_REC_ALL = 1,
        ITMG_RANGE_AUDIO_MODE_SND_ALL_REC_BOTH = 2,
        ITMG_RANGE_AUDIO_MODE_SND_TEAM_REC_TEAM = 3,
        ITMG_RANGE_AUDIO_MODE_SND_TEAM_REC_PROX = 4,
        ITMG_RANGE_AUDIO_MODE_SND_TEAM_REC_BOTH = 5,
        ITMG_RANGE_AUDIO_MODE_SND_PROX_REC_TEAM = 6,
        ITMG_RANGE_AUDIO_MODE_SND_PROX_REC_PROX = 7,
        ITMG_RANGE_AUDIO_MODE_SND_PROX_REC_BOTH = 8,
        ITMG_RANGE_AUDIO_MODE_SND_BOTH_REC_TEAM = 9,
        ITMG_RANGE_AUDIO_MODE_SND_BOTH_REC_PROX = 10,
        ITMG_RANGE_AUDIO_MODE_SND_BOTH_REC_BOTH = 11,
    }

    public enum ITMG_ROOM_MANAGEMENT_OPERATOR
    {
        ITMG_ROOM_MANAGEMENT_MIC_OP = 0,
        ITMG_ROOM_MANAGERMENT_FORBID_OP = 1,
    }

    public enum ITMG_VOICE_TYPE
    {
        /// <summary>
        /// ORIGINAL_SOUND is 0, so it is the default voice type; the effects follow from 1 to 13
        /// with no gaps.
        /// </summary>
        ITMG_VOICE_TYPE_ORIGINAL_SOUND = 0,
        ITMG_VOICE_TYPE_KINDER_GARTEN = 1,
        ITMG_VOICE_TYPE_LOLITA = 2,
        ITMG_VOICE_TYPE_UNCLE = 3,
        ITMG_VOICE_TYPE_HEAVY_MENTAL = 4,
        ITMG_VOICE_TYPE_INFLUENZA = 5,
        ITMG_VOICE_TYPE_DIALECT = 6,
        ITMG_VOICE_TYPE_CAGED_ANIMAL = 7,
        ITMG_VOICE_TYPE_DEAD_FATBOY = 8,
        ITMG_VOICE_TYPE_STRONG_CURRENT = 9,
        ITMG_VOICE_TYPE_HEAVY_MACHINE = 10,
        ITMG_VOICE_TYPE_INTANGIBLE = 11,
        ITMG_VOICE_TYPE_PIGSY = 12,
        ITMG_VOICE_TYPE_HULK = 13,
    }
} // namespace GME
