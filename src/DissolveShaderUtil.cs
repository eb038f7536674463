/*
 * Plays a dissolve effect on an NGUI UITexture. Dissolve builds a material from a named shader, a
 * noise texture and preset colors and factors. It puts the material on the texture, then tweens
 * the shader's _Factor from 0 to 1 over the duration and passes the UITexture to the callback when
 * done. Play only forwards to Dissolve.
 */
using UnityEngine;
using DG.Tweening;
using System;


/// <summary>
/// 溶解Shader脚本
/// </summary>
public class DissolveShaderUtil
{
    /// <summary>
    /// Shader.Find looks up this name again on every CreateMaterial call.
    /// </summary>
    private static string shaderName = "Unlit/NewUnlitShader1";
   
    /// <summary>
    /// 播放
    /// </summary>
    /// <param name="target"></param>
    public static void Play(UITexture target, float duration = 1f, Action<Component> callback = null)
    {
        Dissolve(target, duration, callback);
    }
   
    /// <summary>
    /// 创建材质
    /// </summary>
    /// <param name="_mainTex"></param>
    /// <returns></returns>
    public static Material CreateMaterial(Texture _mainTex)
    {
        Texture2D noiseTex = Resources.Load<Texture2D>("Common/Noise/PerlinNoise");
        // Each call makes a new Material, so every texture gets its own and tweens never share
        // one.
        Material material = new Material(Shader.Find(shaderName));
        material.SetTexture("_MainTex", _mainTex);
        material.SetTexture("_Noise", noiseTex);
        material.SetColor("_OutDissloveColor", Color.black);
        material.SetColor("_InnerDissloveColor", Color.red);
        material.SetFloat("_OutFactor", 1.23f);
        material.SetFloat("_InnerFactor", 0.10f);
        return material;
    }

    /// <summary>
    /// 溶解动画
    /// </summary>
    /// <param name="tex"></param>
    public static void Dissolve(UITexture tex, float duration, Action<Component> OnDissolveAnmationEnd)
    {
        Material _tempMat = tex.material;
        // A fresh material here means the tween's setter changes only this texture.
        _tempMat = CreateMaterial(tex.mainTexture);
        tex.material = _tempMat;

        // The getter always returns 0, so the tween starts from 0 whatever _Factor held before.
        DoTweenHelper.To((() =>
        {
            return 0f;
        }), ((_factor) =>
        {
            _tempMat.SetFloat("_Factor", _factor);
        }), 1f, duration).onComplete = () =>
            {
                if (OnDissolveAnmationEnd != null)
                    OnDissolveAnmationEnd(tex);
            };
    }
}
