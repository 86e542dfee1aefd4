/*
 * Drives the editing library end to end from the command line: the first argument becomes subtitle
 * text, and each further argument is tried as a clip. Accepted clips are laid back to back, five
 * units each, alternating between tracks A and B. The running end time then sizes the transition
 * and the subtitle. A preview is started, paused, sought to the middle, resumed and aborted before
 * export, because seek and pause answer only while something plays. Export writes example.mp4 into
 * the temp folder and reports the duration the library gives back.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using static PublicUntility.VideoBuilderEditor;

namespace PublicUntility
{
    /// <summary>
    /// Plays a caller's part once: builds a timeline of the given files with a subtitle, previews
    /// it and exports it, printing what the library answers at each step.
    /// </summary>
    public class Program
    {
        /// <summary>
        /// Ticks per display unit; Units divides by it, so a clip added from 0 to 5 * UNIT prints
        /// as 0 to 5.
        /// </summary>
        private const long UNIT = NativeConstants.MEDIA_TIME_UNITS;

        public static int Main(string[] args)
        {
            // Needs the subtitle text and at least one file; otherwise it prints usage and exits
            // with 1.
            if (args.Length < 2)
            {
                Console.WriteLine("usage: dotnet run --project example -- TEXT FILE...");
                return 1;
            }
            NativeMethods.VideoEditSetMsgHwnd(IntPtr.Zero);
            NativeMethods.LoadGdiplusLibrary();
            ParamLists.Volume = 80;
            // Fires when a render starts and when it is aborted, and reads the shared IsPlaying
            // flag at that moment.
            NativeMethods.PlayStateChanged += (sender, e) => Console.WriteLine("  play state changed: IsPlaying = " + NativeMethods.IsPlaying);
            Console.WriteLine("1. message window 0 registered, GDI+ loaded, volume " + ParamLists.Volume);

            long end = 0;
            int clips = 0;
            for (int i = 1; i < args.Length; i++)
            {
                DECODER_INFO info = new DECODER_INFO();
                // The track alternates on accepted clips, not on arguments. With files x, y, z
                // where y is refused, x goes on A from 0 to 5 units and z goes on B from 5 to 10.
                int track = clips % 2 == 0 ? NativeConstants.ITEM_TYPE_VIDEO_A : NativeConstants.ITEM_TYPE_VIDEO_B;
                long id = NativeMethods.VideoEdit_AddVideo(args[i], ref info, 0, end, end + 5 * UNIT, track, NativeConstants.VIDEO_MEDIA_TYPE_NORMAL).ToInt64();
                // A negative id means refused. The track value 1 prints as A and 2 prints as B.
                Console.WriteLine(id < 0 ? "2. clip " + args[i] + ": refused" : "2. clip " + args[i] + ": id " + id + " on track " + (char)('A' + track - 1));
                if (id >= 0)
                {
                    end += 5 * UNIT;
                    clips++;
                }
            }
            foreach (int track in new[] { NativeConstants.ITEM_TYPE_VIDEO_A, NativeConstants.ITEM_TYPE_VIDEO_B })
            {
                // Items are read back by index on each track, and the count is asked again on each
                // pass.
                for (int index = 0; index < NativeMethods.VideoEdit_GetTimelineItemCount(track); index++)
                {
                    int id = NativeMethods.VideoEdit_GetTimelineItemIDByIndex(track, index).ToInt32();
                    long media = 0, start = 0, stop = 0;
                    NativeMethods.VideoEdit_GetVideoTime(id, ref media, ref start, ref stop);
                    Console.WriteLine("   track " + (char)('A' + track - 1) + ": item " + id + " from " + Units(start) + " to " + Units(stop) + ", media from " + Units(media));
                }
            }

            if (clips >= 2)
            {
                // Runs only when there is a cut to cover. It spans half a unit on each side of 5
                // units, from 4.5 to 5.5.
                Console.WriteLine("3. transition over the first cut: id " + NativeMethods.VideoEdit_AddTranition(0, 5 * UNIT - UNIT / 2, 5 * UNIT + UNIT / 2));
            }

            int subtitle = NativeMethods.VideoEdit_AddSubTitleItem(0, 0, end).ToInt32();
            // Text and font go over as unmanaged UTF-16 buffers and are freed right after the set
            // calls. The subtitle test reads the text back after such a free, so the engine holds
            // its own copy.
            IntPtr text = Marshal.StringToHGlobalUni(args[0]);
            IntPtr font = Marshal.StringToHGlobalUni("Arial");
            NativeMethods.VideoEdit_setSubtitleEffectText(subtitle, text);
            NativeMethods.VideoEdit_setSubtitleEffectFontName(subtitle, font);
            Marshal.FreeHGlobal(text);
            Marshal.FreeHGlobal(font);
            NativeMethods.VideoEdit_setSubtitleEffectFontSize(subtitle, 24);
            NativeMethods.VideoEdit_setSubtitleEffectFontStyle(subtitle, NativeConstants.FONTSTYLE_BOLD | NativeConstants.FONTSTYLE_ITALIC);
            SubtitleItem item = new SubtitleItem();
            // One call returns every subtitle setting in a SubtitleItem, so the print shows what
            // the engine stored, not what was sent.
            int ret = NativeMethods.VideoEdit_getSubtitleEffectParam(subtitle, ref item);
            Console.WriteLine("4. subtitle " + subtitle + " (" + ret + "): \"" + item.m_Text + "\" in " + item.m_FontName + " " + item.m_FontSize + ", style " + item.m_FontStyle);

            // Pause and seek return -1 unless IsPlaying is set, so they come only after the render
            // has started. The seek goes to the middle of the timeline.
            ret = NativeMethods.VideoEditRender(0, IntPtr.Zero, IntPtr.Zero);
            int pause = NativeMethods.VideoEditRenderPause();
            long seek = NativeMethods.VideoEditRenderSeek(end / 2).ToInt64();
            int resume = NativeMethods.VideoEditRenderResume();
            Console.WriteLine("5. render " + ret + ", pause " + pause + ", seek " + seek + ", resume " + resume + ": duration " + Units(NativeMethods.VideoEditRenderGetDuration()) + ", position " + Units(NativeMethods.VideoEditRenderGetCurrent()));
            // Stops the preview and clears IsPlaying before the export starts.
            NativeMethods.VideoEditAbort();

            VideoConvert convert = new VideoConvert();
            // The engine refuses a VideoConvert whose cbSize differs from the marshalled size; the
            // export test gets -1 for 1000.
            convert.cbSize = Marshal.SizeOf(typeof(VideoConvert));
            convert.outfile = Path.Combine(Path.GetTempPath(), "example.mp4");
            convert.vcodec = "libx264";
            convert.video_quality = -1;
            convert.width = 640;
            convert.height = 360;
            // Frame rate as a fraction, 25/1.
            convert.frame_num = 25;
            convert.frame_den = 1;
            Console.WriteLine("6. export to " + convert.outfile + ": " + NativeMethods.VideoEditConvert(ref convert, IntPtr.Zero) + ", duration " + Units(NativeMethods.VideoEditConvertGetDuration()));
            return 0;
        }

        /// <summary>
        /// Converts engine ticks to units as a double, so half a unit prints as 0.5.
        /// </summary>
        private static double Units(long ticks)
        {
            return (double)ticks / UNIT;
        }
    }
}
