/*
 * Pins the marshalled sizes of the structs passed to the engine and shows that ColorRef's Value
 * and StructColor share the same four bytes.
 */
using System;
using System.Runtime.InteropServices;
using Xunit;
using static PublicUntility.VideoBuilderEditor;

// The engine's state and NativeMethods.IsPlaying are shared by the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PublicUntility.Tests
{
    public class LayoutTests
    {
        [Fact]
        public void StructsKeepTheSizesTheEngineReads()
        {
            Assert.Equal(24, Marshal.SizeOf(typeof(AudioSettings)));
            Assert.Equal(16, Marshal.SizeOf(typeof(CropRect)));
            Assert.Equal(24, Marshal.SizeOf(typeof(EffectArgs)));
            // Grows with pointer width: 12 bytes in a 32-bit process, 16 in a 64-bit one.
            Assert.Equal(8 + IntPtr.Size, Marshal.SizeOf(typeof(drag_object)));
            Assert.Equal(1024 + 64 + 11 * 4, Marshal.SizeOf(typeof(SubtitleItem)));
            Assert.Equal(868, Marshal.SizeOf(typeof(VideoConvert)));

            ColorRef color = new ColorRef();
            // Bytes run from low to high as R, G, B, so R reads 1 and B reads 3. Writing G to 0x20
            // rewrites only the second byte.
            color.Value = 0x04030201;
            Assert.Equal(4, Marshal.SizeOf(typeof(ColorRef)));
            Assert.Equal(1, color.StructColor.R);
            Assert.Equal(3, color.StructColor.B);
            color.StructColor.G = 0x20;
            Assert.Equal(0x04032001u, color.Value);
        }
    }
}
