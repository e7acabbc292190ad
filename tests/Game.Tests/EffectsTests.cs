/*
 * Drives the effect components with the test player's clock and checks what they visibly change.
 * DelayOperate shows and hides its targets through Delay components on a shared delay_effects
 * object. DissolveEffect lowers a material's _DissolvePower, FgtMaterialGradient samples a
 * gradient into _TintColor, and CameraFacing keeps an object turned with the main camera.
 * SceneObject and WithMaterial build the objects under test, and SceneObject keeps an object
 * inactive while its fields are set.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class EffectsTests : TestEnv
    {
        // As a scene loads them: the fields are set before the object wakes.
        static T SceneObject<T>(string name, System.Action<T> fields) where T : Component
        {
            var go = new GameObject(name);
            go.SetActive(false);
            var c = go.AddComponent<T>();
            fields(c);
            go.SetActive(true);
            return c;
        }

        static GameObject WithMaterial(string name, string property, float value)
        {
            var go = new GameObject(name);
            var mat = new Material(Shader.Find("Effects/Dissolve"));
            mat.SetFloat(property, value);
            go.AddComponent<MeshRenderer>().sharedMaterial = mat;
            return go;
        }

        [Fact]
        public void DelayOperateShowsAfterSpawnAndHidesAfterRecycle()
        {
            var target = new GameObject("spark");
            SceneObject<DelayOperate>("fx", d => d.OperateArr = new[] {
                new DelayOperate.Operate { spawnDelay = 0.5f, recycleDelay = 1f, obj = target } });
            // The Delay components live on a separate object found by name, which the test keeps
            // so it can check they are removed once done.
            var holder = GameObject.Find("delay_effects");
            Assert.NotNull(holder.GetComponent<Delay>());

            // 0.4 s is still before the 0.5 s spawn delay, 0.6 s is after it, and by 1.6 s the 1 s
            // recycle delay has also run out.
            Player.Run(0.4f);
            Assert.False(target.activeSelf);
            Player.Run(0.2f);
            Assert.True(target.activeSelf);
            Player.Run(1.0f);
            Assert.False(target.activeSelf);
            Assert.Null(holder.GetComponent<Delay>());
            Assert.Empty(Player.Exceptions);
        }

        [Fact]
        public void DelayOperateSkipsEntriesWithoutSpawnAndDroppedDelaysStopTheirCalls()
        {
            var skipped = new GameObject("skipped");
            var stays = new GameObject("stays");
            var dropped = new GameObject("dropped");
            skipped.SetActive(false);
            SceneObject<DelayOperate>("fx", d => d.OperateArr = new[] {
                new DelayOperate.Operate { spawnDelay = 0f, recycleDelay = 1f, obj = skipped },
                new DelayOperate.Operate { spawnDelay = 0.2f, obj = stays },
                new DelayOperate.Operate { spawnDelay = 0.3f, recycleDelay = 0.1f, obj = null },
                new DelayOperate.Operate { spawnDelay = 0.5f, obj = dropped } });
            // Four entries give only two Delay components. The test takes index 1 to be the one
            // for dropped, so destroying it before its 0.5 s spawn keeps that object hidden.
            var delays = GameObject.Find("delay_effects").GetComponents<Delay>();
            Assert.Equal(2, delays.Length);

            Object.Destroy(delays[1]);
            Player.Run(1f);
            Assert.False(skipped.activeSelf);
            Assert.True(stays.activeSelf);          // no recycle delay: shown for good
            Assert.False(dropped.activeSelf);       // its Delay went before spawn
            Assert.Empty(GameObject.Find("delay_effects").GetComponents<Delay>());
        }

        [Fact]
        public void DissolveLowersPowerUntilBelowThreshold()
        {
            var go = WithMaterial("dissolve", "_DissolvePower", 1f);
            var shared = go.GetComponent<Renderer>().sharedMaterial;
            var fx = go.AddComponent<DissolveEffect>();
            fx.DissolveSpeed = 0.2f;
            fx.EndThreshold = 0.2f;
            var mat = go.GetComponent<Renderer>().material;

            Player.Run(1f);
            // With DissolveSpeed 0.2, after 1 s the power should be 0.65 − sin(0.9) × 0.2 × 1 ≈
            // 0.65 − 0.783 × 0.2 ≈ 0.493, checked to two decimals.
            Assert.Equal(0.65f - Mathf.Sin(0.9f) * 0.2f * 1f, mat.GetFloat("_DissolvePower"), 2);
            // The power must drop below the 0.2 EndThreshold by about 2.8–3.0 s of play time, and
            // then stay put for a further second.
            Assert.True(Player.RunUntil(() => mat.GetFloat("_DissolvePower") < 0.2f, 3f));
            Assert.InRange(Time.time, 2.8f, 3.0f);
            float end = mat.GetFloat("_DissolvePower");
            Player.Run(1f);
            Assert.Equal(end, mat.GetFloat("_DissolvePower"));
            Assert.Equal(1f, shared.GetFloat("_DissolvePower"));   // the renderer's copy changed, not the shared one
        }

        [Fact]
        public void DissolveWaitsForItsDelay()
        {
            var go = WithMaterial("dissolve", "_DissolvePower", 1f);
            go.SetActive(false);
            // DissolveDelay is set while the object is inactive. At 0.9 s the power is still 1,
            // and by 1.1 s it has fallen below 0.65.
            go.AddComponent<DissolveEffect>().DissolveDelay = 1f;
            go.SetActive(true);
            var mat = go.GetComponent<Renderer>().material;
            Player.Run(0.9f);
            Assert.Equal(1f, mat.GetFloat("_DissolvePower"));
            Player.Run(0.2f);
            Assert.True(mat.GetFloat("_DissolvePower") < 0.65f);
        }

        [Fact]
        public void GradientTintFollowsTimeTimesMultiplierAndHoldsTheLastColour()
        {
            var go = WithMaterial("tint", "_Unused", 0f);
            var g = new Gradient();
            g.SetKeys(new[] { new GradientColorKey(Color.red, 0f), new GradientColorKey(Color.blue, 1f) },
                      new[] { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(0f, 1f) });
            go.SetActive(false);
            var fx = go.AddComponent<FgtMaterialGradient>();
            fx.Gradient = g;
            fx.timeMultiplier = 0.5f;
            go.SetActive(true);
            var mat = go.GetComponent<Renderer>().material;

            // With timeMultiplier 0.5, after 1 s the sample point is 0.5: halfway from red to blue
            // and from alpha 1 to 0, which gives (0.5, 0, 0.5, 0.5). After 3 s the point is 1.5,
            // past the last key, so the colour holds at (0, 0, 1, 0).
            Player.Run(1f);
            var mid = mat.GetColor("_TintColor");
            Assert.Equal(0.5f, mid.r, 2);
            Assert.Equal(0f, mid.g, 2);
            Assert.Equal(0.5f, mid.b, 2);
            Assert.Equal(0.5f, mid.a, 2);
            Player.Run(2f);
            Assert.Equal(new Color(0f, 0f, 1f, 0f), mat.GetColor("_TintColor"));
        }

        [Fact]
        public void FacingObjectTurnsWithTheCameraAlongTheChosenAxis()
        {
            var cam = new GameObject("Main Camera").AddComponent<Camera>();
            cam.tag = "MainCamera";
            cam.transform.position = new Vector3(3f, 2f, -10f);
            cam.transform.rotation = Quaternion.Euler(30f, 45f, 0f);

            // front uses reverseFace on the default axis and must look the same way as the camera
            // with the same up. back uses the right axis, faces the camera, and has its up along
            // the camera's right.
            var front = SceneObject<CameraFacing>("front", f => f.reverseFace = true);
            var back = SceneObject<CameraFacing>("back", f => f.axis = CameraFacing.Axis.right);
            back.transform.position = new Vector3(5f, -1f, 4f);
            Player.Tick();
            AssertClose(cam.transform.forward, front.transform.forward);
            AssertClose(cam.transform.up, front.transform.up);
            AssertClose(-cam.transform.forward, back.transform.forward);
            AssertClose(cam.transform.right, back.transform.up);

            // A second camera rotation and another tick show the facing is recomputed rather than
            // fixed at the first frame.
            cam.transform.rotation = Quaternion.Euler(-20f, 170f, 10f);
            Player.Tick();
            AssertClose(cam.transform.forward, front.transform.forward);
        }

        static void AssertClose(Vector3 expected, Vector3 actual)
        {
            // Allows 1e-3 of length for float error from rotations and prints both vectors on
            // failure.
            Assert.True((expected - actual).magnitude < 1e-3f, expected + " != " + actual);
        }
    }
}
