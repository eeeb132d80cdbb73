/*
 * Declares a UI class that adds nothing to GameUIKit.
 */
using UnityEngine;

public class ShoeDesignUI : GameUIKit 
{

}
