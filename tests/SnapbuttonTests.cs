using System.IO;
using AGA_SnapMod;
using BattleSnapMode;
using BattleUI;
using BepInEx.Configuration;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class SnapbuttonTests
    {
        private const string ConfigPath = "BepInEx/config/Dorsaren.Alice.SnapMod.cfg";

        /// <summary>
        /// Harmony patches last for the whole process, so the plugin is loaded once, as the loader
        /// does, after a settings file has been written.
        /// </summary>
        static SnapbuttonTests()
        {
            // Moving the working directory to a fresh temp folder keeps the relative settings path
            // away from any real file, so every run starts from an empty folder.
            Directory.SetCurrentDirectory(Directory.CreateTempSubdirectory().FullName);
            Directory.CreateDirectory("BepInEx/config");
            // Three settings are planted: one that parses (FOVMax), one that does not (FOVMin) and
            // a key (PhotoKey2); every other entry keeps its default.
            File.WriteAllText(ConfigPath, "[SnapshotConfig]\nFOVMax = 120\nFOVMin = oops\nPhotoKey2 = F6\n");
            new GameObject("BepInEx_Manager").AddComponent<Snapbutton>();
        }

        /// <summary>
        /// The call replaces the set of keys down rather than adding to it, so keys from an earlier
        /// frame don't carry into the next one.
        /// </summary>
        private static void Frame(params KeyCode[] keys)
        {
            Input.keysDown.Clear();
            Input.keysDown.UnionWith(keys);
        }

        private static float[] SetUpCamera()
        {
            CameraCtrl camera = new GameObject("SnapCamera").AddComponent<CameraCtrl>();
            camera.setup();
            return new[] { camera.fovMin_, camera.fovMax_, camera.posSpd_, camera.posMovableSize_, camera.posMovableOLM_ };
        }

        [Fact]
        public void LoadingWritesEveryEntryUnderItsSection()
        {
            // The file must hold 8 entries under SnapshotConfig and then 3 under ToggleUI, each a
            // "## " description line followed by "key = value" with no space in the value.
            Assert.Matches(@"^\[SnapshotConfig\](\s+## .+\s+\w+ = \S+){8}\s+\[ToggleUI\](\s+## .+\s+\w+ = \S+){3}\s*$",
                File.ReadAllText(ConfigPath));
        }

        [Fact]
        public void SettingsInTheFileReachTheGameAndABadValueKeepsItsDefault()
        {
            // A fovMin of 0 is FOVMin's default, which it keeps because "oops" fails to parse, and
            // the fovMax of 120 comes from the file.
            Assert.Equal(new[] { 0f, 120f }, SetUpCamera()[0..2]);
            // ConfigFile writes back the value in effect, so the bad text is replaced by the
            // default.
            Assert.Contains("FOVMin = 0\n", File.ReadAllText(ConfigPath));
        }

        [Fact]
        public void SnapCameraTakesTheConfiguredLimitsOnlyWhenEnabled()
        {
            // These are the speed, barrier and over-barrier limits from the plugin's settings,
            // none of which the file sets.
            Assert.Equal(new[] { 0.08f, 2000f, 1.5f }, SetUpCamera()[2..]);

            File.WriteAllText("disabled.cfg", "[SnapshotConfig]\nPhotoModEnabled = false\n");
            // The disabled file holds only PhotoModEnabled, so every other setting binds to its
            // default.
            SnapConfig.InitializeConfig(new ConfigFile("disabled.cfg"));
            float[] limits = SetUpCamera();
            // The settings are restored before the assert, so a failing comparison still leaves
            // the file's settings in place for the other tests.
            SnapConfig.InitializeConfig(new ConfigFile(ConfigPath));
            // This camera is never set up, so it keeps the game's own limits to compare against.
            CameraCtrl game = new GameObject("SnapCamera").AddComponent<CameraCtrl>();
            Assert.Equal(new[] { game.fovMin_, game.fovMax_, game.posSpd_, game.posMovableSize_, game.posMovableOLM_ }, limits);
        }

        [Fact]
        public void PhotoModeKeysFillSlot16()
        {
            BattleInput battle = new GameObject("Battle").AddComponent<BattleInput>();
            battle.setupKeyBind();
            // F6 is the PhotoKey2 value written by the static constructor.
            Assert.Equal(new[] { KeyCode.F5, KeyCode.F6 }, new[] { battle.battleKeys_[16].key, battle.battleKeys_[16].key2 });
        }

        [Fact]
        public void HeaderKeyFlipsVisibilityAndOtherFramesLeaveIt()
        {
            Common.AegisHeader.Root header = new GameObject("Header").AddComponent<Common.AegisHeader.Root>();
            Frame(KeyCode.F2);
            header.Update();
            Assert.False(header.IsVisible);
            // A frame without F2 has to leave the visibility as it is.
            Frame(KeyCode.F3, KeyCode.F4);
            header.Update();
            Assert.False(header.IsVisible);
            Frame(KeyCode.F2);
            header.Update();
            Assert.True(header.IsVisible);
        }

        [Fact]
        public void HomeMenuKeyHidesAndShowsTheChildrenFoundAndSkipsMissingOnes()
        {
            Pages.Frame.HomeTop.Menu.Root menu = new GameObject("HomeTop").AddComponent<Pages.Frame.HomeTop.Menu.Root>();
            GameObject[] children = { new GameObject("TopHeader"), new GameObject("TopMenu"), new GameObject("DressHeader"), new GameObject("DressMenu") };
            foreach (GameObject child in children)
            {
                child.transform.SetParent(menu.gameObject.transform);
            }
            Frame(KeyCode.F3);
            menu.update();
            Assert.All(children, child => Assert.False(child.activeSelf));
            // No new Frame is set, so F3 is still down and this second update flips the children
            // back; HideBtn and BtmCatHolder were never added, so the update must cope without
            // them.
            menu.update();
            Assert.All(children, child => Assert.True(child.activeSelf));
        }

        [Fact]
        public void CameraHudKeyHidesAndShowsTheHud()
        {
            Pages.Frame.HomeTop.CameraHUD.Root hud = new GameObject("CameraHUD").AddComponent<Pages.Frame.HomeTop.CameraHUD.Root>();
            Frame(KeyCode.F4);
            hud.update();
            Assert.False(hud.gameObject.activeSelf);
            // The same frame runs again, with F4 still down, so the HUD flips back to shown.
            hud.update();
            Assert.True(hud.gameObject.activeSelf);
        }
    }
}
