/*
 * Declares a UI class that adds nothing to GameUIKit.
 */
using UnityEngine;
using UnityEngine.UI;

public class PhotographicUI : GameUIKit 
{

}
