/*
 * The makeup scene UI, which adds nothing to its GameUIKit base.
 */
using DG.Tweening;

using UnityEngine;
using UnityEngine.SceneManagement;

public class MakeupUI : GameUIKit
{

}
