// Stand-in for the Windows library VideoEdit.dll, the editing engine with its renderer and its
// encoder. It decodes, renders and encodes nothing: it keeps the timeline's items and settings,
// a render's position and an export's figures, so that the callers of NativeMethods get real
// answers. No window message is ever posted.
#include <stddef.h>
#include <stdlib.h>
#include <string.h>
#include "utf16.h"

#define ITEM_TYPE_TRANSITION 4
#define ITEM_TYPE_SUBTITLE 5
#define TIMELINE_COUNT 6
#define MAX_TEXT_LENGTH 1024
#define MAX_TEXT_NAME 64

#pragma pack(push, 1)
// Six ints, read and written as a block, like EffectArgs in C#.
typedef struct EffectArgs
{
    int32_t arg[6];
} EffectArgs;

// Mirror of VideoConvert: 8-bit strings (CharSet.Ansi, UTF-8 here), Pack = 1, 868 bytes.
typedef struct VideoConvert
{
    int32_t cbSize;
    char outfile[256];
    char format[64];
    char target[64];
    int32_t device;
    char vcodec[64];
    int32_t video_tag;
    int32_t video_bitrate;
    int32_t video_quality;
    int32_t frame_num;
    int32_t frame_den;
    int32_t width;
    int32_t height;
    int32_t aspect_width;
    int32_t aspect_height;
    int32_t video_disable;
    char acodec[64];
    int32_t audio_tag;
    int32_t audio_bitrate;
    int32_t audio_quality;
    int32_t audio_sample_rate;
    int32_t audio_channels;
    int32_t audio_sample_bits;
    char audio_lang[8];
    int32_t audio_disable;
    int32_t reserved;
    int64_t m_SplitTime;
    int32_t unregistered;
    char logofile[256];
} VideoConvert;
#pragma pack(pop)

// Mirror of SubtitleItem: default layout, ANSI strings, which .NET on Linux reads as UTF-8.
typedef struct SubtitleItem
{
    char m_Text[MAX_TEXT_LENGTH];
    char m_FontName[MAX_TEXT_NAME];
    int32_t m_FontSize;
    uint32_t m_FontStyle;
    uint32_t m_FontColor;
    uint32_t m_BorderColor;
    uint32_t m_ShadowColor;
    int32_t m_Left;
    int32_t m_Top;
    int32_t m_Alignment;
    int32_t m_LineAlignment;
    int32_t m_VerticalAlignment;
    int32_t m_NoWrap;
} SubtitleItem;

_Static_assert(sizeof(VideoConvert) == 868, "VideoConvert mirror");
_Static_assert(sizeof(SubtitleItem) == 1132, "SubtitleItem mirror");

// The engine's decoding info: its layout is not known here, so it is left untouched.
typedef struct DECODER_INFO DECODER_INFO;

typedef struct Effect
{
    int32_t instanceId;
    int32_t parentId;
    int64_t start;
    int64_t end;
    EffectArgs args;
} Effect;

// One entry of the item table. kind is the timeline value of a clip, or ITEM_TYPE_TRANSITION or
// ITEM_TYPE_SUBTITLE; only a clip has a name.
typedef struct Item
{
    int32_t id;
    int32_t kind;
    char *name;
    int32_t mediaType;
    int64_t mediaStart;
    int64_t start;
    int64_t end;
    int32_t crop[4];
    int32_t show[4];
    int32_t rotate[4];
    int32_t adjust[4];
    int32_t audio[4];
    SubtitleItem subtitle;
    Effect *effects;
    int32_t effectCount;
} Item;

static Item **items;
static int32_t itemCount;
static int32_t nextId = 1;
static int32_t timelineMute[TIMELINE_COUNT];

static intptr_t msgHwnd;
static int rendering;
static int64_t position;
static int32_t volume;
static int64_t convertReached;
static uint8_t frame[320 * 240 * 4];

