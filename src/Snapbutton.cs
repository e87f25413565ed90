/*
 * A BepInEx plugin that, on load, binds its settings and then applies every Harmony patch in its
 * assembly. The patches override the camera's field-of-view limits, move speed and movable-area
 * sizes before camera setup runs. They also rebind one battle input slot to configurable keys, and
 * let configurable keys show or hide the top header, the home page menus and the camera HUD.
 * SnapConfig holds all bound entries as shared static state, and the patches read them through its
 * getters, so InitializeConfig must run in Awake before any patched method executes.
 */
using BepInEx;
using BepInEx.Configuration;

using HarmonyLib;
using UnityEngine;

using BattleSnapMode;
using BattleUI;
using Common.AegisHeader;
using Pages.Frame.HomeTop.Menu;
using Pages.Frame.HomeTop.CameraHUD;

namespace AGA_SnapMod
{
    [BepInPlugin(ID, NAME, VERSION)]
    public class Snapbutton : BaseUnityPlugin
    {
        private const string ID = "Dorsaren.Alice.SnapMod";
        private const string NAME = "AGA Snap Mod";
        private const string VERSION = "1.0";

        /// <summary>
        /// Config binding must come before PatchAll, because the patched methods read SnapConfig
        /// entries, which stay null until InitializeConfig assigns them.
        /// </summary>
        internal void Awake()
        {
            SnapConfig.InitializeConfig(Config);
            Harmony harmony = new Harmony(ID);
            harmony.PatchAll();
        }
    }

    [HarmonyPatch(typeof(CameraCtrl), "setup")]
    public class SnapFix
    {
        /// <summary>
        /// The triple-underscore parameters are Harmony's by-name injection of the instance's
        /// private fields, so these writes change the fields themselves before setup's body runs.
        /// Returning true keeps that body running. With photo mode disabled the fields are left
        /// untouched.
        /// </summary>
        [HarmonyPrefix]
        public static bool Prefix(ref float ___fovMax_, ref float ___fovMin_, ref float ___posSpd_,
                            ref float ___posMovableSize_, ref float ___posMovableOLM_)
        {
            if (SnapConfig.PhotoModeEnabled())
            {
                ___fovMax_ = SnapConfig.GetFovMax();
                ___fovMin_ = SnapConfig.GetFovMin();
                ___posSpd_ = SnapConfig.GetSpeed();
                ___posMovableSize_ = SnapConfig.GetBarrierSize();
                ___posMovableOLM_ = SnapConfig.GetOverBarrierSize();
            }
            return true;
        }
    }

    [HarmonyPatch(typeof(BattleInput), "setupKeyBind")]
    public class SetupKeyBind_PostFix
    {
        [HarmonyPostfix]
        public static void Postfix(ref InputParam[] ___battleKeys_)
        {
            // Runs after the original has built the array and replaces slot 16, so the array must
            // hold at least 17 entries or this throws. Both keys are read on each setupKeyBind
            // call, so a changed setting takes effect the next time it runs.
            ___battleKeys_[16] = new InputParam(0, SnapConfig.GetPhotoKey(), SnapConfig.GetPhotoKey2());
        }
    }


    [HarmonyPatch(typeof(Common.AegisHeader.Root), "Update")]
    public class ToggleHeader
    {
        /// <summary>
        /// Harmony treats this as a postfix by its name Postfix, without an attribute. GetKeyDown
        /// is true only on the frame the key goes down, so one press flips visibility once.
        /// </summary>
        public static void Postfix(Common.AegisHeader.Root __instance)
        {
            if (Input.GetKeyDown(SnapConfig.GetToggleHeader()))
            {
                __instance.IsVisible = !__instance.IsVisible;
            }

        }
    }

    [HarmonyPatch(typeof(Pages.Frame.HomeTop.Menu.Root), "update")]
    public class ToggleFrontPage
    {
        /// <summary>
        /// Static, so the toggle state is shared by every instance of this menu and survives the
        /// menu being recreated. It starts visible.
        /// </summary>
        private static bool isEnabled = true;

        /// <summary>
        /// Cached child lookups. Unity's bool test on a destroyed object is false, so a destroyed
        /// or never-found child is searched again on the next update.
        /// </summary>
        private static Transform topHeader;
        private static Transform topMenu;
        private static Transform dressHeader;
        private static Transform dressMenu;
        private static Transform hideBtn;
        private static Transform btmCatHolder;

        public static void Postfix(Pages.Frame.HomeTop.Menu.Root __instance)
        {
            if (Input.GetKeyDown(SnapConfig.GetToggleHomePage()))
            {
                isEnabled = !isEnabled;

            }

            if (!topHeader) topHeader = __instance.gameObject.transform.Find("TopHeader");
            if (!topMenu) topMenu = __instance.gameObject.transform.Find("TopMenu");
            if (!dressHeader) dressHeader = __instance.gameObject.transform.Find("DressHeader");
            if (!dressMenu) dressMenu = __instance.gameObject.transform.Find("DressMenu");
            if (!hideBtn) hideBtn = __instance.gameObject.transform.Find("HideBtn");
            if (!btmCatHolder) btmCatHolder = __instance.gameObject.transform.Find("BtmCatHolder");

            // The state is reapplied after every update, not only when the key is pressed. Any
            // child that Find did not locate is skipped.
            if (topHeader)
                topHeader.gameObject.SetActive(isEnabled);

            if (topMenu)
                topMenu.gameObject.SetActive(isEnabled);

            if (dressHeader)
                dressHeader.gameObject.SetActive(isEnabled);

            if (dressMenu)
                dressMenu.gameObject.SetActive(isEnabled);

            if (hideBtn)
                hideBtn.gameObject.SetActive(isEnabled);

            if (btmCatHolder)
                btmCatHolder.gameObject.SetActive(isEnabled);
        }
    }

