// Plays the host's part, which the plugin loader and the game play in a real install: loads the
// plugin, sets up the game's snap camera, battle keys, header and home pages, then runs one frame
// per line of standard input, naming the keys that went down in it.
using System;
using AGA_SnapMod;
using BattleSnapMode;
using BattleUI;
using UnityEngine;

namespace Example
{
    public class Program
    {
        public static void Main()
        {
            // The plugin is added before any game object is set up, as the loader does, so every
            // setup and update call below runs with it loaded.
            new GameObject("BepInEx_Manager").AddComponent<Snapbutton>();

            CameraCtrl camera = new GameObject("SnapCamera").AddComponent<CameraCtrl>();
            // The game would call setup itself; it is called here by hand, and the limits printed
            // next are read only after it has run.
            camera.setup();
            Console.WriteLine("snap camera: FOV " + camera.fovMin_ + ".." + camera.fovMax_ + ", speed " + camera.posSpd_
                + ", barrier " + camera.posMovableSize_ + ", over barrier " + camera.posMovableOLM_);
            BattleInput battle = new GameObject("Battle").AddComponent<BattleInput>();
            battle.setupKeyBind();
            // Slot 16 is where the photo mode keys end up, and both of its keys are printed.
            Console.WriteLine("photo mode keys: " + battle.battleKeys_[16].key + " " + battle.battleKeys_[16].key2);

            Common.AegisHeader.Root header = new GameObject("Header").AddComponent<Common.AegisHeader.Root>();
            Pages.Frame.HomeTop.Menu.Root menu = new GameObject("HomeTop").AddComponent<Pages.Frame.HomeTop.Menu.Root>();
            // The children are parented under HomeTop so that the menu's update can find them by
            // name; TopMenu is read back below to report the menus' state.
            foreach (string name in new[] { "TopHeader", "TopMenu", "DressHeader", "DressMenu", "HideBtn", "BtmCatHolder" })
            {
                new GameObject(name).transform.SetParent(menu.gameObject.transform);
            }
            Pages.Frame.HomeTop.CameraHUD.Root hud = new GameObject("CameraHUD").AddComponent<Pages.Frame.HomeTop.CameraHUD.Root>();

            string line;
            // ReadLine gives null at the end of input, which ends the loop, so each line is
            // exactly one frame.
            while ((line = Console.ReadLine()) != null)
            {
                // Clearing first means a key counts as down only in the frame whose line names it;
                // for example, the lines "F2" and then "" flip the header once, not twice.
                Input.keysDown.Clear();
                foreach (string name in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
                {
                    // TryParse alone would also accept a number such as "999", and IsDefined turns
                    // that down, while "282" passes as F1; names are case-sensitive, so "f2" is
                    // reported as unknown.
                    if (Enum.TryParse(name, out KeyCode key) && Enum.IsDefined(key))
                    {
                        Input.keysDown.Add(key);
                    }
                    else
                    {
                        Console.WriteLine("unknown key: " + name);
                    }
                }
                header.Update();
                menu.update();
                hud.update();
                // The state of TopMenu alone stands for all the home menus.
                Console.WriteLine("header " + Shown(header.IsVisible) + ", home menus "
                    + Shown(menu.gameObject.transform.Find("TopMenu").gameObject.activeSelf) + ", camera HUD " + Shown(hud.gameObject.activeSelf));
            }
        }

        private static string Shown(bool shown)
        {
            return shown ? "shown" : "hidden";
        }
    }
}
