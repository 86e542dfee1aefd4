/*
 * Declares the managed side of a native video-editing engine: P/Invoke bindings to VideoEdit.dll,
 * GdiplusLoad.dll and flashplayer.dll, plus integer codes for window messages and modes, and
 * structs laid out to match native memory. NativeMethods exposes most entry points directly, but
 * routes render, play, pause, seek, resume, abort and destroy through wrappers that keep one
 * process-wide IsPlaying flag and raise PlayStateChanged when it flips. A successful start (native
 * result 0) sets the flag and reapplies the stored volume. Seek and pause reach the engine only
 * while the flag is set, and abort or destroy clear it first. The Pack = 1 structs are copied to
 * and from native memory, so their field order and sizes cannot change.
 */
using System;
using System.Runtime.InteropServices;

namespace PublicUntility
{
    /// <summary>
    /// 视频编辑，磁带上是A和B交替，和字幕标记，只能是磁带上的时间长度才可以设置视频特效和字幕
    /// 素材是静态的视频图片，可以任意无限长
    /// 一个视频项目，可以有多个图片素材，转换图片在磁带A和B之间。
    /// 转屏要求保证画面不变形，只能左右，上下旋转90度
    /// 剪裁要求保证画面不变形，输出时首先取视频画面的按比例的最大实例。
    /// </summary>

    public class VideoBuilderEditor
    {
        /// <summary>
        /// Has no instance state; the outer class only groups the nested constant, method and
        /// struct types below.
        /// </summary>
        public VideoBuilderEditor()
        {
        }

        /// <summary>
        /// Holds only const fields. C# copies const values into every compiled caller, so changing
        /// one here needs the dependent code rebuilt. A const may use one declared later, such as
        /// WM_USER.
        /// </summary>
        public class NativeConstants
        {

            public const int MEDIA_TIME_UNITS = 1000000;

            //  最多的字符长度
            public const int MAX_TEXT_LENGTH = 1024;
            // 名称最长
            public const int MAX_TEXT_NAME = 64;


            // Alignment
            public const int TEXT_ALIGNMENT_LEFT = 0;
            /// <summary>
            /// With LEFT (0) and RIGHT (2), these use the same numbers as
            /// System.Drawing.StringAlignment Near, Center and Far. An int cast between them
            /// therefore maps LEFT to Near and RIGHT to Far.
            /// </summary>
            public const int TEXT_ALIGNMENT_CENTER = 1;
            public const int TEXT_ALIGNMENT_RIGHT = 2;

            // LineAlignment
            public const int TEXT_LINE_ALIGNMENT_TOP = 0;
            /// <summary>
            /// Numbered like the horizontal set: TOP 0, CENTER 1, BOTTOM 2. In StringAlignment
            /// terms TOP is Near and BOTTOM is Far.
            /// </summary>
            public const int TEXT_LINE_ALIGNMENT_CENTER = 1;
            public const int TEXT_LINE_ALIGNMENT_BOTTOM = 2;



            // 画面比例处理
            public const int VIDEO_ORIGINAL = 0; // 原视频画符
            /// <summary>
            /// These aspect modes exclude each other and are not bit flags. 16:9 is 1 and 4:3 is 2,
            /// so OR-ing them would give 3, which reads as VIDEO_FULL.
            /// </summary>
            public const int VIDEO_16_9 = 1;         // 16:9 
            public const int VIDEO_4_3 = 2;           // 4:3，传统画面
            public const int VIDEO_FULL = 3;           // 全屏 

            // 旋转处理
            public const int RotateNone_FlipNone = 0; // 不旋转
            /// <summary>
            /// The eight codes pack two parts. The low two bits count quarter turns and bit value 4
            /// marks a horizontal flip. For example, Rotate270_FlipX is 7 = 4 + 3: (7 &amp; 3) = 3
            /// quarter turns with (7 &amp; 4) != 0. The numbers match
            /// System.Drawing.RotateFlipType, so a direct cast keeps the meaning.
            /// </summary>
            public const int Rotate90_FlipNone = 1;
            public const int Rotate180_FlipNone = 2;
            public const int Rotate270_FlipNone = 3;
            public const int RotateNone_FlipX = 4;
            public const int Rotate90_FlipX = 5;
            public const int Rotate180_FlipX = 6;
            public const int Rotate270_FlipX = 7;


            // 播放状态

            // 播放中
            public const int STATUS_PLAYING = 1;
            // 暂停
            public const int STATUS_PAUSE = 2;


            // Send to timeline, param is (int) addin
            public const int CM_EFFECT_ADD = (WM_USER + 100); //0x0464

            // Send to timeline, param is (int) addin
            public const int CM_EFFECT_REMOVED = (WM_USER + 101);

            // Send to timeline, param is (int) addin
            public const int CM_TEMPLATE_ADD = (WM_USER + 200);

            // Send to timeline, param is (int) addin
            public const int CM_TEMPLATE_REMOVED = (WM_USER + 201);

            // SendNotifyMessage CM_VIEW_CROP
            // 发送窗口缩小消息
            public const int CM_VIEW_CROP = (WM_USER + 301);
            // 消息回传定义
            public const int WM_USER = 0x0400;

            #region 编辑系统 主消息
            // Send to video builder, param is WPARAM drag_object,LPARAM type
            // wParam about object droporient
            public const int CM_TRANSITION_TEMPLATE_DRAG = (WM_USER + 12);

            // view the sample transition use the video,use to view transition template fit maximum time
            // lParam 用于查看转换动画的最大持续时间
            public const int CM_TRANSITION_SAMPLE_VIEW = (WM_USER + 13);
            // 消息回传定义
            public const int BUILDER_FOCUS_NONE = 0;   // no track object focus
            /// <summary>
            /// Focus values 0 to 5 match the ITEM_TYPE_* values declared at the end of this class,
            /// one for one (VIDEO_A 1, VIDEO_B 2, AUDIO 3, TRANSITION 4, SUBTITLE 5). One int can
            /// therefore be compared against either set.
            /// </summary>
            public const int BUILDER_FOCUS_VIDEO_A = 1;   // focus object in Timeline A 
            public const int BUILDER_FOCUS_VIDEO_B = 2;   // focus object in Timeline B 
            public const int BUILDER_FOCUS_AUDIO = 3;   // audio object focus
            public const int BUILDER_FOCUS_TRANSITION = 4;   // transition object focus
            public const int BUILDER_FOCUS_SUBTITLE = 5;   // subtitle object focus
            #endregion
            #region 编码系统
            // 裁切修改通知 wParam =  VideoCropView, lParam = 0
            public const int CM_ON_CROP_CHANGED = (WM_USER + 10);
            // 旋转发生变化
            public const int Rotate_Left = 10;
            /// <summary>
            /// These action codes are separate from the 0 to 7 rotate-flip codes. Rotations use 10
            /// and 11 and flips use 20 and 21, so the tens digit tells the kind apart and none
            /// collides with a RotateFlip value.
            /// </summary>
            public const int Rotate_Right = 11;
            public const int Flip_Vertical = 20;
            public const int Flip_Horizontal = 21;
            #endregion

            #region 字幕编辑系统
            // wParam is WPARAM drag_object,LPARAM BUILDER_FOCUS_VIDEO_A or BUILDER_FOCUS_VIDEO_B
            public const int CM_SUBTITLE_TEMPLATE_DRAG = (WM_USER + 13);
            // position data has been changed

            public const int CM_SUBTITLE_POSITION_CHANGED = (WM_USER + 14);

            // Alignment
            public const int SUBTITLE_ALIGNMENT_LEFT = 0;
            /// <summary>
            /// Same numbering as TEXT_ALIGNMENT_*. Ints from either set can be stored in
            /// SubtitleItem.m_Alignment or passed to VideoEdit_setSubtitleEffectTextAlignment
            /// without conversion.
            /// </summary>
            public const int SUBTITLE_ALIGNMENT_CENTER = 1;
            public const int SUBTITLE_ALIGNMENT_RIGHT = 2;

            // LineAlignment
            public const int SUBTITLE_LINE_ALIGNMENT_TOP = 0;
            /// <summary>
            /// Same numbering as TEXT_LINE_ALIGNMENT_*. The matching fields are
            /// SubtitleItem.m_LineAlignment and SubtitleTemplate.m_LineAlignment.
            /// </summary>
            public const int SUBTITLE_LINE_ALIGNMENT_CENTER = 1;
            public const int SUBTITLE_LINE_ALIGNMENT_BOTTOM = 2;

