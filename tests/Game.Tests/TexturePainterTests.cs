/*
 * Drives the texture painter against a 64-pixel screen and checks its results by reading pixels
 * back from the canvas texture Rt and the particle mask PMRt. Each test builds a painter through
 * Canvas, feeds it points through Drawing, EndDraw or ClickDraw, and compares colours at chosen
 * pixels. The mask reads black where nothing was drawn and red where a particle-enabled brush
 * painted. Other tests cover undo and redo snapshots and their cap, switching brush types, cycling
 * pen colours and images, and the Texture2DIO helpers for saving, loading, caching, zooming and
 * fixing transparency.
 */
using System.IO;
using SkeletonPainter;
using UnityEngine;
using Xunit;
using PT = SkeletonPainter.TexturePainterManager.PaintTypes;

namespace Game.Tests
{
    public class TexturePainterTests : TestEnv
    {
        // A 64x64 screen over an orthographic camera 0.64 units high: one screen pixel is one
        // canvas pixel of a 64x64 painter at the origin, so screen points are pixel coordinates.
        static TexturePainterManager Canvas(PT type, bool particles, params Color[] pens)
        {
            PixelCamera(64);
            var m = new GameObject("painter").AddComponent<TexturePainterManager>();
            m.CanvasSize = new Vector2(64, 64);
            m.PenColors = pens;
            // A single white 8x8 brush image; the colour that lands on the canvas comes from
            // PenColors, which is what the tests look for.
            m.PenTexs = new Texture[] { Solid(8, 8, Color.white) };
            m.BrushScale = 1f;
            m.DrawLerpDamp = 0.25f;
            m.DrawParticle = particles;
            // Every field above is set before the brush is created here; Canvas(PT.None, ...)
            // below creates no brush at all.
            m.InitPainterType(type);
            return m;
        }

        internal static Texture2D Solid(int w, int h, Color c)
        {
            var t = new Texture2D(w, h);
            for (int y = 0; y < h; y++) for (int x = 0; x < w; x++) t.SetPixel(x, y, c);
            return t;
        }

        /// <summary>
        /// xy holds x, y pairs in pixel coordinates, so 2, 32, 62, 32 is a drag from (2, 32) to
        /// (62, 32); EndDraw closes the stroke so the next Drawing call begins a new one, as the
        /// first test checks.
        /// </summary>
        static void Stroke(TexturePainterManager m, params float[] xy)
        {
            for (int i = 0; i < xy.Length; i += 2) m.Drawing(new Vector3(xy[i], xy[i + 1], 0), null);
            m.EndDraw();
        }

        /// <summary>
        /// Copies the whole render texture into a new Texture2D to read one pixel; tests that read
        /// many pixels copy once and reuse the copy.
        /// </summary>
        static Color Px(RenderTexture rt, int x, int y) { return Texture2DIO.RenderTextureToTexture2D(rt).GetPixel(x, y); }

        [Fact]
        public void LineStrokeAcrossTheMiddlePaintsRedAndMarksTheMask()
        {
            var m = Canvas(PT.Line, true, Color.red);
            Assert.IsType<LinePainter>(m.Painter);
            // Before any drawing the canvas is white and the mask black.
            Assert.Equal(Color.white, Px(m.Rt, 32, 32));
            Assert.Equal(Color.black, Px(m.PMRt, 32, 32));

            Stroke(m, 2, 32, 62, 32);

            var canvas = Texture2DIO.RenderTextureToTexture2D(m.Rt);
            // After the horizontal stroke at y 32, the line is painted at y 30 but not at y 40,
            // the four corners stay white, and because particles are on the mask turns red under
            // the stroke only.
            Assert.Equal(Color.red, canvas.GetPixel(32, 32));
            Assert.Equal(Color.red, canvas.GetPixel(10, 30));
            foreach (var p in new[] { 0, 63 })
            {
                Assert.Equal(Color.white, canvas.GetPixel(p, 0));
                Assert.Equal(Color.white, canvas.GetPixel(p, 63));
            }
            Assert.Equal(Color.white, canvas.GetPixel(32, 40));
            Assert.Equal(Color.red, Px(m.PMRt, 32, 32));
            Assert.Equal(Color.black, Px(m.PMRt, 32, 50));

            // The first call of a new stroke only records its point.
            m.Drawing(new Vector3(32, 50, 0), null);
            Assert.Equal(Color.white, Px(m.Rt, 32, 50));

            // A click stamps the pen at the touched point; without particles the mask gets black.
            m.DrawParticle = false;
            m.ClickDraw(new Vector3(50, 10, 0), null);
            Assert.Equal(Color.red, Px(m.Rt, 50, 10));
            Assert.Equal(Color.black, Px(m.PMRt, 50, 10));
            // The 12x12 clip starting at (44, 4) is centred on the click, so clip pixel (6, 6) is
            // canvas pixel (50, 10) and clip (0, 0) is canvas (44, 4), which stays white.
            var clip = Texture2DIO.ClipRenderTextureToTexture2D(m.Rt, new Rect(44, 4, 12, 12));
            Assert.Equal(12, clip.width);
            Assert.Equal(Color.red, clip.GetPixel(6, 6));
            Assert.Equal(Color.white, clip.GetPixel(0, 0));

            // ClearCanvas resets both textures: the canvas to white and the mask to black.
            m.ClearCanvas();
            Assert.Equal(Color.white, Px(m.Rt, 32, 32));
            Assert.Equal(Color.black, Px(m.PMRt, 32, 32));
        }