// The index of the item with that id, and of that kind unless kind is -1; else -1.
static int32_t item_index(int32_t id, int32_t kind)
{
    for (int32_t i = 0; i < itemCount; i++)
    {
        if (items[i]->id == id && (kind == -1 || items[i]->kind == kind))
        {
            return i;
        }
    }
    return -1;
}

static Item *find(int32_t id, int32_t kind)
{
    int32_t i = item_index(id, kind);
    return i >= 0 ? items[i] : NULL;
}

static Item *add_item(int32_t kind, int64_t start, int64_t end)
{
    Item *item = calloc(1, sizeof(Item));
    item->id = nextId++;
    item->kind = kind;
    item->start = start;
    item->end = end;
    items = realloc(items, (itemCount + 1) * sizeof(Item *));
    items[itemCount++] = item;
    return item;
}

static int32_t remove_item(int32_t id, int32_t kind)
{
    int32_t i = item_index(id, kind);
    if (i < 0)
    {
        return -1;
    }
    free(items[i]->name);
    free(items[i]->effects);
    free(items[i]);
    memmove(&items[i], &items[i + 1], (itemCount - i - 1) * sizeof(Item *));
    itemCount--;
    return 0;
}

static int32_t retime(Item *item, int64_t start, int64_t end)
{
    if (item == NULL)
    {
        return -1;
    }
    item->start = start;
    item->end = end;
    return 0;
}

// Keeps four ints at that offset of a known item (rotate uses three of them): 0, else -1.
static int32_t set4(int32_t itemId, size_t field, int32_t a, int32_t b, int32_t c, int32_t d)
{
    Item *item = find(itemId, -1);
    if (item == NULL)
    {
        return -1;
    }
    int32_t *values = (int32_t *)((char *)item + field);
    values[0] = a;
    values[1] = b;
    values[2] = c;
    values[3] = d;
    return 0;
}

// Gives back what set4 kept; d may be NULL.
static int32_t get4(int32_t itemId, size_t field, int32_t *a, int32_t *b, int32_t *c, int32_t *d)
{
    Item *item = find(itemId, -1);
    if (item == NULL)
    {
        return -1;
    }
    const int32_t *values = (const int32_t *)((const char *)item + field);
    *a = values[0];
    *b = values[1];
    *c = values[2];
    if (d != NULL)
    {
        *d = values[3];
    }
    return 0;
}

static int clip_count(void)
{
    int count = 0;
    for (int32_t i = 0; i < itemCount; i++)
    {
        count += items[i]->name != NULL;
    }
    return count;
}

// The latest timeline end of the clips.
static int64_t duration(void)
{
    int64_t end = 0;
    for (int32_t i = 0; i < itemCount; i++)
    {
        if (items[i]->name != NULL && items[i]->end > end)
        {
            end = items[i]->end;
        }
    }
    return end;
}

static int32_t start_render(int64_t from)
{
    rendering = 1;
    position = from;
    return 0;
}

// The index of the effect with that parent id, or -1.
static int32_t effect_index(Item *item, int32_t parentId)
{
    for (int32_t i = 0; item != NULL && i < item->effectCount; i++)
    {
        if (item->effects[i].parentId == parentId)
        {
            return i;
        }
    }
    return -1;
}

// ************************ items and clips ************************

void VideoEditSetMsgHwnd(intptr_t MsgHwnd)
{
    msgHwnd = MsgHwnd;
}

intptr_t VideoEdit_AddVideo(const uint16_t *fileName, DECODER_INFO *info, int64_t MediaStarttime,
    int64_t timelineStarttime, int64_t timelineEndtime, int32_t timeline, int32_t mediatype)
{
    char path[4096];
    utf8_from_utf16(fileName, path, sizeof(path));
    if (!file_opens(path))
    {
        return -1;
    }
    Item *item = add_item(timeline, timelineStarttime, timelineEndtime);
    item->name = strdup(path);
    item->mediaType = mediatype;
    item->mediaStart = MediaStarttime;
    return item->id;
}

int32_t VideoEdit_DelVideo(int32_t itemId)
{
    Item *item = find(itemId, -1);
    return item != NULL && item->name != NULL ? remove_item(itemId, -1) : -1;
}

