// Stand-in for the game's own classes that the plugin patches: plain bodies, only the members that
// the patches name. The methods are not inlined, so a caller always reaches the patched code.
using System.Runtime.CompilerServices;
using UnityEngine;

namespace BattleSnapMode
{
    public class CameraCtrl : MonoBehaviour
    {
        // The game's own limits.
        public float fovMax_ = 60f;
        public float fovMin_ = 20f;
        public float posSpd_ = 0.02f;
        public float posMovableSize_ = 10f;
        public float posMovableOLM_ = 1f;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void setup()
        {
        }
    }
}

namespace BattleUI
{
    public class InputParam
    {
        public KeyCode key;
        public KeyCode key2;

        public InputParam(int id, KeyCode key, KeyCode key2)
        {
            this.key = key;
            this.key2 = key2;
        }
    }

    public class BattleInput : MonoBehaviour
    {
        public InputParam[] battleKeys_;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void setupKeyBind()
        {
            battleKeys_ = new InputParam[17];
            for (int i = 0; i < battleKeys_.Length; i++)
            {
                battleKeys_[i] = new InputParam(i, KeyCode.None, KeyCode.None);
            }
        }
    }
}

namespace Common.AegisHeader
{
    public class Root : MonoBehaviour
    {
        public bool IsVisible = true;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Update()
        {
        }
    }
}

namespace Pages.Frame.HomeTop.Menu
{
    public class Root : MonoBehaviour
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void update()
        {
        }
    }
}

namespace Pages.Frame.HomeTop.CameraHUD
{
    public class Root : MonoBehaviour
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void update()
        {
        }
    }
}
