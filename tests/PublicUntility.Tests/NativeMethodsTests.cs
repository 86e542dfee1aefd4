/*
 * Each test adds clips, transitions, subtitles or effects through NativeMethods, reads them back
 * with the matching getters and compares against what it sent. Counts are taken before adding, so
 * items that other tests leave behind do not matter. New items are expected at the index equal to
 * that earlier count. The shared state is the engine's timeline and the IsPlaying flag with its
 * PlayStateChanged event. Handlers are removed before each test ends so that later counts stay
 * exact.
 */
using System;
using System.Runtime.InteropServices;
using Xunit;
using static PublicUntility.VideoBuilderEditor;
using static PublicUntility.VideoBuilderEditor.NativeConstants;

namespace PublicUntility.Tests
{
    /// <summary>
    /// Each job through NativeMethods, as a calling program drives it, over the stand-ins that
    /// stubs/stubs.targets builds. Every test removes what it adds and ends what it starts.
    /// </summary>
    public class NativeMethodsTests
    {
        /// <summary>
        /// Shorthand for the engine's time unit; all times here are multiples of it.
        /// </summary>
        private const long U = MEDIA_TIME_UNITS;

        // Any existing file will do: the stand-in decodes nothing.
        private static readonly string ExistingFile = typeof(NativeMethodsTests).Assembly.Location;

        /// <summary>
        /// Adds ExistingFile from media offset 0 between start and end on the given track, and
        /// returns the item id, or -1 if refused.
        /// </summary>
        private static int AddClip(int track, long start, long end)
        {
            DECODER_INFO info = new DECODER_INFO();
            return NativeMethods.VideoEdit_AddVideo(ExistingFile, ref info, 0, start, end, track, VIDEO_MEDIA_TYPE_NORMAL).ToInt32();
        }

        /// <summary>
        /// Asserts that the read succeeds and returns media offset, start and end in that order,
        /// matching the arrays the tests compare with.
        /// </summary>
        private static long[] VideoTime(int itemId)
        {
            long media = 0, start = 0, end = 0;
            Assert.Equal(0, NativeMethods.VideoEdit_GetVideoTime(itemId, ref media, ref start, ref end));
            return new[] { media, start, end };
        }

        /// <summary>
        /// Fills only cbSize and the output name, so the size check can be driven on its own.
        /// </summary>
        private static int Export(int cbSize)
        {
            VideoConvert convert = new VideoConvert();
            convert.cbSize = cbSize;
            convert.outfile = "out.mp4";
            return NativeMethods.VideoEditConvert(ref convert, IntPtr.Zero).ToInt32();
        }

        [Fact]
        public void ClipsAreListedPerTrackRetimedAndRemoved()
        {
            int countA = NativeMethods.VideoEdit_GetTimelineItemCount(ITEM_TYPE_VIDEO_A);
            int countB = NativeMethods.VideoEdit_GetTimelineItemCount(ITEM_TYPE_VIDEO_B);
            int a = AddClip(ITEM_TYPE_VIDEO_A, 0, 5 * U);
            int b = AddClip(ITEM_TYPE_VIDEO_B, 5 * U, 10 * U);

            Assert.Equal(countA + 1, NativeMethods.VideoEdit_GetTimelineItemCount(ITEM_TYPE_VIDEO_A));
            Assert.Equal(countB + 1, NativeMethods.VideoEdit_GetTimelineItemCount(ITEM_TYPE_VIDEO_B));
            // A new clip is appended, so it sits at the index equal to the count taken before
            // adding.
            Assert.Equal(a, NativeMethods.VideoEdit_GetTimelineItemIDByIndex(ITEM_TYPE_VIDEO_A, countA).ToInt32());
            Assert.Equal(b, NativeMethods.VideoEdit_GetTimelineItemIDByIndex(ITEM_TYPE_VIDEO_B, countB).ToInt32());
            // Added from media offset 0 between 5 and 10 units, so the read gives 0, 5U, 10U.
            Assert.Equal(new[] { 0, 5 * U, 10 * U }, VideoTime(b));
            // Arguments go media offset, start, end. Moving all three shows that none is derived
            // from the others.
            Assert.Equal(0, NativeMethods.VideoEdit_SetVideoTime(b, U, 6 * U, 12 * U));
            Assert.Equal(new[] { U, 6 * U, 12 * U }, VideoTime(b));

            Assert.Equal(0, NativeMethods.VideoEdit_DelVideo(a));
            Assert.Equal(0, NativeMethods.VideoEdit_DelVideo(b));
            Assert.Equal(countA, NativeMethods.VideoEdit_GetTimelineItemCount(ITEM_TYPE_VIDEO_A));

            DECODER_INFO info = new DECODER_INFO();
            // A path that does not exist is refused with -1 and leaves the track count unchanged.
            Assert.Equal(-1, NativeMethods.VideoEdit_AddVideo(ExistingFile + ".missing", ref info, 0, 0, 5 * U, ITEM_TYPE_VIDEO_A, VIDEO_MEDIA_TYPE_NORMAL).ToInt32());
            Assert.Equal(countA, NativeMethods.VideoEdit_GetTimelineItemCount(ITEM_TYPE_VIDEO_A));
        }