int32_t VideoEdit_GetTimelineItemCount(int32_t timeline)
{
    int32_t count = 0;
    for (int32_t i = 0; i < itemCount; i++)
    {
        count += items[i]->kind == timeline;
    }
    return count;
}

intptr_t VideoEdit_GetTimelineItemIDByIndex(int32_t timeline, int32_t Index)
{
    for (int32_t i = 0; i < itemCount; i++)
    {
        if (items[i]->kind == timeline && Index-- == 0)
        {
            return items[i]->id;
        }
    }
    return -1;
}

int32_t VideoEdit_SetVideoTime(int32_t itemid, int64_t MediaStartPos, int64_t TimelineStartPos,
    int64_t TimelineEndPos)
{
    Item *item = find(itemid, -1);
    if (item != NULL)
    {
        item->mediaStart = MediaStartPos;
    }
    return retime(item, TimelineStartPos, TimelineEndPos);
}

int32_t VideoEdit_GetVideoTime(int32_t Itemid, int64_t *MediaStartPos, int64_t *StartPos, int64_t *EndTime)
{
    Item *item = find(Itemid, -1);
    if (item == NULL)
    {
        return -1;
    }
    *MediaStartPos = item->mediaStart;
    *StartPos = item->start;
    *EndTime = item->end;
    return 0;
}

int32_t VideoEdit_SetCropRect(int32_t itemId, int32_t x, int32_t y, int32_t width, int32_t height)
{
    return set4(itemId, offsetof(Item, crop), x, y, width, height);
}

intptr_t VideoEdit_GetCropRect(int32_t itemId, int32_t *X, int32_t *Y, int32_t *Width, int32_t *Height)
{
    return get4(itemId, offsetof(Item, crop), X, Y, Width, Height);
}

int32_t VideoEdit_SetShowRect(int32_t itemId, int32_t x, int32_t y, int32_t width, int32_t height)
{
    return set4(itemId, offsetof(Item, show), x, y, width, height);
}

intptr_t VideoEdit_GetShowRect(int32_t itemId, int32_t *X, int32_t *Y, int32_t *Width, int32_t *Height)
{
    return get4(itemId, offsetof(Item, show), X, Y, Width, Height);
}

int32_t VideoEdit_SetVideoRotate(int32_t itemId, int32_t angle, int32_t flipx, int32_t flipy)
{
    return set4(itemId, offsetof(Item, rotate), angle, flipx, flipy, 0);
}

int32_t VideoEdit_GetVideoRotate(int32_t itemId, int32_t *angle, int32_t *flipx, int32_t *flipy)
{
    return get4(itemId, offsetof(Item, rotate), angle, flipx, flipy, NULL);
}

int32_t VideoEdit_SetAjust(int32_t itemId, int32_t satruation, int32_t brightness, int32_t comtrast,
    int32_t showtype)
{
    return set4(itemId, offsetof(Item, adjust), satruation, brightness, comtrast, showtype);
}

intptr_t VideoEdit_GetAjust(int32_t itemId, int32_t *satruation, int32_t *brightness, int32_t *comtrast,
    int32_t *showtype)
{
    return get4(itemId, offsetof(Item, adjust), satruation, brightness, comtrast, showtype);
}

int32_t VideoEdit_SetAudio(int32_t itemId, int32_t volume, int32_t fadein, int32_t fadeout, int32_t isMute)
{
    return set4(itemId, offsetof(Item, audio), volume, fadein, fadeout, isMute);
}

intptr_t VideoEdit_GetAudio(int32_t itemId, int32_t *volume, int32_t *fadeIn, int32_t *fadeOut,
    int32_t *isMute)
{
    return get4(itemId, offsetof(Item, audio), volume, fadeIn, fadeOut, isMute);
}

int32_t VideoEdit_SetTimelineMute(int32_t isMute, int32_t timeline)
{
    if (timeline < 0 || timeline >= TIMELINE_COUNT)
    {
        return -1;
    }
    timelineMute[timeline] = isMute;
    return 0;
}

