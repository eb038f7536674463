/*
 * When RA_SelectController reports a chosen clan index, every other clan object is hidden and an
 * OuterGlow effect plays at its position. Effects are taken from the array in order, so it needs
 * at least clans.Length - 1 entries.
 */
using UnityEngine;

namespace Fenverix.RandomAreana
{
    /// <summary>
    /// 整体卡牌效果
    /// </summary>
    public class RA_CardEffects : MonoBehaviour
    {
        [SerializeField]
        private RA_SelectController selectController;
        [SerializeField]
        private OuterGlow[] effects;

        void Start()
        {
            selectController.OnClanSelected += ClanSelectedHandler;
        }

        private void ClanSelectedHandler(int _idx)
        {
            var clans = selectController.Clans;
            int j = 0;
            for (int i = 0; i < clans.Length; i++)
            {
                if (i != _idx)
                {
                    var pos = clans[i].transform.position;
                    // Keeps the effect's own z, so only x and y follow the clan.
                    effects[j].transform.position = new Vector3(pos.x, pos.y, effects[j].transform.position.z);
                    clans[i].SetActive(false);
                    effects[j++].Play();
                }
            }
        }
    }
}
