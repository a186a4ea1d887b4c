using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
    // ---- layout (levels 3, 8): fly bots, the enemy sphere, gas tanks and wall blocks ----

    static void BotYard()
    {
        Rig(new Vector3(0, 0.5f, 0), true);
        Ground("ground", -10, 70);
        LevelEnd(new Vector3(60, 1.5f, 0));
    }
}