// The coding info is not known here: nothing is written to info.
int32_t VideoEdit_GetItemCodeInfo(int32_t itemId, intptr_t info)
{
    return find(itemId, -1) != NULL ? 0 : -1;
}

// ************************ transitions and subtitles ************************

int32_t VideoEdit_AddTranition(int32_t Clsid, int64_t TimeStartTime, int64_t TimeEndTime)
{
    return add_item(ITEM_TYPE_TRANSITION, TimeStartTime, TimeEndTime)->id;
}

int32_t VideoEdit_SetTranition(int32_t tranItemId, int64_t TimeStartTime, int64_t TimeEndTime)
{
    return retime(find(tranItemId, ITEM_TYPE_TRANSITION), TimeStartTime, TimeEndTime);
}

int32_t VideoEdit_DelTranition(int32_t tranItemId)
{
    return remove_item(tranItemId, ITEM_TYPE_TRANSITION);
}

intptr_t VideoEdit_AddSubTitleItem(int32_t Clsid, int64_t TimeStartTime, int64_t TimeEndTime)
{
    return add_item(ITEM_TYPE_SUBTITLE, TimeStartTime, TimeEndTime)->id;
}

int32_t VideoEdit_setSubTitleTime(int32_t itemId, int64_t timelineStartPos, int64_t timelineEndPos)
{
    return retime(find(itemId, ITEM_TYPE_SUBTITLE), timelineStartPos, timelineEndPos);
}

int32_t VideoEdit_DelSubTitleItem(int32_t itemId)
{
    return remove_item(itemId, ITEM_TYPE_SUBTITLE);
}

// The subtitle settings of a known subtitle, else NULL.
static SubtitleItem *subtitle(int32_t itemId)
{
    Item *item = find(itemId, ITEM_TYPE_SUBTITLE);
    return item != NULL ? &item->subtitle : NULL;
}

// Keeps one int of a subtitle's settings at that offset: 0, else -1.
static int32_t set_subtitle(int32_t itemId, size_t field, int32_t value)
{
    SubtitleItem *sub = subtitle(itemId);
    if (sub == NULL)
    {
        return -1;
    }
    memcpy((char *)sub + field, &value, sizeof(value));
    return 0;
}

// Copies the caller's UTF-16 string, freed after the call, as UTF-8 into cap bytes at that offset
// of a subtitle's settings: 0, else -1.
static int32_t set_subtitle_string(int32_t itemId, size_t field, size_t cap, const uint16_t *value)
{
    SubtitleItem *sub = subtitle(itemId);
    if (sub == NULL)
    {
        return -1;
    }
    utf8_from_utf16(value, (char *)sub + field, cap);
    return 0;
}

int32_t VideoEdit_setSubtitleEffectText(int32_t itemId, const uint16_t *text)
{
    return set_subtitle_string(itemId, offsetof(SubtitleItem, m_Text), MAX_TEXT_LENGTH, text);
}

int32_t VideoEdit_setSubtitleEffectFontName(int32_t itemId, const uint16_t *fontname)
{
    return set_subtitle_string(itemId, offsetof(SubtitleItem, m_FontName), MAX_TEXT_NAME, fontname);
}

int32_t VideoEdit_setSubtitleEffectFontSize(int32_t itemId, int32_t fontsize)
{
    return set_subtitle(itemId, offsetof(SubtitleItem, m_FontSize), fontsize);
}

int32_t VideoEdit_setSubtitleEffectFontStyle(int32_t itemId, uint32_t fontstyle)
{
    return set_subtitle(itemId, offsetof(SubtitleItem, m_FontStyle), (int32_t)fontstyle);
}

int32_t VideoEdit_setSubtitleEffectFontColor(int32_t itemId, uint32_t fontcolor)
{
    return set_subtitle(itemId, offsetof(SubtitleItem, m_FontColor), (int32_t)fontcolor);
}

int32_t VideoEdit_setSubtitleEffectBorderColor(int32_t itemId, uint32_t bordercolor)
{
    return set_subtitle(itemId, offsetof(SubtitleItem, m_BorderColor), (int32_t)bordercolor);
}

