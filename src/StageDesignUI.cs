/*
 * Declares the stage's UI controller, adding no members to GameUIKit.
 */
using UnityEngine;
using UnityEngine.UI;
using Unity.Linq;
using DG.Tweening;
using Spine.Unity;

public class StageDesignUI : GameUIKit
{
}
