/*
 * Exercises the TalmeVo image types on data built inside each test. The tests cover the
 * fixed-length native arrays, the wide-character buffer, ImageData loading, saving and copying,
 * the UnitFunction resize and crop helpers, and kmeans2d clustering. Results are checked as Status
 * codes, with ERR_INPUT returned for an index, rectangle or cluster count that does not fit.
 */
using System.IO;
using System.Linq;
using TalmeVo;
using Xunit;

namespace SuaKit_Developer.Tests
{
    public class TalmeVoImageTests
    {
        [Fact]
        public void ArraysKeepWhatIsSetAndRefuseAnIndexOutOfRange()
        {
            using var ints = new Int32Array(3);
            using var floats = new FloatArray(2);
            using var rects = new RectArray(1);
            Assert.Equal(Status.SUCCESS, ints.SetAt(2, -7));
            Assert.Equal(Status.SUCCESS, floats.SetAt(1, 0.25f));
            Assert.Equal(Status.SUCCESS, rects.SetAt(0, new Rect(1, 2, 3, 4)));

            // A new Int32Array(3) reads back as zeros except where SetAt wrote, so the expected
            // sequence is 0, 0, -7.
            Assert.Equal(new[] { 0, 0, -7 }, Enumerable.Range(0, 3).Select(i => ints.GetAt((ulong)i)));
            Assert.Equal(0.25f, floats.GetValue(1));
            using var rect = rects.GetAt(0);
            Assert.Equal((1UL, 2UL, 3UL, 4UL), (rect.x, rect.y, rect.width, rect.height));
            // Index 3 of a three-element array is one past the end, so SetAt refuses it with
            // ERR_INPUT; the same holds for index 1 of the one-element RectArray.
            Assert.Equal(Status.ERR_INPUT, ints.SetAt(3, 1));
            Assert.Equal(Status.ERR_INPUT, rects.SetAt(1, new Rect()));
            Assert.Equal(3UL, ints.GetLength());
        }

        [Fact]
        public void WideTextCrossesTheBindingWholeAndANullArgumentSurfacesAsAnException()
        {
            const string text = "프로젝트 모델 – ✓";
            // GetData must return the Hangul, the dash and the check mark unchanged.
            using var buffer = new WCharBuff(text, text.Length * 2);
            Assert.Equal(text, buffer.GetData());

            Assert.Throws<System.ArgumentNullException>(() => new ImageData("missing.png", null));
            // The arguments run data, step, width, height, channels, as in PushImage below: a 2×2
            // single-channel image with a 2-byte row step.
            using var image = new ImageData(new byte[4], 2, 2, 2, 1);
            Assert.Equal(2UL, image.GetWidth());
        }

        [Fact]
        public void ImageDataKeepsPushedPixelsThroughAFileAndReportsAMissingOne()
        {
            var dir = Directory.CreateTempSubdirectory("talmevo-img").FullName;
            // 4 × 3 pixels × 3 channels = 36 bytes, holding the distinct values 0, 7, …, 245 so
            // that any reordering on the round trip would show. The row step is 4 × 3 = 12.
            byte[] px = Enumerable.Range(0, 4 * 3 * 3).Select(i => (byte)(i * 7)).ToArray();
            using var image = new ImageData();
            Assert.Equal(Status.SUCCESS, image.PushImage(px, 12, 4, 3, 3, true));
            Assert.Equal((4UL, 3UL, 3UL, 12UL), (image.GetWidth(), image.GetHeight(), image.GetChannel(), image.GetStep()));

            // PNG and BMP both store pixels without loss, so the bytes read back from either file
            // must equal the pushed bytes exactly.
            foreach (var name in new[] { "a.png", "a.bmp" })
            {
                var path = Path.Combine(dir, name);
                Assert.True(image.Save(path));
                using var read = new ImageData(path);
                var back = new byte[px.Length];
                Assert.Equal(Status.SUCCESS, read.CopyToBuffer(back, (ulong)back.Length));
                Assert.Equal(px, back);
            }
            Assert.Equal(Status.ERR_INPUT, image.CopyToBuffer(new byte[px.Length], (ulong)px.Length, 1));
            // A path that does not exist does not throw: the ImageData reports ERR_INPUT through
            // GetStatus and is Empty.
            using var missing = new ImageData(Path.Combine(dir, "none.png"));
            Assert.Equal(Status.ERR_INPUT, missing.GetStatus());
            Assert.True(missing.Empty());
        }