            // FontStyle
            public const int FONTSTYLE_BOLD = 1;
            /// <summary>
            /// Unlike the alignment codes, these four are single bits and combine with OR. Bold
            /// plus underline is 1 | 4 = 5; test a style with (style &amp; FONTSTYLE_ITALIC) != 0.
            /// The values equal System.Drawing.FontStyle's. They travel as uint in m_FontStyle and
            /// VideoEdit_setSubtitleEffectFontStyle.
            /// </summary>
            public const int FONTSTYLE_ITALIC = 2;
            public const int FONTSTYLE_UNDERLINE = 4;
            public const int FONTSTYLE_STRIKEOUT = 8;
            #endregion

            #region 文件项目相关
            // 磁带文件类型
            // NormalVideo processed by Force Codec filters
            public const int VIDEO_MEDIA_TYPE_NORMAL = 0; // (Primary) Track
            /// <summary>
            /// Media types are consecutive codes, not flags. The int mediatype argument of
            /// VideoEdit_AddVideo and VideoEdit_Play has the same width as these codes, and
            /// VideoItem.m_MediaType holds one too.
            /// </summary>
            public const int VIDEO_MEDIA_TYPE_STATIC = 1; // (Secondary) Render by Use DirectDraw technologe
            public const int VIDEO_MEDIA_TYPE_FLASH = 2; // 专门用于播放FLASH文件（Secondary)  Render by the ShockwaveFlash Object

            // 真正文件的播放类型
            public const int RENDER_TYPE_TIMELINE = 0;      // 时间磁带
            /// <summary>
            /// Codes 0 through 5 run consecutively and RENDER_TYPE_CODEC jumps to 10. A range check
            /// such as value &lt;= RENDER_TYPE_IMAGE therefore excludes the codec case.
            /// </summary>
            public const int RENDER_TYPE_PLAY_FILE = 1;     // 播放文件
            public const int RENDER_TYPE_TRANSITION = 2; // 转换
            public const int RENDER_TYPE_SUBTITLE = 3; // 字幕
            public const int RENDER_TYPE_CROP = 4; // 剪切窗口
            public const int RENDER_TYPE_IMAGE = 5; // 图像播放
            public const int RENDER_TYPE_CODEC = 10; // 发送编码 RENDER_TYPE_CODEC 展示

            /// <summary>
            /// WM_USER + 1 is 0x0401, the same value as CM_CHANGE_COLOR further down. A switch over
            /// message ids cannot list both as separate case labels. Pause and resume follow at
            /// 0x0402 and 0x0403, while render end sits far apart at WM_USER + 1002.
            /// </summary>
            public const int CM_RENDER_BEGIN = (WM_USER + 1);
            public const int CM_RENDER_PAUSE = (WM_USER + 2);
            public const int CM_RENDER_RESUME = (WM_USER + 3);
            public const int CM_RENDER_END = (WM_USER + 1002);
            /// <summary>
            /// WM_USER + 20 is 0x0414, and CM_CODEC_ABORT below is 0x0416. MSG_CONVERTER_END,
            /// between them in the source, is WM_USER + 1001 = 0x07E9.
            /// </summary>
            public const int CM_CODEC_BEGIN = (WM_USER + 20);
            public const int MSG_CONVERTER_END = (WM_USER + 1001); // 实质与编辑完成同义，命名习惯不同

            public const int CM_CODEC_ABORT = (WM_USER + 22);
            /// <summary>
            /// Segment begin and end are 0x0406 and 0x0407, close to the render begin/pause/resume
            /// block at 0x0401 to 0x0403.
            /// </summary>
            public const int CM_RENDER_BEGIN_SEGMENT = (WM_USER + 6);
            public const int CM_RENDER_END_SEGMENT = (WM_USER + 7);

            #endregion

            #region 拖放系统
            //responded message
            //wParam is drag_object struct
            //wParam target object
            //lParam type

            public const int DRAGTYPE_TRANSITION = 20;

            /// <summary>
            /// Drag types run 20 to 24 and DRAG_ACCEPT is 99, so none of them overlaps the
            /// ITEM_TYPE or BUILDER_FOCUS values 0 to 5.
            /// </summary>
            public const int DRAGTYPE_SUBTITLE = 21;
            public const int DRAGTYPE_VIDEO = 22;
            public const int DRAGTYPE_Image = 23;
            public const int DRAGTYPE_Audio = 24;
            public const int DRAG_ACCEPT = 99;
           

            // local message
            public const int CM_DRAG_BASE = 0x8FF0;
            // drop target object will receive this message when one dragging object is entering 
            public const int CM_DRAG_ENTER = CM_DRAG_BASE;
            // target object will receive this message when one dragging object is moving in  this target area 
            public const int CM_DRAG_MOVE = (CM_DRAG_BASE + 1);
            // current dragging object is leaving from taget object
            public const int CM_DRAG_LEAVE = (CM_DRAG_BASE + 2);
            // current dragging object is droping on target object,show picture
            public const int CM_DRAG_DROP = (CM_DRAG_BASE + 3);
            // 完成拖动释放了界面对像
            public const int CM_DRAG_END = (CM_DRAG_BASE + 4);

            #endregion
          
            // 视频颜色发生变化事件
            public const int CM_COLOR_CHANGED = (CM_DRAG_DROP + 7);
            // 透明度发生变化事件
            public const int CM_ALPHA_CHANGED = (CM_DRAG_DROP + 8);
            /// <summary>
            /// Equals 0x0401, within the WM_USER range. The two "changed" notifications above
            /// derive from CM_DRAG_DROP instead. CM_DRAG_BASE is 0x8FF0, so CM_DRAG_DROP is 0x8FF3,
            /// CM_COLOR_CHANGED is 0x8FF3 + 7 = 0x8FFA and CM_ALPHA_CHANGED is 0x8FFB. All of the
            /// drag codes lie in the Windows WM_APP range (0x8000 to 0xBFFF).
            /// </summary>
            public const int CM_CHANGE_COLOR = (WM_USER + 1);

            // flag for video item type
            public const int ITEM_TYPE_NONE = 0;
            /// <summary>
            /// Same numbers as BUILDER_FOCUS_*; NONE is 0 in both sets.
            /// </summary>
            public const int ITEM_TYPE_VIDEO_A = 1;
            public const int ITEM_TYPE_VIDEO_B = 2;
            public const int ITEM_TYPE_AUDIO = 3;
            public const int ITEM_TYPE_TRANSITION = 4;
            public const int ITEM_TYPE_SUBTITLE = 5;
        }
        /// <summary>
        /// Static P/Invoke surface. The playback entry points declared private with a _CPP suffix
        /// are reachable only through the public wrappers at the end, which keep isPlaying in step
        /// with successful starts and stops. The other externs are public and change no managed
        /// state.
        /// </summary>
        public class NativeMethods
        {
            /// <summary>
            /// One flag for the whole process, since it is static. Every change goes through the
            /// IsPlaying setter so that listeners are told.
            /// </summary>
            private static bool isPlaying = false;

            /// <summary>
            /// Takes a window handle. The CM_ values in NativeConstants are window message ids in
            /// the WM_USER and WM_APP ranges.
            /// </summary>
            [DllImport("VideoEdit.dll",
                              EntryPoint = "VideoEditSetMsgHwnd",
                              CallingConvention = CallingConvention.StdCall)]
            public static extern void VideoEditSetMsgHwnd(IntPtr MsgHwnd);

            /// <summary>
            /// Exported by its own DLL, separate from VideoEdit.dll, and declared with no arguments
            /// or result.
            /// </summary>
            [DllImport("GdiplusLoad.dll",
                             EntryPoint = "LoadGdiplusLibrary",
                             CallingConvention = CallingConvention.StdCall)]
            public static extern void LoadGdiplusLibrary();

            /// <summary>
            /// CharSet.Unicode marshals fileName as a null-terminated UTF-16 pointer. The result
            /// comes back as IntPtr, while the other item calls take an int itemId. A conversion
            /// such as IntPtr.ToInt32 is needed between them, and on a 64-bit process it throws
            /// OverflowException for a value outside the int range.
            /// </summary>
            [DllImport("VideoEdit.dll",
                              EntryPoint = "VideoEdit_AddVideo",
                              CharSet = CharSet.Unicode,
                              CallingConvention = CallingConvention.StdCall)]
            public static extern IntPtr VideoEdit_AddVideo(string fileName,
                ref DECODER_INFO info,
                 long MediaStarttime,
                 long timelineStarttime,
                 long timelineEndtime,
                 int timeline,
                 int mediatype);//VideoFile.VideoEdit_AddVideo

