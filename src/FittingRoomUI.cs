/*
 * Adds no members; all behaviour comes from GameUIKit.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class FittingRoomUI : GameUIKit
{
}
