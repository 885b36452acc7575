// Stands in for renderer-side plug-ins the game's scripts touch: the Puppet2D rig control (flip),
// the BlurBehind camera effect (radius) and the ThunderAndLightning bolt script (enabled). Nothing
// is drawn here, so each only holds its state.
using UnityEngine;

public class Puppet2D_GlobalControl : MonoBehaviour
{
    public bool flip;
}

public class BlurBehind : MonoBehaviour
{
    public float radius;
}

namespace DigitalRuby.ThunderAndLightning
{
    public class LightningBoltPrefabScriptBase : MonoBehaviour
    {
    }
}