    [HarmonyPatch(typeof(Pages.Frame.HomeTop.CameraHUD.Root), "update")]
    public class ToggleCamHud
    {
        /// <summary>
        /// Separate from the home page toggle, so each key controls only its own UI.
        /// </summary>
        private static bool isEnabled = true;

        public static void Postfix(Pages.Frame.HomeTop.CameraHUD.Root __instance)
        {
            if (Input.GetKeyDown(SnapConfig.GetToggleCamHUD()))
            {
                isEnabled = !isEnabled;

            }

            // Hides or shows the HUD root object itself rather than its children.
            if (__instance)
            __instance.gameObject.SetActive(isEnabled);
        }
    }




    /// <summary>
    /// Static store of bound config entries. Every getter dereferences its entry, so none may be
    /// called before InitializeConfig.
    /// </summary>
    internal static class SnapConfig
    {
        public static ConfigFile config;

        static ConfigEntry<bool> photoModEnabled;
        static ConfigEntry<KeyCode> photoKey;
        static ConfigEntry<KeyCode> photoKey2;
        static ConfigEntry<float> fovMin;
        static ConfigEntry<float> fovMax;
        static ConfigEntry<float> moveSpeed;
        static ConfigEntry<float> barrierSize;
        static ConfigEntry<float> overBarrierSize;

        static ConfigEntry<KeyCode> toggleHeader;
        static ConfigEntry<KeyCode> toggleHomePage;
        static ConfigEntry<KeyCode> toggleCamHUD;

        /// <summary>
        /// Bind returns the entry stored under each section and key pair, using the given default
        /// when the file has no value yet.
        /// </summary>
        public static void InitializeConfig(ConfigFile currConfig)
        {
            config = currConfig;

            /* Snap Mode mods*/
            photoModEnabled = config.Bind("SnapshotConfig", "PhotoModEnabled", true, new ConfigDescription("Enable the photo mode mod"));
            photoKey = config.Bind("SnapshotConfig", "PhotoKey", KeyCode.F5, new ConfigDescription("Keybind to activate photomode"));
            photoKey2 = config.Bind("SnapshotConfig", "PhotoKey2", KeyCode.F5, new ConfigDescription("Keybind to activate photomode"));
            // Defaults give an FOV range of 0 to 170 and a move speed of 0.08, which SnapFix
            // copies into the camera.
            fovMin = config.Bind("SnapshotConfig", "FOVMin", 0f, new ConfigDescription("Minimum FOV for photo mode"));
            fovMax = config.Bind("SnapshotConfig", "FOVMax", 170f, new ConfigDescription("Maximum FOV for photo mode"));
            moveSpeed = config.Bind("SnapshotConfig", "MoveSpeed", .08f, new ConfigDescription("Speed of the camera movement on photo mode"));
            barrierSize = config.Bind("SnapshotConfig", "BarrierSize", 2000f, new ConfigDescription("Maximum range of moveable area"));
            overBarrierSize = config.Bind("SnapshotConfig", "OverBarrierSize", 1.5f, new ConfigDescription("Maximum range of extra movement after passing moveable area"));

            /* Misc UI stuff*/
            toggleHeader = config.Bind("ToggleUI", "ToggleTopHeader", KeyCode.F2, new ConfigDescription("Keybind to toggle top header clock"));
            toggleHomePage = config.Bind("ToggleUI", "ToggleHomePage", KeyCode.F3, new ConfigDescription("Keybind to toggle home page menus"));
            toggleCamHUD = config.Bind("ToggleUI", "ToggleCamHud", KeyCode.F4, new ConfigDescription("Keybind to toggle camera HUD"));
        }

        /// <summary>
        /// Each getter reads Value on every call, so a change made to an entry at runtime reaches
        /// the next patched call.
        /// </summary>
        public static bool PhotoModeEnabled()
        {
            return photoModEnabled.Value;
        }

        public static KeyCode GetPhotoKey()
        {
            return photoKey.Value;
        }
        public static KeyCode GetPhotoKey2()
        {
            return photoKey2.Value;
        }

        public static float GetFovMin()
        {
            return fovMin.Value;
        }
        public static float GetFovMax()
        {
            return fovMax.Value;
        }
        public static float GetSpeed()
        {
            return moveSpeed.Value;
        }
        public static float GetBarrierSize()
        {
            return barrierSize.Value;
        }
        public static float GetOverBarrierSize()
        {
            return overBarrierSize.Value;
        }

        public static KeyCode GetToggleHeader()
        {
            return toggleHeader.Value;
        }
        public static KeyCode GetToggleHomePage()
        {
            return toggleHomePage.Value;
        }
        public static KeyCode GetToggleCamHUD()
        {
            return toggleCamHUD.Value;
        }
    }
}
