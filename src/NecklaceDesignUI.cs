/*
 * Declares the necklace-design UI class, which adds nothing to GameUIKit; the other classes here
 * call members such as ShowBlockView and ShowBtnNext on it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
#pragma warning disable 0168 // variable declared but not used.
#pragma warning disable 0219 // variable assigned but not used.
#pragma warning disable 0414 // private field assigned but not used.


public class NecklaceDesignUI : GameUIKit
{
}