            /// <summary>
            /// All four values return through ref ints, which are pinned and written in place.
            /// Their order, volume, fadeIn, fadeOut and isMute, matches the first four fields of
            /// AudioSettings.
            /// </summary>
            [DllImport("VideoEdit.dll",
                EntryPoint = "VideoEdit_GetAudio",
                CallingConvention = CallingConvention.StdCall)]
            public static extern IntPtr VideoEdit_GetAudio(int itemId,ref int volume,
                ref int fadeIn,
                 ref int fadeOut,
                 ref int isMute);//VideoFile.VideoEdit_GetAudio

            /// <summary>
            /// Outputs come in the order of CropRect's fields, x, y, width, height, so they can be
            /// copied into that struct field by field.
            /// </summary>
            [DllImport("VideoEdit.dll",
                EntryPoint = "VideoEdit_GetCropRect",
                CallingConvention = CallingConvention.StdCall)]
            public static extern IntPtr VideoEdit_GetCropRect(int itemId, ref int X,
                ref int Y,
                 ref int Width,
                 ref int Height);//VideoFile.VideoEdit_GetCropRect

            /// <summary>
            /// Takes the rotation and the two flips as separate ints. This differs from the single
            /// 0 to 7 RotateFlip code in NativeConstants and VideoItem.m_RotateFlip.
            /// </summary>
            [DllImport("VideoEdit.dll",
                EntryPoint = "VideoEdit_SetVideoRotate",
                CallingConvention = CallingConvention.StdCall)]
            public static extern int VideoEdit_SetVideoRotate(int itemId,
                int angle,
                 int flipx,int flipy);//VideoFile.VideoEdit_SetVideoRotate

            /// <summary>
            /// Raw seek, public but called by the VideoEditRenderSeek wrapper only while IsPlaying
            /// is true.
            /// </summary>
            [DllImport("VideoEdit.dll",
                EntryPoint = "VideoEditRenderSeek",
                CallingConvention = CallingConvention.StdCall)]
            public static extern IntPtr VideoEditRenderSeek_CPP(long pos);//VideoFile.VideoEditRenderSeek

            /// <summary>
            /// Read counterpart of VideoEdit_SetVideoRotate, with the same three values returned
            /// through ref ints in the same order.
            /// </summary>
            [DllImport("VideoEdit.dll",
                EntryPoint = "VideoEdit_GetVideoRotate",
                CallingConvention = CallingConvention.StdCall)]
            public static extern int VideoEdit_GetVideoRotate(int itemId,
                ref int angle,
                 ref int flipx,
                 ref int flipy);//VideoFile.VideoEdit_GetVideoRotate

            /// <summary>
            /// Private. Use VideoEditRender2, which sets IsPlaying and the volume when this returns
            /// 0. It takes only one parent window, unlike the Render3, Item and Render variants,
            /// which also take a crop window.
            /// </summary>
            [DllImport("VideoEdit.dll",
                EntryPoint = "VideoEditRender2",
                CallingConvention = CallingConvention.StdCall)]
            private static extern int VideoEditRender2_CPP(int itemId,IntPtr hParent);//VideoFile.VideoEditRender2
            /// <summary>
            /// Private. Takes a start and end position as 64-bit values and two window handles; the
            /// VideoEditRender3 wrapper is the entry point.
            /// </summary>
            [DllImport("VideoEdit.dll",
                EntryPoint = "VideoEditRender3",
                CallingConvention = CallingConvention.StdCall)]
            private static extern int VideoEditRender3_CPP(long startpos,long endpos, IntPtr hParent,IntPtr hCropParent);//VideoFile.VideoEditRender3

            /// <summary>
            /// The four ints follow the x, y, width, height order of VideoEdit_GetShowRect, which
            /// reads the same rectangle back.
            /// </summary>
            [DllImport("VideoEdit.dll",
                EntryPoint = "VideoEdit_SetShowRect",
                CallingConvention = CallingConvention.StdCall)]
            public static extern int VideoEdit_SetShowRect(int itemId, int x,
                int y,
                 int width,
                 int height);//VideoFile.VideoEdit_SetShowRect

            /// <summary>
            /// Applies to a whole timeline rather than an item. isMute is passed as int, not bool,
            /// so no bool marshaling conversion takes place.
            /// </summary>
            [DllImport("VideoEdit.dll",
                EntryPoint = "VideoEdit_SetTimelineMute",
                CallingConvention = CallingConvention.StdCall)]
            public static extern int VideoEdit_SetTimelineMute(int isMute, int timeline);//VideoFile.VideoEdit_SetTimelineMute

            /// <summary>
            /// Same argument order as CropRect and VideoEdit_GetCropRect.
            /// </summary>
            [DllImport("VideoEdit.dll",
                EntryPoint = "VideoEdit_SetCropRect",
                CallingConvention = CallingConvention.StdCall)]
            public static extern int VideoEdit_SetCropRect(int itemId, int x,
                int y,
                 int width,
                 int height);//VideoFile.VideoEdit_SetCropRect

            /// <summary>
            /// info is a raw pointer, so the marshaler allocates, copies and frees nothing. The
            /// caller must provide unmanaged memory large enough for what the engine writes, then
            /// read it back and release it.
            /// </summary>
            [DllImport("VideoEdit.dll",
                EntryPoint = "VideoEdit_GetItemCodeInfo",
                CallingConvention = CallingConvention.StdCall)]
            public static extern int VideoEdit_GetItemCodeInfo(int itemId,IntPtr info);//VideoFile.VideoEdit_GetItemCodeInfo

            /// <summary>
            /// Private. Its only caller, VideoEditRender_Item2, also turns any managed exception
            /// into -1.
            /// </summary>
            [DllImport("VideoEdit.dll",
                EntryPoint = "VideoEditRender_Item2",
                CallingConvention = CallingConvention.StdCall)]
            private static extern int VideoEditRender_Item2_CPP(int itemId,
                int timeLine,
                 IntPtr hParent,IntPtr hCropParent);//VideoFile.VideoEditRender_Item2
            /// <summary>
            /// Private. Its wrapper VideoEditRender_Item has no try/catch, so exceptions from the
            /// call reach the caller.
            /// </summary>
            [DllImport("VideoEdit.dll",
                EntryPoint = "VideoEditRender_Item",
                CallingConvention = CallingConvention.StdCall)]
            private static extern int VideoEditRender_Item_CPP(int itemId,
                int timeLine,
                 IntPtr hParent, IntPtr hCropParent);//VideoFile.VideoEditRender_Item

            /// <summary>
            /// Times are 64-bit, and the order media start, timeline start, timeline end matches
            /// VideoEdit_GetVideoTime's ref outputs.
            /// </summary>
            [DllImport("VideoEdit.dll",
                EntryPoint = "VideoEdit_SetVideoTime",
                CallingConvention = CallingConvention.StdCall)]
            public static extern int VideoEdit_SetVideoTime(int itemid,
                long MediaStartPos,
                 long TimelineStartPos,
                 long TimelineEndPos); //VideoFile.VideoEdit_SetVideoTime

            /// <summary>
            /// Returns the rectangle through ref ints in the order of VideoEdit_SetShowRect's
            /// arguments.
            /// </summary>
            [DllImport("VideoEdit.dll",
                EntryPoint = "VideoEdit_GetShowRect",
                CallingConvention = CallingConvention.StdCall)]
            public static extern IntPtr  VideoEdit_GetShowRect(int itemId, ref int X,
                ref int Y,
                 ref int Width,
                 ref int Height);//VideoFile.VideoEdit_GetShowRect

            /// <summary>
            /// Item count for one timeline. It pairs with VideoEdit_GetTimelineItemIDByIndex to
            /// walk a timeline's items by index.
            /// </summary>
            [DllImport("VideoEdit.dll",
                EntryPoint = "VideoEdit_GetTimelineItemCount",
                CallingConvention = CallingConvention.StdCall)]
            public static extern int VideoEdit_GetTimelineItemCount(int timeline);//VideoFile.VideoEdit_GetTimelineItemCount

            /// <summary>
            /// Returns the id as IntPtr, like VideoEdit_AddVideo, so the same ToInt32 conversion
            /// applies before passing it to int itemId parameters.
            /// </summary>
            [DllImport("VideoEdit.dll",EntryPoint = "VideoEdit_GetTimelineItemIDByIndex",
                CallingConvention = CallingConvention.StdCall)]
            public static extern  IntPtr VideoEdit_GetTimelineItemIDByIndex(int timeline, int Index);//VideoFile.VideoEdit_GetTimelineItemIDByIndex

