/*
 * Hair-design UI that takes all its behavior from GameUIKit unchanged.
 */
using UnityEngine;
using DG.Tweening;

public class HairDesignUI : GameUIKit {

}
