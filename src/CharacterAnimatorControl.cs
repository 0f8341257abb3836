/*
 * Gives a character or CG Animator the animation clips of one expression. Each call loads the
 * expression asset for the character or CG, picks the clip set for the expression, and wraps the
 * shared animatorCommon controller in a new AnimatorOverrideController whose clips are replaced by
 * index. The enum value is used directly as the index into animatorCharacters or animatorCG.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterAnimatorControl : MonoBehaviour
{
    public RuntimeAnimatorController animatorCommon;
    public Animator[] animatorCharacters;
    public Animator[] animatorCG;

    public static CharacterAnimatorControl instance;

    void Awake()
    {
        // Keeps the first instance only; later ones are neither destroyed nor kept across scenes
        // here.
        if (instance == null)
        {
            instance = this;
        }
    }

    public void setExpressionAnimation(StageLibrary.Characters i_characters, CharacterExpression i_characterExpression)
    {
        CharacterExpressionAsset characterExpressionAsset = AssetBundlesManager.getCharacterExpression(i_characters);

        // A missing asset or clip set returns without touching the Animator, which keeps its
        // current controller.
        if (characterExpressionAsset == null)
        {
            return;
        }
        CharaterExpressionClip characterAnimationClip = characterExpressionAsset.getExpressionAniamtionClip(i_characterExpression);
        if (characterAnimationClip == null)
        {
            return;
        }

        AnimatorOverrideController animatorOverrideController = new AnimatorOverrideController(animatorCommon);
        var overrides = new List<KeyValuePair<AnimationClip, AnimationClip>>();
        // Pairs the base controller's clip at index i with the set's clip at index i, so the set
        // must list at least as many clips in the same order; a shorter set throws an index
        // exception before anything is applied.
        for (int iAnim = 0; iAnim < animatorOverrideController.animationClips.Length; ++iAnim)
        {
            overrides.Add(new KeyValuePair<AnimationClip, AnimationClip>(animatorOverrideController.animationClips[iAnim], characterAnimationClip.animationClips[iAnim]));
        }
        animatorOverrideController.ApplyOverrides(overrides);

        animatorCharacters[(int)i_characters].runtimeAnimatorController = animatorOverrideController;
    }

    public void setCGAnimation(StageLibrary.CG_Expression i_CG, CharacterExpression i_characterExpression)
    {
        CharacterExpressionAsset characterExpressionAsset = AssetBundlesManager.getCGExpression(i_CG);

        if (characterExpressionAsset == null)
        {
            return;
        }
        CharaterExpressionClip characterAnimationClip = characterExpressionAsset.getExpressionAniamtionClip(i_characterExpression);
        if (characterAnimationClip == null)
        {
            return;
        }

        AnimatorOverrideController animatorOverrideController = new AnimatorOverrideController(animatorCommon);
        var overrides = new List<KeyValuePair<AnimationClip, AnimationClip>>();
        for (int iAnim = 0; iAnim < animatorOverrideController.animationClips.Length; ++iAnim)
        {
            overrides.Add(new KeyValuePair<AnimationClip, AnimationClip>(animatorOverrideController.animationClips[iAnim], characterAnimationClip.animationClips[iAnim]));
        }
        animatorOverrideController.ApplyOverrides(overrides);

        animatorCG[(int)i_CG].runtimeAnimatorController = animatorOverrideController;
    }
}
