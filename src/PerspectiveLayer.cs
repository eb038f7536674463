/*
 * Moves child layers against device tilt to create a parallax effect. Start maps children named 0,
 * 1, 2 and so on to layers and records their rest positions. Each Update compares the mean of the
 * five newest accelerometer samples with the mean of the five oldest in a ten-sample ring, turns
 * that change into a damped offset clamped to [-1, 1], and then UpdateLayers shifts each layer by
 * offset × its scale × margin.
 */
using UnityEngine;

public class PerspectiveLayer : MonoBehaviour
{
    const int MaxHistory = 10;

    #region LayerData
    class LayerData
    {
        public GameObject obj;
        public Vector3 pos;
    }
    #endregion

    LayerData[] layers;

    /// <summary>
    /// Sets a weight for each layer index: layer 0 moves the most, and layers beyond index 3 never
    /// move.
    /// </summary>
    float[] layerScales = new float[] { 1f, 0.6f, 0.3f, 0.1f };

    public Vector2 margin = new Vector2(100, 100);
    Vector2 offsetPos = Vector2.zero;
    public Vector2 offsetSensitive = new Vector2(40, 30);

    Vector2 frameAcc = Vector2.zero;
    Vector3[] frameAccHistory = new Vector3[MaxHistory];
    int currHistoryIndex;

    public bool InvertAcc = false;

    // Use this for initialization
    void Start()
    {
        int childCount = gameObject.transform.childCount;

        if (childCount > 0)
        {
            layers = new LayerData[childCount];
        }

        for (int i = 0; i < childCount; ++i)
        {
            GameObject childObj = gameObject.transform.GetChild(i).gameObject;

            int index = childCount;

            // Children whose names are not an integer below the child count are ignored, and their
            // slot stays null.
            if (int.TryParse(childObj.name, out index))
            {
                if (index < childCount)
                {
                    layers[index] = new LayerData();

                    layers[index].obj = childObj;
                    layers[index].pos = childObj.transform.localPosition;
                }
            }
        }



        for (int i = 0; i < MaxHistory; ++i)
        {
            frameAccHistory[i] = Vector3.zero;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // damp the offset
        offsetPos *= 0.95f;

        // get the acc

        Vector3 acc = Input.acceleration;

        // The pre-increment writes into the next ring slot; for example, at index 12 the sample
        // lands in slot 2.
        frameAccHistory[++currHistoryIndex % MaxHistory] = acc;


        const int smoothCount = 5;

        Vector3 accNow = Vector3.zero;

        for (int i = 0; i < smoothCount; ++i)
        {
            accNow += frameAccHistory[(currHistoryIndex+MaxHistory-i)%MaxHistory];
        }

        accNow /= smoothCount;

        Vector3 accOld = Vector3.zero;

        for (int i = 0; i < smoothCount; ++i)
        {
            // The five slots after the newest one hold the oldest samples: with slot 2 newest,
            // these are slots 3 to 7, while slots 2, 1, 0, 9 and 8 were averaged above.
            accOld += frameAccHistory[(currHistoryIndex + i + 1) % MaxHistory];
        }

        accOld /= smoothCount;

        Vector3 accDelta = accNow - accOld;

        if (InvertAcc)
        {
            frameAcc.x = accDelta.y;
            frameAcc.y = -accDelta.x;
        }
        else
        {
            frameAcc.x = accDelta.x;
            frameAcc.y = -accDelta.y;
        }

        frameAcc.Scale(offsetSensitive);



        offsetPos += frameAcc * Time.deltaTime;

        // The clamp limits each layer's shift to its scale times the margin.
        offsetPos.x = Mathf.Clamp(offsetPos.x, -1, 1);
        offsetPos.y = Mathf.Clamp(offsetPos.y, -1, 1);

        UpdateLayers();
    }

    void UpdateLayers()
    {
        for (int i = 0; i < layers.Length; ++i)
        {
            if (layers[i] == null || layerScales.Length <= i) continue;

            Vector3 offset = Vector3.zero;

            // For example, offsetPos.x of 0.5 on layer 1 with a margin of 100 gives 0.5 × 0.6 ×
            // 100 = 30 units of shift.
            offset.x = offsetPos.x * layerScales[i] * margin.x;
            offset.y = offsetPos.y * layerScales[i] * margin.y;

            layers[i].obj.transform.localPosition = layers[i].pos + offset;
        }
    }
}