            /// <summary>
            /// Returns saturation, brightness, contrast and showtype in that order. VideoAdjust
            /// lists brightness, contrast, hue, saturation, so fields must be mapped by name. Hue
            /// and lightness are not part of this call.
            /// </summary>
            [DllImport("VideoEdit.dll",
                EntryPoint = "VideoEdit_GetAjust",
                CallingConvention = CallingConvention.StdCall)]
            public static extern IntPtr VideoEdit_GetAjust(int itemId,
                ref int satruation,
                 ref int brightness,
                 ref int comtrast,
                 ref int showtype); //VideoFile.VideoEdit_GetAjust

            /// <summary>
            /// Same argument order as VideoEdit_GetAjust, which is not VideoAdjust's field order.
            /// </summary>
            [DllImport("VideoEdit.dll",
                EntryPoint = "VideoEdit_SetAjust",
                CallingConvention = CallingConvention.StdCall)]
            public static extern int VideoEdit_SetAjust(int itemId,
                int satruation,
                 int brightness,
                 int comtrast,
                 int showtype); //VideoFile.VideoEdit_SetAjust

            /// <summary>
            /// Takes the first four AudioSettings values in field order. isFadeInDefault and
            /// isFadeOutDefault are not passed by this call.
            /// </summary>
            [DllImport("VideoEdit.dll",
                EntryPoint = "VideoEdit_SetAudio",
                CallingConvention = CallingConvention.StdCall)]
            public static extern int VideoEdit_SetAudio(int itemId, int volume,
                int fadein,
                 int fadeout,
                 int isMute);//VideoFile.VideoEdit_SetAudio

            /// <summary>
            /// Returns int, whereas video and subtitle creation return IntPtr. The returned id is
            /// the tranItemId taken by VideoEdit_SetTranition and VideoEdit_DelTranition.
            /// </summary>
            [DllImport("VideoEdit.dll",
                EntryPoint = "VideoEdit_AddTranition",
                CallingConvention = CallingConvention.StdCall)]
            public static extern int VideoEdit_AddTranition(int Clsid,
                long TimeStartTime,
                 long TimeEndTime);//VideoFile.VideoEdit_AddTranition

            /// <summary>
            /// Moves an existing transition to a new 64-bit start and end.
            /// </summary>
            [DllImport("VideoEdit.dll",
                EntryPoint = "VideoEdit_SetTranition",
                CallingConvention = CallingConvention.StdCall)]
            public static extern int VideoEdit_SetTranition(int tranItemId,
                long TimeStartTime,
                 long TimeEndTime);//VideoFile.VideoEdit_SetTranition

            /// <summary>
            /// Removes the transition identified by the id from VideoEdit_AddTranition.
            /// </summary>
            [DllImport("VideoEdit.dll",
                EntryPoint = "VideoEdit_DelTranition",
                CallingConvention = CallingConvention.StdCall)]
            public static extern int VideoEdit_DelTranition(int tranItemId);//VideoFile.VideoEdit_DelTranition

            /// <summary>
            /// Returns IntPtr like VideoEdit_AddVideo, so converting it to the int itemId of the
            /// subtitle setters needs the same care.
            /// </summary>
            [DllImport("VideoEdit.dll",
                EntryPoint = "VideoEdit_AddSubTitleItem",
                CallingConvention = CallingConvention.StdCall)]
            public static extern IntPtr VideoEdit_AddSubTitleItem(int Clsid,
                long TimeStartTime,
                 long TimeEndTime);//VideoFile.VideoEdit_AddSubTitleItem

            /// <summary>
            /// Removes a video item by the int form of its id.
            /// </summary>
            [DllImport("VideoEdit.dll",
                EntryPoint = "VideoEdit_DelVideo",
                CallingConvention = CallingConvention.StdCall)]
            public static extern int VideoEdit_DelVideo(int itemId);//VideoFile.VideoEdit_DelVideo

            /// <summary>
            /// The struct goes by reference with CharSet.Ansi, so each ByValTStr array is inline
            /// and one byte per character. With Pack = 1 the marshaled size is 868 bytes.
            /// </summary>
            [DllImport("VideoEdit.dll",
                EntryPoint = "VideoEditConvert",
                CallingConvention = CallingConvention.StdCall)]
            public static extern IntPtr  VideoEditConvert(ref VideoConvert videoConvert,
                                                            IntPtr hRendParent);//VideoFile.VideoEditConvert

            /// <summary>
            /// Read counterpart of VideoEdit_SetVideoTime, with the same three positions returned
            /// through ref longs.
            /// </summary>
            [DllImport("VideoEdit.dll",
                EntryPoint = "VideoEdit_GetVideoTime",
                CallingConvention = CallingConvention.StdCall)]
            public static extern int VideoEdit_GetVideoTime(int Itemid,
                ref long MediaStartPos,
                 ref long StartPos,
                 ref long EndTime); //VideoFile.VideoEdit_GetVideoTime

            /// <summary>
            /// FilePath is a raw pointer, so the caller chooses the encoding and owns the buffer.
            /// The width and height parameter names appear as written.
            /// </summary>
            [DllImport("flashplayer.dll",
                EntryPoint = "flushplayer_init",
                CallingConvention = CallingConvention.StdCall)]
            public static extern int flushplayer_init(IntPtr FilePath,
                int with,
                 int heigh,
                 IntPtr hwndMessage);//VideoFile.flushplayer_init

            //************************字幕编辑****************************

            [DllImport("VideoEdit.dll",
                EntryPoint = "VideoEdit_setSubTitleTime",
                CallingConvention = CallingConvention.StdCall)]
            public static extern int VideoEdit_setSubTitleTime(int itemId,
                long timelineStartPos,

                 long timelineEndPos);//VideoFile.VideoEdit_setSubTitleTime

            /// <summary>
            /// Deletes a subtitle item by int id.
            /// </summary>
            [DllImport("VideoEdit.dll",
                EntryPoint = "VideoEdit_DelSubTitleItem",
                CallingConvention = CallingConvention.StdCall)]
            public static extern int VideoEdit_DelSubTitleItem(int itemId);//VideoFile.VideoEdit_DelSubTitleItem

            /// <summary>
            /// text is an unmanaged buffer the caller allocates, for example with
            /// Marshal.StringToHGlobalUni, and frees afterward. The marshaler does neither for an
            /// IntPtr.
            /// </summary>
            [DllImport("VideoEdit.dll",
                EntryPoint = "VideoEdit_setSubtitleEffectText",
                CallingConvention = CallingConvention.StdCall)]
            public static extern int VideoEdit_setSubtitleEffectText(int itemId,
                                                                        IntPtr text);//VideoFile.VideoEdit_setSubtitleEffectText
            //此函数以下定义传text指针参数，是因为此DLL导出是在DATA段，报错当为指针数据

            [DllImport("VideoEdit.dll",
                EntryPoint = "VideoEdit_setSubtitleEffectFontName",
                CallingConvention = CallingConvention.StdCall)]
            public static extern int VideoEdit_setSubtitleEffectFontName(int itemId,
                                                                        IntPtr fontname);//VideoFile.VideoEdit_setSubtitleEffectFontName

            /// <summary>
            /// Plain int size; no unit conversion is made here.
            /// </summary>
            [DllImport("VideoEdit.dll",
                EntryPoint = "VideoEdit_setSubtitleEffectFontSize",
                CallingConvention = CallingConvention.StdCall)]
            public static extern int VideoEdit_setSubtitleEffectFontSize(int itemId,
                                                                        int fontsize);//VideoFile.VideoEdit_setSubtitleEffectFontSize

            /// <summary>
            /// Takes an OR of the FONTSTYLE_* bits as uint, matching SubtitleItem.m_FontStyle.
            /// </summary>
            [DllImport("VideoEdit.dll",
                EntryPoint = "VideoEdit_setSubtitleEffectFontStyle",
                CallingConvention = CallingConvention.StdCall)]
            public static extern int VideoEdit_setSubtitleEffectFontStyle(int itemId,
                                                                        uint fontstyle);//VideoFile.VideoEdit_setSubtitleEffectFontStyle

            /// <summary>
            /// A uint color has the layout of ColorRef.Value, so a SubtitleTemplate color can be
            /// passed as its .Value.
            /// </summary>
            [DllImport("VideoEdit.dll",
                EntryPoint = "VideoEdit_setSubtitleEffectFontColor",
                CallingConvention = CallingConvention.StdCall)]
            public static extern int VideoEdit_setSubtitleEffectFontColor(int itemId,
                                                                        uint fontcolor);//VideoFile.VideoEdit_setSubtitleEffectFontColor

            /// <summary>
            /// Same uint color layout as the font color.
            /// </summary>
            [DllImport("VideoEdit.dll",
                EntryPoint = "VideoEdit_setSubtitleEffectBorderColor",
                CallingConvention = CallingConvention.StdCall)]
            public static extern int VideoEdit_setSubtitleEffectBorderColor(int itemId,
                                                                        uint bordercolor);//VideoFile.VideoEdit_setSubtitleEffectBorderColor

