/*
 * Stores per-expression sets of animation clips, picked by casting a CharacterExpression value to
 * an array index.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

[Serializable]
public class CharaterExpressionClip
{
    public AnimationClip[] animationClips;
}

[CreateAssetMenu(fileName = "New ExpressionList", menuName = "Characters/ExpressionList")]
public class CharacterExpressionAsset : ScriptableObject
{
    /// <summary>
    /// Starts as an empty array, so a new asset returns null until entries are added.
    /// </summary>
    public CharaterExpressionClip[] animationClip = new CharaterExpressionClip[0];
    /// <summary>
    /// Returns null when the array is empty. Any index outside the array, including a negative one,
    /// throws inside the try and falls back to entry 0. For example, with three entries, expression
    /// value 5 returns animationClip[0].
    /// </summary>
    public CharaterExpressionClip getExpressionAniamtionClip(CharacterExpression characterExpression)
    {
        if (animationClip.Length == 0)
        {
            return null;
        }
        else
        {
            try
            {
                return animationClip[(int)characterExpression];
            }
            catch (Exception)
            {
                return animationClip[0];
            }
        }
    }
}
