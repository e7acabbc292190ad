/*
 * Tests SkeletonAnimationPainter on a Spine skeleton assembled in code. Build makes the atlas
 * page, skeleton data, SkeletonAnimation, a SkeletonUtility hierarchy and the initialised painter.
 * Regions named with a _draw_N suffix get a TexturePainterManager canvas at level N. Bounding
 * boxes named with a _box_N suffix become colliders whose level StartDraw picks up. Drawing and
 * EndDraw take screen-pixel points, and results are read back from the canvases' render textures
 * and from built atlases.
 */
using System.Collections.Generic;
using System.Linq;
using Spine;
using Spine.Unity;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class SkeletonPainterTests : TestEnv
    {
        // One 128x64 page "skel.png": a white disk region "body_draw_1" (64x64 at the top left),
        // a blue "eye" region (32x32 beside it), a white "tail_draw_2" region stored rotated (8x24,
        // 24x8 in the page, left of the disk) and the bounding box "body_box_1" around the disk.
        // A 128x128 screen over a camera 1.28 units high: one screen pixel is one canvas pixel,
        // the skeleton's origin is at screen (64, 64). With loose: a "spare_draw_3" region with no
        // slot, and a box "arm_box_3" on a bone "arm" that the skeleton utility does not follow.
        Texture2D page;
        /// <summary>
        /// The page's material; the last test checks that its textures are swapped for saved
        /// atlases and restored on destroy.
        /// </summary>
        Material mat;
        SkeletonAnimation anim;

        SkeletonAnimationPainter Build(string body = "body_draw_1", string box = "body_box_1", bool loose = false)
        {
            PixelCamera(128);

            // The disk is drawn on pixels within radius 30 of (31.5, 31.5), since 30 squared is
            // 900.
            page = new Texture2D(128, 64) { name = "skel" };
            for (int y = 0; y < 64; y++)
                for (int x = 0; x < 64; x++)
                    if ((x - 31.5f) * (x - 31.5f) + (y - 31.5f) * (y - 31.5f) < 900) page.SetPixel(x, y, Color.white);
            for (int y = 32; y < 64; y++) for (int x = 64; x < 96; x++) page.SetPixel(x, y, Color.blue);
            // Rows 56 to 63 and columns 96 to 119 hold the 24x8 area of the rotated tail.
            for (int y = 56; y < 64; y++) for (int x = 96; x < 120; x++) page.SetPixel(x, y, Color.white);
            mat = new Material(Shader.Find("Spine/Skeleton")) { mainTexture = page };
            var atlasPage = new AtlasPage { name = "skel.png", width = 128, height = 64, rendererObject = mat };
            var bodyRegion = new AtlasRegion { page = atlasPage, name = body, width = 64, height = 64 };
            var eye = new AtlasRegion { page = atlasPage, name = "eye", x = 64, width = 32, height = 32 };
            // With rotate set, the 8x24 region is stored as 24x8 in the page.
            var tail = new AtlasRegion { page = atlasPage, name = "tail_draw_2", x = 96, width = 8, height = 24, rotate = true };

            var data = new SkeletonData();
            data.AddBone("root");
            data.AddSlot(body, "root", body);
            data.AddSlot("eye", "root", "eye");
            data.AddSlot(box, "root", box);
            data.AddSlot("tail_draw_2", "root", "tail_draw_2");
            data.DefaultSkin.SetAttachment(0, body, new RegionAttachment(body) { RendererObject = bodyRegion });
            // The camera is 1.28 units over 128 pixels, so one unit is 100 screen pixels; X = 1
            // puts the eye 100 pixels right of the origin.
            data.DefaultSkin.SetAttachment(1, "eye", new RegionAttachment("eye") { X = 1f, RendererObject = eye });
            // ±0.3 units is ±30 pixels, so the box covers screen x and y from 34 to 94, around the
            // disk.
            data.DefaultSkin.SetAttachment(2, box, new BoundingBoxAttachment(box) { Vertices = new[] { -.3f, -.3f, .3f, -.3f, .3f, .3f, -.3f, .3f } });
            // -0.45 units places the tail's centre 45 pixels left of the origin, at screen x 19.
            data.DefaultSkin.SetAttachment(3, "tail_draw_2", new RegionAttachment("tail_draw_2") { X = -.45f, RendererObject = tail });
            data.AddAnimation("idle", 1f);
            data.AddAnimation("paint", 1f);
            var regions = new List<AtlasRegion> { bodyRegion, eye, tail };
            if (loose)
            {
                regions.Add(new AtlasRegion { page = atlasPage, name = "spare_draw_3", x = 64, y = 32, width = 32, height = 32 });
                data.AddBone("arm", "root");
                data.AddSlot("arm_box_3", "arm", "arm_box_3");
                data.DefaultSkin.SetAttachment(4, "arm_box_3", new BoundingBoxAttachment("arm_box_3") { Vertices = new[] { .4f, .4f, .6f, .4f, .6f, .6f } });
            }

            var go = new GameObject("skel");
            anim = go.AddComponent<SkeletonAnimation>();
            anim.skeletonDataAsset = SkeletonDataAsset.Create(data, SpineAtlasAsset.Create(new Atlas(new List<AtlasPage> { atlasPage }, regions)));
            anim.Initialize(true);
            go.AddComponent<SkeletonUtility>().SpawnHierarchy();
            // Dropping the arm's bone component leaves the "arm_box_3" box without a followed
            // bone.
            go.GetComponent<SkeletonUtility>().boneComponents.RemoveAll(b => b.boneName == "arm");

            var p = go.AddComponent<SkeletonAnimationPainter>();
            // The inspector values a scene would give the component.
            JsonUtility.FromJsonOverwrite("{\"autoMatch\":{\"animationName\":\"idle\"},\"matchs\":[{\"level\":1,\"animationName\":\"paint\"}]}", p);
            p.PenColors = new[] { Color.red };
            p.PenTextures = new Texture[] { TexturePainterTests.Solid(8, 8, Color.white) };
            p.DrawLerpDamp = 0.25f;
            p.Init();
            // InitPainters does not pass the particle flag on; the setter reaches the painters.
            p.DrawParticle = true;
            return p;
        }

        /// <summary>
        /// Draws across the disk's middle row: screen x 40 to 88 is canvas x 8 to 56, since the
        /// disk canvas starts at screen x 32.
        /// </summary>
        static void Stroke(SkeletonAnimationPainter p, float y)
        {
            p.Drawing(new Vector3(40, y, 0));
            p.Drawing(new Vector3(88, y, 0));
            p.EndDraw();
        }

        /// <summary>
        /// Searches inactive children too, because canvases are hidden once saved atlases are
        /// shown.
        /// </summary>
        SkeletonPainter.TexturePainterManager Canvas(string name = "body_draw_1")
        {
            return System.Array.Find(anim.GetComponentsInChildren<SkeletonPainter.TexturePainterManager>(true), m => m.name == name);
        }

        static Color Px(RenderTexture rt, int x, int y) { return Texture2DIO.RenderTextureToTexture2D(rt).GetPixel(x, y); }

        [Fact]
        public void InitMakesOnePainterPerDrawRegionAndTheColliders()
        {
            var p = Build();
            // Only the two _draw_ regions get painters; the eye does not.
            Assert.Equal(2, anim.GetComponentsInChildren<SkeletonPainter.TexturePainterManager>().Length);
            Assert.Equal(new Vector2(64, 64), Canvas().CanvasSize);
            // The rotated tail's canvas takes its stored page size, 24x8.
            Assert.Equal(new Vector2(24, 8), Canvas("tail_draw_2").CanvasSize);
            Assert.Equal(1, p.GetPainterNode("body_draw_1").level);
            Assert.Equal(2, p.GetPainterNode("tail_draw_2").level);
            // A canvas starts as a copy of its region: its centre pixel is the disk's white.
            Assert.Equal(Color.white, Px(Canvas().Rt, 32, 32));
            Assert.Equal("eye", anim.GetComponentInChildren<SpriteRenderer>().name);
            Assert.Equal(Color.blue, anim.GetComponentInChildren<SpriteRenderer>().sprite.texture.GetPixel(70, 40));
            Assert.Equal("[BoundingBox]body_box_1", anim.GetComponentInChildren<PolygonCollider2D>().name);
            // While painters are shown, the skeleton's own mesh renderer is off.
            Assert.False(anim.GetComponent<MeshRenderer>().enabled);
        }

        [Fact]
        public void NamesWithoutALevelAndPartsWithoutABoneOrSlotAreLeftOut()
        {
            // Uses names with no level number, plus the loose region with no slot and the box
            // whose bone is not followed.
            var p = Build("body_draw", "body_box", true);
            Assert.Equal(-1, p.GetPainterNode("body_draw").level);
            Assert.Equal("[BoundingBox]body_box", anim.GetComponentsInChildren<PolygonCollider2D>().Single().name);
            // The origin lies inside "body_box", but that box has no level, so StartDraw returns
            // -1.
            Assert.Equal(-1, p.StartDraw(new Vector3(64, 64, 0)));
            Texture2D[] atlases, masks;
            p.CreateAtlases(out atlases, out masks);
            // The slotless region gets no painter, so nothing is written into its area of the
            // atlas.
            Assert.Equal(Color.clear, atlases[0].GetPixel(80, 10));
        }

        [Fact]
        public void StartDrawFindsTheBoxLevelAndPlaysItsAnimation()
        {
            var p = Build();
            // The origin is inside "body_box_1", so level 1 is chosen and its "paint" animation
            // plays.
            Assert.Equal(1, p.StartDraw(new Vector3(64, 64, 0)));
            Assert.Equal("paint", anim.AnimationName);
            Stroke(p, 64);
            // Canvas (32, 32) is screen (64, 64), the disk's centre.
            Assert.Equal(Color.red, Px(Canvas().Rt, 32, 32));

            // Screen (5, 5) is outside the box, so no level is found and "idle" plays again.
            Assert.Equal(-1, p.StartDraw(new Vector3(5, 5, 0)));
            Assert.Equal("idle", anim.AnimationName);
            // No level, no painters: the stroke goes nowhere unless levels are ignored.
            Stroke(p, 50);
            // Screen y 50 maps to canvas y 18, since the disk canvas starts at screen y 32.
            Assert.Equal(Color.white, Px(Canvas().Rt, 32, 18));
            p.IgnoreLevels = true;
            Stroke(p, 50);
            Assert.Equal(Color.red, Px(Canvas().Rt, 32, 18));
        }

        [Fact]
        public void AtlasesCarryTheStrokeInsideTheRegionAndRefillTheCanvas()
        {
            var p = Build();
            p.IgnoreLevels = true;
            // Starting at screen x 10 makes the stroke cross the tail, left of the disk, as well
            // as the disk.
            p.Drawing(new Vector3(10, 64, 0));
            p.Drawing(new Vector3(88, 64, 0));
            p.EndDraw();
            var tailMask = Texture2DIO.RenderTextureToTexture2D(Canvas("tail_draw_2").PMRt).GetPixels();
            Assert.Contains(Color.red, tailMask);
            Texture2D[] atlases, masks;
            p.CreateAtlases(out atlases, out masks);
            var atlas = atlases[0];
            Assert.Equal(("skel", "skel_mask"), (atlas.name, masks[0].name));
            int changed = 0;
            for (int y = 0; y < 64; y++)
                for (int x = 0; x < 128; x++)
                    if (atlas.GetPixel(x, y) != page.GetPixel(x, y))
                    {
                        // Every changed pixel lies in the disk or tail area and was opaque in the
                        // original page, so paint stays inside its regions.
                        Assert.True((x < 64 || (x >= 96 && x < 120 && y >= 56)) && page.GetPixel(x, y).a == 1f, x + "," + y);
                        changed++;
                    }
            Assert.True(changed > 100);
            Assert.Equal(Color.red, atlas.GetPixel(32, 32));
            Assert.Equal(Color.red, masks[0].GetPixel(32, 32));
            // The mask is red where paint landed and black on untouched pixels of the region.
            Assert.Equal(Color.black, masks[0].GetPixel(32, 50));

            // ResetPainters returns the canvases to the region, and ReflashAtlases restores both
            // colour and mask from the built atlases.
            p.ResetPainters();
            Assert.Equal(Color.white, Px(Canvas().Rt, 32, 32));
            p.ReflashAtlases(atlases, masks);
            Assert.Equal(Color.red, Px(Canvas().Rt, 32, 32));
            Assert.Equal(Color.white, Px(Canvas().Rt, 32, 50));
            Assert.Equal(Color.red, Px(Canvas().PMRt, 32, 32));
            Assert.Equal(tailMask, Texture2DIO.RenderTextureToTexture2D(Canvas("tail_draw_2").PMRt).GetPixels());
        }

        [Fact]
        public void UndoAfterAPushRestoresTheRegion()
        {
            var p = Build();
            int undo, redo;
            // The first push records the clean state and the second records the stroke, so one
            // undo leaves no undo step and one redo step.
            p.PushRecording(out undo, out redo);
            p.StartDraw(new Vector3(64, 64, 0));
            Stroke(p, 64);
            p.PushRecording(out undo, out redo);
            p.UndoDraw(out undo, out redo);
            Assert.Equal((0, 1), (undo, redo));
            Assert.Equal(Color.white, Px(Canvas().Rt, 32, 32));
            p.RedoDraw(out undo, out redo);
            Assert.Equal(Color.red, Px(Canvas().Rt, 32, 32));
        }

        [Fact]
        public void SavedAtlasesGoOnTheMaterialsUntilThePainterIsDestroyed()
        {
            var p = Build();
            p.StartDraw(new Vector3(64, 64, 0));
            Stroke(p, 64);
            Texture2D[] atlases, masks;
            p.CreateAtlases(out atlases, out masks);
            var dir = System.IO.Path.Combine(DataRoot, "atlas");
            Texture2DIO.SaveTexture(atlases[0], dir + "/skel.png");
            Texture2DIO.SaveTexture(masks[0], dir + "/skel_mask.png");

            // Loading the saved files puts them on the shared material as main and mask textures,
            // hides the canvases and shows the mesh.
            p.UpdateAtlasesByPaths(new[] { dir + "/skel.png", dir + "/skel_mask.png" }, true);
            var shown = (Texture2D)mat.mainTexture;
            Assert.NotSame(page, shown);
            Assert.Equal(Color.red, shown.GetPixel(32, 32));
            Assert.Equal(Color.red, ((Texture2D)mat.GetTexture("_ParticleMaskTex")).GetPixel(32, 32));
            Assert.Same(mat, anim.GetComponent<MeshRenderer>().sharedMaterials[0]);
            Assert.True(anim.GetComponent<MeshRenderer>().enabled);
            Assert.False(Canvas().gameObject.activeInHierarchy);

            p.ShowPainters();
            Assert.True(Canvas().gameObject.activeInHierarchy);
            Assert.False(anim.GetComponent<MeshRenderer>().enabled);

            // Afterwards the body attachment's page material renders the painter's render texture.
            p.SynchronizeWithMaterial();
            var ra = (RegionAttachment)anim.skeleton.FindSlot("body_draw_1").Attachment;
            Assert.Same(Canvas().Rt, ((AtlasRegion)ra.RendererObject).page.rendererObject is Material m ? m.mainTexture : null);
            var slotMat = Game.ColoringDraw.CSScripts.Commons.Utils.SetSlotRenderData(anim, "eye", "Painter/Slot");
            // The eye region in the 128x64 page as fractions: x 64/128 = 0.5, y 0, width 32/128 =
            // 0.25, height 32/64 = 0.5.
            Assert.Equal(new Vector4(0.5f, 0f, 0.25f, 0.5f), slotMat.GetVector("_Rect"));
            // A second call for the same slot returns the same material.
            Assert.Same(slotMat, Game.ColoringDraw.CSScripts.Commons.Utils.SetSlotRenderData(anim, "eye", "Painter/Slot"));

            // Destroying the painter puts the original page back on the material and clears the
            // mask texture.
            Object.DestroyImmediate(p);
            Assert.Same(page, mat.mainTexture);
            Assert.Null(mat.GetTexture("_ParticleMaskTex"));
        }
    }
}