            /// <summary>
            /// Same uint color layout as the font color.
            /// </summary>
            [DllImport("VideoEdit.dll",
                EntryPoint = "VideoEdit_setSubtitleEffectShadowColor",
                CallingConvention = CallingConvention.StdCall)]
            public static extern int VideoEdit_setSubtitleEffectShadowColor(int itemId,
                                                                        uint shadowcolor);//VideoFile.VideoEdit_setSubtitleEffectShadowColor

            /// <summary>
            /// Left and top as ints, stored as m_Left and m_Top in SubtitleItem.
            /// </summary>
            [DllImport("VideoEdit.dll",
                EntryPoint = "VideoEdit_setSubtitleEffectTextPosition",
                CallingConvention = CallingConvention.StdCall)]
            public static extern int VideoEdit_setSubtitleEffectTextPosition(int itemId,
                                                                            int left,
                                                                            int top);//VideoFile.VideoEdit_setSubtitleEffectTextPosition

            /// <summary>
            /// Takes a SUBTITLE_ALIGNMENT_* code.
            /// </summary>
            [DllImport("VideoEdit.dll",
                EntryPoint = "VideoEdit_setSubtitleEffectTextAlignment",
                CallingConvention = CallingConvention.StdCall)]
            public static extern int VideoEdit_setSubtitleEffectTextAlignment(int itemId,
                                                                                int TextAlignment);//VideoFile.VideoEdit_setSubtitleEffectTextAlignment

            /// <summary>
            /// Takes a SUBTITLE_LINE_ALIGNMENT_* code.
            /// </summary>
            [DllImport("VideoEdit.dll",
                EntryPoint = "VideoEdit_setSubtitleEffectLineAlignment",
                                        CallingConvention = CallingConvention.StdCall)]
            public static extern int VideoEdit_setSubtitleEffectLineAlignment(int itemId,
                                                                                int LineAlignment);//VideoFile.VideoEdit_setSubtitleEffectLineAlignment

            /// <summary>
            /// NoWrap is an int flag, as in SubtitleItem.m_NoWrap.
            /// </summary>
            [DllImport("VideoEdit.dll",
                EntryPoint = "VideoEdit_setSubtitleEffectNoWrap",
                CallingConvention = CallingConvention.StdCall)]
            public static extern int VideoEdit_setSubtitleEffectNoWrap(int itemId,
                                                                        int NoWrap);//VideoFile.VideoEdit_setSubtitleEffectNoWrap

            /// <summary>
            /// Fills a whole SubtitleItem by reference; under its default layout that struct
            /// marshals to 1132 bytes.
            /// </summary>
            [DllImport("VideoEdit.dll",
                EntryPoint = "VideoEdit_getSubtitleEffectParam",
                CallingConvention = CallingConvention.StdCall)]
            public static extern int VideoEdit_getSubtitleEffectParam(int itemId,
                                                                            ref SubtitleItem SubItem);//VideoFile.VideoEdit_getSubtitleEffectParam
            //*********************************合成器相关参数*************************


            [DllImport("VideoEdit.dll",
                EntryPoint = "VideoEditRenderPause",
                CallingConvention = CallingConvention.StdCall)]
            public static extern int VideoEditRenderPause_CPP();//VideoFile.VideoEditPause

            /// <summary>
            /// Private. The VideoEditRender wrapper catches exceptions and sets IsPlaying on a
            /// result of 0.
            /// </summary>
            [DllImport("VideoEdit.dll",
                EntryPoint = "VideoEditRender",
                CallingConvention = CallingConvention.StdCall)]
            private static extern int VideoEditRender_CPP(long startPos, IntPtr hParent,IntPtr hCropParent);//VideoFile.VideoEditRender
            /// <summary>
            /// Public, so calling it directly changes the engine without touching IsPlaying. The
            /// VideoEditRenderResume wrapper sets the flag on success.
            /// </summary>
            [DllImport("VideoEdit.dll",
                EntryPoint = "VideoEditRenderResume",
                CallingConvention = CallingConvention.StdCall)]
            public static extern int VideoEditRenderResume_CPP();//VideoFile.VideoEditResume

            /// <summary>
            /// Returns a 64-bit duration with no managed bookkeeping.
            /// </summary>
            [DllImport("VideoEdit.dll",
                EntryPoint = "VideoEditRenderGetDuration",
                CallingConvention = CallingConvention.StdCall)]
            public static extern long VideoEditRenderGetDuration();//VideoFile.VideoEditGetDuration
            /// <summary>
            /// Current render position as a 64-bit value, read straight from the engine.
            /// </summary>
            [DllImport("VideoEdit.dll",
                EntryPoint = "VideoEditRenderGetCurrent",
                CallingConvention = CallingConvention.StdCall)]
            public static extern long VideoEditRenderGetCurrent();//VideoFile.VideoEditGetCurrent

            /// <summary>
            /// Each start wrapper calls this after a 0 result, so the volume in ParamLists.Volume
            /// is reapplied on every successful start.
            /// </summary>
            [DllImport("VideoEdit.dll",
                EntryPoint = "VideoEditRenderSetVolume",
                CallingConvention = CallingConvention.StdCall)]
            public static extern void VideoEditRenderSetVolume(int Volume);//VideoFile.VideoEditSetVolume
            /// <summary>
            /// Private. CharSet.Unicode sends the path as UTF-16, and info is passed by reference
            /// for the engine to fill.
            /// </summary>
            [DllImport("VideoEdit.dll",
                EntryPoint = "VideoEdit_Play",
                CharSet = CharSet.Unicode,
                CallingConvention = CallingConvention.StdCall)]
            private static extern int VideoEdit_Play_CPP(
                string fielPath,
                ref DECODER_INFO info,
                IntPtr hParent,
                int mediatype);//VideoFile.VideoEdit_Play
            /// <summary>
            /// Private. The VideoEditAbort wrapper clears IsPlaying before calling it.
            /// </summary>
            [DllImport("VideoEdit.dll",
                EntryPoint = "VideoEditAbort",
                CallingConvention = CallingConvention.StdCall)]
            private static extern void VideoEditAbort_CPP();//VideoFile.VideoEditAbort


            /// <summary>
            /// Private. The VideoEditDestory wrapper clears IsPlaying before calling it.
            /// </summary>
            [DllImport("VideoEdit.dll",
                EntryPoint = "VideoEditDestory",
                CallingConvention = CallingConvention.StdCall)]
            private static extern void VideoEditDestory_CPP();//VideoFile.VideoEditDestory
            //获取当前转换时间
            [DllImport("VideoEdit.dll",
                EntryPoint = "VideoEditConvertGetCurrent",
                CallingConvention = CallingConvention.StdCall)]
            public static extern long VideoEditConvertGetCurrent();
            //获取转换总时间
            [DllImport("VideoEdit.dll",
                EntryPoint = "VideoEditConvertGetDuration",
                CallingConvention = CallingConvention.StdCall)]
            public static extern long VideoEditConvertGetDuration();//获取转换总时长

            /// <summary>
            /// Adds an effect to an item over a 64-bit start and end range, keyed by an effect
            /// parent id.
            /// </summary>
            [DllImport("VideoEdit.dll",
                EntryPoint = "VideoEdit_AddEffect",
                CallingConvention = CallingConvention.StdCall)]
            public static extern int VideoEdit_AddEffect(
                int itemid,
                int EffectParentID,
                long startime,
                long endtime
                );//VideoFile.VideoEdit_AddEffect

            /// <summary>
            /// Removes the effect with the given parent id from an item.
            /// </summary>
            [DllImport("VideoEdit.dll",
                EntryPoint = "VideoEdit_DelEffect",
                CallingConvention = CallingConvention.StdCall)]
            public static extern int VideoEdit_DelEffect(
                int itemid,
                int EffectParentID
                );//VideoFile.VideoEdit_DelEffect

            /// <summary>
            /// Takes two parent ids of the same item.
            /// </summary>
            [DllImport("VideoEdit.dll",
                EntryPoint = "VideoEdit_SwapEffect",
                CallingConvention = CallingConvention.StdCall)]
            public static extern int VideoEdit_SwapEffect(
                int itemid,
                int EffectParentID1,
                int EffectParentID2
                );//VideoFile.VideoEdit_SwapEffect

