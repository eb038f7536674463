/*
 * Wraps one class portrait in the class carousel: it loads the big class sprite into the object's
 * OTA_UITexture, owns a cloned effect object parented under a given object, and can blank, reload
 * or destroy both.
 */
using System;
using UnityEngine;

public class ClassIcon
{
    private GameObject Obj;

    private ClassVO m_classVo;

    private GameObject m_effet;

    private GameObject m_effectParent;

    private OTA_UITexture m_otaTexture;

    // Effect
    public ClassIcon(GameObject o, ClassVO vo, GameObject effect, GameObject effectParent)
    {
        m_otaTexture = o.GetComponent<OTA_UITexture>();
        Obj = o;
        m_classVo = vo;
        // Each icon gets its own clone of the effect prefab, so Destory removes only that clone;
        // the clone starts hidden and is toggled through EnableEffect.
        m_effet = UnityEngine.Object.Instantiate(effect) as GameObject;
        m_effectParent = effectParent;

        m_effet.transform.parent = m_effectParent.transform;
        m_effet.transform.localPosition = new Vector3(0, 0, -1);
        m_effet.transform.localScale = Vector3.one;
        EnableEffect = false;

        this.m_otaTexture.SetMiscRes(ClassesMediator.GetBigClassSpriteName(vo.classId), true, AssetPoolId.GVG_OTHERS, true);
    }

    public void Refresh()
    {
        Clear();

        m_otaTexture.SetMiscRes(ClassesMediator.GetBigClassSpriteName(m_classVo.classId), true, AssetPoolId.GVG_OTHERS, true);
    }
    public void Clear()
    {

        // Dropping the material blanks the image; Refresh calls this and then reloads the sprite.
        m_otaTexture.texture.material = null;
    }

    public void Destory()
    {
        if (null != Obj)
        {
            GameObject.DestroyImmediate(Obj);
        }
        if (null != m_effet)
        {
            GameObject.DestroyImmediate(m_effet);
        }
    }

    public int classesId
    {
        get { return m_classVo.classId; }
    }

    public bool EnableEffect
    {
        set
        {
            m_effet.SetActive(value);
        }
    }
}
