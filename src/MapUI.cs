/*
 * Adds nothing to GameUIKit; MapScrollView uses its inherited block-view methods.
 */
using UnityEngine;
using UnityEngine.Events;

public class MapUI : GameUIKit
{
}