            /// <summary>
            /// EffectArgs is passed by value, so its 24 bytes are copied onto the call stack. The
            /// getter below passes a pointer instead.
            /// </summary>
            [DllImport("VideoEdit.dll",
                EntryPoint = "VideoEdit_SetEffectArgs",
                CallingConvention = CallingConvention.StdCall)]
            public static extern int VideoEdit_SetEffectArgs(
                int itemid,
                int EffectParentID,
                EffectArgs  args
                );//VideoFile.VideoEdit_SetEffectArgs

            /// <summary>
            /// ref passes a pointer, so the engine writes the six ints directly into the caller's
            /// struct.
            /// </summary>
            [DllImport("VideoEdit.dll",
                EntryPoint = "VideoEdit_GetEffectArgs",
                CallingConvention = CallingConvention.StdCall)]
            public static extern int VideoEdit_GetEffectArgs(
                int itemid,
                int EffectParentID,
                ref EffectArgs args
                );//VideoFile.VideoEdit_GetEffectArgs

            /// <summary>
            /// Number of effects on an item. It bounds the index taken by the two id lookups below.
            /// </summary>
            [DllImport("VideoEdit.dll",
                EntryPoint = "VideoEdit_GetEffectCount",
                CallingConvention = CallingConvention.StdCall)]
            public static extern int VideoEdit_GetEffectCount(
                int itemid
                );//VideoFile.VideoEdit_GetEffectCount

            /// <summary>
            /// Index-based lookup. Its companion below returns the parent id for the same index.
            /// </summary>
            [DllImport("VideoEdit.dll",
                EntryPoint = "VideoEdit_GetEffectInsanceID",
                CallingConvention = CallingConvention.StdCall)]
            public static extern int VideoEdit_GetEffectInsanceID(
                int itemid,
                int index
                );//VideoFile.VideoEdit_GetEffectInsanceID

            /// <summary>
            /// Gives the parent id form that VideoEdit_DelEffect, VideoEdit_SwapEffect and the args
            /// calls take.
            /// </summary>
            [DllImport("VideoEdit.dll",
                EntryPoint = "VideoEdit_GetEffectParentID",
                CallingConvention = CallingConvention.StdCall)]
            public static extern int VideoEdit_GetEffectParentID(
                int itemid,
                int index
                );//VideoFile.VideoEdit_GetEffectParentID

            /// <summary>
            /// buffer receives a pointer into unmanaged memory, not a copy. A row is stride bytes
            /// long, which can differ from width times the pixel size.
            /// </summary>
            [DllImport("VideoEdit.dll",
                EntryPoint = "VideoEditGetCurrentBitmap",
                CallingConvention = CallingConvention.StdCall)]
            public static extern int VideoEditGetCurrentBitmap(
                                                        ref IntPtr buffer,
                                                    ref int width,
                                                    ref int height,
                                                    ref int stride,
                                                        ref int formart
                );//VideoFile.VideoEditGetCurrentBitmap


            /// <summary>
            /// A static event. Subscribers stay referenced until they unsubscribe, and the sender
            /// is always null.
            /// </summary>
            public static event EventHandler PlayStateChanged;

            /// <summary>
            /// Shared play flag. Start wrappers set it on a native result of 0, while abort and
            /// destroy clear it. Pause does not clear it, so while paused it still reads true.
            /// </summary>
            public static bool IsPlaying
            {
                get { return isPlaying; }
                set
                {
                    // Raising only on a real change means setting true twice in a row, as render
                    // followed by resume does, notifies once.
                    if (isPlaying != value)
                    {
                        isPlaying = value;
                        if (PlayStateChanged != null)
                        {
                            // Null sender, since there is no instance to report.
                            PlayStateChanged(null, EventArgs.Empty);
                        }
                    }
                }
            }

            /// <summary>
            /// Gated on IsPlaying. Because pause leaves the flag set, seeking works while paused;
            /// after abort it returns -1 without calling the engine.
            /// </summary>
            public static IntPtr VideoEditRenderSeek(long pos)
            {
                if (IsPlaying)
                {
                    return VideoEditRenderSeek_CPP(pos);
                }
                // -1 as a pointer value marks the skipped call, kept apart from whatever the
                // native seek returns.
                return new IntPtr(-1);
            }

            /// <summary>
            /// Treats 0 as success. On any other result IsPlaying and the volume are left unchanged
            /// and the code is returned as is. There is no try/catch, so P/Invoke exceptions
            /// propagate.
            /// </summary>
            public static int VideoEditRender2(int itemId, IntPtr hParent)
            {
                int ret = VideoEditRender2_CPP(itemId, hParent);
                if (ret == 0)
                {
                    IsPlaying = true;
                    VideoEditRenderSetVolume(ParamLists.Volume);
                }
                return ret;
            }

            /// <summary>
            /// Same success rule as VideoEditRender2, with a start and end range and a crop window
            /// handle.
            /// </summary>
            public static int VideoEditRender3(long startpos, long endpos, IntPtr hParent,IntPtr hCropParent)
            {
                int ret = VideoEditRender3_CPP(startpos, endpos, hParent,hCropParent);
                if (ret == 0)
                {
                    IsPlaying = true;
                    VideoEditRenderSetVolume(ParamLists.Volume);
                }
                return ret;
            }

            /// <summary>
            /// Like VideoEditRender_Item, but any exception, including DllNotFoundException or
            /// EntryPointNotFoundException, becomes -1. If the exception comes from the volume call
            /// after a 0 result, IsPlaying is already true when -1 is returned.
            /// </summary>
            public static int VideoEditRender_Item2(int itemId, int timeLine, IntPtr hParent,IntPtr hCropParent)
            {
                int ret;
                try
                {
                    ret = VideoEditRender_Item2_CPP(itemId, timeLine, hParent,hCropParent);

                    if (ret == 0)
                    {
                        IsPlaying = true;
                        VideoEditRenderSetVolume(ParamLists.Volume);
                    }
                    return ret;
                }
                catch
                {
                    return -1;
                }
                
            }

            /// <summary>
            /// Same flow as VideoEditRender_Item2 without the exception handler.
            /// </summary>
            public static int VideoEditRender_Item(int itemId, int timeLine, IntPtr hParent,IntPtr hCropParent)
            {
                int ret = VideoEditRender_Item_CPP(itemId, timeLine, hParent,hCropParent);
                if (ret == 0)
                {
                    IsPlaying = true;
                    VideoEditRenderSetVolume(ParamLists.Volume);
                }
                return ret;
            }

            /// <summary>
            /// Calls the engine only while IsPlaying is true and otherwise returns -1. The flag is
            /// not cleared here. VideoEditRenderPause_CPP is public, so calling it directly skips
            /// this check.
            /// </summary>
            public static int VideoEditRenderPause()
            {
                int ret = -1;
                if (IsPlaying)
                {
                    ret = VideoEditRenderPause_CPP();
                }
                return ret;
            }

            /// <summary>
            /// ret starts at -1 so the catch block reports -1 when the native call throws. If the
            /// call returned 0 and the volume call then throws, ret is already 0 and IsPlaying
            /// true, so 0 comes back.
            /// </summary>
            public static int VideoEditRender(long startPos, IntPtr hParent,IntPtr hCropParent)
            {
                int ret = -1;

                try
                {
                    ret = VideoEditRender_CPP(startPos, hParent, hCropParent);

                    if (ret == 0)
                    {
                        IsPlaying = true;
                        VideoEditRenderSetVolume(ParamLists.Volume);
                    }
                    return ret;
                }
                catch
                {
                    return ret;
                }
                
            }

            /// <summary>
            /// Calls the engine whatever the flag says, unlike pause, and sets IsPlaying on 0. It
            /// does not reapply the volume, unlike the start wrappers.
            /// </summary>
            public static int VideoEditRenderResume()
            {
                int ret = VideoEditRenderResume_CPP();
                if (ret == 0)
                {
                    IsPlaying = true;
                }

                return ret;
            }

            /// <summary>
            /// Plays a single file, with the same success rule as the render wrappers. Any
            /// exception yields -1, and info is filled through the ref argument.
            /// </summary>
            public static int VideoEdit_Play(string fielPath, ref DECODER_INFO info, IntPtr hParent, int mediatype)
            {
                try
                {
                    int ret = VideoEdit_Play_CPP(fielPath, ref info, hParent, mediatype);

                    if (ret == 0)
                    {
                        IsPlaying = true;
                        VideoEditRenderSetVolume(ParamLists.Volume);
                    }

                    return ret;
                }
                catch
                {
                    return -1;
                }
                
            }

            public static void VideoEditAbort()
            {
                // The flag is cleared before the native call, so PlayStateChanged listeners run
                // before the engine stops. If the native call throws, the flag is already false.
                IsPlaying = false;
                VideoEditAbort_CPP();
            }