        [Fact]
        public void UndoRedoAndRestoringFromTextures()
        {
            var m = Canvas(PT.Line, true, Color.red);
            int undo, redo;
            // The first push records the blank canvas; undo and redo come back as the number of
            // steps available each way, so after the second push undo is 1.
            m.PushRecording(out undo, out redo);
            Stroke(m, 2, 32, 62, 32);
            m.PushRecording(out undo, out redo);
            Assert.Equal(1, undo);

            m.PopUndoRecording(out undo, out redo);
            Assert.Equal((0, 1), (undo, redo));
            Assert.Equal(Color.white, Px(m.Rt, 32, 32));
            Assert.Equal(Color.black, Px(m.PMRt, 32, 32));
            // Undo past the oldest entry restores nothing.
            m.PopUndoRecording(out undo, out redo);
            Assert.Equal((0, 1), (undo, redo));

            m.PopRedoRecording(out undo, out redo);
            Assert.Equal((1, 0), (undo, redo));
            Assert.Equal(Color.red, Px(m.Rt, 32, 32));
            Assert.Equal(Color.red, Px(m.PMRt, 32, 32));
            m.PopRedoRecording(out undo, out redo);
            Assert.Equal((1, 0), (undo, redo));

            // Texture2D copies of both targets survive ClearCanvas, and SetRtFromTex writes them
            // back into Rt and PMRt.
            var tex = Texture2DIO.RenderTextureToTexture2D(m.Rt);
            var mask = Texture2DIO.RenderTextureToTexture2D(m.PMRt);
            m.ClearCanvas();
            m.SetRtFromTex(tex, mask);
            Assert.Equal(Color.red, Px(m.Rt, 32, 32));
            Assert.Equal(Color.red, Px(m.PMRt, 32, 32));

            // A push after an undo drops the undone state, so the next undo goes back before it.
            m.PopUndoRecording(out undo, out redo);
            Stroke(m, 32, 2, 32, 62);
            m.PushRecording(out undo, out redo);
            // Trace: the snapshots were [white, horizontal] positioned at horizontal; the undo
            // moves to white, the push replaces horizontal with the vertical stroke giving [white,
            // vertical], so undo is 1 and redo 0, and undoing leaves (10, 32) on the old
            // horizontal line white.
            Assert.Equal((1, 0), (undo, redo));
            m.PopUndoRecording(out undo, out redo);
            Assert.Equal((0, 1), (undo, redo));
            Assert.Equal(Color.white, Px(m.Rt, 10, 32));
        }

        [Fact]
        public void RecordingCapDropsTheOldestSnapshot()
        {
            var m = Canvas(PT.Line, false, Color.red);
            // With a cap of 2, the three pushes below keep only the last two snapshots: [white,
            // horizontal, both] becomes [horizontal, both], so undo reads 1, not 2.
            m.RecordingMaxNum = 2;
            int undo, redo;
            m.PushRecording(out undo, out redo);
            Stroke(m, 2, 32, 62, 32);
            m.PushRecording(out undo, out redo);
            Stroke(m, 32, 2, 32, 62);
            m.PushRecording(out undo, out redo);
            Assert.Equal((1, 0), (undo, redo));

            m.PopUndoRecording(out undo, out redo);
            // The second undo finds no older snapshot and changes nothing, leaving (0, 1).
            m.PopUndoRecording(out undo, out redo);
            Assert.Equal((0, 1), (undo, redo));
            // The white canvas was dropped: the oldest kept state is the first stroke.
            Assert.Equal(Color.red, Px(m.Rt, 10, 32));
            Assert.Equal(Color.white, Px(m.Rt, 32, 10));
        }

