/*
 * Plays a frame-by-frame sprite animation. After checking its arguments, PlayAnimation starts a
 * coroutine on MainContainer._instance that sets the sprite name from SpriteNameGetter once per
 * rendered frame, then calls AnimationFinishedHandler if one is set.
 */
using System;
using System.Collections;
using UnityEngine;

public class UIAnimationHelper
{
    public UIAnimationHelper()
    {
    }

    public static void PlayAnimation(UISprite _sprite,AnimationStatus _animationStatus)
    {
        if (_sprite == null)
        {
            throw new NullReferenceException();
        }
        // A TotalFrame of zero is rejected the same way as a missing status or getter.
        if (_animationStatus == null || _animationStatus.TotalFrame == 0 || _animationStatus.SpriteNameGetter == null)
        {
            throw new NullReferenceException();
        }
        MainContainer._instance.StartCoroutine(IE_AnimationPlayer(_sprite,_animationStatus));
    }

  static  IEnumerator IE_AnimationPlayer(UISprite _sprite, AnimationStatus _animationStatus)
    {
        int _curFrame = 0;
        // The bound is inclusive: TotalFrame 3 shows names for frames 0, 1, 2 and 3, four frames
        // in all.
        while(_curFrame <=_animationStatus.TotalFrame)
        {
            _sprite.spriteName = _animationStatus.SpriteNameGetter(_curFrame);
            _curFrame++;
            yield return null;
        }

        if (_animationStatus.AnimationFinishedHandler != null)
        {
            _animationStatus.AnimationFinishedHandler();
        }
        
    }
}
