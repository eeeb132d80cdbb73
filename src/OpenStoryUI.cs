/*
 * Scene UI that adds nothing to the shared GameUIKit behaviour.
 */
using UnityEngine;

public class OpenStoryUI : GameUIKit
{
    public override void Init()
    {
        base.Init();
    }
}