        [Fact]
        public void ClipSettingsComeBackAsSet()
        {
            int clip = AddClip(ITEM_TYPE_VIDEO_A, 0, 5 * U);
            // The same four locals are reused for each getter; GetVideoRotate fills only three of
            // them.
            int x = 0, y = 0, width = 0, height = 0;
            NativeMethods.VideoEdit_SetCropRect(clip, 1, 2, 3, 4);
            NativeMethods.VideoEdit_GetCropRect(clip, ref x, ref y, ref width, ref height);
            Assert.Equal(new[] { 1, 2, 3, 4 }, new[] { x, y, width, height });
            NativeMethods.VideoEdit_SetShowRect(clip, 5, 6, 7, 8);
            NativeMethods.VideoEdit_GetShowRect(clip, ref x, ref y, ref width, ref height);
            Assert.Equal(new[] { 5, 6, 7, 8 }, new[] { x, y, width, height });
            NativeMethods.VideoEdit_SetVideoRotate(clip, 90, 1, 0);
            NativeMethods.VideoEdit_GetVideoRotate(clip, ref x, ref y, ref width);
            Assert.Equal(new[] { 90, 1, 0 }, new[] { x, y, width });
            // The fourth value is an aspect constant, and it comes back as the same constant.
            NativeMethods.VideoEdit_SetAjust(clip, 10, 20, 30, VIDEO_16_9);
            NativeMethods.VideoEdit_GetAjust(clip, ref x, ref y, ref width, ref height);
            Assert.Equal(new[] { 10, 20, 30, VIDEO_16_9 }, new[] { x, y, width, height });
            NativeMethods.VideoEdit_SetAudio(clip, 80, 2, 3, 1);
            NativeMethods.VideoEdit_GetAudio(clip, ref x, ref y, ref width, ref height);
            Assert.Equal(new[] { 80, 2, 3, 1 }, new[] { x, y, width, height });
            NativeMethods.VideoEdit_DelVideo(clip);
        }