int32_t VideoEdit_setSubtitleEffectShadowColor(int32_t itemId, uint32_t shadowcolor)
{
    return set_subtitle(itemId, offsetof(SubtitleItem, m_ShadowColor), (int32_t)shadowcolor);
}

int32_t VideoEdit_setSubtitleEffectTextPosition(int32_t itemId, int32_t left, int32_t top)
{
    if (set_subtitle(itemId, offsetof(SubtitleItem, m_Left), left) != 0)
    {
        return -1;
    }
    return set_subtitle(itemId, offsetof(SubtitleItem, m_Top), top);
}

int32_t VideoEdit_setSubtitleEffectTextAlignment(int32_t itemId, int32_t TextAlignment)
{
    return set_subtitle(itemId, offsetof(SubtitleItem, m_Alignment), TextAlignment);
}

int32_t VideoEdit_setSubtitleEffectLineAlignment(int32_t itemId, int32_t LineAlignment)
{
    return set_subtitle(itemId, offsetof(SubtitleItem, m_LineAlignment), LineAlignment);
}

int32_t VideoEdit_setSubtitleEffectNoWrap(int32_t itemId, int32_t NoWrap)
{
    return set_subtitle(itemId, offsetof(SubtitleItem, m_NoWrap), NoWrap);
}

int32_t VideoEdit_getSubtitleEffectParam(int32_t itemId, SubtitleItem *SubItem)
{
    SubtitleItem *sub = subtitle(itemId);
    if (sub == NULL)
    {
        return -1;
    }
    *SubItem = *sub;
    return 0;
}

// ************************ effects ************************

int32_t VideoEdit_AddEffect(int32_t itemid, int32_t EffectParentID, int64_t startime, int64_t endtime)
{
    Item *item = find(itemid, -1);
    if (item == NULL || effect_index(item, EffectParentID) >= 0)
    {
        return -1;
    }
    item->effects = realloc(item->effects, (item->effectCount + 1) * sizeof(Effect));
    Effect *effect = &item->effects[item->effectCount++];
    memset(effect, 0, sizeof(Effect));
    effect->instanceId = nextId++;
    effect->parentId = EffectParentID;
    effect->start = startime;
    effect->end = endtime;
    return effect->instanceId;
}

int32_t VideoEdit_DelEffect(int32_t itemid, int32_t EffectParentID)
{
    Item *item = find(itemid, -1);
    int32_t i = effect_index(item, EffectParentID);
    if (i < 0)
    {
        return -1;
    }
    memmove(&item->effects[i], &item->effects[i + 1], (item->effectCount - i - 1) * sizeof(Effect));
    item->effectCount--;
    return 0;
}

int32_t VideoEdit_SwapEffect(int32_t itemid, int32_t EffectParentID1, int32_t EffectParentID2)
{
    Item *item = find(itemid, -1);
    int32_t first = effect_index(item, EffectParentID1);
    int32_t second = effect_index(item, EffectParentID2);
    if (first < 0 || second < 0)
    {
        return -1;
    }
    Effect swap = item->effects[first];
    item->effects[first] = item->effects[second];
    item->effects[second] = swap;
    return 0;
}

int32_t VideoEdit_SetEffectArgs(int32_t itemid, int32_t EffectParentID, EffectArgs args)
{
    Item *item = find(itemid, -1);
    int32_t i = effect_index(item, EffectParentID);
    if (i < 0)
    {
        return -1;
    }
    item->effects[i].args = args;
    return 0;
}

int32_t VideoEdit_GetEffectArgs(int32_t itemid, int32_t EffectParentID, EffectArgs *args)
{
    Item *item = find(itemid, -1);
    int32_t i = effect_index(item, EffectParentID);
    if (i < 0)
    {
        return -1;
    }
    *args = item->effects[i].args;
    return 0;
}

int32_t VideoEdit_GetEffectCount(int32_t itemid)
{
    Item *item = find(itemid, -1);
    return item != NULL ? item->effectCount : -1;
}