        [Fact]
        public void ResizeAndCropComputeThePixelsOfAnImageMadeHere()
        {
            // A 4×1 single-channel row holding 0, 80, 160, 240, with a 4-byte step.
            using var src = new ImageData(new byte[] { 0, 80, 160, 240 }, 4, 4, 1, 1);
            using var wide = new ImageData();
            using var part = new ImageData();

            Assert.Equal(Status.SUCCESS, UnitFunction.ResizeImage(src, wide, 8, 2));
            var resized = new byte[16];
            wide.CopyToBuffer(resized, 16);
            // The expected row matches linear interpolation with output pixel x sampled at source
            // position (x + 0.5) / 2 − 0.5. For x = 1 that is 0.25, giving 0.25 × 80 = 20; for x =
            // 2 it is 0.75, giving 60. The ends clamp to 0 and 240.
            Assert.Equal(new byte[] { 0, 20, 60, 100, 140, 180, 220, 240 }, resized.Take(8));
            // With a one-row source, both output rows are the same.
            Assert.Equal(resized.Take(8), resized.Skip(8));

            // Rect arguments run x, y, width, height (see the RectArray check above), so this crop
            // takes pixels 1 and 2 of the row.
            Assert.Equal(Status.SUCCESS, UnitFunction.CropImage(src, part, new Rect(1, 0, 2, 1)));
            var cropped = new byte[2];
            part.CopyToBuffer(cropped, 2);
            Assert.Equal(new byte[] { 80, 160 }, cropped);
            // Starting at x = 3 with width 2 would reach x = 4, past the 4-pixel row, so the crop
            // is refused.
            Assert.Equal(Status.ERR_INPUT, UnitFunction.CropImage(src, part, new Rect(3, 0, 2, 1)));
        }

        [Fact]
        public void Kmeans2dFindsTheCentresOfTwoGroupsOfBoxSizes()
        {
            using var k = new kmeans2d();
            foreach (var (w, h) in new[] { (0.1f, 0.2f), (0.12f, 0.18f), (0.5f, 0.6f), (0.52f, 0.62f), (0.48f, 0.58f) })
                k.Push2dItem(w, h);
            using var centres = new FloatArray();

            // The centres come back flattened as width, height pairs, and with CLUSTOR_PRIOR the
            // test expects the group of the first pushed items first. That group gives (0.10 +
            // 0.12) / 2 = 0.11 and (0.2 + 0.18) / 2 = 0.19; the other three points average to 0.5
            // and 0.6.
            Assert.Equal(Status.SUCCESS, k.CalcKmeans(2, centres, kmeans2d.ResultOpt.CLUSTOR_PRIOR));
            Assert.Equal(new[] { 0.11f, 0.19f, 0.5f, 0.6f }, Enumerable.Range(0, 4).Select(i => centres.GetAt((ulong)i)), new Near());
            // Asking for six clusters from five points gives ERR_INPUT.
            Assert.Equal(Status.ERR_INPUT, k.CalcKmeans(6, centres));
        }

        /// <summary>
        /// Compares floats within 1e-4. GetHashCode is the same for every value so that only Equals
        /// decides, since a hash cannot agree with a tolerance.
        /// </summary>
        private class Near : System.Collections.Generic.IEqualityComparer<float>
        {
            public bool Equals(float a, float b) => System.Math.Abs(a - b) < 1e-4f;
            public int GetHashCode(float f) => 0;
        }
    }
}