        [Fact]
        public void TransitionIsAddedOverACutRetimedAndRemoved()
        {
            int a = AddClip(ITEM_TYPE_VIDEO_A, 0, 5 * U);
            int b = AddClip(ITEM_TYPE_VIDEO_B, 5 * U, 10 * U);
            int count = NativeMethods.VideoEdit_GetTimelineItemCount(ITEM_TYPE_TRANSITION);

            // Covers the cut at 5 units, from 4 to 6; the retime below narrows it to 4.5 through
            // 5.5.
            int transition = NativeMethods.VideoEdit_AddTranition(0, 4 * U, 6 * U);
            Assert.Equal(count + 1, NativeMethods.VideoEdit_GetTimelineItemCount(ITEM_TYPE_TRANSITION));
            Assert.Equal(transition, NativeMethods.VideoEdit_GetTimelineItemIDByIndex(ITEM_TYPE_TRANSITION, count).ToInt32());
            Assert.Equal(0, NativeMethods.VideoEdit_SetTranition(transition, 4 * U + U / 2, 5 * U + U / 2));
            // GetVideoTime also reads a transition, which reports media offset 0.
            Assert.Equal(new[] { 0, 4 * U + U / 2, 5 * U + U / 2 }, VideoTime(transition));
            Assert.Equal(0, NativeMethods.VideoEdit_DelTranition(transition));
            Assert.Equal(count, NativeMethods.VideoEdit_GetTimelineItemCount(ITEM_TYPE_TRANSITION));
            NativeMethods.VideoEdit_DelVideo(a);
            NativeMethods.VideoEdit_DelVideo(b);
        }

        [Fact]
        public void SubtitleSettingsComeBackWhole()
        {
            int subtitle = NativeMethods.VideoEdit_AddSubTitleItem(0, 0, 5 * U).ToInt32();
            // Non-ASCII text and font name check the UTF-16 round trip. The buffers are freed
            // before reading back, so the values compared come from the engine's copy.
            IntPtr text = Marshal.StringToHGlobalUni("你好，世界 hello");
            IntPtr font = Marshal.StringToHGlobalUni("微软雅黑");
            Assert.Equal(0, NativeMethods.VideoEdit_setSubtitleEffectText(subtitle, text));
            Assert.Equal(0, NativeMethods.VideoEdit_setSubtitleEffectFontName(subtitle, font));
            Marshal.FreeHGlobal(text);
            Marshal.FreeHGlobal(font);
            NativeMethods.VideoEdit_setSubtitleEffectFontSize(subtitle, 36);
            NativeMethods.VideoEdit_setSubtitleEffectFontStyle(subtitle, FONTSTYLE_BOLD | FONTSTYLE_ITALIC);
            NativeMethods.VideoEdit_setSubtitleEffectFontColor(subtitle, 0x00FF0000);
            NativeMethods.VideoEdit_setSubtitleEffectBorderColor(subtitle, 0x0000FF00);
            NativeMethods.VideoEdit_setSubtitleEffectShadowColor(subtitle, 0xFF000001);
            NativeMethods.VideoEdit_setSubtitleEffectTextPosition(subtitle, 12, 34);
            NativeMethods.VideoEdit_setSubtitleEffectTextAlignment(subtitle, SUBTITLE_ALIGNMENT_RIGHT);
            NativeMethods.VideoEdit_setSubtitleEffectLineAlignment(subtitle, SUBTITLE_LINE_ALIGNMENT_BOTTOM);
            NativeMethods.VideoEdit_setSubtitleEffectNoWrap(subtitle, 1);

            SubtitleItem item = new SubtitleItem();
            Assert.Equal(0, NativeMethods.VideoEdit_getSubtitleEffectParam(subtitle, ref item));
            Assert.Equal("你好，世界 hello", item.m_Text);
            Assert.Equal("微软雅黑", item.m_FontName);
            Assert.Equal(36, item.m_FontSize);
            // Bold and italic together read back as 3.
            Assert.Equal(3u, item.m_FontStyle);
            // Colors are passed as raw uints, high byte included, and compared whole.
            Assert.Equal(new[] { 0x00FF0000u, 0x0000FF00u, 0xFF000001u }, new[] { item.m_FontColor, item.m_BorderColor, item.m_ShadowColor });
            // Vertical alignment is never set and reads 0.
            Assert.Equal(new[] { 12, 34, SUBTITLE_ALIGNMENT_RIGHT, SUBTITLE_LINE_ALIGNMENT_BOTTOM, 0, 1 },
                new[] { item.m_Left, item.m_Top, item.m_Alignment, item.m_LineAlignment, item.m_VerticalAlignment, item.m_NoWrap });
            Assert.Equal(0, NativeMethods.VideoEdit_DelSubTitleItem(subtitle));
        }