// The effect at index of a known item, else NULL.
static Effect *effect_at(int32_t itemid, int32_t index)
{
    Item *item = find(itemid, -1);
    return item != NULL && index >= 0 && index < item->effectCount ? &item->effects[index] : NULL;
}

int32_t VideoEdit_GetEffectInsanceID(int32_t itemid, int32_t index)
{
    Effect *effect = effect_at(itemid, index);
    return effect != NULL ? effect->instanceId : -1;
}

int32_t VideoEdit_GetEffectParentID(int32_t itemid, int32_t index)
{
    Effect *effect = effect_at(itemid, index);
    return effect != NULL ? effect->parentId : -1;
}

// ************************ preview ************************

int32_t VideoEditRender(int64_t startPos, intptr_t hParent, intptr_t hCropParent)
{
    if (startPos < 0 || startPos >= duration())
    {
        return -1;
    }
    return start_render(startPos);
}

int32_t VideoEditRender3(int64_t startpos, int64_t endpos, intptr_t hParent, intptr_t hCropParent)
{
    if (startpos < 0 || startpos >= endpos || endpos > duration())
    {
        return -1;
    }
    return start_render(startpos);
}

// Renders one item from its timeline start.
static int32_t render_item(int32_t itemId)
{
    Item *item = find(itemId, -1);
    return item != NULL ? start_render(item->start) : -1;
}

int32_t VideoEditRender2(int32_t itemId, intptr_t hParent)
{
    return render_item(itemId);
}

int32_t VideoEditRender_Item(int32_t itemId, int32_t timeLine, intptr_t hParent, intptr_t hCropParent)
{
    return render_item(itemId);
}

int32_t VideoEditRender_Item2(int32_t itemId, int32_t timeLine, intptr_t hParent, intptr_t hCropParent)
{
    return render_item(itemId);
}

int32_t VideoEdit_Play(const uint16_t *fielPath, DECODER_INFO *info, intptr_t hParent, int32_t mediatype)
{
    char path[4096];
    utf8_from_utf16(fielPath, path, sizeof(path));
    return file_opens(path) ? start_render(0) : -1;
}

int64_t VideoEditRenderGetDuration(void)
{
    return duration();
}

int64_t VideoEditRenderGetCurrent(void)
{
    return position;
}

// Moves the position within the timeline, whether a render is started or not.
intptr_t VideoEditRenderSeek(int64_t pos)
{
    if (pos < 0 || pos > duration())
    {
        return -1;
    }
    position = pos;
    return 0;
}

int32_t VideoEditRenderPause(void)
{
    return rendering ? 0 : -1;
}

int32_t VideoEditRenderResume(void)
{
    return rendering ? 0 : -1;
}

void VideoEditRenderSetVolume(int32_t Volume)
{
    volume = Volume;
}

void VideoEditAbort(void)
{
    rendering = 0;
}

void VideoEditDestory(void)
{
    rendering = 0;
}

// Nothing is decoded: a started render hands out a blank frame as a placeholder.
int32_t VideoEditGetCurrentBitmap(intptr_t *buffer, int32_t *width, int32_t *height, int32_t *stride,
    int32_t *formart)
{
    if (!rendering)
    {
        return -1;
    }
    *buffer = (intptr_t)frame;
    *width = 320;
    *height = 240;
    *stride = 320 * 4;
    *formart = 32;
    return 0;
}

// ************************ export ************************

// Encodes nothing and writes no file: the position reached is the timeline's end at once.
intptr_t VideoEditConvert(VideoConvert *videoConvert, intptr_t hRendParent)
{
    if (videoConvert->cbSize != sizeof(VideoConvert) || videoConvert->outfile[0] == 0 || clip_count() == 0)
    {
        return -1;
    }
    convertReached = duration();
    return 0;
}

int64_t VideoEditConvertGetDuration(void)
{
    return duration();
}

int64_t VideoEditConvertGetCurrent(void)
{
    return convertReached;
}