            /// <summary>
            /// Same order as VideoEditAbort: clear IsPlaying and notify, then call the engine.
            /// </summary>
            public static void VideoEditDestory()
            {
                IsPlaying = false;
                VideoEditDestory_CPP();
            }
        }

        // 看显示模式

        public struct Anonymous
        {
            /// <summary>
            /// Overlaid on ColorRef.Value, so the byte order here is the in-memory order of the
            /// 32-bit value. On little-endian Windows, R is the least significant byte, as in a
            /// COLORREF (0x00BBGGRR), and A the most significant.
            /// </summary>
            public byte R;
            public byte G;
            public byte B;
            public byte A;
        }


        // 音频项目
        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
        public struct AudioItem
        {
            // Item Object

            public int m_hdr;
            /// <summary>
            /// The first seven fields form a header shared with VideoItem and TransitionItem. With
            /// Pack = 1, m_TimeStart is at offset 8, m_TimeStop at 16, and the three pointers start
            /// at 24, so on a 64-bit process the header ends at byte 48 and on 32-bit at 36.
            /// </summary>
            public int m_ItemType;
            public long m_TimeStart;
            // 起始位置（来自拖动操作或导入数据）
            public long m_TimeStop;
            // 截至位置
            public IntPtr m_pInitialize;
            // pointer on initialize all function
            public IntPtr m_Prev;
            // 缓存所有数据使用
            public IntPtr m_Next;

            // prv file name 
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string m_FileName;

            // check timeline file info
            public DECODER_INFO m_Info;
            // decoding info

            // start time in the video file
            public long m_MediaStart;
            // start time in the video file 

            // Audio item info
            public AudioSettings m_Settings;
        }


        /// <summary>
        /// Six ints, 24 bytes with Pack = 1. Serializable lets the settings be stored with
        /// BinaryFormatter-style serializers, and the same layout is embedded in AudioItem and
        /// VideoItem.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
        public struct AudioSettings
        {
            /// <summary>
            /// The first four fields line up with the arguments of VideoEdit_SetAudio and
            /// VideoEdit_GetAudio.
            /// </summary>
            public int m_Volume;
            public int m_FadeIn;
            // 切入
            public int m_FadeOut;
            // 切出
            public int isMute;
            // 为非，默认切入，切出数据


            public int isFadeInDefault;
            // 设置切入特效
            public int isFadeOutDefault;
            // 设置切出特效
        }


        // COLORREF 数据类型
        [StructLayout(LayoutKind.Explicit)]
        public struct ColorRef
        {
            // in LayoutKind.Explicit, start position is element
            [FieldOffset(0)]
            public uint Value;
            /// <summary>
            /// Overlays Value byte for byte. On little-endian Windows, Value = 0x00FF8000 sits in
            /// memory as 00 80 FF 00, so R = 0x00, G = 0x80, B = 0xFF and A = 0x00.
            /// </summary>
            [FieldOffset(0)]
            public Anonymous StructColor;
        }



        /// <summary>
        /// 16 bytes, in the same order as the crop-rectangle call arguments. VideoItem embeds it
        /// inline as m_Crop.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
        public struct CropRect
        {
            public int x;
            public int y;
            public int width;
            public int height;
        }


        /// <summary>
        /// Decoding info of a clip, filled by the engine through VideoEdit_AddVideo and
        /// VideoEdit_Play. No field of it is read here.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
        public struct DECODER_INFO
        {
        }


        /// <summary>
        /// Six private ints, 24 bytes, with no members to read or set them. Managed code can only
        /// round-trip the block from VideoEdit_GetEffectArgs to VideoEdit_SetEffectArgs.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
        public struct EffectArgs
        {
            private int arg1;
            private int arg2;
            private int arg3;
            private int arg4;
            private int arg5;
            private int arg6;
        }