        [Fact]
        public void TheSameTypeKeepsTheBrushAndNoneRemovesOnlyTheBrush()
        {
            var m = Canvas(PT.Line, false, Color.red);
            var brush = m.Painter;
            // Asking for the type already in use keeps the existing brush instead of replacing it.
            m.InitPainterType(PT.Line);
            Assert.Same(brush, m.Painter);
            m.InitPainterType(PT.None);
            Assert.Null(m.Painter);
            // With no brush a click leaves the canvas untouched.
            m.ClickDraw(new Vector3(32, 32, 0), null);
            Assert.Equal(Color.white, Px(m.Rt, 32, 32));
            m.PType = PT.Line;
            m.PType = PT.None;
            Player.Tick(0.02f);
            // Setting PType switches brushes the same way; after a tick the manager is still alive
            // (Unity's bool test on m fails for a destroyed object) and holds no brush.
            Assert.True(m && m.Painter == null);
        }

        [Fact]
        public void BucketFillsTheWholeCanvas()
        {
            var m = Canvas(PT.Bucket, true, Color.blue);
            Assert.IsType<BucketPainter>(m.Painter);
            // One click fills every pixel with the pen colour, and with particles on the mask
            // turns red well away from the click point too.
            m.ClickDraw(new Vector3(5, 5, 0), null);
            var canvas = Texture2DIO.RenderTextureToTexture2D(m.Rt);
            Assert.Equal(Color.blue, canvas.GetPixel(0, 0));
            Assert.Equal(Color.blue, canvas.GetPixel(63, 63));
            Assert.Equal(Color.red, Px(m.PMRt, 40, 40));
        }

        [Fact]
        public void LineAndSprayCycleThroughPenColours()
        {
            Player.Tick(0.02f);
            foreach (var type in new[] { PT.Line, PT.Spray })
            {
                // Reset clears the scene between brush types, so each pass builds a fresh camera
                // and painter.
                Player.Reset();
                Player.Tick(0.02f);
                var m = Canvas(type, false, Color.red, Color.blue);
                // Both pens must show along row 32 within one 60-pixel stroke, given as seven
                // points 10 pixels apart.
                m.ChangeRate = 100f;
                Stroke(m, 2, 32, 12, 32, 22, 32, 32, 32, 42, 32, 52, 32, 62, 32);
                var canvas = Texture2DIO.RenderTextureToTexture2D(m.Rt);
                bool red = false, blue = false;
                for (int x = 0; x < 64; x++)
                {
                    var c = canvas.GetPixel(x, 32);
                    red |= c == Color.red;
                    blue |= c == Color.blue;
                }
                Assert.True(red && blue, type.ToString());
            }
        }

        [Fact]
        public void EveryBrushBuildsItsCanvasAndTheSequenceBrushAlternatesImages()
        {
            // Built with no brush, so the loop below creates each brush type, and its canvas, in
            // turn.
            var m = Canvas(PT.None, false, Color.white);
            m.SourceTex = Solid(64, 64, Color.green);
            // Set before the first brush exists: the brush's new canvas starts with it.
            m.CanvasColor = Color.red;
            foreach (var type in new[] { PT.GlitterLine, PT.Scribble, PT.Spray, PT.SequenceImage })
            {
                // Each PType assignment replaces the brush and rebuilds Rt and PMRt; the asserts
                // check that the canvas material shows Rt, takes PMRt as _ParticleMaskTex, and is
                // the renderer's shared material.
                m.PType = type;
                Assert.Equal(type.ToString() + "Painter", m.Painter.GetType().Name);
                Assert.Same(m.PMRt, m.CanvasMat.GetTexture("_ParticleMaskTex"));
                Assert.Same(m.Rt, m.CanvasMat.mainTexture);
                Assert.Same(m.CanvasMat, m.GetComponent<MeshRenderer>().sharedMaterial);
                Player.Tick(0.02f);
            }
            // Pixel (32, 5) is away from any stroke, so it shows the canvas colour red carried
            // through every brush change.
            Assert.Equal(Color.red, Px(m.Rt, 32, 5));
            // The last brush in the loop is SequenceImage; with two stamp images, both must appear
            // along the stroke.
            m.PenTexs = new Texture[] { Solid(4, 4, Color.blue), Solid(4, 4, Color.yellow) };
            Stroke(m, 2, 32, 62, 32);
            var canvas = Texture2DIO.RenderTextureToTexture2D(m.Rt);
            bool yellow = false, blue = false;
            for (int x = 0; x < 64; x++)
            {
                yellow |= canvas.GetPixel(x, 32) == Color.yellow;
                blue |= canvas.GetPixel(x, 32) == Color.blue;
            }
            Assert.True(yellow && blue);

            // One image per 20 px of drag: at x 2, 22 and 42, none between.
            var pens = m.PenTexs;
            // Canvas builds a second painter and camera; the first painter stays in the scene.
            m = Canvas(PT.SequenceImage, false, Color.white);
            m.PenTexs = pens;
            m.ChangeRate = 20f;
            Stroke(m, 2, 32, 62, 32);
            Assert.NotEqual(Color.white, Px(m.Rt, 2, 32));
            // x 12 lies halfway between the stamps at 2 and 22, so it stays white.
            Assert.Equal(Color.white, Px(m.Rt, 12, 32));
            Assert.NotEqual(Color.white, Px(m.Rt, 22, 32));
        }