        [Fact]
        public void EffectsAreSwappedAndRemovedByParentId()
        {
            int clip = AddClip(ITEM_TYPE_VIDEO_A, 0, 5 * U);
            // Effects are addressed by the parent id passed here (11, 22). The returned value is
            // the instance id, which GetEffectInsanceID returns separately.
            int first = NativeMethods.VideoEdit_AddEffect(clip, 11, 0, U);
            int second = NativeMethods.VideoEdit_AddEffect(clip, 22, U, 2 * U);
            // Six distinct ints copied into a 24-byte block give every EffectArgs field its own
            // value. The round trip below then catches any field that is lost or moved.
            IntPtr block = Marshal.AllocHGlobal(24);
            Marshal.Copy(new[] { 1, 2, 3, 4, 5, 6 }, 0, block, 6);
            EffectArgs args = Marshal.PtrToStructure<EffectArgs>(block);
            Marshal.FreeHGlobal(block);
            EffectArgs read = new EffectArgs();
            Assert.Equal(0, NativeMethods.VideoEdit_SetEffectArgs(clip, 22, args));
            Assert.Equal(0, NativeMethods.VideoEdit_GetEffectArgs(clip, 22, ref read));
            Assert.Equal(args, read);
            Assert.Equal(2, NativeMethods.VideoEdit_GetEffectCount(clip));

            // Swapping by parent id moves the instance ids with them, so index 0 now holds parent
            // 22 and the second instance id.
            Assert.Equal(0, NativeMethods.VideoEdit_SwapEffect(clip, 11, 22));
            Assert.Equal(new[] { 22, 11 }, new[] { NativeMethods.VideoEdit_GetEffectParentID(clip, 0), NativeMethods.VideoEdit_GetEffectParentID(clip, 1) });
            Assert.Equal(new[] { second, first }, new[] { NativeMethods.VideoEdit_GetEffectInsanceID(clip, 0), NativeMethods.VideoEdit_GetEffectInsanceID(clip, 1) });

            // Deleting parent 11 leaves only 22, which moves to index 0.
            Assert.Equal(0, NativeMethods.VideoEdit_DelEffect(clip, 11));
            Assert.Equal(1, NativeMethods.VideoEdit_GetEffectCount(clip));
            Assert.Equal(22, NativeMethods.VideoEdit_GetEffectParentID(clip, 0));
            NativeMethods.VideoEdit_DelVideo(clip);
        }

        [Fact]
        public void PreviewKeepsPlayStateThroughPauseSeekAndAbort()
        {
            int clip = AddClip(ITEM_TYPE_VIDEO_A, 0, 10 * U);
            int changes = 0;
            // Counts the PlayStateChanged raises; the handler is removed before the test ends.
            EventHandler count = (sender, e) => changes++;
            NativeMethods.PlayStateChanged += count;

            // Starting a render raises one change. Pausing keeps IsPlaying true and raises none,
            // and abort raises the second.
            Assert.Equal(0, NativeMethods.VideoEditRender(0, IntPtr.Zero, IntPtr.Zero));
            Assert.True(NativeMethods.IsPlaying);
            Assert.Equal(1, changes);
            Assert.Equal(0, NativeMethods.VideoEditRenderPause());
            Assert.True(NativeMethods.IsPlaying);
            Assert.Equal(0, NativeMethods.VideoEditRenderSeek(3 * U).ToInt32());
            // The seek moves the reported position to 3 units.
            Assert.Equal(3 * U, NativeMethods.VideoEditRenderGetCurrent());
            NativeMethods.VideoEditAbort();
            Assert.False(NativeMethods.IsPlaying);
            Assert.Equal(2, changes);

            DECODER_INFO info = new DECODER_INFO();
            // Playing a file directly sets IsPlaying just as a render does.
            Assert.Equal(0, NativeMethods.VideoEdit_Play(ExistingFile, ref info, IntPtr.Zero, VIDEO_MEDIA_TYPE_NORMAL));
            Assert.True(NativeMethods.IsPlaying);
            NativeMethods.VideoEditAbort();
            NativeMethods.PlayStateChanged -= count;
            NativeMethods.VideoEdit_DelVideo(clip);
        }