        /// <summary>
        /// The layout starts with a 64-character Unicode name, 128 bytes, followed by a 16-byte
        /// Guid. Every field after that is at a fixed offset only because of Pack = 1.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
        public struct EffectTemplate
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = NativeConstants.MAX_TEXT_NAME)]
            public string m_Name;
            public Guid m_ClsID;
            public IntPtr m_lpfnNew;
            public int m_vet;
            public IntPtr m_pParameter;
            public int m_cbParameter;
            public int m_IddDialogbox;

            // for the ui interface
            public Guid m_ParentClsID;
            // default effect refer to itself
            public IntPtr m_pBitmap;
            public int m_Index;
        }



        /// <summary>
        /// Mirrors the Win32 HWND__ declaration that strict handle typing produces: one int whose
        /// only role is to make the type distinct.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
        public struct HWND__
        {
            public int unused;
        }

        

       /// <summary>
       /// No StructLayout attribute, so it uses the defaults, Sequential with CharSet.Ansi. m_Text
       /// takes 1024 bytes and m_FontName 64. Eleven 4-byte fields follow with no padding, giving
       /// 1088 + 44 = 1132 bytes for VideoEdit_getSubtitleEffectParam.
       /// </summary>
       [Serializable]
		public struct SubtitleItem
		{
			// ************原来就有的项复制一份用于写到内存映像中，当属性改变时，统一保存

			// subtitle template 设置项参数

			// title
			[MarshalAs( UnmanagedType.ByValTStr,
				SizeConst = NativeConstants.MAX_TEXT_LENGTH )]
			public string m_Text;


			// src,dest
			[MarshalAs( UnmanagedType.ByValTStr,
				SizeConst = NativeConstants.MAX_TEXT_NAME )]
			public string m_FontName;
			/// <summary>
			/// Colors here are plain uint with the ColorRef.Value layout, while SubtitleTemplate
			/// stores the same values as ColorRef.
			/// </summary>
			public int m_FontSize;
			// 字体大小
			public uint m_FontStyle;
			// 字体样式
			public uint m_FontColor;
			//字体颜色
			public uint m_BorderColor;
			// Border color
			public uint m_ShadowColor;
			// shadow color
			//position
			public int m_Left;
			public int m_Top;
			// 左上角的位置
			public int m_Alignment;
			//文本的对齐方式
			public int m_LineAlignment;
			// 行对齐方式
			public int m_VerticalAlignment;//没有用
			//是否 换行
			public int m_NoWrap;
		}
        /// <summary>
        /// Unicode with Pack = 1, unlike SubtitleItem. The 64-character name is 128 bytes, and a
        /// 64-bit m_Duration sits in the middle of the layout.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
        public struct SubtitleTemplate
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = NativeConstants.MAX_TEXT_NAME)]
            public string m_Name;
            // ClassID for this object
            public Guid m_ClsID;									//back all from DLL
            public IntPtr m_lpfnNew;								//back all from DLL
            public int m_stt;										//back all from DLL
            public IntPtr m_pParameter;							//back all from DLL
            public int m_cbParameter;								//back all from DLL 
            // Default Duration
            public long m_Duration;

            // for parameters
            public int m_IddDialogbox;								//back all from DLL

            /// <summary>
            /// 32 characters here against 64 in SubtitleItem.m_FontName. Copying a name from the
            /// item into the template truncates it, since ByValTStr must also fit a terminating
            /// null.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string m_FontName;
            public int m_FontSize;
            // 字体大小
            public uint m_FontStyle;
            // 字体样式
            public ColorRef m_FontColor;
            //字体颜色
            public ColorRef m_BorderColor;
            // Border color
            public ColorRef m_ShadowColor;
            // shadow color

            //position
            public int m_Left;
            public int m_Top;
            // 左上角的位置
            public int m_Alignment;
            //文本的对齐方式
            public int m_LineAlignment;
            // 行对齐方式
            public int m_NoWrap;
            //是否 换行

            // for the ui interface
            public Guid m_ParentClsID;					//back all from DLL
            // default subtitle refer to itself
            public IntPtr m_pBitmap;							//back all from DLL
            /// <summary>
            /// Last field. Adding fields after it changes the struct size the engine sees.
            /// </summary>
            public int m_Index;									//temp
        }
  
        // 有效数据集合
        public struct TBaseItem
        {
            /// <summary>
            /// No StructLayout, so default sequential packing applies. Its fields do not follow the
            /// VideoItem, AudioItem and TransitionItem header: m_hdr is absent and m_pInitialize
            /// comes after m_Next.
            /// </summary>
            public int m_ItemType;
            public long m_TimeStart;
            // 起始位置（来自拖动操作或导入数据）
            public long m_TimeStop;
            // 截至位置
            public IntPtr m_Prev;
            // 缓存所有数据使用
            public IntPtr m_Next;
            public IntPtr m_pInitialize;
            // pointer on initialize all function
        }

        /// <summary>
        /// Shares the seven-field header of VideoItem and AudioItem, then stores a Guid, a
        /// parameter size and pointer, and an int reverse flag.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
        public struct TransitionItem
        {

            // transition item
            // head
            public int m_hdr;
            // Item Object
            public int m_ItemType;
            public long m_TimeStart;
            // 起始位置（来自拖动操作或导入数据）
            public long m_TimeStop;
            // 截至位置
            public IntPtr m_pInitialize;
            // pointer on initialize all function
            public IntPtr m_Prev;
            // 缓存所有数据使用
            public IntPtr m_Next;

            // pointer data
            public Guid m_ID;
            // 转换对象ID
            public int m_cbParameter;
            // 参数size
            public IntPtr m_Parameter;
            // 参数
            public int m_Reverse;
            // 切断处理

            public int m_Index;
        }


        /// <summary>
        /// Same 128-byte Unicode name and Guid start as EffectTemplate, with an added 64-bit
        /// m_Duration and m_Reverse before the UI fields.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
        public struct TransitionTemplate
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = NativeConstants.MAX_TEXT_NAME)]
            public string m_Name;
            public Guid m_ClsID;
            public IntPtr m_lpfnNew;
            public int m_vtt;
            public IntPtr m_pParameter;
            public int m_cbParameter;
            /// <summary>
            /// 64-bit like the other time values passed to the engine.
            /// </summary>
            public long m_Duration;				// 转换的持续时间
            public int m_IddDialogbox;

            // for transition
            public int m_Reverse;
            // 转换相应方式

            // for the ui interface
            public Guid m_ParentClsID;
            // default transition refer to itself
            public IntPtr m_pBitmap;
            public int m_Index;
        }

        /// <summary>
        /// Six ints, 24 bytes. The set and get adjustment calls pass four separate ints in a
        /// different order, so fields are mapped by name. m_Hue and m_Lightness are not passed by
        /// them.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
        public struct VideoAdjust
        {
            public int m_Brightness;
            // 亮度 	
            public int m_Contrast;
            //对比度
            public int m_Hue;
            //色相
            public int m_Saturation;
            //饱和度
            public int m_Lightness;
            //不透明度
            public int showType;
        }


        /// <summary>
        /// Five pointers, so 40 bytes on a 64-bit process and 20 on 32-bit.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
        public struct VideoBuilder
        {
            public IntPtr m_VideoA;
            public IntPtr m_VideoB;
            public IntPtr m_Transition;
            public IntPtr m_Audio;
            public IntPtr m_Subtitle;
        }

        // V3.0 编码后的参数使用UTF-8字符集
        //    Video converter parameters. All members are ANSI string format encoded with UTF-8.
        //          Note: Please do not set all members to NULL if you are not using flv.dll.
        //          Note:
        //        cbSize is sizeof(VideoConvert), and is required when calling flvCreateVideoConvert.
        //        outfile can be in any format supported by FFmpeg, for example, if its extension is
        //          FLV, flv.dll will add flv metadata to this file. If its value is "rtmp://xxx", flv.dll
        //          will send stream to RTMP servers(eg, Flash Media Server 3.0+).
        //        format can be NULL. If format is NULL, flv.dll will detect the format by itself.
        //          For information, please refer to FFmpeg's documentation.
        //        target can be a file or URL of the original stream.
        //        device specifies the video capture device.
        //        vcodec specifies the video codec. Ex:"libx264"(x264), "msmpeg4v2"(WMP7/8),
        //          "msmpeg4"(WMP9), "wmv1"(WMV7).
        //        video_tag specifies the invisiable video codec fourcc.
        //        video_bitrate specifies the video targeted bit rate, in bits per second.
        //        video_quality specifies the video targeted quality in vbr mode, as a
        //          non-negative integer, where smaller is better. libx264 will clamp the
        //          value to between 0 (lossless) and 51 (poorest);older encoders may have
        //          different ranges. When not in use, its value should be set to -1.
        //        frame_num and frame_den specify the video targeted frame rate in frames
        //          per second. For example, frame_num equals to 30000, frame_den equals to 1001
        //          --> 29.97.
        //        width and height specify the frame size.
        //        aspect_width and aspect_height specify the display aspect ratio (DAR). For
        //          example, 16:9 = 16/9.
        //        acodec specifies the audio codec ("pcm_s16le", "libmp3lame", "libvo_aacenc").
        //        audio_bitrate specifies the audio targeted bit rate in bits per second.
        //        audio_quality specifies the audio targeted quality in vbr mode, as a
        //          non-negative integer, where smaller is better.
        //        audio_sample_rate specifies the audio sampling rate in Hz.
        //        audio_channels specifies the number of audio channels.
        //        audio_sample_bits specifies the audio bits distance, the audio sampling precision
        //          is 2^^(audio_sample_bits), when not in use,can be set to zero. Ex: format s16 --> 16 format s8 --> 8.
        //        audio_lang specifies the language of the audio (in ISO 639-2/T format).
        //        auido_tag specifies the invisiable audio codec fourcc. Ex:mp4a MPEG AAC,Mpeg layer 3,default 0.
        //        logofile specifies the filename of the watermark picture.
        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
        public struct VideoConvert
        {
            /// <summary>
            /// With Pack = 1 and CharSet.Ansi the struct marshals to 868 bytes, which is what
            /// Marshal.SizeOf returns for it.
            /// </summary>
            public int cbSize;

            /// <summary>
            /// Under CharSet.Ansi, SizeConst counts bytes. A longer string is cut to fit, with room
            /// for the terminating null.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string outfile;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string format;            // optional
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string target;            // optional
            public int device;                      // optional

            // video settings
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string vcodec;            // optional
            public int video_tag;            // optional
            public int video_bitrate;
            public int video_quality;           // optional
            public int frame_num;
            public int frame_den;
            public int width;
            public int height;
            public int aspect_width;            // optional
            public int aspect_height;           // optional
            public int video_disable;           // optional

            // audio settings
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string acodec;            // optional
            public int audio_tag;            // optional
            public int audio_bitrate;
            public int audio_quality;           // optional
            public int audio_sample_rate;
            public int audio_channels;
            public int audio_sample_bits;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string audio_lang;        // optional
            public int audio_disable;           // optional
            public int reserved;
            /// <summary>
            /// At offset 600, after cbSize, the five strings and the int fields before it; it is
            /// the only 64-bit field.
            /// </summary>
            public long m_SplitTime;			// 自动分割使用时间
            public int unregistered;			// customer version flag

            // V2.5
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string logofile;          // optional
        }


        /// <summary>
        /// Starts with the shared seven-field header, then m_FileName as 260 UTF-16 characters, 520
        /// bytes. On a 64-bit process m_MediaType therefore sits at offset 48 + 520 = 568.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
        public struct VideoItem
        {
            // Item Object
            public int m_hdr;
            public int m_ItemType;
            public long m_TimeStart;
            // 起始位置（来自拖动操作或导入数据）
            public long m_TimeStop;
            // 截至位置
            public IntPtr m_pInitialize;
            // pointer on initialize all function
            public IntPtr m_Prev;
            // 缓存所有数据使用
            public IntPtr m_Next;


            // prv file name 
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string m_FileName;
            /// <summary>
            /// Holds one of the VIDEO_MEDIA_TYPE_* codes.
            /// </summary>
            public int m_MediaType;
            // check timeline file info
            public DECODER_INFO m_Info;
            // decoding info

            // start time in the video file
            public long m_MediaStart;
            // start time in the video file 

            // video item info
            public int m_RotateFlip;
            /// <summary>
            /// Embedded by value, so its 16 bytes are inline in the item rather than behind a
            /// pointer.
            /// </summary>
            public CropRect m_Crop;
            public VideoAdjust m_Adjust;
            /// <summary>
            /// A raw pointer. Reading what it points to needs manual marshaling.
            /// </summary>
            public IntPtr m_Effects;
            public AudioSettings m_Audio;

        }
        /// <summary>
        /// Coordinates plus a pointer, the layout the drag message comments refer to as
        /// drag_object.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
        public struct drag_object
        {
            public int x;
            public int y;
            /// <summary>
            /// The @ prefix lets the C# keyword object serve as a field name; the native field name
            /// is unaffected.
            /// </summary>
            public IntPtr @object;
        }
        /// <summary>
        /// Three 260-character UTF-16 strings, 520 bytes each, plus one int give 1564 bytes under
        /// Pack = 1.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
        public struct itemObject
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string caption;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string thumiPath;
            // user data some value
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string FilePath;

            public int VideoTimeLenght;

        }

        /// <summary>
        /// Two 64-bit times, 16 bytes, ordered start then stop.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
        public struct time_seg
        {
            public long start;
            public long stop;
        }

        

    }
}