        [Fact]
        public void TextureIoSavesLoadsZoomsAndClears()
        {
            // The red corner pixel checks orientation after the save and load, and the odd width
            // of 101 checks rounding when zooming.
            var src = Solid(101, 20, Color.green);
            src.SetPixel(0, 0, Color.red);
            // The out folder does not exist yet, so SaveTexture has to create it for the load
            // below to succeed.
            var path = Path.Combine(DataRoot, "out", "pic.png");
            Texture2DIO.SaveTexture(src, path);
            var back = Texture2DIO.LoadTexture2DByIO(path);
            // Loads are cached per path: the second call returns the same object.
            Assert.Same(back, Texture2DIO.LoadTexture2DByIO(path));
            Assert.Equal((101, 20), (back.width, back.height));
            Assert.Equal(Color.red, back.GetPixel(0, 0));
            Assert.Equal(Color.green, back.GetPixel(100, 19));

            // A missing file and a saved 1x1 image both load as null.
            Assert.Null(Texture2DIO.LoadTexture2DByIO(Path.Combine(DataRoot, "none.png")));
            Texture2DIO.SaveTexture(Solid(1, 1, Color.red), Path.Combine(DataRoot, "one.png"));
            Assert.Null(Texture2DIO.LoadTexture2DByIO(Path.Combine(DataRoot, "one.png")));

            // Halving 101 by 20 gives 50 by 10, so the width rounds down.
            var half = Texture2DIO.ZoomTexture2D(src, 0.5f);
            Assert.Equal((50, 10), (half.width, half.height));
            Assert.Equal(Color.green, half.GetPixel(30, 5));

            // Saving over the file makes the next load read it again.
            Texture2DIO.SaveTexture(Solid(2, 2, Color.blue), path);
            var blue = Texture2DIO.LoadTexture2DByIO(path);
            Assert.Equal(Color.blue, blue.GetPixel(0, 0));
            Texture2DIO.Clear();
            // Clear destroyed all three textures, the zoomed one included, so each compares equal
            // to null under Unity's equality for destroyed objects.
            Assert.True(back == null && half == null && blue == null);
        }

        [Fact]
        public void FixTransparencySpreadsColourUnderAlphaZero()
        {
            // The only opaque pixel is (3, 3); the other pixels checked start as (0, 0, 0, 0).
            var tex = new Texture2D(12, 12);
            tex.SetPixel(3, 3, Color.red);
            var fixedTex = tex.FixTransparency();
            Color32 n = fixedTex.GetPixel(4, 3), far = fixedTex.GetPixel(8, 3), d = fixedTex.GetPixel(3, 3);
            // The neighbour one pixel to the right and (3, 7), four pixels up, take red but keep
            // alpha 0, while the source pixel keeps alpha 255.
            Assert.Equal(new Color32(255, 0, 0, 0), n);
            Assert.Equal(new Color32(255, 0, 0, 0), (Color32)fixedTex.GetPixel(3, 7));
            Assert.Equal(new Color32(255, 0, 0, 255), d);
            // Four passes reach four pixels away, no further.
            Assert.Equal(new Color32(0, 0, 0, 0), far);
            // FixTransparency returns a new texture and leaves the source pixels unchanged.
            Assert.Equal(new Color32(0, 0, 0, 0), (Color32)tex.GetPixel(4, 3));
        }
    }
}