        [Fact]
        public void ExportChecksItsSizeAndReachesTheTimelineEnd()
        {
            int clip = AddClip(ITEM_TYPE_VIDEO_A, 0, 10 * U);
            // After a full export the reported duration equals the timeline end, 10 units.
            Assert.Equal(0, Export(Marshal.SizeOf(typeof(VideoConvert))));
            Assert.Equal(10 * U, NativeMethods.VideoEditConvertGetDuration());

            // 1000 differs from the marshalled VideoConvert size, so the export is refused with
            // -1.
            Assert.Equal(-1, Export(1000));
            NativeMethods.VideoEdit_DelVideo(clip);
        }

        [Fact]
        public void FlashPlayerOpensOnlyAnExistingFile()
        {
            IntPtr existing = Marshal.StringToHGlobalUni(ExistingFile);
            IntPtr missing = Marshal.StringToHGlobalUni(ExistingFile + ".missing");
            // The file name goes as an unmanaged UTF-16 buffer. The call returns 0 for a file that
            // exists and -1 for one that does not.
            Assert.Equal(0, NativeMethods.flushplayer_init(existing, 320, 240, IntPtr.Zero));
            Assert.Equal(-1, NativeMethods.flushplayer_init(missing, 320, 240, IntPtr.Zero));
            Marshal.FreeHGlobal(existing);
            Marshal.FreeHGlobal(missing);
        }

        [Fact]
        public void NothingPlayingSkipsTheEngineAndARefusedRenderStartsNothing()
        {
            int clip = AddClip(ITEM_TYPE_VIDEO_A, 0, 5 * U);
            int changes = 0;
            EventHandler count = (sender, e) => changes++;

            // The engine renders, but the caller's flag says nothing plays: the wrappers must not
            // reach the engine, whose seek would move the position and whose pause would succeed.
            Assert.Equal(0, NativeMethods.VideoEditRender(U, IntPtr.Zero, IntPtr.Zero));
            // Clears the flag by hand while the engine still renders.
            NativeMethods.IsPlaying = false;
            Assert.Equal(-1, NativeMethods.VideoEditRenderSeek(2 * U).ToInt32());
            Assert.Equal(-1, NativeMethods.VideoEditRenderPause());
            // The position stays at 1 unit, where the render began, because the seek never reached
            // the engine.
            Assert.Equal(U, NativeMethods.VideoEditRenderGetCurrent());
            Assert.False(NativeMethods.IsPlaying);
            NativeMethods.VideoEditAbort();

            NativeMethods.PlayStateChanged += count;
            // A render starting at the timeline's duration is refused with a nonzero result and
            // raises no change.
            Assert.NotEqual(0, NativeMethods.VideoEditRender(NativeMethods.VideoEditRenderGetDuration(), IntPtr.Zero, IntPtr.Zero));
            NativeMethods.PlayStateChanged -= count;
            Assert.False(NativeMethods.IsPlaying);
            Assert.Equal(0, changes);
            NativeMethods.VideoEdit_DelVideo(clip);
        }

        [Fact]
        public void ExportPositionOfALongTimelineComesBackWhole()
        {
            // A 3000-unit clip makes the position large. After the export it must come back equal
            // to the timeline end as a full long.
            int clip = AddClip(ITEM_TYPE_VIDEO_A, 0, 3000 * U);
            Assert.Equal(0, Export(Marshal.SizeOf(typeof(VideoConvert))));
            Assert.Equal(3000 * U, NativeMethods.VideoEditConvertGetCurrent());
            NativeMethods.VideoEdit_DelVideo(clip);
        }
    }
}
